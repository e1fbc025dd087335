using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits beside a board's GenerateCells: reads its rows and columns as equations, keeps the undo and
/// redo snapshots of the entries, and plays the board's show and destroy clips.
/// </summary>
public class BoardController : MonoBehaviour
{
    public GenerateCells mGenerateCells;
    public Animator mBoardAnimator;

    // Each snapshot holds every cell's type and entry, row by row.
    private List<int[]> mCellStates = new List<int[]>();
    private int mCurrentStateIndex = -1;
    private bool hasShownTapAnimation;

    void Start()
    {
        // The board as loaded is the first state.
        saveAllCellState();
    }

    IEnumerable<CellConfig> getAllCells()
    {
        return mGenerateCells.mConfigList.SelectMany(row => row.mCellInRow);
    }

    /// <summary>
    /// Drops the redo states, then keeps at most maxStateToStore, the oldest going first.
    /// </summary>
    public void saveAllCellState()
    {
        mCellStates.RemoveRange(mCurrentStateIndex + 1, mCellStates.Count - mCurrentStateIndex - 1);
        mCellStates.Add(getAllCells().SelectMany(cell => new[] { (int)cell.cellType, cell.enteredValue }).ToArray());
        if (mCellStates.Count > mGenerateCells.maxStateToStore)
        {
            mCellStates.RemoveAt(0);
        }
        mCurrentStateIndex = mCellStates.Count - 1;
    }
    public void loadAllPreviousCellState()
    {
        if (mCurrentStateIndex > 0)
        {
            loadCellState(--mCurrentStateIndex);
        }
    }
    public void loadAllNextCellState()
    {
        if (mCurrentStateIndex < mCellStates.Count - 1)
        {
            loadCellState(++mCurrentStateIndex);
        }
    }
    void loadCellState(int index)
    {
        int i = 0;
        foreach (CellConfig cell in getAllCells())
        {
            cell.cellType = (CellConfig.CELL_TYPE)mCellStates[index][i++];
            cell.enteredValue = mCellStates[index][i++];
            cell.configureCell();
        }
        Debug.Log("Load cell state " + index);
    }

    public bool hasEnteredAllInput()
    {
        return !getAllCells().Any(isEmptyInput);
    }
    static bool isEmptyInput(CellConfig cell)
    {
        return cell.cellType == CellConfig.CELL_TYPE.NUMBER_INPUT_EMPTY || cell.cellType == CellConfig.CELL_TYPE.METHOD_INPUT_EMPTY;
    }

    /// <summary>
    /// Every horizontal and vertical run of two or more adjacent cells that are not EMPTY.
    /// </summary>
    public List<SerializableRowArray> getAllEquations()
    {
        List<SerializableRowArray> equations = new List<SerializableRowArray>();
        SerializableRowArray[] rows = mGenerateCells.mConfigList;
        foreach (SerializableRowArray row in rows)
        {
            addEquationRuns(equations, row.mCellInRow);
        }
        for (int column = 0; column < rows[0].mCellInRow.Length; column++)
        {
            addEquationRuns(equations, rows.Select(row => row.mCellInRow[column]));
        }
        return equations;
    }
    void addEquationRuns(List<SerializableRowArray> equations, IEnumerable<CellConfig> line)
    {
        List<CellConfig> run = new List<CellConfig>();
        foreach (CellConfig cell in line.Append(null))
        {
            if (cell != null && cell.cellType != CellConfig.CELL_TYPE.EMPTY)
            {
                run.Add(cell);
                continue;
            }
            if (run.Count >= 2)
            {
                equations.Add(new SerializableRowArray(0) { mCellInRow = run.ToArray() });
            }
            run.Clear();
        }
    }
    public void printEquationArray()
    {
        foreach (SerializableRowArray equation in getAllEquations())
        {
            Debug.Log(string.Join(" ", equation.mCellInRow.Select(cell => cell.GetComponent<Text>().text)));
        }
    }

    public void playBoardAnimationShow()
    {
        mBoardAnimator.Play("board_show_anim");
    }
    public void playBoardAnimationDestroy()
    {
        mBoardAnimator.Play("board_destroy_anim");
    }
    public void sethasShownTapAnimation()
    {
        hasShownTapAnimation = true;
    }

    /// <summary>
    /// Called at the end of the show clip: play runs again, and the hand points at the first empty
    /// input until a cell is touched.
    /// </summary>
    public void onBoardShowAnimationComplete()
    {
        LevelManager levelManager = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>();
        levelManager.onCompleteBoardLoad();
        CellConfig firstEmptyCell = getAllCells().FirstOrDefault(isEmptyInput);
        if (hasShownTapAnimation == false && firstEmptyCell != null)
        {
            Camera boardCamera = GameObject.FindGameObjectWithTag("board_camera").GetComponent<Camera>();
            levelManager.showHandAnimationAtPosition(boardCamera.WorldToScreenPoint(firstEmptyCell.transform.position), boardCamera);
        }
    }
    /// <summary>Called at the end of the destroy clip.</summary>
    public void onBoardDestroyAnimationComplete()
    {
        Destroy(gameObject);
    }
}
