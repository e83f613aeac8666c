using UnityEngine;

/// <summary>
/// The item icons and the prices of buying an item again, both indexed by item id (set in the scene).
/// </summary>
public class UIItemIconFactory : MonoInstance<UIItemIconFactory>
{
    public string[] spriteNames;
    public int[] prices;

    public int forPriceByid(int id)
    {
        return prices[id];
    }
}
