/*
 * Tests for frame-driven helpers, plus small utilities: coroutine tasks, the MonoBehaviour
 * singleton, the weighted random pool, calendar dates, Toolkit maths, textures, hierarchy and file
 * copying, rich-text tags and transform extensions. Each test resets Host in the constructor.
 * Host.Step runs frames, so coroutines advance and destroyed GameObjects go away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fragment;
using Fragment.Utility.RichTextExtensions;
using Fragment.Utility.TransformExtensions;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    public UtilityTests()
    {
        Host.Reset();
    }

    /// <summary>
    /// Adds 0 through 4 to the list, pausing one frame after each number, so the list shows how
    /// many frames the task has run.
    /// </summary>
    static IEnumerator Count(List<int> seen)
    {
        for (int i = 0; i < 5; i++)
        {
            seen.Add(i);
            yield return null;
        }
    }

    [Fact]
    public void TaskRunsOverFramesPausesAndStops()
    {
        var seen = new List<int>();
        var finished = new List<bool>();
        var task = new Task(Count(seen));
        task.Finished += manual => finished.Add(manual);

        // One frame runs the coroutine up to its first yield.
        Host.Step();
        Assert.Equal(new[] { 0 }, seen);
        task.Pause();
        Host.Step(3);
        Assert.Single(seen);
        task.Unpause();
        Host.Step(10);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, seen);
        // Finished fires once, with false, when the coroutine runs to its end. The Stop call below
        // fires it with true.
        Assert.Equal(new[] { false }, finished);
        Assert.False(task.Running);

        var stopped = new Task(Count(new List<int>()));
        stopped.Finished += manual => finished.Add(manual);
        Host.Step(2);
        stopped.Stop();
        Host.Step(3);
        Assert.Equal(new[] { false, true }, finished);
    }

    class CountingSingleton : MonoSingleton<CountingSingleton>
    {
        /// <summary>
        /// Counts calls to Init, to show the singleton initializes only once.
        /// </summary>
        public int Inits;

        protected override void Init()
        {
            Inits++;
        }
    }

    [Fact]
    public void MonoSingletonCreatesOneInstanceAndDestroysCopies()
    {
        CountingSingleton first = CountingSingleton.Instance;
        Assert.Same(first, CountingSingleton.Instance);
        // The first access to Instance creates a GameObject named after the type.
        Assert.Equal("CountingSingleton", first.gameObject.name);
        Assert.Equal(1, first.Inits);

        var other = new GameObject("copy");
        other.AddComponent<CountingSingleton>();
        Host.Step();
        // The copy's GameObject is gone after one frame. Unity's overloaded == makes a destroyed
        // object compare equal to null.
        Assert.True(other == null);
        Assert.Same(first, CountingSingleton.Instance);
    }

    [Fact]
    public void WeightedRandomPoolDrawsByWeight()
    {
        var pool = new WeightedRandomPool<string>();
        pool.AddElement("a", 0);
        pool.AddElement("b", 3);
        // Without a weight, "c" is drawn about a third as often as "b". With 8000 draws the
        // expected split is 6000 to 2000, a ratio of 3. The 2.5 to 3.6 range allows for chance.
        // "a" has weight 0 and is never drawn.
        pool.AddElement("c");
        var counts = new Dictionary<string, int> { { "a", 0 }, { "b", 0 }, { "c", 0 } };
        for (int i = 0; i < 8000; i++)
            counts[pool.GetRandomElement()]++;
        Assert.Equal(0, counts["a"]);
        Assert.InRange(counts["b"] / (double)counts["c"], 2.5, 3.6);

        pool.SetWeight("a", 2);
        // AdjustWeight adds to the current weight: 2 + 3 gives 5.
        pool.AdjustWeight("a", 3);
        Assert.Equal(5, pool.GetWeight("a"));
        // Setting the weight of an element not in the pool throws.
        Assert.Throws<ArgumentException>(() => pool.SetWeight("d", 1));
        var other = new WeightedRandomPool<string>();
        other.AddElement("b", 7);
        other.AddElement("d", 2);
        // Combining takes the other pool's weight for "b" (7), not the sum 3 + 7. It also adds
        // "d".
        pool.Combine(other);
        Assert.Equal(7, pool.GetWeight("b"));
        Assert.True(pool.Contains("d"));
        pool.SetAllWeights(0);
        // With every weight at 0, no element can be drawn. The same holds for an empty pool.
        Assert.False(pool.HasAvailableElements());
        pool.Clear();
        Assert.Empty(pool.Elements);
        Assert.False(new WeightedRandomPool<int>().HasAvailableElements());
    }

    [Fact]
    public void DateRollsOverMonthsAndYears()
    {
        int changes = 0;
        Action<Date> onChange = d => changes++;
        // DateChanged is static, so the handler is removed in finally to keep it from counting
        // changes in later tests.
        Date.DateChanged += onChange;
        try
        {
            // 2001 is not a leap year, so 28 February rolls to 1 March. ToString prints day and
            // month only.
            var february = new Date(28, 2, 2001);
            february.NextDay();
            Assert.Equal("01.03", february.ToString());
            var newYear = new Date(31, 12, 2000);
            newYear.NextDay();
            Assert.Equal("01.01", newYear.ToString());
            Assert.Equal(2001, newYear.Year);
            newYear.NextMonth();
            Assert.Equal(2, newYear.Month);
            Assert.Equal(6, changes);
        }
        finally
        {
            Date.DateChanged -= onChange;
        }
    }

    [Fact]
    public void ToolkitMathsTexturesAndRichText()
    {
        Assert.Equal(270f, Toolkit.ClampAngle(-90));
        // Angles wrap into 0 to 360: -90 becomes 270, and 725 minus 720 gives 5.
        Assert.Equal(5f, Toolkit.ClampAngle(725));
        // The distance ignores y: dx 3 and dz 4 give 5, while the y difference of 4 drops out.
        Assert.Equal(5f, Toolkit.XYDist(new Vector3(0, 5, 0), new Vector3(3, 9, 4)), 4);
        Assert.Equal("file://C:\\games\\a.png", Toolkit.FixFilePathForUnityWWW("C:/games/a.png"));

        Texture2D texture = Toolkit.CreateSolidColorTexture(3, 2, Color.red);
        for (int x = 0; x < 3; x++)
            for (int y = 0; y < 2; y++)
                Assert.Equal(Color.red, texture.GetPixel(x, y));

        Assert.Equal("<color=red>hot</color>", "hot".Color(TextColor.Red));
        // The byte components are written in hex with a full alpha byte appended: 255, 128, 0
        // becomes ff8000ff.
        Assert.Equal("<color=#ff8000ff>x</color>", "x".Color(255, 128, 0));
        Assert.Equal("<b>x</b>", "x".Bold());
        Assert.Equal("<i>x</i>", "x".Italics());
    }

    [Fact]
    public void ToolkitWalksTheHierarchy()
    {
        var root = new GameObject("root");
        var child = new GameObject("child");
        var grandchild = new GameObject("grandchild");
        child.transform.parent = root.transform;
        grandchild.transform.parent = child.transform;
        new GameObject("second").transform.parent = root.transform;

        // GetChildren returns direct children only, in order, so the grandchild is left out.
        Assert.Equal(new[] { "child", "second" }, Toolkit.GetChildren(root).Select(g => g.name));
        Assert.Equal(2, Toolkit.GetNumberOfParents(grandchild));
        // The object with the fewest parents is picked, whatever its place in the array. An empty
        // array gives null.
        Assert.Same(root, Toolkit.GetRootObject(new[] { grandchild, root, child }));
        Assert.Null(Toolkit.GetRootObject(new GameObject[0]));
        // The search goes below direct children, finding the grandchild by name.
        Assert.Same(grandchild, Toolkit.FindGameObjectInChildren(root.transform, "grandchild"));
        Assert.Null(Toolkit.FindGameObjectInChildren(root.transform, "nobody"));
    }

    [Fact]
    public void ToolkitCopiesDirectoriesWithoutIgnoredFiles()
    {
        string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        string target = source + "-copy";
        Directory.CreateDirectory(Path.Combine(source, "sub"));
        File.WriteAllText(Path.Combine(source, "a.txt"), "a");
        File.WriteAllText(Path.Combine(source, "a.meta"), "m");
        File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");
        try
        {
            // The ignore list ".META" excludes "a.meta", so extensions match without regard to
            // case. The recursive flag copies the "sub" folder too.
            Toolkit.DirectoryCopy(source, target, true, new[] { ".META" });
            Assert.True(File.Exists(Path.Combine(target, "a.txt")));
            Assert.False(File.Exists(Path.Combine(target, "a.meta")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
            // A file already there is kept unless it may be replaced.
            Assert.Throws<IOException>(() => Toolkit.FileCopy(Path.Combine(source, "a.meta"), Path.Combine(target, "a.txt"), false));
            Assert.Equal("a", File.ReadAllText(Path.Combine(target, "a.txt")));
        }
        finally
        {
            Directory.Delete(source, true);
            Directory.Delete(target, true);
        }
    }

    /// <summary>
    /// An empty component, used only as a search target on an inactive child.
    /// </summary>
    class Marker : MonoBehaviour
    {
    }

    [Fact]
    public void TransformExtensionsAndInactiveSearch()
    {
        var parent = new GameObject("parent");
        parent.transform.position = new Vector3(10, 0, 0);
        var item = new GameObject("item");
        item.transform.localPosition = new Vector3(1, 2, 3);
        item.transform.localScale = new Vector3(2, 2, 2);
        item.transform.Reparent(parent.transform);
        // Reparent keeps the local values, so local (1, 2, 3) under a parent at (10, 0, 0) lands
        // at world (11, 2, 3).
        Assert.Equal(new Vector3(11, 2, 3), item.transform.position);
        var copy = new GameObject("copy");
        copy.transform.CopyLocal(item.transform);
        Assert.Equal(new Vector3(1, 2, 3), copy.transform.localPosition);
        item.transform.Reset();
        Assert.Equal(Vector3.zero, item.transform.localPosition);
        Assert.Equal(Vector3.one, item.transform.localScale);

        var hidden = new GameObject("hidden");
        hidden.transform.parent = parent.transform;
        hidden.AddComponent<Marker>();
        hidden.SetActive(false);
        // Without the include-inactive flag, the component on the disabled child is not found.
        Assert.Null(parent.GetComponentInChildren<Marker>(false));
        Assert.NotNull(parent.GetComponentInChildren<Marker>(true));

        parent.transform.ClearAllChildren();
        // The parent has no children right away, but the objects only compare equal to null after
        // Host.Step runs a frame.
        Assert.Equal(0, parent.transform.childCount);
        Host.Step();
        Assert.True(item == null && hidden == null);
    }
}
