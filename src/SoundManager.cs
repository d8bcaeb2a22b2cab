/*
 * Plays the game's sound effects. PlayEngineSound plays the start clip and schedules the loop clip
 * five seconds later. The engineOn flag skips that scheduled loop if StopEngineSound has run in
 * between, and StopEngineSound also stops the start and loop clips before playing the stop clip.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource boostSound;
    public AudioSource hitSound;
    public AudioSource finishSound;
    public AudioSource checkSound;
    public AudioSource engineStartSound;
    public AudioSource engineLoopSound;
    public AudioSource engineStopSound;
    bool engineOn;
    public void PlayEngineSound(){
        engineOn = true;
        engineStopSound.Stop();
        engineStartSound.Play();
        Invoke("PlayEngineLoopSound", 5f);
    }
    public void PlayEngineLoopSound(){
        if(engineOn){
            engineLoopSound.Play();
        }
    }
    public void StopEngineSound(){
        engineOn = false;
        engineStartSound.Stop();
        engineLoopSound.Stop();
        engineStopSound.Play();
    }
    public void PlayBoostSound(){
        boostSound.Play();
    }
    public void PlayHitSound(){
        hitSound.Play();
    }
    public void PlayCheckSound(){
        checkSound.Play();
    }
    public void PlayFinishSound(){
        finishSound.Play();
    }
}
