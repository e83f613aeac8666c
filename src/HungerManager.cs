/// <summary>
/// the player's food level and saturation
/// </summary>
public class HungerManager
{
    public void Init()
    {
        throw new System.NotImplementedException("hunger (HungerManager.Init)");
    }

    /// <summary>
    /// eating: restores food level and saturation
    /// </summary>
    public void OnRecovery(float foodLevel, float saturationLevel)
    {
        throw new System.NotImplementedException("hunger (HungerManager.OnRecovery)");
    }
}
