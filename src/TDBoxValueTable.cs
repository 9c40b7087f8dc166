/*
 * Loads TDBoxValue rows through TDTable from the TDBoxValue.csv config file.
 */
namespace SydaTia.Game
{
    public class TDBoxValueTable : TDTable<TDBoxValue>
    {
    }
}
