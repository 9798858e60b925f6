using System.Collections.Specialized;
using System.Net;

namespace PDFConvert.bllBase
{
    public static class Version
    {
        /// <summary>
        /// The title, marked when the copy is not registered.
        /// </summary>
        public static string appReg(string title)
        {
            if (new reg().Is_Reg())
                return title;
            return title + " " + GetINI.Language_Load(PDFConvert.WinForm.Program.iniLanguage, "Main", "Unregistered");
        }

        /// <summary>
        /// Posts the three name/value pairs as a form; the answer and any failure are ignored.
        /// </summary>
        public static void Post(string url, string name1, string value1, string name2, string value2, string name3, string value3)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.UploadValues(url, new NameValueCollection { { name1, value1 }, { name2, value2 }, { name3, value3 } });
                }
            }
            catch
            {
            }
        }

        public static string GetParamName(string name)
        {
            return name;
        }
    }

    public static class Encrypt
    {
        public static string appProgName = PDFConvert.WinForm.Program.setupName;
    }

    public static class pub
    {
        /// <summary>
        /// The settings file and the folder of the dialogs' icons.
        /// </summary>
        public static string appAppConf = "system.ini";
        public static string iconPath = "images";
    }

    public static class pubMethod
    {
        /// <summary>
        /// The first n characters of s, or s when it is shorter.
        /// </summary>
        public static string GetFirstString(string s, int n)
        {
            return s.Length > n ? s.Substring(0, n) : s;
        }
    }
}
