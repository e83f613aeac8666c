using UnityEngine;

/// <summary>
/// The first-person arm animations: walking, hitting, casting, drawing the bow and eating.
/// </summary>
public class PlayerAnimationController : MonoBehaviour
{
    /// <summary>
    /// how far the bow has been drawn
    /// </summary>
    public float DrawAnimationTime
    {
        get { throw new System.NotImplementedException("player animations: drawing the bow"); }
    }

    /// <summary>
    /// how far the eating has gone; above 0.9 it is done
    /// </summary>
    public float EatAnimationTime
    {
        get { throw new System.NotImplementedException("player animations: eating"); }
    }

    public void SetWalkSpeed(float speed)
    {
        throw new System.NotImplementedException("player animations: walking");
    }

    public void PlayHitAnimation()
    {
        throw new System.NotImplementedException("player animations: hitting");
    }

    public bool IsHitAnimationPlaying()
    {
        throw new System.NotImplementedException("player animations: hitting");
    }

    public void PlayFireAnimation()
    {
        throw new System.NotImplementedException("player animations: casting");
    }

    public void PlayDrawAnimation()
    {
        throw new System.NotImplementedException("player animations: drawing the bow");
    }

    public void StopDrawAnimation()
    {
        throw new System.NotImplementedException("player animations: drawing the bow");
    }

    public void PlayEatAnimation()
    {
        throw new System.NotImplementedException("player animations: eating");
    }

    public void StopEatAnimation()
    {
        throw new System.NotImplementedException("player animations: eating");
    }
}
