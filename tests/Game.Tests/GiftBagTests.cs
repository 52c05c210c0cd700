/*
 * Tests the gift-bag offers from table to screen. ConfigGiftDefaultDataMgr turns table rows and
 * constant switches into offer lists per location. GiftBagWindow.CheckOpen decides whether an
 * offer may pop, and the window shows and buys money, item and character bundles. Make builds an
 * offer with id 100 at location 1, so only the fields a test names vary. Pops runs CheckOpen
 * before Open, as on login. Tests that edit shipped rows or constants in place restore them in
 * finally, because the loaded tables are shared across tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Mgr = ConfigGiftDefaultDataMgr;
using Offer = GiftBagWindow.GiftDefaultData;

public class GiftBagTests : GameTest
{
    /// <summary>
    /// Prefix for the window's content nodes.
    /// </summary>
    private const string Panel = "GiftBagWindow/AnchorCenter/Panel/";

    private static GiftBagWindow Gift
    {
        get { return SingletonWindow<GiftBagWindow>.Instance; }
    }

    /// <summary>
    /// Popup frequency 3 is the pop-every-time case in the frequency test, so default offers can be
    /// popped again and again.
    /// </summary>
    private static Offer Make(int bundle, int freq = 3, int valid = 1, int openLv = -1, int priority = 0)
    {
        return new Offer { Id = 100, BundleId = bundle, PopupFreq = freq, Valid = valid, Open_lv = openLv, Priority = priority,
            LocationId = 1, LocationArgs = new int[0], ButtonStyle = 1 };
    }

    private static string M(int id)
    {
        // Returns the multilingual text with the given id.
        return ConfigMultilingualDataMgr.Get(id).value;
    }

    private static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    // CheckOpen, then the window opens as LoadingWindow.OnLogin opens it.
    private static bool Pops(Offer offer)
    {
        // An offer that CheckOpen refuses never reaches Open.
        if (!Gift.CheckOpen(offer))
            return false;
        // IsOpened reports whether the window actually opened.
        Gift.Open(null);
        return Gift.IsOpened;
    }

    private static bool PopsAndCloses(Offer offer)
    {
        bool popped = Pops(offer);
        // Each try ends with the window closed, so the next offer starts fresh.
        Gift.Close();
        return popped;
    }

    private static string[] Describe(List<Offer> offers)
    {
        // Each offer becomes id:bundle:frequency:open level, for example 2:10001:1:-1.
        return offers.ConvertAll(o => o.Id + ":" + o.BundleId + ":" + o.PopupFreq + ":" + o.Open_lv).ToArray();
    }

    [Fact]
    public void ClassifySystemConfigReadsTheSwitchesOnlyWithSdkDebugAndClampsEach()
    {
        Mgr.probability = 150;
        Mgr.fuzzy_flag = 1;
        Mgr.btn_flag = 2;
        Mgr.sdk_logic = Mgr.pay_max_flag = 3;
        Mgr.item_default_flag = 4;
        // The shipped sdk_debug leaves ClasssifyForServer false, so the constants are not read and
        // the switches are only clamped.
        Mgr.ClassifySystemConfig();
        Assert.False(Mgr.ClasssifyForServer);
        // Out-of-range values fall to 0: probability 150, btn 2, sdk and pay_max 3, and item
        // default 4. fuzzy_flag 1 is kept.
        Assert.Equal(new[] { 0, 1, 0, 0, 0, 0 }, new[] { Mgr.probability, Mgr.fuzzy_flag, Mgr.btn_flag, Mgr.sdk_logic, Mgr.pay_max_flag, Mgr.item_default_flag });

        string[] keys = { "sdk_debug", "probability_giftbag", "fuzzy_flag", "btn_flag", "sdk_show_logic", "pay_max_flag", "item_default_check" };
        string[] values = { "1", "100", "2", "1", "2", "5", "3" };
        string[] shipped = new string[keys.Length];
        // version_flag and probability_sdk_show are saved here and put back in finally along with
        // the constants.
        int[] others = { Mgr.version_flag, Mgr.probability_sdk_show };
        try
        {
            for (int i = 0; i < keys.Length; i++)
            {
                shipped[i] = ConfigConstantDataMgr.Get(keys[i]).value;
                // Each shipped constant row is edited in place after its value is saved.
                ConfigConstantDataMgr.Get(keys[i]).value = values[i];
            }
            // fuzzy_flag is reset, so a 2 afterwards can only come from the constant.
            Mgr.fuzzy_flag = 0;
            Mgr.ClassifySystemConfig();
            Assert.True(Mgr.ClasssifyForServer);
            // With sdk_debug 1 the constants are read. Probability 100 gives 1, pay_max 5 gives 0,
            // and fuzzy 2, btn 1, sdk 2 and item default 3 are kept.
            Assert.Equal(new[] { 1, 2, 1, 2, 0, 3 }, new[] { Mgr.probability, Mgr.fuzzy_flag, Mgr.btn_flag, Mgr.sdk_logic, Mgr.pay_max_flag, Mgr.item_default_flag });
        }
        finally
        {
            // The loop stops at the first null, so only constants whose value was saved get
            // restored.
            for (int i = 0; i < keys.Length && shipped[i] != null; i++)
                ConfigConstantDataMgr.Get(keys[i]).value = shipped[i];
            Mgr.version_flag = others[0];
            Mgr.probability_sdk_show = others[1];
        }
    }

    [Fact]
    public void ClassifySpreadsRowsIntoLocationListsWithRunningIdsAndGetDefaultDataFindsThemById()
    {
        Mgr.probability = 1;
        Mgr.ClassifyDefaultGiftBagData();
        // Table rows in order: 10009 at 9; 10001 at 1, 2; 10002 at 1; 10007 at 1, 6; 10010 at 5, 15; 10008 at 2.
        Assert.Equal(new[] { "1:10009:3:-1" }, Describe(Mgr.GoldSceneDefaultGiftDatas));
        // Ids run in table order across all lists, one per row and location. For example, 10001 at
        // locations 1 and 2 takes ids 2 and 3.
        Assert.Equal(new[] { "2:10001:1:-1", "4:10002:2:-1", "5:10007:1:0" }, Describe(Mgr.CityWindowDefaultGiftDatas));
        Assert.Equal(new[] { "3:10001:3:0", "9:10008:3:0" }, Describe(Mgr.CharacterDefaultGiftDatas));
        Assert.Equal(new[] { "6:10007:3:0" }, Describe(Mgr.MapWindowDefaultGiftDatas));
        Assert.Equal(new[] { "7:10010:3:0" }, Describe(Mgr.LevelWindowDefaultGiftDatas));
        // The counter ends one past the last id handed out, which is 9.
        Assert.Equal(10, Mgr.giftDefaultLocalId);
        // Id 8 went to 10010 at location 15, which is in none of the lists checked here, and
        // GetDefaultData finds nothing for it.
        Assert.Null(Mgr.GetDefaultData(8));
        // GetDefaultData returns the list entry itself, not a copy.
        Assert.Same(Mgr.CharacterDefaultGiftDatas[1], Mgr.GetDefaultData(9));
        Assert.Equal(new[] { 1002 }, Mgr.GetDefaultData(7).LocationArgs);
        Assert.Equal(1, Mgr.GetDefaultData(5).Valid);
    }

    [Fact]
    public void GetDataReturnsTheHighestPriorityCheckOpenAcceptsAndDropsTheRejected()
    {
        // The rejected offer has the highest priority, but CheckOpen refuses it because its valid
        // is 0 and its bundle is below 10007.
        Offer rejected = Make(10001, valid: 0, priority: 5), best = Make(10008, priority: 3), lower = Make(10007, priority: 1);
        List<Offer> offers = new List<Offer> { lower, rejected, best };
        Assert.Same(best, Mgr.GetData(offers));
        // GetData drops the refused offer and leaves the others ordered from highest priority
        // down.
        Assert.Equal(new[] { best, lower }, offers);
        offers = new List<Offer> { rejected };
        // With only a refused offer, nothing is returned and the list ends empty.
        Assert.Null(Mgr.GetData(offers));
        Assert.Empty(offers);
    }

    [Fact]
    public void HasGiftDataReplacesAMatchAndGetGiftDefaultDataBuildsTheOfferOfAType()
    {
        Offer old = Make(10001), other = Make(10002), fresh = Make(10001), elsewhere = Make(10001);
        elsewhere.LocationId = 2;
        List<Offer> offers = new List<Offer> { old, other };
        // HasGiftData matches on bundle and location: it removes the old offer and appends the new
        // one at the end.
        Assert.True(Mgr.HasGiftData(offers, fresh));
        Assert.Equal(new[] { other, fresh }, offers);
        // The same bundle at location 2 matches nothing, so the list is not changed.
        Assert.False(Mgr.HasGiftData(offers, elsewhere));
        Assert.Equal(2, offers.Count);

        // btn_flag 1 ends up as ButtonStyle 2 in the built offer.
        Mgr.btn_flag = 1;
        Offer shuiWa = Mgr.GetGiftDefaultData(GiftBagWindow.GiftBagType.GiftBagType_ShuiWa);
        ConfigGiftDefaultData row = Mgr.Get(6);
        // The ShuiWa offer comes from table row 6: bundle 10008 as both id and bundle, the row's
        // first location and open level, frequency 3 and valid 1.
        Assert.Equal(new[] { 10008, 10008, row.location_id[0], 3, 1, row.open_lv[0], row.priority, 2 },
            new[] { shuiWa.Id, shuiWa.BundleId, shuiWa.LocationId, shuiWa.PopupFreq, shuiWa.Valid, shuiWa.Open_lv, shuiWa.Priority, shuiWa.ButtonStyle });
        // The YinDao type builds no offer.
        Assert.Null(Mgr.GetGiftDefaultData(GiftBagWindow.GiftBagType.GiftBagType_YinDao));
    }

    [Fact]
    public void CheckOpenRefusesAnInvalidOfferOnlyBelow10007()
    {
        // valid 0 refuses bundle 10001 but is ignored for bundle 10007.
        Assert.False(Gift.CheckOpen(Make(10001, valid: 0)));
        Assert.True(Gift.CheckOpen(Make(10001)));
        Assert.True(Gift.CheckOpen(Make(10007, valid: 0)));
    }

    [Fact]
    public void PopupFrequencyOnePopsOnceUntilInitTwoOnceADayThreeEveryTime()
    {
        // Init lets frequency-1 offers that were already shown pop again.
        GiftBagWindow.Init();
        Offer login = Mgr.CityWindowDefaultGiftDatas.Find(o => o.PopupFreq == 1 && o.BundleId == 10007);
        Assert.True(PopsAndCloses(login));
        Assert.False(PopsAndCloses(login));
        GiftBagWindow.Init();
        Assert.True(PopsAndCloses(login));

        // Noon keeps noon plus 86400 seconds on the next calendar day even across a one-hour clock
        // change.
        int noon = (int)new System.DateTimeOffset(System.DateTime.Today.AddHours(12)).ToUnixTimeSeconds();
        Clock.Instance.SetGameTime(noon);
        Assert.True(PopsAndCloses(Make(10002, freq: 2)));
        // A frequency-2 offer pops once per day and again the next day.
        Assert.False(PopsAndCloses(Make(10002, freq: 2)));
        Clock.Instance.SetGameTime(noon + 86400);
        Assert.True(PopsAndCloses(Make(10002, freq: 2)));

        // Frequency 3 pops every time.
        Assert.True(PopsAndCloses(Make(10001)));
        Assert.True(PopsAndCloses(Make(10001)));
    }

    [Fact]
    public void CheckOpenRefusesBoughtQuotasUnclearedDungeonsAndOwnedCharacters()
    {
        Assert.True(Gift.CheckOpen(Make(10001)));
        // A recorded buy count of 1 for 10001 blocks that bundle.
        GameData.SetGiftBagDataBuyNum("10001", 1);
        Assert.False(Gift.CheckOpen(Make(10001)));

        // Bundle 10002 stays open until purchase 40060102 reaches its quota_num.
        GameData.SetPurchaseData(40060102, 1);
        Assert.True(Gift.CheckOpen(Make(10002)));
        GameData.SetPurchaseData(40060102, ConfigPurchaseDataMgr.Get(40060102).quota_num);
        Assert.False(Gift.CheckOpen(Make(10002)));

        // The dungeon save holds 1002 with value 3. An offer with open level 1001 is accepted, and
        // one with 1002 is refused.
        PlayerPrefs.SetString(DataKeyDef.kPlayerDungeonSubDatasFlag, "{\"1002\":3}");
        Assert.True(Gift.CheckOpen(Make(10009, openLv: 1001)));
        Assert.False(Gift.CheckOpen(Make(10009, openLv: 1002)));

        Assert.True(Gift.CheckOpen(Make(10008)));
        // Owning character 10006 at level 1 blocks bundle 10008.
        GameData.SetPlayerLevel(10006, 1);
        Assert.False(Gift.CheckOpen(Make(10008)));
    }

    /// <summary>
    /// Checks the title, the two price lines built as label, colon, price and unit text, the button
    /// text, and one Item node per gift in order.
    /// </summary>
    private static void AssertShown(int purchaseId, string price, string initPrice)
    {
        ConfigPurchaseData purchase = ConfigPurchaseDataMgr.Get(purchaseId);
        Assert.Equal(purchase.name, Text(Panel + "Sprite/lab_title"));
        Assert.Equal(M(78) + ": " + price + M(19), Text(Panel + "lb_price"));
        Assert.Equal(M(25) + ": " + initPrice + M(19), Text(Panel + "lb_init_price"));
        Assert.Equal(M(23), Text(Panel + "BtnOk/Label"));
        List<ConfigPurchaseData.GiftData> items = purchase.GetGiftItems();
        for (int i = 0; i < items.Count; i++)
        {
            Assert.Equal(ConfigItemDataMgr.Get(items[i].base_id).name, Text(Panel + "Item" + i + "/name"));
            Assert.Equal(items[i].num.ToString(), Text(Panel + "Item" + i + "/num"));
        }
        // No Item node exists past the last gift.
        Assert.Null(GameObject.Find(Panel + "Item" + items.Count));
    }

    [Fact]
    public void AMoneyBundleShowsItsOfferTheRefusedPaymentShowsTip10037AndClosingDestroysTheItems()
    {
        // The purchase flow sends messages to the bridge objects, so they must exist before
        // buying.
        MakeBridge();
        Assert.True(Pops(Make(10001)));
        AssertShown(40060101, "20", "30");
        Gift.Close();
        Step(Frame);
        Assert.True(Pops(Make(10002)));
        AssertShown(40060102, "0.5", "0.08");
        // Two item nodes are kept, to check later that closing destroys them, since destroyed
        // Unity objects compare false.
        GameObject[] items = { GameObject.Find(Panel + "Item0"), GameObject.Find(Panel + "Item2") };

        Click(GameObject.Find(Panel + "BtnOk"));
        Step(Frame * 3);
        // The request logs the product id in parentheses. Because the base test sets answerPaid to
        // false, the purchase is refused.
        Assert.Contains("(" + ConfigPurchaseDataMgr.Get(40060102).app_product_id + ")", Log.ToString());
        Assert.Equal(ConfigTipsDataMgr.Get(10037).content, Text("MessageBox/AnchorCenter/lb_content"));
        Assert.Equal(0, GameData.GetItemNum(2));
        // A refused payment grants no item, records no purchase and opens no reward window.
        Assert.Null(GameData.GetPurchaseDataById(40060102));
        Assert.False(SingletonWindow<RewardWindow>.Instance.IsOpened);

        Click(GameObject.Find(Panel + "btn_close"));
        Step(Frame);
        Assert.False(Gift.IsOpened);
        Assert.All(items, item => Assert.False(item));
    }

    [Fact]
    public void AnItemBundleOfTwoListedItemsOpensAndShowsAllFourOfItsGifts()
    {
        ConfigPurchaseData purchase = ConfigPurchaseDataMgr.Get(40060102);
        ConfigGiftBagUIData ui = ConfigGiftBagUIDataMgr.Get(10002);
        string shipped = purchase.item;
        try
        {
            // Adds gift 3002 with num 2 by inserting it before the JSON's closing brackets.
            // AssertShown then expects one node for each gift in the edited list.
            purchase.item = shipped.Replace("]}", ", {\"base_id\": 3002, \"num\": 2}]}");
            ui.content_type = 2;
            ui.item = new[] { 2, 1 };
            Assert.True(Pops(Make(10002)));
            AssertShown(40060102, "0.5", "0.08");
        }
        finally
        {
            purchase.item = shipped;
            ui.content_type = 0;
            ui.item = new int[0];
        }
    }

    [Fact]
    public void ACharacterBundleShortOfDiamondsOffersTheShopAndWithEnoughPaysUnlocksAndRewards()
    {
        string name = ConfigPlayerDataMgr.Get(10007).name;
        // The UI price is in hundredths, so 3000 would show as 30.
        int price = int.Parse(ConfigGiftBagUIDataMgr.Get(10007).price) / 100;
        Assert.True(Pops(Make(10007)));
        Assert.Equal(name, Text(Panel + "Sprite/lab_title"));
        Assert.Equal(name, Text(Panel + "Item0/name"));
        Assert.Equal(price.ToString(), Text(Panel + "lb_price_new"));

        Click(GameObject.Find(Panel + "BtnOk"));
        // With too few diamonds, tip 10024 offers the shop. Accepting opens the shop on the tab
        // named after item 1, and the character stays locked.
        Assert.Equal(ConfigTipsDataMgr.Get(10024).content, Text("MessageBox/AnchorCenter/lb_content"));
        Click(GameObject.Find("MessageBox/AnchorCenter/BtnOk"));
        Assert.Equal(ConfigItemDataMgr.Get(1).name, Text("ShopWindow/AnchorCenter/lb_tab"));
        Assert.Equal(0, GameData.GetPlayerLevel(10007));

        // Having price plus 50 leaves exactly 50 after paying, showing the full price is taken
        // once.
        GameData.SetItemNum(1, price + 50);
        Click(GameObject.Find(Panel + "BtnOk"));
        Assert.Equal(50, GameData.GetItemNum(1));
        // Paying unlocks the character at level 1, closes the offer and shows the character as the
        // reward.
        Assert.Equal(1, GameData.GetPlayerLevel(10007));
        Assert.False(Gift.IsOpened);
        Assert.Equal(name, Text("RewardWindow/AnchorCenter/ItemList/Item_1/name"));
    }

    [Fact]
    public void LoadingShowsProgressAndTheLoginButtonWhoseClickClosesItAndOpensTheLoginOffer()
    {
        // The prefab is instantiated, and one frame passes before LoadingWindow.Instance is used.
        GameObject loading = Object.Instantiate(Resources.Load<GameObject>("UI/LoadingWindow"));
        Step(Frame);
        LoadingWindow.Instance.SetProgress(45);
        // SetProgress takes a percent: 45 sets the bar to 0.45 and the label to 45%.
        Assert.Equal(0.45f, loading.transform.Find("AnchorBottom/ProgressBar").GetComponent<UISlider>().value);
        Assert.Equal("45%", loading.transform.Find("AnchorBottom/Progress").GetComponent<UILabel>().text);
        GameObject login = loading.transform.Find("AnchorBottom/BTN-Login").gameObject;
        Assert.False(login.activeSelf);

        LoadingWindow.Instance.ShowLogin(true);
        Assert.True(login.activeSelf && loading.activeSelf);
        Click(login);
        // Clicking login hides the loading window and marks the player as logged in.
        Assert.False(loading.activeSelf);
        Assert.True(LoadingWindow.Instance.Logined);
        // With the default switches the only login offer CheckOpen accepts is the character bundle 10007.
        Assert.True(Gift.IsOpened);
        Assert.Equal(ConfigPlayerDataMgr.Get(10007).name, Text(Panel + "Sprite/lab_title"));
        Gift.Close();
    }
}
