/*
 * Shows the player level-up reward popup, where the player can take the base reward, take five
 * times the reward, or close. Awake finds the child widgets and hides the claim text and the close
 * image, then reveals them after a delay. Start reads the reward from LayerHome's level-up cost
 * data and shows both amounts. claimClick and doubleClick act only when curLvCoin reaches the
 * level-up need; they then close the panel and either grant the reward through
 * UserDataMgr.onPlayerLvup or request an ad. isCanShowInter1 chooses which interstitial kind, 1 or
 * 2, is requested on claim and on close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;

public class PanelPlayerLvup : PanelBase
{
    private Text text_reward;
    private Text text_tip1;
    private Text text_tip2;
    private Button btn_claim;
    private Button btn_double;
    private Image img_close;

    private Data_playerLvupCost data_PlayerLvupCost;
    public Image adImage;
    public Text text_reward2;

    BigInt reward;

    private void Awake()
    {
        UnityToIOS.UMEvent_GarbeNix("ads_RV_22");
        Tracking.Instance.setEvent("event_2");
        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
        text_reward = transform.Find("panel/text_reward").GetComponent<Text>();
        btn_claim = transform.Find("panel/btn_claim").GetComponent<Button>();
        btn_double = transform.Find("panel/btn_double").GetComponent<Button>();
        img_close = transform.Find("panel/btn_close").GetComponent<Image>();
        
        text_tip1 = transform.Find("panel/text_tip1").GetComponent<Text>();
        text_tip2 = transform.Find("panel/text_tip2").GetComponent<Text>();

        registerEvent();

        
        // A fade to alpha 0 with zero duration sets the value at once, so the later fades start
        // from fully invisible.
        btn_claim.GetComponent<Text>().DOFade(0, 0);
        img_close.DOFade(0, 0);
        btn_claim.gameObject.SetActive(false);
        img_close.gameObject.SetActive(false);
        // Timeline: at 1.5 s both controls become active. The claim text then fades in over 1 s
        // (1.5–2.5 s), while the Insert at 1.5 s fades the close image in over 0.6 s (1.5–2.1 s)
        // at the same time.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1.5f);
        sequence.AppendCallback(()=> {
            btn_claim.gameObject.SetActive(true);
            img_close.gameObject.SetActive(true);
        });
        sequence.Append(btn_claim.GetComponent<Text>().DOFade(1, 1f));
        sequence.Insert(1.5f, img_close.DOFade(1, 0.6f));
    }

    void registerEvent()
    {
       
    }

    void removeEvent()
    {
    }
    void Start()
    {
        // Clears the double button image's material and turns on its btnEffectCtrl light.
        btn_double.GetComponent<Image>().material = null;
        btn_double.GetComponent<btnEffectCtrl>().showLight(true);

        // The reward is kept in a field so that claimClick and doubleClick grant the same value
        // that is shown. The second label shows five times that value, which matches the double
        // path.
        reward = LayerHome.getInstance().data_PlayerLvupCost.getReward();
        text_reward.text = reward.getStr2();
        text_reward2.text = (reward*5).getStr2();
    }

    public void claimClick()
    {
        // When the level coins are below the need, nothing happens and the panel stays open.
        if(UserDataMgr.getInstance().curLvCoin>= LayerHome.getInstance().data_PlayerLvupCost.getNeed())
        {
            close();
            UnityToIOS.Shock2();
            // Both branches grant the base reward. They differ in interstitial kind and in order:
            // kind 1 is passed the reward after the grant, and kind 2 is passed null before the
            // grant.
            if (isCanShowInter1())
            {
                UserDataMgr.getInstance().onPlayerLvup(reward);
                UnityToIOS.showInter(1, reward);
            }
            else
            {
                UnityToIOS.showInter(2, null);
                UserDataMgr.getInstance().onPlayerLvup(reward);
            }
        }
    }
  
    public bool isCanShowInter1()
    {
        // At level 9 or lower, this is true when lv_p % 3 == 2, which gives 2, 5 and 8. Above 9 it
        // is true for even levels, so 10 is true and 11 is false.
        return (UserDataMgr.getInstance().lv_p <= 9 && UserDataMgr.getInstance().lv_p % 3 == 2) || (UserDataMgr.getInstance().lv_p > 9 && UserDataMgr.getInstance().lv_p % 2 == 0);
    }

    
    public void doubleClick()
    {
        if (UserDataMgr.getInstance().curLvCoin >= LayerHome.getInstance().data_PlayerLvupCost.getNeed())
        {
            close();
            UnityToIOS.Shock2();
            // Online players above level 1 get showAd("doubleLvup"), and this method grants
            // nothing itself. At level 1, or when offline, five times the reward is granted at
            // once and ad_state is broadcast.
            if (UserDataMgr.getInstance().isOnLine)
            {
                if(UserDataMgr.getInstance().lv_p == 1)
                {
                    Debug.Log("一级不看广告");
                    UserDataMgr.getInstance().onPlayerLvup(reward*5);
                    EventCenter.Broadcast(EventType.ad_state);
                }
                else
                    UnityToIOS.showAd("doubleLvup");
            }
            else
            {
                UserDataMgr.getInstance().onPlayerLvup(reward*5);
                EventCenter.Broadcast(EventType.ad_state);

            }
        }
    }

    /// <summary>
    /// Closing grants nothing, but it still requests an interstitial by the same level rule as
    /// claim, with no reward attached.
    /// </summary>
    public void closeClick()
    {
        
        if(isCanShowInter1())
        {
            UnityToIOS.showInter(1, null);
        }
        else
        {
            UnityToIOS.showInter(2, null);

        }
        close();
    }

    void OnDestroy()
    {
        removeEvent();
    }
}
