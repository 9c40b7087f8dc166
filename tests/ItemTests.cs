/*
 * Checks the upgrade items and the mower shop on the game panel: locked and unlocked states, coin
 * costs and level texts, the level cap, the ground tip, the tap-power tip and diamond purchases.
 * Items are addressed by object path strings passed to Shown, Enabled, Text and Click. AdReady and
 * OfferSeen set and probe the free-level offer, which these tests show appearing only while the
 * rewarded ad is ready.
 */
using Qarth;
using SydaTia.Game;
using Xunit;

namespace Game.Tests
{
    public class ItemTests : Play
    {
        private static void AdReady(bool ready)
        {
            // This sets readiness on the Reward0 ad interface; the tests below toggle it to switch
            // the free-level offer off or on.
            TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady = ready;
        }

        /// <summary>
        /// Coins come up past the cost and go again: each time, a button back on and short of coins
        /// rolls the ad offer anew.
        /// </summary>
        private static bool OfferSeen(string item)
        {
            for (int i = 0; i < 20; i++)
            {
                // Each round returns the balance to where it began, so probing leaves Coins
                // unchanged; twenty rounds with no offer give false.
                PlayerInfoMgr.AddCoins(new BigInteger(1000));
                PlayerInfoMgr.AddCoins(new BigInteger(-1000));
                if (Shown(item + "/m_FreeAdReward"))
                    return true;
            }
            return false;
        }

        [Fact]
        public void AutoPowerLockedUntilMowerThenBoughtWithCoins()
        {
            Start();
            Assert.True(Shown("m_FireAutomaticItem/LockImg"));
            Assert.True(Shown("m_FireAutomaticItem/BlackImg"));
            TakeMower();
            Ctrl.LawnMower.Init();
            Assert.False(Shown("m_FireAutomaticItem/LockImg"));
            BigInteger coins = Coins;
            Click("m_FireAutomaticItem/UpgradeBtn");
            Assert.Equal(2, Data.fireAutomaticData.FireAutoLv);
            // The first upgrade costs 10 coins, and the next is shown as costing 40.
            Assert.Equal(coins - new BigInteger(10), Coins);
            Assert.Equal("Lv:2", Text("m_FireAutomaticItem/LvText"));
            Assert.Equal("Mow Power:2", Text("m_FireAutomaticItem/DesText"));
            Assert.Equal("40", Text("m_FireAutomaticItem/m_UpgradeCost"));
        }

        [Fact]
        public void ShortOfCoinsDisablesOrOffersFreeLevel()
        {
            Start();
            AdReady(false);
            Data.fireAutomaticData.SetUnlock();
            // With no coins and no ready ad, the button is disabled and twenty rolls never show
            // the offer.
            Assert.False(Enabled("m_FireAutomaticItem/UpgradeBtn"));
            Assert.False(OfferSeen("m_FireAutomaticItem"));
            AdReady(true);
            Assert.True(OfferSeen("m_FireAutomaticItem"));
            Click("m_FireAutomaticItem/m_FreeAdReward");
            Assert.Equal(2, Data.fireAutomaticData.FireAutoLv);
            Assert.Equal("Lv:2", Text("m_FireAutomaticItem/LvText"));
            // The free level is granted without spending coins, which stay at 0.
            Assert.Equal(new BigInteger(0), Coins);
        }

        [Fact]
        public void MaxLevelStopsUpgrades()
        {
            Start();
            Data.fireAutomaticData.SetUnlock();
            Data.fireAutomaticData.FireAutoLv = 299;
            Data.grassvalueData.GrassValueLv = 299;
            // The large grant shows that the buttons stay disabled at this level even with coins
            // to spare.
            PlayerInfoMgr.AddCoins(new BigInteger(10000000));
            Assert.Equal("Lv:300", Text("m_FireAutomaticItem/LvText"));
            Assert.Equal("Mow Power: Max", Text("m_FireAutomaticItem/DesText"));
            Assert.False(Enabled("m_FireAutomaticItem/UpgradeBtn"));
            Assert.Equal("Grass Value: Max", Text("m_GrassValueItem/DesText"));
            Assert.False(Enabled("m_GrassValueItem/UpgradeBtn"));
        }

