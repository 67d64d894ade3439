/*
 * Each test drives the menu scene through the shared Play helpers: Menu opens it, Do runs UI
 * commands and waits, Shown and Visible read what the UI displays, and Restart starts again so
 * later asserts see only what was kept across starts. Store.AnswerPaidForTest and
 * Advertisement.ServeForTest set beforehand what the purchase and ad services answer, so a step
 * that pays or shows an ad must come after them. ProfileWithExp builds a saved profile of a given
 * level, and ShownCost reads a gun's price from its button. Every test ends by asserting that no
 * exception was logged.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    // The inventory (items by level, purchases, ad trials, the feature lock) and the weapon store, in the menu scene.
    public class StoreTests : Play
    {
        /// <summary>
        /// Path prefixes for the inventory's character and tracer panels and the store's
        /// stored-weapon list. Each ends in a slash because an item name and child path are
        /// appended to it.
        /// </summary>
        const string Character = "/StartMenu/InventoryMenu/CharacterPanel/";
        const string Tracer = "/StartMenu/InventoryMenu/TracerPanel/";
        const string Stored = "/StartMenu/StoreMenu/MilitaryMenu/Stored/";

        static DataBase Data
        {
            get { return DataBase.dataBaseScript; }
        }

        // A profile that has earned this much EXP, as RecordBoard adds and saves it after a match.
        void ProfileWithExp(int exp)
        {
            Menu();
            Data.AddPlayerExp(exp);
            // Save comes before Restart, so the EXP the next start reads is the one just written.
            Data.Save();
            Restart();
        }

        [Fact]
        public void InventoryEquipsAnItemOwnedByLevelAndKeepsItOnTheNextStart()
        {
            // 4000 EXP is just enough for the yellow tracer, which shows "Level 5" to the 3999-EXP
            // profile of the next test (level 4).
            ProfileWithExp(4000);
            Do("StartMenu.InventoryMenu 1");
            Assert.Equal("Equipped", Shown(Character + "Soldiers/Equip/Text"));

            Do("InventoryMenu.ShowTracerPanel");
            // Opening the tracer panel hides the character panel's items.
            Assert.False(Visible(Character + "Soldiers"));
            Assert.Equal("Equipped", Shown(Tracer + "DefaultTracer/Equip/Text"));
            Assert.Equal("Equip", Shown(Tracer + "YellowTracer/Equip/Text"));

            Do("InventoryItem.EquipItem YellowTracer");
            Assert.Equal("Equipped", Shown(Tracer + "YellowTracer/Equip/Text"));
            // Equipping one tracer takes the Equipped mark off the other, so only one tracer is
            // equipped at a time.
            Assert.Equal("Equip", Shown(Tracer + "DefaultTracer/Equip/Text"));
            // roundType follows the equipped tracer: 0 with the default one (see the next test), 1
            // with the yellow one.
            Assert.Equal(1, Data.roundType);

            Restart();
            // Read right after Restart, before any menu opens, so the value comes from what was
            // kept.
            Assert.Equal(1, Data.roundType);
            Do("StartMenu.InventoryMenu 1", "InventoryMenu.ShowTracerPanel");
            Assert.Equal("Equipped", Shown(Tracer + "YellowTracer/Equip/Text"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void ALevelTooLowKeepsAnItemLocked()
        {
            // One EXP short of the test above, so the profile stays at level 4.
            ProfileWithExp(3999);
            Assert.Equal(4, Data.GetPlayerLevel);
            Do("StartMenu.InventoryMenu 1", "InventoryItem.EquipItem Military");
            // A locked item's button keeps showing the level it needs, and EquipItem on it leaves
            // the skin unchanged.
            Assert.Equal("Level 5", Shown(Character + "Military/Equip/Text"));
            Assert.Equal("Equipped", Shown(Character + "Soldiers/Equip/Text"));
            Assert.Equal(0, Data.humanSkin);

            Do("InventoryMenu.ShowTracerPanel", "InventoryItem.EquipItem YellowTracer");
            Assert.Equal("Level 5", Shown(Tracer + "YellowTracer/Equip/Text"));
            Assert.Equal(0, Data.roundType);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AnUnpaidPurchaseChangesNothingAndAPaidOneSavesTheFlag()
        {
            Menu();
            Do("StartMenu.InventoryMenu 1", "InventoryItem.BuyItem EliteSkin", "InventoryItem.EquipItem EliteSkin");
            Assert.False(Data.elite);
            Assert.Equal(0, Data.humanSkin);
            Assert.Equal("Buy", Shown(Character + "EliteSkin/Equip/Text"));
            // No save file exists afterward, so the unanswered purchase wrote nothing to disk.
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "DataBase.dat")));

            // Equip on an item not owned asks the store for it; paid, the item is owned, then equipped.
            Store.AnswerPaidForTest(true);
            Do("InventoryItem.EquipItem EliteSkin");
            Assert.True(Data.elite);
            // Bought but not yet worn: the label reads Equip, not Equipped, and humanSkin is still
            // unset.
            Assert.Equal("Equip", Shown(Character + "EliteSkin/Equip/Text"));

            Restart();
            Do("StartMenu.InventoryMenu 1", "InventoryItem.EquipItem EliteSkin");
            Assert.Equal("Equipped", Shown(Character + "EliteSkin/Equip/Text"));
            // After Restart the elite flag is loaded, and equipping the skin sets humanSkin to 6.
            Assert.Equal(6, Data.humanSkin);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void AnAdThatFailsOrIsSkippedUnlocksNothingAndAFinishedOneOnlyForThisRun()
        {
            Menu();
            Do("StartMenu.InventoryMenu 1");
            // Ui.Run returns false when the command cannot run; the message gives the reason.
            Assert.False(Ui.Run("InventoryItem.WatchAdsRequest Military"), "no ad is ready: no trial");

            // Failed and Skipped take the same path: the failure text is shown and the item stays
            // locked.
            foreach (ShowResult result in new[] { ShowResult.Failed, ShowResult.Skipped })
            {
                Advertisement.ServeForTest(result);
                // The short wait lets the served ad become ready before the request and StartAds
                // are run.
                Do("wait 0.2", "InventoryItem.WatchAdsRequest Military", "AdsManager.StartAds");
                Assert.Equal("No ad could be shown", Shown("/StartMenu/SureWin/AdsFailed/Text"));
                Do("AdsManager.DisableAdsUI", "InventoryItem.EquipItem Military");
                Assert.Equal("Level 5", Shown(Character + "Military/Equip/Text"));
                Assert.Equal(0, Data.humanSkin);
            }

            Advertisement.ServeForTest(ShowResult.Finished);
            Do("wait 0.2", "InventoryItem.WatchAdsRequest Military", "AdsManager.StartAds");
            Assert.Equal("Item unlocked for this session", Shown("/StartMenu/SureWin/AdsFinished/Text"));
            Do("AdsManager.DisableAdsUI", "InventoryItem.EquipItem Military");
            Assert.Equal("Equipped", Shown(Character + "Military/Equip/Text"));
            // A finished ad lets the level-locked Military skin be equipped, setting humanSkin to
            // 1.
            Assert.Equal(1, Data.humanSkin);

            Restart();
            // The trial lasts only for this run: after Restart the skin is back to 0 and Military
            // shows its level lock again.
            Assert.Equal(0, Data.humanSkin);
            Do("StartMenu.InventoryMenu 1", "InventoryItem.EquipItem Military");
            Assert.Equal("Level 5", Shown(Character + "Military/Equip/Text"));
            Assert.Equal(0, Data.humanSkin);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void FeatureLimitLocksSoloUntilAllFeaturesAreBought()
        {
            Menu();
            Do("StartMenu.StartGameButton", "StartMenu.CreatGame");
            // Before the purchase, the solo option cannot be run at all.
            Assert.False(Ui.Run("StartMenu.SoloMode 1"), "solo is locked");
            Do("StartMenu.GameBack", "StartMenu.InventoryMenu 1", "InventoryMenu.ShowOtherPanel");

            Store.AnswerPaidForTest(true);
            Do("InventoryItem.BuyItem AllFeatures");
            Assert.Equal("Owned", Shown("/StartMenu/InventoryMenu/OtherPanel/AllFeatures/Equip/Text"));
            // After the purchase, allFeaturesTmp is set and the item shows Owned rather than
            // Equip.
            Assert.True(Data.allFeaturesTmp);

            Restart();
            // Solo can be chosen only after Restart, so the purchase was kept across starts.
            Do("StartMenu.StartGameButton", "StartMenu.CreatGame", "StartMenu.SoloMode 1");
            Assert.True(Data.soloMode);
            Assert.Empty(exceptions);
        }

        [Fact]
        public void InventoryButtonPulsesWhileAnAdIsReadyUntilItIsOpened()
        {
            Menu();
            Outline outline = GameObject.Find("/StartMenu/MainButton/InventoryButton").GetComponent<Outline>();
            Do("wait 0.3");
            // With no ad served, the outline stays fully transparent after the 0.3 s wait.
            Assert.Equal(0f, outline.effectColor.a);

            Advertisement.ServeForTest(ShowResult.Finished);
            Do("wait 0.3");
            Assert.True(outline.effectColor.a > 0f);

            // Opening and closing the inventory once is enough to stop the pulse, even with the ad
            // still served.
            Do("StartMenu.InventoryMenu 1", "StartMenu.InventoryMenu 0", "wait 0.3");
            Assert.Equal(0f, outline.effectColor.a);
            Assert.Empty(exceptions);
        }

        // The cost a gun button shows (its first line, "NNC").
        static float ShownCost(string gun)
        {
            // Only the first line holds the price; a discounted label has the percent on a second
            // line.
            string label = Shown("/StartMenu/StoreMenu/Guns/" + gun + "/Cost").Split('\n')[0];
            // The trailing C is stripped and the number is parsed culture-independently: "180C"
            // gives 180.
            return float.Parse(label.TrimEnd('C'), CultureInfo.InvariantCulture);
        }

        [Fact]
        public void StoreBuysWeaponsWithTheMoneyAndKeepsThemOnTheNextStart()
        {
            Menu();
            float cost = ShownCost("Scar");

            Do("StoreMenu.Gun Scar", "StoreMenu.AmountVC 3");
            // 40 is the Scar's damage as the store shows it.
            Assert.Equal("40", Shown("/StartMenu/StoreMenu/Damage"));
            Assert.Equal(3 * cost + "C", Shown("/StartMenu/StoreMenu/Total"));
            Do("StoreMenu.Buy", "StoreMenu.Yes");
            Assert.Equal("Bought: see your stored weapons", Shown("/StartMenu/StoreMenu/Sure/CheckGun/Text"));
            // The money shown starts at 1000 and drops by the three Scars' cost.
            Assert.Equal((1000f - 3 * cost).ToString(), Shown("/StartMenu/StoreMenu/MilitaryMenu/Money"));
            Assert.Equal("3", Shown(Stored + "Scar/Amount"));
            Do("StoreMenu.No");

            Restart();
            Assert.Equal((1000f - 3 * cost).ToString(), Shown("/StartMenu/StoreMenu/MilitaryMenu/Money"));
            Assert.Equal("3", Shown(Stored + "Scar/Amount"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void StoreRefusesAPurchaseWithoutAWeaponOrWithoutEnoughMoney()
        {
            Menu();
            Do("StoreMenu.Buy");
            // Buy with no gun selected shows the SelectGun prompt instead of a confirmation.
            Assert.True(Visible("/StartMenu/StoreMenu/Sure/SelectGun"));
            Do("StoreMenu.No");

            // Ten RailGuns cost at least 10 × 300 = 3000 even at the largest (50%) discount, more
            // than the 1000 held.
            Do("StoreMenu.Gun RailGun", "StoreMenu.AmountVC 10", "StoreMenu.Buy");
            Assert.Equal("Not enough money", Shown("/StartMenu/StoreMenu/Sure/NotEnough/Text"));
            Assert.False(Ui.Run("StoreMenu.Yes"), "no way to confirm");
            Do("StoreMenu.No");
            Assert.Equal("1000", Shown("/StartMenu/StoreMenu/MilitaryMenu/Money"));
            Assert.All(Object.FindObjectOfType<MilitaryMenu>().weaponAmount, n => Assert.Equal(0, n));
            // Nothing was stored, and no Military.dat save file was written.
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Military.dat")));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void GunInfoShowsEitherTheFullCostOrADiscountOfFiveToFiftyPercent()
        {
            // guns and full are parallel arrays: full[i] is the undiscounted price of guns[i].
            string[] guns = { "UMP45", "Scar", "L115A3", "M870", "AK12", "SPAS12", "M249", "M82A1", "Plasma Rifle", "RailGun", "Grenade", "InGrenade" };
            float[] full = { 100f, 200f, 400f, 150f, 220f, 250f, 350f, 500f, 450f, 600f, 50f, 80f };
            // Each discount percent the store can show maps to the share of the full price that is
            // charged.
            Dictionary<int, float> sell = new Dictionary<int, float>
            {
                { 5, 0.95f }, { 10, 0.90f }, { 15, 0.85f }, { 20, 0.8f }, { 25, 0.75f },
                { 30, 0.70f }, { 35, 0.65f }, { 40, 0.6f }, { 45, 0.55f }, { 50, 0.5f },
            };
            // the draw is seeded for a run that repeats; the rule holds whatever is drawn
            Random.InitState(7);
            Menu();
            for (int i = 0; i < guns.Length; i++)
            {
                string[] label = Shown("/StartMenu/StoreMenu/Guns/" + guns[i] + "/Cost").Split('\n');
                float cost = ShownCost(guns[i]);
                // A one-line label means no discount, so the price must be the full one.
                if (label.Length == 1)
                {
                    Assert.Equal(full[i], cost);
                }
                else
                {
                    // "(-15%)" trims to "15", which must be one of the keys of sell.
                    int percent = int.Parse(label[1].Trim('(', ')', '-', '%'), CultureInfo.InvariantCulture);
                    Assert.True(sell.ContainsKey(percent), "no such discount: " + label[1]);
                    // The discounted price is truncated to a whole number: 150 × 0.95 = 142.5 is
                    // expected as 142.
                    Assert.Equal((int)(full[i] * sell[percent]), cost);
                }
                // the store charges what the button shows
                Do("StoreMenu.Gun " + guns[i]);
                // The total for one gun selected must match the price read from its button.
                Assert.Equal(cost + "C", Shown("/StartMenu/StoreMenu/Total"));
                Do("StoreMenu.Gun " + guns[i]);
            }
            Assert.Empty(exceptions);
        }
    }
}
