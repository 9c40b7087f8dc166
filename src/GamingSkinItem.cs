/*
 * Drives one row of the skin list. SetIndex loads the skin's table entry, stripes the background,
 * sets name and icon and draws the state. Level, profit and buttons are redrawn from saved skin
 * data on SetIndex and whenever OnSkinLvlRefresh fires while the row is enabled. Upgrade and
 * unlock are paid with rewarded ads, and only a callback that reports both shown and rewarded
 * changes the save data, while Use switches the active skin directly.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    public class GamingSkinItem : MonoBehaviour
    {
        public GameObject objBG;
        public GameObject objAdUp;
        public Text txtLvl;
        public Text txtName;
        public Text txtProfit;
        public Button btnUpgrade;
        public Button btnUse;
        public Button btnUnlock;
        public Image imgIcon;
        public Text txtBtnUpgrade;
        public Text txtBtnUse;
        public Text txtUpgrade;

        protected TDSkinItem m_Conf;
        protected int m_Index;

        private void Start()
        {
            btnUpgrade.onClick.AddListener(OnClickUpgrade);
            btnUse.onClick.AddListener(OnClickUse);
            btnUnlock.onClick.AddListener(OnClickUnlock);
        }

        void OnEnable()
        {
            // Registration follows the enabled state, so hidden rows get no refresh events, and
            // OnDisable removes the same handler.
            TSingleton<EventSystem>.S.Register(EventID.OnSkinLvlRefresh, UpdateUI);
        }

        void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnSkinLvlRefresh, UpdateUI);
        }

        public void SetIndex(int index)
        {
            m_Index = index;

            m_Conf = TDSkinItemTable.GetData(m_Index);
            if (m_Conf != null)
            {
                // Even indices show the background, giving alternating rows: 0 and 2 shaded, 1 and
                // 3 plain.
                objBG.SetActive(m_Index % 2 == 0);
                txtName.text = m_Conf.name;
                imgIcon.sprite = GameExtensions.FindSprite(GameplayMgr.S.MainLoader, "SkinSpritesData", m_Conf.icon);

                UpdateUI(0);
            }
        }

        /// <summary>
        /// The event key and arguments are not read. A missing level entry counts as level 0, and
        /// profit is 1 plus 0.1 per level with one decimal: level 3 gives "x1.3", level 10 gives
        /// "x2.0".
        /// </summary>
        void UpdateUI(int key, params object[] args)
        {
            int lvl = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index) == null ? 0 : DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index).lvl;
            txtLvl.text = string.Format("Lvl.{0}", lvl);
            txtProfit.text = string.Format("x{0:0.0}", 1 + lvl * 0.1f);

            CheckButtonState();
        }
        void OnClickUpgrade()
        {
            // The ad is shown only when the "Reward0" ad interface is ready; the level rises later
            // in OnAdFinishedEvent_AddLvl, not here.
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
            {
                AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent_AddLvl).SetForceShow(true).SetPlacementID("BonusReward").Show("SkinItemUpgrade_" + m_Index);
            }
            else
            {
                
            }
        }

        void OnClickUse()
        {
            SkinLvlData data = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index);
            // Only an unlocked skin can be selected.
            if (data != null && data.unlock)
            {
                DataClassHandler<GameData>.data.skinData.SetUsingSkin(m_Index);
            }
        }

        void OnClickUnlock()
        {
            SkinLvlData data = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index);
            if (data != null)
            {
                if (data.unlock)//已经解锁 正常情况不会走到
                {
                    CheckButtonState();
                    DataClassHandler<GameData>.data.skinData.SetUsingSkin(m_Index);
                }
                else
                {//未解锁
                    // The skin is unlocked and selected together in OnAdFinishedEvent_Unlock once
                    // the ad reports success.
                    if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                    {
                        AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent_Unlock).SetForceShow(true).SetPlacementID("BonusReward").Show("SkinItemUnlock_" + m_Index);
                    }
                    else
                    {
                        
                    }
                }
            }
        }

        void OnAdFinishedEvent_Unlock(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // Both flags must be true, so an ad that was shown without a granted reward unlocks
            // nothing.
            if (isShowSuccess && isRewardSuccess)
            {
                DataClassHandler<GameData>.data.skinData.UnlockSkin(m_Index);
                DataClassHandler<GameData>.data.skinData.SetUsingSkin(m_Index);
            }
        }

        void OnAdFinishedEvent_AddLvl(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            { 
                DataClassHandler<GameData>.data.skinData.AddSkinLvl(m_Index);
            }
        }

        void CheckButtonState()
        {
            SkinLvlData data = DataClassHandler<GameData>.data.skinData.GetSkinLvlData(m_Index);
            // Without saved data for this index nothing is changed and the buttons keep their
            // current states.
            if (data != null)
            {
                // Use and Unlock follow the unlock state in opposite ways, so exactly one of the
                // two is visible.
                btnUse.gameObject.SetActive(data.unlock);
                txtBtnUse.text = DataClassHandler<GameData>.data.skinData.usingId == m_Index ? "InUse" : "Use";
                // The skin in use reads "InUse" and cannot be pressed again.
                btnUse.interactable = DataClassHandler<GameData>.data.skinData.usingId != m_Index;

                btnUnlock.gameObject.SetActive(!data.unlock);

                // Level 10 is the cap: from 10 on the upgrade button is disabled, the ad badge and
                // upgrade label are hidden and the other button text is shown.
                bool isMax = data.lvl >= 10;
                btnUpgrade.interactable = !isMax;
                objAdUp.SetActive(!isMax);
                txtBtnUpgrade.gameObject.SetActive(isMax);
                txtUpgrade.gameObject.SetActive(!isMax);
            }
        }
    }
}
