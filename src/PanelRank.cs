/*
 * Shows the ranking list as one Cell_rank per entry in RankMgr's list_rankdata, and drives the
 * guide steps tied to that list. Awake subscribes RefreshList to RefreshRank and starts a looping
 * light sweep; OnDestroy kills that sequence and unsubscribes. Start builds the cells and scrolls
 * to a target row. While the guide is not passed, Start also locks scrolling, points the guide at
 * the last cell and shows the talk bubble. Guide state comes from UserDataMgr.isGuidePassed and
 * the stored GUIDE_CLICK_RANK_HOLDSHARES value, and OnClose uses the same pair to decide what the
 * guide does next.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Newtonsoft.Json;

public class PanelRank : PanelBase
{
    public Image img_light;
    public Transform content;
    public ScrollRect scrollRect;
    private List<RankData> list_rankdata;
    public GameObject prefab;

    public List<Cell_rank> list_rank;
    public Text text_btn;
    public Transform guide;
    public Image img_bar;
    public Text text_time;

    public Transform node_talk;
    public Text text_talk;
    public Transform node_talk_btn;
    public Transform node_point;

    public Text text_tip;
    private int curBonusCd = 0;
    private Sequence sequence;
    private void Awake()
    {
        EventCenter.AddListener(EventType.RefreshRank, RefreshList);
        if (!UserDataMgr.getInstance().isGuidePassed)
        {
            UIMgr.getInstance().panelParent.GetComponentInChildren<PanelGuide>().HideHand();
            // While the guide runs, the pointer bobs 12 units down and back without end, taking
            // 0.4 s each way (Yoyo).
            node_point.DOBlendableLocalMoveBy(new Vector3(0, -12), 0.4f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
        InitAnim();
    }

    private void InitAnim()
    {
        img_light.DOKill();
        sequence = DOTween.Sequence();
        // Each loop moves the light 400 units right in 0.7 s and waits 1.8 s; Restart then snaps
        // it back, giving a 2.5 s cycle.
        sequence.Append(img_light.transform.DOBlendableLocalMoveBy(new Vector3(400, 0), 0.7f));
        sequence.AppendInterval(1.8f);
        sequence.SetEase(Ease.Linear);
        sequence.SetLoops(-1, LoopType.Restart);
        
    }

  
    private void OnDestroy()
    {
        sequence.Kill();
        EventCenter.RemoveListener(EventType.RefreshRank, RefreshList);
    }
    // Start is called before the first frame update
    void Start()
    {
        UserDataMgr.getInstance().isCanAddSumCoin = true;
        InitList();
        if (!UserDataMgr.getInstance().isGuidePassed)
            scrollRect.enabled = false;
        CheckGuideHoldShare();

        if (!UserDataMgr.getInstance().isGuidePassed)
            ShowTalk(false);
    }

    void InitList()
    {
        list_rankdata = NormalSingleton<RankMgr>.Instance.list_rankdata;
        list_rank = new List<Cell_rank>();
        for(int i=0;i< NormalSingleton<RankMgr>.Instance.list_rankdata.Count;i++)
        {
            GameObject go = GameObject.Instantiate(prefab);
            go.transform.SetParent(content);
            // Cells hang downward from the top of content, with the centre of cell i at -(i + 0.5)
            // × cell height. With a height of 100, cell 0 sits at -50 and cell 2 at -250.
            go.transform.localPosition = new Vector3(0, -(i + 0.5f) * go.GetComponent<RectTransform>().sizeDelta.y);
            go.transform.localScale = Vector3.one;
            go.GetComponent<Cell_rank>().Init(i, NormalSingleton<RankMgr>.Instance.list_rankdata[i]);
            list_rank.Add(go.GetComponent<Cell_rank>());
        }
        // Content height is the cell height times the configured list_ranks.Count, not the number
        // of cells built, so the scroll range follows the config.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(prefab.GetComponent<RectTransform>().sizeDelta.x, prefab.GetComponent<RectTransform>().sizeDelta.y * ConfigDataMgr.getInstance().list_ranks.Count);
        MoveToSelf();
    }

    void RefreshList()
    {
        for (int i = 0; i < list_rank.Count; i++)
        {
            // Reinitialises the existing cells in place by index. No cells are added or removed,
            // so the cell count stays what InitList created.
            list_rank[i].Init(i, NormalSingleton<RankMgr>.Instance.list_rankdata[i]);
        }
    }

    void CheckGuideHoldShare()
    {
        // The guide arrow shows only before the guide is passed and while the hold-shares step is
        // still 0. It is placed on the last cell's button.
        if(!UserDataMgr.getInstance().isGuidePassed&& DataMgr.Get<int>(DataKey.GUIDE_CLICK_RANK_HOLDSHARES) == 0)
        {
            guide.position = list_rank[list_rank.Count-1].img_btn.transform.position;
            LayerHome.getInstance().ShowGuideAnim(guide, 1);
            guide.gameObject.SetActive(true);
        }
        else
        {
            guide.gameObject.SetActive(false);
        }
    }

    public void HideGuide()
    {
        guide.gameObject.SetActive(false);
    }

    public void ShowTalk(bool isBtn)
    {
        // With isBtn false, the first guide message is shown, which is how Start calls it. With
        // isBtn true, the dividend message and the talk button are shown.
        text_tip.gameObject.SetActive(false);
        node_talk.gameObject.SetActive(true);
        node_talk_btn.gameObject.SetActive(isBtn);
        if(!isBtn)
            text_talk.text = "财富排名超越了<color=#C92517>爱玛皮革</color>，\n 别犹豫，赶紧进行收购！";
        else
            text_talk.text = "被收购的企业开始贡献<color=#C92517>分红收益</color>了 \n 多收购企业，能够更快地<color=#C92517>积累财富</color>！";
    }
    public void OnClose()
    {
        // A stored value of 1 broadcasts ShowGuide so the guide continues. A value of 0 re-shows
        // the guide hand that Awake hid.
        if (!UserDataMgr.getInstance().isGuidePassed&& DataMgr.Get<int>(DataKey.GUIDE_CLICK_RANK_HOLDSHARES) == 1)
            EventCenter.Broadcast(EventType.ShowGuide);
        if (!UserDataMgr.getInstance().isGuidePassed && DataMgr.Get<int>(DataKey.GUIDE_CLICK_RANK_HOLDSHARES) == 0)
            UIMgr.getInstance().panelParent.GetComponentInChildren<PanelGuide>().ReShowHand();
        close();

    }

    public void MoveToSelf()
    {
        // Content's y is set to moveIndex × cell height, which scrolls the list up by that many
        // rows. During the guide the index is fixed at 19.5, and a negative index is raised to
        // 0.5.
        float moveIndex = GetMoveIndex();

        if (!UserDataMgr.getInstance().isGuidePassed)
            moveIndex = 19.5f;

        moveIndex = moveIndex < 0 ? 0.5f : moveIndex;
        // Stops any running tween on content so that it cannot override the direct position set
        // next.
        content.transform.DOKill();
        content.transform.localPosition = new Vector3(prefab.GetComponent<RectTransform>().sizeDelta.x / 2, moveIndex * prefab.GetComponent<RectTransform>().sizeDelta.y);
      
    }

    float GetMoveIndex()
    {      
        // Scans from index 23 down to the current rank and returns the first index that is not in
        // list_holdShares_index and whose diamond requirement the player's gem covers. If none
        // qualifies, it returns the current rank. For example, if 23–16 cost too much and 15 is
        // free, the result is 15, and 15 - 3.5 gives 11.5. list_ranks must therefore hold index
        // 23.
        int result = NormalSingleton<RankMgr>.Instance.rank;
        for(int i= 23; i >= NormalSingleton<RankMgr>.Instance.rank; i--)
        {
            if(!NormalSingleton<RankMgr>.Instance.list_holdShares_index.Contains(i))
            {
                if (UserDataMgr.getInstance().gem >= ConfigDataMgr.getInstance().list_ranks[i].diamond)
                {
                    result = i;
                    break;
                }
            }
        }

        Debug.Log("位置:"+ result);
        return result - 3.5f;
    }
}
