/*
 * Stores character level rows under one int key for each character and level, and answers level
 * lookups, maxima for one character or the whole table, and how far a character can level up at
 * once. Every read loads the table first while the map is null. GetCanMaxLevelupLevelAndGold walks
 * the rows upward from the current level with GetData and checks each row's stage against the save
 * through hasPassLevel.
 */
using System;
using System.Collections.Generic;

public static class ConfigPlayerLvDataMgr
{
    private static Dictionary<int, ConfigPlayerLvData> _playerLvDataDict;

    private static int Key(int playerId, int level)
    {
        // The key packs both values: character 12 at level 5 is 12005.
        return playerId * 1000 + level;
    }

    public static void Add(ConfigPlayerLvData data)
    {
        if (_playerLvDataDict == null)
        {
            _playerLvDataDict = new Dictionary<int, ConfigPlayerLvData>();
        }
        // A repeated character and level overwrites the earlier row.
        _playerLvDataDict[Key(data.player_id, data.level)] = data;
    }

    public static ConfigPlayerLvData GetData(int playerId, int level)
    {
        if (_playerLvDataDict == null)
        {
            Load();
        }
        ConfigPlayerLvData data;
        return _playerLvDataDict.TryGetValue(Key(playerId, level), out data) ? data : null;
    }

    public static int GetMaxLv(int playerId)
    {
        // Rows of other characters count as 0, so the result is this character's highest level, or
        // 0 when it has no rows.
        return Max(delegate(ConfigPlayerLvData data) { return data.player_id == playerId ? data.level : 0; });
    }

    public static int GetMaxLife()
    {
        return Max(delegate(ConfigPlayerLvData data) { return data.life; });
    }

    public static int GetMaxPoint()
    {
        return Max(delegate(ConfigPlayerLvData data) { return data.point; });
    }

    /// <summary>
    /// The maximum over all rows starts from 0, so an empty map or only negative values give 0.
    /// </summary>
    private static int Max(Func<ConfigPlayerLvData, int> value)
    {
        if (_playerLvDataDict == null)
        {
            Load();
        }
        int max = 0;
        foreach (ConfigPlayerLvData data in _playerLvDataDict.Values)
        {
            max = Math.Max(max, value(data));
        }
        return max;
    }

    /// <summary>
    /// Stage 0 is no condition; any other stage must be cleared in the save.
    /// </summary>
    public static bool hasPassLevel(int levelId)
    {
        return levelId == 0 || GameData.IsDungeonPassed(levelId);
    }

    /// <summary>
    /// Climbs from level while the current row's stage is cleared, adding each row's gold; reports
    /// the level reached, the gold total and the stage that stopped it (0 when none did).
    /// </summary>
    public static void GetCanMaxLevelupLevelAndGold(int playerId, int level, Action<int, int, int> callback)
    {
        int maxLv = GetMaxLv(playerId);
        int cost = 0;
        int conditionLevelId = 0;
        // Each row's gold and stage are the cost and condition of leaving that level. Example: at
        // level 3 with max 5, row 3 needs stage 0 and costs 100, and row 4 needs stage 1020, which
        // is not cleared; the result is level 4, gold 100 and stopping stage 1020.
        while (level < maxLv)
        {
            ConfigPlayerLvData data = GetData(playerId, level);
            if (!hasPassLevel(data.condition_levelid))
            {
                conditionLevelId = data.condition_levelid;
                break;
            }
            cost += data.gold;
            level++;
        }
        // When the loop reaches the max level, the stopping stage stays 0.
        callback(level, cost, conditionLevelId);
    }

    public static void Load()
    {
        if (_playerLvDataDict == null)
        {
            ConfigPlayerLvData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigPlayerLvData>();
            if (datas != null && datas.Length > 0)
            {
                for (int i = 0; i < datas.Length; i++)
                {
                    Add(datas[i]);
                }
            }
            else
            {
                Logger.Debug("角色等级表为null。");
            }
        }
    }
}
