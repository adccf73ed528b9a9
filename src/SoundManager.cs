/*
 * Gives each clip field its own play method, and all of them go through Play. Play uses
 * PlayOneShot, so a new effect sounds over any still playing instead of cutting it off.
 */
using UnityEngine;

/// <summary>
/// Plays each sound effect of the game through the object's AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioClip sfxMove;
    public AudioClip sfxPlayerAttack;
    public AudioClip sfxWin;
    public AudioClip sfxLose;
    public AudioClip sfxCarExplosion;
    public AudioClip sfxZombieBit;
    public AudioClip sfxGaiBoss;
    public AudioClip sfxBreakBox;
    public AudioClip sfxCrane;

    public void PlaySFXMove() { Play(sfxMove); }
    public void PlaySFXPlayerAttack() { Play(sfxPlayerAttack); }
    public void PlaySFXWin() { Play(sfxWin); }
    public void PlaySFXLose() { Play(sfxLose); }
    public void PlaySFXCarExplosion() { Play(sfxCarExplosion); }
    public void PlaySFXZombieBit() { Play(sfxZombieBit); }
    public void PlaySFXGaiBoss() { Play(sfxGaiBoss); }
    public void PlaySFXBreakBox() { Play(sfxBreakBox); }
    public void PlaySFXCrane() { Play(sfxCrane); }

    void Play(AudioClip clip)
    {
        // The AudioSource is looked up on every call, on this same object.
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
