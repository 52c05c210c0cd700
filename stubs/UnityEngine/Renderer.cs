// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material _material;

        public Material sharedMaterial
        {
            get
            {
                if (_material == null)
                    _material = new Material();
                return _material;
            }
        }

        // Each renderer already has a material of its own here, so its instance is that one.
        public Material material
        {
            get { return sharedMaterial; }
        }
    }
}
