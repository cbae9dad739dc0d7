/*
 * Drives draw-mode levels through the host's command player and checks the game's state after each
 * step: ink and stars, the pets' contacts, the win and lose panels, coins, hints, boosters and
 * replays. Level opens a level from the world map and starts the player only once per test,
 * through the started flag. LevelOneFromHome goes through the home screen first, so the saved
 * coins are loaded. Drag draws a horizontal line whose length is its ink cost, Lines counts the
 * live line objects, and Anim reads a pet's current animation. Every Play call also fails the test
 * on any exception the game raised.
 */
using System.Collections.Generic;
using System.Linq;
using Ads;
using Firebase.Analytics;
using UnityEngine;
using Xunit;
using static System.FormattableString;

namespace Game.Tests
{
    /// <summary>Playing a draw level from the host: load, drawing, the pets' contacts, win, lose, hints, boosters, replay.</summary>
    public class DrawModeTests : GameTest
    {
        static UIManager UI => GameManager.instance.uIManager;
        /// <summary>
        /// Set by the first Level call, so a second call in the same test does not start the player
        /// again.
        /// </summary>
        bool started;

        /// <summary>Opens a draw level from the world map, as a player does.</summary>
        void Level(int number)
        {
            if (!started)
            {
                player.Start();
                started = true;
            }
            Play("load ScreenMap", "wait 1", "click UIMapManager.Button_Level " + number, "wait 1");
        }

        /// <summary>Level 1 after the home screen has loaded the saved coins (500 at first).</summary>
        void LevelOneFromHome()
        {
            player.Start();
            Play("load ScreenHome", "wait 1", "load PlayGame_Mode1", "wait 1");
        }

        /// <summary>A drag along y = -2 from x = -3: a line costing that much ink, dropped on release.</summary>
        void Drag(float length)
        {
            // The line runs from x = -3 to x = length - 3, so it spans exactly length units:
            // Drag(5) ends at x = 2 and leaves 95 on a full bar. Invariant keeps the decimal
            // separator a dot whatever the culture.
            Play("down -3 -2", Invariant($"move {length - 3} -2"), Invariant($"up {length - 3} -2"));
        }

        static int Lines()
        {
            // A drawn line is recognised by its Maker component, so this counts every live line,
            // dropped or not.
            return Engine.LiveObjects().Count(g => g.GetComponent<Maker>() != null);
        }

        static string Anim(string pet)
        {
            // The name of the animation that the pet's Spine skeleton is playing now.
            return Named(pet).GetComponent<CharacterController>().m_skeletonAnimation.AnimationName;
        }

        // Level load.
        [Fact]
        public void LevelLoadShowsTheHintButtonAsTheLevelSaysAndThePetsInTheirChosenSkins()
        {
            // DOG_02 is expected to load the skeletonChild object and a dog bonus of 10, while the
            // cat stays on its default skin with bonus 0.
            UserObject.type_dog = UserObject.SHOP_VALUE.DOG_02;
            Level(1);
            Assert.True(UI.btnHint_UI.gameObject.activeSelf);
            Assert.Equal("skeletonChild", Named("Dog").GetComponent<CharacterController>().m_skeletonAnimation.name);
            Assert.Equal(10, CharacterManager._instance.bonusCharacter_Dog);
            Assert.Equal(0, CharacterManager._instance.bonusCharacter_Cat);
            // Level 2 is opened directly because Level has already started the player; this level
            // turns its hint button off.
            Play("load ScreenMap", "wait 1", "click UIMapManager.Button_Level 2", "wait 1");
            Assert.Equal("LV: 02", UI.txtLevel.text);
            Assert.False(UI.btnHint_UI.gameObject.activeSelf);
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
        }

