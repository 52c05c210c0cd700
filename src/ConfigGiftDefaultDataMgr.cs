/*
 * Holds the default gift-bag configuration in a lazily loaded dictionary keyed by config id, and
 * turns it into per-location display entries for GiftBagWindow. ClassifySystemConfig reads server
 * constants into static flags and rolls two of them against a percentage.
 * ClassifyDefaultGiftBagData stamps those flags onto every entry it builds, so it must run after
 * them for the entries to carry the rolled values. The built entries are sorted into fourteen
 * static lists by location id and take local ids from a shared counter. GetDefaultData finds an
 * entry by that id, and GetData picks the highest-priority entry in a list that GiftBagWindow
 * agrees to open.
 */
using System;
using System.Collections.Generic;

public class ConfigGiftDefaultDataMgr
{
    /// <summary>
    /// One list per location id from 1 to 14, matching the switch in ClassifyDefaultGiftBagData.
    /// Each list is cleared and rebuilt on every classification, and GetData removes entries from
    /// whichever list it is given.
    /// </summary>
    public static List<GiftBagWindow.GiftDefaultData> CityWindowDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> CharacterDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> PetsWindowDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> ResultWindowDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> LevelWindowDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> MapWindowDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> PKMatchWindowDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> DiamondSceneDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> GoldSceneDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> TiliSceneDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> LevelResultDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> FlyAwayDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> LevelPassDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();
    public static List<GiftBagWindow.GiftDefaultData> PurchaseDefaultGiftDatas = new List<GiftBagWindow.GiftDefaultData>();

    /// <summary>
    /// Config rows keyed by id. It stays null until Load or Add runs, and every reader calls Load
    /// first when it is null. Because Add also creates it, an Add before the first read makes Load
    /// skip the config table.
    /// </summary>
    private static Dictionary<int, ConfigGiftDefaultData> _giftDefaultData;
    public static List<GiftBagWindow.GiftDefaultData> giftDatas = new List<GiftBagWindow.GiftDefaultData>();

    /// <summary>
    /// Next local id for built entries. It is reset to 1 at each classification and advanced once
    /// per location slot, including slots whose location id no list accepts.
    /// </summary>
    public static int giftDefaultLocalId = 1;          //临时Id
    public static int sms_blocking_flag = 0;



    /// <summary>
    /// 原礼包配置中的概率，当为sdk按key读取时，0：不更新　非0：进行更新
    /// </summary>
    public static int probability = 0;
    /// <summary>
    /// 隐藏钻石(已还原为0为无钻石改为有钻石)
    /// </summary>
        public static int fuzzy_flag = 0;
    /// <summary>
    /// 隐藏按钮（已还原为0显示按钮）
    /// </summary>
    public static int btn_flag = 0;
    /// <summary>
    /// 显示界面逻辑
    /// </summary>
    public static int sdk_logic = 0;
    /// <summary>
    /// 是否走mm流程
    /// </summary>
    public static int use_mm_flag = 0;
     /// <summary>
    /// 再次去掉礼包概率，进入测试sdk
    /// </summary>
    public static int probability_sdk_show = 0;
    /// <summary>
    /// 判断是否是新的相对运营版本。
    /// </summary>
    public static int version_flag = 1;

