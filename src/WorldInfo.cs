using System.Text;

/// <summary>
/// what the world list keeps about one world
/// </summary>
public class WorldInfo
{
    public StringBuilder name;
}
