/*
 * A stream wave that drops an Enemy_hard_spike at a random x above the screen every h ticks. h
 * shrinks as the song speeds up, and the wave ends once tick passes 300.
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
    class Spawner_Single_hard : monsterSpawner
    {
        int next = 0;
        public Spawner_Single_hard(Engine e) : base(e)
        {
        }

        public override void Tick()
        {
            if (!isDone)
            {
                // h = 90 − clamped speed / 3, truncated: speed 0 gives 90, 120 gives 50, and 200
                // or more gives 24.
                int h = (90 - (int)(MathHelper.Clamp(eng.song_speed, 0, 200) / 3.0f));
                next++;
                if (next >= h)
                {
                    eng.Enemies.Add(new Enemy_hard_spike(eng.game, new Vector2(Global.rnd.Next(Global.HRES), -100)));
                    next = 0;
                }
            }
            if (tick > 5 * 60) isDone = true;
            base.Tick();
        }
    }
}
