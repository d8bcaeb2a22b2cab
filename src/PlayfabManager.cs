/*
 * Wraps the PlayFab client calls for sign-up, login and the leaderboard. Registration creates the
 * account and then sets its display name. Both that step and login store the display name in
 * playername and create a local save with record -1 when none exists. Errors go to
 * MainMenuScript's labels. SendLeaderboard uploads a time as int.MaxValue minus milliseconds, and
 * OnLeaderboardGet reverses that for up to ten rows.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;

public class PlayfabManager : MonoBehaviour
{
    public GameObject rowPrefab;
    public Transform rowsParent;

    /// <summary>
    /// Static, so the name outlasts scene loads; it stays null until a login or registration
    /// succeeds, and BestTimeScript and EndMenuScript check for that.
    /// </summary>
    static string playername;

    void Start() {
        Debug.Log("Playfab active");
    }
    public void Register(string name, string mail, string pass) {
 
        Debug.Log("Player: " + name + " " + mail);
 
        var request = new RegisterPlayFabUserRequest();
        request.Username = name;
        request.Password = pass; 
        request.Email = mail;
        request.InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {
 
         GetPlayerProfile = true
 
        };
 
        PlayFabClientAPI.RegisterPlayFabUser(request, OnRegisterSuccess, OnRegisterError);
    }

    void OnRegisterSuccess(RegisterPlayFabUserResult result){
        // Registration sets only the username, so the display name that login and the leaderboard
        // read is set in a second call.
        SubmitNameButton(result.Username);
    }

    void OnRegisterError(PlayFabError error) {
        Debug.LogError(error.ToString());
        FindObjectOfType<MainMenuScript>().ErrorSignupText(error.ErrorMessage);
    }
 
    public void Login(string mail, string pass) {
 
        var request = new LoginWithEmailAddressRequest();
        request.Email = mail;
        request.Password = pass;
        // The profile is requested so that OnLoginSuccess can read PlayerProfile.DisplayName.
        request.InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {
 
            GetPlayerProfile = true
 
        };
        PlayFabClientAPI.LoginWithEmailAddress(request, OnLoginSuccess, OnLoginError);
    }

    void OnLoginSuccess(LoginResult result){
        Debug.Log("Successful login");
        FindObjectOfType<MainMenuScript>().StartLoginToMenu();
        MainMenuScript.loggedin = true;
        playername = result.InfoResultPayload.PlayerProfile.DisplayName;
        // The first login on this device creates a save with -1, which means no record yet.
        if(SaveSystem.LoadPlayer(result.InfoResultPayload.PlayerProfile.DisplayName) == null){
            SaveSystem.SavePlayer(-1f, result.InfoResultPayload.PlayerProfile.DisplayName);
            Debug.Log("Player: " + result.InfoResultPayload.PlayerProfile.DisplayName + "saved");
        }
        else{
            Debug.Log("Save file for " + result.InfoResultPayload.PlayerProfile.DisplayName + " exists");
            SaveSystem.LoadPlayer(result.InfoResultPayload.PlayerProfile.DisplayName);
        }
    }

    public void SubmitNameButton(string s){
        var request = new UpdateUserTitleDisplayNameRequest {
            DisplayName = s,
        };
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnDisplayNameUpdate, OnDisplayNameUpdateError);
    }
 
    void OnDisplayNameUpdate(UpdateUserTitleDisplayNameResult result) {
        Debug.Log("Updated display name!");
        FindObjectOfType<MainMenuScript>().StartSignUpToMenu();
        Debug.Log("Successful Register");
        MainMenuScript.loggedin = true;
        playername = result.DisplayName;
        if(SaveSystem.LoadPlayer(result.DisplayName) == null){
            SaveSystem.SavePlayer(-1f, result.DisplayName);
            Debug.Log("Player: " + result.DisplayName + "saved");
        }
        else{
            Debug.Log("Save file for " + result.DisplayName + " exists");
            PlayerData pd = SaveSystem.LoadPlayer(result.DisplayName);
            Debug.Log("Player: " + pd.name + " Record:" + pd.recordTime);
        }
    }
 
    void OnDisplayNameUpdateError(PlayFabError error) {
        Debug.LogError(error.ToString());
        FindObjectOfType<MainMenuScript>().ErrorSignupText(error.ErrorMessage);
    }

    void OnLoginError(PlayFabError error) {
        Debug.LogError("Error while login");
        FindObjectOfType<MainMenuScript>().ErrorLoginText(error.ErrorMessage);
    }
    void OnError(PlayFabError error) {
        Debug.LogError("Error");
    }

    public void SendLeaderboard() {
        float time = TimerScript.GetScoreTime();
        PlayerData pd = SaveSystem.LoadPlayer(GetPlayerName());
        // Uses the saved record instead of the run time when the record is lower or the run time
        // is 0, unless the record is -1. For example, a saved 70.5 and a run of 80.25 send 70.5; a
        // saved -1 and a run of 0 send 0, which the next check skips.
        if(pd.recordTime < time || time == 0)
        {
            if(pd.recordTime != -1){
                time = pd.recordTime;
            }
        }
        // Converts seconds to whole milliseconds, dropping the remainder, so 65.5 becomes 65500.
        int leaderboardTime = (int)(time * 1000);
        if(leaderboardTime > 0)
        {
            // A shorter time gives a larger value: 65500 ms is stored as 2147418147.
            var request = new UpdatePlayerStatisticsRequest{
                Statistics = new List<StatisticUpdate>{
                new StatisticUpdate{StatisticName = "BestTimeV2", Value = int.MaxValue- leaderboardTime},
                }
            };
            PlayFabClientAPI.UpdatePlayerStatistics(request, OnLeaderboardUpdate, OnLeaderboardError);
        }
    }

    void OnLeaderboardUpdate(UpdatePlayerStatisticsResult result) {
        Debug.Log("Succesfull leaderboard sent");
    }
    void OnLeaderboardError(PlayFabError err) {
        Debug.LogError("Unsuccesfull leaderboard send");
    }
    public void GetLeaderboard(){
        var request = new GetLeaderboardRequest {
        StatisticName = "BestTimeV2",
        StartPosition = 0,
        MaxResultsCount = 10,
        };
        PlayFabClientAPI.GetLeaderboard(request, OnLeaderboardGet, OnLeaderboardGetError);
    }
    void OnLeaderboardGet(GetLeaderboardResult result) {
        // Removes the rows from the previous fetch before adding new ones.
        foreach(Transform t in rowsParent){
            Destroy(t.gameObject);
        }
        foreach(var r in result.Leaderboard){
            Debug.Log((r.Position).ToString() + " " + r.PlayFabId + " " + (r.StatValue).ToString());
            // The row prefab needs at least three TMP_Text children, used in order as rank, name
            // and time.
            TMP_Text[] texties = Instantiate(rowPrefab, rowsParent).GetComponentsInChildren<TMP_Text>();
            texties[0].text = (r.Position+1).ToString();
            texties[1].text = r.DisplayName;
            // Reverses SendLeaderboard's encoding: 2147418147 gives 65500 ms, shown as
            // 00:01:05:500.
            System.TimeSpan t = System.TimeSpan.FromSeconds((int.MaxValue - r.StatValue)/1000f);
            texties[2].text = t.ToString(@"hh\:mm\:ss\:fff");
        }
    }
    void OnLeaderboardGetError(PlayFabError err) {
        Debug.LogError("Unsuccesfull leaderboard get");
    }

    public void ReloadOnlineStats(){
        SendLeaderboard();
    }
    public string GetPlayerName(){
        return playername;
    }
}
