using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Triangulator.Geometry;

namespace Viewer
{
    /// <summary>
    /// Shows an image on a mesh with gl.OGL: Viewer image points triangles [distance]. A points
    /// file has one "x y z" line a point, a triangles file one "a b c" line a triangle (0-based
    /// point indexes). W shows or hides the white edges.
    /// </summary>
    public static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(Create(args));
        }

        public static Form Create(string[] args)
        {
            gl.OGL view = new gl.OGL();
            view.Dock = DockStyle.Fill;
            Form form = new Form();
            form.Text = "Viewer";
            form.ClientSize = new System.Drawing.Size(640, 480);
            form.KeyPreview = true;
            form.Controls.Add(view);
            // The GL context and alpha exist only once the form is shown.
            form.Shown += delegate
            {
                if (args.Length > 3)
                    view.distance = int.Parse(args[3]);
                view.updateTexture(args[0]);
                view.updateGeometry(Read(args[1], n => new Point(n[0], n[1], n[2])), Read(args[2], n => new Triangle((int)n[0], (int)n[1], (int)n[2])));
            };
            form.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.W)
                {
                    view.wire = !view.wire;
                    view.reset();
                }
            };
            return form;
        }

        static List<T> Read<T>(string file, Func<double[], T> make)
        {
            List<T> items = new List<T>();
            foreach (string line in File.ReadAllLines(file))
                if (line.Trim().Length > 0)
                    items.Add(make(Array.ConvertAll(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), s => double.Parse(s, CultureInfo.InvariantCulture))));
            return items;
        }
    }
}
