/*
 * Every 20 ticks while tick is below 180, it adds four Enemy_AI_spike, one 10 px in from each
 * corner. Each gets its own AI_GoCenter. The wave stays open until tick passes 540.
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
    class Spawner_Spikes_Center : monsterSpawner
    {
        public Spawner_Spikes_Center(Engine e) : base(e) { }

        public override void Tick()
        {
            // tick starts at 1, so bursts fall on ticks 20 through 160. That is eight bursts, or
            // 32 enemies in all.
            if (!isDone && tick % 20 == 0 && tick < 180) {
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(10f, 10f), new AI_GoCenter()));
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(Global.HRES - 10, 10), new AI_GoCenter()));
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(Global.HRES - 10, Global.VRES - 10), new AI_GoCenter()));
                eng.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(10f, Global.VRES - 10), new AI_GoCenter()));
            }

            if (tick > 18 * 30) isDone = true;

            base.Tick();
        }
    }
}
