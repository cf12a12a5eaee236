using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;

namespace PINK
{
	///<summary>
	///Simple menu for game
	///</summary>
	public class GameMenu
	{
		private Microsoft.DirectX.Direct3D.Font	font;
		private System.Drawing.Font localFont;
		private sMenuItem[] menu;
		private int selected;

		/// <summary>
		/// Menu items: Play, Story, Controls, Exit. First one selected
		/// </summary>
		public GameMenu()
		{
			localFont=new System.Drawing.Font( "Book Antiqua", 28, FontStyle.Bold);
			font=new Microsoft.DirectX.Direct3D.Font(GameVars.device,localFont);

			string[] titles={"Play","Story","Controls","Exit"};
			int[] states={GameState.Play,GameState.Story,GameState.Controls,GameState.Exit};
			menu=new sMenuItem[titles.Length];
			for(int i=0;i< menu.Length;i++)
			{
				menu[i].title=titles[i];
				menu[i].position=new Point(430,260+60*i);
				menu[i].nextState=states[i];
			}
			selected=0;
		}

		/// <summary>
		/// Go to next item
		/// </summary>
		public void Next()
		{
			selected++;
			if(selected >= menu.Length)
				selected=0;
		}

		/// <summary>
		/// Go to previous
		/// </summary>
		public void Previous()
		{
			selected--;
			if(selected < 0)
				selected=menu.Length-1;
		}

		/// <summary>
		/// Start selected menu item state
		/// </summary>
		/// <returns>What state should be started</returns>
		public int Enter()
		{
			return menu[selected].nextState;
		}

		/// <summary>
		/// Draw items
		/// </summary>
		public void Draw()
		{
			int i;
			for(i=0;i< menu.Length;i++)
				if(i==selected)
					font.DrawText(null,menu[i].title, menu[i].position, Color.Red);
					else
					font.DrawText(null,menu[i].title, menu[i].position, Color.Yellow);

			// Frame pieces form corner decorations, mirrored at the bottom right of a 1024x768
			// screen; the -1 keeps them inside the last pixel.
			int q=40;//default windows size
			int w=20;//default corner size
			Dialog.DrawRectangle(new Rectangle(0,0,q,q));
			Dialog.DrawRectangle(new Rectangle(q,0,w,w));
			Dialog.DrawRectangle(new Rectangle(0,q,w,w));
			
			int  s1=10;//left to right sides
			// Thinner bars further out: 40x40 block, 20 corners, 10 then 3 pixel strips.
			Dialog.DrawRectangle(new Rectangle(q+w,0,q+w,s1));
			Dialog.DrawRectangle(new Rectangle(0,q+w,s1,q+w));			

			int s2=3;
			Dialog.DrawRectangle(new Rectangle((q+w)*2,0,(q+w)*2,s2));
			Dialog.DrawRectangle(new Rectangle(0,(q+w)*2,s2,(q+w)*2));

			//Again to the bottom
			Dialog.DrawRectangle(new Rectangle(GameVars.ScreenWidth-q-1,GameVars.ScreenHeight-q-1,q,q));
			Dialog.DrawRectangle(new Rectangle(GameVars.ScreenWidth-q-w-1,GameVars.ScreenHeight-w-1,w,w));
			Dialog.DrawRectangle(new Rectangle(GameVars.ScreenWidth-w-1,GameVars.ScreenHeight-q-w-1,w,w));

			//Again left to riught!
			Dialog.DrawRectangle(new Rectangle(GameVars.ScreenWidth-(q+w)*2-1,GameVars.ScreenHeight-s1-1,q+w,s1));
			Dialog.DrawRectangle(new Rectangle(GameVars.ScreenWidth-s1-1,GameVars.ScreenHeight-(q+w)*2-1,s1,q+w));			
			
			Dialog.DrawRectangle(new Rectangle(GameVars.ScreenWidth-(q+w)*4-1,GameVars.ScreenHeight-s2-1,(q+w)*2,s2));
			Dialog.DrawRectangle(new Rectangle(GameVars.ScreenWidth-s2-1,GameVars.ScreenHeight-(q+w)*4-1,s2,(q+w)*2));			

		}
	}
}
