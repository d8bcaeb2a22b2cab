using UnityEngine;
using TMPro;

public class middleText : MonoBehaviour
{
    public TextMeshProUGUI texty; 

    void EndGame(){
        FindObjectOfType<GameManager>().EndGame();
    }
    void CompleteLevel(){
        FindObjectOfType<GameManager>().CompleteLevel();
    }
    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so Invoke is scheduled again on each frame while the state holds, and
        // the EndGame and CompleteLevel guards are what stop it.
        if(FinishMechanism.finish){
            texty.text = "FINISH!";   
            FindObjectOfType<SoundManager>().StopEngineSound();
            Invoke("CompleteLevel", 2f);
        }
        else if(PlayerCollision.engineOff){
            texty.text = "ENGINE OFF!";
            FindObjectOfType<SoundManager>().StopEngineSound();
            Invoke("EndGame", 2f);
        }
        else if(GameManager.restarting){
            texty.text = "RESTARTING!";
        }
        else{
            texty.text = " ";
        }
    }
}
