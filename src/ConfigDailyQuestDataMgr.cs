/*
 * Builds an id-to-quest map from the daily quest table on first use and answers single lookups and
 * id lists from it. Load runs at the start of each public method and reads the table only while
 * the map is null.
 */
using System.Collections.Generic;

public static class ConfigDailyQuestDataMgr
{
    private static Dictionary<int, ConfigDailyQuestData> _dailyQuestDataDict;

    private static void Load()
    {
        if (_dailyQuestDataDict == null)
        {
            _dailyQuestDataDict = new Dictionary<int, ConfigDailyQuestData>();
            ConfigDailyQuestData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigDailyQuestData>();
            for (int i = 0; i < datas.Length; i++)
            {
                // A later row with the same id replaces the earlier one.
                _dailyQuestDataDict[datas[i].id] = datas[i];
            }
        }
    }

    public static ConfigDailyQuestData Get(int id)
    {
        Load();
        ConfigDailyQuestData data;
        // An unknown id gives null.
        return _dailyQuestDataDict.TryGetValue(id, out data) ? data : null;
    }

    /// <summary>
    /// A new list of every quest id, which the caller may change.
    /// </summary>
    public static List<int> GetAll()
    {
        Load();
        return new List<int>(_dailyQuestDataDict.Keys);
    }
}
