// Stand-in for Unity's AudioSource (UnityEngine): remembers what it was told to play; nothing sounds. Not the engine.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        // What is playing is runtime state: a clone starts silent.
        [NotCloned]
        internal bool playing;
        [NotCloned]
        internal AudioClip lastClip;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
            lastClip = clip;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            playing = true;
            lastClip = clip;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
