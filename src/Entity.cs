using UnityEngine;
using LibNbt.Tags;
using System.Collections.Generic;

/// <summary>
/// the top base class of game entity
/// </summary>
public abstract class Entity : MonoBehaviour
{
    /// <summary>
    /// the ratio of reduced speed when this entity is in water
    /// </summary>
    protected const float WATER_SPEED_REDUCE = 0.5f;
    public int entityID;             //every entity has an unique id
    public CollideLayer collideLayer = CollideLayer.All;  //which collide layer does this entity belong to
    public Material selfMaterial;     //the material of self
    public MeshRenderer[] selfRenderers; //the meshRenderer belong to selfRenderer

    /// <summary>
    /// the AABB bounding box, also the hitbox., coordinates are based on real world space
    /// </summary>
    [HideInInspector]
    public AABB aabb = AABB.NewAABB(0,0,0,0,0,0);   

    [HideInInspector]
    public Vector3 nextPosition = Vector3.zero;  //the position to go next by Entity.Update method, determined by MoveEntity(float x, float y, float z) method.

    /// <summary>
    /// entities are all given this speed when moving horizontally.
    /// </summary>
    public float moveSpeed = 3.0f;	
    public float jumpSpeed = 7.0f;	   //when in air, and JUMP! the jump speed for vertical jump
    public float swimSpeed = 3.5f;     //when in water this speed applied on vertical direction

    public Vector3 velocity;        //the final move velocity
    [HideInInspector]
    public Vector3 pushVelocity; //push entity velocity
    public int weight;
    public bool isGravity;   //does apply gravity? tree false, flying birds false.

    [HideInInspector]
    public float gravity = 9.8f * 2;        //the Minecraft world gravity

    [HideInInspector]
    public bool isGrounded;         //does the bottom of this entity collide with ground?
    [HideInInspector]
    public bool isInWater;          //is the head half part inside water block ?
    [HideInInspector]
    public bool isOnWater;          //does the bottom of this entity collide with water? condition : isOnWater ||! isGrounded

    public float length;	        //entity bounding box(hitbox) length
    public float Width;	            //entity bounding box(hitbox) width
    public float Height;	        //entity bounding box(hitbox) height

    public float StepHeight;      //the highest height that an animal can step to jump upon in a single jump, 0 means can not jump upon anything. For example, a cock's StepHeight is 1, it can jump onto a one-block-height platform

    [HideInInspector]
    public bool canAutoSwing;     //can the current entity use the auto swing mechanic, this conditions are: 1. is a animal. 2. in water or on ground.
    [HideInInspector]
    public bool isCollidedHorizontally;   //is collided horizontally.
    [HideInInspector]
    public bool isCollidedVertically;     //is collided vertically.
    [HideInInspector]
    public bool isInLadder;        //is climbing a ladder currently.

    public enum CollideLayer
    {
        All,  //default layer, collide with every entity and block
        Player, //collide with all static objects and animals except player
        Animal,  //collide with all static objects, except animals, except player
        FallObject,  //fall object only collide with blocks
        Projectile,   //arrows only collide with blocks
    }

    /// <summary>
    /// The entity previous position.
    /// </summary>
    [HideInInspector]
    public Vector3 lastPosition;

    /// <summary>
    /// The entity last rotation.
    /// </summary>
    [HideInInspector]
    public Quaternion lastRotation;

    /// <summary>
    /// is this entity under aireborne status, used for local and global multiplayer fall down count for online mode.
    /// just an auxilliary flag in this single player calculation.
    /// </summary>
    protected bool isInAir;

    /// <summary>
    /// the height above ground last time that still still not start airebore(do not fall down..) At here "jump down" means "fall down  on the ground".
    /// </summary>
    private int lastGroundHeight;

    /// <summary>
    /// check if this entity has been saved into chunk
    /// </summary>
    [HideInInspector]
    public bool savedInChunk;

    //the chunk this entity saved into
    [HideInInspector]
    public int savedChunkX;
    [HideInInspector]
    public int savedChunkZ;


    /// <summary>
    /// check if an entity is recycled and inactive
    /// this status is for updating entities' behaviors of entities. An entity works after instantiate and reset and stop working before recyle
    /// The in-between status is that Adding entities to entity-lands for calculation.
    /// </summary>
    private bool isRecycled;

    /// <summary>
    /// the selfRenderer belong to cloned material
    /// </summary>
    protected Material clonedMaterial;

