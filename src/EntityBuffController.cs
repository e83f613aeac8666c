using UnityEngine;

/// <summary>
/// the buffs (burning, frozen, asleep) on an animal or monster: burning hurts each second,
/// frozen slows it, asleep stops its behaviour tree. Each lasts longer at a higher level.
/// </summary>
public class EntityBuffController
{
    private const float BUFF_TIME = 3.0f;        // seconds a buff lasts, per level above 0 and at level 0
    private const float BURN_INTERVAL = 1.0f;
    private const float BURN_DAMAGE = 1.0f;
    private const float FROZEN_SPEED_RATE = 0.5f;

    private readonly EntityLiving owner;
    private readonly float[] endTimes = new float[4];   // by BuffType
    private float nextBurnTime;

    public EntityBuffController(EntityLiving owner)
    {
        this.owner = owner;
    }

    public void SetBuff(BuffType buffType, int level)
    {
        endTimes[(int)buffType] = Time.time + BUFF_TIME * (level + 1);
        if (buffType == BuffType.Burning)
        {
            nextBurnTime = Time.time + BURN_INTERVAL;
        }
    }

    public bool HasBuff(BuffType buffType)
    {
        return Time.time < endTimes[(int)buffType];
    }

    public bool IsSleeping
    {
        get { return HasBuff(BuffType.Sleep); }
    }

    /// <summary>
    /// the part of its speed the entity moves at
    /// </summary>
    public float SpeedRate
    {
        get { return HasBuff(BuffType.Frozen) ? FROZEN_SPEED_RATE : 1.0f; }
    }

    public void Clear()
    {
        System.Array.Clear(endTimes, 0, endTimes.Length);
    }

    /// <summary>
    /// every frame: the burning hurts
    /// </summary>
    public void Update()
    {
        if (HasBuff(BuffType.Burning) && Time.time >= nextBurnTime)
        {
            nextBurnTime = Time.time + BURN_INTERVAL;
            owner.OnDamage(DamageType.Burning, BURN_DAMAGE);
        }
    }
}
