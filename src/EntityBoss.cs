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

    public void ResetByRadio(float healthRadio, float damageRadio, float defenseRadio)
    {
        maxHealth = (int)(maxHealth * healthRadio);
        damage = damage * damageRadio;
        defense = defense * defenseRadio;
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