    /// <summary>
    /// Unity calls this private message; the work is forwarded to a virtual method so subclasses
    /// can extend it without hiding the message.
    /// </summary>
    private void Awake()
    {
        AwakeInternal();
    }

    protected virtual void AwakeInternal()
    {
        if (selfMaterial != null)
        {
            // Each entity gets its own copy of the material, so a tint change on one entity does
            // not reach other entities that share selfMaterial. Every renderer in selfRenderers
            // shares this one copy.
            clonedMaterial = Instantiate(selfMaterial) as Material;
			foreach(MeshRenderer rr in selfRenderers)
			{
				rr.material = clonedMaterial;
			}
        }
    }

    /// <summary>
    /// method called when instantiate this entity, may used for reading entity-common-variables from file
    /// <see cref="Entity.GetNbtData()">GetNbtData()</see> method for save entity common variables.
    /// </summary>
    /// <param name="entityCompound">Entity compound.</param>
    public virtual void Create(NbtCompound entityCompound)
	{
		
	}

	/// <summary>
	/// Gets the NBT data.
    /// this method will be called when root scene is ending/pausing, and it saves entities in scene to file.
	/// <para>------ the common variables contains -----</para>
	/// name="entityType" | Entity Type : the number of EntityType
	/// name="x y z" | position : at World Space
	/// name="rotX rotY rotZ rotW" | rotation: rotation quaternion
	/// name="scaleX scaleY scaleZ" | scale : prefab scaled
	/// name="cx" | chunk x: Chunk x Axis, in interger input
	/// name="cz" | chunk z: Chunk z Axis, in interger input
	/// </summary>
	/// <returns>The NBT data.</returns>
	public virtual NbtCompound GetNbtData()
	{
		// The base class returns null, so an entity that does not override this contributes no
		// saved data.
		return null;
	}

	public virtual bool IsStaticEntity()
	{
		return false;
	}

