/*
 * Checks the home screen on a first start and across days: the default coins, stars, spins and
 * skins, the terms prompt, the daily bonus with the missions it resets, and where each mode button
 * leads. Each test starts the player, sets any saved values it needs, and then loads ScreenHome.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HomeTests : GameTest
    {
        [Fact]
        public void FirstStartShowsTheDefaultCoinsStarsFreeSpinAndTheTerms()
        {
            player.Start();
            Play("load ScreenHome", "wait 3");
            UIHomeManager home = Find<UIHomeManager>();
            // A first start shows 500 in every coin text, 0 of 3600 stars and one free spin, with
            // the terms shown.
            Assert.All(home.textEmpties, coin => Assert.Equal("500", coin.txt_coin.text));
            Assert.Equal("0/3600", home.txt_starUser.text);
            Assert.Equal("1", home.txt_noti_spin.text);
            Assert.True(home.teamsOfServies.activeSelf);
            Assert.Equal(UserObject.SHOP_VALUE.CAT_00, UserObject.type_cat);
            Assert.Equal(UserObject.SHOP_VALUE.PIE_00, UserObject.type_skill_pie);
            Assert.True(MusicManager.Instance._MusicSource.isPlaying);

            // Accepting the terms is saved, so a later home load skips them.
            Play("click UIHomeManager.AcceptTeamsOfServies", "click TermsDialog/DialogManager.CloseDialog", "wait 1");
            Assert.False(home.teamsOfServies.activeSelf);
            Assert.True(UtilsGame.isTeamOfServies());
            Play("load ScreenHome", "wait 3");
            Assert.False(Find<UIHomeManager>().teamsOfServies.activeSelf);
        }

        [Fact]
        public void NewDayOpensTheDailyBonusAndResetsTheMissionsAndTheSameDayShowsReachedMissions()
        {
            player.Start();
            // With the install flag set and a mission count of 7, a new day opens the bonus, gives
            // 2 free spins, resets the count to 0 and stores today's day of the year.
            UtilsGame.setInstall(true);
            UtilsGame.setValueMission(UtilsGame.id_level_mission_count, 7);
            Play("load ScreenHome", "wait 3");
            UIHomeManager home = Find<UIHomeManager>();
            Assert.True(home.bonusDialog.activeSelf);
            Assert.Equal("2", home.txt_noti_spin.text);
            Assert.Equal(2, UtilsGame.GetSpinFree());
            Assert.Equal(0, UtilsGame.getValueMission(UtilsGame.id_level_mission_count));
            Assert.Equal(DateTime.Today.DayOfYear, UtilsGame.getDayMission());

            // Later the same day, reaching the first lucky-spin mission goal shows one mission
            // notification and no bonus.
            UtilsGame.setValueMission(UtilsGame.id_lucky_spin_mission, UtilsGame.mission_04[0]);
            Play("load ScreenHome", "wait 3");
            home = Find<UIHomeManager>();
            Assert.False(home.bonusDialog.activeSelf);
            Assert.True(home.root_Noti_Mission.activeSelf);
            Assert.Equal("1", home.txt_Noti_Mission.text);
        }

        [Fact]
        public void ModeButtonsOpenTheFirstLevelOnceThenTheMapInTheirMode()
        {
            player.Start();
            // The first drawing press opens level 1 directly and records the tutorial step; after
            // that the cut button opens the map set to cut mode.
            Play("load ScreenHome", "wait 1", "click UIHomeManager.ClickDrawing Mode_Draw", "wait 2");
            Assert.Equal("PlayGame_Mode1", Engine.ActiveScene);
            Assert.Equal("LV: 01", Find<UIManager>().txtLevel.text);
            Assert.Equal(1, UtilsGame.GetTutorial_After_Intro());

            Play("load ScreenHome", "wait 1", "click UIHomeManager.ClickLove Mode_Cut", "wait 2");
            Assert.Equal("ScreenMap", Engine.ActiveScene);
            Assert.Equal(UtilsGame.TYPE_MODE.TYPE_CUT, UtilsGame.type_mode);
        }
    }
}
