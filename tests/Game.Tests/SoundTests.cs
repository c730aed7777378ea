/*
 * Checks sound effects and music in the climbing scene by finding SfxObject instances named "SFX -
 * " plus a sound's name. It covers the pin sounds played at start, a controller's cooldown and
 * chance, and the music band that follows the climber's height.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
    static SfxObject[] Playing(string name) => Object.FindObjectsOfType<SfxObject>().Where(s => s.name == "SFX - " + name).ToArray();

    [Fact]
    public void PinningALimbPlaysThePinSoundWhichEndsAndGoesAfterItsClip()
    {
        Play.NewSaveFolder();
        // Host.Start skips Play.Start's wait, so after one frame the four start pin sounds are
        // still playing; half a second later all are gone.
        Host.Start(1);
        Engine.Step();

        SfxObject[] pins = Playing("Pin");
        Assert.Equal(4, pins.Length);
        Assert.All(pins, pin => Assert.True(pin.AS.isPlaying));
        Engine.Wait(0.5f);
        Assert.Empty(Playing("Pin"));
    }

    [Fact]
    public void ASoundWaitsOutItsCooldownAndPlaysOnlyOnItsChance()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        SfxController grab = Object.FindObjectsOfType<SfxController>().First(s => s.name == "GrabSound");
        // With chance 100, one Grab object exists after two immediate calls and again after a call
        // 0.6 s later; after another 0.6 s, a chance of -1 plays nothing.
        grab.chance = 100;

        grab.Play();
        grab.Play();
        Assert.Single(Playing("Grab"));
        Engine.Wait(0.6f);
        grab.Play();
        Assert.Single(Playing("Grab"));

        Engine.Wait(0.6f);
        grab.chance = -1;
        grab.Play();
        Assert.Empty(Playing("Grab"));
    }

    [Fact]
    public void TheMusicSwitchesBandAsTheHeightPassesIt()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        GameController.instance.StartGame();
        Engine.Wait(7f);
        Assert.Single(Playing("Band0"));

        // Lifting 8 and waiting brings in Band1.
        Play.Lift(0, 8);
        Engine.Wait(4.5f);

        Assert.NotEmpty(Playing("Band1"));
    }

    [Fact]
    public void ClimbingOnDuringTheLastClimbTrackKeepsToThatTrack()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        GameController.instance.StartGame();
        BGMManager music = Object.FindObjectOfType<BGMManager>();
        // Four lifts of 8 put the index on the last track, and it stays there with no exceptions
        // raised.
        for (int i = 0; i < 4; i++)
        {
            Play.Lift(0, 8);
            Engine.Wait(4f);
        }

        Assert.Equal(music.m_musicBGMs.Length - 1, music.m_musicIndex);
        Assert.Empty(Engine.Exceptions);
    }
}
