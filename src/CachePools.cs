using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of instances by prefab: a freed instance is deactivated and handed out again by Alloc.
/// </summary>
public class CachePools
{
    private Dictionary<GameObject, List<GameObject>> m_pools = new Dictionary<GameObject, List<GameObject>>();
    private Dictionary<GameObject, int> m_allocs = new Dictionary<GameObject, int>();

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
        m_allocs[go] = AllocCount(go) + 1;
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// How many times go has been handed out.
    /// </summary>
    public int AllocCount(GameObject go)
    {
        int count;
        return m_allocs.TryGetValue(go, out count) ? count : 0;
    }

    public void Free(GameObject go)
    {
        if (go != null)
        {
            go.SetActive(false);
        }
    }
}
