/*
 * Every 20 ticks before tick 180, it places four Enemy_AI_spike, each 10 px in from a corner and
 * each with a separate AI_GoCircle instance. It ends after tick 540.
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
    class Spawner_Spikes_Circle : monsterSpawner
    {
        public Spawner_Spikes_Circle(Engine e) : base(e) { }

        public override void Tick()
        {
            // With tick starting at 1, the bursts land on ticks 20, 40 … 160, giving eight bursts
            // of four, 32 spikes.
            if (!isDone && tick % 20 == 0 && tick < 180) {
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(10f, 10f), new AI_GoCircle()));
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(Global.HRES - 10, 10), new AI_GoCircle()));
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(Global.HRES - 10, Global.VRES - 10), new AI_GoCircle()));
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(10f, Global.VRES - 10), new AI_GoCircle()));
            }

            if (tick > 18 * 30) isDone = true;

            base.Tick();
        }
    }
}
