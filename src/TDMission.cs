/*
 * Row class for TDMissionTable: three int columns parsed with the invariant culture.
 */
namespace SydaTia.Game
{
    public class TDMission
    {
        public int id;
        public int pliesNumber;
        public int size;
    }
}
