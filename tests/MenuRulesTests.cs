/*
 * Tests the rules behind the menu screens: what a restart reads back from the saves, refused
 * purchases, energy refill against the server clock and its cap, sale and package prices, the
 * saved oar and first-person choice, and the event hub's order of calls and removal. They boot
 * through GameTest with seeded PlayerPrefs, act by menu taps, and check on-screen texts or
 * PlayerPrefs; the event hub test runs without booting.
 */
using System.Collections.Generic;
using EventOwn;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the menu jobs rest on: saves, prices, energy, packages and the event hub.
    /// </summary>
    public class MenuRulesTests : GameTest
    {
        [Fact]
        public void SavesAreReadBackAfterRestart()
        {
            Boot(() => Money(100, 5000));
            Tap("_shopBtn");
            Tap("_shopBoatsBtn");
            Tap("_rightArrowBtn");
            Tap("_buyBoatBtn");
            Tap("_selectBoatBtn");
            Tap("_btnBack");
            Tap("_shopOarsBtn");
            for (var i = 0; i < 4; i++) Tap("_rightArrowBtn");
            Tap("_btnBuy");
            Tap("_selectBoatBtn");
            Tap("_btnBack");
            Tap("_shopMapsBtn");
            Tap("_rightArrowBtn");
            Tap("_btnBuy");
            Tap("_btnBack");
            Tap("_btnBack");
            Tap("_btnSettings");
            // The slider is set to 4; after restart it comes back both as the slider's value and
            // as listener volume 0.4.
            Tap("soundSlider", 4);
            Restart();
            // Gold 100 − 10 (Canoe) − 23 (Racing paddle) − 8 (Stone Gorge) = 59; silver 5000 − 800
            // − 1500 − 500 = 2200.
            Assert.Equal("59", Text("_goldMoneyTxt"));
            Assert.Equal("2200", Text("_silverMoneyTxt"));
            Assert.Equal(0.4f, AudioListener.volume, 3);
            Tap("_btnSettings");
            Assert.Equal(4, Game.Find("soundSlider").GetComponent<Slider>().value);
            Tap("_btnBack");
            Tap("MyBoatsBtn");
            Assert.Equal(new[] { "Raft", "Canoe" }, Texts("nameItem"));
            Assert.Equal("Canoe", Text("itemName"));
            Tap("OarsTabBtn");
            Assert.Equal(new[] { "Wooden paddle", "Alloy paddle", "Carbon paddle", "Racing paddle" }, Texts("nameItem"));
            Assert.Equal("Racing paddle", Text("itemName"));
            Assert.True(Shown("SelectedBtn"));
            Tap("_btnBack");
            Tap("_shopBtn");
            Tap("_shopMapsBtn");
            Tap("_rightArrowBtn");
            Assert.Equal("Stone Gorge", Text("_mapName"));
            // An owned map shows price 0 and no buy button.
            Assert.Equal("0", Text("_mapPrice"));
            Assert.False(Shown("_btnBuy"));
        }

        [Fact]
        public void BuyingIsRefusedWhenShortOfGoldOrSilverAndTakesNothing()
        {
            // Each case lacks one currency for the Canoe's 10 gold and 800 silver: 9 gold, or 799
            // silver. Refusal opens the Gold offer, changes neither amount and leaves the Canoe
            // buyable.
            foreach (var (gold, silver) in new[] { (9, 5000), (50, 799) })
            {
                Restart(() =>
                {
                    PlayerPrefs.SetInt("GOLD_MONEY_KEY", gold);
                    PlayerPrefs.SetInt("SILVER_MONEY_KEY", silver);
                });
                Tap("_shopBtn");
                Tap("_shopBoatsBtn");
                Tap("_rightArrowBtn");
                Tap("_buyBoatBtn");
                Assert.True(Shown("Gold"));
                Assert.Equal(gold.ToString(), Text("_goldMoneyTxt"));
                Assert.Equal(silver.ToString(), Text("_silverMoneyTxt"));
                Tap("_btnBack");
                Tap("_shopBtn");
                Tap("_shopBoatsBtn");
                Tap("_rightArrowBtn");
                Assert.True(Shown("_buyBoatBtn"));
            }
            // 5 gold is under the 6 gold a refill took in EnergyRefillsAndIsBoughtAndGuardsPlay,
            // so nothing is taken and the 50 energy still shows five icons.
            Restart(() =>
            {
                PlayerPrefs.SetInt("GOLD_MONEY_KEY", 5);
                PlayerPrefs.SetInt("ENERGY_KEY", 50);
            });
            Tap("_addEnergyBtn");
            Tap("_buyEnergyBtn");
            Assert.Equal("5", Text("_goldMoneyTxt"));
            Assert.Equal(5, Count("energy"));
        }

        [Fact]
        public void EnergyRefillsWholePeriodsOnlyAndStopsAtTheCap()
        {
            // Away 59 s raises 20 to 21. Restart's Reset logs out at the current clock, so adding
            // 3600 in the seed makes the next login 3600 s away, and from 95 that ends at the cap
            // of 100, where 31 s more leaves it.
            Serve(away: 59);
            Boot(() => PlayerPrefs.SetInt("ENERGY_KEY", 20));
            Assert.Equal(21, PlayerPrefs.GetInt("ENERGY_KEY"));
            Restart(() =>
            {
                ServerTime += 3600;
                PlayerPrefs.SetInt("ENERGY_KEY", 95);
            });
            Assert.Equal(100, PlayerPrefs.GetInt("ENERGY_KEY"));
            Game.Wait(31);
            Assert.Equal(100, PlayerPrefs.GetInt("ENERGY_KEY"));
            Assert.Equal(10, Count("energy"));
            Assert.False(Shown("_addEnergyBtn"));
            // The clock is not moved here; a bought refill from 50 also ends at 100.
            Restart(() => PlayerPrefs.SetInt("ENERGY_KEY", 50));
            Tap("_addEnergyBtn");
            Tap("_buyEnergyBtn");
            Assert.Equal(100, PlayerPrefs.GetInt("ENERGY_KEY"));
        }

        [Fact]
        public void SalePriceTruncatesTheDiscountAndIsAppliedOnce()
        {
            // Scene 1 is loaded after boot and 2 s pass; the prices must still equal those paid in
            // SavesAreReadBackAfterRestart (23 gold, 1500 silver for the Racing paddle) and the
            // sale price of 8 for Foam Rapids, the third map.
            Boot();
            SceneManager.LoadScene(1);
            Game.Wait(2);
            Tap("_shopBtn");
            Tap("_shopOarsBtn");
            for (var i = 0; i < 4; i++) Tap("_rightArrowBtn");
            Assert.Equal("23", Text("_oarGoldPrice"));
            Assert.Equal("1500", Text("_oarSilverPrice"));
            Tap("_btnBack");
            Tap("_shopMapsBtn");
            Tap("_rightArrowBtn");
            Tap("_rightArrowBtn");
            Assert.Equal("8", Text("_mapPrice"));
        }

        [Fact]
        public void PackageCountsAsBoughtOnlyWhenAllItsItemsAre()
        {
            // Boats 0 and 1 are owned but not the Double paddle, so both packs are listed; then,
            // with boats 0 and 2 and oars 0 to 3 (Double paddle among them), the Starter pack
            // stays listed until the Canoe is bought in the shop.
            Boot(() => PlayerPrefs.SetString("BOUGHT_BOAT_KEY", Bought(0, 1)));
            Tap("_shopBtn");
            Tap("_shopAssetsBtn");
            Assert.Equal(new[] { "Starter pack", "Explorer pack" }, Texts("headerTxt"));
            Restart(() =>
            {
                PlayerPrefs.SetString("BOUGHT_BOAT_KEY", Bought(0, 2));
                PlayerPrefs.SetString("BOUGHT_OAR_KEY", Bought(0, 1, 2, 3));
            });
            Tap("_shopBtn");
            Tap("_shopAssetsBtn");
            Assert.Equal(new[] { "Starter pack", "Explorer pack" }, Texts("headerTxt"));
            Tap("_btnBack");
            Tap("_shopBoatsBtn");
            Tap("_rightArrowBtn");
            Tap("_buyBoatBtn");
            Tap("_btnBack");
            Tap("_shopAssetsBtn");
            Assert.Equal(new[] { "Explorer pack" }, Texts("headerTxt"));
        }

        [Fact]
        public void OnlyTheSavedOarIsSelectedAfterRestart()
        {
            // Oar 2 is saved as equipped; the first tile, Wooden paddle, must offer SelectBtn, so
            // it does not also show as selected.
            Boot(() => PlayerPrefs.SetInt("CURRENT_OAR_KEY", 2));
            Tap("MyOarsBtn");
            Tap("btn#1");
            Assert.Equal("Wooden paddle", Text("itemName"));
            Assert.True(Shown("SelectBtn"));
        }

        [Fact]
        public void BoughtMapCanBeRaced()
        {
            // Three steps right reach Red Canyon, the first map of group 2, which is locked in
            // LevelsShowGroupsTilesTaskCellsAndUnlocks; once bought, its Qualification cell can be
            // played.
            Boot(() => Money(30, 2000));
            Tap("_shopBtn");
            Tap("_shopMapsBtn");
            for (var i = 0; i < 3; i++) Tap("_rightArrowBtn");
            Tap("_btnBuy");
            Tap("_btnBack");
            Tap("_btnBack");
            Tap("LevelsBtn");
            Tap("_rightArrowBtn");
            Assert.Equal("Red Canyon", Text("nameItem"));
            Assert.True(Shown("cell_Qualification/_playGameBtn"));
        }

        [Fact]
        public void FirstPersonToggleIsSavedFromTheMenu()
        {
            Boot();
            Tap("_btnSettings");
            // Setting isOn raises onValueChanged only when the value changes, and the settings
            // screen must save the choice from that call.
            Game.Find("isFpTgl").GetComponent<Toggle>().isOn = true;
            Restart();
            Tap("_btnSettings");
            Assert.True(Game.Find("isFpTgl").GetComponent<Toggle>().isOn);
        }

        [Fact]
        public void EventManagerCallsListenersInOrderAndNotOnceRemoved()
        {
            var calls = new List<string>();
            EventManager.EventWrapper first = null, second = null;
            // first removes itself while the event is being fired; second still runs for that same
            // event 1, and neither runs once removed.
            first = new EventManager.EventWrapper(e =>
            {
                calls.Add("first " + e.parameter);
                EventManager.Instance.DestroyListener("TEST_EVENT", first);
            });
            second = new EventManager.EventWrapper(e => calls.Add("second " + e.parameter));
            EventManager.Instance.Listen("TEST_EVENT", first);
            EventManager.Instance.Listen("TEST_EVENT", second);
            EventManager.Instance.FireEvent("TEST_EVENT", 1);
            EventManager.Instance.FireEvent("TEST_EVENT", 2);
            EventManager.Instance.DestroyListener("TEST_EVENT", second);
            EventManager.Instance.FireEvent("TEST_EVENT", 3);
            // Firing an event nobody listens to must not throw and adds no call.
            EventManager.Instance.FireEvent("NOBODY_LISTENS");
            Assert.Equal(new[] { "first 1", "second 1", "second 2" }, calls);
        }
    }
}
