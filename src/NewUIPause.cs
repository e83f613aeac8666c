/// <summary>
/// the pause screen
/// </summary>
public class NewUIPause : NewUIBase
{
    public UIButton btResume;

    private void Awake()
    {
        btResume.onClick.Add(new EventDelegate(OnResume));
    }

    private void OnResume()
    {
        Hide();
        // In the tutorial, its TutorialManager brings back the HUD; otherwise the game scene's
        // playing HUD is shown again.
        if (MonoInstance<World>.instance.isTutorial)
        {
            MonoInstance<TutorialManager>.instance.ShowUIPlaying();
        }
        else
        {
            MonoInstance<GameSceneController>.instance.uiPlaying.Show();
        }
    }
}
