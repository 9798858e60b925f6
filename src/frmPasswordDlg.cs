/*
 * Prompts the user for the password of one named file and hands it back to the caller. The
 * constructor reads the language setting, builds the controls, then fills in localized text
 * through xmlHandle and GetINI and loads icons from the Resources/icon folder under the startup
 * path. On Load it shows the file name, shortened if long. A left click on lblConfirm copies the
 * typed text into new_password and closes with DialogResult.OK. A left click on lblOver or pbClose
 * closes with DialogResult.Cancel, so the caller should read new_password only after an OK result.
 */
using PDFConvert.bllBase;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PDFConvert.WinForm.Ucontrol;

namespace PDFConvert.WinForm
{
    public class frmPasswordDlg : PDFConvert.bllSkinForm.SkinChild
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pbClose;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label lblCursorPosition;
        private System.Windows.Forms.ToolTip toolTip1;
        private PDFConvert.WinForm.Ucontrol.ucTransparentLabel uctlTitle;
        private System.Windows.Forms.Label lblOver;
        private System.Windows.Forms.Label lblConfirm;
        private System.Windows.Forms.Label uctlContent1;
        private PDFConvert.WinForm.Ucontrol.ucTransparentLabel uctlContent2;
        private PDFConvert.WinForm.Ucontrol.ucTransparentLabel uctlContent3;

        /// <summary>
        /// Set only by a left click on lblConfirm. The cancel paths leave it at its initial empty
        /// string.
        /// </summary>
        public string new_password = string.Empty;

        private string file_name;
        /// <summary>
        /// Filled in by the constructor: languagePath points to the per-language folder and
        /// spathicon to the icon folder, both under the startup path.
        /// </summary>
        private string iniLanguage = "", languagePath = "", spathicon = "";
        private ini_config ini = new ini_config(@"\Config\ini_config.ini");

