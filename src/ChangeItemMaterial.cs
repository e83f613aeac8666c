using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Retextures a tool model by its material tier; a sword also shows its enchantment.
/// </summary>
public class ChangeItemMaterial : MonoBehaviour
{
    // one material per tier and enchantment, shared by all the tool models
    private static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();

    public void SetMaterial(ItemMaterial itemMaterial, EnchantType enchantType = EnchantType.None)
    {
        string name = enchantType == EnchantType.None ? itemMaterial.ToString() : itemMaterial + "_" + enchantType;
        Material material;
        if (!materials.TryGetValue(name, out material))
        {
            material = new Material { name = name };
            materials[name] = material;
        }
        renderer.material = material;
    }
}
