/*
 * Runs the end screen. On Start it compares the finished run's time with the player's saved record
 * and saves the run when it is better. It then sends the best time to the online leaderboard.
 * Buttons restart Level01, quit, or switch between the main and highscore panels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndMenuScript : MonoBehaviour
{
    public GameObject MainMenuUI;
    public GameObject HighscoreMenuUI;
    private PlayerData playerdata;
    public void Startovanje(){
        Debug.Log("START");
        TimerScript.ResetTime();
        SceneManager.LoadScene("Level01");
    }

    void Start(){
        float time = TimerScript.GetScoreTime();
        string name = FindObjectOfType<PlayfabManager>().GetPlayerName();
        if(name != null){
            playerdata = SaveSystem.LoadPlayer(name);
            // A record of -1 means none is stored yet, so any positive time replaces it, and a
            // time of 0 is never saved.
            if(playerdata.recordTime > time || playerdata.recordTime == -1f){
                if(time > 0)
                {
                    SaveSystem.SavePlayer(time, playerdata.name);
                }
            }
            FindObjectOfType<PlayfabManager>().SendLeaderboard();
        }
    }

    public void Izlazenje(){
        Debug.Log("QUIT");
        Application.Quit();
    }

    public void MenuToHighscore(){
        MainMenuUI.SetActive(false);
        HighscoreMenuUI.SetActive(true);
        FindObjectOfType<PlayfabManager>().GetLeaderboard();
    }

    public void HighscoreToMenu(){
        HighscoreMenuUI.SetActive(false);
        MainMenuUI.SetActive(true);
    }
}
