// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;

    [System.NonSerialized]
    private UIDrawCall batch;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    // A widget under an active panel is drawn by a draw call whose queue follows the panel depth.
    public UIDrawCall drawCall
    {
        get
        {
            UIPanel panel = null;
            for (Transform t = transform; t != null && panel == null; t = t.parent)
                panel = t.GetComponent<UIPanel>();
            if (panel == null || !panel.gameObject.activeInHierarchy)
                return null;
            if (batch == null)
                batch = new UIDrawCall();
            batch.renderQueue = UIDrawCall.FirstQueue + panel.depth;
            return batch;
        }
    }

    public virtual void MakePixelPerfect()
    {
    }

    protected virtual string State
    {
        get { return string.Empty; }
    }

    public override string ToString()
    {
        string text = GetType().Name + State;
        return color.r == 1f && color.g == 1f && color.b == 1f && color.a == 1f ? text : text + " color=" + color;
    }
}
