/*
 * Shows a small dialog with a title, an icon, two lines of text and two buttons drawn as labels,
 * all built on SkinChild. Its texts come from the language files for the chosen language, or for
 * the installed UI language when none is chosen. The constructor creates the controls and applies
 * the xmlHandle properties. It then loads the icons from the Language\icon folder and fills the
 * texts in SetLanguage. The caller reads the outcome from DialogResult: Escape and the close
 * button give Cancel, while Enter, Space and lblOver give OK. A left click on lblConfirm opens an
 * orders web page that carries the version, setup name and machine code in its query, and leaves
 * the dialog open.
 */
using PDFConvert.bllBase;
using PDFConvert.WinForm.Ucontrol;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PDFConvert.bllSkinForm;

namespace  PDFConvert.WinForm
{
    public class frmRegTips : SkinChild
    {
        private string iniLanguage;
        private string languagePath;
        private string pathicon;
        private ini_config ini;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmRegTips()
        {
            iniLanguage = String.Empty;
            languagePath = String.Empty;
            pathicon = String.Empty;
            ini = new ini_config(@"\CalveliaSettings.ini");

            //获取主语言
            iniLanguage = Program.iniLanguage;
            if (String.IsNullOrEmpty(iniLanguage))
            {
                // With no language set, the OS install culture decides. For example, zh-CN makes
                // languagePath StartupPath\Language\zh-CN\ and is also the key
                // GetINI.Language_Load uses below.
                iniLanguage = System.Globalization.CultureInfo.InstalledUICulture.Name;
            }
            // This must run before the xmlHandle calls below, which read and change the controls
            // it creates; those fields are null until it has run.
            InitializeComponent();
            languagePath = Application.StartupPath + @"\Language\" + iniLanguage + @"\";
            xmlHandle xmlH = new xmlHandle(iniLanguage, languagePath);
            xmlH.comPropertyForm(this.Name, this);
            xmlH.comPropertyPictureBox(this.Name, pbShow1);
            xmlH.comPropertyLabel(this.Name, lblConfirm);
            xmlH.comPropertyLabel(this.Name, lblOver);
            // pathicon has to be set before SetLanguage runs, because SetLanguage loads the close
            // button's first image from this folder.
            pathicon = Application.StartupPath + "/Language/icon/";
            lblOver.Image = Image.FromFile(pathicon + @"friday-times.png");
            lblConfirm.Image = Image.FromFile(pathicon + @"friday-ok.png");
            uctlTitle.Text = Program.mainTitle;
            xmlH.comPropertyLabel(this.Name, uctlTitle);
            xmlH.comPropertyLabel(this.Name, uctlContent1);
            xmlH.comPropertyLabel(this.Name, uctlContent2);
            SetLanguage();
            this.Text = GetINI.Language_Load(iniLanguage, this.Name, "Title");

        }
        private void frmRegTips_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape cancels and Enter or Space accepts, and both close the dialog; neither key
            // opens the page that a click on lblConfirm opens.
            if (e.KeyValue == (int)Keys.Escape)
            {
                lblConfirm.BackColor = ColorTranslator.FromHtml("#3b90ff");
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            if (e.KeyValue == (int)Keys.Enter || e.KeyValue == (int)Keys.Space)
            {
                lblConfirm.BackColor = ColorTranslator.FromHtml("#3b90ff");
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        /// <summary>
        /// Fills the visible texts from the keys Title, label1, label2, button1 and button2, then
        /// pins the close button 2 pixels from the top and 20 pixels from the right edge; on a form
        /// 360 pixels wide its left edge is at 340.
        /// </summary>
        private void SetLanguage()
        {
            this.Text = GetINI.Language_Load(iniLanguage, this.Name, "Title");
            uctlContent1.Text = GetINI.Language_Load(iniLanguage, this.Name, "label1");
            uctlContent2.Text = GetINI.Language_Load(iniLanguage, this.Name, "label2");
            lblConfirm.Text = GetINI.Language_Load(iniLanguage, this.Name, "button1");
            lblOver.Text = GetINI.Language_Load(iniLanguage, this.Name, "button2");

            pbClose.Top = 2;
            pbClose.Left = this.Width - 20;
            // This first image has to be loaded before any mouse event, because the enter, leave
            // and press handlers dispose the current BackgroundImage without checking it for null.
            pbClose.BackgroundImage = Image.FromFile(pathicon + @"friday-close.png");
        }

        private void pbClose_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        private void pbClose_MouseEnter(object sender, EventArgs e)
        {
            // Image.FromFile keeps the file open and holds a GDI+ bitmap until disposed, so each
            // swap releases the previous image before loading a fresh copy; the enter, leave and
            // press handlers all follow this pattern.
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = Image.FromFile(pathicon + @"friday-close-r.png");
        }

        private void pbClose_MouseLeave(object sender, EventArgs e)
        {
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = Image.FromFile(pathicon + @"friday-close.png");
        }

        private void pbClose_MouseDown(object sender, MouseEventArgs e)
        {
            pbClose.BackgroundImage.Dispose();
            pbClose.BackgroundImage = Image.FromFile(pathicon + @"friday-close-d.png");
        }

        private void lblOver_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lblConfirm.BackColor = ColorTranslator.FromHtml("#3b90ff");
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void lblOver_MouseEnter(object sender, EventArgs e)
        {
            lblOver.BackColor = ColorTranslator.FromHtml("#fdb23d");
        }

        private void lblOver_MouseLeave(object sender, EventArgs e)
        {
            lblOver.BackColor = ColorTranslator.FromHtml("#fda227");
        }

        private void lblOver_MouseDown(object sender, MouseEventArgs e)
        {
            lblOver.BackColor = ColorTranslator.FromHtml("#dd8b22");
        }

        private void lblConfirm_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lblOver.BackColor = ColorTranslator.FromHtml("#dda522");
                // Process.Start with a bare URL relies on the shell's default handler; if that
                // throws, the same URL is passed to iexplore.exe, and a failure there escapes the
                // handler. The dialog stays open either way.
                try
                {
                    Process.Start(@"https://www.app-store-site.example/orders/?ln=" + Program.httpVersionCurrent + @"&sn=" + Program.setupName + @"&sn=" + Program.httpMachineCode);
                }
                catch
                {
                    Process.Start(@"iexplore.exe", @"https://www.app-store-site.example/orders/?ln=" + Program.httpVersionCurrent + @"&sn=" + Program.setupName + @"&sn=" + Program.httpMachineCode);
                }
            }
        }

