/*
 * Every frame, writes the remaining checkpoint count to a label, blanks the label once the finish
 * flag is set, and shows an error text if the count drops below zero.
 */
using UnityEngine;
using TMPro;

public class Checkpoints : MonoBehaviour
{
    public TextMeshProUGUI checkpointNum;
    void Update()
    {
        if(CheckpointMechanism.unhitcheckpoints >= 0 && !FinishMechanism.finish){
            checkpointNum.text = "Checkpoints: " + CheckpointMechanism.unhitcheckpoints;
        }
        else if(FinishMechanism.finish){
            checkpointNum.text = " ";
        }
        else{
            checkpointNum.text = "Error!";
        }
    }
}
