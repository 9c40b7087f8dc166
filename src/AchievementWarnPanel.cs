/*
 * Pops up a short notice for one achievement whose id is the first open argument, showing its
 * language text with the current requirement and its reward for the saved level, then closes
 * itself after 3 via a scaled Timer post.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;


namespace SydaTia.Game
{
    public class AchievementWarnPanel : AbstractPanel
    {
        [SerializeField] private Text m_TitleText;
        [SerializeField] private Text m_RewardText;
        TDMyAchievement tdAch;//读表获取需求数量以及奖励
        MyAchievementLvData myAchLvData;//加了几次完成量和等级
        protected override void OnUIInit()
        {

        }

        protected override void OnPanelOpen(params object[] args)
        {
            // Without an argument no texts are set and no close is scheduled, so the panel stays
            // open.
            if (args == null || args.Length <= 0)
            {
                return;
            }
            tdAch = TDMyAchievementTable.GetData((int)args[0]);
            myAchLvData = DataClassHandler<GameData>.data.myAchievementData.GetAchLvData((int)args[0]);
            m_TitleText.text = string.Format(TDLanguageTable.Get("Achivement_" + ((int)args[0] + 1)), tdAch.RequirementList[myAchLvData.lv]);
            m_RewardText.text = tdAch.RewardList[myAchLvData.lv].ToString();
            TMonoSingleton<Timer>.S.Post2Scale((v) =>
            {
                CloseSelfPanel();
            }, 3);

        }


    }

}
