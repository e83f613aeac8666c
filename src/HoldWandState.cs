/*
 * The wand version of the tool state. A tap first lets a hit block take it or mounts a tamed
 * animal. Otherwise it fires a magic projectile, at most one per hit animation.
 */
using UnityEngine;

public class HoldWandState : HoldToolWeaponState
{
    public HoldWandState()
    {
    }

    public override void OnInputClick(Vector2 touchPos)
    {
        PhysicsHelper.RayHitInfo hitInfo;
        // This is read before the raycast, so block and mount handling still run while the
        // animation plays; only the shot is held back.
        bool hitAnimationPlaying = handHolder.animationController.IsHitAnimationPlaying();
        if (PhysicsHelper.RayCast(Camera.mainCamera.ScreenPointToRay(touchPos), out hitInfo, rayCastDistance, rayCastEntityDistance))
        {
            if (hitInfo.blockEntityUnion.IsBlock())
            {
                if (Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB))
                    return;
            }
            else
            {
                EntityLiving entity = hitInfo.blockEntityUnion.entity as EntityLiving;
                if (entity != null && entity.isTamed)
                {
                    player.Mount(entity);
                    return;
                }
            }
        }
        // This is also reached when the ray misses, so the wand fires into open space.
        if (!hitAnimationPlaying)
        {
            handHolder.OnHit();
            OnShootMagic();
        }
    }

    private void OnShootMagic()
    {
        // The spawn point is shifted by one frame of the player's velocity. The projectile has
        // speed 20, uses the tool's damage and collides with the Animal layer.
        MonoInstance<ProjectileFactory>.instance.Create(ProjectileType.WandMagic,
                handHolder.arrowSpawnPos.position + player.velocity * Time.deltaTime,
                handHolder.arrowSpawnPos.rotation, Camera.main.transform.rotation,
                20.0f, toolProperty.damage, Entity.CollideLayer.Animal, player.pos);
        player.OnActionComplete(PlayerAction.Attack, 1.0f);
    }
}
