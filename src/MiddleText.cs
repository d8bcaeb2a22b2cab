using UnityEngine;
using TMPro;

public class middleText : MonoBehaviour
{
    public TextMeshProUGUI texty; 

    void Help(){
        FindObjectOfType<GameManager>().EndGame();
    }
    void Belp(){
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
            Invoke("Belp", 2f);
        }
        else if(PlayerCollision.engineOff){
            texty.text = "ENGINE OFF!";
            FindObjectOfType<SoundManager>().StopEngineSound();
            Invoke("Help", 2f);
        }
        else if(GameManager.restarting){
            texty.text = "RESTARTING!";
        }
        else{
            texty.text = " ";
        }
    }
}
