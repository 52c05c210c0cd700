/// <summary>
/// Popup and purchase counts of one gift bag.
/// </summary>
public class GiftBagData
{
    public int buy_num;
    public int open_times;
    public int open_timestamp;
}
