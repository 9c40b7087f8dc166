/*
 * Exercises the game controller's public calls: weapon change, stored shots, swapping the grass
 * field or the floor, and the coin, speed and fill measures. Each test starts play through the
 * Play base class, advances time with Wait or Tap, then asserts on Ctrl, the saved game data and
 * the scene. Grass is treated by the asserts as the count of uncut cells out of 625.
 */
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// GameCtrl's other public calls.
    /// </summary>
    public class CtrlTests : Play
    {
        [Fact]
        public void ChangeWeapenSwapsModel()
        {
            Start();
            Ctrl.ChangeWeapen(1);
            Wait(0.1f);
            Assert.Equal("Weapen_1", Ctrl.MainShooter.m_Model.name);
            Assert.NotNull(GameObject.Find("Skill"));
            Wait(1);
            // The Skill object is present 0.1 s after the change and gone by 1.1 s.
            Assert.Null(GameObject.Find("Skill"));
            Tap();
            Assert.True(Grass < 625);
        }

        [Fact]
        public void StoredShotsFireUntilSpentAndAreCapped()
        {
            Start();
            Ctrl.InitShooterCount(7);
            // Seven stored shots give a count of 10 here, and 1000 later gives 250, the ceiling
            // asserted.
            Assert.Equal(10, Data.CurShooterCount);
            Wait(1);
            Assert.InRange(Ctrl.MainShooter.LastCount, 4, 6);
            // After one second part of the store is spent, and LastCount tracks the store.
            Assert.Equal(Ctrl.MainShooter.LastCount, Data.CurShooterCount);
            Assert.True(Grass < 620);
            Wait(2);
            Assert.Equal(0, Data.CurShooterCount);
            int left = Grass;
            Wait(1);
            // Once the store is empty, a further second of play cuts nothing.
            Assert.Equal(left, Grass);
            Ctrl.InitShooterCount(1000);
            Assert.Equal(250, Data.CurShooterCount);
        }

        [Fact]
        public void ChangeGrassKeepsMissionChangeFloorResetsIt()
        {
            Start();
            TakeMower();
            Wait(10);
            GameObject field = Ctrl.GrassRoot;
            Ctrl.ChangeGrass(1);
            Assert.NotSame(field, Ctrl.GrassRoot);
            Assert.Equal(625, Grass);
            Wait(1.1f);
            Assert.Equal(2, Ctrl.TDMission.id);
            Assert.True(Ctrl.IsCanUpdate);
            Ctrl.ChangeFloor(1);
            Assert.Equal(1, Ctrl.TDMission.id);
            Assert.Equal(0, Data.GetCurMissionNum());
        }

        [Fact]
        public void FieldMeasures()
        {
            Data.GroundLv = 2;
            Data.fireAutomaticData.FireAutoLv = 6;
            Data.grassvalueData.GrassValueLv = 2;
            Start();
            // In integer arithmetic, 5 * 2 * 6 / 3 is 60 / 3 = 20.
            Assert.Equal(new Qarth.BigInteger(5 * 2 * 6 / 3), Ctrl.GetBaseCoin());
            Assert.Equal("5", Ctrl.GetMainShooterSpeed());
            Assert.True(Ctrl.IsBoom(101));
            Assert.False(Ctrl.IsBoom(1));
            Assert.True(Ctrl.IsOverEightyPerCent());
            Wait(12);
            Assert.False(Ctrl.IsOverEightyPerCent());
        }
    }
}
