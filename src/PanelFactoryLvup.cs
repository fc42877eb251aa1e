/*
 * Runs the factory level-up panel. init copies a FactoryCtrl's current data, builds the next-level
 * preview, fills the stat and cost texts and sets the button layout once. The single-level and
 * up-to-five-level buttons check and spend coins, call lvup once per level, then call init again
 * so the display follows the building's refreshed data. coinChange greys any button whose cost the
 * coin total can't cover; it runs from the coin event, from Start and every frame in Update. It
 * reads data_cur, so init has to run before Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelFactoryLvup : PanelBase
{

    Text text_lv;
    Text text_name;
    Text text_num1;
    Text text_num2;
    Text text_num3;
    Text text_num01;
    Text text_num02;
    Text text_num03;
    Text text_lvup;
    Text text01;
    Text text02;
    Text text03;

    Text text_cost;
    Text text_cost5;
    Text text_01;

    public Text text_05;

    Image icon04;


    public Button btn_lvup;
    public Button btn_lvup5;
    Button btn_close;

    Image img01;
    Image img02;

    /// <summary>
    /// Preview pair set by init: data_cur is the level shown and charged for, and data_next
    /// supplies the next level's values for the speed and egg deltas.
    /// </summary>
    Data_factoryInfo data_cur;
    Data_factoryInfo data_next;

    /// <summary>
    /// Building this panel edits. Its data_cur is the live state refreshed inside lvup, while the
    /// panel's own copies only change on init.
    /// </summary>
    FactoryCtrl factoryCtrl;
    bool isLevelMax;
    bool isStarMax;

    /// <summary>
    /// Levels the second button grants, capped at 5 near the level cap. cost5 is
    /// getLvupCostByCount's price for that count.
    /// </summary>
    int fiveBtnCount;
    BigInt cost5;

    Dictionary<string, Dictionary<string, string>> text_dic;

    /// <summary>
    /// Widgets are found by hierarchy path, so renaming a node under panel breaks the lookup. The
    /// coin listener added here is removed in OnDestroy.
    /// </summary>
    void Awake()
    {
        text_name = transform.Find("panel/text_lv/text_name").GetComponent<Text>();
        text_lv = transform.Find("panel/text_lv").GetComponent<Text>();
        text_num1 = transform.Find("panel/text_num1").GetComponent<Text>();
        text_num2 = transform.Find("panel/text_num2").GetComponent<Text>();
        text_num3 = transform.Find("panel/text_num3").GetComponent<Text>();
        text_num01 = transform.Find("panel/text_num01").GetComponent<Text>();
        text_num02 = transform.Find("panel/text_num02").GetComponent<Text>();
        text_num03 = transform.Find("panel/text_num03").GetComponent<Text>();
        text_cost = transform.Find("panel/btn_lvup/text_cost").GetComponent<Text>();
        text_01 = transform.Find("panel/btn_lvup/text_01").GetComponent<Text>();
        text_05 = transform.Find("panel/btn_lvup5/text_01").GetComponent<Text>();
        text_cost5 = transform.Find("panel/btn_lvup5/text_cost").GetComponent<Text>();
        text_lvup = transform.Find("panel/btn_lvup/text_cost/text_lvup").GetComponent<Text>();
        btn_close = transform.Find("panel/btn_close").GetComponent<Button>();
        img01 = transform.Find("panel/icon01").GetComponent<Image>();
        img02 = transform.Find("panel/icon02").GetComponent<Image>();
        icon04 = transform.Find("panel/icon04").GetComponent<Image>();

        text01 = transform.Find("panel/text01").GetComponent<Text>();
        text02 = transform.Find("panel/text02").GetComponent<Text>();
        text03 = transform.Find("panel/text03").GetComponent<Text>();

        text_dic = ConfigDataMgr.getInstance().text_dic;
        text01.text = text_dic["PanelFactoryLvup"]["text01"];
        text02.text = text_dic["PanelFactoryLvup"]["text02"];
        text03.text = text_dic["PanelFactoryLvup"]["text03"];

        text_lvup.text = text_dic["PanelFactoryLvup"]["text_lvup"];
        // The single-level label uses the same text_01 format as the five-level label in
        // refreshShow, filled with 1.
        text_01.text = string.Format(text_dic["PanelFactoryLvup"]["text_01"], "1");

        EventCenter.AddListener(EventType.coinChange, coinChange);
    }

    void Start()
    {
        coinChange();
    }

    /// <summary>
    /// Lets CheckGuideLayout pick a layout on the first init of this instance only; later inits
    /// keep it.
    /// </summary>
    bool isFirstOpen = true;
    private void CheckGuideLayout()
    {
        if (isFirstOpen)
        {
            isFirstOpen = false;
            // On the first factory below level 5 with no star, the five-level button is hidden,
            // the single button is centred and a guide animation points at it; otherwise both
            // buttons sit side by side.
            if (factoryCtrl.data_cur.index == 0 && factoryCtrl.data_cur.level < 5 && factoryCtrl.data_cur.star == 0)
            {
                btn_lvup5.gameObject.SetActive(false);
                btn_lvup.transform.localPosition = new Vector3(0, -312);

                LayerHome.getInstance().ShowGuideAnim(btn_lvup.transform, 1);


            }
            else
            {
                btn_lvup5.gameObject.SetActive(true);
                btn_lvup.transform.localPosition = new Vector3(-140, -312);
            }
        }

    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.coinChange, coinChange);
    }

    /// <summary>
    /// Greys a button by giving its Image the shared gray material and restores it by clearing the
    /// material. This only changes looks; both click handlers repeat the coin check.
    /// </summary>
    void coinChange()
    {
        if (UserDataMgr.getInstance().coin >= data_cur.lvupCost)
        {
            btn_lvup.GetComponent<Image>().material = null;
        }
        else
        {
            btn_lvup.GetComponent<Image>().material = LayerHome.getInstance().material_gray;
        }

        if (UserDataMgr.getInstance().coin >= cost5)
        {
            btn_lvup5.GetComponent<Image>().material = null;
        }
        else
        {
            btn_lvup5.GetComponent<Image>().material = LayerHome.getInstance().material_gray;
        }
    }

    /// <summary>
    /// At the level cap this only vibrates. Otherwise it spends data_cur.lvupCost, runs one lvup
    /// and calls init so texts, costs and fiveBtnCount follow the new level. If coins fall short,
    /// it shows a tip and changes nothing.
    /// </summary>
    public void lvUpClick()
    {
        UnityToIOS.Shock2();
        if (data_cur.level >= GlobalConst.FactoryMaxLevel)
        {
            return;
        }

        if (UserDataMgr.getInstance().coin >= data_cur.lvupCost)
        {
            UserDataMgr.getInstance().onCoinChange(data_cur.lvupCost, false);

            AudioSourceManager.getInstance().PlayAudio("cost", 1, false);

            lvup();

            btn_lvup.GetComponent<btnEffectStarCtrl>().onClick();

            init(factoryCtrl);
        }
        else
        {
            UIMgr.getInstance().showTip("金币不足");
        }
    }

    /// <summary>
    /// Listeners get level + 1 before onFactoryLvup runs, so they see the level being reached. The
    /// level is read from the building, refreshed after each level-up; the panel's data_cur is not
    /// refreshed until init.
    /// </summary>
    void lvup()
    {
        // Both click handlers have already taken the coins, so this re-greys the buttons against
        // the reduced balance.
        coinChange();
        isLevelMax = false;
        EventCenter.Broadcast<int, int>(EventType.chickenSpeedUp, data_cur.index, factoryCtrl.data_cur.level + 1);
        UserDataMgr.getInstance().onFactoryLvup(data_cur.index);

        factoryCtrl.refreshData();
        factoryCtrl.spawenChicken();
        factoryCtrl.refreshOpenState();
        factoryCtrl.factoryLvChange(data_cur.index);

        // Reaching the cap closes the panel; the calling click handler still runs init afterwards.
        if (factoryCtrl.data_cur.level >= GlobalConst.FactoryMaxLevel)
        {
            close();
        }

        // Reaching level 5 on the first factory with no star broadcasts the guide event and closes
        // the panel, ending the layout set up by CheckGuideLayout.
        if (factoryCtrl.data_cur.index == 0 && factoryCtrl.data_cur.level == 5 && factoryCtrl.data_cur.star == 0)
        {
            EventCenter.Broadcast(EventType.ShowGuide);
            close();
        }

    }
    /// <summary>
    /// Charges cost5 once, then calls lvup fiveBtnCount times. Each pass reads the building's
    /// refreshed level, so the broadcast levels climb by one: from level 10 with a count of 5,
    /// passes send 11 through 15.
    /// </summary>
    public void lvup5Click()
    {
        UnityToIOS.Shock2();
        if (data_cur.level >= GlobalConst.FactoryMaxLevel)
        {
            return;
        }
        if (UserDataMgr.getInstance().coin >= cost5)
        {
            AudioSourceManager.getInstance().PlayAudio("cost", 1, false);
            UserDataMgr.getInstance().onCoinChange(cost5, false);

            for (int i = 0; i < fiveBtnCount; i++)
            {
                lvup();
            }

            btn_lvup5.GetComponent<btnEffectStarCtrl>().onClick();

            init(factoryCtrl);
        }
        else
        {
            UIMgr.getInstance().showTip("金币不足");
        }
    }

    public void init(FactoryCtrl factoryCtrl)
    {
        this.factoryCtrl = factoryCtrl;
        data_cur = factoryCtrl.data_cur;
        data_next = factoryCtrl.data_next;

        // Below the cap, data_next is rebuilt from index, level + 1 and star rather than taken
        // from the controller.
        if (data_cur.level < GlobalConst.FactoryMaxLevel)
        {
            data_next = new Data_factoryInfo(data_cur.index, data_cur.level + 1, data_cur.star);
        }
        else if (data_cur.level >= GlobalConst.FactoryMaxLevel)
        {
            // At the cap with stars left, data_cur becomes level 1 of the next star, so the panel
            // previews the starred building. At the cap and top star, data_next is set equal to
            // data_cur.
            if (data_cur.star < GlobalConst.FactoryMaxStar)
            {
                data_cur = new Data_factoryInfo(data_cur.index, 1, data_cur.star + 1);
            }
            else
            {
                data_next = data_cur;
                isStarMax = true;
            }
        }

        icon04.gameObject.SetActive(factoryCtrl.data_cur.animIndex == 0);

        refreshShow();

        // The icon is chosen by index and star, so after the star rollover above it shows the next
        // star's image.
        img01.overrideSprite =  ResourceMgr.LoadImg(data_cur.index, data_cur.star);
        img01.SetNativeSize();

        CheckGuideLayout();
    }

    public void onClose()
    {
        close();
    }

    /// <summary>
    /// Polls coinChange every frame as well as on the coin event, so the greying follows any coin
    /// change.
    /// </summary>
    private void Update()
    {
        coinChange();
    }

    void refreshShow()
    {
        text_name.text = string.Format("{0}-", data_cur.name);
        text_lv.text = data_cur.level.ToString();

        if (data_cur.level < GlobalConst.FactoryMaxLevel)
        {
            if (data_cur.level < GlobalConst.FactoryMaxLevel)
            {
                text_num1.text = data_cur.chickenCount + "";
                // Chicken delta is +1 when level + 2 is a multiple of 3 (levels 1, 4, 7, ...):
                // level 4 gives 6 % 3 == 0, so +1; level 5 gives 7 % 3 == 1, so +0.
                text_num01.text = ((data_cur.level + 2) % 3 == 0&&data_cur.level >=1) ? "+1":"+0";
                text_num2.text = data_cur.speed + "";
                text_num02.text = "+" + (data_next.speed - data_cur.speed);
                text_num3.text = BigIntExpand.getStr2(data_cur.egg);
                text_num03.text = "+" + BigIntExpand.getStr2(data_next.egg - data_cur.egg);
                text_cost.text = BigIntExpand.getStr2(data_cur.lvupCost);

                // Remaining levels, capped at 5: with a cap of 100 and level 97 the count is 3, at
                // level 90 it is 5.
                fiveBtnCount = (GlobalConst.FactoryMaxLevel - data_cur.level) > 5 ? 5 : (GlobalConst.FactoryMaxLevel - data_cur.level);
                cost5 = data_cur.getLvupCostByCount(fiveBtnCount);

                text_05.text = string.Format(text_dic["PanelFactoryLvup"]["text_01"], fiveBtnCount);
                text_cost5.text = BigIntExpand.getStr2(data_cur.getLvupCostByCount(fiveBtnCount));
            }
            else
            {
                text_num1.text = data_cur.chickenCount + "";
                text_num01.text = "";
                text_num2.text = data_cur.speed + "";
                text_num02.text = "";
                text_num3.text = BigIntExpand.getStr2(data_cur.egg);
                text_num03.text = "";
            }
        }
        else
        {
            // At the cap only current values and cost are written; the delta, five-level count and
            // cost5 keep their previous values.
            text_num1.text = data_cur.chickenCount + "";
            text_num2.text = data_cur.speed + "";
            text_num3.text = BigIntExpand.getStr2(data_cur.egg);
            text_cost.text = BigIntExpand.getStr2(data_cur.lvupCost);
        }
    }

    string getStarStr()
    {
        return string.Format("{0}-", data_cur.name);
    }
}