        private void lblConfirm_MouseEnter(object sender, EventArgs e)
        {
            lblConfirm.BackColor = ColorTranslator.FromHtml("#2478FE");
        }

        private void lblConfirm_MouseLeave(object sender, EventArgs e)
        {
            lblConfirm.BackColor = ColorTranslator.FromHtml("#3b90ff");
        }

        private void lblConfirm_MouseDown(object sender, MouseEventArgs e)
        {
            lblConfirm.BackColor = ColorTranslator.FromHtml("#2850dd");
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds non-control components, so the check
            // avoids a null dereference on disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRegTips));
            this.pbClose = new System.Windows.Forms.PictureBox();
            this.lblOver = new System.Windows.Forms.Label();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.pbShow1 = new System.Windows.Forms.PictureBox();
            this.uctlContent2 = new ucTransparentLabel();
            this.uctlContent1 = new ucTransparentLabel();
            this.uctlTitle = new ucTransparentLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbShow1)).BeginInit();
            this.SuspendLayout();
            //
            // pbClose
            //
            this.pbClose.BackColor = System.Drawing.Color.Transparent;
            this.pbClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbClose.Location = new System.Drawing.Point(334, 2);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(20, 30);
            this.pbClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbClose.TabIndex = 109;
            this.pbClose.TabStop = false;
            this.pbClose.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbClose_MouseClick);
            this.pbClose.MouseDown += new MouseEventHandler(this.pbClose_MouseDown);
            this.pbClose.MouseEnter += new System.EventHandler(this.pbClose_MouseEnter);
            this.pbClose.MouseLeave += new System.EventHandler(this.pbClose_MouseLeave);
            //
            // lblOver
            //
            this.lblOver.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(161)))), ((int)(((byte)(39)))));
            this.lblOver.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblOver.Location = new System.Drawing.Point(40, 119);
            this.lblOver.Name = "lblOver";
            this.lblOver.Padding = new System.Windows.Forms.Padding(30, 0, 30, 0);
            this.lblOver.Size = new System.Drawing.Size(119, 35);
            this.lblOver.TabIndex = 113;
            this.lblOver.Text = "转至激活";
            this.lblOver.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblOver.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblOver_MouseClick);
            this.lblOver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblOver_MouseDown);
            this.lblOver.MouseEnter += new System.EventHandler(this.lblOver_MouseEnter);
            this.lblOver.MouseLeave += new System.EventHandler(this.lblOver_MouseLeave);
            //
            // lblConfirm
            //
            this.lblConfirm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(119)))), ((int)(((byte)(254)))));
            this.lblConfirm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblConfirm.Location = new System.Drawing.Point(201, 119);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.Padding = new System.Windows.Forms.Padding(30, 0, 30, 0);
            this.lblConfirm.Size = new System.Drawing.Size(119, 35);
            this.lblConfirm.TabIndex = 112;
            this.lblConfirm.Text = "确认";
            this.lblConfirm.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblConfirm.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblConfirm_MouseClick);
            this.lblConfirm.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblConfirm_MouseDown);
            this.lblConfirm.MouseEnter += new System.EventHandler(this.lblConfirm_MouseEnter);
            this.lblConfirm.MouseLeave += new System.EventHandler(this.lblConfirm_MouseLeave);
            //
            // pbShow1
            //
            this.pbShow1.BackColor = System.Drawing.Color.Transparent;
            this.pbShow1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbShow1.Image = ((System.Drawing.Image)(resources.GetObject("pbShow1.Image")));
            this.pbShow1.Location = new System.Drawing.Point(59, 46);
            this.pbShow1.Name = "pbShow1";
            this.pbShow1.Size = new System.Drawing.Size(32, 32);
            this.pbShow1.TabIndex = 130;
            this.pbShow1.TabStop = false;
            //
            // uctlContent2
            //
            this.uctlContent2.AutoSize = true;
            this.uctlContent2.Location = new System.Drawing.Point(107, 66);
            this.uctlContent2.Name = "uctlContent2";
            this.uctlContent2.Size = new System.Drawing.Size(11, 12);
            this.uctlContent2.TabIndex = 126;
            this.uctlContent2.Text = "*";
            this.uctlContent2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // uctlContent1
            //
            this.uctlContent1.AutoSize = true;
            this.uctlContent1.Location = new System.Drawing.Point(107, 38);
            this.uctlContent1.Name = "uctlContent1";
            this.uctlContent1.Size = new System.Drawing.Size(11, 12);
            this.uctlContent1.TabIndex = 125;
            this.uctlContent1.Text = "*";
            //
            // uctlTitle
            //
            this.uctlTitle.AutoSize = true;
            this.uctlTitle.Location = new System.Drawing.Point(50, 10);
            this.uctlTitle.Name = "uctlTitle";
            this.uctlTitle.Size = new System.Drawing.Size(77, 12);
            this.uctlTitle.TabIndex = 114;
            this.uctlTitle.Text = "PDF转换器";
            //
            // frmRegTips
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(360, 165);
            this.Controls.Add(this.pbShow1);
            this.Controls.Add(this.uctlContent2);
            this.Controls.Add(this.uctlContent1);
            this.Controls.Add(this.uctlTitle);
            this.Controls.Add(this.lblOver);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.pbClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmRegTips";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmRegTips_KeyDown);
            this.Text = "Dialog";
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbShow1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.PictureBox pbClose;
        private ucTransparentLabel uctlTitle;
        private System.Windows.Forms.Label lblOver;
        private System.Windows.Forms.Label lblConfirm;
        private ucTransparentLabel uctlContent2;
        private ucTransparentLabel uctlContent1;
        private System.Windows.Forms.PictureBox pbShow1;
    }
}
