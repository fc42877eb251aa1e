/*
 * Lists six build levels as Cell_buildLv rows spaced 70 units apart, scrolls the content so the
 * current build level sits near the top, and broadcasts buildLvSelect with that level.
 * ShowGuideText reveals the guide with a bobbing pointer and typed text, and clickIndex counts
 * finished typings. Closing passes the info node's world position to close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PanelBuildTip : PanelBase
{
    public Transform content;
    public GameObject prefab_cell;
    public Transform node_guide;
    public Text text_guide;
    public Transform node_point;
    public List<Cell_buildLv> list_cell;
    int clickIndex;
    private void Awake()
    {
        node_guide.gameObject.SetActive(false);
        InitList();
    }
    public void ShowGuideText()
    {
        node_guide.gameObject.SetActive(true);
        // Bobs 12 units down and back with a yoyo loop that never ends on its own.
        node_point.DOBlendableLocalMoveBy(new Vector3(0,-12), 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase( Ease.Linear);
        text_guide.GetComponent<TypewriterEffect_enhanced>().InitStr("建设度假村，提升", "景区评级", "，可以提高农场收益哦~", "", "", delegate {
            clickIndex++;
        });
    }

    void InitList()
    {
        list_cell = new List<Cell_buildLv>();
        for (int i = 0; i < 6; i++)
        {
            GameObject go = GameObject.Instantiate(prefab_cell);
            go.transform.SetParent(content);
            go.transform.localPosition = new Vector3(275, -70 * i);
            go.transform.localScale = Vector3.one;
            go.GetComponent<Cell_buildLv>().Init(i);
            list_cell.Add(go.GetComponent<Cell_buildLv>());
        }
        UserDataMgr.getInstance().GetBuildLv();
        // Offsets the content by 70 per level above 2, never below 0: level 5 gives y 210, and
        // level 1 gives 0.
        content.transform.localPosition = new Vector3(0, Mathf.Max (0,UserDataMgr.getInstance().GetBuildLv() - 2)*70);
        // Sent only after the six cells are built and the scroll position is set.
        EventCenter.Broadcast(EventType.buildLvSelect, UserDataMgr.getInstance().GetBuildLv());
    }
    public void OnCloseClick()
    {
        // The path is looked up under panelParent; if it is missing, Find returns null and reading
        // transform throws.
        var targetPos = UIMgr.getInstance().panelParent.Find("LayerBuild/node_game/node_UI/node_top/img_node_info").transform.position;
        Debug.Log(targetPos.x+"/"+targetPos.y);
        base.close(targetPos);

    }
}
