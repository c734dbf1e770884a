/*
 * Each test builds a tiny scene from single components and checks how they behave. The components
 * are camera aspect handling, a per-platform hider, a spawner, camera borders, a resolution cap,
 * mesh and sprite number displays, a float-to mover and random-value caches. The Scene helper
 * registers one scene under a fixed name, starts it and runs two frames. This means setup code has
 * already run when the assertions read the results.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using static Example.Build;

// Components a scene may carry, each in a small scene of its own.
public class ComponentTests : Play
{
    /// <summary>
    /// Two frames pass so that the components' start-up and first updates have run before the
    /// caller asserts.
    /// </summary>
    void Scene(Action build)
    {
        Engine.AddScene("components", build);
        Engine.Start("components");
        Engine.Frames(2);
    }

    /// <summary>
    /// First case: 1280×720 is 16:9 and 4:3 is wanted, so the width is 0.75 and the bars are (1 −
    /// 0.75) / 2 = 0.125 each side. Second case: 1024×768 is 4:3 and 16:9 is wanted, so the height
    /// is (4/3) / (16/9) = 0.75 and y is 0.125.
    /// </summary>
    [Theory]
    [InlineData(1280, 720, 4, 3, 0.125f, 0, 0.75f, 1)]
    [InlineData(1024, 768, 16, 9, 0, 0.125f, 1, 0.75f)]
    public void AspectRatioLockerPillarboxesAWiderScreenAndLetterboxesANarrowerOne(int width, int height, int wantedWidth, int wantedHeight, float x, float y, float w, float h)
    {
        UnityEngine.Screen.SetResolution(width, height, true);
        Scene(() =>
        {
            AspectRatioLocker locker = Obj("Locker").AddComponent<AspectRatioLocker>();
            Set(locker, "_camera", MainCamera("Main Camera"));
            locker.DesiredAspectWidth = wantedWidth;
            locker.DesiredAspectHeight = wantedHeight;
        });
        Assert.Equal(new Rect(x, y, w, h), Camera.main.rect);
    }

    /// <summary>
    /// Only Android is turned off, and the test expects the renderer and collider to stay enabled
    /// on the platform the test runs on.
    /// </summary>
    [Fact]
    public void PlatformHiderLeavesShownWhatAnotherPlatformHides()
    {
        Renderer renderer = null;
        Collider collider = null;
        Scene(() =>
        {
            GameObject go = Obj("AndroidOnly");
            PlatformHider hider = go.AddComponent<PlatformHider>();
            hider.Renderers = new Renderer[] { renderer = go.AddComponent<MeshRenderer>() };
            hider.Colliders = new Collider[] { collider = Box(go, 1, 1) };
            hider.Android = false;
        });
        Assert.True(renderer.enabled);
        Assert.True(collider.enabled);
    }

    /// <summary>
    /// After Go, one frame passes, then the interval is raised by 1. The test expects one awake
    /// object at 0.5 s and a second only by 1.1 s, so the next spawn waits the interval.
    /// </summary>
    [Fact]
    public void AutomaticSpawnerWaitsTheSpawnIntervalItWasSet()
    {
        ObjectSpawner spawner = null;
        Scene(() =>
        {
            spawner = Obj("Spawner").AddComponent<ObjectSpawner>();
            GameObject thing = Obj("Thing");
            thing.AddComponent<SpawnableObject>();
            spawner._prefab = Engine.Prefab(thing);
            spawner._maxObjects = 3;
            spawner.ManualMode = false;
            spawner.IgnoreInTheWay = true;
        });
        spawner.Go();
        Engine.Frames(1);
        spawner.IncreaseSpawnInterval(1);
        Func<int> awake = () => spawner.GetComponentsInChildren<SpawnableObject>().Count(o => !o.IsSleeping());
        Engine.RunSeconds(0.5f);
        Assert.Equal(1, awake());
        Engine.RunSeconds(0.6f);
        Assert.Equal(2, awake());
    }

    [Fact]
    public void CameraBordersTurnWithTheFieldOfViewAndAspect()
    {
        Transform left = null, right = null, top = null, bottom = null;
        Scene(() =>
        {
            CameraAspectRatioScanner scanner = Obj("Scanner").AddComponent<CameraAspectRatioScanner>();
            Set(scanner, "_camera", MainCamera("Main Camera"));
            Set(scanner, "_cameraBorderLeft", left = Obj("Left").transform);
            Set(scanner, "_cameraBorderRight", right = Obj("Right").transform);
            Set(scanner, "_cameraBorderTop", top = Obj("Top").transform);
            Set(scanner, "_cameraBorderBottom", bottom = Obj("Bottom").transform);
        });
        // The left and right borders turn by the horizontal half-angle for a 60 degree vertical
        // field of view on a 16:9 screen. That is atan(16/9 × tan 30°), about 45.75°. The left
        // border is mirrored as 360 minus that angle. The top and bottom borders tilt by the
        // vertical half-angle, shown as 330 and 30.
        double angle = Math.Atan(16.0 / 9 * Math.Tan(Math.PI / 6)) * 180 / Math.PI;
        Assert.Equal(360 - angle, left.rotation.eulerAngles.y, 2);
        Assert.Equal(angle, right.rotation.eulerAngles.y, 2);
        Assert.Equal(330, top.rotation.eulerAngles.x, 2);
        Assert.Equal(30, bottom.rotation.eulerAngles.x, 2);

        // With a 90 degree field of view on a square screen, both half-angles become 45.
        Camera.main.fieldOfView = 90;
        UnityEngine.Screen.SetResolution(1000, 1000, true);
        Engine.Frames(1);
        Assert.Equal(45, right.rotation.eulerAngles.y, 2);
        Assert.Equal(45, bottom.rotation.eulerAngles.x, 2);
    }

    /// <summary>
    /// The expected sizes fit a height cap of 540 with the width scaled and truncated. Landscape
    /// 1920×1080 becomes 960×540. Portrait gives 1080 × 540 / 1920 = 303.75, truncated to 303. A
    /// screen of 800×450, already under the cap, is left alone.
    /// </summary>
    [Theory]
    [InlineData(1920, 1080, 960, 540)]
    [InlineData(1080, 1920, 303, 540)]
    [InlineData(800, 450, 800, 450)]
    public void ResolutionIsCappedInLandscapeAndPortrait(int width, int height, int expectedWidth, int expectedHeight)
    {
        UnityEngine.Screen.SetResolution(width, height, true);
        Scene(() => Obj("Resolution").AddComponent<ResolutionSetter>());
        Assert.Equal(expectedWidth, UnityEngine.Screen.width);
        Assert.Equal(expectedHeight, UnityEngine.Screen.height);
    }

    [Fact]
    public void MeshNumberShowsDigitsWithPrefixAlignedLeftOrCentred()
    {
        // Each digit mesh is 0.5 wide, so with a spacing of 0.1 the digits step 0.6 apart.
        Mesh[] digits = Enumerable.Range(0, 10).Select(i => new Mesh { name = i.ToString(), vertices = new[] { Vector3.zero, new Vector3(0.5f, 1, 0) } }).ToArray();
        MeshNumber left = null, centre = null;
        Scene(() =>
        {
            left = Obj("Left").AddComponent<MeshNumber>();
            centre = Obj("Centre").AddComponent<MeshNumber>();
            foreach (MeshNumber n in new[] { left, centre })
            {
                n.Numbers = digits;
                n.MaxDigits = 4;
                n.Spacing = 0.1f;
                // A negative number is expected to show without its sign, as 305.
                n.SetNumber(-305);
            }
            left.Prefix = new Mesh { name = "x", vertices = new[] { Vector3.zero, new Vector3(0.5f, 1, 0) } };
            Set(left, "_alignment", Enum.Parse(Get<object>(left, "_alignment").GetType(), "LEFT"));
        });
        Assert.Equal("x305", Host.Digits(left.gameObject));
        Assert.Equal("305", Host.Digits(centre.gameObject));
        // Left-aligned, the prefix sits at 0 and each digit follows 0.6 further on, over all four
        // slots.
        Assert.Equal(new[] { 0f, 0.6f, 1.2f, 1.8f }, left.GetComponentsInChildren<MeshFilter>().Select(f => (float)Math.Round(f.transform.localPosition.x, 3)));
        // Centred, the three digits of 305 sit at −0.6, 0 and 0.6, around the object's origin.
        Assert.Equal(new[] { -0.6f, 0f, 0.6f }, centre.GetComponentsInChildren<MeshFilter>().Take(3).Select(f => (float)Math.Round(f.transform.localPosition.x, 3)));

        // A new number shows after the next frame, with the unused slots dropped from the digit
        // string.
        centre.SetNumber(7);
        Engine.Frames(1);
        Assert.Equal("7", Host.Digits(centre.gameObject));
    }

    [Fact]
    public void UINumberShowsSpritesAlignedLeftOrCentred()
    {
        // Each digit sprite is 0.5 wide. There is no spacing here, so the digits step 0.5 apart.
        Sprite[] digits = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString(), bounds = new Bounds(Vector3.zero, new Vector3(0.5f, 1, 0)) }).ToArray();
        UINumber left = null, centre = null;
        Scene(() =>
        {
            left = Obj("Left").AddComponent<UINumber>();
            centre = Obj("Centre").AddComponent<UINumber>();
            foreach (UINumber n in new[] { left, centre })
            {
                n.Numbers = digits;
                n.MaxDigits = 3;
                n.SetNumber(27);
            }
            Set(left, "_alignment", UINumber.ALIGNMENT.LEFT);
        });
        SpriteRenderer[] shown = left.GetComponentsInChildren<SpriteRenderer>();
        Assert.Equal(new[] { "2", "7" }, shown.Take(2).Select(s => s.sprite.name));
        // The third slot of a three-digit display holds no sprite when only two digits are shown.
        Assert.Null(shown[2].sprite);
        Assert.Equal(new[] { 0f, 0.5f }, shown.Take(2).Select(s => s.transform.localPosition.x));
        // Centred, the two digits of 27 sit at ±0.25.
        Assert.Equal(new[] { -0.25f, 0.25f }, centre.GetComponentsInChildren<SpriteRenderer>().Take(2).Select(s => s.transform.localPosition.x));
    }

    /// <summary>
    /// Both movers start at y −3 and float toward y 2 at speed 5, so they arrive in about one
    /// second. They hold there for one second before returning. The glide mover has jumping back
    /// turned off.
    /// </summary>
    [Fact]
    public void FloatToMovesHoldsAndJumpsOrFloatsBack()
    {
        FloatTo jump = null, glide = null;
        Scene(() =>
        {
            jump = Obj("Jump", null, 0, -3).AddComponent<FloatTo>();
            glide = Obj("Glide", null, 0, -3).AddComponent<FloatTo>();
            foreach (FloatTo f in new[] { jump, glide })
            {
                Set(f, "_floatSpeed", 5f);
                f._target = new Vector3(0, 2, 0);
                f.StayAtTarget = false;
                f.HoldTime = 1;
            }
            glide.JumpBack = false;
        });
        Run("wait 1");
        Assert.True(Vector3.Distance(jump.transform.position, new Vector3(0, 2, 0)) < 0.1f);
        Run("wait 0.5");
        Assert.True(Vector3.Distance(jump.transform.position, new Vector3(0, 2, 0)) < 0.1f);
        Run("wait 0.5");
        // After the hold, the jumping mover is back at its start at once, while the gliding one is
        // still on its way.
        Assert.Equal(-3, jump.transform.position.y);
        Assert.True(glide.transform.position.y > -3 && glide.transform.position.y < 1.9f);

        // Go sends the jumping mover to the target again. By the same time the gliding one has
        // finished its return and rests idle.
        jump.Go();
        Run("wait 1");
        Assert.True(Vector3.Distance(jump.transform.position, new Vector3(0, 2, 0)) < 0.1f);
        Assert.Equal("IDLE", Get<object>(glide, "_state").ToString());
    }

    [Fact]
    public void RandomCachesStayInRangeWithNeighboursApart()
    {
        RandomRangeCacheFloat floats = null;
        RandomRangeCacheInt ints = null;
        Scene(() =>
        {
            floats = Obj("Floats").AddComponent<RandomRangeCacheFloat>();
            floats.Amount = 50;
            floats.MinValue = 2;
            floats.MaxValue = 4;
            floats.MinimalDistance = 0.5f;
            ints = Obj("Ints").AddComponent<RandomRangeCacheInt>();
            ints.Amount = 50;
            ints.MinValue = 1;
            ints.MaxValue = 3;
        });
        // 51 reads from a 50-value cache wrap round, which is why the last value must equal the
        // first.
        float[] f = Enumerable.Range(0, 51).Select(i => floats.Value()).ToArray();
        int[] n = Enumerable.Range(0, 51).Select(i => ints.Value()).ToArray();
        Assert.All(f, v => Assert.InRange(v, 2, 4));
        Assert.All(n, v => Assert.InRange(v, 1, 3));
        // The int range includes its upper bound, so 3 must turn up among the values.
        Assert.Contains(3, n);
        for (int i = 1; i < 50; i++)
        {
            // Neighbouring floats must differ by at least MinimalDistance. Neighbouring ints may
            // never repeat.
            Assert.True(Math.Abs(f[i] - f[i - 1]) >= 0.5f);
            Assert.NotEqual(n[i], n[i - 1]);
        }
        Assert.Equal(f[0], f[50]);
    }

    [Fact]
    public void AmazonTestCountsTheNumbersMadeOfTheSameDigits()
    {
        // solution counts the distinct numbers that can be made from the digits of its input. 12
        // gives 12 and 21. 112 gives 112, 121 and 211. 100 gives only itself, because arrangements
        // with a leading zero don't count.
        AmazonTest test = new GameObject("Amazon").AddComponent<AmazonTest>();
        Assert.Equal(2, test.solution(12));
        Assert.Equal(3, test.solution(112));
        Assert.Equal(1, test.solution(100));
    }
}
