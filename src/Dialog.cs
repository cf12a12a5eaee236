using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;

namespace PINK
{
	///<summary>
	///<para>Simple dialog window. Puts text into rectangular window with black margins</para>
	///</summary>
	public partial class Dialog
	{
		private Microsoft.DirectX.Direct3D.Font	font=null;
		private System.Drawing.Font localFont;

		private bool start;//display start?
		private bool end;//displat end?
		private string message;//message displayd
	
		private Rectangle curRect;//current size of window. Used for animation

		private int curSpeed;//speed of animation (currentlty is invisible)

		private bool bQuestion;

		/// <param name="text">Text to display</param>
		/// <param name="bQuestion">Is it question. With it or not</param>
		public Dialog(string text, bool bQuestion)
		{
			localFont=new System.Drawing.Font( "Book Antiqua", 14, FontStyle.Regular);
			// Needs GameVars.device created before any Dialog is built.
			font=new Microsoft.DirectX.Direct3D.Font(GameVars.device,localFont);

			message=text;
			start=false;
			end=false;
	
			// 10 pixels per step opens a 40 pixel rectangle in 4 steps.
			curSpeed=10;
			
			//10 come from		Speed of first parent rectangle (40 pixels in 4 steps)

			this.bQuestion=bQuestion;
		}

		/// <summary>
		/// Draw window in the middle of the screen
		/// </summary>
		public void Draw()
		{
			// Centre of a 1024x768 screen.
			Draw(new Vector2(512,384));
		}

		/// <summary>
		/// Draws standard rectangle with black marginc
		/// </summary>
		/// <param name="rect">General Rectangle</param>
		public static void DrawRectangle(Rectangle rect)
		{
			// Default colours used for every menu frame piece.
			DrawRectangle(rect, Color.DarkGreen,Color.Yellow);
		}
		///<summary>
		///Query whether this is question
		///</summary>
		public bool IsQuestion
		{
			get
			{
				return bQuestion;
			}
		}
	}
}
