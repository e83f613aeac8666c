/*
 * Base class for projectiles. GetNbtData saves position, the world center axis, rotation, speed,
 * damage, target layer, shooter position and buff level under short tag names. MoveEntity sweeps
 * the projectile's box one axis at a time against colliders on its target layer; the first
 * blocking box sets isHitted and stops the remaining sweeps. The hit is then resolved by what was
 * struck: a living entity or the player takes damage and the projectile is recycled, and other
 * hits call OnPostHit for subclasses. Reset clears isHitted, so a reused instance can hit again.
 */
using UnityEngine;
using System.Collections.Generic;
using LibNbt.Tags;

/// <summary>
/// 弹道物基类
/// </summary>
public class EntityProjectile : Entity
{
    public ProjectileType projectileType;

    public Entity.CollideLayer targetCollideLayer;
    public float damage;
    public Quaternion targetRot;
    public int buffLevel;

    /// <summary>
    /// Shooter position, saved with the projectile; EntityMagic uses it as the origin of its range
    /// check.
    /// </summary>
    public Vector3 sourcePos;

    /// <summary>
    /// Set by the first blocked sweep and kept until Reset; while it is true, the collision loops
    /// in MoveEntity do not run.
    /// </summary>
    protected bool isHitted;

    public float GetDistanceFromPlayer()
    {
        // Distance in the x-z plane taken as the larger of the x and z gaps, ignoring height; for
        // example, gaps of 3 and 7 give 7.
        return Mathf.Max(Mathf.Abs(pos.x - MonoInstance<World>.instance.player.pos.x), Mathf.Abs(this.pos.z - MonoInstance<World>.instance.player.pos.z));
    }

    public override LibNbt.Tags.NbtCompound GetNbtData()
    {
        var dataCompound = new LibNbt.Tags.NbtCompound();
        // These tag names must match the ones EntityMagic.Create reads back.
        dataCompound.Tags.Add(new NbtInt("id", entityID));
        dataCompound.Tags.Add(new NbtFloat("x", lastPosition.x));
        dataCompound.Tags.Add(new NbtFloat("y", lastPosition.y));
        dataCompound.Tags.Add(new NbtFloat("z", lastPosition.z));

        // Writes the world's oldCenterAxis, which Create later passes to the factory as the saved
        // center axis.
        dataCompound.Tags.Add(new NbtInt("cx", MonoInstance<World>.instance.oldCenterAxis.x));
        dataCompound.Tags.Add(new NbtInt("cz", MonoInstance<World>.instance.oldCenterAxis.z));

        dataCompound.Tags.Add(new NbtFloat("rotX", lastRotation.x));
        dataCompound.Tags.Add(new NbtFloat("rotY", lastRotation.y));
        dataCompound.Tags.Add(new NbtFloat("rotZ", lastRotation.z));
        dataCompound.Tags.Add(new NbtFloat("rotW", lastRotation.w));

        dataCompound.Tags.Add(new NbtFloat("speed", moveSpeed));
        dataCompound.Tags.Add(new NbtFloat("damage", damage));
        dataCompound.Tags.Add(new NbtInt("layer", (int)targetCollideLayer));
        dataCompound.Tags.Add(new NbtFloat("sX", sourcePos.x));
        dataCompound.Tags.Add(new NbtFloat("sY", sourcePos.y));
        dataCompound.Tags.Add(new NbtFloat("sZ", sourcePos.z));
        dataCompound.Tags.Add(new NbtInt("buffLevel", buffLevel));
        return dataCompound;
    }

