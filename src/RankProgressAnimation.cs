/*
 * Animates the rank progress bar from the current level's fraction to the next level's over
 * progressAnimationTime seconds. Reaching a new rank counts as a full bar and plays an upgrade
 * animation and sound. The remaining methods forward to LevelManager and its audio and background
 * managers.
 */
using UnityEngine;

public class RankProgressAnimation : MonoBehaviour
{
    public LevelManager mLevelManager;
    public ScoreCanvasController mScoreCanvasController;
    public float progressAnimationTime = 1.0f;
    private float animationStopPerct = 1.0f;
    private float time;
    private bool showProgressAnimation;
    private float animationStartPerct;
    public Animator mSuccessAnimator;

    void Start()
    {
        
    }
    void Update()
    {
        if(showProgressAnimation == true)
        {
            time = time + Time.deltaTime;
            float perct = time / progressAnimationTime;
            // Mathf.Lerp clamps its fraction to 0..1, so the frame where perct passes 1 lands
            // exactly on the stop value before the animation ends.
            float newPerct = Mathf.Lerp(animationStartPerct, animationStopPerct, perct);
            mScoreCanvasController.updateLevelRankProgress(newPerct);
            if(perct > 1f)
            {
                showProgressAnimation = false;
            }
        }
    }

    public void startRankAnimation()
    {
        time = 0;
        showProgressAnimation = true;
        animationStartPerct = GameManager.instance.getRankPercentage(GameManager.instance.getCurrentLevel());
        animationStopPerct = GameManager.instance.getRankPercentage(GameManager.instance.getCurrentLevel()+1);
        // A next-level fraction of 0 means a new band starts, or the level is past every band, so
        // the bar fills to 1 and the upgrade plays. E.g. with bands ending at 10 and 20, level 9
        // animates 0.9 to 1 with the upgrade, and level 5 animates 0.5 to 0.6.
        animationStopPerct = animationStopPerct == 0 ? 1 : animationStopPerct;
        mLevelManager.mAudioManager.playLoadingAudio();
        mSuccessAnimator.SetBool("show_rank_upgrade_anim", (animationStopPerct == 1 ? true : false));

    }
    public void onProgressAnimationComplete()
    {
        // Shows the rank for one past the stored current level.
        string rank = GameManager.instance.getRankText(GameManager.instance.getCurrentLevel() + 1);
        mScoreCanvasController.updateLevelRankText(rank);
        mLevelManager.mAudioManager.stopLoadingAudio();
        if (animationStopPerct == 1)
        {
            mLevelManager.mAudioManager.playRankUpgradeAudio();
        }
    }
    public void loadNextLevel()
    {
        mLevelManager.loadNextLevel();
    }
    public void playFireWorkSound()
    {
        mLevelManager.mAudioManager.playFireWorkAudio();
    }
    public void destroyCurrentBoard()
    {
        mLevelManager.destroyCurrentBoard();
    }
    public void changeBackgroundColor()
    {
        mLevelManager.mBackgroundColorManager.setCurrentColorToBlack();
    }
}
