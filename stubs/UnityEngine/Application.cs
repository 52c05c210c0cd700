// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying
        {
            get { return true; }
        }

        public static string loadedLevelName { get; private set; }

        public static string persistentDataPath
        {
            get
            {
                string path = System.Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(path) ? System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "save") : path;
            }
        }

        // There are no scenes: the objects not kept by DontDestroyOnLoad go at the end of the frame.
        public static void LoadLevel(string name)
        {
            EngineLoop.DestroyScene();
            loadedLevelName = name;
        }

        public static void Quit()
        {
            EngineLoop.quitRequested = true;
        }
    }
}
