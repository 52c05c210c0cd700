using System.Collections.Generic;
using CodeTitans.JSon;

/// <summary>
/// A purchase: price in hundredths; item is JSON {"base_id": item id or "normal_gift", "item":
/// [{"base_id": id, "num": n}, ...]}, the items the purchase grants.
/// </summary>
public class ConfigPurchaseData : ConfigBase
{
    public class GiftData
    {
        public int base_id;
        public int num;
    }

    public int id;
    public string name;
    public string desc;
    public string app_product_id;
    public int price;
    public int init_price;
    public int price_type;    // 1：现金购买 2：钻石购买
    public int quota;         // 0：不限购 1：限购一次 2：每日限购quota_num次
    public int quota_num;
    public string item;

    public string GetItemIdToString()
    {
        IJSonObject jsonObj = (new JSonReader()).ReadAsJSonObject(item);
        if (jsonObj.Contains("base_id"))
        {
            return jsonObj["base_id"].StringValue;
        }
        return string.Empty;
    }

    /// <summary>
    /// The granted items, or null when the purchase lists none.
    /// </summary>
    public List<GiftData> GetGiftItems()
    {
        IJSonObject jsonObj = (new JSonReader()).ReadAsJSonObject(item);
        if (!jsonObj.Contains("item"))
        {
            return null;
        }
        IJSonObject subJson = jsonObj["item"];
        List<GiftData> gifts = new List<GiftData>();
        for (int i = 0; i < subJson.Count; i++)
        {
            GiftData gift = new GiftData();
            gift.base_id = subJson[i]["base_id"].Int32Value;
            gift.num = subJson[i]["num"].Int32Value;
            gifts.Add(gift);
        }
        return gifts;
    }

    public int GetFirstItemId()
    {
        List<GiftData> gifts = GetGiftItems();
        return gifts == null || gifts.Count == 0 ? 0 : gifts[0].base_id;
    }

    public int GetFirstItemNum()
    {
        List<GiftData> gifts = GetGiftItems();
        return gifts == null || gifts.Count == 0 ? 0 : gifts[0].num;
    }
}
