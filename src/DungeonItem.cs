/// <summary>
/// an item and a count: consumed on entering a dungeon, or dropped by its boss
/// </summary>
public class DungeonItem
{
    public int id;
    public int count;
}
