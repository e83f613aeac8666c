using UnityEngine;

/// <summary>
/// the scripted tutorial
/// </summary>
public class TutorialManager : MonoInstance<TutorialManager>
{
    public GameObject btSkip;

    // map ticks run in the tutorial only while this is true
    public bool EnableUpdate;

    public bool IsEated;

    public bool IsPloughed;

    public void ShowUIPlaying()
    {
        throw new System.NotImplementedException("tutorial");
    }
}
