/*
 * Shows a feedback dialog that takes the user's e-mail address and a message and sends them by
 * SMTP to a fixed recipient. The constructor builds the controls, then fills their text from
 * language files keyed by the form's Name and loads icons from the Image/Icon folder under the
 * startup path. Clicking the confirm label checks that both fields are non-blank and builds a
 * subject from the address, the current version and a timestamp. It then calls the static
 * SendEmail, whose 1 or 0 result chooses a success or an error message box. The close button's
 * hover and press handlers swap its image, disposing the previous one each time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Net;
using System.Net.Mail;

namespace PDFConvert.WinForm
{
    public class frmEmail : PDFConvert.bllSkinForm.SkinChild
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pbClose;
        private System.Windows.Forms.PictureBox picFigure;
        private System.Windows.Forms.Label lblThank;
        private System.Windows.Forms.Label lblThankdes;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Panel pnlEmail;
        private PDFConvert.WinForm.Ucontrol.ucTextBoxBorder txtEmail;
        private System.Windows.Forms.Panel pnlMessage;
        private PDFConvert.WinForm.Ucontrol.ucTextBoxBorder txtMessage;
        private System.Windows.Forms.Label uctlTitle;
        private System.Windows.Forms.Label lblConfirm;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Copied from Program when the form is created; used to build languagePath and as the
        /// language key for every Language_Load call.
        /// </summary>
        string iniLanguage = Program.iniLanguage;
        /// <summary>
        /// Set in the constructor to StartupPath\Language\&lt;iniLanguage&gt;\ and handed to
        /// xmlHandle.
        /// </summary>
        string languagePath = string.Empty;
        /// <summary>
        /// Every image is loaded by appending a file name to this path, so it must end with a
        /// separator.
        /// </summary>
        string spathicon = string.Empty;

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this file, so this branch does not run here; the
            // child controls are released through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The constructor later overrides several of these values: the close button's position,
        /// and the text boxes' sizes and locations.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEmail));
            this.pbClose = new System.Windows.Forms.PictureBox();
            this.picFigure = new System.Windows.Forms.PictureBox();
            this.lblThank = new System.Windows.Forms.Label();
            this.lblThankdes = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pnlEmail = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtEmail = new PDFConvert.WinForm.Ucontrol.ucTextBoxBorder();
            this.pnlMessage = new System.Windows.Forms.Panel();
            this.txtMessage = new PDFConvert.WinForm.Ucontrol.ucTextBoxBorder();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.uctlTitle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFigure)).BeginInit();
            this.pnlEmail.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbClose
            // 
            this.pbClose.BackColor = System.Drawing.Color.Transparent;
            this.pbClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbClose.Location = new System.Drawing.Point(522, 0);
            this.pbClose.Margin = new System.Windows.Forms.Padding(0);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(20, 30);
            this.pbClose.TabIndex = 0;
            this.pbClose.TabStop = false;
            this.pbClose.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbClose_MouseClick);
            this.pbClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbClose_MouseDown);
            this.pbClose.MouseEnter += new System.EventHandler(this.pbClose_MouseEnter);
            this.pbClose.MouseLeave += new System.EventHandler(this.pbClose_MouseLeave);
            // 
            // picFigure
            // 
            this.picFigure.Location = new System.Drawing.Point(50, 54);
            this.picFigure.Margin = new System.Windows.Forms.Padding(0);
            this.picFigure.Name = "picFigure";
            this.picFigure.Size = new System.Drawing.Size(50, 50);
            this.picFigure.TabIndex = 1;
            this.picFigure.TabStop = false;
            // 
            // lblThank
            // 
            this.lblThank.AutoSize = true;
            this.lblThank.BackColor = System.Drawing.Color.Transparent;
            this.lblThank.Font = new System.Drawing.Font(this.Font.FontFamily, 22F);
            this.lblThank.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblThank.Location = new System.Drawing.Point(121, 51);
            this.lblThank.Margin = new System.Windows.Forms.Padding(0);
            this.lblThank.Name = "lblThank";
            this.lblThank.Size = new System.Drawing.Size(95, 35);
            this.lblThank.TabIndex = 2;
            // 
            // lblThankdes
            // 
            this.lblThankdes.AutoSize = true;
            this.lblThankdes.BackColor = System.Drawing.Color.Transparent;
            this.lblThankdes.Font = new System.Drawing.Font(this.Font.FontFamily, 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblThankdes.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblThankdes.Location = new System.Drawing.Point(126, 90);
            this.lblThankdes.Name = "lblThankdes";
            this.lblThankdes.Size = new System.Drawing.Size(49, 14);
            this.lblThankdes.TabIndex = 3;
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.BackColor = System.Drawing.Color.Transparent;
            this.lblEmail.Font = new System.Drawing.Font(this.Font.FontFamily, 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblEmail.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblEmail.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblEmail.Location = new System.Drawing.Point(50, 124);
            this.lblEmail.Margin = new System.Windows.Forms.Padding(0);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(42, 14);
            this.lblEmail.TabIndex = 4;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.Font = new System.Drawing.Font(this.Font.FontFamily, 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblMessage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMessage.Location = new System.Drawing.Point(50, 194);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(56, 14);
            this.lblMessage.TabIndex = 4;
            // 
            // pnlEmail
            // 
            this.pnlEmail.Controls.Add(this.panel1);
            this.pnlEmail.Location = new System.Drawing.Point(54, 145);
            this.pnlEmail.Margin = new System.Windows.Forms.Padding(0);
            this.pnlEmail.Name = "pnlEmail";
            this.pnlEmail.Size = new System.Drawing.Size(440, 30);
            this.pnlEmail.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.txtEmail);
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(438, 28);
            this.panel1.TabIndex = 1;
            // 
            // txtEmail
            // 
            this.txtEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.txtEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtEmail.Font = new System.Drawing.Font(this.Font.FontFamily, 9F);
            this.txtEmail.Location = new System.Drawing.Point(2, 8);
            this.txtEmail.Margin = new System.Windows.Forms.Padding(0);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(436, 14);
            this.txtEmail.TabIndex = 0;
            this.txtEmail.BackGroundText = "";
            // 
            // pnlMessage
            // 
            this.pnlMessage.Controls.Add(this.txtMessage);
            this.pnlMessage.Location = new System.Drawing.Point(55, 216);
            this.pnlMessage.Name = "pnlMessage";
            this.pnlMessage.Size = new System.Drawing.Size(440, 120);
            this.pnlMessage.TabIndex = 6;
            // 
            // txtMessage
            // 
            this.txtMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMessage.Font = new System.Drawing.Font(this.Font.FontFamily, 9F);
            this.txtMessage.Location = new System.Drawing.Point(2, 2);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(436, 116);
            this.txtMessage.TabIndex = 1;
            this.txtMessage.BackGroundText = "";
            // 
            // lblConfirm
            // 
            this.lblConfirm.BackColor = System.Drawing.Color.FromArgb(36, 119, 254);
            this.lblConfirm.Location = new System.Drawing.Point(375, 357);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.Size = new System.Drawing.Size(119, 35);
            this.lblConfirm.TabIndex = 113;
            this.lblConfirm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblConfirm.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblConfirm_MouseClick);
            this.lblConfirm.MouseEnter += new System.EventHandler(this.lblConfirm_MouseEnter);
            this.lblConfirm.MouseLeave += new System.EventHandler(this.lblConfirm_MouseLeave);
            // 
            // uctlTitle
            // 
            this.uctlTitle.AutoSize = true;
            this.uctlTitle.BackColor = System.Drawing.Color.Transparent;
            this.uctlTitle.Location = new System.Drawing.Point(38, 12);
            this.uctlTitle.Name = "uctlTitle";
            this.uctlTitle.Size = new System.Drawing.Size(77, 12);
            this.uctlTitle.TabIndex = 112;
            this.uctlTitle.Click += new System.EventHandler(this.uctlTitle_Click);
            // 
            // frmEmail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(546, 406);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.uctlTitle);
            this.Controls.Add(this.pnlMessage);
            this.Controls.Add(this.pnlEmail);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.lblThankdes);
            this.Controls.Add(this.lblThank);
            this.Controls.Add(this.picFigure);
            this.Controls.Add(this.pbClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmEmail";
            this.Text = "frmEmail";
            this.Load += new System.EventHandler(this.frmEmail_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFigure)).EndInit();
            this.pnlEmail.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlMessage.ResumeLayout(false);
            this.pnlMessage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public frmEmail()
        {
            // Must run first, because every later line in the constructor writes to controls
            // created here.
            InitializeComponent();

            languagePath = System.Windows.Forms.Application.StartupPath + "\\Language\\" + iniLanguage + "\\";
            spathicon = System.Windows.Forms.Application.StartupPath + "/Image/Icon/";

            xmlHandle xml = new xmlHandle(iniLanguage, languagePath);
            // Applies localized properties to the form using its Name as the section key;
            // this.Text is set right after, so that value wins over anything this call sets.
            xml.comPropertyForm(this.Name, this);
            xml.comPropertyLabel(this.Name, lblConfirm);
            this.Text = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "skinTitle");
            uctlTitle.Text = Program.mainTitle;

            // Runs after Program.mainTitle is assigned, so any text this call sets replaces the
            // main title.
            xml.comPropertyLabel(this.Name, uctlTitle);

            xml.comPropertyLabel(this.Name, lblThank);
            xml.comPropertyLabel(this.Name, lblThankdes);

            // Comes after the comPropertyLabel call on lblConfirm, so this string is the button
            // text that remains.
            lblConfirm.Text = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblConfirmAll");

            pbClose.Top = 2;
            // The button is 20 px wide, so Width - 20 places it flush with the right edge,
            // replacing the designer position.
            pbClose.Left = this.Width - 20;
            // The hover handlers change Image, not BackgroundImage, so this picture stays
            // underneath whatever state image is shown.
            pbClose.BackgroundImage = Image.FromFile(spathicon + "Email_close.png");

            picFigure.Image = Image.FromFile(spathicon + "Email_figure.png");

            lblThank.Text = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblThank");
            lblThankdes.Text = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblThankdes");

            lblEmail.Image = Image.FromFile(spathicon + "Email.png");
            lblMessage.Image = Image.FromFile(spathicon + "Message.png");

            // The two leading spaces keep the text clear of the left-aligned icon.
            lblEmail.Text = "  " + PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblEmailTips");
            lblMessage.Text = "  " + PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblMsgTips");

            // The grey shows as a 1 px border around the text boxes, which are sized 2 px smaller
            // and inset by 1 px.
            pnlMessage.BackColor = Color.FromArgb(220, 220, 220);
            pnlEmail.BackColor = Color.FromArgb(220, 220, 220);

            // With pnlMessage at 440x120, the message box becomes 438x116 at (1,1), leaving a 1 px
            // grey edge on each side.
            txtMessage.Height = pnlMessage.Height - 2;
            txtMessage.Width = pnlMessage.Width - 2;
            txtMessage.Location = new Point(1, 1);

            txtEmail.Width = pnlEmail.Width - 2;
            // Centres the box vertically: with a panel height of 30 and a box height of 14, the
            // top is (30 - 14) / 2 = 8.
            txtEmail.Location = new Point(0, (pnlEmail.Height - txtEmail.Height) / 2);

            txtMessage.BackGroundText = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "txtMsgTips");
            txtEmail.BackGroundText = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "txtEmailTips");

            txtEmail.TabStop = false;
            txtMessage.TabStop = false;
        }

        private void frmEmail_Load(object sender, EventArgs e)
        {
        }

        private void pbClose_MouseEnter(object sender, EventArgs e)
        {
            // Image.FromFile holds the file and a GDI handle until disposed, so the old image is
            // released before it is replaced.
            if (pbClose.Image != null) pbClose.Image.Dispose();
            pbClose.Image = Image.FromFile(spathicon + "Email_close_enter.png");
        }

        private void pbClose_MouseLeave(object sender, EventArgs e)
        {
            if (pbClose.Image != null) pbClose.Image.Dispose();
            pbClose.Image = Image.FromFile(spathicon + "Email_close.png");
        }
        /// <summary>
        /// Shows the pressed image; MouseLeave restores the normal one.
        /// </summary>
        private void pbClose_MouseDown(object sender, MouseEventArgs e)
        {
            if (pbClose.Image != null) pbClose.Image.Dispose();
            pbClose.Image = Image.FromFile(spathicon + "Email_close_click.png");
        }
        private void pbClose_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button closes the form; the empty Tag and the Cancel result tell a
            // caller using ShowDialog that nothing was sent.
            if (e.Button == MouseButtons.Left)
            {
                this.Tag = "";
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Runs the same validation and send steps as lblConfirm_MouseClick, without the button
        /// colour change.
        /// </summary>
        private void picSubmit_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A blank or whitespace-only field moves focus to it and returns without any
                // message.
                if (txtEmail.Text.Trim() == "")
                {
                    txtEmail.Focus();
                    return;
                }
                if (txtMessage.Text.Trim() == "")
                {
                    txtMessage.Focus();
                    return;
                }

                string emailstr = "support@feedback.example";
                // Splitting on ';' lets the recipient string hold several addresses; a single
                // address gives a one-element array.
                string[] emails = emailstr.Split(';');

                string subject = txtEmail.Text.Trim() + "," + Program.httpVersionCurrent + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string message = txtMessage.Text.Trim();

                // The subject is the trimmed e-mail address + "," + version + "," + the time as
                // yyyy-MM-dd HH:mm:ss. The body is the user's trimmed message.
                bool IsSuccess = SendEmail("sender@feedback.example", PDFConvert.bllBase.ini_config.read_ini("mail password", ".\\system.ini"), emails, subject, message, null, "smtp.126.com") == 1;
                // On success the form closes; on failure it stays open with the typed text kept,
                // so the user can send again.
                if (IsSuccess)
                {
                    string prompTitle = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblPromp");
                    string prompText = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lbltext");
                    MessageBox.Show(prompText, prompTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.Close();
                }
                else
                {
                    string prompTitle = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblPromp");
                    string prompFile = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblFile");
                    MessageBox.Show(prompFile, prompTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        //发邮件
        public static int SendEmail(string sendEmailAddress, string sendEmailPwd, string[] msgToEmail, string title, string content, string[] attachmentFiles, string host)
        {
            // The login name is the part before the first '@', for example "name" from
            // "name@host"; an address with no '@' is used whole.
            string[] sendName = sendEmailAddress.Split('@');


            SmtpClient client = new SmtpClient(host);
            client.UseDefaultCredentials = false;
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            client.Credentials = new NetworkCredential(sendName[0], sendEmailPwd);

            MailMessage msg = new MailMessage();

            // MailAddress throws on a malformed address; this and the recipient loop run outside
            // the try, so such errors reach the caller instead of returning 0.
            msg.From = new MailAddress(sendEmailAddress);
            for (int i = 0; i < msgToEmail.Length; i++)
            {
                msg.To.Add(new MailAddress(msgToEmail[i]));
            }

            msg.Subject = title;
            msg.SubjectEncoding = System.Text.Encoding.UTF8;//subject主题编码
            msg.Body = content;
            msg.BodyEncoding = System.Text.Encoding.UTF8;//body主题编码
            // A null array skips attachments. Each file is opened as a stream under its bare file
            // name, and those streams are released when msg is disposed in the finally block. A
            // missing file throws here, before the try.
            if (attachmentFiles != null)
            {
                for (int i = 0; i < attachmentFiles.Length; i++)
                {
                    System.IO.FileStream fsAttachmentFileStream = System.IO.File.OpenRead(attachmentFiles[i]);          //创建一个文件流 
                    string AttachmentFileName = System.IO.Path.GetFileName(attachmentFiles[i]);         //得到文件名 
                    msg.Attachments.Add(new Attachment(fsAttachmentFileStream, AttachmentFileName));    //添加附件资源
                }
            }

            // The body is marked as HTML, so mail clients render any markup the user typed.
            msg.IsBodyHtml = true;
            msg.Priority = MailPriority.High;

            //异常 
            try
            {
                client.Send(msg);
                return 1;
            }
            catch
            {
                return 0;
            }
            finally
            {
                msg.Dispose();
                client.Dispose();
            }
        }

        private void lblConfirm_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Switches to the pressed shade before validation, so the colour changes even when
                // a blank field stops the send.
                lblConfirm.BackColor = System.Drawing.ColorTranslator.FromHtml("#1E6EDF");

                if (txtEmail.Text.Trim() == "")
                {
                    txtEmail.Focus();
                    return;
                }
                if (txtMessage.Text.Trim() == "")
                {
                    txtMessage.Focus();
                    return;
                }
                string emailstr = "support@feedback.example";
                string[] emails = emailstr.Split(';');

                string subject = txtEmail.Text.Trim() + "," + Program.httpVersionCurrent + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string message = txtMessage.Text.Trim();

                // The subject is the trimmed e-mail address + "," + version + "," + the time as
                // yyyy-MM-dd HH:mm:ss. The body is the user's trimmed message.
                bool IsSuccess = SendEmail("sender@feedback.example", PDFConvert.bllBase.ini_config.read_ini("mail password", ".\\system.ini"), emails, subject, message, null, "smtp.126.com") == 1;
                if (IsSuccess)
                {
                    string prompTitle = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblPromp");
                    string prompText = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lbltext");
                    MessageBox.Show(prompText, prompTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.Close();
                }
                else
                {
                    string prompTitle = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblPromp");
                    string prompFile = PDFConvert.bllBase.GetINI.Language_Load(iniLanguage, this.Name, "lblFile");
                    MessageBox.Show(prompFile, prompTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void lblConfirm_MouseEnter(object sender, EventArgs e)
        {
            lblConfirm.BackColor = System.Drawing.ColorTranslator.FromHtml("#1A59B5");
        }

        private void lblConfirm_MouseLeave(object sender, EventArgs e)
        {
            // Same colour as the designer's FromArgb(36, 119, 254), restoring the resting look
            // after hover or press.
            lblConfirm.BackColor = System.Drawing.ColorTranslator.FromHtml("#2477FE");
        }

        private void uctlTitle_Click(object sender, EventArgs e)
        {

        }
    }
}
