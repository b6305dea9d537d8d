/*
 * On its first tick it adds one Enemy_pike just outside a randomly chosen corner of the screen,
 * then finishes after tick 10.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace spacegame.GameEngine
{
    class Spawner_Spikes : monsterSpawner
    {
        public Spawner_Spikes(Engine e) : base(e) { }

        public override void Tick()
        {
            if (!isDone && tick == 1) {
                // rnd.Next(0, 2) * 2 − 1 is −1 or +1, so x is −100 or HRES + 100 (1380 at 1280
                // wide), and y is likewise −100 or VRES + 100.
                int x = Global.HRES / 2 + (Global.rnd.Next(0, 2) * 2 - 1) * (Global.HRES / 2 + 100);
                int y = Global.VRES / 2 + (Global.rnd.Next(0, 2) * 2 - 1) * (Global.VRES / 2 + 100);
                Global.engine.Enemies.Add(new Enemy_pike(eng.game, new Vector2(x, y)));
            }
            if (tick > 10) isDone = true;
            base.Tick();
        }
    }
}
