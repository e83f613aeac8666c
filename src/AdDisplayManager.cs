using UnityEngine;

/// <summary>
/// stand-in for the ad display: logs the request, shows no ad
/// </summary>
public class AdDisplayManager : MonoBehaviour
{
    public void ShowFullScreenAd(bool force)
    {
        Debug.Log("AdDisplayManager.ShowFullScreenAd " + force);
    }
}
