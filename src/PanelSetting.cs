/*
 * Settings panel with audio and vibration toggles, plus a test tool that edits player and config
 * values. Awake reads the labels from text_dic and shows the toggle states; each toggle click
 * flips the stored state in UserDataMgr and then redraws its open/close images. In the test tool,
 * the dropdown index selects which value inputField1 sets (case 12 also uses inputField2).
 * onDropDownValueChange updates the placeholder hint, and onChangeConfigData applies the change,
 * shows a tip and in most cases closes the panel. The apply switch also handles indexes 10, 11 and
 * 12, which have no placeholder case.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class PanelSetting : PanelBase
{
    private Text text_title;
    private Text text_audio;
    private Text text_shock;
  
    private Transform img_open1;
    private Transform img_open2;
    private Transform img_close1;
    private Transform img_close2;
    public Transform node_test;
    public Dropdown dropdown;
    public InputField inputField1;
    public InputField inputField2;

    public Button button;
    /// <summary>
    /// Only indexes 0–4 have hints, and each of them hides inputField2.
    /// </summary>
    public void onDropDownValueChange()
    {
        switch (dropdown.value)
        {
            case 0:
                inputField2.gameObject.SetActive(false);
                inputField1.placeholder.GetComponent<Text>().text= "输入目标仓库等级，正整数";
                break;
            case 1:
                inputField2.gameObject.SetActive(false);
                inputField1.placeholder.GetComponent<Text>().text = "输入目标玩家等级，正整数";
                break;
            case 2:
                inputField2.gameObject.SetActive(false);
                inputField1.placeholder.GetComponent<Text>().text = "输入需求钻石，正整数";
                break;
            case 3:
                inputField2.gameObject.SetActive(false);
                inputField1.placeholder.GetComponent<Text>().text = "输入需求金币，比如 1mm";
                break;
            case 4:
                inputField2.gameObject.SetActive(false);
                inputField1.placeholder.GetComponent<Text>().text = "输入需求板材，正整数";
                break;
        }

    }
    public void onChangeConfigData()
    {
        switch (dropdown.value)
        {
            case 0:
                if (Tools.IsNumber(inputField1.text))
                {
                    int index = int.Parse(inputField1.text);
                    // The storeroom level is capped at data_Cars.Length - 1. With 30 cars, an
                    // input of 50 becomes 29; smaller inputs pass through unchanged.
                    index = index >= ConfigDataMgr.getInstance().data_Cars.Length ? ConfigDataMgr.getInstance().data_Cars.Length-1: index;
                    UserDataMgr.getInstance().changeStoreroomLevel(index);
                    UIMgr.getInstance().showTip("修改成功");
                    close();
                }
                else
                {
                    UIMgr.getInstance().showTip("输入数值不符合规范");
                }
                break;
            case 1:
                if (Tools.IsNumber(inputField1.text))
                {
                    UserDataMgr.getInstance().changePlayerLevel(int.Parse(inputField1.text));
                    UIMgr.getInstance().showTip("修改成功");
                    close();
                }
                else
                {
                    UIMgr.getInstance().showTip("输入数值不符合规范");
                }
                break;
            case 10:
                if (Tools.IsNumber(inputField1.text))
                {
                    // Case 10 treats the input n as a factory count. The player level is set to n
                    // × 5 unless it is already above that, so n = 4 gives level 20.
                    if(UserDataMgr.getInstance().lv_p <= int.Parse(inputField1.text) * 5)
                    {
                        UserDataMgr.getInstance().changePlayerLevel(int.Parse(inputField1.text) * 5);
                    }
                    // The factory list is replaced entirely with maxFactoryCount entries indexed 0
                    // upward. Indexes 0 through n inclusive (n + 1 factories) get max level and
                    // star, and the rest get level 0 and star 0. The scene factories are then
                    // cleared with destroyAllFactory.
                    UserDataMgr.getInstance().playerData.factoryDatas = new List<FactoryData>();
                    for (int i=0;i< GlobalConst.maxFactoryCount;i++)
                    {
                        FactoryData data = new FactoryData();
                        if (i<= int.Parse(inputField1.text))
                        {
                            data.level = GlobalConst.FactoryMaxLevel;
                            data.index = i;
                            data.star = GlobalConst.FactoryMaxStar;
                        }
                        else
                        {
                            data.level = 0;
                            data.index = i;
                            data.star = 0;
                        }
                        UserDataMgr.getInstance().playerData.factoryDatas.Add(data);
                        UserDataMgr.getInstance().savePlayerData();
                    }
                    LayerHome.getInstance().destroyAllFactory();
                    UIMgr.getInstance().showTip("修改成功");
                    close();
                }
                else
                {
                    UIMgr.getInstance().showTip("输入数值不符合规范");
                }
                break;
            case 12:
                // Case 12 replaces the level-up cost for player level n, where 1 ≤ n ≤
                // data_PlayerLvupCosts.Length. It writes array slot n - 1, so n = 3 writes slot 2.
                // The amount is parsed from inputField2 through StringNumber.GetNumber,
                // getStrNumber and getBigInt, and the need display is then refreshed. Invalid
                // input changes nothing, but the panel still closes.
                if (Tools.IsNumber(inputField1.text)&&(!string.IsNullOrEmpty(inputField2.text))
                    && int.Parse(inputField1.text) >= 1 && int.Parse(inputField1.text) <= ConfigDataMgr.getInstance().data_PlayerLvupCosts.Length)
                {
                    BigInt need = BigIntExpand.getBigInt(ExpandClass.getStrNumber(StringNumber.GetNumber(inputField2.text)), true);
                    Debug.Log(need.getStr2());
                    ConfigDataMgr.getInstance().data_PlayerLvupCosts[int.Parse(inputField1.text) - 1] = new Data_playerLvupCost(need.value);

                    LayerHome.getInstance().refreshNeedShow();
                }

                close();
                break;
           
            case 11:
                if (Tools.IsNumber(inputField1.text))
                {
                    // Case 11 stores the ratio in UserDataMgr.doubleProfit_normal and also in
                    // PlayerPrefs under the key doublePrefit_normal.
                    int ratio = int.Parse(inputField1.text);
                  
                    UserDataMgr.getInstance().doubleProfit_normal = ratio;
                    PlayerPrefs.SetInt("doublePrefit_normal", UserDataMgr.getInstance().doubleProfit_normal);
                    UIMgr.getInstance().showTip("修改成功");
                }
                else
                {
                    UIMgr.getInstance().showTip("输入数值不符合规范");
                }
                close();
                break;
            case 2:
                if (Tools.IsNumber(inputField1.text))
                {
                    // The input "0" resets gem directly, saving it and broadcasting gemChange
                    // here. Other values are passed to onGemChange. Non-numeric input shows no tip
                    // and leaves the panel open.
                    if (inputField1.text == "0") 
                    {
                        UserDataMgr.getInstance().gem = 0;
                        UserDataMgr.getInstance().savePlayerData();
                        EventCenter.Broadcast(EventType.gemChange);
                        PlayerPrefs.SetInt("gem", 0);
                    }
                    else
                    {
                        int gem = int.Parse(inputField1.text);
                        UserDataMgr.getInstance().onGemChange(gem);
                    }
                    UIMgr.getInstance().showTip("修改成功");
                    close();
                }
                break;
            case 3:
                // Case 3 accepts amounts with suffixes, such as 1mm, so it does not run the
                // IsNumber check. "0" sets coin to zero and stores it in PlayerPrefs as JSON;
                // other text is parsed with StringNumber.GetNumber and passed to onCoinChange.
                // coinChange is broadcast in both branches.
                if (inputField1.text != null)
                {
                    if (inputField1.text == "0")
                    {
                        UserDataMgr.getInstance().coin = new BigInt(0);
                        PlayerPrefs.SetString("coin", JsonConvert.SerializeObject(UserDataMgr.getInstance().coin));
                    }
                    else
                    {
                        BigInt coin = ExpandClass.GetBigInt(StringNumber.GetNumber(inputField1.text));
                        UserDataMgr.getInstance().onCoinChange(coin);
                    }
                    EventCenter.Broadcast(EventType.coinChange);
                    UIMgr.getInstance().showTip("修改成功");
                    close();
                }
                break;
            case 4:
                if (Tools.IsNumber(inputField1.text))
                {
                    // Follows the same pattern as gems: "0" zeroes board and stores it in
                    // PlayerPrefs, and other values go to onBoardChange. Non-numeric input does
                    // nothing.
                    if (inputField1.text == "0")
                    {
                        UserDataMgr.getInstance().board = 0;
                        PlayerPrefs.SetInt("board", 0);
                        EventCenter.Broadcast(EventType.boardChange);
                    }
                    else
                    {
                        int board = int.Parse(inputField1.text);
                        UserDataMgr.getInstance().onBoardChange(board);
                    }
                    UIMgr.getInstance().showTip("修改成功");
                    close();
                }
                break;
        }
    }



  
    void Awake()
    {
        openStr = ConfigDataMgr.getInstance().text_dic["PanelSetting"]["text_open"];
        closeStr = ConfigDataMgr.getInstance().text_dic["PanelSetting"]["text_close"];

        text_audio = transform.Find("panel/text_audio").GetComponent<Text>();
        text_shock = transform.Find("panel/text_shock").GetComponent<Text>();

        img_open1 = transform.Find("panel/audio/img_open1");
        img_open2 = transform.Find("panel/shock/img_open2");

        img_close1 = transform.Find("panel/audio/img_close1");
        img_close2 = transform.Find("panel/shock/img_close2");

        text_audio.text = ConfigDataMgr.getInstance().text_dic["PanelSetting"]["text_audio"];
        text_shock.text = ConfigDataMgr.getInstance().text_dic["PanelSetting"]["text_shock"];
        // The toggle images must be found before these refresh calls, because the calls read them.
        refreshAudioState();
        refreshShockState();
    }

    private string openStr;
    private string closeStr;

    public void onAudioClick()
    {
        // The state is flipped first so that both the redraw and the StopAudio argument use the
        // new value.
        UserDataMgr.getInstance().changeAudioState();
        refreshAudioState();
        // An audio value of 0 means sound is on, matching refreshAudioState.
        if (UserDataMgr.getInstance().audio == 0)
        {
            AudioSourceManager.getInstance().StopAudio(false);
        }
        else
        {
            AudioSourceManager.getInstance().StopAudio(true);
        }
    }

    public void onShockClick()
    {
        UserDataMgr.getInstance().changeShockState();
        refreshShockState();
    }


    private void refreshAudioState()
    {
        bool isOpen = UserDataMgr.getInstance().audio == 0;
        img_open1.gameObject.SetActive(isOpen);
        img_close1.gameObject.SetActive(!isOpen);

    }

    private void refreshShockState()
    {
        // Vibration uses the same 0-means-on rule as audio, so exactly one image of each
        // open/close pair is active.
        bool isOpen = UserDataMgr.getInstance().shock == 0;
        img_open2.gameObject.SetActive(isOpen);
        img_close2.gameObject.SetActive(!isOpen);
    }


    public void onCloseClick()
    {
        close();
    }
}
