using System;
using UnityEngine;

/// <summary>
/// Small shared helpers: time conversion, random numbers and UI set-up.
/// </summary>
public static class Utils
{
    public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Clones prefab under parent, keeping the prefab's local position, rotation and scale.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Transform parent)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.transform.parent = parent;
        go.transform.localPosition = prefab.transform.localPosition;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.localScale = prefab.transform.localScale;
        return go;
    }

    /// <summary>
    /// Random int in [min, max).
    /// </summary>
    public static int Rnd(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static bool RndBool()
    {
        return UnityEngine.Random.Range(0, 2) == 0;
    }

    public static void SafeDestroy(ref GameObject go)
    {
        if (go != null)
        {
            UnityEngine.Object.Destroy(go);
        }
        go = null;
    }

    /// <summary>
    /// depth is a window layer: the first panel of go gets layer * WindowDef.DepthOffset, and the
    /// panels under it keep their depth relative to it.
    /// </summary>
    public static void SetNGUIPanelDepth(GameObject go, int depth)
    {
        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
        if (panels.Length == 0)
        {
            return;
        }
        int offset = depth * WindowDef.DepthOffset - panels[0].depth;
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].depth += offset;
        }
    }

    /// <summary>
    /// Shows the texture Resources/Textures/name on tex.
    /// </summary>
    public static void SetUITexture(UITexture tex, string name, bool makePixelPerfect)
    {
        tex.mainTexture = Resources.Load<Texture>("Textures/" + name);
        if (makePixelPerfect)
        {
            tex.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Local calendar time to unix seconds.
    /// </summary>
    public static int TimestampInSecond(int year, int month, int day, int hour, int minute, int second)
    {
        DateTime local = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Local);
        return (int)(local.ToUniversalTime() - UnixEpoch).TotalSeconds;
    }
}
