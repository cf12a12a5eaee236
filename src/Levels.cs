/*
 * Holds the game's levels in a fixed table and hands one out by its level number. The constructor
 * fills five records, numbered 2 to 6. Each record gets a map file name, a start point for the
 * character, and enemies and jewels placed by tile column and row through Centre and NewOpponent.
 * Each level's count fields are then copied from its array lengths. getLevel searches the table by
 * number and falls back to the first record.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace PINK
{
	///<summary>
	///<para>Store all levels inside and return one specified</para>
	///</summary>
	public class Levels
	{
		protected Level[] levels;
		protected int maxLevels;

		/// <summary>
		/// Levels 2 to 6. Maps are 32x24 tiles of 32x32 pixels; positions are tile centres
		/// </summary>
		public Levels()
		{
			// maxLevels must match the number of records filled below, since it bounds both the
			// count loop and getLevel's search.
			maxLevels=5;
			levels=new Level[maxLevels];

			levels[0].number=2;
			levels[0].map="level2.map";
			levels[0].charPosition=Centre(2,22);
			levels[0].enemies=new Opponent[]{NewOpponent(OpponentCodes.Red,11,15,3),NewOpponent(OpponentCodes.Green,24,19,-3)};
			levels[0].jewels=new Opponent[]{NewOpponent(OpponentCodes.Jewel,3,15,0),NewOpponent(OpponentCodes.Jewel,22,22,0)};

			levels[1].number=3;
			levels[1].map="level3.map";
			levels[1].charPosition=Centre(2,22);
			levels[1].enemies=new Opponent[]{NewOpponent(OpponentCodes.Green,24,22,-3),NewOpponent(OpponentCodes.Red,22,13,3)};
			levels[1].jewels=new Opponent[]{NewOpponent(OpponentCodes.Jewel,12,22,0),NewOpponent(OpponentCodes.Jewel,28,13,0)};

			levels[2].number=4;
			levels[2].map="level4.map";
			levels[2].charPosition=Centre(2,22);
			levels[2].enemies=new Opponent[]{NewOpponent(OpponentCodes.Red,24,11,3),NewOpponent(OpponentCodes.Green,6,16,-3)};
			levels[2].jewels=new Opponent[]{NewOpponent(OpponentCodes.Jewel,15,22,0),NewOpponent(OpponentCodes.Jewel,29,11,0),NewOpponent(OpponentCodes.Jewel,22,5,0)};

			// After the intermission: no jump until the power-up
			levels[3].number=5;
			levels[3].map="level5.map";
			levels[3].charPosition=Centre(2,22);
			levels[3].enemies=new Opponent[]{NewOpponent(OpponentCodes.Green,24,15,-3)};
			levels[3].jewels=new Opponent[]{NewOpponent(OpponentCodes.Jewel,12,22,0),NewOpponent(OpponentCodes.Jewel,22,15,0)};

			// No double jump until the power-up
			levels[4].number=6;
			levels[4].map="level6.map";
			levels[4].charPosition=Centre(2,22);
			levels[4].enemies=new Opponent[]{NewOpponent(OpponentCodes.Red,25,22,-3)};
			levels[4].jewels=new Opponent[]{NewOpponent(OpponentCodes.Jewel,4,22,0),NewOpponent(OpponentCodes.Jewel,23,12,0)};

			// Counts come from the arrays, so they stay right when an opponent is added to or
			// removed from a level above.
			for(int i=0;i< maxLevels;i++)
			{
				levels[i].enemiesNumber=levels[i].enemies.Length;
				levels[i].jewelNumber=levels[i].jewels.Length;
			}
		}

		/// <returns>Centre of tile at given column and row</returns>
		private static Vector2 Centre(int column, int row)
		{
			// Worked example: column 2, row 22 gives (2*32+16, 22*32+16) = (80, 720).
			return new Vector2(column*32+16,row*32+16);
		}

		private static Opponent NewOpponent(int type, int column, int row, float velocityX)
		{
			Opponent o=new Opponent();
			o.Type=type;
			o.Position=Centre(column,row);
			// Vertical velocity starts at zero; only the horizontal part comes from the caller,
			// e.g. 3 or -3 for enemies and 0 for jewels.
			o.Velocity=new Vector2(velocityX,0);
			return o;
		}


		/// <param name="number">Level number</param>
		/// <returns>Level with specified number</returns>
		public Level getLevel(int number)
		{
			int i=0;
			while(i < maxLevels && levels[i].number != number)
				i++;
			// An unknown number, such as 7, runs i up to 5 and returns level 2's record instead of
			// failing.
			if(i==maxLevels)
				i=0;
			return levels[i];
		}
	}
}
