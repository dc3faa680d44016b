/*
 * Extends GL with the fixed-function calls and enum values that the viewer, GLU and the tests use,
 * imported from the same library through the inherited Library constant. The constants are int
 * while the imports take uint; a constant int within range converts implicitly, so the constants
 * pass straight in.
 */
using System.Runtime.InteropServices;

namespace CsGL.OpenGL
{
	/// <summary>
	/// The rest of the OpenGL 1.x entry points and their constants.
	/// </summary>
	public class OpenGL:GL
	{
		public const int GL_LINES=0x0001, GL_TRIANGLES=0x0004, GL_LEQUAL=0x0203, GL_FRONT_AND_BACK=0x0408;
		public const int GL_LIGHTING=0x0B50, GL_COLOR_MATERIAL=0x0B57, GL_DEPTH_TEST=0x0B71;
		public const int GL_PERSPECTIVE_CORRECTION_HINT=0x0C50, GL_TEXTURE_2D=0x0DE1, GL_NICEST=0x1102;
		public const int GL_UNSIGNED_BYTE=0x1401, GL_MODELVIEW=0x1700, GL_PROJECTION=0x1701, GL_FILL=0x1B02;
		public const int GL_SMOOTH=0x1D01, GL_LINEAR=0x2601, GL_TEXTURE_MAG_FILTER=0x2800, GL_TEXTURE_MIN_FILTER=0x2801;
		public const int GL_LIGHT0=0x4000, GL_RGB8=0x8051, GL_BGR=0x80E0;
		/// <summary>
		/// These two are bits, combined with | into one glClear mask.
		/// </summary>
		public const int GL_DEPTH_BUFFER_BIT=0x0100, GL_COLOR_BUFFER_BIT=0x4000;

		[DllImport(Library)] public static extern void glShadeModel(uint mode);
		[DllImport(Library)] public static extern void glClearColor(float red, float green, float blue, float alpha);
		/// <summary>
		/// Sets the value that later glClear calls write; nothing is cleared until glClear runs.
		/// </summary>
		[DllImport(Library)] public static extern void glClearDepth(double depth);
		[DllImport(Library)] public static extern void glClear(uint mask);
		[DllImport(Library)] public static extern void glEnable(uint cap);
		[DllImport(Library)] public static extern void glDisable(uint cap);
		[DllImport(Library)] public static extern void glDepthFunc(uint func);
		[DllImport(Library)] public static extern void glHint(uint target, uint mode);
		[DllImport(Library)] public static extern void glPointSize(float size);
		[DllImport(Library)] public static extern void glPolygonMode(uint face, uint mode);
		[DllImport(Library)] public static extern void glViewport(int x, int y, int width, int height);
		[DllImport(Library)] public static extern void glMatrixMode(uint mode);
		[DllImport(Library)] public static extern void glLoadIdentity();
		[DllImport(Library)] public static extern void glPushMatrix();
		[DllImport(Library)] public static extern void glPopMatrix();
		/// <summary>
		/// m is 16 floats in column-major order, the layout Matrix4f.get writes.
		/// </summary>
		[DllImport(Library)] public static extern void glMultMatrixf(float[] m);
		[DllImport(Library)] public static extern void glFrustum(double left, double right, double bottom, double top, double zNear, double zFar);
		[DllImport(Library)] public static extern void glTranslatef(float x, float y, float z);
		[DllImport(Library)] public static extern void glTranslated(double x, double y, double z);
		[DllImport(Library)] public static extern void glRotated(double angle, double x, double y, double z);
		[DllImport(Library)] public static extern void glBindTexture(uint target, uint texture);
		/// <summary>
		/// Between glBegin and glEnd only vertex and attribute calls are valid, and each glVertex
		/// takes the colour, texture coordinate and normal set last.
		/// </summary>
		[DllImport(Library)] public static extern void glBegin(uint mode);
		[DllImport(Library)] public static extern void glEnd();
		[DllImport(Library)] public static extern void glColor3f(float red, float green, float blue);
		[DllImport(Library)] public static extern void glTexCoord2d(double s, double t);
		[DllImport(Library)] public static extern void glVertex3d(double x, double y, double z);
		/// <summary>
		/// Sends queued commands on without waiting for them to finish.
		/// </summary>
		[DllImport(Library)] public static extern void glFlush();
	}
}
