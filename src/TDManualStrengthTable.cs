/*
 * Reads TDManualStrength.csv, a file separate from the auto table's, though the columns are
 * shared.
 */
namespace SydaTia.Game
{
    public class TDManualStrengthTable : TDTable<TDManualStrength>
    {
    }
}
