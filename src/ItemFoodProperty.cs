/// <summary>
/// Food: whether it can be eaten, and the food level and saturation eating it restores.
/// </summary>
public class ItemFoodProperty : ItemCommonProperty
{
    public bool isEatable;
    public int foodLevelValue;
    public float foodSaturationLevelValue;

    public ItemFoodProperty(bool isEatable, int foodLevelValue, float foodSaturationLevelValue)
        : base(ItemType.Food)
    {
        this.isEatable = isEatable;
        this.foodLevelValue = foodLevelValue;
        this.foodSaturationLevelValue = foodSaturationLevelValue;
    }
}
