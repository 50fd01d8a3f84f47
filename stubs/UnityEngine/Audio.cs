// Stand-in for Unity's AudioClip and AudioSource: no audio device; a clip "plays" for its length
// in real time and the engine reports each clip that starts playing.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        // The length comes from the wav header: data bytes / (rate * channels * bytes per sample).
        internal static AudioClip FromWav(string name, byte[] wav)
        {
            int channels = BitConverter.ToInt16(wav, 22), rate = BitConverter.ToInt32(wav, 24), bits = BitConverter.ToInt16(wav, 34);
            int pos = 12, data = 0;
            while (pos + 8 <= wav.Length)
            {
                int size = BitConverter.ToInt32(wav, pos + 4);
                if (wav[pos] == 'd' && wav[pos + 1] == 'a' && wav[pos + 2] == 't' && wav[pos + 3] == 'a') { data = size; break; }
                pos += 8 + size;
            }
            return new AudioClip { name = name, length = (float)data / (rate * channels * (bits / 8)) };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float m_until = -1f;

        public bool isPlaying { get { return m_until >= 0 && (loop || Time.realtimeSinceStartup < m_until); } }

        public void Play()
        {
            if (clip == null) return;
            m_until = Time.realtimeSinceStartup + clip.length;
            Engine.PlayedSound(clip);
        }
        public void Stop() { m_until = -1f; }
        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null) return;
            m_until = Math.Max(m_until, Time.realtimeSinceStartup + oneShot.length);
            Engine.PlayedSound(oneShot);
        }
    }
}
