// Stand-in for I2 Localization: terms per language read once from Resources/Localization.json beside the game assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static readonly Dictionary<string, string> Codes = new Dictionary<string, string>
        {
            { "English", "en" }, { "French", "fr" }, { "German", "de" }, { "Spanish", "es" }, { "Italian", "it" },
            { "Portuguese", "pt" }, { "Russian", "ru" }, { "Japanese", "ja" }, { "Korean", "ko" }, { "Chinese", "zh" },
            { "Vietnamese", "vi" }, { "Thai", "th" }, { "Indonesian", "id" }, { "Turkish", "tr" }, { "Arabic", "ar" }
        };

        private static Dictionary<string, Dictionary<string, string>> languages;
        private static string currentLanguage = "English";

        private static Dictionary<string, Dictionary<string, string>> Languages
        {
            get
            {
                if (languages == null)
                {
                    string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.json");
                    languages = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path))
                        : new Dictionary<string, Dictionary<string, string>>();
                }
                return languages;
            }
        }

        // As in I2, a language that the data does not hold is not taken.
        public static string CurrentLanguage
        {
            get => currentLanguage;
            set
            {
                if (value != null && Languages.ContainsKey(value))
                {
                    currentLanguage = value;
                }
            }
        }

        public static string CurrentLanguageCode => Codes.TryGetValue(currentLanguage, out string code) ? code : "";

        public static bool TryGetTranslation(string Term, out string Translation)
        {
            Translation = Find(Term, currentLanguage);
            return Translation != null;
        }

        /// <summary>
        /// Only Term and overrideLanguage are used here; FixForRTL, applyParameters and the other
        /// flags are ignored, so no right-to-left fixing or parameter filling happens as it does in
        /// I2, and a term missing from the data gives null.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null, bool allowLocalizedParameters = true)
        {
            return Find(Term, overrideLanguage ?? currentLanguage);
        }

        private static string Find(string term, string language)
        {
            return term != null && Languages.TryGetValue(language, out Dictionary<string, string> terms)
                && terms.TryGetValue(term, out string text) ? text : null;
        }
    }
}
