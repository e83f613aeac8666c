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

    public int MaxOxygenLevel;

    /// <summary>
    /// spends cost of mana; false when there is not enough
    /// </summary>
    public bool UseMagic(float cost)
    {
        throw new System.NotImplementedException("skills: mana (SkillManager.UseMagic)");
    }

    public bool CanUseShootMagic()
    {
        throw new System.NotImplementedException("skills (SkillManager.CanUseShootMagic)");
    }

    public bool CanUseGainMagic()
    {
        throw new System.NotImplementedException("skills (SkillManager.CanUseGainMagic)");
    }

    public bool CanUseMount()
    {
        throw new System.NotImplementedException("skills (SkillManager.CanUseMount)");
    }

    public void RefreshExperience()
    {
        throw new System.NotImplementedException("skills: experience (SkillManager.RefreshExperience)");
    }
}
