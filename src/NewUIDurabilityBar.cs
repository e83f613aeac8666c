using UnityEngine;

/// <summary>
/// the durability bar of a hotbar slot: a sprite filled by the ratio of durability left
/// </summary>
public class NewUIDurabilityBar : UISprite
{
    public void Show()
    {
        enabled = true;
    }

    public void Hide()
    {
        enabled = false;
    }

    // ratio in 0..1
    public void SetDurability(float ratio)
    {
        fillAmount = ratio;
    }
}
