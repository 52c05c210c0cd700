// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
public class UIDrawCall
{
    public const int FirstQueue = 3000;

    public int renderQueue;
}
