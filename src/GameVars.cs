/*
 * Defines named integer codes for motions, time states, game states, tiles and opponents, float
 * constants for time freezing, and a GameVars struct whose static fields hold the program's shared
 * state. That state covers the Direct3D device and sprite, the main character, enemies and jewels
 * with their animation configs, levels, dialogs, the menu, the tile map and the DirectSound and
 * audio objects. Because the fields are public and static, all code reaches the same single copy.
 * They have no initializers, so they hold null, zero or false until something assigns them. Small
 * plain structs describe menu items, animation motions, character stats, opponents and levels.
 */
namespace PINK {
	public struct MotionCodes {
		/// <summary>
		/// Motion codes run from 0 to 9 with no gaps or repeats, so each value names exactly one
		/// motion.
		/// </summary>
		public const int
		// constants
			Stand = 0,
			Run = 1,
			Jump = 2,
			Die = 3,
			Dead = 4,
			Fall = 5,
			Special = 6,
			Climb = 7,
			Hang = 8,
			Nothing = 9;
	}
	
	
	public struct TimeState {
		public const int Normal = 0, Fast = 1, Slow = 2;
	}
	/// <summary>
	/// Slow is the negative of Fast, so Normal sits midway between the two at 0.0f.
	/// </summary>
	public struct TimeFreeze {
		public const float
			Normal = 0.0f,
			Fast = 2.0f,
			Slow = -2.0f,
			Acceleration = 0.3f,
			Deceleration = 0.1f;
	}
	
	public struct GameState {
		/// <summary>
		/// Game states are distinct ints from 0 to 7, and Intermission and Done are numbered after
		/// Exit, so the numbers do not follow any play order.
		/// </summary>
		public const int Intro = 0, Menu = 1, Story = 2,  Controls = 3, Play = 4, Exit = 5, Intermission = 6, Done = 7;
	}
	
	public struct TileCodes {
		public const int Solid = 0, Empty = 1, Exit = 2, Stairs = 3, Pins = 4, Door = 5, Trap = 6, Fix = 7, PowerUp = 8;
	}
	
	public struct OpponentCodes {
		public const int Red = 0, Green = 1, Jewel = 2;
	}
	
	public struct GameVars {
		/// <summary>
		/// The resolution is fixed at 1024 by 768, a 4:3 ratio.
		/// </summary>
		public const int ScreenWidth = 1024, ScreenHeight = 768;
		public static Microsoft.DirectX.Direct3D.Device device;
		public static int gameState;
		public static Microsoft.DirectX.Direct3D.Sprite sprite;
		public static CharacterPlus mainChar;
		public static Microsoft.DirectX.Vector2 mainCharSpeed;
		public static AnimConfigCharacter animCfgChar;
		public static Character[] enemy;
		public static Microsoft.DirectX.Vector2 enemySpeed;
		public static AnimConfigEnemies animCfgEnemy;
		public static EnemyPatterns enemyPatterns;
		public static CharacterPlus[] jewels;
		public static AnimConfigJewels animCfgJewel;
		public static Levels levels;
		public static int levelNumber;
		public static bool levelLoaded;
		public static Dialog currentDialog;
		public static System.Drawing.Graphics graphics;
		public static GameMenu gameMenu;		
		public static Microsoft.DirectX.Direct3D.Texture background;
		public static Dialog story, controls;
		public static int timeState;
		public static float timeChange;
		public static bool disturbanceOn;
		public static float acceleration, disturbance;
		
		public static sTileFile[] tileFiles;
		public static Map currentMap;
		public static System.Collections.ArrayList mapSprites;
		
		public static Microsoft.DirectX.DirectSound.Device soundDevice;
		public static Microsoft.DirectX.DirectSound.SecondaryBuffer sound;
		public static Microsoft.DirectX.AudioVideoPlayback.Audio soundMenu, soundPlay;
	}

	public struct sMenuItem {
		public string title;
		public System.Drawing.Point position;
		public int nextState;
	}

	public struct sMotion
	{
		public int type;
		public int speed;
		public int maxFrames;
		public int rowNumber;
		public bool repeat;
		public bool playAll;
	}
	
	public struct Stats
	{
		public bool Jump;
		public bool DoubleJump;
		public int Score;
		public bool Active;
		public bool PerformingDoubleJump;
	}

	public struct Opponent
	{
		public int Type;
		public Microsoft.DirectX.Vector2 Velocity;
		public Microsoft.DirectX.Vector2 Position;
	}
	
	public struct OpponentPatterns
	{
		public int type;
		public float speed;
		public Microsoft.DirectX.Direct3D.Texture texture;
	}

	
	public struct Level
	{
		public int number;
		public int enemiesNumber;
		/// <summary>
		/// The counts enemiesNumber and jewelNumber are stored apart from the array lengths, and
		/// nothing in these structs keeps the counts and lengths equal.
		/// </summary>
		public Opponent[] enemies;
		public int jewelNumber;
		public Opponent[] jewels;
		public Microsoft.DirectX.Vector2 charPosition;
		public string map;
	}

}
