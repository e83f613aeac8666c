/*
 * Holds the player's skill stats, mana, level and experience, and writes them into an NBT compound
 * for saving and reads them back. Update regains mana up to a cap, and UseMagic spends it. Both
 * send the new value to the player status panel when it exists, and AddExperience does the same
 * with level and progress. The Can checks decide from the learnt type or level whether a skill can
 * be used.
 */
using UnityEngine;
using LibNbt.Tags;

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
        // Each level needs ten more than the one before: at level 0 the next level needs 10, and
        // at level 3 it needs 40.
        get { return (level + 1) * 10f; }
    }

    /// <summary>
    /// regains mana over time
    /// </summary>
    public void Update(float deltaTime)
    {
        // The panel is refreshed only while mana is below the cap, not on every frame at full
        // mana.
        if (magic < MAX_MAGIC)
        {
            // Mana grows by half a point per second and stops at the cap: at 19.8 mana, a
            // deltaTime of 1 gives min(20.3, 20) = 20.
            magic = Mathf.Min(magic + MAGIC_REGAIN * deltaTime, MAX_MAGIC);
            RefreshMagic();
        }
    }

    /// <summary>
    /// spends cost of mana; false when there is not enough
    /// </summary>
    public bool UseMagic(float cost)
    {
        // Nothing is spent when mana is short: with 3 mana, a cost of 5 returns false and leaves
        // 3.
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
        // Only these three projectile types count as shooting magic, so None or any other type
        // returns false.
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
        // One gain can raise several levels: at level 0, adding 35 takes off 10 (level 1, 25 left)
        // and then 20 (level 2, 5 left), and stops because level 2 needs 30.
        while (experience >= ExperienceToNextLevel)
        {
            // The cost is subtracted before level++, so the cost taken is that of the level being
            // left.
            experience -= ExperienceToNextLevel;
            level++;
        }
        RefreshExperience();
    }

    public void RefreshExperience()
    {
        // When the panel instance is null the update is skipped, and the values are still kept
        // here.
        if (NewUIPlayerStatus._instance != null)
        {
            // Progress is sent as a fraction of what the current level needs: 5 of 30 sends about
            // 0.17.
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

    /// <summary>
    /// the level, experience, magic and the skills learnt, saved with the player
    /// </summary>
    public NbtCompound GetNbtData()
    {
        // Enums are saved as their int values, and every key name must match the one SetNbtData
        // reads.
        NbtCompound data = new NbtCompound("skills");
        data.Tags.Add(new NbtInt("level", level));
        data.Tags.Add(new NbtInt("enchantType", (int) enchantType));
        data.Tags.Add(new NbtInt("enchantLevel", EnchantLevel));
        data.Tags.Add(new NbtInt("magicType", (int) magicType));
        data.Tags.Add(new NbtInt("magicLevel", MagicLevel));
        data.Tags.Add(new NbtInt("gainType", (int) gainType));
        data.Tags.Add(new NbtInt("gainLevel", GainLevel));
        data.Tags.Add(new NbtInt("mountLevel", MountLevel));
        data.Tags.Add(new NbtInt("maxOxygenLevel", MaxOxygenLevel));
        data.Tags.Add(new NbtFloat("experience", experience));
        data.Tags.Add(new NbtFloat("magic", magic));
        data.Tags.Add(new NbtFloat("enchantDamage", EnchantDamage));
        data.Tags.Add(new NbtFloat("magicCoolTime", MagicCoolTime));
        data.Tags.Add(new NbtFloat("magicCost", MagicCost));
        data.Tags.Add(new NbtFloat("magicSpeed", MagicSpeed));
        data.Tags.Add(new NbtFloat("magicDamage", MagicDamage));
        data.Tags.Add(new NbtFloat("gainCoolTime", GainCoolTime));
        data.Tags.Add(new NbtFloat("gainCost", GainCost));
        data.Tags.Add(new NbtFloat("gainAddition", GainAddition));
        data.Tags.Add(new NbtFloat("gainDuration", GainDuration));
        return data;
    }

    /// <summary>
    /// takes back what GetNbtData saved
    /// </summary>
    public void SetNbtData(NbtCompound data)
    {
        // Each key written by GetNbtData is read back by the same name, and the int values are
        // cast back to their enums.
        level = data.Get<NbtInt>("level").Value;
        enchantType = (EnchantType) data.Get<NbtInt>("enchantType").Value;
        EnchantLevel = data.Get<NbtInt>("enchantLevel").Value;
        magicType = (ProjectileType) data.Get<NbtInt>("magicType").Value;
        MagicLevel = data.Get<NbtInt>("magicLevel").Value;
        gainType = (GainType) data.Get<NbtInt>("gainType").Value;
        GainLevel = data.Get<NbtInt>("gainLevel").Value;
        MountLevel = data.Get<NbtInt>("mountLevel").Value;
        MaxOxygenLevel = data.Get<NbtInt>("maxOxygenLevel").Value;
        experience = data.Get<NbtFloat>("experience").Value;
        // The panel is not refreshed here; RefreshMagic and RefreshExperience do that.
        magic = data.Get<NbtFloat>("magic").Value;
        EnchantDamage = data.Get<NbtFloat>("enchantDamage").Value;
        MagicCoolTime = data.Get<NbtFloat>("magicCoolTime").Value;
        MagicCost = data.Get<NbtFloat>("magicCost").Value;
        MagicSpeed = data.Get<NbtFloat>("magicSpeed").Value;
        MagicDamage = data.Get<NbtFloat>("magicDamage").Value;
        GainCoolTime = data.Get<NbtFloat>("gainCoolTime").Value;
        GainCost = data.Get<NbtFloat>("gainCost").Value;
        GainAddition = data.Get<NbtFloat>("gainAddition").Value;
        GainDuration = data.Get<NbtFloat>("gainDuration").Value;
    }
}
