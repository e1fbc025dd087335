/*
 * Each frame while the game is running, checks every touch that ends or is cancelled. Any cell
 * object under it is passed to the level manager. A hit comes from a 2D raycast from the board
 * camera's world point, limited to the "cell" layer.
 */
using UnityEngine;

public class TouchController : MonoBehaviour {

    public LevelManager mLevelManager;
    public Camera mBoardCamera;
    private GameObject cellTouching;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (GameManager.instance.mCurrentGameState != GameManager.STATE.RUNNING)
        {
            return;
        }
        detectTouch();
	}

    /// <summary>
    /// Mouse equivalent of detectTouch: reports a cell on left-button release and remembers it in
    /// cellTouching.
    /// </summary>
    void detectMouseClick() {
        GameObject gameobject = getTouchedGameobject(Input.mousePosition);
        if (Input.GetMouseButtonUp(0) && gameobject != null)
        {
            cellTouching = gameobject;
            mLevelManager.onTouchedCell(gameobject);
        }
    }

    void detectTouch() {
        for (int i = 0; i < Input.touchCount; i++)
        {
            GameObject gameobject = getTouchedGameobject(Input.GetTouch(i).position);
            // Cancelled and ended touches are both treated as a tap on the cell underneath.
            if (Input.GetTouch(i).phase == TouchPhase.Canceled)
            {
                if (gameobject != null)
                {
                    mLevelManager.onTouchedCell(gameobject);
                }
            }
            else if (Input.GetTouch(i).phase == TouchPhase.Ended)
            {
                if (gameobject != null)
                {
                    mLevelManager.onTouchedCell(gameobject);
                }
            }
        }
    }

    public GameObject getTouchedGameobject(Vector3 startPointPixel)
    {
        Vector3 rayDirectionVector = Vector3.back;
        // The ray starts at the touch's world point and goes 10 units toward negative z, and only
        // colliders on the cell layer count.
        RaycastHit2D objectTouching =  Physics2D.Raycast(mBoardCamera.ScreenToWorldPoint(startPointPixel), rayDirectionVector,10,LayerMask.GetMask("cell"));
        return objectTouching.collider == null ? null : objectTouching.collider.gameObject;


    }
}
