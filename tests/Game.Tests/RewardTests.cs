/*
 * Covers the home screen's rewards: the fortune wheel, the free-spin countdown, the daily bonus
 * streak, mission tiers, the win panel's bonuses and the animated coin labels. Each test seeds
 * saved state through Returning, PlayerPrefs and the UtilsGame setters before player.Start, so the
 * game reads it on load, then drives clicks and waits through Play. PlayWith swaps
 * UnityEngine.Random's source for a fixed Roll and sets whether rewarded videos complete,
 * restoring both afterwards. AssertCoins checks that the field, the saved total and every coin
 * label agree, so a label still counting fails it.
 */
using System;
using System.Linq;
using Ads;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The fortune wheel, the free-spin timer, daily rewards, missions, the win bonus and the coins.</summary>
    public class RewardTests : GameTest
    {
        /// <summary>Random.Range answers this number, kept within each call's bounds.</summary>
        sealed class Roll : System.Random
        {
            /// <summary>
            /// Every ranged call returns this, clamped into that call's range.
            /// </summary>
            readonly int value;

            public Roll(int value)
            {
                this.value = value;
            }

            /// <summary>
            /// The upper bound of Next is exclusive, so the value is clamped to max - 1: Roll(999)
            /// asked for Next(0, 360) answers 359, and Roll(0) asked for Next(5, 10) answers 5.
            /// </summary>
            public override int Next(int min, int max)
            {
                return Math.Clamp(value, min, max - 1);
            }
        }

        static readonly int Today = DateTime.Today.DayOfYear;

        /// <summary>Every skin the wheels and the gift can give.</summary>
        static readonly UserObject.SHOP_VALUE[] Skins = { UserObject.SHOP_VALUE.PEN_05, UserObject.SHOP_VALUE.CAT_02, UserObject.SHOP_VALUE.BG_04, UserObject.SHOP_VALUE.DOG_02, UserObject.SHOP_VALUE.BALL_02, UserObject.SHOP_VALUE.PIE_01, UserObject.SHOP_VALUE.KNIFE_02,
            UserObject.SHOP_VALUE.PEN_01, UserObject.SHOP_VALUE.CAT_01, UserObject.SHOP_VALUE.DOG_01, UserObject.SHOP_VALUE.BALL_01, UserObject.SHOP_VALUE.PIE_02, UserObject.SHOP_VALUE.KNIFE_01, UserObject.SHOP_VALUE.BG_01 };

        /// <summary>A returning player who has seen today's daily bonus and missions.</summary>
        static void Returning(int spins = 0)
        {
            // Each call writes saved state that the game reads when it starts, so this must run
            // before player.Start.
            UtilsGame.setInstall(true);
            UtilsGame.SetTeamOfServies();
            // Today's date here keeps the daily bonus dialog shut and the missions from resetting
            // on load; tests that need either move the date back afterwards.
            UtilsGame.SetDateBouns(Today);
            UtilsGame.setDayMission(Today);
            // Saved count of home wheel spins made so far; it chooses the fixed sector in the
            // wheel theory and rises by one per spin.
            PlayerPrefs.SetInt("SPIN_LANVADEX_" + Application.identifier, spins);
        }

        /// <summary>Runs the commands with the rolls and the video answer given, then puts both back.</summary>
        void PlayWith(int roll, bool video, params string[] lines)
        {
            System.Random before = UnityEngine.Random.Source;
            UnityEngine.Random.Source = new Roll(roll);
            // True makes every rewarded video report as watched; false, the value restored below,
            // makes video buttons give nothing.
            AdService.TestVideoCompletes = video;
            try
            {
                Play(lines);
            }
            finally
            {
                UnityEngine.Random.Source = before;
                AdService.TestVideoCompletes = false;
            }
        }

        static void AssertCoins(int coins)
        {
            Assert.Equal(coins, UserObject.Coin);
            Assert.Equal(coins, UtilsGame.GetUserCoin());
            // textEmpties holds every coin label and each must read the total, so callers wait
            // until the count animation ends before calling this.
            Assert.All(RootManager.Instance.textEmpties, label => Assert.Equal(coins.ToString(), label.txt_coin.text));
        }

        /// <summary>The text of a row's part ("Mission_1/txt_value").</summary>
        static string Text(string path)
        {
            string[] names = path.Split('/');
            return Named(names[0]).transform.Cast<Transform>().First(t => t.name == names[1]).GetComponent<Text>().text;
        }

        // ---- the fortune wheel ----

        [Fact]
        public void FreeSpinLandsOnTheFirstFixedSectorPaysAndStartsTheCountdown()
        {
            Returning();
            player.Start();
            Play("load ScreenHome", "wait 1", "click UIHomeManager.ShowSpin 1", "click FortuneWheelManager.ClickedFree", "wait 6");
            // 500 starting coins plus 150: with no spins saved, the free spin lands on the first
            // fixed sector, which pays 150.
            AssertCoins(650);
            // No free spin is left and isGift is false, so the countdown to the next free spin
            // runs.
            Assert.Equal(0, UtilsGame.GetSpinFree());
            Assert.False(RootManager.Instance.isGift);
            Assert.Equal(1, PlayerPrefs.GetInt("SPIN_LANVADEX_" + Application.identifier));
            Assert.Equal(1, UtilsGame.getValueMission(UtilsGame.id_lucky_spin_mission));
        }

        /// <summary>
        /// Counts 0, 3, 7, 12 and 23 have fixed sectors; the rolls given at counts 7 and 12 are
        /// ignored there, since the same rolls at count 1 land on 330 and 210 instead. At count 1
        /// the roll picks the landing and its prize: 700, 800 and 930 give a skin and no coins, 0
        /// and 981 give 50.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 210, 150, 0)]
        [InlineData(3, 0, 270, 0, 1)]
        [InlineData(7, 702, 150, 100, 0)]
        [InlineData(12, 802, 150, 150, 0)]
        [InlineData(23, 0, 30, 0, 1)]
        [InlineData(1, 0, 90, 50, 0)]
        [InlineData(1, 700, 270, 0, 1)]
        [InlineData(1, 702, 330, 100, 0)]
        [InlineData(1, 800, 30, 0, 1)]
        [InlineData(1, 802, 210, 150, 0)]
        [InlineData(1, 930, 150, 0, 1)]
        [InlineData(1, 981, 90, 50, 0)]
        public void WheelLandsOnTheFixedSectorOfTheSpinCountOrByTheRollAndPaysIt(int spins, int roll, int sector, int coins, int skins)
        {
            Returning(spins);
            player.Start();
            PlayWith(roll, false, "load ScreenHome", "wait 1", "click UIHomeManager.ShowSpin 1", "click FortuneWheelManager.ClickedFree", "wait 10");
            // The wheel's z rotation is 360 minus the sector angle, both sides reduced mod 360:
            // sector 210 expects 150, and sector 0 would expect (360 - 0) % 360 = 0.
            Assert.Equal((360 - sector) % 360, Mathf.RoundToInt(Find<FortuneWheelManager>().Circle.transform.eulerAngles.z) % 360);
            AssertCoins(500 + coins);
            // Counts prefabSkin entries both owned and selected in their slot, so a won skin must
            // also be equipped.
            Assert.Equal(skins, RootManager.Instance.prefabSkin.Count(skin => UtilsGame.GetBuyItemShop(skin.type_shop) && UtilsGame.GetItemSelected(skin.root_type, skin.type_shop)));
            Assert.Equal(spins + 1, PlayerPrefs.GetInt("SPIN_LANVADEX_" + Application.identifier));
        }

        [Fact]
        public void CoinSpinChargesAHundredOrSendsAShortPlayerToTheShop()
        {
            Returning();
            player.Start();
            Play("load ScreenHome", "wait 1", "click UIHomeManager.ShowSpin 1", "click FortuneWheelManager.TurnWheelForCoin", "wait 6");
            // 500 - 100 for the coin spin + 150 from the first fixed sector, since the counter was
            // 0.
            AssertCoins(550);
            // Drops the coins below the 100 cost; SetUserCoin is called so the saved total matches
            // the field for AssertCoins.
            UserObject.Coin = 50;
            UtilsGame.SetUserCoin();
            Play("click FortuneWheelManager.TurnWheelForCoin", "wait 1");
            // The refused spin takes no coins, opens the shop with a message and leaves the
            // counter at 1.
            AssertCoins(50);
            Assert.Equal("Gold has expired.Please add Gold", Find<UIHomeManager>().messengerWaiting.txtMessenger.text);
            Assert.Equal(1f, Find<UIHomeManager>().canvasRootShop.alpha);
            Assert.Equal(1, PlayerPrefs.GetInt("SPIN_LANVADEX_" + Application.identifier));
            // back from the shop to the wheel, whose close shows home
            UIHomeManager home = Find<UIHomeManager>();
            Play("click UIHomeManager.BackShopToHome", "wait 1");
            Assert.Equal(1f, home.canvasSpin.alpha);
            Play("click Spin/DialogManager.CloseDialog", "wait 1");
            Assert.True(home.canvasRootHome.alpha == 1 && home.canvasRootHome.blocksRaycasts && home.canvasRootShop.alpha == 0 && home.canvasSpin.alpha == 0);
        }

        [Fact]
        public void VideoSpinTurnsOnlyWhenTheVideoWasWatched()
        {
            Returning();
            player.Start();
            Play("load ScreenHome", "wait 1", "click UIHomeManager.ShowSpin 1", "click FortuneWheelManager.WatchVideoForSpin", "wait 6");
            // The video was not watched, so the wheel did not turn and no coins changed.
            AssertCoins(500);
            PlayWith(0, true, "click FortuneWheelManager.WatchVideoForSpin", "wait 6");
            // Watched, the spin pays 150 (500 → 650), and one free spin is still counted
            // afterwards, so a video spin does not use it.
            AssertCoins(650);
            Assert.Equal(1, UtilsGame.GetSpinFree());
        }

        // ---- the free-spin timer ----

        [Fact]
        public void CountdownGoesOnFromWhatWasLeftLessTheTimeAwayAndAddsAFreeSpin()
        {
            Returning();
            // The key holds the seconds left: 400 saved 300 s ago leaves 100 at start, and after
            // the 40 s wait 60, shown as 01:00.
            PlayerPrefs.SetInt("KEY_TIMERGIFT_TIMER_" + Application.identifier, 400);
            UtilsGame.SetSpinFree_Time(DateTime.Now.AddSeconds(-300).ToString());
            player.Start();
            Play("load ScreenHome", "click UIHomeManager.ShowSpin 1", "wait 40");
            // the saved moment and the start may fall on two sides of a second
            Assert.Contains(Find<SpinFreeTimer>().txt_time.text, new[] { "01:00", "00:59" });
            Assert.InRange(PlayerPrefs.GetInt("KEY_TIMERGIFT_TIMER_" + Application.identifier), 60, 70);
            Assert.Equal(1, UtilsGame.GetSpinFree());
            // backgrounded for 30 s: the pause saves what is left, the resume takes the time away off
            Play("wait 5", "pause");
            // Pausing writes timerCurrent, cut to an int, to the saved key.
            Assert.Equal((int)RootManager.Instance.timerCurrent, PlayerPrefs.GetInt("KEY_TIMERGIFT_TIMER_" + Application.identifier));
            UtilsGame.SetSpinFree_Time(DateTime.Now.AddSeconds(-30).ToString());
            Play("resume", "wait 1");
            // About 60 s were left at the earlier check; the 5 s wait gives 55, the 30 s away give
            // 25, and the 1 s wait about 24.
            Assert.InRange(RootManager.Instance.timerCurrent, 22, 25);
            Play("wait 70");
            // 70 s more runs the countdown past zero: the gift is ready, a second free spin is
            // added, the badge says 2 and the saved remainder is 0.
            Assert.True(RootManager.Instance.isGift);
            Assert.Equal(2, UtilsGame.GetSpinFree());
            Assert.Equal("2", Find<UIHomeManager>().txt_noti_spin.text);
            Assert.Equal(0, PlayerPrefs.GetInt("KEY_TIMERGIFT_TIMER_" + Application.identifier));
            // closed with 400 s left: the next start adds the spin, a later one not again
            PlayerPrefs.SetInt("KEY_TIMERGIFT_TIMER_" + Application.identifier, 400);
            // Two hours away far exceeds the 400 s saved, so the countdown has ended by the next
            // start.
            UtilsGame.SetSpinFree_Time(DateTime.Now.AddHours(-2).ToString());
            Restart();
            Play("load ScreenHome", "wait 1");
            Restart();
            Play("load ScreenHome", "wait 1");
            Assert.Equal(3, UtilsGame.GetSpinFree());
            Assert.Equal("3", Find<UIHomeManager>().txt_noti_spin.text);
        }

        // ---- the daily reward ----

        [Fact]
        public void NextDayClaimPaysTheNextCellAndSavesTheOneAfter()
        {
            Returning();
            // Claimed yesterday at index 1: the dialog opens, cell 1 pays 200 (700 - 500) and
            // index 2 is saved for tomorrow.
            UtilsGame.SetDateBouns(Today - 1);
            UtilsGame.SetIndexBounds(1);
            player.Start();
            Play("load ScreenHome", "wait 2");
            Assert.True(Find<UIHomeManager>().bonusDialog.activeSelf);
            Play("click DailyManager.Claim", "wait 1");
            AssertCoins(700);
            Assert.Equal(2, UtilsGame.getIndexBounds());
            Assert.Equal(Today, UtilsGame.GetDateBouns());
            Assert.False(Find<UIHomeManager>().bonusDialog.activeSelf);
        }

        /// <summary>
        /// Row (1, 7) was claimed yesterday but is past the seventh cell, row (2, 3) skipped a day;
        /// both restart at the first cell, which pays 100, and save index 1.
        /// </summary>
        [Theory]
        [InlineData(1, 7)]
        [InlineData(2, 3)]
        public void StreakStartsAgainAfterTheSeventhCellOrASkippedDay(int daysAway, int saved)
        {
            Returning();
            UtilsGame.SetDateBouns(Today - daysAway);
            UtilsGame.SetIndexBounds(saved);
            player.Start();
            Play("load ScreenHome", "wait 2", "click DailyManager.Claim", "wait 1");
            AssertCoins(600);
            Assert.Equal(1, UtilsGame.getIndexBounds());
        }

        /// <summary>
        /// Indexes 2, 4 and 6 are item cells: the claim gives and equips the item in its slot and
        /// pays no coins. The cell labels are numbered from one, so saved index 2 reads Day_3's
        /// name.
        /// </summary>
        [Theory]
        [InlineData(2, UserObject.ROOT_SHOP_VALUE.PEN, UserObject.SHOP_VALUE.PEN_05, "rainbow pen")]
        [InlineData(4, UserObject.ROOT_SHOP_VALUE.PIE, UserObject.SHOP_VALUE.PIE_02, "chocolate cake")]
        [InlineData(6, UserObject.ROOT_SHOP_VALUE.CAT, UserObject.SHOP_VALUE.CAT_02, "")]
        public void ItemDayShowsAndGivesItsItemInItsOwnSlot(int saved, UserObject.ROOT_SHOP_VALUE slot, UserObject.SHOP_VALUE item, string name)
        {
            Returning();
            UtilsGame.SetDateBouns(Today - 1);
            UtilsGame.SetIndexBounds(saved);
            player.Start();
            Play("load ScreenHome", "wait 2", "click DailyManager.Claim", "wait 1");
            Assert.True(UtilsGame.GetBuyItemShop(item));
            Assert.True(UtilsGame.GetItemSelected(slot, item));
            // Picks the equipped field of the row's slot; any slot other than PEN and CAT is read
            // from type_skill_pie.
            Assert.Equal(item, slot == UserObject.ROOT_SHOP_VALUE.PEN ? UserObject.type_pen : slot == UserObject.ROOT_SHOP_VALUE.CAT ? UserObject.type_cat : UserObject.type_skill_pie);
            Assert.Equal(name, Text("Day_" + (saved + 1) + "/txt_name"));
            AssertCoins(500);
        }

        [Fact]
        public void DoubleCoinsPayTwiceOnlyWhenTheVideoWasWatched()
        {
            Returning();
            UtilsGame.SetDateBouns(Today - 1);
            player.Start();
            // The unwatched video pays nothing and saves no index, and the dialog stays open, so
            // Claim then pays the first cell's 100.
            Play("load ScreenHome", "wait 2", "click DailyManager.X2CoinBonus", "wait 1");
            AssertCoins(500);
            Assert.Equal(0, UtilsGame.getIndexBounds());
            Play("click DailyManager.Claim", "wait 1");
            AssertCoins(600);
            UtilsGame.SetDateBouns(Today - 1);
            // The next visit's cell 1 is worth 200, doubled by the watched video to 400: 600 + 400
            // = 1000, index 2 is saved and the dialog closes.
            PlayWith(0, true, "load ScreenHome", "wait 2", "click DailyManager.X2CoinBonus", "wait 1");
            AssertCoins(1000);
            Assert.Equal(2, UtilsGame.getIndexBounds());
            Assert.False(Find<UIHomeManager>().bonusDialog.activeSelf);
        }

        // ---- missions ----

        [Fact]
        public void ReachedTierPaysItsCoinsAndCountsThemAsCollected()
        {
            Returning();
            player.Start();
            Play("load ScreenHome", "wait 1");
            // Ten finished levels reach the first tier of the level-count mission, whose row then
            // shows CLAIM.
            UtilsGame.setValueMission(UtilsGame.id_level_mission_count, 10);
            Play("click UIHomeManager.ClickMission", "wait 1");
            Assert.Equal("CLAIM", Text("Mission_1/txt_title_reward"));
            Play("click MissionManager.ClickRewardMission Mission_1", "wait 1");
            // The tier pays 100; the index advances to 1, the paid coins are added to the collect
            // mission and the row waits for the next tier.
            AssertCoins(600);
            Assert.Equal(1, UtilsGame.GetIndexMission(UtilsGame.id_level_mission_count));
            Assert.Equal(100, UtilsGame.getValueMission(UtilsGame.id_collect_mission));
            Assert.Equal("WAIT", Text("Mission_1/txt_title_reward"));
        }

        /// <summary>
        /// Mission 3 at 5000 is paid 200 for tier 0 and still shows CLAIM; mission 5 at 10000 is
        /// paid 2000 for tier 2 and shows END; mission 4 at 4 pays nothing and waits, its index
        /// unchanged.
        /// </summary>
        [Theory]
        [InlineData(3, 5000, 0, 200, "CLAIM")]
        [InlineData(5, 10000, 2, 2000, "END")]
        [InlineData(4, 4, 0, 0, "WAIT")]
        public void ClaimPaysTheTierReachedAndShowsTheNextState(int id, int value, int tier, int paid, string next)
        {
            Returning();
            UtilsGame.setValueMission(id, value);
            UtilsGame.setIndexMission(id, tier);
            player.Start();
            Play("load ScreenHome", "wait 1", "click MissionManager.ClickRewardMission Mission_" + id, "wait 1");
            AssertCoins(500 + paid);
            Assert.Equal(paid > 0 ? tier + 1 : tier, UtilsGame.GetIndexMission(id));
            Assert.Equal(next, Text("Mission_" + id + "/txt_title_reward"));
        }

        [Fact]
        public void LuckySpinBadgeCountsAtItsOwnTiersAndAClaimedMissionShowsEnd()
        {
            Returning();
            UtilsGame.setValueMission(UtilsGame.id_lucky_spin_mission, 5);
            UtilsGame.setIndexMission(UtilsGame.id_collect_mission, 3);
            player.Start();
            Play("load ScreenHome", "wait 1");
            // A lucky spin value of 5 makes one mission claimable, counted on the home badge.
            Assert.Equal("1", Find<UIHomeManager>().txt_Noti_Mission.text);
            // With the collect mission's index at 3, Mission_5's row shows END and 10000/10000
            // though no value was saved.
            Assert.Equal("END", Text("Mission_5/txt_title_reward"));
            Assert.Equal("10000/10000", Text("Mission_5/txt_value"));
        }

        [Fact]
        public void NewDayResetsTheMissions()
        {
            Returning();
            UtilsGame.setDayMission(Today - 1);
            UtilsGame.setValueMission(UtilsGame.id_lucky_spin_mission, 5);
            UtilsGame.setIndexMission(UtilsGame.id_collect_mission, 3);
            player.Start();
            Play("load ScreenHome", "wait 1");
            // A mission day of yesterday clears the saved values and indexes on load and stores
            // today; Mission_4 then shows 0 of 15.
            Assert.Equal(0, UtilsGame.getValueMission(UtilsGame.id_lucky_spin_mission));
            Assert.Equal(0, UtilsGame.GetIndexMission(UtilsGame.id_collect_mission));
            Assert.Equal(Today, UtilsGame.getDayMission());
            Play("click UIHomeManager.ClickMission", "wait 1");
            Assert.Equal("0/15", Text("Mission_4/txt_value"));
        }

        // ---- the win bonus ----

        /// <summary>Wins the first draw level, whose panel pays 90 coins for three new stars, and offers the bonus of that slot.</summary>
        void Win(int slot, int roll = 0, bool video = false, params string[] then)
        {
            Returning();
            player.Start();
            // The static indexBonus picks the offered bonus: these tests use 0 for SKILL, 1 for
            // SPIN, 2 for GIFT and 3 for LUCKY. It is set before the win so the panel reads it,
            // and the roll and video hold for the whole run, the win included.
            HannelManager.indexBonus = slot;
            PlayWith(roll, video, new[] { "load ScreenHome", "wait 1", "load PlayGame_Mode1", "wait 1", "click UIManager.Win", "wait 2" }.Concat(then).ToArray());
        }

        [Fact]
        public void SkinBonusGivesTheNextFreeSkinOnlyAfterTheVideo()
        {
            Win(0, then: "click HannelManager.ClickBonus Bonus_SKILL");
            // The first click had no watched video, so no pen was given.
            Assert.False(UtilsGame.GetBuyItemShop(UserObject.SHOP_VALUE.PEN_01));
            PlayWith(0, true, "click HannelManager.ClickBonus Bonus_SKILL", "wait 1");
            Assert.True(UtilsGame.GetBuyItemShop(UserObject.SHOP_VALUE.PEN_01));
            Assert.Equal(UserObject.SHOP_VALUE.PEN_01, UserObject.type_pen);
            Assert.Equal(1, UtilsGame.GetIndexBonusWinner("SKILL"));
            // The win raises the level count and the star mission to 1; 590 is 500 plus the
            // panel's 90, the skin bonus paying no coins.
            Assert.Equal(1, UtilsGame.getValueMission(UtilsGame.id_level_mission_count));
            Assert.Equal(1, UtilsGame.getValueMission(UtilsGame.id_level_star_mision_count));
            AssertCoins(590);
        }

        [Fact]
        public void BonusWheelPaysItsSectorOnce()
        {
            Win(1, 0, true, "click HannelManager.ClickBonus Bonus_SPIN", "wait 1", "click PlayWheelManager.ClickedFree", "wait 6", "click PlayWheelManager.CloseSpin", "wait 1");
            // 500 + 90 + 500 from the bonus wheel at roll 0 on a fresh SPIN_NUNU counter, which
            // rises to 1; the winner panel is back after the wheel closes.
            AssertCoins(1090);
            Assert.Equal(1, PlayerPrefs.GetInt("SPIN_NUNU_" + Application.identifier));
            Assert.True(Find<HannelManager>().winnerObject.activeSelf);
            // the next level's win offers the wheel again: one skin a slot, none left from the first opening
            HannelManager.indexBonus = 1;
            PlayWith(0, true, "click UIManager.Button_NextLevel", "wait 1", "click UIManager.Win", "wait 2", "click HannelManager.ClickBonus Bonus_SPIN", "wait 1");
            Assert.All(Find<HannelManager>().spinManager.rootTrans, root => Assert.Single(root.Cast<Transform>()));
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(700, 14)]
        public void GiftBonusPaysItsGoldOnce(int roll, int skinsOwned)
        {
            // Ownership is saved before Win, which calls Returning and player.Start. Row (700, 14)
            // owns all fourteen entries of Skins; both rows still pay 500 + 90 + 50 = 640.
            foreach (UserObject.SHOP_VALUE skin in Skins.Take(skinsOwned))
            {
                UtilsGame.SetBuyItemShop(skin);
            }
            Win(2, roll, true, "click HannelManager.ClickBonus Bonus_GIFT", "wait 5", "click DailyReward.Close", "wait 1");
            AssertCoins(640);
            // The gift's 50 coins count toward the collect mission, and Root_GiftHannel is left
            // with no children.
            Assert.Equal(50, UtilsGame.getValueMission(UtilsGame.id_collect_mission));
            Assert.Empty(Find<HannelManager>().Root_GiftHannel.Cast<Transform>());
            Assert.True(Find<HannelManager>().winnerObject.activeSelf);
        }

        [Fact]
        public void LuckyCardsPayEachPickOnce()
        {
            Win(3, 0, true, "click HannelManager.ClickBonus Bonus_LUCKY", "wait 3", "click CardManager.ClickedCard Card_0", "wait 2", "click CardManager.ClickedCard Card_1", "wait 3");
            // Two picks pay 550 together on top of 590, and GetValueRandomCard then answers 2.
            AssertCoins(1140);
            Assert.Equal(2, CardManager.GetValueRandomCard());
            Assert.False(Named("LuckyCards").activeSelf);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void WheelsAndBonusRunWithOneOrNoSkinLeft(int left)
        {
            // Row 0 owns every skin in Skins and row 1 all but PEN_05; the home spin at count 3
            // pays no coins in either row and equips PEN_05 only when it was still free.
            foreach (UserObject.SHOP_VALUE skin in Skins.Skip(left))
            {
                UtilsGame.SetBuyItemShop(skin);
            }
            PlayerPrefs.SetInt("SPIN_NUNU_" + Application.identifier, 3);
            Returning(3);
            player.Start();
            PlayWith(999, true, "load ScreenHome", "wait 1", "click UIHomeManager.ShowSpin 1", "click FortuneWheelManager.ClickedFree", "wait 6");
            Assert.Equal(left == 1, UserObject.type_pen == UserObject.SHOP_VALUE.PEN_05);
            AssertCoins(500);
            Play("load PlayGame_Mode1", "wait 1", "click UIManager.Win", "wait 2");
            // The win panel's payment is the base, since the bonus wheel at roll 999 and count 3
            // must add no coins to it.
            int won = UserObject.Coin;
            PlayWith(999, true, "click HannelManager.ClickBonus Bonus_SPIN", "wait 1", "click PlayWheelManager.ClickedFree", "wait 6");
            Assert.False(Named("Bonus_SKILL").activeSelf);
            AssertCoins(won);
        }

        // ---- the coins ----

        [Fact]
        public void PaymentChangesTheCoinsOnceAndEveryLabelEndsOnTheSavedTotal()
        {
            Returning();
            UtilsGame.SetDateBouns(Today - 1);
            player.Start();
            Play("load ScreenHome", "wait 2", "click DailyManager.Claim");
            Assert.Equal(600, UtilsGame.GetUserCoin());
            Assert.Contains(Engine.LiveObjects(), g => g.name == "prefabCoin2(Clone)");
            Play("wait 0.25");
            // A quarter second in, the first label is part way between 500 and 600.
            Assert.InRange(int.Parse(RootManager.Instance.textEmpties[0].txt_coin.text), 501, 599);
            Play("wait 1");
            AssertCoins(600);
            // After another second every label reads 600 and the coin clones are gone.
            Assert.DoesNotContain(Engine.LiveObjects(), g => g.name == "prefabCoin2(Clone)");
        }
    }
}
