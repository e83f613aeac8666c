using UnityEngine;

/// <summary>
/// The on-screen movement stick.
/// </summary>
public class JoyStick : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// walks the player where the stick points (the axes "Horizontal" and "Vertical"); the jump key jumps
    /// </summary>
    private void Update()
    {
        EntityPlayer player = MonoInstance<World>.instance.player;
        Vector3 direction = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        // Diagonal keys give length about 1.41, which is cut to 1 so diagonals are not faster. A
        // smaller stick tilt keeps its slower speed.
        if (direction.sqrMagnitude > 1f)
        {
            direction.Normalize();
        }
        player.Move(direction);
        // Held keys call Jump every frame: swimming keeps rising, and on ground a jump only
        // happens while grounded.
        if (Input.GetKey(KeyCode.Space))
        {
            player.Jump();
        }
    }
}
