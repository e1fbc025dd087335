/*
 * Drives the game through text commands given to play, which returns the rendered screen as text,
 * and checks that text, the GameManager singleton and a log that records audio and advertisement
 * calls. Each test sends its commands in order against shared state: board work normally begins
 * with "start" and then "close-tutorial", because the tutorial pauses input. Calling restart in
 * the middle of a test checks which progress survives a new session.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class JobTests : GameTest
{
    /// <summary>
    /// Each cell renders five characters wide, with its value right-aligned in four and followed by
    /// a space, so 3 renders as "   3 " and 12 as "  12 ".
    /// </summary>
    const string LEVEL_ONE_SOLVED = "   3    +    4    =    7 ";
    /// <summary>
    /// Puts 3 in column 0 and 7 in column 4. Each "save" closes the number panel before the next
    /// tap, giving 3 + 4 = 7.
    /// </summary>
    static readonly string[] SOLVE_LEVEL_ONE = { "tap 0 0", "key 3", "save", "tap 0 4", "key 7", "save" };

    [Fact]
    public void startShowsTheMainMenuWithOneGameManager()
    {
        Assert.StartsWith("[main menu] start | levels", game.screen());
        Assert.True(GameManager.instance != null);
    }

    [Fact]
    public void playingALevelShowsItsBoardRankAndColourUnderTheTutorial()
    {
        string screen = play("start");
        Assert.Contains("[tutorial]", screen);
        // The level shown is the zero-based index plus one: index 0 shows "level 01", and its rank
        // bar is 0.00.
        Assert.Contains("level 01 | rank Novice | rank bar 0.00 | background RGBA(0.200, 0.400, 0.800, 1.000)", screen);
        Assert.EndsWith("   _    +    4    =    _ \n", screen);
        Assert.Contains("Audio play board_build", log.ToString());
    }

    [Fact]
    public void tutorialPausesUntilClosedAndIsShownOnce()
    {
        // While the tutorial is open, tapping an input cell leaves the game paused and opens no
        // panel.
        Assert.Contains("PAUSED", play("start", "tap 0 0"));
        Assert.DoesNotContain("[number panel]", game.screen());
        Assert.Contains("RUNNING", play("close-tutorial"));
        restart();
        // The tutorial flag outlives restart, so a second start skips it.
        Assert.DoesNotContain("[tutorial]", play("start"));
    }

    [Fact]
    public void levelSelectStartsOnlyUnlockedLevels()
    {
        GameManager.instance.setMaxLevelUnlocked(1);
        Assert.Contains("[level select] 1* 2 locked locked | home", play("levels"));
        Assert.Contains("(not on the screen: level 3)", play("level 3"));
        Assert.StartsWith("[main menu]", play("home"));
        Assert.Contains("level 02", play("levels", "level 2"));
    }

    [Fact]
    public void tappingAnInputCellOpensItsPanelAndAFixedCellNothing()
    {
        // Column 1 holds the fixed "+" operator, so tapping it opens nothing.
        Assert.DoesNotContain("panel", play("start", "close-tutorial", "tap 0 1"));
        string screen = play("tap 0 0");
        Assert.Contains("[number panel]", screen);
        // Brackets mark the cell being edited, here still empty.
        Assert.Contains("  [_]   +", screen);
        Assert.Contains("Audio play cell_click", log.ToString());
    }

    [Fact]
    public void digitsAppendClearRemovesTheLastAndSaveCloses()
    {
        Assert.Contains("[12]", play("start", "close-tutorial", "tap 0 0", "key 1", "key 2"));
        // Clear drops only the last digit, so 12 becomes 1.
        Assert.Contains(" [1]", play("clear"));
        string screen = play("save");
        Assert.DoesNotContain("[number panel]", screen);
        Assert.Contains("   1    +", screen);
    }

    [Fact]
    public void anOperatorIsChosenAndSaved()
    {
        // Index 1 is the level whose board is 6 _ 2 = 12, so column 1 takes an operator panel.
        GameManager.instance.setCurrentLevel(1);
        Assert.Contains("[operator panel]", play("start", "close-tutorial", "tap 0 1"));
        Assert.Contains("   6    x    2    =   12 ", play("op x", "save"));
    }

    [Fact]
    public void undoAndRedoStepThroughSavesButNotWithAPanelOpen()
    {
        play("start", "close-tutorial", "tap 0 0", "key 3", "save", "tap 0 4", "key 7", "save");
        Assert.EndsWith("   3    +    4    =    _ \n", play("undo"));
        Assert.EndsWith(LEVEL_ONE_SOLVED + "\n", play("redo"));
        // With a panel open, undo is ignored and column 0 stays in edit as [3].
        Assert.Contains("  [3]", play("tap 0 0", "undo", "undo"));
    }

    [Fact]
    public void refreshAsksFirstAndYesEmptiesTheBoard()
    {
        play("start", "close-tutorial", "tap 0 0", "key 3", "save");
        Assert.Contains("[refresh the board?]", play("refresh"));
        Assert.Contains("   3    +", play("no"));
        // Yes empties only the input cells; the fixed + and 4 remain.
        Assert.EndsWith("   _    +    4    =    _ \n", play("refresh", "yes"));
    }

    [Fact]
    public void doneOnASolvedBoardWinsAndLoadsTheNextLevel()
    {
        play("start", "close-tutorial");
        string screen = play(SOLVE_LEVEL_ONE);
        screen = play("done");
        Assert.Contains("level 02 | rank Novice | rank bar 0.50", screen);
        Assert.Contains("RUNNING", screen);
        // A win raises the zero-based unlock index from 0 to 1, and level 02 shows a rank bar of
        // 0.50.
        Assert.Equal(1, GameManager.instance.getMaxLevelUnlocked());
        Assert.Contains("   6    _    2    =   12 ", screen);
    }

    [Fact]
    public void doneOnAWrongBoardLosesAndRetryGoesOnWithIt()
    {
        play("start", "close-tutorial", "tap 0 0", "key 2", "save", "tap 0 4", "key 7", "save");
        Assert.Contains("[game over] retry", play("done"));
        Assert.Contains("Audio play solve_failed", log.ToString());
        // Retry keeps the wrong entries (2 and 7) and resumes the same board.
        string screen = play("retry");
        Assert.Contains("RUNNING", screen);
        Assert.EndsWith("   2    +    4    =    7 \n", screen);
    }

    [Fact]
    public void oneHintABoardOnlyForAWatchedVideo()
    {
        play("start", "close-tutorial", "tap 0 0");
        // A skipped video gives no hint, so the selected cell stays empty. A finished one fills it
        // with its answer, 3.
        Advertisement.nextResult = ShowResult.Skipped;
        Assert.Contains("  [_]", play("hint"));
        Advertisement.nextResult = ShowResult.Finished;
        Assert.Contains("   3    +", play("hint"));
        // A second hint on the same board does nothing: the button is dimmed and column 4 stays
        // empty.
        Assert.Contains("hint (dimmed)", play("tap 0 4"));
        Assert.Contains("   [_]", play("hint"));
    }

    [Fact]
    public void anInterstitialAtGameOverAtMostOnceAnIntervalAndNeverWhenRemoved()
    {
        // The first game over shows no interstitial. After "wait 200", two further game overs give
        // exactly one, and after the removal purchase there are none.
        play("start", "close-tutorial", "tap 0 0", "key 2", "save", "tap 0 4", "key 7", "save", "done", "retry");
        Assert.DoesNotContain("Advertisement shown: video", log.ToString());
        play("wait 200", "done", "retry", "done", "retry");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "Advertisement shown: video"));
        GameManager.instance.setHasPurchaseAdRemoval(true);
        play("wait 200", "done");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "Advertisement shown: video"));
    }

    [Fact]
    public void aPopupShowsItsTextWithASoundUntilOk()
    {
        // Done with empty inputs shows a popup instead of judging the board.
        Assert.Contains("[popup] Enter all inputs... | ok", play("start", "close-tutorial", "done"));
        Assert.Contains("Audio play popup_open", log.ToString());
        Assert.DoesNotContain("[popup]", play("ok"));
    }

    [Fact]
    public void theHandPointsAtTheFirstEmptyInputUntilACellIsTouched()
    {
        // Once the tutorial counts as shown, start goes straight to the board with the hand hint
        // on it.
        GameManager.instance.setHasShownTutorial();
        Assert.Contains("hand hint at row 0 column 0", play("start"));
        Assert.DoesNotContain("hand hint", play("tap 0 1"));
    }

    [Fact]
    public void boardsAreGeneratedAroundTheBoardCameraAndRebuiltAtAnotherSize()
    {
        GenerateCells board = game.buildBoard(new[] { "1 + 2 = 3" }, null);
        // Five cells one unit apart sit centred on x = 0, so column 0 is at -2 and column 4 at 2.
        Assert.Equal(-2f, board.mConfigList[0].mCellInRow[0].transform.position.x, 3);
        Assert.Equal("2", board.mConfigList[0].mCellInRow[2].GetComponent<UnityEngine.UI.Text>().text);
        board.boardHeightInCellCount = 3;
        board.generateNewBoardCells();
        Assert.Equal(3, board.mConfigList.Length);
        // Rebuilding replaces the old rows: three rows and three children, each row again spanning
        // -2 to 2.
        Assert.Equal(3, board.transform.childCount);
        Assert.Equal(2f, board.mConfigList[2].mCellInRow[4].transform.position.x, 3);
    }

    [Fact]
    public void ranksGiveIndexProgressAndNameOfALevel()
    {
        GameManager manager = GameManager.instance;
        // The expected values fit two levels per rank. Level 3 gives 3 / 2 = rank 1 (Expert) at
        // half progress, and level 4 gives rank 2, which has no name.
        Assert.Equal(new object[] { 0, 0.5f, "Novice" }, new object[] { manager.getRankIndex(1), manager.getRankPercentage(1), manager.getRankText(1) });
        Assert.Equal(new object[] { 1, 0.5f, "Expert" }, new object[] { manager.getRankIndex(3), manager.getRankPercentage(3), manager.getRankText(3) });
        Assert.Equal(new object[] { 2, 0f, "" }, new object[] { manager.getRankIndex(4), manager.getRankPercentage(4), manager.getRankText(4) });
    }

    [Fact]
    public void progressIsKeptAcrossARestart()
    {
        play("start", "close-tutorial");
        play(SOLVE_LEVEL_ONE);
        play("done");
        restart();
        Assert.Contains("[level select] 1 2* locked locked", play("levels"));
        Assert.DoesNotContain("[tutorial]", play("home", "start"));
        Assert.Contains("level 02", game.screen());
    }

    [Fact]
    public void screenSizeIsInWorldUnits()
    {
        Assert.Equal(10f, GameManager.instance.getScreenHeight());
        // A width of 5.625 against a height of 10 is a 9:16 width-to-height ratio.
        Assert.Equal(5.625f, GameManager.instance.getScreenWidth(), 3);
    }
}
