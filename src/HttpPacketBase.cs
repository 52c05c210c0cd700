/// <summary>
/// A request or reply of the game server protocol, named by its action.
/// </summary>
public class HttpPacketBase
{
    public string action_;
    public int error_code;

    /// <summary>
    /// The request's parameters as a query string.
    /// </summary>
    public virtual string GetRequire()
    {
        return "action=" + System.Uri.EscapeDataString(action_);
    }
}
