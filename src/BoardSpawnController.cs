using UnityEngine;

/// <summary>
/// Makes the board of the current level; the board it replaces plays its destroy clip.
/// </summary>
public class BoardSpawnController : MonoBehaviour
{
    private GameObject mCurrentBoard;

    public GameObject getNewBoardInstance()
    {
        if (mCurrentBoard != null)
        {
            mCurrentBoard.GetComponent<BoardController>().playBoardAnimationDestroy();
        }
        mCurrentBoard = Instantiate(GameManager.instance.mBoardPrefabs[GameManager.instance.getCurrentLevel()], transform, false);
        return mCurrentBoard;
    }

    public BoardController getBoardController()
    {
        return mCurrentBoard == null ? null : mCurrentBoard.GetComponent<BoardController>();
    }
}
