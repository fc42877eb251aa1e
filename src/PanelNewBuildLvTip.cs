/*
 * Shows a tip after the build level changes. Start sets two endless glow and star tweens running,
 * creates six level cells, and scrolls the list so the current level is in view. It then
 * broadcasts that level so the cells can mark it. The button appears after 1.5 seconds with a
 * pulsing label. Closing the panel at level 1, 3 or 5 unlocks one fixed book entry and opens a
 * confirmation panel showing it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelNewBuildLvTip : PanelBase
{
    public Text text_tip;
    public Image img_light2;
    public Image img_star;

    public Button button;
    public Transform content;
    public GameObject prefab_cell;

    public List<Cell_buildLv> list_cell;
    void Start()
    {
        img_light2.transform.DOLocalRotate(new Vector3(0,0,-180),20,RotateMode.FastBeyond360).SetLoops(-1,LoopType.Incremental).SetEase(Ease.Linear);
        img_star.DOFade(0, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear) ;
        InitList();
        // showBtn is called by its string name, so renaming the method stops the button from ever
        // appearing.
        Invoke("showBtn", 1.5f);
    }

    void showBtn()
    {
        // A zero-duration fade sets the label to 0.1 alpha at once, so the fade-in starts dim when
        // the button is shown.
        button.GetComponentInChildren<Text>().DOFade(0.1f, 0);
        button.gameObject.SetActive(true);
        Sequence seq = DOTween.Sequence();
        seq.Append(button.GetComponentInChildren<Text>().DOFade(1, 0.670f));
        seq.AppendInterval(0.25f);

        seq.SetEase(Ease.Linear);
        // With infinite yoyo loops the label fades from 0.1 to 1, holds for 0.25 s, then plays
        // back, for as long as the sequence lives.
        seq.SetLoops(-1,LoopType.Yoyo);
    }

    void InitList()
    {
        list_cell = new List<Cell_buildLv>();
        for (int i = 0;i<6;i++)
        {
            var cell = GameObject.Instantiate(prefab_cell);
            cell.transform.SetParent(content);
            // Cells are stacked 70 units apart going down, with index 0 at the top.
            cell.transform.localPosition = new Vector3(275, -70 * i);
            cell.transform.localScale = Vector3.one;
            cell.GetComponent<Cell_buildLv>().Init(i);
            list_cell.Add(cell.GetComponent<Cell_buildLv>());
        }

        var curLv = UserDataMgr.getInstance().GetBuildLv();
        // The content shifts up 70 units for each level above 2; level 5 gives 210, and levels 2
        // or lower stay at 0.
        content.transform.localPosition = new Vector3(0, Mathf.Max(0, (UserDataMgr.getInstance().GetBuildLv()-2))*70);
        EventCenter.Broadcast(EventType.buildLvSelect, curLv);
    }

    public void OnCloseClick()
    {
        Debug.Log("关闭");
        var curLv = UserDataMgr.getInstance().GetBuildLv();
        BookData target = null;
        // Only levels 1, 3 and 5 map to prop entries 3, 7 and 10; every other level leaves target
        // null.
        if (curLv == 1)
        {
            target = ConfigDataMgr.getInstance().dic_prop[3];
        }else if (curLv == 3)
        {
            target = ConfigDataMgr.getInstance().dic_prop[7];

        }else if (curLv == 5)
        {
            target = ConfigDataMgr.getInstance().dic_prop[10];

        }

        // The cases that use target are exactly the levels that set it, so the null target from
        // other levels is never dereferenced.
        switch (curLv)
        {
            case 1:
            case 3:
            case 5:
                UserDataMgr.getInstance().onUnlockBookData(target.index);
                // The callback runs once the confirm panel has been added, finds it by name under
                // panelParent and passes it the unlocked book entry.
                UIMgr.getInstance().AddPanelByName("PanelSigninConfirm", 0, delegate
                {
                    UIMgr.getInstance().panelParent.Find("PanelSigninConfirm").GetComponent<PanelSigninConfirm>().init(target);
                });
                break;
            default:
                break;
        }
        close();

    }
}
