using UnityEngine;

/// <summary>
/// GameObject shortcuts for cloning and pooling.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// Clones prefab under parent.
    /// </summary>
    public static GameObject Instantiate(this GameObject prefab, Transform parent)
    {
        return Utils.Instantiate(prefab, parent);
    }

    /// <summary>
    /// Returns a pooled instance to its pool after seconds of game time, unless it was freed and
    /// handed out again meanwhile.
    /// </summary>
    public static void BindAutoFreePools(this GameObject go, float seconds)
    {
        CachePools pools = Singleton<CachePools>.Instance;
        int alloc = pools.AllocCount(go);
        Scheduler.RegisterEvent((int)(seconds * 1000), () =>
        {
            if (go != null && pools.AllocCount(go) == alloc)
            {
                pools.Free(go);
            }
        });
    }
}
