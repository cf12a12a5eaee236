// Stand-in for Managed DirectX 1.1 (Microsoft.DirectX.Direct3D): no graphics card is used. The
// device draws into an in-memory back buffer with System.Drawing and Present copies it onto the
// window; sprites, textures and fonts draw into that back buffer.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
	public enum Format { X8R8G8B8 = 22 }
	public enum DeviceType { Hardware = 1 }
	[Flags] public enum CreateFlags { SoftwareVertexProcessing = 32 }
	public enum SwapEffect { Discard = 1 }
	public enum Cull { None = 1 }
	public enum Blend { SourceAlpha = 5, DestinationAlpha = 7 }
	[Flags] public enum ClearFlags { Target = 1 }
	[Flags] public enum SpriteFlags { AlphaBlend = 16 }

	public struct DisplayMode
	{
		public Format Format;
	}

	public class AdapterInformation
	{
		public DisplayMode CurrentDisplayMode
		{
			get
			{
				DisplayMode mode = new DisplayMode();
				mode.Format = Manager.DrawingFormat;
				return mode;
			}
		}
	}

	public sealed class Manager
	{
		// The back buffer is a 32-bit RGB bitmap.
		internal const Format DrawingFormat = Format.X8R8G8B8;
		private static readonly AdapterInformation[] adapters = { new AdapterInformation() };

		public static AdapterInformation[] Adapters
		{
			get { return adapters; }
		}

		public static bool CheckDeviceType(int adapter, DeviceType checkType, Format displayFormat,
			Format backBufferFormat, bool windowed)
		{
			return adapter == 0 && displayFormat == DrawingFormat && backBufferFormat == DrawingFormat;
		}
	}

	public class PresentParameters
	{
		public SwapEffect SwapEffect;
		public bool Windowed;
		public Format BackBufferFormat;
		public int BackBufferCount;
		public int BackBufferWidth;
		public int BackBufferHeight;
	}

	/// <summary>Keeps the render states it is given; the System.Drawing renderer always blends by alpha.</summary>
	public class RenderStateManager
	{
		public Cull CullMode { get; set; }
		public bool AlphaBlendEnable { get; set; }
		public Blend SourceBlend { get; set; }
		public Blend DestinationBlend { get; set; }
	}

	public class Device
	{
		private readonly Control target;
		private readonly Bitmap backBuffer;
		internal readonly Graphics Surface;
		private readonly RenderStateManager renderState = new RenderStateManager();

		/// <summary>
		/// Full screen takes the back buffer size from the parameters and sizes the window's client
		/// area to it; windowed uses the client area as it is.
		/// </summary>
		public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags,
			PresentParameters presentationParameters)
		{
			target = renderWindow;
			if (!presentationParameters.Windowed)
				target.ClientSize = new Size(presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight);
			backBuffer = new Bitmap(target.ClientSize.Width, target.ClientSize.Height, PixelFormat.Format32bppRgb);
			Surface = Graphics.FromImage(backBuffer);
			Surface.InterpolationMode = InterpolationMode.NearestNeighbor;
			Surface.PixelOffsetMode = PixelOffsetMode.Half;
		}

		public RenderStateManager RenderState
		{
			get { return renderState; }
		}

		public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
		{
			Clear(flags, color, zdepth, stencil, new Rectangle[] { new Rectangle(Point.Empty, backBuffer.Size) });
		}

		/// <summary>Fills the given rectangles of the back buffer with the colour; empty ones are skipped.</summary>
		public void Clear(ClearFlags flags, Color color, float zdepth, int stencil, Rectangle[] regions)
		{
			Surface.ResetTransform();
			Surface.CompositingMode = CompositingMode.SourceCopy;
			using (SolidBrush brush = new SolidBrush(color))
				foreach (Rectangle region in regions)
					if (region.Width > 0 && region.Height > 0)
						Surface.FillRectangle(brush, region);
			Surface.CompositingMode = CompositingMode.SourceOver;
		}

		public void BeginScene()
		{
		}

		public void EndScene()
		{
		}

		/// <summary>Copies the back buffer onto the window, unless the window is already gone.</summary>
		public void Present()
		{
			if (target.IsDisposed || !target.IsHandleCreated)
				return;
			using (Graphics window = target.CreateGraphics())
				window.DrawImageUnscaled(backBuffer, 0, 0);
		}
	}

	public class Texture
	{
		internal readonly Bitmap Image;

		internal Texture(Bitmap image)
		{
			Image = image;
		}

		/// <summary>Releases the picture; the texture can't be drawn afterwards.</summary>
		public void Dispose()
		{
			Image.Dispose();
		}
	}

	public sealed class TextureLoader
	{
		/// <summary>Reads a .tga with Pfim and any other picture with System.Drawing; a missing file throws.</summary>
		public static Texture FromFile(Device device, string srcFile)
		{
			if (!File.Exists(srcFile))
				throw new FileNotFoundException("Texture file not found", srcFile);
			if (srcFile.EndsWith(".tga", StringComparison.OrdinalIgnoreCase))
				return new Texture(ReadTarga(srcFile));
			Bitmap image;
			using (Image file = System.Drawing.Image.FromFile(srcFile))
			{
				image = new Bitmap(file.Width, file.Height, PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(image))
					g.DrawImage(file, 0, 0, file.Width, file.Height);
			}
			return new Texture(image);
		}

		private static Bitmap ReadTarga(string srcFile)
		{
			using (Pfim.IImage tga = Pfim.Pfim.FromFile(srcFile))
			{
				PixelFormat format;
				if (tga.Format == Pfim.ImageFormat.Rgba32)
					format = PixelFormat.Format32bppArgb;
				else if (tga.Format == Pfim.ImageFormat.Rgb24)
					format = PixelFormat.Format24bppRgb;
				else
					throw new NotSupportedException("Unsupported targa format " + tga.Format);
				Bitmap image = new Bitmap(tga.Width, tga.Height, format);
				BitmapData bits = image.LockBits(new Rectangle(0, 0, tga.Width, tga.Height), ImageLockMode.WriteOnly, format);
				int rowBytes = tga.Width * tga.BitsPerPixel / 8;
				for (int row = 0; row < tga.Height; row++)
					Marshal.Copy(tga.Data, row * tga.Stride, bits.Scan0 + row * bits.Stride, rowBytes);
				image.UnlockBits(bits);
				return image;
			}
		}
	}

	public class Sprite
	{
		private readonly Device device;

		public Sprite(Device device)
		{
			this.device = device;
			Transform = Matrix.Identity;
		}

		public Matrix Transform { get; set; }

		public void Begin(SpriteFlags flags)
		{
		}

		public void End()
		{
		}

		/// <summary>Draws srcRectangle of the texture at position minus center, through Transform.</summary>
		public void Draw(Texture srcTexture, Rectangle srcRectangle, Vector3 center, Vector3 position, Color color)
		{
			Matrix m = Transform;
			Graphics surface = device.Surface;
			surface.Transform = new System.Drawing.Drawing2D.Matrix(m.M11, m.M12, m.M21, m.M22, m.M41, m.M42);
			surface.DrawImage(srcTexture.Image,
				new RectangleF(position.X - center.X, position.Y - center.Y, srcRectangle.Width, srcRectangle.Height),
				srcRectangle, GraphicsUnit.Pixel);
			surface.ResetTransform();
		}
	}

	public class Font
	{
		private readonly Device device;
		private readonly System.Drawing.Font font;

		public Font(Device device, System.Drawing.Font font)
		{
			this.device = device;
			this.font = font;
		}

		/// <summary>Draws the text with its top left corner at pos; returns the text's height.</summary>
		public int DrawText(Sprite sprite, string text, Point pos, Color color)
		{
			Graphics surface = device.Surface;
			surface.ResetTransform();
			using (SolidBrush brush = new SolidBrush(color))
				surface.DrawString(text, font, brush, pos);
			return (int)Math.Ceiling(surface.MeasureString(text, font).Height);
		}
	}
}
