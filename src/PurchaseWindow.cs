/// <summary>
/// Purchase dialog of the shop.
/// </summary>
public class PurchaseWindow : SingletonWindow<PurchaseWindow>
{
    public PurchaseWindow() : base(WindowDef.LayerType.Panel4)
    {
    }

    public override string Bundle
    {
        get { return "PurchaseWindow"; }
    }

    /// <summary>
    /// Credits the bought pack.
    /// </summary>
    public void RewardForPurchase(ConfigPurchaseData cpd)
    {
        GameData.AddItem(cpd.GetFirstItemId(), cpd.GetFirstItemNum());
    }
}