    /// <summary>
    /// Core logic of Movements
    /// </summary>
    /// <param name='x'>
    /// X, the target of current calculation frame
    /// </param>
    /// <param name='y'>
    /// Y, the target of current calculation frame
    /// </param>
    /// <param name='z'>
    /// Z, the target of current calculation frame
    /// </param>
    public virtual void MoveEntity(float x, float y, float z)
    {
		// A zero move skips the collision query, but nextPosition is still refreshed, because
		// Update assigns it to pos right after this call.
		if (x == 0 && y == 0 && z == 0)
        {
            nextPosition = aabb.getPos();
            return;
        }

        float movedX = x;
        float movedY = y;
        float movedZ = z;
        // Keep the pre-move box for the step test below, because aabb is offset axis by axis from
        // here on.
        AABB originAABB = aabb.copy();

        //handle move one by one according to movement order of MC
        //handle vertical move
        List<PhysicsHelper.CollideInfo> collidingAABBS;
        // One query against the box swept over the whole move serves all three axes. Y is clipped
        // first, then X, then Z, and each axis is tested against the box already moved along the
        // earlier axes. Changing this order changes which obstacles stop which component.
        collidingAABBS = PhysicsHelper.GetCollidingAABBs(this, aabb.AddCoord(x, y, z), false, true, CollideLayer.All);
        for(int i = 0; i < collidingAABBS.Count && y != 0; ++i)
        {
            PhysicsHelper.CollideInfo collideInfo = collidingAABBS[i];
            y = collideInfo.aabb.CalculateYOffset(aabb, y);
        }
        aabb.Offset(0.0f, y, 0.0f);

		//then hanle horizontal move
        for(int i = 0; i < collidingAABBS.Count && x != 0; ++i)
        {
            PhysicsHelper.CollideInfo collideInfo = collidingAABBS[i];
            x = collideInfo.aabb.CalculateXOffset(aabb, x);
        }
        aabb.Offset(x, 0.0f, 0.0f);
        for (int i = 0; i < collidingAABBS.Count && z != 0; ++i)
        {
            PhysicsHelper.CollideInfo collideInfo = collidingAABBS[i];
            z = collideInfo.aabb.CalculateZOffset(aabb, z);
        }
        aabb.Offset(0.0f, 0.0f, z);

		
        //used for targets to follow
        if(canAutoSwing && isInWater)
        {
            //MC alike swing inside water
            velocity.y = swimSpeed;
        }

        // Entities that can auto swing may step up while grounded or in water. Other entities step
        // up only when the global autoJump setting is on and they stand on ground outside water.
        bool autoJump = canAutoSwing && (isGrounded || isInWater);
        if(!autoJump)
        {
            autoJump = GlobalData.autoJump && !canAutoSwing && !isInWater && isGrounded;
		}

        //step height mechanics, would be false in _inLadder times.
        bool isJumping = false;
        // A StepHeight of 0.1 or less turns stepping off entirely.
        if (StepHeight > 0.1f)
        {
            if (autoJump)
            {
				// Stepping is tried only when a horizontal component was clipped.
				if (!Mathf.Approximately(x, movedX) || !Mathf.Approximately(z, movedZ))
				{
					AABB stepAABB = originAABB.copy();
					// The probe is the original box moved by the blocked horizontal component(s)
					// and raised by StepHeight + 0.01 (1.01 for a StepHeight of 1). If the probe
					// overlaps nothing, the obstacle is low enough, so the entity jumps instead of
					// stopping.
					if(PhysicsHelper.GetCollidingAABBs(this, stepAABB.Offset((!Mathf.Approximately(x, movedX)) ? movedX : 0.0f, StepHeight + 0.01f, (!Mathf.Approximately(z, movedZ)) ? movedZ : 0.0f), false, true, CollideLayer.All).Count == 0)
					{
						velocity.y = jumpSpeed;
						isJumping = true;
					}
				}
            }
        }

        nextPosition = aabb.getPos();

        //update status for Collisions explanation.
        isCollidedHorizontally = !Mathf.Approximately(movedX, x) || !Mathf.Approximately(movedZ, z);
        isCollidedVertically = !Mathf.Approximately(movedY, y);
        // Grounded only when a downward move was clipped; hitting a ceiling sets
        // isCollidedVertically but not isGrounded.
        isGrounded = !Mathf.Approximately(movedY,y) && (movedY < 0);

        // World position cast to block coordinates. X and Z are shifted by centerAxis into map
        // coordinates; Y is not shifted.
        Vector3i nextPosInt = (Vector3i)nextPosition;
		nextPosInt.x += World.instance.centerAxis.x;
		nextPosInt.z += World.instance.centerAxis.z;

        // The block under the position is checked on any vertical clip, whether the move was up or
        // down.
        if (isCollidedVertically)
		{
			if(World.instance.map.IsBlockExist(nextPosInt.x, nextPosInt.y- 1, nextPosInt.z))
			{
			    //sting by cactus
			    if(World.instance.map.GetBlockType(nextPosInt.x, nextPosInt.y - 1, nextPosInt.z) == BlockType.Cactus)
			    {
				    OnDamage(DamageType.Cactus, 1.0f);
			    }	
			}
			
		}

        // The cactus check looks only at the neighbouring block on the side the entity was moving
        // toward.
        if (!Mathf.Approximately(x, movedX))
        {
            //not allow to move horizontally if atucally colliade the obstacles
            velocity.x = 0.0f;

			 if(movedX > 0)
			 {
				if(World.instance.map.IsBlockExist(nextPosInt.x + 1, nextPosInt.y, nextPosInt.z))
				{
			        //sting by cactus
			        if(World.instance.map.GetBlockType(nextPosInt.x + 1, nextPosInt.y, nextPosInt.z) == BlockType.Cactus)
			        {
				        OnDamage(DamageType.Cactus, 1.0f);
			        }
				}	
			 }
			 else
			 {
				if(World.instance.map.IsBlockExist(nextPosInt.x - 1, nextPosInt.y, nextPosInt.z))
				{
			        //sting by cactus
			        if(World.instance.map.GetBlockType(nextPosInt.x - 1, nextPosInt.y, nextPosInt.z) == BlockType.Cactus)
			        {
				        OnDamage(DamageType.Cactus, 1.0f);
			        }
				}	
			 }
        }

        // The jumpSpeed set above would be wiped here if jumping did not exempt it.
        if (!Mathf.Approximately(movedY, y) && !isJumping)
        {
            //not allow to move vertically if atucally colliade the obstacles
            velocity.y = 0.0f;
        }

        if (!Mathf.Approximately(movedZ, z))
        {
            //not allow to move horizontally if atucally colliade the obstacles
            velocity.z = 0.0f;

			 if(movedZ > 0)
			 {
				if(World.instance.map.IsBlockExist(nextPosInt.x, nextPosInt.y, nextPosInt.z + 1))
				{
			        //sting by cactus
			        if(World.instance.map.GetBlockType(nextPosInt.x, nextPosInt.y, nextPosInt.z + 1) == BlockType.Cactus)
			        {
				        OnDamage(DamageType.Cactus, 1.0f);
			        }
				}
			 }
			 else
			 {
				if(World.instance.map.IsBlockExist(nextPosInt.x, nextPosInt.y, nextPosInt.z - 1))
				{
			        //sting by cactus
			        if(World.instance.map.GetBlockType(nextPosInt.x, nextPosInt.y, nextPosInt.z - 1) == BlockType.Cactus)
			        {
				        OnDamage(DamageType.Cactus, 1.0f);
			        }
				}	
			 }
        }
        // A step jump counts as leaving the ground, so the fall tracking below starts an air
        // phase.
        if (isJumping)
        {
            isGrounded = false;
        }

        //caculate fall down
        if(!isInAir && !isGrounded && !isInLadder)
        {
            //start air-jump down
            isInAir = true;

            // Truncated to a whole block height at take-off.
            lastGroundHeight = (int)pos.y;
        }
        else if(isInAir && isInLadder)
        {
            //stop  air-jump
            isInAir = false;
        }
        else if(isInAir && isGrounded)
        {
            //hit the ground
            isInAir = false;

            // Landing on water causes neither the landing callback nor fall damage.
            if(!isOnWater)
            {         
                OnJumpDown();
                //withstand 3 height of fall down and not down on water
                if (lastGroundHeight > pos.y + 3)
                {
                    // The first 3 blocks of drop are free. Leaving at 10 and landing at 5 gives 10
                    // > 8, so the damage is 10 - 5 - 3 = 2.
                    OnDamage(DamageType.Fall, lastGroundHeight - (int)pos.y - 3);
                }
            }
        }
    }

