/*
 * Turns each spectrum the engine raises into one speed value, collecting them in Data and tracking
 * their extremes in MinSpeed and MaxSpeed. Subscribing in the constructor means either engine
 * loading path fills Data as it reads. The filter methods each take a list and return a reshaped
 * one, so callers can chain smoothing, square root, averaging, cubing and rescaling.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalteBex
{
    public class LevelCreator
    {
        public JalteBexEngine Engine;
        public List<float>      Data;

        /// <summary>
        /// Not read by SoftFilter, which takes its own parameter of the same name.
        /// </summary>
        public float Softness = 10;
        /// <summary>
        /// Starting values that the first speeds computed in Engine_OnFFT are compared against.
        /// </summary>
        public float MinSpeed = 1000f;
        public float MaxSpeed = 0f;

        public LevelCreator()
        {
            Data   = new List<float>();
            Engine = new JalteBexEngine();
            Engine.OnFFT += Engine_OnFFT;
        }

        public void PrepareAll(String MP3_Name)
        {
            Engine.Prepare(MP3_Name);
        }

        public void SerialPrepare(string MP3_Name)
        {
            Engine.Serial_Prepare(MP3_Name);
        }

        public bool SerialNext()
        {
            return Engine.Serial_ReadNextPart();
        }
        public void SerialFinish()
        {
            Engine.Serial_Init();
        }

        /// <summary>
        /// Sums the lower 128 bins weighted by log10(i + 1): bin 0 counts zero, bin 9 counts 1, bin
        /// 99 counts 2, so higher bins weigh more; the spectrum needs at least 128 entries.
        /// </summary>
        void Engine_OnFFT(object sender, onFFT_Args e)
        {
            var speedLevel = 0f;

            for (int i = 0; i < 128; i++)
            {
                speedLevel += e.FFT[i] * (float)Math.Log10(i + 1);
            }


            if (speedLevel > MaxSpeed) MaxSpeed = speedLevel;
            if (speedLevel < MinSpeed) MinSpeed = speedLevel;

            Data.Add(speedLevel);
        }




        /// <summary>
        /// Each output moves 1/Softness of the way from the previous output toward the input:
        /// previous 10, input 20, Softness 10 gives 11. Data needs at least one entry, and Softness
        /// 1 copies the input.
        /// </summary>
        public List<float> SoftFilter(float Softness, List<float> Data)
        {
            List<float> new_data = new List<float>();
            new_data.Add(Data[0]);

            for (int i = 1; i < Data.Count; i++)
            {
                var val = new_data[i - 1] - (new_data[i - 1] - Data[i]) / Softness;
                new_data.Add(val);
            }
            return new_data;
        }

        /// <summary>
        /// Negative inputs give NaN.
        /// </summary>
        public List<float> SqrtFilter(List<float> Data)
        {
            List<float> new_data = new List<float>();

            for (int i = 0; i < Data.Count; i++)
            {
                var val = (float)Math.Sqrt(Data[i]);
                new_data.Add(val);
            }
            return new_data;
        }

        /// <summary>
        /// Example with Samples 1 on [3, 6, 9]: 4.5, 6, 7.5. The list returned is the same one
        /// passed in.
        /// </summary>
        public List<float> AvgFilter(List<float> Data, int Samples)
        {
            // Writes in place, but each window averages the values as they came in, over the
            // entries it holds (fewer at the ends).
            var source = new List<float>(Data);
            for (int i = -Samples; i < Data.Count + Samples; i++)
            {
                float sum = 0;
                int count = 0;
                for (int j = i - Samples; j <= i + Samples; j++)
                {
                    if (j >= 0 && j < Data.Count)
                    {
                        sum += source[j];
                        count++;
                    }
                }
                if (i >= 0 && i < Data.Count)
                    Data[i] = sum / count;
            }
            return Data;
        }

        /// <summary>
        /// Cubing keeps the sign and widens the gap between large and small values.
        /// </summary>
        public List<float> PowFilter(List<float> Data)
        {
            List<float> output = new List<float>();

            for (int i = 0; i < Data.Count; i++)
            {
                var val = (float)Math.Pow(Data[i],3);
                output.Add(val);
            }

            return output;
        }
        /// <summary>
        /// Maps the minimum to 0 and the maximum to Max linearly: min 2, max 6, Max 100 gives scale
        /// 25, so 4 becomes 50. If every value is equal the scale is infinite and outputs are NaN;
        /// an empty list throws from Max().
        /// </summary>
        public List<float> ScaleFilter(int Max, List<float> data)
        {
            float max = data.Max();
            float min = data.Min();

            List<float> output = new List<float>();

            var m_scale = Max / (max - min);

            for (int i = 0; i < data.Count; i++)
            {
                var val = (data[i] - min) * m_scale;
                output.Add(val);
            }

            return output;
        }
    }
}
