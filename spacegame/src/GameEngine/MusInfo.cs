/*
 * Holds only public fields, with no methods or checks, so any code may change them.
 */
namespace spacegame.GameEngine
{
    public class MusInfo
    {
        public long start;
        public long end;
        public float dur;
        public float attack; // 1 - 0   (0 is attack fast)
        public int dir;
        public float angle;
    }
}
