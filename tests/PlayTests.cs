using System;
using System.Threading;
using System.Windows.Forms;
using PINK;
using Xunit;

namespace PINK.Tests
{
	public class PlayTests
	{
		[Fact]
		public void PlayLoadsLevelTwoAndItsGreetingHoldsItUntilClosed()
		{
			using (Game game = new Game())
			{
				game.Play();
				Assert.Equal(2, GameVars.levelNumber);
				Assert.Equal(24, GameVars.currentMap.getRows());
				Assert.Equal(32, GameVars.currentMap.getColumns());
				Assert.Equal(2, GameVars.enemy.Length);
				Assert.Equal(2, GameVars.jewels.Length);
				Assert.Equal("Good Luck!", Game.Message(GameVars.currentDialog));
				float enemyX = GameVars.enemy[0].Position.X;
				Thread.Sleep(300);
				Assert.Equal(enemyX, GameVars.enemy[0].Position.X);
				game.Tap(Keys.Space);
				Assert.Null(GameVars.currentDialog);
				Game.WaitFor(() => GameVars.enemy[0].Position.X != enemyX);
				Assert.True(GameVars.soundPlay.Playing);
				Assert.False(GameVars.soundMenu.Playing);
			}
		}

		[Fact]
		public void ArrowsRunAndSpaceJumpsTwice()
		{
			using (Game game = new Game())
			{
				game.Play();
				game.Tap(Keys.Space);
				game.Key(Keys.Right, true);
				Game.WaitFor(() => GameVars.mainChar.Position.X > 120);
				game.Key(Keys.Right, false);
				Game.WaitFor(() => GameVars.mainChar.Velocity.X == 0);
				game.Tap(Keys.Space);
				Assert.True(GameVars.mainChar.Position.Y < 720);
				Assert.False(GameVars.mainChar.Status.PerformingDoubleJump);
				game.Tap(Keys.Space);
				Assert.True(GameVars.mainChar.Status.PerformingDoubleJump);
				Game.WaitFor(() => GameVars.mainChar.Position.Y == 720 && !GameVars.mainChar.Status.PerformingDoubleJump);
				game.Key(Keys.Left, true);
				Game.WaitFor(() => GameVars.mainChar.Position.X == 48);
				game.Key(Keys.Left, false);
			}
		}

		[Fact]
		public void ArrowsClimbLaddersAndStepOntoThemFromAbove()
		{
			using (Game game = new Game())
			{
				game.Play();
				game.Tap(Keys.Space);
				game.Place(6, 22);
				game.Key(Keys.Up, true);
				Game.WaitFor(() => GameVars.mainChar.Position.Y < 600);
				game.Key(Keys.Up, false);
				game.Place(6, 15);
				Thread.Sleep(300);
				Assert.Equal(496, GameVars.mainChar.Position.Y);
				game.Key(Keys.Down, true);
				Game.WaitFor(() => GameVars.mainChar.Position.Y > 600);
				game.Key(Keys.Down, false);
				Assert.Equal(208, GameVars.mainChar.Position.X);
			}
		}

		[Fact]
		public void EnemiesTurnAndKillPinsKillAndRRestarts()
		{
			using (Game game = new Game())
			{
				game.Play();
				game.Tap(Keys.Space);
				Character enemy = GameVars.enemy[0];
				float direction = Math.Sign(enemy.Velocity.X);
				Game.WaitFor(() => Math.Sign(enemy.Velocity.X) == -direction);
				game.Do(() => GameVars.mainChar.Position = enemy.Position);
				Game.WaitFor(() => !GameVars.mainChar.Status.Active);
				Game.WaitFor(() => GameVars.mainChar.Animation.LastMotionPlayed == MotionCodes.Dead);
				Game.WaitFor(() => GameVars.soundMenu.Playing && !GameVars.soundPlay.Playing);
				game.Tap(Keys.R);
				game.Tap(Keys.Space);
				Assert.True(GameVars.mainChar.Status.Active);
				Assert.Equal(80, GameVars.mainChar.Position.X);
				game.Place(18, 21);
				Game.WaitFor(() => !GameVars.mainChar.Status.Active);
			}
		}

		[Fact]
		public void TheExitNeedsEveryGemAndLeadsToTheNextLevel()
		{
			using (Game game = new Game())
			{
				game.Play();
				game.Tap(Keys.Space);
				game.Place(29, 22);
				game.Tap(Keys.Up);
				Assert.Equal("You cannot leave without all the pieces.", Game.Message(GameVars.currentDialog));
				game.Tap(Keys.Enter);
				Assert.Null(GameVars.currentDialog);
				game.Place(3, 15);
				game.Place(22, 22);
				Assert.Equal(2, GameVars.mainChar.Status.Score);
				game.Place(29, 22);
				game.Tap(Keys.Up);
				Assert.Equal(3, GameVars.levelNumber);
				Assert.Null(GameVars.currentDialog);
				game.Place(12, 22);
				game.Place(28, 13);
				game.Place(29, 22);
				game.Tap(Keys.Up);
				Assert.Equal(4, GameVars.levelNumber);
				Assert.Equal(3, GameVars.jewels.Length);
				Assert.Equal("Only three gems left!", Game.Message(GameVars.currentDialog));
			}
		}

		[Fact]
		public void KStartsAGustAndTrapAndFixTilesSetTheEnemySpeed()
		{
			using (Game game = new Game())
			{
				GameVars.levelNumber = 3;
				game.Play();
				game.Tap(Keys.K);
				Assert.True(GameVars.disturbanceOn);
				Game.WaitFor(() => GameVars.timeState == TimeState.Slow);
				Game.WaitFor(() => GameVars.timeState == TimeState.Fast);
				Game.WaitFor(() => !GameVars.disturbanceOn);
				Assert.Equal(0f, GameVars.acceleration);
				game.Place(8, 22);
				Assert.Equal(1.5f, GameVars.disturbance);
				game.Place(24, 13);
				Assert.Equal(1f, GameVars.disturbance);
			}
		}

		[Fact]
		public void EscapeAsksBeforeLeavingForTheMenu()
		{
			using (Game game = new Game())
			{
				game.Play();
				game.Tap(Keys.Space);
				game.Tap(Keys.Escape);
				Assert.True(GameVars.currentDialog.IsQuestion);
				game.Tap(Keys.N);
				Assert.Null(GameVars.currentDialog);
				game.Tap(Keys.Escape);
				game.Tap(Keys.Y);
				Assert.Equal(GameState.Menu, GameVars.gameState);
				Assert.False(GameVars.levelLoaded);
				Game.WaitFor(() => GameVars.soundMenu.Playing && !GameVars.soundPlay.Playing);
				game.Place(5, 5);
				game.Tap(Keys.Enter);
				Game.WaitFor(() => GameVars.levelLoaded);
				Assert.Equal(80, GameVars.mainChar.Position.X);
			}
		}
	}
}
