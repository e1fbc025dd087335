/*
 * Builds a grid of cell prefabs centred on the camera tagged board_camera. Each row is an empty
 * object whose children are that row's cells. It keeps a parallel mConfigList of each cell's
 * CellConfig, indexed by row and then column. generateNewBoardCells first deletes every existing
 * child, so calling it again rebuilds from scratch. applyValuesToCell relies on that list being
 * filled.
 */
using UnityEngine;

public class GenerateCells : MonoBehaviour
{
    public GameObject mCellPrefab;
    private Camera mBoardCamera;
    public SerializableRowArray[] mConfigList;
    public int boardHeightInCellCount = 5;
    public int boardWidthInCellCount = 5;
    public int maxStateToStore = 3;

    void Start()
    {
       
    }


    void Update()
    {
        
    }
    public void generateNewBoardCells()
    {
        if (mBoardCamera == null)
        {
            mBoardCamera = GameObject.FindGameObjectWithTag("board_camera").GetComponent<Camera>();
        }

        // The list is reallocated only when its row count differs from boardHeightInCellCount.
        // Every row entry is overwritten below either way.
        if(mConfigList == null || mConfigList.Length != boardHeightInCellCount)
        {
            mConfigList = new SerializableRowArray[boardHeightInCellCount];
        }

        cleanCurrentBoardCells(transform);

        // Starts at the grid's top-left corner, then moves half a cell right and down to reach the
        // first cell's centre. E.g. 5 by 5 cells of size 1: the corner is at (-2.5, 2.5), the
        // first centre at (-2, 2) and the last cell at (2, -2) from the camera.
        Vector3 startPos = mBoardCamera.transform.position + ((Vector3.up * boardHeightInCellCount * 0.5f * getHeightRenderer(mCellPrefab)) + (Vector3.left * boardWidthInCellCount * 0.5f * getWidthRenderer(mCellPrefab)));
        startPos = startPos + (Vector3.right * getWidthRenderer(mCellPrefab) * 0.5f + Vector3.down * getHeightRenderer(mCellPrefab) * 0.5f);
        
        for(int currH = 0; currH < boardHeightInCellCount; currH++)
        {
            GameObject newRow = new GameObject("row_" + currH);
            newRow.transform.parent = this.transform;
            SerializableRowArray newRowCounterPart = new SerializableRowArray(boardWidthInCellCount);

            for (int currW = 0; currW < boardWidthInCellCount; currW++)
            {
                Vector3 cloneStart = startPos + (Vector3.right * getWidthRenderer(mCellPrefab) * currW) + (Vector3.down * getHeightRenderer(mCellPrefab) * currH);
                GameObject newCell = getNewBoardCellAtPos(cloneStart, newRow.transform);
                newRowCounterPart.mCellInRow[currW] = newCell.GetComponent<CellConfig>();
                newCell.name = "column_" + currW;
            }
            mConfigList[currH] = newRowCounterPart;
        }

        Debug.Log("Generate new cells");
    }

    /// <summary>
    /// Follows the first-child chain down to a leaf, destroys that leaf and restarts from the root,
    /// until the root has no children left. DestroyImmediate is required here. Destroy waits until
    /// the end of the frame, so childCount would not drop and the walk would keep finding the same
    /// child.
    /// </summary>
    private void cleanCurrentBoardCells(Transform mtrans)
    {
        if(mtrans.childCount > 0)
        {
            cleanCurrentBoardCells(mtrans.GetChild(0));
        }

        if(mtrans != transform && mtrans !=null)
        {
            DestroyImmediate(mtrans.gameObject);
            cleanCurrentBoardCells(transform);
        }
    }
    private GameObject getNewBoardCellAtPos(Vector3 pos, Transform mTrans)
    {
        GameObject mClone = GameObject.Instantiate(mCellPrefab, mTrans, false);
        mClone.transform.position = new Vector3(pos.x, pos.y, mClone.transform.position.z);
        return mClone;
    }

    public float getWidthRenderer(GameObject mObj)
    {
        CellConfig config = mObj.GetComponent<CellConfig>();
        return config.getCellWidth();
    }
    private float getHeightRenderer(GameObject mObj)
    {
        CellConfig config = mObj.GetComponent<CellConfig>();
        return config.getCellHeight();
    }

    /// <summary>
    /// Every row and cell entry must already be filled. A null entry throws here.
    /// </summary>
    public void applyValuesToCell()
    {
        foreach (var row in mConfigList)
        {
            foreach (var column in row.mCellInRow)
            {
                column.configureCell();
            }
        }
    }
}
