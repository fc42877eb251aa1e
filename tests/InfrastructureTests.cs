/*
 * Checks what the game stands on: the launcher's load into the Home scene, PlayerPrefs persistence
 * through DataMgr, and the BigInt and shorthand-number helpers, which are called directly without
 * a boot.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class InfrastructureTests
{
    [Fact]
    public void LauncherLoadsThenSwitchesToTheHomeLayer()
    {
        TestGame.Boot();
        // Boot runs 3 s of game time: the bar passes 99% near 1.2 s and scene Home activates.
        Assert.Equal("Home", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("LayerHome", UIMgr.getInstance().getCurLayerName());
        Assert.NotNull(LayerHome.getInstance());
        Assert.Null(Play.Find("Launcher"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LoadingTextClimbsToNinetyNinePercentBeforeTheSceneSwitch()
    {
        // Boot(false) sets up the launcher without running time, so the loop reads the bar once
        // per frame until the scene switches. Comparing the readings with their sorted copy proves
        // they never fall, and frames times FrameTime gives the load time, expected near 1.2 s.
        TestGame.Boot(false);
        var seen = new List<int>();
        while (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Home")
        {
            seen.Add(int.Parse(Play.Find("Launcher/text_bar").GetComponent<UnityEngine.UI.Text>().text.TrimEnd('%')));
            EngineLoop.Step();
        }
        Assert.Equal(99, seen[seen.Count - 1]);
        Assert.Equal(seen, seen.OrderBy(x => x).ToList());
        Assert.InRange(seen.Count * EngineLoop.FrameTime, 1.1f, 1.4f);
    }

    [Fact]
    public void DataMgrRoundTripsThroughPlayerPrefsAcrossARestart()
    {
        TestGame.Boot();
        DataMgr.Set<int>("t_int", 42);
        DataMgr.Set<float>("t_float", 1.5f);
        DataMgr.Set<string>("t_string", "鸡");
        // The list is stored as JSON text, so it is read back with Get<string> and then
        // deserialized.
        DataMgr.Set<List<int>>("t_json", new List<int> { 3, 1, 2 });
        TestGame.Restart();
        Assert.Equal(42, DataMgr.Get<int>("t_int"));
        Assert.Equal(1.5f, DataMgr.Get<float>("t_float"));
        Assert.Equal("鸡", DataMgr.Get<string>("t_string"));
        Assert.Equal(new List<int> { 3, 1, 2 }, JsonConvert.DeserializeObject<List<int>>(DataMgr.Get<string>("t_json")));
        // A key never written reads as the type's empty value.
        Assert.Equal(0, DataMgr.Get<int>("t_missing"));
        Assert.Equal("", DataMgr.Get<string>("t_missing"));
    }

    [Fact]
    public void ShorthandNumbersParseAndPrintWithTheUnitTable()
    {
        // The unit "mm" scales 1 to a 1 followed by 51 zeros, and printing maps that back to
        // "1mm"; 999 is printed with no unit.
        BigInt oneMm = ExpandClass.GetBigInt(StringNumber.GetNumber("1mm"));
        Assert.Equal("1" + new string('0', 51), oneMm.value);
        Assert.Equal("1mm", BigIntExpand.getStr2(oneMm));
        Assert.Equal("1500", ExpandClass.getStrNumber(StringNumber.GetNumber("1.5k")));
        Assert.Equal("999", BigIntExpand.getStr2(new BigInt(999)));
    }

    [Fact]
    public void BigIntComparesSignedValuesAndMultipliesAndDividesToWholeDigits()
    {
        // BigInt keeps the magnitude in value and the sign in positiveNumber, so 5 * -3 gives
        // ("15", false); 1 * 0.01 and 5 / 10 both drop the fraction and give "0".
        BigInt five = new BigInt(5), minusFive = new BigInt(-5);
        Assert.False(five > new BigInt(5));
        Assert.False(five < new BigInt(5));
        Assert.False(five > 5);
        Assert.True(minusFive == -5);
        Assert.False(minusFive > -3);
        Assert.True(minusFive < -3);
        Assert.True(minusFive <= -5);
        Assert.False(minusFive >= -3);
        BigInt product = five * -3;
        Assert.Equal(("15", false), (product.value, product.positiveNumber));
        Assert.Equal("0", (new BigInt(1) * 0.01f).value);
        Assert.Equal("0", (five / "10").value);
    }
}
