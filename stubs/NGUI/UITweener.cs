// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
using System.Collections.Generic;
using UnityEngine;

// Runs from 'from' to 'to' over 'duration' seconds of real time after 'delay', then disables itself
// and calls its finished callbacks (Once), or starts over (Loop).
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        BounceIn
    }

    public enum Style
    {
        Once,
        Loop
    }

    /// <summary>
    /// The method is never read here, so every tween runs linearly, whereas NGUI reshapes the
    /// factor by it, for example into a bounce for BounceIn.
    /// </summary>
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;

    [System.NonSerialized]
    private List<EventDelegate.Callback> onFinished = new List<EventDelegate.Callback>();
    [System.NonSerialized]
    private bool started;
    [System.NonSerialized]
    private float startTime;
    [System.NonSerialized]
    private float factor;

    public void PlayForward()
    {
        enabled = true;
    }

    public void ResetToBeginning()
    {
        started = false;
        factor = 0f;
        Sample(0f);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        comp.started = false;
        comp.factor = 0f;
        comp.duration = duration;
        comp.delay = 0f;
        comp.style = Style.Once;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    protected abstract void Sample(float f);

    private void Update()
    {
        if (!started)
        {
            started = true;
            startTime = Time.realtimeSinceStartup + delay;
        }
        if (Time.realtimeSinceStartup < startTime)
            return;
        factor = duration > 0f ? factor + Time.unscaledDeltaTime / duration : 1f;
        if (factor < 1f)
        {
            Sample(factor);
            return;
        }
        if (style == Style.Loop)
        {
            factor -= 1f;
            Sample(factor);
            return;
        }
        factor = 1f;
        Sample(1f);
        enabled = false;
        foreach (EventDelegate.Callback callback in onFinished.ToArray())
            callback();
    }
}
