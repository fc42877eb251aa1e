/*
 * Fills one board-claim row. The zero-based index is shown one-based, so 0 reads 第1次, and isHide
 * turns on the grey mask.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 领取木板列表的一行：第几次领取与奖励数，已领过的行置灰。
/// </summary>
public class Cell_getBoard : MonoBehaviour
{
    public Text text_index;
    public Text text_reward;
    public Transform img_mask;

    public void Init(int index, int reward, bool isHide)
    {
        text_index.text = string.Format("第{0}次", index + 1);
        text_reward.text = "x" + reward;
        img_mask.gameObject.SetActive(isHide);
    }
}
