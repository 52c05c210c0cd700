/*
 * Filters the login reward table, which is cached as the raw array on the first call, down to the
 * rewards that are characters or pets.
 */
using System.Collections.Generic;

public static class ConfigLoginRewardDataMgr
{
    private static ConfigLoginRewardData[] _loginRewardDatas;

    /// <summary>
    /// The rewards that are a character or a pet.
    /// </summary>
    public static List<ConfigLoginRewardData> GetPlayerOrPetReward()
    {
        if (_loginRewardDatas == null)
        {
            _loginRewardDatas = Singleton<ConfigManager>.Instance.GetAllConfig<ConfigLoginRewardData>();
        }
        List<ConfigLoginRewardData> rewards = new List<ConfigLoginRewardData>();
        for (int i = 0; i < _loginRewardDatas.Length; i++)
        {
            // Type 1 is a character and type 2 a pet; the result keeps table order and is a new
            // list on each call.
            if (_loginRewardDatas[i].type == 1 || _loginRewardDatas[i].type == 2)
            {
                rewards.Add(_loginRewardDatas[i]);
            }
        }
        return rewards;
    }
}
