/*
 * Drives the game's UI panels through the shared Play harness and checks both what the panels show
 * and how the save data changes. Each test starts a fresh game, presses buttons by their path
 * under the UI root, and advances frames with Wait. When several objects share a path, the index
 * picks one of them. The tests cover the skin shop, achievement warnings and rewards, the box
 * bonus timer, restore and the sign-in panels.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PanelTests : Play
    {
        [Fact]
        public void SkinUnlockedByAdUsedAndUpgradedToTen()
        {
            Start();
            Click("m_SkinBtn");
            Assert.NotNull(Panel<GamingSkinPanel>(UIID.GamingSkinPanel));
            // Index 1 is the second skin row found under the UI root. Row 0 is the skin in use
            // when the game starts.
            Assert.Equal("Tiger", Text("content/m_ObjItemBase/txtName", 1));
            Assert.Equal("InUse", Text("content/m_ObjItemBase/btnUse/txtBtnUse", 0));
            // The reward ad is ready by default, so unlocking succeeds at once and also switches
            // the skin in use to 1. That is why row 0's use button becomes pressable.
            Click("content/m_ObjItemBase/btnUnlock", 1);
            Assert.True(Data.skinData.GetSkinLvlData(1).unlock);
            Assert.Equal(1, Data.skinData.usingId);
            Assert.Equal("InUse", Text("content/m_ObjItemBase/btnUse/txtBtnUse", 1));
            Assert.True(Enabled("content/m_ObjItemBase/btnUse", 0));
            // Ten upgrades take the skin to its cap. The test expects level 10, a profit of x2.0,
            // and the upgrade button turned off.
            for (int i = 0; i < 10; i++)
                Click("content/m_ObjItemBase/btnUpgrade", 1);
            Assert.Equal("Lvl.10", Text("content/m_ObjItemBase/txtLvl", 1));
            Assert.Equal("x2.0", Text("content/m_ObjItemBase/txtProfit", 1));
            Assert.False(Enabled("content/m_ObjItemBase/btnUpgrade", 1));
            Click("content/m_ObjItemBase/btnUse", 0);
            Assert.Equal(0, Data.skinData.usingId);
            Click("m_BtnClose");
            Assert.Null(Panel<GamingSkinPanel>(UIID.GamingSkinPanel));
            // Closing the skin panel must also remove the mask panel opened behind it.
            Assert.Null(TMonoSingleton<UIMgr>.S.FindPanel(EngineUI.MaskPanel));
        }

        [Fact]
        public void SkinAdNotReadyLeavesSkinLocked()
        {
            Start();
            // With the "Reward0" ad marked not ready, pressing unlock must leave the skin locked.
            TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady = false;
            Click("m_SkinBtn");
            Click("content/m_ObjItemBase/btnUnlock", 1);
            Assert.False(Data.skinData.GetSkinLvlData(1).unlock);
            // Escape closes the panel within one second (30 frames).
            Engine.Press(KeyCode.Escape);
            Wait(1);
            Assert.Null(Panel<GamingSkinPanel>(UIID.GamingSkinPanel));
        }

        [Fact]
        public void AchievementWarnsClaimsAndReachesMax()
        {
            Start();
            // Ten values on achievement 0 reach its first level. That raises a warning with the
            // title and a reward of 5.
            for (int i = 0; i < 10; i++)
                Data.myAchievementData.AddValue(0);
            Assert.Equal("Clear 10 fields", Text("AchievementWarnPanel/m_TitleText"));
            Assert.Equal("5", Text("AchievementWarnPanel/m_RewardText"));
            // The warning closes by itself before 3.1 s (93 frames).
            Wait(3.1f);
            Assert.Null(Panel<AchievementWarnPanel>(UIID.AchievementWarnPanel));
            Click("m_AchievementBtn");
            Assert.Equal("Tap to close", Text("m_TapCloseText"));
            // Cell 1 is achievement 0 at 10/10. Cell 2 has nothing to claim, so its button is off.
            Assert.Equal("10/10", Text("Cell/m_SliderText", 1));
            Assert.False(Enabled("Cell/m_ClickBtn", 2));
            Click("Cell/m_ClickBtn", 1);
            Assert.Equal(5, Data.GetDiamondNum());
            // After the claim the cell moves on to its next goal of 30. At 10/30 it can't be
            // claimed yet.
            Assert.Equal("Clear 30 fields", Text("Cell/m_TitleText", 1));
            Assert.False(Enabled("Cell/m_ClickBtn", 1));
            // Fifty more values bring the total to 60, which raises a new warning.
            for (int i = 0; i < 50; i++)
                Data.myAchievementData.AddValue(0);
            Assert.NotNull(Panel<AchievementWarnPanel>(UIID.AchievementWarnPanel));
            Click("m_CloseBtn");
            Click("m_AchievementBtn");
            Find("Cell", 1).SetActive(false);
            Find("Cell", 1).SetActive(true);
            Click("Cell/m_ClickBtn", 1);
            Click("Cell/m_ClickBtn", 1);
            // The two further claims add 30 diamonds to the first 5. After that, the cell shows
            // Max and can't be claimed.
            Assert.Equal(35, Data.GetDiamondNum());
            Assert.Equal("Max", Text("Cell/m_DiamondText", 1));
            Assert.Equal("Max/Max", Text("Cell/m_SliderText", 1));
            Assert.False(Enabled("Cell/m_ClickBtn", 1));
        }

        [Fact]
        public void AchievementWarnsOnceALevel()
        {
            Start();
            // Three values on achievement 1 raise its warning, which is then closed by hand. A
            // fourth value on the same level must not open it again.
            for (int i = 0; i < 3; i++)
                Data.myAchievementData.AddValue(1);
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.AchievementWarnPanel);
            Data.myAchievementData.AddValue(1);
            Assert.Null(Panel<AchievementWarnPanel>(UIID.AchievementWarnPanel));
        }

        [Fact]
        public void BoxBonusCountsDownFromTenOnEachShow()
        {
            Start();
            Data.AddBoxCountList("100");
            Wait(0.1f);
            Click("m_BoxBtn");
            // The label has no zero padding for the seconds, so 9 shows as "00 : 9".
            Assert.Equal("00 : 10", Text("ADBonusBtn/m_TimerLable"));
            Wait(1);
            Assert.Equal("00 : 9", Text("ADBonusBtn/m_TimerLable"));
            // After 12 s in all, the timer rests at "00 : 0" instead of going negative.
            Wait(11);
            Assert.Equal("00 : 0", Text("ADBonusBtn/m_TimerLable"));
            Click("m_ClaimBtn");
            // The claim pays the amount given to AddBoxCountList, here 100 coins.
            Assert.Equal(new BigInteger(100), Coins);
            Data.AddBoxCountList("200");
            Wait(0.1f);
            Click("m_BoxBtn");
            // A second box starts its countdown from 10 again.
            Assert.Equal("00 : 10", Text("ADBonusBtn/m_TimerLable"));
        }

        [Fact]
        public void RestoreButtonLogs()
        {
            Start();
            Click("m_RestoreBtn");
            // The log line is read from the console output that Play captures.
            Assert.Contains("[log] OnClickRestore", Output);
        }

        [Fact]
        public void SignInPanelsOpen()
        {
            Start();
            Assert.IsType<LoginPanel>(TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.LoginPanel));
            Assert.IsType<PlatformPanel>(TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.PlatformPanel));
        }
    }
}
