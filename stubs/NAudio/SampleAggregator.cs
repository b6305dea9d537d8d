// Stand-in for SampleAggregator of the NAudio samples (outside code, not served as a package): it
// keeps the last bufferSize samples and gives the magnitudes of their spectrum, computed by
// NAudio's FastFourierTransform.
using System;
using NAudio.Dsp;

namespace Sample_NAudio
{
    public class SampleAggregator
    {
        readonly float[] window;
        readonly int m;
        int next;

        public SampleAggregator(int bufferSize)
        {
            window = new float[bufferSize];
            m = (int)Math.Log(bufferSize, 2.0);
        }

        /// <summary>
        /// Puts one stereo sample, mixed to mono, into the window.
        /// </summary>
        public void Add(float left, float right)
        {
            window[next] = (left + right) / 2;
            next = (next + 1) % window.Length;
        }

        /// <summary>
        /// Writes the magnitude of each frequency bin of the window into fftBuffer.
        /// </summary>
        public void GetFFTResults(float[] fftBuffer)
        {
            var data = new Complex[window.Length];
            for (int i = 0; i < window.Length; i++)
                data[i].X = window[(next + i) % window.Length];
            FastFourierTransform.FFT(true, m, data);
            for (int i = 0; i < fftBuffer.Length && i < data.Length; i++)
                fftBuffer[i] = (float)Math.Sqrt(data[i].X * data[i].X + data[i].Y * data[i].Y);
        }
    }
}
