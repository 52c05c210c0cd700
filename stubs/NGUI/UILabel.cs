// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
public class UILabel : UIWidget
{
    public string text = string.Empty;

    protected override string State
    {
        get { return " \"" + text + "\""; }
    }
}
