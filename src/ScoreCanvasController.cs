/*
 * Handles the score canvas buttons and the level display. Undo, redo, refresh and done are all
 * ignored while the number input canvas is showing. Undo and redo replay stored cell states on the
 * current board, and refresh hands over to the level manager's popup. Done checks that every cell
 * is filled and that every horizontal and vertical equation is valid before reporting the result
 * to the level manager. The level number, rank text and progress bar are set by callers, and the
 * spark effect follows the bar's filled end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreCanvasController : MonoBehaviour {

    public BoardSpawnController mBoardSpawnController;
    public NumberInputCanvasController mNumberInputCanvasController;
    public LevelManager mLevelManager;
    public Text mLevelNumber;
    public Text mLevelRankText;
    public Image mLevelProgressPercentImage;
    public GameObject mSpark;
    public Camera mEffectCamera;

	// Use this for initialization
	void Start () {
        
	}

    public void onUndoButtonClicked() {
        if (mNumberInputCanvasController.getIsShowingInputCanvas ()) {
            return;
        }
        // Skipped when no board controller exists.
        if (mBoardSpawnController.getBoardController () != null) {
            mBoardSpawnController.getBoardController ().loadAllPreviousCellState ();
        }
    }

    public void onRedoButtonClicked()
    {
        if (mNumberInputCanvasController.getIsShowingInputCanvas ()) {
            return;
        }
        if (mBoardSpawnController.getBoardController () != null) {
            mBoardSpawnController.getBoardController ().loadAllNextCellState ();
        }
    }

    public void onRefreshButtonClicked() {
        if (mNumberInputCanvasController.getIsShowingInputCanvas ()) {
            return;
        }
        mLevelManager.showRefreshPopup ();
    }

    public void onDoneButtonClicked() {
        // Starts true and is ANDed with each check, so any single false result makes the final
        // answer false.
        bool shouldContinue = true;
        if (mNumberInputCanvasController.getIsShowingInputCanvas())
        {
            return;
        }
        // Done is only handled while the game is running.
        if (GameManager.instance.mCurrentGameState != GameManager.STATE.RUNNING)
        {
            return;
        }
        if (mBoardSpawnController.getBoardController() != null)
        {

            bool hasFinishedInput = mBoardSpawnController.getBoardController().hasEnteredAllInput();
            Debug.Log("Has user entered all inputs " + hasFinishedInput);
            shouldContinue &= hasFinishedInput;
            if (hasFinishedInput)
            {
                List<SerializableRowArray> allHorizontalAndVerticalEquations = mBoardSpawnController.getBoardController().getAllEquations();
                mBoardSpawnController.getBoardController().printEquationArray();
                // Each row holds one horizontal or vertical equation, and each is checked on its
                // own.
                foreach (SerializableRowArray singleRow in allHorizontalAndVerticalEquations)
                {
                    shouldContinue &= EquationSolver.expressionValid(singleRow.mCellInRow);
                }
                // Reached only when all input is entered, and it passes true only if every
                // equation was valid.
                mLevelManager.onGameOver(shouldContinue);
            }
            else {
                // With empty cells left, no result is reported and the player is only prompted.
                mLevelManager.showPopup("Enter all inputs...");
            }

            Debug.Log("Is All expression correct " + shouldContinue);
        }

    }

    public void updateLevelNumber() {
        // The level index is zero-based, so index 4 shows as "05"; D2 pads to at least two digits.
        mLevelNumber.text = (GameManager.instance.getCurrentLevel()+1).ToString("D2");

    }

    public void updateLevelRankText(string rank) {
        mLevelRankText.text = rank;
    }


    public void updateLevelRankProgress(float percentage) {
        // Scales the bar only along x, so percentage acts as a fraction of full width: 1 is a full
        // bar and 0.5 is half.
        mLevelProgressPercentImage.transform.localScale = new Vector3(percentage, 1, 1);
        // Without a canvas there is no scale factor, so the bar is resized but the spark stays
        // put.
        if(mLevelProgressPercentImage.canvas ==null) {
            return;
        }
        
        // Walks from the bar's position along its right axis by width times percentage, which is
        // multiplied by the canvas scale factor to get screen pixels. Camera.main then turns the
        // result into a world point.
        Vector2 sparkWorldPos = Camera.main.ScreenToWorldPoint(mLevelProgressPercentImage.rectTransform.position + mLevelProgressPercentImage.rectTransform.right * mLevelProgressPercentImage.rectTransform.rect.width * percentage *mLevelProgressPercentImage.canvas.scaleFactor);
        // Keeps the spark's own z so that only x and y follow the bar.
        mSpark.transform.position = new Vector3(sparkWorldPos.x,sparkWorldPos.y, mSpark.transform.position.z);
        Debug.Log("Spark world pos " + sparkWorldPos + " p " + mLevelProgressPercentImage.canvas.scaleFactor * mLevelProgressPercentImage.rectTransform.rect.width * percentage);
    }

}
