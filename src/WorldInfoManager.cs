/// <summary>
/// the list of saved worlds
/// </summary>
public static class WorldInfoManager
{
    // null when there is no world with that id
    public static WorldInfo GetCurWorldInfo(int worldID)
    {
        throw new System.NotImplementedException("loading the world list");
    }

    public static void SaveWorldData()
    {
        throw new System.NotImplementedException("saving the world list");
    }
}
