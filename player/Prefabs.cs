/*
 * Builds the climber body, its pose asset, the dot, coin and grid prefabs, and the difficulty and
 * cosmetics databases in code, each with fixed tuning values. Body lays out every limb from
 * limbRoots and limbDirections as a chain of JointsPerLimb joints spaced JointSpacing apart.
 * HandOffset computes the same end point, so other code can place things at a hand or foot without
 * reading a body. Pose reads the children of a built body, so it needs a body made by Body.
 * Difficulty takes the dot and coin prefabs, and Cosmetics makes the database that Body is given.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The prefabs and ScriptableObject assets of the project, in their plainest working form.</summary>
public static class Prefabs
{
    /// <summary>
    /// Distance between neighbouring joints, and from the torso anchor to the first joint; ten
    /// joints at 0.2 put a hand or foot 2 units from its root at rest.
    /// </summary>
    public const float JointSpacing = 0.2f;
    public const int JointsPerLimb = 10;
    /// <summary>
    /// Index order shared by limbRoots, limbDirections and BodyReferences.limbs: 0 ArmLeft, 1
    /// ArmRight, 2 LegLeft, 3 LegRight.
    /// </summary>
    public static readonly string[] LimbNames = { "ArmLeft", "ArmRight", "LegLeft", "LegRight" };
    /// <summary>
    /// Torso-local anchor of each limb's chain; the shoulder and thigh spawn points below reuse the
    /// same coordinates.
    /// </summary>
    static readonly Vector2[] limbRoots = { new Vector2(-0.2f, 0.25f), new Vector2(0.2f, 0.25f), new Vector2(-0.15f, -0.3f), new Vector2(0.15f, -0.3f) };
    /// <summary>
    /// Rest direction of each limb; it is normalised before use, so only its angle matters.
    /// </summary>
    static readonly Vector2[] limbDirections = { new Vector2(-0.5f, 0.85f), new Vector2(0.5f, 0.85f), new Vector2(-0.35f, -0.94f), new Vector2(0.35f, -0.94f) };

    /// <summary>
    /// Dot picks its random colours from these five, and Cosmetics tints its items with them.
    /// </summary>
    public static readonly Color[] DotColours = { new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.6f, 0.9f), new Color(0.3f, 0.8f, 0.3f), new Color(0.95f, 0.8f, 0.2f), Color.white };

    /// <summary>The world offset of a limb's hand or foot from the torso in the body's rest layout.</summary>
    public static Vector2 HandOffset(int limb) => limbRoots[limb] + limbDirections[limb].normalized * JointSpacing * JointsPerLimb;

    /// <summary>The climber: a torso and four limbs, each a chain of joints ending in a hand or foot.</summary>
    public static GameObject Body(CustomisationDataBase database, Transform fingerTarget)
    {
        // The disposable lasts to the end of the method, so every object built here is made inside
        // its scope.
        using var assets = Engine.Assets();
        GameObject body = Build.Obj("Body");
        Rigidbody2D torso = Build.Add<Rigidbody2D>(body, r => r.mass = 1f);
        Build.Add<SpriteRenderer>(body);
        BodyReferences refs = Build.Add<BodyReferences>(body);
        LimbsControl control = Build.Add<LimbsControl>(body, c =>
        {
            c.linearDragWhenLoose = 0.5f;
            c.angulerDragWhenLoose = 0.5f;
            c.linearDragNormal = 2f;
            c.angulerDragNormal = 2f;
            // A mask with only the limb layer's bit set, matching the layer each hand or foot is
            // given in the loop below.
            c.whatIsLimb = 1 << Build.LimbLayer;
            c.touchIndicator = Build.Add<SpriteRenderer>(Build.Obj("TouchIndicator", body.transform));
        });
        Build.Add<ComboDetector>(body);

        // Five tracked transforms, one per slot of the Pose target list: the body and the four
        // limb groups.
        refs.revivePos = new BodyState { trackObjs = Enumerable.Range(0, 5).Select(_ => new Tran()).ToArray() };
        // Four settings, named "1 pinned" to "4 pinned", all using the same follow force as each
        // FollowTarget (12) and the same knee force as each ConstantUpForce (2).
        refs.forceSetting = Enumerable.Range(1, 4).Select(n => new BodyReferences.ForceSettings { name = n + " pinned", followForce = 12f, kneeForce = 2f }).ToArray();
        refs.tensionAllowed = 0.5f;
        refs.timeOutExplosiveForce = 3f;
        refs.dotDetectRadius = 0.2f;
        refs.collectableDetectRadius = 0.3f;
        // Matches the layer that Dot and Coin put their trigger colliders on.
        refs.whatIsDot = 1 << Build.DotLayer;
        refs.database = database;
        refs.limbControl = control;
        refs.bodySprites = new[] { body.GetComponent<SpriteRenderer>() };
        refs.hoverColorTarget = new GameObject[0];
        refs.hairSpawnPoint = Build.Obj("HairSpawnPoint", body.transform, 0, 0.45f).transform;
        refs.headSpawnPoint = Build.Obj("HeadSpawnPoint", body.transform, 0, 0.45f).transform;
        refs.assAccesarySpawnPoint = Build.Obj("ButtSpawnPoint", body.transform, 0, -0.3f).transform;
        // The shoulder and thigh points sit at the same torso offsets as limbRoots, where the arm
        // and leg chains are anchored.
        refs.ShoulderSpawnPointL = Build.Obj("ShoulderSpawnPointL", body.transform, -0.2f, 0.25f).transform;
        refs.ShoulderSpawnPointR = Build.Obj("ShoulderSpawnPointR", body.transform, 0.2f, 0.25f).transform;
        refs.ThighSpawnPointL = Build.Obj("ThighSpawnPointL", body.transform, -0.15f, -0.3f).transform;
        refs.ThighSpawnPointR = Build.Obj("ThighSpawnPointR", body.transform, 0.15f, -0.3f).transform;

        List<LineRenderer> arms = new List<LineRenderer>();
        refs.limbs = new BodyReferences.Limb[4];
        for (int l = 0; l < 4; l++)
        {
            Transform group = Build.Obj(LimbNames[l], body.transform).transform;
            Vector2 dir = limbDirections[l].normalized;
            // The first joint ties to the torso at the limb's root; each later one ties to the
            // centre of the joint before it.
            Rigidbody2D previous = torso;
            Vector2 previousAnchor = limbRoots[l];
            Transform[] joints = new Transform[JointsPerLimb];
            for (int j = 0; j < JointsPerLimb; j++)
            {
                // Joint j sits (j+1) spacings out, so the last, j=9, is 2 units from the root, the
                // point HandOffset returns; for limb 0: (-0.2, 0.25) + (-0.507, 0.862) × 2 ≈
                // (-1.21, 1.97).
                Vector2 p = limbRoots[l] + dir * JointSpacing * (j + 1);
                GameObject joint = Build.Obj(LimbNames[l] + "Joint" + j, group, p.x, p.y);
                joints[j] = joint.transform;
                // Inner joints weigh 0.2 and the end joint 1, so each limb adds 2.8 to the torso's
                // 1.
                Rigidbody2D rb = Build.Add<Rigidbody2D>(joint, r => r.mass = j == JointsPerLimb - 1 ? 1f : 0.2f);
                Build.Add<DistanceJoint2D>(joint, d =>
                {
                    d.connectedBody = previous;
                    // With auto-configure off, connectedAnchor stays as set, in the connected
                    // body's local space.
                    d.autoConfigureConnectedAnchor = false;
                    d.connectedAnchor = previousAnchor;
                    d.distance = JointSpacing;
                    // Max-distance-only lets joints bunch together but never stretch past
                    // JointSpacing, like a rope.
                    d.maxDistanceOnly = true;
                });
                previous = rb;
                previousAnchor = Vector2.zero;
            }
            // Only the end joint gets the tag, the limb layer, a collider, a hinge and a
            // FollowTarget.
            GameObject hand = joints[JointsPerLimb - 1].gameObject;
            hand.tag = "LIMB";
            hand.layer = Build.LimbLayer;
            Build.Add<CircleCollider2D>(hand, c => c.radius = 0.2f);
            // This hinge is the pin that FollowTarget is handed below.
            HingeJoint2D pin = Build.Add<HingeJoint2D>(hand);
            FollowTarget follow = Build.Add<FollowTarget>(hand, f =>
            {
                f.pin = pin;
                f.force = 12f;
                f.maxForce = 12f;
                f.target = fingerTarget;
                f.disconnectedIndicator = Build.Obj("Disconnected", hand.transform);
            });

            ConstantUpForce[] knees = new ConstantUpForce[0];
            // Legs only (limbs 2 and 3): a ConstantUpForce on the fifth joint, between root and
            // foot; revert is true only for LegRight.
            if (l >= 2)
            {
                knees = new[] { Build.Add<ConstantUpForce>(joints[4].gameObject, k => { k.toe = hand.transform; k.root = joints[0]; k.revert = l == 3; k.force = 2f; }) };
            }
            // The line renderer sits on the limb group, and ArmRender is given all ten joints in
            // order.
            LineRenderer line = Build.Add<LineRenderer>(group.gameObject);
            arms.Add(line);
            Build.Add<ArmRender>(group.gameObject, a => { a.line = line; a.WP = joints.ToList(); });
            refs.limbs[l] = new BodyReferences.Limb { name = LimbNames[l], parent = group, rootJoint = joints[0], knees = knees, followScripts = follow };
        }
        refs.armsRenderers = arms.ToArray();
        // Wrist and ankle points are parented to each hand or foot, so they can only be made after
        // the loop has filled refs.limbs.
        Transform SpawnPoint(string name, int limb) => Build.Obj(name, refs.limbs[limb].followScripts.transform).transform;
        refs.wristSpawnPointL = SpawnPoint("WristSpawnPointL", 0);
        refs.wristSpawnPointR = SpawnPoint("WristSpawnPointR", 1);
        refs.ankleSpawnPointL = SpawnPoint("AnkleSpawnPointL", 2);
        refs.ankleSpawnPointR = SpawnPoint("AnkleSpawnPointR", 3);
        // Called last, once every limb, joint and spawn point exists.
        refs.GetJointDistance();
        return body;
    }

    /// <summary>A pose asset holding the body's rest layout (what StorePos records on a fresh body).</summary>
    public static StorePositionsOfChildren Pose(string name, GameObject body, Vector3 bodyPos, bool usePos)
    {
        BodyReferences refs = body.GetComponent<BodyReferences>();
        // Limb slots run ArmLeft, ArmRight, LegRight, LegLeft (3 before 2), the slot order
        // EndPoseDetection reads.
        Transform[] targets = { body.transform, refs.limbs[0].parent, refs.limbs[1].parent, refs.limbs[3].parent, refs.limbs[2].parent };
        return Build.Asset<StorePositionsOfChildren>(name, p =>
        {
            p.usePos = usePos;
            p.bodyPos = bodyPos;
            p.bodyRot = Quaternion.identity;
            // Each entry records the local position and rotation of every direct child, in child
            // order; for a limb group these are its ten joints.
            p.targets = targets.Select(t => new StorePositionsOfChildren.Tran
            {
                target = t,
                pos = t.Cast<Transform>().Select(c => c.localPosition).ToList(),
                rot = t.Cast<Transform>().Select(c => c.localRotation).ToList(),
            }).ToArray();
        });
    }

    /// <summary>A dot: coloured, with its pulse, fill and timer text; lifetime 0 never runs out.</summary>
    public static GameObject Dot()
    {
        using var assets = Engine.Assets();
        GameObject go = Build.Obj("Dot");
        go.tag = "DOT";
        go.layer = Build.DotLayer;
        Build.Add<CircleCollider2D>(go, c => { c.radius = 0.15f; c.isTrigger = true; });
        SpriteRenderer sprite = Build.Add<SpriteRenderer>(go);
        GameObject pulse = Build.Obj("Pulse", go.transform);
        Build.Add<Dot>(go, d =>
        {
            // The same array that Cosmetics tints with.
            d.randomColors = DotColours;
            d.ignoreTheseColorsOnRandom = new Color[0];
            d.giveRandomColorOnStart = true;
            d.colRefS = sprite;
            d.isActive = Build.Obj("Active", go.transform);
            d.pulse = Build.Add<UIController>(pulse);
            d.fill = Build.Image("Fill", go.transform);
            d.TimeFont = Build.Label("Time", go.transform);
            d.comboText = Build.Label("Combo", go.transform);
            // The fill image is handed the dot and its own object, so its colour can be copied
            // from the dot.
            Build.Add<CopyColorTarget>(d.fill.gameObject, c => { c.Target = go; c.dotScript = d; c.image = d.fill; });
        });
        return go;
    }

    /// <summary>A coin that a held limb collects.</summary>
    public static GameObject Coin()
    {
        using var assets = Engine.Assets();
        GameObject go = Build.Obj("Coin");
        go.tag = "COLLECTABLES";
        go.layer = Build.DotLayer;
        Build.Add<CircleCollider2D>(go, c => { c.radius = 0.2f; c.isTrigger = true; });
        Build.Add<Collectables>(go);
        // Saved inactive: a grid makes 30 and shows only as many as its level's density.
        go.SetActive(false);
        return go;
    }

    /// <summary>One cell of the endless dot field; made far below so that the spawner places every cell.</summary>
    public static GameObject Grid()
    {
        using var assets = Engine.Assets();
        GameObject go = Build.Obj("Grid", null, 0, -10000);
        Build.Add<DotsGrid>(go, g =>
        {
            g.whatIsDot = 1 << Build.DotLayer;
            g.startLine = Build.Obj("StartLine", go.transform);
            g.heightLine = Build.Obj("HeightLine", go.transform);
            g.heightTxt = Build.Add<TextMeshPro>(Build.Obj("HeightText", g.heightLine.transform));
            g.dotParent = Build.Obj("Dots", go.transform).transform;
            g.collectableParent = Build.Obj("Collectables", go.transform).transform;
        });
        return go;
    }

    /// <summary>
    /// Two levels listed in rising height; collectables and collectableChanceWeight pair by index,
    /// here a single coin with weight 1.
    /// </summary>
    public static DifficultyDataBase Difficulty(GameObject dot, GameObject coin) => Build.Asset<DifficultyDataBase>("DifficultyDataBase", d =>
    {
        d.gridSize = 3f;
        d.dotScale = 1f;
        d.collectableScale = 1f;
        d.padding = 0.3f;
        d.dotPrefab = dot;
        d.collectables = new[] { coin };
        d.collectableChanceWeight = new[] { 1 };
        d.height = new[] { 12f, 24f };
        d.levels = new[]
        {
            new DifficultyDataBase.Levels { height = -1000, dotsDensity = 18, dotSpacing = 0.8f, hasLifeTimeChance = 25, minDotLifetime = 3, maxDotLifetime = 6, collectableDensity = 3, collectableSpacing = new[] { 0.5f }, specialObjects = new DifficultyDataBase.SpecialObjects[0] },
            new DifficultyDataBase.Levels { height = 12, dotsDensity = 15, dotSpacing = 0.9f, hasLifeTimeChance = 50, minDotLifetime = 2, maxDotLifetime = 5, collectableDensity = 4, collectableSpacing = new[] { 0.5f }, specialObjects = new DifficultyDataBase.SpecialObjects[0] },
        };
    });

    /// <summary>The wardrobe's database: a few items per part, the first of each free.</summary>
    public static CustomisationDataBase Cosmetics()
    {
        GameObject accessory;
        // Only the accessory prefab is built inside this scope; the part and database assets below
        // are made after it has ended.
        using (Engine.Assets())
        {
            accessory = Build.Obj("Accessory");
            GameObject layer = Build.Obj("Layer", accessory.transform);
            Accessories acc = Build.Add<Accessories>(layer, a =>
            {
                a.baseImage = Build.Add<SpriteRenderer>(Build.Obj("Base", layer.transform));
                a.maskImage = Build.Add<SpriteRenderer>(Build.Obj("Pattern", layer.transform));
                a.spriteMask = Build.Add<SpriteMask>(Build.Obj("Mask", layer.transform));
            });
            Build.Add<LayeredAccessories>(accessory, l => l.layers = new[] { acc });
        }
        // Makes one part's asset holding count items, all sharing the one accessory prefab; only
        // item 0 is free.
        DB_Objects Part(string name, CosmeticPart part, int count, int price)
        {
            DB_Objects db = Build.Asset<DB_Objects>(name, d =>
            {
                d.part = part;
                d.prefab = accessory;
                d.partPrice = price;
                // Item i is tinted halfway from white to DotColours[i % 5]: item 0 gets (0.95,
                // 0.6, 0.6) and item 1 gets (0.6, 0.8, 0.95).
                d.list = Enumerable.Range(0, count).Select(i => new AccesariesLayeredDB
                {
                    name = part + " " + i,
                    free = i == 0,
                    cosmeticPart = part,
                    layers = new[] { new AccesarySet { baseImage = Build.Blank(part + " " + i), baseColor = Color.Lerp(Color.white, DotColours[i % DotColours.Length], 0.5f) } },
                }).ToArray();
            });
            // Called explicitly once the fields are set, so it runs on the finished list.
            db.OnValidate();
            return db;
        }
        return Build.Asset<CustomisationDataBase>("CustomisationDataBase", c =>
        {
            // Skin and hair cost 500 and every other part 300; each part has three items.
            c.skinLists = Part("Skins", CosmeticPart.Skin, 3, 500);
            c.hairLists = Part("Hair", CosmeticPart.Hair, 3, 500);
            c.buttLists = Part("Butt", CosmeticPart.Butt, 3, 300);
            c.wraistLists = Part("Wrist", CosmeticPart.Wrist, 3, 300);
            c.ankleLists = Part("Ankle", CosmeticPart.Ankle, 3, 300);
            c.leftShoulderLists = Part("LeftShoulder", CosmeticPart.LeftShoulder, 3, 300);
            c.rightShoulderLists = Part("RightShoulder", CosmeticPart.RightShoulder, 3, 300);
            c.leftThighLists = Part("LeftThigh", CosmeticPart.LeftThigh, 3, 300);
            c.rightThighLists = Part("RightThigh", CosmeticPart.RightThigh, 3, 300);
        });
    }
}
