/*
 * Loads TDMission rows through TDTable from the TDMission.csv config file.
 */
namespace SydaTia.Game
{
    public class TDMissionTable : TDTable<TDMission>
    {
    }
}
