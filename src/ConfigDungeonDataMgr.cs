/*
 * Looks up dungeon rows by id: the first Get reads the table into a map, and ids not in it give
 * null.
 */
using System.Collections.Generic;

public static class ConfigDungeonDataMgr
{
    private static Dictionary<int, ConfigDungeonData> _dungeonDataDict;

    public static ConfigDungeonData Get(int id)
    {
        if (_dungeonDataDict == null)
        {
            _dungeonDataDict = new Dictionary<int, ConfigDungeonData>();
            ConfigDungeonData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigDungeonData>();
            for (int i = 0; i < datas.Length; i++)
            {
                // When an id repeats, the last row wins.
                _dungeonDataDict[datas[i].id] = datas[i];
            }
        }
        ConfigDungeonData data;
        return _dungeonDataDict.TryGetValue(id, out data) ? data : null;
    }
}
