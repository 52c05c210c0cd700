/*
 * Picks top-up packs from the bind table, which Load copies into a list on first use; each call
 * scans every row.
 */
using System.Collections.Generic;

public static class ConfigPurchaseBindInfoDataMgr
{
    private static List<ConfigPurchaseBindInfoData> _bindInfoList;

    /// <summary>
    /// The pack of the currency itemType with the smallest amount that covers needNum; 0 when none
    /// does.
    /// </summary>
    public static int GetPurchaseId(int itemType, int needNum)
    {
        if (_bindInfoList == null)
        {
            Load();
        }
        ConfigPurchaseBindInfoData best = null;
        for (int i = 0; i < _bindInfoList.Count; i++)
        {
            ConfigPurchaseBindInfoData data = _bindInfoList[i];
            // Keeps the smallest item_num that is not below needNum, and on a tie the earlier row.
            // Example: gold packs of 100, 500 and 1000 with needNum 300 pick the 500 pack.
            if (data.item_type == itemType && data.item_num >= needNum && (best == null || data.item_num < best.item_num))
            {
                best = data;
            }
        }
        // 0 means that no pack covers the need.
        return best == null ? 0 : best.purchase_id;
    }

    public static void Load()
    {
        if (_bindInfoList == null)
        {
            ConfigPurchaseBindInfoData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigPurchaseBindInfoData>();
            if (datas != null && datas.Length > 0)
            {
                _bindInfoList = new List<ConfigPurchaseBindInfoData>(datas);
            }
            else
            {
                Logger.Debug("计费点绑定表为null。");
            }
        }
    }
}
