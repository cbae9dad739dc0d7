/*
 * Drives the game through scripted Play commands and checks scene objects and saved tutorial flags
 * afterwards. AcceptedHome starts the player, loads the home screen and accepts the terms, giving
 * most tests a shared starting point. The tests cover the hand that moves between modes after the
 * intro, the spin-then-shop tutorial, skipping it, quitting it, and the tutorial canvases inside
 * draw and cut levels.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests : GameTest
    {
        /// <summary>A first home start with the terms accepted.</summary>
        UIHomeManager AcceptedHome()
        {
            player.Start();
            Play("load ScreenHome", "wait 3", "click UIHomeManager.AcceptTeamsOfServies");
            return Find<UIHomeManager>();
        }

        [Fact]
        public void AfterTheIntroTheHandMovesBetweenTheModesUntilOneIsChosenAndNeverAgain()
        {
            // Waits add up, so the hand is checked at 1.25, 2.25 and 5.25 seconds: on Mode_Draw
            // with that button scaled above 1, then on Mode_Cut, then back on Mode_Draw.
            TutorialAfterIntro tutorial = AcceptedHome().tutorialAfterIntro;
            Play("wait 1.25");
            Assert.Equal("Mode_Draw", tutorial.objHand.transform.parent.name);
            Assert.True(tutorial.obj_Mode_Draw.localScale.x > 1f);
            Play("wait 1");
            Assert.Equal("Mode_Cut", tutorial.objHand.transform.parent.name);
            Play("wait 3");
            Assert.Equal("Mode_Draw", tutorial.objHand.transform.parent.name);

            // Choosing a mode hides the hand and ends the tutorial at once; after 3 seconds the
            // draw scene is active and the saved flag reads 1.
            Play("click UIHomeManager.ClickDrawing Mode_Draw");
            Assert.False(tutorial.objHand.activeSelf);
            Assert.Equal(StateTutorial.End, tutorial.stateTutorial);
            Play("wait 3");
            Assert.Equal("PlayGame_Mode1", Engine.ActiveScene);
            Assert.Equal(1, UtilsGame.GetTutorial_After_Intro());

            // Returning home with the flag saved keeps the intro tutorial object inactive, which
            // is the "never again" part.
            Play("load ScreenHome", "wait 1", "click UIHomeManager.AcceptTeamsOfServies", "wait 2");
            Assert.False(Find<UIHomeManager>().tutorialAfterIntro.gameObject.activeSelf);
        }

        [Fact]
        public void OpeningTheWheelThenTheShopMovesTheHighlightToTheSkinAndTheLastStepMarksTheTutorialDone()
        {
            UIHomeManager home = AcceptedHome();
            TutorialManager tutorial = home.tutorialManager;
            // The tutorial begins on the spin notification in its Start state.
            Assert.Equal("root_Noti_Spin", tutorial.objHand.transform.parent.name);
            Assert.Equal(StateTutorial.Start, tutorial.stateTutorial);

            // Opening the wheel moves the hand to the shop button and leaves root_Noti_Spin
            // parented under bottomHome.
            Play("click UIHomeManager.ShowSpin 1");
            Assert.Equal("btn_Shop", tutorial.objHand.transform.parent.name);
            Assert.Same(home.bottomHome, home.root_Noti_Spin.transform.parent);

            // Once the shop opens, the hand points at Shop_CAT_02 while btn_Shop is still found
            // under bottomHome.
            Play("click UIHomeManager.ClickShop", "wait 2");
            Assert.Equal("Shop_CAT_02", tutorial.objHand.transform.parent.name);
            Assert.NotNull(home.bottomHome.Find("btn_Shop"));
            Assert.Equal(-600f, tutorial.pnTutorial_Parent.GetComponentInChildren<ScrollSnapShop>().content.anchoredPosition.x);
            // After tab 3 is chosen, the skin table's scroll content also sits at x -600.
            Play("click ShopManager.SelectedTab 3", "wait 1");
            Assert.Equal(-600f, home.canvasRootShop.GetComponent<ShopManager>().TableSkin.GetComponent<ScrollSnapShop>().content.anchoredPosition.x);

            // Closing the wheel ends the tutorial, deactivates it and saves 1 under mode ALL, step
            // 1.
            Play("click UIHomeManager.ShowSpin 0");
            Assert.False(tutorial.gameObject.activeSelf);
            Assert.Equal(StateTutorial.End, tutorial.stateTutorial);
            Assert.Equal(1, UtilsGame.GetTutorialManager(UtilsGame.TYPE_MODE.ALL, 1));
        }

        [Fact]
        public void ATutorialWhoseSkinIsAlreadyChosenIsSkippedAndMarkedDone()
        {
            // CAT_02 is the item the shop step points at; with it already selected, accepting the
            // terms leaves the tutorial inactive and its flag saved.
            UtilsGame.SetItemSelected(UserObject.ROOT_SHOP_VALUE.CAT, UserObject.SHOP_VALUE.CAT_02);
            player.Start();
            Play("load ScreenHome", "wait 3", "click UIHomeManager.ClickShop", "wait 2", "click UIHomeManager.BackShopToHome", "wait 2",
                "click UIHomeManager.AcceptTeamsOfServies");
            Assert.False(Find<UIHomeManager>().tutorialManager.gameObject.activeSelf);
            Assert.Equal(1, UtilsGame.GetTutorialManager(UtilsGame.TYPE_MODE.ALL, 1));
        }

        [Fact]
        public void QuittingInTheMiddleMarksTheTutorialDone()
        {
            AcceptedHome();
            // Quitting one second into the tutorial still saves the done flag.
            Play("wait 1", "quit");
            Assert.Equal(1, UtilsGame.GetTutorialManager(UtilsGame.TYPE_MODE.ALL, 1));
        }

        [Fact]
        public void TheDrawLevelTutorialShowsOnANewLevelAndHidesWhenPaused()
        {
            player.Start();
            Play("load PlayGame_Mode1", "wait 1");
            GameObject canvas = GameManager.instance.levelCreate_Controller.canvasTutorail;
            Assert.True(canvas.activeInHierarchy);
            // The canvas starts active in the new level; the hint button click turns it off within
            // 0.1 seconds.
            Play("click UIManager.Button_Hint_UI", "wait 0.1");
            Assert.False(canvas.activeSelf);
        }

        [Fact]
        public void TheCutLevelTutorialHidesWhenLost()
        {
            player.Start();
            Play("load PlayGame_Mode2", "wait 1");
            GameObject canvas = GameManager.instance.level_Cut.canvasTutorail;
            Assert.True(canvas.activeInHierarchy);
            // The dog touching the ground turns the cut level's tutorial canvas off.
            Play("contact Dog Ground", "wait 0.1");
            Assert.False(canvas.activeSelf);
        }

        [Fact]
        public void ALevelWonBeforeShowsNoTutorial()
        {
            // The mode is set before 3 stars are stored for level 1, and the draw level then loads
            // with its tutorial canvas inactive.
            UtilsGame.type_mode = UtilsGame.TYPE_MODE.TYPE_DRAW;
            UtilsGame.SetStarForLevel(1, 3);
            player.Start();
            Play("load PlayGame_Mode1", "wait 1");
            Assert.False(GameManager.instance.levelCreate_Controller.canvasTutorail.activeSelf);
        }
    }
}
