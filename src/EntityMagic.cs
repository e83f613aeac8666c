/*
 * Magic projectile that rebuilds itself from saved NBT data by queueing a create request with the
 * projectile factory, then flies and recycles itself. Create reads back the tag names that
 * EntityProjectile.GetNbtData writes. Update recycles the projectile once it passes its range,
 * enters unloaded blocks or has hit something; otherwise it eases its rotation toward targetRot.
 * sqrMaxDistance stays 0 until StartInternal runs, and at 0 any movement away from sourcePos
 * triggers a recycle. OnPostRecycle stops the particle systems and Reset restarts the main one, so
 * a reused instance plays again.
 */
using UnityEngine;
using LibNbt;
using LibNbt.Tags;
public class EntityMagic : EntityProjectile
{
    public ParticleSystem trailPariticle;
    public SimpleEffectType explorationEffect;
    public float maxDistance;
    /// <summary>
    /// Square of maxDistance, cached so Update can compare it with sqrMagnitude and skip a square
    /// root; for example, maxDistance 20 gives 400.
    /// </summary>
    private float sqrMaxDistance;

    public override void Create(NbtCompound entityCompound)
    {
        var position = new Vector3(entityCompound.Get<NbtFloat>("x").Value, entityCompound.Get<NbtFloat>("y").Value, entityCompound.Get<NbtFloat>("z").Value);
        Vector3i savedCenterAxis = Vector3i.Zero;

        // The cx/cz tags are read inside a try so that data lacking them still loads; any
        // exception leaves the center axis at zero.
        try
        {
            savedCenterAxis = new Vector3i(
                entityCompound.Get<NbtInt>("cx").Value,
                0,
                entityCompound.Get<NbtInt>("cz").Value
                );
        }
        catch { }

        var rot = new Quaternion(entityCompound.Get<NbtFloat>("rotX").Value, entityCompound.Get<NbtFloat>("rotY").Value, entityCompound.Get<NbtFloat>("rotZ").Value, entityCompound.Get<NbtFloat>("rotW").Value);
        var shooterPos = new Vector3(entityCompound.Get<NbtFloat>("sX").Value, entityCompound.Get<NbtFloat>("sY").Value, entityCompound.Get<NbtFloat>("sZ").Value);
        // The entity does not place itself here; the factory builds the projectile from this
        // request, which carries the saved shooter position and center axis.
        MonoInstance<ProjectileFactory>.instance.AddCreateRequest(new ProjectileCreateRequest(
            projectileType,
            position,
            rot,
            entityCompound.Get<NbtFloat>("speed").Value,
            entityCompound.Get<NbtFloat>("damage").Value,
            (Entity.CollideLayer)entityCompound.Get<NbtInt>("layer").Value,
            shooterPos,
            savedCenterAxis,
            entityCompound.Get<NbtInt>("buffLevel").Value
            ));
    }

    protected override void OnPostHit()
    {
        MonoInstance<AudioManager>.instance.PlayMagicHit(projectileType);
        if (explorationEffect != SimpleEffectType.None)
        {
            MonoInstance<SimpleEffectPool>.instance.CreateSimple(explorationEffect, transform);
        }
    }

    public override void OnPostRecycle()
    {
        if (particleSystem != null)
        {
            particleSystem.Stop();
        }
        if (trailPariticle != null)
        {
            // Clearing as well as stopping removes the old trail, so a reused projectile does not
            // show it.
            trailPariticle.Stop();
            trailPariticle.Clear();
        }
    }

    public override void Recycle(bool removeFromChunk = false)
    {
        // ResetSavedChunk runs only when removeFromChunk is true, and always before the recycle
        // request is queued.
        if (removeFromChunk)
        {
            ResetSavedChunk();
        }

        MonoInstance<ProjectileFactory>.instance.AddRecycleRequest(this);
    }

    public override void Reset()
    {
        if (particleSystem != null)
        {
            particleSystem.Play();
        }
        base.Reset();
    }

    protected override void StartInternal()
    {
        base.StartInternal();
        sqrMaxDistance = maxDistance * maxDistance;
    }

    protected void Update()
    {
        // The range check comes first, so an out-of-range projectile is recycled without moving
        // this frame.
        if ((pos - sourcePos).sqrMagnitude > sqrMaxDistance)
        {
            Recycle(true);
            return;
        }

        // Block coordinates are shifted by the world's centerAxis on x and z only, so the lookup
        // uses map coordinates; y is not shifted.
        var centerBlockPos = (Vector3i)pos;
        centerBlockPos.x += MonoInstance<World>.instance.centerAxis.x;
        centerBlockPos.z += MonoInstance<World>.instance.centerAxis.z;

        //如果方块没加载，自动销毁
        if (!MonoInstance<World>.instance.map.IsBlockExist(centerBlockPos.x, centerBlockPos.y, centerBlockPos.z))
        {
            Recycle(true);
            return;
        }

        // MoveEntity sets isHitted, so the projectile is recycled on the frame after the hit was
        // found.
        if (isHitted)
        {
            Recycle(true);
            return;
        }

        //旋转
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * 2);
        // Velocity is rebuilt each frame from the freshly eased forward direction (the Lerp factor
        // is deltaTime times 2), so the path bends gradually toward targetRot before base.Update
        // moves the entity.
        velocity = transform.forward * moveSpeed;
        base.Update();
    }
}
