/*
 * Presses buttons by name and sends back and focus commands, then checks the sound, the quality
 * setting, the page stack, the pause screen and the save. Shown uses GameObject.Find, which finds
 * only active objects, so a hidden page counts as closed. Play.Start restarts on the test's own
 * save folder, which is how persistence is checked.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void MutingInSettingsPausesTheSoundAndSurvivesARestart()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        Commands.Execute("press OpenSettings");
        Commands.Execute("press Mute");
        Commands.Execute("press QualityHigh");
        Assert.True(AudioListener.pause);

        // pause is cleared by hand, so only the saved mute setting can set it again after the
        // restart.
        AudioListener.pause = false;
        Play.Start(1);

        Assert.True(AudioListener.pause);
        Assert.True(SaveLoadHandler.coreData.soundMute);
        // QualityHigh is stored as quality 2.
        Assert.Equal(2, SaveLoadHandler.coreData.quality);
    }

    [Fact]
    public void TheBackKeyPressesTheTopPagesButtonAndQuitsOnlyWithNoPageOpen()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        // The game is started so back acts during play; with only Settings open, back closes it
        // and does not quit.
        GameController.instance.StartGame();
        Commands.Execute("press OpenSettings");

        Commands.Execute("back");
        Engine.Step();
        Assert.False(Shown("Settings"));
        Assert.False(Engine.QuitRequested);

        // The settings opened over the pause screen close alone.
        Commands.Execute("pause");
        Commands.Execute("resume");
        Commands.Execute("press OpenSettings");
        // With settings opened over the pause screen, the first back closes only settings. The
        // second closes the pause screen and restores time scale 1, and the third, with nothing
        // open, requests quit.
        Commands.Execute("back");
        Engine.Step();
        Assert.False(Shown("Settings"));
        Assert.True(Shown("PauseScreen"));
        Commands.Execute("back");
        Engine.Step();
        Assert.False(Shown("PauseScreen"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Engine.QuitRequested);

        Commands.Execute("back");
        Engine.Step();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ChoosingAQualityLeavesOnlyItsToggleOnAndIsPutBackAfterARestart()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        Commands.Execute("press OpenSettings");
        // Low and then High are pressed, so after the restart only the last choice's toggle, the
        // third, is on, and quality level 2 is applied.
        Commands.Execute("press QualityLow");
        Commands.Execute("press QualityHigh");

        Play.Start(1);
        Commands.Execute("press OpenSettings");

        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(Object.FindObjectOfType<AccountSettings>().QualityToggles, t => t.isOn));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void LosingFocusWhilePlayingShowsThePauseScreenUnlessAPageIsOpen()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        GameController.instance.StartGame();
        Engine.Step();

        // Losing focus during play shows the pause screen and stops time; the Resume button hides
        // it and restores time scale 1.
        Commands.Execute("pause");
        Assert.True(Shown("PauseScreen"));
        Assert.Equal(0f, Time.timeScale);
        Commands.Execute("resume");
        Commands.Execute("press Resume");
        Assert.False(Shown("PauseScreen"));
        Assert.Equal(1f, Time.timeScale);

        // With settings open, losing focus brings up no pause screen, and back still closes
        // settings.
        Commands.Execute("press OpenSettings");
        Commands.Execute("pause");
        Assert.False(Shown("PauseScreen"));
        Commands.Execute("resume");
        Commands.Execute("back");
        Assert.False(Shown("Settings"));
    }

    [Fact]
    public void ResetProgressLeavesAFreshSave()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        // A name and the tutorial flag are saved first so the reset has something to undo;
        // afterwards the default name, an unfinished tutorial and tutorial mode are back.
        SaveLoadHandler.nameData.username = "Tester";
        SaveLoadHandler.SaveNameData();
        SaveLoadHandler.coreData.doneTutorial = true;
        SaveLoadHandler.SaveCoreData();

        Commands.Execute("press OpenSettings");
        Commands.Execute("press ResetProgress");
        Engine.Wait(0.5f);

        Assert.Equal("Nood Climbr", SaveLoadHandler.nameData.username);
        Assert.False(SaveLoadHandler.coreData.doneTutorial);
        Assert.Equal(GeneralGameController.GameMode.tutorial, GeneralGameController.instance.gameMode);
    }
}
