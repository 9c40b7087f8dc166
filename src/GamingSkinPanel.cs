/*
 * Animated panel listing every skin: init clones the item template once per skin table row into
 * the scroll content, gives each clone its index and then hides the template. Opening also opens
 * the engine mask panel. Closing by button, mask or back key plays the click sound and starts the
 * hide animation, and the panel only closes itself once the hide completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using RSG;


namespace SydaTia.Game
{
    public class GamingSkinPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnCloseMask;

        [SerializeField] private GameObject m_ObjItemBase;
        [SerializeField] private ScrollRect m_Scroll;
        protected List<GamingSkinItem> m_Items;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnCloseMask.onClick.AddListener(OnClickClose);


            LoadSkin();
        }

        void LoadSkin()
        {
            m_Items = new List<GamingSkinItem>();

            for (int i = 0; i < TDSkinItemTable.count; ++i)
            {
                GameObject objItem = Instantiate(m_ObjItemBase);
                // Assigning parent keeps the world position, so z is reset to 0 and scale to one
                // afterwards.
                objItem.transform.parent = m_Scroll.content.transform;
                objItem.transform.localPosition = new Vector3(objItem.transform.localPosition.x, objItem.transform.localPosition.y, 0);
                objItem.transform.localScale = Vector3.one;

                GamingSkinItem item = objItem.GetComponent<GamingSkinItem>();
                item.SetIndex(i);
                m_Items.Add(item);
            }

            // Hiding comes after the loop, so the clones are made while the template is still in
            // its original active state.
            m_ObjItemBase.SetActive(false);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickClose();
            // PROCESS_AND_BLOCK reports the back key as handled by this panel.
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
        void OnClickClose()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }

        void OnClickClaim()
        {
        }

        void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
            }
        }
    }
}
