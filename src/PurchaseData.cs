/// <summary>
/// Daily purchase count of one purchase id.
/// </summary>
public class PurchaseData
{
    public int purchase_id;
    public int buy_num;
    public int buy_timestamp;
}
