/*
 * Base for pop-up panels. Both close paths first make UIMgr drop the panel by its GameObject name,
 * then destroy it, either at once or after a 0.3 s shrink-and-fly tween.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 二级弹板基类。关闭时先从 UIMgr 的已打开记录中移除，再销毁自身。
/// </summary>
public class PanelBase : MonoBehaviour
{
    /// <summary>
    /// 打开动画结束时由 SceneBase 调用。
    /// </summary>
    public virtual void OnOpenAnimEnd()
    {
    }

    public void close()
    {
        UIMgr.getInstance().ClosePanel(name);
        Destroy(gameObject);
    }

    /// <summary>
    /// 缩小并飞向给定的世界坐标后关闭。
    /// </summary>
    public void close(Vector3 targetWorldPos)
    {
        UIMgr.getInstance().ClosePanel(name);
        Sequence seq = DOTween.Sequence();
        // DOLocalMove works in local space, so the world target is converted into the parent's
        // space.
        seq.Append(transform.DOLocalMove(transform.parent.InverseTransformPoint(targetWorldPos), 0.3f));
        seq.Insert(0, transform.DOScale(Vector3.zero, 0.3f));
        seq.AppendCallback(() => Destroy(gameObject));
    }
}
