/*
 * While tick is below 180, every 20th tick adds four Enemy_AI_spike, 10 px inside each screen
 * corner, each driven by its own AI_GoCenterCircle. The wave is done once tick passes 540.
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
    class Spawner_Spikes_GoCircle : monsterSpawner
    {
        public Spawner_Spikes_GoCircle(Engine e) : base(e) { }

        public override void Tick()
        {
            // Bursts come at ticks 20 to 160 in steps of 20, since tick 0 is never seen: 8 bursts
            // and 32 enemies.
            if (!isDone && tick % 20 == 0 && tick < 180) {
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(10f, 10f), new AI_GoCenterCircle()));
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(Global.HRES - 10, 10), new AI_GoCenterCircle()));
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(Global.HRES - 10, Global.VRES - 10), new AI_GoCenterCircle()));
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(10f, Global.VRES - 10), new AI_GoCenterCircle()));
            }

            if (tick > 18 * 30) isDone = true;

            base.Tick();
        }
    }
}
