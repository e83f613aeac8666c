using UnityEngine;

/// <summary>
/// The empty hand.
/// </summary>
public class FreeHandState : HandState
{
    public override void OnInputClick(Vector2 touchPos)
    {
        throw new System.NotImplementedException("the empty hand's click (FreeHandState)");
    }
}
