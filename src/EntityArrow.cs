/*
 * Drives a shot arrow. While flying, it eases its rotation toward a nose-down target, rebuilds
 * velocity from its facing plus growing gravity, and moves through Entity.Update. Once it has hit,
 * it waits for the player to come within 2 units, then glides to the player and is added to the
 * item package. Loading from NBT queues a new projectile with the saved values instead of filling
 * this object, and removal goes through the ProjectileFactory recycle queue.
 */
using UnityEngine;
using LibNbt.Tags;

//Arrow Entity  
public class EntityArrow : EntityProjectile{

    public int id;   //the corresponding item ID Id

    private bool hasCollected;
    /// <summary>
    /// This value grows more negative with every flying frame and is added to velocity.y; Reset
    /// sets it back to zero.
    /// </summary>
    private float gravitySpeedAccumulated = 0.0f;
    private Entity entityPlayer;
    /// <summary>
    /// Holds the current target rotation with its x angle forced to 90 degrees; it is fixed in
    /// Reset.
    /// </summary>
    Quaternion finalRot; 

    public override void Create(NbtCompound entityCompound)
    {
        Vector3 pos = new Vector3(entityCompound.Get<NbtFloat>("x").Value, entityCompound.Get<NbtFloat>("y").Value, entityCompound.Get<NbtFloat>("z").Value);
        Vector3i savedCenterAxis = Vector3i.Zero;
        // If cx or cz cannot be read, the exception is swallowed and the axis stays zero.
        try{savedCenterAxis = new Vector3i(entityCompound.Get<NbtInt>("cx").Value, 0, entityCompound.Get<NbtInt>("cz").Value);}catch{}

        Quaternion rot = new Quaternion(entityCompound.Get<NbtFloat>("rotX").Value,
                                        entityCompound.Get<NbtFloat>("rotY").Value,
                                        entityCompound.Get<NbtFloat>("rotZ").Value,
                                        entityCompound.Get<NbtFloat>("rotW").Value);
      
        Vector3 shooterPos = new Vector3(entityCompound.Get<NbtFloat>("sX").Value,
                          entityCompound.Get<NbtFloat>("sY").Value,
                          entityCompound.Get<NbtFloat>("sZ").Value);

        MonoInstance<ProjectileFactory>.instance.AddCreateRequest(new ProjectileCreateRequest(projectileType,
                                                pos,
                                                rot,
                                                entityCompound.Get<NbtFloat>("speed").Value,
                                                entityCompound.Get<NbtFloat>("damage").Value,
                                                (CollideLayer)entityCompound.Get<NbtInt>("layer").Value,
                                                shooterPos,
                                                savedCenterAxis));
    }

	public override void Recycle(bool removeFromChunk = false) 
	{
		if(removeFromChunk)
		{
			ResetSavedChunk();
		}

        MonoInstance<ProjectileFactory>.instance.AddRecycleRequest(this);
    }

    public override void Reset()
    {
        hasCollected = false;
        gravitySpeedAccumulated = 0;
        if (World.instance != null)
        {
            entityPlayer = World.instance.player;
        }

        base.Reset();

        var oldEulerAngle = targetRot.eulerAngles;
        oldEulerAngle.x = 90f;
        finalRot = Quaternion.Euler(oldEulerAngle);
    }

    /// <summary>
    /// Hides Entity.Update. base.Update, with its collision move, runs only while the arrow has not
    /// hit anything.
    /// </summary>
    protected void Update()
    {
        if(this.GetDistanceFromPlayer() > 128.0f)
        {
            //break
            Recycle(true);
            return;
        }

        float dt = Time.deltaTime;
        if (dt > 0.06f)
        {
            dt = 0.06f;
        }

		// Converts the position to map block coordinates by adding the world center axis. If no
		// block exists at that cell, the arrow is recycled.
		Vector3i centerBlockPos = (Vector3i)pos;
		centerBlockPos.x += World.instance.centerAxis.x;
		centerBlockPos.z += World.instance.centerAxis.z;
		if(!World.instance.map.IsBlockExist(centerBlockPos.x, centerBlockPos.y, centerBlockPos.z))
		{
			Recycle(true);
            return;
		}

        if (isHitted)
        {
			//hit on anything
            if (!hasCollected)
            {
                //for a while let it stay
                if (Vector3.Distance(entityPlayer.pos, pos) < 2)
                {
                    hasCollected = true;
                }
            }
            else
            {              
                // The lerp factor dt*10 is at most 0.6 because dt is capped. At dt 0.05, half the
                // remaining gap closes each frame.
                pos = Vector3.Lerp(pos, entityPlayer.aabb.center, dt*10); 
                //if hit the player

                //auto pick up
                if (entityPlayer.aabb.IsVec3Inside(pos))
                {
                    MonoInstance<World>.instance.itemPackage.AddItem(this.id, 1, -1);
                    MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
                    Recycle(true);
                    MonoInstance<AudioManager>.instance.PlayPickUpAudio();
                }
            }
        }
        else
        {
            //move forward based on look vector
            //smooth out the interpolation 

			transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, dt * 10);
            // The easing rate falls from 3 at speed 0 to 0.1 at speed 20 and stays at 0.1 above
            // that; at speed 10 it is 1.55.
            targetRot = Quaternion.Lerp(targetRot, finalRot, Time.deltaTime * Mathf.Lerp(3, 0.1f, velocity.magnitude/20));
            velocity = transform.forward * moveSpeed;

            //update gravity
            gravitySpeedAccumulated -= 0.98f * dt * 2;
            // At dt 0.05 the accumulator drops by 0.098 per frame, so after 10 frames 0.98 is
            // subtracted from the freshly rebuilt velocity.y.
            velocity.y += gravitySpeedAccumulated;

            base.Update();
        }
    }
}
