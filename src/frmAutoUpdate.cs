/*
 * A small localized dialog that shows update information with Confirm and Cancel buttons made from
 * labels. The constructor picks a language, builds the controls, then styles them through
 * xmlHandle and fills their texts from Language_Load, using the form Name as the lookup key. On
 * load it sets the picture and hides Cancel unless cancelShow is true. Clicking either button with
 * the left mouse button sets DialogResult and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PDFConvert.bllSkinForm;

namespace PDFConvert.WinForm
{
    public class frmAutoUpdate : SkinChild
    {
        private string iniLanguage;
        private string languagePath;
        private bllBase.ini_config ini;
        /// <summary>
        /// Must be set before the form loads; when false, Load disables and hides Cancel and
        /// centres Confirm.
        /// </summary>
        public bool cancelShow;
        private System.ComponentModel.IContainer components;
        private Ucontrol.ucTransparentLabel uctlContent1;
        private Ucontrol.ucTransparentLabel uctlTitle;
        private Ucontrol.ucTransparentLabel uctlContent2;
        private Label lblOver;
        private Label lblConfirm;
        private PictureBox pbShow1;
        public frmAutoUpdate()
        {
            iniLanguage = string.Empty;
            languagePath = string.Empty;
            ini = new bllBase.ini_config("host.ini");
            components = null;
            // An empty program language falls back to the installed UI culture name. That name
            // also picks the Language\<name>\ folder.
            iniLanguage = Program.iniLanguage;
            if (string.IsNullOrEmpty(iniLanguage))
            {
                iniLanguage = System.Globalization.CultureInfo.InstalledUICulture.Name;
            }
            // This must run before the xmlHandle calls, which style the controls created here. It
            // also sets Name to "frmAutoUpdate", the key used for every text lookup below.
            InitializeComponent();
            // E.g. the culture name en-US gives StartupPath + \Language\en-US\.
            languagePath = Application.StartupPath + @"\Language\" + iniLanguage + @"\";
            xmlHandle xmlHandle = new xmlHandle(iniLanguage, languagePath);
            xmlHandle.comPropertyForm(Name, this);
            xmlHandle.comPropertyPictureBox(Name, pbShow1);
            xmlHandle.comPropertyLabel(Name, lblConfirm);
            xmlHandle.comPropertyLabel(Name, lblOver);
            Text = bllBase.GetINI.Language_Load(iniLanguage, Name, "TitleInfo");
            // The title label shows the program's main title rather than a looked-up text, though
            // it is still styled by the next call.
            uctlTitle.Text = Program.mainTitle;
            xmlHandle.comPropertyLabel(Name, uctlTitle);
            uctlContent1.Text = bllBase.GetINI.Language_Load(iniLanguage, Name, "Content1");
            xmlHandle.comPropertyLabel(Name, uctlContent1);
            uctlContent2.Text = bllBase.GetINI.Language_Load(iniLanguage, Name, "Content2");
            xmlHandle.comPropertyLabel(Name, uctlContent2);
        }
        private void frmAutoUpdate_Load(object sender, EventArgs e)
        {
            // The title text is looked up again here, once before and once after SetLanguage fills
            // the button captions.
            Refresh();
            Text = bllBase.GetINI.Language_Load(iniLanguage, Name, "TitleInfo");
            SetLanguage();
            Text = bllBase.GetINI.Language_Load(iniLanguage, Name, "TitleInfo");
            // The picture comes from images/setup1.png under the start folder; Image.FromFile
            // throws if that file is missing.
            pbShow1.BackgroundImage = Image.FromFile(Application.StartupPath + "/images/setup1.png");
            if (!cancelShow)
            {
                lblOver.Enabled = false;
                lblOver.Visible = false;
                // With one button left, Confirm is centred by integer division; e.g. Width 360 and
                // label width 119 give Left = 120.
                lblConfirm.Left = (Width - lblConfirm.Width) / 2;
            }
        }
        private void SetLanguage()
        {
            lblConfirm.Text = bllBase.GetINI.Language_Load(iniLanguage, Name, "Confirm");
            lblOver.Text = bllBase.GetINI.Language_Load(iniLanguage, Name, "Cancel");
        }
        private void lblConfirm_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a left click acts; other buttons leave the dialog open.
            if (e.Button == MouseButtons.Left)
            {
                lblConfirm.BackColor = ColorTranslator.FromHtml("#9FBAF2");
                // DialogResult tells a ShowDialog caller which button was chosen; the Cancel
                // handler sets Cancel the same way.
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        private void lblConfirm_MouseEnter(object sender, EventArgs e)
        {
            // Hover shade; MouseLeave restores the resting blue that InitializeComponent also
            // sets.
            lblConfirm.BackColor = ColorTranslator.FromHtml("#92C9FC");
        }
        private void lblConfirm_MouseLeave(object sender, EventArgs e)
        {
            lblConfirm.BackColor = ColorTranslator.FromHtml("#2477FE");
        }
        private void lblOver_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lblOver.BackColor = ColorTranslator.FromHtml("#CD814D");
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }
        private void lblOver_MouseEnter(object sender, EventArgs e)
        {
            // Hover shade for Cancel; MouseLeave restores the resting orange set in
            // InitializeComponent.
            lblOver.BackColor = ColorTranslator.FromHtml("#F9B277");
        }
        private void lblOver_MouseLeave(object sender, EventArgs e)
        {
            lblOver.BackColor = ColorTranslator.FromHtml("#FDA127");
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutoUpdate));
            this.lblOver = new System.Windows.Forms.Label();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.uctlContent2 = new PDFConvert.WinForm.Ucontrol.ucTransparentLabel();
            this.uctlContent1 = new PDFConvert.WinForm.Ucontrol.ucTransparentLabel();
            this.uctlTitle = new PDFConvert.WinForm.Ucontrol.ucTransparentLabel();
            this.pbShow1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbShow1)).BeginInit();
            this.SuspendLayout();
            this.lblOver.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(161)))), ((int)(((byte)(39)))));
            this.lblOver.Location = new System.Drawing.Point(206, 110);
            this.lblOver.Name = "lblOver";
            this.lblOver.Size = new System.Drawing.Size(119, 35);
            this.lblOver.TabIndex = 116;
            this.lblOver.Text = "Cancel";
            this.lblOver.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblOver.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblOver_MouseClick);
            this.lblOver.MouseEnter += new System.EventHandler(this.lblOver_MouseEnter);
            this.lblOver.MouseLeave += new System.EventHandler(this.lblOver_MouseLeave);
            this.lblConfirm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(119)))), ((int)(((byte)(254)))));
            this.lblConfirm.Location = new System.Drawing.Point(48, 110);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.Size = new System.Drawing.Size(119, 35);
            this.lblConfirm.TabIndex = 115;
            this.lblConfirm.Text = "Confirm";
            this.lblConfirm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblConfirm.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblConfirm_MouseClick);
            this.lblConfirm.MouseEnter += new System.EventHandler(this.lblConfirm_MouseEnter);
            this.lblConfirm.MouseLeave += new System.EventHandler(this.lblConfirm_MouseLeave);
            this.uctlContent2.AutoSize = true;
            this.uctlContent2.Location = new System.Drawing.Point(99, 76);
            this.uctlContent2.Name = "uctlContent2";
            this.uctlContent2.Size = new System.Drawing.Size(83, 12);
            this.uctlContent2.TabIndex = 114;
            this.uctlContent2.Text = "Upd Content2";
            this.uctlContent1.AutoSize = true;
            this.uctlContent1.Location = new System.Drawing.Point(99, 51);
            this.uctlContent1.Name = "uctlContent1";
            this.uctlContent1.Size = new System.Drawing.Size(83, 12);
            this.uctlContent1.TabIndex = 113;
            this.uctlContent1.Text = "Upd Content1";
            this.uctlTitle.AutoSize = true;
            this.uctlTitle.Location = new System.Drawing.Point(36, 12);
            this.uctlTitle.Name = "uctlTitle";
            this.uctlTitle.Size = new System.Drawing.Size(77, 12);
            this.uctlTitle.TabIndex = 112;
            this.uctlTitle.Text = "Current ver.";
            this.pbShow1.BackColor = System.Drawing.Color.Transparent;
            this.pbShow1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbShow1.Location = new System.Drawing.Point(57, 56);
            this.pbShow1.Name = "pbShow1";
            this.pbShow1.Size = new System.Drawing.Size(32, 32);
            this.pbShow1.TabIndex = 131;
            this.pbShow1.TabStop = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(360, 165);
            this.Controls.Add(this.pbShow1);
            this.Controls.Add(this.lblOver);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.uctlContent2);
            this.Controls.Add(this.uctlContent1);
            this.Controls.Add(this.uctlTitle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmAutoUpdate";
            this.Text = "Update tips";
            this.Load += new System.EventHandler(this.frmAutoUpdate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbShow1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
