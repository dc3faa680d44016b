/*
 * Displays a textured triangle mesh in an OpenGL control and lets the user move the view.
 * updateGeometry copies the points, keeps the originals as texture coordinates and reshapes the
 * copies to fit the view frustum; updateTexture uploads a bitmap; PlotGL draws through plotScene.
 * Left drag and the A and D keys set a pan, right drag sets two view angles, and setCamera turns
 * these into the projection matrix before each redraw. An arcball rotation in ThisRot, guarded by
 * matrixLock, is multiplied into the model view when drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Triangulator.Geometry;
using Bitmap = System.Drawing.Bitmap;
using Point = Triangulator.Geometry.Point;

namespace gl
{
    public class OGL : CsGL.OpenGL.OpenGLControl
    {
        static int height = 0;
        static int width = 0;
        private float anglex_i = 0;
        private float angley_i = 0;
        double alpha;
        CsGL.OpenGL.OpenGLTexture2D Texture;

        Object matrixLock = new Object();

        arcball arcBall = new arcball(640, 480);
        float[] matrix = new float[16];

        Matrix4f LastRot = new Matrix4f();
        Matrix4f ThisRot = new Matrix4f();

        public uint[] texture = new uint[1];

        /// <summary>
        /// Scales how far apart depths are spread in normalize, so it takes effect only when
        /// geometry is loaded.
        /// </summary>
        public int distance = 5;
        float zoom = 1f;
        float anglex = 0f;
        float angley = 0f;

        float panx = 0f;
        float pany = 0f;

        float panx_i = 0f;
        float pany_i = 0f;

        public Boolean wire = false;

        double fov = Math.PI / 6;

        /// <summary>
        /// These drag flags are static, so all instances share them; each is set on mouse down and
        /// cleared on mouse up.
        /// </summary>
        static bool isLeftDrag = false;
        static bool isRightDrag = false;

        public List<Triangle> tris = new List<Triangle>();
        public List<Point> points = new List<Point>();
        public List<Point> txpoints = new List<Point>();

        public OGL()
            : base()
        {
            this.KeyDown += new KeyEventHandler(OurView_OnKeyDown);
            GC.Collect();
        }

        protected override void InitGLContext()
        {
            CsGL.OpenGL.OpenGL.glShadeModel(CsGL.OpenGL.OpenGL.GL_SMOOTH);
            CsGL.OpenGL.OpenGL.glClearColor(0.0f, 0.0f, 0.0f, 0.5f);
            CsGL.OpenGL.OpenGL.glClearDepth(1.0f);
            CsGL.OpenGL.OpenGL.glEnable(CsGL.OpenGL.OpenGL.GL_DEPTH_TEST);
            CsGL.OpenGL.OpenGL.glDepthFunc(CsGL.OpenGL.OpenGL.GL_LEQUAL);
            CsGL.OpenGL.OpenGL.glHint(CsGL.OpenGL.OpenGL.GL_PERSPECTIVE_CORRECTION_HINT, CsGL.OpenGL.OpenGL.GL_NICEST);
            CsGL.OpenGL.OpenGL.glPointSize(4);
            // setCamera runs on resize and on every view change and reloads both matrices, so this
            // perspective and translation last only until then.
            CsGL.OpenGL.GLU.gluPerspective(25.0, (double)width / height, 1, 15);
            CsGL.OpenGL.OpenGL.glTranslatef(0.0f, 0.0f, -4.0f);
            CsGL.OpenGL.OpenGL.glEnable(CsGL.OpenGL.OpenGL.GL_LIGHTING);
            CsGL.OpenGL.OpenGL.glEnable(CsGL.OpenGL.OpenGL.GL_LIGHT0);
            CsGL.OpenGL.OpenGL.glEnable(CsGL.OpenGL.OpenGL.GL_COLOR_MATERIAL);
            MouseControl MyMouseControl = new MouseControl(this);
            MyMouseControl.AddControl(this);

            MyMouseControl.LeftMouseDown += new MouseEventHandler(this.glOnLeftMouseDown);
            MyMouseControl.LeftMouseUp += new MouseEventHandler(this.glOnLeftMouseUp);

            MyMouseControl.RightMouseDown += new MouseEventHandler(this.glOnRightMouseDown);
            MyMouseControl.RightMouseUp += new MouseEventHandler(this.glOnRightMouseUp);
            this.MouseMove += new MouseEventHandler(this.glOnMouseMove);

            // tan(15°) is about 0.268; both setCamera and normalize depend on it.
            alpha = Math.Tan(fov / 2);
        }


        private void setCamera()
        {
            CsGL.OpenGL.OpenGL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_PROJECTION);
            CsGL.OpenGL.OpenGL.glLoadIdentity();

            // The frustum reaches ±alpha/2 at near distance 0.5, so its sides have slope alpha: a
            // point at depth d lies on the edge when |x| = alpha·d, which is what normalize
            // produces.
            CsGL.OpenGL.OpenGL.glFrustum(-alpha / 2, alpha / 2, -alpha / 2, alpha / 2, 0.5, 1000);

            // Because this is applied after the frustum, the pan shifts the scene in eye space,
            // with 1000 pan units making one unit.
            CsGL.OpenGL.OpenGL.glTranslated(panx / 1000f, -pany / 1000f, 0);

            // Read bottom up, a vertex is moved by -1 in z, turned by the two angles, moved back
            // and then turned 180° about Y. The angles therefore pivot about the point at z = 1,
            // which the half turn puts one unit in front of the eye. The second axis follows
            // anglex: it is the X axis at 0 and the Z axis at 90.
            CsGL.OpenGL.OpenGL.glRotated(180, 0, 1, 0);
            CsGL.OpenGL.OpenGL.glTranslated(0, 0, 1);

            CsGL.OpenGL.OpenGL.glRotated(anglex, 0, 1, 0);
            CsGL.OpenGL.OpenGL.glRotated(angley, Math.Cos(anglex * Math.PI / 180.0), 0, Math.Sin(anglex * Math.PI / 180.0));

            CsGL.OpenGL.OpenGL.glTranslated(0, 0, -1);

            CsGL.OpenGL.OpenGL.glMatrixMode(CsGL.OpenGL.OpenGL.GL_MODELVIEW);
            CsGL.OpenGL.OpenGL.glLoadIdentity();
        }

        protected override void OnSizeChanged(EventArgs e)
        {

            base.OnSizeChanged(e);

            Size size = this.Size;

            /* Holds the Height Of The Window. */
            height = size.Height;
            /* Holds The Width Of The Window. */
            width = size.Width;

            /* Reset The Current Viewport And Perspective Transformation. */
            CsGL.OpenGL.OpenGL.glViewport(0, 0, width, height);

            setCamera();

            arcBall.setBounds(width, height);
            PlotGL();

        }

        public void updateTexture(String filename)
        {
            CsGL.OpenGL.OpenGL.glEnable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);

            Bitmap bitmap = new Bitmap(filename);
            Rectangle rectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            System.Drawing.Imaging.BitmapData bitmapdata;
            // The upload reads 3 bytes per pixel in BGR order, so the pixels are locked as 24 bits
            // per pixel whatever the file holds. GDI+ pads rows to 4 bytes, which matches GL's
            // default unpack alignment.
            bitmapdata = bitmap.LockBits(rectangle, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Each call deletes the previous texture and makes a new texture name, and plotScene
            // binds texture[0], the most recent one.
            CsGL.OpenGL.GL.glDeleteTextures(1, texture);
            CsGL.OpenGL.GL.glGenTextures(1, texture);
            CsGL.OpenGL.OpenGL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, texture[0]);
            CsGL.OpenGL.GL.glTexImage2D(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, 0, CsGL.OpenGL.OpenGL.GL_RGB8, bitmap.Width, bitmap.Height, 0, CsGL.OpenGL.OpenGL.GL_BGR, CsGL.OpenGL.OpenGL.GL_UNSIGNED_BYTE, bitmapdata.Scan0);

            // Both filters are linear because only level 0 is uploaded; the default minifying
            // filter needs mipmaps and would leave the texture incomplete.
            CsGL.OpenGL.GL.glTexParameteri(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MIN_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);
            CsGL.OpenGL.GL.glTexParameteri(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, CsGL.OpenGL.OpenGL.GL_TEXTURE_MAG_FILTER, CsGL.OpenGL.OpenGL.GL_LINEAR);

            // Unlocking after glTexImage2D is fine because that call copies the pixels into GL
            // before it returns.
            bitmap.UnlockBits(bitmapdata);
            bitmap.Dispose();
        }

        public void PlotGL()
        {
            try
            {
                lock (matrixLock)
                {
                    // The rotation is copied under matrixLock so that drag cannot change ThisRot
                    // halfway through the copy.
                    ThisRot.get(matrix);
                }

                CsGL.OpenGL.OpenGL.glClear(CsGL.OpenGL.OpenGL.GL_COLOR_BUFFER_BIT | CsGL.OpenGL.OpenGL.GL_DEPTH_BUFFER_BIT);
                // Model view is reset each frame, so only the arcball matrix pushed next positions
                // the mesh; the view itself comes from the projection matrix.
                CsGL.OpenGL.OpenGL.glLoadIdentity();

                CsGL.OpenGL.OpenGL.glPushMatrix();
                CsGL.OpenGL.OpenGL.glMultMatrixf(matrix);
                CsGL.OpenGL.OpenGL.glPolygonMode(CsGL.OpenGL.OpenGL.GL_FRONT_AND_BACK, CsGL.OpenGL.OpenGL.GL_FILL);
                CsGL.OpenGL.OpenGL.glColor3f(1.0f, 1.0f, 1.0f);
                plotScene();

                CsGL.OpenGL.OpenGL.glPopMatrix();
                CsGL.OpenGL.OpenGL.glFlush();
                Invalidate();
            }
            catch
            {
            }
        }

        private void plotScene()
        {
            CsGL.OpenGL.OpenGL.glEnable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
            // Each triangle corner takes its texture coordinate from txpoints and its position
            // from points, using the same index into both lists.
            CsGL.OpenGL.OpenGL.glBindTexture(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D, texture[0]);

            CsGL.OpenGL.OpenGL.glBegin(CsGL.OpenGL.OpenGL.GL_TRIANGLES);
            foreach (Triangle tri in tris)
            {
                CsGL.OpenGL.OpenGL.glTexCoord2d(txpoints[tri.p1].X, txpoints[tri.p1].Y);
                CsGL.OpenGL.OpenGL.glVertex3d(points[tri.p1].X, points[tri.p1].Y, points[tri.p1].Z);
                CsGL.OpenGL.OpenGL.glTexCoord2d(txpoints[tri.p2].X, txpoints[tri.p2].Y);
                CsGL.OpenGL.OpenGL.glVertex3d(points[tri.p2].X, points[tri.p2].Y, points[tri.p2].Z);
                CsGL.OpenGL.OpenGL.glTexCoord2d(txpoints[tri.p3].X, txpoints[tri.p3].Y);
                CsGL.OpenGL.OpenGL.glVertex3d(points[tri.p3].X, points[tri.p3].Y, points[tri.p3].Z);
            }
            CsGL.OpenGL.OpenGL.glEnd();

            // Texturing is turned off before the wire pass so that the lines are drawn in plain
            // white.
            CsGL.OpenGL.OpenGL.glDisable(CsGL.OpenGL.OpenGL.GL_TEXTURE_2D);
            if (wire)
            {
                CsGL.OpenGL.OpenGL.glColor3f(1.0f, 1.0f, 1.0f);
                // Each edge is sent as its own two-vertex line, so an edge shared by two triangles
                // is drawn twice.
                CsGL.OpenGL.OpenGL.glBegin(CsGL.OpenGL.OpenGL.GL_LINES);
                foreach (Triangle tri in tris)
                {
                    CsGL.OpenGL.OpenGL.glVertex3d(points[tri.p1].X, points[tri.p1].Y, points[tri.p1].Z);
                    CsGL.OpenGL.OpenGL.glVertex3d(points[tri.p2].X, points[tri.p2].Y, points[tri.p2].Z);

                    CsGL.OpenGL.OpenGL.glVertex3d(points[tri.p2].X, points[tri.p2].Y, points[tri.p2].Z);
                    CsGL.OpenGL.OpenGL.glVertex3d(points[tri.p3].X, points[tri.p3].Y, points[tri.p3].Z);

                    CsGL.OpenGL.OpenGL.glVertex3d(points[tri.p3].X, points[tri.p3].Y, points[tri.p3].Z);
                    CsGL.OpenGL.OpenGL.glVertex3d(points[tri.p1].X, points[tri.p1].Y, points[tri.p1].Z);
                }
                CsGL.OpenGL.OpenGL.glEnd();
            }
        }

        public void reset()
        {
            setCamera();
            PlotGL();
        }

        public void updateGeometry(List<Point> pts, List<Triangle> tri)
        {
            points.Clear();
            txpoints.Clear();
            tris.Clear();
            foreach (Point p in pts)
            {
                // New Point objects are made so that normalize reshapes only these copies and
                // never the caller's points or txpoints.
                points.Add(new Point(p.X, p.Y, p.Z));
                txpoints.Add(new Point(p.X, p.Y, p.Z));
            }
            tris = new List<Triangle>(tri);

            normalize(points);

            PlotGL();
        }

        private void normalize(List<Point> pts)
        {
            // Both bounds start at 0, so min is never above 0; with Z values from 2 to 6, min
            // stays 0.
            double max = 0;
            double min = 0;
            foreach (Point p in pts)
            {
                if (p.Z > max) max = p.Z;
                if (p.Z < min) min = p.Z;
            }

            foreach (Point p in pts)
            {
                //Z value
                p.Z = (p.Z - min) * distance / 10.0 + 1;
                // With distance 5 and min 0, a Z of 0 gives 1 and then 1, and a Z of 2 gives 2 and
                // then 4, so depths start at 1 and grow faster than linearly.
                p.Z = p.Z * p.Z;

                //x,y -1 - 1
                p.X = -(p.X - 0.5) * 2;
                // Input X and Y in 0..1 map to 1..-1, so 0 becomes 1 and 1 becomes -1. With both
                // angles at 0, the half turn in setCamera flips X back, and a Y of 0 lands at the
                // top of the view.
                p.Y = -(p.Y - 0.5) * 2;
            }

            foreach (Point p in pts)
            {
                //from -1 - 1 to anything that FOV say
                p.X = p.X * alpha * p.Z;
                // Scaling by alpha times depth puts ±1 on the frustum sides at that depth, so the
                // 0..1 range fills the view whatever the point's depth.
                p.Y = p.Y * alpha * p.Z;
            }
        }

        protected void OurView_OnKeyDown(Object Sender, KeyEventArgs kea)
        {
            if (kea.KeyCode == Keys.D)
            {
                // One key press moves the pan by 0.001 eye-space units.
                panx--;
            }
            if (kea.KeyCode == Keys.A)
            {
                panx++;
            }
            setCamera();
            PlotGL();
        }

        void drag(System.Drawing.Point MousePt)             /* Mouse point supplied by user */
        {
            Quat4f ThisQuat = new Quat4f();

            // ThisRot becomes the new drag rotation times LastRot, all inside the same lock that
            // PlotGL takes when copying.
            arcBall.drag(MousePt, ThisQuat);    /* Update End Vector And Get Rotation As ThisQuat */
            lock (matrixLock)
            {
                ThisRot.Rotation = (ThisQuat);      /* Set Our Final Transform's Rotation From This One */
                ThisRot.mul(ThisRot, LastRot);      /* Accumulate Last Rotation Into This One */
            }
        }

        public void glOnMouseMove(object sender, MouseEventArgs e)
        {
            if (isLeftDrag)
            {
                // The pan follows the mouse at one unit per pixel, starting from where it was at
                // the press: pressing at X 100 with panx 20 gives panx_i -80, and moving to X 150
                // gives panx 70.
                panx = e.X + panx_i;
                pany = e.Y + pany_i;

                setCamera();
                PlotGL();
            }
            if (isRightDrag)
            {
                // Angles are in degrees, one per pixel, offset from the press the same way as the
                // pan.
                anglex = e.X + anglex_i;
                angley = e.Y + angley_i;

                setCamera();
                PlotGL();
            }
        }

        public void glOnLeftMouseDown(object sender, MouseEventArgs e)
        {
            isLeftDrag = true;

            // Stores the pan minus the press position so that the first move continues from the
            // current pan instead of jumping to the mouse.
            panx_i = panx - e.X;
            pany_i = pany - e.Y;
        }

        public void glOnLeftMouseUp(object sender, MouseEventArgs e)
        {
            isLeftDrag = false;
        }

        private void glOnRightMouseDown(object sender, MouseEventArgs e)
        {
            isRightDrag = true;

            anglex_i = anglex - e.X;
            angley_i = angley - e.Y;
        }

        private void glOnRightMouseUp(object sender, MouseEventArgs e)
        {
            isRightDrag = false;
        }
    }
}
