/// <summary>
/// Handles the reply packets of one action.
/// </summary>
public abstract class HttpHandleBase
{
    public abstract string GetAction();

    public abstract bool Excute(HttpPacketBase packet);
}
