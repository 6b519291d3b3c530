// Stand-in for Unity's audio: AudioClip, AudioSource and AudioListener hold the values the code
// sets; no sound is made. An active, enabled source counts as playing after Play() while it
// loops, or until its clip's length has passed in unscaled time, so code that waits for a sound
// to end goes on. AudioClip.Create makes a clip of a given length (others have length 0).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float clipLength;

        public float length
        {
            get { return clipLength; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.clipLength = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        float sourceVolume = 1f;
        bool playing;
        bool paused;
        float endTime;
        float pausedLeft;
        float oneShotEnd;

        public float volume
        {
            get { return sourceVolume; }
            set { sourceVolume = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    Stop();
                    return false;
                }
                float now = Time.unscaledTime;
                if (now < oneShotEnd)
                    return true;
                if (!playing || paused)
                    return false;
                if (clip == null || (!loop && now >= endTime))
                    playing = false;
                return playing;
            }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
                return;
            playing = true;
            paused = false;
            endTime = Time.unscaledTime + clip.length;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            oneShotEnd = 0f;
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            paused = true;
            pausedLeft = endTime - Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!paused)
                return;
            paused = false;
            endTime = Time.unscaledTime + pausedLeft;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled)
                return;
            oneShotEnd = Math.Max(oneShotEnd, Time.unscaledTime + clip.length);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}

namespace UnityEngine.Audio
{
    // Only imported by the code (src/CarController.cs); the namespace needs a type.
    public class AudioMixer : Object
    {
    }
}
