using UnityEngine;

/// <summary>
/// base of the objects dropped into the world that the player picks up
/// </summary>
public class EntityFallObject : Entity
{
    public Transform animRoot;       // the model, turned to face the camera

    protected bool hasCollected;     // on its way to the player

    /// <summary>
    /// picks the object up once the player is near
    /// </summary>
    protected void Collect()
    {
        throw new System.NotImplementedException("picking up dropped objects (EntityFallObject.Collect)");
    }
}
