using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene, new windows, a fresh save, an unsynchronized clock, the billing stand-in
// answering unpaid and the gift-bag switches at their defaults; frames are stepped as the host steps them.
public abstract class GameTest : IDisposable
{
    protected const float Frame = 1f / 30f;
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Application.LoadLevel("test");
        EngineLoop.Step(0f);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        UnityPlayerActivity.answerPaid = false;
        ConfigGiftDefaultDataMgr.ClasssifyForServer = false;
        ConfigGiftDefaultDataMgr.probability = ConfigGiftDefaultDataMgr.fuzzy_flag = ConfigGiftDefaultDataMgr.btn_flag = 0;
        ConfigGiftDefaultDataMgr.sdk_logic = ConfigGiftDefaultDataMgr.pay_max_flag = ConfigGiftDefaultDataMgr.item_default_flag = 0;
        foreach (Type type in typeof(GameMgr).Assembly.GetTypes())
        {
            Type single = type.BaseType;
            if (type == typeof(Clock) || (single != null && single.IsGenericType && single.GetGenericTypeDefinition() == typeof(SingletonWindow<>)))
                single.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        Console.SetOut(Log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected static void Step(float seconds)
    {
        for (float t = 0f; t < seconds - 0.0001f; t += Frame)
            EngineLoop.Step(Frame);
    }

    // The objects the Android side sends messages to, as the game's start makes them.
    protected static void MakeBridge()
    {
        new GameObject("PluginRequest").AddComponent<PluginRequest>();
        new GameObject("PluginResponse").AddComponent<PluginResponse>();
    }

    // An address on a loopback port that nothing listens on.
    protected static string FreeLoopbackUrl()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        return url;
    }

    protected static void Click(GameObject go)
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        Assert.True(go.activeInHierarchy && (collider == null || collider.enabled), go.name + " is not clickable");
        UICamera.Notify(go, "OnClick", null);
    }
}
