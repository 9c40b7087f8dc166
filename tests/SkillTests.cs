/*
 * Tests the three skill buttons and the boss round against the game's timers, advancing frames
 * through Play. Each test presses a skill, waits set times, and checks the shooter, floor, coins
 * and skill state before and after the skill ends. The tests treat 625 as the number of grass
 * blades on a full field when they count what was cut.
 */
using System.Linq;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SkillTests : Play
    {
        [Fact]
        public void Skill001FiresByItselfFor30Seconds()
        {
            Start();
            TakeMower();
            int floor = Data.BoxData.GetCurFloor();
            Click("m_Skill001Btn");
            Wait(1);
            Assert.True(Ctrl.MainShooter.IsAuto);
            // While the skill runs, the shooter fires by itself at speed 7. Speed 5 comes back
            // when the skill ends.
            Assert.Equal("7", Ctrl.GetMainShooterSpeed());
            Assert.False(Enabled("m_Skill001Btn"));
            Assert.True(Grass < 615);
            Assert.Equal(1, Data.myAchievementData.GetAchLvData(1).value);
            // Empties the field directly, so only the skill timer can hold back the next floor.
            while (Grass > 0)
                Shooter.CutGrass(Ctrl.GrassRoot.transform.GetChild(0));
            // About 29 s after the press the floor hasn't advanced. By about 31 s it has, and the
            // skill is over.
            Wait(28);
            Assert.Equal(floor, Data.BoxData.GetCurFloor());
            Wait(2);
            Assert.Equal(floor + 1, Data.BoxData.GetCurFloor());
            Assert.False(Ctrl.MainShooter.IsAuto);
            Assert.Equal("5", Ctrl.GetMainShooterSpeed());
            Assert.True(Enabled("m_Skill001Btn"));
        }

        [Fact]
        public void Skill002SweepsTwiceThenEnds()
        {
            Start();
            TakeMower();
            int floor = Data.BoxData.GetCurFloor();
            BigInteger coins = Coins;
            Click("m_Skill002Btn");
            Wait(3);
            // Within 3 s the sweep must have cut between 20 and 400 blades and paid coins for
            // them.
            Assert.InRange(625 - Grass, 20, 400);
            Assert.True(Coins > coins);
            Wait(4);
            Assert.Equal(floor + 1, Data.BoxData.GetCurFloor());
            // About 7 s in, the first sweep has cleared a floor and the skill is on its second
            // pass.
            Assert.Equal(1, Ctrl.Skill2);
            Wait(7.5f);
            Assert.Equal(floor + 2, Data.BoxData.GetCurFloor());
            Wait(1);
            // About 15.5 s in, after a second floor, the skill counter is back at 0 and the button
            // works again.
            Assert.Equal(0, Ctrl.Skill2);
            Assert.False(Ctrl.SkillExcute);
            Assert.True(Enabled("m_Skill002Btn"));
        }

        [Fact]
        public void Skill003RebuildsFieldWithMarkersAndTriplesIncome()
        {
            Start();
            Click("m_Skill003Btn");
            Wait(1.5f);
            Assert.Equal(1, Data.GetSkill003TapTimes());
            // The skill rebuilds the field with 31 active markers.
            Assert.Equal(31, Ctrl.GrassSkill003RootList.Count(m => m != null && m.activeInHierarchy));
            Tap();
            // The coins start at 0 here, so one tap pays three times the number of blades cut.
            Assert.Equal(new BigInteger((625 - Grass) * 3), Coins);
            GameObject[] effects = { new GameObject(), new GameObject(), new GameObject() };
            Ctrl.Skill003EffectInUse.AddRange(effects);
            Wait(30);
            Assert.Empty(Ctrl.Skill003EffectInUse);
            Assert.DoesNotContain(effects, e => e.activeSelf);
            Assert.Equal(0, Ctrl.AddPer);
            Assert.Equal(0f, Data.GetSkill003DurTime());
            Assert.True(Enabled("m_Skill003Btn"));
        }

        [Fact]
        public void BossRoundStopsSkills()
        {
            Start();
            TakeMower();
            // Waits one second at a time until floor 6.
            while (Data.BoxData.GetCurFloor() < 6)
                Wait(1);
            Click("m_Skill001Btn");
            // Building the boss ground must end skill 1: automatic firing stops and its counter
            // goes back to 0.
            Ctrl.UpGround2Creat(true);
            Assert.True(Ctrl.IsBossLevel);
            Assert.False(Ctrl.MainShooter.IsAuto);
            Assert.Equal(0, Ctrl.Skill1);
        }
    }
}
