using UnityEngine;

/// <summary>
/// Game time, read from the engine.
/// </summary>
public static class TimeMgr
{
    public static float deltaTime
    {
        get { return Time.deltaTime; }
    }

    public static float time
    {
        get { return Time.time; }
    }
}
