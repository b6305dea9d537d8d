using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace spacegame.Tests
{
    public class WeaponsTests
    {
        [Fact]
        public void AChosenWeaponIsSavedAndALockedOneIsNotOffered()
        {
            using (var game = new GameRun())
            {
                game.Click(500, 540);
                game.Click(200, 310);
                // The big ship's slot 5 (empty), then Gun, the second weapon button.
                game.Click(572, 575);
                game.Click(175, 365);
                // Slot 6 (empty), then where Beam would stand if it were unlocked.
                game.Click(483, 596);
                game.Click(175, 425);
                game.Click(200, 650);

                GameRun.WaitFor(() => game.Read("ShipWeapons.xml").Contains("</ArrayOfArrayOfSlot>"));
                var bigShip = game.Read("ShipWeapons.xml").Split(new[] { "<ArrayOfSlot>" }, 0)[2];
                var types = Regex.Matches(bigShip, "<WeapType>(\\d)").Cast<Match>().Select(m => m.Groups[1].Value);
                Assert.Equal(new[] { "2", "2", "2", "2", "2", "2", "0", "0", "0" }, types);
            }
        }
    }
}
