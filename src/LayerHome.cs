/*
 * Runs the home screen. Awake publishes the static instance, registers for ProduceAnEgg and picks
 * the level-cost row. Start builds the 40 factories, opens the guide or the offline-reward panel,
 * and starts the fly-egg and accident timers. Every frame, Update redraws coin, gem, level
 * progress and red dots from UserDataMgr and the singleton managers. Eggs broadcast by chickens go
 * into stock through ProduceAnEgg. Buttons open panels through UIMgr; where a panel needs data,
 * the callback looks it up under panelParent by name and initializes it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面：40 块鸡场、仓库与车队、顶部金币/钻石/等级栏，以及各功能入口按钮。
/// 引导未完成时打开引导界面；飞蛋与供应事故定时出现。
/// </summary>
public class LayerHome : LayerBase
{
    /// <summary>
    /// Set in Awake; it is null before then, and a later Awake replaces it.
    /// </summary>
    private static LayerHome instance;

    public static LayerHome getInstance()
    {
        return instance;
    }

    /// <summary>
    /// 鸡场列表滚动内容
    /// </summary>
    public Transform content;
    public ScrollRect scrollRect;
    public Material material_gray;

    [Header("顶部UI")]
    public Text text_coin;
    public Text text_gem;
    public Text text_lv;
    public Text text_need;
    public Image img_lvBar;
    public Transform node_lvup;
    public Transform node_bookRed;
    /// <summary>
    /// 转盘宝箱可领、快递可领、可持股公司的红点
    /// </summary>
    public Transform node_luckyRed;
    public Transform node_expressRed;
    public Transform node_rankRed;

    [Header("底部UI")]
    public Transform node_storeroom_btnLvup;
    public Button btn_double;
    public Button btn_rank;
    public Button btn_flyEgg;

    public StoreroomCtrl storeroom;
    public CGCtrl cg;
    public UI_OrderBtn orderBtn;

    [HideInInspector]
    public FactoryCtrl factory0;
    /// <summary>
    /// Row for the current player level; it stays stale after a level change until refreshNeedShow
    /// runs.
    /// </summary>
    [HideInInspector]
    public Data_playerLvupCost data_PlayerLvupCost;
    /// <summary>
    /// 飞蛋出现中
    /// </summary>
    [HideInInspector]
    public bool isFlying;

    private List<FactoryCtrl> factories = new List<FactoryCtrl>();
    /// <summary>
    /// While true, onStoreroomLvupClick ignores taps.
    /// </summary>
    private bool isStoreroomBtnGray;

    /// <summary>
    /// 每块鸡场的高度
    /// </summary>
    private const float factoryHeight = 400f;
    /// <summary>
    /// 飞蛋出现间隔（秒）
    /// </summary>
    private const float flyEggInterval = 60f;
    /// <summary>
    /// 供应事故间隔（秒）
    /// </summary>
    private const float accidentInterval = 180f;

    void Awake()
    {
        // Set in Awake so that other objects' Start can already call getInstance.
        instance = this;
        EventCenter.AddListener<Data_factoryInfo, float>(EventType.ProduceAnEgg, ProduceAnEgg);
        // Needs lv_p of at least 1 and the config already loaded; level 1 reads row 0.
        refreshNeedShow();
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener<Data_factoryInfo, float>(EventType.ProduceAnEgg, ProduceAnEgg);
    }

    void Start()
    {
        initFactories();
        btn_flyEgg.gameObject.SetActive(false);
        refreshBookRed();
        // The offline-reward panel opens only after the guide is done.
        if (!UserDataMgr.getInstance().isGuidePassed)
        {
            // 引导逐步显示仓库升级、双倍收益与排行按钮，期间列表不可滚动
            btn_double.gameObject.SetActive(false);
            btn_rank.gameObject.SetActive(false);
            scrollRect.enabled = false;
            UIMgr.getInstance().AddPanelByName("PanelGuide");
        }
        else if (UserDataMgr.getInstance().outLineReward > 0)
        {
            UIMgr.getInstance().AddPanelByName("Paneloutline");
        }
        // First after 60 s, then every 60 s.
        InvokeRepeating("ShowFlyEgg", flyEggInterval, flyEggInterval);
        // Accidents use a one-shot Invoke; ShowAccident re-arms it itself only when it postpones.
        InvokeNextAccident();
    }

    /// <summary>
    /// 切到后台时存档，并记录退出时间用于离线收益
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            UserDataMgr.getInstance().savePlayerData();
            DataMgr.Set<int>(DataKey.TIMER_EXIT, Tools.GetCurTime());
        }
    }

    void Update()
    {
        UserDataMgr user = UserDataMgr.getInstance();
        text_coin.text = user.coin.getStr2();
        text_gem.text = user.gem.ToString();
        text_lv.text = user.lv_p + "级";
        // E.g. with need 1000 and curLvCoin 250, the text shows the 750 still needed and the bar
        // fills to 0.25; at or past need it reads 可升级 with a full bar.
        BigInt need = data_PlayerLvupCost.getNeed();
        bool canLvup = user.curLvCoin >= need;
        text_need.text = canLvup ? "可升级" : "升级还需" + (need - user.curLvCoin).getStr2();
        img_lvBar.fillAmount = canLvup ? 1f : user.curLvCoin / need;
        node_lvup.gameObject.SetActive(canLvup);
        // Red dots are re-queried from the managers every frame.
        node_luckyRed.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.CheckLuckyRed());
        node_expressRed.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.IsCanGetExpress());
        node_rankRed.gameObject.SetActive(NormalSingleton<RankMgr>.Instance.GetCompanyListCanHoldSharesState());
    }

    /// <summary>
    /// 按存档生成全部鸡场，自上而下排列
    /// </summary>
    private void initFactories()
    {
        factories = new List<FactoryCtrl>();
        for (int i = 0; i < GlobalConst.maxFactoryCount; i++)
        {
            // Each prefab is loaded from Resources and stacked 400 units below the last; factory 3
            // sits at y -1200.
            GameObject go = Instantiate(Resources.Load("ui/prefab/game/FactoryCtrl")) as GameObject;
            go.name = "factory" + i;
            go.transform.SetParent(content);
            // SetParent keeps the world transform, so scale is reset to one afterwards.
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, -i * factoryHeight);
            FactoryCtrl factory = go.GetComponent<FactoryCtrl>();
            factory.init(i);
            factories.Add(factory);
        }
        // The topmost factory, index 0, is exposed for other code.
        factory0 = factories[0];
    }

    /// <summary>
    /// 销毁全部鸡场并按当前存档重建
    /// </summary>
    public void destroyAllFactory()
    {
        // Destroy takes effect at the end of the frame, so the old objects linger briefly beside
        // the new ones.
        foreach (FactoryCtrl factory in factories)
        {
            Destroy(factory.gameObject);
        }
        initFactories();
    }

    /// <summary>
    /// 鸡生一个蛋：计入仓库库存（产蛋buff期间翻倍），并在鸡场上方提示
    /// </summary>
    private void ProduceAnEgg(Data_factoryInfo data, float y)
    {
        // E.g. egg 5 with doubleEggSpeed 2 adds 10 to stock and shows 10 on the factory.
        BigInt egg = data.egg * UserDataMgr.getInstance().doubleEggSpeed;
        UserDataMgr.getInstance().onStockChange(egg, true);
        // Skips the tip when the index is out of range or the factory has been destroyed.
        if (data.index < factories.Count && factories[data.index])
        {
            factories[data.index].showEggTip(egg);
        }
    }

    /// <summary>
    /// 刷新当前等级的升级需求
    /// </summary>
    public void refreshNeedShow()
    {
        // lv_p n reads row n-1; lv_p 0, or a level beyond the table, throws.
        data_PlayerLvupCost = ConfigDataMgr.getInstance().data_PlayerLvupCosts[UserDataMgr.getInstance().lv_p - 1];
    }

    public void refreshBookRed()
    {
        // Shown while any prop is still marked new.
        node_bookRed.gameObject.SetActive(UserDataMgr.getInstance().list_bookData_red_prop.Count > 0);
    }

    #region 确认领取
    /// <summary>
    /// 类型 0 金币，其余按整数（钻石、好评星）领取
    /// </summary>
    public void openConfirm(int type, BigInt count, Action callback = null)
    {
        UIMgr.getInstance().AddPanelByName("PanelConfirm", 2, () =>
        {
            PanelConfirm panel = UIMgr.getInstance().panelParent.Find("PanelConfirm").GetComponent<PanelConfirm>();
            if (type == 0)
            {
                panel.init(type, count, callback);
            }
            else
            {
                // Non-coin amounts must fit in an int, as int.Parse of the digit string throws
                // otherwise.
                panel.init(type, int.Parse(count.value), callback);
            }
        });
    }

    public void openConfirm(int type, int count, Action callback = null)
    {
        UIMgr.getInstance().AddPanelByName("PanelConfirm", 2, () =>
        {
            UIMgr.getInstance().panelParent.Find("PanelConfirm").GetComponent<PanelConfirm>().init(type, count, callback);
        });
    }

    public void openConfirm(int boardCount, Action callback = null)
    {
        UIMgr.getInstance().AddPanelByName("PanelConfirm", 2, () =>
        {
            // Board amounts go through initBoard rather than init.
            UIMgr.getInstance().panelParent.Find("PanelConfirm").GetComponent<PanelConfirm>().initBoard(boardCount, callback);
        });
    }
    #endregion

    #region 按钮
    /// <summary>
    /// 本级金币达到需求时打开升级界面
    /// </summary>
    public void onPlayerLvupClick()
    {
        // Taps below the need do nothing.
        if (UserDataMgr.getInstance().curLvCoin >= data_PlayerLvupCost.getNeed())
        {
            UIMgr.getInstance().AddPanelByName("PanelPlayerLvup", 1);
        }
    }

    public void onStoreroomLvupClick()
    {
        if (!isStoreroomBtnGray)
        {
            UIMgr.getInstance().AddPanelByName("PanelStoreroomLvup", 3);
        }
    }

    public void onBuildClick()
    {
        UIMgr.getInstance().AddPanelByName("LayerBuild");
    }

    public void onSigninClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelSignin", 2);
    }

    public void onSigninWeeklyClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelSigninWeekly", 2);
    }

    public void onTaskClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelTask", 2);
    }

    public void onTurntableClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelTurntable", 2);
    }

    public void onRankClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelRank", 2);
    }

    public void onBookClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelBook", 2);
    }

    public void onMyRecordClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelMyRecord", 2);
    }

    public void onWanfaClick()
    {
        UIMgr.getInstance().AddPanelByName("Panelwanfa", 2);
    }

    public void onBuffChickenClick()
    {
        OpenBuff(1);
    }

    public void onBuffEggClick()
    {
        OpenBuff(2);
    }

    public void onBuffDoubleClick()
    {
        OpenBuff(3);
    }

    /// <summary>
    /// Type 1 is the chicken buff, 2 the egg buff and 3 the double buff, as passed from the three
    /// buttons to PanelNormalBuff.init.
    /// </summary>
    private void OpenBuff(int type)
    {
        UIMgr.getInstance().AddPanelByName("PanelNormalBuff", 2, () =>
        {
            UIMgr.getInstance().panelParent.Find("PanelNormalBuff").GetComponent<PanelNormalBuff>().init(type);
        });
    }

    public void onAddGemClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelAddGem", 2);
    }

    public void onAddCoinClick()
    {
        UIMgr.getInstance().AddCoin();
    }

    public void onFlyEggClick()
    {
        // Hides the button but leaves isFlying set.
        btn_flyEgg.gameObject.SetActive(false);
        UIMgr.getInstance().AddPanelByName("PanelFlyEgg", 2);
    }
    #endregion

    #region 飞蛋与事故
    private void ShowFlyEgg()
    {
        // Runs every 60 s; it does nothing while an egg is already out or before the guide is
        // done.
        if (!isFlying && UserDataMgr.getInstance().isGuidePassed)
        {
            isFlying = true;
            btn_flyEgg.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 隔一段时间后出现下一次供应事故
    /// </summary>
    public void InvokeNextAccident()
    {
        Invoke("ShowAccident", accidentInterval);
    }

    private void ShowAccident()
    {
        // Postponed by a full interval while the guide is unfinished or any panel is open, so the
        // accident waits until no panel is showing.
        if (!UserDataMgr.getInstance().isGuidePassed || UIMgr.getInstance().openPanelIndexDic.Count > 0)
        {
            InvokeNextAccident();
            return;
        }
        Accident accident = new Accident();
        accident.positive = UnityEngine.Random.Range(0, 2) == 0;
        // Half are positive and half negative; the change is 10, 20 or 30 percent.
        accident.count = UnityEngine.Random.Range(1, 4) * 10;
        // 有已开鸡场时多为某块鸡场的事故，否则为道具事故
        List<int> open = new List<int>();
        // Factories with a level above 0 count as open.
        foreach (FactoryData data in UserDataMgr.getInstance().playerData.factoryDatas)
        {
            if (data.level > 0)
            {
                open.Add(data.index);
            }
        }
        // With open factories, half the accidents hit a random one of them and use its index as
        // the icon; otherwise it is an item accident with factoryIndex -1 and icon 0 or 1.
        if (open.Count > 0 && UnityEngine.Random.Range(0, 2) == 0)
        {
            accident.factoryIndex = open[UnityEngine.Random.Range(0, open.Count)];
            accident.index = accident.factoryIndex;
            string name = ConfigDataMgr.getInstance().data_Factories[accident.factoryIndex].name;
            accident.info = accident.positive ? name + "风调雨顺，产蛋量{0}" : name + "遭遇鸡瘟，产蛋量{0}";
        }
        else
        {
            accident.factoryIndex = -1;
            accident.index = UnityEngine.Random.Range(0, 2);
            accident.info = accident.positive ? "饲料降价，收益{0}" : "道路维修，收益{0}";
        }
        UIMgr.getInstance().AddPanelByName("PanelAccident", 2, () =>
        {
            UIMgr.getInstance().panelParent.Find("PanelAccident").GetComponent<PanelAccident>().Init(accident);
        });
    }
    #endregion

    #region 引导
    /// <summary>
    /// 插画结束后列表滚回顶部
    /// </summary>
    public void TimeAnim()
    {
        // Tweens the list content to y 0 over two seconds.
        content.DOLocalMoveY(0, 2f);
    }

    public void ShowStoreRoomLVBtn(bool show)
    {
        node_storeroom_btnLvup.gameObject.SetActive(show);
    }

    public void SetStoreroomBtnGray(bool gray)
    {
        isStoreroomBtnGray = gray;
        // A null material restores the default UI material.
        node_storeroom_btnLvup.GetComponent<Image>().material = gray ? material_gray : null;
    }

    public void ShowBottomDouble()
    {
        btn_double.gameObject.SetActive(true);
    }

    public void ShowTopRank()
    {
        btn_rank.gameObject.SetActive(true);
    }

    /// <summary>
    /// 引导结束后恢复列表滚动
    /// </summary>
    public void SetScrollViewState()
    {
        scrollRect.enabled = true;
    }

    /// <summary>
    /// 在目标上显示引导手势：1 点击，其他为滑动
    /// </summary>
    public void ShowGuideAnim(Transform target, int type)
    {
        // The guide prefab becomes a child of the target, with rotation reset and scale one, so it
        // follows the target.
        GameObject go = Instantiate(Resources.Load("ui/prefab/game/Guide")) as GameObject;
        go.transform.SetParent(target);
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);
        go.transform.localScale = Vector3.one;
        if (type == 1)
        {
            go.GetComponent<GuideCtrl>().ShowTouchAnim(target);
        }
        else
        {
            go.GetComponent<GuideCtrl>().ShowStrokeAnim(target);
        }
    }

    public void ShowOrderSuccessTip()
    {
        // Uses the current order index, so orderDatas must have an entry for it.
        int index = UserDataMgr.getInstance().curOrderIndex;
        UIMgr.getInstance().ShowSuccessTip(4, index, string.Format("{0}已完成，快来领取奖励吧", ConfigDataMgr.getInstance().orderDatas[index].title));
    }
    #endregion
}
