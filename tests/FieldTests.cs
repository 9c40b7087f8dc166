/*
 * Plays the grass field end to end: building the field, cutting by tap and the tap cooldown, coin
 * pay and its multipliers, and the mower prompt after the first field. It also covers boss rounds
 * ended by time or by clearing, the ground rising after the last mission, and treasure boxes
 * stored and then claimed. Long stretches of play are driven by looping Wait calls until a
 * condition holds. Cells, HasBox and BoxOnField read the uncut cells as the first Grass children
 * of GrassRoot.
 */
using System.Linq;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FieldTests : Play
    {
        [Fact]
        public void StartBuildsFieldPoolsAndPanel()
        {
            Start();
            Assert.NotNull(Panel<NewGamingPanel>(UIID.GamingPanel));
            Assert.Equal(625, Grass);
            Assert.NotNull(Ctrl.Floor);
            Assert.NotNull(Ctrl.WaterRoot);
            Assert.NotNull(Ctrl.Camera);
            Assert.Equal(50, Ctrl.HitEffectList.Count);
            Assert.Equal(35, Ctrl.GrassSkill003RootList.Count);
            // Ground 1 starts without a mower; StartOnSecondGroundHasMower shows that ground 2
            // starts with one.
            Assert.Null(Ctrl.LawnMower);
            Assert.True(Ctrl.IsCanUpdate);
            Assert.Equal("Gold x1", Text("m_AddGoldText"));
        }

        [Fact]
        public void StartOnSecondGroundHasMower()
        {
            Data.GroundLv = 2;
            Start();
            Assert.NotNull(Ctrl.LawnMower);
            Assert.Equal(3, Ctrl.CurGrassStrength);
        }

        [Fact]
        public void TapCutsGrassAndPays()
        {
            Start();
            Tap();
            int cut = 625 - Grass;
            // One tap cuts 9 cells, and the DeathGrass child count matches. At the starting levels
            // each cell pays 1 coin, so Coins equals the cut.
            Assert.Equal(9, cut);
            Assert.Equal(cut, Ctrl.DeathGrass.transform.childCount);
            Assert.Equal(new BigInteger(cut), Coins);
            Wait(1);
            Assert.Equal(cut.ToString(), Text("m_CoinText"));
        }

        [Fact]
        public void TapWithinCooldownDoesNothing()
        {
            Start();
            // Engine calls are used directly so that exactly one 1/30 s frame separates the taps;
            // the second tap falls inside the cooldown and cuts nothing.
            Engine.Tap();
            Engine.Frame(1 / 30f);
            int left = Grass;
            Engine.Tap();
            Engine.Frame(1 / 30f);
            Assert.Equal(left, Grass);
        }

        [Fact]
        public void CoinsFollowGroundValueSkinAndBoss()
        {
            Data.skinData.skinLvlDatas[0].lvl = 10;
            Start();
            Ctrl.AddCoin(4);
            Assert.Equal(new BigInteger(8), Coins);
            Data.grassvalueData.GrassValueLv = 3;
            Ctrl.AddPer = 2;
            Ctrl.AddCoin(4);
            // With the first skin at level 10, 4 coins first paid 8; the total then becomes 8 + 4
            // * 3 * 4 = 8 + 48 = 56.
            Assert.Equal(new BigInteger(8 + 4 * 3 * 4), Coins);
            Ctrl.AddPer = 0;
            Ctrl.SkinAdd = 1.4f;
            Ctrl.IsBossLevel = true;
            Ctrl.AddCoin(4);
            // With SkinAdd and the boss flag set, the total becomes 56 + 4 * 3 * 2 = 56 + 24 = 80.
            Assert.Equal(new BigInteger(56 + 4 * 3 * 2), Coins);
        }

        [Fact]
        public void FirstFieldOpensMowerPromptAndMowerMovesOn()
        {
            Start();
            ClearFirstField();
            Assert.Equal(2, Data.BoxData.GetCurFloor());
            Assert.Equal(2, Ctrl.TDMission.id);
            Assert.Equal(1, Data.myAchievementData.GetAchLvData(0).value);
            // Clearing the first field pauses updates while the mower prompt is open; confirming
            // the prompt closes the panel and hands over the mower and its unlocks.
            Assert.False(Ctrl.IsCanUpdate);
            Assert.Equal("Your mower is here!", Text("m_TitleText"));
            Click("m_Floor2Check");
            Assert.Null(Panel<Floor2CreatPanel>(UIID.Floor2CreatPanel));
            Assert.NotNull(Ctrl.LawnMower);
            Assert.True(Data.fireAutomaticData.IsUnlock);
            Assert.True(Data.mowerData.GetMowerItemData(0).unlock);
            BigInteger before = Coins;
            Wait(5);
            int cut = 625 - Grass;
            Assert.InRange(cut, 50, 70);
            // Five seconds of mowing cut 50 to 70 cells, each paid at exactly GetBaseCoin.
            Assert.Equal(before + Ctrl.GetBaseCoin() * (BigInteger)cut, Coins);
            Wait(50);
            Assert.Equal(3, Ctrl.TDMission.id);
            Assert.True(Data.fireManualData.IsUnlock);
        }

        [Fact]
        public void BossRoundEndsOnTime()
        {
            Start();
            TakeMower();
            // The test steps one second at a time until floor 6, and the boss round has begun by
            // the end of the next 60 seconds.
            while (Data.BoxData.GetCurFloor() < 6)
                Wait(1);
            Wait(60);
            Assert.True(Ctrl.IsBossLevel);
            Assert.NotNull(Panel<PrimePanel>(UIID.PrimePanel));
            Assert.EndsWith("_Boss", Ctrl.GrassModelID);
            int mission = Ctrl.TDMission.id;
            // Sixteen more seconds end the round on time: the panel closes, the floor moves to 7
            // and the mission advances by one.
            Wait(16);
            Assert.False(Ctrl.IsBossLevel);
            Assert.Null(Panel<PrimePanel>(UIID.PrimePanel));
            Assert.Equal(7, Data.BoxData.GetCurFloor());
            Assert.Equal(mission + 1, Ctrl.TDMission.id);
        }

        [Fact]
        public void BossRoundEndsWhenCleared()
        {
            Start();
            TakeMower();
            while (!Ctrl.IsBossLevel)
                Wait(1);
            Wait(1.5f);
            // The cells are collected into an array before any is cut, so cutting cannot shift the
            // index-based walk over GrassRoot's children.
            foreach (Transform cell in Enumerable.Range(0, Grass).Select(i => Ctrl.GrassRoot.transform.GetChild(i)).ToArray())
                Shooter.CutGrass(cell);
            Wait(0.1f);
            Assert.False(Ctrl.IsBossLevel);
            Assert.Null(Panel<PrimePanel>(UIID.PrimePanel));
            Assert.Equal(7, Data.BoxData.GetCurFloor());
        }

        [Fact]
        public void LastMissionRaisesGround()
        {
            Start();
            TakeMower();
            int sent = 0;
            // The handler keeps the event's first argument, asserted below as the new ground level
            // 2.
            TSingleton<EventSystem>.S.Register((int)EventID.OnAddGroundLv, (key, param) => sent = (int)param[0]);
            while (Data.GetGroundLv() == 1)
                Wait(1);
            Wait(1.5f);
            Assert.Equal(2, sent);
            Assert.Equal(1, Ctrl.TDMission.id);
            Assert.Equal(3, Ctrl.CurGrassStrength);
            Assert.Equal("Ground2", Ctrl.FloorTexName);
            Assert.StartsWith("Grass2_", Ctrl.GrassModelID);
            // After the raise the field again holds all 625 cells, uncut and cut together.
            Assert.Equal(625, Grass + Ctrl.DeathGrass.transform.childCount);
        }

        [Fact]
        public void LastGroundStartsMissionsOver()
        {
            Data.GroundLv = 3;
            Start();
            for (int i = 1; i < TDMissionTable.count; i++)
                Data.AddCurMissionNum();
            Assert.Equal(TDMissionTable.count - 1, Data.GetCurMissionNum());
            Data.AddCurMissionNum();
            Assert.Equal(TDMissionTable.count - 1, Data.GetCurMissionNum());
            Data.AddGroundNum();
            Assert.Equal(3, Data.GetGroundLv());
            // On ground 3, AddGroundNum keeps the ground level and restarts missions from 0.
            Assert.Equal(0, Data.GetCurMissionNum());
        }

        [Fact]
        public void BoxIsStoredAndClaimed()
        {
            Start();
            TakeMower();
            while (!HasBox())
                Wait(1);
            Transform box = BoxOnField();
            Wait(1.1f);
            // Every cell except the box is cut by hand, which leaves the box as the only uncut
            // cell for the tap.
            foreach (Transform cell in Cells().Where(t => t != box).ToList())
                Shooter.CutGrass(cell);
            Tap();
            Wait(0.5f);
            // A destroyed object compares equal to null through the stub Object's == operator.
            Assert.True(box == null);
            // The stored value is GetBaseCoin times 25, kept as a string in boxCountList.
            string value = (Ctrl.GetBaseCoin() * (BigInteger)25).ToString();
            Assert.Equal(new[] { value }, Data.boxCountList);
            Wait(1);
            BigInteger before = Coins;
            Click("m_BoxBtn");
            Assert.Equal(StringHelper.FormatBigMoney(new BigInteger(value)), Text("m_ValueText"));
            Click("m_ClaimBtn");
            Assert.Empty(Data.boxCountList);
            Assert.Null(Panel<BoxShowPanel>(UIID.BoxShowPanel));
            Assert.True(Coins >= before + new BigInteger(value));
        }

        private static bool HasBox() => BoxOnField() != null;

        private static Transform BoxOnField() => Cells().FirstOrDefault(t => t.tag == "Box");

        private static System.Collections.Generic.IEnumerable<Transform> Cells()
        {
            // The query is lazy, so each call re-reads Grass and GrassRoot as they are when it is
            // enumerated.
            return Enumerable.Range(0, Grass).Select(i => Ctrl.GrassRoot.transform.GetChild(i));
        }
    }
}
