/*
 * Exercises the purchase path end to end: PluginRequest opens the busy window and sends the
 * request, and the billing side answers through PluginResponse one frame later, where
 * purchaseAction picks which screen handles the result. The tests switch between unpaid and paid
 * answers and check the gold, flags and windows that follow. PluginResponse's classify string and
 * ExitGame are fed directly.
 */
using UnityEngine;
using Xunit;
using Action = PluginResponse.PurchaseAction;

// The Android bridge as the game calls it: a purchase goes out through PluginRequest and the
// billing stand-in answers PluginResponse on a later frame.
public class BridgeTests : GameTest
{
    public BridgeTests()
    {
        // xUnit builds a new instance for each test, so every test starts with MakeBridge already
        // run.
        MakeBridge();
    }

    // Starts a purchase as the screens do and steps until the answer has been handled.
    private static void Buy(Action action, int purchaseId)
    {
        // purchaseAction must be set before the request, since the answer handled on the next
        // frame is routed by it.
        PluginResponse.Instance.purchaseAction = action;
        PluginRequest.Instance.Purchase(ConfigPurchaseDataMgr.Get(purchaseId));
        Assert.True(BusyWindow.Instance.IsOpened);
        // One frame is the whole delay between the request and the handled answer; the busy window
        // stays open until then.
        Step(Frame);
        Assert.False(BusyWindow.Instance.IsOpened);
    }

    [Fact]
    public void AnUnpaidPurchaseClosesTheBusyWindowOnALaterFrameShowsTip10037AndCreditsNothing()
    {
        HUDWindow.Instance.Open();
        PluginResponse.Instance.purchaseAction = Action.Action_Revive;
        PluginRequest.Instance.Purchase(ConfigPurchaseDataMgr.Get(40010001));
        Assert.True(BusyWindow.Instance.IsOpened);
        Assert.False(MessageBox.Instance.IsOpened);
        Step(Frame);
        Assert.False(BusyWindow.Instance.IsOpened);
        Assert.True(MessageBox.Instance.IsOpened);
        Assert.Equal(ConfigTipsDataMgr.Get(10037).content,
            GameObject.Find("MessageBox/AnchorCenter/lb_content").GetComponent<UILabel>().text);
        // Nothing is credited when billing refuses.
        Assert.Equal(0, GameData.gold);
        // The revive was not bought: confirming the tip ends the run.
        Assert.True(HUDWindow.Instance.IsOpened);
        Click(GameObject.Find("MessageBox/AnchorCenter/BtnOk"));
        Assert.False(HUDWindow.Instance.IsOpened);
    }

    [Fact]
    public void APaidPurchaseGoesToTheActionsWindowAndClosesTheDialogs()
    {
        // Billing answers as paid for the rest of this test.
        UnityPlayerActivity.answerPaid = true;

        // A window that must be open: the shop shows the new balance.
        ShopWindow.Instance.OpenByType(ConfigPurchaseDataMgr.PurchaseType.Gold);
        // This message box is closed by the handled purchase, as asserted below.
        MessageBox.Open("提示", "金币不足");
        Buy(Action.Action_Purchase, 40010001);
        // Pack 40010001 is worth 2000 gold, and the open shop's balance label updates at once.
        Assert.Equal(2000, GameData.gold);
        Assert.Equal("2000", GameObject.Find("ShopWindow/AnchorCenter/lb_num").GetComponent<UILabel>().text);
        Assert.False(MessageBox.Instance.IsOpened);
        ShopWindow.Instance.Close();
        Buy(Action.Action_Purchase, 40010001);
        // With the shop closed the same paid purchase adds nothing, so gold stays 2000.
        Assert.Equal(2000, GameData.gold);

        // A window that closes after: the double-gold bag, bought with its own button.
        GiftBagWindow bag = GiftBagWindow.Instance;
        // CheckOpen must agree the double-gold bag can be offered before Open.
        Assert.True(bag.CheckOpen(ConfigGiftDefaultDataMgr.GetGiftDefaultData(GiftBagWindow.GiftBagType.GiftBagType_DoubleGold)));
        bag.Open();
        Click(GameObject.Find("GiftBagWindow/AnchorCenter/Panel/BtnOk"));
        Assert.True(BusyWindow.Instance.IsOpened);
        Step(Frame);
        // The bag's button sends its own purchase; one frame later doublegold_infinite is 2 and
        // both the bag and the busy window are closed.
        Assert.Equal(2, GameData.globalData.doublegold_infinite);
        Assert.False(bag.IsOpened);
        Assert.False(BusyWindow.Instance.IsOpened);
        // The reward window left open by the bag is closed before the next purchase.
        RewardWindow.Instance.Close();

        // CharacterWindow's static handler: the pack pays the selected character's level-up,
        // bought from the character screen's button.
        CharacterWindow.Instance.Open();
        // Selects 10001 so the level-up handler knows which character to raise.
        GameAction.switchPlayerAction(10001);
        GameData.SetPlayerLevel(10001, 1);
        GameData.gold = 100;
        Buy(Action.Action_LevelUp, 40010001);
        Assert.Equal(2, GameData.GetPlayerLevel(10001));
        // Worked: 100 gold plus the pack's 2000, minus the level-1 row's gold, with level 1 raised
        // to 2.
        Assert.Equal(100 + 2000 - ConfigPlayerLvDataMgr.GetData(10001, 1).gold, GameData.gold);

        // An unknown purchase id credits nothing.
        int gold = GameData.gold;
        ShopWindow.Instance.Open();
        PluginResponse.Instance.purchaseAction = Action.Action_Purchase;
        // PurchaseSuc is called directly, with no request and no busy window.
        PluginResponse.Instance.PurchaseSuc("40019999#7");
        Assert.Equal(gold, GameData.gold);
    }

