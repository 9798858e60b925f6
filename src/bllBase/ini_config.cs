using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PDFConvert.bllBase
{
    /// <summary>
    /// The program's settings file (system.ini): key=value entries under one fixed section, read
    /// and written in managed code. Relative names resolve against the program folder.
    /// </summary>
    public class ini_config
    {
        private const string Section = "config";
        private string iniFile;

        public ini_config(string iniFile)
        {
            this.iniFile = iniFile;
        }

        /// <summary>
        /// The entry of key, or "" when the file or the entry is missing.
        /// </summary>
        public static string read_ini(string key, string iniFile)
        {
            return IniFile.Read(FullPath(iniFile), Section, key, "");
        }

        public void write_ini(string key, string value, string iniFile)
        {
            IniFile.Write(FullPath(iniFile), Section, key, value);
        }

        /// <summary>
        /// ".\system.ini", "\system.ini" and "system.ini" all name the file in the program folder.
        /// </summary>
        internal static string FullPath(string iniFile)
        {
            if (!iniFile.StartsWith(".\\") && !iniFile.StartsWith("\\") && Path.IsPathRooted(iniFile))
                return iniFile.Replace('\\', Path.DirectorySeparatorChar);
            return Path.Combine(Application.StartupPath, iniFile.TrimStart('.', '\\').Replace('\\', Path.DirectorySeparatorChar));
        }
    }

    /// <summary>
    /// A sectioned ini file (LanguagePacksGet.ini, setup.ini, the language files).
    /// </summary>
    public class IniFile
    {
        public string path;

        public IniFile(string iniPath)
        {
            path = iniPath;
        }

        /// <summary>
        /// Like GetPrivateProfileString: the value, at most size - 1 characters, or def.
        /// </summary>
        public string IniReadValue(string section, string key, string def, string file, int size)
        {
            string value = Read(ini_config.FullPath(path), section, key, def);
            return value.Length < size ? value : value.Substring(0, size - 1);
        }

        internal static Dictionary<string, Dictionary<string, string>> Load(string file)
        {
            var sections = new Dictionary<string, Dictionary<string, string>>(System.StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(file))
                return sections;
            Dictionary<string, string> current = null;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    if (!sections.TryGetValue(name, out current))
                        sections[name] = current = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
                }
                else if (current != null && line.IndexOf('=') > 0 && !line.StartsWith(";"))
                {
                    int eq = line.IndexOf('=');
                    current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return sections;
        }

        internal static string Read(string file, string section, string key, string def)
        {
            Dictionary<string, string> entries;
            string value;
            if (Load(file).TryGetValue(section, out entries) && entries.TryGetValue(key, out value))
                return value;
            return def;
        }

        /// <summary>
        /// Sets key in section, keeping every other line of the file as it was.
        /// </summary>
        internal static void Write(string file, string section, string key, string value)
        {
            List<string> lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file, Encoding.UTF8)) : new List<string>();
            int start = lines.FindIndex(l => l.Trim().Equals("[" + section + "]", System.StringComparison.OrdinalIgnoreCase));
            if (start < 0)
            {
                lines.Add("[" + section + "]");
                start = lines.Count - 1;
            }
            int end = start + 1;
            while (end < lines.Count && !lines[end].Trim().StartsWith("["))
                end++;
            string entry = key + "=" + value;
            int found = lines.FindIndex(start + 1, end - start - 1, l => l.IndexOf('=') > 0 && l.Substring(0, l.IndexOf('=')).Trim().Equals(key, System.StringComparison.OrdinalIgnoreCase));
            if (found >= 0)
                lines[found] = entry;
            else
                lines.Insert(end, entry);
            File.WriteAllLines(file, lines.ToArray(), new UTF8Encoding(false));
        }
    }
}
