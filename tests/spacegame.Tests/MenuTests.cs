/*
 * Starts the game through GameRun with chosen save files, drives the menu with clicks and keys,
 * and checks the window and the files it writes. Clicking (500, 540) first is how every test gets
 * to the menu. Saving is asynchronous, so tests poll with GameRun.WaitFor until a file shows the
 * expected state, and only then assert. Setting reads one value back from Settings.xml.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace spacegame.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Re-reads the file on each call, so it can be polled. The lazy match takes the first
        /// "&lt;name&gt;" up to the next "&lt;/": with "&lt;DIFFICULTY&gt;4&lt;/DIFFICULTY&gt;" and
        /// name DIFFICULTY it gives "4". With no match the group value is "", and "." stops at a
        /// newline.
        /// </summary>
        static string Setting(GameRun game, string name)
        {
            return Regex.Match(game.Read("Settings.xml"), "<" + name + ">(.*?)</").Groups[1].Value;
        }

        [Fact]
        public void StartReadsTheSettingsAndContinueOpensTheMenu()
        {
            // RESOLUTION 1 is shown as 1280x720 below.
            using (var game = new GameRun("Settings.xml", "<Settings><RESOLUTION>1</RESOLUTION><LASTSHIP>0</LASTSHIP><DIFFICULTY>4</DIFFICULTY><VSYNC>true</VSYNC></Settings>"))
            {
                Assert.Equal("RhythmShooter", game.Title);
                Assert.Equal(new[] { 1280, 720 }, game.Size);
                // Before the click, no weapons file has been written.
                Assert.Equal("", game.Read("ShipWeapons.xml"));

                game.Click(500, 540);
                // Building the menu saves both files.
                GameRun.WaitFor(() => game.Read("ShipWeapons.xml") != "");
                Assert.Equal("0", Setting(game, "LASTSHIP"));
                Assert.Equal("4", Setting(game, "DIFFICULTY"));
            }
        }

        [Fact]
        public void ABrokenSettingsFileGivesTheDefaults()
        {
            // Both files are unreadable: a cut-off settings document and a weapons file that is
            // not XML.
            using (var game = new GameRun("Settings.xml", "<Settings><RESOLUTION>1", "ShipWeapons.xml", "broken"))
            {
                // The fallback resolution differs from the 1280x720 that RESOLUTION 1 gives.
                Assert.Equal(new[] { 1280, 1024 }, game.Size);
                game.Click(500, 540);
                // The closing tag shows that the rewrite has finished before any value is read.
                GameRun.WaitFor(() => game.Read("Settings.xml").Contains("</Settings>"));
                Assert.Equal("1", Setting(game, "LASTSHIP"));
                // The rewritten weapons file holds default slots of type 2.
                Assert.Contains("<WeapType>2</WeapType>", game.Read("ShipWeapons.xml"));
            }
        }

        [Fact]
        public void TheDifficultyPickerOffersHardOnlyOnceUnlockedAndQuitEnds()
        {
            // The same clicks run twice: once with no achievements and once with HARD unlocked.
            foreach (var unlocked in new[] { false, true })
                using (var game = new GameRun("data.xml", unlocked ? GameRun.Achievements("HARD") : GameRun.Achievements()))
                {
                    game.Click(500, 540);
                    // "<" twice from Normal: Easy, then the last level offered.
                    game.Click(95, 510);
                    game.Click(95, 510);
                    // Settings and back builds the menu again, which saves.
                    game.Click(200, 390);
                    game.Click(200, 650);
                    // When locked, the second "<" wraps back to 2, so the wait ends at once. When
                    // unlocked, it waits until the saved value has left 2.
                    GameRun.WaitFor(() => Setting(game, "DIFFICULTY") != "2" || !unlocked);
                    Assert.Equal(unlocked ? "3" : "2", Setting(game, "DIFFICULTY"));
                    // The same position, now on the rebuilt menu, must end the process within the
                    // Exited timeout.
                    game.Click(200, 650);
                    Assert.True(game.Exited(10));
                }
        }

        [Fact]
        public void UnlocksListsTheAchievementsWrittenOnTheFirstRun()
        {
            // With no files given, the game starts from nothing and writes data.xml itself.
            using (var game = new GameRun())
            {
                game.Click(500, 540);
                game.Click(200, 150);
                Assert.Contains("Rhythm MASTER", game.Read("data.xml"));
                Assert.Contains("<NeedValue>100000</NeedValue>", game.Read("data.xml"));
            }
        }

        [Fact]
        public void BattleshipsSelectsTheShipOnceUnlocked()
        {
            using (var game = new GameRun("data.xml", GameRun.Achievements("???")))
            {
                game.Click(500, 540);
                game.Click(200, 230);
                game.Click(120, 120);
                game.Click(200, 650);
                // LASTSHIP has to change to 0; the defaults in the test above give 1.
                GameRun.WaitFor(() => Setting(game, "LASTSHIP") == "0");
            }
        }

        [Fact]
        public void EachSettingsPickerWritesItsSettingAndResolutionAppliesAtOnce()
        {
            using (var game = new GameRun())
            {
                game.Click(500, 540);
                game.Click(200, 390);
                // The five pickers sit 80 pixels apart at x = 400. The first, resolution, resizes
                // the window before anything is saved.
                game.Click(400, 150);
                Assert.Equal(new[] { 1366, 768 }, game.Size);
                game.Click(400, 230);
                game.Click(400, 310);
                game.Click(400, 390);
                game.Click(400, 470);
                game.Click(200, 650);
                // The resolution picked above is stored as 4; the other four pickers each flip or
                // lower one value.
                GameRun.WaitFor(() => Setting(game, "RESOLUTION") == "4");
                Assert.Equal("false", Setting(game, "VSYNC"));
                Assert.Equal("false", Setting(game, "USE_PARTICLES"));
                Assert.Equal("0.5", Setting(game, "PARTICLES_INTENSY"));
                Assert.Equal("false", Setting(game, "USE_BLOOM"));
            }
        }

        [Fact]
        public void AltEnterSwitchesFullScreen()
        {
            using (var game = new GameRun())
            {
                // Each Alt+Enter toggles the mode. The width leaving 1280 and then coming back
                // shows both switches.
                game.Keys("alt", "Return");
                GameRun.WaitFor(() => game.Size[0] != 1280);
                game.Keys("alt", "Return");
                GameRun.WaitFor(() => game.Size[0] == 1280);
            }
        }
    }
}
