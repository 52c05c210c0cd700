/// <summary>
/// Result screen of a level.
/// </summary>
public class LevelResultWindow : SingletonWindow<LevelResultWindow>
{
    public LevelResultWindow() : base(WindowDef.LayerType.Panel3)
    {
    }

    public override string Bundle
    {
        get { return "LevelResultWindow"; }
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

    /// <summary>
    /// Starts the pending max level-up purchase after a delay.
    /// </summary>
    public void DelayClickLevelUpMax()
    {
        StartCoroutine(MainWindow.DelayPurchase(PluginResponse.PurchaseAction.Action_LevelUpMax));
    }
}
