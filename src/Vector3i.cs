/*
 * An integer block coordinate with value equality, a hash consistent with that equality so it
 * works as a key in hashed collections such as the portal and converter sets, addition, and
 * conversions to and from Unity's Vector3.
 */
using UnityEngine;

/// <summary>
/// an integer block coordinate
/// </summary>
public struct Vector3i
{
    public int x;
    public int y;
    public int z;

    public static readonly Vector3i Zero = new Vector3i(0, 0, 0);
    public static readonly Vector3i Up = new Vector3i(0, 1, 0);
    public static readonly Vector3i Down = new Vector3i(0, -1, 0);
    public static readonly Vector3i Left = new Vector3i(-1, 0, 0);
    public static readonly Vector3i Right = new Vector3i(1, 0, 0);
    public static readonly Vector3i Forward = new Vector3i(0, 0, 1);
    public static readonly Vector3i Back = new Vector3i(0, 0, -1);

    /// <summary>
    /// the six neighbour directions, in the order of MeshGenerator.AdjacentFaceDirection
    /// </summary>
    public static readonly Vector3i[] Directions = { Forward, Back, Right, Left, Up, Down };

    public Vector3i(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3i operator +(Vector3i a, Vector3i b)
    {
        // Components add as ints, so this wraps on overflow in the default unchecked context.
        return new Vector3i(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static implicit operator Vector3(Vector3i v)
    {
        // The conversion is exact while each component's magnitude stays within 2^24, the limit of
        // a float's mantissa.
        return new Vector3(v.x, v.y, v.z);
    }

    /// <summary>
    /// the block that holds the point: each component floored toward negative infinity
    /// </summary>
    public static explicit operator Vector3i(Vector3 v)
    {
        return new Vector3i(MathHelper.FastFloor(v.x), MathHelper.FastFloor(v.y), MathHelper.FastFloor(v.z));
    }

    public override bool Equals(object obj)
    {
        // Null or a boxed value of another type gives false.
        return obj is Vector3i && this == (Vector3i)obj;
    }

    public static bool operator ==(Vector3i a, Vector3i b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(Vector3i a, Vector3i b)
    {
        return !(a == b);
    }

    public override int GetHashCode()
    {
        // Equal coordinates give equal hashes, as Equals requires. The products wrap unchecked;
        // for example, (1, 0, 0) gives 73856093 and Zero gives 0.
        return (x * 73856093) ^ (y * 19349663) ^ (z * 83492791);
    }

    public override string ToString()
    {
        // For example, (1, -2, 3) prints as "(1, -2, 3)".
        return "(" + x + ", " + y + ", " + z + ")";
    }
}
