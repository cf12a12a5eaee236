/*
 * Drives a Game through level sequences by setting GameVars.levelNumber before Play, then
 * alternating key holds, waits on shared GameVars state and assertions. Because GameVars is
 * static, each test's setup determines the state that later steps read.
 */
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using PINK;
using Xunit;

namespace PINK.Tests
{
	public class SequenceTests
	{
		[Fact]
		public void AfterLevelFourTheIntermissionLeadsToLevelFiveWithoutJumpUntilItsPowerUp()
		{
			using (Game game = new Game())
			{
				GameVars.levelNumber = 4;
				game.Play();
				// Space is held until no dialog is open before the level is changed further.
				game.Hold(Keys.Space, () => GameVars.currentDialog == null);
				game.WithoutEnemies();
				game.Take(15, 22);
				game.Take(29, 11);
				game.Take(22, 5);
				game.Place(4, 22);
				game.Hold(Keys.Up, () => GameVars.gameState == GameState.Intermission);
				Game.WaitFor(() => GameVars.currentDialog != null);
				Assert.StartsWith("Congratulations", Game.Message(GameVars.currentDialog));
				// Both conditions are needed: the number can change before loading completes, and
				// the following steps act on the loaded level.
				game.Hold(Keys.Space, () => GameVars.levelNumber == 5 && GameVars.levelLoaded);
				Assert.Null(GameVars.currentDialog);
				game.WithoutEnemies();
				Texture noJump = GameVars.mainChar.Animation.Texture;
				game.Tap(Keys.Space);
				// Y staying at 720 after 200 ms is the check that Space produced no jump.
				Thread.Sleep(200);
				Assert.Equal(720, GameVars.mainChar.Position.Y);
				game.Place(3, 15);
				Game.WaitFor(() => GameVars.mainChar.Animation.LastMotionPlayed == MotionCodes.Special);
				Assert.NotSame(noJump, GameVars.mainChar.Animation.Texture);
				Assert.True(GameVars.mainChar.Status.Jump);
				Assert.False(GameVars.mainChar.Status.DoubleJump);
				game.Take(12, 22);
				game.Take(22, 15);
				game.Place(29, 15);
				game.Hold(Keys.Up, () => GameVars.levelNumber == 6);
			}
		}

		[Fact]
		public void LevelSixHasNoDoubleJumpUntilItsPowerUpAndEndsWithTheClosingText()
		{
			using (Game game = new Game())
			{
				GameVars.levelNumber = 6;
				game.Play();
				game.WithoutEnemies();
				// In level six, Space is held until Y drops below 720; a second tap mid-air must
				// not start a double jump.
				game.Hold(Keys.Space, () => GameVars.mainChar.Position.Y < 720);
				game.Tap(Keys.Space);
				Assert.True(GameVars.mainChar.Position.Y < 720);
				Assert.False(GameVars.mainChar.Status.PerformingDoubleJump);
				game.Place(18, 15);
				Game.WaitFor(() => GameVars.mainChar.Status.DoubleJump);
				game.Take(4, 22);
				game.Take(23, 12);
				game.Place(29, 22);
				game.Hold(Keys.Up, () => GameVars.gameState == GameState.Done);
				Game.WaitFor(() => GameVars.currentDialog != null);
				Assert.EndsWith("The END", Game.Message(GameVars.currentDialog));
				game.Hold(Keys.Enter, () => GameVars.gameState == GameState.Menu);
				game.Hold(Keys.Enter, () => GameVars.levelLoaded);
				// After the closing text and two Enter presses, the level number is still 6 and
				// DoubleJump is false again.
				Assert.Equal(6, GameVars.levelNumber);
				Assert.False(GameVars.mainChar.Status.DoubleJump);
			}
		}
	}
}
