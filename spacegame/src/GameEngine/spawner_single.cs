/*
 * A stream wave that adds an Enemy_spike at a random x above the screen every h ticks until tick
 * passes 300. A faster song gives a shorter interval.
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
    class Spawner_Single : monsterSpawner
    {
        int next = 0;
        public Spawner_Single(Engine e) : base(e)
        {
        }

        public override void Tick()
        {
            if (!isDone)
            {
                // Speed is clamped to 0–200 first: speed 60 gives 90 − 20 = 70 ticks, and speed
                // 200 gives 90 − 66 = 24.
                int h = ( 90 - (int)(MathHelper.Clamp(eng.song_speed, 0, 200) / 3.0f));
                next++;
                if (next >= h)
                {
                    eng.Enemies.Add(new Enemy_spike(eng.game, new Vector2(Global.rnd.Next(Global.HRES), -100)));
                    next = 0;
                }
           }
            if (tick > 5 * 60) isDone = true;
            base.Tick();
        }
    }
}
