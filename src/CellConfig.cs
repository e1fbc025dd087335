using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One board cell: a fixed number, operator or equals sign, or an input cell holding the player's
/// entry beside its answer. Shown through its Text; the Animator's "show_glow" marks the selected cell.
/// </summary>
public class CellConfig : MonoBehaviour
{
    public enum CELL_TYPE
    {
        EMPTY, NUMBER, METHOD, EQUAL, NUMBER_INPUT, METHOD_INPUT, NUMBER_INPUT_EMPTY, METHOD_INPUT_EMPTY
    }
    public enum METHOD
    {
        SUM, SUBSTRACT, MULTIPLY, DIVIDE
    }
    public CELL_TYPE cellType;
    // The fixed value or, for an input cell, its answer; an operator is stored as its METHOD.
    public int value;
    public int enteredValue;

    public void configureCell()
    {
        gameObject.SetActive(cellType != CELL_TYPE.EMPTY);
        string text = "";
        if (cellType == CELL_TYPE.EQUAL)
        {
            text = "=";
        }
        else if (cellType == CELL_TYPE.NUMBER || cellType == CELL_TYPE.NUMBER_INPUT)
        {
            text = getCurrentValue().ToString();
        }
        else if (cellType == CELL_TYPE.METHOD || cellType == CELL_TYPE.METHOD_INPUT)
        {
            text = "+-x/"[getCurrentValue()].ToString();
        }
        GetComponent<Text>().text = text;
    }

    /// <summary>The fixed value, or the entry of an input cell.</summary>
    public int getCurrentValue()
    {
        return getIsCellInputField() ? enteredValue : value;
    }

    public void onTouchedCell()
    {
        NumberInputCanvasController inputCanvas = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>().mNumberInputCanvasController;
        bool hasShownPanel = false;
        if (cellType == CELL_TYPE.NUMBER_INPUT || cellType == CELL_TYPE.NUMBER_INPUT_EMPTY)
        {
            hasShownPanel = inputCanvas.showNumberInputCanvas(gameObject);
        }
        else if (cellType == CELL_TYPE.METHOD_INPUT || cellType == CELL_TYPE.METHOD_INPUT_EMPTY)
        {
            hasShownPanel = inputCanvas.showMethodInputCanvas(gameObject);
        }
        if (hasShownPanel)
        {
            GetComponent<Animator>().SetBool("show_glow", true);
        }
    }

    public void setDigit(int digit)
    {
        enteredValue = (cellType == CELL_TYPE.NUMBER_INPUT_EMPTY ? 0 : enteredValue * 10) + digit;
        cellType = CELL_TYPE.NUMBER_INPUT;
        configureCell();
    }

    public void clearLastDigit()
    {
        // The last digit gone leaves the cell empty.
        cellType = enteredValue < 10 ? CELL_TYPE.NUMBER_INPUT_EMPTY : cellType;
        enteredValue = enteredValue / 10;
        configureCell();
    }

    public void setMethod(METHOD method)
    {
        enteredValue = (int)method;
        cellType = CELL_TYPE.METHOD_INPUT;
        configureCell();
    }

    public void setHint()
    {
        enteredValue = value;
        cellType = (cellType == CELL_TYPE.METHOD_INPUT_EMPTY ? CELL_TYPE.METHOD_INPUT : cellType == CELL_TYPE.NUMBER_INPUT_EMPTY ? CELL_TYPE.NUMBER_INPUT : cellType);
        configureCell();
    }

    public void hideCellGlowAnim()
    {
        GetComponent<Animator>().SetBool("show_glow", false);
    }

    public float getCellWidth()
    {
        return GetComponent<BoxCollider2D>().size.x;
    }
    public float getCellHeight()
    {
        return GetComponent<BoxCollider2D>().size.y;
    }

    public bool getIsCellInputField()
    {
        return cellType >= CELL_TYPE.NUMBER_INPUT;
    }
}