	/// get damage and death
	public virtual void OnDamage(DamageType damageType, float amount){}

    public virtual void OnDamage(DamageType damageType, float amount, int buffLevel) { }

    /// 当实体受到攻击时，获得的浮动反馈，基类为其他子类预留此方法
    public virtual void OnHit()
    {

    }

    /// <summary>
    /// trigger when entity down jump on the ground
    /// </summary>
    protected virtual void OnJumpDown()
    {
    }

    /// <summary>
    /// Adds push velocity to every entity overlapped by the moved box whose weight is not greater
    /// than this one's. Heavier entities are left alone.
    /// </summary>
    protected virtual void PushEntity(float x, float y, float z)
    {
        List<PhysicsHelper.CollideInfo> collidingEntities;
        collidingEntities = PhysicsHelper.GetCollidingEntities(this, aabb.AddCoord(x, y, z));

        for(int i = 0; i < collidingEntities.Count; i++)
        {
            PhysicsHelper.CollideInfo collideInfo = collidingEntities[i];
            Entity entity = collideInfo.blockEntityUnion.entity;
            if (entity.weight <= weight)
            {
                //push entity away , entities have higher weight should not be pushed away.
                Vector3 pushDirection = entity.pos - pos;
                if (pushDirection == Vector3.zero)
                {
                    // Coincident centres would give a zero vector, which cannot be normalized; a
                    // small x offset makes the push direction well-defined.
                    pushDirection.x = 0.01f;
                }
                float dividedDistance = pushDirection.magnitude;
                // The factor is 1/distance clamped to 1..5. Distance 0.5 gives 2, so 2.4 is added;
                // distance 1 or more gives 1 (1.2 added); distance 0.2 or less gives 5 (6 added).
                dividedDistance = Mathf.Clamp(1.0f / dividedDistance, 1.0f, 5.0f);

                entity.pushVelocity += pushDirection.normalized * 1.2f * dividedDistance;
            }
        }
    }

    /// <summary>
    /// Recycle this instance, for those class instances.
    /// </summary>
    public virtual void Recycle(bool removeFromChunk = false)
    {
    }

