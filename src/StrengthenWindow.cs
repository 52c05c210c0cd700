/// <summary>
/// Skill strengthening screen.
/// </summary>
public class StrengthenWindow : SingletonWindow<StrengthenWindow>
{
    public StrengthenWindow() : base(WindowDef.LayerType.Panel2)
    {
    }

    public override string Bundle
    {
        get { return "StrengthenWindow"; }
    }

    /// <summary>
    /// Credits the bought pack.
    /// </summary>
    public void RewardForPurchase(ConfigPurchaseData cpd)
    {
        GameData.AddItem(cpd.GetFirstItemId(), cpd.GetFirstItemNum());
    }
}
