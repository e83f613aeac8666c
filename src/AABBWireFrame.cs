using UnityEngine;

/// <summary>
/// The wireframe drawn round the block or entity being aimed at.
/// </summary>
public class AABBWireFrame : MonoInstance<AABBWireFrame>
{
    public void Show()
    {
        throw new System.NotImplementedException("the aim wireframe");
    }

    public void Hide()
    {
        throw new System.NotImplementedException("the aim wireframe");
    }

    public void SetByAABB(AABB aabb)
    {
        throw new System.NotImplementedException("the aim wireframe");
    }
}
