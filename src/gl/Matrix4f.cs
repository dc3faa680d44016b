namespace gl
{
    /// <summary>
    /// A 4x4 matrix, starting as the identity.
    /// </summary>
    public class Matrix4f
    {
        // Row-major: m[row * 4 + column].
        float[] m = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

        /// <summary>
        /// Sets the upper 3x3 part to the rotation of a quaternion of any length.
        /// </summary>
        public Quat4f Rotation
        {
            set
            {
                float n = value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w;
                float s = n > 0 ? 2 / n : 0;
                float xs = value.x * s, ys = value.y * s, zs = value.z * s;
                float wx = value.w * xs, wy = value.w * ys, wz = value.w * zs;
                float xx = value.x * xs, xy = value.x * ys, xz = value.x * zs;
                float yy = value.y * ys, yz = value.y * zs, zz = value.z * zs;
                m[0] = 1 - (yy + zz); m[1] = xy - wz; m[2] = xz + wy;
                m[4] = xy + wz; m[5] = 1 - (xx + zz); m[6] = yz - wx;
                m[8] = xz - wy; m[9] = yz + wx; m[10] = 1 - (xx + yy);
            }
        }

        /// <summary>
        /// Sets this matrix to a * b; either may be this matrix.
        /// </summary>
        public void mul(Matrix4f a, Matrix4f b)
        {
            float[] r = new float[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += a.m[i * 4 + k] * b.m[k * 4 + j];
            m = r;
        }

        /// <summary>
        /// Copies the matrix into dest column by column, as glMultMatrixf takes it.
        /// </summary>
        public void get(float[] dest)
        {
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    dest[j * 4 + i] = m[i * 4 + j];
        }
    }
}
