using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 配置表管理：init 把 Resources/config 下的 JSON 表读进内存，之后各处只读（排行与升级表可被改写）。
/// </summary>
public class ConfigDataMgr
{
    //单例方法
    static ConfigDataMgr _instance;

    /// <summary>
    /// 鸡场，按鸡场序号 0..39
    /// </summary>
    public Data_factory[] data_Factories;
    /// <summary>
    /// 仓库与货车，第 i 项为仓库 i+1 级；比最高等级多一项，供升级界面显示下一级
    /// </summary>
    public Data_car[] data_Cars;
    /// <summary>
    /// 玩家升级，第 i 项为玩家 i+1 级
    /// </summary>
    public Data_playerLvupCost[] data_PlayerLvupCosts;
    /// <summary>
    /// 度假村建筑；第 0 项是起始空地，最后两项算作全部建成
    /// </summary>
    public BuildData[] buildDatas;
    /// <summary>
    /// 订单，按 UserDataMgr.curOrderIndex 依次进行
    /// </summary>
    public OrderData[] orderDatas;
    /// <summary>
    /// 图鉴里的全部道具
    /// </summary>
    public BookData[] bookDatas;
    public List<BookData> bookDatas_prop;
    /// <summary>
    /// 道具，键为 BookData.index
    /// </summary>
    public Dictionary<int, BookData> dic_prop;
    /// <summary>
    /// 每日任务，键为任务序号 DailyData.index
    /// </summary>
    public Dictionary<int, DailyData> dic_daily;
    /// <summary>
    /// 财富榜，按净资产从高到低；最后一项（index 24）是玩家自己
    /// </summary>
    public List<RankData> list_ranks;
    /// <summary>
    /// 转盘 8 格奖励，玩家 20 级起用 list_luckies_60
    /// </summary>
    public List<LuckyData> list_luckies;
    public List<LuckyData> list_luckies_60;
    /// <summary>
    /// 特快专递钻石奖励，rate 为累加的抽取权重
    /// </summary>
    public List<AddGemData> addGems;
    /// <summary>
    /// 界面文字：[界面名][文字键]
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> text_dic;

    public static ConfigDataMgr getInstance()
    {
        if (_instance == null)
        {
            _instance = new ConfigDataMgr();
        }
        return _instance;
    }

    public void init()
    {
        data_Factories = Load<Data_factory[]>("factory");
        data_Cars = Load<Data_car[]>("car");
        data_PlayerLvupCosts = Load<Data_playerLvupCost[]>("playerLvupCost");
        buildDatas = Load<BuildData[]>("build");
        orderDatas = Load<OrderData[]>("order");

        bookDatas = Load<BookData[]>("book");
        bookDatas_prop = new List<BookData>(bookDatas);
        dic_prop = new Dictionary<int, BookData>();
        foreach (BookData data in bookDatas)
        {
            dic_prop.Add(data.index, data);
        }

        dic_daily = new Dictionary<int, DailyData>();
        foreach (DailyData data in Load<DailyData[]>("daily"))
        {
            dic_daily.Add(data.index, data);
        }

        list_ranks = Load<List<RankData>>("rank");
        list_luckies = Load<List<LuckyData>>("lucky");
        list_luckies_60 = Load<List<LuckyData>>("lucky_60");
        addGems = Load<List<AddGemData>>("addGem");
        text_dic = Load<Dictionary<string, Dictionary<string, string>>>("text");
    }

    /// <summary>
    /// 读取 Resources/config/name.json
    /// </summary>
    private T Load<T>(string name)
    {
        return JsonConvert.DeserializeObject<T>(Resources.Load<TextAsset>("config/" + name).text);
    }
}
