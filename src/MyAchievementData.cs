using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// One entry an achievement table row. Ids: 0 fields and boxes cleared, 1 skills used.
    /// </summary>
    public class MyAchievementData
    {
        public List<MyAchievementLvData> listAchLvDatas = new List<MyAchievementLvData>();

        public MyAchievementData()
        {
            for (int i = 0; i < TDMyAchievementTable.count; i++)
            {
                listAchLvDatas.Add(new MyAchievementLvData());
            }
        }

        public MyAchievementLvData GetAchLvData(int id)
        {
            return listAchLvDatas[id];
        }

        /// <summary>
        /// Progress; the first time it reaches the current level's requirement, the warning panel
        /// opens with the id.
        /// </summary>
        public void AddValue(int id)
        {
            MyAchievementLvData data = listAchLvDatas[id];
            TDMyAchievement tdAch = TDMyAchievementTable.GetData(id);
            data.value++;
            if (data.isShowWarn && data.lv < tdAch.topLevel && data.value >= tdAch.RequirementList[data.lv])
            {
                data.isShowWarn = false;
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.AchievementWarnPanel, id);
            }
        }

        public void AddLv(int id)
        {
            listAchLvDatas[id].lv++;
        }

        /// <summary>
        /// Lets the next level warn again.
        /// </summary>
        public void SetIsShowWarn(int id)
        {
            listAchLvDatas[id].isShowWarn = true;
        }
    }
}
