/*
 * Plain data holder for one play's mark, name, score, difficulty, ship and best combo.
 */
using Microsoft.Xna.Framework;

namespace spacegame.GameEngine
{
    public class Play_Info
    {
        public int Mark;
        public string Name, Score, Diff;
        public int Ship;
        public int MaxCombo;
    }
}
