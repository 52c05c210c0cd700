using System;
using UnityEngine;

/// <summary>
/// Put on a window's view by SingletonWindow: runs the window's per-frame update and coroutines, and
/// tells it when the view is destroyed.
/// </summary>
public class WindowHost : MonoBehaviour
{
    [NonSerialized]
    public Action onUpdate;
    [NonSerialized]
    public Action onDestroy;

    void Update()
    {
        if (onUpdate != null)
        {
            onUpdate();
        }
    }

    void OnDestroy()
    {
        if (onDestroy != null)
        {
            onDestroy();
        }
    }
}
