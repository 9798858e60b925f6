/*
 * Runs the registration dialog: it shows the machine code from Program.httpMachineCode, accepts a
 * registration code, and checks it against the code that reg derives from that machine code. The
 * constructor localises every control through xmlHandle and GetINI.Language_Load, keyed by the
 * form's Name, and loads its images from the images folder under the startup directory. Enter in
 * the code box and a left click on the register label both lead to registerCodeEnter. On a match
 * it stores the code, reports the result through Version.Post, rebuilds Program.mainTitle from
 * setup.ini and refreshes the owning frmMainInfo. The close button and the trial label both end
 * the dialog with Cancel.
 */
using System;
using System.Windows.Forms;
using PDFConvert.bllBase;
using PDFConvert.bllConvert;
using System.Runtime.InteropServices;
using System.Text;
using PDFConvert.WinForm;

namespace PDFConvert.WinForm
{
    /// <summary>
    /// Modal dialog whose DialogResult tells the caller the outcome: OK once a matching code has
    /// been entered (even when storing it failed), Cancel when closed or when the trial label is
    /// clicked.
    /// </summary>
    public class frmRegDlg : PDFConvert.bllSkinForm.SkinChild
    {
        #region 参数传递
        //语言设置
        private string iniLanguage = string.Empty;
        /// <summary>
        /// Built as StartupPath\Language\&lt;culture&gt;\ and handed to xmlHandle with iniLanguage.
        /// </summary>
        private string languagePath = string.Empty;
        //图标路径
        private string pathicon = string.Empty;
        #endregion

        #region 控件声明
        /// <summary>
        /// Container released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtRegCode;
        private System.Windows.Forms.TextBox txtMachineCode;
        private System.Windows.Forms.PictureBox pbClose;
        private PDFConvert.WinForm.Ucontrol.ucTransparentLabel uctlTitle;
        private PDFConvert.WinForm.Ucontrol.ucBorderLabel lblBuy;
        private PDFConvert.WinForm.Ucontrol.ucBorderLabel lblRegCodeGet;
        private PDFConvert.WinForm.Ucontrol.ucBorderLabel lblTrial;
        private System.Windows.Forms.PictureBox pbShow3;
        private System.Windows.Forms.PictureBox pbShow1;
        private System.Windows.Forms.PictureBox pbShow2;
        private System.Windows.Forms.Panel pnlMachineCode;
        private System.Windows.Forms.Label lblMachineCode;
        private System.Windows.Forms.Panel pnlRegCode;
        private System.Windows.Forms.Label lblRegCode;
        private System.Windows.Forms.PictureBox picCopy;
        private PDFConvert.WinForm.Ucontrol.ucTransparentLabel uctlContent;
        #endregion

        /// <summary>
        /// Win32 INI reader: copies the value of keyName in section segName of fileName into
        /// buffer, up to nSize characters, and falls back to sDefault when the key is absent.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
        public static extern int GetPrivateProfileString(string segName, string keyName, string sDefault, StringBuilder buffer, int nSize, string fileName);

