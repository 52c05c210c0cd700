/// <summary>
/// How a gift bundle is sold and shown: cost_type 0 is money through purchase_id, otherwise
/// diamonds at price / 100; content_type 1 is a bundle of the characters in item.
/// </summary>
public class ConfigGiftBagUIData : ConfigBase
{
    public int id;
    public int purchase_id;
    public int cost_type;
    public int content_type;
    public int[] item;
    public string price;
    public string tip1_list;
    public float[] tip1_position;
    public int box_flag;

    public float[] GetTipPosition1()
    {
        return tip1_position;
    }
}
