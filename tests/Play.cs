// Each test starts as a new run of the game: fresh static state, a fresh persistentDataPath, the engine reset,
// and what the game logs captured. Tests run one at a time, since the engine and the game keep static state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    /// <summary>
    /// Each test gets its own folder, so saved files never carry from one test to the next.
    /// </summary>
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "zsnc-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter _console = Console.Out;

    protected Play()
    {
        Directory.CreateDirectory(DataPath);
        // The game's persistent data path is taken from this variable.
        Environment.SetEnvironmentVariable(Application.DataPathSetting, DataPath);
        // The game's console output is captured for assertions on Log.
        Console.SetOut(Log);
        Engine.Reset();
        // The engine is reset first, then the game's statics are put back to their start values.
        NewRun();
    }

    // The game's statics as at a new start of the program (they live in memory only).
    static readonly List<(FieldInfo field, object value)> Initial = new List<(FieldInfo, object)>();

    static Play()
    {
        foreach (Type type in typeof(TheGame).Assembly.GetTypes())
        {
            // Generic definitions have no statics to read without type arguments, so they are
            // skipped along with compiler-generated types.
            if (type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
            // Running the static constructor first makes the snapshot hold the initialized values,
            // not defaults.
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) Initial.Add((f, Copy(f.GetValue(null))));
        }
    }

    static object Copy(object value)
    {
        // Arrays and generic lists are copied element by element, nested ones included, so a test
        // that changes their contents leaves the snapshot untouched. Any other value is kept by
        // reference.
        if (value is Array array)
        {
            Array copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(array.GetValue(i)), i);
            return copy;
        }
        // Requires a public parameterless constructor, which generic lists have.
        if (value is IList list && value.GetType().IsGenericType)
        {
            IList copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) copy.Add(Copy(item));
            return copy;
        }
        return value;
    }

    protected static void NewRun()
    {
        // Each restore copies again, so the snapshot is never handed out itself.
        foreach ((FieldInfo field, object value) in Initial) field.SetValue(null, Copy(value));
    }

    protected void Begin(string scene = "splash")
    {
        Host.Begin(scene);
        // Runs the host's frames, so the scene has settled before the first command.
        Engine.Frames(Host.FramesAfterCommand);
    }

    protected string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines) output += Host.Run(line);
        return output;
    }

    protected static string Screen() { return Host.Show(); }

    protected void StartGame(TheGame.MODE mode = TheGame.MODE.HIGHSCORE)
    {
        Ixrito.Language.Texts.CurrentLanguage = Ixrito.Language.Texts.LANGUAGE.ENGLISH;
        TheGame.GameMode = mode;
        Begin("game");
    }

    // No more waves: only what is already launched stays in the air.
    protected static void StopWaves()
    {
        Find<WaveManager>("ClassicWaves").Stop();
        Find<WaveManager>("ZenWaves").Stop();
    }

    // Runs frames until the condition holds or the seconds have passed.
    protected static bool WaitFor(Func<bool> condition, float seconds)
    {
        // For example, 5 seconds at a frame time of 0.02 gives up to 250 frames. The condition is
        // checked once more after the last frame, so 0 seconds still checks once.
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    // Waits for an object in view that moves slowly enough to aim at (a launched body near its highest point).
    protected static GameObject WaitInView(string name, float seconds = 30) { return WaitInView<Transform>(name, seconds); }

    // Waits for an object in view that carries a T and moves slowly enough to aim at (a launched body near its top).
    protected static GameObject WaitInView<T>(string name, float seconds = 30)
    {
        GameObject found = null;
        Assert.True(WaitFor(() =>
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.name == name && go.activeInHierarchy && go.GetComponent<T>() != null && Host.InView(go) && Slow(go)) found = go;
            return found != null;
        }, seconds), name + " never came into view");
        return found;
    }

    protected static bool Slow(GameObject go)
    {
        if (go == null) return false;
        Rigidbody body = go.GetComponent<Rigidbody>();
        // An object without a Rigidbody counts as slow. A kinematic body never does.
        return body == null || (!body.isKinematic && body.velocity.magnitude < 1.5);
    }

    protected static bool Playing(string clip)
    {
        foreach (GameObject go in Engine.SceneObjects())
        {
            AudioSource source = go.GetComponent<AudioSource>();
            if (source != null && source.clip != null && source.clip.name == clip && source.isPlaying) return true;
        }
        return false;
    }

    protected static bool Active(string name) { return GameObject.Find(name) != null; }

    /// <summary>
    /// A missing object makes this throw instead of returning null.
    /// </summary>
    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    protected void NoErrors() { Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors)); }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(_console);
        Environment.SetEnvironmentVariable(Application.DataPathSetting, null);
        // A folder that cannot be deleted is left behind instead of failing the test.
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
