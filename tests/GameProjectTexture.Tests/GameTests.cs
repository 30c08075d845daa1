/*
 * Each fact builds a Game, which resets the static Module1.State to 9 and shows the real Form1. It
 * then drives the form through its handlers, keys and timers, and checks Module1.State, private
 * ROpenGL fields and label texts. The states seen are 9 title, 1 stage select, 2 ready, 3 play, 6
 * pause, 4 and 14 tally, 5 miss, 15 time up, 8 game over and 16 all clear.
 */
using System.Windows.Forms;
using Xunit;

namespace GameProjectTexture.Tests
{
	public class GameTests
	{
		[Fact]
		public void TitleIsDrawnWithGlAndEndClosesTheWindow()
		{
			using (Game game = new Game())
			{
				Assert.True((bool)Game.Field(game.Form, "OpenGLRunning"));
				game.Tick();
				Assert.Equal(9, Module1.State);
				Assert.True(game.Control("button1").Visible && game.Control("button2").Visible);
				// Entering state 9 on the first frame sets life to 3.
				Assert.Equal(3, game.Display.life);
				game.Call("button2_Click");
				Assert.True(game.Form.IsDisposed);
			}
		}

		[Fact]
		public void StartThenEnterChoosesTheOnlyUnlockedStage()
		{
			using (Game game = new Game())
			{
				game.Tick();
				game.Call("button1_Click");
				game.Tick();
				Assert.Equal(1, Module1.State);
				Assert.False(game.Control("button1").Visible);
				// With clearNum 0 the cap is min(0 + 1, 4) = 1, so Right stays on stage 1.
				game.Key(Keys.Right);
				game.Key(Keys.Enter);
				game.Tick();
				Assert.Equal(2, Module1.State);
				Assert.Equal(1, game.Get("num"));
				Assert.Equal("STAGE NUMBER　：　1-1", game.Control("StageNumber").Text);
				Assert.Equal("TARGET SCORE　：　600", game.Control("TargetScore").Text);
				Assert.Equal("TIME　：　60", game.Control("label1").Text);
				Assert.True(game.Control("label1").Visible);
			}
		}

		[Fact]
		public void StageSelectMovesOnlyWithinTheUnlockedStages()
		{
			using (Game game = new Game())
			{
				game.Tick();
				game.Call("button1_Click");
				// With clearNum 1 the cap on num is 2 and the floor is 1, and A is not a handled
				// key.
				game.Set("clearNum", 1);
				game.Key(Keys.Down);
				game.Key(Keys.Right);
				Assert.Equal(2, game.Get("num"));
				game.Key(Keys.Up);
				game.Key(Keys.Left);
				Assert.Equal(1, game.Get("num"));
				game.Key(Keys.A);
				Assert.Equal(1, Module1.State);
			}
		}

		[Fact]
		public void TurningTheBoardLeadsTheDragonThroughCoinsToTheGoal()
		{
			using (Game game = new Game())
			{
				game.Start(1);
				// From (3,5) the dragon falls left to (2,5), down over the 'o' to (2,1), right to
				// (3,1), up onto the 'O' and right into 'G' at (4,2).
				game.PlayToGoal();
				Assert.Equal(4, Module1.State);
				Assert.Equal(1, game.Display.getSmall);
				Assert.True(Module1.getBigCoin);
				Assert.True(((Timer)Game.Field(game.Form, "timer3")).Enabled);
			}
		}

		[Fact]
		public void ASpikeTakesOneLifeAndSendsTheDragonBackUntilAMiss()
		{
			using (Game game = new Game())
			{
				game.Start(4);
				// Stage 2-2's spike sits just below the start (3,5), so each fall onto it costs a
				// dragon life and resets the dragon, and the third such fall is the miss.
				game.Tick(5);
				Assert.Equal("LIFE　：　2", game.Control("Life").Text);
				Assert.Equal(3, game.Get("dragonX"));
				Assert.Equal(5, game.Get("dragonY"));
				Assert.Equal(3, Module1.State);
				game.Tick(10);
				Assert.Equal(5, Module1.State);
			}
		}

		[Fact]
		public void TheBossLosesALifeEachHitAndIsBeatenAtNone()
		{
			using (Game game = new Game())
			{
				game.Start(2);
				Assert.Equal(3, game.Display.bossLife);
				game.Key(Keys.Left);
				// Turned twice, the dragon rests on (4,3); each Right sends it into the boss at
				// (3,3), which costs a boss life and resets the dragon, and Left brings it back.
				game.Turn(Keys.Left, 3);
				foreach (int bossLife in new int[] { 2, 1, 0 })
				{
					game.Turn(Keys.Right, 2);
					Assert.Equal(bossLife, game.Display.bossLife);
					game.Turn(Keys.Left, 2);
				}
				Assert.Equal(4, Module1.State);
			}
		}

		[Fact]
		public void TheClockCountsOnlyInPlayAndRunsOutAtTheLimit()
		{
			using (Game game = new Game())
			{
				game.Tick();
				game.Call("button1_Click");
				game.Tick();
				// countTime adds only in state 3, so this second counts nothing.
				game.Call("timer1_Tick");
				Assert.Equal(0, game.Get("clearTime"));
				game.Start(1);
				game.Seconds(59);
				game.Tick();
				Assert.Equal(3, Module1.State);
				// 60 - 59 = 1 second is left, and the sixtieth second reaches the limit and gives
				// state 15.
				Assert.Equal("TIME　：　1", game.Control("label1").Text);
				game.Seconds(1);
				Assert.Equal(15, Module1.State);
			}
		}

