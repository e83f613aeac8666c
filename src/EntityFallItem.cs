using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// Fall item entity
/// </summary>
public class EntityFallItem : EntityFallObject
{
    private Transform cameraTr;

    public override bool IsStaticEntity()
    {
        // Once collected the item is static, so Entity.Update skips its physics.
        return hasCollected ;
    }

    protected override void StartInternal()
    {
        base.StartInternal();

		cameraTr = Camera.main.transform;
    }

    /// <summary>
    /// Base UpdateInternal is not called, so pushVelocity is never cleared here; chunk bookkeeping
    /// is called directly instead.
    /// </summary>
    protected override void UpdateInternal()
    {
        //make the animation wraper faces player
        animRoot.transform.LookAt(cameraTr);

        //stop falling down if hit the ground
        if (isGrounded)
        {
            velocity.x = velocity.z = 0;
        }

        Collect();

        //update saved chunk
        UpdateSavedChunk();
    }
}
