/*
 * Character selection window that cycles through the players from player config, showing the
 * selected player's model and a row of markers. Arrow buttons, a horizontal drag or a marker click
 * change curIndex, store the chosen id in curPlayerId and call Reflesh. Reflesh loads the model
 * and hands the old one its exit animation, then raises switchPlayerAction. This window also
 * listens to that action, so RefleshHulu updates the markers.
 */
using System.Collections.Generic;
using UnityEngine;
public class SwitchWindow : SingletonWindow<SwitchWindow>
{
	private int curIndex;
	private GameObject BtnLeft;
	private GameObject BtnRight;
	private GameObject Grid;
	private GameObject Tmphl;
	
	private GameObject obj;
	List<int> playerLists = new List<int> ();
	
	private GameObject levelupEffect;

    private Vector3 _dragStartPos;
	
	private GameObject drag;
	
	public SwitchWindow() : base(WindowDef.LayerType.Panel1)
	{
	
	
	}
	
	/// <summary>
	/// Every switching handler returns early while either flag is false. Reflesh clears LoadDone
	/// before it loads a model, and both flags can be set from outside through the public
	/// properties.
	/// </summary>
	private bool loadDone = true;
	private bool loadDone2 = true;
	
	public bool LoadDone{
		
		set{
			loadDone = value;
		}
		get{
			return loadDone;
		}
		
	}
	
	public bool LoadDone2{
		
		set{
			loadDone2 = value;
		}
		get{
			return loadDone2;
		}
		
	}
	

	public override string Bundle
	{
		get { return "SwitchWindow"; }
	}

	protected override void OnStart()
	{
		base.OnStart();

		BtnLeft = Find("AnchorC/BTN-Left");
		BtnRight = Find("AnchorC/BTN-Right");
		Grid = Find("AnchorC/grid");
		Tmphl = Find("AnchorC/tmphl");
        drag = Find("AnchorC/drag");

        Register(BtnLeft).onClick = OnClickLeft;
        Register(BtnRight).onClick = OnClickRight;

        Register(drag).onDragStart = OnDragStart;
        Register(drag).onDragEnd = OnDragEnd;
        Register(drag).onClick = OnDragClick;
		
		
		int i = 0;
		
		var lists = ConfigPlayerDataMgr.PlayerLists;
		for(i=0;i<lists.Count;i++)
		{
			
			playerLists.Add(lists[i].id);
			
			// curIndex starts at the current player's position and stays 0 if no configured id
			// matches.
			if(lists[i].id == GameData.globalData.curPlayerId){
				curIndex = i;
			}
			
		}
		
		
		Tmphl.SetActive(false);
		
		// One marker is made per player and named by its index so that OnClick can parse it back.
		// Markers stay hidden until RefleshHulu activates them, which relies on Grid's children
		// following the order of playerLists.
		for(i=0;i<playerLists.Count;i++)
		{
			GameObject obj = Utils.Instantiate(Tmphl, Grid.transform);
			obj.SetActive(false);
			obj.name = i.ToString();
			Register(obj).onClick=OnClick;
		}



		// The added component gives the window a MonoBehaviour on which to run the
		// PlayButtonEffect coroutine.
		Wnd.AddComponent<SwitchWin>();
		
		GameAction.switchPlayerAction+=SwitchPlayerCb;
		GameAction.playerChangeAction += PlayerChangeCb;
		

	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		GameAction.switchPlayerAction-=SwitchPlayerCb;
		GameAction.playerChangeAction -= PlayerChangeCb;
	}
	
	public void OnDragClick(GameObject go)
	{
		SoundManager.PlayBtnClickSnd();
		if(!SingletonWindow<CharacterWindow>.Instance.IsOpened)
		{
			SingletonWindow<CharacterWindow>.Instance.Open();
		}
	}
	
	private void OnClick(GameObject go)
	{
		if(!LoadDone){
			return;
		}
		
		if(!LoadDone2){
			return;
		}
		
		SoundManager.PlayBtnClickSnd();
		int index = int.Parse(go.name);

		if (index != curIndex)
		{
			curIndex = index;
			
			GameData.globalData.curPlayerId = playerLists[curIndex];
			
			Reflesh(true);
		}
		
	}
	
	private void OnClickRight(GameObject go)
	{
		if(!LoadDone){
			return;
		}
		
		if(!LoadDone2){
			return;
		}
		
		SoundManager.PlayBtnClickSnd();
		
		curIndex ++;
		
		// Wraps past the end: with three players, index 2 becomes 0. The left handler does the
		// reverse, turning -1 plus 3 into 2.
		curIndex %= playerLists.Count;
		
		GameData.globalData.curPlayerId = playerLists[curIndex];
		
		Reflesh(false);
		

	}
	
