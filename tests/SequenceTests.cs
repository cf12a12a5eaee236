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
				game.Tap(Keys.Space);
				game.Place(15, 22);
				game.Place(29, 11);
				game.Place(22, 5);
				game.Place(4, 22);
				game.Tap(Keys.Up);
				Assert.Equal(GameState.Intermission, GameVars.gameState);
				Assert.StartsWith("Congratulations", Game.Message(GameVars.currentDialog));
				game.Tap(Keys.Space);
				Assert.Equal(5, GameVars.levelNumber);
				Assert.Null(GameVars.currentDialog);
				Texture noJump = GameVars.mainChar.Animation.Texture;
				game.Tap(Keys.Space);
				Assert.Equal(720, GameVars.mainChar.Position.Y);
				game.Place(3, 15);
				Game.WaitFor(() => GameVars.mainChar.Animation.LastMotionPlayed == MotionCodes.Special);
				Assert.NotSame(noJump, GameVars.mainChar.Animation.Texture);
				Assert.True(GameVars.mainChar.Status.Jump);
				Assert.False(GameVars.mainChar.Status.DoubleJump);
				game.Place(12, 22);
				game.Place(22, 15);
				game.Place(29, 15);
				game.Tap(Keys.Up);
				Assert.Equal(6, GameVars.levelNumber);
			}
		}

		[Fact]
		public void LevelSixHasNoDoubleJumpUntilItsPowerUpAndEndsWithTheClosingText()
		{
			using (Game game = new Game())
			{
				GameVars.levelNumber = 6;
				game.Play();
				game.Tap(Keys.Space);
				game.Tap(Keys.Space);
				Assert.True(GameVars.mainChar.Position.Y < 720);
				Assert.False(GameVars.mainChar.Status.PerformingDoubleJump);
				game.Place(18, 15);
				Assert.True(GameVars.mainChar.Status.DoubleJump);
				game.Place(4, 22);
				game.Place(23, 12);
				game.Place(29, 22);
				game.Tap(Keys.Up);
				Assert.Equal(GameState.Done, GameVars.gameState);
				Game.WaitFor(() => GameVars.currentDialog != null);
				Assert.EndsWith("The END", Game.Message(GameVars.currentDialog));
				game.Tap(Keys.Enter);
				Assert.Equal(GameState.Menu, GameVars.gameState);
				game.Tap(Keys.Enter);
				Game.WaitFor(() => GameVars.levelLoaded);
				Assert.Equal(6, GameVars.levelNumber);
				Assert.False(GameVars.mainChar.Status.DoubleJump);
			}
		}
	}
}
