// Stand-in for the Unity engine (UnityEngine): there is no sound device, so a clip played is logged.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + clip.name);
        }
    }
}
