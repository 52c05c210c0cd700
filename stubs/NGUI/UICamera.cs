// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
using UnityEngine;

// The touch input: the host sends OnClick, OnDragStart and OnDragEnd to the node that was touched.
public static class UICamera
{
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage(funcName, obj);
    }
}
