/*
 * Defines item conversion rows and a store of them keyed by conversion id, filled from the config
 * table on the first Get. Each row lists positions as strings, and GetConvPosList turns them into
 * Vector3 values, one per entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ConfigItemConvData : ConfigBase
{
    public int    id;              // 转换ID
    public int    item_id;         // 道具ID
    public string[] infos;         // 位置，表示为 一维数组 [ Vector3D(位置), ...]
    public float scale;           // 缩放比例

    public ConfigItemConvData()
    { }

    /// <summary>
    /// 根据infos信息，转换为坐标
    /// </summary>
    /// <returns>The conv position list.</returns>
    public List<Vector3> GetConvPosList()
    {
        List<Vector3> convPosList = new List<Vector3>();
        for(int i = 0; i < infos.Length; i++)
        {
            // Each entry must hold at least three comma-separated parts for x, y and z. A part
            // that fails to parse leaves its coordinate at 0, since TryParse writes 0 on failure;
            // "1.5,0,abc" gives (1.5, 0, 0).
            String[] strXYZ = infos[i].Split(',');
            Vector3 pos;
            float.TryParse(strXYZ[0], out pos.x);
            float.TryParse(strXYZ[1], out pos.y);
            float.TryParse(strXYZ[2], out pos.z);
            convPosList.Add(pos);
        }

        return convPosList;
    }

}

public static class ConfigItemConvDataMgr
{
    private static Dictionary<int, ConfigItemConvData> _itemConvDataDict;

    /// <summary>
    /// Inserts or overwrites by id, creating the dictionary on the first call.
    /// </summary>
    public static void Add(ConfigItemConvData data)
    {
        if (_itemConvDataDict == null)
        {
            _itemConvDataDict = new Dictionary<int, ConfigItemConvData>();
        }

        if (_itemConvDataDict.ContainsKey(data.id))
        {
            _itemConvDataDict[data.id] = data;
        }
        else
        {
            _itemConvDataDict.Add(data.id, data);
        }
    }

    public static ConfigItemConvData Get(int id)
    {
        if (_itemConvDataDict == null)
        {
            Load();
        }

        if (_itemConvDataDict.ContainsKey(id))
        {
            return _itemConvDataDict[id];
        }

        return null;
    }

    public static void Load()
    {
        if (_itemConvDataDict == null)
        {
            ConfigItemConvData[] configs = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigItemConvData>();
            if (configs != null && configs.Length > 0)
            {
                for (int i = 0; i < configs.Length; i++)
                {
                    Add(configs[i]);
                }
            }
            else
            {
                Logger.Debug("物品转换表数据为null");
            }
        }
    }
}


    /*
     * 这个文件记录了，物品转换表格的格式
     * 所谓物品转换表格，是指，可以将一个普通物品，转换成一个甘特物品
     * 转换ID：原始的唯一ID
     * 物品ID：可以转换为甘特物品的普通物品ID
     * 转换位置：信息，用逗号和分号，表示为一维数组 [ Vector3D(x,y,z), .....]
     * 缩放比例：原始物品，需要按照比例缩放
     */
