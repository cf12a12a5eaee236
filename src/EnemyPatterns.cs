using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace PINK
{
	///<summary>
	///<para>Contains all opponent patterns and return one specified</para>
	///<para>Each pattern contain it's own texture for better visual effect</para>
	///</summary>
	public class EnemyPatterns
	{
		protected OpponentPatterns[] patterns;
		protected int maxPatterns=3;//max patterns contain in object. If you add pattern - increase this number

		public EnemyPatterns()
		{
			patterns=new OpponentPatterns[maxPatterns];
			//botta
			patterns[0].type=OpponentCodes.Red;
			patterns[0].speed=3.0f;
			// Textures load on construction, so GameVars.device must already exist.
			patterns[0].texture=TextureLoader.FromFile(GameVars.device,"enemies2.tga");
			
			//kid
			patterns[1].type=OpponentCodes.Green;
			patterns[1].speed=3.0f;
			patterns[1].texture=TextureLoader.FromFile(GameVars.device,"enemies1.tga");

			//Gem
			patterns[2].type=OpponentCodes.Jewel;
			patterns[2].speed=0.0f;
			patterns[2].texture=TextureLoader.FromFile(GameVars.device,"gemGood.tga");
		}


		/// <param name="type">Enemy type</param>
		/// <returns>Enemy pattern with specified number</returns>
		public OpponentPatterns getPattern(int type)
		{
			int i=0;
			// Unknown types fall back to pattern 0.
			while(i < maxPatterns && patterns[i].type != type)
				i++;
			if(i >= maxPatterns)
				i=0;
			return patterns[i];
		}

	}
}
