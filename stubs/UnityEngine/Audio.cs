// Stand-in for the Unity engine: sound kept as data; nothing is heard here.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples, channels, frequency;
        float[] data;
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool SetData(float[] values, int offsetSamples)
        {
            Array.Copy(values, 0, data, offsetSamples * channels, Math.Min(values.Length, data.Length - offsetSamples * channels));
            return true;
        }

        internal float Sample(int index, int channel) => data[index * channels + Math.Min(channel, channels - 1)];
    }

    public enum FFTWindow { BlackmanHarris }

    /// <summary>Plays from Play until the clip's length / pitch of game time has passed, or for good with loop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public float maxDistance = 500;
        float level = 1, startedAt;
        bool playing;

        public float volume { get => level; set => level = Mathf.Clamp01(value); }
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() { playing = false; }
        float Played => (Time.time - startedAt) * Math.Abs(pitch);
        public bool isPlaying => playing && clip != null && (loop || Played < clip.length);

        /// <summary>The magnitudes of the 2n samples at the play position through the window; zero while silent.</summary>
        public float[] GetSpectrumData(int n, int channel, FFTWindow window)
        {
            var spectrum = new float[n];
            if (!isPlaying) return spectrum;
            int size = 2 * n, start = (int)(Played * clip.frequency);
            for (int k = 0; k < n; k++)
            {
                double re = 0, im = 0;
                for (int j = 0; j < size; j++)
                {
                    int i = loop ? (start + j) % clip.samples : start + j;
                    if (i >= clip.samples) break;
                    double a = 2 * Math.PI * j / (size - 1);
                    double w = 0.35875 - 0.48829 * Math.Cos(a) + 0.14128 * Math.Cos(2 * a) - 0.01168 * Math.Cos(3 * a);
                    double s = clip.Sample(i, channel) * w, phase = 2 * Math.PI * k * j / size;
                    re += s * Math.Cos(phase);
                    im -= s * Math.Sin(phase);
                }
                spectrum[k] = (float)(Math.Sqrt(re * re + im * im) / size);
            }
            return spectrum;
        }
    }
}