		[Fact]
		public void PauseStopsClockAndBoardAndEachButtonLeadsOn()
		{
			using (Game game = new Game())
			{
				game.Start(1);
				game.Seconds(2);
				game.Key(Keys.Left);
				game.Call("OnStop");
				Assert.Equal(6, Module1.State);
				Assert.True(game.Control("RESTART").Visible && game.Control("RETRY").Visible && game.Control("ToSTAGE").Visible);
				// Pause freezes both board and clock, but the Left keyed before the pause still
				// holds, so after RESTART one fall moves the dragon from x 3 to 2.
				game.Key(Keys.Right);
				game.Tick(20);
				game.Seconds(5);
				Assert.Equal(3, game.Get("dragonX"));
				Assert.Equal(2, game.Get("clearTime"));
				game.Call("RESTART_Click");
				Assert.False(game.Control("RESTART").Visible);
				game.Tick(5);
				game.Seconds(1);
				Assert.Equal(3, Module1.State);
				Assert.Equal(2, game.Get("dragonX"));
				Assert.Equal(3, game.Get("clearTime"));
				game.Call("OnStop");
				game.Call("RETRY_Click");
				game.Tick();
				Assert.Equal(2, Module1.State);
				Assert.Equal(3, game.Get("dragonX"));
				Assert.Equal(0, game.Get("clearTime"));
				Assert.Equal(3, game.Display.life);
				game.Set("edTime", System.Environment.TickCount - 1000);
				game.Tick();
				game.Call("OnStop");
				game.Call("ToSTAGE_Click");
				game.Tick();
				Assert.Equal(1, Module1.State);
				Assert.False(game.Control("ToSTAGE").Visible);
			}
		}

		[Fact]
		public void AClearIsTalliedAndUnlocksTheNextStageOnlyAtItsTarget()
		{
			using (Game game = new Game())
			{
				game.Start(1);
				game.Seconds(30);
				game.PlayToGoal();
				game.Slow();
				game.Slow(3000);
				Assert.Equal(14, Module1.State);
				// (60 - 30) x 10 + 20 + 100 + 3 x 50 = 570, under the target 600.
				Assert.Equal(570, game.Get("total"));
				game.Key(Keys.Enter);
				game.Tick();
				// 570 is under 600, so clearNum stays 0 and num cannot move to 2.
				game.Key(Keys.Right);
				Assert.Equal(1, game.Get("num"));
				Assert.Equal("HIGH SCORE　：　570", game.Control("HighScore").Text);
				game.Start(1);
				game.Seconds(5);
				game.PlayToGoal();
				game.Slow();
				game.Slow(2500);
				Assert.Equal(4, Module1.State);
				// (60 - 5) x 10 = 550; the bonus is 0 because only one of stage 1's four small
				// coins was taken, and 820 reaches 600, which unlocks stage 2.
				Assert.Equal(new int[] { 550, 20, 100, 150, 0, 820 }, new int[] { game.Get("timeScore"), game.Get("smallCoinScore"), game.Get("bigCoinScore"), game.Get("lifeScore"), game.Get("bonusScore"), game.Get("total") });
				game.Slow(3000);
				game.Key(Keys.Enter);
				game.Tick();
				Assert.Equal(1, Module1.State);
				Assert.Equal("HIGH SCORE　：　820", game.Control("HighScore").Text);
				game.Key(Keys.Right);
				Assert.Equal(2, game.Get("num"));
			}
		}

		[Fact]
		public void ClearingTheLastStageAtItsTargetIsTheAllClear()
		{
			using (Game game = new Game())
			{
				game.Set("clearNum", 3);
				game.Start(4);
				// Each pair steps to (4,5) and then down into the boss at (4,4); three hits give
				// at least 450 + 150 = 600 against the target 500, so Enter on the last stage
				// gives 16.
				for (int hit = 0; hit < 3; hit++)
				{
					game.Turn(Keys.Right, 1);
					game.Turn(Keys.Left, 1);
				}
				game.Slow();
				game.Slow(3000);
				game.Key(Keys.Enter);
				Assert.Equal(16, Module1.State);
				game.Tick();
				game.Key(Keys.Enter);
				game.Tick();
				Assert.Equal(9, Module1.State);
			}
		}

		[Fact]
		public void AMissOrATimeUpTakesExactlyOneLifeAndRestartsTheStage()
		{
			using (Game game = new Game())
			{
				game.Start(4);
				game.Tick(15);
				// The first frame of state 5 takes one life, and the game moves on to state 2 only
				// after 1500 ms.
				game.Slow();
				game.Slow(1000);
				Assert.Equal(5, Module1.State);
				Assert.Equal(2, game.Display.life);
				game.Slow(1500);
				game.Tick();
				Assert.Equal(2, Module1.State);
				Assert.Equal(3, game.Display.dragonLife);
				game.Set("edTime", System.Environment.TickCount - 1000);
				game.Tick();
				// 45 seconds reaches stage 2-2's limit, a time up that takes the second life.
				game.Seconds(45);
				game.Tick();
				game.Slow(1000);
				Assert.Equal(15, Module1.State);
				Assert.Equal(1, game.Display.life);
				game.Slow(1500);
				Assert.Equal(2, Module1.State);
			}
		}

		[Fact]
		public void TheLastLifeLostIsGameOverAndEnterStartsANewGame()
		{
			using (Game game = new Game())
			{
				game.Start(4);
				// Each round loses a life to three spike falls, and at life 0 the miss leads to 8
				// instead of 2.
				for (int life = 2; life >= 0; life--)
				{
					game.Tick(15);
					game.Slow();
					game.Slow(1500);
					game.Tick();
					game.Set("edTime", System.Environment.TickCount - 1000);
					game.Tick();
				}
				Assert.Equal(8, Module1.State);
				game.Key(Keys.Enter);
				game.Tick();
				Assert.Equal(9, Module1.State);
				Assert.Equal(3, game.Display.life);
			}
		}
	}
}