    public override void MoveEntity(float x, float y, float z)
    {
        // Remembered so the arrow hit sound plays only on the frame the hit first happens.
        bool wasHitted = isHitted;
        float offsetX = x;
        float offsetY = y;
        float offsetZ = z;

        // Candidates come from the box expanded by the whole move and filtered by
        // targetCollideLayer.
        List<PhysicsHelper.CollideInfo> aabbs = PhysicsHelper.GetCollidingAABBsByProjectile(this, aabb.AddCoord(x, y, z), targetCollideLayer);

        PhysicsHelper.CollideInfo hittedInfo = new PhysicsHelper.CollideInfo();

        //有些方块根本不应该把发射出去的魔法打中的！例如空气墙
        for (int i = 0; i < aabbs.Count && !isHitted; i++)
        {
            // Air-wall boxes are skipped, so they neither block the projectile nor count as a hit.
            if (aabbs[i].blockEntityUnion.id == Block.airWall.blockID)
            {
                continue;
            }

            // When the clipped y differs from the requested offsetY, this box blocked the move, so
            // the hit is marked and this box is recorded.
            y = aabbs[i].aabb.CalculateYOffset(aabb, y);

            if (!Mathf.Approximately(y, offsetY))
            {
                isHitted = true;
                hittedInfo = aabbs[i];
            }
        }
        // Y is applied before X and X before Z, each sweep using the box moved on the previous
        // axis. After a hit, the later loops do not run and their full offsets are applied
        // unclipped.
        aabb.Offset(0, y, 0);

        for (int i = 0; i < aabbs.Count && !isHitted; i++)
        {
            if (aabbs[i].blockEntityUnion.id == Block.airWall.blockID)
            {
                continue;
            }

            x = aabbs[i].aabb.CalculateXOffset(aabb, x);
            if (!Mathf.Approximately(x, offsetX))
            {
                isHitted = true;
                hittedInfo = aabbs[i];
            }
        }
        aabb.Offset(x, 0, 0);

        for (int i = 0; i < aabbs.Count && !isHitted; i++)
        {
            if (aabbs[i].blockEntityUnion.id == Block.airWall.blockID)
            {
                continue;
            }

            z = aabbs[i].aabb.CalculateZOffset(aabb, z);
            if (!Mathf.Approximately(z, offsetZ))
            {
                isHitted = true;
                hittedInfo = aabbs[i];
            }
        }
        aabb.Offset(0, 0, z);

        nextPosition = aabb.getPos();

        if (isHitted)
        {
            if (!wasHitted && projectileType == ProjectileType.Arrow)
            {
                MonoInstance<AudioManager>.instance.PlayArrowHitAudio();
            }
            // A block hit, with no entity, calls OnPostHit and returns without recycling here;
            // EntityMagic recycles on its next Update when it sees isHitted.
            if (hittedInfo.blockEntityUnion.entity != null)
            {
                EntityLiving living = hittedInfo.blockEntityUnion.entity as EntityLiving;
                if(living != null)
                {
                    // Damage always carries Entity, plus Burning for a Fireball or Frozen for an
                    // IceLance; only living targets receive buffLevel.
                    DamageType flag = DamageType.Entity;
                    if(projectileType == ProjectileType.Fireball)
                    {
                        flag |= DamageType.Burning;
                    }else if(projectileType == ProjectileType.IceLance)
                    {
                        flag |= DamageType.Frozen;
                    }
                    living.OnDamage(flag, damage, buffLevel);
                    Recycle(true);
                    OnPostHit();
                }else
                {
                    EntityPlayer player = hittedInfo.blockEntityUnion.entity as EntityPlayer;
                    if(player != null)
                    {
                        // A player gets plain Entity damage; Poison, Vampire and HagMagic also
                        // play a screen effect, and this branch does not call OnPostHit.
                        player.OnDamage(DamageType.Entity, damage);
                        if(projectileType == ProjectileType.Poison || projectileType == ProjectileType.Vampire
                            || projectileType == ProjectileType.HagMagic)
                        {
                            MonoInstance<GameSceneController>.instance.uiGainMagic.PlayAnimScreenEffect(projectileType);
                        }
                        Recycle(true);
                    }
                    else
                    {
                        // Entities that are neither living nor a player only trigger OnPostHit.
                        OnPostHit();
                    }
                }
            }
            else
            {
                OnPostHit();

                return;
            }
        }
    }

    /// <summary>
    /// Hook after a hit; empty here, and EntityMagic overrides it to play sound and effects.
    /// </summary>
    protected virtual void OnPostHit()
    {

    }

    public virtual void OnPostRecycle()
    {
    }

    public override void Reset()
    {
        isHitted = false;
        base.Reset();
    }
}
