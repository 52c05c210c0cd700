/*
 * Reward popup. Each Open path builds a list of pbRewardItem, and Show stores that list with a
 * title and either refreshes the open window or opens it. Refresh destroys the previous rows,
 * clones the Item template once per reward under ItemList and centres the row around x = 0. Some
 * sources grant as they build: the star reward adds items or unlocks characters, and a purchase
 * priced in money adds its gift items. Closing destroys the rows, then runs and forgets the close
 * handles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a list of rewards. A given list is only shown; without one the type says where the
/// rewards come from: type 3 the bought gift bag, type 5 the next star reward. Close handles run once, at the next close.
/// </summary>
public class RewardWindow : SingletonWindow<RewardWindow>
{
    /// <summary>
    /// One row of the window, which owns its cloned GameObject until Destroy.
    /// </summary>
    public class RewardItem
    {
        public GameObject mGO;

        private UISprite icon;
        private UILabel lbName;
        private UILabel lbNum;
        private UITexture itemBG;

        private pbRewardItem m_data;

        public RewardItem(GameObject go, pbRewardItem data)
        {
            mGO = go;
            m_data = data;

            icon = mGO.transform.Find("icon").GetComponent<UISprite>();
            lbName = mGO.transform.Find("name").GetComponent<UILabel>();
            lbNum = mGO.transform.Find("num").GetComponent<UILabel>();
            itemBG = mGO.transform.Find("ItemBG").GetComponent<UITexture>();

            Init();
        }

        /// <summary>
        /// An id found in the item config wins. Otherwise a character id shows that character's
        /// icon and name with ItemBG visible. An id in neither config keeps the template's icon and
        /// name.
        /// </summary>
        void Init()
        {
            // Hidden first so only character rows show the background.
            itemBG.gameObject.SetActive(false);

            ConfigItemData cfg = ConfigItemDataMgr.Get(m_data.base_id);
            if (cfg != null)
            {
                icon.spriteName = cfg.icon;
                lbName.text = cfg.name;
            }
            else if (ConfigPlayerDataMgr.IsPlayer(m_data.base_id))
            {
                ConfigPlayerData playerCfg = ConfigPlayerDataMgr.Get(m_data.base_id);
                icon.spriteName = playerCfg.icon;
                lbName.text = playerCfg.name;
                itemBG.gameObject.SetActive(true);
            }

            lbNum.text = m_data.num.ToString();
        }

        public void Destroy()
        {
            // SafeDestroy also sets mGO to null.
            Utils.SafeDestroy(ref mGO);
        }
    }

    /// <summary>
    /// Horizontal distance between row centres, in the parent's local units.
    /// </summary>
    private const float Interval = 180f;

    private UILabel lb_title;
    private GameObject itemTemplate;
    private GameObject itemTarget;

    private List<RewardItem> itemList = new List<RewardItem>();
    private List<Action> closeHandles = new List<Action>();

    private List<pbRewardItem> m_rewards = new List<pbRewardItem>();
    private string m_title;

    public RewardWindow() : base(WindowDef.LayerType.Full)
    {
    }

    public override string Bundle
    {
        get { return "RewardWindow"; }
    }

    /// <summary>
    /// Shows list as it is when given. Without a list, type 5 shows and grants the next star
    /// reward. An empty title shows the default one.
    /// </summary>
    public void Open(int type, pbRewardItemList list = null, string title = null)
    {
        // A given list takes priority over type and grants nothing here.
        if (list != null)
        {
            Show(list.reward_list, title);
            return;
        }
        switch (type)
        {
            case 3:
                Show(GetPurchaseReward(), title);
                break;
            case 5:
                Show(GrantStarReward(), title);
                break;
            // Any other type shows an empty list under the title.
            default:
                Show(new List<pbRewardItem>(), title);
                break;
        }
    }

    public void Open(List<ItemData> items)
    {
        List<pbRewardItem> rewards = new List<pbRewardItem>();
        // These items are only shown, not granted.
        for (int i = 0; i < items.Count; i++)
        {
            rewards.Add(NewReward(items[i].id, items[i].num));
        }
        Show(rewards, null);
    }

    public void AddCloseHandle(Action handle)
    {
        closeHandles.Add(handle);
    }

    protected override void OnStart()
    {
        base.OnStart();

        lb_title = Find<UILabel>("AnchorCenter/lb_title");
        itemTarget = Find("AnchorCenter/ItemList");
        itemTemplate = Find("AnchorCenter/Item");

        Register("AnchorCenter/Btn_close").onClick = OnClickClose;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            Refresh();
            return;
        }
        RemoveAll();
        // The handles are copied and cleared before any runs. A handle added while they run waits
        // for the next close instead of running in this pass.
        List<Action> handles = new List<Action>(closeHandles);
        closeHandles.Clear();
        for (int i = 0; i < handles.Count; i++)
        {
            handles[i]();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Rows went with the destroyed view, so they are only forgotten. Pending close handles are
        // dropped without running, because OnActive(false) is not called on destroy.
        itemList.Clear();
        closeHandles.Clear();
    }

    private void Show(List<pbRewardItem> rewards, string title)
    {
        m_rewards = rewards;
        // A null or empty title falls back to multilingual text 104.
        m_title = string.IsNullOrEmpty(title) ? ConfigMultilingualDataMgr.Get(104).value : title;
        // Open returns early while the window is open, so an open window is refreshed to show the
        // new list.
        if (IsOpened)
        {
            Refresh();
        }
        else
        {
            Open();
        }
    }

    private void Refresh()
    {
        // Clears rows from the previous Refresh so a refresh while open doesn't stack them.
        RemoveAll();
        lb_title.text = m_title;
        for (int i = 0; i < m_rewards.Count; i++)
        {
            GameObject item = Utils.Instantiate(itemTemplate, itemTarget.transform);
            item.name = string.Format("Item_{0}", i + 1);
            // Centres the row. With 3 rewards, i = 0, 1, 2 gives x = -180, 0, 180. With 4 rewards,
            // x = -270, -90, 90, 270.
            item.transform.localPosition = new Vector3(Interval * (i - (m_rewards.Count - 1) * 0.5f), 0, 0);
            // Clones copy the template's active state, so each one is shown explicitly.
            item.SetActive(true);
            itemList.Add(new RewardItem(item, m_rewards[i]));
        }
    }

    private void RemoveAll()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Destroy();
        }
        itemList.Clear();
    }

    /// <summary>
    /// Grants the rewards of star-reward level Cur_StarReward_Lv + 1: items are added, and a
    /// character not owned yet is unlocked.
    /// </summary>
    private List<pbRewardItem> GrantStarReward()
    {
        List<pbRewardItem> rewards = new List<pbRewardItem>();
        // Reads level Cur_StarReward_Lv + 1. This method does not change Cur_StarReward_Lv.
        ConfigDungeonStarRewardData data = ConfigDungeonStarRewardDataMgr.Get(GameData.dungeonData.Cur_StarReward_Lv + 1);
        if (data == null)
        {
            // With no config for that level, nothing is granted and the list is empty.
            return rewards;
        }
        foreach (ItemData item in data.GetRewardList())
        {
            if (ConfigPlayerDataMgr.IsPlayer(item.id))
            {
                // An owned character is left unchanged but still listed.
                if (!GameData.HasPlayer(item.id))
                {
                    GameData.SetPlayerLevel(item.id, 1);
                }
            }
            else
            {
                GameData.AddItem(item.id, item.num);
            }
            // Every config entry is listed with its config count, whether it was granted or not.
            rewards.Add(NewReward(item.id, item.num));
        }
        return rewards;
    }

    /// <summary>
    /// The items of ConfigPurchaseDataMgr.CurPurchaseData, granted when it was paid with money
    /// (price_type 1); GiftBagWindow.BuyGiftBagSuc grants price_type 2 itself.
    /// </summary>
    private List<pbRewardItem> GetPurchaseReward()
    {
        List<pbRewardItem> rewards = new List<pbRewardItem>();
        ConfigPurchaseData data = ConfigPurchaseDataMgr.CurPurchaseData;
        List<ConfigPurchaseData.GiftData> items = data.GetGiftItems();
        // A null gift list yields an empty reward list.
        for (int i = 0; items != null && i < items.Count; i++)
        {
            // Other price types are listed but not granted here.
            if (data.price_type == 1)
            {
                GameData.AddItem(items[i].base_id, items[i].num);
            }
            rewards.Add(NewReward(items[i].base_id, items[i].num));
        }
        return rewards;
    }

    private static pbRewardItem NewReward(int id, int num)
    {
        pbRewardItem reward = new pbRewardItem();
        reward.base_id = id;
        reward.num = num;
        return reward;
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();
        // Close leads to OnActive(false), which removes the rows and runs the close handles.
        Close();
    }
}
