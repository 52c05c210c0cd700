// Stand-in for the Umeng analytics SDK: there is no analytics service here, so each event is logged.
namespace Umeng
{
    public static class Analytics
    {
        public static void SetLogEnabled(bool value)
        {
            UnityEngine.Debug.Log("Umeng log enabled: " + value);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            UnityEngine.Debug.Log("Umeng start: " + appKey + " channel " + channelId);
        }
    }
}
