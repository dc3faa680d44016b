/*
 * P/Invoke bindings into libGL for the calls that take a float or uint array. OpenGL derives from
 * this class, so its imports reach the same library through Library.
 */
using System;
using System.Runtime.InteropServices;

namespace CsGL.OpenGL
{
	/// <summary>
	/// OpenGL entry points, called straight into the system's libGL.
	/// </summary>
	[Serializable()]
	public class GL
	{
		/// <summary>
		/// Every DllImport in GL, OpenGL, OpenGLControl and Display names this constant, so
		/// changing it retargets them all.
		/// </summary>
		public const string Library="libGL.so.1";

		/// <summary>
		/// Each array is passed as a pointer to its first element, so it must hold as many floats
		/// as the suffix says.
		/// </summary>
		[DllImport(Library)] public static extern void glColor3fv(float[] v);
		[DllImport(Library)] public static extern void glColor4fv(float[] v);
		[DllImport(Library)] public static extern void glTexCoord2fv(float[] v);
		[DllImport(Library)] public static extern void glNormal3fv(float[] v);
		[DllImport(Library)] public static extern void glVertex3fv(float[] v);
		[DllImport(Library)] public static extern void glGenTextures(int n, uint[] textures);
		[DllImport(Library)] public static extern void glDeleteTextures(int n, uint[] textures);
		[DllImport(Library)] public static extern void glTexImage2D(uint target, int level, int internalFormat, int width, int height, int border, uint format, uint type, IntPtr pixels);
		[DllImport(Library)] public static extern void glTexParameteri(uint target, uint pname, int param);
	}
}