    public static int pay_max_flag = 0;
    public static int item_default_flag = 0;
    /// <summary>
    /// Set from the sdk_debug constant and true only for the value 1. Every other server constant
    /// below is read only while this is true; otherwise those fields keep their current values.
    /// </summary>
    public static bool ClasssifyForServer = false;
    /// <summary>
    /// Reads server constants into the static flags and normalizes each one; int.Parse throws on a
    /// non-numeric value. Out-of-range values fall back to 0, except version_flag, which is stored
    /// without a range check.
    /// </summary>
    public static void ClassifySystemConfig()
    {
        Logger.Debug("ClassifySystemConfig");
        ConfigConstantData config = ConfigConstantDataMgr.Get("sdk_debug");
        if (config != null) {
            ClasssifyForServer = int.Parse(config.value) == 1;
        }
        config = ConfigConstantDataMgr.Get("probability_giftbag");
        if (config != null && ClasssifyForServer) {
            probability = int.Parse(config.value);
        }
        // The range check and roll apply to whatever probability holds, including a 0 or 1 left by
        // an earlier call when the gate is off. Example: a configured 30 with a roll of 42 gives
        // 0, and with a roll of 17 gives 1.
        if (probability > 0 && probability <= 100) {
            int rand = Utils.Rnd(1, 101);
            Logger.Debug("random num = " + rand);
            if (probability >= rand) {
                probability = 1;
            }
            else {
                probability = 0;
            }
            Logger.Debug("probability =" + probability);
        }
        else {
            probability = 0;
        }

        config = ConfigConstantDataMgr.Get("fuzzy_flag");
        if (config != null && ClasssifyForServer) {
            fuzzy_flag = int.Parse(config.value);
        }
        // fuzzy_flag keeps 0, 1 or 2. Entry building maps 0 to AnniuStyle 0, and both 1 and 2 to
        // AnniuStyle 1.
        if (fuzzy_flag < 0 || fuzzy_flag > 2) {
            fuzzy_flag = 0;
        }

        config = ConfigConstantDataMgr.Get("btn_flag");
        if (config != null && ClasssifyForServer) {
            btn_flag = int.Parse(config.value);
        }
        if (btn_flag < 0 || btn_flag > 1) {
            btn_flag = 0;
        }

        config = ConfigConstantDataMgr.Get("sdk_show_logic");
        if (config != null && ClasssifyForServer) {
            sdk_logic = int.Parse(config.value);
        }
        if (sdk_logic < 0 || sdk_logic > 2) {
            sdk_logic = 0;
        }

        config = ConfigConstantDataMgr.Get("probability_sdk_show");
        if (config != null && ClasssifyForServer) {
            probability_sdk_show = int.Parse(config.value);
            // Same percentage roll as probability, but it happens only inside the gate. With the
            // gate off, the field keeps its earlier value without any range check.
            if (probability_sdk_show > 0 && probability_sdk_show <= 100) {
                int rand = Utils.Rnd(1, 101);
                if (rand <= probability_sdk_show) {
                    probability_sdk_show = 1;
                }
                else {
                    probability_sdk_show = 0;
                }
            }
            else {
                probability_sdk_show = 0;
            }
        }

        config = ConfigConstantDataMgr.Get("version_flag");
        if (config != null && ClasssifyForServer) {
            version_flag = int.Parse(config.value);
        }
        config = ConfigConstantDataMgr.Get("pay_max_flag");
        if (config != null && ClasssifyForServer) {
            pay_max_flag = int.Parse(config.value);
        }
        if (pay_max_flag < 0 || pay_max_flag > 2) {
            pay_max_flag = 0;
        }
        config = ConfigConstantDataMgr.Get("item_default_check");
        // item_default_check is read only when the probability roll above came out 1, so this step
        // depends on that roll having run first.
        if (config != null && ClasssifyForServer && probability != 0) {
            item_default_flag = int.Parse(config.value);
        }
        if (item_default_flag < 0 || item_default_flag > 3) {
            item_default_flag = 0;
        }
    }

    /// <summary>
    /// Inserts or overwrites by id, so the last row with a given id wins.
    /// </summary>
    public static void Add(ConfigGiftDefaultData data)
    {
        if (_giftDefaultData == null)
        {
            _giftDefaultData = new Dictionary<int, ConfigGiftDefaultData>();
        }

        if (_giftDefaultData.ContainsKey(data.id))
        {
            _giftDefaultData[data.id] = data;
        }
        else
        {
            _giftDefaultData.Add(data.id, data);
        }
    }

    /// <summary>
    /// Loads on first use and returns null for an id with no row.
    /// </summary>
    public static ConfigGiftDefaultData Get(int id)
    {
        if (_giftDefaultData == null)
        {
            Load();
        }

        if (_giftDefaultData.ContainsKey(id))
        {
            return _giftDefaultData[id];
        }

        return null;
    }

