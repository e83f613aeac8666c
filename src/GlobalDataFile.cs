/// <summary>
/// the data kept across worlds (coins, gems ...), in its own file
/// </summary>
public static class GlobalDataFile
{
    public static void Init()
    {
        throw new System.NotImplementedException("loading the global data file");
    }

    public static void SaveData()
    {
        throw new System.NotImplementedException("saving the global data file");
    }
}
