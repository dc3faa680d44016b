namespace Triangulator.Geometry
{
    /// <summary>
    /// A triangle as three indexes into a point list.
    /// </summary>
    public class Triangle
    {
        public int p1, p2, p3;

        public Triangle(int p1, int p2, int p3)
        {
            this.p1 = p1;
            this.p2 = p2;
            this.p3 = p3;
        }
    }
}
