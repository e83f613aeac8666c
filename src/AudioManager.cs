/// <summary>
/// sound effects and music
/// </summary>
public class AudioManager : MonoInstance<AudioManager>
{
    public void PlayMagicAudio(ProjectileType magicType)
    {
        throw new System.NotImplementedException("audio: magic sound");
    }

    public void PlayMagicAudio(GainType gainType)
    {
        throw new System.NotImplementedException("audio: gain magic sound");
    }

    public void PlayMagicHit(ProjectileType magicType)
    {
        throw new System.NotImplementedException("audio: magic hit sound");
    }

    // loops until StopDigAudio; the sound depends on the block's material
    public void PlayDigAudio(BlockSoundMaterial material)
    {
        throw new System.NotImplementedException("audio: dig sound");
    }

    public void StopDigAudio()
    {
        throw new System.NotImplementedException("audio: dig sound");
    }

    public void PlayArrowShootAudio()
    {
        throw new System.NotImplementedException("audio: arrow shoot sound");
    }

    public void PlayArrowHitAudio()
    {
        throw new System.NotImplementedException("audio: arrow hit sound");
    }

    public void PlayPickUpAudio()
    {
        throw new System.NotImplementedException("audio: pick-up sound");
    }

    public void PlayEatAudio()
    {
        throw new System.NotImplementedException("audio: eating sound");
    }

    public void StopEatAudio()
    {
        throw new System.NotImplementedException("audio: eating sound");
    }

    public void PlayButtonSound()
    {
        throw new System.NotImplementedException("audio: button sound");
    }

    public void PlayBlockWater()
    {
        throw new System.NotImplementedException("audio: water sound");
    }

    public void PlayDungeonMusic()
    {
        throw new System.NotImplementedException("audio: dungeon music");
    }

    public void StopDungeonMusic()
    {
        throw new System.NotImplementedException("audio: dungeon music");
    }
}
