/*
 * Shows the achievement list panel: init wires each list cell's rendering to
 * AchievementListCell.SetData and the close button to closing the panel, and opening sets the
 * tap-to-close text and sizes the list to the number of saved achievement entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class AchievementPanel : AbstractPanel
    {
        [SerializeField] private USimpleListView m_ListView;
        [SerializeField] private Button m_CloseBtn;
        [SerializeField] private Text m_TapCloseText;

        private List<MyAchievementLvData> m_AchievementViewList;




        private void OnEnable()
        {


        }

        private void OnDisable()
        {

        }

        protected override void OnUIInit()
        {
            m_ListView.SetCellRenderer(OnCellRender);
            m_CloseBtn.onClick.AddListener(() => { CloseSelfPanel(); });
        }

        protected override void OnOpen()
        {
            m_TapCloseText.text = TDLanguageTable.Get("UI_Tip3");
            m_ListView.SetDataCount(DataClassHandler<GameData>.data.myAchievementData.listAchLvDatas.Count);
        }





        private void OnCellRender(Transform root, int index)
        {
            // The list row index is passed on as the achievement id.
            AchievementListCell cell = root.GetComponent<AchievementListCell>();
            cell.SetData(index);
        }
    }

}
