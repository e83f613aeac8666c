/*
 * Plays pooled particle effects and retires each one after a fixed time. Three parallel lists keep
 * each playing effect, its type and its end time at the same index. CreateSimple appends to all
 * three, and Update removes from all three together. A finished effect is stopped, deactivated and
 * added to the unused list of its type, and CreateSimple takes from the end of that list before it
 * instantiates a new copy of the prefab.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// pool of one-shot particle effects, one kind per SimpleEffectType; an effect plays lifeTime seconds, then is recycled
/// </summary>
public class SimpleEffectPool : MonoInstance<SimpleEffectPool>
{
    public ParticleSystem[] effectPrefabs = new ParticleSystem[0];   // by SimpleEffectType
    public float lifeTime = 2.0f;

    /// <summary>
    /// the effects playing, with their kind and when they end
    /// </summary>
    public readonly List<ParticleSystem> playingEffects = new List<ParticleSystem>();
    private readonly List<SimpleEffectType> playingTypes = new List<SimpleEffectType>();
    private readonly List<float> endTimes = new List<float>();
    private readonly Dictionary<SimpleEffectType, List<ParticleSystem>> unusedEffects = new Dictionary<SimpleEffectType, List<ParticleSystem>>();

    public void CreateSimple(SimpleEffectType effectType, Transform at)
    {
        CreateSimple(effectType, at.position);
    }

    public void CreateSimple(SimpleEffectType effectType, Vector3 position)
    {
        List<ParticleSystem> unused;
        if (!unusedEffects.TryGetValue(effectType, out unused))
        {
            // The unused list of a type is created on its first request, so Update always finds
            // the list when it retires an effect of that type.
            unused = unusedEffects[effectType] = new List<ParticleSystem>();
        }
        ParticleSystem effect;
        if (unused.Count > 0)
        {
            effect = unused[unused.Count - 1];
            unused.RemoveAt(unused.Count - 1);
        }
        else
        {
            effect = (ParticleSystem)Instantiate(effectPrefabs[(int)effectType]);
        }
        effect.transform.position = position;
        effect.gameObject.SetActive(true);
        effect.Play();
        playingEffects.Add(effect);
        playingTypes.Add(effectType);
        // lifeTime is read when the effect starts: with 2 seconds, an effect started at 10 s is
        // retired on the first frame at or after 12 s.
        endTimes.Add(Time.time + lifeTime);
    }

    private void Update()
    {
        // The loop runs backwards, so a RemoveAt never shifts an index that is still to be
        // visited.
        for (int i = playingEffects.Count - 1; i >= 0; i--)
        {
            if (Time.time >= endTimes[i])
            {
                playingEffects[i].Stop();
                playingEffects[i].gameObject.SetActive(false);
                unusedEffects[playingTypes[i]].Add(playingEffects[i]);
                playingEffects.RemoveAt(i);
                playingTypes.RemoveAt(i);
                endTimes.RemoveAt(i);
            }
        }
    }
}
