using System.Collections.Generic;
using CodeTitans.JSon;

/// <summary>
/// Finds the factory and the handler of a reply by its "action".
/// </summary>
public class HttpDispatch
{
    private Dictionary<string, HttpPacketFactory> _factoryDict = new Dictionary<string, HttpPacketFactory>();
    private Dictionary<string, HttpHandleBase> _handleDict = new Dictionary<string, HttpHandleBase>();

    public void RegisterFactory(HttpPacketFactory factory)
    {
        _factoryDict[factory.GetPacketAction()] = factory;
    }

    public void RegisterHandle(HttpHandleBase handle)
    {
        _handleDict[handle.GetAction()] = handle;
    }

    /// <summary>
    /// Makes the reply's packet, with its error_code, and hands it to the action's handler.
    /// </summary>
    public bool Dispatch(string reply)
    {
        IJSonObject json = (new JSonReader()).ReadAsJSonObject(reply);
        string action = json["action"].StringValue;
        if (!_factoryDict.ContainsKey(action) || !_handleDict.ContainsKey(action))
        {
            Logger.Error("No packet factory or handler for action {0}", action);
            return false;
        }
        HttpPacketBase packet = _factoryDict[action].Create(json);
        packet.error_code = json.Contains("error_code") ? json["error_code"].Int32Value : 0;
        return _handleDict[action].Excute(packet);
    }
}