        /// <summary>
        /// Every localised lookup below uses this.Name ("frmRegDlg") as the section, so renaming
        /// the form changes which language entries are found.
        /// </summary>
        public frmRegDlg()
        {
            InitializeComponent();

            //语言设置
            iniLanguage = Program.iniLanguage;
            // With no language chosen in Program, the installed UI culture name (e.g. "en-US")
            // picks the language folder and the strings.
            if (string.IsNullOrEmpty(iniLanguage))
            {
                iniLanguage = System.Globalization.CultureInfo.InstalledUICulture.Name;
            }

            languagePath = Application.StartupPath + @"\Language\" + iniLanguage + @"\";
            pathicon = Application.StartupPath + "/images/";
            xmlHandle xmlhandle = new xmlHandle(iniLanguage, languagePath);

            xmlhandle.comPropertyForm(this.Name, this);
            xmlhandle.comPropertyPanel(this.Name, pnlMachineCode);
            xmlhandle.comPropertyPanel(this.Name, pnlRegCode);
            xmlhandle.comPropertyLabel(this.Name, lblMachineCode);
            xmlhandle.comPropertyLabel(this.Name, lblRegCode);
            xmlhandle.comPropertyTextBox(this.Name, txtMachineCode);
            xmlhandle.comPropertyTextBox(this.Name, txtRegCode);

            // Image.FromFile throws if a picture is missing from the images folder, and the dialog
            // is then not created.
            pbShow1.BackgroundImage = System.Drawing.Image.FromFile(pathicon + "reg_show1.png");
            xmlhandle.comPropertyPictureBox(this.Name, pbShow1);
            pbShow2.BackgroundImage = System.Drawing.Image.FromFile(pathicon + "reg_show2.png");
            xmlhandle.comPropertyPictureBox(this.Name, pbShow2);
            pbShow3.BackgroundImage = System.Drawing.Image.FromFile(pathicon + "reg_show3.png");
            xmlhandle.comPropertyPictureBox(this.Name, pbShow3);

            uctlContent.Text = GetINI.Language_Load(iniLanguage, this.Name, "uctlContent");
            picCopy.Image = System.Drawing.Image.FromFile(pathicon + "copy.png");
            xmlhandle.comPropertyPictureBox(this.Name, picCopy);

            xmlhandle.comPropertyLabel(this.Name, lblTrial);
            xmlhandle.comPropertyLabel(this.Name, lblRegCodeGet);
            xmlhandle.comPropertyLabel(this.Name, lblBuy);

            #region lab国际化
            lblTrial.Text = GetINI.Language_Load(iniLanguage, this.Name, "lblTrial");
            lblRegCodeGet.Text = GetINI.Language_Load(iniLanguage, this.Name, "lblRegCodeGet");
            lblBuy.Text = GetINI.Language_Load(iniLanguage, this.Name, "lblBuy");
            lblMachineCode.Text = GetINI.Language_Load(iniLanguage, this.Name, "lblMachineCode");
            lblRegCode.Text = GetINI.Language_Load(iniLanguage, this.Name, "lblRegCode");
            #endregion

            lblTrial.Image = System.Drawing.Image.FromFile(pathicon + "trial.png");
            lblRegCodeGet.Image = System.Drawing.Image.FromFile(pathicon + "register.png");
            lblBuy.Image = System.Drawing.Image.FromFile(pathicon + "buy.png");

            // The window caption is localised, while the drawn title label shows
            // Program.mainTitle.
            this.Text = GetINI.Language_Load(iniLanguage, this.Name, "frmTitle");
            uctlTitle.Text = Program.mainTitle;
            xmlhandle.comPropertyLabel(this.Name, uctlTitle);
            xmlhandle.comPropertyLabel(this.Name, uctlContent);

            pbClose.Top = 2;
            // Puts the close button 20 pixels in from the right edge, so a form 470 wide places it
            // at 450, 2 pixels below the top.
            pbClose.Left = this.Width - 20;
            pbClose.BackgroundImage = System.Drawing.Image.FromFile(pathicon + "close.png");
        }

        private void frmRegDlg_Load(object sender, EventArgs e)
        {
            // Moves the dialog 4 pixels up and 4 pixels left of where it was placed.
            this.Top -= 4;
            this.Left -= 4;
            txtMachineCode.Text = Program.httpMachineCode;
            txtMachineCode.ReadOnly = true;
            txtMachineCode.BackColor = System.Drawing.Color.White;
            // A PasswordChar of '\0' turns masking off, so the '*' set in InitializeComponent is
            // replaced and the typed code is shown as plain text.
            txtRegCode.PasswordChar = System.Convert.ToChar(0);
        }

