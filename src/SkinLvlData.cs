/*
 * Plain data holder pairing an int level with a bool unlock flag.
 */
namespace SydaTia.Game
{
    public class SkinLvlData
    {
        public int lvl;
        public bool unlock;
    }
}
