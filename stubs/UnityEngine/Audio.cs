// Stand-in for Unity's engine: AudioSource and AudioListener. A sound device is not rebuilt;
// the source keeps the state its calls change.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>
        /// The last clip started; a null clip plays nothing, as Unity only logs it.
        /// </summary>
        public AudioClip lastClip { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            lastClip = clip;
            playing = true;
            paused = false;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            paused = playing;
            playing = false;
        }

        public void UnPause()
        {
            playing = playing || paused;
            paused = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
