using System.Linq;
using Noodle;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The scenes in the build, each made by a builder as its scene file would hold it.</summary>
public static partial class Scenes
{
    public static void Register()
    {
        LayerMask.layerNames[Build.LimbLayer] = "Limb";
        LayerMask.layerNames[Build.DotLayer] = "Dot";
        Engine.RegisterScene(0, "Boot", Boot);
        Engine.RegisterScene(1, "Climb", Climb);
        Engine.RegisterScene(2, "Cosmetic", Cosmetic);
        Engine.RegisterScene(3, "Tutorial", Tutorial);
        Engine.RegisterScene(4, "Challenge", Challenge);
        Engine.RegisterScene(Field.StartGridScene, "StartGrid", StartGrid);
        Engine.RegisterScene(Field.BoardsScene, "Boards", Boards);
    }

    /// <summary>0: the licence check, then the loading screen with its tips while scene 1 loads.</summary>
    static void Boot()
    {
        AnalyticsTrigger analytics = Build.Add<AnalyticsTrigger>(Build.Obj("AnalyticsTrigger"));
        NewsManager();
        Transform canvas = Build.Canvas();
        Transform loading = Build.UI("Loading", canvas).transform;
        Build.Add<StartLoadingScene>(loading.gameObject, s =>
        {
            s.percentageTxt = Build.Label("Percentage", loading, "0%");
            s.progressFill = Build.Image("Progress", loading);
            s.Tips = new[] { "Drag a hand to a dot to hold on.", "Dots of one colour in a row make a chain.", "Timed dots let go when their time runs out." }
                .Select((tip, i) => Build.Label("Tip" + i, loading, tip).gameObject).ToArray();
            s.onFailLicenseCheck.AddListener(analytics.PirateDetected);
        });
    }
}
