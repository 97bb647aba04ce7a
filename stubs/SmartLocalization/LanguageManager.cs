// Stand-in for the localization package's LanguageManager: a small working replacement that
// reads the game's language data (Resources/Languages/<code>.txt, one "key=value" a line,
// shipped with the game's code) and answers the keys of the loaded language.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>The folder the language files are read from.</summary>
        public static string DataPath = Path.Combine(AppContext.BaseDirectory, "Resources", "Languages");

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null) { instance = new LanguageManager(); instance.ChangeLanguage("en"); }
                return instance;
            }
        }

        public string CurrentLanguage { get; private set; }

        public void ChangeLanguage(string languageCode)
        {
            var file = Path.Combine(DataPath, languageCode + ".txt");
            if (!File.Exists(file)) { UnityEngine.Debug.LogError("LanguageManager: no language " + languageCode); return; }
            texts.Clear();
            foreach (var line in File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i > 0 && !line.StartsWith("#")) texts[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
            }
            CurrentLanguage = languageCode;
        }

        public string GetTextValue(string key)
        {
            if (key != null && texts.TryGetValue(key, out var v)) return v;
            UnityEngine.Debug.LogWarning("LanguageManager: no text for key '" + key + "' in " + CurrentLanguage);
            return null;
        }

        public bool HasKey(string key) { return key != null && texts.ContainsKey(key); }
    }
}
