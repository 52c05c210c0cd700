/*
 * Keeps the dialog text table in a static dictionary keyed by id, loaded from ConfigManager on the
 * first Get. Add overwrites an existing id, so the last duplicate row wins, and Get returns null
 * for an unknown id.
 */
using System.Collections.Generic;

public static class ConfigTipsDataMgr
{
    private static Dictionary<int, ConfigTipsData> _tipsDataDict;

    public static void Add(ConfigTipsData data)
    {
        if (_tipsDataDict == null)
        {
            _tipsDataDict = new Dictionary<int, ConfigTipsData>();
        }
        if (_tipsDataDict.ContainsKey(data.id))
        {
            _tipsDataDict[data.id] = data;
        }
        else
        {
            _tipsDataDict.Add(data.id, data);
        }
    }

    public static ConfigTipsData Get(int id)
    {
        if (_tipsDataDict == null)
            Load();
        if (_tipsDataDict.ContainsKey(id))
            return _tipsDataDict[id];

        return null;
    }

    public static void Load()
    {
        // Guarding on null means repeated calls, from the startup loader and from Get, add the
        // rows only once.
        if (_tipsDataDict == null)
        {
            ConfigTipsData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigTipsData>();
            if (datas != null && datas.Length > 0)
            {
                for (int i = 0; i < datas.Length; i++)
                {
                    Add(datas[i]);
                }
            }
            else
            {
                Logger.Debug("提示表为null。");
            }
        }
    }
}
