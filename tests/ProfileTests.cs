/*
 * Covers the player panels beyond the farms: the egg and double-income buffs, company shares on
 * the rank list and the props they unlock, and the record, book, settings and how-to-play panels.
 * Each test boots a passed save with the keys it needs, taps through panels by path, and checks
 * manager fields, screen text and what TestGame.Restart finds in the save. Buff prices and levels
 * are checked as worked sums against the gem balance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void ABuffRunsForItsTimeAndDoublesTheEggs()
    {
        // Seven gems cover the 5-gem purchase at level 0 but not the 10-gem one after it; Farms(1)
        // gives factory0 a level, so it has an egg value.
        TestGame.Boot(TestGame.Passed("gem", 7, "factories_data", HomeTests.Farms(1)));
        TestGame.Click("LayerHome", "onBuffEggClick");
        // The first use is free and keeps the level.
        TestGame.Click("PanelNormalBuff", "onZeroClick");
        Assert.InRange(TestGame.User.buffTargetTime_egg - Tools.GetCurTime(), 598, 600);
        Assert.Equal(0, TestGame.User.buff_egg_lv);
        Assert.Equal(2, TestGame.User.doubleEggSpeed);
        BigInt egg = TestGame.Find<FactoryCtrl>("factory0").data_cur.egg;
        BigInt stock = TestGame.User.stock;
        // Broadcasting ProduceAnEgg directly isolates a single egg: while doubleEggSpeed is 2 the
        // stock must grow by exactly twice factory0's egg value.
        EventCenter.Broadcast(EventType.ProduceAnEgg, TestGame.Find<FactoryCtrl>("factory0").data_cur, 0f);
        Assert.Equal((stock + egg * 2).value, TestGame.User.stock.value);
        TestGame.Wait(1);
        Assert.NotNull(Play.Find("PanelBuffAnim"));

        // Then it costs 5 gems at level 0, adds its time and raises the level; 10 gems is too many.
        TestGame.Click("LayerHome", "onBuffEggClick");
        TestGame.Click("PanelNormalBuff", "onGemClick");
        Assert.Equal(2, TestGame.User.gem);
        Assert.Equal(1, TestGame.User.buff_egg_lv);
        Assert.InRange(TestGame.User.buffTargetTime_egg - Tools.GetCurTime(), 1198, 1200);
        Assert.Equal("+20分钟", TestGame.Text("PanelNormalBuff/text_addtime"));
        // At level 1 the price is 10 gems against the 2 left, so the gem shop opens and the
        // balance stays 2.
        TestGame.Click("PanelNormalBuff", "onGemClick");
        Assert.NotNull(Play.Find("PanelAddGem"));
        Assert.Equal(2, TestGame.User.gem);
        TestGame.Restart();
        Assert.Equal(1, TestGame.User.buff_egg_lv);
        Assert.Equal(2, TestGame.User.doubleEggSpeed);
    }

    [Fact]
    public void TheDoubleIncomeAdDoublesWhatCarsPay()
    {
        TestGame.Boot(TestGame.Passed("first_doubleBuff", 1));
        Assert.Equal(1, TestGame.User.doubleProfit);
        TestGame.Click("LayerHome", "onBuffDoubleClick");
        TestGame.Click("PanelNormalBuff", "onAdClick");
        TestGame.Wait(1);
        Assert.Equal(2, TestGame.User.doubleProfit);
        Assert.Equal(2, TestGame.User.doubleCarSpeed);
        Assert.Equal(1, TestGame.User.buff_double_lv);
        BigInt coin = TestGame.User.coin;
        // With 1000 stock and 12 s, cars carry loads. Each payment should be two loads of car 0 at
        // level 1, so the amount paid must be a whole multiple of 2 * load; a load of 50 allows
        // 100, 200, 300 and so on.
        TestGame.User.onStockChange(new BigInt(1000), true);
        TestGame.Wait(12);
        BigInt paid = TestGame.User.coin - coin;
        long load = long.Parse(ConfigDataMgr.getInstance().data_Cars[0].getProfit(1).value);
        Assert.Equal(0, long.Parse(paid.value) % (2 * load));
        Assert.True(paid > 0);
    }

    [Fact]
    public void BuffLevelsResetOnANewDayStopAtFourAndAnExpiredBuffStopsActing()
    {
        int now = Tools.GetCurTime();
        // The save dates lastLoginDay to the previous day and ends the egg buff 5 s in the past.
        // The new day resets buff_egg_lv from 3 to 0, and the expired buff leaves doubleEggSpeed
        // at 1 with an empty timer.
        TestGame.Boot(TestGame.Passed("lastLoginDay", Tools.GetCurDayTime() - 86400, "first_eggBuff", 1, "gem", 1000,
            "buff_egg_lv", 3, "buffTargetTime_egg", now - 5, "buff_egg_sumTime", 600));
        Assert.Equal(0, TestGame.User.buff_egg_lv);
        Assert.Equal(1, TestGame.User.doubleEggSpeed);
        TestGame.Click("LayerHome", "onBuffEggClick");
        Assert.Equal("00:00:00", TestGame.Text("PanelNormalBuff/text_bar"));
        // Gem purchases cost 5, 10, 20 and 40 at levels 0 to 3, then 80 at level 4. The level
        // stops at 4, so the sixth purchase costs 80 again, taking 235 of the 1000 gems.
        for (int i = 0; i < 6; i++)
        {
            TestGame.Click("PanelNormalBuff", "onGemClick");
        }
        Assert.Equal(4, TestGame.User.buff_egg_lv);
        Assert.Equal(1000 - (5 + 10 + 20 + 40 + 80 + 80), TestGame.User.gem);
    }

    [Fact]
    public void BuyingACompanySpendsItsGemsAndTooFewGemsOpensTheGemShop()
    {
        TestGame.Boot(TestGame.Passed("gem", 100));
        TestGame.Click("LayerHome", "onRankClick");
        var rows = TestGame.Find<PanelRank>("PanelRank").list_rank;
        // 25 rows are the 24 companies plus the player, who is index 24 on a new save.
        Assert.Equal(25, rows.Count);
        // The list is the wealth order, the player last on a new save.
        var ranks = RankMgr.Instance.list_rankdata;
        Assert.Equal(24, ranks[24].index);
        Assert.True(Enumerable.Range(1, 24).All(i => ranks[i - 1].GetValue() >= ranks[i].GetValue()));

        RankData company = ranks[22];
        // Row 22 of the content is ranks[22]. Buying it takes its diamond price from the 100 gems
        // and makes its index the only held share.
        TestGame.Click("PanelRank/content/prefab(Clone)[22]", "ClickHoldShares");
        Assert.Equal(100 - company.diamond, TestGame.User.gem);
        Assert.Equal(new[] { company.index }, RankMgr.Instance.list_holdShares_index);
        Assert.Contains(company.company, TestGame.Text("PanelBuyCompanyConfirm/text_tip"));
        TestGame.Click("PanelBuyCompanyConfirm", "ClickClose");

        // After this call, the test expects row 21 to be out of reach: the gem shop opens, the
        // held list keeps one entry, and the restart shows that list was saved.
        TestGame.User.onGemChange(TestGame.User.gem, false);
        TestGame.Click("PanelRank/content/prefab(Clone)[21]", "ClickHoldShares");
        Assert.NotNull(Play.Find("PanelAddGem"));
        Assert.Single(RankMgr.Instance.list_holdShares_index);
        TestGame.Restart();
        Assert.Equal(new[] { company.index }, RankMgr.Instance.list_holdShares_index);
    }

    [Fact]
    public void PropsUnlockAtThreeTenAndTwentyFourCompanies()
    {
        TestGame.Boot(TestGame.Passed());
        var props = ConfigDataMgr.getInstance().dic_prop;
        for (int i = 0; i < 24; i++)
        {
            // Each pass holds one more company, i + 1 in all, so the expected count works as
            // thresholds: one prop from 3 companies (i = 2), two from 10 (i = 9) and three from 24
            // (i = 23).
            RankMgr.Instance.ChangeHoldSharesList(i);
            RankMgr.Instance.ChangeHoldSharesList(i);
            int unlocked = TestGame.User.list_bookData_unlock.Count;
            Assert.Equal(i >= 23 ? 3 : i >= 9 ? 2 : i >= 2 ? 1 : 0, unlocked);
        }
        Assert.Equal(new[] { props[2].index, props[6].index, props[9].index }, TestGame.User.list_bookData_unlock);
    }

    [Fact]
    public void MyRecordShowsTheSavedFiguresAndOpensTitlesAndSettings()
    {
        var farms = HomeTests.Farms(5, 3);
        farms[0].star = 2;
        // Farms at levels 5 and 3 give the unlocked count 2, and factory0's star 2 is the star
        // total; a firstLoginTime two days before today is shown as the third day.
        TestGame.Boot(TestGame.Passed("factories_data", farms, "list_bookData_unlock", new[] { 1 }, "sum_signinWeeklyCount", 4,
            "P_rewardAdCount", 7, "firstLoginTime", Tools.GetCurDayTime() - 2 * 86400));
        TestGame.Click("LayerHome", "onMyRecordClick");
        Assert.Equal("经营农场的第3天", TestGame.Text("PanelMyRecord/text_dayCount"));
        Assert.Equal("2/40", TestGame.Text("PanelMyRecord/text_unlockCount"));
        Assert.Equal("2", TestGame.Text("PanelMyRecord/text_starCount"));
        Assert.Equal("1/" + ConfigDataMgr.getInstance().bookDatas.Length, TestGame.Text("PanelMyRecord/text_propCount"));
        Assert.Equal("4", TestGame.Text("PanelMyRecord/text_signinWeeklyCount"));
        Assert.Equal("7", TestGame.Text("PanelMyRecord/text_adCount"));
        Assert.Equal("25", TestGame.Text("PanelMyRecord/text_rankCount"));
        Assert.Equal("0(x104.0%)", TestGame.Text("PanelMyRecord/text_coinCount"));

        TestGame.Click("PanelMyRecord", "OnTitleListClick");
        // The panel shows only the first four characters of RankMgr's current title, and the list
        // holds one entry per rank, 25 in all.
        Assert.Equal(RankMgr.Instance.GetRankTitle().Substring(0, 4), TestGame.Text("PanelTitleList/text_curTitle"));
        Assert.Equal(25, Play.Find("PanelTitleList/content").transform.childCount);
        TestGame.Click("PanelTitleList", "OnClose");
        TestGame.Click("PanelMyRecord", "OnSettingClick");
        Assert.NotNull(Play.Find("PanelSetting"));
    }

    [Fact]
    public void TheBookCountsCollectedPropsAndClosingClearsTheRedMark()
    {
        // Two unlocked props give a collected count of 2; prop 3 in the red list makes LayerHome
        // show node_bookRed until the book is closed.
        TestGame.Boot(TestGame.Passed("list_bookData_unlock", new[] { 1, 3 }, "list_bookData_red_prop", new[] { 3 }));
        Assert.NotNull(Play.Find("LayerHome/node_bookRed"));
        TestGame.Click("LayerHome", "onBookClick");
        Assert.Equal("已收集：2/" + ConfigDataMgr.getInstance().bookDatas_prop.Count, TestGame.Text("PanelBook/text_count"));
        TestGame.Click("PanelBook", "onCloseClick");
        Assert.Empty(TestGame.User.list_bookData_red_prop);
        Assert.Null(Play.Find("LayerHome/node_bookRed"));
    }

    [Fact]
    public void SoundOffStaysOffAndNoSoundIsMade()
    {
        TestGame.Boot(TestGame.Passed());
        TestGame.Click("LayerHome", "onMyRecordClick");
        TestGame.Click("PanelMyRecord", "OnSettingClick");
        // Each toggle goes from the default to 1, which the test reads as off; after the restart,
        // playing a clip adds no child to AudioSourceManager.
        TestGame.Click("PanelSetting", "onAudioClick");
        TestGame.Click("PanelSetting", "onShockClick");
        Assert.Equal(1, TestGame.User.audio);
        Assert.Equal(1, TestGame.User.shock);
        TestGame.Restart();
        Assert.Equal(1, TestGame.User.audio);
        Assert.Equal(1, TestGame.User.shock);
        int sounds = AudioSourceManager.getInstance().transform.childCount;
        AudioSourceManager.getInstance().PlayAudio("claim");
        Assert.Equal(sounds, AudioSourceManager.getInstance().transform.childCount);
    }

    [Fact]
    public void TesterOverridesApplyAndRebuildTheFarms()
    {
        TestGame.Boot(TestGame.Passed());
        TestGame.Click("LayerHome", "onMyRecordClick");
        TestGame.Click("PanelMyRecord", "OnSettingClick");
        var setting = TestGame.Find<PanelSetting>("PanelSetting");
        // Dropdown entry 10 with value 1 is expected to set player level 5 and bring farms 0 and 1
        // to level 50, with farm 1 at star 3 and FactoriesMgr's list rebuilt to match.
        setting.dropdown.value = 10;
        setting.inputField1.text = "1";
        setting.onChangeConfigData();
        TestGame.Wait(1);
        Assert.Equal(5, TestGame.User.lv_p);
        Assert.Equal(new[] { 50, 50, 0 }, TestGame.User.playerData.factoryDatas.Take(3).Select(f => f.level));
        Assert.Equal(3, TestGame.Find<FactoryCtrl>("factory1").data_cur.star);
        Assert.Equal(50, FactoriesMgr.Instance.list_factoryDatas[1].level);

        // The settings panel is opened and looked up again before each new override.
        TestGame.Click("PanelMyRecord", "OnSettingClick");
        setting = TestGame.Find<PanelSetting>("PanelSetting");
        setting.dropdown.value = 3;
        setting.inputField1.text = "1mm";
        setting.onChangeConfigData();
        Assert.Equal("1mm", TestGame.User.coin.getStr2());

        TestGame.Click("PanelMyRecord", "OnSettingClick");
        setting = TestGame.Find<PanelSetting>("PanelSetting");
        setting.dropdown.value = 0;
        setting.inputField1.text = "abc";
        // Text that isn't a number shows an error tip, and the same panel then takes a valid value
        // without being reopened.
        setting.onChangeConfigData();
        Assert.Contains("输入数值不符合规范", TestGame.Show());
        setting.inputField1.text = "4";
        setting.onChangeConfigData();
        Assert.Equal(4, TestGame.User.playerData.storeroomData.level);
        TestGame.Restart();
        Assert.Equal(4, TestGame.User.playerData.storeroomData.level);
        Assert.Equal(50, TestGame.User.playerData.factoryDatas[1].level);
    }

    [Fact]
    public void HowToPlayTurnsItsFivePages()
    {
        TestGame.Boot(TestGame.Passed());
        // btn_last carries a material on the first page. Five next taps, one more than the four
        // turns between five pages, move the material to btn_next and the scroller to its end, and
        // one back tap clears btn_next's material.
        TestGame.Click("LayerHome", "onWanfaClick");
        var last = TestGame.Find<Image>("Panelwanfa/btn_last");
        var next = TestGame.Find<Image>("Panelwanfa/btn_next");
        Assert.NotNull(last.material);
        for (int i = 0; i < 5; i++)
        {
            TestGame.Click("Panelwanfa", "OnNextClick");
        }
        Assert.NotNull(next.material);
        Assert.Null(last.material);
        Assert.Equal(1f, TestGame.Find<ScrollRect>("Panelwanfa/pageCtrl").horizontalNormalizedPosition, 2);
        TestGame.Click("Panelwanfa", "OnLastClick");
        Assert.Null(next.material);
        TestGame.Click("Panelwanfa", "OnCloseClick");
        Assert.Null(Play.Find("Panelwanfa"));
    }
}
