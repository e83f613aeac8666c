using UnityEngine;

/// <summary>
/// The first-person arm animations: walking, hitting, casting, drawing the bow and eating.
/// Nothing is drawn: each animation keeps when it started, and its time is read from the clock.
/// </summary>
public class PlayerAnimationController : MonoBehaviour
{
    private const float HIT_DURATION = 0.4f;
    private const float DRAW_DURATION = 1f;
    private const float EAT_DURATION = 1.5f;

    // the walk cycle runs at the player's ground speed
    public float walkSpeed;

    // the hit swing of the arm plays until hitEndTime
    private bool isHitting;
    private float hitEndTime;

    private bool isDrawing;
    private float drawStartTime;

    private bool isEating;
    private float eatStartTime;

    /// <summary>
    /// how far the bow has been drawn
    /// </summary>
    public float DrawAnimationTime
    {
        get { return isDrawing ? Mathf.Clamp01((Time.time - drawStartTime) / DRAW_DURATION) : 0f; }
    }

    /// <summary>
    /// how far the eating has gone; above 0.9 it is done
    /// </summary>
    public float EatAnimationTime
    {
        get { return isEating ? Mathf.Clamp01((Time.time - eatStartTime) / EAT_DURATION) : 0f; }
    }

    public void SetWalkSpeed(float speed)
    {
        walkSpeed = speed;
    }

    public void PlayHitAnimation()
    {
        isHitting = true;
        hitEndTime = Time.time + HIT_DURATION;
    }

    public bool IsHitAnimationPlaying()
    {
        return isHitting && Time.time < hitEndTime;
    }

    // the cast cuts a hit swing short
    public void PlayFireAnimation()
    {
        isHitting = false;
    }

    public void PlayDrawAnimation()
    {
        isDrawing = true;
        drawStartTime = Time.time;
    }

    public void StopDrawAnimation()
    {
        isDrawing = false;
    }

    public void PlayEatAnimation()
    {
        isEating = true;
        eatStartTime = Time.time;
    }

    public void StopEatAnimation()
    {
        isEating = false;
    }
}
