using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Buttons of the main menu and the game canvases, and the canvases they open and close.
/// </summary>
public class ButtonController : MonoBehaviour
{
    public LevelManager mLevelManager;
    public GameObject mMainMenuCanvas;
    public GameObject mGameoverFailedCanvas;
    public GameObject mRefreshPopupCanvas;

    public void onStartButtonClicked()
    {
        mMainMenuCanvas.SetActive(false);
        mLevelManager.onGameStart();
        mLevelManager.mAudioManager.playButtonAudio();
    }
    public void onLevelSelectButtonClicked()
    {
        // The level select scene opens over the game.
        SceneManager.LoadScene(1, LoadSceneMode.Additive);
        mLevelManager.mAudioManager.playButtonAudio();
    }
    public void showTutorialScene()
    {
        SceneManager.LoadScene(2, LoadSceneMode.Additive);
    }
    public void showGameoverFailedCanvas()
    {
        mGameoverFailedCanvas.SetActive(true);
    }
    public void showRefreshPopupCanvas()
    {
        mRefreshPopupCanvas.SetActive(true);
    }
    public void hideRefreshPopupCanvas()
    {
        mRefreshPopupCanvas.SetActive(false);
    }
}
