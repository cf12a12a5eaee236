using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;

namespace PINK
{
	///<summary>
	///general structures used in game
	///</summary>

	///<summary>
	///Basic tile info
	///</summary>
	public struct sTile
	{
		public string name;
		/// <summary>
		/// Row and column index into the tileset named by name.
		/// </summary>
		public int row;			//code x1024+column> 0-max rows
		public int column;		//code 0-15 -max columns
		public int type;

		public sTile(string n,int r,int c,int t)
		{
			name=n;
			row=r;
			column=c;
			type=t;
		}

	}

	///<summary>
	///tile class ... contains all info relative to tileset
	///</summary>
	public struct sTileFile
	{
		public string name;
		public int rows;
		public int columns;
		public int tileWidth;
		public int tileHeight;
		public int size;
		public Texture tileTexture;

		/// <summary>
		/// Tile size fields start at zero and are set only by the longer constructor.
		/// </summary>
		public sTileFile(string n,int r,int c, Texture texture)
		{
			name=n;
			rows=r;
			columns=c;
			size=0;
			tileWidth=0;
			tileHeight=0;
			tileTexture=texture;
			
		}
		public sTileFile(string n,int r,int c, int tWidth, int tHeight,int s,Texture texture):this(n,r,c,texture)
		{
			size=s;
			tileWidth=tWidth;
			tileHeight=tHeight;
		}

	}
}
