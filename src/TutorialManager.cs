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

    // back to the HUD in the tutorial: the parts the tutorial hid stay hidden, the skip button shows again
    public void ShowUIPlaying()
    {
        MonoInstance<GameSceneController>.instance.uiPlaying.Show();
        NGUITools.SetActive(btSkip, true);
    }
}
