/*
 * Each sheet's texts are read once, from Resources/Localization/ plus the sheet's name, and kept
 * per sheet for every later lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up display texts by key in the text sheets under Resources/Localization. A key with no
/// text is given back as it is.
/// </summary>
public static class LocalizationHelper
{
    public enum Sheet
    {
        Default,
        Map,
        Mission,
        Station,
        Tools,
        Vehicle
    }

    private const string SheetPath = "Localization/";

    private static readonly Dictionary<Sheet, Dictionary<string, string>> _sheets = new Dictionary<Sheet, Dictionary<string, string>>();

    public static string Get(string key)
    {
        return Get(key, Sheet.Default);
    }

    public static string Get(string key, Sheet sheet)
    {
        string text;
        // A null key gives back null without loading the sheet.
        return key != null && GetTexts(sheet).TryGetValue(key, out text) ? text : key;
    }

    private static Dictionary<string, string> GetTexts(Sheet sheet)
    {
        Dictionary<string, string> texts;
        if (!_sheets.TryGetValue(sheet, out texts))
        {
            texts = new Dictionary<string, string>();
            var asset = Resources.Load(SheetPath + sheet, typeof(LocalizationTexts)) as LocalizationTexts;
            if (asset != null)
            {
                foreach (LocalizationTexts.Entry entry in asset.Entries)
                    texts[entry.Key] = entry.Text;
            }

            // A sheet whose asset is missing is stored as an empty table, so Resources.Load is not
            // tried again and its keys come back unchanged.
            _sheets.Add(sheet, texts);
        }

        return texts;
    }
}
