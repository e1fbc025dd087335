// The start: does the Unity engine's part for the game's scripts (the scenes and prefabs, frames,
// touches and button clicks) and prints what the screen shows after each move.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds by hand every object the scenes would hold and keeps references to them, so play can call
/// the same handlers a button or touch would and screen can read the canvases back.
/// </summary>
public class ExampleGame
{
    /// <summary>
    /// Kept inactive, so the cell, level entry, hint effect, game manager and board templates under
    /// it never count as shown themselves.
    /// </summary>
    GameObject mPrefabHolder;
    CellConfig mCellPrefab;
    LevelLockUnlockController mLevelEntryPrefab;
    Camera mBoardCamera;
    LevelManager mLevelManager;
    ButtonController mButtons;
    PopupController mPopup;
    NumberInputCanvasController mInput;
    ScoreCanvasController mScore;
    /// <summary>
    /// Null until scene 1 is built; play and screen treat a non-null value as the level select
    /// being open.
    /// </summary>
    public LevelSelectController mLevelSelect;
    /// <summary>
    /// Set only when scene 2 is built; a non-null value makes screen list the tutorial.
    /// </summary>
    TutorialController mTutorial;

    /// <summary>
    /// Prints the first screen, then echoes each input line with "&gt; " and prints what move
    /// returns; the loop ends at end of input.
    /// </summary>
    public static void Main()
    {
        ExampleGame game = new ExampleGame();
        Console.WriteLine(game.screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(game.move(line));
        }
    }

    /// <summary>
    /// Scene 0 must be built first: buildLevelSelectScene reads mLevelEntryPrefab, which only
    /// buildGameScene sets. One frame runs before the first screen is read.
    /// </summary>
    public ExampleGame()
    {
        SceneManager.registerScene(0, buildGameScene);
        SceneManager.registerScene(1, buildLevelSelectScene);
        SceneManager.registerScene(2, () => mTutorial = add<TutorialController>("Tutorial"));
        SceneManager.LoadScene(0, LoadSceneMode.Single);
        EngineLoop.runFrame();
    }

