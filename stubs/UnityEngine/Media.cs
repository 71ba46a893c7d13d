// Stand-in for Unity's engine: silent audio, particles and sprites.

namespace UnityEngine
{
    /// <summary>
    /// Silent: a source counts as playing until its clip's length has passed in real time.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        float startTime;

        public bool isPlaying => playing && clip != null && (loop || Engine.realTime - startTime < clip.length);

        public void Play()
        {
            playing = true;
            startTime = Engine.realTime;
        }

        public void Stop() => playing = false;
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Nothing is drawn, so playing has no effect.
    /// </summary>
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Sprite : Object
    {
    }
}
