/*
 * Holds the gourd tier table in a static dictionary keyed by id, filled from ConfigManager the
 * first time Get or GetMaxAddLife runs. Load fills only while the dictionary is null, and Add
 * replaces a row whose id is already present, so the last duplicate row wins.
 */
using System.Collections.Generic;

public static class ConfigTengDataMgr
{
    private static Dictionary<int, ConfigTengData> _tengDataDict;

    public static void Add(ConfigTengData data)
    {
        if (_tengDataDict == null)
        {
            _tengDataDict = new Dictionary<int, ConfigTengData>();
        }
        if (_tengDataDict.ContainsKey(data.id))
        {
            _tengDataDict[data.id] = data;
        }
        else
        {
            _tengDataDict.Add(data.id, data);
        }
    }

    public static ConfigTengData Get(int id)
    {
        if (_tengDataDict == null)
            Load();
        if (_tengDataDict.ContainsKey(id))
            return _tengDataDict[id];

        return null;
    }

    /// <summary>
    /// The largest life bonus of the tiers (type 1 rows).
    /// </summary>
    public static int GetMaxAddLife()
    {
        if (_tengDataDict == null)
            Load();
        // Starting at 0 means a table with no type 1 row, or only non-positive bonuses, gives 0;
        // type 1 effects of 50 and 120 give 120.
        int max = 0;
        foreach (ConfigTengData data in _tengDataDict.Values)
        {
            if (data.type == 1 && data.effect > max)
                max = data.effect;
        }
        return max;
    }

    public static void Load()
    {
        if (_tengDataDict == null)
        {
            ConfigTengData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigTengData>();
            if (datas != null && datas.Length > 0)
            {
                for (int i = 0; i < datas.Length; i++)
                {
                    Add(datas[i]);
                }
            }
            else
            {
                Logger.Debug("葫芦山表为null。");
            }
        }
    }
}
