using System;

namespace CsGL.Geometry
{
	/// <summary>
	/// A point in space, made from and handed on as a float[3].
	/// </summary>
	[Serializable()]
	public struct Point3D
	{
		public float X, Y, Z;

		public Point3D(float[] v)
		{
			X=v[0]; Y=v[1]; Z=v[2];
		}

		public static implicit operator float[](Point3D p)
		{
			return new float[]{p.X, p.Y, p.Z};
		}
	}
}
