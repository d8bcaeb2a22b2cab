/*
 * A finish-line trigger that sets the static finish flag and plays the finish sound only when no
 * checkpoints remain; with checkpoints left, it only logs a reminder.
 */
using UnityEngine;

public class FinishMechanism : MonoBehaviour
{
    public static bool finish;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider obj){
        if(obj.gameObject.tag == "Player" && CheckpointMechanism.unhitcheckpoints == 0){
            Debug.Log("FINISH");
            finish = true;
            FindObjectOfType<SoundManager>().PlayFinishSound();
        }
        if(obj.gameObject.tag == "Player" && CheckpointMechanism.unhitcheckpoints > 0){
            Debug.Log("COLLECT ALL CHECKPOINTS");
        }
    }
}
