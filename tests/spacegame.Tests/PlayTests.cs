/*
 * Plays songs from the menu using the Easy settings and checks the Play_Info record that the
 * results write into Settings.xml. PlayFromTheMenu opens the song picker and passes it a song, or
 * null to cancel. The caller owns the returned GameRun and disposes it. Play pulls the record back
 * out, giving "" until one exists, so tests can poll for it.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace spacegame.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// DIFFICULTY 1 here is what the results record as Diff.
        /// </summary>
        const string Easy = "<Settings><RESOLUTION>0</RESOLUTION><LASTSHIP>1</LASTSHIP><DIFFICULTY>1</DIFFICULTY><USE_BLOOM>true</USE_BLOOM><USE_PARTICLES>true</USE_PARTICLES><PARTICLES_INTENSY>1</PARTICLES_INTENSY></Settings>";

        static GameRun PlayFromTheMenu(string song)
        {
            // The GameRun is not disposed here; each test wraps the result in using.
            var game = new GameRun("Settings.xml", Easy);
            game.Click(500, 540);
            game.Click(200, 570);
            game.Pick(song);
            return game;
        }

        static string Play(GameRun game)
        {
            // Singleline lets ".*" span newlines. The greedy match runs from the first opening tag
            // to the last closing one, and gives "" when there is none.
            return Regex.Match(game.Read("Settings.xml"), "<Play_Info>.*</Play_Info>", RegexOptions.Singleline).Value;
        }

        [Fact]
        public void ACancelledPickReturnsToTheMenu()
        {
            using (var game = PlayFromTheMenu(null))
            {
                game.Click(200, 650);
                Assert.True(game.Exited(10));
            }
        }

        [Fact]
        public void AShortSongPlayedToItsEndReachesTheResultsAndJoinsTheHistory()
        {
            using (var game = PlayFromTheMenu(GameRun.Song("ShortSong.mp3", 3)))
            {
                // The nine loading steps end in the level, which names the song in the title.
                GameRun.WaitFor(() => game.Title == "RhythmShooter: ShortSong");
                // A longer timeout covers the loading, the countdown and the song itself.
                GameRun.WaitFor(() => Play(game) != "", 40);
                var play = Play(game);
                Assert.Contains("<Name>ShortSong</Name>", play);
                // The grade from HP: 10 untouched, and any damage caps it at 9.
                Assert.Matches("<Mark>(10|9)</Mark>", play);
                Assert.Contains("<Diff>1</Diff>", play);
                // From the results back to the menu, and then the menu click that ends the game.
                game.Click(820, 680);
                game.Click(200, 650);
                Assert.True(game.Exited(10));
            }
        }

        [Fact]
        public void EscapePausesTheSongAndResumeGoesOn()
        {
            using (var game = PlayFromTheMenu(GameRun.Song("PausedSong.wma", 5)))
            {
                GameRun.WaitFor(() => game.Title == "RhythmShooter: PausedSong");
                // Three seconds of countdown, then a second of the song.
                System.Threading.Thread.Sleep(4500);
                game.Keys("Escape");
                // Paused well past the song's end: no results.
                System.Threading.Thread.Sleep(9000);
                Assert.Equal("", Play(game));
                // Resume; the rest of the song then plays and the results appear.
                game.Click(512, 300);
                GameRun.WaitFor(() => Play(game) != "", 30);
                Assert.Contains("<Name>PausedSong</Name>", Play(game));
            }
        }
    }
}
