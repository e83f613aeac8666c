/// <summary>
/// the portals of the world and the exit portal of the boss arena
/// </summary>
public class PortalController
{
    private World world;
    private Map map;

    public PortalController(World world, Map map)
    {
        this.world = world;
        this.map = map;
    }

    /// <summary>
    /// builds the exit portal in the boss arena; returns the height of its base
    /// </summary>
    public int CreateBossPortal()
    {
        throw new System.NotImplementedException("portals (PortalController.CreateBossPortal)");
    }
}
