/*
 * The main panel wires its buttons once in OnUIInit and refreshes the three upgrade items and the
 * mower list each time it opens. Every frame, Update redraws coins, diamonds, the skill buttons
 * and the box button from GameCtrl and the save data. Skill one and skill two go straight to
 * GameCtrl. Skill three first records the tap and its end time in the save data. GameCtrl drives
 * the tips through the public show and hide methods.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// The main panel: purse, the three upgrade items, the mower shop, the skill buttons, the stored
    /// boxes and the tips that GameCtrl shows.
    /// </summary>
    public class NewGamingPanel : AbstractPanel
    {
        public Shooter MainShooter;
        public Text TapPowerTips;

        [SerializeField] private FireAutomaticItem m_FireAutomaticItem;
        [SerializeField] private FireManualItem m_FireManualItem;
        [SerializeField] private GrassValueItem m_GrassValueItem;
        [SerializeField] private USimpleListView m_MowerList;
        [SerializeField] private Text m_CoinText;
        [SerializeField] private Text m_DiamondText;
        [SerializeField] private Text m_AddGoldText;
        [SerializeField] private Text m_Skill003Tips;
        [SerializeField] private Text m_WheelTips;
        [SerializeField] private Button m_Skill001Btn;
        [SerializeField] private Button m_Skill002Btn;
        [SerializeField] private Button m_Skill003Btn;
        [SerializeField] private Button m_BoxBtn;
        [SerializeField] private Button m_AchievementBtn;
        [SerializeField] private Button m_SkinBtn;

        protected override void OnUIInit()
        {
            // Each mower cell gets its row index and the resource loader shared from GameplayMgr.
            m_MowerList.SetCellRenderer((root, index) => root.GetComponent<MowerItem>().InitMowerData(index, GameplayMgr.S.MainLoader));
            m_Skill001Btn.onClick.AddListener(() => TMonoSingleton<GameCtrl>.S.Skill001());
            m_Skill002Btn.onClick.AddListener(() => TMonoSingleton<GameCtrl>.S.Skill002());
            m_Skill003Btn.onClick.AddListener(OnSkill003);
            m_BoxBtn.onClick.AddListener(() => TMonoSingleton<GameCtrl>.S.BaoXiangPF());
            m_AchievementBtn.onClick.AddListener(() => TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.AchievementPanel));
            m_SkinBtn.onClick.AddListener(() => TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.GamingSkinPanel));
        }

        protected override void OnOpen()
        {
            m_FireAutomaticItem.InitUI();
            m_FireManualItem.InitUI();
            m_GrassValueItem.InitUI();
            // One cell per mower table row, the same count MowerData sizes its list by.
            m_MowerList.SetDataCount(TDMowerTable.count);
        }

        private void Update()
        {
            GameCtrl ctrl = TMonoSingleton<GameCtrl>.S;
            m_CoinText.text = StringHelper.FormatBigMoney(PlayerInfoMgr.playerCoins);
            // Read every frame, so changes in the save data appear on the next frame without any
            // event.
            m_DiamondText.text = DataClassHandler<GameData>.data.GetDiamondNum().ToString();
            // A running skill can't be started again until it ends.
            m_Skill001Btn.interactable = ctrl.Skill1 == 0;
            // Skill two also stays disabled while ctrl.SkillExcute is set.
            m_Skill002Btn.interactable = ctrl.Skill2 == 0 && !ctrl.SkillExcute;
            m_Skill003Btn.interactable = ctrl.Skill3 == 0;
            // Shown only while at least one box value is stored, the list whose first entry
            // BoxShowPanel reads.
            m_BoxBtn.gameObject.SetActive(DataClassHandler<GameData>.data.boxCountList.Count > 0);
        }

        /// <summary>
        /// The press counts as a skill-three tap; the field is rebuilt with markers for the skill's
        /// time.
        /// </summary>
        private void OnSkill003()
        {
            GameCtrl ctrl = TMonoSingleton<GameCtrl>.S;
            DataClassHandler<GameData>.data.AddSkill003TapTimes();
            // SkillCDList[2] is used as skill three's length: it sets the end time that
            // GetSkill003DurTime counts down to, and the same number of seconds goes to Skill003.
            DataClassHandler<GameData>.data.SetSkill003DurTime(ctrl.SkillCDList[2]);
            // The tip turned on by ShowSkill003Tips is hidden once the skill is used.
            m_Skill003Tips.gameObject.SetActive(false);
            ctrl.Skill003(ctrl.SkillCDList[2]);
        }

        public void SetAddGold(string text)
        {
            m_AddGoldText.text = text;
        }

        public void ShowSkill003Tips()
        {
            m_Skill003Tips.gameObject.SetActive(true);
        }

        public void OpenWeelPanel()
        {
            m_WheelTips.gameObject.SetActive(true);
        }

        public void ShowTapPowerTips()
        {
            // The text is looked up in the language table each time the tip is shown.
            TapPowerTips.text = TDLanguageTable.Get("UI_Tap");
            TapPowerTips.gameObject.SetActive(true);
        }

        public void HideTapPowerTips()
        {
            TapPowerTips.gameObject.SetActive(false);
        }
    }
}
