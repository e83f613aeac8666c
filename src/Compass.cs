using UnityEngine;

/// <summary>
/// The compass shown while the compass item is held.
/// </summary>
public class Compass : MonoBehaviour
{
    /// <summary>
    /// one marker per indicator, in IndicatorManager.indicatorList order; the host builds them under the compass
    /// </summary>
    public Transform[] markers;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    // while shown, each active indicator's marker turns toward its showPosition, relative to the player's heading
    void Update()
    {
        Indicator[] indicators = MonoInstance<IndicatorManager>.instance.indicatorList;
        Transform player = MonoInstance<World>.instance.player.transform;
        for (int i = 0; i < markers.Length; i++)
        {
            // Markers and indicators are matched by index, so there must be no more markers than
            // indicators.
            markers[i].gameObject.SetActive(indicators[i].isActived);
            // showPosition is a 2D point whose y is the world z.
            Vector3 toward = new Vector3(indicators[i].showPosition.x - player.position.x, 0f, indicators[i].showPosition.y - player.position.z);
            // clockwise on the dial for a bearing right of the heading
            markers[i].localRotation = Quaternion.Euler(0f, 0f, player.rotation.eulerAngles.y - Quaternion.LookRotation(toward).eulerAngles.y);
        }
    }
}