        // Drawing.
        [Fact]
        public void DragDrawsALineThatCostsInkAndDropsOnReleaseAndThePenIsOffAfterTheEnd()
        {
            Level(1);
            // Mid-drag from -3 to 0, the line already exists and 3 of the 100 ink is spent, but
            // firstDraw only turns true on release.
            Play("down -3 -2", "move 0 -2");
            Assert.Equal(97f, UI.slider_Ink.value);
            Assert.Equal("97%", UI.txtInk.text);
            Assert.Equal(1, Lines());
            Assert.False(GameManager.instance.firstDraw);
            Play("up 0 -2");
            Assert.True(GameManager.instance.firstDraw);
            Maker line = Engine.LiveObjects().First(g => g.GetComponent<Maker>() != null).GetComponent<Maker>();
            Assert.Equal(RigidbodyType2D.Dynamic, line.GetComponent<Rigidbody2D>().bodyType);
            // Its centre on release: the mean of its points (-3,-2), (0,-2) and the release point.
            Assert.Equal(new Vector2(-1, -2), line.centerOfMass);
            // After the win a further drag draws nothing and costs nothing, so there is still one
            // line and 97 ink.
            Play("contact Dog Cat");
            Drag(5);
            Assert.Equal(1, Lines());
            Assert.Equal(97f, UI.slider_Ink.value);
        }

        [Fact]
        public void StarsGoFromThreeToTwoToOneAtThreeQuartersAndHalfOfTheInkAndAnEmptyBarEndsTheLine()
        {
            Level(1);
            // Ink trace: 100 - 20 = 80 keeps three stars; 80 - 10 = 70 is below 75 and drops to
            // two; 70 - 25 = 45 is below 50 and drops to one.
            Drag(20);
            Assert.Equal(3, UI.numStar);
            Drag(10);
            Assert.Equal(2, UI.numStar);
            Assert.False(UI.objStar_3.gameObject.activeSelf);
            Drag(25);
            Assert.Equal(1, UI.numStar);
            Assert.False(UI.objStar_2.gameObject.activeSelf);
            // A 100-unit drag with only 45 ink left empties the bar. The line is kept, the stars
            // stay at one, and the game neither ends nor freezes.
            Play("down -3 -2", "move 97 -2");
            Assert.Equal(0f, UI.slider_Ink.value);
            Assert.Equal(1, UI.numStar);
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
            Assert.False(GameManager.instance.freezeWhileDrawing);
            Play("up 97 -2");
            // With no ink left, Drag(5) adds nothing: the four lines are the 20, 10 and 25 drags
            // and the one that emptied the bar.
            Drag(5);
            Assert.Equal(4, Lines());
        }

        // The pets' contacts.
        [Fact]
        public void InWorldOneTheDogMeetingTheCatWinsAndNothingChangesAfter()
        {
            Level(1);
            // The contact wins, and both pets are made static so they stop moving.
            Play("contact Dog Cat", "wait 1");
            Assert.Equal(StateGame.Win, GameManager.instance.stateGame);
            Assert.All(new[] { "Dog", "Cat" }, pet => Assert.Equal(RigidbodyType2D.Static, Named(pet).GetComponent<Rigidbody2D>().bodyType));
            Assert.Equal("DogWin_World2", Anim("Dog"));
            Assert.Equal("CatWin_World1", Anim("Cat"));
            // A later contact with the ground must not turn the win into a loss, so the lose panel
            // stays hidden.
            Play("contact Dog Ground", "wait 3");
            Assert.Equal(StateGame.Win, GameManager.instance.stateGame);
            Assert.Equal(0f, UI.canvasGroup_pnLose.alpha);
        }

        [Fact]
        public void WorldTwoWinsWhenTheCatAndTheDogMeetAndWorldThreeNeedsBothToReachTheCake()
        {
            // Level 3 is in world 2, where the cat touching the dog is enough to win.
            Level(3);
            Assert.Equal(WorldMap.WorldMap_2, GameManager.instance.worldMap);
            Play("contact Cat Dog");
            Assert.Equal(StateGame.Win, GameManager.instance.stateGame);
            // Level 4 is in world 3. The dog reaching the cake alone does not win, and the same
            // contact reported from the cake's side does not count as the cat's.
            Play("load ScreenMap", "wait 1", "click UIMapManager.Button_Level 4", "wait 1", "contact Dog Cake");
            Assert.Equal(WorldMap.WorldMap_3, GameManager.instance.worldMap);
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
            Play("contact Cake Dog");
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
            Play("contact Cat Cake");
            Assert.Equal(StateGame.Win, GameManager.instance.stateGame);
        }

