using UnityEngine;

/// <summary>
/// The camera look control; the playing UI turns it on and off through enabled.
/// Dragging the pointer (not over the HUD) turns the player left and right and tilts the camera up and down.
/// </summary>
public class CamController : MonoInstance<CamController>
{
    public float sensitivity = 0.2f;   // degrees per pixel dragged

    private Vector3 lastMousePosition;
    private float pitch;

    private void Update()
    {
        Vector3 mousePosition = Input.mousePosition;
        // The press frame is skipped because the pointer may have jumped there since the last
        // frame, and that jump would snap the view.
        if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && !InputHandler.IsUi)
        {
            Vector3 delta = mousePosition - lastMousePosition;
            EntityPlayer player = MonoInstance<World>.instance.player;
            player.SetRotation(Quaternion.Euler(0f, delta.x * sensitivity, 0f) * player.transform.rotation);
            // Pitch is clamped to ±89° so the camera never tips over straight up or down.
            pitch = Mathf.Clamp(pitch - delta.y * sensitivity, -89f, 89f);
            Camera.main.transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
        }
        lastMousePosition = mousePosition;
    }
}
