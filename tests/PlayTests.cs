/*
 * Plays the real levels through Game. Each test starts the program, goes from the menu into play
 * and usually closes the greeting with Space. It then presses keys or moves the player, and waits
 * on GameVars for the game's answer. Since the game runs on its own thread, the checks use WaitFor
 * rather than counting frames. Game.Dispose closes the window and requires the thread to end.
 */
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
				// Play starts at level 2: a 24 by 32 tile map with two enemies, two gems and a
				// greeting.
				Assert.Equal(2, GameVars.levelNumber);
				Assert.Equal(24, GameVars.currentMap.getRows());
				Assert.Equal(32, GameVars.currentMap.getColumns());
				Assert.Equal(2, GameVars.enemy.Length);
				Assert.Equal(2, GameVars.jewels.Length);
				Assert.Equal("Good Luck!", Game.Message(GameVars.currentDialog));
				// The enemy's x must stay put for 300 ms while the greeting is open, and change
				// only after Space closes it.
				float enemyX = GameVars.enemy[0].Position.X;
				Thread.Sleep(300);
				Assert.Equal(enemyX, GameVars.enemy[0].Position.X);
				game.Hold(Keys.Space, () => GameVars.currentDialog == null);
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
				game.Hold(Keys.Space, () => GameVars.currentDialog == null);
				game.Key(Keys.Right, true);
				// After Right is released, the player slows until Velocity.X is zero.
				Game.WaitFor(() => GameVars.mainChar.Position.X > 120);
				game.Key(Keys.Right, false);
				Game.WaitFor(() => GameVars.mainChar.Velocity.X == 0);
				// Space is held only until the player rises above 720, so the first jump is a
				// plain one. The second makes the double jump, and the player lands back at 720,
				// the centre of row 22.
				game.Hold(Keys.Space, () => GameVars.mainChar.Position.Y < 720);
				Assert.False(GameVars.mainChar.Status.PerformingDoubleJump);
				game.Hold(Keys.Space, () => GameVars.mainChar.Status.PerformingDoubleJump);
				Game.WaitFor(() => GameVars.mainChar.Position.Y == 720 && !GameVars.mainChar.Status.PerformingDoubleJump);
				game.Key(Keys.Left, true);
				// Left stops at 48, the centre of column 1.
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
				game.Hold(Keys.Space, () => GameVars.currentDialog == null);
				game.Place(6, 22);
				game.Hold(Keys.Up, () => GameVars.mainChar.Position.Y < 600);
				// At (6, 15) the player rests at 496, the centre of row 15, instead of falling.
				// Down then climbs past 600 and centres x on the ladder at 6 * 32 + 16 = 208.
				game.Place(6, 15);
				Thread.Sleep(300);
				Assert.Equal(496, GameVars.mainChar.Position.Y);
				game.Hold(Keys.Down, () => GameVars.mainChar.Position.Y > 600);
				Assert.Equal(208, GameVars.mainChar.Position.X);
			}
		}

		[Fact]
		public void EnemiesTurnAndKillPinsKillAndRRestarts()
		{
			using (Game game = new Game())
			{
				game.Play();
				game.Hold(Keys.Space, () => GameVars.currentDialog == null);
				Character enemy = GameVars.enemy[0];
				float direction = Math.Sign(enemy.Velocity.X);
				// Waits until enemy[0] has turned, then puts the player on it. Death ends in the
				// Dead motion and brings back the menu track.
				Game.WaitFor(() => Math.Sign(enemy.Velocity.X) == -direction);
				game.Do(() => GameVars.mainChar.Position = enemy.Position);
				Game.WaitFor(() => !GameVars.mainChar.Status.Active);
				Game.WaitFor(() => GameVars.mainChar.Animation.LastMotionPlayed == MotionCodes.Dead);
				Game.WaitFor(() => GameVars.soundMenu.Playing && !GameVars.soundPlay.Playing);
				// R restarts the level with a new greeting and the player back at x 80; standing
				// at (18, 21) kills again.
				game.Hold(Keys.R, () => GameVars.mainChar.Status.Active);
				game.Hold(Keys.Space, () => GameVars.currentDialog == null);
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
				game.Hold(Keys.Space, () => GameVars.currentDialog == null);
				game.Place(29, 22);
				// At the exit tile (29, 22), Up with gems left opens the refusal dialog. Take
				// waits until the score rises by one for each gem.
				game.Hold(Keys.Up, () => GameVars.currentDialog != null);
				Assert.Equal("You cannot leave without all the pieces.", Game.Message(GameVars.currentDialog));
				game.Hold(Keys.Enter, () => GameVars.currentDialog == null);
				game.Take(3, 15);
				game.Take(22, 22);
				game.Place(29, 22);
				game.Hold(Keys.Up, () => GameVars.levelNumber == 3);
				Assert.Null(GameVars.currentDialog);
				// Level 3's enemies are removed so none can kill the player while its two gems are
				// taken. Level 4 has three gems and a greeting.
				game.WithoutEnemies();
				game.Take(12, 22);
				game.Take(28, 13);
				game.Place(29, 22);
				game.Hold(Keys.Up, () => GameVars.levelNumber == 4);
				Assert.Equal(3, GameVars.jewels.Length);
				Assert.Equal("Only three gems left!", Game.Message(GameVars.currentDialog));
			}
		}

		[Fact]
		public void KStartsAGustAndTrapAndFixTilesSetTheEnemySpeed()
		{
			using (Game game = new Game())
			{
				// Set after Game's constructor has reset GameVars, so Play loads level 3 instead
				// of 2.
				GameVars.levelNumber = 3;
				game.Play();
				game.Hold(Keys.K, () => GameVars.disturbanceOn);
				// The gust runs Slow, then Fast, then ends with acceleration back at 0.
				Game.WaitFor(() => GameVars.timeState == TimeState.Slow);
				Game.WaitFor(() => GameVars.timeState == TimeState.Fast);
				Game.WaitFor(() => !GameVars.disturbanceOn);
				Assert.Equal(0f, GameVars.acceleration);
				game.Place(8, 22);
				// The tile at (8, 22) sets disturbance to 1.5, and the one at (24, 13) sets it
				// back to 1.
				Game.WaitFor(() => GameVars.disturbance == 1.5f);
				game.Place(24, 13);
				Game.WaitFor(() => GameVars.disturbance == 1f);
			}
		}

		[Fact]
		public void EscapeAsksBeforeLeavingForTheMenu()
		{
			using (Game game = new Game())
			{
				game.Play();
				game.Hold(Keys.Space, () => GameVars.currentDialog == null);
				game.Hold(Keys.Escape, () => GameVars.currentDialog != null);
				Assert.True(GameVars.currentDialog.IsQuestion);
				// N closes the question and play goes on; Y leaves for the menu and unloads the
				// level.
				game.Hold(Keys.N, () => GameVars.currentDialog == null);
				game.Hold(Keys.Escape, () => GameVars.currentDialog != null);
				game.Hold(Keys.Y, () => GameVars.gameState == GameState.Menu);
				Assert.False(GameVars.levelLoaded);
				Game.WaitFor(() => GameVars.soundMenu.Playing && !GameVars.soundPlay.Playing);
				// The player is moved while at the menu. Enter must load a fresh level with x back
				// at 80.
				game.Place(5, 5);
				game.Hold(Keys.Enter, () => GameVars.levelLoaded);
				Assert.Equal(80, GameVars.mainChar.Position.X);
			}
		}
	}
}
