/*
 * Loads each play mode scene after a start and checks what the level UI, GameManager.instance and
 * the static UtilsGame.type_mode hold one second later.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayTests : GameTest
    {
        [Fact]
        public void DrawLevelLoadsWithFullInkAndThreeStars()
        {
            player.Start();
            Play("load PlayGame_Mode1", "wait 1");
            UIManager ui = Find<UIManager>();
            Assert.Equal("LV: 01", ui.txtLevel.text);
            // Full ink is checked against the slider's own maxValue, so the test holds whatever
            // maximum the level sets.
            Assert.Equal(ui.slider_Ink.maxValue, ui.slider_Ink.value);
            Assert.True(ui.objStar_1.gameObject.activeSelf && ui.objStar_2.gameObject.activeSelf && ui.objStar_3.gameObject.activeSelf);
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
            Assert.Equal(UtilsGame.TYPE_MODE.TYPE_DRAW, UtilsGame.type_mode);
        }

        [Fact]
        public void CutLevelLoadsWithItsCutCount()
        {
            player.Start();
            Play("load PlayGame_Mode2", "wait 1");
            // The cut counter starts at 0 against this level's 3.
            Assert.Equal("0/3", Find<UIManager>().txtNumCut.text);
            Assert.Equal(UtilsGame.TYPE_MODE.TYPE_CUT, UtilsGame.type_mode);
            Assert.NotNull(GameManager.instance.level_Cut);
        }
    }
}
