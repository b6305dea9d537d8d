// Stand-in for NAudio's WaveOut (package NAudio.WinMM, an audio device through winmm.dll). It makes
// no sound: while playing it takes the provider's bytes at the format's AverageBytesPerSecond, so
// GetPosition moves on in real time, and it stops when the provider has nothing more to give.
using System;
using System.Diagnostics;
using System.Threading;

namespace NAudio.Wave
{
    public class WaveOut : IDisposable
    {
        IWaveProvider provider;
        Timer timer;
        readonly Stopwatch clock = new Stopwatch();
        long position;
        double due;

        public float Volume { get; set; } = 1f;
        public PlaybackState PlaybackState { get; private set; }

        public void Init(IWaveProvider waveProvider)
        {
            provider = waveProvider;
            position = 0;
        }

        public void Play()
        {
            lock (clock)
            {
                PlaybackState = PlaybackState.Playing;
                clock.Restart();
                if (timer == null)
                    timer = new Timer(Tick, null, 10, 10);
            }
        }

        public void Pause()
        {
            lock (clock)
                if (PlaybackState == PlaybackState.Playing)
                    PlaybackState = PlaybackState.Paused;
        }

        public void Stop()
        {
            lock (clock)
            {
                PlaybackState = PlaybackState.Stopped;
                position = 0;
                due = 0;
            }
        }

        /// <summary>
        /// Bytes of the provider's format played so far.
        /// </summary>
        public long GetPosition()
        {
            lock (clock) return position;
        }

        void Tick(object state)
        {
            lock (clock)
            {
                if (PlaybackState != PlaybackState.Playing) return;
                var format = provider.WaveFormat;
                due += clock.Elapsed.TotalSeconds * format.AverageBytesPerSecond;
                clock.Restart();
                int count = (int)due / format.BlockAlign * format.BlockAlign;
                if (count == 0) return;
                due -= count;
                int read = provider.Read(new byte[count], 0, count);
                position += read;
                if (read == 0)
                    PlaybackState = PlaybackState.Stopped;
            }
        }

        public void Dispose()
        {
            Stop();
            if (timer != null) timer.Dispose();
        }
    }
}
