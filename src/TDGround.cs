/*
 * Row class for TDGroundTable; baseValue is a long, so cells beyond the int range still parse.
 */
namespace SydaTia.Game
{
    public class TDGround
    {
        public int iD;
        public int strength;
        public string ground;
        public string grassID;
        public long baseValue;
        public int effectIndex;
        public string dsc;
        public string videoIndex;
    }
}
