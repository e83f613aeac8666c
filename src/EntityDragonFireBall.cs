using UnityEngine;

/// <summary>
/// Magic-Fire Entity logic in dragon fight level
/// </summary>
public class EntityDragonFireBall : EntityMagic
{
    public EntityDragonFireBall()
    {

    }

    public override void MoveEntity(float x, float y, float z)
    {
        base.MoveEntity(x, y, z);
    }

    protected override void OnPostHit()
    {
        base.OnPostHit();
        // The explosion follows the base hit handling.
        OnExplode();
    }

    private void OnExplode()
    {
        //get damage if player around
        if ((World.instance.player.pos - pos).sqrMagnitude < (4) * (4))
        {
            World.instance.player.OnDamage(DamageType.Entity, damage/2);
        }
    }
}
