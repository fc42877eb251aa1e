/*
 * Exercises the resort build screen end to end. Each test boots the game through TestGame with
 * preset saved values, then invokes handlers by object and method name and advances game time with
 * Wait. It then checks the user's fields, PlayerPrefs keys and which objects Play.Find can see.
 * Some tests call TestGame.Restart and repeat their checks, so they also prove the values were
 * saved. Timers that read Tools.GetCurTime are passed by writing their stored timestamps into the
 * past rather than by waiting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests
{
    static void OpenResort()
    {
        TestGame.Click("LayerHome", "onBuildClick");
        TestGame.Wait(1);
    }

    /// <summary>The build timer runs on the real clock; waiting it out is done by moving its end into the past.</summary>
    static void TimerRunsOut()
    {
        // The in-memory field and the saved key are both set one second in the past, so they
        // agree. The 2.5 s wait then gives the game frames in which to see that the timer has
        // ended.
        TestGame.User.timeStamp_curBuildEnd = Tools.GetCurTime() - 1;
        PlayerPrefs.SetInt("timeStamp_curBuildEnd", TestGame.User.timeStamp_curBuildEnd);
        TestGame.Wait(2.5f);
    }

    [Fact]
    public void BuildingPaysBoardsStartsTheTimerAndTheBuildingStandsWhenItEnds()
    {
        TestGame.Boot(TestGame.Passed("OpenBuildTimes", 1, "board", 30));
        OpenResort();
        Assert.Equal(4, Play.Find("LayerBuild/content").transform.childCount);
        Assert.Equal("建造小木屋", TestGame.Text("LayerBuild/text_desc"));
        TestGame.Click("LayerBuild", "OnBuildClick");
        Assert.Equal(4, Play.Find("LayerBuild/content").transform.childCount);
        // 30 boards preset minus 10 left means this first building cost 20.
        Assert.Equal(10, TestGame.User.board);
        Assert.Equal(1, PlayerPrefs.GetInt("curBuildIndex"));
        // The timer ends about 30 s ahead. The range allows for a second or two passing between
        // the click and this check.
        Assert.InRange(TestGame.User.timeStamp_curBuildEnd - Tools.GetCurTime(), 28, 30);
        Assert.NotNull(Play.Find("cell0/node_building"));
        Assert.Equal(0, TestGame.User.GetGlory());

        TestGame.Click("LayerBuild", "OnBuildClick");
        Assert.Contains("当前建筑未完成", TestGame.Show());

        TimerRunsOut();
        Assert.NotNull(Play.Find("cell0/node_built"));
        Assert.Equal(50, TestGame.User.GetGlory());
        TestGame.Wait(3);
        Assert.Contains("小木屋", TestGame.Show("node_successTip"));
        Assert.Equal("建造钓鱼池", TestGame.Text("LayerBuild/text_desc"));

        // 10 boards do not pay for the next one: the board panel opens.
        TestGame.Click("LayerBuild", "OnBuildClick");
        Assert.NotNull(Play.Find("PanelGetBoard"));
        Assert.Equal(1, PlayerPrefs.GetInt("curBuildIndex"));
        TestGame.Restart();
        Assert.Equal(10, TestGame.User.board);
        Assert.Equal(50, TestGame.User.GetGlory());
    }

    [Fact]
    public void CellsGrowWithTheBuildIndexAndTheLastBuildingEndsTheList()
    {
        TestGame.Boot(TestGame.Passed("OpenBuildTimes", 1, "board", 1000, "curBuildIndex", 5));
        OpenResort();
        // With the index preset to 5 there are 7 cells, against 4 with none preset.
        Assert.Equal(7, Play.Find("LayerBuild/content").transform.childCount);
        // Booting at Length - 2 is the state the next asserts treat as every building done: the
        // all-built text is shown and the bottom bar is gone.
        int last = ConfigDataMgr.getInstance().buildDatas.Length - 2;

        TestGame.Boot(TestGame.Passed("OpenBuildTimes", 1, "board", 1000, "curBuildIndex", last));
        OpenResort();
        Assert.Equal("已建造全部建筑", TestGame.Text("LayerBuild/text_desc"));
        Assert.Null(Play.Find("LayerBuild/node_bottom"));
    }

    [Fact]
    public void FastBuildForGemsEndsTheTimerAtOnce()
    {
        TestGame.Boot(TestGame.Passed("OpenBuildTimes", 1, "board", 30, "gem", 5));
        OpenResort();
        TestGame.Click("LayerBuild", "OnBuildClick");
        TestGame.Click("cell0", "OnBuildingClick");
        TestGame.Click("PanelFastBuild", "OnGem");
        TestGame.Wait(1);
        // The fast build took all 5 preset gems and set the end time to now or earlier.
        Assert.Equal(0, TestGame.User.gem);
        Assert.True(TestGame.User.timeStamp_curBuildEnd <= Tools.GetCurTime());
        Assert.NotNull(Play.Find("cell0/node_built"));
    }

    [Fact]
    public void AGiftOnABuildingPaysThenWaitsAnHour()
    {
        TestGame.Boot(TestGame.Passed("OpenBuildTimes", 1, "curBuildIndex", 1, "index_gift_reward", 0));
        OpenResort();
        TestGame.Click("cell0", "OnGiftClick");
        TestGame.Click("PanelGiftConfirm", "ClickAd");
        TestGame.Wait(1);
        TestGame.Click("PanelConfirm", "claim");
        TestGame.Wait(2);
        // Reward 0 of the rotation is 5 gems.
        Assert.Equal(5, TestGame.User.gem);
        Assert.Equal(1, TestGame.User.index_gift_reward);
        Assert.Null(Play.Find("cell0/img_gift"));
        TestGame.Restart();
        Assert.Equal(1, TestGame.User.index_gift_reward);
        // The claim time is saved per building under time_giftClaimed_0 and lies within 10 s of
        // now.
        Assert.InRange(Tools.GetCurTime() - PlayerPrefs.GetInt("time_giftClaimed_0"), 0, 10);
    }

    [Fact]
    public void RatingLevelsFollowTheGloryThresholds()
    {
        TestGame.Boot(TestGame.Passed());
        int[] glory = { 0, 99, 100, 499, 500, 1000, 2000, 9999, 10000 };
        int[] level = { 0, 0, 1, 1, 2, 3, 4, 4, 5 };
        int added = 0;
        for (int i = 0; i < glory.Length; i++)
        {
            // Only the difference is added, so the running total equals glory[i]. For example, at
            // i = 2 it adds 100 - 99 = 1, and the total of 100 moves the level from 0 to 1.
            TestGame.User.AddVisitorGlory(glory[i] - added);
            added = glory[i];
            Assert.Equal(level[i], TestGame.User.GetBuildLv());
        }
        Assert.Equal("AAAAA级景区", TestGame.User.GetBuildLvStr());
        // At the top level, 5, the build bonus is 1.5 to three decimals.
        Assert.Equal(1.5f, TestGame.User.GetCurBuildUp(), 3);
    }

    [Fact]
    public void VisitorGloryAccruesHourlyAndItsClaimRaisesTheRating()
    {
        // The last claim was 3 h 30 min ago, so three whole hours have accrued.
        TestGame.Boot(TestGame.Passed("OpenBuildTimes", 1, "curBuildIndex", 2, "visitorGlory", 100, "time_lastClaimGlory", Tools.GetCurTime() - 3 * 3600 - 1800));
        OpenResort();
        // Rating 1 brings 1 glory an hour: three hours waiting, still there after leaving unclaimed.
        Assert.Equal(3, TestGame.User.curVisitorGlory);
        TestGame.Click("LayerBuild", "OnBackClick");
        OpenResort();
        Assert.Equal(3, TestGame.User.curVisitorGlory);
        Assert.Equal(1, TestGame.User.VisitorIndex);
        // 230 is the total before the claim, including the 100 preset visitor glory.
        Assert.Equal(230, TestGame.User.GetGlory());
        TestGame.Click("cell1", "OnVisitorClick");
        TestGame.Click("PanelVisitorGlory", "OnAdClaimClick");
        TestGame.Wait(1);
        int gem = TestGame.User.gem;
        TestGame.Click("PanelConfirm", "claim");
        TestGame.Wait(2);
        // The ad pays the three times shown, in glory only.
        Assert.Equal(239, TestGame.User.GetGlory());
        Assert.Equal("239/500", TestGame.Text("LayerBuild/text_curGlory"));
        Assert.Equal(gem, TestGame.User.gem);
        // The claim spends the whole hours; the half hour stays.
        Assert.InRange(Tools.GetCurTime() - PlayerPrefs.GetInt("time_lastClaimGlory"), 1795, 1805);
    }

    [Fact]
    public void TheRatingTipsMarkTheCurrentLevelAndTheFirstVisitGuideTypesItsText()
    {
        TestGame.Boot(TestGame.Passed("visitorGlory", 600));
        OpenResort();
        Assert.NotNull(Play.Find("LayerBuild/node_guide2"));
        TestGame.Click("LayerBuild", "OnGuideClick2");
        TestGame.Wait(5);
        Assert.Contains("度假村", TestGame.Text("LayerBuild/text_guide"));
        TestGame.Click("LayerBuild", "OnGuideClick2");
        TestGame.Wait(6);
        Assert.Null(Play.Find("LayerBuild/node_guide"));
        // The guide has ended and the visit counter is saved as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("OpenBuildTimes"));
        // The guide ends on the rating tip: the row of rating 2 is marked.
        var rows = TestGame.Find<PanelBuildTip>("PanelBuildTip").list_cell;
        Assert.Equal(new[] { false, false, true, false, false, false }, rows.Select(r => r.img_select.gameObject.activeSelf));
        TestGame.Wait(4);
        Assert.Contains("景区评级", TestGame.Text("PanelBuildTip/text_guide"));
    }

    [Fact]
    public void BoardClaimsStartFreeRiseDailyAndRunOut()
    {
        TestGame.Boot(TestGame.Passed());
        OpenResort();
        TestGame.Click("LayerBuild", "onBoardClick");
        TestGame.Click("PanelGetBoard", "ClickAd");
        TestGame.Wait(1);
        TestGame.Click("PanelConfirm", "claim");
        Assert.Equal(10, TestGame.User.board);
        // The first claim is free and leaves 9 claims for the day.
        Assert.Equal(9, DailyMgr.Instance.count_getBoard);
        // A 6 second lockout, then the ad pays the next reward.
        TestGame.Click("PanelGetBoard", "ClickAd");
        // A click within the lockout opens no confirm panel.
        Assert.Null(Play.Find("PanelConfirm"));
        TestGame.Wait(6);
        TestGame.Click("PanelGetBoard", "ClickAd");
        TestGame.Wait(1);
        TestGame.Click("PanelConfirm", "claim");
        // The second claim raises the boards from 10 to 25.
        Assert.Equal(25, TestGame.User.board);
        Assert.Equal(new[] { "x20", "x25" }, new[] { TestGame.Text("PanelGetBoard/content/prefab(Clone)/text_reward[0]"), TestGame.Text("PanelGetBoard/content/prefab(Clone)/text_reward[1]") });

        DailyMgr.Instance.count_getBoard = 0;
        TestGame.Wait(7);
        TestGame.Click("PanelGetBoard", "ClickAd");
        Assert.Contains("请明日再来", TestGame.Show());
    }
}
