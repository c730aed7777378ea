/*
 * Builds the settings, pause and debug pages on the scene canvas and wires their controls to the
 * components that act on them. Components are added first and their methods handed to buttons
 * afterwards, since a listener can only come from a component that already exists. It reads
 * Climbing.canvas, hud, game, cameraFollow and bodyPrefab, so it must follow ClimbCore.
 */
using FlyingWormConsole3;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Scene 1's settings page, pause screen, back key, debug panel and the small interface helpers.</summary>
    static partial void ClimbSettings()
    {
        Transform canvas = Climbing.canvas;
        GameObject ui = Build.Obj("InterfaceHelpers");
        // First in the scene, so the back key reaches a page's tracker before this one's Update.
        Build.Add<AndriodBackTracker>(Build.Obj("QuitOnBack", ui.transform), b => b.backEvent.AddListener(b.QuitGame));

        GameObject settings = Build.UI("Settings", canvas, false);
        ToggleGroup quality = Build.Add<ToggleGroup>(settings);
        // Local helper: each quality toggle is a child of settings and joins the one ToggleGroup,
        // which keeps at most one of the three on.
        Toggle QualityToggle(string name) => Build.Add<Toggle>(Build.UI(name, settings.transform), t => t.group = quality);
        Toggle low = QualityToggle("QualityLow"), mid = QualityToggle("QualityMid"), high = QualityToggle("QualityHigh");
        Toggle mute = Build.Add<Toggle>(Build.UI("Mute", settings.transform));
        InputField nameInput = Build.Add<InputField>(Build.UI("SettingsName", settings.transform));
        GameObject fade = Build.UI("ReloadFade", canvas, false);
        // The fade's enable event calls ReloadScene; AccountSettings gets this fade below as
        // reloadSceneFade.
        Build.Add<GameobjectEvents>(fade, e => e.enable.AddListener(Climbing.game.ReloadScene));
        AccountSettings account = Build.Add<AccountSettings>(ui, a =>
        {
            a.blurShadowFilter = Build.UI("BlurShadow", settings.transform);
            a.QualityToggles = new[] { low, mid, high };
            a.soundToggle = mute;
            a.inputField = nameInput;
            a.reloadSceneFade = fade;
        });
        // The toggle's new value is dropped, so each change of a toggle, whether on or off, calls
        // that toggle's setter.
        low.onValueChanged.AddListener(_ => account.SetQualityLow());
        mid.onValueChanged.AddListener(_ => account.SetQualityMid());
        high.onValueChanged.AddListener(_ => account.SetQualityHigh());
        // Mute passes the toggle's bool straight to MuteSound.
        mute.onValueChanged.AddListener(account.MuteSound);
        Build.Button("SaveName", settings.transform, account.CheckNameOK);
        Build.Button("ResetProgress", settings.transform, account.ResetProgress);
        LanguageController language = Build.Add<LanguageController>(settings, l => l.currentLanguageText = Build.Label("Language", settings.transform, "ENG"));
        Build.Button("ChangeLanguage", settings.transform, language.ChangeLanguage);
        Build.Add<RandomizeColor>(Build.UI("Confetti", settings.transform), r =>
        {
            r.RandomizeColours = Prefabs.DotColours;
            Build.Image("Piece0", r.transform);
            Build.Image("Piece1", r.transform);
        });
        Build.Add<UIController>(Build.UI("Panel", settings.transform));
        // Runs after the Panel's UIController is added. GetComponentsInChildren with true also
        // collects components under inactive objects, so the Panel is found even while settings is
        // hidden.
        Build.Add<CallUIShowHide>(settings, c => { c.ShowObjsOnAwake = true; c.objs = settings.GetComponentsInChildren<UIController>(true); });
        Button close = Build.Button("CloseSettings", settings.transform, () => settings.SetActive(false));
        // The back key on the settings page presses the close button.
        Build.Add<AndriodBackTracker>(settings, b => b.targetButton = close);
        Build.Button("OpenSettings", Climbing.hud, () => settings.SetActive(true));

        GameObject pause = Build.UI("PauseScreen", canvas, false);
        AppPaused paused = Build.Add<AppPaused>(ui, p =>
        {
            p.pauseScreen = pause;
            // Only the settings page is passed as UI_toIgnore.
            p.UI_toIgnore = new[] { settings };
        });
        Button resume = Build.Button("Resume", pause.transform, paused.OnUnPause);
        // The back key on the pause screen presses Resume, which calls OnUnPause.
        Build.Add<AndriodBackTracker>(pause, b => b.targetButton = resume);

        GameObject finger = Build.Obj("FingerDisplay");
        GameObject center = Build.UI("CenterPoint", finger.transform);
        Build.Add<UIController>(Build.UI("Ring", center.transform));
        Build.Add<UI_Controller_Hide_All>(center);
        // The finger display gets CenterPoint, the UI object that holds the Ring and its hide-all
        // helper.
        Build.Add<FingerDisplay>(finger, f => f.CenterPoint = center);
        GameObject debug = Build.UI("DebugPanel", canvas, false);
        Build.Add<FPSDisplay>(debug);
        DebugPanel debugPanel = Build.Add<DebugPanel>(ui, d => d.panel = debug);
        // Set after the DebugPanel exists, because the button's listener is that panel's
        // ButtonOpen. The button sits on the HUD, while the panel itself starts hidden.
        debugPanel.button = Build.Button("DebugButton", Climbing.hud, debugPanel.ButtonOpen).gameObject;
        // The toggle starts on and forwards each new value to UseFinger.
        Build.Add<Toggle>(Build.UI("UseFinger", debug.transform), t => { t.isOn = true; t.onValueChanged.AddListener(debugPanel.UseFinger); });
        Build.Add<RectTransformUpright>(Build.Label("DebugTitle", debug.transform, "Debug").gameObject);

        Build.Add<BugReportingConfigureOnly>(ui);
        Build.Add<FramerateMonitor>(ui);
        Build.Add<ConsoleProRemoteServer>(ui);
        Build.Add<AnimationFloatHolder>(ui);
        Build.Add<FollowCamSetting>(Build.Add<Camera>(Build.Obj("UICamera", null, 0, 0)).gameObject);
        // The blur plane sits at the origin and is targeted at the camera rig.
        Build.Add<GaussianBlur_LiveBlur.AlwaysFace>(Build.Obj("BlurPlane", null, 0, 0), a => a.Target = Climbing.cameraFollow.gameObject);
        Build.Add<LineScroller>(Build.Obj("StartLineScroller"));
        Build.Add<SetCentreOfMass>(Climbing.bodyPrefab);
    }
}
