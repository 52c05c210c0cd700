// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
public class UISprite : UIWidget
{
    public string spriteName = string.Empty;

    protected override string State
    {
        get { return " sprite=" + spriteName; }
    }
}
