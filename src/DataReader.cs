/// <summary>
/// reads the game's data tables when the world starts
/// </summary>
public static class DataReader
{
    public static bool ReadInitialData()
    {
        throw new System.NotImplementedException("reading the initial data file (arrow levels)");
    }
}
