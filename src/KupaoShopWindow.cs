/// <summary>
/// Item shop of a run.
/// </summary>
public class KupaoShopWindow : SingletonWindow<KupaoShopWindow>
{
    public KupaoShopWindow() : base(WindowDef.LayerType.Panel4)
    {
    }

    public override string Bundle
    {
        get { return "KupaoShopWindow"; }
    }

    /// <summary>
    /// Credits the bought pack.
    /// </summary>
    public void RewardForPurchase(ConfigPurchaseData cpd)
    {
        GameData.AddItem(cpd.GetFirstItemId(), cpd.GetFirstItemNum());
    }
}
