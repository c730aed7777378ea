using UnityEngine;

public static partial class Scenes
{
    /// <summary>The dots' combo count and highlight, a few dots of two colours near the start, a board with one pose, the pose page, the pose dex and its alert on the start page.</summary>
    static partial void ClimbCombosAndPoses()
    {
        // The dot prefab shows its chain count and the highlight of same-colour dots through its combo events.
        Dot dotPrefab = Climbing.dotPrefab.GetComponent<Dot>();
        using (Engine.Assets())
        {
            UIController count = Build.Add<UIController>(dotPrefab.comboText.gameObject);
            GameObject lit = Build.Obj("ComboHighlight", dotPrefab.transform);
            Build.Add<SpriteRenderer>(lit);
            UIController highlight = Build.Add<UIController>(lit);
            count.gameObject.SetActive(false);
            lit.SetActive(false);
            dotPrefab.OnComboOnThis.AddListener(count.Show);
            dotPrefab.OnDotUsedForCombo.AddListener(highlight.Show);
            dotPrefab.OnComboStartsSameColorNotUsed.AddListener(highlight.Show);
            dotPrefab.OnComboEndsAllDot.AddListener(count.Hide);
            dotPrefab.OnComboEndsAllDot.AddListener(highlight.Hide);
        }

        // Permanent dots within the feet's reach at the start: three red and one blue.
        Transform startDots = Build.Obj("ComboDots").transform;
        foreach ((float x, float y, int colour) in new[] { (-1.5f, -1.2f, 0), (1.5f, -1.2f, 0), (-0.6f, -1.3f, 0), (0.6f, -1.3f, 1) })
        {
            PlacedDot(startDots, x, y, colour);
        }

        // A board at the start with one pose: the left foot and the right foot each on their own dot.
        PoseDetection pose;
        GameObject board;
        using (Engine.Assets())
        {
            board = Build.Obj("PoseBoard");
            DotsBoard dots = Build.Add<DotsBoard>(board, b =>
            {
                b.colorArray = Prefabs.DotColours;
                b.dotPrefab = Climbing.dotPrefab;
                b.boardinfo = new DotsBoard.BoardInfo { dots = new DotsBoard.DotInfo[0] };
            });
            Build.Add<GameobjectEvents>(board, e => e.enable.AddListener(dots.UpdatePoseDetection));
            Transform poseObject = Build.Obj("Pose1", board.transform).transform;
            pose = Build.Add<PoseDetection>(poseObject.gameObject, p =>
            {
                p.poseID = 0;
                p.poseDots = new[] { PlacedDot(poseObject, -1.3f, 0, 3), PlacedDot(poseObject, 1.3f, 0, 3) };
                p.poseLimbs = new[] { 2, 3 };
            });
        }
        Object.Instantiate(board, new Vector3(0, -0.2f, 0), Quaternion.identity);
        Climbing.general.poses = new[] { pose };

        PoseTileManager tiles = Build.Add<PoseTileManager>(Build.Obj("PoseTileManager"));
        ShareManagerScript share = ShareManager();

        Transform canvas = Climbing.canvas;
        GameObject posePage = Build.UI("PosePage", canvas, false);
        GameObject newPose = Build.Label("NewPose", posePage.transform, "New pose!").gameObject;
        newPose.SetActive(false);
        OnPosePage onPose = Build.Add<OnPosePage>(posePage, p =>
        {
            p.poseID = new[] { Build.Label("PoseNumber", posePage.transform) };
            p.totalPoseTxt = Build.Label("PosesFound", posePage.transform);
            p.posePercTxt = Build.Label("PosesPercent", posePage.transform);
            p.newAlert = new[] { newPose };
            p.screenshotImage = Build.Image("Screenshot", posePage.transform);
            p.poseManager = tiles;
            p.SM = share;
        });
        share.polishedImageHolderPosepage = onPose.screenshotImage;
        Build.Button("SharePose", posePage.transform, onPose.Share);
        Build.Button("ClosePose", posePage.transform, () => posePage.SetActive(false));
        Climbing.game.OnPlayerInPose.AddListener(() => posePage.SetActive(true));

        GameObject dexPage = Build.UI("PoseDexPage", canvas, false);
        Build.Add<PoseDexPage>(dexPage, d => d.poseTileManage = tiles);
        Build.Label("Title", dexPage.transform, "Pose dex");
        Build.Button("ClosePoseDex", dexPage.transform, () => dexPage.SetActive(false));

        StartingUIPage startPage = Climbing.startPage.GetComponent<StartingUIPage>();
        startPage.poseTileManager = tiles;
        startPage.poseDexAlert = Build.Label("PoseDexAlert", Climbing.startPage, "!").gameObject;
        Build.Button("PoseDex", Climbing.startPage, () => dexPage.SetActive(true));

        // EndUI and OnPosePage hear the run's events from the start of the scene until it goes.
        GameobjectEvents events = Build.Add<GameobjectEvents>(Build.Obj("RunTallies"));
        events.awake.AddListener(Climbing.endUI.Init);
        events.awake.AddListener(onPose.Init);
        events.destroy.AddListener(Climbing.endUI.onDestroy);
        events.destroy.AddListener(onPose.onDestroy);
    }

    /// <summary>A permanent dot of one colour, placed by hand.</summary>
    static Dot PlacedDot(Transform parent, float x, float y, int colour)
    {
        Dot dot = Object.Instantiate(Climbing.dotPrefab, parent).GetComponent<Dot>();
        dot.transform.localPosition = new Vector3(x, y, 0);
        dot.giveRandomColorOnStart = false;
        dot.colorID = colour;
        return dot;
    }

    /// <summary>The screenshot cameras and textures that the pose page captures with.</summary>
    static ShareManagerScript ShareManager()
    {
        GameObject go = Build.Obj("ShareManager");
        Camera Shot(string name)
        {
            GameObject cam = Build.Obj(name, go.transform);
            Camera c = Build.Add<Camera>(cam, k => k.orthographicSize = 3f);
            cam.SetActive(false);
            return c;
        }
        return Build.Add<ShareManagerScript>(go, s =>
        {
            s.screenShotCameraPose = Shot("PoseCamera");
            s.screenShotCameraShare = Shot("ShareCamera");
            s.screenshotTexturePose = new RenderTexture(256, 256, 24);
            s.polishedScreenshotTexture = new RenderTexture(256, 256, 24);
        });
    }
}
