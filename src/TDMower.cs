/*
 * Row class for TDMowerTable; unlockCost needs a whole-number cell, or parsing throws.
 */
namespace SydaTia.Game
{
    public class TDMower
    {
        public string texid;
        public string iconid;
        public int unlockCost;
    }
}
