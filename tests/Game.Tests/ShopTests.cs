/*
 * Opens the shop from home, from the in-game win panel and from ShopUIManager with scripted
 * clicks, checking prices, booster and skin purchases, video rewards, in-app purchases and how the
 * canvases switch. OpenShop starts the player and then writes the coin total straight into the
 * saved key before home loads, so the game reads that amount, and keeps the ShopManager for the
 * assertions. Card finds a ShopObject by its Shop_ object name. AdService.TestVideoCompletes and
 * StoreStandIn.TestPays are set only inside try blocks and reset in finally, so other tests see
 * videos unwatched and purchases refused.
 */
using System;
using System.IO;
using Ads;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        ShopManager shop;

        void OpenShop(int coins = 500)
        {
            player.Start();
            PlayerPrefs.SetInt("GAME_LOVEPET_USER_COIN" + Application.identifier, coins);
            Play("load ScreenHome", "wait 3", "click UIHomeManager.ClickShop", "wait 2");
            // Kept for the assertions; null until OpenShop runs.
            shop = Find<ShopManager>();
        }

        static ShopObject Card(string name)
        {
            // The Shop_ prefix matches the click arguments such as Shop_GOLD_1.
            return Named("Shop_" + name).GetComponent<ShopObject>();
        }

        [Fact]
        public void ShopOpensOnGoldSwitchesTabsAndBackRefreshesCoinsAndBadge()
        {
            OpenShop(2600);
            UIHomeManager home = Find<UIHomeManager>();
            // The shop badge is on with 2600 coins and off after spending down to 2400.
            Assert.True(home.root_Noti_Shop.activeSelf);
            Assert.Equal(1, home.canvasRootShop.alpha);
            Assert.True(shop.TableGold.gameObject.activeSelf);
            // No ink boosters are owned yet.
            Assert.Equal("0", shop.txt_incer_ink.text);
            // GOLD_1's card offers 550, the amount a paid GOLD_1 adds in a later test (500 →
            // 1050).
            Assert.Equal("550", Card("GOLD_1").txt_sale_new.text);

            Play("click ShopManager.SelectedTab 3");
            // Tab 3 shows the skin table and tab 4 the reward skins, each hiding the one before.
            Assert.True(shop.TableSkin.gameObject.activeSelf && !shop.TableGold.gameObject.activeSelf);
            Play("click ShopManager.SelectedTab 4");
            Assert.True(shop.TableSkinForReward.gameObject.activeSelf && !shop.TableSkin.gameObject.activeSelf);

            // The cut booster costs 200; returning home refreshes the label to 2400.
            Play("click ShopManager.BuyBooster Shop_BOOSTER_CUT", "click UIHomeManager.BackShopToHome", "wait 2");
            Assert.Equal(0, home.canvasRootShop.alpha);
            Assert.Equal(1, home.canvasRootHome.alpha);
            Assert.Equal("2400", home.textEmpties[0].txt_coin.text);
            Assert.False(home.root_Noti_Shop.activeSelf);
        }

        [Fact]
        public void BuyBoosterChargesThePriceAddsTheBoosterAndCountsTheSpend()
        {
            OpenShop();
            Play("click ShopManager.BuyBooster Shop_BOOSTER_INK", "wait 1");
            Assert.Equal(400, UserObject.Coin);
            Assert.Equal(1, UtilsGame.GetItemBooster("KEY_BOOSTER_INK"));
            Assert.Equal("1", shop.txt_incer_ink.text);
            Assert.Equal("Congratulation! You have successfully purchased Booster [More Ink].", shop.reward.txt_Content.text);

            // The sale price of the slow motion, then a cut booster that leaves less than its price.
            Play("click ShopManager.BuyBooster Shop_BOOSTER_TIMER", "click ShopManager.BuyBooster Shop_BOOSTER_CUT", "wait 1");
            // 500 - 100 for ink = 400, then the slow motion at its 120 sale price and the 200 cut
            // booster leave 80; the spend mission holds 100 + 120 + 200 = 420.
            Assert.Equal(80, UserObject.Coin);
            Assert.Equal(1, UtilsGame.GetItemBooster("KEY_BOOSTER_TIMER"));
            Assert.Equal(1, UtilsGame.GetItemBooster("KEY_BOOSTER_CUT"));
            Assert.Equal(420, UtilsGame.getValueMission(UtilsGame.id_spend_coin_mision));

            // 80 is short of the 100 price, so coins, boosters and the spend mission stay as they
            // were.
            Play("click ShopManager.BuyBooster Shop_BOOSTER_INK");
            Assert.StartsWith("Sorry! You do not have enough money", Find<UIHomeManager>().messengerWaiting.txtMessenger.text);
            Assert.Equal(80, UserObject.Coin);
            Assert.Equal(1, UtilsGame.GetItemBooster("KEY_BOOSTER_INK"));
            Assert.Equal(420, UtilsGame.getValueMission(UtilsGame.id_spend_coin_mision));

            // Ink bought with less than twice its price.
            PlayerPrefs.SetInt("GAME_LOVEPET_USER_COIN" + Application.identifier, 150);
            Play("load ScreenHome", "wait 3", "click UIHomeManager.ClickShop", "wait 2", "click ShopManager.BuyBooster Shop_BOOSTER_INK", "wait 1");
            Assert.Equal(50, UserObject.Coin);
            Assert.Equal(2, UtilsGame.GetItemBooster("KEY_BOOSTER_INK"));
        }

        [Fact]
        public void BoughtSkinIsEquippedAndStaysSoOwnedSkinEquipsEquippedSkinSaysSo()
        {
            OpenShop();
            Play("click ShopManager.BuySkin Shop_CAT_02", "wait 1");
            // CAT_02 costs all 500 coins, and the bought skin is equipped at once.
            Assert.Equal(0, UserObject.Coin);
            Assert.True(UtilsGame.GetBuyItemShop(UserObject.SHOP_VALUE.CAT_02));
            Assert.Equal(UserObject.SHOP_VALUE.CAT_02, UserObject.type_cat);
            Assert.Equal(" Equip", Card("CAT_02").txt_status_buy.text);

            // Reloading home keeps the choice, so it is saved.
            Play("load ScreenHome", "wait 3");
            Assert.Equal(UserObject.SHOP_VALUE.CAT_02, UserObject.type_cat);

            // CAT_00 equips with no coins left, and the CAT_02 card changes to Unequip; a second
            // click on the equipped skin only shows a message.
            Play("click UIHomeManager.ClickShop", "wait 2", "click ShopManager.BuySkin Shop_CAT_00");
            Assert.Equal(UserObject.SHOP_VALUE.CAT_00, UserObject.type_cat);
            Assert.Equal("Unequip", Card("CAT_02").txt_status_buy.text);
            Play("click ShopManager.BuySkin Shop_CAT_00");
            Assert.Equal("This skin was equipped", Find<UIHomeManager>().messengerWaiting.txtMessenger.text);
        }

        [Fact]
        public void VideosPayOnlyWhenWatchedAndARewardSkinLastsFortyEightHours()
        {
            OpenShop();
            ShopObject cat = Card("CAT_01");
            // Without a watched video neither gold nor reward progress is given.
            Play("click ShopManager.WatchVideoAds Shop_GOLD_1", "click ShopManager.WatchVideoAdsReward Shop_CAT_01", "wait 1");
            Assert.Equal(500, UserObject.Coin);
            Assert.Equal(0, cat.itemShop.count_Reward);
            try
            {
                // Set only inside try so a failing assertion can't leave videos paying for later
                // tests.
                AdService.TestVideoCompletes = true;
                Play("click ShopManager.WatchVideoAds Shop_GOLD_1", "wait 1");
                Assert.Equal(600, UserObject.Coin);
                // Two watched videos leave the skin locked; four unlock, own and equip it.
                Play("click ShopManager.WatchVideoAdsReward Shop_CAT_01", "click ShopManager.WatchVideoAdsReward Shop_CAT_01");
                Assert.False(cat.itemShop.isUnlocked);
                Play("click ShopManager.WatchVideoAdsReward Shop_CAT_01", "click ShopManager.WatchVideoAdsReward Shop_CAT_01");
            }
            finally
            {
                AdService.TestVideoCompletes = false;
            }
            Assert.True(UtilsGame.GetBuyItemShop(UserObject.SHOP_VALUE.CAT_01));
            Assert.Equal(UserObject.SHOP_VALUE.CAT_01, UserObject.type_cat);
            Assert.Equal(" Equip", cat.txt_status_buy.text);

            // An unlock moment 49 hours back, written in the MM/dd/yyyy hh:mm tt form, is past the
            // 48-hour limit, so reloading home takes the skin back and re-equips CAT_00.
            UtilsGame.SetDayItemUnlock(UserObject.SHOP_VALUE.CAT_01, DateTime.Now.AddHours(-49).ToString("MM/dd/yyyy hh:mm tt"));
            Play("load ScreenHome", "wait 3");
            Assert.False(UtilsGame.GetBuyItemShop(UserObject.SHOP_VALUE.CAT_01));
            Assert.Equal(UserObject.SHOP_VALUE.CAT_00, UserObject.type_cat);
        }

        [Fact]
        public void TheStoreRefusesPacksRemoveAdsAndTheCombo()
        {
            OpenShop();
            // Counting earlier BUY_FAILURE events first makes the check relative, so only this
            // test's failures are counted.
            int failures = FirebaseAnalytics.Events.FindAll(e => e.Name == "BUY_FAILURE").Count;
            Play("click ShopManager.PurchInApp Shop_GOLD_1", "click ShopManager.PurchInApp Shop_REMOVE_ADS",
                "click UIHomeManager.showCombo", "click ComboManager.StartForFree", "wait 1");
            // The GOLD_1 pack, remove ads and the combo each fail once, and none of them grants
            // anything.
            Assert.Equal(500, UserObject.Coin);
            Assert.False(UtilsGame.GetRemovesAds());
            Assert.False(UtilsGame.GetBuyItemShop(UserObject.SHOP_VALUE.CAT_02));
            Assert.False(ComboManager.isBuyVipPackager("packagerunder_1"));
            Assert.Equal(failures + 3, FirebaseAnalytics.Events.FindAll(e => e.Name == "BUY_FAILURE").Count);
        }

        [Fact]
        public void APayingStoreGrantsPackCoinsWithBonusRemoveAdsAndTheCombo()
        {
            OpenShop();
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            try
            {
                StoreStandIn.TestPays = true;
                Play("click ShopManager.PurchInApp Shop_GOLD_1", "wait 1");
                // 500 plus the pack's 550.
                Assert.Equal(1050, UserObject.Coin);

                Play("click ShopManager.PurchInApp Shop_REMOVE_ADS");
                Assert.True(UtilsGame.GetRemovesAds());
                Assert.Equal("Bought", Card("REMOVE_ADS").txt_status_buy.text);
                // Console output is captured around three interstitial calls; with ads removed
                // none of them logs the word interstitial.
                Console.SetOut(log);
                Play("click AdsManager.ShowInterstitalsCount", "click AdsManager.ShowInterstitalsCount", "click AdsManager.ShowInterstitalsCount");
                Console.SetOut(console);
                Assert.DoesNotContain("interstitial", log.ToString());

                Play("click UIHomeManager.showCombo", "click ComboManager.StartForFree", "wait 1");
                Assert.True(UtilsGame.GetBuyItemShop(UserObject.SHOP_VALUE.CAT_02) && UtilsGame.GetBuyItemShop(UserObject.SHOP_VALUE.DOG_02) && UtilsGame.GetBuyItemShop(UserObject.SHOP_VALUE.PEN_05));
                Assert.Equal(UserObject.SHOP_VALUE.CAT_02, UserObject.type_cat);
                // The combo adds three skins, equips CAT_02, pays 500 (1050 → 1550) and marks
                // packagerunder_1 bought.
                Assert.Equal(1550, UserObject.Coin);
                Assert.True(ComboManager.isBuyVipPackager("packagerunder_1"));
            }
            finally
            {
                // Restored here too in case an assertion throws while output is still captured.
                Console.SetOut(console);
                StoreStandIn.TestPays = false;
            }
        }

        [Fact]
        public void InGameTheWinPanelAndShopUIManagerOpenAndCloseTheShop()
        {
            player.Start();
            Play("load ScreenHome", "wait 1", "load PlayGame_Mode1", "wait 1");
            WinCanvasGroupController win = Find<WinCanvasGroupController>();
            // The win canvas starts with its shop hidden and not taking clicks.
            Assert.True(win.canvasRootShop.alpha == 0 && !win.canvasRootShop.blocksRaycasts);
            Play("click WinCanvasGroupController.CloseWin_OpenShop", "wait 1");
            Assert.Equal(TYPE_SCREEN.SHOP, win.typerHome);
            Assert.True(win.canvasRootShop.alpha == 1 && win.canvasRootShop.blocksRaycasts);
            Assert.Equal(0, win.canvasGroup_win.alpha);
            Play("click ShopManager.BuyBooster Shop_BOOSTER_INK", "wait 1");
            // The ink booster takes 100, leaving 400.
            Assert.Equal(400, UserObject.Coin);
            // The shop's wheel: a spin pays, closing returns to the shop.
            Play("click WinCanvasGroupController.ClickShopFormSpin", "wait 1", "click ShopWheel/PlayWheelManager.ClickedFree", "wait 6",
                "click WinCanvasGroupController.CloseShop_OpenWin", "wait 1");
            // The shop's wheel pays 500 on its first spin (400 → 900), and closing it returns to
            // the shop, not to the win panel.
            Assert.Equal(900, UtilsGame.GetUserCoin());
            Assert.True(win.typerHome == TYPE_SCREEN.SHOP && win.canvasRootShop.alpha == 1 && win.canvasSpin.alpha == 0);
            // A second close leaves the shop for the win panel.
            Play("click WinCanvasGroupController.CloseShop_OpenWin", "wait 1");
            Assert.Equal(TYPE_SCREEN.HOME, win.typerHome);
            Assert.True(win.canvasRootShop.alpha == 0 && !win.canvasRootShop.blocksRaycasts);
            Assert.Equal(1, win.canvasGroup_win.alpha);

            ShopUIManager shopUI = Find<ShopUIManager>();
            Play("click ShopUIManager.ClickShop", "wait 1");
            Assert.Equal(TYPE_SCREEN.SHOP, shopUI.typerHome);
            Assert.True(shopUI.canvasRootShop.alpha == 1 && shopUI.canvasRootShop.blocksRaycasts);
            Play("click ShopManager.BuyBooster Shop_BOOSTER_INK", "wait 1");
            // Ink again: 900 - 100 = 800; the watched gold video then adds 100.
            Assert.Equal(800, UtilsGame.GetUserCoin());
            try
            {
                AdService.TestVideoCompletes = true;
                Play("click ShopManager.WatchVideoAds Shop_GOLD_1", "wait 1");
            }
            finally
            {
                AdService.TestVideoCompletes = false;
            }
            Assert.Equal(900, UtilsGame.GetUserCoin());
            Play("click ShopUIManager.CloseShop_2 Canvas", "wait 1");
            Assert.Equal(TYPE_SCREEN.HOME, shopUI.typerHome);
            Assert.Equal(0, shopUI.canvasRootShop.alpha);

            for (int i = 1; i <= 3; i++)
            {
                // Marking all three packages bought leaves the combo nothing to offer, so it shows
                // a message that hides after two seconds.
                PlayerPrefs.SetInt("packagerunder_" + i + "_" + Application.identifier, 1);
            }
            Play("click WinCanvasGroupController.showCombo");
            Assert.Equal("Currently there are no vip packages! Thank you", win.messengerWaiting.txtMessenger.text);
            Assert.True(win.messengerWaiting.gameObject.activeSelf);
            Play("wait 2");
            Assert.False(win.messengerWaiting.gameObject.activeSelf);
        }
    }
}
