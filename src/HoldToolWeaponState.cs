/*
 * Handles taps while a tool or weapon is held, using the ItemToolProperty stored by SetProperty.
 * Each tap plays the hit and raycasts. A block that does not take the tap itself is turned to
 * farmland if a hoe hits grass or dirt. A hit entity is mounted if tamed, sheared if shears hit a
 * sheep, and otherwise damaged; swords add the player's fire or ice enchantment as an extra damage
 * flag and level. GetAdditionDamage and GetToolProperty give the same property to other hand code,
 * so SetProperty must have run before any of these members are used.
 */
using UnityEngine;

public class HoldToolWeaponState : HandState
{
    /// <summary>
    /// Holds null if SetProperty received a property that is not an ItemToolProperty, because it
    /// uses an as-cast.
    /// </summary>
    protected ItemToolProperty toolProperty;

    public HoldToolWeaponState()
    {
    }

    /// <summary>
    /// Only swords get the enchant bonus. A sword with damage 5 and EnchantDamage 2 returns 7; any
    /// other tool returns its base damage.
    /// </summary>
    public override float GetAdditionDamage()
    {
        if (toolProperty.toolType == ToolType.Sword)
        {
            return toolProperty.damage + player.skillMgr.EnchantDamage;
        }
        else
        {
            return toolProperty.damage;
        }
    }
    public override ItemToolProperty GetToolProperty()
    {
        return toolProperty;
    }

    public override void OnInputClick(Vector2 touchPos)
    {
        handHolder.OnHit();
        PhysicsHelper.RayHitInfo hitInfo;
        Ray ray = Camera.mainCamera.ScreenPointToRay(touchPos);
        if (PhysicsHelper.RayCast(ray, out hitInfo, rayCastDistance, rayCastEntityDistance))
        {
            if (hitInfo.blockEntityUnion.IsBlock())
            {
                if (!Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB))
                {
                    if (toolProperty.toolType == ToolType.Hoe)
                    {
                        if (hitInfo.blockEntityUnion.id == (int)BlockType.GrassLand || hitInfo.blockEntityUnion.id == (int)BlockType.Dirt)
                        {
                            // The hit point lies on the block's surface. Moving it 0.01 along the
                            // ray pushes it past that surface into the struck block before the
                            // Vector3i conversion.
                            MonoInstance<World>.instance.SetDirtToFarmland((Vector3i)(hitInfo.point + ray.direction.normalized * 0.01f));
                            player.OnActionComplete(PlayerAction.Dig, 1.0f);
                            // In the tutorial, ploughing marks the plough step as done.
                            if (MonoInstance<World>.instance.isTutorial)
                                MonoInstance<TutorialManager>.instance.IsPloughed = true;
                        }
                    }
                }
            }
            else
            {
                EntityLiving entity = hitInfo.blockEntityUnion.entity as EntityLiving;
                if (entity != null && entity.isTamed)
                {
                    player.Mount(entity);
                }
                // shears wool from sheep
                else if (toolProperty.toolType == ToolType.Shears)
                {
                    if (entity != null && entity.animalType == AnimalType.sheep)
                    {
                        // Shearing uses the same once-per-day cooldown as milking. A sheep sheared
                        // at tick t can be sheared again from tick t + totalTicksPerDay.
                        if (MonoInstance<World>.instance.timeTicks - entity.lastTimeTick < 
                            MonoInstance<DayNightCycleController>.instance.totalTicksPerDay)
                        {
                            MonoInstance<GameSceneController>.instance.uiMessage.
                                ShowErrorMessage(GlobalStringManager.dict["error_sheep_not_ready"]);
                        }
                        else
                        {
                            // The wool is spawned as a falling object at the sheep's bounding box;
                            // it is not put straight into the inventory.
                            MonoInstance<FallObjectController>.instance.CreateFallObject(entity.aabb, Item.wool.id);
                            entity.lastTimeTick = MonoInstance<World>.instance.timeTicks;

                            player.OnActionComplete(PlayerAction.Attack, 1.0f);
                        }
                    }
                }
                else
                {
                    // DamageType is used as a flag set, and Burning or Frozen is ORed onto Entity.
                    DamageType dmgType = DamageType.Entity;
                    if (toolProperty.toolType == ToolType.Sword) {
                        // For a sword with no fire or ice enchant the level stays 0, so the
                        // three-argument overload is still used, with level 0.
                        int enchantLevel = 0;
                        if (player.skillMgr.enchantType == EnchantType.Fire) {
                            dmgType |= DamageType.Burning;
                            enchantLevel = player.skillMgr.EnchantLevel;
                        } else if (player.skillMgr.enchantType == EnchantType.Ice) {
                            dmgType |= DamageType.Frozen;
                            enchantLevel = player.skillMgr.EnchantLevel;
                        }
                        hitInfo.blockEntityUnion.entity.OnDamage(dmgType, player.GetDamage(), enchantLevel);
                    }
                    else
                        hitInfo.blockEntityUnion.entity.OnDamage(dmgType, player.GetDamage());

                    player.OnActionComplete(PlayerAction.Attack, 1.0f);
                }
            }
        }
    }

    /// <summary>
    /// Receives the held item's common property; any other property kind stores null.
    /// </summary>
    protected override void SetProperty(ItemCommonProperty itemProperty)
    {
        toolProperty = itemProperty as ItemToolProperty;
    }
}
