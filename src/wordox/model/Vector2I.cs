namespace wordox.model
{
    /// <summary>
    /// A board cell or step as two integers; a value type, compared by its coordinates.
    /// </summary>
    public struct Vector2I
    {
        public int x;
        public int y;

        public Vector2I(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2I operator +(Vector2I a, Vector2I b)
        {
            return new Vector2I(a.x + b.x, a.y + b.y);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2I && ((Vector2I) obj).x == x && ((Vector2I) obj).y == y;
        }

        public override int GetHashCode()
        {
            return x * 397 ^ y;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", x, y);
        }
    }
}
