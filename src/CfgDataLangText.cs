/*
 * Holds the localized text rows and serves the string for the current language. Load builds one
 * key-to-text map per language from the zh and en columns, then selects English. T looks up keys
 * in the selected map only.
 */
using LitJson;
using System.Collections.Generic;

public class CfgDataLangText : CfgDataBase
{
    public const string LANG_ZH = "zh";
    public const string LANG_EN = "en";
    /// <summary>
    /// SetLang falls back to this code for any language it does not know.
    /// </summary>
    public const string LANG_DEFAULT = LANG_EN;

    private static readonly string[] ALL_LANG = new string[] { LANG_ZH, LANG_EN };
    private static readonly int ALL_LANG_COUNT = ALL_LANG.Length;

    public string key;
    public string zh;
    public string en;

    private static Dictionary<string, CfgDataLangText> sCfgs;

    private static string sLang = LANG_DEFAULT;
    private static Dictionary<string, Dictionary<string, string>> sAllLangTextMap = new Dictionary<string, Dictionary<string, string>>();
    private static Dictionary<string, string> sCurLangTexts;

    private void InsertToTables()
    {
        sAllLangTextMap[LANG_EN].Add(key, en);
        sAllLangTextMap[LANG_ZH].Add(key, zh);
    }

    /// <summary>
    /// Creates one empty map per language before anything else. A second call throws, because
    /// Dictionary.Add finds those language keys already present. A null list returns before SetLang
    /// runs, which leaves T with no current map.
    /// </summary>
    public static void Load(List<CfgDataLangText> list)
    {
        for (int i = 0; i < ALL_LANG_COUNT; i++)
        {
            sAllLangTextMap.Add(ALL_LANG[i], new Dictionary<string, string>());
        }
        if (list == null) return;
        sCfgs = new Dictionary<string, CfgDataLangText>();
        var num = list.Count;
        CfgDataLangText s;
        for (int i = 0; i < num; i++)
        {
            s = list[i];
            sCfgs.Add(s.key, s);
        }
        // after load
        ParseAllText();
        SetLang(LANG_EN);
    }

    private static void ParseAllText()
    {
        foreach (var cfg in sCfgs.Values)
        {
            cfg.InsertToTables();
        }
    }

    /// <summary>
    /// Only codes listed in ALL_LANG are accepted, matched exactly: "EN" or "fr" both become "en".
    /// </summary>
    public static void SetLang(string lang)
    {
        var ok = -1;
        for (int i = 0; i < ALL_LANG_COUNT; i++)
        {
            if (lang == ALL_LANG[i])
            {
                ok = i;
                break;
            }
        }
        if (ok < 0)
        {
            lang = LANG_DEFAULT;
        }
        sLang = lang;
        sCurLangTexts = sAllLangTextMap[sLang];
    }

    /// <summary>
    /// A missing key returns a visible marker string and does not throw. For example, key "title"
    /// gives "undefined text key:title".
    /// </summary>
    public static string T(string key)
    {
        if (sCurLangTexts.ContainsKey(key))
        {
            return sCurLangTexts[key];
        }
        return "undefined text key:" + key;
    }
}
