/// <summary>
/// the crafting tab of the package screen
/// </summary>
public class NewUITabCrafting : NewUITabBase
{
    // true when opened from a crafting table, false from the inventory
    public bool isInCraftingTable;
}
