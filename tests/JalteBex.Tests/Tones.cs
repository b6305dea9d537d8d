using System;
using System.IO;
using NAudio.Wave;

namespace JalteBex.Tests
{
    /// <summary>
    /// Writes test tracks as WAV files: stereo 44.1 kHz, a quiet single tone followed by a loud
    /// passage of many tones.
    /// </summary>
    static class Tones
    {
        public static string Write(double quietSeconds, double loudSeconds)
        {
            var path = Path.Combine(Path.GetTempPath(), "jaltebex-" + Guid.NewGuid() + ".wav");
            using (var writer = new WaveFileWriter(path, WaveFormat.CreateIeeeFloatWaveFormat(44100, 2)))
            {
                int quiet = (int)(quietSeconds * 44100), all = quiet + (int)(loudSeconds * 44100);
                for (int n = 0; n < all; n++)
                {
                    double t = n / 44100.0, v = 0;
                    if (n < quiet)
                        v = 0.02 * Math.Sin(2 * Math.PI * 220 * t);
                    else
                        for (int k = 1; k <= 12; k++)
                            v += 0.07 * Math.Sin(2 * Math.PI * 700 * k * t);
                    writer.WriteSample((float)v);
                    writer.WriteSample((float)v);
                }
            }
            return path;
        }
    }
}
