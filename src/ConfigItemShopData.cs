/*
 * Describes one shop entry. Its item payload is kept as a JSON string in item, and its end time as
 * a JSON array in end_time. Each accessor parses the string again on every call with JSonReader
 * and falls back to a default when the key is absent.
 */
using System;
using UnityEngine;
using CodeTitans.JSon;


public class ConfigItemShopData : ConfigBase
{
    public int id;
    public int type;
    public int bless;         // 神赐；0.普通 1.玩家 2.系统
    public int type_inf;      // 道具类型 1.vip次数购买 2.vip道具
    public int type_mode;     // 商城道具购买界面类型 0.VIP 1.能量(体力)
    public int price_type;    // 道具价格类型
    public int price;         // 购买价格
    public string price_icon; // 购买价格图标
    public string desc;       // 描述
    public string name;       // 商城显示名字
    public string item;       // 道具配置
    public string icon;       // 道具图标
    public string hot_icon;   // 热卖标签图标
    public string begin_time; // 开始时间
    public string end_time;   // 截至时间
    public string caption;    // 标签
    public int sort_index;    // 商城排序
	public int can_buy;       // 商城中出现为0,档期的为1
	public int use_flag;	  // 1：展示 0：役舍，目前只用于调整商城礼包位置上的使用
    public int valid;
    public ConfigItemShopData()
    { }

    /// <summary>
    /// Only a valid of exactly 1 counts; any other value reads as invalid.
    /// </summary>
    public bool Valid()
    {
        return valid == 1;
    }

    //获取礼包对应的道具ID
    public string GetRewardByBaseID()
    {
        // Returns the base_id value as text, or an empty string when the key is absent.
        IJSonObject jsonObj = (new JSonReader()).ReadAsJSonObject(item);
        if (jsonObj.Contains("base_id"))
        {
            return jsonObj["base_id"].StringValue;
        }
        return string.Empty;
    }

    //获取道具属性
    public int GetItemId()
    {
        // Parses the base_id text into an int, returning 0 when the key is absent or the text is
        // not a number.
        IJSonObject jsonObj = (new JSonReader()).ReadAsJSonObject(item);
        if (jsonObj.Contains("base_id"))
        {
            int baseId = 0;
            if (int.TryParse(jsonObj["base_id"].StringValue, out baseId))
            {
                return baseId;
            }
        }
        return 0;
    }

    //获取道具基础配置属性
    public int GetItemNum()
    {
        // Returns the num value, defaulting to 1 when the payload has no num.
        IJSonObject jsonObj = (new JSonReader()).ReadAsJSonObject(item);
        if (jsonObj.Contains("num"))
        {
            int itemNum = jsonObj["num"].Int32Value;
            return itemNum;
        }
        return 1;
    }

    /**
     * 是否是武将礼包
     */
    public bool IsCharacterLibao(int baseId)
    {
        // Checks each element of the item array for a base_id equal to the argument. Returns false
        // when the array is absent or nothing matches.
        IJSonObject jsonObj = (new JSonReader()).ReadAsJSonObject(item);
        if (jsonObj.Contains("item"))
        {
           IJSonObject subJson = jsonObj["item"];
            int len = subJson.Count;
           for(int i = 0; i < len; i ++)
           {
               if(subJson[i]["base_id"].Int32Value == baseId)
               {
                   return true;
               }
           }
        }
        return false;
    }

    //一口价、VIP礼包、活动礼包都添加了倒计时
    public int GetEndTimestamp()
    {
        // end_time is read as [year, month, day, hour, minute, second], so it needs six numbers.
        // An empty end_time returns 0.
        if (!string.IsNullOrEmpty(end_time))
        {
            IJSonObject jsonObj = (new JSonReader()).ReadAsJSonObject(end_time);
            int year = jsonObj[0].Int32Value;
            int month = jsonObj[1].Int32Value;
            int day = jsonObj[2].Int32Value;
            int hour = jsonObj[3].Int32Value;
            int minute = jsonObj[4].Int32Value;
            int second = jsonObj[5].Int32Value;
            return Utils.TimestampInSecond(year, month, day, hour, minute, second);
        }
        return 0;
    }
    public void Init()
    {
        
    }
}
