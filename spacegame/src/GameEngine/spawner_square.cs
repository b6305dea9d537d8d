/*
 * On its first tick it adds three Enemy_spike, each 168 px below the bottom edge at its own random
 * x. The wave is marked done once tick passes 120.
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
    class Spawner_Square : monsterSpawner
    {
        public Spawner_Square(Engine e) : base(e)
        {
        }

        public override void Tick()
        {
            if (!isDone && tick == 1)
            {

                // Global.rnd is drawn once per enemy, so the three x values are independent and
                // may even coincide.
                eng.Enemies.Add(new Enemy_spike(eng.game, new Vector2(Global.rnd.Next(Global.HRES), Global.VRES + 168)));//рандомная позиция;
                eng.Enemies.Add(new Enemy_spike(eng.game, new Vector2(Global.rnd.Next(Global.HRES), Global.VRES + 168)));
                eng.Enemies.Add(new Enemy_spike(eng.game, new Vector2(Global.rnd.Next(Global.HRES), Global.VRES + 168)));
            }
            if (tick > 120) isDone = true;
            base.Tick();
        }
    }
}
