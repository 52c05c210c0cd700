using System;
using UnityEngine;

/// <summary>
/// Game clock: the server time from the last SetGameTime, advanced by the engine's real time; the
/// machine's clock until the first sync.
/// </summary>
public class Clock : Singleton<Clock>
{
    private long _serverSeconds;
    private float _syncRealtime;
    private bool _synchronized;

    public void SetGameTime(int timestamp)
    {
        _serverSeconds = timestamp;
        _syncRealtime = Time.realtimeSinceStartup;
        _synchronized = true;
    }

    public bool IsTimeSynchronized()
    {
        return _synchronized;
    }

    public long seconds
    {
        get
        {
            if (!_synchronized)
            {
                return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }
            return _serverSeconds + (long)(Time.realtimeSinceStartup - _syncRealtime);
        }
    }

    public DateTime dateTime
    {
        get { return Utils.UnixEpoch.AddSeconds(seconds).ToLocalTime(); }
    }
}
