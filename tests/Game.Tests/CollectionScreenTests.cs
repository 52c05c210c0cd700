/*
 * Checks two collection screens through their UI nodes. TengWindow lights gourd i white when
 * character 10000+i is owned and black otherwise, and gourd 8 grants 10008 once 10001 to 10007 are
 * owned. StarRewardWindow claims star reward levels from the saved dungeon data, pays through
 * RewardWindow and updates the map's reward tip.
 */
using UnityEngine;
using Xunit;

public class CollectionScreenTests : GameTest
{
    private static GameObject Node(string path)
    {
        return GameObject.Find(path);
    }

    private static string Text(string path)
    {
        return Node(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void TengWindowLightsOwnedGourdsAndTiersAndGourd8UnlocksTheSecretCharacterAtSeven()
    {
        for (int id = 10001; id <= 10003; id++)
            GameData.SetPlayerLevel(id, 1);
        // Owning 10001 to 10003 lights gourds 1 to 3 and the matching tip icons; the rest stay
        // black.
        SingletonWindow<TengWindow>.Instance.Show(0);
        for (int i = 1; i <= 8; i++)
        {
            Color expected = i <= 3 ? Color.white : Color.black;
            Assert.Equal(expected, Node("TengWindow/AnchorCenter/hulu/" + i).GetComponent<UISprite>().color);
            Assert.Equal(expected, Node("TengWindow/AnchorCenter/tip/grid/" + i + "/icon").GetComponent<UISprite>().color);
        }
        Assert.Equal("解锁葫芦小金刚", Text("TengWindow/AnchorCenter/tip/grid/7/tip"));
        GameObject hulu8 = Node("TengWindow/AnchorCenter/hulu/8");
        // With three owned, gourd 8 refuses with tip 10007.
        Click(hulu8);
        Assert.Equal(ConfigTipsDataMgr.Get(10007).content, Text("MessageBox/AnchorCenter/lb_content"));

        for (int id = 10004; id <= 10007; id++)
            GameData.SetPlayerLevel(id, 1);
        // Once 10001 to 10007 are owned, clicking gourd 8 grants 10008.
        Click(hulu8);
        Assert.True(GameData.HasPlayer(10008));
        // The icon stays black until Reflesh redraws the window.
        Assert.Equal(Color.black, hulu8.GetComponent<UISprite>().color);
        SingletonWindow<TengWindow>.Instance.Reflesh();
        Assert.Equal(Color.white, hulu8.GetComponent<UISprite>().color);
        // Once owned, gourd 8 stops rotating and hides its first child.
        Assert.False(hulu8.GetComponent<TweenRotation>().enabled || hulu8.transform.GetChild(0).gameObject.activeSelf);
        // A further click gives tip 10018 instead of another unlock.
        Click(hulu8);
        Assert.Equal(ConfigTipsDataMgr.Get(10018).content, Text("MessageBox/AnchorCenter/lb_content"));
    }

    [Fact]
    public void StarRewardWindowClaimsEachLevelOnceEnoughStarsAreCollected()
    {
        const string W = "StarRewardWindow/AnchorCenter/", R = "RewardWindow/AnchorCenter/ItemList/";
        StarRewardWindow window = SingletonWindow<StarRewardWindow>.Instance;
        // With this saved data the first level is not reached: Btn_hasget shows and Btn_sure does
        // not.
        PlayerPrefs.SetString(DataKeyDef.kPlayerDungeonSubDatasFlag, "{\"1\":2}");
        window.Open();
        Assert.True(Node(W + "Btn_sure") == null && Node(W + "Btn_hasget") != null);
        window.Close();

        // Stage values 3 and 7 reach exactly two reward levels, as the claims below show.
        PlayerPrefs.SetString(DataKeyDef.kPlayerDungeonSubDatasFlag, "{\"1\":3,\"2\":7}");
        // The map is opened so its StarReward tip can be checked.
        SingletonWindow<MapWindow>.Instance.Open();
        window.Open();
        Assert.Equal("金币", Text(W + "ItemList/Item_1/name"));
        Click(Node(W + "Btn_sure"));
        // The reward lands a frame after the click: 10 of item 1, 1000 gold and claimed level 1,
        // after which the window lists the next level.
        Step(Frame);
        Assert.Equal(new[] { 10, 1000, 1 }, new[] { GameData.GetItemNum(1), GameData.gold, GameData.dungeonData.Cur_StarReward_Lv });
        Assert.Equal("1000", Text(R + "Item_1/num"));
        Assert.Equal("三娃", Text(W + "ItemList/Item_1/name"));
        Assert.NotNull(Node("MapWindow/AnchorCenter/StarReward/tip"));

        int closed = 0;
        // Counts closes of the reward window; the assert below shows the handler runs only on the
        // first close.
        SingletonWindow<RewardWindow>.Instance.AddCloseHandle(delegate { closed++; });
        Click(Node(W + "Btn_sure"));
        Step(Frame);
        // Level 2 grants character 10003 and 2000 more gold, reaching 3000.
        Assert.True(GameData.HasPlayer(10003) && GameData.gold == 3000 && GameData.dungeonData.Cur_StarReward_Lv == 2);
        Assert.Equal("三娃", Text(R + "Item_1/name"));
        Assert.NotNull(Node(R + "Item_1/ItemBG"));
        // With nothing more to claim, Btn_hasget replaces Btn_sure and the map tip goes away.
        Assert.True(Node(W + "Btn_sure") == null && Node(W + "Btn_hasget") != null);
        Assert.Null(Node("MapWindow/AnchorCenter/StarReward/tip"));
        Click(Node("RewardWindow/AnchorCenter/Btn_close"));
        SingletonWindow<RewardWindow>.Instance.Open(1, new pbRewardItemList());
        SingletonWindow<RewardWindow>.Instance.Close();
        // Opening and closing again does not call the handler a second time.
        Assert.Equal(1, closed);

        // Raising stage 2 to 12 and reopening allows the last claim, after which only lb_allget
        // shows.
        PlayerPrefs.SetString(DataKeyDef.kPlayerDungeonSubDatasFlag, "{\"1\":3,\"2\":12}");
        window.Close();
        window.Open();
        Click(Node(W + "Btn_sure"));
        Assert.True(Node(W + "lb_allget") != null && Node(W + "Btn_sure") == null && Node(W + "Btn_hasget") == null);
    }
}
