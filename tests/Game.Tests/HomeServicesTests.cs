/*
 * Checks the home screen, the map and the settings together with the game's services: sign-in,
 * analytics, remote config, notifications, the rate dialog and external links. Output captures
 * what the game writes to the console while host commands run, so the tests can assert on the log
 * lines. Each test starts the player itself before it loads a scene.
 */
using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Firebase.Analytics;
using SignIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HomeServicesTests : GameTest
    {
        /// <summary>Runs host commands and returns what the game printed meanwhile.</summary>
        string Output(params string[] lines)
        {
            // The previous writer is restored in finally, even when Play fails an assertion, so
            // later console output still goes to it.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Play(lines);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void MapOpensLevelsInItsModeTheSettingsAndHome()
        {
            player.Start();
            // Marks the first-level tutorial step as done, so the mode buttons open the map
            // instead of level 1.
            UtilsGame.SetTutorial_After_Intro(1);
            // Drawing mode opens level 1 in PlayGame_Mode1, and cut mode opens level 2 in
            // PlayGame_Mode2.
            foreach (var (button, level, scene) in new[] { ("ClickDrawing Mode_Draw", 1, "PlayGame_Mode1"), ("ClickLove Mode_Cut", 2, "PlayGame_Mode2") })
            {
                Play("load ScreenHome", "wait 1", "click UIHomeManager." + button, "wait 2", "click UIMapManager.Button_Level " + level, "wait 1");
                Assert.Equal(scene, Engine.ActiveScene);
                Assert.Equal("LV: 0" + level, Find<UIManager>().txtLevel.text);
            }
            Play("load ScreenMap", "wait 1", "click UIMapManager.Setting", "wait 1");
            Assert.True(Find<UIMapManager>().setting.gameObject.activeSelf);
            Play("click UIMapManager.BackToHome", "wait 1");
            Assert.Equal("ScreenHome", Engine.ActiveScene);
        }

        [Fact]
        public void SettingsSaveAndApplySoundMusicAndTutorial()
        {
            // The value 30 is saved both through UtilsGame and under the per-app keys before the
            // start, and it is applied as volume 0.3.
            UtilsGame.setSound(30);
            UtilsGame.setMusic(30);
            PlayerPrefs.SetInt("onSound_" + Application.identifier, 30);
            PlayerPrefs.SetInt("onMusic_" + Application.identifier, 30);
            player.Start();
            Assert.Equal(0.3f, MusicManager.Instance._MusicSource.volume);
            Assert.All(SoundManager.Instance._SoundSource, source => Assert.Equal(0.3f, source.volume));
            Play("load ScreenHome", "wait 3", "click UIHomeManager.ClickSetting", "wait 1");
            SettingDialog setting = Find<SettingDialog>();
            Assert.Equal(30, setting.sliderSound.value);

            // The sound slider at 0 mutes every sound source, the music toggle mutes the music and
            // stores 0, and the tutorial toggle turns the tutorial off.
            Play("set sliderSound 0", "set tg_Music true", "set toggleTutourial false");
            Assert.Equal(0, UtilsGame.Sound());
            Assert.All(SoundManager.Instance._SoundSource, source => Assert.True(source.mute));
            Assert.Equal(0, UtilsGame.Music());
            Assert.True(MusicManager.Instance._MusicSource.mute);
            Assert.False(UtilsGame.GetTutorial());
            // dragged up from 0: the level chosen is kept and the mute toggle goes off
            Play("set sliderSound 40", "set sliderMusic 55");
            Assert.Equal(40, UtilsGame.Sound());
            Assert.Equal(55, UtilsGame.Music());
            Assert.False(setting.tg_Sound.isOn || setting.tg_Music.isOn);
            Play("set sliderSound 0", "set tg_Music true");

            // Closing the dialog prints an interstitial line. Reopening the settings plays no
            // sound, since sound is at 0.
            AudioSource.Played.Clear();
            Assert.Contains("interstitial", Output("click SettingDialog/DialogManager.CloseDialog", "wait 1", "click UIHomeManager.ClickSetting"));
            Assert.Empty(AudioSource.Played);
            // Turning the music toggle off restores music at 100 and unmutes it.
            Play("wait 1", "set tg_Music false");
            Assert.Equal(100, UtilsGame.Music());
            Assert.False(MusicManager.Instance._MusicSource.mute);
        }

        [Fact]
        public void SignInFailsOnTheStandInAndPaysOnceForATestUser()
        {
            player.Start();
            // Sign-in fails within seven seconds. The leaderboard button then logs the failure and
            // the leaderboard is not shown.
            Assert.Contains("Failed to sign in with Google Play Games.", Output("load ScreenHome", "wait 7"));
            string leaderboard = Output("click UIHomeManager.ClickLeaderBoard");
            Assert.Contains("LOGIN THAT BAI", leaderboard);
            Assert.DoesNotContain("leaderboard shown", leaderboard);

            UIHomeManager home = Find<UIHomeManager>();
            Play("click UIHomeManager.LoginFacebook btn_loginFace");
            Assert.Equal("Sorry, you login failed!", home.messengerWaiting.txtMessenger.text);
            try
            {
                SignInService.TestUser = new SignInUser("7", "Mai", "https://avatar.example/7.png");
                // Two logins with the test user take the coins from 500 to 1500 only once, and
                // home shows the coins and the user's name.
                Play("click UIHomeManager.LoginFacebook btn_loginFace", "wait 2", "click UIHomeManager.LoginFacebook btn_loginFace", "wait 2");
                Assert.Equal(1500, UtilsGame.GetUserCoin());
                Assert.Equal("1500", home.textEmpties[0].txt_coin.text);
                Assert.Equal("Mai", home.txt_name.text);
            }
            finally
            {
                // Cleared in finally, so the test user stays set for no later step.
                SignInService.TestUser = null;
            }
        }

        [Fact]
        public void ServicesScheduleRemindersLogAnalyticsCountFramesAndOpenTheRateDialogAndLinks()
        {
            player.Start();
            string start = Output("load ScreenHome", "wait 3");
            // Activation logs TIMER_CONFIG with the ad timer value, and a fetch is logged as well.
            Assert.Matches(@"(?s)\[RemoteConfig\] activate.*TIMER_CONFIG :" + AdsManager.timerAds, start);
            Assert.Contains("[RemoteConfig] fetch", start);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, FirebaseAnalytics.UserId);
            Assert.NotEmpty(NotificationManager.Scheduled);
            // Each reminder's due time, which is now plus its delay with 30 seconds added, must
            // fall in hour 9 or hour 20.
            Assert.All(NotificationManager.Scheduled, n =>
            {
                DateTime at = DateTime.Now + n.Delay;
                Assert.Contains(at.AddSeconds(30).Hour, new[] { 9, 20 });
            });
            Assert.Equal("Screen_Home", FirebaseAnalytics.CurrentScreen);
            Play("click UIHomeManager.ShowSpin 1");
            // The spin button logs Screen_Spin with Click=1.
            Assert.Equal("Screen_Spin Click=1", FirebaseAnalytics.Events.Last().ToString());
            Assert.Equal("FPS: 60", Named("FPSCounter").GetComponent<UnityEngine.UI.Text>().text);

            UIHomeManager home = Find<UIHomeManager>();
            // On home, Escape opens the rate dialog and a second Escape closes it.
            Play("key Escape", "wait 1");
            Assert.True(home.rateGameDialog.activeSelf);
            Play("key Escape", "wait 1");
            Assert.False(home.rateGameDialog.activeSelf);

            // The three buttons open the terms, privacy and store pages, in that order.
            Play("click UIHomeManager.OpenTeamsOfServies", "click UIHomeManager.OpenPrivacyPolicy", "click UIHomeManager.OpenRate");
            Assert.Equal(new[] { "https://studio.example/terms-of-service/", "https://studio.example/privacy-policy/", "http://play.google.com/store/apps/details?id=" + Application.identifier }, Application.OpenedUrls);
        }
    }
}
