namespace PINK
{
	public partial class Map
	{
		/// <param name="tWidth">Tile width in pixels</param>
		/// <param name="tHeight">Tile height in pixels</param>
		/// <param name="mWidth">Map width in pixels</param>
		/// <param name="mHeight">Map height in pixels</param>
		public Map(int tWidth, int tHeight,int mWidth,int mHeight)
		{
			tileWidth=tWidth;
			tileHeight=tHeight;
			mapWidth=mWidth;
			mapHeight=mHeight;
		}
	}
}
