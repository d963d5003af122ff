using System.IO;
using System.Linq;
using Example;
using Serialized;
using UI.Levels;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test a menu job, played through the menu scene.
    /// </summary>
    public class MenuPlayTests : GameTest
    {
        [Fact]
        public void LaunchShowsSplashThenMenuWithOneKeptHelper()
        {
            // Setup and Start are called directly instead of Boot so the splash can be seen before
            // Boot's three-second wait; no server is started, so ServerUrl keeps its default.
            Game.Setup(DataDir, Saves, ServerUrl);
            PlayerPrefs.SetInt("GOLD_MONEY_KEY", 7);
            Game.Start();
            // Timeline: the splash is up at 0.5 s with no navigator yet, gone by 1.5 s, and by 3.5
            // s the menu shows the seeded 7 gold.
            Game.Wait(0.5f);
            Assert.True(Shown("Splash"));
            Assert.False(Shown("Navigator"));
            Game.Wait(1);
            Assert.False(Shown("Splash"));
            Game.Wait(2);
            Assert.Equal("White water", Text("title_key"));
            Assert.Equal("7", Text("_goldMoneyTxt"));
            // The object tagged Helper must survive reloading MainMenu: afterwards exactly one
            // such object exists and it is the same instance as before.
            var helper = GameObject.FindGameObjectWithTag("Helper");
            SceneManager.LoadScene("MainMenu");
            Game.Wait(2);
            Assert.Single(EngineHost.SceneObjects, x => x.CompareTag("Helper"));
            Assert.Same(helper, GameObject.FindGameObjectWithTag("Helper"));
            Tap("_shopBtn");
            Tap("_shopBoatsBtn");
            // The shop's list runs Kayak, Canoe, Raft, while the boat carousel in
            // BoatShopBrowsesBuysAndSelects opens on Raft.
            Assert.Equal(new[] { "Kayak", "Canoe", "Raft" }, Texts("nameItem"));
        }

        [Fact]
        public void NavigationShowsOnePanelPerStateAndGoesBack()
        {
            Boot();
            // Each Shown check pairs the panel that should be active with the one just left, so
            // two panels active at once fails the test.
            Assert.True(Shown("PanelMenu/Menu"));
            Tap("_shopBtn");
            Assert.True(Shown("PanelShop/Shop"));
            Assert.False(Shown("PanelMenu/Menu"));
            Tap("_shopBoatsBtn");
            Assert.True(Shown("ShopBoats"));
            Assert.False(Shown("PanelShop/Shop"));
            Tap("_btnBack");
            Assert.True(Shown("PanelShop/Shop"));
            // Escape steps back one state as _btnBack does; at the menu it asks the exit question
            // instead.
            EngineHost.PressKey(KeyCode.Escape);
            Game.Wait(0.1f);
            Assert.True(Shown("PanelMenu/Menu"));
            EngineHost.PressKey(KeyCode.Escape);
            Game.Wait(0.1f);
            Assert.Equal("Leave the game?", Text("ExitPanel/exit_question_key"));
            Tap("ExitNoBtn");
            Assert.False(Shown("ExitPanel"));
            // Escape on its own does not request quit here; only the ExitYesBtn tap that follows
            // does.
            EngineHost.PressKey(KeyCode.Escape);
            Game.Wait(0.1f);
            Assert.False(EngineHost.QuitRequested);
            Tap("ExitYesBtn");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void WalletShowsStartMoneyAndSavesEveryChange()
        {
            Boot();
            Assert.Equal("20", Text("_goldMoneyTxt"));
            Assert.Equal("1000", Text("_silverMoneyTxt"));
            // _showAbsButton adds 2 gold (20 to 22); Restart reads the saves again, so 22 must
            // come back without another tap while silver stays 1000.
            Tap("_showAbsButton");
            Assert.Equal("22", Text("_goldMoneyTxt"));
            Restart();
            Assert.Equal("22", Text("_goldMoneyTxt"));
            Assert.Equal("1000", Text("_silverMoneyTxt"));
        }

        [Fact]
        public void EnergyRefillsAndIsBoughtAndGuardsPlay()
        {
            // The server sees the player away for 95 s with 6 energy seeded; no energy icon is
            // active, and Play is refused: the refill offer opens and the map does not load.
            Serve(away: 95);
            Boot(() => PlayerPrefs.SetInt("ENERGY_KEY", 6));
            Assert.Equal(0, Count("energy"));
            Tap("LevelsBtn");
            Tap("cell_Qualification/_playGameBtn");
            Tap("_playGameBtn");
            Assert.True(Shown("AddEnergyView"));
            Assert.False(Shown("LoadMap"));
            // After another 31 s one icon is active; buying energy then shows seven icons, takes 6
            // gold (20 to 14) and closes the offer.
            Game.Wait(31);
            Assert.Equal(1, Count("energy"));
            Tap("_buyEnergyBtn");
            Assert.Equal(7, Count("energy"));
            Assert.Equal("14", Text("_goldMoneyTxt"));
            Assert.False(Shown("AddEnergyView"));
        }

        [Fact]
        public void DailyBonusOpensAfterADayAndGivesTwoGold()
        {
            // Away 86400 s, one full day, opens the bonus offer within 1.5 s of the menu; claiming
            // it adds 2 gold (20 to 22) and returns to the menu.
            Serve(away: 86400);
            Boot();
            Game.Wait(1.5f);
            Assert.Equal("Daily bonus: 2 gold", Text("daily_bonus_key"));
            Tap("_giveBonusBtn");
            Assert.Equal("22", Text("_goldMoneyTxt"));
            Assert.True(Shown("PanelMenu/Menu"));
        }

        [Fact]
        public void SessionLogsInAtStartAndOutOnFocusLossAndDisable()
        {
            // The users file holds the last logout time: it starts at 1000000 and Serve(0) sets
            // the clock there too; 100 s later losing focus writes 1000100, and 100 s after that
            // Reset disables the game and writes 1000200.
            var users = Serve(away: 0);
            Boot(() => PlayerPrefs.SetInt("ENERGY_KEY", 48));
            ServerTime += 100;
            EngineHost.SetFocus(false);
            Assert.Equal("{\"player\":1000100}", File.ReadAllText(users));
            ServerTime += 100;
            EngineHost.Reset();
            Assert.Equal("{\"player\":1000200}", File.ReadAllText(users));
            // The next boot comes 60 s after that logout, and with the 48 seeded energy five icons
            // show.
            ServerTime += 60;
            Boot();
            Assert.Equal(5, Count("energy"));
        }

        [Fact]
        public void BoatShopBrowsesBuysAndSelects()
        {
            // 100 gold and the starting 1000 silver: the Canoe's 10 gold and 800 silver leave 90
            // and 200.
            Boot(() => PlayerPrefs.SetInt("GOLD_MONEY_KEY", 100));
            Tap("_shopBtn");
            Tap("_shopBoatsBtn");
            Assert.Equal("Raft", Text("boatName"));
            Assert.True(Shown("selected_key"));
            Tap("_rightArrowBtn");
            Assert.Equal("Canoe", Text("boatName"));
            Assert.Equal("10", Text("_boatGoldPrice"));
            Assert.Equal("800", Text("_boatSilverPrice"));
            Tap("_buyBoatBtn");
            Assert.Equal("90", Text("_goldMoneyTxt"));
            Assert.Equal("200", Text("_silverMoneyTxt"));
            Tap("_selectBoatBtn");
            Assert.True(Shown("selected_key"));
            Assert.False(Shown("_selectBoatBtn"));
            // A touch dragged 200 pixels left, from x 300 to x 100, and then lifted moves the
            // carousel one boat on, from Canoe to Kayak.
            EngineHost.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(300, 100) });
            Game.Wait(0.1f);
            EngineHost.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(100, 100) });
            Game.Wait(0.1f);
            EngineHost.SetTouches();
            Assert.Equal("Kayak", Text("boatName"));
            // The Kayak buy is refused: the Gold offer opens and gold stays at 90.
            Tap("_buyBoatBtn");
            Assert.True(Shown("Gold"));
            Assert.Equal("90", Text("_goldMoneyTxt"));
        }

        [Fact]
        public void OarShopBrowsesBuysAndSelects()
        {
            // Only silver is seeded, so gold starts at 20; the Double paddle, fourth in the list,
            // costs 20 gold and 1200 silver, leaving 0 and 300.
            Boot(() => PlayerPrefs.SetInt("SILVER_MONEY_KEY", 1500));
            Tap("_shopBtn");
            Tap("_shopOarsBtn");
            Assert.Equal("Wooden paddle", Text("oarName"));
            for (var i = 0; i < 3; i++) Tap("_rightArrowBtn");
            Assert.Equal("Double paddle", Text("oarName"));
            Assert.Equal("Double blade", Text("oarType"));
            Assert.Equal("1200", Text("_oarSilverPrice"));
            Tap("_btnBuy");
            Assert.Equal("0", Text("_goldMoneyTxt"));
            Assert.Equal("300", Text("_silverMoneyTxt"));
            // The oar shop uses the same select button name as the boat shop; stepping left to the
            // Carbon paddle shows that button again, since only the Double paddle is selected.
            Tap("_selectBoatBtn");
            Assert.True(Shown("selected_key"));
            Tap("_leftArrowBtn");
            Assert.Equal("Carbon paddle", Text("oarName"));
            Assert.True(Shown("_selectBoatBtn"));
        }

        [Fact]
        public void MapShopBrowsesAndBuys()
        {
            // Quiet Creek is owned from the start, so it has no buy button; Stone Gorge costs 8
            // gold and 500 silver, taking the wallet from 20/1000 to 12/500, after which its buy
            // button hides.
            Boot();
            Tap("_shopBtn");
            Tap("_shopMapsBtn");
            Assert.Equal("Quiet Creek", Text("_mapName"));
            Assert.False(Shown("_btnBuy"));
            Tap("_rightArrowBtn");
            Assert.Equal("Stone Gorge", Text("_mapName"));
            Assert.Equal("Narrow walls and fast water.", Text("_mapInfo"));
            Assert.Equal("8", Text("_mapPrice"));
            Tap("_btnBuy");
            Assert.Equal("12", Text("_goldMoneyTxt"));
            Assert.Equal("500", Text("_silverMoneyTxt"));
            Assert.False(Shown("_btnBuy"));
        }

        [Fact]
        public void PackageShopListsBrowsesAndGrantsEveryItem()
        {
            // With 30 gold and 1200 silver, the Starter pack (Double paddle and Canoe) takes 25
            // gold, 30 to 5; once bought it leaves the list, and both items show the select button
            // in their own shops.
            Boot(() => Money(30, 1200));
            Tap("_shopBtn");
            Tap("_shopAssetsBtn");
            Assert.Equal(new[] { "Starter pack", "Explorer pack" }, Texts("headerTxt"));
            Assert.Equal("Double paddle", Text("currentTxt"));
            Tap("PackageRightBtn");
            Assert.Equal("Canoe", Text("currentTxt"));
            Tap("BuyPackageBtn");
            Assert.Equal("5", Text("_goldMoneyTxt"));
            Tap("_btnBack");
            Tap("_shopAssetsBtn");
            Assert.Equal(new[] { "Explorer pack" }, Texts("headerTxt"));
            Tap("_btnBack");
            Tap("_shopBoatsBtn");
            Tap("_rightArrowBtn");
            Assert.Equal("Canoe", Text("boatName"));
            Assert.True(Shown("_selectBoatBtn"));
            Tap("_btnBack");
            Tap("_shopOarsBtn");
            for (var i = 0; i < 3; i++) Tap("_rightArrowBtn");
            Assert.Equal("Double paddle", Text("oarName"));
            Assert.True(Shown("_selectBoatBtn"));
        }

        [Fact]
        public void SalesDiscountAfterASecondAndSellAtSalePrice()
        {
            // The Kayak's base gold price is 25 and its sale price 20 gold and 1200 silver, so
            // 30/1300 becomes 10/100; two more steps right reach the oar's stats.
            Boot(() => Money(30, 1300));
            Tap("SalesBtn");
            Assert.Equal("Foam Rapids", Text("statsMap/objName"));
            Assert.Equal("8", Text("_saleGoldPrice"));
            Tap("SaleRightBtn");
            Assert.Equal("Kayak", Text("statsBoat/objName"));
            Assert.Equal("25", Text("statsBoat/_baseGoldPrice"));
            Assert.Equal("20", Text("_saleGoldPrice"));
            Assert.Equal("1200", Text("_saleSilverPrice"));
            Tap("_btnBuy");
            Assert.Equal("10", Text("_goldMoneyTxt"));
            Assert.Equal("100", Text("_silverMoneyTxt"));
            Assert.False(Shown("_btnBuy"));
            Tap("SaleRightBtn");
            Tap("SaleRightBtn");
            Assert.True(Shown("statsOar"));
        }

        [Fact]
        public void GoldAndSilverPacksCreditOnlyPaidPurchases()
        {
            // Without StorePays the purchase pays nothing and no gold is credited; with it the
            // same tap adds 100 gold, and the silver box adds 4500 to the starting 1000.
            Boot();
            Tap("_purseBtn");
            Assert.Equal("100", Text("_coisTextSalaryInGold"));
            Assert.Equal("$3.99", Text("_priceTextSalaryInGold"));
            Tap("_buySalaryInGoldBtn");
            Assert.Equal("20", Text("_goldMoneyTxt"));
            EngineHost.StorePays = true;
            Tap("_buySalaryInGoldBtn");
            Assert.Equal("120", Text("_goldMoneyTxt"));
            Tap("_addSilverBtn/_itemBtn");
            Assert.Equal("4500", Text("_coisTextBoxOfSilver"));
            Assert.Equal("$9.99", Text("_priceTextBoxOfSilver"));
            Tap("_buyBoxOfSilverBtn");
            Assert.Equal("5500", Text("_silverMoneyTxt"));
        }

        [Fact]
        public void MyBoatsAndOarsListOwnedWithEquippedSelected()
        {
            // Owned boats are ids 0 and 2, listed as Raft and Kayak, with Kayak (id 2) equipped;
            // oar id 1, the Alloy paddle, is equipped.
            Boot(() =>
            {
                PlayerPrefs.SetString("BOUGHT_BOAT_KEY", Bought(0, 2));
                PlayerPrefs.SetInt("CURRENT_BOAT_KEY", 2);
                PlayerPrefs.SetInt("CURRENT_OAR_KEY", 1);
            });
            Tap("MyBoatsBtn");
            Assert.Equal(new[] { "Raft", "Kayak" }, Texts("nameItem"));
            Assert.Equal("Kayak", Text("itemName"));
            Assert.True(Shown("SelectedBtn"));
            // btn#1 is the first tile, Raft: owned but not equipped, so SelectBtn shows until it
            // is tapped.
            Tap("btn#1");
            Assert.Equal("Raft", Text("itemName"));
            Assert.True(Shown("SelectBtn"));
            Tap("SelectBtn");
            Assert.True(Shown("SelectedBtn"));
            Tap("OarsTabBtn");
            Assert.Equal(new[] { "Wooden paddle", "Alloy paddle", "Carbon paddle" }, Texts("nameItem"));
            Assert.Equal("Alloy paddle", Text("itemName"));
            Assert.True(Shown("SelectedBtn"));
        }

        [Fact]
        public void LevelsShowGroupsTilesTaskCellsAndUnlocks()
        {
            // Maps 0 to 2 are saved as bought and completed: group 1 lists them with three okGo
            // marks and no lock, and the Qualification cell shows the saved 27 s against its 50 s
            // limit.
            Boot(() => PlayerPrefs.SetString("BOUGHT_MAP_KEY", SavedMaps(null, 0, 1, 2)));
            Tap("LevelsBtn");
            Assert.Equal("Level 1", Text("_levelNumberTxt"));
            Assert.Equal(new[] { "Quiet Creek", "Stone Gorge", "Foam Rapids" }, Texts("nameItem"));
            Assert.Equal(3, Count("okGo"));
            Assert.Equal(0, Count("lockBtn"));
            Assert.Equal("Time: 00:27", Text("cell_Qualification/_currentTimeTxt"));
            Assert.Equal("Time limit: 00:50", Text("cell_Qualification/_maxTimeTxt"));
            Assert.True(Shown("cell_Qualification/_restartWinGameBtn"));
            // Gold was left unwon in map 0's LongRace, so that cell shows silver as the best place
            // and offers the plain restart rather than the won one.
            Assert.True(Shown("cell_LongRace/_silver"));
            Assert.False(Shown("cell_LongRace/_gold"));
            Assert.True(Shown("cell_LongRace/_restartGameBtn"));
            // Group 2 holds Red Canyon and Thunder Falls with one locked tile; on the tile shown,
            // Qualification can be played while LongRace and ParallelSprint are locked.
            Tap("_rightArrowBtn");
            Assert.Equal("Level 2", Text("_levelNumberTxt"));
            Assert.Equal(new[] { "Red Canyon", "Thunder Falls" }, Texts("nameItem"));
            Assert.Equal(1, Count("lockBtn"));
            Assert.True(Shown("cell_Qualification/_playGameBtn"));
            Assert.True(Shown("cell_LongRace/lockGameBtn"));
            Assert.True(Shown("cell_ParallelSprint/lockGameBtn"));
            // A save leaving CuttedSlalom2 out of every map still loads: all three maps stay
            // completed and the 27 s time still shows.
            Restart(() => PlayerPrefs.SetString("BOUGHT_MAP_KEY", SavedMaps(EnumMode.CuttedSlalom2, 0, 1, 2)));
            Tap("LevelsBtn");
            Assert.Equal(3, Count("okGo"));
            Assert.Equal("Time: 00:27", Text("cell_Qualification/_currentTimeTxt"));
        }

        /// <summary>
        /// Saved progress (MapsHelper's lines): the maps bought and completed, every place won but
        /// gold in map 0's LongRace, map 0's qualification in 27 s; `missing` is a mode left out of the save.
        /// </summary>
        private static string SavedMaps(EnumMode? missing, params int[] ids) => string.Concat(ids.Select(id => JsonUtility.ToJson(new MapState
        {
            Id = id,
            IsBought = true,
            IsCompleted = true,
            MapModeComplete = Game.Catalogue.Maps[id].MapTasks.Where(t => t.EnumMode != missing).Select(t => new MapModeState
            {
                EnumMode = t.EnumMode,
                IsOpened = true,
                IsCompleted = true,
                TimeSec = id == 0 && t.EnumMode == EnumMode.Qualification ? 27 : 0,
                PricePlaces = t.Places.Select(p => new PricePlaceState
                {
                    Place = p.Place,
                    IsCompleted = id != 0 || t.EnumMode != EnumMode.LongRace || p.Place != Enums.RacePlace.Gold
                }).ToList()
            }).ToList()
        }) + "\n"));
    }
}
