using UnityEngine;

/// <summary>
/// The wireframe drawn round the block or entity being aimed at: a unit cube moved and scaled onto the box.
/// </summary>
public class AABBWireFrame : MonoInstance<AABBWireFrame>
{
    // the box framed
    public AABB aabb;

    protected override void Awake()
    {
        base.Awake();
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetByAABB(AABB aabb)
    {
        this.aabb = aabb.copy();
        transform.position = aabb.center;
        transform.localScale = new Vector3(aabb.MaxX - aabb.MinX, aabb.MaxY - aabb.MinY, aabb.MaxZ - aabb.MinZ);
    }
}
