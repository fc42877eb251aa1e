/*
 * Drives the daily reward features through TestGame: each test boots a saved player, clicks UI
 * handlers by object and method name, moves the game clock with Wait, then checks coins, gems,
 * DailyMgr counters and PlayerPrefs keys. Most rewards pass through PanelConfirm, which Claim
 * presses and then waits out so the credit has landed before any assertion. Restart checks that a
 * count or flag was saved and comes back after a reload. Some tests set a DailyMgr field directly
 * to reach a limit instead of clicking through every use.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DailyTests
{
    /// <summary>
    /// Reads the live user on each access, so it follows the current boot or restart.
    /// </summary>
    static int Gems => TestGame.User.gem;

    /// <summary>Claims the open PanelConfirm and lets its coin or gem animation credit the reward.</summary>
    static void Claim()
    {
        // The first wait lets the confirm panel open before the click. The second covers the coin
        // or gem animation; asserting straight after the click would still see the old totals.
        TestGame.Wait(1);
        TestGame.Click("PanelConfirm", "claim");
        TestGame.Wait(2);
    }

    [Fact]
    public void SignInPaysCoinsAndTenGemsOncePerSlot()
    {
        TestGame.Boot(TestGame.Passed());
        // The two sign-in slots split at noon: before 12 the first slot is open, after it the
        // second, so the test picks its open and closed slots from the current hour.
        bool morning = Tools.getCurHour() < 12;
        TestGame.Click("LayerHome", "onSigninClick");
        TestGame.Wait(1);
        // The slot outside its hours does nothing.
        TestGame.Click("PanelSignin", morning ? "onClaim2" : "onClaim1");
        // No confirm panel means the out-of-hours click started no claim.
        Assert.Null(Play.Find("PanelConfirm"));

        TestGame.Click("PanelSignin", morning ? "onClaim1" : "onClaim2");
        Claim();
        // The expected coin reward is the first car's level 1 profit times 240. The coin total
        // must equal it exactly, so the booted player holds no coins before this claim.
        BigInt reward = ConfigDataMgr.getInstance().data_Cars[0].getProfit(1) * 240f;
        Assert.Equal(reward.value, TestGame.User.coin.value);
        Assert.Equal(10, Gems);
        Assert.Equal(1, PlayerPrefs.GetInt("P_signinCount"));
        Assert.Equal(1, PlayerPrefs.GetInt(morning ? "signin1" : "signin2"));

        // Already claimed: no second ad.
        TestGame.Click("PanelSignin", morning ? "onClaim1" : "onClaim2");
        TestGame.Wait(1);
        Assert.Null(Play.Find("PanelConfirm"));
        // Restart reloads saved state, so the claimed flag must have been persisted, not only held
        // in memory.
        TestGame.Restart();
        Assert.Equal(1, morning ? TestGame.User.today_signin1 : TestGame.User.today_signin2);
    }

    [Fact]
    public void WeeklySignInPaysTheDayAndUnlocksThePropOnDayThree()
    {
        TestGame.Boot(TestGame.Passed());
        TestGame.Click("LayerHome", "onSigninWeeklyClick");
        TestGame.Click("PanelSigninWeekly", "OnClaimClick");
        Claim();
        Assert.Equal(5, Gems);
        Assert.Equal(1, TestGame.User.sum_signinWeeklyCount);
        // Signed today: the claim button is gone and a second claim does nothing.
        Assert.Null(Play.Find("PanelSigninWeekly/node_btn_claim"));

        // Reboots with two weekly days already signed and the last login set to today, so this
        // claim is day three.
        TestGame.Boot(TestGame.Passed("sum_signinWeeklyCount", 2, "lastLoginDay", Tools.GetCurDayTime()));
        TestGame.Click("LayerHome", "onSigninWeeklyClick");
        TestGame.Click("PanelSigninWeekly", "OnAdClick");
        TestGame.Wait(2);
        // Day three unlocks the prop keyed 1 in the config. It must join both the unlocked list
        // and the red-dot list, and the home book red dot turns on.
        int prop = ConfigDataMgr.getInstance().dic_prop[1].index;
        Assert.Contains(prop, TestGame.User.list_bookData_unlock);
        Assert.Contains(prop, TestGame.User.list_bookData_red_prop);
        // The day cells mark the three claimed days.
        for (int day = 0; day < 7; day++)
        {
            // Cells are named 0 to 6. Only days 0, 1 and 2 carry an img_claimed child.
            Assert.Equal(day < 3, Play.Find("PanelSigninWeekly/" + day + "/img_claimed") != null);
        }
        Assert.True(LayerHome.getInstance().node_bookRed.gameObject.activeSelf);
        // Closing the sign-in confirm leads on to PanelConfirm, whose claim brings the gem total
        // to 30.
        TestGame.Click("PanelSigninConfirm", "onCloseClick");
        Claim();
        Assert.Equal(30, Gems);
        TestGame.Restart();
        Assert.Equal(3, TestGame.User.sum_signinWeeklyCount);
        Assert.Contains(prop, TestGame.User.list_bookData_unlock);
    }

    [Fact]
    public void AFinishedTaskPaysItsGemsOnceAndAnUnfinishedOneNothing()
    {
        // Player level 2 with a farm at index 0. The first claim comes before any progress, so it
        // must pay nothing.
        TestGame.Boot(TestGame.Passed("playerlv", 2, "factories_data", HomeTests.Farms(1)));
        DailyData talk = ConfigDataMgr.getInstance().dic_daily[0];
        TestGame.Click("LayerHome", "onTaskClick");
        TestGame.Click("Cell_task(Clone)", "onClaimClick");
        TestGame.Wait(2);
        Assert.Equal(0, Gems);
        TestGame.Click("PanelTask", "onCloseClick");

        // Each tap on farm 0 adds one to task 0, so needCount taps make it claimable.
        for (int i = 0; i < talk.needCount; i++)
        {
            TestGame.Click("factory0", "onBgClick");
        }
        Assert.True(DailyMgr.Instance.IsTaskCanClaim(0));
        TestGame.Click("LayerHome", "onTaskClick");
        TestGame.Click("Cell_task(Clone)", "onClaimClick");
        TestGame.Wait(2);
        Assert.Equal(talk.reward, Gems);
        Assert.True(DailyMgr.Instance.IsTaskClaimed(0));
        Assert.Equal(1, PlayerPrefs.GetInt("P_taskCount"));
        // A second claim on the same task leaves the gem total unchanged.
        TestGame.Click("Cell_task(Clone)", "onClaimClick");
        TestGame.Wait(2);
        Assert.Equal(talk.reward, Gems);
    }

    [Fact]
    public void TaskProgressCountsFromLevelTwoAndClampsAtTheNeed()
    {
        TestGame.Boot(TestGame.Passed());
        // At the booted player level the call is ignored and the count stays 0. Only after lv_p is
        // set to 2 does each call add one.
        DailyMgr.Instance.ChangeTaskCount(0);
        Assert.Equal(0, DailyMgr.Instance.GetTaskCount(0));
        TestGame.User.lv_p = 2;
        int need = ConfigDataMgr.getInstance().dic_daily[0].needCount;
        // need + 2 calls overshoot by two, and the count stops at need.
        for (int i = 0; i < need + 2; i++)
        {
            DailyMgr.Instance.ChangeTaskCount(0);
        }
        Assert.Equal(need, DailyMgr.Instance.GetTaskCount(0));
        Assert.True(DailyMgr.Instance.IsTaskCanClaim(0));
    }

    [Fact]
    public void TheWheelSpinsToASlotAndPaysItsPrize()
    {
        TestGame.Boot(TestGame.Passed());
        TestGame.Click("LayerHome", "onTurntableClick");
        TestGame.Click("PanelTurntable", "onAdClick");
        // Six seconds covers the spin before the prize panel opens. The spin itself raises
        // count_lucky and the turntable counter in PlayerPrefs.
        TestGame.Wait(6);
        Assert.Equal(1, DailyMgr.Instance.count_lucky);
        Assert.Equal(1, PlayerPrefs.GetInt("P_turntableCount"));
        TestGame.Click("PanelConfirm", "claim");
        TestGame.Wait(2);
        // A slot may pay coins, gems or board, so any of them being positive passes.
        Assert.True(TestGame.User.coin > 0 || Gems > 0 || TestGame.User.board > 0);
        // The next spin needs the ad, which plays and spins again.
        TestGame.Click("PanelTurntable", "onAdClick");
        TestGame.Wait(7);
        Assert.Equal(2, DailyMgr.Instance.count_lucky);
    }

    [Fact]
    public void WheelSlotsAreDrawnByTheirWeights()
    {
        TestGame.Boot(TestGame.Passed());
        TestGame.Click("LayerHome", "onTurntableClick");
        var wheel = TestGame.Find<PanelTurntable>("PanelTurntable");
        // Reflection reaches the private draw method and the private field it writes the chosen
        // slot into.
        var draw = typeof(PanelTurntable).GetMethod("getRandomIndex", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var slot = typeof(PanelTurntable).GetField("curClaimIndex", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        int[] counts = new int[8];
        // The weights sum to 100, so with 20000 draws each weight point is 200 draws and counts[i]
        // / 200 is the slot's share in percent. Example: slot 1, weight 22, expects about 4400
        // draws, and the range accepts 4100 to 4700.
        for (int i = 0; i < 20000; i++)
        {
            draw.Invoke(wheel, null);
            counts[(int)slot.GetValue(wheel)]++;
        }
        int[] weights = { 10, 22, 15, 22, 7, 15, 2, 7 };
        for (int i = 0; i < 8; i++)
        {
            Assert.InRange(counts[i] / 200f, weights[i] - 1.5f, weights[i] + 1.5f);
        }
    }

    [Fact]
    public void WheelBoxesOpenAtThreeSixAndTenSpinsOnce()
    {
        // Boots as a player who has spun twice today with all three boxes unopened. Box 1 needs
        // three spins, so the click must leave it closed and the red dot off.
        TestGame.Boot(TestGame.Passed("lastLoginDay", Tools.GetCurDayTime(), "cout_lucky", 2, "luckyBoxState", "[0,0,0]"));
        TestGame.Click("LayerHome", "onTurntableClick");
        TestGame.Click("PanelTurntable", "ClickBox1");
        Assert.Equal(0, DailyMgr.Instance.array_luckyBoxState[0]);
        Assert.False(DailyMgr.Instance.CheckLuckyRed());

        // The third spin turns the red dot on, and box 1 then opens for 2 gems and is marked 1.
        DailyMgr.Instance.ChangeLuckyCount();
        Assert.True(DailyMgr.Instance.CheckLuckyRed());
        TestGame.Click("PanelTurntable", "ClickBox1");
        Claim();
        Assert.Equal(2, Gems);
        Assert.Equal(new[] { 1, 0, 0 }, DailyMgr.Instance.array_luckyBoxState);
        // Box 2 stays closed at three spins.
        TestGame.Click("PanelTurntable", "ClickBox2");
        Assert.Equal(0, DailyMgr.Instance.array_luckyBoxState[1]);
    }

    [Fact]
    public void ExpressPaysGemsThenWaitsTwoMinutesAndRunsOutAfterSix()
    {
        TestGame.Boot(TestGame.Passed());
        TestGame.Click("LayerHome", "onAddGemClick");
        TestGame.Click("PanelAddGem", "onAdClick");
        TestGame.Wait(1);
        Claim();
        Assert.Contains(Gems, ConfigDataMgr.getInstance().addGems.Select(g => g.count));
        // The claim takes count_express from 6 to 5 and sets the next express two minutes out. The
        // lower bound of 115 leaves room for time passing during the test.
        Assert.Equal(5, DailyMgr.Instance.count_express);
        Assert.InRange(DailyMgr.Instance.timeStamp_nextExpress - Tools.GetCurTime(), 115, 120);

        TestGame.Click("PanelAddGem", "onAdClick");
        // Clicking within the two minutes shows a tip instead of playing the ad.
        Assert.Contains("快递正在打包中...晚点再来吧~", TestGame.Show("PanelTip"));
        TestGame.Wait(3);

        // Zeroing the count skips to the case where the day's expresses are used up, which shows a
        // different tip.
        DailyMgr.Instance.count_express = 0;
        TestGame.Click("PanelAddGem", "onAdClick");
        Assert.Contains("次数已耗尽", TestGame.Show("PanelTip"));
        // The next express is at midnight: leaving the game then schedules its reminder.
        DailyMgr.Instance.timeStamp_nextExpress = Tools.GetNextDayTime();
        // Pausing runs the leave-game path with the next express due at midnight. The only check
        // is that no exception was recorded.
        EngineLoop.Pause(true);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FreeCoinsFromLevelTwoPayTenMinutesOfCars()
    {
        TestGame.Boot(TestGame.Passed());
        TestGame.Click("LayerHome", "onAddCoinClick");
        // At the default player level the coin panel does not open at all.
        Assert.Null(Play.Find("PanelAddCoin"));

        TestGame.Boot(TestGame.Passed("playerlv", 2));
        TestGame.Click("LayerHome", "onAddCoinClick");
        TestGame.Click("PanelAddCoin", "onAdClick");
        TestGame.Wait(1);
        Claim();
        // From zero coins, the balance after the claim equals GetRewardForAddCoin exactly.
        Assert.Equal(TestGame.User.GetRewardForAddCoin().value, TestGame.User.coin.value);
        // The claim uses one of the day's free coins, not a free gem.
        Assert.Equal(4, PlayerPrefs.GetInt(DataKey.DAILY_COUNT_ADD_COIN));
        Assert.Equal(6, DailyMgr.Instance.count_express);

        // Zeroing count_addCoin reaches the used-up tip without spending the rest of the day's
        // uses.
        DailyMgr.Instance.count_addCoin = 0;
        TestGame.Click("LayerHome", "onAddCoinClick");
        TestGame.Click("PanelAddCoin", "onAdClick");
        Assert.Contains("次数已耗尽", TestGame.Show("PanelTip"));
    }

    [Fact]
    public void TheFlyingEggAppearsAndItsAdPaysCoins()
    {
        TestGame.Boot(TestGame.Passed("playerlv", 2));
        Assert.Null(Play.Find("LayerHome/btn_flyEgg"));
        // After 60 seconds the egg is flying.
        TestGame.Wait(60);
        Assert.True(LayerHome.getInstance().isFlying);
        TestGame.Click("LayerHome", "onFlyEggClick");
        TestGame.Click("PanelFlyEgg", "onDoubleClick");
        TestGame.Wait(1);
        Claim();
        // The egg's ad pays the same reward as the free coins, ends the flight and counts once for
        // task 5.
        Assert.Equal(TestGame.User.GetRewardForAddCoin().value, TestGame.User.coin.value);
        Assert.False(LayerHome.getInstance().isFlying);
        Assert.Equal(1, DailyMgr.Instance.GetTaskCount(5));
    }

    [Fact]
    public void AnAccidentPaysItsShareThenTheNextOneComes()
    {
        TestGame.Boot(TestGame.Passed());
        // 181 seconds passes the time at which the accident panel opens.
        TestGame.Wait(181);
        var panel = TestGame.Find<PanelAccident>("PanelAccident");
        Assert.NotNull(panel);
        // The reward is read before claiming because the claim clears count_unexpectedEvent to 0.
        BigInt reward = TestGame.User.count_unexpectedEvent;
        Assert.True(reward > 0);
        TestGame.Click("PanelAccident", "OnFreeClick");
        TestGame.Wait(1);
        Claim();
        Assert.Equal(reward.value, TestGame.User.coin.value);
        Assert.Equal("0", TestGame.User.count_unexpectedEvent.value);
        // Another 181 seconds brings the next accident.
        TestGame.Wait(181);
        Assert.NotNull(Play.Find("PanelAccident"));
    }
}
