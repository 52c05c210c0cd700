/// <summary>
/// A login reward: type 1 is a character, 2 a pet, others items.
/// </summary>
public class ConfigLoginRewardData : ConfigBase
{
    public int id;
    public int type;
    public int item_id;
    public int num;
}
