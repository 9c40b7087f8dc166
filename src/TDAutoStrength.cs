/*
 * Row class for TDAutoStrengthTable; TDTable sets each field whose name matches a CSV header
 * column.
 */
namespace SydaTia.Game
{
    public class TDAutoStrength
    {
        public string cost;
        public string dsc;
        public int strength;
        public int ground;
    }
}
