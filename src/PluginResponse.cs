/*
 * Receives purchase and configuration results as strings and turns them into game effects. Callers
 * set purchaseAction before a purchase, and PurchaseSuc reads it to choose which open window
 * receives the reward. PurchaseSuc then reports paid purchases through PluginRequest and closes
 * the busy indicator and any message box. PurchaseFail closes the busy indicator and shows a
 * failure tip. ClassifyDefaultInfo parses a ten-field settings string into static flags on
 * ConfigGiftDefaultDataMgr.
 */
using UnityEngine;

public class PluginResponse : MonoBehaviour
{

	/// <summary>
	/// These values tell PurchaseSuc which window to reward. An unmatched value grants nothing, but
	/// the reporting and closing steps still run.
	/// </summary>
	public enum PurchaseAction
	{
		Action_Purchase = 1,//点购买按钮弹出。。。
		Action_BuyPlayer = 2,//点购买角色弹出。
		Action_LevelUp = 3,
		Action_LevelUpMax = 4,
		Action_BuyPorp = 5,
		Action_TreasureBox = 6,
		Action_Strengthen = 7,
		Action_StarGame = 8,
		Action_BuySkill = 9,
		Action_Revive = 10,
		Action_BuyGiftBag = 11,//购买商业包
		Action_BuyFriendShip = 12,
		Action_TreasureBoxAll = 13,//收集三个宝箱
		Action_BuyPlayerBag = 14,//购买角色礼包
	}


	/// <summary>
	/// Set in Awake, and a later instance overwrites it.
	/// </summary>
	private static PluginResponse _instance;
	public static PluginResponse Instance
	{
		get
		{
			return _instance;
		}
	}


	/// <summary>
	/// Holds the action of the purchase in progress. It is read when the result arrives, not when
	/// the purchase starts, so it must not change in between.
	/// </summary>
	private PurchaseAction _purchaseAction;

	public PurchaseAction purchaseAction
	{
		get
		{
			return _purchaseAction;
		}
		set
		{
			_purchaseAction = value;
		}
	}

