/// <summary>
/// values chosen in the menu scene and shared across scenes
/// </summary>
public static class GlobalData
{
    public static int seed;

    public static bool isTutorial;

    public static int mapSizeLevel;

    public static bool showIndicator;

    public static int worldID;

    // one of the GameModel constants
    public static int GameModel;

    public static bool autoJump;

    public static int coins;

    public static int gems;
}
