/*
 * Decodes an audio file with NAudio's AudioFileReader, passes its floats two at a time to sa, and
 * after each block of up to 4096 floats stores the array that sa.GetFFTResults fills and raises
 * OnFFT with it. Loading runs either in one pass (the filename constructor or Prepare) or step by
 * step: Serial_Prepare, then Serial_ReadNextPart until it returns true, then Serial_Init. Both
 * paths end by rewinding the reader and handing it to the shared WaveOut, which the playback
 * methods drive. getFFT and getSamples map the WaveOut position onto the stored arrays and
 * samples.
 */
using System;
using System.Collections.Generic;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Sample_NAudio;

namespace JalteBex
{
    public class onFFT_Args : EventArgs
    {
        /// <summary>
        /// The same array instance the engine keeps in fft_data, so changes a handler makes also
        /// show up in later getFFT results.
        /// </summary>
        public float[] FFT;
        /// <summary>
        /// Reader position in bytes after the block, and the reader's total length in bytes, so
        /// Position / Length gives loading progress.
        /// </summary>
        public long Position;
        public long Length;
        
        public onFFT_Args()
        {

        }
    }

    public class JalteBexEngine:IDisposable
    {
        public event EventHandler<onFFT_Args> OnFFT;

        WaveBuffer waveBuffer;
        WaveOut waveOut;
        AudioFileReader reader;
         
        SampleAggregator sa = new SampleAggregator(fftResolution);
        /// <summary>
        /// Filled with every decoded float only when LoadSamples is true as a one-pass load starts;
        /// serial loading never fills it, and getSamples reads from it.
        /// </summary>
        public List<float> Samples;
        public long Length()
        {
            return total;
        }
        public long Position()
        {
            return waveOut.GetPosition();
        }
        /// <summary>
        /// One entry per read block, in file order; getFFT picks among them by playback progress.
        /// </summary>
        List<float[]> fft_data = new List<float[]>();

        /// <summary>
        /// Reader length in bytes, the denominator for progress in getFFT and getSamples.
        /// </summary>
        long total = 0;
        public long ReaderPos = 0;
        public bool LoadSamples = false;

        /// <summary>
        /// Length of each stored spectrum array and of the zero array getFFT returns at the end.
        /// </summary>
        const int fftResolution = 256;


        public JalteBexEngine(string filename)
        {
            waveOut = new WaveOut();
            LoadLevel(filename);
        }
 
        public JalteBexEngine()
        {
            waveOut = new WaveOut();
        }

        public void Prepare(string mp3)
        {
            LoadLevel(mp3);
        }

        public void Serial_Prepare(string filename)
        {
            reader = new AudioFileReader(filename);
            total = reader.Length;
        }

        public bool Serial_ReadNextPart()
        {
            // 16384 bytes hold 4096 floats, matching the count asked of the reader.
            waveBuffer = new WaveBuffer(16384);
            // The float overload returns a count of floats, not bytes; zero means the end of the
            // stream.
            int bytesRead = reader.Read(waveBuffer.FloatBuffer, 0, 4096);
            // Steps two floats at a time, passing each pair to sa as one call.
            for (int i = 0; i < bytesRead; i += 2)
                sa.Add(waveBuffer.FloatBuffer[i], waveBuffer.FloatBuffer[i + 1]);

            float[] fft = new float[fftResolution];
            sa.GetFFTResults(fft);
            fft_data.Add(fft);
            // A spectrum is stored and raised even for the final zero-length read, so each load
            // ends with one extra entry.
            if (OnFFT != null)
                OnFFT(this, new onFFT_Args() { FFT = fft, Position = reader.Position, Length = total });

            ReaderPos = reader.Position;
            // True once the reader is exhausted; callers loop until then and afterwards call
            // Serial_Init.
            return bytesRead==0;
        }

        public void Serial_Init()
        {
            // Rewinds because reading for analysis left the reader at its end, and WaveOut plays
            // from the current position.
            reader.Position = 0;
            waveOut.Init(reader);
        }

        void LoadLevel(string filename)
        {
            reader = new AudioFileReader(filename);
            total = reader.Length;

            // Samples is replaced only when LoadSamples is set; otherwise it keeps any earlier
            // list or stays null.
            if (LoadSamples)
                Samples = new List<float>();

            int bytesRead;

            do
            {
                waveBuffer = new WaveBuffer(16384);
                bytesRead = reader.Read(waveBuffer.FloatBuffer, 0, 4096);
                for (int i = 0; i < bytesRead; i += 2)
                {
                    if (LoadSamples)
                    {
                        Samples.Add(waveBuffer.FloatBuffer[i]);
                        Samples.Add(waveBuffer.FloatBuffer[i + 1]);
                    }
                    sa.Add(waveBuffer.FloatBuffer[i], waveBuffer.FloatBuffer[i + 1]);
                }
  
                float[] fft = new float[fftResolution];
                sa.GetFFTResults(fft);
                fft_data.Add(fft);
                if (OnFFT != null)
                    OnFFT(this, new onFFT_Args() { FFT = fft, Position = reader.Position, Length = total });
                
            } while (bytesRead != 0);

            // As in Serial_Init, rewinding lets playback start at the beginning of the file.
            reader.Position = 0;
            waveOut.Init(reader);
        }

        public void Play()
        {
            waveOut.Play();
        }
        public void Stop()
        {
            waveOut.Stop();
        }

        public void Pause()
        {
            waveOut.Pause();

        }

        public void setVolume(float volume)
        {
            waveOut.Volume = volume;
        }

        public bool isPaused()
        {
            return waveOut.PlaybackState == NAudio.Wave.PlaybackState.Paused;
        }

        public void Dispose()
        {
            // Stops first so WaveOut is no longer pulling from the reader when both are released.
            Stop();
            waveOut.Dispose();
            if (reader != null) reader.Dispose();
            fft_data = null;
            Samples = null;
        }

        public float[] getFFT()
        {
            var F = new float[fftResolution];

            // Example: position 5000 of total 20000 gives progress 25; with 200 stored spectra the
            // index is 200 / 100 × 25 = 50.
            var progress = 100 * ((float)Position() / total);
            // At or past the end, the zero-filled array is returned instead.
            if (progress < 100)
            {
                F = fft_data[(int)(fft_data.Count / 100f * progress)];
            }
            return F;
        }



        /// <summary>
        /// Copies count samples starting at the index that matches playback progress, leaving
        /// entries past the end of Samples at zero; needs LoadSamples to have been true during a
        /// one-pass load.
        /// </summary>
        public float[] getSamples(int count)
        {
            var data = new float[count];

            var progress = 100 * ((float)Position() / total);

            if (progress < 100)
            {
                for (int i = 0; i < count; i++)
                {
                    var pos = i + (int)(Samples.Count / 100f * progress);
                    if (Samples.Count > pos)
                        data[i] = Samples[pos];
                }
            }
            return data;
        }
    }
}
