/*
 * A player save is written through Player.SavePlayer and read back through SaveSystem.LoadPlayer.
 * A missing file and a file of invalid JSON at the expected path must both load as null.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void SavedPlayerLoadsBackAndMissingOrUnreadableFilesLoadAsNull()
    {
        new GameObject("Player").AddComponent<Player>().SavePlayer(12.5f, "anna");
        var data = SaveSystem.LoadPlayer("anna");
        Assert.Equal(("anna", 12.5f), (data.name, data.recordTime));

        Assert.Null(SaveSystem.LoadPlayer("bob"));
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerbob.jbt"), "{not json");
        Assert.Null(SaveSystem.LoadPlayer("bob"));
    }
}
