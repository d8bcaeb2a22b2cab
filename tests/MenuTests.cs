/*
 * These tests check the menu screens, the sign-up and log-in field checks, the errors reported
 * through PlayFabClientAPI, the save files made at sign-up and log-in, and the highscore list.
 * Each Run is a fresh program start, and calling Run again within a test acts as a restart while
 * the save folder stays the same. Several tests split the output on "== " and take screens by
 * index, assuming that each command prints one screen after the opening one, so screens[n] follows
 * the nth command.
 */
using System.IO;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SignUpOpensTheMainMenuAndMakesASaveWithNoRecord()
    {
        var screen = LastScreen(Run(SignUp("anna", "anna@x.org", "secret12")));
        Assert.Contains("Title: Main menu", screen);
        Assert.Equal(-1f, SaveSystem.LoadPlayer("anna").recordTime);
    }

    [Fact]
    public void LogInAfterARestartOpensTheMainMenuAndRemakesAMissingSave()
    {
        Run(SignUp("anna", "anna@x.org", "secret12"));
        // The save is named "player" plus the name with the .jbt extension; logging in must remake
        // it with no record (-1).
        File.Delete(Path.Combine(Application.persistentDataPath, "playeranna.jbt"));
        var screen = LastScreen(Run(LogIn("anna@x.org", "secret12")));
        Assert.Contains("Title: Main menu", screen);
        Assert.Equal(-1f, SaveSystem.LoadPlayer("anna").recordTime);
    }

    [Fact]
    public void MenuScreensLeadToEachOtherAndQuitEndsTheGame()
    {
        var output = Run("click StartSignUpToLogin", "click StartLoginToSignUp");
        Assert.Contains("Title: Sign up", LastScreen(output));
        Assert.Contains("Buttons: CallLogin, StartLoginToSignUp", output);

        output = Run(SignUp("anna", "anna@x.org", "secret12").Concat(new[] { "click MenuToControls" }).ToArray());
        Assert.Contains("Buttons: ControlsToMenu", LastScreen(output));
        // The click after Izlazenje must not change the screen, and Engine.quit stays set.
        output = Run(LogIn("anna@x.org", "secret12").Concat(new[] { "click MenuToControls", "click ControlsToMenu", "click Izlazenje", "click MenuToControls" }).ToArray());
        Assert.Contains("Title: Main menu", LastScreen(output));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void HighscoresShowTheTenFastestFastestFirstAndAreReplacedOnEachVisit()
    {
        // Eleven accounts are registered straight through the client API before the program
        // starts. Player i gets int.MaxValue - (12 - i) * 1500. Player 11 is shown as 00:00:01:500
        // and player 10 as 00:00:03:000, so a higher value means a faster time. Player 1 is the
        // slowest, falls out of the ten, and is matched with a line break so that player10 and
        // player11 don't count.
        for (int i = 1; i <= 11; i++)
        {
            PlayFabClientAPI.RegisterPlayFabUser(new() { Username = "player" + i, Email = i + "@x.org", Password = "secret12" }, r => { }, e => { });
            PlayFabClientAPI.UpdateUserTitleDisplayName(new() { DisplayName = "player" + i }, r => { }, e => { });
            var time = new StatisticUpdate { StatisticName = "BestTimeV2", Value = int.MaxValue - (12 - i) * 1500 };
            PlayFabClientAPI.UpdatePlayerStatistics(new() { Statistics = new() { time } }, r => { }, e => { });
        }
        // Visiting the highscores twice must still give exactly ten places, so the list is
        // replaced rather than added to.
        var screen = LastScreen(Run(LogIn("5@x.org", "secret12").Concat(new[] { "click MenuToHighscore", "click HighscoreToMenu", "click MenuToHighscore" }).ToArray()));
        Assert.Equal(10, screen.Split('\n').Count(l => l.StartsWith("Place: ")));
        Assert.Contains("Place: 1\nName: player11\nTime: 00:00:01:500\nPlace: 2\nName: player10\nTime: 00:00:03:000", screen);
        Assert.DoesNotContain("player1\n", screen);
    }

    [Fact]
    public void SignUpFieldsTurnRedWithTheirErrorUntilTheyPassTheirCheck()
    {
        var output = Run("type InputFieldName abc", "click CallRegister", "type InputFieldName anna", "type InputFieldMail ab", "click CallRegister",
            "type InputFieldMail a@b", "type InputFieldPass short12", "click CallRegister");
        var screens = output.Split("== ");
        // "abc" fails the name check, "ab" fails the mail check while "a@b" passes, and "short12"
        // fails the password check. Each failing field is tagged [red] and keeps its typed text.
        Assert.Contains("InputFieldName: abc [red]\nInputFieldMail: \nInputFieldPass: \nErrSignupText: Invalid Name", screens[3]);
        Assert.Contains("InputFieldMail: ab [red]\nInputFieldPass: \nErrSignupText: Invalid Mail", screens[6]);
        Assert.Contains("InputFieldMail: a@b\nInputFieldPass: short12 [red]\nErrSignupText: Invalid Password", screens[9]);
    }

    [Fact]
    public void LogInFieldsTurnRedWithTheirErrorAndAWrongPasswordShowsTheServicesError()
    {
        Run(SignUp("anna", "anna@x.org", "secret12"));
        var output = Run("click StartSignUpToLogin", "click CallLogin", "type InputLoginFieldMail anna@x.org", "type InputLoginFieldPass short12", "click CallLogin",
            "type InputLoginFieldPass secret13", "click CallLogin");
        var screens = output.Split("== ");
        Assert.Contains("InputLoginFieldMail:  [red]\nInputLoginFieldPass: \nErrLoginText: Invalid Mail", screens[3]);
        Assert.Contains("InputLoginFieldPass: short12 [red]\nErrLoginText: Invalid Password", screens[6]);
        // secret13 passes the local check, so the error text comes from the service's failed
        // log-in.
        Assert.Contains("InputLoginFieldPass: secret13\nErrLoginText: Wrong email address or password", screens[8]);
    }

    [Fact]
    public void SignUpWithATakenNameOrMailShowsTheServicesError()
    {
        Run(SignUp("anna", "anna@x.org", "secret12"));
        // The second program run reuses anna's name and then anna's mail. Screen 5 follows the
        // first CallRegister, and the last screen follows the second.
        var output = Run(SignUp("anna", "other@x.org", "secret12").Concat(new[] { "type InputFieldName bert", "type InputFieldMail anna@x.org", "click CallRegister" }).ToArray());
        Assert.Contains("ErrSignupText: That name is already taken", output.Split("== ")[5]);
        Assert.Contains("ErrSignupText: That email address is already taken", LastScreen(output));
    }
}
