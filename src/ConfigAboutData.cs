/*
 * Defines one row of the about table and a static lookup that fills itself from ConfigManager on
 * the first Get, GetAboutData or Load. Entries are keyed by id, and a later row with the same id
 * replaces an earlier one.
 */
using UnityEngine;
using System.Collections.Generic;
public class ConfigAboutData : ConfigBase
{
    public int id;
    public int platform;
    public int Xspacing;
    public int Yspacing;
    public string content;
    public int initY;
}

public class ConfigAboutDataMgr
{
    private static Dictionary<int, ConfigAboutData> _aboutDataDict;

    public static void Add(ConfigAboutData data)
    {
        if (_aboutDataDict == null)
        {
            _aboutDataDict = new Dictionary<int, ConfigAboutData>();
        }
        if (_aboutDataDict.ContainsKey(data.id))
        {
            _aboutDataDict[data.id] = data;
        }
        else
        {
            _aboutDataDict.Add(data.id, data);
        }

    }
    public static ConfigAboutData Get(int id)
    {
        if (_aboutDataDict == null)
            Load();
        if (_aboutDataDict.ContainsKey(id))
            return _aboutDataDict[id];
        
        return null;
    }

    public static ConfigAboutData GetAboutData(int ChannelId)
    {
    	if(_aboutDataDict == null)
    		Load();
        // This linear scan returns the first row whose platform matches. When several rows match,
        // the one returned depends on dictionary enumeration order.
        foreach (KeyValuePair<int ,ConfigAboutData> item in _aboutDataDict)
        {
            if (item.Value.platform == ChannelId)
                return item.Value;
        }
        return null;
    }

    public static void Load()
    {
        // Load only fills a dictionary that does not exist yet, so once Add has created it, the
        // table is never read from ConfigManager.
        if (_aboutDataDict == null)
        {
            _aboutDataDict = new Dictionary<int, ConfigAboutData>();
            ConfigAboutData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigAboutData>();
            if (datas != null && datas.Length > 0)
            {
                for (int i = 0; i < datas.Length; i++)
                {
                    Add(datas[i]);
                }
            }
            else
            {
                Logger.Debug("关于表为null。");
            }
        }
    }
}
