/*
 * Holds one persistent game-wide object that other scripts reach through the static instance.
 * Awake keeps the first copy alive across scene loads and destroys any later copy. It caches the
 * visible world size of the tagged main camera and wraps PlayerPrefs so the tutorial,
 * unlocked-level and current-level values survive restarts. It also maps a level index onto rank
 * bands from mRankDataArray, each band ending just before its levelIndexUpto. The level scripts
 * write mCurrentGameState directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private Camera mMainCamera;
    /// <summary>
    /// Set by the first GameManager to wake, so every reader sees that first object.
    /// </summary>
    static public GameManager instance = null;
    public enum STATE
    {
        MAIN_MENU, RUNNING, GAME_OVER, PAUSED
    }
    public STATE mCurrentGameState;
    /// <summary>
    /// -1 means not yet computed. The matching getter fills it on first call and returns the cached
    /// value after that, without looking at the camera again.
    /// </summary>
    private float mScreenWidth = -1;
    private float mScreenHeight = -1;
    public string HIGHSCORE_KEY = "highscore";
    public string ADS_REMOVAL_PURCHASED = "has_purchased_ads_removal";
    public string TUTORIAL_SHOWN = "tutorial_shown";
    public string LEVEL_UNLOCKED = "level_unlocked";
    public string CURRENT_LEVEL = "current_level";
    public string FACEBOOK_URL = "https://www.facebook.com/examplegamestudio/";
    public string moreGamesUrl = "https://itunes.apple.com/us/developer/example-developer/id0000000000";
    public string moreGamesUrlAndroid = "https://play.google.com/store/apps/developer?id=ExampleGameStudio";
    public string iosAppUrl = string.Empty;
    public string androidAppUrl = string.Empty;
    public float minimumAdsInterval = 180; // In seconds

    private bool hasPurchasedAdRemoval;
    public GameObject[] mBoardPrefabs;
    public SerializedRankData[] mRankDataArray;

    private void Awake()
    {
        //if not, set instance to this
        if (instance == null)
        {
            instance = this;
        }
        //If instance already exists and it's not this:
        else if (instance != this)
        {

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy(gameObject);
        }

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);

       
    }

    /// <summary>
    /// Uses twice the orthographic half-height times the aspect ratio. E.g. orthographicSize 5 and
    /// aspect 0.5625 give 10 * 0.5625 = 5.625 units. The height getter is the same without the
    /// aspect factor.
    /// </summary>
    public float getScreenWidth()
    {
        if (mScreenWidth == -1f)
        {
            mMainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            mScreenWidth = mMainCamera.orthographicSize * 2.0f * mMainCamera.aspect;
            print("get screen width = " + mScreenWidth);
        }
        return mScreenWidth;
    }
    public float getScreenHeight()
    {
        if (mScreenHeight == -1)
        {
            mMainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            mScreenHeight = mMainCamera.orthographicSize * 2.0f;
            print("get screen height = " + mScreenHeight);
        }
        return mScreenHeight;
    }
    /// <summary>
    /// Keeps the flag in memory and writes it to PlayerPrefs as 1 or 0. hasPurchaseAdRemoval reads
    /// only the in-memory field.
    /// </summary>
    public void setHasPurchaseAdRemoval(bool purchased)
    {
        hasPurchasedAdRemoval = purchased;
        PlayerPrefs.SetInt(instance.ADS_REMOVAL_PURCHASED, (purchased == true ? 1 : 0));
    }
    public bool hasPurchaseAdRemoval()
    {
        return hasPurchasedAdRemoval;
    }
    /// <summary>
    /// Any stored value other than 0 counts as shown. A missing key defaults to 0, which means not
    /// shown.
    /// </summary>
    public bool hasShownTutorial()
    {
        return (PlayerPrefs.GetInt(instance.TUTORIAL_SHOWN, 0) == 0 ? false : true);
    }
    public void setHasShownTutorial()
    {
        PlayerPrefs.SetInt(instance.TUTORIAL_SHOWN, 1);
    }
    /// <summary>
    /// Defaults to 0, which the level select treats as only the first level unlocked.
    /// </summary>
    public int getMaxLevelUnlocked()
    {
        return PlayerPrefs.GetInt(LEVEL_UNLOCKED, 0);
    }
    public void setMaxLevelUnlocked(int level)
    {
        PlayerPrefs.SetInt(LEVEL_UNLOCKED, level);
    }
    public int getCurrentLevel()
    {
        return PlayerPrefs.GetInt(instance.CURRENT_LEVEL,0);
    }
    public void setCurrentLevel(int level)
    {
        PlayerPrefs.SetInt(instance.CURRENT_LEVEL, level);
    }

    /// <summary>
    /// Counts how many rank entries are passed before one whose band holds levelIndex. E.g. with
    /// levelIndexUpto 10 and 20, level 15 fails the first entry (15 &lt; 10 is false), index
    /// becomes 1, then the second entry matches. A level past every band returns the array length.
    /// </summary>
    public int getRankIndex(int levelIndex)
    {
        int index = 0;
        foreach (SerializedRankData rank in mRankDataArray)
        {
            if (levelIndex >= index && levelIndex < rank.levelIndexUpto)
            {
                break;
            }
            index = index + 1;
        }
        Debug.Log("Rank index "+index);
        return index;
    }
    /// <summary>
    /// index carries the previous band's upper bound as the lower bound. E.g. bands ending at 10
    /// and 20, level 15: the first band fails, index becomes 10, then (15 - 10) / (20 - 10) = 0.5.
    /// A band's first level gives 0, and so does a level past every band.
    /// </summary>
    public float getRankPercentage(int levelIndex)
    {
        int index = 0;
        float perct = 0;
        foreach (SerializedRankData rank in mRankDataArray)
        {
            if (levelIndex >= index && levelIndex < rank.levelIndexUpto)
            {
                perct = (float)(levelIndex - index) / (rank.levelIndexUpto - index);
                break;
            }
            else{
                index = rank.levelIndexUpto;
            }
        }
        Debug.Log("Level percentage " + perct);
        return perct;
    }
    /// <summary>
    /// Walks the same bands as getRankPercentage and returns the first matching band's name. Past
    /// the last band, or with an empty array, it returns an empty string.
    /// </summary>
    public string getRankText(int levelIndex)
    {
        int index = 0;
        foreach (SerializedRankData rank in mRankDataArray)
        {
            if (levelIndex >= index && levelIndex < rank.levelIndexUpto)
            {
                return rank.rank;
            }
            else
            {
                index = rank.levelIndexUpto;
            }
        }
        return "";
    }
}
