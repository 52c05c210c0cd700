/// <summary>
/// Result screen of a run.
/// </summary>
public class KupaoResultWindow : SingletonWindow<KupaoResultWindow>
{
    public KupaoResultWindow() : base(WindowDef.LayerType.Panel3)
    {
    }

    public override string Bundle
    {
        get { return "KupaoResultWindow"; }
    }

    /// <summary>
    /// Credits the bought pack.
    /// </summary>
    public void RewardForPurchase(ConfigPurchaseData cpd)
    {
        GameData.AddItem(cpd.GetFirstItemId(), cpd.GetFirstItemNum());
    }

    /// <summary>
    /// Credits the pack bought to open all three boxes.
    /// </summary>
    public void RewardForBoxAll(ConfigPurchaseData cpd)
    {
        GameData.AddItem(cpd.GetFirstItemId(), cpd.GetFirstItemNum());
    }
}
