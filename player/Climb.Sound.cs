/*
 * Builds sound data assets and their SfxController players, then wires the players to dot, limb,
 * end screen and game events. Two music systems are built side by side. BGMController has its own
 * tracks. BGMManager's tracks chain into each other through OnSfxEnd listeners and switch on the
 * game's start, dying, revive and lost events. Sound and Player are the shared builders, and
 * Player applies the caller's settings before validation.
 */
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static SfxData Sound(string name, float seconds, float fadeIn = 0, float fadeOut = 0)
    {
        SfxData data = Build.Asset<SfxData>(name, d =>
        {
            d.clips = new[] { Build.Clip(name, seconds) };
            // Advanced settings are on only when a fade is set: Pin, with no fades, gets false,
            // while a music track with 0.2 + 0.2 gets true.
            d.advancedSettings = fadeIn + fadeOut > 0;
            d.FadeInDuration = fadeIn;
            d.FadeOutDuration = fadeOut;
        });
        Build.Validate(data);
        return data;
    }

    static SfxController Player(string name, Transform parent, SfxData data, System.Action<SfxController> set = null)
    {
        SfxController sfx = Build.Add<SfxController>(Build.Obj(name, parent), s => s.soundData = data);
        // The caller's settings run before Validate, so validation sees them.
        set?.Invoke(sfx);
        Build.Validate(sfx);
        return sfx;
    }

    /// <summary>Scene 1's sounds: on the dots, the limbs and the end screen, and the music that follows the climb.</summary>
    static partial void ClimbSound()
    {
        using (Engine.Assets())
        {
            Dot dot = Climbing.dotPrefab.GetComponent<Dot>();
            dot.OnPinned.AddListener(Player("PinSound", dot.transform, Sound("Pin", 0.4f)).Play);
            dot.PinTimeOut.AddListener(Player("TimeOutSound", dot.transform, Sound("TimeOut", 0.5f)).Play);
            // One grab data asset is shared by every limb's own player, each with a 0.5 cooldown
            // and chance 50.
            SfxData grab = Sound("Grab", 0.3f);
            foreach (BodyReferences.Limb limb in Climbing.bodyPrefab.GetComponent<BodyReferences>().limbs)
            {
                FollowTarget hand = limb.followScripts;
                hand.OnPickUp.AddListener(Player("GrabSound", hand.transform, grab, s => { s.coolDown = 0.5f; s.chance = 50; }).Play);
            }
        }
        // Plays each time it becomes enabled, which follows its parent, the end UI.
        Player("LoseSound", Climbing.endUI.transform, Sound("Lose", 1f), s => s.playOnEnable = true);

        GameObject music = Build.Obj("Music");
        // Every music track fades in and out over 0.2; only Menu and Dying loop.
        SfxController Track(string name, float seconds, bool loop = false) =>
            Player(name, music.transform, Sound(name, seconds, 0.2f, 0.2f), s => s.loop = loop);
        Build.Add<BGMController>(music, b =>
        {
            b.introBGM = Track("Intro", 2f);
            b.menuBGM = Track("Menu", 4f, true);
            b.reviveBGM = Track("Revive", 2f);
            b.dieingBGM = Track("Dying", 2f, true);
            b.deadBGM = Track("Dead", 3f);
            b.bgmArray = new[] { "Band0", "Band1", "Band2" }.Select(n => new BGMController.BGMclass { sfxController = Track(n, 4f) }).ToArray();
            Build.Validate(b);
        });

        GameObject manager = Build.Obj("MusicManager");
        // Data names get a Manager prefix, so ManagerIntro and the BGMController's Intro are
        // separate assets.
        SfxController Piece(string name, float seconds) => Player(name, manager.transform, Sound("Manager" + name, seconds));
        BGMManager m = Build.Add<BGMManager>(manager, b =>
        {
            b.m_introBGM = Piece("Intro", 2f);
            b.m_menuBGM = Piece("Menu", 4f);
            b.m_reviveBGM = Piece("Revive", 2f);
            b.m_dyingBGM = Piece("Dying", 2f);
            b.m_truDeathBGM = Piece("TrueDeath", 3f);
            // Only Transit is marked as a transition.
            b.m_musicBGMs = new[] { "Climb0", "Transit", "Climb1" }.Select(n => new BGMManager.MusicBGM { bgm = Piece(n, 4f), isTransition = n == "Transit" }).ToArray();
        });
        // Piece has no loop option, so the menu piece is set to loop here.
        m.m_menuBGM.loop = true;
        // Each piece's end moves the manager on. Intro, menu and revive go to their transitions,
        // dying goes to the death check, and each music piece goes to CheckForTransition.
        m.m_introBGM.OnSfxEnd.AddListener(m.TransitionOutOfIntro);
        m.m_menuBGM.OnSfxEnd.AddListener(m.TransitionOutOfMenu);
        m.m_reviveBGM.OnSfxEnd.AddListener(m.TransitionOutOfRevive);
        m.m_dyingBGM.OnSfxEnd.AddListener(m.DeathCheck);
        foreach (BGMManager.MusicBGM track in m.m_musicBGMs)
        {
            track.bgm.OnSfxEnd.AddListener(m.CheckForTransition);
        }
        GameController game = Climbing.game;
        game.OnGameStart.AddListener(m.SetupBody);
        game.OnGameStart.AddListener(m.SetMenuTransitionPermission);
        // UnityEvent calls listeners in the order they were added, so death permission is set
        // before the dying music starts.
        game.OnGameDieing.AddListener(() => m.SetDeathPermission(true));
        game.OnGameDieing.AddListener(m.DyingMusic);
        game.OnGameRevive.AddListener(m.MusicRevive);
        game.OnGameLost.AddListener(m.MusicTruDeath);
    }
}
