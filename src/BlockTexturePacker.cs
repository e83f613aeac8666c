/// <summary>
/// the editor tool that packed the block atlases; the game only keeps a reference to it
/// </summary>
public class BlockTexturePacker
{
}
