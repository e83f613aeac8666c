/// <summary>
/// the scene's UI hub: the panels, the loading progress, the render distance and the screens over the game
/// </summary>
public class GameSceneController : MonoInstance<GameSceneController>
{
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

    public void ShowProgress()
    {
        throw new System.NotImplementedException("loading progress screen");
    }

    public void HideProgress()
    {
        throw new System.NotImplementedException("loading progress screen");
    }

    // progress in 0..1
    public void SetLoadedProgress(float progress)
    {
        throw new System.NotImplementedException("loading progress screen");
    }

    public void SetRenderLevel(int level)
    {
        throw new System.NotImplementedException("render distance by map size level");
    }

    public void ShowRevive()
    {
        throw new System.NotImplementedException("revive screen");
    }

    // the fade to black after sleeping
    public void TweenBlackMask()
    {
        throw new System.NotImplementedException("black-mask fade after sleeping");
    }
}
