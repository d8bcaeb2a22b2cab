/*
 * These tests play a signed-in run of the level and check the player's transform, the
 * SoundManager's sources, the timer, the save file and the printed screens. The constructor calls
 * Run, which resets static state and signs up "anna" in a fresh save folder, and then clicks
 * Startovanje, so every test begins on Level01. After that, Do keeps feeding commands to the same
 * running program. Output keeps everything printed since the sign-up, while Do returns only the
 * latest screen.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test signs up and starts a run, then plays on with the example's commands.
public class LevelTests : GameTest
{
    public LevelTests() => Run(SignUp("anna", "anna@x.org", "secret12").Append("click Startovanje").ToArray());

    /// <summary>
    /// Unlike Run, Do neither resets static fields nor restarts Main. It sends each command in
    /// order and returns the screen after the last one, so earlier screens can be seen only through
    /// Output.
    /// </summary>
    static string Do(params string[] commands)
    {
        foreach (var command in commands) Example.Command(command);
        return Example.Screen();
    }

    /// <summary>
    /// These are looked up again on every access rather than cached, so they follow whatever object
    /// the scene holds at that moment.
    /// </summary>
    static Transform Player => UnityEngine.Object.FindObjectOfType<PlayerMovement>().transform;
    static SoundManager Sounds => UnityEngine.Object.FindObjectOfType<SoundManager>();
    /// <summary>
    /// The vectors are compared by the length of their difference, and both vectors appear in the
    /// failure message.
    /// </summary>
    static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, expected + " " + actual);

    [Fact]
    public void StartButtonResetsTheTimerAndLoadsTheLevel()
    {
        // The timer is left running before escaping to the menu, so a reading near zero after the
        // new start shows that it was reset rather than carried on.
        Do("hold none 50", "hold escape 1");
        Assert.Contains("== Level01", Do("click Startovanje"));
        Assert.True(TimerScript.GetScoreTime() < 0.1f);
    }

    [Fact]
    public void KeysDriveTurnAndLiftTheVehicleWithTheEngineSound()
    {
        // Holding space lifts the vehicle to between 2.5 and 3.5 with the start and loop sounds
        // playing. After 25 released steps it is back at the resting height 0.5, and the stop
        // sound has replaced the loop.
        Do("hold space 260");
        Assert.InRange(Player.position.y, 2.5f, 3.5f);
        Assert.True(Sounds.engineStartSound.isPlaying && Sounds.engineLoopSound.isPlaying);
        Do("hold none 25");
        Assert.Equal(0.5f, Player.position.y, 3);
        Assert.True(Sounds.engineStopSound.isPlaying && !Sounds.engineLoopSound.isPlaying);
        Do("hold down 20");
        Assert.True(Player.position.z < -0.5f);
        // Steering right and then driving forward must leave the vehicle facing +x and more than
        // one unit along it.
        Do("hold right 10", "hold up 40");
        Assert.True(Player.position.x > 1 && Player.forward.x > 0);
    }

    [Fact]
    public void BoostPadPushesUpWithItsSoundUntilLeft()
    {
        Do("hold w 70");
        Assert.True(Player.position.y > 1 && Sounds.boostSound.isPlaying);
        // Both lines must appear next to each other in the log, so the pad has switched on and off
        // once.
        Assert.Contains("Boost On\nBoost Off", Output.ToString());
        Do("hold none 40");
        Assert.Equal(0.5f, Player.position.y, 3);
    }

    [Fact]
    public void EachCheckpointCountsDownOnceWithItsSound()
    {
        // The label's own text starts with "Checkpoints:", which is why the word appears twice.
        // Driving back across the taken checkpoint must not lower the count, and the log may hold
        // only one CHECKPOINT line.
        Assert.Contains("Checkpoints: Checkpoints: 1", Do("hold w 100"));
        Assert.True(Sounds.checkSound.isPlaying);
        Assert.Contains("Checkpoints: Checkpoints: 1", Do("hold s 200"));
        Assert.True(Player.position.z < 29);
        Assert.Single(Output.ToString().Split('\n'), l => l.StartsWith("CHECKPOINT"));
    }

    [Fact]
    public void FinishWithEveryCheckpointEndsTheRunAndShowsTheEndScreen()
    {
        // A label blanked to a single space and FINISH! show that all checkpoints were taken. The
        // end menu appears only after the following idle steps.
        Assert.Contains("Checkpoints:  \nMiddleText: FINISH!", Do("hold w 200"));
        Assert.True(Sounds.finishSound.isPlaying && Sounds.engineStopSound.isPlaying && !Sounds.engineStartSound.isPlaying);
        Assert.Contains("== EndMenu", Do("hold none 200"));
    }

    [Fact]
    public void FinishWithACheckpointLeftOnlyRemindsInTheLog()
    {
        var screen = Do("hold a 4", "hold none 5", "hold w 200", "hold none 200");
        Assert.Contains("== Level01", screen);
        Assert.Contains("COLLECT ALL CHECKPOINTS", Output.ToString());
        // FINISH may appear only inside "COLLECT ALL CHECKPOINTS", which the Replace removes
        // before the check.
        Assert.DoesNotContain("FINISH", Output.ToString().Replace("COLLECT", ""));
    }

    [Fact]
    public void CrashIntoAnObstacleTurnsTheEngineOffAndRestartsTheLevel()
    {
        Assert.Contains("MiddleText: ENGINE OFF!", Do("hold s 40"));
        Assert.True(Sounds.hitSound.isPlaying);
        Assert.False(UnityEngine.Object.FindObjectOfType<PlayerMovement>().enabled);
        // After the wait the level has reloaded: the player is back at the origin at height 0.5,
        // the count is back to 2 and the middle text is cleared.
        Assert.Contains("Player: (0.00, 0.50, 0.00)\nCheckpoints: Checkpoints: 2\nMiddleText:  ", Do("hold none 250"));
    }

    [Fact]
    public void FallingOffTheEdgeRestartsTheLevel()
    {
        Assert.Contains("MiddleText: RESTARTING!", Do("hold d 10", "hold w 180"));
        Assert.Contains("Player: (0.00, 0.50, 0.00)", Do("hold none 100"));
    }

    [Fact]
    public void RestartKeyReloadsTheLevelWithItsCheckpointsCountedAfresh()
    {
        Assert.Contains("Checkpoints: Checkpoints: 1", Do("hold w 100", "hold s 75"));
        Assert.Contains("MiddleText: RESTARTING!", Do("hold r 1"));
        // Only one checkpoint was taken before pressing r, so a count of 2 after the reload shows
        // the level counts afresh.
        Assert.Contains("Player: (0.00, 0.50, 0.00)\nCheckpoints: Checkpoints: 2", Do("hold none 100"));
    }

    [Fact]
    public void EscapeGoesBackToTheMainMenuStillSignedIn()
    {
        Assert.Contains("== MainMenu\nTitle: Main menu", Do("hold w 20", "hold escape 1"));
    }

    [Fact]
    public void CamerasFollowAndLookAtThePlayer()
    {
        Do("hold d 10", "hold w 30");
        var behind = UnityEngine.Object.FindObjectOfType<camerafollow>().transform;
        var above = UnityEngine.Object.FindObjectOfType<Camerafollow2>().transform;
        // The chase camera sits five units behind the player's forward direction and one unit up.
        // The other camera keeps a fixed offset of (0, 10, -10), and both face the player.
        AssertNear(Player.position - Player.forward * 5 + new Vector3(0, 1, 0), behind.position);
        AssertNear(Player.position + new Vector3(0, 10, -10), above.position);
        foreach (var camera in new[] { behind, above }) AssertNear((Player.position - camera.position).normalized, camera.forward);
    }

    [Fact]
    public void TimerCountsTheRunsSecondsAndStopsAtTheFinish()
    {
        Do("hold none 99");
        // After 99 idle steps the timer reads 2 seconds to three decimals. Once the finish is
        // reached, it must not advance during further steps.
        Assert.Equal(2f, TimerScript.GetScoreTime(), 3);
        Do("hold w 200");
        float atFinish = TimerScript.GetScoreTime();
        Do("hold none 50");
        Assert.Equal(atFinish, TimerScript.GetScoreTime());
    }

    [Fact]
    public void EndScreenShowsTheRunAndTheRecordAndLeadsOn()
    {
        var screen = Do("hold w 200", "hold none 200");
        // The time is formatted the way the end screen prints it, for example 00:00:04:250. A
        // first run's time is also its best time, its saved record and the leaderboard's first
        // place.
        string time = TimeSpan.FromSeconds(TimerScript.GetScoreTime()).ToString(@"hh\:mm\:ss\:fff");
        Assert.Contains("EndTime: Your time:\n" + time + "\nBestTime: Your best time:\n" + time, screen);
        Assert.Equal(TimerScript.GetScoreTime(), SaveSystem.LoadPlayer("anna").recordTime);
        Assert.Contains("Place: 1\nName: anna\nTime: " + time, Do("click MenuToHighscore"));
        Assert.Contains("ReloadOnlineStats", Do("click HighscoreToMenu", "click ReloadOnlineStats"));
        Assert.Contains("== Level01", Do("click Startovanje"));
    }

    [Fact]
    public void ASlowerRunKeepsTheRecordAndTheLeaderboardGetsTheBetterTime()
    {
        Do("hold w 200", "hold none 200");
        float record = TimerScript.GetScoreTime();
        string time = TimeSpan.FromSeconds(record).ToString(@"hh\:mm\:ss\:fff");
        // The second run idles 50 steps first, so it finishes more than half a second slower. The
        // best time, the saved record and the leaderboard must all keep the first run's time.
        var screen = Do("click Startovanje", "hold none 50", "hold w 200", "hold none 200");
        Assert.True(TimerScript.GetScoreTime() > record + 0.5f);
        Assert.Contains("BestTime: Your best time:\n" + time, screen);
        Assert.Equal(record, SaveSystem.LoadPlayer("anna").recordTime);
        Assert.Contains("Name: anna\nTime: " + time, Do("click MenuToHighscore"));
        Do("click HighscoreToMenu", "click Izlazenje");
        Assert.True(Engine.quit);
    }
}
