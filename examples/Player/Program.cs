// The start: makes the game's first scene the way Unity loads it, runs frames, and reads typed
// commands (one per line) from standard input:
//   wait <seconds>            run that much game time
//   click <object> <method>   call a public handler on a component of an active object, as its button would
//   show [<object>]           print the texts of the active objects under it (the whole screen by default)
// At the end of the input the game is paused as a phone does when it is left, which writes the save.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player
{
    public static void Main()
    {
        // The game's own log is long; PLAYER_LOG=1 shows it on standard error.
        Debug.Output = Environment.GetEnvironmentVariable("PLAYER_LOG") == "1" ? Console.Error : null;
        Play.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "wait":
                    EngineLoop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Console.WriteLine(Play.Click(words[1], words[2]));
                    break;
                case "show":
                    Console.Write(Play.Show(words.Length > 1 ? words[1] : null));
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        EngineLoop.Pause(true);
    }
}

/// <summary>What the start does in Unity's place; the tests drive the game through it too.</summary>
public static class Play
{
    /// <summary>The first scene: its UI root Canvas and the objects it holds, then the first frame.</summary>
    public static void Start()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<UnityEngine.UI.CanvasScaler>();
        Make("Launcher", canvas.transform);
        Make("AudioSourceManager", null);
        Make("IOSToUnity", null);
        Make("Nofication1", null);
        EngineLoop.Step();
    }

    static void Make(string name, Transform parent)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name), parent);
        go.name = name;
    }

    /// <summary>
    /// Finds an active object by name or by the end of its path, e.g. "factory0/node/mask"; a
    /// trailing [k] takes the k-th match (from 0) among objects of the same name, e.g. a list's cells.
    /// </summary>
    public static GameObject Find(string path)
    {
        int k = 0;
        if (path.EndsWith("]") && path.Contains("["))
        {
            k = int.Parse(path.Substring(path.LastIndexOf('[') + 1).TrimEnd(']'));
            path = path.Substring(0, path.LastIndexOf('['));
        }
        return Roots().SelectMany(r => All(r))
            .Where(t => t.gameObject.activeInHierarchy && ("/" + PathOf(t)).EndsWith("/" + path))
            .Select(t => t.gameObject).Skip(k).FirstOrDefault();
    }

    public static string Click(string path, string method)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            return "no active object " + path;
        }
        foreach (Component c in go.GetComponents<Component>())
        {
            // A handler that takes event data (a tap on a toggle) gets none, as nothing is drawn.
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().All(p => !p.ParameterType.IsValueType));
            if (m != null)
            {
                try
                {
                    m.Invoke(c, new object[m.GetParameters().Length]);
                }
                catch (TargetInvocationException e)
                {
                    return "exception: " + e.InnerException;
                }
                return "clicked " + c.GetType().Name + "." + method;
            }
        }
        return "no public " + method + "() on " + path;
    }

    /// <summary>Each active text under the object, as "path: text".</summary>
    public static string Show(string path)
    {
        var roots = path == null ? Roots() : new[] { Find(path)?.transform }.Where(t => t != null).ToArray();
        var sb = new System.Text.StringBuilder();
        foreach (Transform t in roots.SelectMany(r => All(r)))
        {
            if (!t.gameObject.activeInHierarchy)
            {
                continue;
            }
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                string text = (c as UnityEngine.UI.Text)?.text ?? (c as TMPro.TextMeshProUGUI)?.text;
                if (!string.IsNullOrEmpty(text))
                {
                    sb.AppendLine(PathOf(t) + ": " + text.Replace("\n", "\\n"));
                }
            }
        }
        return sb.ToString();
    }

    static Transform[] Roots() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform).ToArray();

    static System.Collections.Generic.IEnumerable<Transform> All(Transform t)
    {
        yield return t;
        foreach (Transform c in t)
        {
            foreach (Transform d in All(c))
            {
                yield return d;
            }
        }
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
