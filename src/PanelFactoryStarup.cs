/*
 * Runs the factory star-up panel. init reads a FactoryCtrl's current data and shows the current
 * and next star images, the reward lines and a gem cost. The first star-up calls ad_starup
 * directly. After that, the main button requests an ad whose completion event calls ad_starup, and
 * a gem button charges GetCost. Both paths record the star in user data, open PanelStarupAnim,
 * whose completion action runs upstar on the building, and close this panel. The count of star-ups
 * lives in PlayerPrefs, so it survives across sessions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelFactoryStarup : PanelBase
{
    public Text text_title;
    public Text text01;
    public Text text02;
    public Text text03;
    public Text text_reward1;
    public Text text_reward2;
    public Text text_reward3, text_starup;
    public Image img_01, img_02;
    public Sprite[] sprites;
    public Button btn_starup, btn_gem;
    public Button btn_close;

    public Image adImage;
    public Text text_cost;

    Data_factoryInfo data_cur;
    Data_factoryInfo data_next;
    FactoryCtrl factoryCtrl;

    Dictionary<string, Dictionary<string, string>> text_dic;
    /// <summary>
    /// Loaded from PlayerPrefs in Awake. Zero means the direct star-up is still unused; the label,
    /// button layout and onBtnClick's branch depend on it.
    /// </summary>
    int starup_times;
    void Awake()
    {
        UnityToIOS.UMEvent_GarbeNix("ads_RV_28");

        Tracking.Instance.setEvent("event_2");

        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");

        starup_times = PlayerPrefs.GetInt("starup_times");

        text_dic = ConfigDataMgr.getInstance().text_dic;
        text01.text = text_dic["PanelFactoryStarup"]["text01"];
        text02.text = text_dic["PanelFactoryStarup"]["text02"];
        text03.text = text_dic["PanelFactoryStarup"]["text03"];

        text_title.text = text_dic["PanelFactoryStarup"]["text_title"];

        if (starup_times == 0)
        {
            text_starup.text = "本次免费";
        }
        else
        {
            text_starup.text = "免费";
        }

        // Paired with removeEvent in OnDestroy.
        registerEvent();
    }


    private void registerEvent()
    {
        EventCenter.AddListener(EventType.ad_starup, ad_starup);

    }
    private void removeEvent()
    {
        EventCenter.RemoveListener(EventType.ad_starup, ad_starup);
    }

    void Start()
    {
        btn_starup.GetComponent<Image>().material = null;
        btn_starup.GetComponent<btnEffectCtrl>().showLight(true);
    }

    public void onClose()
    {
        close();
    }

    public void onBtnClick()
    {
        UnityToIOS.Shock2();
        // Once starup_times is above zero, the ad result arrives through the ad_starup event
        // rather than a direct call.
        if (starup_times > 0)
        {
            UnityToIOS.showAd("starup",0);
        }
        else
        {
            ad_starup();
        }
    }

    // 广告显示奖励
    void ad_starup()
    {
        starup_times += 1;
        PlayerPrefs.SetInt("starup_times", starup_times);
        if (UserDataMgr.getInstance().lv_p >= 20)
        {
            UserDataMgr.getInstance().onBoardChange(3); // 先破十再升星 红点提示更新
        }
        UserDataMgr.getInstance().onFactoryUpstar(data_cur.index);

        // The callback finds the new panel under panelParent by name and passes the index, the
        // upstar action and the star to be reached, star + 1.
        UIMgr.getInstance().AddPanelByName("PanelStarupAnim", 2, () => {
            UIMgr.getInstance().panelParent.Find("PanelStarupAnim").GetComponent<PanelStarupAnim>().init(
               factoryCtrl.data_cur.index, () =>
               {
                   upstar();

               }, factoryCtrl.data_cur.star + 1);
        });

        close();
    }
    public void init(FactoryCtrl factoryCtrl)
    {
        this.factoryCtrl = factoryCtrl;
        data_cur = factoryCtrl.data_cur;


        // sprites is indexed by star and star + 1, so it needs an entry one above the highest star
        // this panel opens for.
        img_01.sprite = sprites[data_cur.star];
        img_02.sprite = sprites[data_cur.star + 1];
        img_01.SetNativeSize();
        img_02.SetNativeSize();

        // Shows 100 × 2^star against 100 × 2^(star + 1): star 1 gives 200 and 400.
        text_reward1.text = string.Format(text_dic["PanelFactoryStarup"]["text_reward"], 100 * Mathf.Pow(2, data_cur.star), 100 * Mathf.Pow(2, (data_cur.star + 1)));
        // Shows the user's star-up ratio against that ratio plus 2.
        text_reward2.text = string.Format(text_dic["PanelFactoryStarup"]["text_reward"], UserDataMgr.getInstance().getStarupRatio(), (UserDataMgr.getInstance().getStarupRatio() + 2));


        text_cost.text = GetCost().ToString();
        RefreshFirstBtnShow();
        // Below player level 20, the third reward line is hidden and the first two move down 35
        // units.
        bool isShowReward = UserDataMgr.getInstance().lv_p >= 20;
        text_reward3.gameObject.SetActive(isShowReward);
        text_reward1.transform.localPosition = isShowReward ? text_reward1.transform.localPosition : text_reward1.transform.localPosition - new Vector3(0, 35);
        text_reward2.transform.localPosition = isShowReward ? text_reward2.transform.localPosition : text_reward2.transform.localPosition - new Vector3(0, 35);
    }
    /// <summary>
    /// 刷新第一个按钮（广告按钮）的状态
    /// </summary>
    void RefreshFirstBtnShow()
    {
        adImage.gameObject.SetActive(starup_times > 0);
        // After the first use, the ad icon shows and the main button moves to x 140 beside the gem
        // button; before that it is centred and the gem button is hidden.
        if (starup_times > 0)
        {
            text_starup.transform.localPosition = new Vector3(163, -338);
            btn_starup.transform.localPosition = new Vector3(140, -344);
            btn_gem.transform.gameObject.SetActive(true);
        }
        else
        {
            text_starup.transform.localPosition = new Vector3(0, -338);
            btn_starup.transform.localPosition = new Vector3(0, -344);
            btn_gem.transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same result as ad_starup but paid in gems, leaving starup_times unchanged. With too few
    /// gems, the gem shop panel opens instead.
    /// </summary>
    public void OnGemClick()
    {
        int cost = GetCost();
        if (UserDataMgr.getInstance().gem >= cost)
        {
            AudioSourceManager.getInstance().PlayAudio("cost", 1, false);
            UserDataMgr.getInstance().onGemChange(cost, false);
            if (UserDataMgr.getInstance().lv_p >= 20)
            {
                UserDataMgr.getInstance().onBoardChange(3);// 先破十再升星 红点提示更新
            }
            UserDataMgr.getInstance().onFactoryUpstar(data_cur.index);

            UIMgr.getInstance().AddPanelByName("PanelStarupAnim", 2, () => {
                UIMgr.getInstance().panelParent.Find("PanelStarupAnim").GetComponent<PanelStarupAnim>().init(
                   factoryCtrl.data_cur.index, () =>
                   {
                       upstar();

                   }, factoryCtrl.data_cur.star + 1);
            });

            close();
        }
        else
        {
            UIMgr.getInstance().AddPanelByName("PanelAddGem");
        }


    }
    /// <summary>
    /// Lets the building apply the star, then takes its refreshed data into data_cur.
    /// </summary>
    void upstar()
    {
        factoryCtrl.upStar();
        data_cur = factoryCtrl.data_cur;
    }
    /// <summary>
    /// Stars 0, 1 and 2 cost 5 gems; any other star matches no case and costs 0.
    /// </summary>
    int GetCost()
    {
        int cost = 0;
        switch (data_cur.star)
        {
            case 0:
                cost = 5;
                break;
            case 1:
                cost = 5;
                break;
            case 2:
                cost = 5;
                break;
        }
        return cost;
    }
    private void OnDestroy()
    {
        removeEvent();
    }
}
