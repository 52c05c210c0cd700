// Stand-in for the Unity engine (UnityEngine): the host program sets the pointer and keys.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static bool anyKey { get; set; }
    }
}
