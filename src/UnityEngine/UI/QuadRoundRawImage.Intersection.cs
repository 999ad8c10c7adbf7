namespace UnityEngine.UI
{
    public partial class QuadRoundRawImage
    {
        /// <summary>
        /// Intersection, in the x/y plane, of the line through A1 and A2 with the line through B1 and B2.
        /// Parallel lines have none: returns false and leaves intersection as it was.
        /// </summary>
        private bool GetIntersection(Vector3 A1, Vector3 A2, Vector3 B1, Vector3 B2, ref Vector3 intersection)
        {
            float rx = A2.x - A1.x, ry = A2.y - A1.y;
            float sx = B2.x - B1.x, sy = B2.y - B1.y;
            float cross = rx * sy - ry * sx;
            if (cross == 0) return false;
            float t = ((B1.x - A1.x) * sy - (B1.y - A1.y) * sx) / cross;
            intersection = new Vector3(A1.x + t * rx, A1.y + t * ry, 0);
            return true;
        }
    }
}
