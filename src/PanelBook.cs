/*
 * Lists every prop book entry in a scroll view of 200-unit cells, scrolls to the first entry in
 * the red list, and shows the unlocked count against the total. Closing clears the prop red marks
 * and refreshes LayerHome's book red dot before the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBook : PanelBase
{
    public ScrollViewController sc;
    public GameObject go;
    public Text text_count;
    void Start()
    {
        InitScrollView();
        MoveToNew();
        text_count.text =string.Format( "已收集：{0}/{1}",UserDataMgr.getInstance().list_bookData_unlock.Count,ConfigDataMgr.getInstance().bookDatas_prop.Count);

    }


    void InitScrollView()
    {
        sc.Init(go, ConfigDataMgr.getInstance().bookDatas_prop.Count, 200, InitCell, 0);
    }
    void InitCell(int index, GameObject go)
    {
        go.GetComponent<Cell_prop>().init(ConfigDataMgr.getInstance().bookDatas_prop[index]);
    }
    void MoveToNew()
    {
        // A null or empty red list leaves the scroll view at its start.
        if (UserDataMgr.getInstance().list_bookData_red_prop != null && UserDataMgr.getInstance().list_bookData_red_prop.Count > 0)
        {
            // The first red entry is passed straight to MoveToIndex as a cell index.
            sc.MoveToIndex(UserDataMgr.getInstance().list_bookData_red_prop[0]);
        }
    }


    public void onCloseClick()
    {
        UserDataMgr.getInstance().onBookDataClearRed_prop();
        LayerHome.getInstance().refreshBookRed();
        close();
    }

}
