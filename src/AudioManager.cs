/*
 * Plays sound effects as one-shots on the effect source and the loading loop on a separate source,
 * so stopping the loop leaves effects playing. Each public play method passes a name to
 * playEffect, which makes a new clip and fires it, while playLoadingAudio puts its clip on the
 * loading source and keeps it until stopLoadingAudio.
 */
using UnityEngine;

/// <summary>
/// The game's sounds, on the main camera; each clip is a blank one named for its use.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource mEffectAudioSource;
    public AudioSource mLoadingAudioSource;

    void playEffect(string clipName)
    {
        // A new clip is created on every call: one sample, one channel, 44100 Hz, not streamed,
        // named by the caller.
        mEffectAudioSource.PlayOneShot(AudioClip.Create(clipName, 1, 1, 44100, false));
    }

    public void playButtonAudio() { playEffect("button"); }
    public void playSolveSuccessAudio() { playEffect("solve_success"); }
    public void playSolveFailedAudio() { playEffect("solve_failed"); }
    public void playBoardBuildAudio() { playEffect("board_build"); }
    public void playCellClickAudio() { playEffect("cell_click"); }
    public void playKeyboardClickAudio() { playEffect("keyboard_click"); }
    public void playPopupOpenAudio() { playEffect("popup_open"); }
    public void playHintAudio() { playEffect("hint"); }
    public void playRankUpgradeAudio() { playEffect("rank_upgrade"); }
    public void playFireWorkAudio() { playEffect("firework"); }

    /// <summary>Loops until stopLoadingAudio.</summary>
    public void playLoadingAudio()
    {
        mLoadingAudioSource.clip = AudioClip.Create("loading", 1, 1, 44100, false);
        mLoadingAudioSource.loop = true;
        mLoadingAudioSource.Play();
    }
    public void stopLoadingAudio()
    {
        mLoadingAudioSource.Stop();
    }
}
