// Stand-in for UnityEngine.AudioSource: each sound started is printed with its clip name (the stand-in's speaker).
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;

        public AudioClip clip { get; set; }

        public float volume { get; set; }

        public bool loop { get; set; }

        public int priority { get; set; }

        public bool playOnAwake { get; set; }

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = true;
            Print(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Print(clip);
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public void UnPause()
        {
            playing = true;
        }

        // A clip is named after its Resources path; the last segment is the sound's name.
        static void Print(AudioClip clip)
        {
            string name = clip.name;
            Host.Print("Sound: " + name.Substring(name.LastIndexOf('/') + 1));
        }
    }
}
