/*
 * Holds one vertex as a position with optional colour, texture coordinate and normal, converts it
 * to and from a property-list tree, and emits it to OpenGL. Position-only vertices become a bare
 * array; others become a Hashtable keyed pos, coul, tex and norm, which is read back with length
 * checks.
 */
using System;
using CsGL.Geometry;
using CsGL.OpenGL;

namespace CsGL.Shapes
{
	[Serializable()]
	public class Vertex:GL
	{
		public Point3D pos;
		public float[] coul,tex,norm;

		public object ToPLIST()
		{
			if(coul==null && tex==null && norm==null)
				return Shape.ArrayToPLIST(pos);
			else
			{
				System.Collections.Hashtable ret=new System.Collections.Hashtable();
				ret["pos"]=Shape.ArrayToPLIST(pos);
				if(coul!=null)
					ret["coul"]=Shape.ArrayToPLIST(coul);
				if(tex!=null)
					ret["tex"]=Shape.ArrayToPLIST(tex);
				if(norm!=null)
					ret["norm"]=Shape.ArrayToPLIST(norm);
				return ret;
			}
		}

		public void InitFromPLIST(object o)
		{
			if(o is System.Collections.Hashtable)
			{
				System.Collections.Hashtable h=(System.Collections.Hashtable)o;
				System.Collections.ArrayList t;
				t=(System.Collections.ArrayList)h["pos"];
				pos=new Point3D(Shape.ArrayFromPLIST(t));
				t=(System.Collections.ArrayList)h["coul"];
				// A missing key leaves that field as it was before the call.
				if(t!=null)
				{
					coul=Shape.ArrayFromPLIST(t);
					if(coul.Length!=3 && coul.Length!=4)
						throw new ArgumentException("coul should be null or dim 3 or 4");
				}
				t=(System.Collections.ArrayList)h["tex"];
				if(t!=null)
				{
					tex=Shape.ArrayFromPLIST(t);
					if(tex.Length!=2)
						throw new ArgumentException("tex should be null or dim 2");
				}
				t=(System.Collections.ArrayList)h["norm"];
				if(t!=null)
				{
					norm=Shape.ArrayFromPLIST(t);
					if(norm.Length!=3)
						throw new ArgumentException("norm should be null or dim 3");
				}
			}
			else
			{
				pos=new Point3D(Shape.ArrayFromPLIST((System.Collections.ArrayList)o));
			}
		}

		public void Draw()
		{
			// The attributes go before glVertex3fv because OpenGL gives each vertex the colour,
			// texture coordinate and normal that are current when it is emitted.
			if(coul!=null)
				if(coul.Length==3)
					glColor3fv(coul);
				else
					glColor4fv(coul);
			if(tex!=null)
				glTexCoord2fv(tex);
			if(norm!=null)
				glNormal3fv(norm);
			glVertex3fv(pos);
		}
	}
}
