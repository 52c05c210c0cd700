using System.Collections.Generic;

/// <summary>
/// Star-reward level id: claimable with star dungeon stars; reward_id[i] (an item or a character)
/// comes reward_num[i] times.
/// </summary>
public class ConfigDungeonStarRewardData : ConfigBase
{
    public int id;
    public int star;
    public int[] reward_id;
    public int[] reward_num;

    public List<ItemData> GetRewardList()
    {
        List<ItemData> list = new List<ItemData>();
        for (int i = 0; i < reward_id.Length; i++)
        {
            list.Add(new ItemData(reward_id[i], reward_num[i]));
        }
        return list;
    }
}
