/*
 * Daily claim board driven by DailyMgr.count_getBoard. At 10 the next claim is free, from 1 to 9 a
 * claim goes through a rewarded ad, and at 0 no claims are left. Start builds one row per reward,
 * then Refresh picks the current reward, orders the rows and styles the button. A claim, whether
 * free or arriving through the ad_getBoard event, opens the confirm, changes the count, refreshes
 * and, while claims remain, locks the button for a countdown.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelGetBoard : PanelBase
{
    /// <summary>
    /// Claim n of the day (counting from 0) pays array_reward[n].
    /// </summary>
    int[] array_reward = new int[] { 10, 15, 20, 25, 30, 35, 40, 45, 50, 60 };
    public Text text_btn;
    public Image img_btn, img_ad;
    public Sprite[] array_sp_btn;

    public GameObject prefab;
    public Transform content;

    float timer;
    int reward;

    bool isCanClick = true;

    void Awake()
    {
        UnityToIOS.UMEvent_GarbeNix("ads_RV_49");
        Tracking.Instance.setEvent("event_2");
        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
        EventCenter.AddListener(EventType.ad_getBoard, AdCallback);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.ad_getBoard, AdCallback);
    }

    /// <summary>
    /// InitList must run first because Refresh writes into list_cell.
    /// </summary>
    void Start()
    {
        InitList();
        Refresh();
    }

    List<int> list_rewardindex_temp;

    List<Cell_getBoard> list_cell;

    void InitList()
    {
        list_cell = new List<Cell_getBoard>();

        for (int i = 0; i < array_reward.Length; i++)
        {
            GameObject go = Instantiate(prefab);
            go.transform.SetParent(content);
            // Rows stack downward by the row height: with 120-unit rows, row i sits at y = -120*i
            // and the content becomes 1200 tall.
            go.transform.localPosition = new Vector3(0, -i * go.GetComponent<RectTransform>().sizeDelta.y);
            go.transform.localScale = Vector3.one;
            list_cell.Add(go.GetComponent<Cell_getBoard>());
        }

        content.GetComponent<RectTransform>().sizeDelta = new Vector2(prefab.GetComponent<RectTransform>().sizeDelta.x, array_reward.Length * prefab.GetComponent<RectTransform>().sizeDelta.y);
    }

    public void ClickAd()
    {
        if (NormalSingleton<DailyMgr>.Instance.count_getBoard == 0)
        {
            UIMgr.getInstance().showTip("请明日再来", fontsize: 40);
            return;
        }

        if (isCanClick)
        {
            // The first claim of the day (count 10) skips the ad and grants at once.
            if (NormalSingleton<DailyMgr>.Instance.count_getBoard == 10)
            {
                AdCallback();
            }
            else
            {
                UnityToIOS.showAd("getBoard");
            }
        }

    }

    void AdCallback()
    {
        // reward still holds the value from the last Refresh, so the confirm pays for this claim.
        // It has to come before ChangeGetBoardCount and Refresh, which set it for the next claim.
        LayerHome.getInstance().openConfirm(reward);
        NormalSingleton<DailyMgr>.Instance.ChangeGetBoardCount();
        Refresh();

        // CountDown first runs immediately and shows 5. It frees the button on its sixth run,
        // about 5 s later.
        if (NormalSingleton<DailyMgr>.Instance.count_getBoard > 0)
        {
            timer = 6;
            InvokeRepeating("CountDown", 0, 1);
        }
        EventCenter.Broadcast(EventType.count_getBoardChange);
    }

    void CountDown()
    {
        timer--;

        // timer drops by exactly 1 from 6, so comparing the float with 0 is met. CancelInvoke
        // stops the repeating call along with any other pending Invoke on this panel.
        if (timer == 0)
        {
            isCanClick = true;
            img_btn.overrideSprite = array_sp_btn[0];
            text_btn.text = "视频领取";
            text_btn.transform.localPosition = new Vector3(21, 5);
            img_ad.gameObject.SetActive(true);
            CancelInvoke();
        }
        else
        {
            img_ad.gameObject.SetActive(false);
            text_btn.transform.localPosition = new Vector3(0, 5);
            isCanClick = false;
            img_btn.overrideSprite = array_sp_btn[1];
            text_btn.text = timer.ToString();
        }
    }

    void Refresh()
    {
        // The claim index is 10 - count: count 10 gives 10, count 7 gives array_reward[3] = 25,
        // and count 0 wraps to index 0.
        reward = array_reward[(10 - NormalSingleton<DailyMgr>.Instance.count_getBoard) % 10];

        list_rewardindex_temp = new List<int>();

        int index = 0;
        bool isHide = false;
        for (int i = 0; i < array_reward.Length; i++)
        {
            // Rows rotate so unclaimed rewards come first. With count 7, rows 0-6 show rewards 3-9
            // and rows 7-9 show the claimed rewards 0-2 with isHide set. At count 0 every row is
            // hidden.
            if (10 - NormalSingleton<DailyMgr>.Instance.count_getBoard + i < array_reward.Length)
            {
                index = 10 - NormalSingleton<DailyMgr>.Instance.count_getBoard + i;
                isHide = false;
            }
            else
            {
                index = i - NormalSingleton<DailyMgr>.Instance.count_getBoard;
                isHide = true;
            }
            list_cell[i].Init(index, array_reward[index], isHide);
        }

        if (NormalSingleton<DailyMgr>.Instance.count_getBoard == 10)
        {
            img_btn.overrideSprite = array_sp_btn[0];
            img_ad.gameObject.SetActive(false);
            text_btn.transform.localPosition = new Vector3(0, 5);
            text_btn.text = "免费领取";
        }
        else
        {
            text_btn.transform.localPosition = new Vector3(21, 5);
            text_btn.text = "视频领取";
            img_ad.gameObject.SetActive(true);
        }

        // Checked after the branch above so that the out-of-claims look overrides it.
        if (NormalSingleton<DailyMgr>.Instance.count_getBoard == 0)
        {
            img_btn.overrideSprite = array_sp_btn[1];
            img_ad.gameObject.SetActive(false);
            text_btn.transform.localPosition = new Vector3(0, 5);
            text_btn.text = "明日再来";
        }
    }

    public void ClickClose()
    {
        close();
    }
}
