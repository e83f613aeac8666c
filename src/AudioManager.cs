using UnityEngine;

/// <summary>
/// sound effects and music: the one-shot effects share a source; the dig and eat loops and the music have their own
/// </summary>
public class AudioManager : MonoInstance<AudioManager>
{
    // the clips, set in the inspector; an array is indexed by its enum
    public AudioClip[] shootMagicClips;     // by ProjectileType
    public AudioClip[] gainMagicClips;      // by GainType
    public AudioClip[] magicHitClips;       // by ProjectileType
    public AudioClip[] digClips;            // by BlockSoundMaterial
    public AudioClip arrowShootClip;
    public AudioClip arrowHitClip;
    public AudioClip pickUpClip;
    public AudioClip eatClip;
    public AudioClip buttonClip;
    public AudioClip waterClip;
    public AudioClip dungeonMusic;

    public AudioSource effectSource { get; private set; }
    public AudioSource digSource { get; private set; }
    public AudioSource eatSource { get; private set; }
    public AudioSource musicSource { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        // The four sources exist only after Awake; every Play and Stop before it would find them
        // null.
        effectSource = gameObject.AddComponent<AudioSource>();
        digSource = gameObject.AddComponent<AudioSource>();
        eatSource = gameObject.AddComponent<AudioSource>();
        musicSource = gameObject.AddComponent<AudioSource>();
        // The effect source alone stays non-looping, and Play branches on this flag.
        digSource.loop = eatSource.loop = musicSource.loop = true;
    }

    public void PlayMagicAudio(ProjectileType magicType)
    {
        Play(effectSource, Pick(shootMagicClips, (int)magicType));
    }

    public void PlayMagicAudio(GainType gainType)
    {
        Play(effectSource, Pick(gainMagicClips, (int)gainType));
    }

    public void PlayMagicHit(ProjectileType magicType)
    {
        Play(effectSource, Pick(magicHitClips, (int)magicType));
    }

    // loops until StopDigAudio; the sound depends on the block's material
    public void PlayDigAudio(BlockSoundMaterial material)
    {
        Play(digSource, Pick(digClips, (int)material));
    }

    public void StopDigAudio()
    {
        digSource.Stop();
    }

    public void PlayArrowShootAudio()
    {
        Play(effectSource, arrowShootClip);
    }

    public void PlayArrowHitAudio()
    {
        Play(effectSource, arrowHitClip);
    }

    public void PlayPickUpAudio()
    {
        Play(effectSource, pickUpClip);
    }

    public void PlayEatAudio()
    {
        Play(eatSource, eatClip);
    }

    public void StopEatAudio()
    {
        eatSource.Stop();
    }

    public void PlayButtonSound()
    {
        Play(effectSource, buttonClip);
    }

    public void PlayBlockWater()
    {
        Play(effectSource, waterClip);
    }

    public void PlayDungeonMusic()
    {
        Play(musicSource, dungeonMusic);
    }

    public void StopDungeonMusic()
    {
        musicSource.Stop();
    }

    // the clip at index, or none when the inspector left it out
    private static AudioClip Pick(AudioClip[] clips, int index)
    {
        // A missing array, or an index past its end, gives no clip instead of throwing.
        return clips != null && index >= 0 && index < clips.Length ? clips[index] : null;
    }

    // a looping source plays its clip; the shared effect source lays each one-shot over those still sounding
    private static void Play(AudioSource source, AudioClip clip)
    {
        if (!source.loop)
        {
            source.PlayOneShot(clip);
            return;
        }
        // Setting the clip and playing restarts the loop from its beginning, even when the same
        // clip was already playing.
        source.clip = clip;
        source.Play();
    }
}