	void Awake ()
	{

		_instance = this;

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
			}
		}
	}

	public void PurchaseSuc (string responseMsg)
	{
		// Example: "12#..." gives purchase id 12. A non-numeric first field makes int.Parse throw
		// before anything else runs.
		string[] strArrayMsg = responseMsg.Split(new char[]{'#'});

		int purchaseId = int.Parse(strArrayMsg[0]);

		ConfigPurchaseData cpd = ConfigPurchaseDataMgr.Get(purchaseId);

		if (cpd != null)
		{
			switch (purchaseAction)
			{
				// Each reward goes only to windows that exist and are open at this moment. If none
				// is open, nothing is granted for that action.
				case PurchaseAction.Action_Purchase:
				{
					if (SingletonWindow<ShopWindow>.Instance != null && SingletonWindow<ShopWindow>.Instance.IsOpened)
						SingletonWindow<ShopWindow>.Instance.RewardForPurchase(cpd);
					if (SingletonWindow<PurchaseWindow>.Instance != null && SingletonWindow<PurchaseWindow>.Instance.IsOpened)
						SingletonWindow<PurchaseWindow>.Instance.RewardForPurchase(cpd);
					break;
				}
				case PurchaseAction.Action_BuyPlayer:
				{
					CharacterWindow.RefreshCreatePlayer(cpd);
					break;
				}
				case PurchaseAction.Action_LevelUp:
				{
					CharacterWindow.RefreshLevelUp(cpd);
					break;
				}
				case PurchaseAction.Action_LevelUpMax:
				{
					CharacterWindow.RefreshLevelMaxUp(cpd);
					break;
				}
				case PurchaseAction.Action_BuyPorp:
				{
					if (SingletonWindow<KupaoShopWindow>.Instance != null && SingletonWindow<KupaoShopWindow>.Instance.IsOpened)
						SingletonWindow<KupaoShopWindow>.Instance.RewardForPurchase(cpd);
					if (SingletonWindow<MapWindow>.Instance != null && SingletonWindow<MapWindow>.Instance.IsOpened)
						SingletonWindow<MapWindow>.Instance.RewardForPurchase(cpd);
					break;
				}
				case PurchaseAction.Action_TreasureBox:
				{
					if (SingletonWindow<KupaoResultWindow>.Instance != null && SingletonWindow<KupaoResultWindow>.Instance.IsOpened)
						SingletonWindow<KupaoResultWindow>.Instance.RewardForPurchase(cpd);
					if (SingletonWindow<LevelResultWindow>.Instance != null && SingletonWindow<LevelResultWindow>.Instance.IsOpened)
						SingletonWindow<LevelResultWindow>.Instance.RewardForPurchase(cpd);
					break;
				}
				case PurchaseAction.Action_Strengthen:
				{
					if (SingletonWindow<StrengthenWindow>.Instance != null && SingletonWindow<StrengthenWindow>.Instance.IsOpened)
						SingletonWindow<StrengthenWindow>.Instance.RewardForPurchase(cpd);
					break;
				}
				case PurchaseAction.Action_StarGame:
				{
					if (SingletonWindow<MapWindow>.Instance != null && SingletonWindow<MapWindow>.Instance.IsOpened)
						SingletonWindow<MapWindow>.Instance.RewardForPurchase(cpd);
					break;
				}
				case PurchaseAction.Action_BuySkill:
				{
					if (SingletonWindow<HUDWindow>.Instance != null && SingletonWindow<HUDWindow>.Instance.IsOpened)
						SingletonWindow<HUDWindow>.Instance.RewardForPurchase(cpd);
					break;
				}
				case PurchaseAction.Action_Revive:
				{
					if (SingletonWindow<HUDWindow>.Instance != null && SingletonWindow<HUDWindow>.Instance.IsOpened)
						SingletonWindow<HUDWindow>.Instance.ReviveForPurchase(cpd);
					break;
				}
				case PurchaseAction.Action_BuyGiftBag:
				{
					if (SingletonWindow<GiftBagWindow>.Instance != null && SingletonWindow<GiftBagWindow>.Instance.IsOpened)
					{
						SingletonWindow<GiftBagWindow>.Instance.BuyGiftBagSuc();
						SingletonWindow<GiftBagWindow>.Instance.Close();
					}
					break;
				}
				case PurchaseAction.Action_BuyFriendShip:
				{
					if (SingletonWindow<HUDWindow>.Instance != null && SingletonWindow<HUDWindow>.Instance.IsOpened)
						SingletonWindow<HUDWindow>.Instance.ReveiceForFriendShip(cpd);
					break;
				}
				case PurchaseAction.Action_TreasureBoxAll:
				{
					if (SingletonWindow<KupaoResultWindow>.Instance != null && SingletonWindow<KupaoResultWindow>.Instance.IsOpened)
						SingletonWindow<KupaoResultWindow>.Instance.RewardForBoxAll(cpd);
					if (SingletonWindow<LevelResultWindow>.Instance != null && SingletonWindow<LevelResultWindow>.Instance.IsOpened)
						SingletonWindow<LevelResultWindow>.Instance.RewardForBoxAll(cpd);
					break;
				}
				case PurchaseAction.Action_BuyPlayerBag:
				{
					if (SingletonWindow<GiftBagWindow>.Instance != null && SingletonWindow<GiftBagWindow>.Instance.IsOpened)
					{
						SingletonWindow<GiftBagWindow>.Instance.ReveiceForBuyPlayerBag(cpd);
						SingletonWindow<GiftBagWindow>.Instance.Close();
					}
					break;
				}
			}
			// Purchases with price_type 1 are reported with the price divided by 100, so 600
			// becomes 6.0.
			if (cpd.price_type == 1)
			{
				if (cpd.GetGiftItems () != null)
					PluginRequest.Instance.Pay (cpd.price / 100.0f, cpd.name, cpd.GetFirstItemId (), cpd.GetFirstItemNum ());
				else
					PluginRequest.Instance.Pay (cpd.price / 100.0f, cpd.name, cpd.GetFirstItemId (), cpd.GetFirstItemNum ());
			}
            // Closes the busy window opened by PluginRequest.Purchase. This only happens when the
            // purchase id was found.
            BusyWindow.Instance.Close();


            if (SingletonWindow<MessageBox>.Instance != null && SingletonWindow<MessageBox>.Instance.IsOpened)
                SingletonWindow<MessageBox>.Instance.Close();
        }
        else
        {
            // An unknown id logs an error and leaves the busy window and any message box as they
            // are.
            Logger.Error("the purchaseId {0} is not pass!", purchaseId);
        }

    }

    public void PurchaseFail(string msg)
    {
      Logger.Debug("msg = " + msg);
      BusyWindow.Instance.Close();
      // Tip 10037 supplies the caption and text of the failure dialog.
      ConfigTipsData ctd = ConfigTipsDataMgr.Get(10037);
      MessageBox.Open(ctd.caption, ctd.content, MessageBox.Mode.OkCancelMiddle, delegate
      {

      // purchaseAction is checked when the dialog callback runs. A revive failure therefore
      // reaches the HUD only if the action is still Action_Revive at that point and the HUD is
      // open.
      if (SingletonWindow<HUDWindow>.Instance != null && SingletonWindow<HUDWindow>.Instance.IsOpened && purchaseAction == PurchaseAction.Action_Revive)
          SingletonWindow<HUDWindow>.Instance.PurchaseForReviveFail();
      }, null, null);
      
    }
    // 分类信息
    public void ClassifyDefaultInfo(string msg)
    {
        Logger.Debug("ClassifyDefaultInfo " + msg);

        string[] infos = msg.Split(new char[] { ','});

        // Any input other than exactly ten comma-separated fields is ignored and leaves the
        // previous settings untouched.
        if (infos == null || infos.Length != 10)
        {
            return;
        }

        for (int i = 0; i < infos.Length;i++ )
        {
            Logger.Debug("infos is " + infos[i]);
        }
        
        // This flag is set before parsing, so if a later int.Parse throws, it stays true and only
        // the fields parsed so far are updated.
        ConfigGiftDefaultDataMgr.ClasssifyForServer = true;

        // 是否需要计费
        ConfigGiftDefaultDataMgr.sms_blocking_flag = int.Parse(infos[0]);
        // 按概率随机
        //step 1:
        int rate = int.Parse(infos[1]);
        //step 2：
        int ran;
        // Turns the percentage into a 0 or 1 outcome. With rate 30, a roll of 25 gives 1 and a
        // roll of 70 gives 0. Rates outside 1 to 100 give 0.
        if (  rate > 0 && rate <= 100)
        {
            ran = Utils.Rnd(1, 101);
            Logger.Debug( "random num = " + ran);
            if (rate >= ran)
                rate = 1;
            else
                rate = 0;
            Logger.Debug("probability =" + rate);
        }else{
            rate = 0;
        }
        ConfigGiftDefaultDataMgr.probability = rate;

        // fuzzy_flag, btn_flag, sdk_logic, pay_max_flag and item_default_flag fall back to 0 when
        // out of range. sms_blocking_flag, use_mm_flag and version_flag are stored as parsed.
        ConfigGiftDefaultDataMgr.fuzzy_flag = int.Parse(infos[2]);

        // 安全起见个范围
        if (ConfigGiftDefaultDataMgr.fuzzy_flag < 0 || ConfigGiftDefaultDataMgr.fuzzy_flag > 2)
        {
            ConfigGiftDefaultDataMgr.fuzzy_flag = 0;
        }

        ConfigGiftDefaultDataMgr.btn_flag = int.Parse(infos[3]);
        // 安全起见个范围
        if (ConfigGiftDefaultDataMgr.btn_flag < 0 || ConfigGiftDefaultDataMgr.btn_flag > 1)
        {
            ConfigGiftDefaultDataMgr.btn_flag = 0;
        }

        ConfigGiftDefaultDataMgr.sdk_logic = int.Parse(infos[4]);
        // 安全起见个范围
        if (ConfigGiftDefaultDataMgr.sdk_logic < 0 || ConfigGiftDefaultDataMgr.sdk_logic > 2)
        {
            ConfigGiftDefaultDataMgr.sdk_logic = 0;
        }

        ConfigGiftDefaultDataMgr.use_mm_flag = int.Parse(infos[5]);

        int probabilityShow = int.Parse(infos[6]);

        if (probabilityShow > 0 && rate <= 100)
        {
            // A roll at or below the percentage yields 1, otherwise 0. Example: with percentage
            // 40, a roll of 40 gives 1 and a roll of 41 gives 0.
            int showNum = Utils.Rnd(1, 101);

            if ( showNum <= probabilityShow )
                probabilityShow = 1;
            else
                probabilityShow = 0;
        }
        else{
            probabilityShow = 0;
        }
        ConfigGiftDefaultDataMgr.probability_sdk_show = probabilityShow;

        ConfigGiftDefaultDataMgr.version_flag =  int.Parse(infos[7]);


        ConfigGiftDefaultDataMgr.pay_max_flag = int.Parse(infos[8]);
        // 安全起见个范围
        if (ConfigGiftDefaultDataMgr.pay_max_flag < 0 || ConfigGiftDefaultDataMgr.pay_max_flag > 2)
        {
            ConfigGiftDefaultDataMgr.pay_max_flag = 0;
        }


        // item_default_flag is also forced to 0 whenever the probability roll above came out 0.
        ConfigGiftDefaultDataMgr.item_default_flag = int.Parse(infos[9]);
        // 安全起见个范围
        if (ConfigGiftDefaultDataMgr.item_default_flag < 0 || ConfigGiftDefaultDataMgr.item_default_flag > 3 || ConfigGiftDefaultDataMgr.probability == 0)
        {
            ConfigGiftDefaultDataMgr.item_default_flag = 0;
        }
    }
}
