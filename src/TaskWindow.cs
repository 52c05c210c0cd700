/*
 * Daily-task window on the Panel2 layer that shows up to three generated tasks and three milestone
 * reward buttons. OnStart caches the widgets and wires the clicks. Each activation hides
 * MainWindow's bottom buttons and runs Reflesh, which first calls CheckData to regenerate tasks
 * when the refresh hour has passed. Reflesh then fills the task rows, the progress slider and the
 * button states from the finished-task count. A milestone click grants its reward, marks it as got
 * in GameData and refreshes the window. Closing shows MainWindow's bottom buttons again if that
 * window is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class TaskWindow : SingletonWindow<TaskWindow> {

    private GameObject BtnTask1;
    private GameObject BtnTask2;
    private GameObject BtnTask3;

    private GameObject BtnClose;

    private UILabel LabTime;

    private UILabel LabReward1Num;
    private UILabel LabReward2Num;
    private UILabel LabReward3Num;

    private GameObject GiftItem1;
    private GameObject GiftItem2;
    private GameObject GiftItem3;
    
    private UISlider slider;

    /// <summary>
    /// CAN means the reward can be claimed now, CANNOT means too few tasks are finished, and HAVE
    /// means it was already claimed.
    /// </summary>
    private enum BtnState
    {
        CAN,
        CANNOT,
        HAVE
    }
    /// <summary>
    /// Panel2 is layer value 3 in WindowDef.LayerType.
    /// </summary>
    public TaskWindow() : base(WindowDef.LayerType.Panel2) {
    }

    public override string Bundle {
        get { return "TaskWindow"; }
    }

    /// <summary>
    /// The bottom buttons are hidden while this window is active; both Close and OnClickClose turn
    /// them back on.
    /// </summary>
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            SingletonWindow<MainWindow>.Instance.UpdateBottomBtn(false);
            Reflesh();
        }
    }

    public void Reflesh()
    {
        // The label shows the raw "reflesh_task_time" value, the same hour that CheckData uses as
        // the daily refresh boundary.
        LabTime.text = ConfigConstantDataMgr.Get("reflesh_task_time").value+"";

        Utils.SetUITexture(BtnTask1.GetComponent<UITexture>(),ConfigItemDataMgr.Get(ConfigConstantDataMgr.GetInt("finish_task1_reward_id")).icon, true);
        Utils.SetUITexture(BtnTask3.GetComponent<UITexture>(),ConfigItemDataMgr.Get(ConfigConstantDataMgr.GetInt("finish_task3_reward_id")).icon, true);

        LabReward1Num.text = "" + ConfigConstantDataMgr.Get("finish_task1_reward_num").value;
        LabReward2Num.text = string.Format(ConfigMultilingualDataMgr.Get(45).value, ConfigConstantDataMgr.GetInt("finish_task2_reward_num"));
        LabReward3Num.text = "" + ConfigConstantDataMgr.Get("finish_task3_reward_num").value;

        // CheckData must run before the rows are filled, so that tasks regenerated for a new day
        // are the ones displayed.
        CheckData();


        // A missing task passes null, which hides its row; with GetTaskNum() of 2, GiftItem3 is
        // hidden.
        RefleshItem(GiftItem1, GameData.GetTaskNum() <= 0 ? null : GameData.GetTask(0));
        RefleshItem(GiftItem2, GameData.GetTaskNum() <= 1 ? null : GameData.GetTask(1));
        RefleshItem(GiftItem3, GameData.GetTaskNum() <= 2 ? null : GameData.GetTask(2));



        // Fixed slider positions are used instead of a ratio: 0 finished gives 0, 1 gives 0.14, 2
        // gives 0.53, and 3 or more gives 1.
        int taskCount = GameData.GetFinishTaskNum();
        if ( taskCount <=0)
        {
            slider.value = 0;
        }
        else if (taskCount == 1)
        {
            slider.value = 0.14f;
        }
        else if (taskCount == 2)
        {
            slider.value = 0.53f;
        }
        else
        {
            slider.value = 1;
        }

        // Tasks can still be missing after CheckData, because CheckData returns without generating
        // anything while the clock is unsynchronized. In that case tip 10002 is shown and the
        // window closes.
        if (GameData.GetTaskNum() <= 0)
        {
            ConfigTipsData configTipsData = ConfigTipsDataMgr.Get(10002);
            MessageBox.Open(configTipsData.caption, configTipsData.content);
            Close();
        }
        else
        {
            // Milestone n, stored at 0-based index n-1, becomes claimable once at least n tasks
            // are finished, unless its reward was already got.
            if (!GameData.IsTaskRewardHasGot(0))
            {
                if (taskCount >= 1)
                {
                    SetBtnState(BtnTask1, BtnState.CAN);
                }
                else
                {
                    SetBtnState(BtnTask1, BtnState.CANNOT);
                }
            }
            else
            {
                SetBtnState(BtnTask1, BtnState.HAVE);
            }

            if (!GameData.IsTaskRewardHasGot(1))
            {
                if (taskCount >= 2)
                {
                    SetBtnState(BtnTask2, BtnState.CAN);
                }
                else
                {
                    SetBtnState(BtnTask2, BtnState.CANNOT);
                }
            }
            else
            {
                SetBtnState(BtnTask2, BtnState.HAVE);
            }

            if (!GameData.IsTaskRewardHasGot(2))
            {
                if (taskCount >= 3)
                {
                    SetBtnState(BtnTask3, BtnState.CAN);
                }
                else
                {
                    SetBtnState(BtnTask3, BtnState.CANNOT);
                }
            }
            else
            {
                SetBtnState(BtnTask3, BtnState.HAVE);
            }
        }
    }

    /// <summary>
    /// The icon's collider controls whether it can be clicked. The sibling "Sprite" and its inner
    /// sprite and first child together show the claimable marker.
    /// </summary>
    private void SetBtnState(GameObject btn, BtnState state)
    {
        switch (state)
        {
            case BtnState.CAN:
                btn.GetComponent<BoxCollider>().enabled = true;
                btn.GetComponent<UISprite>().color = Color.white;
                // defaultColor is set together with color so that the button's own hover and press
                // tinting returns to the same tint.
                btn.GetComponent<UIButtonColor>().defaultColor = Color.white;
                btn.transform.parent.Find("Sprite").gameObject.SetActive(true);
                btn.transform.parent.Find("Sprite/Sprite").gameObject.SetActive(true);
                btn.transform.parent.Find("Sprite/Sprite").GetChild(0).gameObject.SetActive(true);
                break;
            case BtnState.CANNOT:
                btn.GetComponent<BoxCollider>().enabled = false;
                btn.GetComponent<UISprite>().color = Color.white;
                btn.GetComponent<UIButtonColor>().defaultColor = Color.white;
                btn.transform.parent.Find("Sprite").gameObject.SetActive(true);
                btn.transform.parent.Find("Sprite/Sprite").gameObject.SetActive(false);
                btn.transform.parent.Find("Sprite/Sprite").GetChild(0).gameObject.SetActive(false);
                break;
            case BtnState.HAVE:
                btn.GetComponent<BoxCollider>().enabled = false;
                // A claimed reward is tinted black and its collider stays off, so it cannot be
                // claimed a second time.
                btn.GetComponent<UISprite>().color = Color.black;
                btn.GetComponent<UIButtonColor>().defaultColor = Color.black;
                btn.transform.parent.Find("Sprite").gameObject.SetActive(true);
                btn.transform.parent.Find("Sprite/Sprite").gameObject.SetActive(true);
                btn.transform.parent.Find("Sprite/Sprite").GetChild(0).gameObject.SetActive(false);
                break;
        }
        
    }

    /// <summary>
    /// Shows one task row, or hides it when the task is null.
    /// </summary>
    private void RefleshItem(GameObject giftItem, TaskItemData taskItemData)
    {
        giftItem.SetActive(taskItemData != null);
        if (taskItemData == null)
            return;
        giftItem.transform.Find("desc").gameObject.GetComponent<UILabel>().text = ConfigDailyQuestDataMgr.Get(taskItemData.id).desc;
        // Multiplying by 1f forces float division; for num 3 and max 5 the value is 0.6, where
        // integer division would give 0.
        giftItem.transform.Find("Slider/Sprite").gameObject.GetComponent<UISlider>().value = taskItemData.num * 1f / taskItemData.max;
        giftItem.transform.Find("Slider/num").gameObject.GetComponent<UILabel>().text = string.Format("{0}/{1}", taskItemData.num, taskItemData.max);
        // The completion flag appears once progress reaches or passes the task's max.
        giftItem.transform.Find("flag").gameObject.SetActive(taskItemData.num >= taskItemData.max);

    }

    /// <summary>
    /// Static, so the daily reset can run without this window being open. The stored timestamp is
    /// in Unix seconds, and the reset boundary is the first occurrence of the configured hour after
    /// the last refresh.
    /// </summary>
    public static void CheckData()
    {
        // Without synchronized time the boundary can't be checked, so existing tasks are left
        // untouched.
        if (!Clock.Instance.IsTimeSynchronized())
            return;
        bool isNewDay = false;
        int hour = ConfigConstantDataMgr.GetInt("reflesh_task_time");
        //最近领任务的时间
        DateTime lastRefleshDate = Utils.UnixEpoch + TimeSpan.FromMilliseconds(GameData.taskData.Reflesh_Task_TimeStamp * 1000L);
        // The boundary hour is compared in local time.
        lastRefleshDate = lastRefleshDate.ToLocalTime();
        //大约刷新的时间
        DateTime timer = default(DateTime);
        // With a refresh hour of 5, a last refresh at 14:00 on day D gives a boundary of D+1 at
        // 05:00, while a last refresh at 03:00 on D gives D at 05:00.
        if (lastRefleshDate.Hour >= hour)
        {
            DateTime temp = lastRefleshDate.AddDays(1);
            timer = new DateTime(temp.Year, temp.Month, temp.Day, hour, 0, 0);
        }
        else
        {
            timer = new DateTime(lastRefleshDate.Year, lastRefleshDate.Month, lastRefleshDate.Day, hour, 0, 0);
        }
        // Besides passing the boundary, the current seconds must also exceed the stored timestamp,
        // so a clock that has gone backwards does not trigger a reset.
        isNewDay = Clock.Instance.dateTime > timer && Clock.Instance.seconds > GameData.taskData.Reflesh_Task_TimeStamp;
        // A new day, or an empty task list, regenerates the tasks and restarts the timestamp from
        // the current time.
        if (GameData.GetTaskNum() <= 0 || isNewDay)
        {
            GameData.taskData.Reflesh_Task_TimeStamp = (int)Clock.Instance.seconds;
            GameData.ClearAllTasks();
            List<int> tempSub = ConfigDailyQuestDataMgr.GetAll();
            List<int> taskSubType = new List<int>();
            // Each drawn id leaves the pool whether it is accepted or not. The loop therefore
            // stops after three picks or when the pool runs out, and fewer than three tasks are
            // added if there are too few open quests of distinct types.
            for (int i = 0; i < 3 && tempSub.Count > 0; )
            {
                int num = UnityEngine.Random.Range(0,tempSub.Count);
                int id = tempSub[num];
                ConfigDailyQuestData configDailyQuestData = ConfigDailyQuestDataMgr.Get(id);
                // Closed quests (open == 0) and quests whose type is already picked are discarded,
                // so the chosen tasks never share a type.
                if (configDailyQuestData.open == 0 || taskSubType.Contains(configDailyQuestData.type))
                {
                    tempSub.RemoveAt(num);
                    continue;
                }
                taskSubType.Add(configDailyQuestData.type);
                tempSub.RemoveAt(num);
                i++;
                GameData.AddTask(id, 0, configDailyQuestData.GetMax(), 0);
            }
            // Resets the scoring-multiple total that milestone 2 adds to in OnClickTask.
            GameData.taskData.HaveAddScoringMultiple = 0;
        }
    }

    /// <summary>
    /// Shows MainWindow's bottom buttons again, but only while MainWindow exists and is open.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (SingletonWindow<MainWindow>.Instance != null && SingletonWindow<MainWindow>.Instance.IsOpened)
        {
            SingletonWindow<MainWindow>.Instance.UpdateBottomBtn(true);
        }
    }
    
    /// <summary>
    /// The paths must match the TaskWindow bundle's hierarchy; Find returns the objects that
    /// Register then wires to the click handlers.
    /// </summary>
    protected override void OnStart() {
        base.OnStart();

        BtnTask1 = Find(@"AnchorCenter/Slider/Btn1/scale/icon");
        BtnTask2 = Find(@"AnchorCenter/Slider/Btn2/scale/icon");
        BtnTask3 = Find(@"AnchorCenter/Slider/Btn3/scale/icon");

        BtnClose = Find(@"AnchorCenter/Bg/Btn_close");

        GiftItem1 = Find(@"AnchorCenter/ItemList/GiftItem1");
        GiftItem2 = Find(@"AnchorCenter/ItemList/GiftItem2");
        GiftItem3 = Find(@"AnchorCenter/ItemList/GiftItem3");

        Register(BtnTask1).onClick = OnClickTask1;
        Register(BtnTask2).onClick = OnClickTask2;
        Register(BtnTask3).onClick = OnClickTask3;

        Register(BtnClose).onClick = OnClickClose;

        LabTime = this.Find<UILabel>(@"AnchorCenter/Bg/time");

        LabReward1Num = this.Find<UILabel>(@"AnchorCenter/Slider/Btn1/Sprite/Num");
        LabReward2Num = this.Find<UILabel>(@"AnchorCenter/Slider/Btn2/Sprite/Num");
        LabReward3Num = this.Find<UILabel>(@"AnchorCenter/Slider/Btn3/Sprite/Num");

        slider = this.Find<UISlider>("AnchorCenter/Slider/Sprite");

        //提示文本
        this.Find<UILabel>("AnchorCenter/Bg/tip").text = ConfigMultilingualDataMgr.Get(14).value;
        //领取任务奖励文本
        this.Find<UILabel>("AnchorCenter/Bg/label").text = ConfigMultilingualDataMgr.Get(22).value;
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();
        Close();

		if (SingletonWindow<MainWindow>.Instance != null && SingletonWindow<MainWindow>.Instance.IsOpened) {
			SingletonWindow<MainWindow>.Instance.UpdateBottomBtn(true);
		}
    }

    /// <summary>
    /// Milestone numbers are 1-based; OnClickTask converts them to reward indexes 0 to 2.
    /// </summary>
    private void OnClickTask3(GameObject go)
    {
        OnClickTask(3);
    }

    private void OnClickTask2(GameObject go)
    {
        OnClickTask(2);
    }

    private void OnClickTask1(GameObject go)
    {
        OnClickTask(1);
    }



    /// <summary>
    /// Claims milestone p (1 to 3). Both the got-flag and the finished count are checked again
    /// here, as well as through the collider state.
    /// </summary>
    private void OnClickTask(int p)
    {
        SoundManager.PlayBtnClickSnd();

        // Without synchronized time, tip 10002 is shown and nothing is claimed.
        if (!Clock.Instance.IsTimeSynchronized())
        {
            ConfigTipsData configTipsData = ConfigTipsDataMgr.Get(10002);
            MessageBox.Open(configTipsData.caption, configTipsData.content);
            return;
        }
        int taskCount = GameData.GetFinishTaskNum();
        // An already claimed milestone, or one with fewer than p finished tasks, returns silently.
        if (GameData.IsTaskRewardHasGot(p - 1) || taskCount < p)
            return;

        // Milestone 2 adds finish_task2_reward_num to HaveAddScoringMultiple. It opens
        // RewardWindow with a single base_id 20001 entry, and no GameData.AddItem call is made for
        // it here.
        if (p == 2)
        {
            GameData.taskData.HaveAddScoringMultiple += ConfigConstantDataMgr.GetInt("finish_task" + p + "_reward_num");
            pbRewardItemList pb = new pbRewardItemList();
            pbRewardItem mitem = new pbRewardItem();
            mitem.base_id = 20001;
            mitem.num = 1;
            pb.reward_list.Add(mitem);
            SingletonWindow<RewardWindow>.Instance.Open(1, pb, ConfigMultilingualDataMgr.Get(65).value);
        }
        else
        {
            List<ItemData> listRewardList = new List<ItemData>();
            // The config keys are built from p; for p = 3 they are "finish_task3_reward_id" and
            // "finish_task3_reward_num".
            int id = ConfigConstantDataMgr.GetInt("finish_task" + p + "_reward_id");
            int num = ConfigConstantDataMgr.GetInt("finish_task" + p + "_reward_num");
            listRewardList.Add(new ItemData(id, num));
            SingletonWindow<RewardWindow>.Instance.Open(listRewardList);
            GameData.AddItem(id, num);
        } 

        // Marked as got only after the reward is handed out; Reflesh then switches the button to
        // HAVE.
        GameData.SetTaskRewardHasGot(p - 1);
        Reflesh();
    }
}
