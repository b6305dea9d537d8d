/*
 * A snake wave that keeps the player's shield topped up for the first 180 ticks and builds the
 * snake at tick 120. The wave ends only when the head's HP drops to zero or below. Each
 * Enemy_slave is given the enemy before it to follow, so the chain leads back to the head.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace spacegame.GameEngine
{
    class Spawner_Snake : monsterSpawner
    {
        /// <summary>
        /// The head, used for the end test. It is null until tick 120, and the tick &gt; 120 check
        /// runs before HP is read, which guards against that.
        /// </summary>
        Enemy snake;
        public Spawner_Snake(Engine e) : base(e)
        {
        }

        public override void Tick()
        {
            
            // shieldTimer counts down with tick: tick 1 sets 179 and tick 120 sets 60, so the
            // shield runs out near tick 180.
            if (!isDone && tick < 180)
            {
                // Включить щит игроку на 3 секунды
                eng.s_player.shieldTimer = 180 - (int)tick;
            }

            if (!isDone && tick == 120)
            {
                Vector2 x = new Vector2(Global.rnd.Next(Global.HRES), -100);    // Вектор спавна

                Stack<Enemy> sp = new Stack<Enemy>();   // стэк врагов
                
                {
                    Enemy head, next;
                    head = new Enemy_SnakeHead(Global.engine.game, x);  // ГОЛОВА
                    snake = head;
                    sp.Push(head);  // Закидываем в стэк
                    
                    // Формирование тел-слейвов (передаваемый врагу аргумент - "Враг, за которым идти")
                    next = new Enemy_slave(Global.engine.game, x, head); 
                    sp.Push(next);
                    // One head, one first slave and 30 more slaves make 32, matching the 32 pops
                    // below. Popping adds the tail first and the head last.
                    for (int i = 0; i < 30; i++)
                    {
                        next = new Enemy_slave(Global.engine.game, x, next);
                        sp.Push(next);
                    }
                }

                // выталкиваем всю змею в игровой мир
                for (int i = 0; i < 32; i++) Global.engine.Enemies.Add(sp.Pop());
                
            }

            // Когда голова змеи уничтожена, конец волны
            if (tick > 120 && snake.HP <= 0) isDone = true;
            base.Tick();
        }
    }
}
