using UnityEngine;

/// <summary>
/// 一级界面基类，由 SceneBase.switchLayer 打开。
/// </summary>
public class LayerBase : MonoBehaviour
{
    /// <summary>
    /// 所在场景退出时调用。
    /// </summary>
    public virtual void onExit()
    {
        gameObject.SetActive(false);
    }
}
