/*
 * Starts the converter and lets only one copy run at a time. Main records the first command-line
 * path in system.ini and picks one of four UI languages. It then sets the window titles from the
 * language pack and calls RunForm, which takes a process-wide mutex. The first copy checks
 * registration, and on a first run without admin rights it relaunches itself elevated; otherwise
 * it shows the main form. A later copy passes its path to the running window through WM_COPYDATA,
 * or shows a warning, then exits.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Text.RegularExpressions;
using System.Security.Principal;
using System.Text;
using System.Globalization;
using PDFConvert.bllBase;

namespace PDFConvert.WinForm
{
    public static class Program
    {
        public static string httpVersionCurrent = " 3.0.0";
        public static string httpVersionNew = string.Empty;
        public static string httpMachineCode = string.Empty;
        public static string setupName = "PDFConverter";
        /// <summary>
        /// Replaced in Main by the language pack value when that value is not empty, or by the
        /// fixed English title when it is.
        /// </summary>
        public static string mainTitle = "极速PDF转换器Ver3.0";
        /// <summary>
        /// Replaced only when the language pack title ends in a version token; otherwise it keeps
        /// this text.
        /// </summary>
        public static string mainTitleShort = "极速PDF转换器";
        public static string progTitle = string.Empty;
        public static string iniLanguage = string.Empty;
        /// <summary>
        /// Set in RunForm from the registration check, and only by the copy that owns the mutex.
        /// </summary>
        public static bool appIsReg = false;
        /// <summary>
        /// Set to true only when the "run first" entry is empty or "True"; nothing shown sets it
        /// back to false.
        /// </summary>
        public static bool apprunFirst = false;
        public static string osVersion;
        /// <summary>
        /// Sequential layout keeps the field order of the Win32 COPYDATASTRUCT. With the ANSI
        /// charset, lpData is marshalled as a pointer to a null-terminated ANSI string that lives
        /// only for the duration of the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
        /// <summary>
        /// The struct is passed by ref, so the marshaller builds an unmanaged copy and passes its
        /// address as lParam.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);
        /// <summary>
        /// The handle comes back as an int, and 0 means no window matched.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// The argument is written to system.ini before the single-instance check, so a second copy
        /// also adds its path under "setup" before it hands off and exits. iniLanguage must be set
        /// here before RunForm, because the second-copy messages are loaded with it.
        /// </summary>
        static internal void Main(string[] args)
        {
            string inFileName_Mouse = "";
            if (args.Length != 0)
            {
                // Only args[0] is recorded. It is appended to the "setup" entry with "|" as
                // separator, e.g. "a.pdf" plus "b.docx" gives "a.pdf|b.docx".
                string inFilePath = PDFConvert.bllBase.ini_config.read_ini("setup", ".\\system.ini");
                if (string.IsNullOrEmpty(inFilePath))
                {
                    inFilePath = args[0];
                }
                else
                {
                    inFilePath = inFilePath + "|" + args[0];
                }
                PDFConvert.bllBase.ini_config objIni = new PDFConvert.bllBase.ini_config("\\system.ini");
                objIni.write_ini("setup", inFilePath, ".\\system.ini");//save

                // An empty value tells RunForm that there is no path to forward to the running
                // copy.
                inFileName_Mouse = args[0];
            }
            // These two calls must come before any form is created, because they set the look and
            // text rendering for every window of the process.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The language comes from system.ini first. An empty entry falls back to the current
            // culture, then the installed UI culture.
            iniLanguage = PDFConvert.bllBase.ini_config.read_ini("language", ".\\system.ini").ToLower();
            if (string.IsNullOrEmpty(iniLanguage))
            {
                // The invariant culture has an empty Name, which is the case the next check falls
                // back from.
                string cultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name.ToLower();
                if (string.IsNullOrEmpty(cultureName) || string.Equals(cultureName, ""))
                {
                    cultureName = CultureInfo.InstalledUICulture.Name.ToLower();
                }
                // Only four languages are used, e.g. "zh-CN" gives "zh-cn", "zh-HK" gives "zh-tw",
                // and anything unmatched gives "en-us".
                if (cultureName.StartsWith("zh-cn"))//chinese
                {
                    cultureName = "zh-cn";
                }
                else if (cultureName.StartsWith("ja-jp") || (cultureName.Length >= 2 && cultureName.Substring(2) == "ja-jp"))
                {
                    cultureName = "ja-jp";
                }
                else if (cultureName.StartsWith("zh-tw") || cultureName.StartsWith("zh-hk"))
                {
                    cultureName = "zh-tw";
                }
                else if (string.IsNullOrEmpty(cultureName) || string.Equals(cultureName, ""))
                {
                    cultureName = "en-us";
                }
                else
                {
                    cultureName = "en-us";
                }
                // Every branch above already yields one of the four lower-case names, e.g. "de-de"
                // falls through to "en-us".
                iniLanguage = cultureName.ToLower();
            }
            else
            {
                // The value was lowered when read, so "ZH-HK" in the file also becomes "zh-tw",
                // and any other name, e.g. "fr-fr", becomes "en-us".
                if (iniLanguage == "ja-jp")
                {
                    iniLanguage = "ja-jp";
                }
                else if (iniLanguage == "zh-hk")
                {
                    iniLanguage = "zh-tw";
                }
                if (iniLanguage != "zh-tw" && iniLanguage != "ja-jp" && iniLanguage != "zh-cn" && iniLanguage != "en-us")
                {
                    iniLanguage = "en-us";
                }
            }

            // Each language reads its own "LP_" key. An empty result leaves the fixed English
            // title below.
            IniFile myIniFile = new IniFile(Application.StartupPath + "\\LanguagePacksGet.ini");
            string progInfoValue = string.Empty;
            if (iniLanguage == "en-us")
            {
                progInfoValue = myIniFile.IniReadValue("LanguagePacks", "LP_en-us", "", ".\\LanguagePacksGet.ini", 1024);
            }
            else if (iniLanguage == "zh-cn")
            {
                progInfoValue = myIniFile.IniReadValue("LanguagePacks", "LP_zh-cn", "", ".\\LanguagePacksGet.ini", 1024);
            }
            else if (iniLanguage == "zh-tw")
            {
                progInfoValue = myIniFile.IniReadValue("LanguagePacks", "LP_zh-tw", "", ".\\LanguagePacksGet.ini", 1024);
            }
            else if (iniLanguage == "ja-jp")
            {
                progInfoValue = myIniFile.IniReadValue("LanguagePacks", "LP_ja-jp", "", ".\\LanguagePacksGet.ini", 1024);
            }
            else
            {
                progInfoValue = "";
            }
            if (!string.IsNullOrEmpty(progInfoValue))
            {
                // The title is taken from what Version.appReg returns for the raw pack value, not
                // from the raw value itself.
                progInfoValue = PDFConvert.bllBase.Version.appReg(progInfoValue);
                mainTitle = progInfoValue;

                // The token must follow a whitespace character and end the string. The dots are
                // unescaped and match any character, e.g. "Converter v3.0.1" gives mainTitleShort
                // "v3.0.1".
                Match m = Regex.Match(progInfoValue, @"\s(?<Result>v\d*.\d*.\d*)$");
                if (m.Success)
                {
                    mainTitleShort = m.Result("${Result}");
                }
            }
            else
            {
                // mainTitleShort keeps its initial value in this case.
                mainTitle = "Calvelia PDF Converter v3.0";
            }

            // Called last, so every static value above is set before any form or message uses it.
            RunForm(inFileName_Mouse);
        }

        /// <summary>
        /// The mutex decides the path. The owning copy shows the main form or relaunches itself
        /// elevated. A copy that does not own it forwards inFileName_Mouse to the running window,
        /// or shows a warning, and then exits the process.
        /// </summary>
        private static void RunForm(string inFileName_Mouse)
        {
            bool createdNew;
            string exeName = Process.GetCurrentProcess().ProcessName;
            // The mutex is named after the process and owned from creation. When createdNew is
            // false another copy already holds it.
            Mutex newMutex = new Mutex(true, Process.GetCurrentProcess().ProcessName, out createdNew);
            if (createdNew)
            {
                // Only the owning copy runs the registration check; a second copy never sets
                // appIsReg.
                PDFConvert.bllBase.reg myReg = new PDFConvert.bllBase.reg();
                if (myReg.Is_Reg())
                {
                    appIsReg = true;
                }
                else
                {
                    appIsReg = false;
                }
                // The entry is compared with "True" as text, so any other value, e.g. "False",
                // skips the administrator check.
                string iniRunFirst = PDFConvert.bllBase.ini_config.read_ini("run first", ".\\system.ini");
                // A missing "run first" entry counts as a first run.
                if (string.IsNullOrEmpty(iniRunFirst) || iniRunFirst == "True")
                {
                    apprunFirst = true;                    

                    WindowsIdentity identity = WindowsIdentity.GetCurrent();
                    WindowsPrincipal principal = new WindowsPrincipal(identity);
                    // The main form opens in this process only when the user is already in the
                    // Administrators role.
                    bool isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
                    if (isAdmin)
                    {
                        // directly run program
                        Application.Run(new frmMainInfo());
                    }
                    else
                    {
                        // run as system administrator
                        ProcessStartInfo processStartInfo = new ProcessStartInfo();

                        processStartInfo.UseShellExecute = true;
                        // The elevated copy is given this process's current directory, where the
                        // relative ".\\system.ini" paths are resolved.
                        processStartInfo.WorkingDirectory = Environment.CurrentDirectory;

                        processStartInfo.FileName = Application.ExecutablePath;
                        // With UseShellExecute on, the "runas" verb raises the elevation prompt.
                        // The new process gets no arguments; the shell-passed path was only
                        // recorded under "setup" in Main.
                        processStartInfo.Verb = "runas";

                        try
                        {
                            Process.Start(processStartInfo);
                        }
                        catch
                        {
                            // Declining the elevation prompt makes Process.Start throw, so this
                            // copy ends without showing any window.
                            return;
                        }
                        // After a successful start this copy shows no form. It leaves the branch,
                        // reaches the mutex release below and returns.
                        Application.Exit();
                    }

                }
                else
                {
                    // Later runs open the main form without checking for administrator rights.
                    Application.Run(new frmMainInfo());
                }
                // The mutex is released only after the message loop ends, so it is held for the
                // whole session.
                try
                {
                    // ReleaseMutex throws when the calling thread does not own the mutex, and the
                    // empty catch swallows that so startup ends quietly.
                    newMutex.ReleaseMutex();
                }
                catch
                {

                }
            }
            else
            {
                // These texts come from the language files for the language chosen in Main.
                string iniInfoValue = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, "Main", "Prompt");
                string iniWarningValue = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, "Main", "ProgRunning");
                // Without a forwarded path, the user is only told that the program is already
                // running.
                if (string.IsNullOrEmpty(inFileName_Mouse))
                {
                    MessageBox.Show(iniWarningValue, iniInfoValue, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    try
                    {
                        // The title read from "appname" is lowered before the search, so the
                        // running window's title must match this lower-case text.
                        string appName = PDFConvert.bllBase.ini_config.read_ini("appname", ".\\system.ini").ToLower();
                        // The receiving window is found by its title, taken from "appname" in
                        // lower case. A null class name matches any class, and 0 means no window
                        // was found.
                        int windowHandle = Program.FindWindow(null, appName);
                        if (windowHandle != 0)
                        {
                            // Encoding.Default is the system ANSI code page, which matches the
                            // CharSet.Ansi marshalling of lpData.
                            byte[] bytes = System.Text.Encoding.Default.GetBytes(inFileName_Mouse);

                            // The struct is declared without new, so all three fields are assigned
                            // below; C# requires that before it can be passed by ref.
                            Program.COPYDATASTRUCT cds;
                            // The receiver gets 100 in dwData for this message.
                            cds.dwData = (IntPtr)100;
                            cds.lpData = inFileName_Mouse;
                            // Adds one byte for the terminating null that the LPStr marshalling
                            // writes, e.g. "a.pdf" gives 5 + 1 = 6.
                            cds.cbData = bytes.Length + 1;
                            // 0x004A is WM_COPYDATA. SendMessage blocks until the other window has
                            // handled it, and the data is valid only during that call.
                            Program.SendMessage(windowHandle, 0x004A, 0, ref cds);
                        }
                    }
                    catch
                    {

                    }
                }
                // The second copy always exits with code 1, whether or not the path was delivered.
                Environment.Exit(1);
            }
        }
    }
}
