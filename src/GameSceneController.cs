using UnityEngine;

/// <summary>
/// the scene's UI hub: the panels, the loading progress, the render distance and the screens over the game
/// </summary>
public class GameSceneController : MonoInstance<GameSceneController>
{
    private const float FADE_DURATION = 1f;

    public NewUIPlaying uiPlaying;

    public NewUIPackage uiPackage;

    public NewUIMessage uiMessage;

    public NewUIGainMagic uiGainMagic;

    public NewUIInAppPurchase uiInAppPurchase;

    public NewUIPurchaseComfirmation uiPurchaseComfirmation;

    public NewUIPortal uiPortal;

    public NewUIPause uiPause;

    public DiggingProgress diggingProgress;

    public AdDisplayManager adDisplayManager;

    public NewUIRevive uiRevive;

    // the loading screen: its bar fills as the world loads
    public UISprite progressBar;

    // the black sprite over the screen that fades in and out after sleeping
    public UISprite blackMask;

    // the render level in force: the map size level, or 3 in the boss stage
    public int renderLevel;

    private float fadeStartTime;

    private void Start()
    {
        // World.Init refreshes the hotbar before the HUD has been shown
        uiPlaying.InitialItemPackage();
        diggingProgress.Stop();
        uiRevive.Hide();
        blackMask.enabled = false;
    }

    private void Update()
    {
        if (blackMask.enabled)
        {
            // up to black at half time, back to clear at the end
            float t = (Time.time - fadeStartTime) / FADE_DURATION;
            blackMask.alpha = Mathf.Clamp01(1f - Mathf.Abs(2f * t - 1f));
            blackMask.enabled = t < 1f;
        }
    }

    public void ShowProgress()
    {
        uiPlaying.Hide();
        progressBar.gameObject.SetActive(true);
    }

    public void HideProgress()
    {
        progressBar.gameObject.SetActive(false);
        uiPlaying.Show();
    }

    // progress in 0..1
    public void SetLoadedProgress(float progress)
    {
        progressBar.fillAmount = progress;
    }

    public void SetRenderLevel(int level)
    {
        renderLevel = level;
        // a map of this level is (level + 2) * 4 chunks wide: the camera sees half of it
        Camera.main.farClipPlane = (level + 2) * 2 * 16;
    }

    public void ShowRevive()
    {
        uiPlaying.Hide();
        uiRevive.Show();
    }

    // the fade to black after sleeping
    public void TweenBlackMask()
    {
        fadeStartTime = Time.time;
        blackMask.alpha = 0f;
        blackMask.enabled = true;
    }
}