        [Fact]
        public void GroundTipShowsUntilGroundReached()
        {
            Data.fireAutomaticData.FireAutoLv = 100;
            Start();
            Assert.True(Shown("m_FireAutomaticItem/m_GroundImg"));
            Assert.Equal("Needs a higher ground", Find("m_FireAutomaticItem/m_GroundImg").GetComponentInChildren<UnityEngine.UI.Text>().text);
            Assert.False(Shown("m_GrassValueItem/m_GroundImg"));
            // Raising the ground to 2 through the event is enough to hide the tip.
            TSingleton<EventSystem>.S.Send((int)EventID.OnAddGroundLv, 2);
            Assert.False(Shown("m_FireAutomaticItem/m_GroundImg"));
        }

        [Fact]
        public void WeakTapCutsNothingUntilTapPowerUpgradeHidesTip()
        {
            Data.GroundLv = 2;
            Start();
            Ctrl.LawnMower.Init();
            Tap();
            // On ground 2 a tap cuts nothing; FieldTests shows the grass strength there is 3.
            Assert.Equal(625, Grass);
            // The weak tap is reported both in Output and by the TapPowerTips tip.
            Assert.Contains("[msg] You must upgrade the attribute - 'Tap Power'", Output);
            Assert.True(Shown("TapPowerTips"));
            Assert.Equal("Tap Power", Text("TapPowerTips"));
            Assert.True(Shown("m_FireManualItem/LockImg"));
            Data.fireManualData.SetUnlock();
            PlayerInfoMgr.AddCoins(new BigInteger(100));
            Click("m_FireManualItem/UpgradeBtn");
            Assert.Equal(2, Data.fireManualData.FireManLv);
            Assert.Equal("Tap Power:2", Text("m_FireManualItem/DesText"));
            Assert.False(Shown("TapPowerTips"));
        }

        [Fact]
        public void GrassValueRaisesPayAndOffersAdOnlyOnceAutoUnlocked()
        {
            Start();
            Assert.False(Enabled("m_GrassValueItem/UpgradeBtn"));
            Assert.False(OfferSeen("m_GrassValueItem"));
            PlayerInfoMgr.AddCoins(new BigInteger(10));
            // The upgrade costs exactly the 10 coins granted, so Coins is back at 0 before the tap
            // and the pay assert below is exact.
            Click("m_GrassValueItem/UpgradeBtn");
            Assert.Equal("Grass Value:x2", Text("m_GrassValueItem/DesText"));
            Tap();
            Assert.Equal(new BigInteger((625 - Grass) * 2), Coins);
            Data.fireAutomaticData.SetUnlock();
            // The ad offer appears for this item only after automatic fire is unlocked.
            Assert.True(OfferSeen("m_GrassValueItem"));
        }

        [Fact]
        public void MowerBoughtWithDiamondsThenUsed()
        {
            Start();
            Data.mowerData.UnlockMower(0);
            Assert.False(Shown("MowerItem/m_UseBtn", 2));
            // The trailing 2 selects the MowerItem entry for mower id 1, as the checks on
            // GetMowerItemData(1) and usingId show.
            Click("MowerItem/m_BuyBtn", 2);
            Assert.Contains("[msg] Not enough diamonds", Output);
            Assert.False(Data.mowerData.GetMowerItemData(1).unlock);
            Data.AddDiamondNum(60);
            Click("MowerItem/m_BuyBtn", 2);
            // Buying takes 50 diamonds, so 60 becomes 10.
            Assert.Equal(10, Data.GetDiamondNum());
            Assert.True(Data.mowerData.GetMowerItemData(1).unlock);
            Assert.False(Shown("MowerItem/m_BuyBtn", 2));
            Click("MowerItem/m_UseBtn", 2);
            Assert.Equal(1, Data.mowerData.usingId);
            Assert.True(Shown("MowerItem/m_UsingBtn", 2));
            Assert.False(Shown("MowerItem/m_UseBtn", 2));
            // Using mower 1 moves the Using mark off the entry selected by 1.
            Assert.False(Shown("MowerItem/m_UsingBtn", 1));
        }
    }
}
