using UnityEngine;

/// <summary>
/// The on-screen movement stick.
/// </summary>
public class JoyStick : MonoBehaviour
{
    public void Show()
    {
        throw new System.NotImplementedException("the joystick");
    }

    public void Hide()
    {
        throw new System.NotImplementedException("the joystick");
    }
}
