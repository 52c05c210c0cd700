// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
public class UISlider : UIProgressBar
{
}
