using UnityEngine;
using BehaviorTree;

/// <summary>
/// base of animals and monsters: stats, taming and riding state, and the behaviour tree that drives them
/// </summary>
public class EntityLiving : Entity
{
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

    /// <summary>
    /// World.timeTicks when the animal was last milked or shorn
    /// </summary>
    [HideInInspector]
    public int lastTimeTick;

    public Transform particleSpawnPos;   // where the favour particles appear

    [HideInInspector]
    public EntityBuffController buffController;

    /// <summary>
    /// the root of the behaviour tree; its children, in the order added, are the behaviours by priority
    /// </summary>
    protected BevNodePrioritySelector bevRoot;

    protected override void AwakeInternal()
    {
        base.AwakeInternal();
        buffController = new EntityBuffController();
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        // built here, not in Awake: the behaviours read World.instance.obleTro_Man
        bevRoot = new BevNodePrioritySelector(null);
        AddExtraBevTreeNode();
    }

    protected override void UpdateInternal()
    {
        base.UpdateInternal();

        // the behaviours get their owner as input
        if (bevRoot.Evaluate(this))
        {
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

    public virtual void DropItems()
    {
        throw new System.NotImplementedException("living entity drops (EntityLiving.DropItems)");
    }

    /// <summary>
    /// feeds the animal once; true when the food was taken
    /// </summary>
    public bool AddFavorability()
    {
        throw new System.NotImplementedException("taming (EntityLiving.AddFavorability)");
    }

    public override void OnDamage(DamageType damageType, float amount)
    {
        throw new System.NotImplementedException("living entity damage and death (EntityLiving.OnDamage)");
    }

    public override void OnDamage(DamageType damageType, float amount, int buffLevel)
    {
        throw new System.NotImplementedException("living entity damage and death (EntityLiving.OnDamage)");
    }
}
