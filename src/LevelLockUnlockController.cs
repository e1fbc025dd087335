/*
 * Drives one level button in the level select grid. It shows a locked or an unlocked face and
 * marks the currently chosen level. On click it stores that level, unloads the select scene and
 * starts play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelLockUnlockController : MonoBehaviour
{
    public GameObject mLevelLockGameobject;
    public GameObject mLevelUnlockGameobejct;
    public GameObject mLevelSelectedGameobejct;
    public Text mLevelText;

    private int levelIndex;
    private GameManager.STATE mState;

    void Start()
    {
        // Records the state in effect before forcing PAUSED.
        mState = GameManager.instance.mCurrentGameState;
        GameManager.instance.mCurrentGameState = GameManager.STATE.PAUSED;
    }

    public void showLockLevel()
    {
        mLevelLockGameobject.SetActive(true);
        mLevelUnlockGameobejct.SetActive(false);
        mLevelSelectedGameobejct.SetActive(false);
    }
    public void showUnLockLevel(int level)
    {
        mLevelLockGameobject.SetActive(false);
        mLevelUnlockGameobejct.SetActive(true);
        mLevelSelectedGameobejct.SetActive(GameManager.instance.getCurrentLevel() == level ? true : false);

        // Level indices start at 0 but are shown from 1, so index 0 displays 1.
        mLevelText.text = (level + 1).ToString();
        levelIndex = level;
    }
    public void onLevelClicked()
    {
        // Stored first, so anything that reads getCurrentLevel afterwards sees the picked level.
        GameManager.instance.setCurrentLevel(levelIndex);
        unloadLevel();
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioManager>().playButtonAudio();
        LevelManager mLevelManager = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelManager>();
        if(mLevelManager != null)
        {
            mLevelManager.mButtonController.onStartButtonClicked();
        }
        Debug.Log("Selected level: " + GameManager.instance.getCurrentLevel());
    }

    void unloadLevel()
    {
        SceneManager.UnloadSceneAsync(1);
    }
}
