/// <summary>
/// the player's food level and saturation
/// </summary>
public class HungerManager
{
    private const int MAX_FOOD_LEVEL = 20;
    private const float MAX_EXHAUSTION = 4f;        // this much exhaustion costs a point of saturation, else of food
    private const float TIME_EXHAUSTION = 0.02f;    // exhaustion per second of living
    private const float STARVE_INTERVAL = 4f;       // seconds between hunger damage when the food is gone
    private const float STARVE_DAMAGE = 1f;

    // exhaustion of each PlayerAction (Move, Swing, Jump, Dig, Attack, MagicAttack, Hurt, Recovery) per unit of amount
    private static readonly float[] actionExhaustion = { 0.01f, 0.015f, 0.05f, 0.025f, 0.1f, 0.3f, 0.1f, 0.5f };

    public int foodLevel = MAX_FOOD_LEVEL;
    public float saturationLevel = 5f;
    public float exhaustion;

    private EntityPlayer player;
    private float starveTime;

    public HungerManager(EntityPlayer player)
    {
        this.player = player;
    }

    /// <summary>
    /// a world is loaded: starving counts afresh; shows the food level
    /// </summary>
    public void Init()
    {
        starveTime = 0f;
        RefreshFood();
    }

    /// <summary>
    /// eating: restores food level and saturation
    /// </summary>
    public void OnRecovery(float foodLevel, float saturationLevel)
    {
        this.foodLevel = System.Math.Min(this.foodLevel + (int)foodLevel, MAX_FOOD_LEVEL);
        // Saturation never exceeds the food level: food 6 with +8 saturation gives 6. The food
        // amount is truncated to an int.
        this.saturationLevel = System.Math.Min(this.saturationLevel + saturationLevel, this.foodLevel);
        RefreshFood();
    }

    public void AddExhaustion(PlayerAction action, float amount)
    {
        // The table is indexed by (int)action, so its order must match PlayerAction, with one
        // entry per value.
        Exhaust(actionExhaustion[(int)action] * amount);
    }

    private void Exhaust(float amount)
    {
        exhaustion += amount;
        // A large amount spends several points at once: exhaustion 9 costs two points and leaves
        // 1. With food and saturation both at 0, the excess is simply lost.
        while (exhaustion >= MAX_EXHAUSTION)
        {
            exhaustion -= MAX_EXHAUSTION;
            if (saturationLevel > 0f)
            {
                saturationLevel = System.Math.Max(saturationLevel - 1f, 0f);
            }
            else if (foodLevel > 0)
            {
                foodLevel--;
                RefreshFood();
            }
        }
    }

    /// <summary>
    /// hunger grows with time; an empty stomach hurts
    /// </summary>
    public void Update(float deltaTime)
    {
        Exhaust(TIME_EXHAUSTION * deltaTime);
        // Any food at all restarts the starve timer.
        if (foodLevel > 0)
        {
            starveTime = 0f;
            return;
        }
        starveTime += deltaTime;
        // Empty-stomach damage lands every 4 s, but only if the player's invincibility window has
        // passed.
        if (starveTime >= STARVE_INTERVAL)
        {
            starveTime = 0f;
            player.OnDamage(DamageType.Hunger, STARVE_DAMAGE);
        }
    }

    private void RefreshFood()
    {
        if (NewUIPlayerStatus._instance != null)
        {
            NewUIPlayerStatus._instance.SetFoodLevel(foodLevel);
        }
    }
}
