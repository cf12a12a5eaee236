using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace PINK
{
	public partial class Dialog
	{
		private const int margin=1;//width of the black margin and of the border inside it
		private const int textMargin=20;//space between text and window border

		/// <summary>
		/// Draw window centred at given point. It opens by curSpeed pixels a side each frame, then shows the text
		/// </summary>
		/// <param name="centre">Centre of the window</param>
		public void Draw(Vector2 centre)
		{
			SizeF size=GameVars.graphics.MeasureString(message,localFont);
			Rectangle full=new Rectangle((int)(centre.X-size.Width/2)-textMargin,(int)(centre.Y-size.Height/2)-textMargin,
				(int)size.Width+2*textMargin,(int)size.Height+2*textMargin);
			if(!start)
			{
				start=true;
				curRect=new Rectangle((int)centre.X,(int)centre.Y,0,0);
			}
			if(!end)
			{
				curRect.Inflate(curSpeed,curSpeed);
				curRect.Intersect(full);
				end=curRect.Equals(full);
			}
			DrawRectangle(curRect);
			if(end)
				font.DrawText(null,message,new Point(full.X+textMargin,full.Y+textMargin),Color.White);
		}

		/// <summary>
		/// Draws rectangle with black margin, border and fill
		/// </summary>
		/// <param name="rect">General Rectangle</param>
		/// <param name="fill">Inside colour</param>
		/// <param name="border">Border colour</param>
		public static void DrawRectangle(Rectangle rect, Color fill, Color border)
		{
			Rectangle inner=rect;
			inner.Inflate(-margin,-margin);
			Rectangle filled=inner;
			filled.Inflate(-margin,-margin);
			GameVars.device.Clear(ClearFlags.Target,Color.Black,1.0f,0,new Rectangle[]{rect});
			GameVars.device.Clear(ClearFlags.Target,border,1.0f,0,new Rectangle[]{inner});
			GameVars.device.Clear(ClearFlags.Target,fill,1.0f,0,new Rectangle[]{filled});
		}
	}
}
