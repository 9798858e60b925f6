/*
 * Builds a small dialog offering a full-version upgrade or a cancel choice, with a custom close
 * button and a title, text lines and icon. The constructor picks a language name, creates the
 * designer controls, applies per-language control properties through xmlHandle and loads button
 * images from the startup folder's images directory. SetLanguage then fills texts from the
 * language store and sets the first close-button image. The close paths set DialogResult before
 * closing. A confirm click opens a purchase page but leaves the dialog open.
 */
using System;
using System.Net;
using System.Drawing;
using System.Windows.Forms;

namespace PDFConvert.WinForm
{
    public partial class frmRegMerge : PDFConvert.bllSkinForm.SkinChild
    {
        /// <summary>
        /// Language name used both as a folder name under Language and as the key passed to every
        /// Language_Load call.
        /// </summary>
        private string iniLanguage = string.Empty;
        private string languagePath = string.Empty;
        private string pathicon = string.Empty;
        private PDFConvert.bllBase.ini_config ini = new PDFConvert.bllBase.ini_config("\\bin\\config.ini");   

        public frmRegMerge()
        {
            iniLanguage = Program.iniLanguage;
            // With no language in Program.iniLanguage, the installed UI culture name is used
            // instead, e.g. "zh-CN" gives StartupPath\Language\zh-CN\ as languagePath.
            if (string.IsNullOrEmpty(iniLanguage))
            {
                iniLanguage = System.Globalization.CultureInfo.InstalledUICulture.Name;
            }
            // Must run before the xmlHandle calls below, because they receive the controls this
            // creates.
            InitializeComponent();

            languagePath = Application.StartupPath + "\\Language\\" + iniLanguage + "\\";
            PDFConvert.WinForm.xmlHandle xmlhandle = new PDFConvert.WinForm.xmlHandle(iniLanguage, languagePath);
            xmlhandle.comPropertyForm(this.Name, this);

            xmlhandle.comPropertyPictureBox(this.Name, pbShow1);

            xmlhandle.comPropertyLabel(this.Name, lblConfirm);
            xmlhandle.comPropertyLabel(this.Name, lblOver);

            // Must be set before SetLanguage runs, because SetLanguage loads the close image from
            // this folder.
            pathicon = System.Windows.Forms.Application.StartupPath + "/images";
            lblOver.Image = Image.FromFile(pathicon + "/但留下.png");
            lblConfirm.Image = Image.FromFile(pathicon + "/确认升级.png");
            // The program title is assigned first, so the language properties applied on the next
            // lines can override it.
            this.uctlTitle.Text = Program.mainTitle;
            xmlhandle.comPropertyLabel(this.Name, uctlTitle);
            xmlhandle.comPropertyLabel(this.Name, uctlContent1);
            xmlhandle.comPropertyLabel(this.Name, uctlContent2);

            this.SetLanguage();
            this.Text = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "frmRegMerge");
        }

        private void frmRegMerge_KeyDown(object sender, KeyEventArgs e)
        {
            // Esc closes with Cancel. Enter and Space close with OK.
            if (e.KeyValue == (int)Keys.Escape)
            {
                lblConfirm.BackColor = ColorTranslator.FromHtml("#2477FE");
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            if ((e.KeyValue == (int)Keys.Enter) || (e.KeyValue == (int)Keys.Space))
            {
                lblConfirm.BackColor = ColorTranslator.FromHtml("#2477FE");
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        #region 函数
        /// <summary>
        /// 函数:多语言设置
        /// </summary>
        private void SetLanguage()
        {
            this.Text = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "frmRegMerge");
            uctlContent1.Text = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "uctlContent1");
            uctlContent2.Text = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "uctlContent2");
            lblConfirm.Text= PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblConfirm");
            lblOver.Text= PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblOver");

            // Pins the close button near the top right: with a Width of 360, Left becomes 340.
            pbClose.Top = 2;
            pbClose.Left = this.Width - 20;

            // This first image must exist before any pointer event, because the close-button
            // handlers dispose the current BackgroundImage before replacing it.
            pbClose.BackgroundImage = Image.FromFile(pathicon + "/关闭.png");
        }
        #endregion

        #region 关闭
        private void pbClose_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a left click closes; the result is Cancel.
            if (e.Button==System.Windows.Forms.MouseButtons.Left)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        private void pbClose_MouseEnter(object sender, EventArgs e)
        {
            // Disposing the old image releases the file that Image.FromFile keeps open, so
            // repeated hovering does not pile up open images.
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = Image.FromFile(pathicon + "/关闭X.png");
        }

        private void pbClose_MouseLeave(object sender, EventArgs e)
        {
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = Image.FromFile(pathicon + "/关闭.png");
        }

        private void pbClose_MouseDown(object sender, MouseEventArgs e)
        {
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = Image.FromFile(pathicon + "/关闭S.png");
        }
        #endregion
        #region lblOver事件
        private void lblOver_MouseClick(object sender, MouseEventArgs e)
        {
            // Left click sets the OK result and closes; lblConfirm is first reset to its resting
            // blue.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                lblConfirm.BackColor = ColorTranslator.FromHtml("#2477FE");
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void lblOver_MouseEnter(object sender, EventArgs e)
        {
            // Enter, leave and press each set their own shade of orange on this label.
            this.lblOver.BackColor = ColorTranslator.FromHtml("#FDA126");
        }

        private void lblOver_MouseLeave(object sender, EventArgs e)
        {
            this.lblOver.BackColor = ColorTranslator.FromHtml("#FD990F");
        }

        private void lblOver_MouseDown(object sender, MouseEventArgs e)
        {
            this.lblOver.BackColor = ColorTranslator.FromHtml("#FD810F");
        }
        #endregion
        private void lblConfirm_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The dialog stays open after the page is launched; only lblOver's colour changes
                // here.
                lblOver.BackColor = ColorTranslator.FromHtml("#FD810F");
                // 升级
                try
                {
                    // Each query value is URL-encoded so spaces or ampersands in the version,
                    // setup name or machine code cannot break the query string. If starting the
                    // URL through its default handler throws, the catch launches IExplore.exe with
                    // the same address.
                    System.Diagnostics.Process.Start("http://www.vendor.example/buy.aspx?Cpu=" + WebUtility.UrlEncode(Program.httpVersionCurrent) + "&Type=" + WebUtility.UrlEncode(Program.setupName) + "&mc=" + WebUtility.UrlEncode(Program.httpMachineCode));
                }
                catch
                {
                    System.Diagnostics.Process.Start("IExplore.exe", "http://www.vendor.example/buy.aspx?Cpu=" + WebUtility.UrlEncode(Program.httpVersionCurrent) + "&Type=" + WebUtility.UrlEncode(Program.setupName) + "&mc=" + WebUtility.UrlEncode(Program.httpMachineCode));
                }
            }
        }
        /// <summary>
        /// Hover gives a lighter blue; leaving restores #2477FE, the same resting colour the
        /// designer sets (36, 119, 254).
        /// </summary>
        private void lblConfirm_MouseEnter(object sender, EventArgs e)
        {
            this.lblConfirm.BackColor = ColorTranslator.FromHtml("#3F85FF");
        }

        private void lblConfirm_MouseLeave(object sender, EventArgs e)
        {
            this.lblConfirm.BackColor = ColorTranslator.FromHtml("#2477FE");
        }

        private void lblConfirm_MouseDown(object sender, MouseEventArgs e)
        {
            this.lblConfirm.BackColor = ColorTranslator.FromHtml("#237CFD");
        }
    }
}
