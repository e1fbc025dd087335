/*
 * Coordinates one play session: it holds the board spawner, UI controllers, audio and ads, and
 * sets GameManager's shared state as play starts, ends and restarts. loadBoard is the common path
 * on start, next level and refresh. It spawns a board and refreshes the level number, rank text,
 * rank progress, background colour and the per-board hint flag. Outside RUNNING, Update hides the
 * tap-here hint and showHandAnimationAtPosition refuses to show it.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class LevelManager : MonoBehaviour
{
    public BoardSpawnController mBoardSpawnController;
    public ButtonController mButtonController;
    public PopupController mPopupController;
    public ScoreCanvasController mScoreCanvasController;
    public BackgroundColorManager mBackgroundColorManager;
    public AudioManager mAudioManager;
    public AdvertisementManager mAdvertisementManager;
    public NumberInputCanvasController mNumberInputCanvasController;
    public Animator mGameoverSuccessAnimator;
    public RectTransform mTapHereCanvasRectTransform;

    /// <summary>
    /// Holds the Time.time of the last ad. It starts at 0, so no ad appears until
    /// minimumAdsInterval seconds after startup.
    /// </summary>
    private float lastAdDisplayed;

    void Start()
    {
        
    }
    void Update()
    {
        // Checked every frame, so the hint disappears as soon as play pauses or ends, whichever
        // script changed the state.
        if(GameManager.instance.mCurrentGameState != GameManager.STATE.RUNNING)
        {
            if(mTapHereCanvasRectTransform.transform.gameObject.activeInHierarchy == true)
            {
                mTapHereCanvasRectTransform.transform.gameObject.SetActive(false);
            }
        }
    }

    public void onGameStart()
    {
        GameManager.instance.mCurrentGameState = GameManager.STATE.RUNNING;
        loadBoard();
        // The tutorial shows only while the stored tutorial flag is still 0.
        if (GameManager.instance.hasShownTutorial() == false)
        {
            mButtonController.showTutorialScene();
        }
    }
    public void onGameRestarted()
    {
        GameManager.instance.mCurrentGameState = GameManager.STATE.RUNNING;
    }
    /// <summary>
    /// true means solved: it logs completion and plays the success animation and sound. false logs
    /// failure and shows the failed canvas. An ad may follow either way, subject to the interval in
    /// showAdvertisement.
    /// </summary>
    public void onGameOver(bool result)
    {
        GameManager.instance.mCurrentGameState = GameManager.STATE.GAME_OVER;
        if (result == true)
        {
            AnalyticsEvent.LevelComplete(GameManager.instance.getCurrentLevel());
            mGameoverSuccessAnimator.Play("gameover_success_anim");
            mAudioManager.playSolveSuccessAudio();
        }
        else
        {
            AnalyticsEvent.LevelFail(GameManager.instance.getCurrentLevel());
            mButtonController.showGameoverFailedCanvas();
            mAudioManager.playSolveFailedAudio();
        }
        showAdvertisement();
    }
    public void loadNextLevel()
    {
        // Advances only while a next board prefab exists, and raises the unlocked maximum when the
        // new level passes it. E.g. with 10 prefabs and current level 9, 10 < 10 fails, so level 9
        // loads again.
        if((GameManager.instance.getCurrentLevel() + 1) < GameManager.instance.mBoardPrefabs.Length)
        {
            if(GameManager.instance.getMaxLevelUnlocked() < (GameManager.instance.getCurrentLevel() + 1))
            {
                GameManager.instance.setMaxLevelUnlocked((GameManager.instance.getCurrentLevel() + 1));
            }
            GameManager.instance.setCurrentLevel(GameManager.instance.getCurrentLevel() + 1);
        }
        Debug.Log("Load next level");
        loadBoard();
        AnalyticsEvent.LevelStart(GameManager.instance.getCurrentLevel());
    }

    public void destroyCurrentBoard()
    {
        mBoardSpawnController.getNewBoardInstance();        //To make destroy animation
    }
    void loadBoard()
    {
        mBoardSpawnController.getNewBoardInstance();
        if (mBoardSpawnController.getBoardController() != null)
        {
            mBoardSpawnController.getBoardController().playBoardAnimationShow();
        }
        mScoreCanvasController.updateLevelNumber();   
        mScoreCanvasController.updateLevelRankText(GameManager.instance.getRankText(GameManager.instance.getCurrentLevel()));
        mScoreCanvasController.updateLevelRankProgress(GameManager.instance.getRankPercentage(GameManager.instance.getCurrentLevel()));

        mBackgroundColorManager.changeColor(GameManager.instance.getRankIndex(GameManager.instance.getCurrentLevel()));

        // Clears the hint flag, so one rewarded hint is allowed per board load, refreshes
        // included.
        mNumberInputCanvasController.resetNumberInputCanvasController();
        mAudioManager.playBoardBuildAudio();
        Debug.Log("Load board " + GameManager.instance.getCurrentLevel());
    }
    public void onCompleteBoardLoad()
    {
        GameManager.instance.mCurrentGameState = GameManager.STATE.RUNNING;  
    }
    public void onTouchedCell(GameObject mObj)
    {
        Debug.Log("Touched cell "+ mObj.name);
        CellConfig mConfig = mObj.GetComponent<CellConfig>();
        if(mConfig != null)
        {
            mConfig.onTouchedCell();
        }
        hideTapHandAniamtion();
        // Dereferences the board controller without a null check, so a board must exist.
        mBoardSpawnController.getBoardController().sethasShownTapAnimation();
        // Only input cells play the click sound.
        if (mConfig != null && mConfig.getIsCellInputField() == true)
        {
            mAudioManager.playCellClickAudio();
        }
    }
    public void onKeyboardButtonClicked()
    {
        mAudioManager.playKeyboardClickAudio();
    }
    public void onUndoBoard()
    {
        Debug.Log("Undo");
    }
    public void onRedoBoard()
    {
        Debug.Log("Redo");
    }

    public void onRefreshBoard()
    {
        Debug.Log("Refresh board");
        loadBoard();
        mButtonController.hideRefreshPopupCanvas();
    }
    public void showRefreshPopup()
    {
        mButtonController.showRefreshPopupCanvas();
    }
    public void showPopup(string text)
    {
        mPopupController.showPopupCanvas(text);
        mAudioManager.playPopupOpenAudio();
    }
    
    public void showHandAnimationAtPosition(Vector3 pos, Camera cam)
    {
        if(GameManager.instance.mCurrentGameState != GameManager.STATE.RUNNING)
        {
            return;
        }
        // Moving the rect to its parent's origin first makes the point converted into its own
        // local space equal the target position in the parent. The null camera treats pos as a
        // screen point on an overlay canvas.
        mTapHereCanvasRectTransform.transform.localPosition = Vector3.zero;
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(mTapHereCanvasRectTransform, pos, null, out localPos);
        mTapHereCanvasRectTransform.transform.localPosition = localPos;
        mTapHereCanvasRectTransform.gameObject.SetActive(true);
        Debug.Log("Show tap here animation canvas " + localPos);
    }
    public void hideTapHandAniamtion()
    {
        mTapHereCanvasRectTransform.gameObject.SetActive(false);
    }

    void showAdvertisement()
    {
        // E.g. with an interval of 180: a game over at 100 s shows nothing. At 200 s an ad shows
        // and 200 is recorded. At 350 s only 150 s have passed, so no ad shows.
        if (Time.time - lastAdDisplayed > GameManager.instance.minimumAdsInterval)
        {
            mAdvertisementManager.showAdvertisement();
            lastAdDisplayed = Time.time;
        }
    }
}
