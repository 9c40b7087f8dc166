using System;
using System.Collections.Generic;
using System.Linq;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's weapon. A tap fires once TapCDTime has passed; while IsAuto, or while stored
    /// shots (LastCount) are left, it also fires by itself each CDTime. A shot cuts the standing
    /// grass of a small patch nearest to the weapon.
    /// </summary>
    public class Shooter
    {
        public GameObject m_Model;
        public bool IsAuto;
        /// <summary>
        /// The fast mode of skill one.
        /// </summary>
        public bool OutSpeed;
        public float CDTime = 0.2f;
        public float TapCDTime = 0.2f;
        public int LastCount;

        private GameObject m_Root;
        private float m_LastTapTime = -1f;
        private float m_LastShotTime = -1f;

        public Shooter(int weaponId, string rootName, Vector3 position, bool isShow, bool isAuto)
        {
            m_Root = new GameObject(rootName);
            m_Root.transform.position = position;
            m_Root.SetActive(isShow);
            IsAuto = isAuto;
            ChangeWeapen(weaponId);
        }

        /// <summary>
        /// Shots a second.
        /// </summary>
        public int ShootSpeed
        {
            get { return (int)Math.Round(1 / CDTime); }
        }

        public void ChangeWeapen(int id)
        {
            if (m_Model != null)
            {
                UnityEngine.Object.Destroy(m_Model);
            }
            m_Model = UnityExtensions.LoadRes("Weapen_" + id);
            m_Model.transform.SetParent(m_Root.transform);
            m_Model.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Readies the stored shots for a new field.
        /// </summary>
        public void InitAutoShooter()
        {
            LastCount = DataClassHandler<GameData>.data.CurShooterCount;
        }

        /// <summary>
        /// isTap is false where only the automatic fire may go on.
        /// </summary>
        public void UpdateCheck(bool isTap = true)
        {
            if (isTap && Input.GetMouseButtonDown(0) && Time.time - m_LastTapTime >= TapCDTime)
            {
                m_LastTapTime = Time.time;
                Shoot();
            }
            if ((IsAuto || LastCount > 0) && Time.time - m_LastShotTime >= CDTime)
            {
                m_LastShotTime = Time.time;
                if (!IsAuto)
                {
                    LastCount--;
                    DataClassHandler<GameData>.data.SetShooterCount(LastCount);
                }
                Shoot();
            }
        }

        /// <summary>
        /// Below the ground's strength the tap power cuts nothing. A box nearer to the weapon than
        /// any grass is taken; otherwise the grass cell nearest to the weapon and its neighbours
        /// are cut and paid, and a box among them is taken.
        /// </summary>
        private void Shoot()
        {
            GameCtrl ctrl = TMonoSingleton<GameCtrl>.S;
            if (TDManualStrengthTable.GetData(DataClassHandler<GameData>.data.fireManualData.FireManLv).strength < ctrl.CurGrassStrength)
            {
                ctrl.TipToLevelUp2Atr();
                return;
            }
            List<Transform> standing = new List<Transform>();
            for (int i = 0; i < ctrl.GrassRoot.transform.childCount; i++)
            {
                standing.Add(ctrl.GrassRoot.transform.GetChild(i));
            }
            Vector3 weapon = m_Model.transform.position;
            Transform nearest = standing.OrderBy(t => Vector3.Distance(t.position, weapon)).ThenBy(t => t.tag == "Box").FirstOrDefault();
            if (nearest == null)
            {
                return;
            }
            if (nearest.tag == "Box")
            {
                ctrl.GetBox();
                ShowEffect(ctrl.GetTapEffect(), weapon);
                return;
            }
            float range = nearest.GetComponent<BoxCollider>().size.x * 1.5f;
            int cells = 0;
            foreach (Transform t in standing.Where(t => Vector3.Distance(t.localPosition, nearest.localPosition) <= range).ToList())
            {
                if (t.tag == "Box")
                {
                    ctrl.GetBox();
                    continue;
                }
                CutGrass(t);
                cells++;
            }
            ctrl.AddCoin(cells, nearest);
            ShowEffect(ctrl.GetTapEffect(), weapon);
            ShowEffect(ctrl.GetHitEffect(), nearest.position);
        }

        private static void ShowEffect(GameObject effect, Vector3 position)
        {
            effect.transform.position = position;
            effect.SetActive(true);
            new ProcessFunction(0.3f, () => effect.SetActive(false));
        }

        /// <summary>
        /// Cuts a standing cell as the laser does: its skill-three marker goes back to the pool, and
        /// the cell, hidden, under DeathGrass, out of GrassRoot's count.
        /// </summary>
        public static void CutGrass(Transform cell)
        {
            GameCtrl ctrl = TMonoSingleton<GameCtrl>.S;
            Transform slot = cell.GetChild(cell.childCount - 1);
            if (slot.childCount > 0)
            {
                slot.GetChild(0).gameObject.SetActive(false);
                slot.GetChild(0).SetParent(ctrl.GrassSkill003Root.transform);
            }
            cell.gameObject.SetActive(false);
            cell.SetParent(ctrl.DeathGrass.transform);
        }
    }
}
