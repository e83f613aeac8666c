/// <summary>
/// pool of the particle effects
/// </summary>
public class ParticleController : MonoInstance<ParticleController>
{
    // particles beyond a distance derived from the map's width in chunks are recycled
    public void ResetRecycleDistance(int chunkRectWidth)
    {
        throw new System.NotImplementedException("particles");
    }

    public void RecycleAllUnused()
    {
        throw new System.NotImplementedException("particles");
    }
}
