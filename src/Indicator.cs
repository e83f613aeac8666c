/*
 * A map marker stored as a 2D position together with the world centre axis it was recorded
 * against, so it can be redrawn correctly after the world recentres. It can hide itself two
 * seconds after being shown.
 */
using UnityEngine;

public class Indicator : MonoBehaviour
{
    public bool isActived;
    /// <summary>
    /// This is the position actually drawn, after the shift from the recorded axis to the current
    /// one; position keeps the recorded value.
    /// </summary>
    public Vector2 showPosition;

    public Vector2 position;
    /// <summary>
    /// ResetPosition shifts by this axis minus the world's current axis. A recorded x of 10 with a
    /// current x of 0 and position.x 5 gives x 15.
    /// </summary>
    public Vector2i centerAxis;
    private float timeFlag;
    private bool autoDestruct;
    private const float DELAY = 2.0f;

    public void Hide()
    {
        // Only the object is deactivated; isActived stays set, so the manager can show the marker
        // again.
        gameObject.SetActiveRecursively(false);
    }

    public void ResetPosition()
    {
        Vector2i disPos = new Vector2i(centerAxis.x -
            MonoInstance<World>.instance.centerAxis.x, centerAxis.z -
            MonoInstance<World>.instance.centerAxis.z);

        transform.position = new Vector3(position.x + disPos.x, 0.0f, position.y + disPos.z);

        showPosition.Set(position.x + disPos.x, position.y + disPos.z);
    }

    public void SetPosition(Vector2 position, Vector2i centerAxis)
    {
        this.position = position;
        this.showPosition = position;
        transform.position = new Vector3(position.x, 0.0f, position.y);
        this.centerAxis = centerAxis;
    }

    public void Show(bool autoDestruct)
    {
        this.autoDestruct = autoDestruct;
        timeFlag = MonoInstance<TimeManager>.instance.time;
        gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// The marker hides itself only when auto-hide was requested and the global indicator display
    /// is off, once more than DELAY seconds of TimeManager time have passed.
    /// </summary>
    void Update()
    {
        if (!GlobalData.showIndicator && autoDestruct)
        {
            if (MonoInstance<TimeManager>.instance.time - timeFlag > DELAY)
            {
                Hide();
            }
        }
    }
}
