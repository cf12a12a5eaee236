/*
 * Checks Map's size, row and column counts, tile access and file header table on the 1024 by 768
 * map of 32 pixel tiles that NewMap builds.
 */
using PINK;
using Xunit;

namespace PINK.Tests
{
	public class MapTests
	{
		private static Map NewMap()
		{
			// Slots 1 to 19 get an empty name, which the AddFile test expects slot 2 still to
			// have; slot 0 names tiles.tga.
			sTileFile[] header = new sTileFile[20];
			for (int i = 0; i < header.Length; i++)
				header[i] = new sTileFile("", 0, 0, 0, 0, 0, null);
			header[0] = new sTileFile("tiles.tga", 2, 8, 32, 32, 0, null);
			// Tiles are indexed [row, column]: 24 rows of 32 columns, matching 768 / 32 and 1024 /
			// 32. Only the last tile is set.
			sTile[,] tiles = new sTile[24, 32];
			tiles[23, 31] = new sTile("tiles.tga", 1, 2, TileCodes.Solid);
			return new Map(32, 32, 1024, 768, header, tiles);
		}

		[Fact]
		public void AnswersSizeRowsColumnsAndTiles()
		{
			Map map = NewMap();
			Assert.Equal(1024, map.getWidth());
			Assert.Equal(768, map.getHeight());
			Assert.Equal(24, map.getRows());
			Assert.Equal(32, map.getColumns());
			Assert.Equal(2, map.getTile(23, 31).column);
			Assert.Equal(8, map.getTileFile("tiles.tga").columns);
			map.setTile(23, 31, new sTile("tiles.tga", 0, 0, TileCodes.Exit));
			Assert.Equal(TileCodes.Exit, map.getTile(23, 31).type);
		}

		[Fact]
		public void AddFileAddsANewNameOnceInTheFirstFreeSlot()
		{
			Map map = NewMap();
			map.AddFile(new sTileFile("more.tga", 1, 1, 32, 32, 0, null));
			// A second more.tga and a second tiles.tga change nothing: more.tga keeps 1 row, slot
			// 2 stays empty and tiles.tga keeps 2 rows.
			map.AddFile(new sTileFile("more.tga", 5, 5, 32, 32, 0, null));
			map.AddFile(new sTileFile("tiles.tga", 9, 9, 32, 32, 0, null));
			Assert.Equal("more.tga", map.getHeader()[1].name);
			Assert.Equal(1, map.getHeader()[1].rows);
			Assert.Equal("", map.getHeader()[2].name);
			Assert.Equal(2, map.getTileFile("tiles.tga").rows);
		}
	}
}
