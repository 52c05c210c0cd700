// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
using System;

namespace UnityEngine
{
    // One layer of named states. A state's normalized time grows by deltaTime / length and is not
    // clamped; when it passes 1 the events set for that state ("state:method,...") are sent.
    public class Animator : Behaviour
    {
        internal const string BaseLayer = "Base Layer.";

        public float length = 1f;
        public string events = string.Empty;

        private string state;
        private float normalizedTime;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateName.StartsWith(BaseLayer) ? stateName.Substring(BaseLayer.Length) : stateName;
            this.normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if ((stateName == state || stateName == BaseLayer + state) && float.IsNegativeInfinity(normalizedTime))
                return;
            Play(stateName, layer, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, normalizedTime);
        }

        internal override void FrameUpdate()
        {
            if (state == null)
                return;
            string playing = state;
            float before = normalizedTime;
            normalizedTime += Time.deltaTime / length;
            if (before >= 1f || normalizedTime < 1f)
                return;
            foreach (string pair in events.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(':');
                if (parts[0] == playing)
                    gameObject.SendMessage(parts[1]);
            }
        }
    }
}
