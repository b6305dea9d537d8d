/*
 * Every 20 ticks below tick 180, it adds a pair of Enemy_AI_spike. One starts just left of the
 * screen at VRES − 100 with AI_GoRight, and one just right of it at y 100 with AI_GoLeft. That
 * gives eight pairs, and the wave ends after tick 540.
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
    class Spawner_Spikes_LeftRight : monsterSpawner
    {
        public Spawner_Spikes_LeftRight(Engine e) : base(e) { }

        public override void Tick()
        {
            if (!isDone && tick % 20 == 0 && tick < 180) {
                Global.engine.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(-10f, Global.VRES - 100), new AI_GoRight()));
                Global.engine.Enemies.Add(new Enemy_AI_spike(eng.game, new Vector2(Global.HRES + 10, 100), new AI_GoLeft()));
            }

            if (tick > 18 * 30) isDone = true;

            base.Tick();
        }
    }
}
