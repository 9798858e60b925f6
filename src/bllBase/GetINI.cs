using System.IO;
using System.Windows.Forms;

namespace PDFConvert.bllBase
{
    /// <summary>
    /// Texts of the language files Language\&lt;lang&gt;\language.ini.
    /// </summary>
    public static class GetINI
    {
        /// <summary>
        /// The text for key in section, "" when it is missing. The language is normalised as
        /// Program.Main does, and a language without a file reads the en-us file.
        /// </summary>
        public static string Language_Load(string lang, string section, string key)
        {
            string file = LanguageFile(lang);
            if (!File.Exists(file))
                file = LanguageFile("en-us");
            return IniFile.Read(file, section, key, "");
        }

        /// <summary>
        /// text with the placeholder replaced by the argument.
        /// </summary>
        public static string strReplace(string text, string placeholder, params string[] args)
        {
            return text.Replace(placeholder, args.Length > 0 ? args[0] : "");
        }

        private static string LanguageFile(string lang)
        {
            lang = (lang ?? "").ToLower();
            if (lang.StartsWith("zh-cn"))
                lang = "zh-cn";
            else if (lang.StartsWith("ja-jp"))
                lang = "ja-jp";
            else if (lang.StartsWith("zh-tw") || lang.StartsWith("zh-hk"))
                lang = "zh-tw";
            else
                lang = "en-us";
            return Path.Combine(Application.StartupPath, "Language", lang, "language.ini");
        }
    }
}
