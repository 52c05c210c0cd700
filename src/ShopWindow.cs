/// <summary>
/// Shop with a gold tab and a diamond tab.
/// </summary>
public class ShopWindow : SingletonWindow<ShopWindow>
{
    /// <summary>
    /// The type's int value also serves as an item id for the tab name and the held amount.
    /// </summary>
    private ConfigPurchaseDataMgr.PurchaseType _type = ConfigPurchaseDataMgr.PurchaseType.Gold;
    private UILabel _lbTab;
    private UILabel _lbNum;

    public ShopWindow() : base(WindowDef.LayerType.Panel4)
    {
    }

    public override string Bundle
    {
        get { return "ShopWindow"; }
    }

    protected override void OnStart()
    {
        base.OnStart();
        _lbTab = Find<UILabel>("AnchorCenter/lb_tab");
        _lbNum = Find<UILabel>("AnchorCenter/lb_num");
        Register("AnchorCenter/Btn_close").onClick = delegate
        {
            SoundManager.PlayBtnClickSnd();
            Close();
        };
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            RefreshAll();
        }
    }

    public void OpenByType(ConfigPurchaseDataMgr.PurchaseType type)
    {
        // Open already refreshes through OnActive when the shop was closed. This call covers an
        // open shop, where Open returns early.
        _type = type;
        Open();
        RefreshAll();
    }

    public void SwitchToType(ConfigPurchaseDataMgr.PurchaseType type)
    {
        _type = type;
        RefreshAll();
    }

    /// <summary>
    /// Shows the tab and how much of its currency is held.
    /// </summary>
    public void RefreshAll()
    {
        // Labels exist only after the first Open. OnActive refreshes on the next open anyway.
        if (!IsOpened)
        {
            return;
        }
        _lbTab.text = ConfigItemDataMgr.Get((int)_type).name;
        _lbNum.text = GameData.GetItemNum((int)_type).ToString();
    }

    public void RewardForPurchase(ConfigPurchaseData cpd)
    {
        GameData.AddItem(cpd.GetFirstItemId(), cpd.GetFirstItemNum());
        // Refreshes so an open shop shows the new amount held.
        RefreshAll();
    }
}
