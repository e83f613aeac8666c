using UnityEngine;

/// <summary>
/// base of the UI panels: showing a panel activates its GameObject, hiding it deactivates it
/// </summary>
public class NewUIBase : MonoBehaviour
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
