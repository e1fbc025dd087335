using System.Collections.Generic;

/// <summary>
/// Checks one equation of the board: number (operator number)* = number, multiply and divide before
/// sum and substract.
/// </summary>
public static class EquationSolver
{
    /// <summary>
    /// False when the cells are out of that shape, an input is still empty, a division is by zero or
    /// leaves a remainder, or the left side does not equal the right.
    /// </summary>
    public static bool expressionValid(CellConfig[] cells)
    {
        int count = cells.Length;
        if (count < 3 || count % 2 == 0 || cells[count - 2].cellType != CellConfig.CELL_TYPE.EQUAL || !isNumber(cells[count - 1]))
        {
            return false;
        }
        // Terms still to be summed; a multiply or divide folds into the last one.
        List<int> terms = new List<int>();
        for (int i = 0; i < count - 2; i += 2)
        {
            if (!isNumber(cells[i]) || (i > 0 && !isMethod(cells[i - 1])))
            {
                return false;
            }
            int number = cells[i].getCurrentValue();
            CellConfig.METHOD method = i == 0 ? CellConfig.METHOD.SUM : (CellConfig.METHOD)cells[i - 1].getCurrentValue();
            if (method == CellConfig.METHOD.SUM || method == CellConfig.METHOD.SUBSTRACT)
            {
                terms.Add(method == CellConfig.METHOD.SUM ? number : -number);
            }
            else if (method == CellConfig.METHOD.MULTIPLY)
            {
                terms[terms.Count - 1] *= number;
            }
            else if (number == 0 || terms[terms.Count - 1] % number != 0)
            {
                return false;
            }
            else
            {
                terms[terms.Count - 1] /= number;
            }
        }
        int sum = 0;
        terms.ForEach(term => sum += term);
        return sum == cells[count - 1].getCurrentValue();
    }

    static bool isNumber(CellConfig cell)
    {
        return cell.cellType == CellConfig.CELL_TYPE.NUMBER || cell.cellType == CellConfig.CELL_TYPE.NUMBER_INPUT;
    }
    static bool isMethod(CellConfig cell)
    {
        return cell.cellType == CellConfig.CELL_TYPE.METHOD || cell.cellType == CellConfig.CELL_TYPE.METHOD_INPUT;
    }
}
