/*
 * One cell of the unlock roll. Init stores the cell and chicken indices, loads that chicken's
 * sprite and restores full opacity. SelectedAnim either bounces the chosen cell and then calls
 * onEnd, or fades the cell out.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 解锁鸡场时滚动条上的一格鸡。
/// </summary>
public class UnlockAnimCell : MonoBehaviour
{
    public Image img_chicken;
    [HideInInspector]
    public int chickenIndex;
    private int cellIndex;

    public void Init(int cellIndex, int chickenIndex)
    {
        this.cellIndex = cellIndex;
        this.chickenIndex = chickenIndex;
        img_chicken.overrideSprite = ResourceMgr.LoadImg(chickenIndex);
        // Restores the alpha that SelectedAnim's fade sets to zero.
        img_chicken.color = Color.white;
    }

    /// <summary>
    /// 滚动停下后：选中的一格放大弹跳后回调，其余淡出
    /// </summary>
    public void SelectedAnim(bool isTarget = false, Action onEnd = null)
    {
        if (isTarget)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOScale(Vector3.one * 1.8f, 0.2f));
            seq.Append(transform.DOScale(Vector3.one * 1.5f, 0.2f));
            seq.AppendCallback(() => onEnd?.Invoke());
        }
        else
        {
            img_chicken.DOFade(0, 0.3f);
        }
    }
}
