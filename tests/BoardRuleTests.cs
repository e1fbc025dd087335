/*
 * Checks game rules through the running game: whether a single-row board's equation is valid, the
 * undo and redo history driven by scripted moves, how a board prefab splits into equations, and
 * the size of the level grid.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardRuleTests : GameTest
{
    [Theory]
    [InlineData("2 + 3 x 4 = 14", true)]
    [InlineData("10 - 6 / 3 = 8", true)]
    [InlineData("2 + 3 x 4 = 20", false)]
    [InlineData("7 / 2 = 3", false)]
    [InlineData("4 / 0 = 0", false)]
    [InlineData("[3] + 4 = 7", false)]
    [InlineData("3 + = 4 7", false)]
    public void equationRules(string row, bool valid)
    {
        Assert.Equal(valid, EquationSolver.expressionValid(game.buildBoard(new[] { row }, null).mConfigList[0].mCellInRow));
    }

    [Fact]
    public void undoKeepsAtMostMaxStateToStoreAndASaveDropsTheRedoStates()
    {
        play("start", "close-tutorial", "tap 0 0", "key 1", "save", "tap 0 0", "key 2", "save", "tap 0 0", "key 3", "save");
        Assert.Contains(" 1 ", play("undo", "undo", "undo"));
        Assert.Contains(" 123 ", play("redo", "redo", "redo"));
        // Saving after an undo drops the redo state 123, so the redo that follows cannot bring it
        // back and the screen still shows 125.
        play("undo", "tap 0 0", "key 5", "save");
        Assert.Contains(" 125 ", play("redo"));
        Assert.Contains(" 12 ", play("undo"));
    }

    [Fact]
    public void equationsAreTheRunsOfTwoOrMoreCellsAcrossAndDown()
    {
        BoardController board = GameManager.instance.mBoardPrefabs[2].GetComponent<BoardController>();
        Assert.Equal(new[] { 5, 5, 5, 5, 5 }, board.getAllEquations().Select(equation => equation.mCellInRow.Length));
    }

    [Fact]
    public void levelGridHasColumnsByCellWidthAndRoundsRowsUp()
    {
        play("levels");
        Assert.Equal(120f, game.mLevelSelect.mScrollviewContentTransform.sizeDelta.y);
        Assert.Contains("Column 4", log.ToString());
    }
}
