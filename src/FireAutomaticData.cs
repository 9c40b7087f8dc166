/*
 * Save-data record of auto power, holding a level that starts at 1 and an unlock flag.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Auto power: the mower's strength level.
    /// </summary>
    public class FireAutomaticData
    {
        public int FireAutoLv = 1;
        public bool IsUnlock;

        public void AddFireAutoLv()
        {
            FireAutoLv++;
        }

        public void SetUnlock()
        {
            IsUnlock = true;
            // Only unlocking sends an event; raising the level sends none.
            TSingleton<EventSystem>.S.Send((int)EventID.OnFireAutoUnlock);
        }
    }
}
