/// <summary>
/// what a block sounds like when dug (AudioManager.PlayDigAudio); None for blocks that are never dug, such as air, fluids and fire
/// </summary>
public enum BlockSoundMaterial
{
    None,
    Stone,
    Wood,
    Dirt,
    Sand,
    Grass,
    Glass,
    Snow,
    Plant
}
