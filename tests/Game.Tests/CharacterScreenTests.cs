/*
 * Tests the character switcher and the character screen through the UI. Clicks and drags go
 * through GameTest's Click and UICamera.Notify, frames run with Step, and results are read back
 * from node paths, label text, slider values, the grid highlight and each model's animator. Models
 * walk out and in over about a second each, so most inputs are followed by a wait. Player levels,
 * gold, items, the saved dungeon data and the game clock are set first to decide whether level-up,
 * max level-up and create succeed or which tip blocks them.
 */
using System;
using UnityEngine;
using Xunit;

public class CharacterScreenTests : GameTest
{
    /// <summary>
    /// Path prefixes for the switcher, the character screen's anchors and the message box.
    /// </summary>
    private const string S = "SwitchWindow/AnchorC/", C = "CharacterWindow/Anchor", Box = "MessageBox/AnchorCenter/";

    // The character screen follows the switcher from its creation on, as GameMgr makes it.
    public CharacterScreenTests()
    {
        // KeepAlive only forces the Instance getter to run, so the window exists before any
        // switcher input.
        GC.KeepAlive(SingletonWindow<CharacterWindow>.Instance);
    }

    private static GameObject Node(string path)
    {
        return GameObject.Find(path);
    }

    private static string Text(string path)
    {
        return Node(path).GetComponent<UILabel>().text;
    }

