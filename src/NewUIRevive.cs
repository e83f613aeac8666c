using UnityEngine;

/// <summary>
/// the screen shown when the player has died: revive where he fell, or respawn at the spawn point
/// </summary>
public class NewUIRevive : NewUIBase
{
    public UIButton btRevive;

    public UIButton btRespawn;

    private void Awake()
    {
        btRevive.onClick.Add(new EventDelegate(OnRevive));
        btRespawn.onClick.Add(new EventDelegate(OnRespawn));
    }

    private void OnRevive()
    {
        Hide();
        MonoInstance<World>.instance.Revive();
        if (MonoInstance<World>.instance.isTutorial)
        {
            MonoInstance<TutorialManager>.instance.ShowUIPlaying();
        }
        else
        {
            MonoInstance<GameSceneController>.instance.uiPlaying.Show();
        }
    }

    private void OnRespawn()
    {
        Hide();
        // the world is generated again round the spawn point; the HUD shows when it has loaded
        MonoInstance<World>.instance.RespawnPlayer();
    }
}
