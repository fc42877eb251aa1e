/*
 * First-run tutorial overlay. It fades in illustrations one at a time, each advancing after 3 s or
 * on a continue click. After the last one it calls LayerHome.TimeAnim and later starts guide steps
 * 3 to 10. Every step goes through ShowGuide, which also listens for EventType.ShowGuide: it
 * clears the previous hand and dialogue, advances guideIndex, then places a highlight hole, a
 * tapping hand and a dialogue over a home-screen element. The final step records the guide as
 * passed and closes the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelGuide : PanelBase
{
    int index;

    Sequence seq1, seq2;

    public Image[] array_chahua;
    public Image img_continue;
    void Awake()
    {
        EventCenter.AddListener(EventType.ShowGuide, ShowGuide);
        node_holeChild.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;

        node_chahua.gameObject.SetActive(true);
        node_talk.gameObject.SetActive(false);
        img_continue.gameObject.SetActive(false);

        img_point.transform.DOBlendableLocalMoveBy(new Vector3(0, -12), 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

        // isCanAddCurLvCoin stays false on a first run until step 10 sets it true. isCanAddSumCoin
        // is set false whenever this panel wakes.
        if (!UserDataMgr.getInstance().isGuidePassed)
        {
            guideIndex = 0;
            UserDataMgr.getInstance().isCanAddCurLvCoin = false;
        }

        UserDataMgr.getInstance().isCanAddSumCoin = false;

    }

    void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.ShowGuide, ShowGuide);
    }

    void Start()
    {
        UnityToIOS.UMEvent_GarbeNix("ads_RV_3");
        Tracking.Instance.setEvent("event_7");

        showNextChahua();

    }

    #region 插画
    int index_chahua = 0;
    void showNextChahua()
    {
        // Each call reveals the next illustration and re-arms one 3 s timer; CancelInvoke drops
        // the pending timer when the player clicks early. Once all illustrations are shown,
        // nothing more is scheduled.
        if (index_chahua < array_chahua.Length)
        {
            array_chahua[index_chahua].gameObject.SetActive(true);
            array_chahua[index_chahua].DOColor(Color.white, 0.3f);
            index_chahua++;

            if (index_chahua == 1)
            {
                img_continue.gameObject.SetActive(true);
                img_continue.color = Color.clear;
                img_continue.DOColor(Color.white, 0.3f);
            }

            CancelInvoke();
            Invoke("showNextChahua", 3);           
        }
    }
    #endregion

    #region 引导
    private int guideIndex=0;
    private bool isCanContinue = false;

    public Transform node_hole, node_holeChild, node_talk, node_chahua, node_handPar;

    public Image img_point;
    public Text text_talk;

    public Transform node_talk_continue;

    //用户点击插画继续按钮
    public void OnClickChahuaContinue()
    {
        // A click after the last illustration leaves that stage; earlier clicks reveal the next
        // illustration at once.
        if (index_chahua >= array_chahua.Length)
        {
            //插画播放完，关闭插画界面，引导开始
            //隐藏
            transform.Find("node_chahua").gameObject.SetActive(false);
            LayerHome.getInstance().TimeAnim();
            AsyncUnlockGuide();
        }
        else
        {
            showNextChahua();
        }
    }

    void AsyncUnlockGuide()
    {
        // Waits 2.3 s, past the 2 s scroll that TimeAnim starts, before starting the first step.
        Invoke("ShowGuide3", 2.3f);
    }
    void ShowGuide3()
    {
        // Set to 2 so that ShowGuide's increment lands on the first real step, 3. A ShowGuide
        // broadcast before this point only clears the hand and dialogue, since steps below 3 match
        // no case.
        guideIndex = 2;
        ShowGuide();
    }

    void ShowGuide()
    {
        // Clearing first means each step starts with no hand or dialogue left over from the one
        // before.
        DestroyHand();
        HideTalk();

        guideIndex++;
        switch (guideIndex)
        {
            // Steps 3, 5, 7, 8 and 9 show no continue arrow, so ClickTalkContinue does not advance
            // them.
            case 3:
                //野鸡场
                ShowHandAtTrans(LayerHome.getInstance().factory0.btn_unlockCoin.transform, 1);
                LayerHome.getInstance().ShowStoreRoomLVBtn(false);
                ShowTalk("先解锁一家野鸡场");
                ShowHoleAtTrans(LayerHome.getInstance().factory0.btn_unlockCoin.transform);
                break;
            // Steps 4 and 6 show the arrow with a zero-size hole, and ClickTalkContinue advances
            // them.
            case 4:
                //野鸡开始产蛋
                ShowTalk("野鸡开始产蛋了！\n鸡场<color=#C92517>等级</color>越高，<color=#C92517>产蛋效率</color>越高", true);
                ShowHoleAtTrans();
                break;
            case 5:
                ShowTalk("将咖喱鸡升到<color=#C92517>5级</color>吧！");
                LayerHome.getInstance().factory0.SetGuideGrayState(false);
                ShowHandAtTrans(LayerHome.getInstance().factory0.text_lv.transform, 1);
                ShowHoleAtTrans(LayerHome.getInstance().factory0.text_lv.transform);
                break;
            case 6:
                StoreroomCtrl.getInstance().departTheCar();
                LayerHome.getInstance().factory0.SetGuideGrayState(true);
                LayerHome.getInstance().ShowStoreRoomLVBtn(true);
                LayerHome.getInstance().SetStoreroomBtnGray(true);

                ShowTalk("卡车载蛋去售卖了！\n仓库<color=#C92517>等级</color>越高，<color=#C92517>售蛋效率</color>越高", true);
                ShowHoleAtTrans();
                break;
            case 7:
                ShowHandAtTrans(LayerHome.getInstance().node_storeroom_btnLvup.transform, 1);

                LayerHome.getInstance().SetStoreroomBtnGray(false);
                ShowTalk("将仓库升到<color=#C92517>3级</color>吧！");
                ShowHoleAtTrans(LayerHome.getInstance().node_storeroom_btnLvup.transform);
                break;
            case 8:
                LayerHome.getInstance().SetStoreroomBtnGray(true);

                LayerHome.getInstance().ShowBottomDouble();
                ShowTalk("做得好！我有个办法能够<color=#C92517>更快</color>挣钱！");
                ShowHandAtTrans(LayerHome.getInstance().btn_double.transform, 1);
                ShowHoleAtTrans(LayerHome.getInstance().btn_double.transform);
                break;
            case 9:
                LayerHome.getInstance().ShowTopRank();

                ShowHandAtTrans(LayerHome.getInstance().btn_rank.transform, 1);

                ShowTalk("感受到挣钱如流水的快感了吧？\n继续努力，带领鸡场晋升<color=#C92517>财富豪强！</color>");
                ShowHoleAtTrans(LayerHome.getInstance().btn_rank.transform);

                UserDataMgr.getInstance().ChangeSumCoinOnlyInGuide();
                NormalSingleton<RankMgr>.Instance.CheckRankChange();
                break;
            // Final step: turns current-level coin back on, stores the passed flag in memory and
            // in PlayerPrefs, lifts the gray states and closes.
            case 10:
                UserDataMgr.getInstance().isCanAddCurLvCoin = true;
                UserDataMgr.getInstance().isGuidePassed = true;

                LayerHome.getInstance().SetStoreroomBtnGray(false);
                LayerHome.getInstance().factory0.SetGuideGrayState(false);
                PlayerPrefs.SetInt("isGuidePassed", 1);
                Debug.Log("所有引导完毕，关闭引导界面");
                LayerHome.getInstance().SetScrollViewState();
                close();

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The hole takes the target's size and world position. Its child, sized to the whole panel in
    /// Awake, is shifted back by the hole's local offset so it stays at the panel origin. With no
    /// target, the hole has zero size at the world origin.
    /// </summary>
    void ShowHoleAtTrans(Transform trans = null)
    {
        node_hole.gameObject.SetActive(true);
        if (trans == null)
        {
            node_hole.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            node_hole.transform.position = Vector3.zero;
            node_holeChild.transform.localPosition = Vector3.zero;
        }
        else
        {
            node_hole.GetComponent<RectTransform>().sizeDelta = trans.GetComponent<RectTransform>().sizeDelta;
            node_hole.transform.position = trans.position;
            node_holeChild.transform.localPosition = Vector3.zero - node_hole.transform.localPosition;
        }
    }
    void HideHole()
    {
        node_hole.gameObject.SetActive(false);
    }

    void ShowHandAtTrans(Transform trans, int animType)
    {
        node_handPar.gameObject.SetActive(true);
        node_handPar.position = trans.position;

        // A new Guide prefab is instantiated under the hand parent on every call.
        GameObject go = Instantiate(Resources.Load("ui/prefab/game/Guide")) as GameObject;
        go.transform.SetParent(node_handPar);
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);
        go.transform.localScale = Vector3.one;
        if (animType == 1)
        {
            go.GetComponent<GuideCtrl>().ShowTouchAnim(node_handPar);
        }
        else
        {
            go.GetComponent<GuideCtrl>().ShowStrokeAnim(node_handPar);
        }
    }

    public void DestroyHand()
    {
        node_handPar.gameObject.SetActive(false);
        int count = node_handPar.childCount;
        for (int i = 0; i < count; i++)
        {
            Destroy(node_handPar.GetChild(0).gameObject);
        }
    }

    public void HideHand()
    {
        node_handPar.gameObject.SetActive(false);
    }

    public void ReShowHand()
    {
        node_handPar.gameObject.SetActive(true);
    }

    //对话 右下角的话
    void ShowTalk(string desc, bool isShowContinue = false)
    {
        // Clicks are ignored until SetCanContinue runs 0.5 s after a line with the arrow appears.
        // Lines without the arrow never accept a click.
        isCanContinue = false;
        text_talk.text = desc;
        node_talk.gameObject.SetActive(true);

        node_talk_continue.gameObject.SetActive(isShowContinue);
        if (isShowContinue)
        {
            Invoke("SetCanContinue", 0.5f);
        }
    }
    void SetCanContinue()
    {
        isCanContinue = true;
    }
    void HideTalk()
    {
        node_talk.gameObject.SetActive(false);
    }

    public void ClickTalkContinue()
    {
        if (isCanContinue)
        {
            EventCenter.Broadcast(EventType.ShowGuide);
        }
    }
    #endregion

    void onClose()
    {
        close();
    }

}
