using System;
using System.Net.Http;

/// <summary>
/// Sends request packets to the game server and hands each reply to its dispatch.
/// </summary>
public class HttpSession
{
    private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    private string _url;

    public HttpDispatch Dispatch { get; private set; }

    public HttpSession(string url, IHttpDispatchFactory factory)
    {
        _url = url;
        Dispatch = factory.Create(this);
    }

    /// <summary>
    /// Sends the request and waits for the reply; when the server can't be reached, closes the busy
    /// window so the game goes on without the reply.
    /// </summary>
    public bool Send(HttpPacketBase packet)
    {
        string reply;
        try
        {
            reply = _client.GetStringAsync(_url + "?" + packet.GetRequire()).GetAwaiter().GetResult();
        }
        catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException)
        {
            Logger.Error("Request {0} to {1} failed: {2}", packet.action_, _url, e.Message);
            BusyWindow.Instance.Close();
            return false;
        }
        return Dispatch.Dispatch(reply);
    }
}
