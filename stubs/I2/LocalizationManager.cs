// Working replacement for the I2 Localization plug-in's LocalizationManager (the members the scripts call):
// the languages come from the app package's language list (data/languages.txt, one a line), and the current
// language is kept in PlayerPrefs "I2 Language", as I2 keeps it, so it is there after a restart.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>A source of translations: here only its languages.</summary>
    public class LanguageSourceData
    {
        public List<string> mLanguages = new List<string>();
    }

    public static class LocalizationManager
    {
        public static List<LanguageSourceData> Sources = new List<LanguageSourceData>();

        /// <summary>Reads the package's language list again.</summary>
        public static void UpdateSources()
        {
            Sources.Clear();
            string list = Path.Combine(Application.dataPath, "assets", "languages.txt");
            if (File.Exists(list))
                Sources.Add(new LanguageSourceData { mLanguages = File.ReadAllLines(list).Select(l => l.Trim()).Where(l => l.Length > 0).ToList() });
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            if (Sources.Count == 0) UpdateSources();
            return Sources.SelectMany(s => s.mLanguages).Distinct().ToList();
        }

        /// <summary>Whether a source holds the language (the list names no regions, so AllowDiscartingRegion changes nothing).</summary>
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            return GetAllLanguages(SkipDisabled).Contains(Language);
        }

        /// <summary>The saved language when the list holds it, otherwise the list's first; a language the list lacks is not taken.</summary>
        public static string CurrentLanguage
        {
            get
            {
                string saved = PlayerPrefs.GetString("I2 Language", "");
                List<string> all = GetAllLanguages();
                return all.Contains(saved) ? saved : all.FirstOrDefault() ?? "";
            }
            set
            {
                if (!HasLanguage(value)) return;
                PlayerPrefs.SetString("I2 Language", value);
                PlayerPrefs.Save();
            }
        }
    }
}
