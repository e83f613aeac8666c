using UnityEngine;

/// <summary>
/// the crack overlay on the block being dug; it is playing while its GameObject is active
/// </summary>
public class DiggingProgress : MonoBehaviour
{
    // the block the crack is on, and how long it has grown there
    public Vector3i blockCoords;
    public float progressTime;

    public void Play()
    {
        progressTime = 0f;
        gameObject.SetActive(true);
    }

    public void Stop()
    {
        gameObject.SetActive(false);
    }

    public bool IsPlaying()
    {
        return gameObject.activeSelf;
    }

    public void ResetPosition(Vector3i blockCoords, Vector3 hitPoint)
    {
        if (blockCoords != this.blockCoords)
        {
            this.blockCoords = blockCoords;
            progressTime = 0f;
        }
        // the overlay wraps the whole block, so the hit point does not move it
        transform.position = (Vector3)blockCoords + new Vector3(0.5f, 0.5f, 0.5f);
    }

    private void Update()
    {
        progressTime += Time.deltaTime;
    }
}
