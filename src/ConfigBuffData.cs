/*
 * Defines one buff config row and a static id-keyed lookup that loads itself from ConfigManager on
 * first use. A duplicate id keeps the later row, and Loop lets callers scan every buff with early
 * exit.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigBuffData : ConfigBase 
{
    public int id;
    public string name;
    public int type;
    public float duration;
    public float value;
    public int overlap;
    public int mutex;
    public int flags;
    public int[] end_buffs;
    public string desc;
    public string icon;
    public int effect_pos;
    public string effect;
    public string camera_effect;
    public string snd;
    public string voice;
}

public static class ConfigBuffDataMgr
{

    private static Dictionary<int, ConfigBuffData> _buffDataDict;

    public static void Add(ConfigBuffData data)
    {

        if (_buffDataDict == null)
        {
            _buffDataDict = new Dictionary<int, ConfigBuffData>();
        }
        if (_buffDataDict.ContainsKey(data.id))
        {
            _buffDataDict[data.id] = data;
        }
        else
        {
            _buffDataDict.Add(data.id, data);

        }

    }

    public static ConfigBuffData Get(int id)
    {
        if (_buffDataDict == null)
            Load();
        if (_buffDataDict.ContainsKey(id))
            return _buffDataDict[id];
        
        return null;
    }

    /// <summary>
    /// Calls func on each buff in dictionary order and stops at the first call that returns true,
    /// so the predicate also works as a break signal.
    /// </summary>
    public static void Loop(System.Predicate<ConfigBuffData> func)
    {
        if (_buffDataDict == null)
            Load();

        foreach (var kvp in _buffDataDict)
        {
            if (func(kvp.Value))
                break;
        }
    }

    public static void Load()
    {
        // If the table is missing or empty, the dictionary stays empty and loading is not retried,
        // so every Get then returns null.
        if (_buffDataDict == null)
        {
            _buffDataDict = new Dictionary<int, ConfigBuffData>();
            ConfigBuffData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigBuffData>();
            if (datas != null && datas.Length > 0)
            {
                for (int i = 0; i < datas.Length; i++)
                {
                    Add(datas[i]);
                }
            }
            else
            {
                Logger.Debug("BUFF��Ϣ���ñ�����Ϊnull��");
            }
        }
    }
}
