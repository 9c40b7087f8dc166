/*
 * A static front over the save data's purse, experience and mission count. Only coin changes send
 * an event: OnCoinsAdd, which carries the amount added.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's purse, kept in the save data.
    /// </summary>
    public static class PlayerInfoMgr
    {
        public static BigInteger playerCoins
        {
            get { return DataClassHandler<GameData>.data.playerCoins; }
        }

        public static void AddCoins(BigInteger num)
        {
            DataClassHandler<GameData>.data.playerCoins += num;
            TSingleton<EventSystem>.S.Send((int)EventID.OnCoinsAdd, num);
        }

        public static void AddExp(int num)
        {
            DataClassHandler<GameData>.data.playerExp += num;
        }

        public static void AddMissionNumber()
        {
            // Never moves past the mission table's last row; GameData.AddCurMissionNum marks the
            // last mission played instead.
            DataClassHandler<GameData>.data.AddCurMissionNum();
        }
    }
}
