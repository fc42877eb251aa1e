// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Transform and
// MonoBehaviour, with the life cycle, Invoke and coroutines that src/ relies on. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal string objName = "";
        internal bool isDestroyed;

        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null)
            {
                // Marks the root of the object's hierarchy here; Unity only keeps root objects and
                // warns when given a child.
                go.transform.Root().gameObject.dontDestroyOnLoad = true;
            }
        }

        public static Object Instantiate(Object original) => Engine.Instantiate((GameObject)original, null);
        /// <summary>
        /// Only a GameObject can be cloned here, since a component gives null for the cast and then
        /// fails; Unity clones the component's whole object and returns the copy of the component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Instantiate(original as GameObject, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)(Object)Engine.Instantiate(original as GameObject, parent);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        /// <summary>Made from a prefab: a missing child or component is made on first use, as the prefab would hold it.</summary>
        internal bool prefabMade;
        internal bool dontDestroyOnLoad;
        /// <summary>Set on the templates that Resources.Load gives for prefabs; they are not in the scene.</summary>
        internal Type templateType;
        /// <summary>The children a template's prefab holds: their paths and the game's component on each.</summary>
        internal List<(string path, Type type)> layout;
        internal bool isTemplate;

        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            objName = name;
            isTemplate = template;
            // Every object gets a RectTransform here, while in Unity an object outside a canvas
            // has a plain Transform.
            var t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            if (!template)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !isTemplate && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T), false);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    return c;
                }
            }
            // Unlike Unity, which returns null for a missing component, an object made from a
            // prefab gets a new one of that type, filled as a prefab would be.
            if (prefabMade && !isDestroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Transform).IsAssignableFrom(type))
            {
                return Engine.AddComponent(this, type, true);
            }
            return null;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.isDestroyed).OfType<T>().ToArray();

        internal Component FindComponent(Type type, bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy)
            {
                return null;
            }
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Finds an active object by name, or by a "a/b" path from a top object.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.activeInHierarchy && !go.isDestroyed && go.name == parts[0] && (parts.Length == 1 || go.transform.parent == null))
                {
                    Transform t = go.transform;
                    for (int i = 1; i < parts.Length && t != null; i++)
                    {
                        t = t.FindChild(parts[i], false);
                    }
                    if (t != null)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag => go.tag;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);

        public T GetComponentInChildren<T>()
        {
            foreach (Transform t in transform.SelfAndDescendants())
            {
                Component c = t.gameObject.FindComponent(typeof(T), true);
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            if (go.prefabMade && typeof(T).Namespace == "UnityEngine.UI" && !transform.SelfAndDescendants().Any(t => t.gameObject.FindComponent(typeof(T), false) != null))
            {
                // The list the prefab would hold: Engine.PrefabListLength children named Item_0, Item_1…
                for (int i = 0; i < Engine.PrefabListLength; i++)
                {
                    transform.FindChild("Item_" + i, true).gameObject.GetComponent(typeof(T));
                }
            }
            var list = new List<T>();
            foreach (Transform t in transform.SelfAndDescendants())
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in t.gameObject.components)
                {
                    if (c is T item && !c.isDestroyed)
                    {
                        list.Add(item);
                    }
                }
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.FindComponent(typeof(T), true);
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag != value)
                {
                    enabledFlag = value;
                    // Only enabling sends a message: turning a behaviour off sends no OnDisable
                    // here, as Unity would.
                    if (value && this is MonoBehaviour mb && go != null && go.activeInHierarchy)
                    {
                        Engine.Call(mb, "OnEnable");
                    }
                }
            }
        }

        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Engine.FindMethod(GetType(), methodName);
            // A name that matches no method throws here, as method is null; Unity logs that the
            // coroutine couldn't be started instead.
            var routine = (IEnumerator)method.Invoke(this, value == null ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; }
        /// <summary>
        /// Here rotation is the same as localRotation; in Unity it is the rotation in world space,
        /// which takes in the parents' rotations.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Transform parent => parentT;
        public int childCount => children.Count;

        internal Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        /// <summary>
        /// Rotation plays no part here; Unity's TransformPoint also rotates the point by the
        /// transform's rotation.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = p - position;
            return new Vector3(s.x == 0 ? d.x : d.x / s.x, s.y == 0 ? d.y : d.y / s.y, s.z == 0 ? d.z : d.z / s.z);
        }

        public void Translate(Vector3 v) => position = position + v;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position, scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
            }
            Engine.ActiveChanged(gameObject, was);
        }

        public void SetAsFirstSibling() => MoveSibling(0);
        public void SetAsLastSibling() => MoveSibling(parentT == null ? 0 : parentT.children.Count - 1);

        void MoveSibling(int index)
        {
            if (parentT != null)
            {
                parentT.children.Remove(this);
                parentT.children.Insert(index, this);
            }
        }

        /// <summary>Finds a child by name or "a/b" path. On an object made from a prefab a missing child is made.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.FindChild(part, gameObject.prefabMade);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        internal Transform FindChild(string childName, bool make)
        {
            foreach (Transform c in children)
            {
                if (c.name == childName)
                {
                    return c;
                }
            }
            if (!make || gameObject.isDestroyed)
            {
                return null;
            }
            var child = new GameObject(childName) { prefabMade = true };
            child.transform.SetParent(this, false);
            return child.transform;
        }

        internal Transform Root() => parentT == null ? this : parentT.Root();

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
            {
                foreach (Transform d in c.SelfAndDescendants())
                {
                    yield return d;
                }
            }
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// Same as localPosition here; in Unity it is measured from the anchors' reference point,
        /// so the two differ unless that point is at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // Sets sizeDelta to the size outright; Unity does so only when both anchors on that
            // axis meet, and otherwise takes off the parent's span between them.
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal float waitUntil;
        internal AsyncOperation waitOp;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
