/*
 * Keeps the stats a boss had at Awake so that Reset can restore them, and lets ResetByRatio scale
 * them for one fight.
 */
using UnityEngine;

/// <summary>
/// EntityBoss class
/// </summary>
public class EntityBoss : EntityLiving
{
    private float originDamage;
    private float originDefense;
    private int originHealth;

    public EntityBoss()
    {
        
    }

    protected override void AwakeInternal()
    {
        base.AwakeInternal();
        originHealth = maxHealth;
        originDamage = damage;
        originDefense = defense;
    }

    public override bool IsBoss()
    {
        return true;
    }

    public override void Reset()
    {
        base.Reset();

        if (Application.isPlaying)
        {
            health = maxHealth = originHealth;
            damage = originDamage;
            defense = originDefense;
        }
    }

    /// <summary>
    /// Scales the current values, not the stored originals, so two calls compound: a maxHealth of
    /// 100 at ratio 1.5 becomes 150, then 225. Health is refilled to the truncated result.
    /// </summary>
    public void ResetByRatio(float healthRatio, float damageRatio, float defenseRatio)
    {
        maxHealth = (int)(maxHealth * healthRatio);
        damage = damage * damageRatio;
        defense = defense * defenseRatio;
        health = maxHealth;
    }

    public bool IsDead
    {
        get
        {
            return health <= 0;
        }
    }
}
