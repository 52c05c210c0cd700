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
    /// Returns a pooled instance to its pool, by deactivating it, after seconds of game time.
    /// </summary>
    public static void BindAutoFreePools(this GameObject go, float seconds)
    {
        Scheduler.RegisterEvent((int)(seconds * 1000), () =>
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        });
    }
}
