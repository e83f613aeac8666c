/// <summary>
/// how a block kind is meshed; set by Block.InitBlockPropertys
/// </summary>
public class BlockProperty
{
    // an opaque full cube: its faces are drawn from the neighbouring cells, it hides the faces behind it and darkens corners
    public bool renderAsNormalBlock;

    // every face is tinted with Block.ColorMultiplier (top faces are tinted in any case)
    public bool hasColor;
}
