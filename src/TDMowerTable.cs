/*
 * Loads TDMower rows through TDTable from the TDMower.csv config file.
 */
namespace SydaTia.Game
{
    public class TDMowerTable : TDTable<TDMower>
    {
    }
}
