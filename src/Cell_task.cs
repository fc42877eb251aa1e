/*
 * Shows one daily task row. init looks up the task config by index, and refresh sets the button
 * label, grey material, mask and claimState from DailyMgr's claimed and can-claim checks, along
 * with the count text and progress bar. onClaimClick and the task0Claim broadcast both act only
 * when claimState is 2: each plays the gem animation with the reward and then tells DailyMgr to
 * claim the task. Nothing here calls refresh after a claim, so the row keeps the state from its
 * last refresh.
 */
using UnityEngine;
using UnityEngine.UI;
public class Cell_task : MonoBehaviour
{
    public Image img_bg;
    public Text text_title;
    public Text text_reward1;
    public Text text_reward2;
    public Text text_count;
    public Image img_gem;
    public Text text_btn;
    public Image img_bar;
    public Image img_btn;
    public Image img_icon;
    public Transform node_right;
    public Image img_mask;
    public Sprite[] bg_spriteList;
    public Sprite[] icon_spriteList;
    /// <summary>
    /// Only state 2 lets onClaimClick or onTask0Claim go ahead.
    /// </summary>
    private int claimState;//0进行中   1已领取     2可领取
    private int reward;
    private DailyData data;
    /// <summary>
    /// Subscribed per cell; a task0Claim broadcast is taken only by the cell of task 0, and only
    /// while it is claimable. OnDestroy must unsubscribe or destroyed cells would still be invoked.
    /// </summary>
    private void Awake()
    {
        EventCenter.AddListener(EventType.task0Claim, onTask0Claim);
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.task0Claim, onTask0Claim);
    }
    public void init(int index)
    {
        // init must run before refresh or any claim, because data stays null until here; an index
        // missing from dic_daily throws.
        data= ConfigDataMgr.getInstance().dic_daily[index];
        refresh();
        // At lv_p 20 or more, the first reward text moves to x -19 and the second reward text is
        // shown; below 20, it sits at x 27 and the second is hidden; y is kept in both cases.
        text_reward1.transform.localPosition = UserDataMgr.getInstance().lv_p >= 20? 
       ( new Vector3(-19,  text_reward1.transform.localPosition.y)) : (new Vector3(27, text_reward1.transform.localPosition.y));

        text_reward2.gameObject.SetActive( UserDataMgr.getInstance().lv_p >= 20 );

    }
    public void refresh()
    {
        text_title.text = data.getInfoStr();
        reward =data.reward;
        // The background always uses the second sprite, while the icon is chosen by the task's own
        // index, so icon_spriteList needs an entry for every task index.
        img_bg.sprite = bg_spriteList[1];
        img_icon.sprite = icon_spriteList[data.index];
        // Claimed is checked before can-claim, so a claimed task never shows as claimable.
        if (NormalSingleton<DailyMgr>.Instance.IsTaskClaimed(data.index))
        {
            text_btn.text = "已领取";
            img_btn.material = LayerHome.getInstance().material_gray;    
            claimState = 1;
            img_mask.gameObject.SetActive(true);
        }
        else 
        {
            img_mask.gameObject.SetActive(false);

            if (NormalSingleton<DailyMgr>.Instance.IsTaskCanClaim(data.index))
            {
                text_btn.text = "领取";
                img_btn.material = null;
                claimState = 2;
            }
            else
            {
                text_btn.text = "进行中";
                img_btn.material = LayerHome.getInstance().material_gray;
                claimState = 0;
            }
        }
        text_count.text=string.Format("{0}/{1}",NormalSingleton<DailyMgr>.Instance.GetTaskCount(data.index),data.needCount);
        text_reward1.text =  "x" + reward;
        // The float cast avoids integer division: a count of 3 with needCount 5 gives 0.6 rather
        // than 0.
        img_bar.fillAmount= NormalSingleton<DailyMgr>.Instance.GetTaskCount(data.index)/ (float)data.needCount;
    }
    public void onClaimClick()
    {
        if (claimState == 2)
        {
            AudioSourceManager.getInstance().PlayAudio("claim");
            // The callback runs when the gem animation ends and, at lv_p 20 or more, calls
            // onBoardChange(5); ClaimTask below runs at once, without waiting for it.
            UIMgr.getInstance().showGemAnim(reward, delegate {

              if(UserDataMgr.getInstance().lv_p >= 20)   UserDataMgr.getInstance().onBoardChange(5);

            }, img_gem.transform);
            NormalSingleton<DailyMgr>.Instance.ClaimTask(data.index);

        }
    }
    /// <summary>
    /// Unlike onClaimClick, this skips the level-20 board change.
    /// </summary>
    private void onTask0Claim()
    {
        if (data.index != 0 || claimState != 2)
            return;
            UIMgr.getInstance().showGemAnim(reward, delegate {

            }, img_gem.transform);
            NormalSingleton<DailyMgr>.Instance.ClaimTask(data.index);
           
    }
}
