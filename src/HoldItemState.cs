/*
 * Handles a tap while the player holds an ordinary item. It plays the hand hit, casts a ray from
 * the touch point and acts on what the ray finds. A hit block may react to the tap itself;
 * otherwise, if an indicator item is held, a map marker is placed there. A hit entity is mounted
 * if tamed, milked if it is a cow and an empty bottle is held, and damaged in any other case.
 */
using UnityEngine;

public class HoldItemState : HandState
{
    public HoldItemState()
    {
    }

    public override void OnInputClick(Vector2 touchPos)
    {
        // OnHit runs before the raycast, so the hand animation plays even when the tap hits
        // nothing.
        handHolder.OnHit();
        PhysicsHelper.RayHitInfo hitInfo;
        if (PhysicsHelper.RayCast(Camera.mainCamera.ScreenPointToRay(touchPos), out hitInfo, rayCastDistance, rayCastEntityDistance))
        {
            if (hitInfo.blockEntityUnion.IsBlock())
            {
                // Block.OnHit is evaluated first; when it returns true the block has taken the tap
                // and no marker is placed, whatever item is held.
                if (!Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB) &&
                    (handHolder.currentHoldItemId == Item.indicator.id || 
                    handHolder.currentHoldItemId == Item.indicatorRed.id || 
                    handHolder.currentHoldItemId == Item.indicatorYellow.id || 
                    handHolder.currentHoldItemId == Item.indicatorBlue.id))
                {
                    if (MonoInstance<World>.instance.isInBossStage)
                    {
                        MonoInstance<GameSceneController>.instance.uiMessage.
                            ShowErrorMessage(GlobalStringManager.dict["error_landmark"]);
                    }
                    else
                    {
                        // The marker type is the held id minus Item.indicator.id, so the four
                        // indicator items must have consecutive ids in Green, Red, Yellow, Blue
                        // order; for example, indicator id + 2 gives Yellow. Only the hit point's
                        // x and z are kept, as the marker's 2D position.
                        MonoInstance<IndicatorManager>.instance.Register(
                            (IndicatorManager.Type)(handHolder.currentHoldItemId - Item.indicator.id), 
                            new Vector2(hitInfo.point.x, hitInfo.point.z));
                        // The indicator item is used up only when a marker was actually
                        // registered, never in the boss stage.
                        handHolder.RemoveCurrentHoldItem();
                    }
                }
            }
            else
            {
                EntityLiving entity = hitInfo.blockEntityUnion.entity as EntityLiving;
                // The tamed check comes first, so a tamed cow is mounted rather than milked.
                if (entity != null && entity.isTamed)
                {
                    player.Mount(entity);
                }
                // Get milk from cow
                else if (MonoInstance<World>.instance.handHolder.currentHoldItemId == Item.emptyBottle.id)
                {
                    // Milk
                    if (entity != null && entity.animalType == AnimalType.cow)
                    {
                        // A cow can be milked once per in-game day. If totalTicksPerDay is 1000
                        // and the cow was last milked at tick 500, any tap before tick 1500 shows
                        // the error.
                        if (MonoInstance<World>.instance.timeTicks - entity.lastTimeTick < 
                            MonoInstance<DayNightCycleController>.instance.totalTicksPerDay)
                        {
                            MonoInstance<GameSceneController>.instance.uiMessage.
                                ShowErrorMessage(GlobalStringManager.dict["error_cow_not_ready"]);
                        }
                        else
                        {
                            // The held bottle is swapped in place for a milk bottle, and the cow's
                            // tick is stamped so the daily cooldown starts again.
                            MonoInstance<World>.instance.handHolder.ChangeCurrentHoldItem(Item.milkBottle.id);
                            entity.lastTimeTick = MonoInstance<World>.instance.timeTicks;

                            player.OnActionComplete(PlayerAction.Attack, 1.0f);
                        }
                    }
                }
                else
                {
                    // Any hit entity is damaged here unless an empty bottle is held, including one
                    // that is not an EntityLiving, because this uses the union's entity rather
                    // than the cast. Holding an empty bottle over anything but a cow does nothing.
                    hitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity, player.GetDamage());
                    player.OnActionComplete(PlayerAction.Attack, 1.0f);
                }
            }
        }
    }
}
