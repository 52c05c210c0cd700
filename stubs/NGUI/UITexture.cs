// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;

    protected override string State
    {
        get { return " texture=" + (mainTexture == null ? "none" : mainTexture.name); }
    }
}
