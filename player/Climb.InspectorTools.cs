/*
 * Builds a set of separate objects beside the climb, each one wiring a designer tool to prefabs
 * and scene objects made earlier. The body and dot prefabs come from Scenes.Climbing, so this must
 * run after ClimbCore. The body prefab edit and the new line-point asset are made inside
 * Engine.Assets blocks. Each tool is placed apart, from x 20 to 24 or at the origin. The scroll
 * pieces are wired as mask, centre marker and content panel, which ScrollLockCustom reads
 * together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// What scene 1 holds for the designers' inspector tools: the limb length adjuster on the body,
    /// an end pose to record, a board generator over the empty start cell, and beside the climb a
    /// hand-placed map, a slider dot with its shadow, a line of points, animators, the timed events
    /// and a snapping scroll.
    /// </summary>
    static partial void ClimbInspectorTools()
    {
        using (Engine.Assets())
        {
            Build.Add<AdjustLimbsLength>(Climbing.bodyPrefab, a =>
            {
                // Arms and legs both take Prefabs.JointSpacing, so the adjuster starts with equal
                // spacing on every limb.
                a.armsJointDistance = Prefabs.JointSpacing;
                a.legsJointDistance = Prefabs.JointSpacing;
            });
        }
        // Enumerable.Range(0, 5) yields five indices that are ignored. Each one makes a fresh
        // Tran, so the five entries are distinct objects rather than one shared reference.
        Build.Asset<StoreEndPose>("StoreEndPos", e => e.targets = Enumerable.Range(0, 5).Select(_ => new StoreEndPose.Tran()).ToArray());

        GameObject dot = Climbing.dotPrefab;
        GameObject board = Build.Obj("ToolsBoardsGenerator");
        Build.Add<BoardsGenerator>(board, b =>
        {
            // One placement rule: between 6 and 10 copies of the dot prefab, with spacing 0.8.
            b.objectsToBePlaced = new[] { new BoardsGenerator.PlaceObjects { prefabs = new[] { dot }, minCount = 6, maxCount = 10, spacing = 0.8f } };
            // Layer mask with only the dot layer's bit set: for a DotLayer of 8 this is 1 << 8 =
            // 256. GameController's dotLayer is built the same way.
            b.whatIsDot = 1 << Build.DotLayer;
            b.spawnParent = Build.Obj("Dots", board.transform).transform;
            // Two borders, at x -3 and x 3 under the board. Each is a 0.2 by 6 box collider on the
            // dot layer, so whatIsDot covers them too.
            b.borders = new[] { -3f, 3f }.Select(x =>
            {
                GameObject border = Build.Obj("Border", board.transform, x, 0);
                border.layer = Build.DotLayer;
                Build.Add<BoxCollider2D>(border, c => c.size = new Vector2(0.2f, 6f));
                return border;
            }).ToArray();
            // Both ranges run from -2.5 to 2.5, inside the borders at plus and minus 3.
            b.heightRange = new Vector2(-2.5f, 2.5f);
            b.widthRange = new Vector2(-2.5f, 2.5f);
        });

        GameObject map = Build.Obj("ToolsHandPlacedMap", null, 20, 0);
        Build.Add<HandPlacedMapController>(map);
        // Instantiate with a position and a parent takes that position in world space. With the
        // map at (20, 0), these dots end up at local (0, 0), (1, 1) and (-1, 2).
        Vector2[] placed = { new Vector2(20, 0), new Vector2(21, 1), new Vector2(19, 2) };
        for (int i = 0; i < placed.Length; i++)
        {
            Dot d = Object.Instantiate(dot, placed[i], Quaternion.identity, map.transform).GetComponent<Dot>();
            d.giveRandomColorOnStart = false;
            // Dot i gets colour id i and lifetime i * 3, so the three dots get lifetimes 0, 3 and
            // 6.
            d.colorID = i;
            d.lifetime = i * 3;
        }

        GameObject slider = Build.Obj("ToolsSliderDot", null, 24, 0);
        // Tagged DOT and put on the dot layer, the same layer that whatIsDot and the game
        // controller's dotLayer select.
        slider.tag = "DOT";
        slider.layer = Build.DotLayer;
        Build.Add<CapsuleCollider2D>(slider, c => { c.size = new Vector2(0.3f, 6.06f); c.isTrigger = true; });
        SpriteRenderer sprite = Build.Add<SpriteRenderer>(slider);
        Build.Add<SliderDot>(slider, d =>
        {
            d.randomColors = Prefabs.DotColours;
            d.ignoreTheseColorsOnRandom = new Color[0];
            d.colRefS = sprite;
            // The hinge point is a kinematic Rigidbody2D on its own child of the slider.
            d.hingePoint = Build.Add<Rigidbody2D>(Build.Obj("HingePoint", slider.transform), r => r.bodyType = RigidbodyType2D.Kinematic);
        });
        GameObject shadow = Build.Obj("Shadow", slider.transform);
        Build.Add<SpriteRenderer>(shadow);
        Build.Add<SliderShadowLengthAdjust>(shadow);

        GameObject point;
        using (Engine.Assets())
        {
            // Built inside the asset block, so it serves as the prefab that LineDrawer gets as
            // dotPrefab below; the marker points are copies of it.
            point = Build.Obj("LinePoint");
            Build.Add<SpriteRenderer>(point);
        }
        GameObject line = Build.Obj("LineDrawer", null, 20, 4);
        Transform points = Build.Obj("Points", line.transform).transform;
        // These four positions feed both the marker copies and BezierCurve.points, so a change to
        // this list moves the markers and the curve together.
        List<Vector3> at = new List<Vector3> { new Vector3(0, 0), new Vector3(1, 1), new Vector3(2, 0), new Vector3(3, 1) };
        foreach (Vector3 p in at)
        {
            Object.Instantiate(point, points).transform.localPosition = p;
        }
        Build.Add<LineDrawer>(line, l =>
        {
            l.dotPrefab = point;
            l.lineR = Build.Add<LineRenderer>(line);
            l.linePointParent = points;
            l.smoothCount = 30;
        });
        Build.Add<BezierCurve>(line, b => b.points = at.ToArray());

        GameObject animated = Build.Obj("AnimatorCullingSetUp");
        Build.Add<AnimatorCullingSetUp>(animated);
        // Two child animators with different culling modes; the second is switched off after it is
        // set up.
        Build.Add<Animator>(Build.Obj("Animated", animated.transform), a => a.cullingMode = AnimatorCullingMode.CullCompletely);
        Build.Add<Animator>(Build.Obj("AnimatedHidden", animated.transform), a => a.cullingMode = AnimatorCullingMode.CullUpdateTransforms).gameObject.SetActive(false);

        GameObject mask = Build.UI("ToolsScrollMask", null);
        ((RectTransform)mask.transform).sizeDelta = new Vector2(600, 200);
        RectTransform center = (RectTransform)Build.UI("Center", mask.transform).transform;
        GameObject panel = Build.UI("ToolsScroll", mask.transform);
        // Three 200-wide items with spacing 20 give a preferred width of 3 × 200 + 2 × 20 = 640,
        // using the layout group's default zero padding. That is 40 wider than the 600-wide mask,
        // so the row has room to scroll.
        Build.Add<HorizontalLayoutGroup>(panel, h => h.spacing = 20);
        Build.Add<ContentSizeFitter>(panel, f => f.horizontalFit = ContentSizeFitter.FitMode.PreferredSize);
        // The panel is its own ScrollRect content, so scrolling moves the same RectTransform that
        // the layout group and fitter size.
        Build.Add<ScrollRect>(panel, s => s.content = (RectTransform)panel.transform);
        for (int i = 0; i < 3; i++)
        {
            ((RectTransform)Build.Button("Item" + i, panel.transform).transform).sizeDelta = new Vector2(200, 200);
        }
        // Reads the panel, the Center marker and the mask together. Items use scales of 1.2 and
        // 0.8, and the focus range is 0.005.
        Build.Add<ScrollLockCustom>(panel, s =>
        {
            s.panel = (RectTransform)panel.transform;
            s.center = center;
            s.mask = (RectTransform)mask.transform;
            s.scaleBig = 1.2f;
            s.scaleSmall = 0.8f;
            s.focusRange = 0.005f;
        });
    }
}