    //calculate the appropriate AABB
    protected void RefreshAABB()
    {
        // Fits the X/Z bounds around the four corners of the Width by length footprint rotated by
        // the transform. A 1 by 2 footprint at 45 degrees spans about 2.12 on both axes. Y bounds
        // are left to the caller.
        Vector3 locationInWorld = pos;
        Vector3 forwardInWorld = transform.forward;
        Vector3 rightInWorld = transform.right;

        Vector3 P1 = locationInWorld - rightInWorld * (Width * 0.5f) + forwardInWorld * (length * 0.5f);
        Vector3 P2 = locationInWorld + rightInWorld * (Width * 0.5f) + forwardInWorld * (length * 0.5f);
        Vector3 P3 = locationInWorld - rightInWorld * (Width * 0.5f) - forwardInWorld * (length * 0.5f);
        Vector3 P4 = locationInWorld + rightInWorld * (Width * 0.5f) - forwardInWorld * (length * 0.5f);

        float minX = P1.x;
        if (minX > P2.x)
        {
            minX = P2.x;
        }
        if (minX > P3.x)
        {
            minX = P3.x;
        }
        if (minX > P4.x)
        {
            minX = P4.x;
        }

        float minZ = P1.z;
        if (minZ > P2.z)
        {
            minZ = P2.z;
        }
        if (minZ > P3.z)
        {
            minZ = P3.z;
        }
        if (minZ > P4.z)
        {
            minZ = P4.z;
        }

        float maxX = P1.x;
        if (maxX < P2.x)
        {
            maxX = P2.x;
        }
        if (maxX < P3.x)
        {
            maxX = P3.x;
        }
        if (maxX < P4.x)
        {
            maxX = P4.x;
        }

        float maxZ = P1.z;
        if (maxZ < P2.z)
        {
            maxZ = P2.z;
        }
        if (maxZ < P3.z)
        {
            maxZ = P3.z;
        }
        if (maxZ < P4.z)
        {
            maxZ = P4.z;
        }

        aabb.MinX = minX;
        aabb.MaxX = maxX;
        aabb.MinZ = minZ;
        aabb.MaxZ = maxZ;
    }

    /// <summary>
    /// reset current entity
    /// generally used when being recycled and spawned again.
    /// reset position offsets usually
    /// </summary>
    public virtual void Reset()
    {
        // Clearing isRecycled lets UpdateSavedChunk register the entity with a chunk again.
        savedInChunk = false;
        isRecycled = false;

        //first update AABB before compare with their last positions
        aabb.TranslateEntityBB(pos);
        lastPosition = pos;
    }

    /// <summary>
    ///never save me
    /// </summary>
    public void ResetSavedChunk()
    {
        // Marking the entity recycled stops UpdateSavedChunk from adding it back to a chunk.
        isRecycled = true;

        if(savedInChunk)
        {
            // Removal happens only if that chunk is still loaded, but the saved flag is cleared
            // either way.
            if(World.instance.map.IsChunkExist(savedChunkX, savedChunkZ))
            {
                //remove oneself out of that chunk
                World.instance.map.GetChunk(savedChunkX, savedChunkZ).RemoveEntity(this);
            }
            SetUnsaved();
        }
    }

    /// <summary>
    /// set where this entity should be saved in which maker chunk
    /// </summary>
    /// <param name="chunk">Chunk.</param>
    public void SetSavedChunk(Chunk chunk)
    {
        savedInChunk = true;
        savedChunkX = chunk.chunkX;
        savedChunkZ = chunk.chunkZ;
    }

    /// <summary>
    /// set that the entity should never save into chunk when recyle
    /// its the job of what ever scene that genearting entities.
    /// use this status for saving memory
    /// </summary>
    public void SetUnsaved()
    {
        savedInChunk = false;
    }

    private void Start()
    {
        StartInternal();
    }

    protected virtual void StartInternal()
    {
        // Gravity is forced on here regardless of the inspector value. Subclasses that must not
        // fall clear it after calling the base method.
        isGravity = true;

        //rectify to completely correct position
        aabb.MinY = pos.y;
        aabb.MaxY = pos.y + Height;
        // Must follow the Y setup above, because RefreshAABB sets only X and Z.
        RefreshAABB();

        isInAir = false;
    }

    /// <summary>
    /// Just Like  an explicit MoveEntity, it move without calculations of collision.
    /// just Set Position!
    /// </summary>
    /// <param name="newPos"></param>
    public void Transport(Vector3 newPos)
    {
        Vector3 oldPos = pos;
        // The box is shifted by the difference in position, so its size is kept. No collision,
        // grounded or fall state is updated.
        aabb.Offset(newPos.x - oldPos.x, newPos.y-oldPos.y, newPos.z-oldPos.z);
        nextPosition = aabb.getPos();
       
		pos = nextPosition;
    }

