using UnityEngine;

/// <summary>
/// Turns the touches into the hand's actions: a tap is HandHolder.state.OnInputClick; press and
/// hold is OnInputTouchStayPre, then OnInputTouchStayStart, OnInputTouchStay each frame and
/// OnInputTouchStayEnd on release.
/// </summary>
public class InputHandler : MonoBehaviour
{
    /// <summary>
    /// how long a press lasts before it is a hold rather than a tap
    /// </summary>
    public const float HOLD_TIME = 0.3f;

    /// <summary>
    /// true while the pointer is over the UI (set by the UI when a press lands on a widget)
    /// </summary>
    public static bool IsUi;

    private bool pressed;
    private bool holding;
    private float pressTime;

    private void Update()
    {
        HandState state = HandHolder._instance.state;
        Vector2 position = Input.mousePosition;
        if (Input.GetMouseButtonDown(0) && !IsUi)
        {
            pressed = true;
            holding = false;
            pressTime = Time.time;
        }
        if (!pressed)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            if (holding)
            {
                state.OnInputTouchStay(position);
            }
            else if (Time.time - pressTime < HOLD_TIME)
            {
                state.OnInputTouchStayPre(position);
            }
            else
            {
                holding = true;
                state.OnInputTouchStayStart(position);
                if (state is HoldFoodState)
                {
                    ((HoldFoodState)state).OnStartEating();
                }
            }
        }
        else
        {
            pressed = false;
            if (holding)
            {
                state.OnInputTouchStayEnd(position);
            }
            else
            {
                state.OnInputClick(position);
            }
        }
    }
}
