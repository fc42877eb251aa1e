/*
 * Drives a building panel where the player spends boards to unlock buildings one by one and sees
 * the current build level and glory. Awake hides the game and UI groups and subscribes to events,
 * and Start then fills in the labels, works out idle visitor glory, builds the list of cells and
 * picks either the first-time guide or the normal fade-in. The index of the latest building, the
 * board count and the glory timestamp live in PlayerPrefs and UserDataMgr, so each path reads them
 * afresh. OnBuildClick spends boards and grows the cell list, and BuildEnd later refreshes the
 * labels and may open a level-up panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LayerBuild : PanelBase
{
    public Transform content;
    public GameObject go;
    public Text text_board;
    public Text text_curLv;
    public Text text_curGlory;
    public Text text_cost;
    public Text text_desc;
    public Image img_bar;
    /// <summary>
    /// Index of the latest unlocked building in ConfigDataMgr.buildDatas, reloaded from PlayerPrefs
    /// by RefreshShow and InitBuildCell.
    /// </summary>
    int curBuildIndex;
    BuildData data_next;
    public Transform node_game;
    public Transform node_guide;
    public Transform node_bottom;
    public Transform node_ui;
    public Image img_gift;
    public Image[] list_img_road;
    public Image[] list_img_ground;
    public Image img_paizi;
    public Transform node_dragon;
    public Transform node_guide1;
    public Transform node_guide2;
    public Text text_guide;
    public Transform node_point;

    public int visiterGlory = 0;
    public int curVisiterGlory=0;
    /// <summary>
    /// Last claim time in Tools.GetCurTime units, where an hour is taken as 3600 of them; zero in
    /// PlayerPrefs means no time has been stored yet.
    /// </summary>
    public int time_lastClaimGlory;

    Sequence seq_gift;
    /// <summary>
    /// Reaches 2 once the typewriter text has finished and the player has clicked, in either order.
    /// </summary>
    int clickIndex;
    int cellCount;
    /// <summary>
    /// Number of cells the list should hold for the current curBuildIndex; cellCount counts those
    /// already created.
    /// </summary>
    int maxCount;
    /// <summary>
    /// Build level read just before a purchase, compared by ShowTip once the build ends.
    /// </summary>
    int lastBuildLv;
    int curBuildLv;
    int cost;
    List<Cell_build> cell_Builds = new List<Cell_build>();

    void Awake()
    {
        // Both groups stay invisible until Start chooses the guide or the normal path, each of
        // which makes them visible.
        node_game.GetComponent<CanvasGroup>().alpha = 0;
        node_ui.GetComponent<CanvasGroup>().alpha = 0;
        // Reset before CheckVisitorGlory works the values out again from elapsed time.
        UserDataMgr.getInstance().VisitorIndex = -1;
        UserDataMgr.getInstance().curVisitorGlory = 0;
        RegisterEvent();
        InitGiftAnim();
    }
    void RegisterEvent()
    {
        EventCenter.AddListener(EventType.boardChange, OnBoardChange);
        EventCenter.AddListener(EventType.OnGloryChange, OnGloryChange);
        EventCenter.AddListener(EventType.count_getBoardChange, Count_getBoardChange);
    }
    void RemoveEvent()
    {
        EventCenter.RemoveListener(EventType.boardChange, OnBoardChange);
        EventCenter.RemoveListener(EventType.OnGloryChange, OnGloryChange);
        EventCenter.RemoveListener(EventType.count_getBoardChange, Count_getBoardChange);
    }

    void InitGiftAnim()
    {
        // The wobble takes 0.4 seconds, then waits 2 seconds, and repeats forever.
        seq_gift = DOTween.Sequence();
        seq_gift.Append(img_gift.transform.DORotate(new Vector3(0, 0, 10), 0.05f));
        seq_gift.Append(img_gift.transform.DORotate(new Vector3(0, 0, -10), 0.1f));
        seq_gift.Append(img_gift.transform.DORotate(new Vector3(0, 0, 10), 0.1f));
        seq_gift.Append(img_gift.transform.DORotate(new Vector3(0, 0, -10), 0.1f));
        seq_gift.Append(img_gift.transform.DORotate(new Vector3(0, 0, 0), 0.05f));
        seq_gift.AppendInterval(2f);
        seq_gift.SetLoops(-1);

        // With no boards left to claim, the wobble is stopped at once.
        if (NormalSingleton<DailyMgr>.Instance.count_getBoard <= 0) seq_gift.Pause();
    }

    void Count_getBoardChange()
    {
        // Restart plays the wobble from its first step, not from where it was paused.
        if (NormalSingleton<DailyMgr>.Instance.count_getBoard <= 0) seq_gift.Pause();
        else seq_gift.Restart();
    }

    void OnGloryChange()
    {
        text_curLv.text = GetCurLv();

        int CurGlory = GetCurGlory();
        // The bar fills toward the next threshold, for example 250 glory shows 250/500 with
        // fillAmount 0.5; at 10000 or more only the number is shown and the bar is full.
        if (CurGlory < 100)
        {
            text_curGlory.text = string.Format("{0}/{1}", CurGlory, 100);
            img_bar.fillAmount = CurGlory / 100f;
        }
        else if (CurGlory < 500)
        {
            text_curGlory.text = string.Format("{0}/{1}", CurGlory, 500);
            img_bar.fillAmount = CurGlory / 500f;
        }
        else if (CurGlory < 1000)
        {
            text_curGlory.text = string.Format("{0}/{1}", CurGlory, 1000);
            img_bar.fillAmount = CurGlory / 1000f;
        }
        else if (CurGlory < 2000)
        {
            text_curGlory.text = string.Format("{0}/{1}", CurGlory, 2000);
            img_bar.fillAmount = CurGlory / 2000f;
        }
        else if (CurGlory < 10000)
        {
            text_curGlory.text = string.Format("{0}/{1}", CurGlory, 10000);
            img_bar.fillAmount = CurGlory/ 10000f;
        }
        else
        {
            text_curGlory.text = string.Format("{0}", CurGlory);
            img_bar.fillAmount = 1f;
        }        
    }
    void ShowGuide1()
    {
        node_guide.gameObject.SetActive(true);
        node_point.DOBlendableLocalMoveBy(new Vector3(0,-12), 0.4f, false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        // The callback runs when the text has finished typing and counts as one of the two steps
        // OnGuideClick2 waits for.
        text_guide.GetComponent<TypewriterEffect_enhanced>().InitStr("经营农场赚了些钱，正是投资", "建设", "的好时机。咱们把农场边上的土地承包下来，建个", "度假村", "", delegate {
            clickIndex++;
        });

        UserDataMgr.getInstance().index_gift_reward = 2;
    }
    public void OnGuideClick1()
    {
        node_guide1.gameObject.SetActive(false);
        node_guide2.gameObject.SetActive(true);
    }
    public void OnGuideClick2()
    {
        clickIndex++;
        // Clicking before the text finishes leaves clickIndex at 1, so a second click is needed.
        if (clickIndex>=2)
        {
            node_guide2.gameObject.SetActive(false);
            Anim_guide();
        }
    }

    void Anim_guide()
    {
        Sequence seq = DOTween.Sequence();
        // The four road fills take 0.15 seconds each, so the callback inserted at 0.6 seconds
        // fires just as the last one completes.
        seq.Append(list_img_road[0].DOFillAmount(1, 0.15f));
        seq.Append(list_img_road[1].DOFillAmount(1, 0.15f));
        seq.Append(list_img_road[2].DOFillAmount(1, 0.15f));
        seq.Append(list_img_road[3].DOFillAmount(1, 0.15f));
        seq.InsertCallback(0.6f, ()=>
        {
            node_dragon.gameObject.SetActive(true);
            AudioSourceManager.getInstance().PlayAudio("cuizi");
        });
        seq.Append(img_paizi.DOFade(1, 1.5f));
        seq.Append(list_img_ground[0].transform.DOScale(Vector3.one, 0.35f));
        seq.Append(list_img_ground[1].transform.DOScale(Vector3.one, 0.35f));
        seq.Append(list_img_ground[2].transform.DOScale(Vector3.one, 0.35f));
        // Runs only after the road, sign and ground tweens, and then hands over to the same
        // visible state Anim_normal sets up, plus the tip panel's guide text.
        seq.AppendCallback(() =>
        {
            node_game.GetComponent<CanvasGroup>().alpha = 1;
            node_guide.gameObject.SetActive(false);
            node_ui.GetComponent<CanvasGroup>().DOFade(1,0.5f);
            UIMgr.getInstance().AddPanelByName("PanelBuildTip", 0, () => { UIMgr.getInstance().panelParent.GetComponentInChildren<PanelBuildTip>().ShowGuideText(); }, Vector3.zero);

        });

        // Set when the animation starts, not when it ends, so the guide is not shown again even if
        // the panel closes partway through.
        PlayerPrefs.SetInt("OpenBuildTimes", 1);
    }

    void Anim_normal()
    {
        node_game.GetComponent<CanvasGroup>().alpha = 1;
        node_guide.gameObject.SetActive(false);
        node_ui.GetComponent<CanvasGroup>().DOFade(1, 0.7f);
        
    }

    public void InitBuildCell()
    {
        curBuildIndex = PlayerPrefs.GetInt("curBuildIndex");
        // The list shows at least 4 cells, and otherwise two more than the index: index 0 or 1
        // gives 4, index 5 gives 7.
        maxCount = (curBuildIndex < 2) ? 4 : (curBuildIndex+2);
        // A new purchase that raises maxCount adds only the missing cells, since cellCount keeps
        // the cells made earlier.
        if (cellCount >= maxCount)
        {
            RefreshCellPos();
            return;
        }
        GameObject go_build = Instantiate(go);
        go_build.transform.SetParent(content);
        go_build.transform.localScale = Vector3.one;

        Debug.Log("初始化格子" + cellCount);
        go_build.GetComponent<Cell_build>().Init(cellCount);
        cell_Builds.Add(go_build.GetComponent<Cell_build>());
        cellCount++;

        if (cellCount < maxCount)
        {
            // Calls itself once per missing cell and arranges the positions only after the last
            // one is made.
            InitBuildCell();
        }
        else
        {
            RefreshCellPos();
        }
    }
    void RefreshCellPos()
    {
        // Each cell is 445 high, so 4 cells give a content height of 1780.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 445* maxCount);
        for (int i = 0; i < cell_Builds.Count; i++)
        {
            // Cell 0 sits lowest: with maxCount 4, cell 0 is at y -1557.5 and cell 3 at -222.5,
            // each centred in its 445 slot.
            cell_Builds[i].transform.localPosition = new Vector3(0, -(maxCount -i- 0.5f) * 445,0);
            // Every cell is initialised again with its index so each one can refresh itself
            // against the new curBuildIndex.
            cell_Builds[i].Init(i);
        }

        if (curBuildIndex <=4)
        {
            content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 156);
        }
        else
        {
            content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
    }
    void Start()
    {
        // Must run before CheckVisitorGlory, which uses curBuildIndex as loaded here.
        RefreshShow();
        text_board.text = UserDataMgr.getInstance().board.ToString();
        CheckVisitorGlory();
        InitBuildCell();
        // A value above zero means the guide animation has started once before.
        if(PlayerPrefs.GetInt("OpenBuildTimes")>0)
        {
            Anim_normal();
            node_guide1.gameObject.SetActive(false);
            node_guide2.gameObject.SetActive(false);
        }
        else
        {
            node_guide1.gameObject.SetActive(false);
            node_guide2.gameObject.SetActive(true);
            UIMgr.getInstance().HideHole();
            ShowGuide1();
            InvokeRepeating("SetLastTimeClaim", 1, 1);
        }
    }

    void  CheckVisitorGlory()
    {
        time_lastClaimGlory = PlayerPrefs.GetInt("time_lastClaimGlory");
        if(time_lastClaimGlory==0)
        {
            time_lastClaimGlory = Tools.GetCurTime();
        }
        // For example 7300 elapsed gives 2 whole hours, and at build level 3 with capacity 2 that
        // is 4 glory waiting.
        int growTime = Tools.GetCurTime() - time_lastClaimGlory;
        UserDataMgr.getInstance().curVisitorGlory = (growTime / 3600) * GetGloryCapacity();
        if (UserDataMgr.getInstance().curVisitorGlory>0)
        {
            // Marks the building before the latest unlocked one as holding the visitor glory.
            UserDataMgr.getInstance().VisitorIndex = curBuildIndex - 1;
        }
        // The timestamp is saved every second while the panel is open, moved on by whole hours
        // only, and not while glory waits to be claimed.
        InvokeRepeating("SetLastTimeClaim", 1, 1);
    }
    void SetLastTimeClaim()
    {
        if (UserDataMgr.getInstance().curVisitorGlory > 0)
            return;
        // Moves the stored time on by whole hours and keeps the remainder, so with a stored 1000
        // and now 8500 the elapsed 7500 leaves 300, and the new value is 8200.
        time_lastClaimGlory = Tools.GetCurTime() - (Tools.GetCurTime() - time_lastClaimGlory) % 3600;
        PlayerPrefs.SetInt("time_lastClaimGlory", time_lastClaimGlory);
    }
    int GetGloryCapacity()
    {
        int capacity = 0;
        // Levels 0 and any level above 5 give no glory per hour.
        switch (UserDataMgr.getInstance().GetBuildLv())
        {
            case 0:
                capacity = 0;
                break;
            case 1:
                capacity = 1;
                break;
            case 2:
                capacity = 1;
                break;
            case 3:
                capacity = 2;
                break;
            case 4:
                capacity = 2;
                break;
            case 5:
                capacity = 3;
                break;
            default:
                break;
        }
        return capacity;
    }

    void RefreshShow()
    {
        curBuildIndex = PlayerPrefs.GetInt("curBuildIndex");
        // The last two entries of buildDatas count as finished here, so with 10 entries index 8 or
        // 9 shows the finished text and hides the build button.
        if (curBuildIndex >= ConfigDataMgr.getInstance().buildDatas.Length-2)
        {
            BuildData data = ConfigDataMgr.getInstance().buildDatas[curBuildIndex];
            text_cost.text = "-";
            OnGloryChange();
            text_desc.text = "已建造全部建筑";
            node_bottom.gameObject.SetActive(false);
        }
        else
        {
            // The next building's cost and name are shown, not those of the current one.
            BuildData data = ConfigDataMgr.getInstance().buildDatas[curBuildIndex+1];
            text_cost.text = data.cost.ToString();
            OnGloryChange();
            text_desc.text = "建造" + data.name;
        }
        ShowBottom();
    }
   
    public void onBoardClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelGetBoard", 2, null, Vector3.zero);
    }
    public void OnBackClick()
    {
        close();
    }

   
    public void OnBuildClick()
    {
        // A build still counting down blocks another purchase.
        if (UserDataMgr.getInstance().timeStamp_curBuildEnd> Tools.GetCurTime())
        {
            UIMgr.getInstance().showTip("当前建筑未完成", 40, 0, Vector3.zero);
        }
        else if(curBuildIndex >= ConfigDataMgr.getInstance().buildDatas.Length-1)
        {
            UIMgr.getInstance().showTip("已解锁所有建筑", 40, 0, Vector3.zero);
            RefreshShow();
        }
        else
        {
            cost = ConfigDataMgr.getInstance().buildDatas[curBuildIndex + 1].cost;
            if (UserDataMgr.getInstance().board >= cost)
            {
                UserDataMgr.getInstance().onBoardChange(0 - cost);
                Debug.Log("解锁");
                // Recorded before the index changes so ShowTip can tell whether this purchase
                // raised the build level.
                lastBuildLv = UserDataMgr.getInstance().GetBuildLv();
                AudioSourceManager.getInstance().PlayAudio("cuizi");
                node_bottom.gameObject.SetActive(false);
                curBuildIndex++;
                // Keeps the index within buildDatas after the increment.
                curBuildIndex = curBuildIndex >= ConfigDataMgr.getInstance().buildDatas.Length ? ConfigDataMgr.getInstance().buildDatas.Length - 1 : curBuildIndex;
                PlayerPrefs.SetInt("curBuildIndex", curBuildIndex);
                UserDataMgr.getInstance().OnBuildEndTimeChange();
                // Saved index first, because InitBuildCell reads it back from PlayerPrefs to work
                // out the new maxCount.
                InitBuildCell();
            }
            else
            {
                UIMgr.getInstance().AddPanelByName("PanelGetBoard", 2, null, Vector3.zero);
            }
        }
        
    }

    /// <summary>
    /// Sound plays after 0.1 seconds, and the build button and level-up check come after 1 second,
    /// after the labels have been refreshed.
    /// </summary>
    public void BuildEnd()
    {
        RefreshShow();
        Invoke("ShowBottom", 1f);
        Invoke("ShowTip", 1f);
        Invoke("ShowBuildEndAudio", 0.1f);
    }
    void ShowBuildEndAudio()
    {
        // The last entry plays no sound.
        if (curBuildIndex < ConfigDataMgr.getInstance().buildDatas.Length - 1)
        {
            AudioSourceManager.getInstance().PlayAudio("build_" +curBuildIndex);
        }
        
    }
    void ShowTip()
    {
        curBuildLv = UserDataMgr.getInstance().GetBuildLv();
        if (curBuildLv > lastBuildLv)
        {
            Debug.Log("打开界面");
            UIMgr.getInstance().AddPanelByName("PanelNewBuildLvTip", 0, null, Vector3.zero);
        }
    }

    void ShowBottom()
    {
        // The button is shown only while an unbuilt entry remains below the last two and no build
        // is still counting down.
        if (curBuildIndex < ConfigDataMgr.getInstance().buildDatas.Length - 2 && UserDataMgr.getInstance().timeStamp_curBuildEnd < Tools.GetCurTime())
        {
            node_bottom.gameObject.SetActive(true);
        }
        else node_bottom.gameObject.SetActive(false);
        
    }

    public void OnTopClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelBuildTip", 2, null,Vector3.zero);
    }

    void OnBoardChange()
    {
        text_board.text = UserDataMgr.getInstance().board.ToString();
    }

    string GetCurLv()
    {
        return UserDataMgr.getInstance().GetBuildLvStr();
    }
    int GetCurGlory()
    {
        return UserDataMgr.getInstance().GetGlory();
    }

    private void OnDestroy()
    {
        // Killing the looped sequence and removing listeners stops EventCenter and the tween from
        // calling into this panel after it is gone.
        seq_gift.Kill();
        RemoveEvent();
    }
}
