/*
 * Drives the menu through a Game running on its own thread. Each test holds Space to get from the
 * intro to the menu, moves with the arrow keys and confirms with Enter. It then checks
 * GameVars.gameState, the two music tracks or the shutdown of the program.
 */
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX.AudioVideoPlayback;
using PINK;
using Xunit;

namespace PINK.Tests
{
	public class MenuTests
	{
		private static Game AtMenu()
		{
			Game game = new Game();
			game.Hold(Keys.Space, () => GameVars.gameState == GameState.Menu);
			return game;
		}

		[Fact]
		public void IntroGoesToTheMenuAndTheMenuWrapsBothWays()
		{
			using (Game game = AtMenu())
			{
				// Up, Down, Down must land on the same entry that a single Down reaches in the
				// story test.
				game.Tap(Keys.Up);
				game.Tap(Keys.Down);
				game.Tap(Keys.Down);
				game.Hold(Keys.Enter, () => GameVars.gameState == GameState.Story);
			}
		}

		[Fact]
		public void StoryOpensItsWindowAndGoesBack()
		{
			using (Game game = AtMenu())
			{
				game.Tap(Keys.Down);
				game.Hold(Keys.Enter, () => GameVars.gameState == GameState.Story);
				// end turns true once Dialog.Draw has grown the window to its full rectangle and
				// begins drawing the text.
				FieldInfo open = typeof(Dialog).GetField("end", BindingFlags.NonPublic | BindingFlags.Instance);
				Game.WaitFor(() => (bool)open.GetValue(GameVars.story));
				game.Hold(Keys.Escape, () => GameVars.gameState == GameState.Menu);
			}
		}

		[Fact]
		public void ControlsOpensAndGoesBack()
		{
			using (Game game = AtMenu())
			{
				game.Tap(Keys.Down);
				game.Tap(Keys.Down);
				game.Hold(Keys.Enter, () => GameVars.gameState == GameState.Controls);
				game.Hold(Keys.Space, () => GameVars.gameState == GameState.Menu);
			}
		}

		[Fact]
		public void ExitDropsTheMusicAndEndsTheGame()
		{
			using (Game game = AtMenu())
			{
				ManualResetEvent shutdown = game.Shutdown;
				// A single Up from the first entry selects Exit.
				game.Tap(Keys.Up);
				// The window closes while Enter is down.
				game.Key(Keys.Enter, true);
				// Ended joins the game thread, so Main must return within five seconds. By then
				// both tracks are null and the shutdown event is set.
				Assert.True(game.Ended(5000));
				Assert.Null(GameVars.soundMenu);
				Assert.Null(GameVars.soundPlay);
				Assert.True(shutdown.WaitOne(0));
			}
		}

		[Fact]
		public void TheMenuTrackPlaysAndStartsAgainAtItsEnd()
		{
			using (Game game = AtMenu())
			{
				Audio menu = GameVars.soundMenu;
				Game.WaitFor(() => menu.Playing);
				// Sleeps past the track's length: the stub position stops at Duration, so a
				// position still below Duration means the game started the track again.
				Thread.Sleep((int)(menu.Duration * 1000) + 500);
				Assert.True(menu.Playing);
				Assert.True(menu.CurrentPosition < menu.Duration);
				Assert.False(GameVars.soundPlay.Playing);
			}
		}
	}
}
