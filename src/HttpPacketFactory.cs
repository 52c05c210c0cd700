using CodeTitans.JSon;

/// <summary>
/// Makes the reply packet of one action from the reply's JSON.
/// </summary>
public abstract class HttpPacketFactory
{
    public abstract HttpPacketBase Create(IJSonObject json);

    public abstract string GetPacketAction();
}
