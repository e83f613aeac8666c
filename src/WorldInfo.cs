using System.Text;

/// <summary>
/// what the world list keeps about one world
/// </summary>
public class WorldInfo
{
    public int worldID;

    // the village name the player gives the world
    public StringBuilder name;

    public WorldInfo(int worldID, string name)
    {
        this.worldID = worldID;
        this.name = new StringBuilder(name);
    }
}
