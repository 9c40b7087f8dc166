/*
 * Runs one upgrade row for the grass value level, stored in GameData.grassvalueData, with cost,
 * description and ground requirement read from TDValueTable. It has no lock overlay of its own.
 * Even so, whether it may offer a free-level ad depends on the automatic fire feature being
 * unlocked. The owner calls InitUI to draw the first state. Coin and ground-level events keep the
 * row updated while it is enabled. Levels come from coins or from a rewarded ad, and OnIsMaxLv
 * freezes the row from level 299 on.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game 
{
    
    public class GrassValueItem : MonoBehaviour
    {
        public Text LvText;
        public Text DesText;
        public Text m_UpgradeCost;
        public Button UpgradeBtn;
        public Button m_FreeAdReward;
        public Image m_GroundImg;
        /// <summary>
        /// Next-level cost, reloaded from TDValueTable before every affordability check.
        /// </summary>
        BigInteger m_cost;

        private void Start()
        {
            UpgradeBtn.onClick.AddListener(OnGrassAddLv);
            m_FreeAdReward.onClick.AddListener(ShowFreeAD);

            m_GroundImg.GetComponentInChildren<Text>().text = TDLanguageTable.Get("UI_Tip1");
        }

        private void OnEnable()
        {
            // Only two events are needed here, because this row has no unlock step. Both are
            // removed again in OnDisable.
            TSingleton<EventSystem>.S.Register((int)EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            TSingleton<EventSystem>.S.Register((int)EventID.OnAddGroundLv, OnOnAddGroundLv);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnCoinsAdd, OnCoinAddUpdateBtnUI);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnAddGroundLv, OnOnAddGroundLv);
        }

        public void InitUI()
        {
            m_cost = new BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).cost);
            UpdateUI();
            ChangeBtnUI();
            OnIsGround();
        }

        /// <summary>
        /// An affordable cost enables the button and hides the ad at once. An unaffordable one
        /// triggers a reroll only if the row was in its affordable state.
        /// </summary>
        void OnCoinAddUpdateBtnUI(int key, params object[] param)
        {
            if (OnIsMaxLv())
                return;

            m_cost = new BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).cost);
            if (m_cost <= PlayerInfoMgr.playerCoins)
            {
                // Affordable: the upgrade button is enabled and any ad offer is hidden.
                UpgradeBtn.interactable = true;
                m_FreeAdReward.gameObject.SetActive(false);
            }
            else
            {
                // Reaching this point means coins fell short. If the row was already disabled or
                // already offering an ad, it is left as it is.
                if (!UpgradeBtn.interactable || m_FreeAdReward.gameObject.activeSelf)
                    return;

                ChangeBtnUI();
            }
        }

        void OnGrassAddLv()
        {
            if (OnIsMaxLv())
                return;

            m_cost = new BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).cost);
            if (m_cost <= PlayerInfoMgr.playerCoins)
            {
                // Coins are deducted before the level rises. When they are not enough, only the UI
                // refresh below happens.
                PlayerInfoMgr.AddCoins(-m_cost);
                DataClassHandler<GameData>.data.grassvalueData.AddGrassValueLv();
            }
            UpdateUI();
            ChangeBtnUI();
            OnIsGround();
        }

        void UpdateUI()
        {
            int curlv = DataClassHandler<GameData>.data.grassvalueData.GrassValueLv;
            LvText.text = TDLanguageTable.Get("UI_LV") + ":" + curlv.ToString();
            DesText.text = TDLanguageTable.Get("UI_Grass") + ":" + TDValueTable.GetData(curlv).dsc;
            // Shows the table cost for the current level, which the next upgrade press charges.
            m_UpgradeCost.text = StringHelper.FormatBigMoney(new BigInteger(TDValueTable.GetData(curlv).cost));
        }

        void ShowFreeAD()
        {
            // The button stays non-interactable until the ad result arrives.
            m_FreeAdReward.interactable = false;
            AdDisplayer.Builder()
               .SetOnAdShowResultCallback(delegate (bool isShowSuccess, bool isRewardSuccess, string rewardID)
               {
                   if (isShowSuccess && isRewardSuccess)
                   {
                       if (OnIsMaxLv())
                           return;
                       m_FreeAdReward.interactable = true;
                       // A successful ad grants one grass value level for free and is counted as a
                       // watch.
                       DataClassHandler<GameData>.data.grassvalueData.AddGrassValueLv();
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
               .Show("OnGrassAddLv");
        }

        /// <summary>
        /// When the cost is unaffordable and the automatic fire feature is still locked, no ad is
        /// offered and the upgrade button is disabled. Once that feature is unlocked, the same
        /// half-chance roll and ad-ready check as the other rows decide between showing the ad and
        /// disabling the button.
        /// </summary>
        void ChangeBtnUI()
        {
            m_cost = new BigInteger(TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).cost);
            if (m_cost > PlayerInfoMgr.playerCoins)
            {

                if (!DataClassHandler<GameData>.data.fireAutomaticData.IsUnlock)
                {
                    m_FreeAdReward.gameObject.SetActive(false);
                    UpgradeBtn.interactable = false;
                    return;
                }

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
        /// param[0] is cast to int as the new ground level. The hint is hidden once that level
        /// reaches the requirement of the current grass value level.
        /// </summary>
        void OnOnAddGroundLv(int key, params object[] param)
        {
            if (param == null || param.Length <= 0)
                return;

            if (!m_GroundImg.gameObject.activeSelf)
                return;

            if ((int)param[0] >= TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).ground)
            {
                m_GroundImg.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Turns the hint on when the current ground level is below the table's requirement, and
        /// never turns it off.
        /// </summary>
        void OnIsGround()
        {
            int curGroundLv = DataClassHandler<GameData>.data.GetGroundLv();
            if (curGroundLv < TDValueTable.GetData(DataClassHandler<GameData>.data.grassvalueData.GrassValueLv).ground)
            {
                m_GroundImg.gameObject.SetActive(true);
            }
        }

        bool OnIsMaxLv()
        {
            if (DataClassHandler<GameData>.data.grassvalueData.GrassValueLv >= 299)
            {
                // Unlike the other labels, these capped texts are fixed strings and are not read
                // from TDLanguageTable.
                LvText.text = "Lv:300";
                DesText.text = "Grass Value: Max";
                m_FreeAdReward.gameObject.SetActive(false);
                UpgradeBtn.interactable = false;
                return true;
            }

            return false;
        }

    }
    
}
