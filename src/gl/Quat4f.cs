namespace gl
{
    /// <summary>
    /// A rotation quaternion: axis part x, y, z and scalar part w.
    /// </summary>
    public class Quat4f
    {
        public float x, y, z, w;
    }
}
