/*
 * Links input cells to the two input canvases. A cell opens the number or method canvas, which
 * records it as mCurrentCell, and keypad and operator buttons then write to that cell's
 * CellConfig. Only one canvas may be open at a time, and saving snapshots the board before
 * closing. One hint per board is offered through a rewarded ad. hasShownHint blocks further hints
 * until loadBoard calls resetNumberInputCanvasController.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberInputCanvasController : MonoBehaviour
{
    public BoardSpawnController mBoardSpawnController;
    public Animator mNumberInputCanvasAnimator;
    public Animator mMethodInputCanvasAnimator;
    public GameObject mHintEffectPrefab;
    /// <summary>
    /// The cell whose canvas was opened last. Button handlers act on it and do nothing while it is
    /// null.
    /// </summary>
    private GameObject mCurrentCell;
    public RewardedAdsController mRewardedAdsController;
    public AudioManager mAudioManager;

    /// <summary>
    /// Shared by both canvases, so an open canvas of either kind blocks opening the other until a
    /// save or a hint closes it.
    /// </summary>
    private bool isShowingInputCanvas = false;
    public Button mNumberInputCanvasHintButton;
    public Button mMethodInputCanvasHintButton;



    /// <summary>
    /// Set once a hint is applied on the current board. Only resetNumberInputCanvasController
    /// clears it.
    /// </summary>
    private bool hasShownHint;
    void Start()
    {
        
    }

    public void onNumberClicked(int number)
    {
        if(mCurrentCell != null)
        {
            CellConfig config = mCurrentCell.GetComponent<CellConfig>();
            if(config !=null)
            {
                config.setDigit(number);
            }
        }
    }
    public void onClearButtonClicked()
    {
        if(mCurrentCell != null)
        {
            CellConfig config = mCurrentCell.GetComponent<CellConfig>();
            if(config != null)
            {
                config.clearLastDigit();
            }
        }
    }

    /// <summary>
    /// The four operator handlers differ only in the METHOD value they pass to the current cell.
    /// </summary>
    public void onSumButtonClicked()
    {
        if (mCurrentCell != null)
        {
            CellConfig config = mCurrentCell.GetComponent<CellConfig>();
            if (config != null)
            {
                config.setMethod(CellConfig.METHOD.SUM);
            }
        }
    }
    public void onSubstractButtonClicked()
    {
        if (mCurrentCell != null)
        {
            CellConfig config = mCurrentCell.GetComponent<CellConfig>();
            if (config != null)
            {
                config.setMethod(CellConfig.METHOD.SUBSTRACT);
            }
        }
    }
    public void onMultiplyButtonClicked()
    {
        if (mCurrentCell != null)
        {
            CellConfig config = mCurrentCell.GetComponent<CellConfig>();
            if (config != null)
            {
                config.setMethod(CellConfig.METHOD.MULTIPLY);
            }
        }
    }
    public void onDivideButtonClicked()
    {
        if (mCurrentCell != null)
        {
            CellConfig config = mCurrentCell.GetComponent<CellConfig>();
            if (config != null)
            {
                config.setMethod(CellConfig.METHOD.DIVIDE);
            }
        }
    }

    /// <summary>
    /// Snapshots every cell before hiding, so the saved state includes this input. With no board
    /// present, the canvas still closes.
    /// </summary>
    public void onSaveNumberInput()
    {
        if(mBoardSpawnController.getBoardController() != null)
        {
            mBoardSpawnController.getBoardController().saveAllCellState();
        }
        hideNumberInputCanvas();
    }
    public void onSaveMethodInput()
    {
        if (mBoardSpawnController.getBoardController() != null)
        {
            mBoardSpawnController.getBoardController().saveAllCellState();
        }
        hideMethodInputCanvas();
    }

    /// <summary>
    /// Returns false and changes nothing when a canvas is already open, so the caller can tell
    /// whether this cell took focus. The hint button is bright only while no hint has been used and
    /// a rewarded ad is ready.
    /// </summary>
    public bool showNumberInputCanvas(GameObject cell)
    {
        if(isShowingInputCanvas == true)
        {
            return false;
        }
        Debug.Log("show number input " + isShowingInputCanvas);
        mNumberInputCanvasAnimator.SetBool("show_number_input", true);
        mCurrentCell = cell;
        isShowingInputCanvas = true;
        if(hasShownHint == true)
        {
            disableHintButton();
        }
        else if (mRewardedAdsController.isAdsReady() == true)
        {
            enableHintButton();
        }
        else
        {
            disableHintButton();
        }
        return true;
    }
    /// <summary>
    /// Changes only the colour, to half alpha. The button stays clickable, and onHintButtonClicked
    /// does its own check.
    /// </summary>
    void disableHintButton()
    {
        mNumberInputCanvasHintButton.image.color = new Color(1, 1, 1, 0.5f);
        mMethodInputCanvasHintButton.image.color = new Color(1, 1, 1, 0.5f);
        Debug.Log("Disable hint button");
    }
    void enableHintButton()
    {
        mNumberInputCanvasHintButton.image.color = new Color(1, 1, 1, 1f);
        mMethodInputCanvasHintButton.image.color = new Color(1, 1, 1, 1f);
        Debug.Log("Enable hint button");
    }
    /// <summary>
    /// Clears the open flag and stops the cell's glow. mCurrentCell keeps its value.
    /// </summary>
    private void hideNumberInputCanvas()
    {
        Debug.Log("hide number input " + isShowingInputCanvas);
        mNumberInputCanvasAnimator.SetBool("show_number_input", false);
        isShowingInputCanvas = false;
        if(mCurrentCell != null)
        {
            CellConfig config = mCurrentCell.GetComponent<CellConfig>();
            if(config !=null)
            {
                config.hideCellGlowAnim();
            }
        }
    }

    /// <summary>
    /// Follows the same rules as showNumberInputCanvas but drives the method canvas animator.
    /// </summary>
    public bool showMethodInputCanvas(GameObject cell)
    {
        if (isShowingInputCanvas == true)
        {
            return false;
        }
        Debug.Log("Show method input canvas " + isShowingInputCanvas);
        mMethodInputCanvasAnimator.SetBool("show_method_input", true);
        mCurrentCell = cell;
        isShowingInputCanvas = true;
        if (hasShownHint == true)
        {
            disableHintButton();
        }
        else if (mRewardedAdsController.isAdsReady() == true)
        {
            enableHintButton();
        }
        else
        {
            disableHintButton();
        }
        return true;
    }
    private void hideMethodInputCanvas()
    {
        Debug.Log("Hide method input canvas " + isShowingInputCanvas);
        mMethodInputCanvasAnimator.SetBool("show_method_input", false);
        isShowingInputCanvas = false;
        if (mCurrentCell != null)
        {
            CellConfig config = mCurrentCell.GetComponent<CellConfig>();
            if (config != null)
            {
                config.hideCellGlowAnim();
            }
        }
    }
    public bool getIsShowingInputCanvas()
    {
        return isShowingInputCanvas;
    }

    public void onHintButtonClicked()
    {
        if(hasShownHint == true)
        {
            return;
        }
        mRewardedAdsController.ShowAd();
    }
    /// <summary>
    /// Runs after a rewarded ad finishes. It applies the hint to the current cell, closes the
    /// canvas that matches the cell type and plays the hint effect. The board is saved and
    /// hasShownHint is set even with no current cell, so the hint is used up either way.
    /// </summary>
    public void onSuccessfullyPlayedRewardedVideoAds()
    {
        if (mCurrentCell != null)
        {
            CellConfig config = mCurrentCell.GetComponent<CellConfig>();
            if (config != null)
            {
                if(config.cellType == CellConfig.CELL_TYPE.METHOD_INPUT || config.cellType == CellConfig.CELL_TYPE.METHOD_INPUT_EMPTY)
                {
                    config.setHint();
                    hideMethodInputCanvas();
                }
                else if (config.cellType == CellConfig.CELL_TYPE.NUMBER_INPUT || config.cellType == CellConfig.CELL_TYPE.NUMBER_INPUT_EMPTY)
                {
                    config.setHint();
                    hideNumberInputCanvas();
                }
                showHintEffectAtPosition(mCurrentCell.transform.position);
            }
        }
        //Save temporary state with all cells
        if (mBoardSpawnController.getBoardController() != null)
        {
            mBoardSpawnController.getBoardController().saveAllCellState();
        }
        hasShownHint = true;
    }

    void showHintEffectAtPosition(Vector3 pos)
    {
        // Parented to the cell, so the effect moves and is destroyed with it. Its world position
        // is then set to pos.
        GameObject mClone = GameObject.Instantiate(mHintEffectPrefab, mCurrentCell.transform, false);
        mClone.transform.position = pos;
        if (mAudioManager == null)
        {
            mAudioManager = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioManager>();
        }
        mAudioManager.playHintAudio();
    }
    public void resetNumberInputCanvasController()
    {
        hasShownHint = false;
    }
}
