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


		/// <param name="number">Level number</param>
		/// <returns>Level with specified number</returns>
		public Level getLevel(int number)
		{
			int i=0;
			while(i < maxLevels && levels[i].number != number)
				i++;
			// Unknown level numbers fall back to the first level.
			if(i==maxLevels)
				i=0;
			return levels[i];
		}
	}
}
