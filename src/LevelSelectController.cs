/*
 * Fills the level select scroll view with one button per board prefab and unlocks those up to the
 * stored maximum. It then sizes the content to fit the rows and scrolls to the top. The home
 * button unloads build scene 1 and plays the button sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectController : MonoBehaviour
{
    public GameObject mLevelCellGameobjectPrefab;
    public RectTransform mScrollviewContentTransform;
    public GridLayoutGroup mGridLayout;
    public ScrollRect mScrollRect;

    private AudioManager mAudioManager;

    void Start()
    {
        redrawScrollview();
    }

    public void redrawScrollview()
    {
        //Destroy old ones
        foreach (Transform child in mScrollviewContentTransform.transform)
        {
            // Destroy waits until the end of the frame, so the old buttons still exist while new
            // ones are added. The sizing below counts prefabs, not children, so it is unaffected.
            Destroy(child.gameObject);
        }
        //Create new ones
        for(int i=0;i< GameManager.instance.mBoardPrefabs.Length; i++)
        {
            GameObject mClone = Instantiate(mLevelCellGameobjectPrefab, mScrollviewContentTransform, false);
            LevelLockUnlockController mLevelController = mClone.GetComponent<LevelLockUnlockController>();
            // E.g. a stored maximum of 2 unlocks levels 0, 1 and 2 and locks the rest.
            if(i <= GameManager.instance.getMaxLevelUnlocked())
            {
                mLevelController.showUnLockLevel(i);
            }
            else
            {
                mLevelController.showLockLevel();
            }
        }

        setContentRectSize();
        focusToScrollPosition(1.0f);
    }

    void setContentRectSize()
    {
        // Rows are count / columns rounded up. E.g. 12 levels over 4 columns give 3 rows.
        mScrollviewContentTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ((mGridLayout.cellSize.y + mGridLayout.spacing.y) * 
            ((GameManager.instance.mBoardPrefabs.Length + getColumnCount() - 1) / getColumnCount())));
        Debug.Log("Content size " + mScrollviewContentTransform.sizeDelta+", Column "+ getColumnCount());
    }
    /// <summary>
    /// E.g. content width 800 with cell width 180 and spacing 20 gives floor(800 / 200) = 4
    /// columns.
    /// </summary>
    int getColumnCount()
    {
        return Mathf.FloorToInt(mScrollviewContentTransform.rect.width / (mGridLayout.cellSize.x + mGridLayout.spacing.x));
    }

    /// <summary>
    /// 1 is the top of the vertical scroll range and 0 is the bottom.
    /// </summary>
    void focusToScrollPosition(float scrollPos)
    {
        mScrollRect.verticalNormalizedPosition = scrollPos;
    }

    public void onHomeButtonClicked()
    {
        SceneManager.UnloadSceneAsync(1);
        if(mAudioManager == null)
        {
            mAudioManager = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioManager>();
        }
        mAudioManager.playButtonAudio();
    }
}
