using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's start: makes the objects the Android side talks to, shows the loading screen while
/// the config tables load, and once the player has logged in opens the main window and syncs the
/// clock with the server.
/// </summary>
public class GameMgr : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        new GameObject("PluginRequest").AddComponent<PluginRequest>();
        new GameObject("PluginResponse").AddComponent<PluginResponse>();
        ConfigGiftDefaultDataMgr.ClassifySystemConfig();
        GiftBagWindow.Init();
        // The character screen follows the switcher's selection from its creation on.
        GC.KeepAlive(SingletonWindow<CharacterWindow>.Instance);
        Instantiate(Resources.Load<GameObject>("UI/" + WindowDef.WindowType.Loading));
        StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        // LoadingWindow sets its Instance in its Start, on the next frame.
        yield return null;
        Action[] loads =
        {
            ConfigConstantDataMgr.Load, ConfigItemDataMgr.Load, ConfigPurchaseDataMgr.Load, ConfigPlayerDataMgr.Load,
            ConfigPlayerLvDataMgr.Load, ConfigTipsDataMgr.Load, ConfigMultilingualDataMgr.Load, ConfigGuideDataMgr.Load,
            ConfigBuffDataMgr.Load, ConfigBlessDataMgr.Load,
        };
        for (int i = 0; i < loads.Length; i++)
        {
            loads[i]();
            LoadingWindow.Instance.SetProgress((i + 1) * 100 / loads.Length);
            yield return null;
        }
        LoadingWindow.Instance.ShowLogin(true);
        while (!LoadingWindow.Instance.Logined)
        {
            yield return null;
        }
        SingletonWindow<MainWindow>.Instance.Open();
        BusyWindow.Instance.Open();
        new HttpSession(ConfigConstantDataMgr.Get("server_url").value, new HttpDispatchFactory()).Send(new SyncTimePktReq());
    }

    /// <summary>
    /// Calendar days, local time, from the unix timestamp to the clock's now; 0 is the same day.
    /// </summary>
    public static int DiffDay(int timestamp)
    {
        DateTime then = Utils.UnixEpoch.AddSeconds(timestamp).ToLocalTime();
        return (Clock.Instance.dateTime.Date - then.Date).Days;
    }
}
