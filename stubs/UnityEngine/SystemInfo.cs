// Stand-in for the Unity engine (UnityEngine): a fixed device id per machine.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(System.Environment.MachineName));
                return System.Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
