/// <summary>
/// the missions and their rewards
/// </summary>
public class MissionController : MonoInstance<MissionController>
{
    // no missions are defined, so no reward waits to be claimed
    public bool HasNotClaimed()
    {
        return false;
    }
}
