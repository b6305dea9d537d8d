/*
 * Entry point: builds the game, runs its loop, then disposes it.
 */
namespace spacegame
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (var game = new Game1()) game.Run();
        }
    }
}
