/*
 * Shows one rank row's title and value from list_ranks and lights img_selected when that row's
 * index equals the one RankMgr.GetNextRankData returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell_title : MonoBehaviour
{
    public Text text_title;
    public Text text_coin;
    public Image img_selected;
    private RankData curPlayerTitleData;
    private RankData curData;

    public void Init(int index)
    {
        curData = ConfigDataMgr.getInstance().list_ranks[index];
        curPlayerTitleData = NormalSingleton<RankMgr>.Instance.GetNextRankData();
        text_title.text = curData.title;
        text_coin.text = curData.value;
        RefreshSelected();
    }

    private void RefreshSelected()
    {
        // Re-read here so the check uses RankMgr's current answer, not the one stored by Init.
        curPlayerTitleData = NormalSingleton<RankMgr>.Instance.GetNextRankData();

        img_selected.gameObject.SetActive(curData.index == curPlayerTitleData.index);
    }
}
