/*
 * Shows one wheel slot's prize, taken from list_luckies_60 once lv_p reaches 20 and from
 * list_luckies before that; slotIndex must fit whichever list applies.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 转盘上的一格奖品。
/// </summary>
public class Cell_lucky : MonoBehaviour
{
    public Text text_count;

    public void Init(int slotIndex)
    {
        LuckyData data = UserDataMgr.getInstance().lv_p >= 20 ? ConfigDataMgr.getInstance().list_luckies_60[slotIndex] : ConfigDataMgr.getInstance().list_luckies[slotIndex];
        // 类型 0 金币按分钟收益计，显示倍数
        text_count.text = data.type == 0 ? data.count + "分钟收益" : "x" + data.count;
    }
}
