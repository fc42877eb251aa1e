/*
 * Pools inactive GameObjects in lists keyed by name. OutPool pops the newest live entry for a
 * prefab name, or loads a fresh copy from Resources and names it after the prefab. JoinPool hides
 * an object and files it under its current name, so the two stay paired.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按预设名缓存物体的对象池。
/// </summary>
public class ObjectPoolSingleton : NormalSingleton<ObjectPoolSingleton>
{
    private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 取出一个池中物体放到 parent 下并激活；池空时按预设名新建。
    /// </summary>
    public GameObject OutPool(string prefabName, Transform parent)
    {
        GameObject go = null;
        if (pool.TryGetValue(prefabName, out List<GameObject> list))
        {
            // 已被销毁的物体直接丢弃
            while (list.Count > 0 && go == null)
            {
                // Unity's overloaded == treats destroyed objects as null, so popping continues
                // past them.
                go = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }
        if (go == null)
        {
            // A null path from UIMgr falls back to the common prefab folder.
            string path = UIMgr.getInstance().getClassPrefabPathByName(prefabName) ?? "ui/prefab/common/" + prefabName;
            go = Object.Instantiate(Resources.Load(path)) as GameObject;
            go.name = prefabName;
        }
        go.transform.SetParent(parent);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// 放回池中：隐藏并挂到 parent 下。
    /// </summary>
    public void JoinPool(GameObject go, Transform parent)
    {
        go.SetActive(false);
        go.transform.SetParent(parent);
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new List<GameObject>());
        }
        pool[go.name].Add(go);
    }
}
