/*
 * Drives the save example components and a set of static extension helpers through their own
 * public calls and checks what they leave behind. Tests that touch a scene start from
 * TestGame.Fresh and advance frames with Engine.Step or Engine.Run, so destroys and per-frame work
 * have happened before the assertions run. Helper tests that need no scene skip that reset.
 * Example<T> builds a component on an inactive object, so a test can assign its public fields
 * before activation runs Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BayatGames.SaveGamePro.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The SaveGamePro examples and the small helpers no scene reaches, driven through their own calls.</summary>
public class ExamplesAndHelpersTests
{
    /// <summary>
    /// B and C share the value 5, so this enum has three names but only two distinct values; the
    /// length test expects 3, which means names are counted, not distinct values.
    /// </summary>
    private enum Aliased { A = 0, B = 5, C = 5 }

    /// <summary>An inactive object holding T, so its public fields can be set before Awake.</summary>
    private static T Example<T>(string name, out GameObject go) where T : MonoBehaviour
    {
        go = new GameObject(name);
        // Deactivating before AddComponent holds Awake back until the caller calls
        // SetActive(true), so fields assigned in between are already set when Awake reads them.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void SaveTransform_LoadsIntoTheTargetAndAsANewOneAfterTheRootIsDestroyed()
    {
        TestGame.Fresh();
        SaveTransform example = new GameObject("Target").AddComponent<SaveTransform>();
        Transform target = example.transform;
        // Parenting under Root makes Target a non-root transform, so DestroyTarget is expected to
        // remove the whole Root hierarchy, which the later name check on Root verifies.
        target.SetParent(new GameObject("Root").transform, false);
        target.position = new Vector3(1, 2, 3);
        target.rotation = Quaternion.Euler(0, 0, 30);
        target.localScale = new Vector3(2, 2, 1);

        // Save records position, rotation and scale; all three are reset before Load, so the
        // asserted values can only come from the save.
        example.Save();
        target.position = Vector3.zero;
        target.rotation = Quaternion.identity;
        target.localScale = Vector3.one;
        example.Load();
        // While the target still exists, Load writes into that same transform instead of creating
        // another one.
        Assert.Same(target, example.target);
        AssertSaved(target);

        example.DestroyTarget();
        // The step lets the deferred destroy complete; the destroyed Unity object then compares ==
        // null even though the field still holds a reference, which is why Assert.True with == is
        // used rather than Assert.Null.
        Engine.Step();
        Assert.True(example.target == null);
        Assert.DoesNotContain(Engine.AllObjects(), o => o.name == "Root");
        // With the target gone, Load must build a new transform; only that it exists and carries
        // the saved values is checked.
        example.Load();
        Assert.True(example.target != null);
        AssertSaved(example.target);

        // A target with no parent is itself the root.
        SaveTransform root = new GameObject("Lone").AddComponent<SaveTransform>();
        root.DestroyTarget();
        Engine.Step();
        Assert.DoesNotContain(Engine.AllObjects(), o => o.name == "Lone");

        static void AssertSaved(Transform t)
        {
            Assert.Equal(new Vector3(1, 2, 3), t.position);
            // Rotation is compared through its z Euler angle to three decimals, because a
            // quaternion built from 30 degrees about z does not read back exactly.
            Assert.Equal(30f, t.rotation.eulerAngles.z, 3);
            Assert.Equal(new Vector3(2, 2, 1), t.localScale);
        }
    }

    [Fact]
    public void SaveTexture2D_ShowsClearsAndLoadsTheSavedSizeAndPixels()
    {
        TestGame.Fresh();
        Texture2D texture = new Texture2D(3, 2);
        // Six colours fill the 3x2 texture; i from 0 to 5 gives red 0, 1/6 … 5/6 and green running
        // the other way, so every pixel differs and any swap in order would show up.
        Color[] pixels = Enumerable.Range(0, 6).Select(i => new Color(i / 6f, 1 - i / 6f, 0.5f, 1)).ToArray();
        texture.SetPixels(pixels);
        texture.Apply();
        SaveTexture2D example = Example<SaveTexture2D>("Texture", out GameObject go);
        example.texture = texture;
        example.image = new GameObject("Image").AddComponent<Image>();
        // Activation is expected to show the texture as a sprite whose rect covers the full 3x2
        // image.
        go.SetActive(true);
        Assert.Same(texture, example.image.sprite.texture);
        Assert.Equal(new Rect(0, 0, 3, 2), example.image.sprite.rect);

        example.ClearImage();
        Assert.Null(example.image.sprite);
        example.Save();
        // The source is changed after Save, so Load has to restore the saved pixels; NotSame
        // confirms Load creates a new Texture2D instead of reusing the old one.
        texture.SetPixel(0, 0, Color.black);
        example.Load();

        Assert.NotSame(texture, example.texture);
        Assert.Equal(3, example.texture.width);
        Assert.Equal(2, example.texture.height);
        Assert.Equal(pixels, example.texture.GetPixels());
        Assert.Same(example.texture, example.image.sprite.texture);
        Assert.Equal(new Rect(0, 0, 3, 2), example.image.sprite.rect);
    }

    [Fact]
    public void SaveRuntimeGeneratedObjects_SpawnedChildrenComeBackAfterALoad()
    {
        TestGame.Fresh();
        GameObject prefab = new GameObject("Coin");
        new GameObject("Shine").transform.SetParent(prefab.transform, false);
        GameObject container = new GameObject("Container");
        SaveRuntimeGeneratedObjects example = Example<SaveRuntimeGeneratedObjects>("Spawner", out GameObject go);
        example.prefab = prefab;
        example.container = container;
        go.SetActive(true);

        // count is text. Two Spawn calls with "5" still leave five children, so a second Spawn
        // does not add to the first batch; the steps let any destroys take effect first.
        example.count = "5";
        example.Spawn();
        Engine.Step();
        example.Spawn();
        Engine.Step();
        Assert.Equal(5, container.transform.childCount);
        List<Vector3> spots = new List<Vector3>();
        foreach (Transform child in container.transform)
        {
            Assert.Equal("Coin(Clone)", child.name);
            // Spawned children are expected within x from -20 to 20.
            Assert.InRange(child.position.x, -20f, 20f);
            // Local positions are recorded in child order, so the loaded children can be compared
            // one by one in that order.
            spots.Add(child.localPosition);
        }

        example.Save();
        example.DestroyAll();
        Engine.Step();
        Assert.Equal(0, container.transform.childCount);
        example.Load();
        Assert.Same(container, example.container);
        // The existing container is kept, and each rebuilt child has the prefab's Shine child, so
        // Load instantiates the prefab again rather than creating bare objects.
        Assert.Equal(spots, container.transform.Cast<Transform>().Select(c => c.localPosition));
        Assert.All(container.transform.Cast<Transform>(), c => Assert.Equal("Shine", c.GetChild(0).name));

        // With no container, Load has to create one, and it gets the name "Container" along with
        // the saved children.
        example.container = null;
        example.Load();
        Assert.Equal("Container", example.container.name);
        Assert.Equal(spots, example.container.transform.Cast<Transform>().Select(c => c.localPosition));

        // An empty count spawns nothing and still clears the five loaded children, without
        // throwing.
        example.count = "";
        example.Spawn();
        Engine.Step();
        Assert.Equal(0, example.container.transform.childCount);
    }

    [Fact]
    public void MoveTransform_MovesXAndZByTheAxesEachFrame()
    {
        TestGame.Fresh();
        MoveTransform mover = new GameObject("Mover").AddComponent<MoveTransform>();
        mover.transform.position = new Vector3(0, 3, 0);
        Input.SetAxis("Horizontal", 1f);
        Input.SetAxis("Vertical", -0.5f);
        // Two steps with axes 1 and -0.5 give x 0.2 and z -0.1, so one step moves 0.1 times each
        // axis, and y stays at 3.
        Engine.Step();
        Engine.Step();
        Vector3 p = mover.transform.position;
        Assert.Equal(0.2f, p.x, 4);
        Assert.Equal(3f, p.y, 4);
        Assert.Equal(-0.1f, p.z, 4);
    }

    [Fact]
    public void Lottery_DrawsByWeightAndNeverAZeroWeight()
    {
        TestGame.Fresh();
        // A fixed seed makes the 4000 draws repeat the same way on every run.
        UnityEngine.Random.InitState(7);
        // Only 20 (weight 3) and 40 (weight 1) can win. Their expected ratio is 3, and the range
        // from 2.4 to 3.8 allows for sampling spread.
        Dictionary<int, int> weights = new Dictionary<int, int> { { 10, 0 }, { 20, 3 }, { 30, 0 }, { 40, 1 }, { 50, 0 } };
        Dictionary<int, int> drawn = new Dictionary<int, int>();
        for (int i = 0; i < 4000; i++)
        {
            int id = Lottery.GetRewardID_Int(weights);
            drawn[id] = drawn.TryGetValue(id, out int n) ? n + 1 : 1;
        }
        Assert.Equal(new[] { 20, 40 }, drawn.Keys.OrderBy(k => k));
        Assert.InRange(drawn[20] / (double)drawn[40], 2.4, 3.8);
        // An empty table, or one whose weights are all zero, returns 0 instead of a key.
        Assert.Equal(0, Lottery.GetRewardID_Int(new Dictionary<int, int>()));
        Assert.Equal(0, Lottery.GetRewardID_Int(new Dictionary<int, int> { { 7, 0 } }));
    }

    [Fact]
    public void DictionaryExtension_GetsAddsAndRemovesWithoutThrowing()
    {
        Dictionary<string, int> dict = new Dictionary<string, int>();
        // A missing key reads as 0, AddData on an existing key replaces the value (8, not 13), and
        // RemoveKey on a missing key does nothing.
        Assert.Equal(0, dict.TryGet("gold"));
        dict.AddData("gold", 5);
        dict.AddData("gold", 8);
        Assert.Equal(8, dict.TryGet("gold"));
        dict.RemoveKey("silver");
        Assert.Single(dict);
        dict.RemoveKey("gold");
        Assert.Empty(dict);
    }

    [Fact]
    public void MathfExtension_ComparesTextAsNumbersAndKeepsOneDecimal()
    {
        // Max and Min compare the numeric values: "10" beats "9", although ordinal string order
        // would pick "9".
        Assert.Equal("10", "9".Max("10"));
        Assert.Equal("9", "9".Min("10"));
        // On equal values ("07" and "7"), both Max and Min return the argument, not the receiver.
        Assert.Equal("7", "07".Max("7"));
        Assert.Equal("07", "7".Min("07"));
        // A non-numeric receiver comes back unchanged.
        Assert.Equal("x", "x".Max("-1"));
        // Value_F1 rounds rather than truncates: 2.68 gives 2.7.
        Assert.Equal(3.1, 3.14159.Value_F1());
        Assert.Equal(2.7, 2.68.Value_F1());
    }

    [Fact]
    public void EnumExtension_CountsEveryName()
    {
        Assert.Equal(3, EnumExtension.GetEnumLength(typeof(Aliased)));
    }

    [Fact]
    public void Rigidbody2DExtension_EachCallSetsItsConstraintsAlone()
    {
        TestGame.Fresh();
        Rigidbody2D body = new GameObject("Body").AddComponent<Rigidbody2D>();
        RigidbodyConstraints2D X = RigidbodyConstraints2D.FreezePositionX, Y = RigidbodyConstraints2D.FreezePositionY,
            R = RigidbodyConstraints2D.FreezeRotation;
        // Each call is paired with the exact freeze bits it must leave. Constraints_X frees X and
        // keeps Y and rotation frozen, while ConstraintsX freezes X only.
        var cases = new (Action<Rigidbody2D> call, RigidbodyConstraints2D frozen)[]
        {
            (b => b.Constraints_X(), Y | R), (b => b.ConstraintsX(), X), (b => b.Constraints_Y(), X | R),
            (b => b.ConstraintsY(), Y), (b => b.Constraints_XY(), X | Y), (b => b.Constraints_Rotation(), R),
            (b => b.Constraints_All(), RigidbodyConstraints2D.FreezeAll), (b => b.Constraints_NoAll(), RigidbodyConstraints2D.None)
        };
        foreach (var c in cases)
        {
            // Resetting to FreezeAll before every call shows what each call sets on its own,
            // rather than what it adds to earlier calls.
            body.constraints = RigidbodyConstraints2D.FreezeAll;
            c.call(body);
            // Masking with FreezeAll limits the comparison to the position and rotation freeze
            // bits.
            Assert.Equal(c.frozen, body.constraints & RigidbodyConstraints2D.FreezeAll);
        }
    }

    [Fact]
    public void DoTweenExtension_NumberJumpsRunFromStartToTarget()
    {
        TestGame.Fresh();
        List<int> ints = new List<int>();
        List<string> order = new List<string>();
        List<float> floats = new List<float>();
        // Three overloads are covered: an int jump, an int jump with a completion callback, and a
        // float jump.
        DoTweenExtension.NumberJump(0, 10, 1f, v => ints.Add(v));
        DoTweenExtension.NumberJump(100, 50, 1f, v => order.Add(v.ToString()), () => order.Add("done"));
        DoTweenExtension.NumberJump(0f, 3.5f, 1f, v => floats.Add(v));
        // Running 1.2 s goes past the 1 s duration, so every tween has finished.
        Engine.Run(1.2f);

        Assert.True(ints.Count > 5);
        Assert.Equal(10, ints.Last());
        // Equality with the sorted list means the int values never went down on the way up.
        Assert.Equal(ints.OrderBy(v => v), ints);
        // The falling jump ends on 50, followed by exactly one completion call.
        Assert.Equal(new[] { "50", "done" }, order.Skip(order.Count - 2));
        Assert.Equal(1, order.Count(s => s == "done"));
        Assert.Equal(3.5f, floats.Last());
        // At least one reported value is fractional, so the float overload does not round to whole
        // numbers.
        Assert.Contains(floats, v => v != Math.Floor(v));
    }

    [Fact]
    public void DoTweenExtension_TextJumpShowsOneDecimalUpToTheNewNumber()
    {
        TestGame.Fresh();
        Text text = new GameObject("Score").AddComponent<Text>();
        bool done = false;
        text.TextJump(1f, 7.5f, 1f, () => done = true);
        HashSet<string> shown = new HashSet<string>();
        // Stepping one frame at a time for 1.1 s records every text the label shows during the 1 s
        // jump.
        for (float t = 0; t < 1.1f; t += Engine.FrameTime)
        {
            Engine.Step();
            shown.Add(text.text);
        }
        Assert.True(shown.Count > 10);
        // Every shown value is digits with at most one decimal place.
        Assert.All(shown, s => Assert.Matches(@"^\d+(\.\d)?$", s));
        Assert.Equal("7.5", text.text);
        Assert.True(done);
    }

    [Fact]
    public void AndroidToast_OffAndroidLogsTheMessageWithoutThrowing()
    {
        // TestGame.Logged captures log output. Away from Android, Toast logs "Toast:" followed by
        // the message.
        string log = TestGame.Logged(() => AndroidToast.Toast("saved!", AndroidToast.eToastType.eLong));
        Assert.Contains("Toast:saved!", log);
    }
}
