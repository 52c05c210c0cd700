// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public Color defaultColor = Color.white;
}
