// Stand-in for Unity's Application and SystemLanguage (UnityEngine): the save folder from the GAME_SAVE_DIR
// setting (default ./save), the system language from the process's UI culture.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>The languages the game names; any other system language is Unknown.</summary>
    public enum SystemLanguage { Chinese, English, Japanese, Korean, Spanish, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>GAME_SAVE_DIR (default "./save") made absolute; the folder is created.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "./save" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static SystemLanguage systemLanguage => FromCulture(CultureInfo.CurrentUICulture);

        static SystemLanguage FromCulture(CultureInfo c)
        {
            string name = c.Name.ToLowerInvariant();
            if (name.StartsWith("zh"))
            {
                if (name.Contains("hans") || name == "zh-cn" || name == "zh-sg") return SystemLanguage.ChineseSimplified;
                if (name.Contains("hant") || name == "zh-tw" || name == "zh-hk" || name == "zh-mo") return SystemLanguage.ChineseTraditional;
                return SystemLanguage.Chinese;
            }
            switch (c.TwoLetterISOLanguageName)
            {
                case "en": return SystemLanguage.English;
                case "ja": return SystemLanguage.Japanese;
                case "ko": return SystemLanguage.Korean;
                case "es": return SystemLanguage.Spanish;
                default: return SystemLanguage.Unknown;
            }
        }
    }
}
