using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// One entry a mower table row, by mower id.
    /// </summary>
    public class MowerData
    {
        public List<MowerItemData> mowerItemDatas = new List<MowerItemData>();
        public int usingId;

        public MowerData()
        {
            for (int i = 0; i < TDMowerTable.count; i++)
            {
                mowerItemDatas.Add(new MowerItemData());
            }
        }

        public MowerItemData GetMowerItemData(int id)
        {
            return id >= 0 && id < mowerItemDatas.Count ? mowerItemDatas[id] : null;
        }

        /// <summary>
        /// Unlocking mower 0, the first mower, also puts it in use.
        /// </summary>
        public void UnlockMower(int id)
        {
            mowerItemDatas[id].unlock = true;
            if (id == 0)
            {
                SetUsingMower(0);
            }
        }

        public void SetUsingMower(int id)
        {
            usingId = id;
            TSingleton<EventSystem>.S.Send((int)EventID.OnUsingMowerRefresh, id);
        }
    }
}
