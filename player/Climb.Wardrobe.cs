using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Scene 1's way to the wardrobe: the scene loader and its button, with the new-item badge of the whole database.</summary>
    static partial void ClimbWardrobe()
    {
        SceneLoader loader = Build.Add<SceneLoader>(Build.Obj("SceneLoader"), l =>
        {
            l.MainScene = 1;
            l.CosmeticSceneID = 2;
            l.preloadMainSceneOnAwake = false;
        });
        Button button = Build.Button("Wardrobe", Climbing.hud, Object.FindObjectOfType<MiscAchievements>().OpenedCosmeticsScreen, loader.LoadCosmeticScene);
        GameObject badge = Build.Label("New", button.transform, "New").gameObject;
        Build.Add<CheckCosmeticNotification>(button.gameObject, n =>
        {
            n.CosmeticNotification = badge;
            n.DB = Climbing.cosmetics;
            n.type = CheckCosmeticNotification.Type.all;
        });
    }
}
