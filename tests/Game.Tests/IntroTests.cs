/*
 * Clicks through the intro pages with scripted Play commands and checks which button shows, where
 * each page sits after its slide, the click sound and the switch to the home scene.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class IntroTests : GameTest
    {
        [Fact]
        public void NextSlidesThePagesAndSkipOnTheLastPageLoadsHome()
        {
            player.Start();
            IntroManager intro = Find<IntroManager>();
            Assert.True(intro.btn_next.gameObject.activeSelf);
            Assert.False(intro.btn_skip.gameObject.activeSelf);
            // The second page starts off screen at x = 2200; one Next slides both pages left by
            // 2200, so page 0 ends at -2200 and page 1 at 0.
            Assert.Equal(2200, intro.mPage[1].rectTransform.anchoredPosition.x);

            Play("click IntroManager.NextPage", "wait 1");
            Assert.Equal(-2200, intro.mPage[0].rectTransform.anchoredPosition.x, 3);
            Assert.Equal(0, intro.mPage[1].rectTransform.anchoredPosition.x, 3);
            Assert.Contains("CLICK", AudioSource.Played);

            Play("click IntroManager.NextPage", "wait 1");
            Assert.False(intro.btn_next.gameObject.activeSelf);
            Assert.True(intro.btn_skip.gameObject.activeSelf);

            Play("click IntroManager.Skip", "wait 1");
            Assert.Equal(1, intro.loadingScene.alpha);
            Assert.Equal("ScreenHome", Engine.ActiveScene);
        }
    }
}
