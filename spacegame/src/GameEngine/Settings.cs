using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace spacegame.GameEngine
{
    public class WeaponUpgrades
    {
        private int freq=1; // 1 - 3
        private int pow=0;  // 0 - 3

        /// <summary>
        /// Values are stored unchecked, so callers must keep freq within 1-3 and pow within 0-3.
        /// </summary>
        public WeaponUpgrades(int freq, int pow)
        {
            this.freq = freq;
            this.pow = pow;
        }

    }

    public class Slot
    {
        public float rot;
        public float dist;
        public int WeapType;

        /// <summary>
        /// The slot's place on the Weapons screen, from the ship's centre: rot and dist scaled so
        /// that the 100x100 icons sit around the ship's picture. Y points up.
        /// </summary>
        public int X { get { return (int)(Math.Cos(rot) * dist * 6); } }
        public int Y { get { return -(int)(Math.Sin(rot) * dist * 6); } }
    }

    public class Settings
    {
        public float PARTICLES_INTENSY;

        public bool USE_PARTICLES;

        public int DIFFICULTY;

        public bool USE_BLOOM;

        public int PLAYER_SCORE;

        public bool RHYTMSHOOTING;

        public int RESOLUTION;

        public bool VSYNC;

        public int LASTSHIP;

        /// <summary>
        /// Stays null until assigned; nothing here creates the list.
        /// </summary>
        public List<Play_Info> PlayInfo;
    }
}
