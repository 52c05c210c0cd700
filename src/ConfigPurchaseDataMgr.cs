/*
 * Keeps purchase rows by id, loading the table through Load and Add when Get first finds no map; a
 * later row replaces one with the same id. CurPurchaseData is shared static state: code that
 * starts a purchase sets it and the result handler reads it back, so one field holds one purchase
 * at a time.
 */
using System.Collections.Generic;

public static class ConfigPurchaseDataMgr
{
    /// <summary>
    /// The currency a pack tops up; the values are the currency item ids.
    /// </summary>
    public enum PurchaseType
    {
        Diamond = 1,
        Gold = 2
    }

    private static Dictionary<int, ConfigPurchaseData> _purchaseDataDict;

    /// <summary>
    /// The purchase in flight, read back when its result arrives.
    /// </summary>
    public static ConfigPurchaseData CurPurchaseData;

    public static void Add(ConfigPurchaseData data)
    {
        if (_purchaseDataDict == null)
        {
            _purchaseDataDict = new Dictionary<int, ConfigPurchaseData>();
        }
        _purchaseDataDict[data.id] = data;
    }

    public static ConfigPurchaseData Get(int id)
    {
        if (_purchaseDataDict == null)
        {
            Load();
        }
        // An unknown id gives null.
        if (_purchaseDataDict.ContainsKey(id))
        {
            return _purchaseDataDict[id];
        }
        return null;
    }

    public static void Load()
    {
        // With an empty or missing table only a debug message is logged and the map stays null.
        if (_purchaseDataDict == null)
        {
            ConfigPurchaseData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigPurchaseData>();
            if (datas != null && datas.Length > 0)
            {
                for (int i = 0; i < datas.Length; i++)
                {
                    Add(datas[i]);
                }
            }
            else
            {
                Logger.Debug("计费点表为null。");
            }
        }
    }
}
