/*
 * Shows two daily ad-reward sign-in slots, one for hours 0–12 and one for 12–24, and rewards the
 * player after the ad. refreshShow reads the current hour, decides which slot is open and whether
 * today_signin1 or today_signin2 is already set, then sets the button material and labels. Update
 * reruns refreshShow once a second, so the slots switch as the clock crosses noon. Claiming an
 * open, unclaimed slot requests the "signin" ad and marks the slot claimed in UserDataMgr and
 * PlayerPrefs at once. The reward is granted in onSigninAdCB, which runs on the event registered
 * in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSignin : PanelBase
{
    public Image img_btn_1;
    public Image img_btn_2;

  
    public Image img_ad1;
    public Image img_ad2;

    public Text text_ad1;
    public Text text_ad2;

    public Text text_claim1;
    public Text text_claim2;

    public Text text_time1;
    public Text text_time2;




    private int maxHour_1 = 12;
    /// <summary>
    /// minHour_1 keeps its default of 0, so slot 1 covers hours 0 through 11.
    /// </summary>
    private int minHour_1;

    private int minHour_2 = 12;
    private int maxHour_2 = 24;
    private int curHour;
    /// <summary>
    /// The timer starts at 1, so the first Update refreshes immediately.
    /// </summary>
    private float timer = 1;
    bool isInSlot1;
    bool isInSlot2;

    int rewardIndex;
    private void Awake()
    {
        EventCenter.AddListener(EventType.onSigninAdCB, onSigninAdCB);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.onSigninAdCB, onSigninAdCB);
    }
    private void Start()
    {
        refreshShow();
        UnityToIOS.UMEvent_GarbeNix("ads_RV_40");
        Tracking.Instance.setEvent("event_2");
        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
    }

    private void refreshShow()
    {
        curHour =  Tools.getCurHour();

        // Both ranges are half-open, so hour 12 falls only in slot 2. For example, 11 maps to slot
        // 1, and 12 and 23 map to slot 2.
        isInSlot1 = curHour < maxHour_1 && curHour >= minHour_1;
        isInSlot2 = curHour < maxHour_2 && curHour >= minHour_2;
        text_time1.text = minHour_1 + ":00-" + maxHour_1 + ":00";
        text_time2.text = minHour_2 + ":00-" + maxHour_2 + ":00";

        if (isInSlot1)
        {
            if (UserDataMgr.getInstance().today_signin1 == 0)
            {
                img_btn_1.material = null;

                img_ad1.gameObject.SetActive(true);
                text_ad1.gameObject.SetActive(true);
                text_claim1.gameObject.SetActive(false);
            }
            else
            {
                img_btn_1.material = LayerHome.getInstance().material_gray;

                img_ad1.gameObject.SetActive(false);
                text_ad1.gameObject.SetActive(false);
                text_claim1.gameObject.SetActive(true);
                text_claim1.text = "已领取";
            }
          
        }
        else
        {
            // Outside its hours a slot is greyed and its claim text is shown. That text is not set
            // here, so it keeps whatever it already held.
            img_btn_1.material = LayerHome.getInstance().material_gray;

            img_ad1.gameObject.SetActive(false);
            text_ad1.gameObject.SetActive(false);
            text_claim1.gameObject.SetActive(true);

        }
        if (isInSlot2)
        {
            if (UserDataMgr.getInstance().today_signin2 == 0)
            {
                img_btn_2.material = null;

                img_ad2.gameObject.SetActive(true);
                text_ad2.gameObject.SetActive(true);
                text_claim2.gameObject.SetActive(false);

            }
            else
            {
                img_btn_2.material = LayerHome.getInstance().material_gray;

                img_ad2.gameObject.SetActive(false);
                text_ad2.gameObject.SetActive(false);
                text_claim2.gameObject.SetActive(true);
                text_claim2.text = "已领取";
            }
        }
        else
        {
            img_btn_2.material = LayerHome.getInstance().material_gray;

            img_ad2.gameObject.SetActive(false);
            text_ad2.gameObject.SetActive(false);
            text_claim2.gameObject.SetActive(true);
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            refreshShow();
            timer = 0;
        }

    }
    

    public void onClaim1()
    {
        if (isInSlot1)
        {
            if (UserDataMgr.getInstance().today_signin1 == 0)
            {
                UnityToIOS.showAd("signin");
                rewardIndex = 1;
                // The slot is marked claimed as soon as the ad is requested, before the callback
                // arrives, and rewardIndex records which slot asked.
                UserDataMgr.getInstance().today_signin1 = 1;
                refreshShow();
                PlayerPrefs.SetInt("signin1", 1);
            }
        }
    }

    public void onClaim2()
    {
        if (isInSlot2)
        {
            if (UserDataMgr.getInstance().today_signin2 == 0)
            {
                UnityToIOS.showAd("signin");
                rewardIndex = 2;
                UserDataMgr.getInstance().today_signin2 = 1;
                refreshShow();
                PlayerPrefs.SetInt("signin2", 1);
            }
        }
    }


    void onSigninAdCB()
    {
        // The reward is the profit at the current storeroom level times 240. data_Cars is indexed
        // by level - 1, so level 1 reads data_Cars[0] and the storeroom level must be at least 1.
        // Both slots give the same reward.
        Data_car data_Car = ConfigDataMgr.getInstance().data_Cars[UserDataMgr.getInstance().playerData.storeroomData.level - 1];
        BigInt reward = data_Car.getProfit(UserDataMgr.getInstance().playerData.storeroomData.level) * 240f;
        SetSigninCount();
        Debug.Log(reward.getStr2());
        // The confirm panel is filled inside the callback passed to AddPanelByName, receiving the
        // coin reward and the value 10.
        UIMgr.getInstance().AddPanelByName("PanelConfirm", 2,
            () => { UIMgr.getInstance().panelParent.GetComponentInChildren<PanelConfirm>().InitCoinAndGem(reward,10); });
    }

    void SetSigninCount()
    {
        // The count is reloaded from PlayerPrefs before the increment, so the stored value is the
        // base. A missing key starts from 0.
        UserDataMgr.getInstance().P_signinCount = PlayerPrefs.GetInt("P_signinCount");
        UserDataMgr.getInstance().P_signinCount++;
        PlayerPrefs.SetInt("P_signinCount", UserDataMgr.getInstance().P_signinCount);
    }
    public void onCloseClick()
    {
        close();
    }
}
