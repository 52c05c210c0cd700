/*
 * Keeps character rows by id, plus an id-sorted list built from them on demand. Load fills the map
 * through Add, and Add clears the cached list so the next PlayerLists read rebuilds and re-sorts
 * it, which keeps the list in step with the map. Get, IsPlayer and PlayerLists load the table on
 * first use.
 */
using System.Collections.Generic;

public static class ConfigPlayerDataMgr
{
    private static Dictionary<int, ConfigPlayerData> _playerDataDict;
    /// <summary>
    /// The cache behind PlayerLists; null means it must be rebuilt.
    /// </summary>
    private static List<ConfigPlayerData> _playerLists;

    /// <summary>
    /// Every character in id order, the order of the gourds and the switch list.
    /// </summary>
    public static List<ConfigPlayerData> PlayerLists
    {
        get
        {
            if (_playerDataDict == null)
                Load();
            if (_playerLists == null)
            {
                _playerLists = new List<ConfigPlayerData>(_playerDataDict.Values);
                // Sorted by ascending id, so ids 3, 1, 2 become 1, 2, 3.
                _playerLists.Sort((a, b) => a.id.CompareTo(b.id));
            }
            return _playerLists;
        }
    }

    public static void Add(ConfigPlayerData data)
    {
        if (_playerDataDict == null)
        {
            _playerDataDict = new Dictionary<int, ConfigPlayerData>();
        }
        if (_playerDataDict.ContainsKey(data.id))
        {
            _playerDataDict[data.id] = data;
        }
        else
        {
            _playerDataDict.Add(data.id, data);
        }
        // Dropping the cache here stops PlayerLists from missing rows that are added later.
        _playerLists = null;
    }

    public static ConfigPlayerData Get(int id)
    {
        if (_playerDataDict == null)
            Load();
        if (_playerDataDict.ContainsKey(id))
            return _playerDataDict[id];

        return null;
    }

    public static bool IsPlayer(int id)
    {
        // True exactly when the id has a row.
        return Get(id) != null;
    }

    public static void Load()
    {
        if (_playerDataDict == null)
        {
            ConfigPlayerData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigPlayerData>();
            if (datas != null && datas.Length > 0)
            {
                for (int i = 0; i < datas.Length; i++)
                {
                    Add(datas[i]);
                }
            }
            else
            {
                Logger.Debug("角色表为null。");
            }
        }
    }
}
