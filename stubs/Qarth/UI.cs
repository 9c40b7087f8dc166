// Stand-in for the Qarth framework's UI: panels opened from the placeholders Resources/UI/<id>.json
// under one UI root, their lifecycle, the back key, and the simple list view.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public enum EngineUI
    {
        MaskPanel,
    }

    public enum BackKeyCodeResult
    {
        NONE,
        PROCESS_AND_BLOCK,
    }

    public class AbstractPanel : MonoBehaviour
    {
        internal Enum m_PanelID;
        internal readonly List<Enum> m_Depends = new List<Enum>();

        /// <summary>Called on the first open only.</summary>
        protected internal virtual void OnUIInit()
        {
        }

        protected internal virtual void OnOpen()
        {
        }

        protected internal virtual void OnPanelOpen(params object[] args)
        {
        }

        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.NONE;
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        /// <summary>Opens the panel beneath this one; it closes with this one.</summary>
        public void OpenDependPanel<T>(T id) where T : Enum
        {
            TMonoSingleton<UIMgr>.S.OpenDependPanel(this, id);
        }
    }

    public class AbstractAnimPanel : AbstractPanel
    {
        /// <summary>No animation here: the hide completes at once.</summary>
        public void HideSelfWithAnim()
        {
            OnPanelHideComplete();
        }

        protected virtual void OnPanelHideComplete()
        {
        }
    }

    public class BaseLoginPanel : AbstractPanel
    {
    }

    public class BasePlatformPanel : AbstractPanel
    {
    }

    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private readonly List<AbstractPanel> m_Panels = new List<AbstractPanel>();

        public AbstractPanel OpenTopPanel(Enum id, params object[] args)
        {
            AbstractPanel panel = FindPanel(id);
            if (panel == null)
            {
                GameObject go = Instantiate(Resources.Load("UI/" + id)) as GameObject;
                go.transform.SetParent(transform);
                panel = go.GetComponent<AbstractPanel>();
                panel.m_PanelID = id;
                m_Panels.Add(panel);
                panel.OnUIInit();
            }
            else
            {
                m_Panels.Remove(panel);
                m_Panels.Add(panel);
            }
            panel.OnOpen();
            panel.OnPanelOpen(args);
            return panel;
        }

        public AbstractPanel FindPanel(Enum id)
        {
            return m_Panels.Find(p => p.m_PanelID.Equals(id));
        }

        public void ClosePanelAsUIID(Enum id)
        {
            AbstractPanel panel = FindPanel(id);
            if (panel != null)
                ClosePanel(panel);
        }

        internal void ClosePanel(AbstractPanel panel)
        {
            if (!m_Panels.Remove(panel))
                return;
            foreach (Enum id in panel.m_Depends)
                ClosePanelAsUIID(id);
            panel.gameObject.SetActive(false);
            Destroy(panel.gameObject);
        }

        internal void OpenDependPanel(AbstractPanel owner, Enum id)
        {
            AbstractPanel depend = OpenTopPanel(id);
            m_Panels.Remove(depend);
            m_Panels.Insert(m_Panels.IndexOf(owner), depend);
            owner.m_Depends.Add(id);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && m_Panels.Count > 0)
                m_Panels[m_Panels.Count - 1].OnBackKeyDown();
        }
    }

    public class IUListItemView : MonoBehaviour
    {
    }

    /// <summary>Its first child is the hidden cell template; SetDataCount makes one copy a row.</summary>
    public class USimpleListView : MonoBehaviour
    {
        private Action<Transform, int> m_CellRenderer;
        private readonly List<GameObject> m_Cells = new List<GameObject>();

        public void SetCellRenderer(Action<Transform, int> cellRenderer)
        {
            m_CellRenderer = cellRenderer;
        }

        public void SetDataCount(int count)
        {
            GameObject template = transform.GetChild(0).gameObject;
            template.SetActive(false);
            foreach (GameObject cell in m_Cells)
                Destroy(cell);
            m_Cells.Clear();
            for (int i = 0; i < count; i++)
            {
                GameObject cell = Instantiate(template);
                cell.transform.SetParent(transform);
                cell.SetActive(true);
                m_Cells.Add(cell);
                m_CellRenderer?.Invoke(cell.transform, i);
            }
        }
    }
}
