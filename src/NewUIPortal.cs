using UnityEngine;

/// <summary>
/// the portal screen, where the player picks a dungeon
/// </summary>
public class NewUIPortal : MonoBehaviour
{
    public void Initialize(PortalController portalController)
    {
        throw new System.NotImplementedException("portal screen");
    }
}
