using UnityEngine;

/// <summary>
/// drops items into the world as fall objects, and pools them
/// </summary>
public class FallObjectController : MonoInstance<FallObjectController>
{
    /// <summary>
    /// drops a stack at position
    /// </summary>
    public void CreateFallObject(Vector3 position, int id, int count, int durability, bool thrownByPlayer)
    {
        throw new System.NotImplementedException("spawning dropped items (FallObjectController.CreateFallObject)");
    }

    /// <summary>
    /// drops one item out of the box area
    /// </summary>
    public void CreateFallObject(AABB area, int id)
    {
        throw new System.NotImplementedException("spawning dropped items (FallObjectController.CreateFallObject)");
    }

    public void RecycleAllUnused()
    {
        throw new System.NotImplementedException("pooling dropped items (FallObjectController.RecycleAllUnused)");
    }
}
