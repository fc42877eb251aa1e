/*
 * Instance lazily creates one GameObject named after T, marks it DontDestroyOnLoad and adds a T
 * component to it. Every later read returns that cached component.
 */
using UnityEngine;

/// <summary>
/// 挂在场景物体上的单例基类：首次访问 Instance 时若场景中没有，则新建一个跨场景保留的物体。
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<T>();
            }
            return instance;
        }
    }
}
