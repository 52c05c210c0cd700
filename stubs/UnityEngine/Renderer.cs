// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material material;

        public Material sharedMaterial
        {
            get
            {
                if (material == null)
                    material = new Material();
                return material;
            }
        }
    }
}
