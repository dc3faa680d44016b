using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CsGL.OpenGL
{
	/// <summary>
	/// A control that owns an OpenGL context on its own window, through GLX on the X display that
	/// Mono's Windows Forms opened. The context is current while the control handles its messages,
	/// and a paint shows the drawn frame.
	/// </summary>
	public class OpenGLControl:UserControl
	{
		[DllImport(GL.Library)] static extern IntPtr glXChooseVisual(IntPtr display, int screen, int[] attributes);
		[DllImport(GL.Library)] static extern IntPtr glXCreateContext(IntPtr display, IntPtr visual, IntPtr shareList, bool direct);
		[DllImport(GL.Library)] static extern bool glXMakeCurrent(IntPtr display, IntPtr drawable, IntPtr context);
		[DllImport(GL.Library)] static extern void glXSwapBuffers(IntPtr display, IntPtr drawable);
		[DllImport(GL.Library)] static extern void glXDestroyContext(IntPtr display, IntPtr context);

		// GLX_RGBA, GLX_DOUBLEBUFFER, GLX_DEPTH_SIZE 16, None
		static readonly int[] attributes={4, 5, 12, 16, 0};

		IntPtr display, context;

		public OpenGLControl()
		{
			SetStyle(ControlStyles.Opaque|ControlStyles.AllPaintingInWmPaint|ControlStyles.UserPaint, true);
		}

		/// <summary>
		/// Called once the context is current, before the first size change that it sees.
		/// </summary>
		protected virtual void InitGLContext()
		{
		}

		void MakeCurrent()
		{
			if(context!=IntPtr.Zero)
				glXMakeCurrent(display, Handle, context);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			Type x11=typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
			display=(IntPtr)x11.GetField("DisplayHandle", BindingFlags.Static|BindingFlags.NonPublic).GetValue(null);
			IntPtr visual=glXChooseVisual(display, 0, attributes);
			if(visual==IntPtr.Zero)
				throw new InvalidOperationException("The X display has no double-buffered RGBA visual with a depth buffer");
			context=glXCreateContext(display, visual, IntPtr.Zero, true);
			MakeCurrent();
			InitGLContext();
			OnSizeChanged(EventArgs.Empty);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			glXMakeCurrent(display, IntPtr.Zero, IntPtr.Zero);
			glXDestroyContext(display, context);
			context=IntPtr.Zero;
			base.OnHandleDestroyed(e);
		}

		protected override void WndProc(ref Message m)
		{
			MakeCurrent();
			base.WndProc(ref m);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Mesa reads the window's size again after a swap, so one comes before the control draws
			// at its new size. It shows the last frame drawn once more.
			if(context!=IntPtr.Zero)
				glXSwapBuffers(display, Handle);
			base.OnSizeChanged(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			glXSwapBuffers(display, Handle);
			base.OnPaint(e);
		}
	}
}