    /// <summary>
    /// the most important logic update
    /// We Update it manually cause full control of our behaviors.
    /// </summary>
    protected void Update()
    {
        // Nothing runs until the world is loaded, UpdateInternal included.
        if (World.instance.isLoaded)
        {
			if(!IsStaticEntity())
			{
                //first caculate water flow
                float dt = Time.deltaTime;
                // Caps one step at 0.06 s of motion. At 20 fps or slower every frame moves as if
                // 0.06 s had passed, so the simulation slows down instead of taking larger steps.
                if (dt > 0.06f)
                {
                    dt = 0.06f;
                }

				bool isInFlow = false;
				Vector3 flowDirection = Vector3.zero;

                // The block containing the foot point.
                int posX = MathHelper.FastFloor(pos.x) + World.instance.centerAxis.x;
                int posY = MathHelper.FastFloor(pos.y);
                int posZ = MathHelper.FastFloor(pos.z) + World.instance.centerAxis.z;

                if (World.instance.map.IsBlockExist(posX, posY, posZ))
				{
                    Block footBlock = World.instance.map.GetBlock(posX, posY, posZ);

                    isInFlow = footBlock.type == BlockType.WaterFlow;

					if(footBlock.IsWater())
                    {
						isOnWater = true;

                        // In water only when the block above the foot is water as well; on water
                        // needs only the foot block.
                        if (World.instance.map.IsBlockExist(posX, posY + 1, posZ))
                        {
                            isInWater = World.instance.map.GetBlock(posX, posY + 1, posZ).IsWater();
                        }
                        else
                        {
                            isInWater = false;
                        }
                    }
                    else
                    {
                        isOnWater = false;
                        isInWater = false;
                    }
                }
                else
                {
                    isOnWater = false;
                    isInWater = false;
                }

				if(isInFlow)
				{
					flowDirection = Block.waterFlow.GetFlowDirection(World.instance.map, posX, posY, posZ);
				}

				//Phisic演算
				if(isOnWater || isInWater || isInFlow)
                {
                    // While touching water the fall start height is reset every frame. A fall into
                    // or through water is therefore measured from the water level.
                    lastGroundHeight = MathHelper.FastFloor(pos.y);
                }

                // move to next
                MoveEntity((velocity.x - flowDirection.x) * dt,
                          (velocity.y - flowDirection.y) * dt,
                          (velocity.z - flowDirection.z) * dt);

                //set position to next position after physics movement
                pos = nextPosition;

                // apply jump Gravity
                if (isGravity)
                {
                    // Gravity is applied after the move, so it takes effect on the next frame's
                    // step. Falling speed is capped at 100.
                    velocity.y -= gravity * dt;

                    //velocity Y has a limit!
                    if (velocity.y < -100)
                    {
                        velocity.y = -100;
                    }
                }
			}
			
            // Runs for static entities too, which skip only the physics above.
            UpdateInternal();
        }
    }

    /// <summary>
    /// pushVelocity is cleared every frame, so a push lasts only until this entity's next update.
    /// </summary>
    protected virtual void UpdateInternal()
    {
        //calculate push velocity
        pushVelocity = Vector3.zero;

        //calculate if need to
        UpdateSavedChunk();
    }

    /// <summary>
    /// called every update frame, it checks if the entity moved between chunks
    /// </summary>
    protected void UpdateSavedChunk()
    {
        Vector3 pos = this.pos;
        lastPosition = pos;
        lastRotation = transform.rotation;



        // No chunk bookkeeping while recycled or during the boss stage.
        if (!isRecycled && !World.instance.isInBossStage)
        {
            //if this entity is not going to be removed from the world, make sure its chunk knows about it
            int chunkX = (MathHelper.FastFloor(pos.x) + World.instance.centerAxis.x) / 16;
            int chunkZ = (MathHelper.FastFloor(pos.z) + World.instance.centerAxis.z) / 16;
            if (World.instance.map.IsChunkExist(chunkX, chunkZ))
            {
                if (!this.savedInChunk)
                {
                    World.instance.map.GetChunk(chunkX, chunkZ).AddEntity(this);
                }
                else if (World.instance.map.IsChunkExist(savedChunkX, savedChunkZ))
                {
                    if (chunkX != savedChunkX || chunkZ != savedChunkZ)
                    {
                        //remove old saving and add it to the new one
                        World.instance.map.GetChunk(savedChunkX, savedChunkZ).RemoveEntity(this);
                        World.instance.map.GetChunk(chunkX, chunkZ).AddEntity(this);
                    }
                }
            }
        }
    }

    public Vector3 eulerAngle
    {
        get
        {
            return transform.rotation.eulerAngles;
        }
        set
        {
            transform.rotation = Quaternion.Euler(value);
        }
    }

    /// <summary>
    /// Virtual so subclasses can redirect where position is read and written; the base stores it on
    /// the transform.
    /// </summary>
    public virtual Vector3 pos
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }
}
