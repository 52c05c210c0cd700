// Stand-in for the Android side reached through Unity's Java bridge (UnityEngine.AndroidJava*).
namespace UnityEngine
{
    // Only "com.unity3d.player.UnityPlayer" is here; its currentActivity is the game's activity.
    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public override T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)UnityPlayerActivity.Current;
            return base.GetStatic<T>(fieldName);
        }
    }
}
