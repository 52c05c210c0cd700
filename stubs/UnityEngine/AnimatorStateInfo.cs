// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }

        public bool IsName(string name)
        {
            return state != null && (name == state || name == Animator.BaseLayer + state);
        }
    }
}
