/*
 * Shows a purchasable gift bundle popup. It decides whether a bundle may appear and counts how
 * often it has appeared. It then lays out the bundle's rewards and prices and routes a buy click
 * to either a platform payment or a spend of in-game currency. CheckOpen must run first, because
 * it stores the chosen GiftDefaultData and id that OnActive, Open and the purchase handlers read.
 * Close clears that data again, so every display needs a fresh CheckOpen. Popup counters are keyed
 * by "{id}_{device id}", while bought-bundle counters are keyed by the bundle id alone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GiftBagWindow : SingletonWindow<GiftBagWindow> {

	public enum GiftBagType
	{
		GiftBagType_DoubleGold = 1,			// 双倍金币
		GiftBagType_XinShou =2,				// 新手礼包
		GiftBagType_Daily =3,					// 日常礼包
		GiftBagType_Super = 4,				// 超值礼包
		GiftBagType_Vip = 5,					// VIP特权礼包
		GiftBagType_ShuiWa = 6,				// 水瓦礼包
		GiftBagType_YinDao = 7,				// 引导加金币
		GiftBagType_SY_DaWa = 8,				// 水瓦礼包（大）
		GiftBagType_SY_SiWa = 9,				// 水瓦礼包（四）
		GiftBagType_SY_WuWa = 10,			// 水瓦礼包（五）
		GiftBagType_SY_Super = 11,			// 水瓦高级
		GiftBagType_SY_Vip = 12,				// 水瓦VIP
		GiftBagType_SY_DoubleSpeed = 13,		// 水瓦双倍速度
		GiftBagType_SY_Magnet = 14,			// 水瓦吸铁石
		GiftBagType_SY_DoubleScore = 15,		// 水瓦双倍分数
		GiftBagType_SY_DoubleGold = 16,		// 水瓦加钱
	}

	/// <summary>
	/// Display-ready snapshot of one bundle. It holds formatted price strings, up to three reward
	/// icons with counts, the button caption and tip sprite, all built once from the UI config and
	/// its purchase record.
	/// </summary>
	private class GiftContent
	{
		public int				baseId = 0;
		public int 				purchaseId = 0;
		public int				type = 0;			// 类型（礼包，道具)
		public int				forceBuy = 0;		// 强制购买
		public int[]				num;
		public string[]			icon;
		public string			lb_price;
		public string			lb_init_price;
		public string			lb_price_new;
		public string 			sp_btn;
		public string 			texture;
		public string			tip_1;
		public string			tip_2;
		public int 				free_flag;
		public int				anniu_flag;
		public ConfigGiftBagUIData _uiData;

		/// <summary>
		/// If a purchase record exists, prices are built from it. Otherwise only lb_price_new is
		/// filled, from the UI config's own price string. The multilingual entries are fetched
		/// before that check, so they are needed in both cases.
		/// </summary>
		public GiftContent(int _id, int _purchaseId, int _type, int _forceBuy,ConfigGiftBagUIData uiData,int button_style){
			baseId = _id;
			purchaseId = _purchaseId;
			type = _type;
			forceBuy = _forceBuy;
			_uiData = uiData;
			ConfigMultilingualData prie_str = ConfigMultilingualDataMgr.Get(25);//原价
			ConfigMultilingualData money_str = ConfigMultilingualDataMgr.Get(19);//元
			ConfigMultilingualData prie_now_str = ConfigMultilingualDataMgr.Get(78);//价格

			ConfigPurchaseData purchaseData  =ConfigPurchaseDataMgr.Get(uiData.purchase_id);			
			if(purchaseData != null)
			{
				// Prices are stored in hundredths of the currency unit. For example, 600 becomes
				// "6", 30 becomes "0.3" and 5 becomes "0.05", each followed by the currency word
				// and prefixed by the label. A price of zero leaves the label empty, and Refresh
				// then hides it.
				if(purchaseData.price == 0){
					lb_price = string.Empty;
				}else if (purchaseData.price >= 100) {
					lb_price = string.Format("{2}: {0}{1}", purchaseData.price / 100, money_str.value,prie_now_str.value);
				} else if (purchaseData.price >= 10) {
					lb_price = string.Format("{2}: 0.{0}{1}", purchaseData.price / 10, money_str.value,prie_now_str.value);
				} else {
					lb_price = string.Format("{2}: 0.0{0}{1}", purchaseData.price, money_str.value,prie_now_str.value);
				}
				if(purchaseData.init_price == 0){
					lb_init_price = string.Empty;
				}else if (purchaseData.init_price >= 100) {
					lb_init_price = string.Format("{2}: {0}{1}", purchaseData.init_price / 100, money_str.value,prie_str.value);
				} else if (purchaseData.init_price >= 10) {
					lb_init_price = string.Format("{2}: 0.{0}{1}", purchaseData.init_price / 10, money_str.value,prie_str.value);
				} else {
					lb_init_price = string.Format("{2}: 0.0{0}{1}", purchaseData.init_price, money_str.value,prie_str.value);
				}
				// Cleared here so that Refresh, which shows either the purchase prices or
				// lb_price_new, never picks up a stale value.
				lb_price_new = string.Empty;
				// Icon and count arrays always hold exactly three slots, which Clear relies on; gift
				// items past the third are not kept here.
				icon = new string[3];
				num = new int[3];
				List<ConfigPurchaseData.GiftData> giftItemList = purchaseData.GetGiftItems();
				if(giftItemList != null)
				{
					// Slots whose item config is missing keep their array defaults, null and 0.
					for(int i = 0; i < giftItemList.Count && i < 3; ++i)
					{
						ConfigPurchaseData.GiftData giftItem = giftItemList[i];
						
						ConfigItemData item =  ConfigItemDataMgr.Get(giftItem.base_id);
						if(item != null)
						{
							icon[i] = item.name;
							num[i] = giftItemList[i].num;
						}
					}
					// Pads the unused slots when the bundle has fewer than three items. With three
					// or more items, this loop does not run.
					for (int i = giftItemList.Count; i < 3; ++i) {
						icon[i] = string.Empty;
						num[i] = 0;
					}
				}else{
					for(int i = 0;i < 3;i++){
						this.icon[i] = string.Empty;
						this.num[i] = 0;
					}
				}
			}
			else 
			{
				// Diamond-priced bundles keep the price as a string in hundredths, so "3000" is
				// shown as "30".
				if(int.Parse(_uiData.price) == 0){
					lb_price_new = string.Empty;
				}else{
					lb_price_new = string.Format("{0}", int.Parse(_uiData.price) / 100);
				}
				lb_price = string.Empty;
				lb_init_price = string.Empty;
			}

			Logger.Debug("button_style == " + button_style);
			// Button style 1 gets the buy caption; any other style gets the usage-introduction
			// caption.
			if(button_style == 1){
				ConfigMultilingualData buy_gift = ConfigMultilingualDataMgr.Get(23);//购买礼包
				sp_btn = buy_gift.value;
			}else{
				ConfigMultilingualData shiyongjieshao = ConfigMultilingualDataMgr.Get(17);//使用介绍
				sp_btn = shiyongjieshao.value;
			}

			tip_1 = uiData.tip1_list;
			// Copied from a global setting, so every bundle shows the same free badge state.
			free_flag = ConfigGiftDefaultDataMgr.btn_flag;
		}

		/// <summary>
		/// Resets the ids, slots and button strings. The tip, free flag and UI config are left as
		/// they are.
		/// </summary>
		public void Clear()
		{
			baseId = 0;
			purchaseId = 0;
			type = 0;
			forceBuy = 0;
			for(int i = 0; i < 3; ++i)
			{
				icon[i] = string.Empty;
				num[i] = 0;
			}
			lb_price = string.Empty;
			lb_init_price = string.Empty;
			sp_btn = string.Empty;
			texture = string.Empty;
		}
	}

	/// <summary>
	/// Plain mutable record for one row of the popup schedule; each property reads or writes its
	/// own backing field.
	/// </summary>
	public class GiftDefaultData
	{
		private int                         id;
		private int                         bundle_id;
		private int                         valid;
		private int                         priority;
		private int                         location_id;
		private int[]                       location_args;
		private int                         popup_freq;
		private int                         button_style;
		private int                         open_lv;
		private int							anniu_style;
		private int 						cost_type;

		public GiftDefaultData()
		{
		}

		/// <summary>
		/// id
		/// </summary>
		public int Id
		{
			get{ return id;}
			set{ id = value;}
		}
		
		/// <summary>
		/// 礼包ID
		/// </summary>
		public int BundleId
		{
			get{ return bundle_id;}
			set{ bundle_id = value;}
		}
		/// <summary>
		/// 1:true  2:false
		/// </summary>
		public int Valid
		{
			get{ return valid;}
			set{ valid = value;}
		}
		
		/// <summary>
		/// 优先级 越小越优先
		/// </summary>
		public int Priority
		{
			get{ return priority;}
			set{ priority = value;}
		}

		/// <summary>
		/// 1:登陆时 2:tms点(地图切换时),字段decide_args如果有值,判断是否在指定点出现 3:关卡id(进关卡),字段decide_args如果有值判断是否指定关卡出现
		/// </summary>
		public int LocationId
		{
			get{ return location_id;}
			set{ location_id = value;}
		}
		
		/// <summary>
		/// LocationId为2，3时，有一个字段LocationArgs可供参数填写
		/// </summary>
		public int[] LocationArgs
		{ 
			get{ return location_args;}
			set{ location_args = value;}
		}
		
		/// <summary>
		/// 1:每次登陆都弹一次 2:每天弹一次 3:每次切地图或者进关卡都弹
		/// </summary>
		public int PopupFreq
		{
			get{ return popup_freq;}
			set{ popup_freq = value; }
		}

		/// <summary>
		/// 1:类型一注册64
		/// </summary>
		public int ButtonStyle
		{
			get{ return button_style;}
			set{ button_style = value; }
		}

		/// <summary>
		/// 触发奖品需要达到的关卡
		/// </summary>
		public int Open_lv
		{ 
			get{ return open_lv;}
			set{ open_lv = value;}
		}

		public int AnniuStyle
		{
			get{ return anniu_style;}
			set{ anniu_style = value;}
		}
	}

	/// <summary>
	/// Not read anywhere in this window; the current bundle is held in _currGift.
	/// </summary>
	private List<GiftContent> _giftContentList = new List<GiftContent>();

	/// <summary>
	/// Schedule row id taken from the last CheckOpen. It is the first part of the per-device popup
	/// counter key.
	/// </summary>
	private int _currId;

	private Action _onClose;
	private Action _onSuc;

	/// <summary>
	/// Set by CheckOpen and cleared by Close. OnActive and Open dereference it, so they rely on
	/// CheckOpen having run.
	/// </summary>
	private GiftDefaultData _giftDefaultData = null;
	private GiftContent _currGift = null;

	private ConfigPurchaseData _purchaseData = null;

	/// <summary>
	/// Reward cells instantiated by Refresh. Close destroys them, so a reopened window starts with
	/// no leftover cells.
	/// </summary>
	List <RewardWindow.RewardItem> rewardItemList = new List<RewardWindow.RewardItem>();

	/// <summary>
	/// Three layout presets chosen by item count: index 0 for one item, 1 for two, and 2 for three
	/// or more. Interval steps each next row 115 units down.
	/// </summary>
	private Vector3[] initPos =
	{
		new Vector3(-50, 90, 0),
		new Vector3(-50, 180, 0),
		new Vector3(-50, 180, 0),
	};

	private Vector2[] interval =
	{
		new Vector2(0, 0),
		new Vector2(0, -115f),
		new Vector2(0, -115f),
	};

	UILabel lb_price;
	UILabel lb_init_price;
	UILabel 	lb_price_new;
	UILabel		lab_title;
	UILabel lb_ok;
	UISprite sp_tip;
	UISprite sp_free;
	UISprite sp_tex;
	GameObject btn_ok;
	GameObject btn_close;
	GameObject sp_box;
	GameObject m_effect = null;
	GameObject itemTemplate;

	/// <summary>
	/// Time at which the close button was hidden. Zero means no countdown is running.
	/// </summary>
	float m_lastTime = 0f;
	private float TimeMax = 3;

	public GiftBagWindow () : base(WindowDef.LayerType.Panel5)
	{
	}
	
	public override string Bundle
	{
		get
		{
			return "GiftBagWindow";
		}
	}

	/// <summary>
	/// Rebuilds the server-side classification and then resets the per-login popup counters.
	/// </summary>
	public static void Init()
	{
		ConfigGiftDefaultDataMgr.ClassifyDefaultGiftBagData();
		if (Instance != null)
		{
			Instance.OnDestroy();
		}
	}
	
	/// <summary>
	/// Resets the per-login popup counters when the window exists.
	/// </summary>
	public static void Free()
	{
		if (Instance != null)
		{
			Instance.OnDestroy();
		}
	}

	/// <summary>
	/// Records one more display for throttled schedules. Frequency 1 counts displays since the last
	/// counter reset. Frequency 2 counts displays per day, and the first display on a new day
	/// restarts the count at 1 with the current timestamp. Frequency 3 records nothing.
	/// </summary>
	public override void Open ()
	{
		base.Open ();
		if(_giftDefaultData.PopupFreq == 1)
		{
			string giftbadid = string.Format("{0}_{1}", _currId, SystemInfo.deviceUniqueIdentifier);
			Logger.Debug("Open giftbadid == " + giftbadid);
			GiftBagData data = GameData.GetGiftBagDataById(giftbadid);
			if(data != null)
			{
				data.open_times += 1;
				Logger.Debug("data.open_times == " + data.open_times);
				GameData.SetGiftBagData(giftbadid,data.open_times);
			}else{
				GameData.SetGiftBagData(giftbadid,(int)Clock.Instance.seconds,1);
			}
		}else if(_giftDefaultData.PopupFreq == 2){
			string giftbadid = string.Format("{0}_{1}", _currId, SystemInfo.deviceUniqueIdentifier);
			GiftBagData data = GameData.GetGiftBagDataById(giftbadid);
			if(data != null)
			{
				int diff = GameMgr.DiffDay(data.open_timestamp);
				if(diff == 0){
					data.open_times += 1;
					GameData.SetGiftBagData(giftbadid,data.open_times);
				}else{
					GameData.SetGiftBagData(giftbadid,(int)Clock.Instance.seconds,1);
				}
			}else{
				GameData.SetGiftBagData(giftbadid,(int)Clock.Instance.seconds,1);
			} 
		}
	}
	
	protected override void OnStart()
	{
		base.OnStart();
		Logger.Debug("OnStart");
		itemTemplate = Find("AnchorCenter/Panel/Item");
		itemTemplate.SetActive (false);

		lb_price = Find<UILabel>("AnchorCenter/Panel/lb_price");
		lb_init_price = Find<UILabel>("AnchorCenter/Panel/lb_init_price");
		lb_price_new = Find<UILabel> ("AnchorCenter/Panel/lb_price_new");
		lab_title = Find<UILabel>("AnchorCenter/Panel/Sprite/lab_title");
		lb_ok = Find<UILabel>("AnchorCenter/Panel/BtnOk/Label");
		sp_tip = Find<UISprite> ("AnchorCenter/Panel/Bg/sp_tip");
		sp_free = Find<UISprite> ("AnchorCenter/Panel/Bg/sp_free");
		sp_tex = Find<UISprite>("AnchorCenter/Panel/Bg/sp_tex");
		sp_box = Find ("AnchorCenter/Panel/Bg/sp_box");

		btn_ok = Find("AnchorCenter/Panel/BtnOk");
		btn_close = Find("AnchorCenter/Panel/btn_close");
		Register(btn_ok).onClick = OnBuy;
		Register("AnchorCenter/Panel/btn_close").onClick = OnClose;
	}

	/// <summary>
	/// Once TimeMax seconds of real time have passed since activation, the hidden close button is
	/// shown again. m_lastTime is then zeroed so that this happens once.
	/// </summary>
	protected override void OnUpdate()
	{
		base.OnUpdate();
		if(m_lastTime > 0){
			float diff = Time.realtimeSinceStartup - m_lastTime;
			if(diff >= TimeMax){
				m_lastTime = 0;
				ShowCloseBtn();
			}
		}
	}
	
	private void OnBuy(GameObject go)
	{
		SoundManager.PlayBtnClickSnd ();
		Logger.Debug ("onBuy");
		// Cost type 0 means a platform payment; any other cost type is paid from in-game currency
		// (item 1).
		if (_currGift._uiData.cost_type == 0) {
			BuyGiftBag();
		} else {
			BuyGiftByDiamond();
		}
	}

	public void  BuyGiftBag()
	{
		// This purchase id is granted at once without calling the payment plugin. It then closes
		// the window.
		if (_purchaseData.id == 40060701) {
			ConfigPurchaseDataMgr.CurPurchaseData = _purchaseData;
			BuyGiftBagSuc();
			Close ();
		} else {
			ConfigPurchaseDataMgr.CurPurchaseData = _purchaseData;
			// Sets the action so that the plugin's response knows which success handler to run for
			// this payment.
			PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyGiftBag;
			PluginRequest.Instance.Purchase (_purchaseData,string.Empty);
		}
	}
	
	public void  BuyGiftByDiamond()
	{
		Logger.Debug ("_giftDefaultData.id == " + _giftDefaultData.Id + " price = " + _currGift._uiData.price);
		// The UI price string is in hundredths. With price "3000", 30 of item 1 are needed, and
		// holding 30 or more completes the purchase locally.
		int num = GameData.GetItemNum(1);

		if (num >= int.Parse (_currGift._uiData.price) / 100) {
			BuyPlayerBagSuc();
			Close ();
		} else {

			ConfigTipsData tipsData = null;
			tipsData = ConfigTipsDataMgr.Get(10024);

			// Looks up a currency pack bound to the shortfall. For example, needing 30 while
			// holding 12 asks for a pack covering 18.
			int purchaseId = ConfigPurchaseBindInfoDataMgr.GetPurchaseId(1,int.Parse (_currGift._uiData.price) / 100 - num);
			ConfigPurchaseData purchaseData = ConfigPurchaseDataMgr.Get(purchaseId);

			//判断计费点礼包时间，时间范围内为打开购买计费点礼包询问框 否则为商店界面购买钻石询问框

			if(ConfigConstantDataMgr.IsInPurchaseBindTime((int)Clock.Instance.seconds) && purchaseId != 0 && purchaseData != null) {
				
				// Used only inside a bound-purchase time window when a matching pack exists.
				// Otherwise the player is offered the diamond page of the shop.
				ConfigMultilingualData money_bi = ConfigMultilingualDataMgr.Get(19);


				//全计费
				if(ConfigGiftDefaultDataMgr.sdk_logic == 0){
					// sdk_logic 0 shows the confirmation box with escaped "\n" turned into real
					// line breaks, and pays only when the box is confirmed.
					MessageBox.Open(tipsData.caption, string.Format(tipsData.content, purchaseData.name,purchaseData.name,purchaseData.GetFirstItemNum() ).Replace("\\n", "\n"), string.Format("￥ {0}{1}",purchaseData.price/100,money_bi.value),null, MessageBox.Mode.Ok,
					                    delegate(Array arr) {
						ConfigPurchaseDataMgr.CurPurchaseData = purchaseData;
						PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyPlayerBag;
						PluginRequest.Instance.Purchase(purchaseData,string.Empty);
					});
				}else if(ConfigGiftDefaultDataMgr.sdk_logic == 1){
					// sdk_logic 1 shows the same box without converting line breaks, and also
					// starts a delayed purchase 1.6 s later through ClickBuyPlayerBag.
					MessageBox.Open(tipsData.caption, string.Format(tipsData.content, purchaseData.name,purchaseData.name,purchaseData.GetFirstItemNum() ), string.Format("￥ {0}{1}",purchaseData.price/100,money_bi.value),null, MessageBox.Mode.Ok,
					                delegate(Array arr) {
						ConfigPurchaseDataMgr.CurPurchaseData = purchaseData;
						PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyPlayerBag;
						PluginRequest.Instance.Purchase(purchaseData,string.Empty);
					});
					ConfigPurchaseDataMgr.CurPurchaseData = purchaseData;
					DelayClickBuyPlayerBag();
				}else if(ConfigGiftDefaultDataMgr.sdk_logic == 2){
					// sdk_logic 2 skips the confirmation and starts the payment immediately.
					ConfigPurchaseDataMgr.CurPurchaseData = purchaseData;
					PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyPlayerBag;
					PluginRequest.Instance.Purchase(purchaseData,string.Empty);
				}
			} else {
				MessageBox.Open(tipsData.caption, tipsData.content, MessageBox.Mode.OkCancel, delegate(Array arr) {
					// Switches the shop tab if the shop is already open; otherwise it opens the
					// shop on diamonds. If no shop instance exists, nothing happens.
					if(ShopWindow.Instance != null && ShopWindow.Instance.IsOpened){
						ShopWindow.Instance.SwitchToType(ConfigPurchaseDataMgr.PurchaseType.Diamond);
					}else if(ShopWindow.Instance != null){
						ShopWindow.Instance.OpenByType(ConfigPurchaseDataMgr.PurchaseType.Diamond);
					}  
				});
			}
		}
	}

	/// <summary>
	/// Applies a completed bundle purchase using ConfigPurchaseDataMgr.CurPurchaseData, so that
	/// value must be set before this is called.
	/// </summary>
	public void  BuyGiftBagSuc()
	{
		GameData.SetGiftBagDataBuyNum(string.Format("{0}",_giftDefaultData.BundleId),1);

		ConfigPurchaseData _cpd = ConfigPurchaseDataMgr.CurPurchaseData;
		// Price type 2 grants every item and deducts price/100 Junshi_Coin; the same amount is
		// added to the speed-diamond tally.
		if (_cpd.price_type == 2) {
			List<ConfigPurchaseData.GiftData> items = _cpd.GetGiftItems();
			if(items != null){
				for(int i = 0;i < items.Count;i ++){
					ConfigPurchaseData.GiftData giftItem = items[i];
					GameData.AddItem (giftItem.base_id, items[i].num);
				}
			}
			GameData.SetItemNum ((int)ConfigItemDataMgr.ItemType.Junshi_Coin, GameData.GetItemNum ((int)ConfigItemDataMgr.ItemType.Junshi_Coin) - _cpd.price / 100);
			GameData.AddSpeedDiamond (_cpd.price / 100);
		}
		// A first gift item with base id 12 sets the double-gold flag to 2, which CheckOpenContent
		// treats as already bought.
		if(_cpd.GetGiftItems() != null) {
			ConfigPurchaseData.GiftData giftItem = _cpd.GetGiftItems()[0];
			if(giftItem.base_id == 12){
				GameData.globalData.doublegold_infinite = 2;
			}
		}

		if (_cpd.id == 40060303)
		{
			GameData.globalData.tili_infinite = 1; 
			if (ShopWindow.Instance != null && ShopWindow.Instance.IsOpened){
				ShopWindow.Instance.RefreshAll();
			}
		}

		// For this purchase id the first gift item is unlocked as a player at level 1. Only the
		// items from index 1 onward are added, and no reward window or success callback follows.
		if (_cpd.id == 40060701)
		{
			List<ConfigPurchaseData.GiftData> items = _cpd.GetGiftItems();
			if(items != null){
				for(int i = 1;i < items.Count;i ++){
					ConfigPurchaseData.GiftData giftItem = items[i];
					GameData.AddItem (giftItem.base_id, items[i].num);
				}
				GameData.SetPlayerLevel(_cpd.GetFirstItemId(),1); 
			}
		}else{
			// Quota-limited purchases keep a per-day counter. A purchase on the same day adds one;
			// a purchase on a later day restarts at 1 with the current timestamp.
			if (_cpd.quota != 0) {
				PurchaseData purchaseData = GameData.GetPurchaseDataById (_cpd.id);
				if (purchaseData != null) {
					int diff = GameMgr.DiffDay (purchaseData.buy_timestamp);
					if (diff == 0) {
						purchaseData.buy_num += 1;
						GameData.SetPurchaseData (purchaseData.purchase_id, purchaseData.buy_num);
					} else {
						GameData.SetPurchaseData (purchaseData.purchase_id, (int)Clock.Instance.seconds, 1); 
					}
				} else {
					GameData.SetPurchaseData (_cpd.id, (int)Clock.Instance.seconds, 1); 
				}
			}

			// _onSuc runs only after the reward window closes, not when payment succeeds.
			SingletonWindow<RewardWindow>.Instance.Open(3);
			SingletonWindow<RewardWindow>.Instance.AddCloseHandle(delegate {
				if(_onSuc != null) {
					_onSuc();
				}
			});
		}
	}

	/// <summary>
	/// Completes a currency-priced player bundle. It deducts price/100 Junshi_Coin, unlocks the
	/// first listed player if it is still locked, and shows a reward of that player with count 1.
	/// </summary>
	public void  BuyPlayerBagSuc()
	{
		GameData.SetItemNum ((int)ConfigItemDataMgr.ItemType.Junshi_Coin, GameData.GetItemNum ((int)ConfigItemDataMgr.ItemType.Junshi_Coin) - int.Parse (_currGift._uiData.price) / 100);
		GameData.AddSpeedDiamond (int.Parse (_currGift._uiData.price) / 100);
		int playerId = _currGift._uiData.item[0];
		// 设置是否解锁, 未解锁则设置道具数量为1
		if (GameData.GetPlayerLevel(playerId) <= 0)
		{
			GameData.SetPlayerLevel(playerId, 1);
		}
		pbRewardItemList reward = new pbRewardItemList();
		pbRewardItem reward_item = new pbRewardItem();
		reward_item.base_id = _currGift._uiData.item[0];
		reward_item.num = 1;
		reward.reward_list.Add(reward_item);

		SingletonWindow<RewardWindow>.Instance.Open(1, reward);

	} 

	/// <summary>
	/// Handles a bought currency pack that covered a shortfall. The pack's items are credited
	/// first, so the deduction in BuyPlayerBagSuc has the needed balance.
	/// </summary>
	public void ReveiceForBuyPlayerBag(ConfigPurchaseData m_cpd){
		List<ConfigPurchaseData.GiftData> items = m_cpd.GetGiftItems();
		if(items != null){
			for(int i = 0;i < items.Count;i ++){
				ConfigPurchaseData.GiftData giftItem = items[i];
				GameData.AddItem (giftItem.base_id, items[i].num);
			}
		}
		BuyPlayerBagSuc ();
	}
	
	private void OnClose(GameObject go)
	{
		SoundManager.PlayBtnClickSnd();
		Logger.Debug ("OnClose()");
		Close();
	}

	/// <summary>
	/// The close callback is cleared after its single run. Dropping _giftDefaultData forces a new
	/// CheckOpen before the next display.
	/// </summary>
	public override void Close()
	{
		base.Close();
		Logger.Debug ("Close()");
		if(_onClose != null) 
		{ 
			_onClose();
			_onClose = null;
		}
		if (m_effect != null) {
			UnityEngine.Object.Destroy (m_effect);
			m_effect = null;
		}

		if (rewardItemList.Count > 0) {
			for(int i = 0;i < rewardItemList.Count;i++){
				rewardItemList[i].Destroy();
			}
			rewardItemList.Clear();
			// Unloads assets that were freed, only when reward cells were actually destroyed.
			Resources.UnloadUnusedAssets ();
		}
		_giftDefaultData = null;
	} 

	/// <summary>
	/// Sets the open count to zero for every frequency-1 schedule row, so each per-login bundle can
	/// pop up again.
	/// </summary>
	public void OnDestroy()
	{
		Logger.Debug ("OnDestroy");
		// Walks ids 0 up to giftDefaultLocalId minus one and skips ids with no row.
		for (int curId = 0,maxId = ConfigGiftDefaultDataMgr.giftDefaultLocalId; curId < maxId ; ++curId) {
			
			GiftDefaultData giftDefaultData = ConfigGiftDefaultDataMgr.GetDefaultData (curId);
			if (giftDefaultData != null && giftDefaultData.PopupFreq == 1) {
				Logger.Debug("giftbadid == " + string.Format("{0}_{1}", curId, SystemInfo.deviceUniqueIdentifier));
				GameData.SetGiftBagData(string.Format("{0}_{1}", curId, SystemInfo.deviceUniqueIdentifier),0);
			}
		}
	}

	/// <summary>
	/// Stores both callbacks; _onSuc is later invoked by BuyGiftBagSuc.
	/// </summary>
	public void Open(Action onClose, Action onSuc)
	{
		_onClose = onClose;
		_onSuc = onSuc;
		Open(_onClose);
	}


	public void Open(Action onClose)
	{
		_onClose = onClose;
		base.Open();
	}

	/// <summary>
	/// On activation it builds and shows the current bundle and starts the button pulse. In
	/// classified server mode with fuzzy_flag set, it also hides the close button for TimeMax
	/// seconds.
	/// </summary>
	protected override void OnActive(bool active)
	{
		base.OnActive(active);
		if (active) {
			Logger.Debug ("_giftDefaultData.BundleId == " + _giftDefaultData.BundleId);
			ConfigGiftBagUIData uiData = ConfigGiftBagUIDataMgr.Get (_giftDefaultData.BundleId);
			if(_giftDefaultData != null) 
			{
				_OpenByPurchaseData();
				StartCoroutine(PlayButtonEffect());

				if(ConfigGiftDefaultDataMgr.ClasssifyForServer && ConfigGiftDefaultDataMgr.fuzzy_flag != 0){
					btn_close.SetActive(false);
					m_lastTime = Time.realtimeSinceStartup;
					ConfigConstantData cfg_constantData = ConfigConstantDataMgr.Get("btn_close_opentime");
					if(uiData != null){
						// TimeMax comes from the "btn_close_opentime" constant and otherwise stays
						// at its previous value, 3 s by default.
						TimeMax = int.Parse(cfg_constantData.value);
					}
				}
				// Starts the newbie guide for this window only when one is pending and none is
				// already showing.
				if(GuideWindow.HasNewbieGuide && !GuideWindow.isActive)
				{
					GuideWindow.DoGuiGuide(Bundle);
				}
			}
			else 
			{
				Close();
			}
		}
	}

	/// <summary>
	/// Resolves the bundle's purchase record and player and builds _currGift. It then either
	/// renders and counts the display, or closes when the bundle cannot be shown.
	/// </summary>
	private void _OpenByPurchaseData()
	{
		ConfigGiftBagUIData uiData = ConfigGiftBagUIDataMgr.Get (_giftDefaultData.BundleId);
		_purchaseData = ConfigPurchaseDataMgr.Get (uiData.purchase_id);
		// A money-priced bundle without a purchase record cannot be sold, so the window closes.
		if (_purchaseData == null && uiData.cost_type == 0) {
			Logger.Warning ("purchaseData == null, ConfigGiftBagData id is {0}", _giftDefaultData.Id);
			Close ();
			return;
		}
		bool isOwn = true;
		int player_base_id = 0;
		_currGift = null;

		// Money bundles must be of item type "normal_gift". If the first item is id 11 and that
		// flag is already set, the window closes.
		if (_purchaseData != null && uiData.cost_type == 0) {
			string item_type = _purchaseData.GetItemIdToString ();
			if (item_type == "normal_gift") {//普通角色礼包
				player_base_id = _purchaseData.GetFirstItemId ();
				if (player_base_id == 11){
					if(GameData.globalData.tili_infinite > 0){
						Logger.Warning ("已经拥有无限体力");
						Close ();
						return;
					}
				}
			} else {
				Logger.Warning ("{0} 不是normal_gift ", _giftDefaultData.BundleId);
				Close ();
				return;
			}
		} else if(uiData.cost_type == 1 && uiData.content_type == 1){
			player_base_id = uiData.item[0];
		}
		
		// Content type 1 means a player bundle, shown only while that player is still locked.
		// Other content types always build the gift.
		if (uiData.content_type == 1) {
			//检查是否已有该角色
			if (GameData.GetPlayerLevel (player_base_id) <= 0) {
				isOwn = false;
				_currGift = new GiftContent (player_base_id, uiData.purchase_id, 1, 0,uiData,_giftDefaultData.ButtonStyle);
			}
		} else {
			isOwn = false;
			_currGift = new GiftContent (player_base_id, uiData.purchase_id, 0, 0,uiData,_giftDefaultData.ButtonStyle);
		}
		// Refresh runs before the counting Open so that the layout exists whenever a display is
		// counted.
		if (!isOwn) {
			Refresh ();
			Open ();
		} else {
			Logger.Warning ("已拥有:{0}", _giftDefaultData.Id);
			Close ();
		}

	}
	/// <summary>
	/// Instantiates one reward cell per gift item from the hidden template and fills the title,
	/// price labels, button, tip, box and finger effect from _currGift.
	/// </summary>
	public void Refresh()
	{
		if(_purchaseData != null) {
			int count = _purchaseData.GetGiftItems ().Count;
			// Two items use preset 1, so item 0 sits at y=180 and item 1 at y=65. Three items use
			// preset 2, adding item 2 at y=-50.
			int uiIndex = count >= 3 ? 2 : count - 1;

			for (int i = 0; i < count; ++i) {
				GameObject item = Utils.Instantiate (itemTemplate, itemTemplate.transform.parent);
				item.name = string.Format ("Item{0}", i);
				// i/3 picks the column and i%3 the row, so items past the third wrap into the next
				// column (interval x is 0 in all presets).
				item.transform.localPosition = new Vector3 (initPos [uiIndex].x + interval [uiIndex].x * (i / 3), 
				                                      initPos [uiIndex].y + interval [uiIndex].y * (i % 3), initPos [uiIndex].z);
				item.SetActive (true);

				pbRewardItem pbri = new pbRewardItem ();
				pbri.base_id = _purchaseData.GetGiftItems () [i].base_id;
				pbri.num = _purchaseData.GetGiftItems () [i].num;

				RewardWindow.RewardItem ri = new RewardWindow.RewardItem (item, pbri);
				rewardItemList.Add (ri);

			}


			lab_title.text = _purchaseData.name;
			if(_currGift.lb_price == string.Empty){
				lb_price.gameObject.SetActive(false);
			}else{
				lb_price.gameObject.SetActive(true);
				lb_price.text = _currGift.lb_price;
			}
			if(_currGift.lb_init_price == string.Empty){
				lb_init_price.gameObject.SetActive(false);
			}else{
				lb_init_price.text = _currGift.lb_init_price;
				lb_init_price.gameObject.SetActive(true);
			}
			lb_price_new.gameObject.SetActive(false);
			// fuzzy_flag 1 dims both price labels to about 63% opacity; fuzzy_flag 2 hides them.
			if(ConfigGiftDefaultDataMgr.fuzzy_flag == 1) {
				lb_init_price.alpha = 0.627451f;
				lb_price.alpha = 0.627451f;
			}else if(ConfigGiftDefaultDataMgr.fuzzy_flag == 2) {
				lb_init_price.gameObject.SetActive(false);
				lb_price.gameObject.SetActive(false);
			}
		}else{
			// With no purchase record, one cell shows the first configured player with count 1,
			// titled by that player's config name.
			GameObject item = Utils.Instantiate (itemTemplate, itemTemplate.transform.parent);
			item.name = string.Format ("Item{0}", 0);
			item.transform.localPosition = new Vector3 (initPos [0].x + interval [0].x * 0, 
			                                            initPos [0].y + interval [0].y * 0, initPos [0].z);
			item.SetActive (true);
			
			pbRewardItem pbri = new pbRewardItem ();
			pbri.base_id = _currGift._uiData.item[0];
			pbri.num = 1;
			
			RewardWindow.RewardItem ri = new RewardWindow.RewardItem (item, pbri);
			rewardItemList.Add (ri);
			ConfigPlayerData cont = ConfigPlayerDataMgr.Get (_currGift._uiData.item[0]);
			lab_title.text = cont.name;

			if(_currGift.lb_price_new == string.Empty){
				lb_price_new.gameObject.SetActive(false);
			}else{
				lb_price_new.gameObject.SetActive(true);
				lb_price_new.text = _currGift.lb_price_new;
			}
			lb_price.gameObject.SetActive(false);
			lb_init_price.gameObject.SetActive(false);
			if(ConfigGiftDefaultDataMgr.fuzzy_flag == 2) {
				lb_price_new.gameObject.SetActive(false);
			}
		}

		// These steps run for both branches, so _currGift must already be built.
		lb_ok.text = _currGift.sp_btn;
		sp_free.gameObject.SetActive(_currGift.free_flag == 1);
		if (_currGift.tip_1 != string.Empty) {
			sp_tip.spriteName = _currGift.tip_1;
			sp_tip.MakePixelPerfect();
			sp_tip.gameObject.SetActive(true);
			sp_tip.transform.localPosition = new Vector3(_currGift._uiData.GetTipPosition1()[0],_currGift._uiData.GetTipPosition1()[1],0);
		} else {
			sp_tip.gameObject.SetActive(false);
		}
		sp_box.gameObject.SetActive (_currGift._uiData.box_flag == 1);

		// The finger effect is loaded once, asynchronously, and then reused. Until the load
		// callback fires, m_effect stays null, and every other style hides it.
		if( _giftDefaultData.AnniuStyle == 1 && _giftDefaultData.BundleId != 10007) {
			if(m_effect == null){
				Singleton<AssetMgr>.Instance.LoadEffect ("ui_goumaishouzhi_effect01", (GameObject prefab) => {
					m_effect = Utils.Instantiate(prefab, btn_ok.transform);
					m_effect.transform.localPosition = new Vector3(128f,-64f,0);
					m_effect.SetActive(true);
				}, false);
			}else{
				m_effect.SetActive(true);
			}
		}else{
			if(m_effect != null){
				m_effect.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Replays the buy button animation every 5 s for as long as the coroutine runs.
	/// </summary>
	IEnumerator PlayButtonEffect()
	{
		while(true) {
			yield return new WaitForSeconds(5f);
			PlayBtnEffect();
		}
	}

	public void PlayBtnEffect()
	{
		btn_ok.animation.Play ();
	}
	
	//检查礼包打开条件
	public bool CheckOpen(GiftDefaultData data)
	{
		// Rejects a null row, or a row with Valid 0 and BundleId below 10007. Otherwise it stores
		// the row for the later display.
		if (data == null || data.Valid == 0 && data.BundleId < 10007 ) {
			return false;
		}
		
		_giftDefaultData = data;
		_currId = data.Id;
		
		// Per-device counter key shared with Open and OnDestroy.
		string giftbadid = string.Format("{0}_{1}", _currId, SystemInfo.deviceUniqueIdentifier);
		GiftBagData giftData = GameData.GetGiftBagDataById (giftbadid);
		Logger.Debug ("CheckOpen giftBagId == " + giftbadid);
		// Frequency 1 allows a display only while the count since the last reset is zero.
		// Frequency 2 allows one display per calendar day. Frequency 3 relies on content checks
		// alone.
		if (data.PopupFreq == 1) {
			if(giftData != null && giftData.open_times >= 1) {
				Logger.Debug("giftData.open_times = " + giftData.open_times + " " + data.BundleId + " 每次登录弹一次 已弹过!");
				return false;
			}else{
				if(CheckOpenContent(data)) {
					return true;
				}else{
					return false;
				}
			}
		} else if (data.PopupFreq == 2) {
			if(giftData != null && GameMgr.DiffDay(giftData.open_timestamp) == 0) {
				Logger.Debug("每天登录弹一次 已弹过!");
				return false;
			}else{
				if(CheckOpenContent(data)) {
					return true;
				}else{
					return false;
				}
			}
		} else if (data.PopupFreq == 3) {
			if(CheckOpenContent(data)) {
				return true;
			}else{
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Decides from ownership, purchase limits and progress whether a bundle is still worth
	/// showing.
	/// </summary>
	public bool CheckOpenContent(GiftDefaultData data)
	{
		bool isBuy = true;
		ConfigGiftBagUIData uiData = ConfigGiftBagUIDataMgr.Get (data.BundleId);
		ConfigPurchaseData purchaseData = ConfigPurchaseDataMgr.Get(uiData.purchase_id);
		List<ConfigPurchaseData> datas = new List<ConfigPurchaseData> ();
		Logger.Debug ("uiData.cost_type == " + uiData.cost_type);
		if (purchaseData == null && uiData.cost_type == 0) {
			Logger.Debug ("没有该计费点!");
			return false;
		}
		string m_bid = String.Format ("{0}", data.BundleId);
		GiftBagData m_gbd = GameData.GetGiftBagDataById(m_bid);
		// Quota type 1 is a single lifetime purchase, tracked by the buy count stored under the
		// bundle id.
		if(m_gbd != null && m_gbd.buy_num >= 1 && purchaseData.quota == 1){
			Logger.Debug("已购买过限购类型为1的该礼包! " + m_bid);
			return false;
		}
		int player_id = 0;
		if (purchaseData != null) {
			PurchaseData m_pd = GameData.GetPurchaseDataById(purchaseData.id);
			// Quota type 2 hides the bundle once the stored purchase count reaches quota_num.
			if(m_pd != null && purchaseData.quota == 2 && m_pd.buy_num >= purchaseData.quota_num){
				Logger.Debug("已购买过限购类型为2的该礼包! " + m_bid);
				return false;
			}
			int min = 0;
			int max = 0;
			// The highest cleared dungeon must be above Open_lv. For example, with Open_lv 5, a
			// max of 5 hides the bundle and a max of 6 allows it.
			GameData.GetDungeonMinMax(ref min,ref max);
			if(max <= data.Open_lv){
				Logger.Debug ("没通关对应关卡!");
				return false;
			}
				// A non-"normal_gift" item type is only logged here, and the checks continue.
				string item_type = purchaseData.GetItemIdToString ();
				if (item_type == "normal_gift") {
					player_id = purchaseData.GetFirstItemId ();
					if(player_id == 11){
						if(GameData.globalData.tili_infinite > 0){
							Logger.Debug ("已购买过无限体力!");
							return false;
						}
					}else if(player_id == 12){
						if(GameData.globalData.doublegold_infinite == 2){
							Logger.Debug ("已购买过双倍金币!");
							return false;
						}
					}
				} else {
					Logger.Debug ("{0} 不是normal_gift", data.BundleId);
				}
				bool isOwn = true;
				if (uiData.content_type == 1) {
					//检查是否已有该角色
					for(int i = 0;i < uiData.item.Length;i ++){
						player_id = uiData.item[i];
						if (GameData.GetPlayerLevel (player_id) <= 0) {
							isOwn = false;
							datas.Add(purchaseData);
						}
					}
				} else {
					isOwn = false;
					datas.Add(purchaseData);
				}
				if (!isOwn) {
					if(uiData.content_type == 1 || uiData.content_type == 2){
						// For a player bundle, every listed player must be locked. One owned
						// player hides the bundle. A content type 2 bundle is added once.
						if(uiData.content_type == 2 || datas.Count == uiData.item.Length){
							isBuy = true;
						}else{
							return false;
						}
					}else{
						isBuy = true;
					}
				} else {
					Logger.Debug("isOwn is true!");
					return false;
				}
				// Location 5 with arguments limits the bundle to the listed dungeons, and the
				// match decides the result.
				if(data.LocationArgs.Length > 0 && data.LocationId == 5){//在指定关卡弹
					bool isLevelId = false;
					for(int i = 0; i < data.LocationArgs.Length; ++i)
					{
						if(MapWindow.curDungeonId == data.LocationArgs[i])
						{
							isLevelId = true;
							break;
						}
					}
					isBuy = isLevelId;
					Logger.Debug ("isLevelId is " + isLevelId);
				}
		} else {
			// Bundles without a purchase record are shown unless they are a player bundle whose
			// listed players are all owned.
			bool isOwn = true;
			if (uiData.content_type == 1) {
				//检查是否已有该角色
				for(int i = 0;i < uiData.item.Length;i ++){
					player_id = uiData.item[i];
					if (GameData.GetPlayerLevel (player_id) <= 0) {
						isOwn = false;
					}
				}
			} else {
				isOwn = false;
			}
			if (!isOwn) {
				if(uiData.content_type == 1 || uiData.content_type == 2){
					isBuy = true;
				}
			} else {
				Logger.Debug("isOwn is true!");
				return false;
			}
		}
		return isBuy;
	}

	private void ShowCloseBtn(){
		btn_close.gameObject.SetActive(true);
	}

	/// <summary>
	/// Starts the payment for CurPurchaseData after 1.6 s, so the caller must set CurPurchaseData
	/// first.
	/// </summary>
	public void DelayClickBuyPlayerBag() {
		StartCoroutine(ClickBuyPlayerBag());
	}

	private IEnumerator ClickBuyPlayerBag() {
		yield return new WaitForSeconds(1.6f);
		PluginResponse.Instance.purchaseAction = PluginResponse.PurchaseAction.Action_BuyPlayerBag;
		PluginRequest.Instance.Purchase (ConfigPurchaseDataMgr.CurPurchaseData,string.Empty);
	}

	/// <summary>
	/// Runs BuyGiftBag after a 0.6 s wait; nothing in this class starts it.
	/// </summary>
	private IEnumerator BuyGiftBagDelay() {
		yield return new WaitForSeconds(0.6f);
		BuyGiftBag();
	}
}
