/*
 * Drives the task window over the main window with the game time set through Clock.Instance. It
 * then checks the saved quest list, the rows drawn from it, the two reward tiers and the reset
 * hour. The helpers rewrite the list saved under kPlayerTaskSubDatasFlag and then reopen the
 * window so that it redraws from that save. Finish and AssertRowsShowSaved depend on that order:
 * save, reopen, then read nodes. Without SetGameTime the clock stays unsynchronized, which the
 * second test relies on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The daily quests as the game opens them: over the main window, with the server clock set.
public class DailyQuestTests : GameTest
{
    private static int At(int day, int hour, int minute = 0)
    {
        // Turns a local wall-clock time in a fixed month into Unix seconds, so hours line up with
        // the local reset hour; At(1, 12) is noon on day 1.
        return (int)new DateTimeOffset(new DateTime(2026, 5, day, hour, minute, 0, DateTimeKind.Local)).ToUnixTimeSeconds();
    }

    private static GameObject Node(string path)
    {
        // Node paths in these tests are relative to TaskWindow/AnchorCenter.
        return GameObject.Find("TaskWindow/AnchorCenter/" + path);
    }

    private static List<TaskItemData> Saved()
    {
        return GameData.Load<List<TaskItemData>>(DataKeyDef.kPlayerTaskSubDatasFlag);
    }

    private static void Open()
    {
        // The main window opens first because the task window hides its bottom bar, and the tests
        // check that bar.
        SingletonWindow<MainWindow>.Instance.Open();
        SingletonWindow<TaskWindow>.Instance.Open();
    }

    private static void Reopen()
    {
        // Closing and opening again makes the window redraw from the current save.
        SingletonWindow<TaskWindow>.Instance.Close();
        SingletonWindow<TaskWindow>.Instance.Open();
    }

    // Progress the game would save: the first count quests reach their target, the others are one short.
    private static void Finish(int count)
    {
        List<TaskItemData> tasks = Saved();
        for (int i = 0; i < tasks.Count; i++)
            tasks[i].num = i < count ? tasks[i].max : tasks[i].max - 1;
        GameData.Save(DataKeyDef.kPlayerTaskSubDatasFlag, tasks);
        // Reopening redraws the rows and tier buttons from the saved progress.
        Reopen();
    }

    // Each row against the saved quest and its table row.
    private static void AssertRowsShowSaved()
    {
        List<TaskItemData> tasks = Saved();
        for (int i = 0; i < tasks.Count; i++)
        {
            // Row nodes are numbered from 1 in save order.
            Transform row = Node("ItemList/GiftItem" + (i + 1)).transform;
            Assert.Equal(ConfigDailyQuestDataMgr.Get(tasks[i].id).desc, row.Find("desc").GetComponent<UILabel>().text);
            Assert.Equal(tasks[i].num + "/" + tasks[i].max, row.Find("Slider/num").GetComponent<UILabel>().text);
            // The slider shows num divided by max, so 4 of 5 gives 0.8.
            Assert.Equal(tasks[i].num * 1f / tasks[i].max, row.Find("Slider/Sprite").GetComponent<UISlider>().value);
            // The done flag is shown once num reaches max.
            Assert.Equal(tasks[i].num >= tasks[i].max, row.Find("flag").gameObject.activeSelf);
        }
    }

    private static bool Claimable(GameObject icon)
    {
        // A tier counts as claimable when its icon takes clicks and the first child of the sibling
        // Sprite/Sprite node is active.
        return icon.GetComponent<BoxCollider>().enabled && icon.transform.parent.Find("Sprite/Sprite").GetChild(0).gameObject.activeSelf;
    }

    private static string RewardShown(string node)
    {
        return GameObject.Find("RewardWindow/AnchorCenter/ItemList/Item_1/" + node).GetComponent<UILabel>().text;
    }

    [Fact]
    public void WithTheClockSynchronizedOpeningRollsThreeOpenQuestsOfDifferentTypesAndHidesTheBottomBar()
    {
        Clock.Instance.SetGameTime(At(1, 12));
        Open();
        GameObject bottom = GameObject.Find("MainWindow").transform.Find("AnchorBottom").gameObject;
        Assert.False(bottom.activeSelf);
        // Ten rolls, each from an emptied save, check that every roll gives three open quests of
        // distinct types, with max from GetMax and num 0.
        for (int roll = 0; roll < 10; roll++)
        {
            List<TaskItemData> tasks = Saved();
            Assert.Equal(3, tasks.Count);
            HashSet<int> types = new HashSet<int>();
            foreach (TaskItemData task in tasks)
            {
                ConfigDailyQuestData row = ConfigDailyQuestDataMgr.Get(task.id);
                Assert.Equal(1, row.open);
                Assert.True(types.Add(row.type), "two quests of type " + row.type);
                Assert.Equal(row.GetMax(), task.max);
                Assert.Equal(0, task.num);
            }
            AssertRowsShowSaved();
            // An empty saved list makes the reopened window roll a fresh set.
            GameData.Save(DataKeyDef.kPlayerTaskSubDatasFlag, new List<TaskItemData>());
            Reopen();
        }
        Click(Node("Bg/Btn_close"));
        Assert.False(SingletonWindow<TaskWindow>.Instance.IsOpened);
        // Closing the task window shows the main window's bottom bar again.
        Assert.True(bottom.activeSelf);
    }

    [Fact]
    public void WithTheClockNotSynchronizedTip10002ShowsAndTheWindowCloses()
    {
        // No game time is set here, so the clock is not synchronized.
        Open();
        ConfigTipsData tip = ConfigTipsDataMgr.Get(10002);
        Assert.Equal(tip.caption, GameObject.Find("MessageBox/AnchorCenter/lb_caption").GetComponent<UILabel>().text);
        Assert.Equal(tip.content, GameObject.Find("MessageBox/AnchorCenter/lb_content").GetComponent<UILabel>().text);
        Assert.False(SingletonWindow<TaskWindow>.Instance.IsOpened);
        // No quests were rolled or saved.
        Assert.Equal(0, GameData.GetTaskNum());
        Assert.True(GameObject.Find("MainWindow/AnchorBottom").activeSelf);
    }

    [Fact]
    public void FinishedQuestsUnlockTheTiersAndEachTierPaysOnce()
    {
        Clock.Instance.SetGameTime(At(1, 12));
        Open();
        GameObject tier1 = Node("Slider/Btn1/scale/icon");
        GameObject tier2 = Node("Slider/Btn2/scale/icon");
        Assert.False(Claimable(tier1));
        // One finished quest unlocks tier 1 but not tier 2.
        Finish(1);
        AssertRowsShowSaved();
        Assert.True(Claimable(tier1));
        Assert.False(Claimable(tier2));

        int id = ConfigConstantDataMgr.GetInt("finish_task1_reward_id");
        int num = ConfigConstantDataMgr.GetInt("finish_task1_reward_num");
        Click(tier1);
        Assert.Equal(num, GameData.GetItemNum(id));
        Assert.True(SingletonWindow<RewardWindow>.Instance.IsOpened);
        Assert.Equal(ConfigItemDataMgr.Get(id).name, RewardShown("name"));
        Assert.Equal(num.ToString(), RewardShown("num"));
        // After a claim the icon stops taking clicks and turns black.
        Assert.False(tier1.GetComponent<BoxCollider>().enabled);
        Assert.Equal(Color.black, tier1.GetComponent<UISprite>().color);
        UICamera.Notify(tier1, "OnClick", null); // a late tap on the claimed button
        // The item count is unchanged, so a tier pays only once.
        Assert.Equal(num, GameData.GetItemNum(id));

        Click(GameObject.Find("RewardWindow/AnchorCenter/Btn_close"));
        // Two finished quests unlock tier 2.
        Finish(2);
        Click(tier2);
        Step(Frame);
        // Tier 2 pays as a score multiplier equal to finish_task2_reward_num. The window shows
        // item 20001, but its count stays 0.
        Assert.Equal(ConfigConstantDataMgr.GetInt("finish_task2_reward_num"), GameData.taskData.HaveAddScoringMultiple);
        Assert.Equal(ConfigItemDataMgr.Get(20001).name, RewardShown("name"));
        Assert.Equal(0, GameData.GetItemNum(20001));
    }

    [Fact]
    public void QuestsRolledBeforeTheResetHourAreKeptUntilItThenRolledAgainAndTheMultiplierResets()
    {
        int hour = ConfigConstantDataMgr.GetInt("reflesh_task_time");
        // One hour before the reset hour, quests are rolled and the progress is saved.
        Clock.Instance.SetGameTime(At(1, hour - 1));
        Open();
        Finish(1);
        GameData.taskData.HaveAddScoringMultiple = 2;
        // The raw saved string is kept so that the later check compares it exactly.
        string kept = PlayerPrefs.GetString(DataKeyDef.kPlayerTaskSubDatasFlag);

        // At 59 minutes past that hour, still before the reset, reopening must leave the save and
        // the multiplier untouched.
        Clock.Instance.SetGameTime(At(1, hour - 1, 59));
        Reopen();
        Assert.Equal(kept, PlayerPrefs.GetString(DataKeyDef.kPlayerTaskSubDatasFlag));
        Assert.Equal(2, GameData.taskData.HaveAddScoringMultiple);

        // One minute after the reset hour, the list is rolled again: three unfinished quests, the
        // reset stamp set to the current time, and the multiplier cleared.
        Clock.Instance.SetGameTime(At(1, hour, 1));
        Reopen();
        Assert.Equal(3, GameData.GetTaskNum());
        Assert.Equal(0, GameData.GetFinishTaskNum());
        Assert.Equal(At(1, hour, 1), GameData.taskData.Reflesh_Task_TimeStamp);
        Assert.Equal(0, GameData.taskData.HaveAddScoringMultiple);
    }
}
