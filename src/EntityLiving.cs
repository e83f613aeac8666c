using UnityEngine;
using BehaviorTree;
using LibNbt.Tags;
using System.Collections.Generic;

/// <summary>
/// base of animals and monsters: stats, taming and riding state, and the behaviour tree that drives them
/// </summary>
public class EntityLiving : Entity
{
    /// <summary>
    /// Defence is clamped to 20, so at most 20 × 1/25 = 80% of a hit is taken off.
    /// </summary>
    private const float MAX_DEFENSE = 20.0f;      // defence points, Minecraft armour style: each takes 4% of the damage
    private const float DEFENSE_FACTOR = 1.0f / 25.0f;

    public AnimalType animalType;

    public int maxHealth;
    public float health;
    public float damage;
    public float defense;

    // attack timing, passed to the attack behaviours
    public float hitTime;
    public float attackDuration;
    public float cooltime;

    public bool isTamed;
    public bool isRidable;
    public int feedItemID;          // the item this animal likes to be fed with
    public Renderer saddle;         // shown while tamed
    public int tameFavorability = 3;   // feeds it takes to tame

    [HideInInspector]
    public int favorability;

    /// <summary>
    /// World.timeTicks when the animal was last milked or shorn
    /// </summary>
    [HideInInspector]
    public int lastTimeTick;

    public Transform particleSpawnPos;   // where the favour particles appear

    [HideInInspector]
    public EntityBuffController buffController;

    // what hurt it last and when (Time.time): drives panic, escape and rage
    [HideInInspector]
    public Entity attacker;
    [HideInInspector]
    public float lastHurtTime = -1000.0f;

    // the attack under way, and the end of the pause after the last one
    [HideInInspector]
    public EntityAttackType attackType;
    [HideInInspector]
    public float coolDownEndTime;

    /// <summary>
    /// the animation playing (nothing is drawn): walk, run, idle, eat, attack, cast, fly, glide, sleep
    /// </summary>
    [HideInInspector]
    public string animationName = "idle";

    /// <summary>
    /// a boss's drops (the dungeon's), null for the others
    /// </summary>
    [HideInInspector]
    public List<DungeonItem> dropoutItems;

    /// <summary>
    /// the root of the behaviour tree; its children, in the order added, are the behaviours by priority
    /// </summary>
    protected BevNodePrioritySelector bevRoot;

    protected override void AwakeInternal()
    {
        base.AwakeInternal();
        buffController = new EntityBuffController(this);
        canAutoSwing = true;   // animals step up and swim by themselves
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        // built here, not in Awake: the behaviours read World.instance.player
        bevRoot = new BevNodePrioritySelector(null);
        // This runs after bevRoot exists, so subclasses can add to it.
        AddExtraBevTreeNode();
    }

    protected override void UpdateInternal()
    {
        base.UpdateInternal();
        buffController.Update();
        // A dead entity does nothing more until it is recycled.
        if (health <= 0)
        {
            return;
        }

        EntityPlayer rider = MonoInstance<World>.instance.player;
        if (rider != null && rider.isRiding && rider.ridingEntity == this)
        {
            // the rider steers at this mount's speed and sits on its back; the tree rests
            bevRoot.Transition(this);
            // The speed becomes a fraction of the rider's own: a rider at full speed gives rate 1.
            Vector3 steer = rider.velocity / rider.moveSpeed;
            steer.y = 0.0f;
            Walk(steer, steer.magnitude);
            animationName = steer == Vector3.zero ? "idle" : "walk";
            // The rider is placed on the top face of this entity's box.
            rider.Transport(new Vector3(pos.x, aabb.MaxY, pos.z));
        }
        else if (buffController.IsSleeping)
        {
            bevRoot.Transition(this);
            StopMove();
            animationName = "sleep";
        }
        else if (bevRoot.Evaluate(this))
        {
            // the behaviours get their owner as input
            bevRoot.Tick(this, null);
        }
    }

