/// <summary>
/// the game modes, the values of GlobalData.GameModel
/// </summary>
public static class GameModel
{
    public const int Creative = 0;
    public const int Survival = 1;
}
