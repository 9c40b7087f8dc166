using System;
using System.Collections.Generic;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The one save-data object, reached through DataClassHandler&lt;GameData&gt;.data.
    /// </summary>
    public class GameData
    {
        public FireAutomaticData fireAutomaticData = new FireAutomaticData();
        public FireManualData fireManualData = new FireManualData();
        public GrassValueData grassvalueData = new GrassValueData();
        public BoxData BoxData = new BoxData();
        public MowerData mowerData = new MowerData();
        public SkinData skinData = new SkinData();
        public MyAchievementData myAchievementData = new MyAchievementData();

        public BigInteger playerCoins;
        public long playerExp;
        public int GroundLv = 1;
        public int m_WeaponId;
        public int CurShooterCount;
        /// <summary>
        /// Values of the stored treasure boxes, oldest first.
        /// </summary>
        public List<string> boxCountList = new List<string>();

        private int m_Diamonds;
        private int m_CurMissionNum;
        private bool m_IsLastMissionPlayed;
        private int m_WatchCount;
        private int m_Skill003TapTimes;
        private int m_WheelTapTimes = 0;
        private float m_Skill003EndTime;
        private bool m_DoubleCut = false;
        private List<SkillData> m_SkillDataList = new List<SkillData> { new SkillData(), new SkillData(), new SkillData() };
        private List<AttributeData> m_AttributeDataList = new List<AttributeData> { new AttributeData(), new AttributeData(), new AttributeData() };

        public int GetDiamondNum()
        {
            return m_Diamonds;
        }

        public void AddDiamondNum(int num)
        {
            m_Diamonds += num;
        }

        public int GetGroundLv()
        {
            return GroundLv;
        }

        /// <summary>
        /// Missions count from 0; mission row id is this plus 1.
        /// </summary>
        public int GetCurMissionNum()
        {
            return m_CurMissionNum;
        }

        public void InitCurMissionNum()
        {
            m_CurMissionNum = 0;
        }

        /// <summary>
        /// The count stays on the mission table's last row, so no row is read past its end; the
        /// ground rises once the next field's floor is up (AddGroundNum).
        /// </summary>
        public void AddCurMissionNum()
        {
            if (m_CurMissionNum + 1 < TDMissionTable.count)
                m_CurMissionNum++;
            else
                m_IsLastMissionPlayed = true;
        }

        /// <summary>
        /// Called when a new field's floor is up. After the last mission the ground level rises while
        /// the ground table has a next row (on the last ground the missions start over), and the game
        /// goes on there through ChangeFloor.
        /// </summary>
        public void AddGroundNum()
        {
            if (!m_IsLastMissionPlayed)
                return;
            m_IsLastMissionPlayed = false;
            if (TDGroundTable.GetData(GroundLv + 1) != null)
            {
                GroundLv++;
                TSingleton<EventSystem>.S.Send((int)EventID.OnAddGroundLv, GroundLv);
            }
            TMonoSingleton<GameCtrl>.S.ChangeFloor(GroundLv);
        }

        public void AddWatchCount()
        {
            m_WatchCount++;
        }

        public void AddBoxCountList(string value)
        {
            boxCountList.Add(value);
        }

        public bool GetDoubleCut()
        {
            return m_DoubleCut;
        }

        public int GetSkill003TapTimes()
        {
            return m_Skill003TapTimes;
        }

        public void AddSkill003TapTimes()
        {
            m_Skill003TapTimes++;
        }

        public int GetWheelTapTimes()
        {
            return m_WheelTapTimes;
        }

        /// <summary>
        /// Seconds of skill three left.
        /// </summary>
        public float GetSkill003DurTime()
        {
            return Math.Max(0f, m_Skill003EndTime - Time.time);
        }

        public void SetSkill003DurTime(float time)
        {
            m_Skill003EndTime = Time.time + time;
        }

        public void SetShooterCount(int count)
        {
            CurShooterCount = count;
        }

        public List<SkillData> GetSkillDataList()
        {
            return m_SkillDataList;
        }

        public List<AttributeData> GetAttributeDataList()
        {
            return m_AttributeDataList;
        }
    }
}
