/*
 * Pauses the game while the tutorial scene is open and restores the previous game state when this
 * object is destroyed. Closing unloads the scene at build index 2, marks the tutorial as shown and
 * plays the button sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {
    private AudioManager mAudioManager;
    private GameManager.STATE mState;
    // Use this for initialization
    void Start () {
        mAudioManager = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioManager>();
        mState = GameManager.instance.mCurrentGameState;
        GameManager.instance.mCurrentGameState = GameManager.STATE.PAUSED;
	}

   
    void OnDestroy() {
        GameManager.instance.mCurrentGameState = mState;
    }

    public void closeTutorialScene() {
        SceneManager.UnloadSceneAsync(2);
        GameManager.instance.setHasShownTutorial();
        // Looked up again here in case Start left it unset.
        if (mAudioManager == null)
        {
            mAudioManager = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioManager>();
        }
        mAudioManager.playButtonAudio();
    }
}
