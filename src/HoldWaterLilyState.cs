/*
 * Handles taps while a water lily is held. A block that does not take the tap itself gets a block
 * added just past the hit point. A hit entity is mounted if tamed and otherwise damaged.
 */
using UnityEngine;

public class HoldWaterLilyState : HandState
{
    public HoldWaterLilyState()
    {
    }

    public override void OnInputClick(Vector2 touchPos)
    {
        handHolder.OnHit();
        PhysicsHelper.RayHitInfo hitInfo;
        Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
        // Unlike the other hand states, this raycast passes two extra false flags; what they
        // change is defined by PhysicsHelper.RayCast.
        if (PhysicsHelper.RayCast(ray, out hitInfo, rayCastDistance, rayCastEntityDistance, false, false))
        {
            if (hitInfo.blockEntityUnion.IsBlock())
            {
                if (!Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB))
                {
                    // The point is moved 0.01 along the ray, past the hit surface, before
                    // AddBlockAt places the block there.
                    MonoInstance<World>.instance.AddBlockAt(hitInfo.point + ray.direction.normalized * 0.01f);
                }
            }
            else
            {
                EntityLiving entity = hitInfo.blockEntityUnion.entity as EntityLiving;
                if (entity != null && entity.isTamed)
                {
                    player.Mount(entity);
                }
                else
                {
                    hitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity, player.GetDamage());
                    player.OnActionComplete(PlayerAction.Attack, 1.0f);
                }
            }
        }
    }
}
