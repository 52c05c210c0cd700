/// <summary>
/// A top-up pack offered when a currency runs short: purchase_id gives item_num of item_type.
/// </summary>
public class ConfigPurchaseBindInfoData : ConfigBase
{
    public int id;
    public int item_type;
    public int item_num;
    public int purchase_id;
}
