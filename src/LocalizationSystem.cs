/*
 * Static translation table for interface text. Init loads one key-to-text dictionary per language
 * through LocLoader, once per run. Localize looks the key up in the dictionary for
 * current_language and can fill string.Format placeholders. ChangeLanguage switches language and
 * fires languageChanged, so listeners such as TextLocalizer re-read their text. The dictionaries
 * are null until Init runs, so Localize must come after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LocalizationSystem
{
    public static Language current_language = Language.English;
    /// <summary>
    /// Set only once every dictionary has loaded. TextLocalizer checks it before calling Localize.
    /// </summary>
    public static bool isInit = false;
    /// <summary>
    /// Each dictionary maps a key from the first column of the tables to the text in that
    /// language's column.
    /// </summary>
    public static Dictionary<string, string> localizedEN;
    public static Dictionary<string, string> localizedDE;
    public static Dictionary<string, string> localizedPL;
    public static Dictionary<string, string> localizedFR;
    public static Dictionary<string, string> localizedIT;
    public static Dictionary<string, string> localizedPTBR;
    public static Dictionary<string, string> localizedES;
    public static Dictionary<string, string> localizedESLA;
    public static Dictionary<string, string> localizedTR;
    public static Dictionary<string, string> localizedRU;
    public static Dictionary<string, string> localizedFI;

    /// <summary>
    /// Enum order does not follow the table columns. Each value is tied to its dictionary by hand
    /// in the Localize switches.
    /// </summary>
    public enum Language
    {
        English,
        German,
        French,
        Italian,
        BrazilianPortuguese,
        Spanish,
        LatinSpanish,
        Finnish,
        Turkish,
        Polish,
        Russian,
        // English text drawn in the pixel font; Localize gives it the English table.
        PixelFont
    }

    private static Action _languageChanged;
    public static event Action languageChanged
    {
        add
        {
            // Adding a handler that is already in the invocation list is ignored, so subscribing
            // the same method twice still calls it once. Removal is not checked.
            if (_languageChanged == null || !_languageChanged.GetInvocationList().Contains(value))
            {
                _languageChanged += value;
            }
        }
        remove
        {
            _languageChanged -= value;
        }
    }

    public static Language GetCurrentLanguage()
    {
        return current_language;
    }

    /// <summary>
    /// Listeners are notified even when lang equals the current language.
    /// </summary>
    public static void ChangeLanguage(Language lang)
    {
        current_language = lang;
        _languageChanged?.Invoke();
    }

    /// <summary>
    /// The isInit guard makes repeated calls reuse the loaded dictionaries. Each code passed must
    /// match a header cell of the tables exactly.
    /// </summary>
    public static void Init()
    {
        if (!isInit)
        {
            LocLoader fileReader = new LocLoader();
            fileReader.LoadCSV();
            
            localizedEN = fileReader.GetDictionaryValues("en");
            localizedDE = fileReader.GetDictionaryValues("de");
            localizedPL = fileReader.GetDictionaryValues("pl");
            localizedFR = fileReader.GetDictionaryValues("fr");
            localizedIT = fileReader.GetDictionaryValues("it");
            localizedPTBR = fileReader.GetDictionaryValues("ptBR");
            localizedES = fileReader.GetDictionaryValues("es");
            localizedESLA = fileReader.GetDictionaryValues("esla");
            localizedTR = fileReader.GetDictionaryValues("tr");
            localizedRU = fileReader.GetDictionaryValues("ru");
            localizedFI = fileReader.GetDictionaryValues("fi");

            isInit = true;
        }
    }

    /// <summary>
    /// A missing key returns a fixed text naming the dictionary, such as "localizedDE key not
    /// found", instead of throwing, so the gap shows on screen. Language values without a case fall
    /// through to English.
    /// </summary>
    public static string Localize(string key)
    {
        switch (current_language)
        {
            default:
            case Language.English: 
                return localizedEN.ContainsKey(key) ? localizedEN[key] : "localizedEN key not found";           
            case Language.German:
                return localizedDE.ContainsKey(key) ? localizedDE[key] : "localizedDE key not found";
            case Language.Polish:
                return localizedPL.ContainsKey(key) ? localizedPL[key] : "localizedPL key not found";
            case Language.French:
                return localizedFR.ContainsKey(key) ? localizedFR[key] : "localizedFR key not found";
            case Language.Italian:
                return localizedIT.ContainsKey(key) ? localizedIT[key] : "localizedIT key not found";
            case Language.BrazilianPortuguese:
                return localizedPTBR.ContainsKey(key) ? localizedPTBR[key] : "localizedPTBR key not found";
            case Language.Spanish:
                return localizedES.ContainsKey(key) ? localizedES[key] : "localizedES key not found";
            case Language.LatinSpanish:
                return localizedESLA.ContainsKey(key) ? localizedESLA[key] : "localizedESLA key not found";
            case Language.Finnish:
                return localizedFI.ContainsKey(key) ? localizedFI[key] : "localizedFI key not found";
            case Language.Turkish:
                return localizedTR.ContainsKey(key) ? localizedTR[key] : "localizedTR key not found";
            case Language.Russian:
                return localizedRU.ContainsKey(key) ? localizedRU[key] : "localizedRU key not found";
        }
    }

    /// <summary>
    /// Fills placeholders such as {0} from parameters, so a text "Year {0}" with 1500 gives "Year
    /// 1500". A placeholder index beyond the parameters makes string.Format throw a
    /// FormatException. Missing keys return the not-found text unformatted.
    /// </summary>
    public static string Localize(string key, params object[] parameters)
    {
        switch (current_language)
        {
            default:
            case Language.English:
                return localizedEN.ContainsKey(key) ? string.Format(localizedEN[key], parameters) : "localizedEN key not found";
            case Language.German:
                return localizedDE.ContainsKey(key) ? string.Format(localizedDE[key], parameters) : "localizedDE key not found";
            case Language.Polish:
                return localizedPL.ContainsKey(key) ? string.Format(localizedPL[key], parameters) : "localizedPL key not found";
            case Language.French:
                return localizedFR.ContainsKey(key) ? string.Format(localizedFR[key], parameters) : "localizedFR key not found";
            case Language.Italian:
                return localizedIT.ContainsKey(key) ? string.Format(localizedIT[key], parameters) : "localizedIT key not found";
            case Language.BrazilianPortuguese:
                return localizedPTBR.ContainsKey(key) ? string.Format(localizedPTBR[key], parameters) : "localizedPTBR key not found";
            case Language.Spanish:
                return localizedES.ContainsKey(key) ? string.Format(localizedES[key], parameters) : "localizedES key not found";
            case Language.LatinSpanish:
                return localizedESLA.ContainsKey(key) ? string.Format(localizedESLA[key], parameters) : "localizedESLA key not found";
            case Language.Finnish:
                return localizedFI.ContainsKey(key) ? string.Format(localizedFI[key], parameters) : "localizedFI key not found";
            case Language.Turkish:
                return localizedTR.ContainsKey(key) ? string.Format(localizedTR[key], parameters) : "localizedTR key not found";
            case Language.Russian:
                return localizedRU.ContainsKey(key) ? string.Format(localizedRU[key], parameters) : "localizedRU key not found";
        }
    }
}
