/*
 * Binds the shared TDTable loader to TDAutoStrength rows read from TDAutoStrength.csv.
 */
namespace SydaTia.Game
{
    public class TDAutoStrengthTable : TDTable<TDAutoStrength>
    {
    }
}
