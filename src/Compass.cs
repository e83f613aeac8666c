using UnityEngine;

/// <summary>
/// The compass shown while the compass item is held.
/// </summary>
public class Compass : MonoBehaviour
{
    public void Show()
    {
        throw new System.NotImplementedException("the compass");
    }

    public void Hide()
    {
        throw new System.NotImplementedException("the compass");
    }
}
