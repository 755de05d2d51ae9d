// Stand-in for Unity's assets and audio (UnityEngine.Resources, Sprite, TextAsset, AudioClip, AudioSource): no art, no sound device.

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { objName = name; }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { objName = name; }
    }

    public static class Resources
    {
        /// <summary>There is no art: a Sprite load gives a blank Sprite named after the path; other types are not found.</summary>
        public static T Load<T>(string path) where T : Object =>
            typeof(T) == typeof(Sprite) ? (T)(Object)new Sprite(path) : null;
    }

    /// <summary>Plays nothing; records each play in Host.Sounds as "clip volume".</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        static void Record(AudioClip c, float v)
        {
            string line = (c != null ? c.name : "(none)") + " " + v.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
            Host.Sounds.Add(line);
        }
        public void Play() { isPlaying = true; Record(clip, volume); }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) => Record(c, volume * volumeScale);
        public void Stop() { isPlaying = false; }
    }
}
