/*
 * Offers to finish the current building's construction at once, by ad or for gems. Start reads
 * curBuildIndex from PlayerPrefs, using it to index buildDatas for the name and index − 1 to index
 * array_sp_build for the icon. The gem path broadcasts ad_fastBuild itself; the ad path only
 * requests the ad and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelFastBuild : PanelBase
{

    public Text text_cost;
    public Image img_icon;

    public Text text_desc;

    public Sprite[] array_sp_build;
    int cost;

    private void Start()
    {
        Tracking.Instance.setEvent("event_2");

        UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
        cost = 5;
        text_cost.text = cost.ToString();

        text_desc.text = string.Format("加速完成{0}的建设",
            ConfigDataMgr.getInstance().buildDatas[PlayerPrefs.GetInt("curBuildIndex")].name);

        img_icon.overrideSprite = array_sp_build[PlayerPrefs.GetInt("curBuildIndex") - 1];
        img_icon.SetNativeSize();
    }
    public void OnAd()
    {
        UnityToIOS.showAd("fastBuild", 0);
        close();
    }
    public void OnGem()
    {
        if (UserDataMgr.getInstance().gem >= cost)
        {
            UserDataMgr.getInstance().onGemChange(cost, false);
            EventCenter.Broadcast(EventType.ad_fastBuild);
            close();
        }
        else
        {
            UIMgr.getInstance().AddPanelByName("PanelAddGem");
        }
    }
    public void OnClose()
    {
        close();
    }
}
