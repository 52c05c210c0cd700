/*
 * Shows one character's level, life and fruit stats, skill, stars and item bonus, and handles
 * unlocking and levelling that character with gold, diamonds (Junshi_Coin) or collected pieces.
 * The character being shown is the static playerId, set by the switchPlayerAction event. The
 * static methods and the purchase callbacks therefore act on it even while the window is closed.
 * When the player lacks currency, a bound in-app purchase is started through the plugin after a
 * purchaseAction tag is set, or the shop is opened. The static RefreshCreatePlayer, RefreshLevelUp
 * and RefreshLevelMaxUp methods grant a bought item and then finish the unlock or level-up.
 * Opening the panel closes MainWindow, and closing it reopens MainWindow.
 */
using System;
using UnityEngine;

/// <summary>
/// Singleton window placed on the Panel1 layer; the base class supplies Find, Register, IsOpened
/// and the open/close lifecycle used below.
/// </summary>
public class CharacterWindow : SingletonWindow<CharacterWindow>
{
    /// <summary>
    /// Subscribes in the constructor rather than in OnStart, so playerId follows character switches
    /// even before the window's UI has been built.
    /// </summary>
    public CharacterWindow()
        : base(WindowDef.LayerType.Panel1)
    {
        GameAction.switchPlayerAction += this.SwitchPlayerCb;
        GameAction.playerChangeAction += this.PlayerChangeCb;
    }

    private GameObject BtnReturn;

    /// <summary>
    /// Static and shared by every method here, including the static ones; 0 means no character is
    /// selected, and Reflesh draws nothing in that case.
    /// </summary>
    static int playerId = 0;
    UILabel LabLevel;
    UILabel LabName;
    UISlider SliCurLife;
    UISlider SliNextLife;
    UISlider SliCurFruit;
    UISlider SliNextFruit;
    UILabel LabCurLife;
    UILabel LabAddLife;
    UILabel LabCurFruit;
    UILabel LabAddFruit;
    GameObject BtnLevelup;
    GameObject BtnMaxLevelup;
    GameObject BtnCreate;
    GameObject BtnTeng;
    GameObject BtnSkill;
    UILabel LabSkillDesc;
    UISprite TexSkill;
    GameObject Star;
    UILabel LabItemDes;
    /// <summary>
    /// The underscore labels show the current life and fruit values in place of
    /// LabCurLife/LabCurFruit when the character is not owned or is at max level.
    /// </summary>
    UILabel _LabCurLife;
    UILabel _LabCurFruit;
    /// <summary>
    /// Reset to 0 on every Reflesh and set to the piece item id only for get_way 4 while the
    /// character is not owned.
    /// </summary>
    int suipianId;

    /// <summary>
    /// Read-only access to the shared static playerId, used by the static refresh methods.
    /// </summary>
    public static int CurPlayerId { get { return playerId; } }

    public override string Bundle
    {
        get
        {
            // Name of the asset bundle the base window loads this panel's UI from.
            return "CharacterWindow";
        }
    }

    /// <summary>
    /// Binds widgets by hierarchy path, so renaming or moving a child in the prefab breaks the
    /// matching Find here, then wires the button click handlers.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();

