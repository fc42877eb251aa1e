// Stand-in for UnityEngine.Events, .EventSystems, .SceneManagement and .Networking: only the members
// src/ calls. Scenes are not assets: a loaded scene is a fresh UI root Canvas, and there is no network.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg)
        {
            foreach (UnityAction<T0> l in listeners.ToArray())
            {
                l(arg);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public int depth;
    }

    public class PointerEventData
    {
        public RaycastResult pointerCurrentRaycast;
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }

        /// <summary>The top objects, those kept by DontDestroyOnLoad included.</summary>
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(g => g.transform.parent == null && !g.isDestroyed).ToArray();
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The scene activates on the first frame on which allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.pendingScene = (sceneName, op);
            return op;
        }

        static string activeScene = "";

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        internal static void Reset()
        {
            sceneLoaded = null;
            activeScene = "";
        }

        /// <summary>Objects not kept by DontDestroyOnLoad go; the new scene's UI root Canvas is made.</summary>
        internal static void Activate(string sceneName, AsyncOperation op)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroyOnLoad)
                {
                    Engine.DestroyNow(go);
                }
            }
            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            op.isDone = true;
            activeScene = sceneName;
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    /// <summary>There is no network here: every request ends at once with a network error.</summary>
    public class UnityWebRequest
    {
        public UnityWebRequest(Uri uri) { }
        public int timeout { get; set; }
        public bool isHttpError => false;
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            isNetworkError = true;
            error = "Cannot connect to destination host";
            return new UnityWebRequestAsyncOperation { isDone = true };
        }
    }
}
