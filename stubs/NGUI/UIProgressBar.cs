// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
public class UIProgressBar : UIWidgetContainer
{
    public float value;

    public override string ToString()
    {
        return GetType().Name + " value=" + value.ToString("0.00");
    }
}
