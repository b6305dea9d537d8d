/*
 * Runs a level's enemy waves through one slot per difficulty point. Each frame, any slot whose
 * wave is done and has waited its stagger gets a new spawner. The spawner is picked by a phase
 * from 0 to 5 built from song and camera speed, and a jump in spectrum energy can add a bonus
 * Enemy_spike. With rhythm shooting on and the mouse held, it also fires the player's weapons on
 * jumps in the engine's band lists.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
namespace spacegame.GameEngine
{
    class SpawnManager
    {
        private Engine eng; // Game instance
        private int difficulty; // Difficulty level (higher = harder)
        private monsterSpawner[] spwn_list; // Spawners list
        /// <summary>
        /// The weighted spectrum sum from the last due slot. It starts at 0, so the first check
        /// adds a bonus spike whenever that sum is positive.
        /// </summary>
        private float last_beat = 0f;


        public SpawnManager(Engine e)
        {
            eng = e;

            difficulty = Global.UserSettings.DIFFICULTY;    // Локальная сложность по глобальным настройкам игрока
            // A difficulty of 0 gives an empty array, so Update then never spawns waves.
            spwn_list = new monsterSpawner[difficulty];     // Размерность voln == сложность

            for (int i = 0; i < difficulty; i++)
            {
                spwn_list[i] = new monsterSpawner(eng);     // Каждой волне врагов присваивается новый безмонстровый спавнер
                // Blank slots start done with doneTick 0, so slot 0 is filled on the first Update
                // and slot i only after 20·i Updates.
                spwn_list[i].isDone = true; 
            }
        }

        public void Update()
        {
            float chance = MathHelper.Clamp(eng.song_speed, 0, 200);                 // ограниченная скорость песни
            // Example: song 120 and camera 100 give 220 / 2 = 110, then 110 / 200 = 0.55, then × 5
            // = 2.75, truncated to 2. camera_speed is not clamped, so a phase outside 0–5 matches
            // no case and leaves the slot as it was.
            int phase = (int)((chance + eng.camera_speed) / 2.0f / 200.0f * 5); // Фаза (0-5) по скорости песни и камеры

            if (Global.UserSettings.RHYTMSHOOTING && eng.high.Count > 5 && eng.controller.isMouseDown)   // Ритм-стрельба: если включена, спектр накоплен и нажата мышь
            {
                float max = MathHelper.Clamp((Global.engine.high.First()), 0, 1000);
                float min = MathHelper.Clamp((Global.engine.high.ElementAt(2)), 0, 1000);
                float dif = max - min;                                                              // рхм для хай-фриков (4.Лазерушка)
                // Fires when the first entry exceeds the third by more than 0.01 / (song_speed +
                // 1). At song_speed 9 the threshold is 0.001.
                if ((dif ) > 0.01f / (eng.song_speed + 1))
                {
                    eng.s_player.Weapons[3].Fire();
                }
                max = MathHelper.Clamp((Global.engine.mid.First()), 0, 1000);
                min = MathHelper.Clamp((Global.engine.mid.ElementAt(2)), 0, 1000);
                dif = max - min;                                                                    // рхм для мид-фриков (2,3. Торпеды-пулеметы)
                if ((dif) > 0.01f / (eng.song_speed + 1))
                {
                    eng.s_player.Weapons[2].Fire();
                    eng.s_player.Weapons[4].Fire();
                }
                max = MathHelper.Clamp((Global.engine.lowmid.First()), 0, 1000);
                min = MathHelper.Clamp((Global.engine.lowmid.ElementAt(2)), 0, 1000);
                dif = max - min;                                                              // рхм для лоу-фриков (1,5. Орудие-Дробь)
                if ((dif) > 0.01f / (1 + eng.song_speed))
                {
                    eng.s_player.Weapons[1].Fire();
                    eng.s_player.Weapons[5].Fire();
                }
                max = MathHelper.Clamp((Global.engine.low.First()), 0, 1000);
                // The low band compares against the fourth entry and uses twice the threshold.
                min = MathHelper.Clamp((Global.engine.low.ElementAt(3)), 0, 1000);
                dif = max - min;                                                              // рхм для лоу-фриков (0,6. Пуля-Волнопушка)
                if ((dif) > 0.02f / (1f + eng.song_speed))
                {
                    eng.s_player.Weapons[0].Fire();
                    eng.s_player.Weapons[6].Fire();
                }
            }

            for (int i = 0; i < difficulty; i++)    // для каждой расчетной волны
            {
                // Slot i waits until its finished wave's doneTick reaches 20·i, e.g. 40 for slot
                // 2.
                if (spwn_list[i].doneTick >= 20 * i && spwn_list[i].isDone)   // если волна закончилась и пришло ее смещенное время
                {
                    System.Diagnostics.Debug.WriteLine("SP: " + chance +  "  ::  PH: " + phase);
                    if (Global.UserSettings.DIFFICULTY == 1 && phase > 3) phase = 3;  // на первой сложности фаза не выше 3
                    switch (phase)                                                   //спавнер в зависимости от фазы (0-5)
                    {
                        case 0: // Выбор спавнера для каждой фазы (0 - 5),
                            // Only x above 20 (79 of 100) sets Downfall. Otherwise the finished
                            // spawner stays and the slot is retried next frame.
                            int x = Global.rnd.Next(0, 100);
                            if (x > 20) spwn_list[i] = new Spawner_Downfall(eng);
                            break;
                        case 1:
                            x = Global.rnd.Next(0, 100);
                            // The middle branch already takes 30–59, so Spikes gets 60–99: a
                            // 30/30/40 split.
                            if (x < 30) spwn_list[i] = new Spawner_Square(eng);
                            else if (x >= 30 && x < 60) spwn_list[i] = new Spawner_Single(eng);
                            else if (x >= 50 && x < 100) spwn_list[i] = new Spawner_Spikes(eng);
                            break;
                        case 2:
                            x = Global.rnd.Next(0, 100);
                            // Shares out of 100: Square 40, Single 50, Circle 4, LeftRight 3,
                            // Center 3.
                            if (x < 40) spwn_list[i] = new Spawner_Square(eng);
                            else if (x >= 40 && x < 90) spwn_list[i] = new Spawner_Single(eng);
                            else if (x >= 90 && x < 94) spwn_list[i] = new Spawner_Spikes_Circle(eng);
                            else if (x >= 94 && x < 97) spwn_list[i] = new Spawner_Spikes_LeftRight(eng);
                            else if (x >= 97 && x < 100) spwn_list[i] = new Spawner_Spikes_Center(eng);
                            break;
                        case 3:
                            x = Global.rnd.Next(0, 100);
                            // Shares: Square 20, Single 40, Spikes 30, LeftRight 5, Center 5.
                            if (x < 20) spwn_list[i] = new Spawner_Square(eng);
                            else if (x >= 20 && x < 60) spwn_list[i] = new Spawner_Single(eng);
                            else if (x >= 60 && x < 90) spwn_list[i] = new Spawner_Spikes(eng);
                            else if (x >= 90 && x < 95) spwn_list[i] = new Spawner_Spikes_LeftRight(eng);
                            else if (x >= 95 && x < 100) spwn_list[i] = new Spawner_Spikes_Center(eng);
                            break;
                        case 4:
                            x = Global.rnd.Next(0, 100);
                            // Shares: Single 40, Single_hard 30, Missile 20, Circle 7, GoCircle 3.
                            if (x < 40) spwn_list[i] = new Spawner_Single(eng);
                            else if(x >=40 && x < 70)spwn_list[i] = new Spawner_Single_hard(eng);
                            else if (x >= 70 && x < 90) spwn_list[i] = new Spawner_Missile(eng);
                            else if (x >= 90 && x < 97) spwn_list[i] = new Spawner_Spikes_Circle(eng);
                            else if (x >= 97 && x < 100) spwn_list[i] = new Spawner_Spikes_GoCircle(eng);
                            break;
                        case 5:
                            // Drawn from 125 values: Snake 10, Missile 40, Single_hard 50,
                            // LeftRight 10, Circle 10, GoCircle 5.
                            x = Global.rnd.Next(0, 125);
                            if (x >= 0 && x < 10) spwn_list[i] = new Spawner_Snake(eng);
                            else if (x >= 10 && x < 50) spwn_list[i] = new Spawner_Missile(eng);
                            else if (x >= 50 && x < 100) spwn_list[i] = new Spawner_Single_hard(eng);
                            else if (x >= 100 && x < 110) spwn_list[i] = new Spawner_Spikes_LeftRight(eng);
                            else if (x >= 110 && x < 120) spwn_list[i] = new Spawner_Spikes_Circle(eng);
                            else if (x >= 120 && x < 125) spwn_list[i] = new Spawner_Spikes_GoCircle(eng);
                            break;
                    }
                    //Bit
                    float[] spectrum = eng.Audio.getFFT();
                    // Runs once per due slot, even if no spawner was chosen. The weight log10(k +
                    // 10) is 1 for bin 0 and 2 for bin 90.
                    float freq = 0f;

                    for (int k = 0; k < 127; k++)
                    {
                        freq += (spectrum[k] * (float)Math.Log10(k + 10));
                    }

                    // The bar is last_beat × 200 / camera_speed: at camera 100 the sum must
                    // double, at camera 200 it only has to rise.
                    if (freq > last_beat * (2 / ((eng.camera_speed / 100f) ) ))
                    {
                        eng.Enemies.Add(new Enemy_spike(eng.game, new Vector2(Global.rnd.Next(Global.HRES), -100)));
                    }
                    last_beat = freq;
                }
                // A spawner created above is updated this same frame, so its tick reaches 1 and
                // its first-tick spawn happens at once.
                spwn_list[i].Update();  // в любом случае таймер может щелкать
            }
        }
    }
}
