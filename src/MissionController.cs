/// <summary>
/// the missions and their rewards
/// </summary>
public class MissionController : MonoInstance<MissionController>
{
    public bool HasNotClaimed()
    {
        throw new System.NotImplementedException("missions");
    }
}
