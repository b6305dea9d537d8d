/*
 * Adds one Enemy_ship2 at a random x above the screen on its first tick. Update increments tick
 * before calling Tick, so the first call sees 1. The wave finishes once tick passes 80.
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
    class Spawner_Downfall : monsterSpawner
    {
        public Spawner_Downfall(Engine e) : base(e)
        { }

        public override void Tick()
        {
            if (!isDone && tick == 1)
            {
                eng.Enemies.Add(new Enemy_ship2(eng.game, new Vector2(Global.rnd.Next(Global.HRES), -100)));
            }
            if (tick > 80) isDone = true;
            base.Tick();
        }
    }
}
