/*
 * Serializable holder for the cells of one row, sized by cell count.
 */
using UnityEngine;

[System.Serializable]
public class SerializableRowArray {

    public CellConfig[] mCellInRow;
    public SerializableRowArray(int cellcount)
    {
        mCellInRow = new CellConfig[cellcount];
    }
}
