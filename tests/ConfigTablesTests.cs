/*
 * Feeds hand-built rows to the static loaders for the colour and level tables, and reads the
 * language table, on the game booted once in the test process, then checks which rows lookups
 * still return. Each load test finishes by reloading the shipped table through DataManager, so
 * later tests in the same process see the real rows again. The class joins the "GameStatics"
 * collection because these loaders replace static state that other test classes read.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("GameStatics")]
public class ConfigTablesTests
{
    /// <summary>
    /// Only bg, breakable and cylinder vary between rows; the other three colours are fixed,
    /// distinct, non-zero values, so a row is rejected only for the field a test changes.
    /// </summary>
    static CfgDataColor ColorRow(int key, string bg, string breakable, string cylinder = "445566")
    {
        return new CfgDataColor { key = key, bg = bg, cylinder = cylinder, breakable = breakable,
            unbreakable = "AABBCC", score = "DDEEFF", start = "123456" };
    }

    [Fact]
    public void ColorLoad_DropsClashingOrZeroColoursAndKeepsValidRows()
    {
        InProcessGame.Boot();
        // Row 1 has distinct, non-zero colours throughout; rows 2 and 3 each break one rule, noted
        // beside them.
        CfgDataColor.Load(new List<CfgDataColor> {
            ColorRow(1, "112233", "778899"),
            ColorRow(2, "778899", "778899"),            // bg == breakable
            ColorRow(3, "112233", "778899", "000000"),  // zero cylinder colour
        });
        // Lookups go by key, and a rejected row leaves its key returning null.
        CfgDataColor ok = CfgDataColor.GetData(1);
        Assert.NotNull(ok);
        Assert.Null(CfgDataColor.GetData(2));
        Assert.Null(CfgDataColor.GetData(3));
        // hoop colours are breakable then unbreakable, parsed as RRGGBB
        Assert.Equal(new[] { new Color(0x77 / 255f, 0x88 / 255f, 0x99 / 255f), new Color(0xAA / 255f, 0xBB / 255f, 0xCC / 255f) }, ok.clHoopColors);
        // Reloads the shipped Color table so the three hand-built rows do not linger for later
        // tests.
        CfgDataColor.Load(DataManager.GetInstance().LoadCfg<CfgDataColor>("Color"));
    }

    [Fact]
    public void LevelLoad_DropsInvalidRowsAndReplaysLastLevelPastMax()
    {
        // MAX_LEVEL is static and only grows, so build above whatever an earlier load left.
        InProcessGame.Boot();
        // With an earlier MAX_LEVEL of 50, top is 52 and the invalid rows use 53, 54 and 55.
        int top = CfgDataLevel.MAX_LEVEL + 2;
        CfgDataLevel last = Level(top);
        // Level 0 is the invalid row here; its other fields come from Level and are valid.
        CfgDataLevel bad = Level(0);
        CfgDataLevel noHoops = Level(top + 1); noHoops.hoopCount = 0;
        CfgDataLevel breakRange = Level(top + 2); breakRange.breakCntMin = 5; breakRange.breakCntMax = 4;
        CfgDataLevel speedRange = Level(top + 3); speedRange.angleSpeedMin = 60; speedRange.angleSpeedMax = 50;
        // Only Level(1) and last are valid; the order mixes invalid rows in after the top one.
        CfgDataLevel.Load(new List<CfgDataLevel> { Level(1), last, bad, noHoops, breakRange, speedRange });

        // any accepted invalid row above top would have raised MAX_LEVEL past it
        Assert.Equal(top, CfgDataLevel.MAX_LEVEL);
        Assert.Null(CfgDataLevel.GetData(0));
        Assert.NotNull(CfgDataLevel.GetData(1));
        // A level past the maximum returns the very object loaded for the top level, not a copy or
        // null.
        Assert.Same(last, CfgDataLevel.GetData(top + 50));
        CfgDataLevel.Load(DataManager.GetInstance().LoadCfg<CfgDataLevel>("Level"));
    }

    /// <summary>
    /// Builds a row that passes every check, with ten hoops, breaks 1..3 and speeds 40..60, so a
    /// test can break exactly one field.
    /// </summary>
    static CfgDataLevel Level(int level)
    {
        return new CfgDataLevel { level = level, hoopCount = 10, breakCntMin = 1, breakCntMax = 3,
            angleSpeedMin = 40, angleSpeedMax = 60 };
    }

    [Fact]
    public void LangText_MarksMissingKeysAndFallsBackToEnglish()
    {
        InProcessGame.Boot();
        // A missing key yields marker text naming the key instead of null or an exception.
        Assert.Equal("undefined text key:nope", CfgDataLangText.T("nope"));
        CfgDataLangText.SetLang(CfgDataLangText.LANG_ZH);
        // An unknown language code after Chinese should put English back, so T matches the "en"
        // column that Data.Text reads from the shipped LangText.json.
        CfgDataLangText.SetLang("fr");
        Assert.Equal(Data.Text("BTN_OK"), CfgDataLangText.T("BTN_OK"));
    }
}
