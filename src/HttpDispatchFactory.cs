/// <summary>
/// The game's dispatch: the packet factories and handlers of the server replies it understands.
/// </summary>
public class HttpDispatchFactory : IHttpDispatchFactory
{
    public HttpDispatch Create(HttpSession session)
    {
        HttpDispatch dispatch = new HttpDispatch();
        dispatch.RegisterFactory(new SyncTimePktFactory());
        dispatch.RegisterHandle(new SyncTimeHandle());
        return dispatch;
    }
}