    private static bool Playing(int id, string state)
    {
        // Each model is an object named by its player id; a missing one counts as not playing.
        GameObject model = Node(id.ToString());
        return model != null && model.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    private static int Highlighted()
    {
        Transform grid = Node(S + "grid").transform;
        // Gives the single grid cell with the bg-fy001 sprite, -1 if none and -2 if more than one;
        // cells 0 and 3 lit give -2.
        int lit = -1;
        for (int i = 0; i < grid.childCount; i++)
            if (grid.GetChild(i).GetComponent<UISprite>().spriteName == "bg-fy001")
                lit = lit == -1 ? i : -2;
        return lit;
    }

    // One input on the switcher: the old model walks out, then the new one in.
    private static void Browse(Action input, int from, int to, string outState)
    {
        input();
        Assert.True(Playing(from, outState));
        Assert.Equal(to, CharacterWindow.CurPlayerId);
        // The id switches at once and the lit cell is id minus 10001, so 10004 lights cell 3.
        Assert.Equal(to - 10001, Highlighted());
        // After a second and a frame the old model is gone and the new one walks in; the second
        // wait lets it finish before the next input.
        Step(1f + Frame);
        Assert.True(Node(from.ToString()) == null && Playing(to, "in"));
        Step(1f + Frame);
    }

    private static void Swipe(float dx)
    {
        GameObject drag = Node(S + "drag");
        Input.mousePosition = new Vector3(200f, 100f, 0f);
        UICamera.Notify(drag, "OnDragStart", null);
        // Moves the pointer by dx between the start and end notifications; in these tests 20
        // pixels keeps the character and 21 switches it.
        Input.mousePosition = new Vector3(200f + dx, 100f, 0f);
        UICamera.Notify(drag, "OnDragEnd", null);
    }

    // Picks the character on the switcher's grid, lets its model walk in and taps it.
    private static void Show(int id)
    {
        SingletonWindow<CharacterWindow>.Instance.Close();
        SingletonWindow<SwitchWindow>.Instance.Open();
        // The first wait lets the current model walk in; the longer one after the cell click
        // covers the walk-out and walk-in before the tap on the drag area opens the character
        // screen.
        Step(1f + Frame);
        Click(Node(S + "grid/" + (id - 10001)));
        Step(2f + 2 * Frame);
        Click(Node(S + "drag"));
    }

    private static void ClearStage()
    {
        // Marks stage 1002 with 3 in the saved dungeon data, which lifts the block that tip 10010
        // names.
        PlayerPrefs.SetString(DataKeyDef.kPlayerDungeonSubDatasFlag, "{\"1002\":3}");
    }

    private static string Tip(int id, params object[] args)
    {
        // Config text keeps line breaks as a backslash and n, so they are turned into real ones to
        // match the label.
        return string.Format(ConfigTipsDataMgr.Get(id).content, args).Replace("\\n", "\n");
    }

    [Fact]
    public void SwitcherWalksTheModelsInAndOutAndOpensTheCharacterScreen()
    {
        SingletonWindow<SwitchWindow>.Instance.Open();
        Animation arrow = Node(S + "BTN-Left").animation;
        Assert.True(Playing(10001, "in") && Highlighted() == 0);
        // A click during the walk-in does nothing: after a second and a frame 10002 has not
        // appeared and the arrows are still.
        Click(Node(S + "BTN-Right"));
        Step(1f + Frame);
        Assert.True(Node("10002") == null && CharacterWindow.CurPlayerId == 10001 && !arrow.isPlaying);
        Step(1f);
        // Once the model is in, both arrows start animating.
        Assert.True(arrow.isPlaying && Node(S + "BTN-Right").animation.isPlaying);
        // Stopping the arrow lets the next check see it restart after a switch.
        arrow.Stop();

        // Left from 10001 wraps to 10008 and right from 10008 back to 10001, with the out and out2
        // walk-outs.
        Browse(() => Click(Node(S + "BTN-Left")), 10001, 10008, "out");
        Assert.True(arrow.isPlaying);
        Browse(() => Click(Node(S + "BTN-Right")), 10008, 10001, "out2");
        Browse(() => Click(Node(S + "grid/3")), 10001, 10004, "out");
        Swipe(20f);
        // A 20-pixel swipe only plays stay on 10004.
        Assert.True(Playing(10004, "stay") && CharacterWindow.CurPlayerId == 10004);
        // 21 pixels to the right moves to the next character, 21 to the left back.
        Browse(() => Swipe(21f), 10004, 10005, "out2");
        Browse(() => Swipe(-21f), 10005, 10004, "out");

        // Tapping the drag area opens the character screen for the current character.
        Click(Node(S + "drag"));
        Assert.Equal(ConfigPlayerDataMgr.Get(10004).name, Text(C + "TL/name"));
    }

    [Fact]
    public void CharacterScreenShowsTheLevelAndTheTopLevelBlacksOutTheCreateButton()
    {
        GameData.SetPlayerLevel(10001, 3);
        ClearStage();
        Show(10001);
        // At level 3: life 160 rising by 20, score 180 rising by 10, one level-up costing 900 and
        // the climb to the top costing 2100.
        Assert.Equal(new[] { "Lv.3", ConfigPlayerDataMgr.Get(10001).name, "160", "+20", "180", "+10", "900", "2100" }, Array.ConvertAll(new[] {
            "TL/level", "TL/name", "TL/life/cur", "TL/life/add", "TL/fruit/cur", "TL/fruit/add", "BR/BTN-Levelup/cur", "BR/BTN-MaxLevelup/cur" },
            path => Text(C + path)));
        // Over the largest life (270 plus the gourds' 200) and score (135 plus the score item's 100).
        Assert.Equal(new[] { 160f / 470, 180f / 470, 180f / 235, 190f / 235 }, Array.ConvertAll(new[] {
            "life/curSlider", "life/nextSlider", "fruit/curSlider", "fruit/nextSlider" }, path => Node(C + "TL/" + path).GetComponent<UISlider>().value));
        // The skill text comes from the row for job 10001 at level 3.
        Assert.Equal(ConfigSkillDataMgr.GetByJob_Lv(10001, 3).desc, Text(C + "TL/skill/desc"));
        Transform stars = Node(C + "TL/star").transform;
        // One star per level: exactly the first three children are shown.
        for (int i = 0; i < stars.childCount; i++)
            Assert.Equal(i < 3, stars.GetChild(i).gameObject.activeSelf);
        Assert.Equal(string.Format(ConfigMultilingualDataMgr.Get(36).value, "2([FF0000]+0.5[-])"), Text(C + "TL/skill/item"));
        // Below the top level there is no create button.
        Assert.Null(Node(C + "BR/BTN-Create"));

        // The screen is not reopened: changing the level alone redraws it.
        GameData.SetPlayerLevel(10001, 5);
        GameObject create = Node(C + "BR/BTN-Create");
        Assert.Equal(ConfigMultilingualDataMgr.Get(46).value, Text(C + "BR/BTN-Create/tip"));
        // At the top level the level-up button and the life sliders are gone and life shows 200 in
        // _cur.
        Assert.True(Node(C + "BR/BTN-Levelup") == null && Node(C + "TL/life/curSlider") == null && Text(C + "TL/life/_cur") == "200");
        // The create button is drawn black with its collider off, so it cannot be clicked.
        Assert.Equal(Color.black, create.GetComponent<UISprite>().color);
        Assert.False(create.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void LevelUpPaysTheRowsGoldOrTellsWhatBlocksIt()
    {
        GameData.SetPlayerLevel(10001, 2);
        GameData.gold = 1000;
        Show(10001);
        Click(Node(C + "BR/BTN-Levelup"));
        // Level 2 to 3 costs 600: 1000 gold becomes 400.
        Assert.True(GameData.GetPlayerLevel(10001) == 3 && GameData.gold == 400 && Text(C + "TL/level") == "Lv.3");
        // Both level-up effects appear, one under the switcher and one on model 10001.
        Assert.NotNull(Node("SwitchWindow/ui_huluwalvupui_effect001"));
        Assert.NotNull(Node("10001/role_huluwalvup_effect01"));

        Click(Node(C + "BR/BTN-Levelup"));
        // Level 3 to 4 is blocked until stage 1002 is cleared, shown as a TipsWindow naming that
        // stage.
        Assert.Equal(Tip(10010, ConfigDungeonDataMgr.Get(1002).name), Text("TipsWindow/AnchorCenter/lb_tip"));
        ClearStage();
        // With the stage cleared and the clock one before purchase_bind_begin, the shortfall shows
        // tip 10008, whose OK opens the shop on the item-2 tab.
        Clock.Instance.SetGameTime(ConfigConstantDataMgr.GetInt("purchase_bind_begin") - 1);
        Click(Node(C + "BR/BTN-Levelup"));
        Assert.Equal(Tip(10008), Text(Box + "lb_content"));
        Click(Node(Box + "BtnOk"));
        Assert.Equal(ConfigItemDataMgr.Get(2).name, Text("ShopWindow/AnchorCenter/lb_tab"));
        // Neither refusal changes level or gold.
        Assert.True(GameData.GetPlayerLevel(10001) == 3 && GameData.gold == 400);
    }

    [Fact]
    public void MaxLevelUpClimbsToTheBlockingStageAndChargesTheSum()
    {
        GameData.SetPlayerLevel(10001, 1);
        GameData.gold = 1000;
        Show(10001);
        Click(Node(C + "BR/BTN-MaxLevelup"));
        // From level 1 with 1000 gold, max level-up stops at 3, just short of the stage block,
        // charging 900 in one go.
        Assert.True(GameData.GetPlayerLevel(10001) == 3 && GameData.gold == 100 && Text(C + "TL/level") == "Lv.3");
        Click(Node(C + "BR/BTN-MaxLevelup"));
        // Here the stage block shows as a message box, not the TipsWindow used by single level-up.
        Assert.Equal(Tip(10010, ConfigDungeonDataMgr.Get(1002).name), Text(Box + "lb_content"));
        Assert.True(GameData.GetPlayerLevel(10001) == 3 && GameData.gold == 100);
    }

    [Fact]
    public void CreateUnlocksByTheCharactersGetWay()
    {
        GameData.gold = 1500;
        Show(10003);
        Click(Node(C + "BR/BTN-Create"));
        // 10003 gets tip 10006 instead of any cost prompt.
        Assert.Equal(Tip(10006), Text(Box + "lb_content"));

        Show(10001);
        Click(Node(C + "BR/BTN-Create"));
        // 10001 costs 1000 gold: the tip shows the amount and the gold icon markup, and nothing is
        // taken until OK.
        Assert.Equal(Tip(10039, 1000, "[sprite=" + ConfigItemDataMgr.Get(2).icon + "]"), Text(Box + "lb_content"));
        Assert.True(GameData.GetPlayerLevel(10001) == 0 && GameData.gold == 1500);
        Click(Node(Box + "BtnOk"));
        // OK takes 1000 of 1500 gold and makes the character level 1, which brings the level-up
        // button.
        Assert.True(GameData.GetPlayerLevel(10001) == 1 && GameData.gold == 500 && Node(C + "BR/BTN-Levelup") != null);

        GameData.SetItemNum(22006, 9);
        Show(10004);
        // 10004 needs 10 of item 22006; the cost label shows owned over needed.
        Assert.Equal("9/10", Text(C + "BR/BTN-Create/Cost/cur"));
        Click(Node(C + "BR/BTN-Create"));
        // One short gives tip 10033; with all 10 the next click creates it and uses them up.
        Assert.Equal(Tip(10033), Text(Box + "lb_content"));
        GameData.SetItemNum(22006, 10);
        Click(Node(C + "BR/BTN-Create"));
        Assert.True(GameData.GetPlayerLevel(10004) == 1 && GameData.GetItemNum(22006) == 0 && Text(C + "TL/level") == "Lv.1");
    }

    [Fact]
    public void ShortOfGoldInTheBindTimeOffersAPackThatTheBillingRefuses()
    {
        // The bridge is needed here because OK sends a purchase request.
        MakeBridge();
        GameData.SetPlayerLevel(10001, 1);
        GameData.gold = 100;
        Show(10001);
        // 100 gold is short for level 1's row, and with the clock left as it is the game offers
        // pack 40010001 worth 2000.
        Click(Node(C + "BR/BTN-Levelup"));
        ConfigPurchaseData pack = ConfigPurchaseDataMgr.Get(40010001);
        Assert.Equal(Tip(10025, pack.name, pack.name, 2000), Text(Box + "lb_content"));
        Click(Node(Box + "BtnOk"));
        Assert.Contains("purchase " + pack.name, Log.ToString());
        // Two frames let the refusal come back and show tip 10037; level and gold are unchanged.
        Step(Frame * 2);
        Assert.Equal(Tip(10037), Text(Box + "lb_content"));
        Assert.True(GameData.GetPlayerLevel(10001) == 1 && GameData.gold == 100);
    }
}
