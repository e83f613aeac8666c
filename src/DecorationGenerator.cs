/// <summary>
/// a decoration placed while a chunk is populated (houses ...)
/// </summary>
public abstract class DecorationGenerator
{
    public abstract void Decorate(Chunk chunk, System.Random rand);
}
