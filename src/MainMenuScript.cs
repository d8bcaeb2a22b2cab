/*
 * Drives the main menu panels and the sign-up and login forms. The input fields call the
 * ReadString methods, which copy text into playername, playermail and playerpass and turn the
 * field white or red. CallRegister and CallLogin check those fields and pass them to
 * PlayfabManager, whose callbacks report errors back through ErrorSignupText and ErrorLoginText.
 * The static loggedin flag, set by PlayfabManager on success, decides on Start whether the main
 * menu or the sign-up panel opens, and switching between the start panels clears all three fields.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
    public GameObject StartSignUpMenuUI;
    public GameObject StartLoginMenuUI;
    public GameObject MainMenuUI;
    public GameObject ControlsMenuUI;
    public GameObject HighscoreMenuUI;
    public TMP_Text ErrSignupText;
    public TMP_Text ErrLoginText;
    public TMP_InputField InputFieldName;
    public TMP_InputField InputFieldMail;
    public TMP_InputField InputFieldPass;
    public TMP_InputField InputLoginFieldMail;
    public TMP_InputField InputLoginFieldPass;
    PlayerData playerdata;
    string playername;
    string playermail;
    string playerpass;
    /// <summary>
    /// Static, so it outlasts scene loads and a return to this menu skips the sign-up panel.
    /// </summary>
    public static bool loggedin;
    void Start(){
        if(loggedin){
            MainMenuUI.SetActive(true);
        }
        else{
            StartSignUpMenuUI.SetActive(true);
        }
    }

    /// <summary>
    /// PlayfabManager also calls this to show the server's error message when a sign-up fails.
    /// </summary>
    public void ErrorSignupText(string s){
        ErrSignupText.text = s;
    }
    public void ErrorLoginText(string s){
        ErrLoginText.text = s;
    }

    public void Startovanje(){
        Debug.Log("START");
        TimerScript.ResetTime();
        SceneManager.LoadScene("Level01");
    }
    public void CallLogin(){
        // Login accepts any mail that is not empty; the password is empty here unless
        // ReadStringLoginInputPass saw at least 8 characters.
        if(playermail == null || playermail.Length < 1){
            ErrorLoginText("Invalid Mail");
            InputLoginFieldMail.image.color = Color.red;
        }else if(playerpass == null || playerpass.Length < 1){
            ErrorLoginText("Invalid Password");
            InputLoginFieldPass.image.color = Color.red;
        }else{
            FindObjectOfType<PlayfabManager>().Login(playermail, playerpass);
        }
    }
 
    public void CallRegister(){
        Debug.Log("Player: " + playername + " " + playermail);
        // The checks run in order and only the first failing field is reported and turned red. The
        // name needs 4 characters and the password 8, the same limits as ReadStringInputName and
        // ReadStringInputPass; the mail's minimum of 3 is checked only here.
        if(playername == null || playername.Length < 4){
            ErrorSignupText("Invalid Name");
            InputFieldName.image.color = Color.red;
            
        }else if(playermail == null || playermail.Length < 3){
            ErrorSignupText("Invalid Mail");
            InputFieldMail.image.color = Color.red;
            
        }else if(playerpass == null || playerpass.Length < 8){
            ErrorSignupText("Invalid Password");
            InputFieldPass.image.color = Color.red;
            
        }else{
            FindObjectOfType<PlayfabManager>().Register(playername, playermail, playerpass);
        }
    }

    public void Izlazenje(){
        Debug.Log("QUIT");
        Application.Quit();
    }
 
    public void ReadStringInputName(){
        // The length must be above 3, so "abcd" passes while "abc" clears playername to empty,
        // which CallRegister then rejects.
        if(InputFieldName.text.Length > 3){
            playername = InputFieldName.text;
            Debug.Log("Name OK " + playername);
            InputFieldName.image.color = Color.white;
        }
        else{
            playername = "";
            InputFieldName.image.color = Color.red;
            Debug.Log("Name not OK");
        }
    }

    public void ReadStringInputMail(){
        playermail = InputFieldMail.text;
        InputFieldMail.image.color = Color.white;
        Debug.Log("Mail: " + playermail);
    }
    public void ReadStringLoginInputMail(){
        // Shares playermail with the sign-up form; the start-panel switches clear it between
        // forms.
        playermail = InputLoginFieldMail.text;
        InputLoginFieldMail.image.color = Color.white;
        Debug.Log("Mail: " + playermail);
    }

    public void ReadStringInputPass(){
        // The length must be above 7, so 8 characters is the minimum; shorter input leaves
        // playerpass empty, and both CallRegister and CallLogin reject that.
        if(InputFieldPass.text.Length > 7){
            playerpass = InputFieldPass.text;
            Debug.Log("Pass OK");
            InputFieldPass.image.color = Color.white;
        }
        else{
            playerpass = "";
            InputFieldPass.image.color = Color.red;
            Debug.Log("Pass not OK");
        }
    }
    public void ReadStringLoginInputPass(){
        if(InputLoginFieldPass.text.Length > 7){
            playerpass = InputLoginFieldPass.text;
            Debug.Log("Pass OK");
            InputLoginFieldPass.image.color = Color.white;
        }
        else{
            playerpass = "";
            InputLoginFieldPass.image.color = Color.red;
            Debug.Log("Pass not OK");
        }
    }

    /// <summary>
    /// PlayfabManager calls this after registration and the display-name update both succeed.
    /// </summary>
    public void StartSignUpToMenu(){
        StartSignUpMenuUI.SetActive(false);
        MainMenuUI.SetActive(true);
        playermail = "";
        playername = "";
        playerpass = "";
    }
 
    /// <summary>
    /// PlayfabManager calls this after a successful login.
    /// </summary>
    public void StartLoginToMenu(){
        StartLoginMenuUI.SetActive(false);
        MainMenuUI.SetActive(true);
        playermail = "";
        playername = "";
        playerpass = "";
    }
 
    public void StartSignUpToLogin(){
        StartSignUpMenuUI.SetActive(false);
        StartLoginMenuUI.SetActive(true);
        playermail = "";
        playername = "";
        playerpass = "";
    }
 
    public void StartLoginToSignUp(){
        StartLoginMenuUI.SetActive(false);
        StartSignUpMenuUI.SetActive(true);
        playermail = "";
        playername = "";
        playerpass = "";
    }

    public void MenuToControls(){
        MainMenuUI.SetActive(false);
        ControlsMenuUI.SetActive(true);
    }

    public void MenuToHighscore(){
        MainMenuUI.SetActive(false);
        HighscoreMenuUI.SetActive(true);
        // The leaderboard rows are filled later, when PlayfabManager's request returns.
        FindObjectOfType<PlayfabManager>().GetLeaderboard();
    }

    public void HighscoreToMenu(){
        HighscoreMenuUI.SetActive(false);
        MainMenuUI.SetActive(true);
    }

    public void ControlsToMenu(){
        ControlsMenuUI.SetActive(false);
        MainMenuUI.SetActive(true);
    }
}
