/*
 * Drives the home screen through TestGame: each test boots a save built from key/value pairs, taps
 * handlers by object path, lets game time run, and reads both manager state and on-screen text.
 * Some tests call TestGame.Restart to check what a new run keeps, since the save stays while
 * static state starts over. ProfileTests also uses Farms.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// Builds one FactoryData per slot up to GlobalConst.maxFactoryCount, giving levels in slot
    /// order and 0 to the rest; Farms(5, 3) gives slot 0 level 5, slot 1 level 3 and all others
    /// level 0.
    /// </summary>
    public static List<FactoryData> Farms(params int[] levels) =>
        Enumerable.Range(0, GlobalConst.maxFactoryCount).Select(i => new FactoryData { index = i, level = i < levels.Length ? levels[i] : 0 }).ToList();

    static void UnlockFarm(string farm)
    {
        // Click already adds half a second, and the 5 s wait gives the unlock time before
        // PanelunlockTip is closed; Click fails the test if that panel's handler is missing.
        TestGame.Click(farm, "onUnlockClick");
        TestGame.Wait(5);
        TestGame.Click("PanelunlockTip", "ClickClose");
        TestGame.Wait(0.5f);
    }

    [Fact]
    public void UnlockingPlotOneThenIdlingEarnsCoinsThatTheSaveKeeps()
    {
        TestGame.Boot(TestGame.Passed());
        Assert.Equal("0", TestGame.Text("LayerHome/text_coin"));
        UnlockFarm("factory0");
        Assert.Equal(1, TestGame.User.playerData.factoryDatas[0].level);
        Assert.Equal("1级", TestGame.Text("factory0/node/img_title/openNode/btn_lvup/text_lv"));

        TestGame.Wait(60);
        BigInt coin = TestGame.User.coin;
        Assert.True(coin > 0);
        // All coins so far came from cars, so they also count toward the level.
        Assert.Equal(coin.value, TestGame.User.curLvCoin.value);
        Assert.Equal(coin.getStr2(), TestGame.Text("LayerHome/text_coin"));

        TestGame.Restart();
        Assert.Equal(coin.value, TestGame.User.coin.value);
        Assert.Equal(1, TestGame.User.playerData.factoryDatas[0].level);
        Assert.Equal(1, TestGame.User.lv_p);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void UnlockNeedsTheCoinsAndThePlayerLevel()
    {
        TestGame.Boot(TestGame.Passed());
        TestGame.Click("factory1", "onUnlockClick");
        Assert.Contains("金币不足", TestGame.Show("PanelTip"));
        Assert.Null(Play.Find("PanelunlockTip"));

        // Enough coins, but farm 1 opens at player level 5.
        TestGame.User.onCoinChange(new BigInt("100000000"));
        TestGame.Click("factory1", "onUnlockClick");
        TestGame.Wait(1);
        Assert.Null(Play.Find("PanelunlockTip"));
        Assert.Equal(0, TestGame.User.playerData.factoryDatas[1].level);
    }

    [Fact]
    public void ANewDayResetsTheDailyCountersAndTheSameDayKeepsThem()
    {
        int today = Tools.GetCurDayTime();
        // With lastLoginDay one day (86400 s) back, the boot counts as a new day: the lucky count
        // and sign-in clear, the box states return to zeros, and the login-day total goes from 4
        // to 5. The second boot dates the same values today and expects them unchanged.
        TestGame.Boot(TestGame.Passed("lastLoginDay", today - 86400, "cout_lucky", 3, "sumLoginDayCount", 4, "signin1", 1, "luckyBoxState", "[1,0,0]"));
        Assert.Equal(0, DailyMgr.Instance.count_lucky);
        Assert.Equal(5, DailyMgr.Instance.sumLoginDayCount);
        Assert.Equal(0, TestGame.User.today_signin1);
        Assert.Equal(new[] { 0, 0, 0 }, DailyMgr.Instance.array_luckyBoxState);

        TestGame.Boot(TestGame.Passed("lastLoginDay", today, "cout_lucky", 3, "sumLoginDayCount", 4, "signin1", 1, "luckyBoxState", "[1,0,0]"));
        Assert.Equal(3, DailyMgr.Instance.count_lucky);
        Assert.Equal(4, DailyMgr.Instance.sumLoginDayCount);
        Assert.Equal(1, TestGame.User.today_signin1);
        Assert.Equal(new[] { 1, 0, 0 }, DailyMgr.Instance.array_luckyBoxState);
    }

    [Fact]
    public void EarnedCoinsOvertakeTheNextCompanyUnlessTotalGainIsOff()
    {
        TestGame.Boot(TestGame.Passed());
        Assert.Equal(24, RankMgr.Instance.rank);
        BigInt next = ConfigDataMgr.getInstance().list_ranks[23].GetValue();

        // With isCanAddSumCoin false the coins don't count toward total gain, so the rank stays
        // 24. The second call counts, and a gain equal to list_ranks[23]'s value reaches rank 23,
        // which is also stored under DataKey.RANK.
        TestGame.User.isCanAddSumCoin = false;
        TestGame.User.onCoinChange(next);
        Assert.Equal(24, RankMgr.Instance.rank);

        TestGame.User.isCanAddSumCoin = true;
        TestGame.User.onCoinChange(next);
        Assert.Equal(23, RankMgr.Instance.rank);
        Assert.Equal(23, DataMgr.Get<int>(DataKey.RANK));
        TestGame.Wait(1);
        Assert.Contains("净资产超越", TestGame.Show("node_successTip"));
    }

    [Fact]
    public void OfflineIncomeIsTheFarmsOutputSinceTheExitTime()
    {
        // The exit time is 100 s before boot, and Boot then runs 3 s of game time, so the reward
        // may be up to 104 seconds of output.
        TestGame.Boot(TestGame.Passed("playerlv", 2, "factories_data", Farms(5), "timer_exit", Tools.GetCurTime() - 100));
        BigInt perSecond = FactoriesMgr.Instance.GetAllCapacity();
        BigInt reward = TestGame.User.outLineReward;
        Assert.True(perSecond > 0);
        Assert.True(reward >= perSecond * 100 && reward <= perSecond * 104);

        // The home screen offers it; the ad pays three times and counts for task 6.
        Assert.Equal(reward.getStr2(), TestGame.Text("Paneloutline/text_reward"));
        TestGame.Click("Paneloutline", "onAdClick");
        TestGame.Wait(1);
        TestGame.Click("PanelConfirm", "claim");
        TestGame.Wait(2);
        Assert.True(TestGame.User.coin >= reward * 3);
        Assert.Equal(1, DailyMgr.Instance.dic_daily[6][0]);

        // Leaving writes the exit time; a quick return brings almost nothing.
        TestGame.Restart();
        // Restart's pause writes a new exit time, and the boot after it runs 3 s, so at most about
        // 4 seconds of output is expected.
        Assert.True(TestGame.User.outLineReward <= perSecond * 4);
    }
}
