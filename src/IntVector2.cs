public struct IntVector2
{
    public int x;
    public int y;

    public IntVector2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Returns the squared length of this vector (RO). Faster than length as it avoids a square root.
    /// </summary>
    public int sqrMagnitude
    {
        get
        {
            // Plain int arithmetic, so large components overflow silently.
            return x*x + y*y;
        }
    }

    /// <summary>
    /// Product of x and y
    /// </summary>
    public int square
    {
        get
        {
            // Cell count of a grid, e.g. (6, 8) gives 48; Statistics uses this number as the
            // difficulty part of best-time keys.
            return x*y;
        }
    }

    public override string ToString()
    {
        // Formats as "(6 x 8)".
        return "(" + x + " x " + y + ")";
    }

    public static IntVector2 operator +(IntVector2 a, IntVector2 b)
    {
        return new IntVector2(a.x + b.x, a.y + b.y);
    }

    public static IntVector2 operator -(IntVector2 a, IntVector2 b)
    {
        return new IntVector2(a.x - b.x, a.y - b.y);
    }

    /// <summary>
    /// Lets an IntVector2 be passed wherever a GameFieldSize is expected, with x as the first
    /// argument and y as the second.
    /// </summary>
    public static implicit operator GameFieldSize(IntVector2 intVector2)
    {
        return new GameFieldSize(intVector2.x, intVector2.y);
    }
}
