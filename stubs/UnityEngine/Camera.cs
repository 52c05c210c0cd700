// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera in the scene.
        public static Camera main
        {
            get
            {
                foreach (GameObject root in EngineLoop.roots.ToArray())
                    foreach (Camera cam in root.GetComponentsInChildren<Camera>())
                        if (cam.enabled && cam.gameObject.activeInHierarchy)
                            return cam;
                return null;
            }
        }
    }
}