        BtnReturn = Find("AnchorBL/BTN-return");
        LabLevel = Find<UILabel>("AnchorTL/level");
        LabName = Find<UILabel>("AnchorTL/name");
        SliCurLife = Find<UISlider>("AnchorTL/life/curSlider");
        SliNextLife = Find<UISlider>("AnchorTL/life/nextSlider");
        SliCurFruit = Find<UISlider>("AnchorTL/fruit/curSlider");
        SliNextFruit = Find<UISlider>("AnchorTL/fruit/nextSlider");
        LabCurLife = Find<UILabel>("AnchorTL/life/cur");
        LabAddLife = Find<UILabel>("AnchorTL/life/add");
        LabCurFruit = Find<UILabel>("AnchorTL/fruit/cur");
        LabAddFruit = Find<UILabel>("AnchorTL/fruit/add");
        _LabCurLife = Find<UILabel>("AnchorTL/life/_cur");
        _LabCurFruit = Find<UILabel>("AnchorTL/fruit/_cur");
        // The two tip labels are filled once from multilingual entries 24 and 26; Reflesh later
        // only updates the "cur" cost labels under these buttons.
        Find<UILabel>("AnchorBR/BTN-Levelup/tip").text = ConfigMultilingualDataMgr.Get(24).value;
        Find<UILabel>("AnchorBR/BTN-MaxLevelup/tip").text = ConfigMultilingualDataMgr.Get(26).value;
        BtnLevelup = Find("AnchorBR/BTN-Levelup");
        BtnMaxLevelup = Find("AnchorBR/BTN-MaxLevelup");
        BtnCreate = Find("AnchorBR/BTN-Create");
        BtnTeng = Find("AnchorTR/BTN-Teng");
        BtnSkill = Find("AnchorTR/BTN-Skill");
        LabSkillDesc = Find<UILabel>("AnchorTL/skill/desc");
        TexSkill = Find<UISprite>("AnchorTL/skill/icon");
        LabItemDes = Find<UILabel>("AnchorTL/skill/item");
        Star = Find("AnchorTL/star");
        Register(BtnReturn).onClick = this.OnClickReturn;
        Register(BtnLevelup).onClick = this.OnClickLevelup;
        Register(BtnMaxLevelup).onClick = this.OnClickMaxLevelup;
        // The Create button always passes useMoney = false, so ways 1, 3 and 5, and way 4 when
        // pieces are short, only show an explanatory message; way 2 goes straight to PurchaseBuy.
        Register(BtnCreate).onClick = (GameObject go)=>
            {
                this.OnClickCreate(false);
            };
        Register(BtnTeng).onClick = this.OnClickTeng;
        Register(BtnSkill).onClick = this.OnClickSkill;
    }

    /// <summary>
    /// Removes exactly the two handlers added in the constructor; without this the static
    /// GameAction events would keep calling into a destroyed window.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameAction.switchPlayerAction -= this.SwitchPlayerCb;
        GameAction.playerChangeAction -= this.PlayerChangeCb;
    }

    /// <summary>
    /// Only records the id and does not redraw; the new character appears on the next Reflesh, for
    /// example when the window becomes active.
    /// </summary>
    void SwitchPlayerCb(int p)
    {
        playerId = p;
    }

    /// <summary>
    /// Both arguments are ignored; any player change causes a full redraw of the current character,
    /// but only while the window is open.
    /// </summary>
    void PlayerChangeCb(int id, int level)
    {
        if (IsOpened) Reflesh();
    }

    void DungeonChangeCb()
    {
    }

    void ItemChangeCb(int itemId, int num)
    {
    }

    /// <summary>
    /// Plays the click sound and closes; the Close override then reopens MainWindow.
    /// </summary>
    void OnClickReturn(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();
        this.Close();
    }

    //直接升到最高，也会出弹框
    public void OnClickMaxLevelup(GameObject go)
    {
        // Delegates to the parameterless static overload, which reads the shared static playerId.
        SoundManager.PlayBtnClickSnd();
        OnMaxLevelup();
        return;
    }

    /// <summary>
    /// Levels the given character straight to the highest level it can reach. The parameter hides
    /// the static field, so every use inside this method refers to the argument. For sdk_logic 1,
    /// MainWindow and LevelResultWindow are each asked to DelayClickLevelUpMax only when they exist
    /// and are open.
    /// </summary>
    public static void OnMaxLevelup(int playerId)
    {
        int level = GameData.GetPlayerLevel(playerId);
        int topLevel = ConfigPlayerLvDataMgr.GetMaxLv( playerId );
        // Nothing happens when the level is already at or above the table maximum.
        if (level >= topLevel)
        {
            return;
        }

        // The callback receives the highest reachable level, the total gold needed to reach it,
        // and a blocking dungeon id; the current level is captured from the enclosing method.
        ConfigPlayerLvDataMgr.GetCanMaxLevelupLevelAndGold(playerId, level, (int maxlevel, int cost, int condition_levelid)=>{
            // A maxlevel that is not above the current level, together with a non-zero dungeon id,
            // means not a single level can be gained until that dungeon is cleared, so tip 10010
            // names the dungeon.
            if (maxlevel <= level && condition_levelid != 0)
            {
                ConfigTipsData tips = ConfigTipsDataMgr.Get(10010);
                MessageBox.Open(tips.caption, String.Format(tips.content, ConfigDungeonDataMgr.Get(condition_levelid).name), MessageBox.Mode.Ok, null, null, null);
                return;
            }
        
            //花的金币总数  maxlevel 表示获得最高满足通关条件的最高级
            int gold = GameData.gold;//金币一直小于消耗金币，则调用SDK 购买金币
            // Gold shortfall: for example, 300 gold against a cost of 1000 asks the bind table for
            // a Gold purchase covering the missing 700.
            if (gold < cost)
            {
                int purchaseId = ConfigPurchaseBindInfoDataMgr.GetPurchaseId((int)ConfigPurchaseDataMgr.PurchaseType.Gold, (cost - gold));
                var purData = ConfigPurchaseDataMgr.Get(purchaseId);
                // A bound purchase is offered only inside the purchase-bind time window and when
                // the id is non-zero and its data exists; otherwise tip 10008 offers to open the
                // gold shop.
                if (ConfigConstantDataMgr.IsInPurchaseBindTime((int)Clock.Instance.seconds) && purchaseId != 0 && purData != null)
                {
                    ConfigTipsData data = ConfigTipsDataMgr.Get(10025);

                    // sdk_logic picks the flow: 0 shows a price dialog and buys on OK; 1 shows the
                    // same dialog and also sets CurPurchaseData and triggers DelayClickLevelUpMax
                    // on open windows; 2 buys at once with no dialog.
                    if (ConfigGiftDefaultDataMgr.sdk_logic == 0)
                    {
                        // The price is divided by 100 with integer division, so a price of 600 is
                        // shown as 6 and 650 is also shown as 6.
                        MessageBox.Open(data.caption, string.Format(data.content, purData.name, purData.name, purData.GetFirstItemNum()).Replace("\\n", "\n"), string.Format("￥ {0}元", purData.price / 100), null, MessageBox.Mode.Ok, (Array arr) =>
                        {
                            ConfigPurchaseDataMgr.CurPurchaseData = purData;
                            // purchaseAction is set before Purchase so the plugin response knows
                            // this purchase should finish with a max level-up.
                            PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_LevelUpMax;
                            PluginRequest.Instance.Purchase(purData);
                        });
                    }
                    else if (ConfigGiftDefaultDataMgr.sdk_logic == 1)
                    {
                        MessageBox.Open(data.caption, string.Format(data.content, purData.name, purData.name, purData.GetFirstItemNum()).Replace("\\n", "\n"), string.Format("￥ {0}元", purData.price / 100), null, MessageBox.Mode.Ok, (Array arr) =>
                        {
                            ConfigPurchaseDataMgr.CurPurchaseData = purData;
                            PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_LevelUpMax;
                            PluginRequest.Instance.Purchase(purData);
                        });

                        ConfigPurchaseDataMgr.CurPurchaseData = purData;

                        if (SingletonWindow<MainWindow>.Instance != null && SingletonWindow<MainWindow>.Instance.IsOpened)
                        {
                            SingletonWindow<MainWindow>.Instance.DelayClickLevelUpMax();
                        }

                        if (SingletonWindow<LevelResultWindow>.Instance != null && SingletonWindow<LevelResultWindow>.Instance.IsOpened)
                        {
                            SingletonWindow<LevelResultWindow>.Instance.DelayClickLevelUpMax();
                        }
                    }
                    else if (ConfigGiftDefaultDataMgr.sdk_logic == 2)
                    {
                        ConfigPurchaseDataMgr.CurPurchaseData = purData;
                        PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_LevelUpMax;
                        PluginRequest.Instance.Purchase(purData);
                    }
                }
                else
                {
                    ConfigTipsData data = ConfigTipsDataMgr.Get(10008);
                    MessageBox.Open(data.caption, data.content,
                                        MessageBox.Mode.OkCancel,
                                        (Array arr) =>
                                        {
                                            SingletonWindow<ShopWindow>.Instance.OpenByType(ConfigPurchaseDataMgr.PurchaseType.Gold);
                                        }
                                        );
                }
            }
            else//金币足够
            {
                // Enough gold: the whole cost is deducted, the level jumps directly to maxlevel,
                // and the spent amount is passed to AddSpeedGold.
                SoundManager.PlayAudio("shengji");
                GameData.gold = gold - cost;
                GameData.SetPlayerLevel(playerId, maxlevel);
                GameData.AddSpeedGold(cost);
                
                // The SwitchWindow effect takes precedence; LevelupWindow.ShowLevelUp receives the
                // old and new levels only when no SwitchWindow instance exists.
                if (SingletonWindow<SwitchWindow>.Instance != null)
                {
                    SingletonWindow<SwitchWindow>.Instance.ShowLevelupEffect();
                }
                else if (SingletonWindow<LevelupWindow>.Instance != null)
                {
                    SingletonWindow<LevelupWindow>.Instance.ShowLevelUp(playerId, level, maxlevel);
                }
            }

        });

        return;
    }

    /// <summary>
    /// Same flow as the overload that takes an id, but for the static playerId; it is used by the
    /// Max button and by RefreshLevelMaxUp after a purchase. For sdk_logic 1, only MainWindow is
    /// told to DelayClickLevelUpMax, and it is called without the instance or open checks.
    /// </summary>
    static void OnMaxLevelup()
    {
        int level = GameData.GetPlayerLevel(playerId);
        int topLevel = ConfigPlayerLvDataMgr.GetMaxLv(playerId);
        if (level >= topLevel)
        {
            return;
        }

        ConfigPlayerLvDataMgr.GetCanMaxLevelupLevelAndGold(playerId, level, (int maxlevel, int cost, int condition_levelid) =>
        {
            if (maxlevel <= level && condition_levelid != 0)
            {
                ConfigTipsData tips = ConfigTipsDataMgr.Get(10010);
                MessageBox.Open(tips.caption, String.Format(tips.content, ConfigDungeonDataMgr.Get(condition_levelid).name), MessageBox.Mode.Ok, null, null, null);
                return;
            }

            //花的金币总数  maxlevel 表示获得最高满足通关条件的最高级
            int gold = GameData.gold;//金币一直小于消耗金币，则调用SDK 购买金币
            if (gold < cost)
            {
                int purchaseId = ConfigPurchaseBindInfoDataMgr.GetPurchaseId((int)ConfigPurchaseDataMgr.PurchaseType.Gold, (cost - gold));
                var purData = ConfigPurchaseDataMgr.Get(purchaseId);
                if (ConfigConstantDataMgr.IsInPurchaseBindTime((int)Clock.Instance.seconds) && purchaseId != 0 && purData != null)
                {
                    ConfigTipsData data = ConfigTipsDataMgr.Get(10025);

                    if (ConfigGiftDefaultDataMgr.sdk_logic == 0)
                    {
                        MessageBox.Open(data.caption, string.Format(data.content, purData.name, purData.name, purData.GetFirstItemNum()).Replace("\\n", "\n"), string.Format("￥ {0}元", purData.price / 100), null, MessageBox.Mode.Ok, (Array arr) =>
                        {
                            ConfigPurchaseDataMgr.CurPurchaseData = purData;
                            PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_LevelUpMax;
                            PluginRequest.Instance.Purchase(purData);
                        });
                    }
                    else if (ConfigGiftDefaultDataMgr.sdk_logic == 1)
                    {
                        MessageBox.Open(data.caption, string.Format(data.content, purData.name, purData.name, purData.GetFirstItemNum()).Replace("\\n", "\n"), string.Format("￥ {0}元", purData.price / 100), null, MessageBox.Mode.Ok, (Array arr) =>
                        {
                            ConfigPurchaseDataMgr.CurPurchaseData = purData;
                            PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_LevelUpMax;
                            PluginRequest.Instance.Purchase(purData);
                        });

                        ConfigPurchaseDataMgr.CurPurchaseData = purData;
                        SingletonWindow<MainWindow>.Instance.DelayClickLevelUpMax();
                    }
                    else if (ConfigGiftDefaultDataMgr.sdk_logic == 2)
                    {
                        ConfigPurchaseDataMgr.CurPurchaseData = purData;
                        PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_LevelUpMax;
                        PluginRequest.Instance.Purchase(purData);
                    }
                }
                else
                {
                    ConfigTipsData data = ConfigTipsDataMgr.Get(10008);
                    MessageBox.Open(data.caption, data.content,
                                        MessageBox.Mode.OkCancel,
                                        (Array arr) =>
                                        {
                                            SingletonWindow<ShopWindow>.Instance.OpenByType(ConfigPurchaseDataMgr.PurchaseType.Gold);
                                        }
                                        );
                }
            }
            else//金币足够
            {
                SoundManager.PlayAudio("shengji");
                GameData.gold = gold - cost;
                GameData.SetPlayerLevel(playerId, maxlevel);
                GameData.AddSpeedGold(cost);

                if (SingletonWindow<SwitchWindow>.Instance != null)
                {
                    SingletonWindow<SwitchWindow>.Instance.ShowLevelupEffect();
                }
                else if (SingletonWindow<LevelupWindow>.Instance != null)
                {
                    SingletonWindow<LevelupWindow>.Instance.ShowLevelUp(playerId, level, maxlevel);
                }
            }

        });

        return;
    }

    /// <summary>
    /// Raises the current character by exactly one level, paying gold from the current level's
    /// table row.
    /// </summary>
    public void OnClickLevelup(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();
        int level = GameData.GetPlayerLevel(playerId);
        int maxlevel = ConfigPlayerLvDataMgr.GetMaxLv(playerId);
        // Above the table maximum nothing happens; at exactly the maximum, LevelupWindow is shown
        // with 0 for both levels and no gold is spent.
        if (level > maxlevel)
        {
            return;
        }

        ConfigPlayerLvData nextLvData = null;

        if (level == maxlevel)
        {
            if (SingletonWindow<LevelupWindow>.Instance != null)
            {
                SingletonWindow<LevelupWindow>.Instance.ShowLevelUp(playerId, 0, 0);
            }

            return;
        }

        // The row for the current level holds the cost and condition for reaching the next level;
        // Reflesh shows the same curLvData.gold on this button.
        nextLvData = ConfigPlayerLvDataMgr.GetData(playerId, level);//升级需要配表数据

        // An uncleared dungeon condition gives a transient TipsWindow naming the dungeon, rather
        // than the modal MessageBox used by the max path.
        if (!ConfigPlayerLvDataMgr.hasPassLevel(nextLvData.condition_levelid))//章节没有通过
        {
            ConfigTipsData data = ConfigTipsDataMgr.Get(10010);
            TipsWindow.Open(string.Format(data.content, ConfigDungeonDataMgr.Get(nextLvData.condition_levelid).name), 0f, 0f);
        }
        else
        {
            int gold = GameData.gold;
            if (gold < nextLvData.gold)
            {
                // Only the missing amount is looked up in the bind table, as in the max path.
                int purchaseId = ConfigPurchaseBindInfoDataMgr.GetPurchaseId((int)ConfigPurchaseDataMgr.PurchaseType.Gold, (nextLvData.gold - gold));
                var purData = ConfigPurchaseDataMgr.Get(purchaseId);
                if (ConfigConstantDataMgr.IsInPurchaseBindTime((int)Clock.Instance.seconds) && purchaseId != 0 && purData != null)
                {
                    ConfigTipsData data = ConfigTipsDataMgr.Get(10025);
                    if (ConfigGiftDefaultDataMgr.sdk_logic == 0)
                    {
                        MessageBox.Open(data.caption, string.Format(data.content, purData.name, purData.name, purData.GetFirstItemNum()).Replace("\\n", "\n"), string.Format("￥ {0}元", purData.price / 100), null, MessageBox.Mode.Ok, (Array arr) =>
                        {
                            ConfigPurchaseDataMgr.CurPurchaseData = purData;
                            // Action_LevelUp tells the purchase response to complete a
                            // single-level upgrade.
                            PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_LevelUp;
                            PluginRequest.Instance.Purchase(purData);
                        });
                    }
                    else if (ConfigGiftDefaultDataMgr.sdk_logic == 1)
                    {
                        MessageBox.Open(data.caption, string.Format(data.content, purData.name, purData.name, purData.GetFirstItemNum()).Replace("\\n", "\n"), string.Format("￥ {0}元", purData.price / 100), null, MessageBox.Mode.Ok, (Array arr) =>
                        {
                            ConfigPurchaseDataMgr.CurPurchaseData = purData;
                            PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_LevelUp;
                            PluginRequest.Instance.Purchase(purData);
                        });

                        ConfigPurchaseDataMgr.CurPurchaseData = purData;
                        // Unlike the max path, this calls MainWindow.DelayClickLevelUp directly,
                        // without checking whether it exists or is open.
                        SingletonWindow<MainWindow>.Instance.DelayClickLevelUp();
                    }
                    else if (ConfigGiftDefaultDataMgr.sdk_logic == 2)
                    {
                        ConfigPurchaseDataMgr.CurPurchaseData = purData;
                        PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_LevelUp;
                        PluginRequest.Instance.Purchase(purData);
                    }
                }
                else
                {
                    ConfigTipsData data = ConfigTipsDataMgr.Get(10008);
                    MessageBox.Open(data.caption, data.content, 
                        MessageBox.Mode.OkCancel, 
                        (Array arr) =>
                        {
                            SingletonWindow<ShopWindow>.Instance.OpenByType(ConfigPurchaseDataMgr.PurchaseType.Gold);
                        }
                        );
                }
            }
            else
            {
                // Example: level 4, 500 gold, row cost 200 leaves 300 gold, sets level 5 and shows
                // ShowLevelUp(id, 4, 5) when no SwitchWindow exists.
                SoundManager.PlayAudio("shengji");
                GameData.gold = gold - nextLvData.gold;
                GameData.SetPlayerLevel(playerId, level + 1);
                GameData.AddSpeedGold(nextLvData.gold);

                if (SingletonWindow<SwitchWindow>.Instance != null)
                {
                    SingletonWindow<SwitchWindow>.Instance.ShowLevelupEffect();
                }
                else if (SingletonWindow<LevelupWindow>.Instance != null )
                {
                    SingletonWindow<LevelupWindow>.Instance.ShowLevelUp(playerId, level, level+1);
                }
            }
        }
    }

    /// <summary>
    /// Unlocks the current character according to its get_way; the cost array is laid out
    /// differently for each way. get_way values outside 1 to 6 do nothing.
    /// </summary>
    public void OnClickCreate(bool useMoney)
    {
        SoundManager.PlayBtnClickSnd();
        ConfigPlayerData data = ConfigPlayerDataMgr.Get(playerId);
        ConfigTipsData tipsData;
        int itemNum = 0;
        int purchaseCostItemId = 0;
        int purchaseCostItemNum = 0;
        switch(data.get_way)
        {
            // Way 1 charges cost[0] (item id) and cost[1] (amount), but only when useMoney is set;
            // otherwise tip 10006 is shown.
            case 1:
                if (useMoney)
                {                        
                    purchaseCostItemId = data.cost[0];
                    purchaseCostItemNum = data.cost[1];
                    PurchaseBuy(purchaseCostItemId, purchaseCostItemNum);
                }
                else
                {
                    tipsData = ConfigTipsDataMgr.Get(10006);
                    MessageBox.Open(tipsData.caption, tipsData.content, MessageBox.Mode.Ok);
                }

                break;
            // Way 2 always charges cost[0] and cost[1], whatever useMoney is.
            case 2:
                purchaseCostItemId = data.cost[0];
                purchaseCostItemNum = data.cost[1];
                PurchaseBuy(purchaseCostItemId, purchaseCostItemNum);
                break;
            // Way 3 charges cost[1] and cost[2] when useMoney is set; cost[0] is not read in this
            // branch.
            case 3:
                if (useMoney)
                {                        
                    purchaseCostItemId = data.cost[1];
                    purchaseCostItemNum = data.cost[2];
                    PurchaseBuy(purchaseCostItemId, purchaseCostItemNum);
                }
                else
                {
                    tipsData = ConfigTipsDataMgr.Get(10007);
                    MessageBox.Open(tipsData.caption, tipsData.content, MessageBox.Mode.Ok);
                }
                break;
            // Way 4 needs cost[1] pieces of item cost[0]. If pieces are short and useMoney is set,
            // each missing piece costs cost[3] of item cost[2]: with 7 of 10 pieces and a price of
            // 50, 150 is charged.
            case 4:
                itemNum = GameData.GetItemNum(data.cost[0]);
                if (itemNum < data.cost[1])
                {
                    if (useMoney)
                    {
                        purchaseCostItemId = data.cost[2];
                        purchaseCostItemNum = (data.cost[1] - itemNum) * data.cost[3];
                        PurchaseBuy(purchaseCostItemId, purchaseCostItemNum);
                    }
                    else
                    {
                        tipsData = ConfigTipsDataMgr.Get(10033);
                        MessageBox.Open(tipsData.caption, tipsData.content.Replace("\\n", "\n"), MessageBox.Mode.Ok);
                    }

                }
                else
                {
                    // Enough pieces: the pieces are consumed and the level is set to 1 with no
                    // dialog and no currency spent.
                    GameData.SetItemNum(data.cost[0], itemNum - data.cost[1]);
                    GameData.SetPlayerLevel(playerId, 1);
                }
                break;
            // Way 5 uses cost[0] as a dungeon id, which is only named in tip 10023; the money
            // purchase uses cost[1] and cost[2].
            case 5:
                if (useMoney)
                {
                    purchaseCostItemId = data.cost[1];
                    purchaseCostItemNum = data.cost[2];
                    PurchaseBuy(purchaseCostItemId, purchaseCostItemNum);
                }
                else
                {
                    tipsData = ConfigTipsDataMgr.Get(10023);
                    MessageBox.Open(tipsData.caption, String.Format(tipsData.content, data.name, ConfigDungeonDataMgr.Get(data.cost[0]).name), MessageBox.Mode.Ok);
                }

                break;
            // Way 6 counts pieces like way 4, but a shortfall always opens the gift bag from
            // MainWindow, regardless of useMoney.
            case 6:
                itemNum = GameData.GetItemNum(data.cost[0]);
                if (itemNum < data.cost[1])
                {
                    MainWindow.OpenShuiWaGiftBag();
                }
                else
                {
                    GameData.SetItemNum(data.cost[0], itemNum - data.cost[1]);
                    GameData.SetPlayerLevel(playerId, 1);
                }
                break;
        }
    }

    /// <summary>
    /// Charges costItemNum of costItemId. With enough held, a confirm dialog deducts on OK and
    /// unlocks the character. If short and the item is Gold or Junshi_Coin, a bound purchase or the
    /// shop is offered; for any other item id a shortfall does nothing.
    /// </summary>
    void PurchaseBuy(int costItemId, int costItemNum)
    {
        int oringNum = 0;
        oringNum = GameData.GetItemNum(costItemId);
        ConfigTipsData tipsData;
        if (oringNum < costItemNum)
        {
            int purchaseId;
            ConfigPurchaseData purData;
            string des;
            // The gold branch mirrors the level-up purchase flow but uses tip 10040 and
            // Action_BuyPlayer, so the response ends in RefreshCreatePlayer.
            if (costItemId == (int)(ConfigItemDataMgr.ItemType.Gold))//是金币
            {
                purchaseId = ConfigPurchaseBindInfoDataMgr.GetPurchaseId(costItemId, (costItemNum - oringNum));
                purData = ConfigPurchaseDataMgr.Get(purchaseId);
                if (ConfigConstantDataMgr.IsInPurchaseBindTime((int)Clock.Instance.seconds) && purchaseId != 0 && purData != null)
                {
                    des = String.Empty;
                    // des is filled from the offer's first item id and is passed as the fourth
                    // format argument of tip 10040.
                    TextPicture_UILabel.ReplaceItemId(purData.GetFirstItemId(), ref des);

                    tipsData = ConfigTipsDataMgr.Get(10040);

                    if (ConfigGiftDefaultDataMgr.sdk_logic == 0)
                    {
                        MessageBox.Open(tipsData.caption, string.Format(tipsData.content, purData.name, purData.name, purData.GetFirstItemNum(), des).Replace("\\n", "\n"), string.Format("￥ {0}元", purData.price / 100), null, MessageBox.Mode.Ok, (Array arr) =>
                        {
                            ConfigPurchaseDataMgr.CurPurchaseData = purData;
                            PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyPlayer;
                            PluginRequest.Instance.Purchase(purData);
                        });
                    }
                    else if (ConfigGiftDefaultDataMgr.sdk_logic == 1)
                    {
                        MessageBox.Open(tipsData.caption, string.Format(tipsData.content, purData.name, purData.name, purData.GetFirstItemNum(), des).Replace("\\n", "\n"), string.Format("￥ {0}元", purData.price / 100), null, MessageBox.Mode.Ok, (Array arr) =>
                        {
                            ConfigPurchaseDataMgr.CurPurchaseData = purData;
                            PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyPlayer;
                            PluginRequest.Instance.Purchase(purData);
                        });

                        ConfigPurchaseDataMgr.CurPurchaseData = purData;
                        // For sdk_logic 1, MainWindow.DelayClickBuyPlayer is called directly,
                        // without checking whether it exists or is open.
                        SingletonWindow<MainWindow>.Instance.DelayClickBuyPlayer();
                    }
                    else if (ConfigGiftDefaultDataMgr.sdk_logic == 2)
                    {
                        ConfigPurchaseDataMgr.CurPurchaseData = purData;
                        PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyPlayer;
                        PluginRequest.Instance.Purchase(purData);
                    }
                }
                else
                {
                    tipsData = ConfigTipsDataMgr.Get(10008);
                    MessageBox.Open(tipsData.caption, tipsData.content,
                                        MessageBox.Mode.OkCancel,
                                        (Array arr) =>
                                        {
                                            SingletonWindow<ShopWindow>.Instance.OpenByType(ConfigPurchaseDataMgr.PurchaseType.Gold);
                                        }
                                        );
                }
            }
            else if (costItemId == (int)(ConfigItemDataMgr.ItemType.Junshi_Coin))//是 钻石
            {
                purchaseId = ConfigPurchaseBindInfoDataMgr.GetPurchaseId(costItemId, (costItemNum - oringNum));
                purData = ConfigPurchaseDataMgr.Get(purchaseId);
                if (ConfigConstantDataMgr.IsInPurchaseBindTime((int)Clock.Instance.seconds) && purchaseId != 0 && purData != null)
                {
                    des = string.Empty;
                    TextPicture_UILabel.ReplaceItemId(purData.GetFirstItemId(), ref des);

                    tipsData = ConfigTipsDataMgr.Get(10040);

                    if (ConfigGiftDefaultDataMgr.sdk_logic == 0)
                    {
                        MessageBox.Open(tipsData.caption, string.Format(tipsData.content, purData.name, purData.name, purData.GetFirstItemNum(), des).Replace("\\n", "\n"), string.Format("￥ {0}元", purData.price / 100), null, MessageBox.Mode.Ok, (Array arr) =>
                        {
                            ConfigPurchaseDataMgr.CurPurchaseData = purData;
                            PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyPlayer;
                            PluginRequest.Instance.Purchase(purData);
                        });
                    }
                    else if (ConfigGiftDefaultDataMgr.sdk_logic == 1)
                    {
                        MessageBox.Open(tipsData.caption, string.Format(tipsData.content, purData.name, purData.name, purData.GetFirstItemNum(), des).Replace("\\n", "\n"), string.Format("￥ {0}元", purData.price / 100), null, MessageBox.Mode.Ok, (Array arr) =>
                        {
                            ConfigPurchaseDataMgr.CurPurchaseData = purData;
                            PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyPlayer;
                            PluginRequest.Instance.Purchase(purData);
                        });

                        ConfigPurchaseDataMgr.CurPurchaseData = purData;
                        SingletonWindow<MainWindow>.Instance.DelayClickBuyPlayer();
                    }
                    else if (ConfigGiftDefaultDataMgr.sdk_logic == 2)
                    {
                        ConfigPurchaseDataMgr.CurPurchaseData = purData;
                        PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyPlayer;
                        PluginRequest.Instance.Purchase(purData);
                    }
                }
                else
                {
                    tipsData = ConfigTipsDataMgr.Get(10013);
                    MessageBox.Open(tipsData.caption, tipsData.content,
                                        MessageBox.Mode.OkCancel,
                                        (Array arr) =>
                                        {
                                            SingletonWindow<ShopWindow>.Instance.OpenByType(ConfigPurchaseDataMgr.PurchaseType.Diamond);
                                        }
                                        );
                }
            }
        }
        else
        {
            // Enough currency: tip 10039 shows the amount and item, with buttons labelled from
            // multilingual entries 20 and 21.
            string des = String.Empty;
            TextPicture_UILabel.ReplaceItemId(costItemId, ref des);
            tipsData = ConfigTipsDataMgr.Get(10039);
            MessageBox.Open(tipsData.caption,
                String.Format(tipsData.content, costItemNum, des).Replace("\\n", "\n"),
                ConfigMultilingualDataMgr.Get(20).value, ConfigMultilingualDataMgr.Get(21).value, MessageBox.Mode.OkCancel,
                delegate(Array arr)
                {
                    // oringNum was read when the dialog opened, so the new count is that snapshot
                    // minus the cost, not a fresh read at click time.
                    GameData.SetItemNum(costItemId, oringNum - costItemNum);
                    // Way 4 pays only for the missing pieces, so the held ones are used up too.
                    ConfigPlayerData playerData = ConfigPlayerDataMgr.Get(playerId);
                    if (playerData.get_way == 4)
                    {
                        GameData.SetItemNum(playerData.cost[0], 0);
                    }
                    // Level 1 marks the character as owned; Reflesh treats a level of 0 or less as
                    // not yet bought.
                    GameData.SetPlayerLevel(playerId, 1);

                    // Only Gold and Junshi_Coin costs are passed on to the AddSpeed counters;
                    // other items are only deducted.
                    if (costItemId == (int)(ConfigItemDataMgr.ItemType.Gold))
                    {
                        GameData.AddSpeedGold(costItemNum);
                    }
                    else if (costItemId == (int)(ConfigItemDataMgr.ItemType.Junshi_Coin))
                    {
                        GameData.AddSpeedDiamond(costItemNum);
                    }

                    // 判断是否获得当日购买红宝石玩家礼卷,如果获得 在界面上添加Buy_Player_Flag状态
                    var playerOrPetReward = ConfigLoginRewardDataMgr.GetPlayerOrPetReward();
                    // The first login-reward entry of type 1 whose item_id matches this character
                    // sets Buy_Player_Flag, and the loop stops there.
                    for (int i = 0; i < playerOrPetReward.Count; i++)
                    {
                        if (playerOrPetReward[i].type == 1 && playerOrPetReward[i].item_id == playerId)
                        {
                            GameData.signData.Buy_Player_Flag = 1;
                            break;
                        }
                    }
                });
        }
    }

    /// <summary>
    /// Opens StrengthenWindow; no state of this panel changes.
    /// </summary>
    void OnClickSkill(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();
        SingletonWindow<StrengthenWindow>.Instance.Open();
    }

    /// <summary>
    /// Opens TengWindow with argument 0.
    /// </summary>
    void OnClickTeng(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();
        SingletonWindow<TengWindow>.Instance.Show(0);
    }

    /// <summary>
    /// Activation redraws first, because the colour fix below reads the collider state that Reflesh
    /// sets.
    /// </summary>
    protected override void OnActive(bool active)
    {
        base.OnActive(active);

        if (active)
        {
            Reflesh();
            // Closing MainWindow here pairs with the Close override, which reopens it.
            SingletonWindow<MainWindow>.Instance.Close();

            // Reflesh disables the Create collider only at max level; the button is then tinted
            // black both as its sprite colour and as its UIButtonColor default, so hover effects
            // do not reset it.
            bool isCanCreatePlayer = BtnCreate.GetComponent<BoxCollider>().enabled;
            BtnCreate.GetComponent<UISprite>().color = isCanCreatePlayer == false ? Color.black : Color.white;
            BtnCreate.GetComponent<UIButtonColor>().defaultColor = isCanCreatePlayer == false ? Color.black : Color.white;
        }
    }

    /// <summary>
    /// Redraws everything for the static playerId from GameData and the level tables; it is called
    /// on activation and on player changes while open.
    /// </summary>
    public void Reflesh()
    {
        // No character selected means no redraw, and the widgets keep whatever they showed before.
        if(playerId == 0) return;
        int level = GameData.GetPlayerLevel(playerId);
        // Table lookups use at least level 1, so an unowned character (level 0) shows its level 1
        // stats, skill and stars.
        int _level = level <= 0 ? 1 : level;
        int maxlevel = ConfigPlayerLvDataMgr.GetMaxLv(playerId);
        int allAddLife = GameData.globalData.allPlayerAddLife;

        ConfigPlayerData data = ConfigPlayerDataMgr.Get(playerId);
        ConfigPlayerLvData curLvData = null;
        ConfigPlayerLvData nextLvData = null;

        curLvData = ConfigPlayerLvDataMgr.GetData(playerId, _level);
        // The next level is clamped to 1 through maxlevel; at max, next equals current, so the add
        // labels read "+0" and the bonus shows no increase.
        nextLvData = ConfigPlayerLvDataMgr.GetData(playerId, Mathf.Clamp( _level + 1, 1 , maxlevel));
        ConfigPlayerLvData.ItemAddTime itemChange = curLvData.GetItemChange();// 当前道具加成值
        ConfigPlayerLvData.ItemAddTime nextItemChange = nextLvData.GetItemChange();// 下一级道具加成值

        LabLevel.text = String.Format("Lv.{0}", level <= 0 ? 1 : level);
        LabName.text = ConfigPlayerDataMgr.Get(playerId).name;

        int maxlifeValue = ConfigPlayerLvDataMgr.GetMaxLife();
        int maxpointValue = ConfigPlayerLvDataMgr.GetMaxPoint();
        int maxaddlifeValue = ConfigTengDataMgr.GetMaxAddLife();
        // The score_add of the item named by the constant default_get_score_item is added to both
        // the fruit value and its scale.
        int firstAddPointValue = ConfigItemDataMgr.Get(ConfigConstantDataMgr.GetInt("default_get_score_item")).score_add;
        SliNextFruit.GetComponent<UISprite>().spriteName = "bg-xuecao001";
        if (level > 0 && level < maxlevel)
        {
            // Each slider is a fraction of the combined maximum: life 300 plus 50 added, against a
            // max of 900 plus 100, gives 350 / 1000 = 0.35.
            SliCurLife.value = (curLvData.life + allAddLife) * 1f / (maxlifeValue+maxaddlifeValue);
            SliCurFruit.value = (firstAddPointValue + curLvData.point) * 1f / (maxpointValue + firstAddPointValue);
            SliNextLife.value = (nextLvData.life + allAddLife) * 1f / (maxlifeValue + maxaddlifeValue);
            SliNextFruit.value = (firstAddPointValue + nextLvData.point) * 1f / (maxpointValue + firstAddPointValue);
        }
        else
        {
            // When the character is unowned or at max, only the "next" sliders are used; they show
            // the current values with a different sprite, and the "cur" sliders are hidden below.
            SliNextFruit.GetComponent<UISprite>().spriteName = "bg_xuecao003_normal";
            SliNextLife.value = (curLvData.life + allAddLife) * 1f / (maxlifeValue + maxaddlifeValue);
            SliNextFruit.value = (firstAddPointValue + curLvData.point) * 1f / (firstAddPointValue + maxpointValue);
        }

        SliCurLife.gameObject.SetActive(level > 0 && level < maxlevel);
        SliCurFruit.gameObject.SetActive(level > 0 && level < maxlevel);
        LabCurLife.text = (curLvData.life + allAddLife).ToString();
        _LabCurLife.text = (curLvData.life + allAddLife).ToString();
        LabCurFruit.text = (firstAddPointValue + curLvData.point).ToString();
        _LabCurFruit.text = (firstAddPointValue + curLvData.point).ToString();
        // Increments are level-table differences only; allAddLife cancels out because it applies
        // equally to both levels.
        LabAddLife.text = "+" + (nextLvData.life - curLvData.life);
        LabAddFruit.text = "+" + (nextLvData.point - curLvData.point);

        LabAddLife.gameObject.SetActive(level > 0 && level < maxlevel);
        LabAddFruit.gameObject.SetActive(level > 0 && level < maxlevel);
        LabCurLife.gameObject.SetActive(level > 0 && level < maxlevel);
        // The underscore labels are shown exactly when the normal current labels are hidden, so
        // one value label of each kind is visible.
        _LabCurLife.gameObject.SetActive(!(level > 0 && level < maxlevel));
        LabCurFruit.gameObject.SetActive(level > 0 && level < maxlevel);
        _LabCurFruit.gameObject.SetActive(!(level > 0 && level < maxlevel));
        



        // The level-up buttons appear only for an owned character below max. The Create button
        // covers the remaining cases: it is used for buying when unowned and serves as a disabled
        // marker at max.
        BtnLevelup.SetActive(level > 0 && level < maxlevel);
        BtnMaxLevelup.SetActive(level > 0 && level < maxlevel);
        BtnCreate.SetActive(level <= 0 || !(level < maxlevel));
        // Colour and collider are reset to enabled and white on every redraw; only the max-level
        // branch below turns them back off.
        BtnCreate.GetComponent<UISprite>().color = Color.white;
        BtnCreate.GetComponent<BoxCollider>().enabled = true;
        BtnCreate.GetComponent<UIButtonColor>().defaultColor = Color.white;

        suipianId = 0;
        if (level <= 0)//没购买
        {
            // Button layout per acquisition way. get_way 6 has no case, so its Cost and tip
            // children keep whatever state an earlier redraw left.
            switch (data.get_way)
            {
                case 1:
                    BtnCreate.transform.Find("Cost").gameObject.SetActive(false);
                    BtnCreate.transform.Find("tip").gameObject.SetActive(true);
                   BtnCreate.transform.Find("tip").gameObject.GetComponent<UILabel>().text = ConfigMultilingualDataMgr.Get(28).value;
                    break;
                case 2:
                    BtnCreate.transform.Find("Cost").gameObject.SetActive(true);
                    BtnCreate.transform.Find("Cost/tip").gameObject.GetComponent<UILabel>().text = ConfigMultilingualDataMgr.Get(23).value;
                    BtnCreate.transform.Find("tip").gameObject.SetActive(false);
                    // Way 2 shows the icon of the cost item and the required amount.
                    BtnCreate.transform.Find("Cost/icon").gameObject.GetComponent<UISprite>().spriteName = ConfigItemDataMgr.Get(data.cost[0]).icon;
                    BtnCreate.transform.Find("Cost/cur").gameObject.GetComponent<UILabel>().text = data.cost[1].ToString();
                    break;
                case 3:
                    BtnCreate.transform.Find("Cost").gameObject.SetActive(false);
                    BtnCreate.transform.Find("tip").gameObject.SetActive(true);
                    BtnCreate.transform.Find("tip").gameObject.GetComponent<UILabel>().text = ConfigMultilingualDataMgr.Get(29).value;
                    break;
                case 4:
                    BtnCreate.transform.Find("Cost").gameObject.SetActive(true);
                    BtnCreate.transform.Find("Cost/tip").gameObject.GetComponent<UILabel>().text = ConfigMultilingualDataMgr.Get(27).value;
                    BtnCreate.transform.Find("tip").gameObject.SetActive(false);
                    BtnCreate.transform.Find("Cost/icon").gameObject.GetComponent<UISprite>().spriteName =ConfigItemDataMgr.Get(data.cost[0]).icon;
                    // Way 4 shows held and required pieces, for example "7/10".
                    int count =  GameData.GetItemNum(data.cost[0]);
                    BtnCreate.transform.Find("Cost/cur").gameObject.GetComponent<UILabel>().text = string.Format("{0}/{1}", count, data.cost[1]);
                    suipianId = data.cost[0];
                    break;
                case 5:
                    BtnCreate.transform.Find("Cost").gameObject.SetActive(false);
                    BtnCreate.transform.Find("tip").gameObject.SetActive(true);
                    BtnCreate.transform.Find("tip").gameObject.GetComponent<UILabel>().text = ConfigMultilingualDataMgr.Get(51).value;
                    break;
            }
        }
        else if(level > 0 && level < maxlevel)
        {
            // The level-up label shows the current row's gold, which is the amount OnClickLevelup
            // charges.
            BtnLevelup.transform.Find("cur").gameObject.GetComponent<UILabel>().text = string.Empty + curLvData.gold;

            // The Max label is filled with the total cost passed back through the same callback
            // that OnMaxLevelup uses.
            ConfigPlayerLvDataMgr.GetCanMaxLevelupLevelAndGold(playerId, level, (int reachLevel, int cost, int condition_levelid) =>
            {
                BtnMaxLevelup.transform.Find("cur").gameObject.GetComponent<UILabel>().text = string.Empty + cost;
            }
            );
        }
        else if (level >= maxlevel)
        {
            BtnCreate.transform.Find("Cost").gameObject.SetActive(false);
            BtnCreate.transform.Find("tip").gameObject.SetActive(true);
            BtnCreate.transform.Find("tip").gameObject.GetComponent<UILabel>().text = ConfigMultilingualDataMgr.Get(46).value;
            BtnCreate.GetComponent<UISprite>().color = Color.black;
            BtnCreate.GetComponent<BoxCollider>().enabled = false;
            BtnCreate.GetComponent<UIButtonColor>().defaultColor = Color.black;
        }

        // The skill is looked up by character id and the clamped level.
        ConfigSkillData skillData = ConfigSkillDataMgr.GetByJob_Lv(playerId, _level);//施放技能需要配表数据
        TexSkill.spriteName = skillData.icon;
        LabSkillDesc.text = skillData.desc;

        // Star children are switched on by index: with star 3 and five children, the first three
        // are shown.
        for (int i = 0; i < Star.transform.childCount; i++)
        {
            Star.transform.GetChild(i).gameObject.SetActive(i < curLvData.star);
        }

        
        // Maps itemChange.type 0 to 4 onto multilingual entries; any other type keeps the default
        // entry 36.
        int tip = 36;
        switch (itemChange.type)
        {
            case 0:
                tip = 36;
                break;
            case 1:
                tip = 32;
                break;
            case 2:
                tip = 33;
                break;
            case 3:
                tip = 34;
                break;
            case 4:
                tip = 35;
                break;
            default:
                break;
        }

        // The increase is shown in NGUI red markup only when the next level adds more than 0.1.
        // For example, 1.5 and 2.0 give "1.5([FF0000]+0.5[-])".
        if (level > 0 && level < maxlevel && nextItemChange.value - itemChange.value > 0.1f)
        {
            LabItemDes.text = string.Format(ConfigMultilingualDataMgr.Get(tip).value, 
                string.Format("{0}([FF0000]+{1}[-])", itemChange.value, (nextItemChange.value - itemChange.value).ToString("0.0")));
        }
        else
        {
            LabItemDes.text = string.Format(ConfigMultilingualDataMgr.Get(tip).value, 
                string.Format("{0}", itemChange.value));
        }
      
    }

    /// <summary>
    /// Completes an unlock after an Action_BuyPlayer purchase: it first adds the bought item, then
    /// deducts the character's cost as laid out for its get_way, sets level 1 and checks the login
    /// reward flag. The purchased amount is added before the deduction, so the balance covers the
    /// charge.
    /// </summary>
    public static void RefreshCreatePlayer(ConfigPurchaseData purData)
    {
        Logger.Debug("RefreshCreatePlayer");

        ConfigPlayerData data = ConfigPlayerDataMgr.Get(CurPlayerId);
        GameData.AddItem(purData.GetFirstItemId(), purData.GetFirstItemNum());
        // Ways 1 and 2 keep their currency at cost[0] and cost[1]; every other way except 4 uses
        // cost[1] and cost[2].
        if (data.get_way == 1 || data.get_way == 2)
        {
            Logger.Debug("GameData.GetItemNum(data.cost[0]) = " + GameData.GetItemNum(data.cost[0])
                        + " last num = " + (GameData.GetItemNum(data.cost[0]) - data.cost[1])
                        );
            GameData.SetItemNum(data.cost[0], GameData.GetItemNum(data.cost[0]) - data.cost[1]);
            if (data.cost[0] == (int)(ConfigItemDataMgr.ItemType.Gold))
            {
                GameData.AddSpeedGold(data.cost[1]);
            }
            else if (data.cost[0] == (int)(ConfigItemDataMgr.ItemType.Junshi_Coin))
            {
                GameData.AddSpeedDiamond(data.cost[1]);
            }
        }
        else if (data.get_way != 4)
        {
            Logger.Debug("GameData.GetItemNum(data.cost[0]) = " + GameData.GetItemNum(data.cost[1])
                        + " last num = " + (GameData.GetItemNum(data.cost[1]) - data.cost[2])
                        );
            GameData.SetItemNum(data.cost[1], GameData.GetItemNum(data.cost[1]) - data.cost[2]);
            if (data.cost[1] == (int)(ConfigItemDataMgr.ItemType.Gold))
            {
                GameData.AddSpeedGold(data.cost[2]);
            }
            else if (data.cost[1] == (int)(ConfigItemDataMgr.ItemType.Junshi_Coin))
            {
                GameData.AddSpeedDiamond(data.cost[2]);
            }
        }
        else if (data.get_way == 4)
        {
            Logger.Debug("GameData.GetItemNum(data.cost[0]) = " + GameData.GetItemNum(data.cost[2])
                        + " last num = " + (GameData.GetItemNum(data.cost[2]) - (data.cost[3] * (10 - GameData.GetItemNum(data.cost[0]))))
                        );
            GameData.SetItemNum(data.cost[2], GameData.GetItemNum(data.cost[2]) - (data.cost[3] * (10 - GameData.GetItemNum(data.cost[0]))));
            if (data.cost[2] == (int)(ConfigItemDataMgr.ItemType.Gold))
            {
                GameData.AddSpeedGold(data.cost[3] * GameData.GetItemNum(data.cost[0]));
            }
            else if (data.cost[2] == (int)(ConfigItemDataMgr.ItemType.Junshi_Coin))
            {
                GameData.AddSpeedDiamond(data.cost[3] * GameData.GetItemNum(data.cost[0]));
            }
        }

        // The pieces are cleared only after the currency deduction above, which depends on their
        // count.
        if (data.get_way == 4)
        {
            GameData.SetItemNum(data.cost[0], 0);
        }

        GameData.SetPlayerLevel(CurPlayerId, 1);
        // 判断是否获得当日购买红宝石玩家礼卷,如果获得 在界面上添加Buy_Player_Flag状态
        var playerOrPetReward = ConfigLoginRewardDataMgr.GetPlayerOrPetReward();
        for (int i = 0; i < playerOrPetReward.Count; i++)
        {
            if (playerOrPetReward[i].type == 1 && playerOrPetReward[i].item_id == playerId)
            {
                GameData.signData.Buy_Player_Flag = 1;
                break;
            }
        }
    }

    /// <summary>
    /// Completes an Action_LevelUp purchase: it adds the bought item, then charges the current
    /// row's gold and raises the level by one, as the direct gold path in OnClickLevelup does.
    /// </summary>
    public static void RefreshLevelUp(ConfigPurchaseData purData)
    {
        GameData.AddItem(purData.GetFirstItemId(), purData.GetFirstItemNum());

        int level = GameData.GetPlayerLevel(CurPlayerId);
        ConfigPlayerLvData lvData = ConfigPlayerLvDataMgr.GetData(CurPlayerId, level);
        GameData.gold = GameData.gold - lvData.gold;
        GameData.SetPlayerLevel(CurPlayerId, level + 1);
        GameData.AddSpeedGold(lvData.gold);
        if (SingletonWindow<SwitchWindow>.Instance != null)
        {
            SingletonWindow<SwitchWindow>.Instance.ShowLevelupEffect();
        }
        else if (SingletonWindow<LevelupWindow>.Instance != null)
        {
            SingletonWindow<LevelupWindow>.Instance.ShowLevelUp(CurPlayerId, level, (level + 1));
        }
    }

    /// <summary>
    /// After adding the bought item, the whole max-level calculation runs again with the new
    /// balance; if gold is still short, the purchase or shop prompt appears again.
    /// </summary>
    public static void RefreshLevelMaxUp(ConfigPurchaseData purData)
    {
        GameData.AddItem(purData.GetFirstItemId(), purData.GetFirstItemNum());

        OnMaxLevelup();
    }

    /// <summary>
    /// Reopens MainWindow after closing, reversing the Close that OnActive performs when this panel
    /// activates.
    /// </summary>
    public override void Close()
    {
        base.Close();
        SingletonWindow<MainWindow>.Instance.Open();
    }
}
