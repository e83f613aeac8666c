using UnityEngine;

/// <summary>
/// pool of one-shot particle effects, one kind per SimpleEffectType
/// </summary>
public class SimpleEffectPool : MonoInstance<SimpleEffectPool>
{
    public void CreateSimple(SimpleEffectType effectType, Transform at)
    {
        throw new System.NotImplementedException("pooled particle effects (SimpleEffectPool.CreateSimple)");
    }
}
