/// <summary>
/// saves and loads a world: its data, the player with each package, and the tile entities
/// </summary>
public static class SaveHelper
{
    public static void Init()
    {
        throw new System.NotImplementedException("saving/loading: save folders");
    }

    public static void CreateWorldFolder(int worldID)
    {
        throw new System.NotImplementedException("saving/loading: world folder");
    }

    public static void LoadWorldData(World world)
    {
        throw new System.NotImplementedException("loading the world data");
    }

    public static void SaveWorldData(World world)
    {
        throw new System.NotImplementedException("saving the world data");
    }

    public static void LoadPlayerData(S_EssePlayer player, ItemPackage package)
    {
        throw new System.NotImplementedException("loading the player and the item package");
    }

    public static void LoadPlayerData(S_EssePlayer player, FurnaturePackage package)
    {
        throw new System.NotImplementedException("loading the furniture package");
    }

    public static void LoadPlayerData(S_EssePlayer player, FlowerPackage package)
    {
        throw new System.NotImplementedException("loading the flower package");
    }

    public static void LoadPlayerData(S_EssePlayer player, ToolPackage package)
    {
        throw new System.NotImplementedException("loading the tool package");
    }

    public static void LoadPlayerData(S_EssePlayer player, FoodPackage package)
    {
        throw new System.NotImplementedException("loading the food package");
    }

    public static void SavePlayerData(S_EssePlayer player, ItemPackage package)
    {
        throw new System.NotImplementedException("saving the player and the item package");
    }

    public static void SavePlayerData(S_EssePlayer player, FurnaturePackage package)
    {
        throw new System.NotImplementedException("saving the furniture package");
    }

    public static void SavePlayerData(S_EssePlayer player, FlowerPackage package)
    {
        throw new System.NotImplementedException("saving the flower package");
    }

    public static void SavePlayerData(S_EssePlayer player, ToolPackage package)
    {
        throw new System.NotImplementedException("saving the tool package");
    }

    public static void SavePlayerData(S_EssePlayer player, FoodPackage package)
    {
        throw new System.NotImplementedException("saving the food package");
    }

    public static void LoadTileEntities(ItemConverterController converters, PortalController portals)
    {
        throw new System.NotImplementedException("loading the tile entities");
    }

    public static void SaveTileEntities(ItemConverterController converters, PortalController portals)
    {
        throw new System.NotImplementedException("saving the tile entities");
    }
}
