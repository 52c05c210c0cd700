using UnityEngine;

/// <summary>
/// The newbie guide: the saved step starts at the first guide row; a step whose trigger_wnd is the
/// window being shown opens this window with its conversation, and a tap moves on to next_id.
/// </summary>
public class GuideWindow : SingletonWindow<GuideWindow>
{
    private UILabel _lbTalk;
    private ConfigGuideData _guideData;

    public GuideWindow() : base(WindowDef.LayerType.LockPanel)
    {
    }

    public override string Bundle
    {
        get { return "GuideWindow"; }
    }

    private static int CurGuideId
    {
        get
        {
            int id = GameData.Load<int>(DataKeyDef.kPlayerGuideDataFlag);
            return id == 0 ? ConfigGuideDataMgr.GetFirstGuide().id : id;
        }
    }

    public static bool HasNewbieGuide
    {
        get { return CurGuideId < ConfigGuideDataMgr.NewbieGuideCeilId; }
    }

    public static bool isActive
    {
        get { return Instance.IsOpened; }
    }

    public static void DoGuiGuide(string wnd)
    {
        ConfigGuideData data = ConfigGuideDataMgr.Get(CurGuideId);
        if (data != null && data.trigger_wnd == wnd)
        {
            Instance._guideData = data;
            Instance.Open();
        }
    }

    protected override void OnStart()
    {
        base.OnStart();
        _lbTalk = Find<UILabel>("AnchorCenter/lb_talk");
        Register("AnchorCenter/mask").onClick = OnClickNext;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            _lbTalk.text = ConfigMultilingualDataMgr.Get(int.Parse(_guideData.conversation)).value;
        }
    }

    private void OnClickNext(GameObject go)
    {
        GameData.Save(DataKeyDef.kPlayerGuideDataFlag, _guideData.next_id);
        Close();
    }
}
