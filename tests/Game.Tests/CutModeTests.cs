/*
 * These tests drive level scenes of PlayGame_Mode2 through scripted host commands (load, click,
 * pointer down, move and up, contact and wait) sent to the inherited Play. Each test restarts the
 * player and opens a level with StartLevel, then checks cuts on the rope and block against the
 * limit of three, the idle countdown that loses the level, stars, hazards, teleports, springs, the
 * hand punch and the conveyor. The results are read back from scene objects found by name or type,
 * from GameManager.instance and from the UI texts.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CutModeTests : GameTest
    {
        /// <summary>
        /// Each swipe is two world points written "x y|x y". The rope swipe runs along y = 3 from x
        /// = -4 to 0, and the block swipe runs along y = -1.5 from x = 0 to 4.
        /// </summary>
        const string AcrossRope = "-4 3|0 3", AcrossBlock = "0 -1.5|4 -1.5";

        /// <summary>The pointer pressed at one end, moved and released at the other.</summary>
        void Swipe(string line)
        {
            // For AcrossRope this plays "down -4 3", "move 0 3" and "up 0 3", then waits 0.2 s
            // before the caller asserts.
            string[] ends = line.Split('|');
            Play("down " + ends[0], "move " + ends[1], "up " + ends[1], "wait 0.2");
        }

        /// <summary>
        /// Level 1 is the scene as loaded, and any other level is reached by clicking its button on
        /// the map. The final wait lets the level run before the test acts, and the hand-punch test
        /// shortens it to 0.5 s to see the punch before it returns.
        /// </summary>
        void StartLevel(int level, string wait = "wait 1")
        {
            player.Start();
            Play("load PlayGame_Mode2");
            if (level > 1)
            {
                Play("load ScreenMap", "click UIMapManager.Button_Level " + level);
            }
            Play(wait);
        }

        static bool RopeBroken()
        {
            // Cutting any one of Link_1 to Link_3 disables its HingeJoint2D, and that is enough to
            // count the rope as broken.
            return Enumerable.Range(1, 3).Any(i => !Named("Link_" + i).GetComponent<HingeJoint2D>().enabled);
        }

        static LineRenderer[] CutLines()
        {
            // Only active objects that carry a LineCut_Controller are taken, so each cut that was
            // drawn yields one LineRenderer.
            return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.GetComponent<LineCut_Controller>() != null).Select(g => g.GetComponent<LineRenderer>()).ToArray();
        }

        [Fact]
        public void SwipeAcrossTheRopeBreaksItCountsACutAndDrawsItsLine()
        {
            StartLevel(1);
            Swipe(AcrossRope);
            // A tap on the block begins no cut, so it cuts and counts nothing.
            Play("down 2 -1.5", "up 2 -1.5", "wait 0.2");
            Assert.Equal("1/3", Find<UIManager>().txtNumCut.text);
            Assert.True(RopeBroken());
            Assert.True(GameManager.instance.firstDraw);
            LineRenderer line = Assert.Single(CutLines());
            Assert.Equal(new Vector3(-4, 3, 0), line.GetPosition(0));
            Assert.Equal(new Vector3(0, 3, 0), line.GetPosition(1));
        }

        [Fact]
        public void SwipeAcrossTheBlockCutsItInTwoPushedAlongTheCut()
        {
            StartLevel(1);
            Swipe(AcrossBlock);
            Assert.Equal("1/3", Find<UIManager>().txtNumCut.text);
            Assert.DoesNotContain(Engine.LiveObjects(), g => g.name == "Block");
            foreach (string piece in new[] { "Block_piece1", "Block_piece2" })
            {
                // Both pieces get the same force of (50, 0), pointing along +x, the direction of
                // the swipe.
                Assert.Equal(new Vector2(50, 0), Named(piece).GetComponent<Rigidbody2D>().forceApplied);
            }
            LineRenderer line = Assert.Single(CutLines());
            // The drawn line runs only from x = 1.5 to 2.5, not over the swipe's full span from 0
            // to 4.
            Assert.Equal(new Vector3(1.5f, -1.5f, 0), line.GetPosition(0));
            Assert.Equal(new Vector3(2.5f, -1.5f, 0), line.GetPosition(1));
        }

        [Fact]
        public void SwipeAcrossTheRopeAndTheBlockCountsOneCut()
        {
            StartLevel(1);
            // This diagonal from (-3, 3.5) to (3, -2.5) crosses both the rope and the block, yet
            // it counts one cut and plays one CUT sound.
            Swipe("-3 3.5|3 -2.5");
            Assert.True(RopeBroken());
            Assert.NotNull(Named("Block_piece1"));
            Assert.Equal(1, GameManager.instance.numCut_Cur);
            Assert.Equal("1/3", Find<UIManager>().txtNumCut.text);
            Assert.Single(AudioSource.Played, "CUT");
        }

        [Fact]
        public void NoCutIsTakenOnceTheLimitIsReached()
        {
            StartLevel(1);
            Swipe(AcrossRope);
            Swipe(AcrossRope);
            Swipe(AcrossRope);
            // With the limit of 3 used up, this fourth swipe leaves the counter at 3/3 and the
            // block whole.
            Swipe(AcrossBlock);
            Assert.Equal("3/3", Find<UIManager>().txtNumCut.text);
            Assert.True(Named("Block").activeInHierarchy);
        }

        [Fact]
        public void IdlePetsLoseTenSecondsAfterTheLastCut()
        {
            StartLevel(1);
            Swipe(AcrossRope);
            Swipe(AcrossRope);
            Swipe(AcrossRope);
            // Game time runs 1.25 times the waits: the pets count as idle 2 s after the last cut, and the
            // level is lost 10 s later.
            Play("wait 2");
            Assert.True(GameManager.instance.isStart_TimeCountDown_GameOver);
            Play("wait 7");
            // Nine seconds of waits, plus the 0.2 s after the last swipe, give about 11.5 s of
            // game time, short of the 12 s (2 idle plus 10). The next 1 s wait passes it.
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
            Play("wait 1");
            Assert.Equal(StateGame.GameOver, GameManager.instance.stateGame);
        }

        [Fact]
        public void APetTeleportedDuringTheIdleCountdownPutsTheLossOffUntilAllRestAgain()
        {
            StartLevel(2);
            for (int i = 0; i < 4; i++)
            {
                Swipe(AcrossRope);
            }
            // The cat is back from the exit, not yet resting, when the countdown ends; a new one
            // starts once it rests.
            Play("wait 8", "contact Cat Teleport_In", "wait 2");
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
            Play("wait 9");
            Assert.Equal(StateGame.GameOver, GameManager.instance.stateGame);
        }

        [Fact]
        public void AReplayDuringTheIdleCountdownDropsIt()
        {
            StartLevel(1);
            Swipe(AcrossRope);
            Swipe(AcrossRope);
            Swipe(AcrossRope);
            // Without the replay, 12 s of waits (15 s of game time) would pass the 12 s countdown.
            // The counter reset to 0/3 shows that the level started over.
            Play("wait 6", "click GameManager.RePlay", "wait 6");
            Assert.Equal(StateGame.Start, GameManager.instance.stateGame);
            Assert.Equal("0/3", Find<UIManager>().txtNumCut.text);
        }

        [Fact]
        public void AWinDuringTheIdleCountdownCancelsTheLoss()
        {
            StartLevel(1);
            Swipe(AcrossRope);
            Swipe(AcrossRope);
            Swipe(AcrossRope);
            Play("wait 2", "contact Dog Cat", "wait 10");
            // The countdown flag stays set, but the win reached during it stands after the 10 s
            // that would otherwise lose the level.
            Assert.True(GameManager.instance.isStart_TimeCountDown_GameOver);
            Assert.Equal(StateGame.Win, GameManager.instance.stateGame);
        }

        [Fact]
        public void AStarTouchedFliesToTheCounterAndRaisesTheStars()
        {
            StartLevel(2);
            Play("contact Dog Star", "wait 3");
            Assert.Equal("1/1", Find<UIManager>().txtNumStar.text);
            Assert.False(Named("Star").activeSelf);
            // The star counts once it is inactive and has flown to within 0.1 of the counter's
            // target.
            Assert.True(Vector2.Distance(GameManager.instance.targetStar.position, Named("Star").transform.position) < 0.1f);
            // Every star taken within the cut limit: the win shows three stars.
            Play("contact Dog Cat", "wait 4");
            Assert.All(Find<UIManager>().starFxController_Win.stars, s => Assert.True(s.activeSelf));
        }

        [Theory]
        [InlineData("Laser")]
        [InlineData("Saw")]
        [InlineData("Fire")]
        [InlineData("Thorn")]
        public void AHazardTouchedByAPetLosesTheLevel(string hazard)
        {
            StartLevel(2);
            // A contact loses the level within 0.1 s, for each of the four hazards.
            Play("contact Dog " + hazard, "wait 0.1");
            Assert.Equal(StateGame.GameOver, GameManager.instance.stateGame);
        }

        [Fact]
        public void ATeleportMovesThePetToItsExit()
        {
            StartLevel(2);
            // The dog enters before the cat has come out: both reach the exit.
            Play("contact Cat Teleport_In", "contact Dog Teleport_In", "wait 1");
            foreach (Transform pet in new[] { Named("Cat").transform, Named("Dog").transform })
            {
                Assert.True(pet.gameObject.activeInHierarchy);
                // The pets must arrive exactly at the exit's position, with their scale back at
                // one.
                Assert.Equal(Named("Teleport_Out").transform.position, pet.position);
                Assert.Equal(Vector3.one, pet.localScale);
            }
        }

        [Fact]
        public void ASpringPushesUpAfterItsAnimation()
        {
            StartLevel(2);
            Rigidbody2D cat = Named("Cat").GetComponent<Rigidbody2D>();
            Play("contact Cat Spring", "wait 0.5");
            // For 0.5 s after the contact the spring adds no force, and once its animation ends
            // the force is 300 upward.
            Assert.Equal(Vector2.zero, cat.forceApplied);
            Play("wait 1");
            Assert.Equal(Vector2.up * 300, cat.forceApplied);
        }

        [Fact]
        public void TheHandPunchStrikesReturnsAndKnocksThePetAway()
        {
            StartLevel(2, "wait 0.5");
            Item_HandPunch_Controller punch = Find<Item_HandPunch_Controller>();
            // At 0.5 s the target bone is struck out to (-10, 0), and one second later it is back
            // at the origin.
            Assert.Equal(new Vector2(-10, 0), punch.targetBone.GetLocalPosition());
            Play("wait 1");
            Assert.Equal(Vector2.zero, punch.targetBone.GetLocalPosition());
            Play("contact Dog Fist");
            // Touching the fist sets the dog's velocity directly, rather than adding a force.
            Assert.Equal(new Vector2(-100, 0), Named("Dog").GetComponent<Rigidbody2D>().velocity);
        }

        [Fact]
        public void TheConveyorAndItsWheelsRunAtTheirSpeed()
        {
            StartLevel(2);
            // The wheels are checked only for a change in their z angle within 0.1 s, not for
            // their rate.
            Assert.Equal(10, Named("Conveyor").GetComponent<SurfaceEffector2D>().speed);
            float before = Named("Wheel_1").transform.eulerAngles.z;
            Play("wait 0.1");
            Assert.NotEqual(before, Named("Wheel_1").transform.eulerAngles.z);
        }
    }
}
