/*
 * Loads TDMyAchievement rows through TDTable from the TDMyAchievement.csv config file.
 */
namespace SydaTia.Game
{
    public class TDMyAchievementTable : TDTable<TDMyAchievement>
    {
    }
}
