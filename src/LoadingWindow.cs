/*
 * Drives a loading screen. Start caches the progress label, slider, tip label and login button by
 * child path, hides the button, and clears tip and progress. Open resets the same fields before
 * showing the window, and Close hides it. Callers push percentages and tips, then call
 * ShowLogin(true) to reveal the button. A click marks Logined, closes the window, and may open a
 * gift bag window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingWindow : MonoBehaviour
{
    /// <summary>
    /// Set in Start rather than on load, so it stays null until this component's first Start has
    /// run.
    /// </summary>
    public static LoadingWindow Instance;
    
    UILabel progress_;
    UISlider progressbar_;
    UILabel tip_;
    UITexture advice_;
    GameObject login_btn_;

    public bool Logined = false;
    
    void Start()
    {
        Instance = this;

        Utils.SetNGUIPanelDepth(gameObject, 8);
        progress_ = transform.Find("AnchorBottom/Progress").GetComponent<UILabel>();
        tip_ = transform.Find("AnchorBottom/Tip").GetComponent<UILabel>();
        progressbar_ = transform.Find("AnchorBottom/ProgressBar").GetComponent<UISlider>();

        login_btn_ = transform.Find("AnchorBottom/BTN-Login").gameObject;

        UIEventListener.Get(login_btn_).onClick = OnLogin;
        login_btn_.SetActive(false);

        SetTip(string.Empty);

        SetProgress(0);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        SetTip(string.Empty);

        SetProgress(0);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }


    public void ShowLogin(bool show)
    {
        // Only a false argument sets Logined and closes; true just reveals the button and leaves
        // the window open.
        if (show)
        {
            login_btn_.SetActive(true);
            return;
        }
        Logined = true;
        Close();
    }

    public void SetTip(string tip)
    {
        tip_.text = tip;
    }

    public void SetProgress(int progress)
    {
        // Expects 0–100: for example, 45 sets the slider to 0.45 and the label to "45%".
        if (progressbar_ != null)
            progressbar_.value = progress / 100f;
        if (progress_ != null)
            progress_.text = progress.ToString()+"%";
    }

    private void OnLogin(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();
        ShowLogin(false);
        Close();

        ConfigGiftDefaultDataMgr.ClassifyDefaultGiftBagData();
        if (ConfigGiftDefaultDataMgr.CityWindowDefaultGiftDatas.Count > 0)
        {
            Logger.Debug("ConfigGiftDefaultDataMgr.CityWindowDefaultGiftDatas.Count == " + ConfigGiftDefaultDataMgr.CityWindowDefaultGiftDatas.Count);

            // The entries are copied into a new list, which is passed through RandomSortList and
            // then GetData; the gift window opens only if CheckOpen accepts that result.
            List<GiftBagWindow.GiftDefaultData> giftdatas = new List<GiftBagWindow.GiftDefaultData>();
            for (int i = 0; i < ConfigGiftDefaultDataMgr.CityWindowDefaultGiftDatas.Count; ++i)
            {
                giftdatas.Add(ConfigGiftDefaultDataMgr.CityWindowDefaultGiftDatas[i]);
            }

            GiftBagWindow.GiftDefaultData giftdata = ConfigGiftDefaultDataMgr.GetData(ConfigGiftDefaultDataMgr.RandomSortList<GiftBagWindow.GiftDefaultData>(giftdatas));
            if (SingletonWindow<GiftBagWindow>.Instance.CheckOpen(giftdata) == true)
            {
                SingletonWindow<GiftBagWindow>.Instance.Open(null);
            }
        }
    }
}
