/*
 * Runs one upgrade row for the automatic fire level, with the level kept in the shared GameData.
 * The cost, the description and the required ground level for each level come from
 * TDAutoStrengthTable. The owner must call InitUI to draw the first state. After that, coin,
 * unlock and ground-level events keep the row current for as long as it is enabled. A level is
 * gained either by paying coins or by watching a rewarded ad. ChangeBtnUI chooses between an
 * enabled upgrade button, an ad button and a disabled button, and OnIsMaxLv stops every path once
 * the level reaches 299.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game 
{
    
    public class FireAutomaticItem : MonoBehaviour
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
        /// Cached cost of the next level. Every method reloads it from the table before comparing,
        /// so a value left from an earlier call is never used.
        /// </summary>
        BigInteger m_cost;

        private void Start()
        {
            UpgradeBtn.onClick.AddListener(OnFireAutomaticAddLv);
            m_FreeAdReward.onClick.AddListener(ShowFreeAD);

            // The ground hint label only gets its localized text here, once, when the row first
            // becomes active.
            m_GroundImg.GetComponentInChildren<Text>().text = TDLanguageTable.Get("UI_Tip1");
        }

        private void OnEnable()
        {
            // Handlers are registered while enabled and removed in OnDisable with the same method
            // groups, so a hidden row ignores coin, unlock and ground events.
            TSingleton<EventSystem>.S.Register((int)EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            TSingleton<EventSystem>.S.Register((int)EventID.OnFireAutoUnlock, OnFireAutoUnlock);

            TSingleton<EventSystem>.S.Register((int)EventID.OnAddGroundLv, OnOnAddGroundLv);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnFireAutoUnlock, OnFireAutoUnlock);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnAddGroundLv, OnOnAddGroundLv);
        }

        public void InitUI()
        {
            m_cost = new BigInteger(TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).cost);
            // UpdateUnlockImg takes true to show the overlays, so the negated unlock flag hides
            // them once the feature is unlocked.
            UpdateUnlockImg(!DataClassHandler<GameData>.data.fireAutomaticData.IsUnlock);
            UpdateUI();
            ChangeBtnUI();
            // OnIsGround can only turn the hint on, so it runs last, after the level that decides
            // the requirement is known.
            OnIsGround();
        }

        /// <summary>
        /// When coins now cover the cost, the row switches straight to the enabled state. When they
        /// do not, it only rerolls through ChangeBtnUI if the row was in the affordable state,
        /// which keeps the ad button from flickering on every coin change. For example, with a cost
        /// of 500 and coins falling from 600 to 400, the button was interactable, so one new roll
        /// happens.
        /// </summary>
        void OnCoinAddUpdateBtnUI(int key, params object[] param)
        {
            if (OnIsMaxLv())
                return;

            m_cost = new BigInteger(TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).cost);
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

        void OnFireAutomaticAddLv()
        {
            if (OnIsMaxLv())
                return;

            m_cost = new BigInteger(TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).cost);
            if (m_cost <= PlayerInfoMgr.playerCoins)
            {
                // Coins are spent by adding the negated cost. When coins fall short, nothing is
                // spent, but the UI below is still refreshed.
                PlayerInfoMgr.AddCoins(-m_cost);
                DataClassHandler<GameData>.data.fireAutomaticData.AddFireAutoLv();
            }
            UpdateUI();
            ChangeBtnUI();
            OnIsGround();
        }

        void UpdateUI()
        {
            int curlv = DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv;
            LvText.text = TDLanguageTable.Get("UI_LV") + ":" + curlv.ToString();
            DesText.text = TDLanguageTable.Get("UI_MowPower") + ":" + TDAutoStrengthTable.GetData(curlv).dsc;
            // The cost shown is the table cost at the current level, which is what the next press
            // of UpgradeBtn charges.
            m_UpgradeCost.text = StringHelper.FormatBigMoney(new BigInteger(TDAutoStrengthTable.GetData(curlv).cost));
        }

        void ShowFreeAD()
        {
            // The ad button is disabled until the ad callback runs, which stops repeated taps
            // while an ad is playing.
            m_FreeAdReward.interactable = false;
            AdDisplayer.Builder()
               .SetOnAdShowResultCallback(delegate (bool isShowSuccess, bool isRewardSuccess, string rewardID)
               {
                   if (isShowSuccess && isRewardSuccess)
                   {
                       if (OnIsMaxLv())
                           return;
                       m_FreeAdReward.interactable = true;
                       // A successful rewarded ad grants one level without spending coins, then
                       // counts the watch.
                       DataClassHandler<GameData>.data.fireAutomaticData.AddFireAutoLv();
                       UpdateUI();
                       ChangeBtnUI();
                       OnIsGround();


                       DataClassHandler<GameData>.data.AddWatchCount();
                   }
                   else
                   {
                       // A failed or skipped ad only re-enables the button and grants nothing.
                       m_FreeAdReward.interactable = true;
                   }
               })
               .SetRewardID("Reward0")
               .SetPlacementID("AttributReward")
               .Show("OnFireAutomaticlAddLv");
        }

        /// <summary>
        /// 火割草机解锁
        /// </summary>
        void OnFireAutoUnlock(int key, params object[] param)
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
        /// Does nothing while the feature is locked. When coins fall short, Random.Range(0, 2)
        /// gives 0 or 1, so an ad offer appears about half the time, and only if the reward ad is
        /// ready. In that branch UpgradeBtn keeps its current interactable state. Otherwise the ad
        /// is hidden and the upgrade button is disabled.
        /// </summary>
        void ChangeBtnUI()
        {
            if (!DataClassHandler<GameData>.data.fireAutomaticData.IsUnlock)
                return;

            m_cost = new BigInteger(TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).cost);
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
        /// param[0] must be a boxed int holding the new ground level, or the cast throws. For
        /// example, if the current level needs ground 5, an event carrying 5 hides the hint and one
        /// carrying 4 leaves it shown.
        /// </summary>
        void OnOnAddGroundLv(int key, params object[] param)
        {
            if (param == null || param.Length <= 0)
                return;

            if (!m_GroundImg.gameObject.activeSelf)
                return;

            if ((int)param[0] >= TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).ground)
            {
                m_GroundImg.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the hint when the current ground level is below this level's requirement. Hiding
        /// it again is left to OnOnAddGroundLv.
        /// </summary>
        void OnIsGround()
        {
            int curGroundLv = DataClassHandler<GameData>.data.GetGroundLv();
            if (curGroundLv < TDAutoStrengthTable.GetData(DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv).ground)
            {
                m_GroundImg.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Besides reporting the cap, this writes the capped label texts and disables both buttons,
        /// so every caller gets a frozen row just by asking.
        /// </summary>
        bool OnIsMaxLv()
        {
            if (DataClassHandler<GameData>.data.fireAutomaticData.FireAutoLv >= 299)
            {
                LvText.text = TDLanguageTable.Get("UI_LV") + ":300";
                DesText.text = TDLanguageTable.Get("UI_MowPower") + ": Max";
                m_FreeAdReward.gameObject.SetActive(false);
                UpgradeBtn.interactable = false;

                return true;
            }

            return false;
        }

    }
    
}
