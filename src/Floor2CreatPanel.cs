/*
 * Guide prompt that shows the "Guide2" language text on open; its confirm button calls GameCtrl's
 * Check2FloorCreat, closes the panel and then unlocks mower 0 in the save data.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
	public class Floor2CreatPanel : AbstractPanel 
	{
        [SerializeField] Button m_Floor2Check;
        [SerializeField] Text m_TitleText;
		public Floor2CreatPanel()
		{
		}

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Floor2Check.onClick.AddListener(OnCheck);

        }

        protected override void OnOpen()
        {
            base.OnOpen();

            m_TitleText.text = TDLanguageTable.Get("Guide2");
        }


        public void OnCheck()
        {
            TMonoSingleton<GameCtrl>.S.Check2FloorCreat();
            OnClosePanel();
            DataClassHandler<GameData>.data.mowerData.UnlockMower(0);

        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Arguments are only checked for presence; nothing here reads them.
            if (args == null || args.Length <= 0)
            {
                return;
            }
            
        }

        private void OnClosePanel()
        {
            CloseSelfPanel();
        }
    }
	
}