    /// <summary>
    /// Builds a single entry from the row whose id equals the enum value, scanning all rows in
    /// order. Unlike classification, it takes only the first location and open level, fixes
    /// PopupFreq at 3 and Valid at 1, and uses bundle_id as Id, so GetDefaultData cannot find the
    /// result. Returns null when no row matches.
    /// </summary>
    public static GiftBagWindow.GiftDefaultData GetGiftDefaultData(GiftBagWindow.GiftBagType giftDefaultId) {
        if (_giftDefaultData == null)
        {
            Load();
        }
        foreach(KeyValuePair<int,ConfigGiftDefaultData> dic in _giftDefaultData){
            if(dic.Value.id == (int)giftDefaultId) {
                GiftBagWindow.GiftDefaultData giftDefaultData = new GiftBagWindow.GiftDefaultData();
               giftDefaultData.Id = dic.Value.bundle_id;
               giftDefaultData.LocationId = dic.Value.location_id[0];
               giftDefaultData.PopupFreq = 3;
                giftDefaultData.LocationArgs = dic.Value.location_args;
                giftDefaultData.BundleId = dic.Value.bundle_id;
                giftDefaultData.Valid = 1;
                giftDefaultData.ButtonStyle = btn_flag == 0 ? 1 : 2;//修改:显示按钮的状态，目前按照0/1,配置的0/1变成2/1
                giftDefaultData.AnniuStyle = fuzzy_flag == 0 ? 0: 1 ;
                giftDefaultData.Priority = dic.Value.priority;
                giftDefaultData.Open_lv = dic.Value.open_lv[0];
                return giftDefaultData;
            }
        }
        return null;
    }