    /// <summary>
    /// subclasses add their behaviours to bevRoot here
    /// </summary>
    protected virtual void AddExtraBevTreeNode()
    {
    }

    /// <summary>
    /// shows that the animal liked the food; an animal without particles shows nothing
    /// </summary>
    protected virtual void SpawnFavorParticle()
    {
    }

    public virtual bool IsBoss()
    {
        return false;
    }

    /// <summary>
    /// a spawned entity starts afresh: full health, wild, calm, ready to be milked or shorn
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        health = maxHealth;
        isTamed = false;
        favorability = 0;
        if (saddle != null)
        {
            saddle.enabled = false;
        }
        // Half of int.MinValue, so World.timeTicks - lastTimeTick cannot overflow.
        lastTimeTick = int.MinValue / 2;   // never milked nor shorn
        attacker = null;
        lastHurtTime = -1000.0f;
        coolDownEndTime = 0.0f;
        attackType = EntityAttackType.None;
        velocity = Vector3.zero;
        buffController.Clear();
        // It is null when Reset runs before StartInternal.
        if (bevRoot != null)
        {
            bevRoot.Transition(this);
        }
    }

    public virtual void DropItems()
    {
        if (dropoutItems == null)
        {
            return;
        }
        for (int i = 0; i < dropoutItems.Count; i++)
        {
            MonoInstance<FallObjectController>.instance.CreateFallObject(pos + Vector3.up, dropoutItems[i].id, dropoutItems[i].count, -1, false);
        }
    }

    /// <summary>
    /// feeds the animal once; true when the food was taken. Enough feeds tame it.
    /// </summary>
    public bool AddFavorability()
    {
        // A tamed animal refuses the food, and false tells the caller it was not taken.
        if (isTamed)
        {
            return false;
        }
        favorability++;
        SpawnFavorParticle();
        if (favorability >= tameFavorability)
        {
            isTamed = true;
            if (saddle != null)
            {
                saddle.enabled = true;
            }
            MonoInstance<World>.instance.tamedEntityManager.SetSummonedEntity(this);
        }
        return true;
    }

    public override void OnDamage(DamageType damageType, float amount)
    {
        // Hits on a dead entity are ignored, so its drops and recycling happen only once.
        if (health <= 0)
        {
            return;
        }

        // For example, 10 damage against defence 5 takes 10 × (1 - 0.2) = 8 health; defence 30
        // counts as 20 and takes 2.
        health -= amount * (1.0f - Mathf.Clamp(defense, 0.0f, MAX_DEFENSE) * DEFENSE_FACTOR);
        lastHurtTime = Time.time;
        // DamageType is a set of flags, so a single hit may carry several of them.
        if ((damageType & DamageType.Entity) != 0)
        {
            // only the player strikes animals
            attacker = MonoInstance<World>.instance.player;
        }
        OnHit();

        if (IsBoss())
        {
            // The health bar shows a fraction from 0 to 1.
            MonoInstance<GameSceneController>.instance.uiPlaying.SetBossHealth(Mathf.Max(health, 0.0f) / maxHealth);
        }
        if (health <= 0)
        {
            DropItems();
            Recycle(true);
        }
    }

    /// <summary>
    /// a hit that may set it burning or frozen at buffLevel
    /// </summary>
    public override void OnDamage(DamageType damageType, float amount, int buffLevel)
    {
        // Buffs are set before the damage is dealt, so even a killing hit sets them.
        if ((damageType & DamageType.Burning) != 0)
        {
            buffController.SetBuff(BuffType.Burning, buffLevel);
        }
        if ((damageType & DamageType.Frozen) != 0)
        {
            buffController.SetBuff(BuffType.Frozen, buffLevel);
        }
        OnDamage(damageType, amount);
    }

    /// <summary>
    /// leaves the world for the pool; the rider gets off first
    /// </summary>
    public override void Recycle(bool removeFromChunk = false)
    {
        EntityPlayer rider = MonoInstance<World>.instance.player;
        if (rider != null && rider.isRiding && rider.ridingEntity == this)
        {
            // The rider gets off before the entity is pooled.
            rider.Dismount();
        }
        if (removeFromChunk)
        {
            ResetSavedChunk();
        }
        isTamed = false;
        MonoInstance<AnimalCreator>.instance.Recycle(this);
    }

    public bool IsHurtWithin(float seconds)
    {
        return Time.time - lastHurtTime < seconds;
    }

    public bool IsCoolingDown
    {
        get { return Time.time < coolDownEndTime; }
    }

    public void StartCoolDown(float seconds)
    {
        coolDownEndTime = Time.time + seconds;
    }

    /// <summary>
    /// turns to look along direction, kept level
    /// </summary>
    public void FaceTo(Vector3 direction)
    {
        direction.y = 0.0f;
        // An almost zero direction keeps the current facing, since LookRotation needs a direction.
        if (direction.sqrMagnitude > 0.0001f)
        {
            transform.rotation = Quaternion.LookRotation(direction);
        }
    }

    /// <summary>
    /// walks along direction at rate times the move speed, slowed while frozen
    /// </summary>
    public void Walk(Vector3 direction, float rate)
    {
        direction.y = 0.0f;
        FaceTo(direction);
        // The direction is normalised, so only rate, moveSpeed and the buff scale the speed.
        Vector3 move = direction.normalized * moveSpeed * rate * buffController.SpeedRate;
        velocity.x = move.x;
        velocity.z = move.z;
    }

    public void StopMove()
    {
        velocity.x = 0.0f;
        velocity.z = 0.0f;
    }

    /// <summary>
    /// the living stats and place, saved with the chunk it stands in
    /// </summary>
    public override NbtCompound GetNbtData()
    {
        NbtCompound data = new NbtCompound();
        data.Tags.Add(new NbtInt("id", entityID));
        data.Tags.Add(new NbtFloat("x", lastPosition.x));
        data.Tags.Add(new NbtFloat("y", lastPosition.y));
        data.Tags.Add(new NbtFloat("z", lastPosition.z));
        data.Tags.Add(new NbtInt("cx", MonoInstance<World>.instance.oldCenterAxis.x));
        data.Tags.Add(new NbtInt("cz", MonoInstance<World>.instance.oldCenterAxis.z));
        data.Tags.Add(new NbtFloat("rotY", lastRotation.eulerAngles.y));
        data.Tags.Add(new NbtFloat("health", health));
        data.Tags.Add(new NbtInt("tamed", isTamed ? 1 : 0));
        data.Tags.Add(new NbtInt("favor", favorability));
        data.Tags.Add(new NbtInt("tick", lastTimeTick));
        return data;
    }

    /// <summary>
    /// takes back what GetNbtData saved, on an entity AnimalCreator has just spawned
    /// </summary>
    public override void Create(NbtCompound entityCompound)
    {
        Vector3i center = MonoInstance<World>.instance.centerAxis;
        Transport(new Vector3(entityCompound.Get<NbtFloat>("x").Value + entityCompound.Get<NbtInt>("cx").Value - center.x,
                              entityCompound.Get<NbtFloat>("y").Value,
                              entityCompound.Get<NbtFloat>("z").Value + entityCompound.Get<NbtInt>("cz").Value - center.z));
        // Set so that saving again before the entity moves writes the same place.
        lastPosition = pos;
        eulerAngle = new Vector3(0.0f, entityCompound.Get<NbtFloat>("rotY").Value, 0.0f);
        health = entityCompound.Get<NbtFloat>("health").Value;
        favorability = entityCompound.Get<NbtInt>("favor").Value;
        lastTimeTick = entityCompound.Get<NbtInt>("tick").Value;
        if (entityCompound.Get<NbtInt>("tamed").Value != 0)
        {
            isTamed = true;
            if (saddle != null)
            {
                saddle.enabled = true;
            }
            // A loaded tamed animal is registered again, the same as one tamed by feeding.
            MonoInstance<World>.instance.tamedEntityManager.SetSummonedEntity(this);
        }
    }
}
