/*
 * Drives the startup screen, and most of the work is a progress bar that only tracks time. Awake
 * configures screen scaling, ads and tracking, and loads one dragon icon, picking a different one
 * on each launch. Start sets startLoading and initialises the shared managers. Update then
 * advances the bar from elapsed time until it nearly fills, and at that point lets the pending
 * UIMgr scene load activate. The fields startLoading, timer and canJump carry that state between
 * frames.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Launcher : MonoBehaviour
{
    public Transform Nofication;
    /// <summary>
    /// Set once the bar passes 0.99, so scene activation and its events fire only once.
    /// </summary>
    bool canJump;
    float timer;
    public Image bar;
    public Image img_icon;
    public Text text_bar;
    public Text text_load;

    public Canvas canvas;
    public Text text_dayTime;
    public Image img_timebg;

    int time_firstLogin;
    int time_curDay;
    int day;
    void Awake()
    {
        Debug.Log("Launcher.Awake()");

        UnityToIOS.initAd();
        Debug.unityLogger.logEnabled = true;
        Input.multiTouchEnabled = false;
        if (Tools.IsPad())
        {
            // Pads match height (1) and phones match width (0). A phone root is sized to the
            // design width, with its height scaled by aspect: design width 750 on a 1125x2436
            // screen gives 2436*750/1125 = 1624.
            canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(GlobalConst.DesignWidth, GlobalConst.DesignHeight);
        }
        else
        {
            canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(GlobalConst.DesignWidth, Screen.height * GlobalConst.DesignWidth / Screen.width);
        }

        UnityToIOS.UMEvent_GarbeNix("ads_RV_1");

        Tracking.Instance.setPrintLog(false);
        Tracking.Instance.init("YOUR_TRACKING_APP_KEY", "channelId");
        Tracking.Instance.register(Tracking.Instance.getDeviceId());
        Tracking.Instance.login(Tracking.Instance.getDeviceId());
        Tracking.Instance.setEvent("event_5");

        img_timebg.GetComponent<CanvasGroup>().alpha = 0;
        // The stored counter rises by one per launch and is reduced modulo maxFactoryCount. With a
        // count of 5, a stored 7 loads dragon 2.
        int index = DataMgr.Get<int>(DataKey.LOAD_DRAGON_INDEX);
        DataMgr.Set<int>(DataKey.LOAD_DRAGON_INDEX, index + 1);
        GameObject dragon =  ResourceMgr.LoadChickenDragon(index % GlobalConst.maxFactoryCount, 0, img_icon.transform);
        // A negative x scale mirrors the model horizontally.
        dragon.transform.localScale = new Vector3(-35, 35, 35);
    }

    void Start()
    {
        startLoading = true;

        UnityToIOS.loadAd();
        UnityToIOS.loadInter();
        UnityToIOS.LoadNativeAd();
        AudioSourceManager.getInstance().PlayAudio("wu", 1, false);
        ConfigDataMgr.getInstance().init();
        UIMgr.getInstance().init();
        UserDataMgr.getInstance().initUser();
    }


    bool startLoading = false;
    // Update is called once per frame
    void Update()
    {
        if (startLoading)
        {
            timer += Time.deltaTime;
            // Image clamps fillAmount to 0..1, so the bar stays empty for the first 0.2 s and
            // fills at 1.2 s.
            bar.fillAmount = timer - 0.2f;
            // The label caps at 99%, even when the bar is full.
            text_bar.text = (int)(bar.fillAmount * 100) >= 100 ? 99 + "%" : (int)(bar.fillAmount * 100) + "%";

            if (bar.fillAmount >= 0.05f && !Nofication.gameObject.activeSelf)
            {
                Nofication.gameObject.SetActive(true);
            }

            if (bar.fillAmount >= 0.99f && !canJump)
            {

                canJump = true;
                Tracking.Instance.setEvent("event_6");
                UnityToIOS.UMEvent_GarbeNix("ads_RV_2");
                // Relies on UIMgr.async, which the shown code never assigns and which is read only
                // after UIMgr init has run in Start.
                UIMgr.getInstance().async.allowSceneActivation = true;
            }
        }

    }

    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            // Coming back to the foreground sets loading to resume.
            startLoading = true;

            Debug.Log("进入前台");
        }
    }


}
