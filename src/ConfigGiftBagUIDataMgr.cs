/*
 * Serves gift-bag display rows by id from a map filled from the table on the first Get; a later
 * row with a repeated id replaces the earlier one, and unknown ids give null.
 */
using System.Collections.Generic;

public static class ConfigGiftBagUIDataMgr
{
    private static Dictionary<int, ConfigGiftBagUIData> _giftBagUIDataDict;

    public static ConfigGiftBagUIData Get(int id)
    {
        if (_giftBagUIDataDict == null)
        {
            _giftBagUIDataDict = new Dictionary<int, ConfigGiftBagUIData>();
            ConfigGiftBagUIData[] datas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigGiftBagUIData>();
            for (int i = 0; i < datas.Length; i++)
            {
                _giftBagUIDataDict[datas[i].id] = datas[i];
            }
        }
        ConfigGiftBagUIData data;
        return _giftBagUIDataDict.TryGetValue(id, out data) ? data : null;
    }
}
