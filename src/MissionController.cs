using System.Collections.Generic;

/// <summary>
/// the missions and their rewards: a mission is done once its precondition holds, and its reward then waits to be claimed
/// </summary>
public class MissionController : MonoInstance<MissionController>
{
    public List<IMissionPrecondition> missions = new List<IMissionPrecondition>();

    public bool HasNotClaimed()
    {
        return missions.Exists(mission => mission.CheckPrecondition());
    }
}