        //注册码验证
        private void registerCodeEnter()
        {
            // Gives the trial label its hover colour before the check begins.
            lblTrial.BackColor = System.Drawing.ColorTranslator.FromHtml("#e6f6f9");
            // The expected code is recomputed from the machine code on every attempt and compared
            // with the typed text as an exact, case-sensitive string match.
            if (new reg().get_reg_code(Program.httpMachineCode) == txtRegCode.Text)
            {
                ini_config iniConfig = new ini_config("config.ini");
                // write_reg_code reports through its bool whether the code was stored; both
                // outcomes are sent through Version.Post, tagged "success:" or "fail:" plus the
                // typed code.
                if (new reg().write_reg_code(txtRegCode.Text))
                {
                    string caption = GetINI.Language_Load(iniLanguage, this.Name, "msgCaption");
                    string message = GetINI.Language_Load(iniLanguage, this.Name, "msgRegSuccess");
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    PDFConvert.bllBase.Version.Post("http://www.pdfconvert.example/reg.aspx", PDFConvert.bllBase.Version.GetParamName("prog"), Encrypt.appProgName, PDFConvert.bllBase.Version.GetParamName("regcode"), new reg().get_reg_code(Program.httpMachineCode), "info", "success:" + txtRegCode.Text);
                    // Program.mainTitle is updated before the owner is refreshed.
                    setupMainTitleGet();
                    // The dialog must be shown with a frmMainInfo as Owner; with no owner or an
                    // owner of another type this line or the next throws.
                    frmMainInfo frmMain = (frmMainInfo)this.Owner;
                    frmMain.Refresh_Method();
                }
                else
                {
                    string caption = GetINI.Language_Load(iniLanguage, this.Name, "msgCaption");
                    string message = GetINI.Language_Load(iniLanguage, this.Name, "msgRegWriteFail");
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    PDFConvert.bllBase.Version.Post("http://www.pdfconvert.example/reg.aspx", PDFConvert.bllBase.Version.GetParamName("prog"), Encrypt.appProgName, PDFConvert.bllBase.Version.GetParamName("regcode"), new reg().get_reg_code(Program.httpMachineCode), "info", "fail:" + txtRegCode.Text);
                }
                // Reached after either branch of the write, so OK here means "code matched", not
                // "code stored".
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // On a mismatch the dialog stays open so the user can try again, and a web page is
                // opened whose path carries the current version, Program.setupName and the machine
                // code.
                string caption = GetINI.Language_Load(iniLanguage, this.Name, "msgCaption");
                string message = GetINI.Language_Load(iniLanguage, this.Name, "msgRegCodeError");
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                string url = "http://www.pdfconvert.example/reg/" + Program.httpVersionCurrent + "/" + Program.setupName + "/" + Program.httpMachineCode;
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch
                {
                    // If the default handler for the URL cannot be started, the same URL is passed
                    // to iexplore.exe instead; an exception from this second call is not caught.
                    System.Diagnostics.Process.Start("iexplore.exe", url);
                }
            }
        }

