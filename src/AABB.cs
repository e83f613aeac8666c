using UnityEngine;

/// <summary>
/// axis-aligned bounding box in world space, Minecraft style: Offset moves it in place,
/// AddCoord returns a new box swept along a move, Calculate*Offset clips a move against this box
/// </summary>
public class AABB
{
    public float MinX;
    public float MinY;
    public float MinZ;
    public float MaxX;
    public float MaxY;
    public float MaxZ;

    private AABB(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        MinX = minX;
        MinY = minY;
        MinZ = minZ;
        MaxX = maxX;
        MaxY = maxY;
        MaxZ = maxZ;
    }

    /// <summary>
    /// a new box from its two corners
    /// </summary>
    public static AABB NewAABB(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        return new AABB(minX, minY, minZ, maxX, maxY, maxZ);
    }

    public AABB copy()
    {
        return new AABB(MinX, MinY, MinZ, MaxX, MaxY, MaxZ);
    }

    /// <summary>
    /// a new box stretched by the move (x, y, z): the volume the box sweeps through
    /// </summary>
    public AABB AddCoord(float x, float y, float z)
    {
        AABB box = copy();

        if (x < 0.0f)
        {
            box.MinX += x;
        }
        else
        {
            box.MaxX += x;
        }

        if (y < 0.0f)
        {
            box.MinY += y;
        }
        else
        {
            box.MaxY += y;
        }

        if (z < 0.0f)
        {
            box.MinZ += z;
        }
        else
        {
            box.MaxZ += z;
        }

        return box;
    }

    /// <summary>
    /// moves this box and returns it
    /// </summary>
    public AABB Offset(float x, float y, float z)
    {
        MinX += x;
        MinY += y;
        MinZ += z;
        MaxX += x;
        MaxY += y;
        MaxZ += z;
        return this;
    }

    /// <summary>
    /// clips the x move of the box "moving" so that it stops at this box; returns the move it may make
    /// </summary>
    public float CalculateXOffset(AABB moving, float x)
    {
        if (moving.MaxY > MinY && moving.MinY < MaxY && moving.MaxZ > MinZ && moving.MinZ < MaxZ)
        {
            if (x > 0.0f && moving.MaxX <= MinX)
            {
                float gap = MinX - moving.MaxX;
                if (gap < x)
                {
                    x = gap;
                }
            }
            else if (x < 0.0f && moving.MinX >= MaxX)
            {
                float gap = MaxX - moving.MinX;
                if (gap > x)
                {
                    x = gap;
                }
            }
        }
        return x;
    }

    /// <summary>
    /// clips the y move of the box "moving" so that it stops at this box; returns the move it may make
    /// </summary>
    public float CalculateYOffset(AABB moving, float y)
    {
        if (moving.MaxX > MinX && moving.MinX < MaxX && moving.MaxZ > MinZ && moving.MinZ < MaxZ)
        {
            if (y > 0.0f && moving.MaxY <= MinY)
            {
                float gap = MinY - moving.MaxY;
                if (gap < y)
                {
                    y = gap;
                }
            }
            else if (y < 0.0f && moving.MinY >= MaxY)
            {
                float gap = MaxY - moving.MinY;
                if (gap > y)
                {
                    y = gap;
                }
            }
        }
        return y;
    }

    /// <summary>
    /// clips the z move of the box "moving" so that it stops at this box; returns the move it may make
    /// </summary>
    public float CalculateZOffset(AABB moving, float z)
    {
        if (moving.MaxX > MinX && moving.MinX < MaxX && moving.MaxY > MinY && moving.MinY < MaxY)
        {
            if (z > 0.0f && moving.MaxZ <= MinZ)
            {
                float gap = MinZ - moving.MaxZ;
                if (gap < z)
                {
                    z = gap;
                }
            }
            else if (z < 0.0f && moving.MinZ >= MaxZ)
            {
                float gap = MaxZ - moving.MinZ;
                if (gap > z)
                {
                    z = gap;
                }
            }
        }
        return z;
    }

    /// <summary>
    /// the position of the entity this box belongs to: centre of the bottom face
    /// </summary>
    public Vector3 getPos()
    {
        return new Vector3((MinX + MaxX) * 0.5f, MinY, (MinZ + MaxZ) * 0.5f);
    }

    public Vector3 center
    {
        get
        {
            return new Vector3((MinX + MaxX) * 0.5f, (MinY + MaxY) * 0.5f, (MinZ + MaxZ) * 0.5f);
        }
    }

    /// <summary>
    /// is the point strictly inside the box
    /// </summary>
    public bool IsVec3Inside(Vector3 point)
    {
        return point.x > MinX && point.x < MaxX
            && point.y > MinY && point.y < MaxY
            && point.z > MinZ && point.z < MaxZ;
    }

    /// <summary>
    /// moves the box, keeping its size, so that getPos() returns pos
    /// </summary>
    public void TranslateEntityBB(Vector3 pos)
    {
        Vector3 offset = pos - getPos();
        Offset(offset.x, offset.y, offset.z);
    }
}
