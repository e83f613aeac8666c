using UnityEngine;

/// <summary>
/// one hotbar slot of the playing HUD: icon, count and durability of the item in it
/// </summary>
public class NewUIItemPackageEntry : NewUIBase
{
    public UILabel txtNum;

    public UISprite imgBt;

    public NewUIDurabilityBar durabilityBar;

    private bool selected;

    public bool IsSelected()
    {
        return selected;
    }

    public void SetSelected()
    {
        selected = true;
    }

    public void SetUnselected()
    {
        selected = false;
    }
}
