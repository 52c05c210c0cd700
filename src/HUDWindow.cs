/// <summary>
/// In-run HUD.
/// </summary>
public class HUDWindow : SingletonWindow<HUDWindow>
{
    public HUDWindow() : base(WindowDef.LayerType.Menu1)
    {
    }

    public override string Bundle
    {
        get { return "HUDWindow"; }
    }

    /// <summary>
    /// Credits the bought pack.
    /// </summary>
    public void RewardForPurchase(ConfigPurchaseData cpd)
    {
        GameData.AddItem(cpd.GetFirstItemId(), cpd.GetFirstItemNum());
    }

    public void ReviveForPurchase(ConfigPurchaseData cpd)
    {
        GameData.AddItem(cpd.GetFirstItemId(), cpd.GetFirstItemNum());
    }

    public void ReveiceForFriendShip(ConfigPurchaseData cpd)
    {
        GameData.AddItem(cpd.GetFirstItemId(), cpd.GetFirstItemNum());
    }

    /// <summary>
    /// The revive was not bought, so the run is over.
    /// </summary>
    public void PurchaseForReviveFail()
    {
        Close();
    }
}
