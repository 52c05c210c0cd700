using System.Collections.Generic;

public static class ConfigConstantDataMgr
{
    private static Dictionary<string, ConfigConstantData> _constantDataDict;

    public static void Add(ConfigConstantData data)
    {
        if (_constantDataDict == null)
        {
            _constantDataDict = new Dictionary<string, ConfigConstantData>();
        }

        if (_constantDataDict.ContainsKey(data.key))
        {
            _constantDataDict[data.key] = data;
        }
        else
        {
            _constantDataDict.Add(data.key, data);
        }
    }

    public static ConfigConstantData Get(string key)
    {
        if (_constantDataDict == null)
        {
            Load();
        }

        if (_constantDataDict.ContainsKey(key))
        {
            return _constantDataDict[key];
        }

        return null;
    }

    /// <summary>
    /// The constant's value as an int; throws when the key is missing or the value is not a number.
    /// </summary>
    public static int GetInt(string key)
    {
        return int.Parse(Get(key).value);
    }

    /// <summary>
    /// Whether now (unix seconds) is inside the top-up pack offer, from purchase_bind_begin to
    /// purchase_bind_end.
    /// </summary>
    public static bool IsInPurchaseBindTime(int now)
    {
        return now >= GetInt("purchase_bind_begin") && now <= GetInt("purchase_bind_end");
    }

    public static void Load()
    {
        if (_constantDataDict == null)
        {
            _constantDataDict = new Dictionary<string, ConfigConstantData>();
            ConfigConstantData[] configs = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigConstantData>();
            if (configs != null && configs.Length > 0)
            {
                for (int i = 0; i < configs.Length; i++)
                {
                    Add(configs[i]);
                }
            }
            else
            {
                Logger.Debug("常量表为null。");
            }
        }
    }
}
