/*
 * Row class for TDBoxValueTable with a single int column, multiple.
 */
namespace SydaTia.Game
{
    public class TDBoxValue
    {
        public int multiple;
    }
}
