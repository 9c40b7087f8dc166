/*
 * Loads TDValue rows through TDTable from the TDValue.csv config file.
 */
namespace SydaTia.Game
{
    public class TDValueTable : TDTable<TDValue>
    {
    }
}
