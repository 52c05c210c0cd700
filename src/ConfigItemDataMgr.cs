/*
 * Defines item config rows and a lazily loaded store keyed by item id, with lookups by id, by bag
 * type, and by a type and sub-type pair. The pair lookup goes through Loop, which walks the rows
 * in dictionary order and stops as soon as its predicate returns true. The fragment checks
 * classify an item id by fixed inclusive ranges without touching the store.
 */
using System;
using System.Collections.Generic;

public class ConfigItemData : ConfigBase
{
    public int id;
    public string name;
    public int type;
    public int sub_type;
    public int score_add;
    public int gold_add;
    public int hp_add;
    public float energy_add;
    public int attract;
    public int[] buffs;
    public int conv_id;
    public string desc;
    public string model;
    public string icon;
    public int score_hud;      //是否需要飘分 1：需要飘分
    public int hit_flags;
    public string hit_effect;
    public string hit_ui_effect;
    public string hit_soundfx;
    public float snd_trigger_dist;
    public int bag_type;       //1：合成道具背包 2：作战道具背包
    public int bag_goto;       //碎片合成面板对应的类型 沃臣Id：1，宠物Id：2，透镜Id：3

    public ConfigItemData()
    { }
}

public static class ConfigItemDataMgr
{
    public enum ItemType
    {
        Junshi_Coin = 1,
        Gold = 2
    }

    private static Dictionary<int, ConfigItemData> _itemDataDict;

    /// <summary>
    /// Inserts or overwrites by id, so the last row with a given id wins.
    /// </summary>
    public static void Add(ConfigItemData data)
    {
        if (_itemDataDict == null)
        {
            _itemDataDict = new Dictionary<int, ConfigItemData>();
        }

        if (_itemDataDict.ContainsKey(data.id))
        {
            _itemDataDict[data.id] = data;
        }
        else
        {
            _itemDataDict.Add(data.id, data);
        }
    }

    public static ConfigItemData Get(int id)
    {
        if (_itemDataDict == null)
        {
            Load();
        }

        if (_itemDataDict.ContainsKey(id))
        {
            return _itemDataDict[id];
        }

        return null;
    }

	/// <summary>
	/// Collects the ids of every row whose bag_type equals the argument, or returns an empty list
	/// when none match.
	/// </summary>
	public static List<int> GetIdByBagType(int bagType)
	{
		if (_itemDataDict == null)
		{
			Load();
		}
		List<int> list = new List<int>();
		foreach (KeyValuePair<int, ConfigItemData> item in _itemDataDict)
		{
			if (item.Value.bag_type == bagType)
			{
				list.Add(item.Value.id); 
			}
		}
		return list;
	}
	 
    /// <summary>
    /// Returns the first row, in enumeration order, matching both type and sub-type, or null when
    /// none does. Any later rows with the same pair are never reached.
    /// </summary>
    public static ConfigItemData Get(ItemDef.Types type, ItemDef.SubTypes subType)
    {
        ConfigItemData itemData = null;
        Loop(delegate(ConfigItemData cid)
        {
            if (cid.type == (int)type && cid.sub_type == (int)subType)
            {
                itemData = cid;
                return true;
            }

            return false;
        });
        return itemData;
    }


    //上阵宠物碎片ID范围
    public static bool IsPetFragment(int itemId)
    {
        if ((itemId >= 22008 && itemId <= 22030)){//扫荡卷轴暂时协商额外添加
            return true;
        }
        return false;
    }

    //球员碎片ID范围
    public static bool IsPlayerFragment(int itemId)
    {
        // Two inclusive ranges, 22006 to 22007 and 22101 to 22106; for example, 22100 returns
        // false.
        if ((itemId >= 22006 && itemId <= 22007) || (itemId >= 22101 && itemId <= 22106)){
            return true;
        }
        return false;
    }

    //伙伴碎片/合成物
    public static bool IsPartnerFragment(int itemId)
    {
        if (itemId >= 22501 && itemId <= 22599){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stops at the first row for which func returns true. Results leave the predicate only through
    /// captured variables, as in the pair lookup above.
    /// </summary>
    public static void Loop(Predicate<ConfigItemData> func)
    {
        if (_itemDataDict == null)
        {
            Load();
        }

        foreach (var pair in _itemDataDict)
        {
            if (func(pair.Value))
            {
                break;
            }
        }
    }
	private static int[] treasureIds = new int[2];
	private static int[] letterIds = new int[2];
	private static int[] wordIds = new int[4];
	private static int[] rainbowIds = new int[1];
	private static int[] treasureIds2 = new int[2];

    public static void Load()
    {
        if (_itemDataDict == null)
        {
            ConfigItemData[] configs = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigItemData>();
            if (configs != null && configs.Length > 0)
            {
                for (int i = 0; i < configs.Length; i++)
                {
                    Add(configs[i]);
                }
            }
            else
            {
                Logger.Debug("��Ʒ���ñ�����Ϊnull��");
            }
        }
    }
}
