namespace Triangulator.Geometry
{
    /// <summary>
    /// A mesh point. It is a class, so a change made through any reference to it is seen by all.
    /// </summary>
    public class Point
    {
        public double X, Y, Z;

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
