using UnityEngine;
using LibNbt.Tags;

/// <summary>
/// base of the objects dropped into the world that the player picks up
/// </summary>
public class EntityFallObject : Entity
{
    // the player picks it up within this distance
    private const float COLLECT_DISTANCE = 2.0f;

    public Transform animRoot;       // the model, turned to face the camera

    // the stack it holds; durability -1 is the item's full durability
    [HideInInspector]
    public int id;
    [HideInInspector]
    public int count;
    [HideInInspector]
    public int durability;

    // Time.time from which it may be picked up (a thrown stack first flies away)
    [HideInInspector]
    public float collectTime;

    protected bool hasCollected;     // on its way to the player

    public override NbtCompound GetNbtData()
    {
        var dataCompound = new NbtCompound();
        dataCompound.Tags.Add(new NbtInt("id", id));
        dataCompound.Tags.Add(new NbtInt("count", count));
        dataCompound.Tags.Add(new NbtInt("durability", durability));
        // The position is saved together with the centre axis it is relative to.
        dataCompound.Tags.Add(new NbtFloat("x", lastPosition.x));
        dataCompound.Tags.Add(new NbtFloat("y", lastPosition.y));
        dataCompound.Tags.Add(new NbtFloat("z", lastPosition.z));
        dataCompound.Tags.Add(new NbtInt("cx", MonoInstance<World>.instance.oldCenterAxis.x));
        dataCompound.Tags.Add(new NbtInt("cz", MonoInstance<World>.instance.oldCenterAxis.z));
        return dataCompound;
    }

    /// <summary>
    /// drops the saved stack again, its position re-based from the centre axis it was saved with
    /// </summary>
    public override void Create(NbtCompound entityCompound)
    {
        Vector3i centerAxis = MonoInstance<World>.instance.centerAxis;
        // For example, x 5 saved with cx 100 and a current centre of 96 gives 5 + 100 - 96 = 9.
        Vector3 position = new Vector3(entityCompound.Get<NbtFloat>("x").Value + entityCompound.Get<NbtInt>("cx").Value - centerAxis.x,
                                       entityCompound.Get<NbtFloat>("y").Value,
                                       entityCompound.Get<NbtFloat>("z").Value + entityCompound.Get<NbtInt>("cz").Value - centerAxis.z);
        MonoInstance<FallObjectController>.instance.CreateFallObject(position, entityCompound.Get<NbtInt>("id").Value,
            entityCompound.Get<NbtInt>("count").Value, entityCompound.Get<NbtInt>("durability").Value, false);
    }

    public override void Recycle(bool removeFromChunk = false)
    {
        if (removeFromChunk)
        {
            // Taken off its chunk's entity list before going back to the pool.
            ResetSavedChunk();
        }
        MonoInstance<FallObjectController>.instance.Recycle(this);
    }

    public override void Reset()
    {
        hasCollected = false;
        velocity = Vector3.zero;
        base.Reset();
    }

    /// <summary>
    /// picks the object up once the player is near
    /// </summary>
    protected void Collect()
    {
        Entity player = MonoInstance<World>.instance.player;
        if (!hasCollected)
        {
            // It waits until collectTime, so a thrown stack is not caught again at once.
            if (Time.time >= collectTime && Vector3.Distance(player.pos, pos) < COLLECT_DISTANCE)
            {
                hasCollected = true;
            }
            // On the frame it is picked up it only sets the flag; the flight starts on the next
            // frame.
            return;
        }

        // fly to the player, into the package once inside
        pos = Vector3.Lerp(pos, player.aabb.center, Mathf.Min(Time.deltaTime, 0.06f) * 10);
        if (player.aabb.IsVec3Inside(pos))
        {
            MonoInstance<World>.instance.itemPackage.AddItem(id, count, durability);
            MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
            MonoInstance<AudioManager>.instance.PlayPickUpAudio();
            Recycle(true);
        }
    }
}
