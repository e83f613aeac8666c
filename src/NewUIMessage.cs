using UnityEngine;

/// <summary>
/// the error toast: shows a message for a while, then hides
/// </summary>
public class NewUIMessage : NewUIBase
{
    private const float SHOW_DURATION = 2.0f;

    public UILabel txtMessage;

    private float hideTime;

    public void ShowErrorMessage(string message)
    {
        txtMessage.text = message;
        hideTime = Time.time + SHOW_DURATION;
        Show();
    }

    private void Update()
    {
        if (Time.time >= hideTime)
        {
            Hide();
        }
    }
}
