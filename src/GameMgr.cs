using UnityEngine;

public class GameMgr : MonoBehaviour
{
    /// <summary>
    /// Calendar days, local time, from the unix timestamp to the clock's now; 0 is the same day.
    /// </summary>
    public static int DiffDay(int timestamp)
    {
        System.DateTime then = Utils.UnixEpoch.AddSeconds(timestamp).ToLocalTime();
        return (Clock.Instance.dateTime.Date - then.Date).Days;
    }
}
