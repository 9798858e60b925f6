/*
 * Applies per-language layout and font settings from an XML resource file to WinForms controls.
 * The constructor picks a language-specific file under the given folder's Resources subfolder and
 * loads it once. After that, each lookup finds the node /Root/<form>/<component>/property and
 * reads its attributes. The comProperty methods call xmlRead, which refills the shared dic_ver
 * dictionary with nine attribute strings, then parse those strings into the passed control's font,
 * color, location, size and padding. The Get methods call xmlReadSub directly and return values
 * instead of setting them. Missing nodes or attributes come back as empty strings, and each method
 * decides which empty values it tolerates and which make a parse throw.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PDFConvert.WinForm
{
    /// <summary>
    /// Holds one loaded settings document and one language code for its lifetime. A new instance is
    /// needed to switch language, because the file is read only in the constructor.
    /// </summary>
    public class xmlHandle
    {
        /// <summary>
        /// Parsed settings file, loaded once in the constructor and queried by xmlReadSub on every
        /// call.
        /// </summary>
        XmlDocument doc;
        /// <summary>
        /// Full path of the chosen resource file; after the constructor it is only kept, not read
        /// again.
        /// </summary>
        string xmlPath;
        /// <summary>
        /// Scratch dictionary shared by all comProperty methods. Each xmlRead call clears and
        /// refills it, so its values describe only the control named in the most recent xmlRead
        /// call.
        /// </summary>
        Dictionary<string, string> dic_ver;
        /// <summary>
        /// Normalized language code used by the parameterless GetFont to pick a fallback font
        /// family.
        /// </summary>
        string strLan ;
        /// <summary>
        /// spath is the folder that contains Resources; it is joined with a backslash, so it should
        /// not end in one. A missing file makes doc.Load throw here, and a null language throws at
        /// ToLower.
        /// </summary>
        public xmlHandle(string language,string spath)
        {
            xmlPath = string.Empty;
            dic_ver = new Dictionary<string, string>();
            strLan = "zh-cn";
            // This raw value is overwritten in every switch branch, including the default, so
            // strLan always ends up as one of the four known codes.
            strLan = language;
            doc = new XmlDocument();
            // Matching is case-insensitive, so "EN-US" selects the en-us file. Any unlisted code,
            // such as "fr-fr", takes the default branch and loads the zh-cn file.
            switch (language.ToLower())
            {
                case "zh-cn":
                    strLan = "zh-cn";
                    xmlPath = spath + @"\Resources\xmlWinForm.zh-cn.xml";
                    break;

                case "zh-tw":
                    strLan = "zh-tw";
                    xmlPath = spath + @"\Resources\xmlWinForm.zh-tw.xml";
                    break;

                case "th-th":
                    strLan = "th-th";
                    xmlPath = spath + @"\Resources\xmlWinForm.th-th.xml";
                    break;

                case "en-us":
                    strLan = "en-us";
                    xmlPath = spath + @"\Resources\xmlWinForm.en-us.xml";
                    break;

                default:
                    strLan = "zh-cn";
                    xmlPath = spath + @"\Resources\xmlWinForm.zh-cn.xml";
                    break;
            }
            // Loading happens last, after xmlPath is chosen. Any read or XML parse error surfaces
            // from the constructor, so no half-built instance is returned.
            doc.Load(xmlPath);
        }

        /// <summary>
        /// Sets only the form's size. The lookup uses objForm.Name as the component, so the XML
        /// entry must be named after the form. Both Width and Height must be integers, because an
        /// empty or "auto" value makes int.Parse throw.
        /// </summary>
        public void comPropertyForm(string formName, System.Windows.Forms.Form objForm) 
        {
            xmlRead(formName, objForm.Name);
            objForm.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
        }

        /// <summary>
        /// Language-default font family, used whenever the family named in the XML cannot be
        /// created. th-th gets Tahoma. zh-cn gets its own family. zh-tw, en-us and every other code
        /// share one family. The FontFamily constructor throws if the chosen family is not
        /// installed, and no catch here stops that.
        /// </summary>
        public System.Drawing.FontFamily GetFont() 
        {
            System.Drawing.FontFamily fontFamyly;
            if (strLan == "zh-cn")
                fontFamyly = new System.Drawing.FontFamily("宋体");
            else if (strLan == "th-th")
                fontFamyly = new System.Drawing.FontFamily("Tahoma");
            else if (strLan == "zh-tw")
                fontFamyly = new System.Drawing.FontFamily("微軟正黑體");
            else if (strLan == "en-us")
                fontFamyly = new System.Drawing.FontFamily("微軟正黑體");
            else
                fontFamyly = new System.Drawing.FontFamily("微軟正黑體");
            return fontFamyly;
        }

        /// <summary>
        /// Reads the entry named after the button and sets font, color, location and size. Unlike
        /// the other controls, both Location values are required here: an empty X or Y makes
        /// int.Parse throw, and so does an empty FontSize.
        /// </summary>
        public void comPropertyButton(string formName, System.Windows.Forms.Button obj) 
        {
            xmlRead(formName, obj.Name);

            System.Drawing.FontFamily fontFamyly;
            // An empty or uninstalled FontFamyly value makes the FontFamily constructor throw; the
            // catch swaps in the language default so that a bad family name never stops the
            // layout.
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch 
            {
                fontFamyly = GetFont();
            }

            // Only "bold" in any letter case gives Bold; any other FontStyle text, including
            // empty, gives Regular.
            obj.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
            // ColorTranslator.FromHtml accepts forms like "#336699" or a named color such as
            // "Red".
            obj.ForeColor = System.Drawing.ColorTranslator.FromHtml(dic_ver["ForeColor"]);
            obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), int.Parse(dic_ver["Location.Y"]));
            // "auto" (any case) hands sizing to the control and leaves Height unread. Any other
            // value, for example Width="120" with Height="30", turns AutoSize off and sets a fixed
            // 120x30 size.
            if (dic_ver["Width"].ToLower() == "auto")
            {
                obj.AutoSize = true;
            }
            else
            {
                obj.AutoSize = false;
                obj.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
            }
        }

        /// <summary>
        /// Every bar in the array takes its font from the single entry "ucPicNavigationBar" under
        /// the form, not from each control's Name. An empty array reads the XML but changes
        /// nothing.
        /// </summary>
        public void comPropertyucPicNavigationBar(string formName, Ucontrol.ucPicNavigationBar[] obj ) 
        {
            xmlRead(formName, "ucPicNavigationBar");
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }
            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            for (int i = 0; i < obj.Length; i++)
            {
                Ucontrol.ucPicNavigationBar item = obj[i];
                // Each item gets its own Font instance built from the same family, size and style.
                item.menuFont =  new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
            }
        }

        /// <summary>
        /// All labels passed here share the one "LabelMenu" entry and get only a font; their color,
        /// location and size are left as they are.
        /// </summary>
        public void comPropertyTmenu(string formName, System.Windows.Forms.Label[] obj )
        {
            xmlRead(formName, "LabelMenu");
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }
            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            for (int i = 0; i < obj.Length; i++)
            {
                System.Windows.Forms.Label item = obj[i];
                item.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
            }
        }

        /// <summary>
        /// Sets ForeColor and two fonts, Font and ItemFont, from the entry named after the control.
        /// Both fonts use identical values but are separate instances. Location and size are not
        /// touched.
        /// </summary>
        public void comPropertyListView(string formName, Ucontrol.ucListViewPlus obj) 
        {
            xmlRead(formName, obj.Name);
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }
            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            obj.ForeColor = System.Drawing.ColorTranslator.FromHtml(dic_ver["ForeColor"]);
            obj.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
            obj.ItemFont = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
        }

        /// <summary>
        /// Sets location, size, padding, color and font for the radio button named by obj.Name.
        /// Empty location parts keep the control's current coordinates instead of failing.
        /// </summary>
        public void comPropertyRadioButton(string formName, System.Windows.Forms.RadioButton obj) 
        {
            xmlRead(formName, obj.Name);
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }
            // Four-way choice on which coordinates the XML supplies. With Location.X="10" and no
            // Y, the button moves to (10, current Y). The final branch assigns the current point
            // back, leaving the position unchanged.
            if (!string.IsNullOrEmpty(dic_ver["Location.X"]) && !string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), int.Parse(dic_ver["Location.Y"]));
            else if (!string.IsNullOrEmpty(dic_ver["Location.X"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), obj.Location.Y);
            else if (!string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(obj.Location.X, int.Parse(dic_ver["Location.Y"]));
            else
                obj.Location = new System.Drawing.Point(obj.Location.X, obj.Location.Y);

            // Unlike the button and the C-labels, "auto" here does not set AutoSize; the current
            // size is reassigned unchanged and the AutoSize flag keeps whatever value it had.
            if (dic_ver["Width"].ToLower() == "auto")
            {
                obj.Size = new System.Drawing.Size(obj.Size.Width, obj.Size.Height);
            }
            else
            {
                obj.AutoSize = false;
                obj.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
            }

            // Padding is a comma-separated list in left, top, right, bottom order. Missing
            // trailing values stay 0, so "5,3" gives Padding(5,3,0,0). Each part goes through
            // int.Parse, which tolerates surrounding spaces, and a fifth value overruns the
            // four-slot array and throws.
            if (dic_ver.ContainsKey("Padding") && !string.IsNullOrEmpty(dic_ver["Padding"]))
            {
                int[] padd = new int[4];
                string[] arrPadd = dic_ver["Padding"].Split(",".ToCharArray());
                for (int i = 0; i < arrPadd.Length; i++)
                {
                    padd[i] = int.Parse(arrPadd[i]);
                }
                obj.Padding = new System.Windows.Forms.Padding(padd[0], padd[1], padd[2], padd[3]);
            }
            obj.ForeColor = System.Drawing.ColorTranslator.FromHtml(dic_ver["ForeColor"]);
            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            obj.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
        }

        /// <summary>
        /// Same location and size rules as the radio button, then font and ForeColor; no padding is
        /// read. The entry is found by the text box's Name.
        /// </summary>
        public void comPropertyTextBox(string formName, System.Windows.Forms.TextBox obj) 
        {
            xmlRead(formName, obj.Name);
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }
            if (!string.IsNullOrEmpty(dic_ver["Location.X"]) && !string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), int.Parse(dic_ver["Location.Y"]));
            else if (!string.IsNullOrEmpty(dic_ver["Location.X"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), obj.Location.Y);
            else if (!string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(obj.Location.X, int.Parse(dic_ver["Location.Y"]));
            else
                obj.Location = new System.Drawing.Point(obj.Location.X, obj.Location.Y);

            // "auto" leaves both the size and the AutoSize flag as they are; a numeric Width needs
            // a numeric Height too.
            if (dic_ver["Width"].ToLower() == "auto")
            {
                obj.Size = new System.Drawing.Size(obj.Size.Width, obj.Size.Height);
            }
            else
            {
                obj.AutoSize = false;
                obj.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
            }
            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            obj.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
            obj.ForeColor = System.Drawing.ColorTranslator.FromHtml(dic_ver["ForeColor"]);
        }

        /// <summary>
        /// All labels passed here share the fixed "CLabel" entry, so one XML setting styles them
        /// all. Only size and font are applied; location and color are kept.
        /// </summary>
        public void comPropertyCLabel(string formName, System.Windows.Forms.Label obj )
        {
            xmlRead(formName, "CLabel");
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }
            if (dic_ver["Width"].ToLower() == "auto")
            {
                obj.AutoSize = true;
            }
            else
            {
                obj.AutoSize = false;
                obj.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
            }

            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            obj.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle); 
        }

        /// <summary>
        /// Same as comPropertyCLabel, but reads the separate "CLabelR" entry, so a second group of
        /// labels can be styled apart from the first.
        /// </summary>
        public void comPropertyCLabelR(string formName, System.Windows.Forms.Label obj) 
        {
            xmlRead(formName, "CLabelR");
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }
            if (dic_ver["Width"].ToLower() == "auto")
            {
                obj.AutoSize = true;
            }
            else
            {
                obj.AutoSize = false;
                obj.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
            }

            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            obj.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
        }

        /// <summary>
        /// Link labels share the fixed "CLinkLabel" entry; "auto" Width turns AutoSize on, and any
        /// other Width fixes the size.
        /// </summary>
        public void comPropertyCLinkLabel(string formName, System.Windows.Forms.LinkLabel obj) 
        {
            xmlRead(formName, "CLinkLabel");
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }
            if (dic_ver["Width"].ToLower() == "auto")
            {
                obj.AutoSize = true;
            }
            else
            {
                obj.AutoSize = false;
                obj.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
            }
            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            obj.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
        }

        /// <summary>
        /// The strip's own font is set, then each entry in obj.Items gets a separate Font with the
        /// same values. Only the strip's direct items are visited; submenu items of a dropdown are
        /// not walked.
        /// </summary>
        public void comPropertyMenuStrip(string formName, System.Windows.Forms.ContextMenuStrip obj) 
        {
            xmlRead(formName, "MenuStrip");
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }

            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;

            obj.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
            foreach (System.Windows.Forms.ToolStripItem menuItem in obj.Items)
            {
                menuItem.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
            }
        }

        /// <summary>
        /// Despite the name, it styles a ucTextBoxBorder found by its Name: font, color, location,
        /// size and padding.
        /// </summary>
        public void comPropertyUcTextBoxListView(string formName, Ucontrol.ucTextBoxBorder obj) 
        {
            xmlRead(formName, obj.Name);
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }
            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            obj.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
            obj.ForeColor = System.Drawing.ColorTranslator.FromHtml(dic_ver["ForeColor"]);

            // No closing else: when both location parts are empty, Location is not assigned at
            // all.
            if (!string.IsNullOrEmpty(dic_ver["Location.X"]) && !string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), int.Parse(dic_ver["Location.Y"]));
            else if (!string.IsNullOrEmpty(dic_ver["Location.X"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), obj.Location.Y);
            else if (!string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(obj.Location.X, int.Parse(dic_ver["Location.Y"]));
            // Here "auto" does turn AutoSize on, unlike the plain TextBox path, which leaves the
            // flag alone.
            if (dic_ver["Width"].ToLower() == "auto")
            {
                obj.AutoSize = true;
            }
            else
            {
                obj.AutoSize = false;
                obj.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
            } 
            // Same left, top, right, bottom parsing as the radio button: missing values stay 0,
            // and more than four throw.
            if (dic_ver.ContainsKey("Padding") && !string.IsNullOrEmpty(dic_ver["Padding"]))
            {
                int[] padd = new int[4];
                string[] arrPadd = dic_ver["Padding"].Split(",".ToCharArray());
                for (int i = 0; i < arrPadd.Length; i++)
                {
                    padd[i] = int.Parse(arrPadd[i]);
                }
                obj.Padding = new System.Windows.Forms.Padding(padd[0], padd[1], padd[2], padd[3]);
            }

           

        }

        /// <summary>
        /// Panels get only size and location, and no font or color. Size is applied before
        /// location.
        /// </summary>
        public void comPropertyPanel(string formName, System.Windows.Forms.Panel obj) 
        {
            
            xmlRead(formName, obj.Name);

            // "auto" leaves the panel's current size and AutoSize flag as they are.
            if (dic_ver["Width"].ToLower() == "auto")
            {

                obj.Size = new System.Drawing.Size(obj.Size.Width, obj.Size.Height);
            }
            else
            {
                obj.AutoSize = false;
                obj.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
            }
            if (!string.IsNullOrEmpty(dic_ver["Location.X"]) && !string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), int.Parse(dic_ver["Location.Y"]));
            else if (!string.IsNullOrEmpty(dic_ver["Location.X"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), obj.Location.Y);
            else if (!string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(obj.Location.X, int.Parse(dic_ver["Location.Y"]));
            else
                obj.Location = new System.Drawing.Point(obj.Location.X, obj.Location.Y);
        }

        /// <summary>
        /// Builds a Font for callers that draw text themselves instead of styling a control. An
        /// empty FontSize defaults to 10, so FontSize="" gives 10pt and FontSize="12" gives 12pt.
        /// An empty FontStyle gives Regular.
        /// </summary>
        public System.Drawing.Font GetFont(string formname, string controlname) 
        {
            string[] arrS = xmlReadSub(formname, controlname, new string[] { "FontFamyly", "FontSize", "FontStyle" });

            System.Drawing.Font f = null;
            try
            {
                // The Font constructor is given the family name as a string; if it throws, the
                // catch retries once with the language-default family.
                f = new System.Drawing.Font(arrS[0], float.Parse(string.IsNullOrEmpty(arrS[1]) ? "10" : arrS[1]), arrS[2].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);

            }
            catch 
            {
                // The size is parsed again in this retry, so a non-numeric FontSize throws out of
                // the catch to the caller.
                f = new System.Drawing.Font(GetFont(), float.Parse(string.IsNullOrEmpty(arrS[1]) ? "10" : arrS[1]), arrS[2].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
            }
            return f;
        }

        /// <summary>
        /// An empty or missing ForeColor falls back to "#000000", which is black.
        /// </summary>
        public System.Drawing.Color GetColor(string formname, string controlname) 
        {
            string[] arrS = xmlReadSub(formname, controlname, new string[] { "ForeColor" });
            return System.Drawing.ColorTranslator.FromHtml(string.IsNullOrEmpty(arrS[0]) ? "#000000" : arrS[0]);
        }

        /// <summary>
        /// Both coordinates must be present to be used. If either is empty, the result is (0,0),
        /// not a partial point, so Location.X="15" alone still gives (0,0).
        /// </summary>
        public System.Drawing.PointF GetPoint(string formname, string controlname) 
        {
            string[] arrS = xmlReadSub(formname, controlname, new string[] { "Location.X", "Location.Y" });

            if (!string.IsNullOrEmpty(arrS[0]) && !string.IsNullOrEmpty(arrS[1]))
            {
                // Parsed as float rather than int, so fractional positions such as "12.5" are
                // accepted for drawing.
                return new System.Drawing.PointF(float.Parse(arrS[0]), float.Parse(arrS[1]));
            }
            else
            {
                return new System.Drawing.PointF(0, 0);
            }
        }

        /// <summary>
        /// Empty values come back as 0 through the out parameters. Non-numeric text, including
        /// "auto", makes int.Parse throw, unlike the comProperty methods, which treat "auto"
        /// specially.
        /// </summary>
        public void GetWidthHeight(string formname, string controlname, out int intW, out int intH) 
        {
            string[] arrS = xmlReadSub(formname, controlname, new string[] { "Width", "Height" });
            intW = 0;
            intH = 0;
            if (!string.IsNullOrEmpty(arrS[0]))
            {
                intW = int.Parse(arrS[0]);
            }

            if (!string.IsNullOrEmpty(arrS[1]))
            {
                intH = int.Parse(arrS[1]);
            }
        }

        /// <summary>
        /// Labels styled by their own Name, unlike comPropertyCLabel: font, color, location, size
        /// and padding.
        /// </summary>
        public void comPropertyLabel(string formName, System.Windows.Forms.Label obj )
        {
            xmlRead(formName, obj.Name);
            System.Drawing.FontFamily fontFamyly;
            try
            {
                fontFamyly = new System.Drawing.FontFamily(dic_ver["FontFamyly"]);
            }
            catch
            {
                fontFamyly = GetFont();
            }
            System.Drawing.FontStyle fonUIStyle = dic_ver["FontStyle"].ToLower() == "bold" ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            obj.Font = new System.Drawing.Font(fontFamyly, float.Parse(dic_ver["FontSize"]), fonUIStyle);
            obj.ForeColor = System.Drawing.ColorTranslator.FromHtml(dic_ver["ForeColor"]);

            if (!string.IsNullOrEmpty(dic_ver["Location.X"]) && !string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), int.Parse(dic_ver["Location.Y"]));
            else if (!string.IsNullOrEmpty(dic_ver["Location.X"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), obj.Location.Y);
            else if (!string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(obj.Location.X, int.Parse(dic_ver["Location.Y"]));
            else
                obj.Location = new System.Drawing.Point(obj.Location.X, obj.Location.Y);

            // "auto" keeps the current size without turning AutoSize on.
            if (dic_ver["Width"].ToLower() == "auto")
            {
                obj.Size = new System.Drawing.Size(obj.Size.Width, obj.Size.Height);
            }
            else
            {
                obj.AutoSize = false;
                obj.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
            }

            // No ContainsKey test is needed here, because xmlRead always adds a Padding key, even
            // when its value is empty.
            if (!string.IsNullOrEmpty(dic_ver["Padding"]))
            {
                int[] padd = new int[4];
                string[] arrPadd = dic_ver["Padding"].Split(",".ToCharArray());
                for (int i = 0; i < arrPadd.Length; i++)
                {
                    padd[i] = int.Parse(arrPadd[i]);
                }
                obj.Padding = new System.Windows.Forms.Padding(padd[0], padd[1], padd[2], padd[3]);
            }          
        }

        /// <summary>
        /// Picture boxes get only location and size; no font, color or padding is read.
        /// </summary>
        public void comPropertyPictureBox(string formName, System.Windows.Forms.PictureBox obj) 
        {
            xmlRead(formName, obj.Name);
  

            if (!string.IsNullOrEmpty(dic_ver["Location.X"]) && !string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), int.Parse(dic_ver["Location.Y"]));
            else if (!string.IsNullOrEmpty(dic_ver["Location.X"]))
                obj.Location = new System.Drawing.Point(int.Parse(dic_ver["Location.X"]), obj.Location.Y);
            else if (!string.IsNullOrEmpty(dic_ver["Location.Y"]))
                obj.Location = new System.Drawing.Point(obj.Location.X, int.Parse(dic_ver["Location.Y"]));
            else
                obj.Location = new System.Drawing.Point(obj.Location.X, obj.Location.Y);

            if (dic_ver["Width"].ToLower() == "auto")
            {
                obj.Size = new System.Drawing.Size(obj.Size.Width, obj.Size.Height);
            }
            else
            {
                obj.AutoSize = false;
                obj.Size = new System.Drawing.Size(int.Parse(dic_ver["Width"]), int.Parse(dic_ver["Height"]));
            }          
        }
                
        /// <summary>
        /// Must run before a comProperty method reads dic_ver. It clears the shared dictionary
        /// first, so values from an earlier control never leak into this one. Add would throw on
        /// the duplicate keys without the Clear.
        /// </summary>
        private void xmlRead(string positionName, string componentName)
        {
            dic_ver.Clear();
            // The order of these nine names fixes the arrS indexes used just below; moving one
            // name means moving its Add line too.
            string[] arrS = xmlReadSub(positionName, componentName, new string[] { "Location.X", "Location.Y", "Width", "Height", "FontFamyly", "FontSize", "FontStyle", "ForeColor", "Padding" });
            dic_ver.Add("Location.X", arrS[0]);
            dic_ver.Add("Location.Y", arrS[1]);
            dic_ver.Add("Width", arrS[2]);
            dic_ver.Add("Height", arrS[3]);
            dic_ver.Add("FontFamyly", arrS[4]);
            dic_ver.Add("FontSize", arrS[5]);
            dic_ver.Add("FontStyle", arrS[6]);
            dic_ver.Add("ForeColor", arrS[7]);
            dic_ver.Add("Padding", arrS[8]);
        }

        /// <summary>
        /// Builds the XPath /Root/&lt;position&gt;/&lt;component&gt;/property from the two names,
        /// so both must be valid XML element names; a space or slash changes or breaks the path. It
        /// returns one string per requested attribute name, in the same order.
        /// </summary>
        private string[] xmlReadSub(string positionName, string componentName, string[] nodeName)
        {
            XmlNode thisNode = doc.SelectSingleNode("/Root/" + positionName + "/" + componentName + "/property");
            string[] arrStr = null;

            if (thisNode != null)//判断节点是否为空
            {
                arrStr = new string[nodeName.Length];
                for (int i = 0; i < nodeName.Length; i++)
                {
                    try
                    {
                        // An absent attribute makes the indexer return null, so .Value throws; the
                        // catch turns that into an empty string for just that slot.
                        arrStr[i] = thisNode.Attributes[nodeName[i]].Value;
                    }
                    catch
                    {
                        arrStr[i] = "";
                    }
                }
            }
            else 
            {
                // With no matching node, the result is nine empty strings whatever nodeName holds.
                // Nine covers xmlRead's list, the longest request, so callers that ask for fewer
                // names index only a prefix and stay in range.
                arrStr = new string[] { "", "", "", "", "", "","","",""};
            }
            return arrStr;
        }

    }
}
