/*
 * Row class for TDValueTable; value is a long, while cost stays an unparsed string.
 */
namespace SydaTia.Game
{
    public class TDValue
    {
        public long value;
        public string cost;
        public string dsc;
        public int ground;
    }
}
