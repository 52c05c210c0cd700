/*
 * Defines one bless row that links an item to a buff with a weight, and a static id-keyed lookup
 * loaded lazily from ConfigManager. GetRandomBuffIdByItemId draws one buff for an item, with
 * chances proportional to the weights of that item's rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigBlessData : ConfigBase 
{
    public int id;
    public int item_id;
    public int buffId;
    public int weight;
}

public static class ConfigBlessDataMgr
{

    private static Dictionary<int, ConfigBlessData> _blessDataDict;

    public static void Add(ConfigBlessData data)
    {

        if (_blessDataDict == null)
        {
            _blessDataDict = new Dictionary<int, ConfigBlessData>();
        }
        if (_blessDataDict.ContainsKey(data.id))
        {
            _blessDataDict[data.id] = data;
        }
        else
        {
            _blessDataDict.Add(data.id, data);

        }

    }

    public static ConfigBlessData Get(int id)
    {
        if (_blessDataDict == null)
            Load();
        if (_blessDataDict.ContainsKey(id))
            return _blessDataDict[id];
        
        return null;
    }

    public static int GetRandomBuffIdByItemId(int itemId)
    {
        if (_blessDataDict == null)
            Load();

        List<ConfigBlessData> lstTempData = new List<ConfigBlessData>(_blessDataDict.Values);

        int iSumWeight = 0;
        // Walking backwards lets RemoveAt drop rows for other items without shifting the indexes
        // still to visit.
        for (int i = lstTempData.Count - 1; i >= 0; i--)
        {
            if (lstTempData[i].item_id != itemId)
            {
                lstTempData.RemoveAt(i);
                continue;
            }
            iSumWeight += lstTempData[i].weight;
        }

        // 生产一个随机数
        int iRandomNum = Random.Range(0, iSumWeight);
        // Example: weights 10, 30 and 60 sum to 100. A roll of 35 fails the first row (35 becomes
        // 25), then 25 < 30 picks the second row. Row order follows dictionary enumeration.
        for (int i = 0; i < lstTempData.Count; i++ )
        {
            if (iRandomNum < lstTempData[i].weight)
            {
                return lstTempData[i].buffId;
            }
            iRandomNum = iRandomNum - lstTempData[i].weight;
        }
        // This is reached when the item has no rows, so the list is empty, or when every weight is
        // zero.
        return 0;
    }

    public static void Load()
    {
        if (_blessDataDict == null)
        {
            _blessDataDict = new Dictionary<int, ConfigBlessData>();
            ConfigBlessData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigBlessData>();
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