        public frmPasswordDlg(string file_name)
            : base()
        {
            this.file_name = file_name;

            iniLanguage = Program.iniLanguage;
            // If Program.iniLanguage is null or empty, the installed UI culture name is used
            // instead, for example "en-US", and that name also becomes the language folder name
            // below.
            if (string.IsNullOrEmpty(iniLanguage))
            {
                iniLanguage = System.Globalization.CultureInfo.InstalledUICulture.Name;
            }

            // This must come before the localization steps, because they set properties on
            // controls that InitializeComponent creates and would hit null fields if run earlier.
            this.InitializeComponent();

            // For the language "en-US" this becomes StartupPath + \Language\en-US\.
            languagePath = System.Windows.Forms.Application.StartupPath + @"\Language\" + iniLanguage + @"\";
            spathicon = System.Windows.Forms.Application.StartupPath + "/Resources/icon/";

            xmlHandle xh = new xmlHandle(iniLanguage, languagePath);
            xh.comPropertyForm(this.Name, this);
            xh.comPropertyLabel(this.Name, lblConfirm);
            xh.comPropertyLabel(this.Name, lblOver);
            this.Text = GetINI.Language_Load(iniLanguage, this.Name, "Caption");
            this.uctlTitle.Text = Program.mainTitle;
            xh.comPropertyLabel(this.Name, this.uctlTitle);

            lblConfirm.Text = GetINI.Language_Load(iniLanguage, this.Name, "lblConfirm");
            lblOver.Text = GetINI.Language_Load(iniLanguage, this.Name, "lblOver");
            // Image.FromFile throws if close.png or open_password.png is missing from the icon
            // folder, so the dialog cannot be built without them.
            pbClose.BackgroundImage = Image.FromFile(spathicon + "close.png");

            uctlContent1.Text = GetINI.Language_Load(iniLanguage, this.Name, "uctlContent1");
            xh.comPropertyLabel(this.Name, this.uctlContent1);

            uctlContent1.Image = Image.FromFile(spathicon + "open_password.png");

            uctlContent2.Text = GetINI.Language_Load(iniLanguage, this.Name, "uctlContent2");
            xh.comPropertyLabel(this.Name, this.uctlContent2);

            uctlContent3.Text = GetINI.Language_Load(iniLanguage, this.Name, "uctlContent3");
            xh.comPropertyLabel(this.Name, this.uctlContent3);

            xh.comPropertyLabel(this.Name, lblFileName);
            xh.comPropertyTextBox(this.Name, txtPassword);

            // Width here is the form's outer width, so the 20-pixel-wide close picture ends flush
            // with the right edge of the form rather than the client area.
            pbClose.Top = 2;
            pbClose.Left = this.Width - 20;
            pbClose.BackgroundImage = System.Drawing.Image.FromFile(spathicon + "close.png");//绑定图片

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPasswordDlg));
            this.pbClose = new System.Windows.Forms.PictureBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblCursorPosition = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblOver = new System.Windows.Forms.Label();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.uctlContent3 = new PDFConvert.WinForm.Ucontrol.ucTransparentLabel();
            this.uctlContent2 = new PDFConvert.WinForm.Ucontrol.ucTransparentLabel();
            this.uctlContent1 = new System.Windows.Forms.Label();
            this.uctlTitle = new PDFConvert.WinForm.Ucontrol.ucTransparentLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.SuspendLayout();
            // 
            // pbClose
            // 
            this.pbClose.BackColor = System.Drawing.Color.Transparent;
            this.pbClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbClose.Location = new System.Drawing.Point(330, 2);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(20, 30);
            this.pbClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbClose.TabIndex = 106;
            this.pbClose.TabStop = false;
            this.pbClose.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbClose_MouseClick);
            this.pbClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbClose_MouseDown);
            this.pbClose.MouseEnter += new System.EventHandler(this.pbClose_MouseEnter);
            this.pbClose.MouseLeave += new System.EventHandler(this.pbClose_MouseLeave);
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new System.Drawing.Font("Microsoft YaHei", 16F);
            this.txtPassword.ForeColor = System.Drawing.Color.FromArgb(1, 122, 245);
            this.txtPassword.Location = new System.Drawing.Point(121, 149);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(196, 32);
            this.txtPassword.TabIndex = 109;
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.BackColor = System.Drawing.Color.Transparent;
            this.lblFileName.Font = new System.Drawing.Font("Microsoft YaHei", 10F);
            this.lblFileName.ForeColor = System.Drawing.Color.FromArgb(1, 122, 245);
            this.lblFileName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblFileName.Location = new System.Drawing.Point(121, 113);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(40, 16);
            this.lblFileName.TabIndex = 108;
            this.lblFileName.Text = "label1";
            // 
            // lblCursorPosition
            // 
            this.lblCursorPosition.AutoSize = true;
            this.lblCursorPosition.BackColor = System.Drawing.Color.Transparent;
            this.lblCursorPosition.Location = new System.Drawing.Point(132, 36);
            this.lblCursorPosition.Name = "lblCursorPosition";
            this.lblCursorPosition.Size = new System.Drawing.Size(89, 12);
            this.lblCursorPosition.TabIndex = 119;
            this.lblCursorPosition.Text = "CursorPosition";
            this.lblCursorPosition.UseWaitCursor = true;
            this.lblCursorPosition.Visible = false;
            // 
            // lblOver
            // 
            this.lblOver.BackColor = System.Drawing.Color.FromArgb(253, 161, 39);
            this.lblOver.Location = new System.Drawing.Point(200, 209);
            this.lblOver.Name = "lblOver";
            this.lblOver.Size = new System.Drawing.Size(119, 35);
            this.lblOver.TabIndex = 121;
            this.lblOver.Text = "Cancel";
            this.lblOver.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblOver.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblOver_MouseClick);
            this.lblOver.MouseEnter += new System.EventHandler(this.lblOver_MouseEnter);
            this.lblOver.MouseLeave += new System.EventHandler(this.lblOver_MouseLeave);
            // 
            // lblConfirm
            // 
            this.lblConfirm.BackColor = System.Drawing.Color.FromArgb(36, 119, 254);
            this.lblConfirm.Location = new System.Drawing.Point(41, 209);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.Size = new System.Drawing.Size(119, 35);
            this.lblConfirm.TabIndex = 120;
            this.lblConfirm.Text = "OK";
            this.lblConfirm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblConfirm.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblConfirm_MouseClick);
            this.lblConfirm.MouseEnter += new System.EventHandler(this.lblConfirm_MouseEnter);
            this.lblConfirm.MouseLeave += new System.EventHandler(this.lblConfirm_MouseLeave);
            // 
            // uctlContent3
            // 
            this.uctlContent3.AutoSize = true;
            this.uctlContent3.Location = new System.Drawing.Point(62, 149);
            this.uctlContent3.Name = "uctlContent3";
            this.uctlContent3.Size = new System.Drawing.Size(11, 12);
            this.uctlContent3.TabIndex = 124;
            this.uctlContent3.Text = "-";
            this.uctlContent3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uctlContent2
            // 
            this.uctlContent2.AutoSize = true;
            this.uctlContent2.Location = new System.Drawing.Point(62, 113);
            this.uctlContent2.Name = "uctlContent2";
            this.uctlContent2.Size = new System.Drawing.Size(11, 12);
            this.uctlContent2.TabIndex = 124;
            this.uctlContent2.Text = "-";
            this.uctlContent2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uctlContent1
            // 
            this.uctlContent1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.uctlContent1.Location = new System.Drawing.Point(111, 84);
            this.uctlContent1.Margin = new System.Windows.Forms.Padding(0);
            this.uctlContent1.Name = "uctlContent1";
            this.uctlContent1.Size = new System.Drawing.Size(100, 30);
            this.uctlContent1.TabIndex = 123;
            this.uctlContent1.Text = "Password";
            this.uctlContent1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uctlTitle
            // 
            this.uctlTitle.AutoSize = true;
            this.uctlTitle.Location = new System.Drawing.Point(55, 18);
            this.uctlTitle.Name = "uctlTitle";
            this.uctlTitle.Size = new System.Drawing.Size(77, 12);
            this.uctlTitle.TabIndex = 122;
            this.uctlTitle.Text = "Title";
            // 
            // frmPasswordDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(360, 255);
            this.Controls.Add(this.uctlContent3);
            this.Controls.Add(this.uctlContent2);
            this.Controls.Add(this.uctlContent1);
            this.Controls.Add(this.uctlTitle);
            this.Controls.Add(this.lblOver);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.lblCursorPosition);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.pbClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmPasswordDlg";
            this.Text = "Password";
            this.Load += new System.EventHandler(this.frmPasswordDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void frmPasswordDlg_Load(object sender, EventArgs e)
        {
            this.Refresh();
            // Reloads the same Caption key the constructor already applied.
            this.Text = GetINI.Language_Load(iniLanguage, this.Name, "Caption");
            // Names longer than 20 characters are shortened to their first 20, the ellipsis and
            // the extension. The full name goes into the tooltip only in this case.
            if (file_name.Length > 20)
            {
                string sub_file_name = pubMethod.GetFirstString(file_name, 20) + "..." + Path.GetExtension(file_name);
                toolTip1.SetToolTip(lblFileName, file_name);
                toolTip1.Active = true;
                lblFileName.Text = sub_file_name;
            }
            else
            {
                lblFileName.Text = file_name;
            }
        }

        /// <summary>
        /// Only the left button closes the dialog; other buttons do nothing here.
        /// </summary>
        private void pbClose_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                pbClose.BackgroundImage = Image.FromFile(spathicon + "close.png");
                this.DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Enter, Leave and Down each dispose the current background image before loading the next
        /// one, so every swap frees the previous file-backed Image instead of keeping it alive.
        /// </summary>
        private void pbClose_MouseEnter(object sender, EventArgs e)
        {
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = Image.FromFile(spathicon + "closeMouseOver.png");//绑定鼠标划过图片
        }

        private void pbClose_MouseLeave(object sender, EventArgs e)
        {
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = Image.FromFile(spathicon + "close.png");//绑定图片
        }

        private void pbClose_MouseDown(object sender, MouseEventArgs e)
        {
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = Image.FromFile(spathicon + "close.png");
        }

        /// <summary>
        /// The text is taken as typed, including an empty string, with no check in this form.
        /// </summary>
        private void lblConfirm_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The orange set here is the same one as the hover colour, so a click leaves the
                // button looking hovered until the form closes.
                lblConfirm.BackColor = System.Drawing.ColorTranslator.FromHtml("#FD8F10");
                new_password = txtPassword.Text;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Hover swaps lblConfirm between orange and blue. The blue on leave differs slightly from
        /// the designer's starting colour (36, 119, 254).
        /// </summary>
        private void lblConfirm_MouseEnter(object sender, EventArgs e)
        {
            lblConfirm.BackColor = System.Drawing.ColorTranslator.FromHtml("#FD8F10");
        }

        private void lblConfirm_MouseLeave(object sender, EventArgs e)
        {
            lblConfirm.BackColor = System.Drawing.ColorTranslator.FromHtml("#1E79EB");
        }

        /// <summary>
        /// Cancel works like the close picture: left button only, DialogResult.Cancel, and
        /// new_password is left unchanged.
        /// </summary>
        private void lblOver_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lblOver.BackColor = System.Drawing.ColorTranslator.FromHtml("#F98B0E");
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;                
                Close();
            }            
        }

        private void lblOver_MouseEnter(object sender, EventArgs e)
        {
            // lblOver starts at (253, 161, 39), which is #FDA127. Enter sets that same value and
            // leave sets a slightly different orange, so the first hover shows no change.
            lblOver.BackColor = System.Drawing.ColorTranslator.FromHtml("#FDA127");
        }

        private void lblOver_MouseLeave(object sender, EventArgs e)
        {
            lblOver.BackColor = System.Drawing.ColorTranslator.FromHtml("#FEAA1D");
        }

    }
}