    /// <summary>
    /// Classifies the default gift bag data. 根据不同的Id分位置存储到不同的List中
    /// </summary>
    public static void ClassifyDefaultGiftBagData()
    {
        if (_giftDefaultData == null)
            Load();

        // Entries are rebuilt from scratch: every list is emptied and the id counter restarted, so
        // ids from an earlier run no longer refer to the same entries.
        CityWindowDefaultGiftDatas.Clear();
        CharacterDefaultGiftDatas.Clear();
        PetsWindowDefaultGiftDatas.Clear();
        ResultWindowDefaultGiftDatas.Clear();
        LevelWindowDefaultGiftDatas.Clear();
        MapWindowDefaultGiftDatas.Clear();
        PKMatchWindowDefaultGiftDatas.Clear();
        DiamondSceneDefaultGiftDatas.Clear();
        GoldSceneDefaultGiftDatas.Clear();
        TiliSceneDefaultGiftDatas.Clear();
        LevelResultDefaultGiftDatas.Clear();
        FlyAwayDefaultGiftDatas.Clear();
        LevelPassDefaultGiftDatas.Clear();
        PurchaseDefaultGiftDatas.Clear();
        giftDefaultLocalId = 1;

        foreach (KeyValuePair<int, ConfigGiftDefaultData> dic in _giftDefaultData)
        {
            // Builds one entry per location slot. popup_freq and open_lv are indexed in step with
            // location_id, so each needs at least as many items. Example: a row with location_id
            // [1, 5] followed by a row with [3] yields ids 1 and 2 in the City and Level lists and
            // id 3 in the Pets list, following dictionary enumeration order.
            for (int i = 0; i < dic.Value.location_id.Length; i++, giftDefaultLocalId++)
            {
                GiftBagWindow.GiftDefaultData giftDefaultData = new GiftBagWindow.GiftDefaultData();
                giftDefaultData.Id = giftDefaultLocalId;
                giftDefaultData.LocationId = dic.Value.location_id[i];
                giftDefaultData.PopupFreq = dic.Value.popup_freq[i];
                giftDefaultData.LocationArgs = dic.Value.location_args;
                giftDefaultData.BundleId = dic.Value.bundle_id;
                giftDefaultData.Priority = dic.Value.priority;
                giftDefaultData.Open_lv = dic.Value.open_lv[i];
                // Valid carries the probability roll, which is 0 or 1 once ClassifySystemConfig
                // has run.
                giftDefaultData.Valid = probability;
                //显示按钮 红色按钮 btn_flag:0-显示按钮 1-隐藏按钮 ButtonStyle 1-显示红色按钮 2-不显示红色按钮
                giftDefaultData.ButtonStyle =   btn_flag == 0 ?1:2;//修改:显示按钮的状态，目前按照0/1,配置的0/1变成2/1
                giftDefaultData.AnniuStyle = fuzzy_flag == 0 ? 0 : 1;
                switch (dic.Value.location_id[i])   //礼包位置的Id
                {
                    case 1:    //任务系统 
                        CityWindowDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 2:    //balguy
                        CharacterDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 3:    //宠物系统
                        PetsWindowDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 4:    //END结算
                        ResultWindowDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 5:    //关卡选择window
                        LevelWindowDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 6:    //地图系统
                        MapWindowDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 7:    //排位赛等待匹配
                        PKMatchWindowDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 8:    //钻石武器
                        DiamondSceneDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 9:    //金币武器
                        GoldSceneDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 10:     //体力不足弹框
                        TiliSceneDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 11:     //普通结算浮窗
                        LevelResultDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 12:     //飞天进入
                        FlyAwayDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 13:     //甘特 新的冲关礼包浮窗
                        LevelPassDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    case 14:     //背包
                        PurchaseDefaultGiftDatas.Add(giftDefaultData);
                        break;
                    // Locations 15 to 17 build an entry and consume an id but store it in no list.
                    // Any other unlisted value is logged with the row id.
                    case 15:
                    case 16:
                    case 17:  //商城位置
                        break;
                    default:
                        Logger.Error("{0}位置配置不正确，请重新配置", dic.Value.id);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Sorts the given list by descending Priority, then returns the first entry
    /// GiftBagWindow.CheckOpen accepts, removing each rejected head and recursing. The list is
    /// changed in place, so passing one of the static lists drops rejected entries from it until
    /// the next classification. Returns null for an empty list or when every entry is rejected.
    /// Example: priorities 2, 5 and 9 with the 9 rejected returns the 5 and leaves the list holding
    /// 5 and 2.
    /// </summary>
    public static GiftBagWindow.GiftDefaultData GetData(List<GiftBagWindow.GiftDefaultData> giftDefaultData)
    {
        GiftBagWindow.GiftDefaultData sameGiftDefaultData = null;

        if (giftDefaultData.Count > 0)
        {
            giftDefaultData.Sort(delegate(GiftBagWindow.GiftDefaultData a, GiftBagWindow.GiftDefaultData b)
            {
                // b minus a puts larger priorities first. List.Sort is unstable, so entries with
                // equal priority have no fixed order.
                return b.Priority - a.Priority;
            });
            //只要第一个询问是否可打开，如果可打开则顺延，如果不可打开则判断下一个；
            if (SingletonWindow<GiftBagWindow>.Instance.CheckOpen(giftDefaultData[0]))
            {
                sameGiftDefaultData = giftDefaultData[0];
                return sameGiftDefaultData;
            }
            else
            {
                giftDefaultData.Remove(giftDefaultData[0]);
                sameGiftDefaultData = GetData(giftDefaultData);
            }
        }
        return sameGiftDefaultData;
    }

    /// <summary>
    /// Searches the fourteen location lists in switch order and returns the entry with this local
    /// id, or null. Local ids come from the shared counter, so within one classification at most
    /// one entry matches.
    /// </summary>
    public static GiftBagWindow.GiftDefaultData GetDefaultData(int id)
    {
        for (int i = 0; i < CityWindowDefaultGiftDatas.Count; i++)
        {
            if (CityWindowDefaultGiftDatas[i].Id == id)
            {
                return CityWindowDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < CharacterDefaultGiftDatas.Count; i++)
        {
            if (CharacterDefaultGiftDatas[i].Id == id)
            {
                return CharacterDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < PetsWindowDefaultGiftDatas.Count; i++)
        {
            if (PetsWindowDefaultGiftDatas[i].Id == id)
            {
                return PetsWindowDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < ResultWindowDefaultGiftDatas.Count; i++)
        {
            if (ResultWindowDefaultGiftDatas[i].Id == id)
            {
                return ResultWindowDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < LevelWindowDefaultGiftDatas.Count; i++)
        {
            if (LevelWindowDefaultGiftDatas[i].Id == id)
            {
                return LevelWindowDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < MapWindowDefaultGiftDatas.Count; i++)
        {
            if (MapWindowDefaultGiftDatas[i].Id == id)
            {
                return MapWindowDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < PKMatchWindowDefaultGiftDatas.Count; i++)
        {
            if (PKMatchWindowDefaultGiftDatas[i].Id == id)
            {
                return PKMatchWindowDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < DiamondSceneDefaultGiftDatas.Count; i++)
        {
            if (DiamondSceneDefaultGiftDatas[i].Id == id)
            {
                return DiamondSceneDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < GoldSceneDefaultGiftDatas.Count; i++)
        {
            if (GoldSceneDefaultGiftDatas[i].Id == id)
            {
                return GoldSceneDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < TiliSceneDefaultGiftDatas.Count; i++)
        {
            if (TiliSceneDefaultGiftDatas[i].Id == id)
            {
                return TiliSceneDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < LevelResultDefaultGiftDatas.Count; i++)
        {
            if (LevelResultDefaultGiftDatas[i].Id == id)
            {
                return LevelResultDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < FlyAwayDefaultGiftDatas.Count; i++)
        {
            if (FlyAwayDefaultGiftDatas[i].Id == id)
            {
                return FlyAwayDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < LevelPassDefaultGiftDatas.Count; i++)
        {
            if (LevelPassDefaultGiftDatas[i].Id == id)
            {
                return LevelPassDefaultGiftDatas[i];
            }
        }
        for (int i = 0; i < PurchaseDefaultGiftDatas.Count; i++)
        {
            if (PurchaseDefaultGiftDatas[i].Id == id)
            {
                return PurchaseDefaultGiftDatas[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Looks for an entry with the same location and bundle. On the first match it removes that
    /// entry, appends data to the end of the list and returns true. When nothing matches, the list
    /// is left unchanged and it returns false.
    /// </summary>
    public static bool HasGiftData(List<GiftBagWindow.GiftDefaultData> giftDataList, GiftBagWindow.GiftDefaultData data)
    {
        bool flagBool = false;
        for (int i = 0; i < giftDataList.Count; i++)
        {
            if (data.LocationId == giftDataList[i].LocationId && data.BundleId == giftDataList[i].BundleId)
            {
                flagBool = true;
                giftDataList.Remove(giftDataList[i]);
                giftDataList.Add(data);
                break;
            }
        }
        return flagBool;
    }

    /// <summary>
    /// Returns a new shuffled list by inserting each item at a random index from 0 to the current
    /// count, so every position is reachable. The source list is not changed.
    /// </summary>
    public static List<T> RandomSortList<T>(List<T> ListT)
    {
        System.Random random = new System.Random();
        List<T> newList = new List<T>();
        foreach (T item in ListT)
            newList.Insert(random.Next(newList.Count + 1), item);
        return newList;
    }

    /// <summary>
    /// Loads only once; later calls do nothing, also after an empty config.
    /// </summary>
    public static void Load()
    {
        if (_giftDefaultData == null)
        {
            // The dictionary exists before any row is added, so Add fills this one in place, and
            // an empty table still leaves it non-null.
            _giftDefaultData = new Dictionary<int, ConfigGiftDefaultData>();
            ConfigGiftDefaultData[] configs = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigGiftDefaultData>();
            if (configs != null && configs.Length > 0)
            {
                for (int i = 0; i < configs.Length; i++)
                {
                    Add(configs[i]);
                }
            }
            else
            {
                Logger.Debug("ConfigGiftDefaultData为null。");
            }
        }
    }
}
