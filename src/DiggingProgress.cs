using UnityEngine;

/// <summary>
/// the crack overlay on the block being dug; it is playing while its GameObject is active
/// </summary>
public class DiggingProgress : MonoBehaviour
{
    public void Play()
    {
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
        throw new System.NotImplementedException("placing the dig crack overlay on the block");
    }
}
