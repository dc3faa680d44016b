using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CsGL.OpenGL;
using Xunit;

// One X display and one current GL context: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shows a control in a form on the X display and reads back what GL drew.
/// </summary>
static class Display
{
	[DllImport(GL.Library)] static extern void glReadPixels(int x, int y, int width, int height, uint format, uint type, byte[] pixels);
	[DllImport(GL.Library)] public static extern void glGetFloatv(uint pname, float[] values);

	public static Form Show(Control control, int width, int height)
	{
		Form form = new Form { ClientSize = new Size(width, height), StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(0, 0) };
		control.Dock = DockStyle.Fill;
		form.Controls.Add(control);
		form.Show();
		Pump();
		return form;
	}

	public static void Pump()
	{
		for (int i = 0; i < 20; i++)
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep(10);
		}
	}

	/// <summary>
	/// The RGB of a pixel in the back buffer, y counted from the top.
	/// </summary>
	public static Color Pixel(Control control, int x, int y)
	{
		byte[] rgb = new byte[4];
		glReadPixels(x, control.ClientSize.Height - 1 - y, 1, 1, 0x1907 /*GL_RGB*/, OpenGL.GL_UNSIGNED_BYTE, rgb);
		return Color.FromArgb(rgb[0], rgb[1], rgb[2]);
	}
}
