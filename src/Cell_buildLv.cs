/*
 * Draws one rating row and highlights it whenever a buildLvSelect broadcast carries its row
 * number.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 景区评级列表的一行（0-5级），当前评级行高亮。
/// </summary>
public class Cell_buildLv : MonoBehaviour
{
    public Text text_lv;
    public Transform img_select;
    private int row;

    private static readonly int[] gloryList = { 0, 100, 500, 1000, 2000, 10000 };

    void Awake()
    {
        EventCenter.AddListener<int>(EventType.buildLvSelect, OnSelect);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener<int>(EventType.buildLvSelect, OnSelect);
    }

    public void Init(int row)
    {
        this.row = row;
        // E.g. row 2 shows two A's, glory 500 and income 120%; the row must be 0..5 to index
        // gloryList.
        text_lv.text = string.Format("{0}  好评{1}  收益x{2}%", row == 0 ? "未评级" : new string('A', row) + "级景区", gloryList[row], 100 + row * 10);
        img_select.gameObject.SetActive(false);
    }

    private void OnSelect(int lv)
    {
        img_select.gameObject.SetActive(lv == row);
    }
}
