/*
 * Drives inspector tools in the climbing scene and checks their effect: storing and reapplying the
 * start pose, laying limb joints out at set distances, the line drawer following its point
 * hierarchy, and the boards generator filling and clearing its area. Commands.Execute presses an
 * inspector button by object and method name and returns a "ran" line that the tests compare.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class InspectorToolsTests
{
    /// <summary>
    /// Reads only the direct children of each limb's parent, limb by limb, so two calls give lists
    /// of equal length that can be zipped point by point.
    /// </summary>
    static List<Vector3> Joints() => Play.Body.limbs.SelectMany(l => l.parent.Cast<Transform>()).Select(t => t.position).ToList();

    [Fact]
    public void ApplyPosPutsEveryLimbJointBackWhereStorePosRecordedIt()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        // The left arm is moved first so the stored pose differs from the default one.
        Play.Move(Play.Limb("ArmLeft"), new Vector3(-1.6f, 2.6f));
        List<Vector3> stored = Joints();
        Assert.Equal("ran StartPoseNormal.StorePos", Commands.Execute("button StartPoseNormal StorePos"));

        // Moving two other limbs must shift at least one joint by more than 0.2; otherwise
        // ApplyPos would pass without doing anything.
        Play.Move(Play.Limb("ArmRight"), new Vector3(1.8f, 2.4f));
        Play.Move(Play.Limb("LegLeft"), new Vector3(-1.4f, -2.4f));
        Assert.Contains(Joints().Zip(stored), p => Vector3.Distance(p.First, p.Second) > 0.2f);
        GameController.instance.startPoseNormal.ApplyPos();

        // Every joint returns to within 1e-4 of where StorePos recorded it.
        Assert.All(Joints().Zip(stored), p => Assert.True(Vector3.Distance(p.First, p.Second) < 1e-4f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ChangeLengthLaysEachLimbOutSidewaysAtItsJointDistance()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        AdjustLimbsLength adjust = Play.Body.GetComponent<AdjustLimbsLength>();
        adjust.armsJointDistance = 0.25f;
        adjust.legsJointDistance = 0.15f;

        adjust.ChangeLength();

        // The table assumes limbs 0 and 1 are the arms and 2 and 3 the legs, with left limbs laid
        // out toward negative x.
        float[] spacing = { -0.25f, 0.25f, -0.15f, 0.15f };
        for (int l = 0; l < 4; l++)
        {
            Transform limb = Play.Body.limbs[l].parent;
            for (int j = 0; j < Prefabs.JointsPerLimb; j++)
            {
                // Joint j lies spacing × j from its limb root along x and level with it; for
                // example, the right arm's joint 2 is 0.5 to the right.
                Vector3 offset = limb.GetChild(j).position - limb.position;
                Assert.Equal(spacing[l] * j, offset.x, 4);
                Assert.Equal(0f, offset.y, 4);
            }
        }
    }

    [Fact]
    public void TheLineDrawerRedrawsWhenAPointIsAddedOrRemovedInTheHierarchy()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        LineDrawer line = Object.FindObjectOfType<LineDrawer>();
        Vector3[] drawn = line.pos;

        // A point added at local x 4 changes the drawn positions after one frame.
        Transform added = Object.Instantiate(line.dotPrefab, line.linePointParent).transform;
        added.localPosition = new Vector3(4, 0);
        Engine.Step();
        Assert.NotEqual(drawn, line.pos);

        // Two frames pass after Destroy because Unity removes the object only at the end of a
        // frame; the positions then match the ones drawn before the point was added.
        Object.Destroy(added.gameObject);
        Engine.Step();
        Engine.Step();
        Assert.Equal(drawn, line.pos);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BoardsGeneratorFillsItsAreaWithSpacedTimedDotsAndDeletesThem()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        BoardsGenerator generator = Object.FindObjectOfType<BoardsGenerator>();
        // The generator's borders start hidden.
        Assert.All(generator.borders, b => Assert.False(b.activeSelf));

        // One Generate places 6 to 9 dots as the spawn parent's only children, each active and
        // within 2.5 of the centre on both axes.
        Assert.Equal("ran ToolsBoardsGenerator.Generate", Commands.Execute("button ToolsBoardsGenerator Generate"));
        Dot[] dots = generator.spawnParent.GetComponentsInChildren<Dot>(true);
        Assert.InRange(dots.Length, 6, 9);
        Assert.Equal(dots.Length, generator.spawnParent.childCount);
        foreach (Dot dot in dots)
        {
            Vector3 p = dot.transform.localPosition;
            Assert.True(dot.gameObject.activeSelf);
            Assert.InRange(p.x, -2.5f, 2.5f);
            Assert.InRange(p.y, -2.5f, 2.5f);
            // Each dot is also more than 0.8 from every other dot in the scene, is coloured by its
            // colorID rather than at random on start, and has a lifetime of -1 or from 4 up to
            // below 10.
            Assert.All(Object.FindObjectsOfType<Dot>().Where(d => d != dot), d => Assert.True(Vector2.Distance(d.transform.position, dot.transform.position) > 0.8f));
            Assert.False(dot.giveRandomColorOnStart);
            Assert.Equal(dot.randomColors[dot.colorID], dot.colRefS.color);
            Assert.True(dot.lifetime == -1 || dot.lifetime >= 4 && dot.lifetime < 10, "lifetime " + dot.lifetime);
        }
        // At least one dot is timed.
        Assert.Contains(dots, d => d.lifetime > 0);

        // The dots take every palette colour but those the prefab leaves out.
        Dot prefab = generator.objectsToBePlaced[0].prefabs[0].GetComponent<Dot>();
        // Generates six times and gathers every colour ID used, sorted, so a colour missing from
        // one run is likely to show up in another.
        int[] Colours()
        {
            HashSet<int> ids = new HashSet<int>();
            for (int i = 0; i < 6; i++)
            {
                Commands.Execute("button ToolsBoardsGenerator Generate");
                ids.UnionWith(generator.spawnParent.GetComponentsInChildren<Dot>(true).Select(d => d.colorID));
            }
            return ids.OrderBy(id => id).ToArray();
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Colours());
        // Excluding palette colours 4 and 1 on the prefab removes exactly those IDs from later
        // runs.
        prefab.ignoreTheseColorsOnRandom = new[] { prefab.randomColors[4], prefab.randomColors[1] };
        Assert.Equal(new[] { 0, 2, 3 }, Colours());

        // DeleteAll leaves the spawn parent with no children.
        Commands.Execute("button ToolsBoardsGenerator DeleteAll");
        Assert.Equal(0, generator.spawnParent.childCount);
        Assert.Empty(Engine.Exceptions);
    }
}
