/*
 * Builds the colour themes from config rows and hands them out by key or at random. Each row's hex
 * strings are turned into Unity colours in AfterLoad, and a row is dropped if its colours clash or
 * fail to parse. Load rebuilds both the key table and the array, and GetData and GetRandom read
 * those static tables. GetRandom also keeps the last index it returned, so it does not pick the
 * same theme twice in a row.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class CfgDataColor : CfgDataBase
{
    public static Color[] DEFAULT_HOOP_COLORS = { Color.gray, Color.white };
    public int key;
    public string bg;
    public string cylinder;
    public string breakable;
    public string unbreakable;
    public string score;
    public string start;

    // used
    public Color clBg;
    public Color clCylinder;
    public Color clBreakable;
    public Color clUnbreakable;
    public Color clScore;
    public Color clStart;
    public Color[] clHoopColors;

    // status
    private bool parseFailed = false;

    private static Hashtable sCfgs;
    private static CfgDataColor[] sCfgArrs;
    private static int sLastRandomCfgIndex = -1;
    private static int sCfgCount = 0;

    /// <summary>
    /// Reads s as hex text and splits it into 8-bit channels: "FF8000" gives 0xFF8000, so r=1,
    /// g=128/255 and b=0. A value of zero counts as invalid, so pure black can't be set here.
    /// int.Parse throws on text that is not hex.
    /// </summary>
    private Color ParseColor(string name, string s)
    {
        var intColor = int.Parse(s, System.Globalization.NumberStyles.HexNumber);
        if (intColor == 0)
        {
            Debug.LogErrorFormat("invalid color value:{0},{1}", name, s);
            parseFailed = true;
            return Color.black;
        }
        float r = ((intColor >> 16) & 0xff) / 255f;
        float g = ((intColor >> 8) & 0xff) / 255f;
        float b = ((intColor >> 0) & 0xff) / 255f;
        return new Color(r, g, b);
    }

    /// <summary>
    /// Rejects the row before any parsing if the background equals the cylinder, breakable,
    /// unbreakable or score string, or if breakable equals unbreakable. These are plain string
    /// compares, so "ff0000" and "FF0000" count as different. Cylinder, score and start are not
    /// checked against each other.
    /// </summary>
    protected override void AfterLoad()
    {
        if (bg == cylinder || bg == breakable || bg == unbreakable || breakable == unbreakable || bg == score)
        {
            parseFailed = true;
            Debug.LogError("color config invalid:" + key);
            return;
        }
        clBg = ParseColor("bg", bg);
        clCylinder = ParseColor("cylinder", cylinder);
        clBreakable = ParseColor("breakable", breakable);
        clUnbreakable = ParseColor("unbreakable", unbreakable);
        clScore = ParseColor("score", score);
        clStart = ParseColor("start", start);
    }

    protected override bool CheckValid()
    {
        return !parseFailed;
    }

    /// <summary>
    /// Rows that fail validation are skipped, so the array and the count hold only valid rows, in
    /// list order. Hashtable.Add throws on a duplicate key. A null list resets only the key table.
    /// </summary>
    public static void Load(List<CfgDataColor> list)
    {
        sCfgs = new Hashtable();
        if (list == null) return;
        var num = list.Count;
        CfgDataColor s;
        var _t = new List<CfgDataColor>();
        for (int i = 0; i < num; i++)
        {
            s = list[i];
            s.AfterLoad();
            if (!s.CheckValid())
            {
                continue;
            }

            // The hoop palette is breakable then unbreakable. Code that reads clHoopColors relies
            // on that order.
            s.clHoopColors = new Color[] { s.clBreakable, s.clUnbreakable };
            sCfgs.Add(s.key, s);
            _t.Add(s);
        }
        num = _t.Count;
        sCfgArrs = new CfgDataColor[num];
        sCfgCount = num;
        for (int i = 0; i < num; i++)
        {
            sCfgArrs[i] = _t[i];
        }
    }

    public static CfgDataColor GetData(int key)
    {
        return (CfgDataColor)sCfgs[key];
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound. If the roll equals the last pick, it
    /// moves to the next index and wraps: with 3 themes, last 2 and roll 2, it gives (2+1)%3=0.
    /// With a single theme, the same one comes back every time.
    /// </summary>
    public static CfgDataColor GetRandom()
    {
        var r = Random.Range(0, sCfgCount);
        if (r == sLastRandomCfgIndex)
        {
            r = (r + 1) % sCfgCount;
        }
        sLastRandomCfgIndex = r;
        return sCfgArrs[r];
    }

    public CfgDataColor()
    {
    }
}
