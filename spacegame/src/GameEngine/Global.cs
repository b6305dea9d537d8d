using System;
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
    /// <summary>
    /// Shared assets and settings. Apart from the screen size, ship list, current ship and start
    /// position, every field stays null or zero until it is assigned elsewhere.
    /// </summary>
    public static class Global
    {
        public static List<List<Slot>> SavedSlots;  // Слоты для сохранения настроек
        public static Settings UserSettings;    // Настройки игрока, считанные или установленные по умолчанию
        /// <summary>
        /// These are mutable, and spawners read HRES and VRES on every spawn. PlayerStartPos below
        /// is fixed from the values at class initialization and does not follow later changes.
        /// </summary>
        public static int HRES = 1280;  // Глобальные константы: горизонтальное разрешение экрана
        public static int VRES = 800;   // Вертикальное разрешение экрана
        public static List<MusInfo> MusicP; // Список песенок, доспупных прямо сейчас, по папкам, name - относительный путь песенки
        public static Texture2D i_levels;   // кадр для выбора уровня
        public static Texture2D i_l1;
        public static Texture2D i_l2;
        public static Texture2D i_l3;
        public static Texture2D i_l4;
        public static Texture2D i_bigship;
        public static int CurrentShip = 0;  // Текущий корабль игрока
        public static List<PlayerShip> Ships = new List<PlayerShip>();  // Список доступных корабликов
        public static Texture2D s_playerSprite;
        public static Texture2D s_backgroundTexture;

        public static Texture2D en_nuclear; // текстура противника: бомба
        public static Texture2D s_nucbw;    // текстура противника: бомба, неактивный кадр

        public static Texture2D en_small;   // текстура противника: маленький X
        public static Texture2D en_big;     // большой X
        public static Texture2D en_m; 
        public static Texture2D en_laser;

        public static Texture2D en_pike;    // текстура противника: звезда

        public static Texture2D en_supereagle;  // текстура противника: большой корабль

        public static Texture2D en_carrier; // текстура противника: взрывающийся корабль

        public static Texture2D en_x;   // текстура противника: большой X

        public static Texture2D en_spike2;  // текстура противника: X-звезда
        public static Texture2D en_s1;  // текстура противника: корабль S1 (SLAVES)
        public static Texture2D en_s2;  // текстура противника: корабль S2
        public static Texture2D en_s3;  // текстура противника: корабль S3
        public static Texture2D en_s4;  // текстура противника: корабль S4
        public static Texture2D en_s5;  // текстура противника: корабль S5
        public static Texture2D en_s6;  // текстура противника: корабль S6

        /// <summary>
        /// Some spawners add enemies through this field and others through their own Engine
        /// reference. Both must refer to the same Engine for all enemies to land in one list.
        /// </summary>
        public static Engine engine;    // Двигло

        public static Texture2D s_bullet;   // текстура пули 1
        public static Texture2D s_bigbullet;    // текстура пули 2
        public static Texture2D s_long_bullet;  // текстура лазерной пули
        public static Texture2D s_cursor;   // курсор

        public static Texture2D s_dot;  // точка для ведения лазерного рисунка
        public static Texture2D s_dot2; // точка для ведения лазерного рисунка - светящаяся
        public static Texture2D s_beam; // лазерный луч

        public static List<Slot> Slots; // Слоты улучшений оружия
        public static Dictionary<int, string> Weapons;  // Словарь оружия
        public static Dictionary<int, WeaponUpgrades> WeapGrades;   // Словарь улучшений оружия: текущий уровень и макс @уровень оружия

        public static Texture2D i_a;    // оценка A
        public static Texture2D i_b;    // оценка B
        public static Texture2D i_c;    // оценка C
        public static Texture2D i_d;    // оценка D
        public static Texture2D i_s;    // оценка S
        public static Texture2D i_ss;   // оценка SS
        public static Texture2D i_done;
        public static Texture2D i_pause;    // кадр выбора "продолжить-выйти"
        public static Texture2D i_splash;   // заставка
        public static SpriteFont i_font24;  
        public static SpriteFont i_font16;  // Два наименования шрифта: большой 24 и маленький 16

        public static Texture2D i_m_icon;   // иконка ракет (Missile)
        public static Texture2D i_b_icon;   // иконка луча (Beam)
        public static Texture2D i_g_icon;   // иконка пушки (Gun)
        public static Texture2D i_bo_icon;  // иконка бомбы (Bomb)
        public static Texture2D i_e_icon;   // иконка пустого слота (Empty)
        public static Texture2D i_frame;    // рамка выбранного слота

        public static SoundEffect sfx_ready;    // SFX начала уровня
        public static SoundEffect sfx_go;       // SFX начала уровня - GO!
        public static SoundEffect sfx_explosion;    // SFX взрыва
        public static SoundEffect sfx_shot;     // SFX выстрела

        /// <summary>
        /// Spawners call this without a check, so it must be assigned before the first wave starts.
        /// </summary>
        public static Random rnd;   // рандомизатор
        public static EffectManager effectman;  // Менеджер эффектов
        public static bool DrawFrames;  // Debug: рисовать фреймерейт

        /// <summary>
        /// Angle in radians from pos1 towards pos2, in (-π, π]. Screen Y grows downward, so
        /// positive angles turn clockwise on screen: (0,0) to (0,10) gives π/2, straight down.
        /// </summary>
        public static float getAngle(Vector2 pos1, Vector2 pos2)
        {
            Vector2 r = pos2 - pos1;
            return (float)Math.Atan2(r.Y, r.X);
        }

        /// <summary>
        /// Signed difference a − b, with the second argument first, wrapped into [-π, π]. For b =
        /// 6.11 (350°) and a = 0.17 (10°) it gives about +0.35 (20°), not −5.94.
        /// </summary>
        public static float AngDiff(float b, float a)
        {
            return (float)Math.Atan2(Math.Sin(a - b), Math.Cos(a -b));
        }

        public static float GetDistance(Vector2 p1, Vector2 p2)
        {
            return (p2 - p1).Length();
        }

        /// <summary>
        /// Static initializers run in textual order, so HRES and VRES are already set here, giving
        /// (640, 400) for 1280×800. Declaring this field above them would yield (0, 0).
        /// </summary>
        public static Vector2 PlayerStartPos = new Vector2(HRES / 2, VRES / 2) ;
    }
}
