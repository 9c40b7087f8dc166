/*
 * Skin state is a list indexed by skin id, sized once from the skin table when the save data is
 * built, plus the id of the skin in use.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// One entry a skin table row; skin 0 starts unlocked and in use. Each change sends
    /// OnSkinLvlRefresh.
    /// </summary>
    public class SkinData
    {
        public List<SkinLvlData> skinLvlDatas = new List<SkinLvlData>();
        public int usingId;

        public SkinData()
        {
            for (int i = 0; i < TDSkinItemTable.count; i++)
            {
                // Only row 0 starts unlocked, and usingId defaults to 0, so skin 0 is also the one
                // in use.
                skinLvlDatas.Add(new SkinLvlData { unlock = i == 0 });
            }
        }

        public SkinLvlData GetSkinLvlData(int id)
        {
            // An out-of-range id returns null rather than throwing, unlike the three methods
            // below, which index the list directly.
            return id >= 0 && id < skinLvlDatas.Count ? skinLvlDatas[id] : null;
        }

        public void UnlockSkin(int id)
        {
            skinLvlDatas[id].unlock = true;
            TSingleton<EventSystem>.S.Send(EventID.OnSkinLvlRefresh);
        }

        public void SetUsingSkin(int id)
        {
            usingId = id;
            TSingleton<EventSystem>.S.Send(EventID.OnSkinLvlRefresh);
        }

        /// <summary>
        /// Level 10 is the cap.
        /// </summary>
        public void AddSkinLvl(int id)
        {
            // At the cap the event is still sent but nothing changes: level 9 becomes 10, and 10
            // stays 10.
            if (skinLvlDatas[id].lvl < 10)
            {
                skinLvlDatas[id].lvl++;
            }
            TSingleton<EventSystem>.S.Send(EventID.OnSkinLvlRefresh);
        }
    }
}
