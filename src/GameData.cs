/*
 * Keeps the player's save as JSON strings in PlayerPrefs, one key per record or collection. Every
 * getter and Load call deserializes a fresh object, so a change lasts only once it is saved,
 * either by a record whose property setters call Save (GlobalData, DungeonData) or by helpers here
 * that load a collection, change it and save it back. A key never written yields a new, empty
 * value, and the _loading flag keeps setters that run while deserializing from writing a half-read
 * record back.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's save: one JSON value a DataKeyDef key in PlayerPrefs, read when asked for and
/// written on each change. A new save is empty.
/// </summary>
public static class GameData
{
    /// <summary>
    /// GiftBagData keeps its data in public fields, which System.Text.Json reads and writes only
    /// when IncludeFields is set.
    /// </summary>
    private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };
    /// <summary>
    /// True only inside Load; deserializing GlobalData or DungeonData calls each property setter,
    /// and each setter calls Save, so without this flag a read would rewrite the record once per
    /// property.
    /// </summary>
    private static bool _loading;

    public static GlobalData globalData
    {
        get { return Load<GlobalData>(DataKeyDef.kPlayerMainDataFlag); }
    }

    public static SignData signData
    {
        get { return Load<SignData>(DataKeyDef.kPlayerSignDayFlag); }
    }

    public static TaskData taskData
    {
        get { return Load<TaskData>(DataKeyDef.kPlayerTaskDataFlag); }
    }

    public static DungeonData dungeonData
    {
        get { return Load<DungeonData>(DataKeyDef.kPlayerDungeonDataFlag); }
    }

    public static T Load<T>(string key) where T : new()
    {
        // An unsaved key gives new T(): 0 for int, an empty list or dictionary, or a record made
        // by its parameterless constructor.
        if (!PlayerPrefs.HasKey(key))
        {
            return new T();
        }
        _loading = true;
        try
        {
            return JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key), _options);
        }
        finally
        {
            // The finally clears the flag even when a malformed string makes Deserialize throw, so
            // later saves are not skipped.
            _loading = false;
        }
    }

    /// <summary>
    /// Ignored while a value is being read, whose setters call it.
    /// </summary>
    public static void Save(string key, object value)
    {
        if (_loading)
        {
            return;
        }
        // Serializing by runtime type writes the record's own members even though value is typed
        // object; PlayerPrefs.Save then writes the prefs to disk on every change.
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(value, value.GetType(), _options));
        PlayerPrefs.Save();
    }

    #region 道具
    public static int gold
    {
        get { return GetItemNum((int)ConfigItemDataMgr.ItemType.Gold); }
        set { SetItemNum((int)ConfigItemDataMgr.ItemType.Gold, value); }
    }

    public static int GetItemNum(int itemId)
    {
        int num;
        // All item counts share one dictionary keyed by item id; an id never set counts as 0.
        return Load<Dictionary<int, int>>(DataKeyDef.kPlayerItemDatasFlag).TryGetValue(itemId, out num) ? num : 0;
    }

    public static void SetItemNum(int itemId, int num)
    {
        Dictionary<int, int> items = Load<Dictionary<int, int>>(DataKeyDef.kPlayerItemDatasFlag);
        // The loaded dictionary is a fresh copy, so the Save below is what makes the change last.
        items[itemId] = num;
        Save(DataKeyDef.kPlayerItemDatasFlag, items);
        if (GameAction.itemChangeAction != null)
        {
            // Listeners get the item id and the new total, not the difference.
            GameAction.itemChangeAction(itemId, num);
        }
    }

    public static void AddItem(int itemId, int num)
    {
        // With 10 held, AddItem(id, -3) stores 7; the sum is stored as is, even below zero.
        SetItemNum(itemId, GetItemNum(itemId) + num);
    }

    public static void AddSpeedGold(int num)
    {
        GlobalData data = globalData;
        // += reads and then sets speed_gold on this one copy, and the setter saves the whole
        // record.
        data.speed_gold += num;
    }

    public static void AddSpeedDiamond(int num)
    {
        GlobalData data = globalData;
        data.speed_diamond += num;
    }
    #endregion

    #region 角色
    public static int GetPlayerLevel(int playerId)
    {
        int level;
        // Character levels share one dictionary keyed by player id; an unknown id gives 0, which
        // HasPlayer and playerCount treat as not owned.
        return Load<Dictionary<int, int>>(DataKeyDef.kPlayerPlayerDatasFlag).TryGetValue(playerId, out level) ? level : 0;
    }

    public static void SetPlayerLevel(int playerId, int level)
    {
        Dictionary<int, int> players = Load<Dictionary<int, int>>(DataKeyDef.kPlayerPlayerDatasFlag);
        players[playerId] = level;
        Save(DataKeyDef.kPlayerPlayerDatasFlag, players);
        if (GameAction.playerChangeAction != null)
        {
            GameAction.playerChangeAction(playerId, level);
        }
    }

    public static bool HasPlayer(int playerId)
    {
        return GetPlayerLevel(playerId) > 0;
    }

    public static int playerCount
    {
        get
        {
            int count = 0;
            foreach (int level in Load<Dictionary<int, int>>(DataKeyDef.kPlayerPlayerDatasFlag).Values)
            {
                if (level > 0)
                {
                    count++;
                }
            }
            return count;
        }
    }
    #endregion

    #region 每日任务
    private static List<TaskItemData> Tasks
    {
        get { return Load<List<TaskItemData>>(DataKeyDef.kPlayerTaskSubDatasFlag); }
    }

    public static void AddTask(int id, int num, int max, int state)
    {
        List<TaskItemData> tasks = Tasks;
        TaskItemData task = new TaskItemData();
        task.id = id;
        task.num = num;
        task.max = max;
        task.state = state;
        // Appends without looking for an existing id, so the same quest id can be stored twice.
        tasks.Add(task);
        Save(DataKeyDef.kPlayerTaskSubDatasFlag, tasks);
    }

    /// <summary>
    /// Drops the quests and the claimed tier rewards.
    /// </summary>
    public static void ClearAllTasks()
    {
        Save(DataKeyDef.kPlayerTaskSubDatasFlag, new List<TaskItemData>());
        TaskData data = taskData;
        data.Reward_Got = new int[3];
    }

    public static int GetTaskNum()
    {
        return Tasks.Count;
    }

    public static TaskItemData GetTask(int index)
    {
        return Tasks[index];
    }

    public static int GetFinishTaskNum()
    {
        int count = 0;
        foreach (TaskItemData task in Tasks)
        {
            // A quest counts as finished once num reaches max; its state is not consulted.
            if (task.num >= task.max)
            {
                count++;
            }
        }
        return count;
    }

    public static bool IsTaskRewardHasGot(int index)
    {
        return taskData.Reward_Got[index] != 0;
    }

    public static void SetTaskRewardHasGot(int index)
    {
        TaskData data = taskData;
        int[] got = data.Reward_Got;
        got[index] = 1;
        data.Reward_Got = got;
    }
    #endregion

    #region 关卡
    /// <summary>
    /// Stars by dungeon id; a dungeon with stars is cleared.
    /// </summary>
    private static Dictionary<int, int> DungeonStars
    {
        get { return Load<Dictionary<int, int>>(DataKeyDef.kPlayerDungeonSubDatasFlag); }
    }

    public static bool IsDungeonPassed(int dungeonId)
    {
        int star;
        // A missing id and a zero star count both mean not passed.
        return DungeonStars.TryGetValue(dungeonId, out star) && star > 0;
    }

    public static int GetAllDungeonStar()
    {
        int sum = 0;
        foreach (int star in DungeonStars.Values)
        {
            sum += star;
        }
        return sum;
    }

    /// <summary>
    /// The lowest and highest cleared dungeon ids, 0 and 0 when none is cleared.
    /// </summary>
    public static void GetDungeonMinMax(ref int min, ref int max)
    {
        min = 0;
        max = 0;
        foreach (KeyValuePair<int, int> pair in DungeonStars)
        {
            if (pair.Value <= 0)
            {
                continue;
            }
            // 0 stands for none yet, so the first cleared id always sets min; stars {3:2, 1:0,
            // 7:1} give min 3 and max 7, since dungeon 1 has no stars.
            min = (min == 0 || pair.Key < min) ? pair.Key : min;
            max = Math.Max(max, pair.Key);
        }
    }
    #endregion

    #region 礼包和计费点
    private static Dictionary<string, GiftBagData> GiftBags
    {
        get { return Load<Dictionary<string, GiftBagData>>(DataKeyDef.kPlayerGiftBagDataFlag); }
    }

    public static GiftBagData GetGiftBagDataById(string id)
    {
        GiftBagData data;
        return GiftBags.TryGetValue(id, out data) ? data : null;
    }

    public static void SetGiftBagData(string id, int times)
    {
        UpdateGiftBag(id, delegate(GiftBagData data) { data.open_times = times; });
    }

    public static void SetGiftBagData(string id, int timestamp, int times)
    {
        UpdateGiftBag(id, delegate(GiftBagData data)
        {
            data.open_timestamp = timestamp;
            data.open_times = times;
        });
    }

    public static void SetGiftBagDataBuyNum(string id, int num)
    {
        UpdateGiftBag(id, delegate(GiftBagData data) { data.buy_num = num; });
    }

    private static void UpdateGiftBag(string id, Action<GiftBagData> change)
    {
        Dictionary<string, GiftBagData> giftBags = GiftBags;
        if (!giftBags.ContainsKey(id))
        {
            // A bag seen for the first time starts with every count 0, so setting one count leaves
            // the others at 0.
            giftBags[id] = new GiftBagData();
        }
        // change edits the object held in the dictionary, which is why saving the dictionary
        // afterwards keeps the edit.
        change(giftBags[id]);
        Save(DataKeyDef.kPlayerGiftBagDataFlag, giftBags);
    }

    private static Dictionary<int, PurchaseData> Purchases
    {
        get { return Load<Dictionary<int, PurchaseData>>(DataKeyDef.kPlayerPurchaseDataFlag); }
    }

    public static PurchaseData GetPurchaseDataById(int purchaseId)
    {
        PurchaseData data;
        return Purchases.TryGetValue(purchaseId, out data) ? data : null;
    }

    public static void SetPurchaseData(int purchaseId, int num)
    {
        PurchaseData data = GetPurchaseDataById(purchaseId);
        // Keeps the stored timestamp, or 0 for a purchase id not yet stored, and replaces only the
        // count.
        SetPurchaseData(purchaseId, data == null ? 0 : data.buy_timestamp, num);
    }

    public static void SetPurchaseData(int purchaseId, int timestamp, int num)
    {
        Dictionary<int, PurchaseData> purchases = Purchases;
        // A new record replaces any stored one, so every field comes from the arguments.
        PurchaseData data = new PurchaseData();
        data.purchase_id = purchaseId;
        data.buy_timestamp = timestamp;
        data.buy_num = num;
        purchases[purchaseId] = data;
        Save(DataKeyDef.kPlayerPurchaseDataFlag, purchases);
    }
    #endregion
}
