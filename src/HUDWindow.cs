/// <summary>
/// In-run HUD.
/// </summary>
public class HUDWindow : SingletonWindow<HUDWindow>
{
    private UISprite sp_qte;
    private UILabel lb_qte_status;

    public HUDWindow() : base(WindowDef.LayerType.Menu1)
    {
    }

    public override string Bundle
    {
        get { return "HUDWindow"; }
    }

    protected override void OnStart()
    {
        base.OnStart();
        sp_qte = this.Find<UISprite>("AnchorCenter/qte");
        lb_qte_status = this.Find<UILabel>("AnchorCenter/qte_status");
    }

    /// <summary>
    /// Shows the arrow of a prompt; Max hides it.
    /// </summary>
    public void ShowQTE(QTE.Types type)
    {
        Open();
        sp_qte.gameObject.SetActive(type != QTE.Types.Max);
        if (type != QTE.Types.Max)
        {
            sp_qte.spriteName = "qte_" + type.ToString().ToLower();
            lb_qte_status.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tells whether the prompt of type was answered right.
    /// </summary>
    public void ShowQTEStatus(QTE.Types type, bool success)
    {
        Open();
        lb_qte_status.gameObject.SetActive(true);
        lb_qte_status.text = success ? "成功" : "失败";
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
