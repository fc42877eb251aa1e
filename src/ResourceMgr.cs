/*
 * Builds Resources paths from an index and, where used, a star value. Every loader except
 * LoadChickenDragon goes through Load<T>, which logs an error with the path and returns null when
 * nothing is found. LoadChickenDragon passes the loaded prefab straight to Instantiate under the
 * given parent and scales the copy by 100.
 */
using UnityEngine;

public class ResourceMgr
{
    public static GameObject LoadChickenDragon(int index, int star,Transform parent=null)
    {
        GameObject go;
        // The prefab name is index and star joined by an underscore. For example, index 2 with
        // star 1 loads chickenAnim/2_1.
        go = GameObject.Instantiate(Resources.Load<GameObject>("ui/prefab/game/chickenAnim/" + index + "_" + star), parent);
        go.transform.localScale = Vector3.one * 100;
        return go;
    }
    
    /// <summary>
    /// 加载鸡场图片
    /// </summary>
    /// <returns></returns>
    public static Sprite LoadImg(int index, int star = 0)
    {
        return Load<Sprite>("ui/texture/chicken/" + index + "_" + star);
    }

    /// <summary>
    /// 加载黑鸡
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static Sprite LoadImgBlackChicken(int index)
    {
        return Load<Sprite>("ui/texture/blackChicken/" + index + "_0");
    }
    /// <summary>
    /// 加载订单图片
    /// </summary>
    /// <returns></returns>
    public static Sprite LoadOrderImg(int index)
    {
        return Load<Sprite>("ui/texture/order/" + index + "@2x");
    }
    /// <summary>
    /// 加载股权证书图片
    /// </summary>
    /// <returns></returns>
    public static Sprite LoadBookImg(int index)
    {
        return Load<Sprite>("ui/texture/book/" + index);
    }

    /// <summary>
    /// 加载公司名片logo
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static Sprite LoadCompanyLogo(int index)
    {
        return Load<Sprite>("ui/texture/company/" + index);
    }

    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        var res = Resources.Load<T>(path);
        // Resources.Load returns null for a missing or mistyped asset. This branch logs the path
        // so callers can trace the null back to it.
        if (res == null)
        {
            Debug.LogError("未找到对应资源，路径："+path);
            return default(T);
        }
        return res;
    }
}