        //注册后更新主标题
        private void setupMainTitleGet()
        {
            // Chooses a title key in section SETUP of setup.ini by iniLanguage compared in lower
            // case: zh-cn to TitleCn, en-us to TitleEn, zh-tw to TitleTw, ja-jp to TitleJp. Only
            // one of the four tests can match, and each key is read twice, once to test it and
            // once to take its value.
            IniFile iniFile = new IniFile(Application.StartupPath + @"\setup.ini");
            string title = string.Empty;
            if (iniFile.IniReadValue("SETUP", "TitleCn", "", "setup.ini", 1024) != "" && iniLanguage.ToLower() == "zh-cn")
            {
                title = iniFile.IniReadValue("SETUP", "TitleCn", "", "setup.ini", 1024);
            }
            if (iniFile.IniReadValue("SETUP", "TitleEn", "", "setup.ini", 1024) != "" && iniLanguage.ToLower() == "en-us")
            {
                title = iniFile.IniReadValue("SETUP", "TitleEn", "", "setup.ini", 1024);
            }
            if (iniFile.IniReadValue("SETUP", "TitleTw", "", "setup.ini", 1024) != "" && iniLanguage.ToLower() == "zh-tw")
            {
                title = iniFile.IniReadValue("SETUP", "TitleTw", "", "setup.ini", 1024);
            }
            if (iniFile.IniReadValue("SETUP", "TitleJp", "", "setup.ini", 1024) != "" && iniLanguage.ToLower() == "ja-jp")
            {
                title = iniFile.IniReadValue("SETUP", "TitleJp", "", "setup.ini", 1024);
            }
            // Any other language, or an empty value for the matching key, leaves title empty and
            // sets the fixed default title. For example "fr-FR" always gets the default, while
            // "zh-TW" with a non-empty TitleTw gets that value after Version.appReg.
            if ((title ?? "") == "")
            {
                Program.mainTitle = "PDF Converter";
            }
            else
            {
                title = PDFConvert.bllBase.Version.appReg(title);
                Program.mainTitle = title;
            }
        }

        #region 关闭按钮
        /// <summary>
        /// The three mouse handlers switch between the normal, hover and pressed close images, each
        /// loaded again from disk on every event.
        /// </summary>
        private void pbClose_MouseEnter(object sender, EventArgs e)
        {
            pbClose.BackgroundImage = System.Drawing.Image.FromFile(pathicon + "close_hover.png");
        }

        private void pbClose_MouseLeave(object sender, EventArgs e)
        {
            pbClose.BackgroundImage = System.Drawing.Image.FromFile(pathicon + "close.png");
        }

        private void pbClose_MouseDown(object sender, MouseEventArgs e)
        {
            pbClose.BackgroundImage = System.Drawing.Image.FromFile(pathicon + "close_down.png");
        }

        /// <summary>
        /// Only a left click closes the dialog; the right and middle buttons still show the pressed
        /// image through MouseDown.
        /// </summary>
        private void pbClose_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }
        #endregion

