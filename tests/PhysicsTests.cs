/*
 * Runs Physics.ApplyPhysics frame by frame on a small map of 32 pixel tiles and checks falling,
 * running into walls, jumping, climbing, enemy turning and touching enemies, pins and gems. The
 * constructor sets the GameVars fields that ApplyPhysics reads: no enemies or gems, disturbance 1
 * and off, normal time, zero acceleration and level 2. xUnit builds a new instance for each test,
 * so every test starts from this state.
 */
using Microsoft.DirectX;
using PINK;
using Xunit;

namespace PINK.Tests
{
	public class PhysicsTests
	{
		public PhysicsTests()
		{
			// Pins at the bottom left, a ladder at column 3, a ledge over columns 5 to 7.
			string[] rows = {
				"##########",
				"#........#",
				"#....###.#",
				"#..H.....#",
				"#..H.....#",
				"#..H.....#",
				"#^.H.....#",
				"##########" };
			sTile[,] tiles = new sTile[rows.Length, rows[0].Length];
			for (int r = 0; r < rows.Length; r++)
				for (int c = 0; c < rows[r].Length; c++)
					tiles[r, c] = new sTile("", 0, 0, "#.EH^".IndexOf(rows[r][c]));
			// The map is 10 columns by 8 rows, 320 by 256 pixels, with 20 default header slots.
			GameVars.currentMap = new Map(32, 32, rows[0].Length * 32, rows.Length * 32, new sTileFile[20], tiles);
			GameVars.enemy = new Character[0];
			GameVars.jewels = new CharacterPlus[0];
			GameVars.disturbance = 1;
			GameVars.disturbanceOn = false;
			GameVars.timeState = TimeState.Normal;
			GameVars.acceleration = 0;
			GameVars.levelNumber = 2;
		}

		private static Vector2 Centre(int column, int row)
		{
			// For example, Centre(8, 6) = (272, 208).
			return new Vector2(column * 32 + 16, row * 32 + 16);
		}

		private static CharacterPlus Player(int column, int row)
		{
			// Speed.Y of 5 matches the -5 that the first jump is expected to give.
			GameVars.mainChar = new CharacterPlus(Centre(column, row), new Vector2(0, 0), new Vector2(32, 32),
				new Vector2(3, 5), null, 0, new AnimConfigCharacter());
			return GameVars.mainChar;
		}

		private static Character Enemy(int column, int row, float velocity)
		{
			Character enemy = new Character(Centre(column, row), new Vector2(velocity, 0), new Vector2(32, 32),
				new Vector2(3, 0), null, 1, new AnimConfigEnemies());
			// Replaces GameVars.enemy, so each call drops the previous enemy.
			GameVars.enemy = new Character[] { enemy };
			return enemy;
		}

		private static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Physics.ApplyPhysics();
		}

		[Fact]
		public void AFallingPlayerLandsOnTheFloorAndARunStopsAtTheWall()
		{
			CharacterPlus player = Player(8, 1);
			Frames(60);
			// From row 1 the player falls to the floor and rests at 208, the centre of row 6.
			Assert.Equal(Centre(8, 6).Y, player.Position.Y);
			Assert.Equal(0f, player.Velocity.Y);
			player = Player(5, 6);
			// Velocity.X is set before every frame so the run keeps going. From x 176, 40 frames
			// at 3 would pass the wall, but the player stops at 272, the centre of column 8.
			for (int i = 0; i < 40; i++)
			{
				player.Velocity.X = player.Speed.X;
				Frames(1);
			}
			Assert.Equal(Centre(8, 6).X, player.Position.X);
		}

		[Fact]
		public void AJumpNeedsFootingAndOnlyOneMoreJumpIsAllowedInTheAir()
		{
			CharacterPlus player = Player(8, 6);
			Physics.Jump(player);
			Assert.Equal(-5f, player.Velocity.Y);
			Frames(10);
			// rising is read just before each Jump, because gravity changes Velocity.Y every
			// frame.
			float rising = player.Velocity.Y;
			Physics.Jump(player);
			Assert.Equal(rising - 5, player.Velocity.Y);
			Assert.True(player.Status.PerformingDoubleJump);
			Frames(10);
			rising = player.Velocity.Y;
			Physics.Jump(player);
			Assert.Equal(rising, player.Velocity.Y);
			// 150 frames are enough to land again, and landing clears PerformingDoubleJump.
			Frames(150);
			Assert.Equal(Centre(8, 6).Y, player.Position.Y);
			Assert.False(player.Status.PerformingDoubleJump);
		}

		[Fact]
		public void TheLadderIsClimbedUpAndSteppedOntoFromAbove()
		{
			CharacterPlus player = Player(3, 6);
			for (int i = 0; i < 15; i++)
			{
				Physics.ClimbUp(player);
				Frames(1);
			}
			// After 15 climbing frames the player is above 144, the centre of row 4. Sixty frames
			// later it rests on the ladder, tile type 3.
			Assert.True(player.Position.Y < Centre(3, 4).Y);
			Frames(60);
			Assert.Equal(0f, player.Velocity.Y);
			Assert.Equal(3, Physics.GetTileType(player.Position));

			player = Player(3, 2);
			// Row 2 is just above the top of the ladder. Moved 10 pixels right, the player still
			// rests at y 80, and ClimbDown brings x back to the ladder centre 112.
			player.Position.X += 10;
			Frames(5);
			Assert.Equal(Centre(3, 2).Y, player.Position.Y);
			Physics.ClimbDown(player);
			Frames(5);
			Assert.Equal(Centre(3, 2).X, player.Position.X);
			Assert.Equal(3, Physics.GetTileType(player.Position));
		}

		[Fact]
		public void EnemiesStopAndTurnAtAnEdgeAndAtAWall()
		{
			Player(8, 1);
			// The ledge under row 1 spans columns 5 to 7, so this enemy must stop before x 256,
			// then walk back at -3.
			Character enemy = Enemy(6, 1, 3);
			Frames(15);
			Assert.Equal(0f, enemy.Velocity.X);
			Assert.True(enemy.MarginRight < 8 * 32);
			Frames(40);
			Assert.Equal(-3f, enemy.Velocity.X);

			enemy = Enemy(7, 6, 3);
			Frames(15);
			// On the floor the enemy stops at the centre of column 8 against the wall, then turns.
			Assert.Equal(Centre(8, 6).X, enemy.Position.X);
			Frames(40);
			Assert.Equal(-3f, enemy.Velocity.X);
		}

		[Fact]
		public void TouchingAnEnemyOrPinsKillsAndTouchingAGemCollectsItOnce()
		{
			CharacterPlus player = Player(5, 6);
			// A standing enemy on the player's tile kills it in one frame, and so do the pins at
			// (1, 6).
			Enemy(5, 6, 0);
			Frames(1);
			Assert.False(player.Status.Active);

			GameVars.enemy = new Character[0];
			player = Player(1, 6);
			Frames(1);
			Assert.False(player.Status.Active);

			player = Player(4, 6);
			CharacterPlus gem = new CharacterPlus(Centre(4, 6), new Vector2(0, 0), new Vector2(32, 32), new Vector2(0, 0),
				null, 0, new AnimConfigJewels());
			GameVars.jewels = new CharacterPlus[] { gem };
			// Over three frames on the gem, the score rises by 1 only once.
			Frames(3);
			Assert.True(player.Status.Active);
			Assert.False(gem.Status.Active);
			Assert.Equal(1, player.Status.Score);
		}
	}
}
