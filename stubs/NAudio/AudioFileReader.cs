// Stand-in for NAudio's AudioFileReader (package NAudio, whose codecs need Windows). This one hands
// the decoding to ffmpeg (mp3, wma and what else ffmpeg reads) and keeps the whole track in memory
// as 32-bit float stereo samples at 44.1 kHz.
using System;
using System.Diagnostics;
using System.IO;

namespace NAudio.Wave
{
    public class AudioFileReader : WaveStream, ISampleProvider
    {
        readonly byte[] data;
        readonly WaveFormat waveFormat = WaveFormat.CreateIeeeFloatWaveFormat(44100, 2);
        long position;

        public AudioFileReader(string fileName)
        {
            var info = new ProcessStartInfo("ffmpeg", "-v error -nostdin -i \"" + fileName + "\" -f f32le -ac 2 -ar 44100 pipe:1")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var ffmpeg = Process.Start(info))
            {
                var error = ffmpeg.StandardError.ReadToEndAsync();
                var output = new MemoryStream();
                ffmpeg.StandardOutput.BaseStream.CopyTo(output);
                ffmpeg.WaitForExit();
                if (ffmpeg.ExitCode != 0)
                    throw new InvalidDataException(error.Result.Trim());
                data = output.ToArray();
            }
        }

        public override WaveFormat WaveFormat
        {
            get { return waveFormat; }
        }

        public override long Length
        {
            get { return data.Length; }
        }

        public override long Position
        {
            get { lock (data) return position; }
            set { lock (data) position = Math.Max(0, Math.Min(value, data.Length)); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (data)
            {
                int read = (int)Math.Min(count, data.Length - position);
                Buffer.BlockCopy(data, (int)position, buffer, offset, read);
                position += read;
                return read;
            }
        }

        /// <summary>
        /// Reads up to count samples; returns how many were read.
        /// </summary>
        public int Read(float[] buffer, int offset, int count)
        {
            lock (data)
            {
                int read = (int)Math.Min(count, (data.Length - position) / 4);
                Buffer.BlockCopy(data, (int)position, buffer, offset * 4, read * 4);
                position += read * 4;
                return read;
            }
        }
    }
}
