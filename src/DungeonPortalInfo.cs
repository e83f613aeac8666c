/// <summary>
/// binds a portal to the dungeon it leads to
/// </summary>
public class DungeonPortalInfo
{
    public DungeonInfo dungeonInfo;
}
