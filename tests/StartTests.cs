/*
 * Checks the state a new Game exposes through GameVars and its form, then confirms that Shutdown
 * is unset while the game is alive and set after disposal.
 */
using System.Threading;
using PINK;
using Xunit;

namespace PINK.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartsAtTheIntroAndClosingEndsTheInputThread()
		{
			// Declared outside the using block so it can be checked after Dispose.
			ManualResetEvent shutdown;
			using (Game game = new Game())
			{
				Assert.Equal(GameState.Intro, GameVars.gameState);
				Assert.NotNull(GameVars.device);
				Assert.NotNull(GameVars.background);
				Assert.NotNull(GameVars.enemyPatterns);
				Assert.Equal(2, GameVars.levelNumber);
				Assert.Equal(1024, game.Form.ClientSize.Width);
				Game.WaitFor(() => GameVars.soundMenu.Playing);
				shutdown = game.Shutdown;
				Assert.False(shutdown.WaitOne(0));
			}
			Assert.True(shutdown.WaitOne(0));
		}
	}
}
