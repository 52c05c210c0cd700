// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
namespace UnityEngine
{
    // Legacy animation: plays its default clip until stopped.
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public Animation()
        {
        }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
