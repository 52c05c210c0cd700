/*
 * Defines guide step rows and a lazily loaded store of them keyed by step id. Load runs each row's
 * Init, which turns ignore_type and the JSON in ignore_value into ignore_id and ignore_count,
 * before Add stores the row. Add also tracks two ceilings: the highest next_id among steps below
 * 5000, and the highest among those of type 2. The two properties expose these ceilings after
 * loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeTitans.JSon;

public class ConfigGuideData : ConfigBase
{
    public int id;//引导步骤
    public int next_id;
    public int record_id;//引导记录Id
    public int record_id2;//引导记录Id
    public int type;//引导类型(0强制1非强制,2飞行道具指引)
    public int condition;//条件类型
    public int[] cond_value;//条件参数
    //忽略引导条件
    public int ignore_type;
    public string ignore_value;

    public string trigger_wnd;//触发条件
    public string trigger_func;//触发条件

    public int trigger_type;//触发条件
    public string mask;//遮罩类型：0/
    public string cursor;//光标类型：0/1(向下)2(向上)3(向左)4(向右)
    public string conversation;//国际化Id
    public float[] msg_tr;//消息框位置0尖角1消息框
    public string award;//奖励{资源类型，资源Id，资源数量;资源类型，资源Id，资源数量}
    public int pause;//是否暂停游戏

    /// <summary>
    /// 新手引导 - 跳过条件相关数据
    /// 主角Id skip_count=9999
    /// 主角Id + skip_count=20 主角解锁时跳过
    /// </summary>
    public int ignore_id;
    public int ignore_count;

    public ConfigGuideData()
    { }

    /// <summary>
    /// 表格初始化调用
    /// </summary>
    public void Init()
    {
        // Only ignore types 1 to 6 are kept; anything else becomes 0 and no skip data is parsed.
        if (ignore_type <= 0 || ignore_type > 6)
        {
            ignore_type = 0;
            return;
        }

        if (string.IsNullOrEmpty(ignore_value))
        {
            Debug.Log("新手引导配置中，配置了ignore_type，但未配置ignore_value！");
            return;
        }

        IJSonObject jsonObj = (new JSonReader()).ReadAsJSonObject(ignore_value);
        string idString = string.Empty;
        // The id key depends on the type: 1 and 4 read role_id, 2 and 5 read base_id, 3 reads
        // level_id, and 6 matches no case.
        switch (ignore_type)
        {
            case 1:
            case 4:
                idString = "role_id";
                break;
            case 2:
            case 5:
                idString = "base_id";
                break;
            case 3:
                idString = "level_id";
                break;
        }
        // Missing keys are only logged, so ignore_count and ignore_id keep their default of 0.
        if (jsonObj.Contains("num"))
        {
            ignore_count = jsonObj["num"].Int32Value;
        }
        else
        {
            Logger.Debug("新手引导配置中，未能找到跳过条件的num!");
        }

        if (jsonObj.Contains(idString))
        {
            ignore_id = jsonObj[idString].Int32Value;
        }
        else
        {
            Logger.Debug("新手引导配置中，未能找到跳过条件的id: " + ignore_id);
        }
    }
}

public static class ConfigGuideDataMgr
{
    private static Dictionary<int, ConfigGuideData> _guideDataDict;
	/// <summary>
	/// Highest next_id seen among steps with id below 5000, read through NewbieGuideCeilId, which
	/// loads first.
	/// </summary>
	private static int _newbieGuideCeilId = 0;
	private static int _flyingGuideCeilId = 0;

	public static int NewbieGuideCeilId
	{
		get
		{
			if (null == _guideDataDict)
			{
				Load();
			}
			return _newbieGuideCeilId;
		}
	}

	public static int GuideFlyingCeilId
	{
		get
		{
			if (null == _guideDataDict)
			{
				Load();
			}
			return _flyingGuideCeilId;
		}
	}

    /// <summary>
    /// Inserts or overwrites by id. The ceilings only grow, so an overwritten step's next_id still
    /// counts.
    /// </summary>
    public static void Add(ConfigGuideData data)
    {
        if (_guideDataDict == null)
        {
            _guideDataDict = new Dictionary<int, ConfigGuideData>();
        }

        if (_guideDataDict.ContainsKey(data.id))
        {
            _guideDataDict[data.id] = data;
        }
        else
        {
            _guideDataDict.Add(data.id, data);
        }

		// Example: steps 1 and 2 with next ids 2 and 3, the second of type 2, plus step 5001 with
		// next 5002, give a newbie ceiling of 3 and a flying ceiling of 3; step 5001 counts toward
		// neither.
		if (data.id < 5000)
		{
			if (_newbieGuideCeilId < data.next_id)
			{
				_newbieGuideCeilId = data.next_id;
			}

			// The flying ceiling only counts flying-item steps, type 2.
			if (data.type == 2 && _flyingGuideCeilId < data.next_id)
			{
				_flyingGuideCeilId = data.next_id;
			}
		}
    }

    public static ConfigGuideData Get(int id)
    {
        if (_guideDataDict == null)
        {
            Load();
        }

        if (_guideDataDict.ContainsKey(id))
        {
            return _guideDataDict[id];
        }

        return null;
    }

    /// <summary>
    /// Returns the step under the first key in the dictionary's enumeration order. On an empty
    /// store, the indexing throws ArgumentOutOfRangeException.
    /// </summary>
    public static ConfigGuideData GetFirstGuide()
    {
        if (_guideDataDict == null)
        {
            Load();
        }

        List<int> dicIndexList = new List<int>(_guideDataDict.Keys);
        return Get(dicIndexList[0]);
    }

    public static void Load()
    {
        if (_guideDataDict == null)
        {
            _guideDataDict = new Dictionary<int, ConfigGuideData>();
            ConfigGuideData[] configs = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigGuideData>();
            if (configs != null && configs.Length > 0)
            {
                for (int i = 0; i < configs.Length; i++)
                {
                    // Init runs before Add, so the stored row already carries its parsed skip
                    // data.
                    configs[i].Init();
                    Add(configs[i]);
                }
            }
            else
            {
                Logger.Debug("新手引导数据为null。");
            }
        }
    }
}
