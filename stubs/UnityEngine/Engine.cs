// Stand-in for Unity's player loop (UnityEngine): the frame loop with a fixed step, life-cycle
// messages, Invoke, coroutines, deferred Destroy, scene activation and the objects that prefabs
// would hold. EngineLoop is what the start (examples/Player) and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Drives the stand-in engine: frames, game time, pausing and a fresh start.</summary>
    public static class EngineLoop
    {
        /// <summary>Game time per frame, in seconds.</summary>
        public const float FrameTime = 1f / 30f;
        /// <summary>Exceptions thrown by game code during messages, Invoke, coroutines or callbacks; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void Step() => Engine.Step(FrameTime);

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
            {
                Step();
            }
        }

        /// <summary>Sends OnApplicationPause to every component that has it, then writes PlayerPrefs, as a phone does when the game is left.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
            {
                if (mb.awoken && !mb.isDestroyed)
                {
                    Engine.Call(mb, "OnApplicationPause", paused);
                }
            }
            PlayerPrefs.Flush();
        }

        /// <summary>Drops every object, timer, tween and scene handler, and rereads PlayerPrefs: a new start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                go.isDestroyed = true;
                foreach (Component c in go.components)
                {
                    c.isDestroyed = true;
                }
            }
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.invokes.Clear();
            Engine.coroutines.Clear();
            Engine.destroyQueue.Clear();
            Engine.pendingScene = null;
            SceneManagement.SceneManager.Reset();
            DG.Tweening.DOTween.Clear();
            Exceptions.Clear();
            Time.time = 0;
            PlayerPrefs.Reload();
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static (string name, AsyncOperation op)? pendingScene;

        /// <summary>Length of every array field that the stand-in fills on an object made from a prefab.</summary>
        internal const int PrefabArrayLength = 16;
        /// <summary>Number of UI components that GetComponentsInChildren makes on an object from a prefab that holds none.</summary>
        internal const int PrefabListLength = 4;

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float time, repeat;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methodCache.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                }
                methodCache[(type, name)] = m;
            }
            return m;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            EngineLoop.Exceptions.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        /// <summary>Calls a message or named method if the component's class has it; exceptions are reported, not thrown.</summary>
        internal static void Call(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = go;
            go.components.Add(c);
            if (fill)
            {
                FillSerializedFields(c);
            }
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            return c;
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.isDestroyed && mb.gameObject.activeInHierarchy)
            {
                Call(mb, "OnEnable");
            }
        }

        /// <summary>Runs Awake/OnEnable on what became active, and stops coroutines on what became inactive.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive)
            {
                return;
            }
            foreach (Transform t in go.transform.SelfAndDescendants().ToArray())
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.isDestroyed)
                    {
                        if (wasActive)
                        {
                            // Going inactive stops the object's coroutines, as in Unity, but sends
                            // no OnDisable, which Unity would send to each enabled behaviour.
                            coroutines.RemoveAll(x => x.owner == mb);
                        }
                        else if (t.gameObject.activeInHierarchy)
                        {
                            Wake(mb);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// What a prefab would hold: each serialized field (public, not HideInInspector) that is null gets a child
        /// named after the field carrying that component, a blank asset, or an array of PrefabArrayLength of them
        /// (children of a holder child named after the field, as a prefab's list of nodes sits under a node of its own).
        /// </summary>
        static void FillSerializedFields(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsDefined(typeof(HideInInspector)) || f.GetValue(c) != null || f.DeclaringType.Namespace == "UnityEngine")
                {
                    continue;
                }
                Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (!Fillable(e) || (e == typeof(Color) && !f.FieldType.IsArray))
                {
                    continue;
                }
                if (f.FieldType.IsArray)
                {
                    var array = Array.CreateInstance(e, PrefabArrayLength);
                    bool nodes = e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e);
                    Transform holder = nodes ? c.transform.FindChild(f.Name, true) : c.transform;
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(MakeFieldValue(holder, e, f.Name + "_" + i), i);
                    }
                    f.SetValue(c, array);
                }
                else
                {
                    f.SetValue(c, MakeFieldValue(c.transform, e, f.Name));
                }
            }
        }

        static bool Fillable(Type type) => type == typeof(Color) || type == typeof(GameObject) || type == typeof(Sprite) || type == typeof(Material)
            || type == typeof(AudioClip) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract);

        static object MakeFieldValue(Transform parent, Type type, string childName)
        {
            if (type == typeof(Color))
            {
                return Color.white;
            }
            if (type == typeof(GameObject))
            {
                return parent.FindChild(childName, true).gameObject;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                Transform child = parent.FindChild(childName, true);
                return typeof(Transform).IsAssignableFrom(type) ? child : child.gameObject.GetComponent(type);
            }
            return Resources.Blank(type, childName);
        }

        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            if (original.isTemplate)
            {
                var go = new GameObject(original.name + "(Clone)") { prefabMade = true };
                if (parent != null)
                {
                    go.transform.SetParent(parent, false);
                }
                if (original.templateType != null)
                {
                    AddComponent(go, original.templateType, true);
                }
                foreach (var (path, type) in original.layout)
                {
                    Transform child = go.transform;
                    foreach (string childName in path.Split('/'))
                    {
                        child = child.FindChild(childName, true);
                    }
                    AddComponent(child.gameObject, type, true);
                }
                return go;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneTree(original, map, pairs);
            clone.name = original.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, map);
            }
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            foreach (var (_, to) in pairs)
            {
                if (to is MonoBehaviour mb)
                {
                    behaviours.Add(mb);
                }
            }
            ActiveChanged(clone, false);
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { prefabMade = src.prefabMade, activeSelfFlag = src.activeSelf, tag = src.tag };
            var st = (RectTransform)src.transform;
            var t = (RectTransform)go.transform;
            t.localPosition = st.localPosition;
            t.localScale = st.localScale;
            t.localRotation = st.localRotation;
            t.sizeDelta = st.sizeDelta;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components.Skip(1))
            {
                if (c.isDestroyed)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st.children)
            {
                if (!child.gameObject.isDestroyed)
                {
                    CloneTree(child.gameObject, map, pairs).transform.SetParent(t, false);
                }
            }
            return go;
        }

        /// <summary>Copies what Unity serializes: public fields of the game's components, and the state of the stand-in's own components.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool builtIn = from.GetType().Namespace != null && from.GetType().Namespace.StartsWith("UnityEngine");
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of the game's components are left at their defaults in the
                    // clone, while Unity also copies private fields marked SerializeField.
                    if (!builtIn && !f.IsPublic)
                    {
                        continue;
                    }
                    object v = f.GetValue(from);
                    if (v is Object o)
                    {
                        f.SetValue(to, map.TryGetValue(o, out Object m) ? m : o);
                    }
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
                            {
                                copy.SetValue(me, i);
                            }
                        }
                        f.SetValue(to, copy);
                    }
                    else if (v == null || builtIn || v is string || f.FieldType.IsValueType || v is Array)
                    {
                        f.SetValue(to, v is Array arr ? arr.Clone() : v);
                    }
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.isDestroyed && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.SelfAndDescendants().ToArray())
                {
                    foreach (Component c in t.gameObject.components)
                    {
                        DestroyComponent(c);
                    }
                    t.gameObject.isDestroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.isDestroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken)
                {
                    // Only OnDestroy is sent; Unity first sends OnDisable to an enabled behaviour
                    // on an active object.
                    Call(mb, "OnDestroy");
                }
                behaviours.Remove(mb);
                coroutines.RemoveAll(x => x.owner == mb);
                invokes.RemoveAll(x => x.owner == mb);
            }
            c.isDestroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = mb, method = m, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour mb) => invokes.RemoveAll(x => x.owner == mb);

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = mb, routine = routine, methodName = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name) => coroutines.RemoveAll(x => x.owner == mb && x.methodName == name);

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            object y = co.routine.Current;
            // Only WaitForSeconds and an AsyncOperation hold a coroutine back; any other yielded
            // value, a Coroutine or nested IEnumerator too, resumes it on the next frame, whereas
            // Unity waits for a yielded coroutine to finish.
            co.waitUntil = y is WaitForSeconds w ? Time.time + w.seconds : 0;
            co.waitOp = y as AsyncOperation;
        }

        internal static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            if (pendingScene is var (sceneName, op) && op.allowSceneActivation)
            {
                pendingScene = null;
                SceneManagement.SceneManager.Activate(sceneName, op);
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && !mb.isDestroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && !mb.isDestroyed && mb.isActiveAndEnabled)
                {
                    // Only Start and Update are sent each frame; FixedUpdate and LateUpdate, which
                    // Unity also sends, reach no component here.
                    Call(mb, "Update");
                }
            }
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.time <= Time.time + 1e-4f && invokes.Contains(inv))
                {
                    if (inv.repeat > 0)
                    {
                        inv.time += inv.repeat;
                    }
                    else
                    {
                        invokes.Remove(inv);
                    }
                    try
                    {
                        inv.method.Invoke(inv.owner, null);
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (coroutines.Contains(co) && Time.time + 1e-4f >= co.waitUntil && (co.waitOp == null || co.waitOp.isDone))
                {
                    Advance(co);
                }
            }
            DG.Tweening.DOTween.Step(dt);
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }
    }
}