    /// <summary>
    /// Parents the new object, or leaves it at the root when parent is null, and sets its active
    /// state before adding the component, so canvases made with active false start hidden.
    /// </summary>
    static T add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent == null ? null : parent.transform;
        obj.SetActive(active);
        return obj.AddComponent<T>();
    }

    /// <summary>
    /// Stores each event as an AnimationEvent under the clip name and returns the same animator, so
    /// calls can be nested as buildBoard does for its two clips.
    /// </summary>
    static Animator addClip(Animator animator, string clip, params (float time, string method)[] events)
    {
        animator.clips[clip] = events.Select(e => new AnimationEvent { time = e.time, functionName = e.method }).ToArray();
        return animator;
    }

    /// <summary>
    /// Wires the game scene: LevelManager and its managers sit on the main camera, and each
    /// controller is given the references it reads instead of finding them.
    /// </summary>
    void buildGameScene()
    {
        Camera mainCamera = add<Camera>("Main Camera");
        GameObject main = mainCamera.gameObject;
        // BoardController and CellConfig find LevelManager through this tag, so LevelManager must
        // stay on this object.
        main.tag = "MainCamera";
        mBoardCamera = add<Camera>("Board Camera");
        // BoardController.onBoardShowAnimationComplete finds this camera by tag to place the hand
        // hint.
        mBoardCamera.gameObject.tag = "board_camera";
        mLevelManager = main.AddComponent<LevelManager>();
        AudioManager audio = mLevelManager.mAudioManager = main.AddComponent<AudioManager>();
        audio.mEffectAudioSource = main.AddComponent<AudioSource>();
        audio.mLoadingAudioSource = main.AddComponent<AudioSource>();
        mLevelManager.mBackgroundColorManager = main.AddComponent<BackgroundColorManager>();
        mLevelManager.mAdvertisementManager = main.AddComponent<AdvertisementManager>();

        mButtons = mLevelManager.mButtonController = add<ButtonController>("Buttons");
        mButtons.mLevelManager = mLevelManager;
        // A plain object that stays active, so the main menu is on screen at start.
        mButtons.mMainMenuCanvas = new GameObject("Main Menu Canvas");
        // The failed and refresh canvases start hidden; play only accepts retry, yes and no while
        // they are shown.
        mButtons.mGameoverFailedCanvas = add<Canvas>("Gameover Failed Canvas", null, false).gameObject;
        mButtons.mRefreshPopupCanvas = add<Canvas>("Refresh Popup Canvas", null, false).gameObject;
        mPopup = mLevelManager.mPopupController = add<PopupController>("Popup");
        // Parented under the popup, and shown checks activeInHierarchy, so the canvas counts as
        // visible only if the popup object is active too.
        mPopup.mPopupCanvas = add<Canvas>("Popup Canvas", mPopup.gameObject, false).gameObject;
        mPopup.mPopupText = add<Text>("Popup Text", mPopup.mPopupCanvas);
        mLevelManager.mTapHereCanvasRectTransform = add<Canvas>("Tap Here Canvas", null, false).transform;
        BoardSpawnController spawn = mLevelManager.mBoardSpawnController = add<BoardSpawnController>("Board Spawn");
        TouchController touch = add<TouchController>("Touch");
        touch.mLevelManager = mLevelManager;
        touch.mBoardCamera = mBoardCamera;

        mInput = mLevelManager.mNumberInputCanvasController = add<NumberInputCanvasController>("Input Canvas");
        mInput.mBoardSpawnController = spawn;
        mInput.mAudioManager = audio;
        mInput.mNumberInputCanvasAnimator = add<Animator>("Number Input Panel", mInput.gameObject);
        mInput.mMethodInputCanvasAnimator = add<Animator>("Method Input Panel", mInput.gameObject);
        mInput.mNumberInputCanvasHintButton = add<Button>("Number Hint Key", mInput.gameObject);
        mInput.mMethodInputCanvasHintButton = add<Button>("Method Hint Key", mInput.gameObject);
        mInput.mNumberInputCanvasHintButton.image = mInput.mNumberInputCanvasHintButton.gameObject.AddComponent<Image>();
        mInput.mMethodInputCanvasHintButton.image = mInput.mMethodInputCanvasHintButton.gameObject.AddComponent<Image>();
        mInput.mRewardedAdsController = add<RewardedAdsController>("Rewarded Ads");
        // The ads controller and the input canvas hold references to each other.
        mInput.mRewardedAdsController.mNumberInputCanvasController = mInput;

        mScore = mLevelManager.mScoreCanvasController = add<ScoreCanvasController>("Score Canvas");
        mScore.gameObject.AddComponent<Canvas>();
        mScore.mBoardSpawnController = spawn;
        mScore.mNumberInputCanvasController = mInput;
        mScore.mLevelManager = mLevelManager;
        mScore.mLevelNumber = add<Text>("Level Number", mScore.gameObject);
        mScore.mLevelRankText = add<Text>("Level Rank", mScore.gameObject);
        mScore.mLevelProgressPercentImage = add<Image>("Rank Bar", mScore.gameObject);
        mScore.mLevelProgressPercentImage.rectTransform.sizeDelta = new Vector2(400, 20);
        mScore.mSpark = new GameObject("Spark");

        RankProgressAnimation success = add<RankProgressAnimation>("Gameover Success");
        success.mLevelManager = mLevelManager;
        success.mScoreCanvasController = mScore;
        // Events fire in time order, so the background changes and the rank bar animates before
        // the board is destroyed and the next level loads, 1.7 seconds in; move keeps running
        // frames while this clip plays.
        mLevelManager.mGameoverSuccessAnimator = success.mSuccessAnimator = addClip(success.gameObject.AddComponent<Animator>(), "gameover_success_anim",
            (0.1f, "changeBackgroundColor"), (0.2f, "playFireWorkSound"), (0.3f, "startRankAnimation"),
            (1.5f, "onProgressAnimationComplete"), (1.6f, "destroyCurrentBoard"), (1.7f, "loadNextLevel"));

        mPrefabHolder = new GameObject("Prefabs");
        mPrefabHolder.SetActive(false);
        // Every board copies this template, so each cell gets the collider, Text and Animator that
        // CellConfig reads for its size, its text and show_glow.
        mCellPrefab = add<CellConfig>("Cell", mPrefabHolder);
        mCellPrefab.gameObject.layer = LayerMask.NameToLayer("cell");
        mCellPrefab.gameObject.AddComponent<BoxCollider2D>();
        mCellPrefab.gameObject.AddComponent<Text>();
        mCellPrefab.gameObject.AddComponent<Animator>();
        mInput.mHintEffectPrefab = new GameObject("Hint Effect");
        mInput.mHintEffectPrefab.transform.parent = mPrefabHolder.transform;
        mLevelEntryPrefab = add<LevelLockUnlockController>("Level Entry", mPrefabHolder);
        mLevelEntryPrefab.mLevelLockGameobject = new GameObject("Lock");
        mLevelEntryPrefab.mLevelUnlockGameobejct = new GameObject("Unlock");
        mLevelEntryPrefab.mLevelSelectedGameobejct = new GameObject("Selected");
        mLevelEntryPrefab.mLevelText = add<Text>("Level Text", mLevelEntryPrefab.gameObject);
        // The three views go under the entry so each copy carries them; play and screen tell
        // locked, unlocked and selected entries apart by which one is shown.
        foreach (GameObject view in new[] { mLevelEntryPrefab.mLevelLockGameobject, mLevelEntryPrefab.mLevelUnlockGameobejct, mLevelEntryPrefab.mLevelSelectedGameobejct })
        {
            view.transform.parent = mLevelEntryPrefab.transform;
        }

        GameManager gameManager = add<GameManager>("GameManager", mPrefabHolder);
        // After carriage returns are removed, blank lines separate blocks: the first lists ranks,
        // each later one is a board.
        string[] blocks = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "levels.txt")).Replace("\r", "").Split("\n\n", StringSplitOptions.RemoveEmptyEntries);
        // On each rank line the second word is the rank and the third is levelIndexUpto; the first
        // is skipped, so a line "a B 4" gives rank "B" up to 4.
        gameManager.mRankDataArray = blocks[0].Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split(' '))
            .Select(words => new SerializedRankData { rank = words[1], levelIndexUpto = int.Parse(words[2]) }).ToArray();
        // Boards stay in file order, so level index i is the board from block i + 1; they are
        // built under the inactive holder.
        gameManager.mBoardPrefabs = blocks.Skip(1).Select(block => buildBoard(block.Split('\n', StringSplitOptions.RemoveEmptyEntries), mPrefabHolder).gameObject).ToArray();
        add<Loader>("Loader").gameManager = gameManager.gameObject;
    }

    /// <summary>
    /// A board prefab from rows of cells: a number or + - x / = is fixed, [4] or [+] an input cell
    /// and its answer, . no cell.
    /// </summary>
    public GenerateCells buildBoard(string[] rows, GameObject parent)
    {
        GenerateCells board = add<GenerateCells>("Board", parent);
        board.mCellPrefab = mCellPrefab.gameObject;
        string[][] cells = rows.Select(row => row.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
        board.boardHeightInCellCount = cells.Length;
        // Width comes from the first row, but the loops below read each row's own length.
        board.boardWidthInCellCount = cells[0].Length;
        // Must run after both sizes are set and before mConfigList is read below.
        board.generateNewBoardCells();
        for (int r = 0; r < cells.Length; r++)
        {
            for (int c = 0; c < cells[r].Length; c++)
            {
                CellConfig cell = board.mConfigList[r].mCellInRow[c];
                bool input = cells[r][c].StartsWith("[");
                string symbol = cells[r][c].Trim('[', ']');
                // The index in "+-x/" is the METHOD order: "+" 0, "-" 1, "x" 2, "/" 3.
                int method = "+-x/".IndexOf(symbol);
                // For example "[x]" becomes METHOD_INPUT_EMPTY with value 2, "12" becomes NUMBER
                // with value 12, and "." or "=" fails to parse and gets value 0.
                cell.cellType = symbol == "." ? CellConfig.CELL_TYPE.EMPTY : symbol == "=" ? CellConfig.CELL_TYPE.EQUAL
                    : method >= 0 ? (input ? CellConfig.CELL_TYPE.METHOD_INPUT_EMPTY : CellConfig.CELL_TYPE.METHOD)
                    : (input ? CellConfig.CELL_TYPE.NUMBER_INPUT_EMPTY : CellConfig.CELL_TYPE.NUMBER);
                cell.value = method >= 0 ? method : int.TryParse(symbol, out int number) ? number : 0;
            }
        }
        // Runs only once every cell has its type and value.
        board.applyValuesToCell();
        BoardController controller = board.gameObject.AddComponent<BoardController>();
        controller.mGenerateCells = board;
        // The show clip calls onBoardShowAnimationComplete at 0.1 seconds; the destroy clip calls
        // onBoardDestroyAnimationComplete, which destroys the board, at 0.3.
        controller.mBoardAnimator = addClip(addClip(board.gameObject.AddComponent<Animator>(), "board_show_anim", (0.1f, "onBoardShowAnimationComplete")),
            "board_destroy_anim", (0.3f, "onBoardDestroyAnimationComplete"));
        return board;
    }

    /// <summary>
    /// Depends on mLevelEntryPrefab, which buildGameScene sets.
    /// </summary>
    void buildLevelSelectScene()
    {
        mLevelSelect = add<LevelSelectController>("Level Select");
        mLevelSelect.mLevelCellGameobjectPrefab = mLevelEntryPrefab.gameObject;
        mLevelSelect.mScrollviewContentTransform = new GameObject("Content").transform;
        mLevelSelect.mScrollviewContentTransform.parent = mLevelSelect.transform;
        mLevelSelect.mScrollviewContentTransform.sizeDelta = new Vector2(880, 0);
        mLevelSelect.mGridLayout = mLevelSelect.gameObject.AddComponent<GridLayoutGroup>();
        mLevelSelect.mGridLayout.cellSize = new Vector2(200, 100);
        mLevelSelect.mGridLayout.spacing = new Vector2(20, 20);
        mLevelSelect.mScrollRect = mLevelSelect.gameObject.AddComponent<ScrollRect>();
    }

    CellConfig[][] boardCells()
    {
        BoardController board = mLevelManager.mBoardSpawnController.getBoardController();
        // With no board there are no rows, so screen prints no grid.
        return board == null ? new CellConfig[0][] : board.mGenerateCells.mConfigList.Select(row => row.mCellInRow).ToArray();
    }

    /// <summary>
    /// Uses activeInHierarchy, so an active object under an inactive parent counts as hidden.
    /// </summary>
    static bool shown(GameObject obj) { return obj != null && obj.activeInHierarchy; }

    /// <summary>
    /// Returns whether the control was on screen, and runs the action only then.
    /// </summary>
    static bool click(bool onScreen, Action action)
    {
        if (onScreen) action();
        return onScreen;
    }

    /// <summary>Does what the button or touch does in the scene; false when it is not on the screen.</summary>
    bool play(string[] words)
    {
        // Panel visibility is read from the animators' bools, not from object activity. All three
        // flags are taken before any action runs.
        bool numberPanel = mInput.mNumberInputCanvasAnimator.GetBool("show_number_input");
        bool methodPanel = mInput.mMethodInputCanvasAnimator.GetBool("show_method_input");
        bool gameScreen = !shown(mButtons.mMainMenuCanvas) && mLevelSelect == null;
        // A missing argument becomes "".
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "start": return click(shown(mButtons.mMainMenuCanvas) && mLevelSelect == null, mButtons.onStartButtonClicked);
            case "levels": return click(shown(mButtons.mMainMenuCanvas) && mLevelSelect == null, mButtons.onLevelSelectButtonClicked);
            case "level":
                // Only entries whose unlock view is shown can match, so a locked level's number is
                // refused.
                LevelLockUnlockController entry = mLevelSelect == null ? null : mLevelSelect.mScrollviewContentTransform.Cast<Transform>()
                    .Select(t => t.GetComponent<LevelLockUnlockController>()).FirstOrDefault(e => shown(e.mLevelUnlockGameobejct) && e.mLevelText.text == arg);
                return click(entry != null, () => entry.onLevelClicked());
            case "home": return click(mLevelSelect != null, () => mLevelSelect.onHomeButtonClicked());
            case "close-tutorial": return click(mTutorial != null, () => mTutorial.closeTutorialScene());
            case "tap":
                // Arguments are row then column. The cell's position goes through the board camera
                // to a screen point and is fed to a frame as an ended touch, so the touch handling
                // decides what it hits; the move counts as on screen even if nothing reacts.
                CellConfig cell = boardCells()[int.Parse(arg)][int.Parse(words[2])];
                EngineLoop.runFrame(new Touch { position = mBoardCamera.WorldToScreenPoint(cell.transform.position), phase = TouchPhase.Ended });
                return true;
            // Each key press also goes to LevelManager.onKeyboardButtonClicked, as the keyboard
            // button itself would.
            case "key": return click(numberPanel, () => { mInput.onNumberClicked(int.Parse(arg)); mLevelManager.onKeyboardButtonClicked(); });
            case "clear": return click(numberPanel, () => { mInput.onClearButtonClicked(); mLevelManager.onKeyboardButtonClicked(); });
            case "op":
                Action[] methods = { mInput.onSumButtonClicked, mInput.onSubstractButtonClicked, mInput.onMultiplyButtonClicked, mInput.onDivideButtonClicked };
                // The methods array follows "+-x/", so "x" gives index 2 and
                // onMultiplyButtonClicked. With no argument arg is "", which Contains accepts and
                // IndexOf puts at 0, so it acts as "+".
                return click(methodPanel && "+-x/".Contains(arg), () => { methods["+-x/".IndexOf(arg)](); mLevelManager.onKeyboardButtonClicked(); });
            // If both panels were up, the number panel's save is chosen.
            case "save": return click(numberPanel || methodPanel, numberPanel ? mInput.onSaveNumberInput : mInput.onSaveMethodInput);
            case "hint": return click(numberPanel || methodPanel, mInput.onHintButtonClicked);
            case "undo": return click(gameScreen, mScore.onUndoButtonClicked);
            case "redo": return click(gameScreen, mScore.onRedoButtonClicked);
            case "refresh": return click(gameScreen, mScore.onRefreshButtonClicked);
            case "done": return click(gameScreen, mScore.onDoneButtonClicked);
            case "yes": return click(shown(mButtons.mRefreshPopupCanvas), mLevelManager.onRefreshBoard);
            case "no": return click(shown(mButtons.mRefreshPopupCanvas), mButtons.hideRefreshPopupCanvas);
            case "ok": return click(shown(mPopup.mPopupCanvas), mPopup.closePopup);
            // The failed canvas is hidden after the restart.
            case "retry": return click(shown(mButtons.mGameoverFailedCanvas), () => { mLevelManager.onGameRestarted(); mButtons.mGameoverFailedCanvas.SetActive(false); });
            case "wait":
                // Runs frames until the engine clock passes the start time plus the given seconds.
                for (float time = Time.time + float.Parse(arg); Time.time < time;) EngineLoop.runFrame();
                return true;
        }
        return false;
    }

    /// <summary>Plays one move, runs frames until the clips it started have ended, and returns the screen.</summary>
    public string move(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line, or a move play refuses, yields the not-on-screen note; frames run either
        // way.
        string answer = words.Length > 0 && play(words) ? "" : "(not on the screen: " + line + ")\n";
        // At least 5 frames run, then more while clips play, up to 1000 in all, so a move that
        // starts the success clip returns after it ends.
        for (int frame = 0; frame < 5 || EngineLoop.isPlayingClips && frame < 1000; frame++)
        {
            EngineLoop.runFrame();
        }
        return answer + screen();
    }

    /// <summary>
    /// Lists each visible canvas with the commands it accepts, a status line, any hand hint and the
    /// board grid.
    /// </summary>
    public string screen()
    {
        StringBuilder text = new StringBuilder();
        if (shown(mButtons.mMainMenuCanvas)) text.AppendLine("[main menu] start | levels");
        if (mLevelSelect != null)
        {
            // Locked entries print as "locked", others as their level text, with "*" on the
            // selected one.
            text.AppendLine("[level select] " + string.Join(" ", mLevelSelect.mScrollviewContentTransform.Cast<Transform>().Select(t => t.GetComponent<LevelLockUnlockController>())
                .Select(e => shown(e.mLevelLockGameobject) ? "locked" : e.mLevelText.text + (shown(e.mLevelSelectedGameobejct) ? "*" : ""))) + " | home");
        }
        if (mTutorial != null) text.AppendLine("[tutorial] close-tutorial");
        if (shown(mButtons.mGameoverFailedCanvas)) text.AppendLine("[game over] retry");
        if (shown(mButtons.mRefreshPopupCanvas)) text.AppendLine("[refresh the board?] yes | no");
        if (shown(mPopup.mPopupCanvas)) text.AppendLine("[popup] " + mPopup.mPopupText.text + " | ok");
        // Only the number panel's hint image is checked; both panels use this label.
        string hintKey = mInput.mNumberInputCanvasHintButton.image.color.a < 1 ? "hint (dimmed)" : "hint";
        if (mInput.mNumberInputCanvasAnimator.GetBool("show_number_input")) text.AppendLine("[number panel] 0-9 | clear | save | " + hintKey);
        if (mInput.mMethodInputCanvasAnimator.GetBool("show_method_input")) text.AppendLine("[operator panel] + - x / | save | " + hintKey);
        text.AppendLine("level " + mScore.mLevelNumber.text + " | rank " + mScore.mLevelRankText.text + " | rank bar " + mScore.mLevelProgressPercentImage.transform.localScale.x.ToString("F2")
            + " | background " + Camera.main.backgroundColor + " | " + GameManager.instance.mCurrentGameState);
        CellConfig[][] cells = boardCells();
        // A cell is reported when its screen point lies within 1 of the hand's local position on
        // both x and y.
        Vector3 hand = mLevelManager.mTapHereCanvasRectTransform.localPosition;
        for (int r = 0; r < cells.Length; r++)
        {
            for (int c = 0; c < cells[r].Length; c++)
            {
                Vector3 point = mBoardCamera.WorldToScreenPoint(cells[r][c].transform.position);
                if (shown(mLevelManager.mTapHereCanvasRectTransform.gameObject) && Math.Abs(point.x - hand.x) < 1 && Math.Abs(point.y - hand.y) < 1)
                {
                    text.AppendLine("hand hint at row " + r + " column " + c);
                }
            }
        }
        foreach (CellConfig[] row in cells)
        {
            text.AppendLine(string.Concat(row.Select(cell =>
            {
                // EMPTY cells print blank and input cells with no text print "_". A glowing cell
                // is bracketed, and each cell is padded to 5 characters, so "=" prints as "   ="
                // and a glowing 12 prints as " [12]".
                string value = cell.cellType == CellConfig.CELL_TYPE.EMPTY ? "" : cell.GetComponent<Text>().text == "" ? "_" : cell.GetComponent<Text>().text;
                return (cell.GetComponent<Animator>().GetBool("show_glow") ? "[" + value + "]" : " " + value + " ").PadLeft(5);
            })));
        }
        return text.ToString();
    }
}
