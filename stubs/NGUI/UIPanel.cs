// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
public class UIPanel : UIRect
{
    public int depth;
    private float panelAlpha = 1f;

    public override float alpha
    {
        get { return panelAlpha; }
        set { panelAlpha = value; }
    }

    public override string ToString()
    {
        return "UIPanel depth=" + depth + (panelAlpha == 1f ? string.Empty : " alpha=" + panelAlpha.ToString("0.00"));
    }
}
