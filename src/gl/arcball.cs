using System;

namespace gl
{
    /// <summary>
    /// Turns mouse points into rotations of a unit sphere that fills the window. A drag turns the
    /// sphere point under the window's centre to the one under the mouse.
    /// </summary>
    public class arcball
    {
        float adjustWidth, adjustHeight;
        float[] start = { 0, 0, 1 };

        public arcball(float width, float height)
        {
            setBounds(width, height);
        }

        public void setBounds(float width, float height)
        {
            adjustWidth = 2 / (width - 1);
            adjustHeight = 2 / (height - 1);
        }

        float[] mapToSphere(System.Drawing.Point point)
        {
            float x = point.X * adjustWidth - 1;
            float y = 1 - point.Y * adjustHeight;
            float length = x * x + y * y;
            if (length > 1)
            {
                float norm = 1 / (float)Math.Sqrt(length);
                return new float[] { x * norm, y * norm, 0 };
            }
            return new float[] { x, y, (float)Math.Sqrt(1 - length) };
        }

        /// <summary>
        /// Sets rotation to the quaternion that turns the start point to the one under the mouse:
        /// the axis is their cross product and the scalar part their dot product.
        /// </summary>
        public void drag(System.Drawing.Point point, Quat4f rotation)
        {
            float[] end = mapToSphere(point);
            rotation.x = start[1] * end[2] - start[2] * end[1];
            rotation.y = start[2] * end[0] - start[0] * end[2];
            rotation.z = start[0] * end[1] - start[1] * end[0];
            rotation.w = start[0] * end[0] + start[1] * end[1] + start[2] * end[2];
        }
    }
}
