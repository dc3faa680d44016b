/*
 * Tests Vertex's PLIST round trip, binary serialization and length checks, its Draw calls against
 * a live GL context, and PushbackTextReader's pushback ring and line counting. The drawing test
 * needs Display.Show to create the context, and its assertions read GL state and pixels straight
 * back.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using CsGL.Geometry;
using CsGL.OpenGL;
using CsGL.Shapes;
using CsGL.Util;
using Xunit;

public class VertexTests
{
	static Vertex Make(float[] pos, float[] coul, float[] tex, float[] norm)
	{
		// Point3D(pos) reads pos[0], pos[1] and pos[2], so pos must hold three floats; the other
		// attributes may be null.
		return new Vertex { pos = new Point3D(pos), coul = coul, tex = tex, norm = norm };
	}

	[Fact]
	public void PlistFormsGoBackAndForth()
	{
		Vertex full = Make(new[] { 1f, 2f, 3f }, new[] { 0.1f, 0.2f, 0.3f, 0.4f }, new[] { 0.5f, 0.6f }, new[] { 0f, 0f, 1f });
		object plist = full.ToPLIST();
		// With every attribute set, the PLIST is a Hashtable keyed by attribute name.
		Assert.IsType<Hashtable>(plist);
		Vertex back = new Vertex();
		back.InitFromPLIST(plist);
		Assert.Equal(full.pos, back.pos);
		Assert.Equal(full.coul, back.coul);
		Assert.Equal(full.tex, back.tex);
		Assert.Equal(full.norm, back.norm);

		Vertex bare = Make(new[] { 4f, 5f, 6f }, null, null, null);
		plist = bare.ToPLIST();
		// With only a position set, the PLIST is the bare three-element list.
		Assert.Equal(new ArrayList { 4f, 5f, 6f }, (ArrayList)plist);
		back = new Vertex();
		back.InitFromPLIST(plist);
		Assert.Equal(bare.pos, back.pos);
		Assert.Null(back.coul);

		MemoryStream stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, full);
		stream.Position = 0;
		Assert.Equal(full.tex, ((Vertex)new BinaryFormatter().Deserialize(stream)).tex);
	}

	/// <summary>
	/// Each length is one off from what the round trip accepts: colour 3 or 4, texture 2, normal 3.
	/// </summary>
	[Theory]
	[InlineData("coul", 2)]
	[InlineData("tex", 3)]
	[InlineData("norm", 2)]
	public void PlistWithWrongLengthThrows(string key, int length)
	{
		Hashtable h = new Hashtable();
		h["pos"] = Shape.ArrayToPLIST(new[] { 0f, 0f, 0f });
		h[key] = Shape.ArrayToPLIST(new float[length]);
		Assert.Throws<ArgumentException>(() => new Vertex().InitFromPLIST(h));
	}

	[Fact]
	public void DrawSetsAttributesAndPutsTheTriangleOnScreen()
	{
		OpenGLControl control = new OpenGLControl();
		using (Form form = Display.Show(control, 64, 64))
		{
			OpenGL.glClear(OpenGL.GL_COLOR_BUFFER_BIT);
			OpenGL.glBegin(OpenGL.GL_TRIANGLES);
			// Only this vertex sets colour, texture and normal; the two later ones pass nulls, and
			// the current values read below are still this vertex's.
			Make(new[] { -1f, -1f, 0f }, new[] { 1f, 0f, 0f }, new[] { 0.25f, 0.75f }, new[] { 0f, 1f, 0f }).Draw();
			Make(new[] { 1f, -1f, 0f }, null, null, null).Draw();
			Make(new[] { -1f, 1f, 0f }, null, null, null).Draw();
			OpenGL.glEnd();
			OpenGL.glFlush();

			float[] current = new float[4];
			Display.glGetFloatv(0x0B00 /*GL_CURRENT_COLOR*/, current);
			// glColor3fv leaves alpha at 1, so three floats read back as four.
			Assert.Equal(new[] { 1f, 0f, 0f, 1f }, current);
			Display.glGetFloatv(0x0B03 /*GL_CURRENT_TEXTURE_COORDS*/, current);
			Assert.Equal(new[] { 0.25f, 0.75f, 0f, 1f }, current);
			Display.glGetFloatv(0x0B02 /*GL_CURRENT_NORMAL*/, current);
			Assert.Equal(new[] { 0f, 1f, 0f }, new[] { current[0], current[1], current[2] });

			// The triangle covers the lower left half of the window.
			Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0), Display.Pixel(control, 5, 58));
			// The top right pixel lies outside the triangle and keeps the default black clear
			// colour.
			Assert.Equal(System.Drawing.Color.FromArgb(0, 0, 0), Display.Pixel(control, 58, 5));
		}
	}
}

public class PushbackTextReaderTests
{
	[Fact]
	public void UnreadComesBackLastInFirstOut()
	{
		PushbackTextReader reader = new PushbackTextReader(new StringReader("xy"), 4);
		reader.Unread('a');
		reader.Unread('b');
		Assert.Equal('b', reader.Peek());
		Assert.Equal('b', reader.Read());
		Assert.Equal('a', reader.Read());
		Assert.Equal('x', reader.Read());
	}

	[Fact]
	public void LineCountsEachNewlineOnce()
	{
		PushbackTextReader reader = new PushbackTextReader(new StringReader("a\nb\ncd"), 4);
		char[] buffer = new char[3];
		Assert.Equal(3, reader.Read(buffer, 0, 3));
		// Reading a, newline, b crosses one newline, so Line goes from 1 to 2; unreading the
		// newline takes it back to 1.
		Assert.Equal(2, reader.Line);
		reader.Unread('\n');
		Assert.Equal(1, reader.Line);
		Assert.Equal(3, reader.Read(buffer, 0, 3));
		// This read takes the pushed newline, the stream's newline and c: two newlines, so Line
		// goes from 1 to 3.
		Assert.Equal(3, reader.Line);

		// Only the one character read counts, not the stale newline left in the buffer.
		buffer = new char[] { ' ', '\n', '\n' };
		Assert.Equal(1, reader.Read(buffer, 0, 3));
		Assert.Equal(3, reader.Line);
	}

	[Fact]
	public void ReadWrapsTheRingAtAnUnreadEnd()
	{
		// A third Unread into a ring of two overwrites 'a' and leaves the -1 in the last slot.
		PushbackTextReader reader = new PushbackTextReader(new StringReader("z"), 2);
		reader.Unread('a');
		reader.Unread('b');
		reader.Unread(-1);
		// The -1 comes out first and ends the read with nothing copied; after it, b is next and a
		// is gone.
		Assert.Equal(0, reader.Read(new char[4], 0, 4));
		Assert.Equal('b', reader.Peek());
		Assert.Equal('b', reader.Read());
		Assert.Equal('z', reader.Read());
	}
}
