using UnityEngine;

/// <summary>
/// The level map. Only its star-reward badge is in this slice: it shows while the next star
/// reward can be claimed.
/// </summary>
public class MapWindow : SingletonWindow<MapWindow>
{
    public static int curDungeonId;

    private GameObject starRewardTip;

    public MapWindow() : base(WindowDef.LayerType.Panel1)
    {
    }

    public override string Bundle
    {
        get { return "MapWindow"; }
    }

    protected override void OnStart()
    {
        base.OnStart();
        starRewardTip = Find("AnchorCenter/StarReward/tip");
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            RefleshStarReward();
        }
    }

    public void RefleshStarReward()
    {
        int lv = GameData.dungeonData.Cur_StarReward_Lv;
        bool canGet = lv < ConfigDungeonStarRewardDataMgr.GetCount()
            && GameData.GetAllDungeonStar() >= ConfigDungeonStarRewardDataMgr.Get(lv + 1).star;
        starRewardTip.SetActive(canGet);
    }

    /// <summary>
    /// Credits the bought pack.
    /// </summary>
    public void RewardForPurchase(ConfigPurchaseData cpd)
    {
        GameData.AddItem(cpd.GetFirstItemId(), cpd.GetFirstItemNum());
    }
}