        private void txtRegCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Any other key is left to the text box.
            if (e.KeyValue == (int)Keys.Enter)
            {
                registerCodeEnter();
            }
        }

        #region 试用按钮
        /// <summary>
        /// Trial leaves the same Cancel result as the close button, so the caller cannot tell the
        /// two apart.
        /// </summary>
        private void lblTrial_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Pressed state: inverts the label to white text on a filled background with the pressed
        /// icon; MouseEnter and MouseLeave restore the outline style.
        /// </summary>
        private void lblTrial_MouseDown(object sender, MouseEventArgs e)
        {
            lblTrial.BackColor = System.Drawing.ColorTranslator.FromHtml("#009fbc");
            lblTrial.Image = System.Drawing.Image.FromFile(pathicon + "trial_down.png");
            lblTrial.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
        }

        private void lblTrial_MouseEnter(object sender, EventArgs e)
        {
            lblTrial.BackColor = System.Drawing.ColorTranslator.FromHtml("#e6f6f9");
            lblTrial.Image = System.Drawing.Image.FromFile(pathicon + "trial.png");
            lblTrial.ForeColor = System.Drawing.Color.FromArgb(0, 159, 188);
        }

        private void lblTrial_MouseLeave(object sender, EventArgs e)
        {
            lblTrial.BackColor = System.Drawing.ColorTranslator.FromHtml("#ffffff");
            lblTrial.Image = System.Drawing.Image.FromFile(pathicon + "trial.png");
            lblTrial.ForeColor = System.Drawing.Color.FromArgb(0, 159, 188);
        }
        #endregion

        #region 注册按钮
        /// <summary>
        /// Same path as pressing Enter in the code box.
        /// </summary>
        private void lblRegCodeGet_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                registerCodeEnter();
            }
        }

        /// <summary>
        /// MouseDown, MouseEnter and MouseLeave give the register label its pressed, hover and
        /// normal background colours.
        /// </summary>
        private void lblRegCodeGet_MouseDown(object sender, MouseEventArgs e)
        {
            lblRegCodeGet.BackColor = System.Drawing.ColorTranslator.FromHtml("#1a5fd0");
        }

        private void lblRegCodeGet_MouseEnter(object sender, EventArgs e)
        {
            lblRegCodeGet.BackColor = System.Drawing.ColorTranslator.FromHtml("#4a8aff");
        }

        private void lblRegCodeGet_MouseLeave(object sender, EventArgs e)
        {
            lblRegCodeGet.BackColor = System.Drawing.ColorTranslator.FromHtml("#2477fe");
        }
        #endregion

        #region 购买按钮
        private void lblBuy_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Sets the buy label back to its normal background before the page is opened.
                lblBuy.BackColor = System.Drawing.ColorTranslator.FromHtml("#fda127");
                // Opens the purchase page with the same version, setup name and machine code path
                // segments as the registration page, using the same iexplore.exe fallback.
                string url = "http://www.pdfconvert.example/buy/" + Program.httpVersionCurrent + "/" + Program.setupName + "/" + Program.httpMachineCode;
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch
                {
                    System.Diagnostics.Process.Start("iexplore.exe", url);
                }
            }
        }

        /// <summary>
        /// Enter, down and leave set the hover, pressed and normal colours of the buy label.
        /// </summary>
        private void lblBuy_MouseEnter(object sender, EventArgs e)
        {
            lblBuy.BackColor = System.Drawing.ColorTranslator.FromHtml("#feb04a");
        }

        private void lblBuy_MouseDown(object sender, MouseEventArgs e)
        {
            lblBuy.BackColor = System.Drawing.ColorTranslator.FromHtml("#e08a14");
        }

        private void lblBuy_MouseLeave(object sender, EventArgs e)
        {
            lblBuy.BackColor = System.Drawing.ColorTranslator.FromHtml("#fda127");
        }
        #endregion

        #region 复制机器码
        private void picCopy_Click(object sender, EventArgs e)
        {
            // Copies whatever txtMachineCode holds, which is Program.httpMachineCode as set in
            // Load.
            Clipboard.SetText(txtMachineCode.Text);
            string caption = GetINI.Language_Load(iniLanguage, this.Name, "msgCaption");
            string message = GetINI.Language_Load(iniLanguage, this.Name, "msgCopySuccess");
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void picCopy_MouseLeave(object sender, EventArgs e)
        {
            picCopy.Image = System.Drawing.Image.FromFile(pathicon + "copy.png");
        }

        private void picCopy_MouseEnter(object sender, EventArgs e)
        {
            picCopy.Image = System.Drawing.Image.FromFile(pathicon + "copy_hover.png");
        }

        private void picCopy_MouseDown(object sender, MouseEventArgs e)
        {
            picCopy.Image = System.Drawing.Image.FromFile(pathicon + "copy_down.png");
        }
        #endregion

        /// <summary>
        /// Keeps focus on the registration code box each time the dialog becomes active, so typing
        /// and Enter go straight to the check.
        /// </summary>
        private void frmRegDlg_Activated(object sender, EventArgs e)
        {
            txtRegCode.Focus();
        }

        /// <summary>
        /// The base class is disposed last, after the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires every event handler used above; the machine and
        /// registration code rows sit in their own bordered panels, each with its own icon box at
        /// (6,0). The texts, images and password character set here are replaced by the constructor
        /// and Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRegDlg));
            this.txtRegCode = new System.Windows.Forms.TextBox();
            this.txtMachineCode = new System.Windows.Forms.TextBox();
            this.pbClose = new System.Windows.Forms.PictureBox();
            this.pbShow3 = new System.Windows.Forms.PictureBox();
            this.pbShow1 = new System.Windows.Forms.PictureBox();
            this.pbShow2 = new System.Windows.Forms.PictureBox();
            this.pnlMachineCode = new System.Windows.Forms.Panel();
            this.picCopy = new System.Windows.Forms.PictureBox();
            this.lblMachineCode = new System.Windows.Forms.Label();
            this.pnlRegCode = new System.Windows.Forms.Panel();
            this.lblRegCode = new System.Windows.Forms.Label();
            this.lblTrial = new PDFConvert.WinForm.Ucontrol.ucBorderLabel();
            this.lblBuy = new PDFConvert.WinForm.Ucontrol.ucBorderLabel();
            this.lblRegCodeGet = new PDFConvert.WinForm.Ucontrol.ucBorderLabel();
            this.uctlTitle = new PDFConvert.WinForm.Ucontrol.ucTransparentLabel();
            this.uctlContent = new PDFConvert.WinForm.Ucontrol.ucTransparentLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbShow3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbShow1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbShow2)).BeginInit();
            this.pnlMachineCode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCopy)).BeginInit();
            this.pnlRegCode.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtRegCode
            // 
            this.txtRegCode.BackColor = System.Drawing.Color.White;
            this.txtRegCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRegCode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtRegCode.ForeColor = System.Drawing.Color.FromArgb(1, 122, 245);
            this.txtRegCode.Location = new System.Drawing.Point(92, 8);
            this.txtRegCode.Margin = new System.Windows.Forms.Padding(0);
            this.txtRegCode.Name = "txtRegCode";
            this.txtRegCode.PasswordChar = '*';
            this.txtRegCode.Size = new System.Drawing.Size(317, 19);
            this.txtRegCode.TabIndex = 110;
            this.txtRegCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRegCode_KeyDown);
            // 
            // txtMachineCode
            // 
            this.txtMachineCode.BackColor = System.Drawing.Color.White;
            this.txtMachineCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMachineCode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMachineCode.ForeColor = System.Drawing.Color.FromArgb(1, 122, 245);
            this.txtMachineCode.Location = new System.Drawing.Point(86, 5);
            this.txtMachineCode.Margin = new System.Windows.Forms.Padding(0);
            this.txtMachineCode.Name = "txtMachineCode";
            this.txtMachineCode.Size = new System.Drawing.Size(290, 19);
            this.txtMachineCode.TabIndex = 111;
            // 
            // pbClose
            // 
            this.pbClose.BackColor = System.Drawing.Color.Transparent;
            this.pbClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbClose.Location = new System.Drawing.Point(433, 0);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(20, 30);
            this.pbClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbClose.TabIndex = 116;
            this.pbClose.TabStop = false;
            this.pbClose.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbClose_MouseClick);
            this.pbClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbClose_MouseDown);
            this.pbClose.MouseEnter += new System.EventHandler(this.pbClose_MouseEnter);
            this.pbClose.MouseLeave += new System.EventHandler(this.pbClose_MouseLeave);
            // 
            // pbShow3
            // 
            this.pbShow3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbShow3.Location = new System.Drawing.Point(7, 204);
            this.pbShow3.Name = "pbShow3";
            this.pbShow3.Size = new System.Drawing.Size(454, 146);
            this.pbShow3.TabIndex = 125;
            this.pbShow3.TabStop = false;
            // 
            // pbShow1
            // 
            this.pbShow1.BackColor = System.Drawing.Color.Transparent;
            this.pbShow1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbShow1.Location = new System.Drawing.Point(6, 0);
            this.pbShow1.Name = "pbShow1";
            this.pbShow1.Size = new System.Drawing.Size(32, 32);
            this.pbShow1.TabIndex = 129;
            this.pbShow1.TabStop = false;
            // 
            // pbShow2
            // 
            this.pbShow2.BackColor = System.Drawing.Color.Transparent;
            this.pbShow2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbShow2.Location = new System.Drawing.Point(6, 0);
            this.pbShow2.Name = "pbShow2";
            this.pbShow2.Size = new System.Drawing.Size(32, 32);
            this.pbShow2.TabIndex = 130;
            this.pbShow2.TabStop = false;
            // 
            // pnlMachineCode
            // 
            this.pnlMachineCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMachineCode.Controls.Add(this.picCopy);
            this.pnlMachineCode.Controls.Add(this.lblMachineCode);
            this.pnlMachineCode.Controls.Add(this.pbShow1);
            this.pnlMachineCode.Controls.Add(this.txtMachineCode);
            this.pnlMachineCode.Location = new System.Drawing.Point(29, 53);
            this.pnlMachineCode.Name = "pnlMachineCode";
            this.pnlMachineCode.Size = new System.Drawing.Size(420, 32);
            this.pnlMachineCode.TabIndex = 131;
            // 
            // picCopy
            // 
            this.picCopy.Location = new System.Drawing.Point(388, 4);
            this.picCopy.Margin = new System.Windows.Forms.Padding(0);
            this.picCopy.Name = "picCopy";
            this.picCopy.Size = new System.Drawing.Size(24, 24);
            this.picCopy.TabIndex = 131;
            this.picCopy.TabStop = false;
            this.picCopy.Click += new System.EventHandler(this.picCopy_Click);
            this.picCopy.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picCopy_MouseDown);
            this.picCopy.MouseEnter += new System.EventHandler(this.picCopy_MouseEnter);
            this.picCopy.MouseLeave += new System.EventHandler(this.picCopy_MouseLeave);
            // 
            // lblMachineCode
            // 
            this.lblMachineCode.AutoSize = true;
            this.lblMachineCode.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblMachineCode.Location = new System.Drawing.Point(45, 8);
            this.lblMachineCode.Name = "lblMachineCode";
            this.lblMachineCode.Size = new System.Drawing.Size(41, 12);
            this.lblMachineCode.TabIndex = 130;
            this.lblMachineCode.Text = "label1";
            this.lblMachineCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlRegCode
            // 
            this.pnlRegCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRegCode.Controls.Add(this.lblRegCode);
            this.pnlRegCode.Controls.Add(this.pbShow2);
            this.pnlRegCode.Controls.Add(this.txtRegCode);
            this.pnlRegCode.Location = new System.Drawing.Point(30, 140);
            this.pnlRegCode.Name = "pnlRegCode";
            this.pnlRegCode.Size = new System.Drawing.Size(412, 32);
            this.pnlRegCode.TabIndex = 132;
            // 
            // lblRegCode
            // 
            this.lblRegCode.AutoSize = true;
            this.lblRegCode.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblRegCode.Location = new System.Drawing.Point(47, 12);
            this.lblRegCode.Name = "lblRegCode";
            this.lblRegCode.Size = new System.Drawing.Size(41, 12);
            this.lblRegCode.TabIndex = 131;
            this.lblRegCode.Text = "label1";
            this.lblRegCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTrial
            // 
            this.lblTrial.BackColor = System.Drawing.Color.White;
            this.lblTrial.BorderColor = System.Drawing.Color.FromArgb(0, 159, 188);
            this.lblTrial.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTrial.ForeColor = System.Drawing.Color.FromArgb(0, 159, 188);
            this.lblTrial.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTrial.Location = new System.Drawing.Point(193, 382);
            this.lblTrial.Margin = new System.Windows.Forms.Padding(0);
            this.lblTrial.Name = "lblTrial";
            this.lblTrial.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.lblTrial.Size = new System.Drawing.Size(119, 35);
            this.lblTrial.TabIndex = 124;
            this.lblTrial.Text = "试用";
            this.lblTrial.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblTrial.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblTrial_MouseClick);
            this.lblTrial.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblTrial_MouseDown);
            this.lblTrial.MouseEnter += new System.EventHandler(this.lblTrial_MouseEnter);
            this.lblTrial.MouseLeave += new System.EventHandler(this.lblTrial_MouseLeave);
            // 
            // lblBuy
            // 
            this.lblBuy.BackColor = System.Drawing.Color.FromArgb(253, 161, 39);
            this.lblBuy.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblBuy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBuy.Location = new System.Drawing.Point(333, 382);
            this.lblBuy.Margin = new System.Windows.Forms.Padding(0);
            this.lblBuy.Name = "lblBuy";
            this.lblBuy.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.lblBuy.Size = new System.Drawing.Size(119, 35);
            this.lblBuy.TabIndex = 123;
            this.lblBuy.Text = "购买";
            this.lblBuy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblBuy.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblBuy_MouseClick);
            this.lblBuy.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblBuy_MouseDown);
            this.lblBuy.MouseEnter += new System.EventHandler(this.lblBuy_MouseEnter);
            this.lblBuy.MouseLeave += new System.EventHandler(this.lblBuy_MouseLeave);
            // 
            // lblRegCodeGet
            // 
            this.lblRegCodeGet.BackColor = System.Drawing.Color.FromArgb(36, 119, 254);
            this.lblRegCodeGet.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblRegCodeGet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRegCodeGet.Location = new System.Drawing.Point(20, 382);
            this.lblRegCodeGet.Margin = new System.Windows.Forms.Padding(0);
            this.lblRegCodeGet.Name = "lblRegCodeGet";
            this.lblRegCodeGet.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.lblRegCodeGet.Size = new System.Drawing.Size(119, 35);
            this.lblRegCodeGet.TabIndex = 122;
            this.lblRegCodeGet.Text = "注册";
            this.lblRegCodeGet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblRegCodeGet.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblRegCodeGet_MouseClick);
            this.lblRegCodeGet.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblRegCodeGet_MouseDown);
            this.lblRegCodeGet.MouseEnter += new System.EventHandler(this.lblRegCodeGet_MouseEnter);
            this.lblRegCodeGet.MouseLeave += new System.EventHandler(this.lblRegCodeGet_MouseLeave);
            // 
            // uctlTitle
            // 
            this.uctlTitle.AutoSize = true;
            this.uctlTitle.Location = new System.Drawing.Point(36, 12);
            this.uctlTitle.Name = "uctlTitle";
            this.uctlTitle.Size = new System.Drawing.Size(77, 12);
            this.uctlTitle.TabIndex = 120;
            this.uctlTitle.Text = "标题";
            // 
            // uctlContent
            // 
            this.uctlContent.AutoSize = true;
            this.uctlContent.Location = new System.Drawing.Point(32, 179);
            this.uctlContent.Name = "uctlContent";
            this.uctlContent.Size = new System.Drawing.Size(47, 12);
            this.uctlContent.TabIndex = 133;
            this.uctlContent.Text = "内容";
            // 
            // frmRegDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(470, 423);
            this.Controls.Add(this.uctlContent);
            this.Controls.Add(this.pnlRegCode);
            this.Controls.Add(this.pnlMachineCode);
            this.Controls.Add(this.lblTrial);
            this.Controls.Add(this.lblBuy);
            this.Controls.Add(this.lblRegCodeGet);
            this.Controls.Add(this.uctlTitle);
            this.Controls.Add(this.pbClose);
            this.Controls.Add(this.pbShow3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmRegDlg";
            this.Text = "注册";
            this.Activated += new System.EventHandler(this.frmRegDlg_Activated);
            this.Load += new System.EventHandler(this.frmRegDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbShow3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbShow1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbShow2)).EndInit();
            this.pnlMachineCode.ResumeLayout(false);
            this.pnlMachineCode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCopy)).EndInit();
            this.pnlRegCode.ResumeLayout(false);
            this.pnlRegCode.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
