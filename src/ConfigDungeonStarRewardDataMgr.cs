/*
 * Keeps star-reward rows keyed by id. Get and GetCount load the table on first use through Load,
 * which passes each row to Add. Add creates the map when needed and replaces a row whose id is
 * already there, so a later row wins.
 */
using System.Collections.Generic;

public static class ConfigDungeonStarRewardDataMgr
{
    private static Dictionary<int, ConfigDungeonStarRewardData> _starRewardDataDict;

    public static void Add(ConfigDungeonStarRewardData data)
    {
        if (_starRewardDataDict == null)
        {
            _starRewardDataDict = new Dictionary<int, ConfigDungeonStarRewardData>();
        }
        if (_starRewardDataDict.ContainsKey(data.id))
        {
            _starRewardDataDict[data.id] = data;
        }
        else
        {
            _starRewardDataDict.Add(data.id, data);
        }
    }

    /// <summary>
    /// lv is matched against the row id; a missing id gives null.
    /// </summary>
    public static ConfigDungeonStarRewardData Get(int lv)
    {
        if (_starRewardDataDict == null)
            Load();
        if (_starRewardDataDict.ContainsKey(lv))
            return _starRewardDataDict[lv];

        return null;
    }

    /// <summary>
    /// The number of reward levels; levels are 1..GetCount().
    /// </summary>
    public static int GetCount()
    {
        if (_starRewardDataDict == null)
            Load();
        // Counts distinct ids, so an id that is repeated in the table counts once.
        return _starRewardDataDict.Count;
    }

    public static void Load()
    {
        // Load does nothing once the map exists; only Add creates the map, so an empty or missing
        // table leaves it null and logs a debug message.
        if (_starRewardDataDict == null)
        {
            ConfigDungeonStarRewardData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigDungeonStarRewardData>();
            if (datas != null && datas.Length > 0)
            {
                for (int i = 0; i < datas.Length; i++)
                {
                    Add(datas[i]);
                }
            }
            else
            {
                Logger.Debug("星级奖励表为null。");
            }
        }
    }
}
