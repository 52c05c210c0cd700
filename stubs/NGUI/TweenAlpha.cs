// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect == null ? 1f : rect.alpha;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
                rect.alpha = value;
        }
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f);
            comp.enabled = false;
        }
        return comp;
    }

    protected override void Sample(float f)
    {
        value = from + (to - from) * f;
    }
}