	private void OnClickLeft(GameObject go)
	{
		if(!LoadDone){
			return;
		}
		
		if(!LoadDone2){
			return;
		}

		SoundManager.PlayBtnClickSnd();

		curIndex --;
		if (curIndex < 0)
		{
			curIndex += playerLists.Count;
		}
		
		curIndex %= playerLists.Count;
		
		GameData.globalData.curPlayerId = playerLists[curIndex];
		
		Reflesh(true);
	}
	

	private void OnDragStart(GameObject go)
	{
		
		_dragStartPos = Input.mousePosition;
	}
	
	private void OnDragEnd(GameObject go)
	{
		float deltaX = Input.mousePosition.x - _dragStartPos.x;
		// Drags shorter than 20 pixels horizontally are ignored. A leftward drag acts as the left
		// button and a rightward drag as the right button.
		if (Mathf.Abs(deltaX) > 20)
		{
			if (deltaX < 0)
			{
                OnClickLeft(null);
			}
			else
			{
                OnClickRight(null);
			}
				
		}
		
		
	}



	protected override void OnActive(bool active)
	{
		base.OnActive(active);
		if (active)
		{
			Reflesh();
			

			if(levelupEffect!=null) {
				levelupEffect.SetActive(false);
			}


			// Stopping the coroutines first keeps repeated activations from running several button
			// effect loops.
			Wnd.GetComponent<SwitchWin>().StopAllCoroutines();
			
			Wnd.GetComponent<SwitchWin>().StartCoroutine("PlayButtonEffect");
		}
	}
	
	public void Reflesh(bool left = true)
	{
		LoadDone = false;
		Module<MainManager>.Instance.LoadPlayer(playerLists[curIndex],delegate(GameObject go){	
				
			
			// With no current model, either on first load or after Close, the new model plays its
			// entry. Otherwise the old model gets the new one as nextCityPlayer and plays PlayOut
			// for left moves or PlayOut2 for right moves, and obj then tracks the new model.
			if(obj==null){
				obj = go;
				obj.SetActive(true);
				obj.GetComponent<CityPlayer>().PlayIn();
			}else{
				obj.GetComponent<CityPlayer>().nextCityPlayer = go.GetComponent<CityPlayer>();
				if(left){
					obj.GetComponent<CityPlayer>().PlayOut();
				}else{
					obj.GetComponent<CityPlayer>().PlayOut2();
				}
				obj = go;
			}

			GameAction.switchPlayerAction(playerLists[curIndex]);
			
		});
	
	}
	
	public void RefleshHulu()
	{
		for(int i=0;i<playerLists.Count;i++)
		{
			UISprite sprite = Grid.transform.GetChild(i).gameObject.GetComponent<UISprite>();
			sprite.gameObject.SetActive(true);
			sprite.spriteName = curIndex==i?"bg-fy001":"bg-fy002";
		}
		
	
	}
	
	
	private void SwitchPlayerCb(int playerId)
	{
		RefleshHulu();
	}
	
	private void PlayerChangeCb(int playerId, int level)
	{
		RefleshHulu();
	}
	
	public override void Close ()
	{
		base.Close ();
		// Clearing obj makes the next Reflesh treat its model as the first one and play the entry
		// animation.
		obj = null;
		// 关闭时候清理需求资源
		Module<MainManager>.Instance.HideAllPlayer();

	}



	public void PlayButtonEffect(){
		BtnLeft.animation.Play();
		BtnRight.animation .Play();
	}


	public void ShowLevelupEffect()
	{
		// 升级强化特效
		
		
		if(obj == null) {
			return;
		}

		// Two effects play. One is loaded on each call and parented to the current model at its
		// origin. The other is a window effect created once, cached in levelupEffect, and
		// restarted by toggling it off and on.
		Module<MainManager>.Instance.LoadLevelupEffect(delegate(GameObject go) {
			
			go.transform.parent = obj.transform;
			go.transform.localPosition = Vector3.zero;
			go.SetActive(true);
			
		});
		
		if(levelupEffect!=null) {
			levelupEffect.SetActive(false);
			levelupEffect.SetActive(true);
		} else {
			
			Singleton<AssetMgr>.Instance.LoadEffect("ui_huluwalvupui_effect001", delegate(GameObject o) {
				GameObject temp = Utils.Instantiate(o, null);
				temp.SetActive(true);
				temp.transform.parent = Wnd.transform;
				temp.transform.localPosition = Vector3.zero;
				temp.transform.localScale = Vector3.one;
				this.levelupEffect = temp;
			}, false);
		}
	}
}