    [Fact]
    public void ClassifyDefaultInfoSetsTheSwitchesClampedOnlyFromTenValues()
    {
        // Values map onto Switches' order; from this string probability 100 becomes 1, fuzzy_flag
        // 5 becomes 0 and sdk_logic -1 becomes 0, the rest unchanged.
        PluginResponse.Instance.ClassifyDefaultInfo("1,100,5,1,-1,1,0,0,2,3");
        Assert.True(ConfigGiftDefaultDataMgr.ClasssifyForServer);
        Assert.Equal(new[] { 1, 1, 0, 1, 0, 1, 0, 0, 2, 3 }, Switches());

        PluginResponse.Instance.ClassifyDefaultInfo("0,0,2,7,2,0,100,1,3,2");
        // Here btn_flag 7, pay_max_flag 3 and item_default_flag 2 go to 0, and
        // probability_sdk_show 100 goes to 1.
        Assert.Equal(new[] { 0, 0, 2, 0, 2, 0, 1, 1, 0, 0 }, Switches());

        // Nine or eleven values are ignored whole, leaving the second result in place.
        PluginResponse.Instance.ClassifyDefaultInfo("1,100,1,1,1,1,0,0,1");
        PluginResponse.Instance.ClassifyDefaultInfo("1,100,1,1,1,1,0,0,1,1,1");
        Assert.Equal(new[] { 0, 0, 2, 0, 2, 0, 1, 1, 0, 0 }, Switches());
        // These flags are static and outlive the test, so the one left at 1 is reset.
        ConfigGiftDefaultDataMgr.probability_sdk_show = 0;
    }

    private static int[] Switches()
    {
        return new[] { ConfigGiftDefaultDataMgr.sms_blocking_flag, ConfigGiftDefaultDataMgr.probability,
            ConfigGiftDefaultDataMgr.fuzzy_flag, ConfigGiftDefaultDataMgr.btn_flag, ConfigGiftDefaultDataMgr.sdk_logic,
            ConfigGiftDefaultDataMgr.use_mm_flag, ConfigGiftDefaultDataMgr.probability_sdk_show,
            ConfigGiftDefaultDataMgr.version_flag, ConfigGiftDefaultDataMgr.pay_max_flag, ConfigGiftDefaultDataMgr.item_default_flag };
    }

    [Fact]
    public void ExitGameEndsTheHostLoop()
    {
        try
        {
            PluginRequest.Instance.ExitGame();
            // ExitGame only raises the flag the host loop reads.
            Assert.True(EngineLoop.quitRequested);
        }
        finally
        {
            // quitRequested is static, so it is cleared even when the assert fails, or later steps
            // would see a quit.
            EngineLoop.quitRequested = false;
        }
    }
}
