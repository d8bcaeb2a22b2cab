using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class EndTimeScript : MonoBehaviour
{
    public TextMeshProUGUI EndTime;
    private float x;
    void Start()
    {
        x = TimerScript.GetScoreTime();
        // Seconds shown as hours, minutes, seconds and milliseconds, for example 75.5 gives
        // 00:01:15:500.
        System.TimeSpan t = System.TimeSpan.FromSeconds(x);
        EndTime.text = "Your time:\n" + t.ToString(@"hh\:mm\:ss\:fff");
    }
}
