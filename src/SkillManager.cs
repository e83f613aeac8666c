using UnityEngine;

/// <summary>
/// the player's skills: the magic and gain spells learnt, sword enchantment, oxygen, experience
/// </summary>
public class SkillManager
{
    public EnchantType enchantType = EnchantType.None;
    public float EnchantDamage;
    public int EnchantLevel;

    // the shooting magic
    public ProjectileType magicType = ProjectileType.None;
    public float MagicCoolTime;
    public float MagicCost;
    public float MagicSpeed;
    public float MagicDamage;
    public int MagicLevel;

    // the gain magic
    public GainType gainType = GainType.None;
    public float GainCoolTime;
    public float GainCost;
    public float GainAddition;   // also the radius of Hypnosis
    public float GainDuration;
    public int GainLevel;

    public int MountLevel;       // riding learnt when above 0

    public int MaxOxygenLevel = 10;   // seconds of breath under water

    public const float MAX_MAGIC = 20f;
    private const float MAGIC_REGAIN = 0.5f;   // mana per second

    public float magic = MAX_MAGIC;
    public int level;
    public float experience;      // gathered towards the next level

    /// <summary>
    /// the experience a level needs
    /// </summary>
    public float ExperienceToNextLevel
    {
        get { return (level + 1) * 10f; }
    }

    /// <summary>
    /// regains mana over time
    /// </summary>
    public void Update(float deltaTime)
    {
        if (magic < MAX_MAGIC)
        {
            magic = Mathf.Min(magic + MAGIC_REGAIN * deltaTime, MAX_MAGIC);
            RefreshMagic();
        }
    }

    /// <summary>
    /// spends cost of mana; false when there is not enough
    /// </summary>
    public bool UseMagic(float cost)
    {
        if (magic < cost)
        {
            return false;
        }
        magic -= cost;
        RefreshMagic();
        return true;
    }

    public bool CanUseShootMagic()
    {
        return magicType == ProjectileType.Fireball || magicType == ProjectileType.IceLance || magicType == ProjectileType.Arcana;
    }

    public bool CanUseGainMagic()
    {
        return gainType != GainType.None;
    }

    public bool CanUseMount()
    {
        return MountLevel > 0;
    }

    public void AddExperience(float amount)
    {
        experience += amount;
        while (experience >= ExperienceToNextLevel)
        {
            experience -= ExperienceToNextLevel;
            level++;
        }
        RefreshExperience();
    }

    public void RefreshExperience()
    {
        if (NewUIPlayerStatus._instance != null)
        {
            NewUIPlayerStatus._instance.SetExp(level, experience / ExperienceToNextLevel);
        }
    }

    public void RefreshMagic()
    {
        if (NewUIPlayerStatus._instance != null)
        {
            NewUIPlayerStatus._instance.SetMagic(magic);
        }
    }
}
