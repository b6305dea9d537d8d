/*
 * Adds one Enemy_laasership at a random x, 100 px above y 0, on the first tick. The wave is marked
 * done only after tick passes 600, so its slot stays busy that long.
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
    class Spawner_Laser : monsterSpawner
    {
        public Spawner_Laser(Engine e) : base(e)
        {
        }
        public override void Tick()
        {
            if (!isDone && tick == 1)
            {

                eng.Enemies.Add(new Enemy_laasership(eng.game, new Vector2(Global.rnd.Next(Global.HRES), -100)));
            }
            if (tick > 600) isDone = true;
            base.Tick();
        }
    }
}
