/*
 * Shows the signed-in player's best time from their local save when the scene starts, formatted as
 * hours:minutes:seconds:milliseconds, or a placeholder when no name is known or the stored record
 * is -1.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class BestTimeScript : MonoBehaviour
{
    public TextMeshProUGUI BestTime;
    private float recordTime;
    void Start()
    {
        string name = FindObjectOfType<PlayfabManager>().GetPlayerName();
        if(name != null){
            recordTime = SaveSystem.LoadPlayer(name).recordTime;
            if(recordTime != -1f){
                System.TimeSpan t = System.TimeSpan.FromSeconds(recordTime);
                BestTime.text = "Your best time:\n" + t.ToString(@"hh\:mm\:ss\:fff");
                return;
            }
        }
        BestTime.text = "No time recorded yet";
    }
}
