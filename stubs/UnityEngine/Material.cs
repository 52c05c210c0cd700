// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
    }
}
