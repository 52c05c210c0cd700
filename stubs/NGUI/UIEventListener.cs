// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
using UnityEngine;

// Receives the touch messages that UICamera sends and hands them to the delegates.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onDragStart;
    public VoidDelegate onDragEnd;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    private void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    private void OnDragStart()
    {
        if (onDragStart != null)
            onDragStart(gameObject);
    }

    private void OnDragEnd()
    {
        if (onDragEnd != null)
            onDragEnd(gameObject);
    }
}
