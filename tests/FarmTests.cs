/*
 * Exercises farm unlocks, level-ups, star-ups and skins, the storeroom and the player level
 * through TestGame. Each test boots from saved fields such as playerlv, coin and factories_data
 * built by HomeTests.Farms, then clicks handlers by object and method name and waits out
 * animations. Levels are read from playerData.factoryDatas and balances are compared as BigInt
 * strings. Restart checks that changes were saved, and some steps call FactoriesMgr or the user
 * data directly to reach a maximum without many clicks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FarmTests
{
    /// <summary>
    /// Wraps a long in a BigInt, returned as object so it can sit among Passed's field and value
    /// pairs.
    /// </summary>
    static object Coins(long n) => new BigInt(n.ToString());

    /// <summary>
    /// Saved level of the farm at the given index.
    /// </summary>
    static int Level(int farm) => TestGame.User.playerData.factoryDatas[farm].level;

    [Fact]
    public void OneLevelShortAFarmUnlocksAfterItsAdAndTheCountIsKept()
    {
        // Farm 1 is one player level short, so only the ad unlock button shows and the coin one
        // does not.
        TestGame.Boot(TestGame.Passed("playerlv", 4, "coin", Coins(100000), "factories_data", HomeTests.Farms(3)));
        Assert.True(Play.Find("factory1/node/mask/btn_unlockAd") != null);
        Assert.Null(Play.Find("factory1/node/mask/btn_unlockCoin"));
        TestGame.Click("factory1", "onAdClick");
        TestGame.Click("PanelUnlockInAdvance", "OnAdClick");
        TestGame.Wait(5);
        TestGame.Click("PanelunlockTip", "ClickClose");
        Assert.Equal(1, Level(1));
        // The ad pays for the early unlock: no coins are taken.
        Assert.True(TestGame.User.coin >= new BigInt(100000));
        // getUnlockAdCount returns the pair watched and needed. Here { 1, 1 } means the single ad
        // needed has been watched.
        Assert.Equal(new[] { 1, 1 }, TestGame.User.getUnlockAdCount(1, 1));
        TestGame.Restart();
        Assert.Equal(1, Level(1));
        // The same pair is saved under farm 1 in WatchedAdCount.
        Assert.Equal(new[] { 1, 1 }, TestGame.User.playerData.WatchedAdCount[1]);
    }

    [Fact]
    public void AdUnlockCountKeepsTheLargestNeedAndGemsUnlockToo()
    {
        TestGame.Boot(TestGame.Passed("playerlv", 4, "coin", Coins(100000), "gem", 5));
        // Worked example of the need kept: asking with need 2 gives { 0, 2 }. After one watched
        // ad, asking again with need 1 still reports need 2, because the larger need is kept.
        Assert.Equal(new[] { 0, 2 }, TestGame.User.getUnlockAdCount(1, 2));
        TestGame.User.onUnlockAdCountAdd(1, 2);
        Assert.Equal(new[] { 1, 2 }, TestGame.User.getUnlockAdCount(1, 1));

        TestGame.Click("factory1", "onAdClick");
        // The gem unlock spends all 5 gems, leaving 0, and raises farm 1 to level 1.
        TestGame.Click("PanelUnlockInAdvance", "OnGemClick");
        TestGame.Wait(5);
        Assert.Equal(0, TestGame.User.gem);
        Assert.Equal(1, Level(1));

        // With fewer than 5 gems the gem button does nothing.
        TestGame.Click("factory2", "onAdClick");
        TestGame.Click("PanelUnlockInAdvance", "OnGemClick");
        // The panel stays open, showing the click was refused.
        Assert.NotNull(Play.Find("PanelUnlockInAdvance"));
    }

    [Fact]
    public void LevellingAFarmPaysItsCostAndAddsChickens()
    {
        TestGame.Boot(TestGame.Passed("playerlv", 5, "coin", Coins(100000), "factories_data", HomeTests.Farms(1, 1)));
        var farm = TestGame.Find<FactoryCtrl>("factory1");
        // The cost is read before the click because data_cur moves on with the level.
        BigInt cost = farm.data_cur.lvupCost;
        TestGame.Click("factory1", "onLvupClick");
        TestGame.Click("PanelFactoryLvup", "lvUpClick");
        Assert.Equal(2, Level(1));
        Assert.Equal((new BigInt(100000) - cost).value, TestGame.User.coin.value);
        TestGame.Wait(1);
        // Level 2 adds the second chicken: (2 + 1) % 3 == 0.
        Assert.Equal(2, farm.chickenParent.childCount);
        Assert.Equal("2级", TestGame.Text("factory1/node/img_title/openNode/btn_lvup/text_lv"));

        // The five-level cost is computed from level 2, where the farm now stands, so lvup5 takes
        // it from 2 to 7.
        BigInt five = new Data_factoryInfo(1, 2, 0).getLvupCostByCount(5);
        BigInt before = TestGame.User.coin;
        TestGame.Click("PanelFactoryLvup", "lvup5Click");
        Assert.Equal(7, Level(1));
        Assert.Equal((before - five).value, TestGame.User.coin.value);
        TestGame.Restart();
        Assert.Equal(7, Level(1));
    }

    [Fact]
    public void FiveLevelCostIsTheSumOfTheNextFiveAndLevelsStopAtFifty()
    {
        TestGame.Boot(TestGame.Passed("factories_data", HomeTests.Farms(1, 48)));
        var info = new Data_factoryInfo(1, 10, 0);
        BigInt sum = new BigInt();
        // The cost of five levels from level 10 must equal the sum of the single-level costs of
        // levels 10 to 14.
        for (int i = 0; i < 5; i++)
        {
            sum += new Data_factoryInfo(1, 10 + i, 0).lvupCost;
        }
        Assert.Equal(sum.value, info.getLvupCostByCount(5).value);

        // Three calls from level 48 must end exactly at FactoryMaxLevel: calls at the cap leave
        // the level there.
        FactoriesMgr.Instance.onFactoryLvup(1);
        FactoriesMgr.Instance.onFactoryLvup(1);
        FactoriesMgr.Instance.onFactoryLvup(1);
        Assert.Equal(GlobalConst.FactoryMaxLevel, Level(1));
    }

    [Fact]
    public void StarUpAtLevelFiftyResetsTheLevelAndDoublesTheEgg()
    {
        TestGame.Boot(TestGame.Passed("playerlv", 5, "factories_data", HomeTests.Farms(1, 50)));
        // Baseline egg at level 1 with no star. After the star-up the farm is back at level 1 and
        // its egg is twice this.
        BigInt egg = new Data_factoryInfo(1, 1, 0).egg;
        // The star-up ratio starts at 100 and goes to 102 after one star-up.
        Assert.Equal(100, TestGame.User.getStarupRatio());
        TestGame.Click("factory1", "onLvupClick");
        TestGame.Click("PanelFactoryStarup", "onBtnClick");
        TestGame.Wait(4);
        TestGame.Click("PanelStarupAnim", "onClose");
        TestGame.Wait(2);
        var farm = TestGame.Find<FactoryCtrl>("factory1");
        Assert.Equal(1, Level(1));
        Assert.Equal(1, farm.data_cur.star);
        Assert.Equal((egg * 2).value, farm.data_cur.egg.value);
        Assert.Equal(1, TestGame.User.getStarupCount());
        Assert.Equal(102, TestGame.User.getStarupRatio());
        Assert.Equal(1, FactoriesMgr.Instance.GetSkinByIndex(1));
        Assert.Equal(1, PlayerPrefs.GetInt("starup_times"));
        Assert.False(TestGame.User.IsSuccessTipPause);
        // After the task's banner, the star-up banner shows this farm at its new star.
        TestGame.Wait(3.5f);
        Assert.Contains("升阶成功", TestGame.Show("node_successTip"));
        // The icon sprite's name carries the farm index and its new star.
        Assert.Equal("ui/texture/chicken/1_1", TestGame.Find<SuccessTip>("node_successTip").img_icon.overrideSprite.name);
        // Once its stars have played, the farm is still on screen.
        Assert.NotNull(Play.Find("factory1"));
    }

    [Fact]
    public void StarsStopAtThreeAndTheSecondStarUpWantsAnAdOrGems()
    {
        // starup_times 1 makes this the second star-up. With no gems, the gem button opens
        // PanelAddGem and the star stays 0.
        TestGame.Boot(TestGame.Passed("playerlv", 5, "starup_times", 1, "factories_data", HomeTests.Farms(1, 50)));
        TestGame.Click("factory1", "onLvupClick");
        TestGame.Click("PanelFactoryStarup", "OnGemClick");
        Assert.NotNull(Play.Find("PanelAddGem"));
        Assert.Equal(0, TestGame.User.GetFactoryStarByIndex(1));

        // Four direct star-ups stop at FactoryMaxStar.
        for (int i = 0; i < 4; i++)
        {
            FactoriesMgr.Instance.onFactoryUpstar(1);
        }
        Assert.Equal(GlobalConst.FactoryMaxStar, TestGame.User.GetFactoryStarByIndex(1));
    }

    [Fact]
    public void AtThreeStarsTheChosenSkinIsSavedAndTheChickensRebuilt()
    {
        var farms = HomeTests.Farms(1, 50);
        farms[1].star = 3;
        // The skin list has 40 entries: 0 and 3 followed by 38 zeros, so farm 1 holds 3 and every
        // other farm 0.
        TestGame.Boot(TestGame.Passed("playerlv", 5, "factories_data", farms, "factories_skin_list", new[] { 0, 3 }.Concat(new int[38]).ToArray()));
        TestGame.Click("factory1", "onLvupClick");
        TestGame.Click("PanelSkin/Item_1", "OnPointerClick");
        TestGame.Click("PanelSkin", "ClickConfirm");
        Assert.Equal(1, FactoriesMgr.Instance.GetSkinByIndex(1));
        TestGame.Wait(1);
        // With the chosen skin, the rebuilt farm has 18 chickens.
        Assert.Equal(18, TestGame.Find<FactoryCtrl>("factory1").chickenParent.childCount);
        TestGame.Restart();
        Assert.Equal(1, FactoriesMgr.Instance.GetSkinByIndex(1));
    }

    [Fact]
    public void TappingAFarmCyclesItsChatterAndTheCounterIsSaved()
    {
        TestGame.Boot(TestGame.Passed("factories_data", HomeTests.Farms(1)));
        // The talk lines cycle with each tap, and the index is saved. After the restart the third
        // tap shows talk[2 % talk.Length]; with two lines, that wraps to talk[0].
        string[] talk = ConfigDataMgr.getInstance().data_Factories[0].talk;
        TestGame.Click("factory0", "onBgClick");
        Assert.Equal(talk[0], TestGame.Text("factory0/text_talk"));
        TestGame.Click("factory0", "onBgClick");
        Assert.Equal(talk[1], TestGame.Text("factory0/text_talk"));
        TestGame.Restart();
        TestGame.Click("factory0", "onBgClick");
        Assert.Equal(talk[2 % talk.Length], TestGame.Text("factory0/text_talk"));
        // A locked farm does not talk.
        TestGame.Click("factory1", "onBgClick");
        // A locked farm's talk index stays 0.
        Assert.Equal(0, TestGame.User.talkIndexDic[1]);
    }

    [Fact]
    public void StoreroomLevelUpPaysAndTheCarsCarryTheNextLoad()
    {
        TestGame.Boot(TestGame.Passed("coin", Coins(1000)));
        // Taking the storeroom from level 1 to 2 costs the first car's getCost.
        BigInt cost = ConfigDataMgr.getInstance().data_Cars[0].getCost();
        TestGame.Click("LayerHome", "onStoreroomLvupClick");
        TestGame.Click("PanelStoreroomLvup", "onLvupClick");
        Assert.Equal(2, TestGame.User.playerData.storeroomData.level);
        Assert.Equal((new BigInt(1000) - cost).value, TestGame.User.coin.value);
        // A stock of 1,000,000 keeps the cars from running short during the eight seconds.
        TestGame.User.onStockChange(new BigInt(1000000), true);
        TestGame.Wait(8);
        // The cars that left since then each took a full load of the new level.
        long load = long.Parse(ConfigDataMgr.getInstance().data_Cars[1].getProfit(2).value);
        long taken = 1000000 - long.Parse(TestGame.User.stock.value);
        Assert.True(taken > 0 && taken % load == 0);
        TestGame.Restart();
        Assert.Equal(2, TestGame.User.playerData.storeroomData.level);
        // The stock is saved with every digit of a plain number.
        TestGame.User.stock = new BigInt(4990);
        TestGame.User.savePlayerData();
        PlayerData saved = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayerData>(PlayerPrefs.GetString("playerData"));
        Assert.Equal("4990", ExpandClass.GetBigInt(saved.storeroomData.stock).value);

        // With zero coins the level-up shows a tip instead of paying.
        TestGame.User.coin = new BigInt();
        TestGame.Click("LayerHome", "onStoreroomLvupClick");
        TestGame.Click("PanelStoreroomLvup", "onLvupClick");
        Assert.Contains("金币不足", TestGame.Show("PanelTip"));
    }

    [Fact]
    public void CarsRunAtTheSpeedTheStoreroomLevelGives()
    {
        TestGame.Boot(TestGame.Passed());
        TestGame.User.playerData.storeroomData.level = 11;
        // Level 11 and a stock of 100,000,000 mean no car leaves short of a load.
        TestGame.User.onStockChange(new BigInt(100000000), true);
        TestGame.Wait(10);
        int payouts = 0;
        // The listener is added after the first ten seconds, so only payouts in the next 120
        // seconds are counted.
        EventCenter.AddListener<BigInt>(EventType.ShowCoinTip, profit => payouts++);
        TestGame.Wait(120);
        // Speed 110 of 100: a car leaves every 3 s / 1.1, 44 in two minutes (40 at level 1).
        Assert.InRange(payouts, 43, 45);
    }

    [Fact]
    public void PlayerLevelUpPaysTheRewardAndOpensTheNextFarms()
    {
        TestGame.Boot(TestGame.Passed("playerlv", 4, "coin", Coins(100000)));
        BigInt need = LayerHome.getInstance().data_PlayerLvupCost.getNeed();
        // One coin short of the need, the level-up panel does not open. The next coin fills it.
        TestGame.User.onCurlvCoinChange(need - new BigInt(1));
        TestGame.Click("LayerHome", "onPlayerLvupClick");
        Assert.Null(Play.Find("PanelPlayerLvup"));

        TestGame.User.onCurlvCoinChange(new BigInt(1));
        // The reward is read before the claim, which takes the player to level 5.
        BigInt reward = LayerHome.getInstance().data_PlayerLvupCost.getReward();
        TestGame.Click("LayerHome", "onPlayerLvupClick");
        TestGame.Wait(2);
        TestGame.Click("PanelPlayerLvup", "claimClick");
        TestGame.Wait(3);
        Assert.Equal(5, TestGame.User.lv_p);
        Assert.Equal((new BigInt(100000) + reward).value, TestGame.User.coin.value);
        // The claim resets curLvCoin to 0, and farm 1's coin unlock button appears at the new
        // level.
        Assert.Equal("0", TestGame.User.curLvCoin.value);
        Assert.NotNull(Play.Find("factory1/node/mask/btn_unlockCoin"));
        TestGame.Restart();
        Assert.Equal(5, TestGame.User.lv_p);
    }
}
