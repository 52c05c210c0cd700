/*
 * Shows the next dungeon star reward tier, its reward items and the player's star total, and lets
 * the player claim that tier. Each activation runs InitData, which picks the tier, lays out one
 * StarRewardItem per reward and chooses which button or label to show. Claiming a tier raises
 * Cur_StarReward_Lv, and Refresh then destroys the items and rebuilds them for the new tier.
 * StarRewardItem wraps one cloned item and fills it from item or player config.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ProtoBuf;

public class StarRewardWindow : SingletonWindow<StarRewardWindow>
{
	private GameObject itemTemplate;
	private GameObject itemTarget;

	private GameObject btn_sure;
	private GameObject btn_hasget;

	private UILabel lb_allget;

	private UILabel lb_needstar;
	private UILabel lb_curstar;

	private List<StarRewardItem> itemList = new List<StarRewardItem> ();

	public ConfigDungeonStarRewardData data;

	private int m_type;

	/// <summary>
	/// Both tables are indexed by reward count minus one, capped at 3. Entries 0 to 2 centre a
	/// single row of one, two or three items, and entry 3 starts a grid of four items per row.
	/// </summary>
	private Vector3[] initPos = {new Vector3(0, 80, 0), new Vector3(-100, 80, 0), new Vector3(-180, 80, 0), new Vector3(-240, 150, 0)};

	private Vector2[] interval = {new Vector2(0, 0), new Vector2(180, 0), new Vector2(180, 0), new Vector2(160, -170)};

	public StarRewardWindow () : base (WindowDef.LayerType.Panel3)
	{
	}

	public override string Bundle {
		get{ return "StarRewardWindow";}
	}

	protected override void OnStart ()
	{
		base.OnStart ();

		itemTarget = Find ("AnchorCenter/ItemList");
		itemTemplate = Find ("AnchorCenter/Item");

		lb_allget = Find<UILabel> ("AnchorCenter/lb_allget");

		lb_needstar = Find<UILabel> ("AnchorCenter/lb_needstar");
		lb_curstar = Find<UILabel> ("AnchorCenter/lb_curstar");

		btn_sure = Find ("AnchorCenter/Btn_sure");
		btn_hasget = Find ("AnchorCenter/Btn_hasget");
		
		Register ("AnchorCenter/btn_reback").onClick = OnClickClose;
		Register (btn_sure).onClick = OnClickGet;


	}

	public override void Open ()
	{
		base.Open ();
	}

	protected override void OnActive (bool active)
	{
		base.OnActive (active);
		if (active) {
			InitData();		
		}

	}

	private void InitData ()
	{

		// Once every tier is claimed, the last tier stays on display; otherwise the tier at level
		// plus one is shown.
		if (GameData.dungeonData.Cur_StarReward_Lv >= ConfigDungeonStarRewardDataMgr.GetCount()) {
			data = ConfigDungeonStarRewardDataMgr.Get (ConfigDungeonStarRewardDataMgr.GetCount ());
		} else {
			data = ConfigDungeonStarRewardDataMgr.Get (GameData.dungeonData.Cur_StarReward_Lv + 1);
		}


		if (data != null) {
			List<ItemData> itemDatas = data.GetRewardList ();
			if (itemDatas != null) {
				int length = itemDatas.Count;

				// 获取前三个按钮
				int index = length >= 4 ? 3 : length - 1;

				for (int i = 0; i < length; i++) {
					// Only missing slots are created, so reopening the window keeps the existing
					// items; Refresh empties itemList first so that a new tier is rebuilt.
					if (i >= itemList.Count) {
						// Example with six rewards: the layout index is 3, so i=5 sits at x = -240
						// + 160*(5%4) = -80 and y = 150 - 170*(5/4) = -20. With two rewards, index
						// 1 places the items at x = -100 and x = 80.
						GameObject item = Utils.Instantiate (itemTemplate, itemTarget.transform);
						item.name = string.Format ("Item_{0}", i + 1);

						// 将i = 4 前的 三个按钮进行复位,其余按钮换行摆放
						item.transform.localPosition = new Vector3 (initPos [index].x + interval [index].x * (i % 4), initPos [index].y + interval [index].y * (i / 4), initPos [index].z);
						// Clones are activated explicitly because the template is hidden after the
						// first build and a clone would copy that inactive state.
						item.SetActive(true);

						StarRewardItem itemWin = new StarRewardItem (item, itemDatas[i]);
						itemList.Add (itemWin);
					}
				}
				itemTemplate.SetActive (false);
			}
			
			lb_curstar.text = string.Format ("当前拥有星星数：{0}", GameData.GetAllDungeonStar());
			lb_needstar.text = string.Format ("领取当前奖励需要星星数：{0}", data.star);
		

			// If every tier is claimed, both buttons are hidden and lb_allget shows. With enough
			// stars, btn_sure shows; otherwise btn_hasget shows.
			if(GameData.dungeonData.Cur_StarReward_Lv >= ConfigDungeonStarRewardDataMgr.GetCount()){

				btn_sure.SetActive(false);
				btn_hasget.SetActive(false);

				lb_allget.gameObject.SetActive(true);
			}
			else if(GameData.GetAllDungeonStar() >= data.star){
				
				btn_sure.SetActive(true);
				btn_hasget.SetActive(false);
				
				lb_allget.gameObject.SetActive(false);
			}
			else{

				btn_sure.SetActive(false);
				btn_hasget.SetActive(true);
				
				lb_allget.gameObject.SetActive(false);
			}
			
		}
	}

	private void Refresh(){
	
		RemoveAll ();
		
		InitData();

	}

	public void RemoveAll ()
	{
		if (itemList.Count > 0) {
			for (int i = 0; i < itemList.Count; i++) {
				itemList [i].Destroy ();
			}
			itemList.Clear ();
			Resources.UnloadUnusedAssets ();
		}
	}

	private void OnClickClose (GameObject go)
	{
		SoundManager.PlayBtnClickSnd ();
		
		Close ();
	}

	private void OnClickGet (GameObject go)
	{
		SoundManager.PlayBtnClickSnd ();

		SingletonWindow<RewardWindow>.Instance.Open (5, null, string.Empty);

		// The level is raised before Refresh so that InitData reads the next tier.
		GameData.dungeonData.Cur_StarReward_Lv += 1;
		Refresh ();

		if (SingletonWindow<MapWindow>.Instance != null && SingletonWindow<MapWindow>.Instance.IsOpened) {
			SingletonWindow<MapWindow>.Instance.RefleshStarReward ();
		}

	}
}

public class StarRewardItem
{
	public GameObject mGO;

	private UISprite icon;
	private UILabel lbName;
	private UILabel lbNum;

	private ItemData m_data;

	UITexture itemBG;
	UISprite petInfor;

	public StarRewardItem (GameObject go, ItemData data)
	{
		mGO = go;
		m_data = data;

		icon = mGO.transform.Find ("icon").GetComponent<UISprite> ();
		lbName = mGO.transform.Find ("name").GetComponent<UILabel> ();
		lbNum = mGO.transform.Find ("num").GetComponent<UILabel> ();


		itemBG = mGO.transform.Find("ItemBG").GetComponent<UITexture>();
		petInfor = mGO.transform.Find("PetInfor").GetComponent<UISprite>();

		Init ();
	}

	/// <summary>
	/// Both overlays start hidden. An id found in item config takes that config's icon and name.
	/// Otherwise a player id uses player config and also shows ItemBG. An id in neither keeps the
	/// template's icon and name, and the count is set in every case.
	/// </summary>
	void Init ()
	{

		itemBG.gameObject.SetActive(false);
		petInfor.gameObject.SetActive(false);

		ConfigItemData cfg = ConfigItemDataMgr.Get (m_data.id);
		if (cfg != null) {
			icon.spriteName = cfg.icon;
			lbName.text = cfg.name;
		}else 
		if(ConfigPlayerDataMgr.IsPlayer(m_data.id))
		{
			ConfigPlayerData playerCfg = ConfigPlayerDataMgr.Get(m_data.id);
			icon.spriteName = playerCfg.icon;
			lbName.text = playerCfg.name;


			itemBG.gameObject.SetActive(true);
		}
		
		lbNum.text = m_data.num.ToString ();
	}

	public void Destroy ()
	{
		Utils.SafeDestroy (ref mGO);

	}

}
