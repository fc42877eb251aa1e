using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the start does, on a fresh PlayerPrefs folder, and restarts it as a new run
/// of the program would: the engine and the game's static state start over, the save stays.
/// </summary>
public static class TestGame
{
    /// <summary>
    /// A fresh save folder holding the given PlayerPrefs (key, value pairs: ints, strings, or
    /// objects saved as JSON), the first scene, and game time until the home screen stands.
    /// </summary>
    public static void Boot(params object[] save) => Boot(true, save);

    public static void Boot(bool run, params object[] save)
    {
        string dir = Path.Combine(Path.GetTempPath(), "chickenfarm-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", dir);
        var ints = new Dictionary<string, int>();
        var strings = new Dictionary<string, string>();
        for (int i = 0; i < save.Length; i += 2)
        {
            if (save[i + 1] is int n)
            {
                ints[(string)save[i]] = n;
            }
            else
            {
                strings[(string)save[i]] = save[i + 1] as string ?? JsonConvert.SerializeObject(save[i + 1]);
            }
        }
        File.WriteAllText(Path.Combine(dir, "playerprefs.json"), JsonConvert.SerializeObject(new { ints, floats = new { }, strings }));
        Start(run);
    }

    /// <summary>A save past the intro and the tutorial, plus the given pairs.</summary>
    public static object[] Passed(params object[] more) => new object[] { "isGuidePassed", 1, "CG", 1 }.Concat(more).ToArray();

    /// <summary>Leaves the game as a phone does (the save is written), then starts the program again.</summary>
    public static void Restart()
    {
        EngineLoop.Pause(true);
        Start(true);
    }

    static void Start(bool run)
    {
        Debug.Output = null;
        ResetStatics();
        EngineLoop.Reset();
        Play.Start();
        if (run)
        {
            EngineLoop.Run(3);
        }
    }

    /// <summary>The game's singletons and event table live in static fields; a new program starts without them.</summary>
    public static void ResetStatics()
    {
        Assembly game = typeof(UserDataMgr).Assembly;
        var types = game.GetTypes().Where(t => t.Namespace == null && !t.IsGenericTypeDefinition).ToList();
        types.AddRange(types.Where(t => t.BaseType != null && t.BaseType.IsGenericType).Select(t => t.BaseType).ToList());
        foreach (Type t in types)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type ft = f.FieldType;
                if (!f.IsLiteral && !f.IsInitOnly && ft.Assembly == game && ft.Namespace == null && ft.IsClass && !typeof(Delegate).IsAssignableFrom(ft))
                {
                    f.SetValue(null, null);
                }
            }
        }
        ((System.Collections.IDictionary)typeof(EventCenter).GetField("m_EventTable", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }

    public static void Wait(float seconds) => EngineLoop.Run(seconds);

    /// <summary>
    /// Calls a handler as the start's click command does, then lets half a second pass, as a
    /// player's next tap would; fails the test if the handler is not there or throws.
    /// </summary>
    public static void Click(string path, string method)
    {
        string result = Play.Click(path, method);
        Assert.StartsWith("clicked", result);
        Wait(0.5f);
    }

    public static string Show(string path = null) => Play.Show(path);

    public static T Find<T>(string path) where T : Component => Play.Find(path)?.GetComponent<T>();

    public static string Text(string path) => Find<UnityEngine.UI.Text>(path).text;

    public static UserDataMgr User => UserDataMgr.getInstance();
}