        [Fact]
        public void ACakeWhoseSkinHasNoSkeletonKeepsItsSpriteAndStillWins()
        {
            // A chosen cake that the catalogue does not hold gives no Spine object.
            UserObject.type_skill_pie = UserObject.SHOP_VALUE.PIE_03;
            Level(4);
            Assert.True(Named("Cake").GetComponent<SpriteRenderer>().enabled);
            // Both pets must still reach the cake, just as with a skeleton.
            Play("contact Dog Cake", "contact Cat Cake");
            Assert.Equal(StateGame.Win, GameManager.instance.stateGame);
        }

        // Win.
        [Fact]
        public void WinShowsTheStarsAfterTheFireworksSavesThemOpensTheNextLevelAndPaysThirtyANewStar()
        {
            // Coins start at 500 here. Drag(30) leaves 70 ink, which is under 75, so the win gives
            // two stars.
            LevelOneFromHome();
            Drag(30);
            Play("contact Dog Cat", "wait 1");
            // One second after the contact the win panel is still hidden; it fades in only during
            // the further three-second wait.
            Assert.Equal(0f, UI.canvasGroup_pnWin.alpha);
            Play("wait 3");
            Assert.Equal(1f, UI.canvasGroup_pnWin.alpha);
            Assert.Equal(new[] { true, true, false }, UI.starFxController_Win.stars.Select(s => s.activeSelf));
            Assert.Equal(2, UtilsGame.GetStarForLevel(1));
            Assert.Equal(2, UtilsGame.GetOpenLevelToMode());
            // 500 + 2 new stars × 30 = 560, and the coin text shows the same amount.
            Assert.Equal(560, UserObject.Coin);
            Assert.Equal("560", UI.txtCoin[0].txt_coin.text);
            Assert.Equal(1, UtilsGame.getValueMission(UtilsGame.id_level_mission_count));
            // After this two-star win the star mission stays at 0, whereas the three-star win in
            // the replay test counts it.
            Assert.Equal(0, UtilsGame.getValueMission(UtilsGame.id_level_star_mision_count));
        }

        [Fact]
        public void AReplayPaysOnlyForStarsAboveTheBestAndNeverLowersIt()
        {
            // Without the home screen the coins start at 0, so a three-star win pays 3 × 30 = 90.
            Level(1);
            Play("contact Dog Cat", "wait 4");
            Assert.Equal(90, UserObject.Coin);
            Assert.Equal(1, UtilsGame.getValueMission(UtilsGame.id_level_star_mision_count));
            Play("click UIManager.Button_ReLoadLevel_Win", "wait 1");
            // The replay ends with 70 ink, so it scores two stars. It pays nothing, the best stays
            // 3 and the double-coin button is hidden; only the played-levels mission counts again.
            Drag(30);
            Play("contact Dog Cat", "wait 4");
            Assert.Equal(90, UserObject.Coin);
            Assert.False(Find<WinnerManager>().btn_x2Coint.activeSelf);
            Assert.Equal(3, UtilsGame.GetStarForLevel(1));
            Assert.Equal(2, UtilsGame.getValueMission(UtilsGame.id_level_mission_count));
            Assert.Equal(1, UtilsGame.getValueMission(UtilsGame.id_level_star_mision_count));
        }

        [Fact]
        public void TheChosenSkinsAddTheirBonusToTheCoins()
        {
            UserObject.type_dog = UserObject.SHOP_VALUE.DOG_02;
            UserObject.type_cat = UserObject.SHOP_VALUE.CAT_02;
            Level(1);
            Play("contact Dog Cat", "wait 4");
            // The chosen skins' bonus of 18 is shown and added: 90 for three stars + 18 = 108.
            Assert.Equal("18", Find<WinnerManager>().txt_coinBonus.text);
            Assert.Equal(108, UserObject.Coin);
        }

