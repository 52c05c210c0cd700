using System;
using UnityEngine;

/// <summary>
/// Loads effect prefabs from Resources/Effects; the callers instantiate them.
/// </summary>
public class AssetMgr
{
    public void LoadEffect(string name, Action<GameObject> onLoaded, bool cache)
    {
        GameObject prefab = Resources.Load<GameObject>("Effects/" + name);
        if (prefab == null)
        {
            Logger.Error("Effect {0} not found", name);
            return;
        }
        onLoaded(prefab);
    }
}
