/*
 * Draws one achievement row and lets the player claim its current reward. SetData stores the row
 * index and rebuilds the row from the achievement table and the saved progress. The claim button
 * grants the diamond reward for the current level, raises the level, redraws the row and then
 * updates the saved warning state.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class AchievementListCell : IUListItemView
    {

        [SerializeField] private Image m_ItemBg;
        [SerializeField] private Button m_ClickBtn;
        [SerializeField] private Text m_TitleText;//700 coins for 15kills
        [SerializeField] private Slider m_Slider;
        [SerializeField] private Text m_SliderText;
        [SerializeField] private Text m_DiamondText;


        int m_id;
        TDMyAchievement tdAch;//读表获取需求数量以及奖励
        MyAchievementLvData myAchLvData;//加了几次完成量和等级






        private void OnEnable()
        {
            // Removing first leaves a single OnAddLevel listener however often the cell is
            // enabled.
            m_ClickBtn.onClick.RemoveListener(OnAddLevel);
            m_ClickBtn.onClick.AddListener(OnAddLevel);
        }

        public void SetData(int index)
        {
            m_id = index;
            UpdateUI();
        }

        private void UpdateUI()
        {
            tdAch = TDMyAchievementTable.GetData(m_id);
            myAchLvData = DataClassHandler<GameData>.data.myAchievementData.GetAchLvData(m_id);
            // Once the saved level reaches the table's top level there is no next requirement to
            // index, so the row shows Max, disables the button and returns early.
            if (myAchLvData.lv >= tdAch.topLevel)
            {//满级UI
                m_ItemBg.sprite = GameExtensions.FindSprite(GameplayMgr.S.MainLoader, "MyAchievementAtlasSpritesData", "ui_achievement_itemfalse");
                m_DiamondText.text = "Max";
                m_DiamondText.fontSize = 30;
                m_ClickBtn.interactable = false;
                m_TitleText.text = string.Format(TDLanguageTable.Get("Achivement_" + (m_id + 1)), "Max");
                m_SliderText.text = "Max/Max";
                m_Slider.value = 1;
                return;
            }
            // The saved level is the index into RequirementList; the button is clickable only when
            // progress meets that requirement.
            m_ClickBtn.interactable = myAchLvData.value >= tdAch.RequirementList[myAchLvData.lv];
            m_ItemBg.sprite = myAchLvData.value >= tdAch.RequirementList[myAchLvData.lv] ? GameExtensions.FindSprite(GameplayMgr.S.MainLoader, "MyAchievementAtlasSpritesData", "ui_achievement_itemtrue") : GameExtensions.FindSprite(GameplayMgr.S.MainLoader, "MyAchievementAtlasSpritesData", "ui_achievement_itemfalse");
            // Language keys start at 1: row index 0 reads "Achivement_1", with the requirement
            // filled into its format.
            m_TitleText.text = string.Format(TDLanguageTable.Get("Achivement_" + (m_id + 1)), tdAch.RequirementList[myAchLvData.lv]);
            m_SliderText.text = $"{myAchLvData.value}/{tdAch.RequirementList[myAchLvData.lv]}";
            // The float cast avoids integer division: value 7 against a requirement of 15 gives
            // about 0.47.
            m_Slider.value = (float)myAchLvData.value / tdAch.RequirementList[myAchLvData.lv];
            m_DiamondText.text = tdAch.RewardList[myAchLvData.lv].ToString();
        }




        /// <summary>
        /// Relies on tdAch and myAchLvData from the last UpdateUI; the button's interactable state
        /// is the only gate on claiming.
        /// </summary>
        private void OnAddLevel()
        {
            //增加钻石
            //增加lv
            DataClassHandler<GameData>.data.AddDiamondNum(tdAch.RewardList[myAchLvData.lv]);
            // The reward above was read before AddLv, so the diamonds match the level just
            // completed, and UpdateUI then redraws against the new level.
            DataClassHandler<GameData>.data.myAchievementData.AddLv(m_id);
            UpdateUI();
            DataClassHandler<GameData>.data.myAchievementData.SetIsShowWarn(m_id);

        }


    }

}
