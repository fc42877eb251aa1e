/*
 * Lists the daily tasks in a scroll content. Task ids from DailyMgr.dic_daily are split into
 * claimable, unfinished and claimed, joined in that order, and each id is handed to a Cell_task.
 * refreshTaskCell runs in Start and on every refreshTaskList event. It reuses the existing cells
 * when there are enough and otherwise builds a new column of cells.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Newtonsoft.Json;

public class PanelTask : PanelBase
{
    public Transform content_task;
    List<int> list_canClaim = new List<int>();
    List<int> list_unfinished = new List<int>();
    List<int> list_claimed = new List<int>();


    public Transform node_task;


    List<Cell_task> list_cell = new List<Cell_task>();

    int[,] dailyTaskList;
    List<int> indexList;

    Color color_black;
    Color color_gray;

    void Awake()
    {
        EventCenter.AddListener(EventType.refreshTaskList, refreshTaskCell);
        ColorUtility.TryParseHtmlString("#0E0F15", out color_black);//黑色
        ColorUtility.TryParseHtmlString("#C2C2C2", out color_gray);//灰色
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.refreshTaskList, refreshTaskCell);
    }
    void Start()
    {
        refreshTaskCell();
    }

    public void refreshTaskCell()
    {
        indexList = initIndex();

        // When the content already has enough children, the cells held in list_cell are
        // re-initialised in order and no new cells are created.
        if (content_task.childCount >= indexList.Count)
        {
            for (int i = 0; i < indexList.Count; i++)
            {
                this.list_cell[i].init(indexList[i]);
            }

            return;
        }

        list_cell = new List<Cell_task>();
        for (int i = 0; i < indexList.Count; i++)
        {
            GameObject temp = Instantiate(Resources.Load("ui/prefab/game/panel/Cell_task")) as GameObject;
            temp.transform.SetParent(content_task);
            // Cells stack downward 180 units apart, with x set to half the cell width; the third
            // cell sits at y -360.
            temp.transform.localPosition = new Vector3(temp.GetComponent<RectTransform>().sizeDelta.x / 2, -i * 180, 0);
            temp.transform.localScale = Vector3.one;
            temp.GetComponent<Cell_task>().init(indexList[i]);
            list_cell.Add(temp.GetComponent<Cell_task>());
        }


        // The content height matches the stack, so 5 tasks give 900.
        content_task.GetComponent<RectTransform>().sizeDelta = new Vector2(0, indexList.Count * 180);
    }

    public void refreshChengjiuCell()
    {

    }




    private List<int> initIndex()
    {
        List<int> list = new List<int>();

        list_canClaim = new List<int>();//可领
        list_unfinished = new List<int>();//未完成
        list_claimed = new List<int>();//已领
        foreach (KeyValuePair<int, int[]> item in NormalSingleton<DailyMgr>.Instance.dic_daily)
        {
            // Each id goes into exactly one list, and claimed is checked before claimable.
            if (NormalSingleton<DailyMgr>.Instance.IsTaskClaimed(item.Key))
            {
                list_claimed.Add(item.Key);
            }
            else if (NormalSingleton<DailyMgr>.Instance.IsTaskCanClaim(item.Key))
            {
                list_canClaim.Add(item.Key);
            }
            else
            {
                list_unfinished.Add(item.Key);
            }
        }
        // The three lists share no ids, so Union acts as an ordered join. Within each group, the
        // order follows the enumeration of dic_daily.
        list = list_canClaim.Union(list_unfinished).Union(list_claimed).ToList();
        Debug.Log(JsonConvert.SerializeObject(list));

        return list;
    }



    public void onCloseClick()
    {
        close();
    }

}
