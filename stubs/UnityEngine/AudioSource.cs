// Stand-in for UnityEngine.AudioSource: each sound started is printed with its clip name (the stand-in's speaker).
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] bool paused;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public int priority { get; set; } = 128;

        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            Print(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) Print(clip);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!playing) return;
            playing = false;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            playing = true;
            paused = false;
        }

        // A clip is named after its Resources path; the last segment is the sound's name.
        static void Print(AudioClip clip)
        {
            string name = clip.name ?? "";
            Host.Print("Sound: " + name.Substring(name.LastIndexOf('/') + 1));
        }
    }
}
