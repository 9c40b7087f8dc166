using System;
using System.Collections.Generic;
using System.Linq;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The mower. It drives lane by lane over the 25 x 25 field, cuts each standing cell it passes
    /// and pays the base coin for it; at its path's end it stops and moves the game on.
    /// </summary>
    public class Car
    {
        private const float CellsPerSecond = 12f;

        public GameObject m_Model;
        private float m_Speed;
        private Vector3 m_StartPosition;
        private bool m_IsRun;
        private float m_Step;
        private GameObject m_Root;
        private List<Transform> m_Path = new List<Transform>();

        public Car(string modelName, float speed, Vector3 position, Vector3 rotation)
        {
            m_Model = UnityExtensions.LoadRes(modelName);
            m_Model.transform.position = position;
            m_Model.transform.rotation = Quaternion.Euler(rotation);
            m_Speed = speed;
            m_StartPosition = position;
            Start();
        }

        /// <summary>
        /// Stops the mower back at its start; started again, it drives only the cells still standing.
        /// </summary>
        public void Init()
        {
            m_IsRun = false;
            m_Root = null;
            m_Model.transform.position = m_StartPosition;
        }

        public void Start()
        {
            m_IsRun = true;
        }

        public void UpdateCheck()
        {
            if (!m_IsRun)
            {
                return;
            }
            GameCtrl ctrl = TMonoSingleton<GameCtrl>.S;
            if (m_Root != ctrl.GrassRoot)
            {
                m_Root = ctrl.GrassRoot;
                m_Step = 0;
                BuildPath();
            }
            int from = (int)m_Step;
            m_Step += m_Speed * CellsPerSecond * Time.deltaTime;
            int cut = 0;
            for (int i = from; i < Math.Min((int)m_Step, m_Path.Count); i++)
            {
                m_Model.transform.position = m_Path[i].position;
                if (m_Path[i].parent == m_Root.transform)
                {
                    Shooter.CutGrass(m_Path[i]);
                    cut++;
                }
            }
            if (cut > 0)
            {
                PlayerInfoMgr.AddCoins(ctrl.GetBaseCoin() * (BigInteger)cut);
            }
            if (m_Step >= m_Path.Count)
            {
                m_IsRun = false;
                ctrl.UpGround2Creat();
            }
        }

        /// <summary>
        /// The field's cells in lane order; every other lane is driven back the other way.
        /// </summary>
        private void BuildPath()
        {
            m_Path.Clear();
            for (int i = 0; i < m_Root.transform.childCount; i++)
            {
                if (m_Root.transform.GetChild(i).gameObject.layer == LayerMask.NameToLayer("Grass"))
                {
                    m_Path.Add(m_Root.transform.GetChild(i));
                }
            }
            if (m_Path.Count == 0)
            {
                return;
            }
            float size = m_Path[0].GetComponent<BoxCollider>().size.x;
            m_Path = m_Path.OrderBy(t =>
            {
                int lane = (int)Math.Round(t.localPosition.x / size);
                int cell = (int)Math.Round(t.localPosition.z / size);
                return lane * 25 + (lane % 2 == 0 ? cell : 24 - cell);
            }).ToList();
        }

        public void SetTexture(string id)
        {
            m_Model.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", UnityExtensions.LoadTextureRes(id));
        }
    }
}
