/// <summary>
/// Shows a character's level-up from one level to another, or that the top level is reached.
/// </summary>
public class LevelupWindow : SingletonWindow<LevelupWindow>
{
    private UILabel _lbName;
    private UILabel _lbLevel;
    private int _playerId;
    private int _oldLevel;
    private int _newLevel;

    public LevelupWindow() : base(WindowDef.LayerType.Panel4)
    {
    }

    public override string Bundle
    {
        get { return "LevelupWindow"; }
    }

    protected override void OnStart()
    {
        base.OnStart();
        _lbName = Find<UILabel>("AnchorCenter/lb_name");
        _lbLevel = Find<UILabel>("AnchorCenter/lb_level");
        Register("AnchorCenter/Btn_close").onClick = delegate
        {
            SoundManager.PlayBtnClickSnd();
            Close();
        };
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            _lbName.text = ConfigPlayerDataMgr.Get(_playerId).name;
            // (id, 0, 0) means the top level is already reached.
            _lbLevel.text = _newLevel == 0 ? "已达到最高等级" : string.Format("Lv.{0} → Lv.{1}", _oldLevel, _newLevel);
        }
    }

    public void ShowLevelUp(int playerId, int oldLevel, int newLevel)
    {
        _playerId = playerId;
        _oldLevel = oldLevel;
        _newLevel = newLevel;
        Close();
        Open();
    }
}
