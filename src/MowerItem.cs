/*
 * Runs one entry in a mower list, whose unlock state comes from GameData.mowerData and whose icon
 * and diamond price come from TDMowerTable. InitMowerData must be called to fill it. A locked
 * entry shows a buy button. An unlocked entry shows either a use button or an in-use marker.
 * OnUsingMowerRefresh events, received while enabled, move the in-use marker between entries.
 */
using UnityEngine;
using Qarth;
using UnityEngine.UI;

namespace SydaTia.Game 
{
    public class MowerItem : MonoBehaviour
    {
        [SerializeField]
        Image m_Icon;
        [SerializeField]
        Button m_BuyBtn;
        [SerializeField]
        Button m_UseBtn;
        [SerializeField]
        Image m_UsingBtn;
        [SerializeField]
        Text m_BuyCostText;
        [SerializeField]
        Image m_LockedImg;

        private int m_id;
        private MowerItemData m_data;
        private TDMower m_tddata;

        /// <summary>
        /// The icon is set from the mower atlas before the null check, so it appears even when no
        /// save entry exists. The buttons are only wired and set when save data exists for this id.
        /// </summary>
        public void InitMowerData(int id,ResLoader resloader)
        {
            m_id = id;
            m_data = DataClassHandler<GameData>.data.mowerData.GetMowerItemData(m_id);
            m_tddata = TDMowerTable.GetData(m_id);
            m_Icon.sprite = resloader.FindSprite("MowerAtlasSpritesData", m_tddata.iconid);
            m_Icon.SetNativeSize();
            if (m_data != null)
            {
                if (!m_data.unlock)
                {
                    m_BuyBtn.gameObject.SetActive(true);
                    CheckUseBtnState();
                    m_BuyCostText.text = m_tddata.unlockCost.ToString();
                    // The lock image appears only on the locked entry with id 0.
                    m_LockedImg.gameObject.SetActive(m_id == 0);
                }
                else
                {
                    m_BuyBtn.gameObject.SetActive(false);

                    var usingResult = DataClassHandler<GameData>.data.mowerData.usingId == m_id;
                    // An unlocked mower shows the in-use marker if it is the current one, and the
                    // use button otherwise.
                    CheckUseBtnState(usingResult, !usingResult);
                }
                    

                m_BuyBtn.onClick.AddListener(OnClickBuy);
                m_UseBtn.onClick.AddListener(OnClickUse);
            }
        }

        void OnClickUse()
        {
            if (m_data != null && m_data.unlock)
            {
                DataClassHandler<GameData>.data.mowerData.SetUsingMower(m_id);
            }
        }

        private void OnEnable()
        {
            TSingleton<EventSystem>.S.Register((int)EventID.OnUsingMowerRefresh, OnUpdateUsing);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnUsingMowerRefresh, OnUpdateUsing);
        }

        /// <summary>
        /// param[0] is the id now in use. Other entries show the use button only if they are
        /// unlocked. When id 0 becomes the current mower while still showing its lock, its lock and
        /// buy button are hidden.
        /// </summary>
        void OnUpdateUsing(int key, params object[] param)
        {
            if (param.Length <= 0)
                return;

            var onusing = (int)param[0] == m_id;
            CheckUseBtnState(onusing, !onusing && m_data != null && m_data.unlock);

            if ((int)param[0] == 0 && m_LockedImg.gameObject.activeSelf)
            {
                m_LockedImg.gameObject.SetActive(false);
                m_BuyBtn.gameObject.SetActive(false);
            }
        }

        void OnClickBuy()
        {
            // Diamonds are checked first. A shortfall shows a message and changes nothing.
            if (DataClassHandler<GameData>.data.GetDiamondNum() < m_tddata.unlockCost)
            {
                TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("ShortDiamonds"));
                return;
            }

            DataClassHandler<GameData>.data.AddDiamondNum(-m_tddata.unlockCost);
            DataClassHandler<GameData>.data.mowerData.UnlockMower(m_id);

            m_BuyBtn.gameObject.SetActive(false);
            m_LockedImg.gameObject.SetActive(false);

            // A newly bought mower shows the use button, not the in-use marker, until it is
            // chosen.
            CheckUseBtnState(false, true);
        }

        /// <summary>
        /// The two flags set the use button and the in-use marker independently. With the defaults,
        /// both are hidden.
        /// </summary>
        void CheckUseBtnState(bool isusing = false, bool isuse = false)
        {
            m_UseBtn.gameObject.SetActive(isuse);
            m_UsingBtn.gameObject.SetActive(isusing);
        }
    }
    
}
