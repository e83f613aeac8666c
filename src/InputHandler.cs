using UnityEngine;

/// <summary>
/// Turns the touches into the hand's actions: a tap is HandHolder.state.OnInputClick; press and
/// hold is OnInputTouchStayPre, then OnInputTouchStayStart, OnInputTouchStay each frame and
/// OnInputTouchStayEnd on release.
/// </summary>
public class InputHandler : MonoBehaviour
{
    /// <summary>
    /// true while the pointer is over the UI
    /// </summary>
    public static bool IsUi;

    private void Update()
    {
        throw new System.NotImplementedException("input: driving HandHolder.state from the touches");
    }
}
