using UnityEngine;

/// <summary>
/// The empty hand: a tap hits the block (its own action only, nothing is placed) or the animal;
/// press and hold digs (HandState) at the bare hand's speed.
/// </summary>
public class FreeHandState : HandState
{
    public override void OnInputClick(Vector2 touchPos)
    {
        handHolder.OnHit();
        PhysicsHelper.RayHitInfo hitInfo;
        if (PhysicsHelper.RayCast(Camera.mainCamera.ScreenPointToRay(touchPos), out hitInfo, rayCastDistance, rayCastEntityDistance, false, true))
        {
            if (hitInfo.blockEntityUnion.IsBlock())
            {
                Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB);
            }
            else
            {
                EntityLiving entity = hitInfo.blockEntityUnion.entity as EntityLiving;
                if (entity != null && entity.isTamed)
                {
                    player.Mount(entity, true);
                }
                else
                {
                    hitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity, player.GetDamage());
                    player.OnActionComplete(PlayerAction.Attack, 1f);
                }
            }
        }
    }
}
