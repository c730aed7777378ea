/*
 * Start-up tests that run the game from a fresh save folder and check what a start with
 * Play.Start(0) and a start with Play.Start(1) leave behind. Each test calls Play.NewSaveFolder
 * first, so saves from one test never reach another. The second test restarts on the same folder,
 * so the second start reads back what the first start wrote.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootSceneFailsTheLicenceCheckAndLoadsNothing()
    {
        Play.NewSaveFolder();
        Play.Start(0);
        // Four seconds of engine time let the start-up run its check before the asserts. The test
        // then expects a PirateDetected event, the active scene still at build index 0, and no
        // GameController at all.
        Engine.Wait(4f);

        Assert.Contains(Noodle.NoodleAnalytics.Events, e => e.name == "PirateDetected");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(Object.FindObjectOfType<GameController>());
    }

    [Fact]
    public void FirstStartSetsUpANewPlayerAndTheNextReadsItBack()
    {
        string folder = Play.NewSaveFolder();
        Play.Start(1);

        // A first start must write all eight save files into the new folder. The file name is the
        // assertion message, so a failure names the missing file.
        foreach (string file in new[] { "CoreData.json", "NameData.json", "HighScoreData.json", "CurrencyData.json", "CosmeticData.json", "PoseDexData.json", "NotificationData.json", "HashData.json" })
        {
            Assert.True(File.Exists(Path.Combine(folder, file)), file);
        }
        Assert.False(string.IsNullOrEmpty(SaveLoadHandler.hashData.coreSaveHash));
        Assert.Equal("Nood Climbr", SaveLoadHandler.nameData.username);
        // A new player has only the first of the three hair entries unlocked.
        Assert.Equal(new[] { true, false, false }, SaveLoadHandler.cosmeticData.hairUnlocked);
        Assert.Equal(4, Play.Body.limbs.Count(l => l.followScripts.pinnedDot != null));

        // Only the name file is rewritten before the restart. The restart must read that name
        // back, and the cosmetic file, which was not touched, must keep its first-start value.
        SaveLoadHandler.nameData.username = "Tester";
        SaveLoadHandler.SaveNameData();
        Play.Start(1);

        Assert.Equal("Tester", SaveLoadHandler.nameData.username);
        Assert.Equal(new[] { true, false, false }, SaveLoadHandler.cosmeticData.hairUnlocked);
        Assert.NotNull(Play.Body);
        Assert.Empty(Engine.Exceptions);
    }
}
