using UnityEngine;

/// <summary>
/// The compass shown while the compass item is held.
/// </summary>
public class Compass : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
