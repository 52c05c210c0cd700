using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene, a fresh save and an unsynchronized clock; frames are stepped as the host steps them.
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
        typeof(Singleton<Clock>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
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

    protected static void Click(GameObject go)
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        Assert.True(go.activeInHierarchy && (collider == null || collider.enabled), go.name + " is not clickable");
        UICamera.Notify(go, "OnClick", null);
    }
}
