using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The viewer as the example program starts it, driven by real X mouse and key events.
/// </summary>
public class ViewerTests
{
	static readonly Color Red = Color.FromArgb(255, 0, 0), Green = Color.FromArgb(0, 255, 0), Blue = Color.FromArgb(0, 0, 255), Yellow = Color.FromArgb(255, 255, 0), Black = Color.FromArgb(0, 0, 0);

	/// <summary>
	/// Starts the example on a 64x64 image with red, green, blue and yellow quarters (red top
	/// left, green top right), the corners of the unit square and (0, 0.5, 0.4) as points, and
	/// the given triangles. A 24-bit image is saved as a BMP, any other as a PNG.
	/// </summary>
	static gl.OGL Open(string triangles, PixelFormat format = PixelFormat.Format24bppRgb, params string[] distance)
	{
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		string[] args = { Path.Combine(dir, "image"), Path.Combine(dir, "points.txt"), Path.Combine(dir, "triangles.txt") };
		using (Bitmap image = new Bitmap(64, 64, format))
		{
			for (int x = 0; x < 64; x++)
				for (int y = 0; y < 64; y++)
					image.SetPixel(x, y, y < 32 ? (x < 32 ? Red : Green) : (x < 32 ? Blue : Yellow));
			image.Save(args[0], format == PixelFormat.Format24bppRgb ? ImageFormat.Bmp : ImageFormat.Png);
		}
		File.WriteAllText(args[1], "0 0 0\n1 0 0\n0 1 0\n1 1 0\n0 0.5 0.4\n");
		File.WriteAllText(args[2], triangles);
		Form form = Viewer.Program.Create(args.Concat(distance).ToArray());
		form.StartPosition = FormStartPosition.Manual;
		form.Location = new System.Drawing.Point(0, 0);
		form.Show();
		Display.Pump();
		return (gl.OGL)form.Controls[0];
	}

	static void Xdotool(Control control, string command)
	{
		System.Drawing.Point origin = control.PointToScreen(System.Drawing.Point.Empty);
		Process.Start("xdotool", "windowfocus --sync " + control.FindForm().Handle + " mousemove " + origin.X + " " + origin.Y + " " + command).WaitForExit();
		Display.Pump();
	}

	[Theory]
	[InlineData(null, 1.44, PixelFormat.Format24bppRgb)]
	[InlineData("20", 3.24, PixelFormat.Format32bppArgb)]
	public void ImageLandsAsItLooksAtAnyDistanceAndPixelFormat(string distance, double z, PixelFormat format)
	{
		gl.OGL view = Open("0 1 2\n1 3 2\n", format, distance == null ? new string[0] : new[] { distance });
		using (view.FindForm())
		{
			// normalize's worked example: (0, 0.5, 0.4) goes to (0.268 Z, 0, Z) with Z = (0.4 distance / 10 + 1)^2.
			Assert.Equal(z, view.points[4].Z, 6);
			Assert.Equal(Math.Tan(Math.PI / 12) * z, view.points[4].X, 6);
			Assert.Equal(0, view.points[4].Y, 6);
			Assert.Equal(0.4, view.txpoints[4].Z);

			int w = view.ClientSize.Width, h = view.ClientSize.Height;
			Assert.Equal(Red, Display.Pixel(view, w / 8, h / 8));
			Assert.Equal(Green, Display.Pixel(view, w * 7 / 8, h / 8));
			Assert.Equal(Blue, Display.Pixel(view, w / 8, h * 7 / 8));
			Assert.Equal(Yellow, Display.Pixel(view, w * 7 / 8, h * 7 / 8));

			// A resize keeps the image filling the window.
			view.FindForm().ClientSize = new Size(200, 300);
			Display.Pump();
			Assert.Equal(Yellow, Display.Pixel(view, 190, 290));
		}
	}

	[Fact]
	public void WShowsAndHidesWhiteEdges()
	{
		gl.OGL view = Open("0 1 2\n1 3 2\n");
		using (view.FindForm())
		{
			Func<int> whiteInRow = delegate
			{
				int white = 0;
				for (int x = 0; x < view.ClientSize.Width; x++)
					if (Display.Pixel(view, x, view.ClientSize.Height / 4).GetBrightness() > 0.9)
						white++;
				return white;
			};
			Assert.Equal(0, whiteInRow());
			Xdotool(view, "key w");
			Assert.NotEqual(0, whiteInRow());
			Xdotool(view, "key w");
			Assert.Equal(0, whiteInRow());
		}
	}

	[Fact]
	public void DragsAndKeysMoveThePicture()
	{
		gl.OGL view = Open("0 1 2\n1 3 2\n");
		using (view.FindForm())
		{
			int h = view.ClientSize.Height;
			Xdotool(view, "key --repeat 30 a");
			Assert.Equal(Black, Display.Pixel(view, 10, h / 2));
			Xdotool(view, "key --repeat 30 d");
			Assert.Equal(Blue, Display.Pixel(view, 10, h - 10));

			// A left drag pans 100 pixels' worth right and down: the top left corner goes black.
			Xdotool(view, "mousemove_relative 200 200 mousedown 1 mousemove_relative 100 100 mouseup 1");
			Assert.Equal(Black, Display.Pixel(view, 10, 10));
			Xdotool(view, "mousemove_relative 300 300 mousedown 1 mousemove_relative -- -100 -100 mouseup 1");
			Assert.Equal(Red, Display.Pixel(view, 10, 10));

			// A right drag orbits: the square turns away, and its left edge leaves the window's.
			Xdotool(view, "mousemove_relative 200 200 mousedown 3 mousemove_relative 40 0 mouseup 3");
			Assert.Equal(Black, Display.Pixel(view, 2, h / 2));
		}
	}

	[Fact]
	public void BadTriangleIndexEndsTheFrameEarly()
	{
		gl.OGL view = Open("0 1 2\n1 3 9\n");
		using (Form form = view.FindForm())
		{
			Assert.Equal(Black, Display.Pixel(view, view.ClientSize.Width * 7 / 8, view.ClientSize.Height * 7 / 8));
			Xdotool(view, "key a");
			Assert.True(form.Visible);
		}
	}
}
