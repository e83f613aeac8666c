using UnityEngine;

/// <summary>
/// Retextures a tool model by its material tier; a sword also shows its enchantment.
/// </summary>
public class ChangeItemMaterial : MonoBehaviour
{
    public void SetMaterial(ItemMaterial itemMaterial, EnchantType enchantType = EnchantType.None)
    {
        throw new System.NotImplementedException("tool model materials");
    }
}
