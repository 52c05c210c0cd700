// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
using UnityEngine;

// Turns about the z axis from 'from' to 'to' degrees.
public class TweenRotation : UITweener
{
    public float from;
    public float to = 360f;

    protected override void Sample(float f)
    {
        float half = (from + (to - from) * f) * 0.5f * (float)System.Math.PI / 180f;
        transform.localRotation = new Quaternion(0f, 0f, (float)System.Math.Sin(half), (float)System.Math.Cos(half));
    }
}
