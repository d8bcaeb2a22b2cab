/*
 * Controls the level flow. Start clears the static flags that other scripts read. EndGame reloads
 * the current scene two seconds after a failure, CompleteLevel shows the completion panel and then
 * loads the next scene by build index, and Escape resets the flags and loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static bool restarting;
    public GameObject completeLevelUI;
    bool levelCompleted;
    // Start is called before the first frame update
    void Start()
    {
        restarting = false;
        PlayerCollision.engineOff = false;
        FinishMechanism.finish = false;
    }

    public void EndGame(){
        // Ignored while a restart is pending or after the finish, so repeated calls from every
        // frame schedule only one Restart.
        if(!restarting && !FinishMechanism.finish){
            restarting = true;
            Debug.Log("GAME OVER");
            Invoke("Restart", 2f);
        }
    }

    public void CompleteLevel(){
        // As in EndGame, the guard stops the calls made every frame after the finish from
        // scheduling more than one NextLevel.
        if(!levelCompleted){
            levelCompleted = true;
            completeLevelUI.SetActive(true);
            Invoke("NextLevel", 2f);
        }
    }

    public void NextLevel(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    void Restart(){
        restarting = false;
        PlayerCollision.engineOff = false; 
        FinishMechanism.finish = false;
        // The count is zeroed before the reload because each checkpoint's Start adds itself to the
        // count again.
        CheckpointMechanism.unhitcheckpoints = 0;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Escape(){
        restarting = false;
        PlayerCollision.engineOff = false; 
        FinishMechanism.finish = false;
        CheckpointMechanism.unhitcheckpoints = 0;
        SceneManager.LoadScene(0);
    }
}