        [Fact]
        public void DoubleCoinsOnlyAfterAWatchedVideo()
        {
            Level(1);
            // Without a completed video the first press pays nothing.
            Play("contact Dog Cat", "wait 4", "click WinnerManager.WatchVideoWithX2Coin", "wait 1");
            Assert.Equal(90, UserObject.Coin);
            try
            {
                // The flag is reset in finally, so a failing Play cannot leave it set for later
                // steps.
                AdService.TestVideoCompletes = true;
                Play("click WinnerManager.WatchVideoWithX2Coin", "wait 2");
            }
            finally
            {
                AdService.TestVideoCompletes = false;
            }
            // The 90 coins are doubled to 180, and the button is then hidden.
            Assert.Equal(180, UserObject.Coin);
            Assert.False(Find<WinnerManager>().btn_x2Coint.activeSelf);
        }

        [Fact]
        public void TheRatePromptComesFirstOnLevelFifteenAndEveryFortiethUntilRated()
        {
            // On level 15 the rate prompt takes the place of the win panel, and level 40 shows it
            // again.
            Level(15);
            Play("contact Dog Cat", "wait 4");
            Assert.True(UI.rateGame.activeSelf);
            Assert.Equal(0f, UI.canvasGroup_pnWin.alpha);
            Level(40);
            Play("contact Dog Cat", "wait 4");
            Assert.True(UI.rateGame.activeSelf);
            // Rating is saved and the win panel appears. From then on, level 15 goes straight to
            // the win panel.
            Play("click UIManager.RateGame", "wait 1");
            Assert.True(UtilsGame.isRate());
            Assert.Equal(1f, UI.canvasGroup_pnWin.alpha);
            Level(15);
            Play("contact Dog Cat", "wait 4");
            Assert.False(UI.rateGame.activeSelf);
            Assert.Equal(1f, UI.canvasGroup_pnWin.alpha);
        }

        // The ground loses; the lose panel.
        [Fact]
        public void TheGroundLosesWithThePetsCryingAndTheLosePanelCountingDown()
        {
            Level(1);
            // On the loss the cat cries. The lose panel's countdown shows 9 and reaches 0 after
            // ten seconds, when btnOld replaces btnNew.
            Play("contact Dog Ground", "wait 1");
            Assert.Equal(StateGame.GameOver, GameManager.instance.stateGame);
            Assert.Equal("Cry1", Anim("Cat"));
            Assert.Equal(1f, UI.canvasGroup_pnLose.alpha);
            Assert.True(UI.imgLose.gameObject.activeSelf);
            Assert.True(UI.btnNew.activeSelf);
            Assert.Equal("9", UI.loseManager.txtTimeCountDown.text);
            Play("wait 10");
            Assert.Equal("0", UI.loseManager.txtTimeCountDown.text);
            Assert.True(UI.btnOld.activeSelf);
            Assert.False(UI.btnNew.activeSelf);
            // After the loss, a contact between the pets does not win.
            Play("contact Cat Dog", "wait 3");
            Assert.Equal(StateGame.GameOver, GameManager.instance.stateGame);
            Assert.Equal(0f, UI.canvasGroup_pnWin.alpha);
        }

