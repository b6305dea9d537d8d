/*
 * A one-shot wave that adds a single Enemy_missile at a random x, 100 px above y 0, on its first
 * tick. It then stays open until tick passes 480, after which SpawnManager may replace it.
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
    class Spawner_Missile : monsterSpawner
    {
        public Spawner_Missile(Engine e) : base(e)
        {
        }
        public override void Tick()
        {
            if (!isDone && tick == 1)
            {

                eng.Enemies.Add(new Enemy_missile(eng.game, new Vector2(Global.rnd.Next(Global.HRES), -100)));
            }
            if (tick > 480) isDone = true;
            base.Tick();
        }
    }
}
