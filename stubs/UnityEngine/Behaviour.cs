// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (owner != null && awoken && owner.activeInHierarchy)
                    EngineLoop.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        // Called once a frame while enabled and active; scripts get their Update message from here.
        internal virtual void FrameUpdate()
        {
        }
    }
}
