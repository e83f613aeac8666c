using UnityEngine;
using System.Collections.Generic;
using LibNbt.Tags;

/// <summary>
/// drops items into the world as fall objects, and pools them
/// </summary>
public class FallObjectController : MonoInstance<FallObjectController>
{
    // a stack thrown by the player flies off forward and up, and waits this long before it can be picked up
    private const float THROW_SPEED = 5.0f;
    private const float THROW_UP_SPEED = 3.0f;
    private const float THROW_COLLECT_DELAY = 2.0f;

    public EntityFallObject fallItemPrefab;

    // the objects in the world, and the recycled ones waiting for reuse
    [HideInInspector]
    public List<EntityFallObject> usingObjects = new List<EntityFallObject>();
    private List<EntityFallObject> unusedObjects = new List<EntityFallObject>();

    /// <summary>
    /// drops a stack at position
    /// </summary>
    public void CreateFallObject(Vector3 position, int id, int count, int durability, bool thrownByPlayer)
    {
        EntityFallObject fallObject;
        if (unusedObjects.Count > 0)
        {
            fallObject = unusedObjects[unusedObjects.Count - 1];
            unusedObjects.RemoveAt(unusedObjects.Count - 1);
            fallObject.gameObject.SetActive(true);
        }
        else
        {
            fallObject = (EntityFallObject)Instantiate(fallItemPrefab);
            fallObject.transform.parent = transform;
        }
        usingObjects.Add(fallObject);

        fallObject.transform.position = position;
        fallObject.id = id;
        fallObject.count = count;
        fallObject.durability = durability;
        fallObject.collectTime = 0;
        fallObject.Reset();
        if (thrownByPlayer)
        {
            Vector3 forward = Camera.main.transform.forward;
            forward.y = 0;
            fallObject.velocity = forward.normalized * THROW_SPEED + Vector3.up * THROW_UP_SPEED;
            fallObject.collectTime = Time.time + THROW_COLLECT_DELAY;
        }
    }

    /// <summary>
    /// drops one item out of the box area
    /// </summary>
    public void CreateFallObject(AABB area, int id)
    {
        CreateFallObject(area.center, id, 1, -1, false);
    }

    /// <summary>
    /// re-creates a stack saved in a chunk (the chunk loader calls it on the main thread)
    /// </summary>
    public void CreateFromNbt(NbtCompound entityCompound)
    {
        fallItemPrefab.Create(entityCompound);
    }

    /// <summary>
    /// back to the pool; one already there is left alone
    /// </summary>
    public void Recycle(EntityFallObject fallObject)
    {
        if (usingObjects.Remove(fallObject))
        {
            fallObject.gameObject.SetActive(false);
            unusedObjects.Add(fallObject);
        }
    }

    /// <summary>
    /// the world is left: every fall object in it goes back to the pool
    /// </summary>
    public void RecycleAllUnused()
    {
        for (int i = usingObjects.Count - 1; i >= 0; i--)
        {
            usingObjects[i].Recycle(true);
        }
    }
}
