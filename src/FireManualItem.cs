/*
 * Runs one upgrade row for the manual, tap-driven fire level, with the level kept in
 * GameData.fireManualData and the per-level cost, description and ground requirement read from
 * TDManualStrengthTable. The owner calls InitUI to draw the starting state. While the row is
 * enabled, coin, manual-unlock and ground-level events keep it updated. A level is bought with
 * coins or granted after a rewarded ad. After a coin purchase, the row also calls back into
 * GameCtrl so tap power can be rechecked. ChangeBtnUI picks between the upgrade button, an ad
 * offer and a disabled state, and OnIsMaxLv stops every action from level 299 on.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game 
{
    
    public class FireManualItem : MonoBehaviour
    {
        public Text LvText;
        public Text DesText;
        public Text m_UpgradeCost;
        public Button UpgradeBtn;
        public Button m_FreeAdReward;
        public Image BlackImg;
        public Image LockImg;
        public Image m_GroundImg;
        /// <summary>
        /// Cost of the next level. It is reloaded from TDManualStrengthTable before each comparison
        /// rather than carried between calls.
        /// </summary>
        BigInteger m_cost;

        private void Start()
        {
            UpgradeBtn.onClick.AddListener(OnFireManualAddLv);
            m_FreeAdReward.onClick.AddListener(ShowFreeAD);

            m_GroundImg.GetComponentInChildren<Text>().text = TDLanguageTable.Get("UI_Tip1");
        }

        private void OnEnable()
        {
            // Every registration here has a matching UnRegister in OnDisable with the same method
            // group, so events stop reaching the row while it is inactive.
            TSingleton<EventSystem>.S.Register((int)EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            TSingleton<EventSystem>.S.Register((int)EventID.OnFireManualUnlock, OnFireManualUnlock);

            TSingleton<EventSystem>.S.Register((int)EventID.OnAddGroundLv, OnOnAddGroundLv);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnFireManualUnlock, OnFireManualUnlock);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnAddGroundLv, OnOnAddGroundLv);
        }

        public void InitUI()
        {
            m_cost = new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).cost);
            // Passing the negated unlock flag means true shows the black and lock overlays while
            // the manual feature is still locked.
            UpdateUnlockImg(!DataClassHandler<GameData>.data.fireManualData.IsUnlock);
            UpdateUI();
            ChangeBtnUI();
            OnIsGround();
        }

        /// <summary>
        /// When coins reach the cost, the upgrade button is enabled and the ad is hidden. When they
        /// do not, ChangeBtnUI rerolls only if the button was interactable and no ad was showing,
        /// so a row that is already disabled or already offering an ad stays as it is.
        /// </summary>
        void OnCoinAddUpdateBtnUI(int key, params object[] param)
        {
            if (OnIsMaxLv())
                return;

            m_cost = new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).cost);
            if (m_cost <= PlayerInfoMgr.playerCoins)
            {
                UpgradeBtn.interactable = true;
                m_FreeAdReward.gameObject.SetActive(false);
            }
            else
            {
                if (!UpgradeBtn.interactable || m_FreeAdReward.gameObject.activeSelf)
                    return;

                ChangeBtnUI();
            }
        }

        void OnFireManualAddLv()
        {
            if (OnIsMaxLv())
                return;

            m_cost = new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).cost);
            if (m_cost <= PlayerInfoMgr.playerCoins)
            {
                // The negative amount subtracts the cost from the player's coins, and only then is
                // the level raised.
                PlayerInfoMgr.AddCoins(-m_cost);
                DataClassHandler<GameData>.data.fireManualData.AddFireManLv();
            }
            UpdateUI();
            ChangeBtnUI();
            OnIsGround();

            // Runs after the UI refresh, and also when coins were too low and no level was bought.
            if (TMonoSingleton<GameCtrl>.S.CheckTapPowerFunc != null)
                TMonoSingleton<GameCtrl>.S.CheckTapPowerFunc();
        }

        void UpdateUI()
        {
            int curlv = DataClassHandler<GameData>.data.fireManualData.FireManLv;
            LvText.text = TDLanguageTable.Get("UI_LV") + ":" + curlv.ToString();
            // The description uses the tap label, followed by the table's text for the current
            // level.
            DesText.text = TDLanguageTable.Get("UI_Tap") + ":" + TDManualStrengthTable.GetData(curlv).dsc;
            m_UpgradeCost.text =  StringHelper.FormatBigMoney(new BigInteger(TDManualStrengthTable.GetData(curlv).cost));
        }

        void ShowFreeAD()
        {
            // Prevents a second ad request while this one is showing. Both callback outcomes turn
            // the button back on.
            m_FreeAdReward.interactable = false;
            AdDisplayer.Builder()
               .SetOnAdShowResultCallback(delegate (bool isShowSuccess, bool isRewardSuccess, string rewardID)
               {
                   if (isShowSuccess && isRewardSuccess)
                   {
                       if (OnIsMaxLv())
                           return;
                       m_FreeAdReward.interactable = true;
                       // A rewarded level costs no coins, and the watch counter is raised after
                       // the UI is refreshed.
                       DataClassHandler<GameData>.data.fireManualData.AddFireManLv();
                       UpdateUI();
                       ChangeBtnUI();
                       OnIsGround();


                       DataClassHandler<GameData>.data.AddWatchCount();
                   }
                   else
                   {
                       m_FreeAdReward.interactable = true;
                   }
               })
               .SetRewardID("Reward0")
               .SetPlacementID("AttributReward")
               .Show("OnFireManualAddLv");
        }

        /// <summary>
        /// 火割草机解锁
        /// </summary>
        void OnFireManualUnlock(int key, params object[] param)
        {
            UpdateUnlockImg(false);
            ChangeBtnUI();
        }

        void UpdateUnlockImg(bool isUnlock)
        {
            BlackImg.gameObject.SetActive(isUnlock);
            LockImg.gameObject.SetActive(isUnlock);
        }

        /// <summary>
        /// Leaves the buttons untouched until the manual feature is unlocked. When unaffordable, a
        /// coin flip (0 or 1 from Random.Range) together with a ready reward ad shows the ad
        /// button. A miss hides the ad and disables the upgrade button.
        /// </summary>
        void ChangeBtnUI()
        {
            if (!DataClassHandler<GameData>.data.fireManualData.IsUnlock)
                return;

            m_cost = new BigInteger(TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).cost);
            if (m_cost > PlayerInfoMgr.playerCoins)
            {
                int _i = UnityEngine.Random.Range(0, 2);
                if (_i == 0 && TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                {
                    m_FreeAdReward.gameObject.SetActive(true);
                }
                else
                {
                    m_FreeAdReward.gameObject.SetActive(false);
                    UpgradeBtn.interactable = false;
                }
                    
            }
            else
            {
                UpgradeBtn.interactable = true;
                m_FreeAdReward.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The first event argument is read as the new ground level. Once it meets the current
        /// level's ground requirement, the hint is hidden. Events are ignored while the hint is
        /// already hidden.
        /// </summary>
        void OnOnAddGroundLv(int key, params object[] param)
        {
            if (param == null || param.Length <= 0)
                return;

            if (!m_GroundImg.gameObject.activeSelf)
                return;

            if ((int)param[0] >= TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).ground)
            {
                m_GroundImg.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only ever activates the hint. For example, with ground level 2 and a requirement of 3,
        /// it becomes visible.
        /// </summary>
        void OnIsGround()
        {
            int curGroundLv = DataClassHandler<GameData>.data.GetGroundLv();
            if (curGroundLv < TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).ground)
            {
                m_GroundImg.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// At level 299 or above, the labels are fixed to 300 and Max, both buttons are disabled,
        /// and true is returned so callers stop early.
        /// </summary>
        bool OnIsMaxLv()
        {
            if (DataClassHandler<GameData>.data.fireManualData.FireManLv >= 299)
            {
                LvText.text = TDLanguageTable.Get("UI_LV") + ":300";
                DesText.text = TDLanguageTable.Get("UI_Tap") + ": Max";
                m_FreeAdReward.gameObject.SetActive(false);
                UpgradeBtn.interactable = false;

                return true;
            }

            return false;
        }

    }
    
}
