using System;
using System.Collections;
using System.Globalization;

namespace CsGL.Shapes
{
	/// <summary>
	/// Shapes are stored as PLISTs, where an array of numbers is an ArrayList.
	/// </summary>
	public class Shape
	{
		public static ArrayList ArrayToPLIST(float[] a)
		{
			return new ArrayList(a);
		}

		public static float[] ArrayFromPLIST(ArrayList l)
		{
			float[] ret=new float[l.Count];
			for(int i=0; i<ret.Length; i++)
				ret[i]=Convert.ToSingle(l[i], CultureInfo.InvariantCulture);
			return ret;
		}
	}
}
