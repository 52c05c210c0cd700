/*
 * Main city screen. It shows or hides its bottom anchor and starts delayed purchases on the
 * window's host object. Each DelayClick method starts DelayPurchase, which waits 1.6 seconds of
 * game time, then stores the purchase action on PluginResponse and asks PluginRequest to buy
 * ConfigPurchaseDataMgr.CurPurchaseData.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The city's main screen.
/// </summary>
public class MainWindow : SingletonWindow<MainWindow>
{
    private GameObject _bottom;

    public MainWindow() : base(WindowDef.LayerType.Menu1)
    {
    }

    public override string Bundle
    {
        get { return "MainWindow"; }
    }

    protected override void OnStart()
    {
        base.OnStart();
        // _bottom is set only here, when the view is first made, so UpdateBottomBtn needs the
        // window opened at least once before it is called.
        _bottom = Find("AnchorBottom");
    }

    public void UpdateBottomBtn(bool show)
    {
        _bottom.SetActive(show);
    }

    public void DelayClickLevelUp()
    {
        // The coroutine runs on the view's WindowHost, so hiding or destroying the view before 1.6
        // seconds pass stops it and no purchase is made.
        StartCoroutine(DelayPurchase(PluginResponse.PurchaseAction.Action_LevelUp));
    }

    public void DelayClickLevelUpMax()
    {
        StartCoroutine(DelayPurchase(PluginResponse.PurchaseAction.Action_LevelUpMax));
    }

    public void DelayClickBuyPlayer()
    {
        StartCoroutine(DelayPurchase(PluginResponse.PurchaseAction.Action_BuyPlayer));
    }

    /// <summary>
    /// After 1.6 seconds, buys ConfigPurchaseDataMgr.CurPurchaseData for the action.
    /// </summary>
    public static IEnumerator DelayPurchase(PluginResponse.PurchaseAction action)
    {
        yield return new WaitForSeconds(1.6f);
        // The action is stored before the request so PluginResponse already holds it when Purchase
        // runs.
        PluginResponse.Instance.purchaseAction = action;
        PluginRequest.Instance.Purchase(ConfigPurchaseDataMgr.CurPurchaseData);
    }

    /// <summary>
    /// Offers the ShuiWa gift bag when it may pop.
    /// </summary>
    public static void OpenShuiWaGiftBag()
    {
        GiftBagWindow.GiftDefaultData giftdata = ConfigGiftDefaultDataMgr.GetGiftDefaultData(GiftBagWindow.GiftBagType.GiftBagType_ShuiWa);
        // CheckOpen decides from the ShuiWa default gift data; nothing opens when it refuses.
        if (SingletonWindow<GiftBagWindow>.Instance.CheckOpen(giftdata))
        {
            SingletonWindow<GiftBagWindow>.Instance.Open(null);
        }
    }
}
