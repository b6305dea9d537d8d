/*
 * Checks the speed levels LevelCreator computes from tracks written by Tones.Write. A track gives
 * one level per chunk read. Loading it whole with PrepareAll or with SerialPrepare, SerialNext and
 * SerialFinish must give the same data and range. A loud, many-tone passage must be far faster
 * than a quiet tone. The list filters are checked on small inputs.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace JalteBex.Tests
{
    public class LevelCreatorTests
    {
        [Fact]
        public void PrepareAllGivesOneSpeedLevelPerChunk()
        {
            var creator = new LevelCreator();
            creator.PrepareAll(Tones.Write(1, 1));

            // The same count as the engine's OnFFT events for a 2 s track: 705600 / 16384 ≈ 43,
            // plus 2, so 45 entries.
            Assert.Equal((int)(2 * 44100 * 8 / 16384) + 2, creator.Data.Count);
            Assert.Equal(creator.Data.Min(), creator.MinSpeed);
            Assert.Equal(creator.Data.Max(), creator.MaxSpeed);
        }

        [Fact]
        public void SerialStepsGiveTheSameLevelAsPrepareAll()
        {
            var file = Tones.Write(1, 1);
            var whole = new LevelCreator();
            whole.PrepareAll(file);

            var serial = new LevelCreator();
            serial.SerialPrepare(file);
            // SerialNext returns true once the track is read; SerialFinish comes only after that.
            while (!serial.SerialNext()) { }
            serial.SerialFinish();

            Assert.Equal(whole.Data, serial.Data);
            Assert.Equal(whole.MaxSpeed, serial.MaxSpeed);
            Assert.Equal(whole.MinSpeed, serial.MinSpeed);
        }

        [Fact]
        public void ALoudRichPassageIsFasterThanAQuietOne()
        {
            var creator = new LevelCreator();
            creator.PrepareAll(Tones.Write(1, 1));
            int half = creator.Data.Count / 2;

            // The quiet tone fills the first half, the loud one the second (a chunk each side of
            // the change is left out).
            float quiet = creator.Data.Skip(1).Take(half - 2).Max();
            // With 45 entries, half is 22: quiet covers entries 1 to 20 and loud covers entries 24
            // to 41.
            float loud = creator.Data.Skip(half + 2).Take(half - 4).Min();
            Assert.True(loud > 10 * quiet, $"loud {loud}, quiet {quiet}");
        }

        [Fact]
        public void FiltersShapeTheLevel()
        {
            var creator = new LevelCreator();

            // The expected values match each entry moving a tenth of the way from the previous
            // result: 10 + (20 − 10) / 10 = 11, then 11 + (20 − 11) / 10 = 11.9. With a factor of
            // 1 the input is returned unchanged.
            Assert.Equal(new List<float> { 10, 11, 11.9f }, creator.SoftFilter(10, new List<float> { 10, 20, 20 }));
            Assert.Equal(new List<float> { 10, 20 }, creator.SoftFilter(1, new List<float> { 10, 20 }));
            Assert.Equal(new List<float> { 2, 3 }, creator.SqrtFilter(new List<float> { 4, 9 }));
            // A negative entry gives NaN, not an exception.
            Assert.True(float.IsNaN(creator.SqrtFilter(new List<float> { -1 })[0]));
            // Cubes each entry while keeping its sign: 2 gives 8 and −1 gives −1.
            Assert.Equal(new List<float> { 8, -1 }, creator.PowFilter(new List<float> { 2, -1 }));
            // Maps the smallest entry to 0 and the largest to the given maximum: 2, 4 and 6 become
            // 0, 50 and 100.
            Assert.Equal(new List<float> { 0, 50, 100 }, creator.ScaleFilter(100, new List<float> { 2, 4, 6 }));
            // In place, and each window is the mean of the entries it holds.
            var data = new List<float> { 2, 2, 2 };
            Assert.Same(data, creator.AvgFilter(data, 1));
            Assert.Equal(new List<float> { 2, 2, 2 }, data);
        }
    }
}
