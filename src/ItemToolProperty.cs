/// <summary>
/// A tool or weapon: which kind, its material tier, its damage and how many uses it has.
/// </summary>
public class ItemToolProperty : ItemCommonProperty
{
    public ToolType toolType;
    public ItemMaterial itemMaterial;
    public float damage;
    public int maxDurability;

    /// <summary>
    /// The item type is always Tool. Damage and durability are stored as given.
    /// </summary>
    public ItemToolProperty(ToolType toolType, ItemMaterial itemMaterial, float damage, int maxDurability)
        : base(ItemType.Tool)
    {
        this.toolType = toolType;
        this.itemMaterial = itemMaterial;
        this.damage = damage;
        this.maxDurability = maxDurability;
    }
}
