/*
 * Runs JalteBexEngine on WAV tracks from Tones.Write, which have a quiet stretch and then a loud
 * one. It loads a track either in one Prepare call or in Serial steps, and counts the OnFFT events
 * raised while reading. It then plays the track, pauses it and checks the position, the samples
 * and the spectrum, using real sleeps. A last case checks the error thrown for a file the decoder
 * cannot read.
 */
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace JalteBex.Tests
{
    public class JalteBexEngineTests
    {
        // 1 s of 32-bit float stereo at 44.1 kHz, as the engine reads every file.
        const long BytesPerSecond = 44100 * 8;

        [Fact]
        public void PrepareLoadsTheTrackAndPlaybackDrivesTheDevice()
        {
            var file = Tones.Write(1, 1);
            var engine = new JalteBexEngine { LoadSamples = true };
            var events = new List<onFFT_Args>();
            engine.OnFFT += (s, e) => events.Add(e);

            engine.Prepare(file);

            // Tones.Write(1, 1) is 2 s long, so Length is 2 × 352800 = 705600 bytes. That is
            // 705600 / 16384 ≈ 43 chunks, so 45 events are expected.
            Assert.Equal(2 * BytesPerSecond, engine.Length());
            // 4096 floats (16384 bytes) a chunk, and one more event for the read that ends it.
            Assert.Equal((int)(2 * BytesPerSecond / 16384) + 2, events.Count);
            Assert.All(events, e => Assert.Equal(256, e.FFT.Length));
            Assert.Equal(engine.Length(), events[events.Count - 1].Position);
            Assert.Equal(2 * 2 * 44100, engine.Samples.Count);
            Assert.Equal(0, engine.Position());

            engine.setVolume(0.5f);
            engine.Play();
            Thread.Sleep(1200);
            // After 1.2 s of play the position is past the quiet first second, between 352800 and
            // 705600 bytes.
            Assert.InRange(engine.Position(), BytesPerSecond, 2 * BytesPerSecond);
            // Past the quiet second the window holds the loud passage.
            Assert.Contains(engine.getSamples(1024), v => System.Math.Abs(v) > 0.1f);
            Assert.Contains(engine.getFFT(), v => v > 0.01f);

            engine.Pause();
            Assert.True(engine.isPaused());
            // While paused the position must not move, even after time passes.
            var paused = engine.Position();
            Thread.Sleep(100);
            Assert.Equal(paused, engine.Position());

            engine.Play();
            Assert.False(engine.isPaused());
            Thread.Sleep(1200);
            // At the end the device stops and the spectrum is zeroed.
            Assert.Equal(engine.Length(), engine.Position());
            Assert.All(engine.getFFT(), v => Assert.Equal(0f, v));

            engine.Dispose();
            // Dispose releases the kept samples.
            Assert.Null(engine.Samples);
        }

        [Fact]
        public void ConstructorWithAFileNameLoadsTheTrack()
        {
            var engine = new JalteBexEngine(Tones.Write(0, 0.5));
            // Half a second of loud tones gives 352800 / 2 = 176400 bytes.
            Assert.Equal(BytesPerSecond / 2, engine.Length());
            Assert.Null(engine.Samples);
            engine.Dispose();
        }

        [Fact]
        public void LoadingInStepsReadsEachChunkThenRewinds()
        {
            var engine = new JalteBexEngine();
            int events = 0;
            engine.OnFFT += (s, e) => events++;

            engine.Serial_Prepare(Tones.Write(0.5, 0.5));
            long last = engine.ReaderPos;
            int steps = 0;
            bool done;
            do
            {
                // Each step must move ReaderPos forward unless it reports the end. Each step
                // raises exactly one OnFFT event.
                done = engine.Serial_ReadNextPart();
                steps++;
                Assert.True(done || engine.ReaderPos > last);
                last = engine.ReaderPos;
            } while (!done);

            Assert.Equal(engine.Length(), engine.ReaderPos);
            Assert.Equal(steps, events);
            // Serial_Init is called after the last step and before Play, to make ready for
            // playback what the steps have read.
            engine.Serial_Init();
            engine.Play();
            Thread.Sleep(200);
            // After 200 ms of a 1 s track, playback is past the start but not yet at the end.
            Assert.InRange(engine.Position(), 1, engine.Length() - 1);
            engine.Dispose();
        }

        [Fact]
        public void AFileThatCannotBeDecodedThrowsWithTheDecodersMessage()
        {
            var file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, "not audio");
            var error = Assert.ThrowsAny<System.Exception>(() => new JalteBexEngine().Prepare(file));
            // The decoder's own message has to come through in the thrown exception.
            Assert.Contains("Invalid data", error.Message);
        }
    }
}
