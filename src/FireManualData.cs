/*
 * Save-data record of tap power, holding a level that starts at 1 and an unlock flag.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Tap power: the shooter's strength level.
    /// </summary>
    public class FireManualData
    {
        public int FireManLv = 1;
        public bool IsUnlock;

        public void AddFireManLv()
        {
            // Shooter looks this level up as a row of the manual strength table, so each level
            // reached needs a row there.
            FireManLv++;
        }

        public void SetUnlock()
        {
            IsUnlock = true;
            TSingleton<EventSystem>.S.Send((int)EventID.OnFireManualUnlock);
        }
    }
}
