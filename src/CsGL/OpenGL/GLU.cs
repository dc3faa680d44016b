using System;

namespace CsGL.OpenGL
{
	/// <summary>
	/// The GLU helpers that are used, in terms of OpenGL.
	/// </summary>
	public class GLU
	{
		/// <summary>
		/// A symmetric frustum with a vertical field of view of fovy degrees.
		/// </summary>
		public static void gluPerspective(double fovy, double aspect, double zNear, double zFar)
		{
			double top=zNear*Math.Tan(fovy*Math.PI/360);
			OpenGL.glFrustum(-top*aspect, top*aspect, -top, top, zNear, zFar);
		}
	}
}
