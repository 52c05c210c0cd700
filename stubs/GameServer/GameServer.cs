// Stand-in for the game's server: answers the game's requests (GET ?action=...) with a JSON reply.
using System;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

/// <summary>
/// Answers "currentTime" with the machine's clock, and any other action with a non-zero error_code.
/// </summary>
public class GameServer
{
    private HttpListener _listener;

    /// <summary>
    /// Listens on the prefix, e.g. http://127.0.0.1:8686/, until Stop.
    /// </summary>
    public void Start(string prefix)
    {
        _listener = new HttpListener();
        _listener.Prefixes.Add(prefix);
        _listener.Start();
        Task.Run(Serve);
    }

    public void Stop()
    {
        _listener.Close();
    }

    /// <summary>
    /// The JSON reply to a request of the action; the time is read at each call.
    /// </summary>
    private static string Reply(string action)
    {
        if (action == "currentTime")
        {
            return "{\"action\":\"currentTime\",\"error_code\":0,\"time\":" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "}";
        }
        return "{\"action\":" + JsonSerializer.Serialize(action) + ",\"error_code\":1}";
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            try
            {
                byte[] body = Encoding.UTF8.GetBytes(Reply(context.Request.QueryString["action"] ?? ""));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (HttpListenerException e)
            {
                Console.Error.WriteLine("Reply failed: " + e.Message);
            }
        }
    }
}
