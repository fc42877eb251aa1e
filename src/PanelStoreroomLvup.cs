/*
 * Shows and performs the storeroom level-up. Awake binds the child widgets by path, fills the
 * static labels from the text table and listens for coin changes. Start loads the car data rows
 * for the current and the next level. The level-up button turns gray whenever coins fall short of
 * the current row's cost. A successful level-up spends the cost through UserDataMgr, reloads both
 * rows for the new level and redraws the panel; reaching level 3 closes the panel and broadcasts
 * ShowGuide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelStoreroomLvup : PanelBase
{
    private Text text_title;
    private Text text_num1;
    private Text text_num2;
    private Text text_num3;
    private Text text_num01;
    private Text text_num02;
    private Text text_num03;
    private Text text_lvup;
    private Text text01;
    private Text text02;
    private Text text03;
    private Text text_cost;
    private Button btn_lvup;
    private Button btn_close;

    private Data_car data_cur;
    private Data_car data_next;

    private Dictionary<string, Dictionary<string, string>> text_dic;

    void Awake()
    {
        text_title = transform.Find("panel/text_title").GetComponent<Text>();
        text_num1 = transform.Find("panel/text_num1").GetComponent<Text>();
        text_num2 = transform.Find("panel/text_num2").GetComponent<Text>();
        text_num3 = transform.Find("panel/text_num3").GetComponent<Text>();
        text_num01 = transform.Find("panel/text_num01").GetComponent<Text>();
        text_num02 = transform.Find("panel/text_num02").GetComponent<Text>();
        text_num03 = transform.Find("panel/text_num03").GetComponent<Text>();
        text_cost = transform.Find("panel/text_cost").GetComponent<Text>();
        btn_lvup = transform.Find("panel/btn_lvup").GetComponent<Button>();
        btn_close = transform.Find("panel/btn_close").GetComponent<Button>();
        text01 = transform.Find("panel/text01").GetComponent<Text>();
        text02 = transform.Find("panel/text02").GetComponent<Text>();
        text03 = transform.Find("panel/text03").GetComponent<Text>();
        // text_lvup sits under text_cost, not directly under panel.
        text_lvup = transform.Find("panel/text_cost/text_lvup").GetComponent<Text>();

        text_dic = ConfigDataMgr.getInstance().text_dic;

        // Static labels are read from ConfigDataMgr.text_dic under this panel's name.
        text01.text = text_dic["PanelStoreroomLvup"]["text01"];
        text02.text = text_dic["PanelStoreroomLvup"]["text02"];
        text03.text = text_dic["PanelStoreroomLvup"]["text03"];
        text_lvup.text = text_dic["PanelStoreroomLvup"]["text_lvup"];
        EventCenter.AddListener(EventType.coinChange, coinChange);

        // While the storeroom level is below 3, a guide animation points at the level-up button.
        if (UserDataMgr.getInstance().playerData.storeroomData.level < 3)
        {
            LayerHome.getInstance().ShowGuideAnim(btn_lvup.transform, 1);
        }
    }

    void Start()
    {
        // Levels are 1-based: level 1 reads data_Cars[0] as the current row and data_Cars[1] as
        // the next row. The table therefore needs one row past the current level.
        data_cur = ConfigDataMgr.getInstance().data_Cars[UserDataMgr.getInstance().playerData.storeroomData.level - 1];
        data_next = ConfigDataMgr.getInstance().data_Cars[UserDataMgr.getInstance().playerData.storeroomData.level];

        refreshShow();
        coinChange();
    }

    public void onClose()
    {
        close();
    }

    void coinChange()
    {
        if (UserDataMgr.getInstance().coin >= data_cur.getCost())
        {
            // A null material gives the default look; the gray material from LayerHome marks the
            // button as unaffordable.
            btn_lvup.GetComponent<Image>().material = null;
        }
        else
        {
            btn_lvup.GetComponent<Image>().material = LayerHome.getInstance().material_gray;
        }
    }
    void Update()
    {
        // Affordability is checked every frame, as well as on each coinChange event.
        coinChange();


    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.coinChange, coinChange);
    }

    void refreshShow()
    {
        text_title.text = string.Format("{0}", UserDataMgr.getInstance().playerData.storeroomData.level);
        // Profit is multiplied by the star-up ratio, divided by 100, then multiplied by
        // GetCurBuildUp, in that order.
        text_num1.text = BigIntExpand.getStr2(data_cur.getProfit(UserDataMgr.getInstance().playerData.storeroomData.level) * UserDataMgr.getInstance().getStarupRatio() / 100 * UserDataMgr.getInstance().GetCurBuildUp());
        text_num01.text = "";
        // Shows 100 plus the level minus 1, so level 5 shows 104, with +1 beside it.
        text_num2.text = (100 + UserDataMgr.getInstance().playerData.storeroomData.level - 1).ToString();
        text_num02.text = "+1";
        text_num3.text = BigIntExpand.getStr2(data_cur.getProfit(UserDataMgr.getInstance().playerData.storeroomData.level));
        // The gain to the next row, with both rows evaluated at the current level.
        text_num03.text ="+"+ BigIntExpand.getStr2(data_next.getProfit(UserDataMgr.getInstance().playerData.storeroomData.level) - data_cur.getProfit(UserDataMgr.getInstance().playerData.storeroomData.level));
        text_cost.text = BigIntExpand.getStr2(data_cur.getCost());
    }

    public void onLvupClick()
    {
        // The shock runs on every press, whether or not the player can afford the level-up.
        UnityToIOS.Shock2();
        if (UserDataMgr.getInstance().coin >= data_cur.getCost())
        {
            btn_lvup.GetComponent<btnEffectStarCtrl>().onClick();
            AudioSourceManager.getInstance().PlayAudio("cost");
            UserDataMgr.getInstance().onStoreroomLvup(data_cur.getCost());
            // onStoreroomLvup has moved the level up, so both rows are reloaded for the new level
            // before refreshShow.
            data_cur = ConfigDataMgr.getInstance().data_Cars[UserDataMgr.getInstance().playerData.storeroomData.level - 1];
            data_next = ConfigDataMgr.getInstance().data_Cars[UserDataMgr.getInstance().playerData.storeroomData.level];
            refreshShow();
            coinChange();
            // Level 3, the same threshold that stops the guide animation in Awake, closes the
            // panel and broadcasts ShowGuide.
            if (UserDataMgr.getInstance().playerData.storeroomData.level == 3)
            {
                close();
                EventCenter.Broadcast(EventType.ShowGuide);
            }
        }
        else
        {
            UIMgr.getInstance().showTip("金币不足", 40, 0, Vector3.zero, true, true);
        }

        // This runs on both paths, hiding the car level-up tip after any press.
        StoreroomCtrl.getInstance().HideCarLvUpTip();
        coinChange();
    }
}
