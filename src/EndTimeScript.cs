/*
 * Shows the last run's time from TimerScript on Start; for example, 65.5 seconds appears as
 * 00:01:05:500.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class EndTimeScript : MonoBehaviour
{
    public TextMeshProUGUI EndTime;
    void Start()
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(TimerScript.GetScoreTime());
        EndTime.text = "Your time:\n" + t.ToString(@"hh\:mm\:ss\:fff");
    }
}