        [Fact]
        public void FailuresOneToFourShowTheLosePanelFiveToEightTheVideoHintAndFromNineTheGoldHint()
        {
            // Coins start at 500, so the 200-coin hint leaves 300.
            LevelOneFromHome();
            // Each failure is followed by the dismissal its panel offers: a retry from the lose
            // panel for 1 to 4, and closing the video hint for 5 to 8. On the ninth, "wait 0"
            // leaves the gold-hint panel open for the click below.
            for (int fail = 1; fail <= 9; fail++)
            {
                Play("contact Dog Ground", "wait 1");
                Assert.Equal(fail <= 4, UI.imgLose.gameObject.activeSelf);
                Assert.Equal(fail >= 5 && fail <= 8, UI.imgLose_5.gameObject.activeSelf);
                Assert.Equal(fail >= 9, UI.imgLose_9.gameObject.activeSelf);
                Play(fail <= 4 ? "click UIManager.Button_ReLoadLevel_Lose" : fail <= 8 ? "click UIManager.Button_Close_Hint_5" : "wait 0", "wait 1");
            }
            // The 200-coin hint: charged, and the level replays with its hint shown.
            Play("click UIManager.Button_Hint_Gold_9", "wait 2");
            Assert.Equal(300, UserObject.Coin);
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
            Assert.Single(UI.listObjHints);
            Assert.False(UI.btnHint_UI.gameObject.activeSelf);
            // Another level counts from one again.
            Play("load ScreenMap", "wait 1", "click UIMapManager.Button_Level 2", "wait 1", "contact Dog Ground", "wait 1");
            Assert.True(UI.imgLose.gameObject.activeSelf);
        }

        // Hints, boosters, replay, next level, home and map.
        [Fact]
        public void TheHintPanelOpensAndClosesWithoutLeavingTheGamePaused()
        {
            Level(1);
            // The hint panel pauses play. Closing it returns to Start with the lose panel still
            // hidden, and a drag afterwards still counts as a draw.
            Play("click UIManager.Button_Hint_UI", "wait 1");
            Assert.Equal(StateGame.Pause, GameManager.instance.stateGame);
            Assert.True(UI.imgLose_All.gameObject.activeSelf);
            Play("click UIManager.Button_Close_Hint_All", "wait 1");
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
            Assert.False(UI.imgLose_All.gameObject.activeSelf);
            Assert.Equal(0f, UI.canvasGroup_pnLose.alpha);
            Drag(5);
            Assert.True(GameManager.instance.firstDraw);
        }

        [Fact]
        public void TheHintDemoDrawsEachLineOfTheLevelInTurn()
        {
            Level(2);
            // The hand draws the first line, then moves on to the second.
            Play("click UIManager.Button_Hint", "wait 1");
            // Level 2 has two hint lines. After one second the second line already holds more than
            // one point.
            Assert.Equal(2, UI.listObjHints.Count);
            Assert.True(UI.listObjHints[1].m_lineRenderer.positionCount > 1);
        }

        [Fact]
        public void InkAndTimeBoostersSpendOneEachOncePerAttempt()
        {
            // The stock is two ink boosters and three timer boosters. A second click within the
            // same attempt must not spend another.
            UserObject.nBooster_Incer_ink = 2;
            UserObject.nBooster_Reduce_time = 3;
            Level(1);
            Play("click UIManager.Button_Increase_Ink", "click UIManager.Button_Increase_Ink");
            Assert.Equal(1, UserObject.nBooster_Incer_ink);
            // The ink booster adds a bar of 10.
            Assert.Equal(10f, UI.slider_ink_Booster.value);
            // An 8-unit line from -3 to 5 leaves the main bar at 100, so the line's cost is not
            // taken from the main ink here.
            Play("down -3 -2", "move -1 -2", "move 1 -2", "move 3 -2", "move 5 -2", "up 5 -2");
            Assert.Equal(100f, UI.slider_Ink.value);
            Assert.Equal("20%", UI.txtPercent_ink_Booster.text);
            // The timer booster sets the time scale to 0.5, and five seconds later it is 1.25.
            Play("click UIManager.Button_DecreaseClock", "click UIManager.Button_DecreaseClock", "wait 1");
            Assert.Equal(2, UserObject.nBooster_Reduce_time);
            Assert.Equal(0.5f, Time.timeScale);
            Assert.True(UI.imgDecreaseClock.gameObject.activeSelf);
            Play("wait 5");
            Assert.Equal(1.25f, Time.timeScale);
            // The stock is saved as well: 1 ink booster and 2 timer boosters are left.
            Assert.Equal(1, UtilsGame.GetItemBooster(UtilsGame.KEY_BOOSTER_INK));
            Assert.Equal(2, UtilsGame.GetItemBooster(UtilsGame.KEY_BOOSTER_TIMER));
            // A replay before the countdown ends: the new attempt can use the timer again.
            Play("click UIManager.Button_DecreaseClock", "click UIManager.Button_ReLoadLevel_UI", "wait 2", "click UIManager.Button_DecreaseClock");
            Assert.Equal(0, UserObject.nBooster_Reduce_time);
            Assert.Equal(0.5f, Time.timeScale);
        }

