using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace spacegame.GameEngine
{
    /// <summary>
    /// A bare instance spawns nothing. SpawnManager marks one as done and uses it as an empty slot.
    /// </summary>
    class monsterSpawner : ISpawner // Генератор волн врагов
    {
        public Engine eng;  // Главный объект Engine

        public bool isDone = false; // Когда волна закончилась

        public int doneTick = 0;    // Временное смещение окончания волны

        public long tick = 0;   // Временной шаг счетчика волны

        public monsterSpawner(Engine e){ eng = e; } // Конструктор: просто ссылка на Engine

        /// <summary>
        /// tick is raised before Tick, so the first Tick sees tick == 1. doneTick also counts the
        /// frame in which isDone turns true.
        /// </summary>
        public virtual void Update() // Виртуальные методы: шагает время и вызов метода интегрирования
        {
            tick++;
            Tick();
            if (isDone) doneTick++;
        }

        public virtual  void Tick() {}  //Метод интегрирования волны
    }
}
