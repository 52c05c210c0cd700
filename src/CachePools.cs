using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of instances by prefab: an instance is free once inactive, and Alloc hands it out again.
/// </summary>
public class CachePools
{
    private Dictionary<GameObject, List<GameObject>> m_pools = new Dictionary<GameObject, List<GameObject>>();

    public GameObject Alloc(GameObject prefab, Transform parent)
    {
        List<GameObject> pool;
        if (!m_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            m_pools[prefab] = pool;
        }

        // Instances destroyed with their parent or by a level load leave the pool.
        pool.RemoveAll(item => item == null);

        GameObject go = pool.Find(item => !item.activeSelf);
        if (go == null)
        {
            go = prefab.Instantiate(parent);
            go.SetActive(false);
            pool.Add(go);
        }

        go.transform.parent = parent;
        go.SetActive(true);
        return go;
    }
}
