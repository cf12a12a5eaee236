using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace PINK
{
	///<summary>
	///<para>One level map</para>
	///<para>Contains set of blocks </para>
	///</summary>
	public partial class Map
	{

		private int mapWidth;
		private int mapHeight;
		private int tileWidth;
		private int tileHeight;
		private sTileFile[] mapHeader;
		private sTile[,] mapData;


		/// <summary>
		/// Sizes are passed on to the other constructor, which assigns mapWidth and mapHeight.
		/// </summary>
		public Map(int tWidth, int tHeight,int mWidth,int mHeight, sTileFile[] header, sTile[,] data):this(tWidth,tHeight,mWidth,mHeight)
		{
			mapHeader=header;
			mapData=data;
		}

		public int getHeight()
		{
			return mapHeight;
		}
		public int getWidth()
		{
			return mapWidth;
		}
		public int getTileHeight()
		{
			return tileHeight;
		}
		public int getTileWidth()
		{
			return tileWidth;
		}
		public void setTile(int row, int column, sTile tile)
		{
			mapData[row,column]=tile;

		}
		public int getRows()
		{
			// Integer division: a partial last tile is not counted as a row or column.
			return mapHeight/tileHeight;
		}
		public int getColumns()
		{
			return mapWidth/tileWidth;
		}
		public sTile getTile(int r, int c)
		{
			return mapData[r,c];
		}
		public sTileFile getTileFile(string name)
		{
			int i=0;
			// No bound check; the name must be in the header or the index runs past the array.
			while(!object.Equals(name,mapHeader[i].name))
				i++;
			return mapHeader[i];
		}
		public void AddFile(sTileFile tFile)
		{
				
				int i=0;
				// Searches the first 19 slots; if the name is found, nothing is added, so names
				// stay unique.
				while(!object.Equals(tFile.name,mapHeader[i].name)&& i<19)
					i++;
				if(i>=19)//Cannot find file with such name
				{
					i=0;
					// An empty name marks a free slot; when all are taken the file is silently
					// dropped.
					while(!"".Equals(mapHeader[i].name)&& i<19)
						i++;
					if(i<19)
						//if no more than 19 files  already loaded then add it
					mapHeader[i]=tFile;
				}
		}
		public sTileFile[] getHeader()
		{
			return mapHeader;
		}
	}
}
