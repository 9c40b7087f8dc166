/*
 * Loads TDGround rows through TDTable; lookups go by the first CSV column.
 */
namespace SydaTia.Game
{
    public class TDGroundTable : TDTable<TDGround>
    {
    }
}
