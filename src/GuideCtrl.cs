/*
 * Each method snaps the guide to the target's world position and loops forever: the tap scales the
 * hand to 0.8 and back, and the stroke slides it 200 down, restarting each second.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 引导手势：点击（原地按压）或滑动（上下拖动）循环播放。
/// </summary>
public class GuideCtrl : MonoBehaviour
{
    public Transform img_hand;

    public void ShowTouchAnim(Transform parent)
    {
        transform.position = parent.position;
        img_hand.DOScale(Vector3.one * 0.8f, 0.4f).SetLoops(-1, LoopType.Yoyo);
    }

    public void ShowStrokeAnim(Transform parent)
    {
        transform.position = parent.position;
        img_hand.DOLocalMoveY(-200, 1f).SetLoops(-1, LoopType.Restart);
    }
}
