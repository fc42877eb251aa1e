/*
 * Panel for an accident event. Init records the event's percentage in UserDataMgr, reads
 * count_unexpectedEvent back as the reward, fills the icon, title and texts, and starts the
 * looping light sweep. On the ad_accident broadcast, AdCallback opens the confirm dialog with that
 * reward and then closes the way the close button does. Closing clears count_unexpectedEvent
 * before asking LayerHome for the next accident.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PanelAccident : PanelBase
{
    public Image img_title;//背景边框
    public Image img_icon;//建筑或道具图标
    public Image img_light;//光线背景
    public Text text_desc;//描述
    public Text text_reward;//奖励百分比
    public Text text_rewardCount;//奖励具体数值
    public Sprite[] array_sp_title;//0红1蓝
    public Sprite[] array_sp_event;//道具特殊事件图标
    public Image img_coin;
    BigInt rewardCount;
    BigInt rewardCount_bar;
    Accident data;
    Sequence seq_light;

    void Awake()
    {
        UnityToIOS.UMEvent_GarbeNix("ads_RV_46");
        Tracking.Instance.setEvent("event_2");
        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
        RegisterEvent();
    }
    public void Init(Accident data)
    {
        this.data = data;
        if (data.positive)AudioSourceManager.getInstance().PlayAudio("accident_xibao");
        else AudioSourceManager.getInstance().PlayAudio("accident_tufa");
        img_title.overrideSprite = data.positive ? array_sp_title[0] : array_sp_title[1];
        // A negative factoryIndex takes the icon from array_sp_event by data.index; otherwise the
        // building image is loaded and resized to its native size.
        if(data.factoryIndex<0)
            img_icon.overrideSprite = array_sp_event[data.index];
        else
        {
            img_icon.overrideSprite = ResourceMgr.LoadImg(data.factoryIndex);
            img_icon.SetNativeSize();
        }

        // Must run before count_unexpectedEvent is read, since the reward shown and later given is
        // what this call leaves there.
        UserDataMgr.getInstance().SetUnexpectedEventCount(data.count, data.positive);
        rewardCount = UserDataMgr.getInstance().count_unexpectedEvent;
        // data.info is a format string whose {0} receives the coloured percentage: red with a plus
        // sign for positive events (e.g. "+15%"), green with a minus sign otherwise.
        text_desc.text = string.Format(data.info, data.positive ? "<color=#C92517><size=30>+" + data.count+"%</size></color>" : "<color=#469d2c><size=30>-" + data.count + "%</size></color>");
        text_reward.text =  data.positive ? "村委会的特殊奖励：" : "村委会的关怀津贴：";
        text_rewardCount.text= rewardCount.getStr2();
        // The light sweeps 800 units right with a pause before and after, and loops forever;
        // SetLoops(-1) never ends on its own, so the last one is killed here and at destroy.
        seq_light?.Kill();
        Sequence s= DOTween.Sequence();
        seq_light = s;
        s.AppendInterval(0.5f);
        s.Append(img_light.transform.DOBlendableLocalMoveBy(new Vector3(800,0), 1.15f));
        s.AppendInterval(1.5f);
        s.SetLoops(-1);
    }
    public void OnFreeClick()
    {
        UnityToIOS.showAd("accident");

    }
    void AdCallback()
    {
       LayerHome.getInstance().openConfirm(0, rewardCount, null);
       OnCloseClick();
    }
    public void OnCloseClick()
    {
        // Reset before InvokeNextAccident, so the next accident starts from a fresh BigInt.
        UserDataMgr.getInstance().count_unexpectedEvent = new BigInt();
        LayerHome.getInstance().InvokeNextAccident();
        close();
    }


    void RegisterEvent()
    {
        EventCenter.AddListener(EventType.ad_accident,AdCallback);

    }
    void RemoveEvent()
    {
        EventCenter.RemoveListener(EventType.ad_accident, AdCallback);
    }
    private void OnDestroy()
    {
        seq_light?.Kill();
        RemoveEvent();
    }




}
