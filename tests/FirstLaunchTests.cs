/*
 * Plays a fresh install through the typed intro, the illustrations and each tutorial step. It
 * checks the guide's talk line, the saved flags, and that coins earned during the tutorial count
 * neither toward the player level nor the ranking. Continue and Talk are the shared helpers for
 * moving the guide on and reading its current line. Two further tests cover success banners queued
 * while tips are paused, and the order button's look for each saved order state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FirstLaunchTests
{
    /// <summary>
    /// The guide's current talk line.
    /// </summary>
    static string Talk => TestGame.Text("PanelGuide/text_talk");

    static void Continue()
    {
        // The waits on each side let the line settle before the tap and the next step begin after
        // it.
        TestGame.Wait(0.6f);
        TestGame.Click("PanelGuide", "ClickTalkContinue");
        TestGame.Wait(0.5f);
    }

    [Fact]
    public void TheIntroTypesThenTheTutorialIsPlayedToItsEndOnce()
    {
        // Boot with no saved fields is a fresh install.
        TestGame.Boot();
        // The intro types its text while the cars stand still.
        Assert.Equal(0f, TestGame.User.animTimeLine);
        string intro = ConfigDataMgr.getInstance().text_dic["CGCtrl"]["text_desc"];
        Assert.StartsWith(TestGame.Text("LayerHome/cg/text"), intro);
        // The wait covers typing at 0.1 s per character plus 5 s. For a 40-character intro that is
        // 9 s, after which the cg node is gone, CG is saved as 1 and animTimeLine is 1.
        TestGame.Wait(intro.Length * 0.1f + 5);
        Assert.Null(Play.Find("LayerHome/cg"));
        Assert.Equal(1, PlayerPrefs.GetInt("CG"));
        Assert.Equal(1f, TestGame.User.animTimeLine);

        // Illustrations, one per tap, then step 3.
        var guide = TestGame.Find<PanelGuide>("PanelGuide");
        // One tap per illustration plus one to move on: three illustrations would take four taps.
        for (int i = 0; i <= guide.array_chahua.Length; i++)
        {
            TestGame.Click("PanelGuide", "OnClickChahuaContinue");
        }
        TestGame.Wait(2.5f);
        Assert.Equal("先解锁一家野鸡场", Talk);
        // The talk has no continue button at this step: a tap does nothing.
        TestGame.Click("PanelGuide", "ClickTalkContinue");
        Assert.Equal("先解锁一家野鸡场", Talk);

        TestGame.Click("factory0", "onUnlockClick");
        TestGame.Wait(5);
        TestGame.Click("PanelunlockTip", "ClickClose");
        Assert.StartsWith("野鸡开始产蛋了！", Talk);
        Continue();
        Assert.Contains("5级", Talk);

        TestGame.Click("factory0", "onLvupClick");
        // From level 1, four level-ups bring farm 0 to level 5.
        for (int i = 0; i < 4; i++)
        {
            TestGame.Click("PanelFactoryLvup", "lvUpClick");
        }
        Assert.Equal(5, TestGame.User.playerData.factoryDatas[0].level);
        Assert.StartsWith("卡车载蛋去售卖了！", Talk);
        Continue();
        Assert.Contains("3级", Talk);

        // Coins come from the cars; the level bar stays put while the tutorial runs.
        for (int lv = 2; lv <= 3; lv++)
        {
            // Waits in 5 s steps until the cars have earned the storeroom cost. Level 2 costs
            // data_Cars[0] and level 3 costs data_Cars[1].
            while (TestGame.User.coin < ConfigDataMgr.getInstance().data_Cars[lv - 2].getCost())
            {
                TestGame.Wait(5);
            }
            TestGame.Click("LayerHome", "onStoreroomLvupClick");
            TestGame.Click("PanelStoreroomLvup", "onLvupClick");
            if (lv == 2)
            {
                TestGame.Click("PanelStoreroomLvup", "onClose");
            }
        }
        // curLvCoin stays 0 even though the cars earned coins.
        Assert.Equal("0", TestGame.User.curLvCoin.value);
        Assert.Equal(3, TestGame.User.playerData.storeroomData.level);
        Assert.Contains("更快", Talk);

        TestGame.Click("LayerHome", "onBuffDoubleClick");
        TestGame.Click("PanelNormalBuff", "onZeroClick");
        TestGame.Wait(1);
        Assert.Contains("财富豪强", Talk);
        // Step 9 lifts the total to the next company, which is overtaken.
        Assert.Equal(23, RankMgr.Instance.rank);

        TestGame.Click("LayerHome", "onRankClick");
        // The hand points at the last row, the company just overtaken, and buying it saves its index.
        TestGame.Click("PanelRank/content/prefab(Clone)[24]", "ClickHoldShares");
        Assert.Equal("[23]", PlayerPrefs.GetString(DataKey.RANK_HOLDSHARES_LIST));
        TestGame.Click("PanelBuyCompanyConfirm", "ClickClose");
        TestGame.Click("PanelRank", "OnClose");
        TestGame.Wait(1);
        Assert.True(TestGame.User.isGuidePassed);
        Assert.Null(Play.Find("PanelGuide"));
        Assert.Equal(1, PlayerPrefs.GetInt("isGuidePassed"));
        Assert.Contains("净资产超越", TestGame.Show("node_successTip"));
        Assert.Empty(EngineLoop.Exceptions);

        // After the restart, neither the guide nor the intro comes back.
        TestGame.Restart();
        Assert.Null(Play.Find("PanelGuide"));
        Assert.Null(Play.Find("LayerHome/cg"));
    }

    [Fact]
    public void WhileTheTutorialRunsEarnedCoinsCountNeitherForTheLevelNorTheRanking()
    {
        TestGame.Boot();
        // Both flags are off during the tutorial, so 1000 coins raise coin but leave sumCoin and
        // curLvCoin at 0, and the rank stays 24.
        Assert.False(TestGame.User.isCanAddCurLvCoin);
        Assert.False(TestGame.User.isCanAddSumCoin);
        TestGame.User.onCoinChange(new BigInt(1000));
        TestGame.User.onCurlvCoinChange(new BigInt(1000));
        Assert.Equal("1000", TestGame.User.coin.value);
        Assert.Equal("0", TestGame.User.sumCoin.value);
        Assert.Equal("0", TestGame.User.curLvCoin.value);
        Assert.Equal(24, RankMgr.Instance.rank);
        // No car leaves before the tutorial sends the first one.
        TestGame.Wait(10);
        Assert.Equal(0, StoreroomCtrl.getInstance().carParent.childCount);
    }

    [Fact]
    public void SuccessBannersQueueAndWaitWhileTipsArePaused()
    {
        TestGame.Boot(TestGame.Passed());
        // While paused, both banners are held in order. The first shows one second after the pause
        // lifts, and the second 3.5 s after that.
        TestGame.User.IsSuccessTipPause = true;
        UIMgr.getInstance().ShowSuccessTip(2, 5, "first");
        UIMgr.getInstance().ShowSuccessTip(2, 4, "second");
        TestGame.Wait(2);
        Assert.DoesNotContain("first", TestGame.Show());
        TestGame.User.IsSuccessTipPause = false;
        TestGame.Wait(1);
        Assert.Contains("first", TestGame.Show("node_successTip"));
        TestGame.Wait(3.5f);
        Assert.Contains("second", TestGame.Show("node_successTip"));
    }

    /// <summary>
    /// The button's alpha shows whether the order button is visible.
    /// </summary>
    static UnityEngine.UI.Image OrderButton => TestGame.Find<UnityEngine.UI.Image>("orderBtn/img_btn");

    [Fact]
    public void TheOrderButtonFollowsTheSavedOrder()
    {
        int now = Tools.GetCurTime();
        TestGame.Boot(TestGame.Passed("playerlv", 2));
        // At player level 2 the button is hidden. At level 3 with a next order time it shows,
        // without a progress bar.
        Assert.Equal(0f, OrderButton.color.a);

        TestGame.Boot(TestGame.Passed("playerlv", 3, "nextOrderTargetTime", now + 100));
        Assert.Equal(1f, OrderButton.color.a);
        Assert.Null(Play.Find("orderBtn/node_bar"));

        TestGame.Boot(TestGame.Passed("playerlv", 3, "orderClaimState", 1, "orderClaimTargetTime", now + 125));
        // A target 125 s ahead reads 02:05, and down to 02:00 leaves room for time passing before
        // the read.
        Assert.Matches("^02:0[0-5]$", TestGame.Text("orderBtn/text_order_time"));

        // Finished at launch: the courier waits, with no banner.
        TestGame.Boot(TestGame.Passed("playerlv", 3, "orderClaimState", 1, "orderClaimTargetTime", now - 10));
        Assert.Equal(0f, OrderButton.color.a);
        Assert.Equal(1f, TestGame.Find<CanvasGroup>("orderBtn/node_motor").alpha);
        Assert.DoesNotContain("已完成", TestGame.Show());

        // Finishing while playing shows the banner (the order runs on the real clock).
        TestGame.Boot(TestGame.Passed("playerlv", 3, "orderClaimState", 1, "orderClaimTargetTime", Tools.GetCurTime() + 1));
        // The order runs on the real clock, so a real two-second sleep passes the target one
        // second ahead before the game wait shows the banner.
        System.Threading.Thread.Sleep(2000);
        TestGame.Wait(2);
        Assert.Contains(ConfigDataMgr.getInstance().orderDatas[0].title + "已完成", TestGame.Show("node_successTip"));
    }
}