        [Fact]
        public void TheCutBoosterMakesOneCutFree()
        {
            // One cut booster is in stock, and the second click within the attempt spends nothing.
            UserObject.nBooster_Incer_cut = 1;
            player.Start();
            Play("load PlayGame_Mode2", "wait 1", "click UIManager.Button_Increase_Cut", "click UIManager.Button_Increase_Cut");
            Assert.Equal(0, UserObject.nBooster_Incer_cut);
            Assert.Equal("+0/1", UI.txtNumCut_Increase.text);
            // The slicer reports each cut to GameManager.Increase_NumCut.
            GameManager.instance.Increase_NumCut(new List<VectorCut>());
            Assert.Equal("0/3", UI.txtNumCut.text);
            Assert.Equal("+1/1", UI.txtNumCut_Increase.text);
            GameManager.instance.Increase_NumCut(new List<VectorCut>());
            Assert.Equal("1/3", UI.txtNumCut.text);
        }

        [Fact]
        public void ReplayRewindsReloadsTheLevelWithoutTheLinesAndUnblocksTheInput()
        {
            Level(1);
            Drag(10);
            // Kept to check that the reload creates a new level object.
            GameObject level = GameManager.instance.levelCreate_Controller.gameObject;
            Play("click UIManager.Button_ReLoadLevel_UI");
            // startReTime is true while the rewind runs and turns false once it ends.
            Assert.True(GameManager.instance.startReTime);
            Play("wait 1");
            Assert.False(GameManager.instance.startReTime);
            Assert.NotEqual(level, GameManager.instance.levelCreate_Controller.gameObject);
            Assert.Equal(0, Lines());
            Assert.Equal(100f, UI.slider_Ink.value);
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
            // Input works again: a new 5-unit line leaves 95 ink.
            Drag(5);
            Assert.Equal(1, Lines());
            Assert.Equal(95f, UI.slider_Ink.value);
        }

        [Fact]
        public void NextLevelHomeAndMapButtons()
        {
            Level(1);
            // Next level loads level 2 with the win panel hidden, and the map and home buttons
            // then load their scenes.
            Play("contact Dog Cat", "wait 4", "click UIManager.Button_NextLevel", "wait 1");
            Assert.Equal("LV: 02", UI.txtLevel.text);
            Assert.Equal(0f, UI.canvasGroup_pnWin.alpha);
            Play("click UIManager.Button_MapLevel", "wait 1");
            Assert.Equal("ScreenMap", Engine.ActiveScene);
            Play("click UIMapManager.Button_Level 1", "wait 1", "click UIManager.Button_Home_UI", "wait 1");
            Assert.Equal("ScreenHome", Engine.ActiveScene);
        }

        [Fact]
        public void TheFirstDropIsLoggedAsAFirstPlayOnlyOnceALevel()
        {
            Level(1);
            Drag(5);
            Play("contact Dog Cat", "wait 4", "click UIManager.Button_ReLoadLevel_Win", "wait 1");
            // Only events logged after this point are checked, so the first-play event from the
            // first attempt is ignored.
            int logged = FirebaseAnalytics.Events.Count;
            Drag(5);
            Assert.DoesNotContain(FirebaseAnalytics.Events.Skip(logged), e => e.Name.Contains("TIME_FIRST_PLAY"));
        }
    }
}
