/*
 * Panel3 window that shows one hulu sprite and one tip entry per configured player. OnStart fills
 * the sprite names and tip texts from config once. Show stores a player id and opens the window,
 * and every activation runs Reflesh. With no player id, Reflesh marks the owned players. With a
 * player id, it plays a fade-in on that player's hulu and then highlights the newest tip. Clicking
 * hulu8 sets player 10008 to level 1, but only when the player count is exactly 7.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TengWindow : SingletonWindow<TengWindow> {
    private UILabel LabTitle;
    private UILabel LabTip;

    private GameObject hulu;
    private GameObject tip;

    private GameObject BtnClose;
    private GameObject hulu8;

    /// <summary>
    /// Set by Show and kept until the next Show, so an Open without Show reuses the previous id.
    /// The value 0 means the plain view.
    /// </summary>
    private int m_playerId;
    private GameObject ui_hulushan_effect01;

    public TengWindow() : base(WindowDef.LayerType.Panel3) {
    }

    public override string Bundle {
        get { return "TengWindow"; }
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            Reflesh();
        }
    }

    /// <summary>
    /// Assumes that hulu and tip each have at least as many children as
    /// ConfigPlayerDataMgr.PlayerLists has entries, because GetChild is indexed by the list
    /// position.
    /// </summary>
    public void Reflesh()
    {
        // Despite their names, "white" is a brown text color used for highlighted tips and "black"
        // is a mid grey used for dimmed ones.
        Color white = new Color(0.5f, 0.34375f, 0.23828125f);
        Color black = new Color(0.53f, 0.53f, 0.53f);
        List<ConfigPlayerData> listPlayerDatas = ConfigPlayerDataMgr.PlayerLists;
        int count = GameData.playerCount; 
        Transform moveTip = null;
        for (int i = 0; i < listPlayerDatas.Count; i++)
        {
            bool have = GameData.HasPlayer(listPlayerDatas[i].id);
            var effect = hulu.transform.GetChild(i).Find("effect");
            // The effect is created only once per hulu child. It is named "effect" so that later
            // refreshes find and reuse it instead of adding a copy.
            if(effect == null)
            {
                effect = Utils.Instantiate(ui_hulushan_effect01, hulu.transform.GetChild(i)).transform;
                effect.localPosition = Vector3.zero;
                effect.localRotation = Quaternion.identity;
                effect.name = "effect";
            }
            effect.gameObject.SetActive(false);
            if (m_playerId == 0){
                hulu.transform.GetChild(i).gameObject.GetComponent<UISprite>().color = have ? Color.white : Color.black;
                effect.gameObject.SetActive(have);
            }else if ((i + 1) == m_playerId % 10){
                hulu.transform.GetChild(i).gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.01f);
                var posTween = TweenAlpha.Begin(hulu.transform.GetChild(i).gameObject, 1f, 1f);
                posTween.method = UITweener.Method.BounceIn;
                // This callback runs after the loop has finished, so it sees moveTip as assigned
                // at i + 1 == count. It fades that tip out, switches it to the highlighted style,
                // and fades it back in.
                posTween.SetOnFinished(()=> {
                    if (moveTip != null) {
                        TweenAlpha.Begin(moveTip.gameObject, 0.5f, 0.01f).SetOnFinished(()=>{
                            moveTip.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                            moveTip.Find("num").gameObject.GetComponent<UILabel>().color = white;
                            moveTip.Find("tip").gameObject.GetComponent<UILabel>().color = white;
                            moveTip.Find("icon").gameObject.GetComponent<UISprite>().color = Color.white;
                            TweenAlpha.Begin(moveTip.gameObject, 0.5f, 1f);
                        });
                    }
                });
                effect.gameObject.SetActive(true);
            }else{
                hulu.transform.GetChild(i).gameObject.GetComponent<UISprite>().color = have ? Color.white : Color.black;
                effect.gameObject.SetActive(false);
            }

            var tipTrans = tip.transform.GetChild(i);
            // With count 3, the plain view highlights tips 0 to 2. In Show mode only tips 0 and 1
            // are highlighted, and tip 2 is left dim for the animation to highlight.
            bool flag = (m_playerId == 0) ? ((i + 1) <= count) : ((i + 1) < count);

            tipTrans.localScale = flag ? new Vector3(1.1f, 1.1f, 1.1f) : Vector3.one;
            tipTrans.Find("num").gameObject.GetComponent<UILabel>().color = !flag ? black : white;
            tipTrans.Find("tip").gameObject.GetComponent<UILabel>().color = !flag ? black : white;
            tipTrans.Find("icon").gameObject.GetComponent<UISprite>().color = !flag ? Color.black : Color.white;
            // Alpha is reset and any TweenAlpha left over from a previous animation is stopped, so
            // that a reopened window starts from a clean state.
            tipTrans.GetComponent<UIPanel>().alpha = 1;
            if(tipTrans.GetComponent<TweenAlpha>()) tipTrans.GetComponent<TweenAlpha>().enabled = false;
            if (m_playerId == 0)
                continue;
            if ((i+1) == count){
                moveTip = tipTrans;
            }
        }

        // The hulu8 spin and its child marker stay on only while player 10008 has no level.
        hulu8.GetComponent<TweenRotation>().enabled = (GameData.GetPlayerLevel(10008) <= 0);
        hulu8.transform.GetChild(0).gameObject.SetActive((GameData.GetPlayerLevel(10008) <= 0));
    }

    public override void Close() {
        base.Close();
    }

    protected override void OnStart() {
        base.OnStart();
        
        LabTitle = this.Find<UILabel>("AnchorCenter/Bg/title");
        LabTip = this.Find<UILabel>("AnchorCenter/Bg/tip");


        hulu = Find(@"AnchorCenter/hulu");
        tip = Find(@"AnchorCenter/tip/grid");

        hulu8 = Find(@"AnchorCenter/hulu/8");
        ui_hulushan_effect01 = Find(@"AnchorCenter/ui_hulushan_effect01");
        ui_hulushan_effect01.SetActive(false);

        BtnClose = Find(@"AnchorCenter/Bg/Btn_close");

        Register(BtnClose).onClick = OnClickClose;

        Register(hulu8).onClick = OnClickHulu8;

        //葫芦山标题
        LabTitle.text = ConfigMultilingualDataMgr.Get(9).value;
        LabTip.text = ConfigMultilingualDataMgr.Get(42).value;

        var list = ConfigPlayerDataMgr.PlayerLists;
        for (int i = 0; i < list.Count; i++)
        {
            hulu.transform.GetChild(i).gameObject.GetComponent<UISprite>().spriteName = list[i].hulu;

            var tipsTrans = tip.transform.GetChild(i);
            tipsTrans.Find("num").gameObject.GetComponent<UILabel>().text = string.Format(ConfigMultilingualDataMgr.Get(77).value,i+1);
            ConfigTengData ctd = ConfigTengDataMgr.Get(i + 1);
            string dstring = string.Empty;
            // Types 1 and 2 put the effect number into the tip, type 3 puts in the name of the
            // player whose id is effect, type 4 uses the tip text as is, and any other type leaves
            // the text empty.
            switch (ctd.type)
            {
                case 1:
                case 2:
                    dstring = string.Format(ctd.tip, ctd.effect);
                    break;
                case 3:
                    dstring = string.Format(ctd.tip, ConfigPlayerDataMgr.Get(ctd.effect).name);
                    break;
                case 4:
                    dstring = ctd.tip;
                    break;
            }
            tipsTrans.Find("tip").gameObject.GetComponent<UILabel>().text = dstring;
        }
    }

    /// <summary>
    /// With the default 0, the window opens in the plain ownership view.
    /// </summary>
    public void Show(int playerId = 0)
    {
        m_playerId = playerId;
        Open();
    }

    private void OnClickHulu8(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();

        // If player 10008 already has a level, tip 10018 is shown and the handler stops.
        if(GameData.GetPlayerLevel(10008) > 0)
        {
            ConfigTipsData jishenExitTip = ConfigTipsDataMgr.Get(10018);
            MessageBox.Open(jishenExitTip.caption, jishenExitTip.content, MessageBox.Mode.Ok, delegate (System.Array o)
            {
                return;
            });
            return;
        }

        // The unlock requires exactly 7 players; any other count shows tip 10007 instead.
        if (GameData.playerCount == 7)
        {
            GameData.SetPlayerLevel(10008, 1);
        }else
        {
            ConfigTipsData jishentip = ConfigTipsDataMgr.Get(10007);
            MessageBox.Open(jishentip.caption, jishentip.content, MessageBox.Mode.Ok, delegate (System.Array o)
            {
                return;
            });
        }
    }


    private void OnClickClose(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();
        Close();
    }
}
