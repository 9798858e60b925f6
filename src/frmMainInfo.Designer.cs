namespace PDFConvert.WinForm
{
    partial class frmMainInfo
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlNav;
        private System.Windows.Forms.FlowLayoutPanel flpTool;
        private System.Windows.Forms.Label lblAddFile;
        private System.Windows.Forms.Label lblRemove;
        private System.Windows.Forms.Label lblPause;
        public System.Windows.Forms.PictureBox picClearList;
        public System.Windows.Forms.Label lblClearListTxt;
        private System.Windows.Forms.Label lblRegister;
        private System.Windows.Forms.Label lblCheckUpdate;
        private System.Windows.Forms.Label lblFeedback;
        public PDFConvert.WinForm.Ucontrol.ucListViewPlus lviewFile;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colPages;
        private System.Windows.Forms.ColumnHeader colRange;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.TextBox txtRange;
        private System.Windows.Forms.FlowLayoutPanel flpOptions;
        private System.Windows.Forms.Panel pnlWordFormat;
        private System.Windows.Forms.RadioButton rbtnDocx;
        public System.Windows.Forms.RadioButton rbtnDoc;
        private System.Windows.Forms.Panel pnlEngine;
        public System.Windows.Forms.RadioButton rbtnView;
        internal System.Windows.Forms.RadioButton rbtnEngine;
        private System.Windows.Forms.Panel pnlMerge;
        public System.Windows.Forms.RadioButton rbtnMergeY;
        private System.Windows.Forms.RadioButton rbtnMergeN;
        private System.Windows.Forms.Panel pnlPicture;
        private System.Windows.Forms.Label lblPicFormat;
        internal System.Windows.Forms.ComboBox cboPicFormat;
        private System.Windows.Forms.Panel pnlSplit;
        private System.Windows.Forms.Label lblSplitMode;
        internal System.Windows.Forms.ComboBox cboSplitMode;
        internal System.Windows.Forms.NumericUpDown nudInterval;
        private System.Windows.Forms.Panel pnlWater;
        private System.Windows.Forms.Label lblWater;
        internal System.Windows.Forms.ComboBox cboWater;
        internal System.Windows.Forms.TextBox txtWater;
        private System.Windows.Forms.Label lblWaterImage;
        private System.Windows.Forms.Label lblOutPath;
        internal System.Windows.Forms.TextBox txtOutPath;
        private System.Windows.Forms.Label lblBrowse;
        private PDFConvert.WinForm.Ucontrol.ucLabelBimg lblStart;
        private PDFConvert.WinForm.Ucontrol.ucAnimation_StartConvert anConvert;
        internal System.Windows.Forms.Label lblMessage;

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
            this.pnlNav = new System.Windows.Forms.Panel();
            this.flpTool = new System.Windows.Forms.FlowLayoutPanel();
            this.lblAddFile = new System.Windows.Forms.Label();
            this.lblRemove = new System.Windows.Forms.Label();
            this.lblPause = new System.Windows.Forms.Label();
            this.picClearList = new System.Windows.Forms.PictureBox();
            this.lblClearListTxt = new System.Windows.Forms.Label();
            this.lblRegister = new System.Windows.Forms.Label();
            this.lblCheckUpdate = new System.Windows.Forms.Label();
            this.lblFeedback = new System.Windows.Forms.Label();
            this.lviewFile = new PDFConvert.WinForm.Ucontrol.ucListViewPlus();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colPages = new System.Windows.Forms.ColumnHeader();
            this.colRange = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.txtRange = new System.Windows.Forms.TextBox();
            this.flpOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlWordFormat = new System.Windows.Forms.Panel();
            this.rbtnDocx = new System.Windows.Forms.RadioButton();
            this.rbtnDoc = new System.Windows.Forms.RadioButton();
            this.pnlEngine = new System.Windows.Forms.Panel();
            this.rbtnView = new System.Windows.Forms.RadioButton();
            this.rbtnEngine = new System.Windows.Forms.RadioButton();
            this.pnlMerge = new System.Windows.Forms.Panel();
            this.rbtnMergeY = new System.Windows.Forms.RadioButton();
            this.rbtnMergeN = new System.Windows.Forms.RadioButton();
            this.pnlPicture = new System.Windows.Forms.Panel();
            this.lblPicFormat = new System.Windows.Forms.Label();
            this.cboPicFormat = new System.Windows.Forms.ComboBox();
            this.pnlSplit = new System.Windows.Forms.Panel();
            this.lblSplitMode = new System.Windows.Forms.Label();
            this.cboSplitMode = new System.Windows.Forms.ComboBox();
            this.nudInterval = new System.Windows.Forms.NumericUpDown();
            this.pnlWater = new System.Windows.Forms.Panel();
            this.lblWater = new System.Windows.Forms.Label();
            this.cboWater = new System.Windows.Forms.ComboBox();
            this.txtWater = new System.Windows.Forms.TextBox();
            this.lblWaterImage = new System.Windows.Forms.Label();
            this.lblOutPath = new System.Windows.Forms.Label();
            this.txtOutPath = new System.Windows.Forms.TextBox();
            this.lblBrowse = new System.Windows.Forms.Label();
            this.lblStart = new PDFConvert.WinForm.Ucontrol.ucLabelBimg();
            this.anConvert = new PDFConvert.WinForm.Ucontrol.ucAnimation_StartConvert();
            this.lblMessage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picClearList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
            this.flpTool.SuspendLayout();
            this.flpOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlNav
            // 
            this.pnlNav.AutoScroll = true;
            this.pnlNav.BackColor = System.Drawing.Color.White;
            this.pnlNav.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlNav.Name = "pnlNav";
            this.pnlNav.Size = new System.Drawing.Size(200, 620);
            // 
            // flpTool
            // 
            this.flpTool.Controls.Add(this.lblAddFile);
            this.flpTool.Controls.Add(this.lblRemove);
            this.flpTool.Controls.Add(this.lblPause);
            this.flpTool.Controls.Add(this.picClearList);
            this.flpTool.Controls.Add(this.lblClearListTxt);
            this.flpTool.Controls.Add(this.lblRegister);
            this.flpTool.Controls.Add(this.lblCheckUpdate);
            this.flpTool.Controls.Add(this.lblFeedback);
            this.flpTool.Location = new System.Drawing.Point(205, 4);
            this.flpTool.Name = "flpTool";
            this.flpTool.Size = new System.Drawing.Size(750, 30);
            // 
            // lblAddFile, lblRemove, lblPause, lblClearListTxt, lblRegister, lblCheckUpdate, lblFeedback
            // 
            foreach (System.Windows.Forms.Label label in new System.Windows.Forms.Label[] { this.lblAddFile, this.lblRemove, this.lblPause, this.lblClearListTxt, this.lblRegister, this.lblCheckUpdate, this.lblFeedback })
            {
                label.AutoSize = true;
                label.Cursor = System.Windows.Forms.Cursors.Hand;
                label.ForeColor = System.Drawing.Color.FromArgb(36, 119, 254);
                label.Margin = new System.Windows.Forms.Padding(6, 6, 12, 0);
            }
            this.lblAddFile.Name = "lblAddFile";
            this.lblAddFile.Click += new System.EventHandler(this.lblAddFile_Click);
            this.lblRemove.Name = "lblRemove";
            this.lblRemove.Click += new System.EventHandler(this.lblRemove_Click);
            this.lblPause.Name = "lblPause";
            this.lblPause.Click += new System.EventHandler(this.lblPause_Click);
            this.lblClearListTxt.Name = "lblClearListTxt";
            this.lblClearListTxt.Margin = new System.Windows.Forms.Padding(0, 6, 12, 0);
            this.lblClearListTxt.Click += new System.EventHandler(this.picClearList_Click);
            this.lblRegister.Name = "lblRegister";
            this.lblRegister.Click += new System.EventHandler(this.lblRegister_Click);
            this.lblCheckUpdate.Name = "lblCheckUpdate";
            this.lblCheckUpdate.Click += new System.EventHandler(this.lblCheckUpdate_Click);
            this.lblFeedback.Name = "lblFeedback";
            this.lblFeedback.Click += new System.EventHandler(this.lblFeedback_Click);
            // 
            // picClearList
            // 
            this.picClearList.BackColor = System.Drawing.Color.FromArgb(36, 119, 254);
            this.picClearList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picClearList.Margin = new System.Windows.Forms.Padding(6, 8, 4, 0);
            this.picClearList.Name = "picClearList";
            this.picClearList.Size = new System.Drawing.Size(10, 10);
            this.picClearList.Click += new System.EventHandler(this.picClearList_Click);
            // 
            // lviewFile
            // 
            this.lviewFile.AllowDrop = true;
            this.lviewFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lviewFile.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colType, this.colName, this.colPages, this.colRange, this.colStatus });
            this.lviewFile.Location = new System.Drawing.Point(205, 40);
            this.lviewFile.Name = "lviewFile";
            this.lviewFile.Size = new System.Drawing.Size(750, 360);
            this.lviewFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.lviewFile_DragDrop);
            this.lviewFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.lviewFile_DragEnter);
            this.lviewFile.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lviewFile_MouseDoubleClick);
            this.colType.Width = 50;
            this.colName.Width = 330;
            this.colPages.Width = 60;
            this.colRange.Width = 170;
            this.colStatus.Width = 120;
            // 
            // txtRange
            // 
            this.txtRange.Name = "txtRange";
            this.txtRange.Visible = false;
            this.txtRange.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRange_KeyDown);
            this.txtRange.Leave += new System.EventHandler(this.txtRange_Leave);
            // 
            // flpOptions
            // 
            this.flpOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpOptions.Controls.Add(this.pnlWordFormat);
            this.flpOptions.Controls.Add(this.pnlEngine);
            this.flpOptions.Controls.Add(this.pnlMerge);
            this.flpOptions.Controls.Add(this.pnlPicture);
            this.flpOptions.Controls.Add(this.pnlSplit);
            this.flpOptions.Controls.Add(this.pnlWater);
            this.flpOptions.Location = new System.Drawing.Point(205, 405);
            this.flpOptions.Name = "flpOptions";
            this.flpOptions.Size = new System.Drawing.Size(750, 120);
            // 
            // pnlWordFormat, pnlEngine, pnlMerge: two choices each
            // 
            this.pnlWordFormat.Controls.Add(this.rbtnDocx);
            this.pnlWordFormat.Controls.Add(this.rbtnDoc);
            this.pnlWordFormat.Name = "pnlWordFormat";
            this.pnlWordFormat.Size = new System.Drawing.Size(360, 28);
            this.rbtnDocx.Checked = true;
            this.rbtnDocx.Location = new System.Drawing.Point(0, 4);
            this.rbtnDocx.Name = "rbtnDocx";
            this.rbtnDocx.Size = new System.Drawing.Size(170, 22);
            this.rbtnDoc.Location = new System.Drawing.Point(180, 4);
            this.rbtnDoc.Name = "rbtnDoc";
            this.rbtnDoc.Size = new System.Drawing.Size(170, 22);
            this.pnlEngine.Controls.Add(this.rbtnView);
            this.pnlEngine.Controls.Add(this.rbtnEngine);
            this.pnlEngine.Name = "pnlEngine";
            this.pnlEngine.Size = new System.Drawing.Size(360, 28);
            this.rbtnView.Checked = true;
            this.rbtnView.Location = new System.Drawing.Point(0, 4);
            this.rbtnView.Name = "rbtnView";
            this.rbtnView.Size = new System.Drawing.Size(170, 22);
            this.rbtnEngine.Location = new System.Drawing.Point(180, 4);
            this.rbtnEngine.Name = "rbtnEngine";
            this.rbtnEngine.Size = new System.Drawing.Size(170, 22);
            this.pnlMerge.Controls.Add(this.rbtnMergeY);
            this.pnlMerge.Controls.Add(this.rbtnMergeN);
            this.pnlMerge.Name = "pnlMerge";
            this.pnlMerge.Size = new System.Drawing.Size(360, 28);
            this.rbtnMergeY.Location = new System.Drawing.Point(0, 4);
            this.rbtnMergeY.Name = "rbtnMergeY";
            this.rbtnMergeY.Size = new System.Drawing.Size(170, 22);
            this.rbtnMergeN.Checked = true;
            this.rbtnMergeN.Location = new System.Drawing.Point(180, 4);
            this.rbtnMergeN.Name = "rbtnMergeN";
            this.rbtnMergeN.Size = new System.Drawing.Size(170, 22);
            // 
            // pnlPicture
            // 
            this.pnlPicture.Controls.Add(this.lblPicFormat);
            this.pnlPicture.Controls.Add(this.cboPicFormat);
            this.pnlPicture.Name = "pnlPicture";
            this.pnlPicture.Size = new System.Drawing.Size(360, 28);
            this.lblPicFormat.Location = new System.Drawing.Point(0, 6);
            this.lblPicFormat.Name = "lblPicFormat";
            this.lblPicFormat.Size = new System.Drawing.Size(150, 20);
            this.cboPicFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPicFormat.Items.AddRange(new object[] { "BMP", "EMF", "GIF", "JPG", "PNG", "TIF", "WMF" });
            this.cboPicFormat.Location = new System.Drawing.Point(160, 3);
            this.cboPicFormat.Name = "cboPicFormat";
            this.cboPicFormat.Size = new System.Drawing.Size(100, 22);
            // 
            // pnlSplit
            // 
            this.pnlSplit.Controls.Add(this.lblSplitMode);
            this.pnlSplit.Controls.Add(this.cboSplitMode);
            this.pnlSplit.Controls.Add(this.nudInterval);
            this.pnlSplit.Name = "pnlSplit";
            this.pnlSplit.Size = new System.Drawing.Size(500, 28);
            this.lblSplitMode.Location = new System.Drawing.Point(0, 6);
            this.lblSplitMode.Name = "lblSplitMode";
            this.lblSplitMode.Size = new System.Drawing.Size(150, 20);
            this.cboSplitMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSplitMode.Location = new System.Drawing.Point(160, 3);
            this.cboSplitMode.Name = "cboSplitMode";
            this.cboSplitMode.Size = new System.Drawing.Size(240, 22);
            this.nudInterval.Location = new System.Drawing.Point(410, 3);
            this.nudInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudInterval.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudInterval.Name = "nudInterval";
            this.nudInterval.Size = new System.Drawing.Size(70, 22);
            this.nudInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // pnlWater
            // 
            this.pnlWater.Controls.Add(this.lblWater);
            this.pnlWater.Controls.Add(this.cboWater);
            this.pnlWater.Controls.Add(this.txtWater);
            this.pnlWater.Controls.Add(this.lblWaterImage);
            this.pnlWater.Name = "pnlWater";
            this.pnlWater.Size = new System.Drawing.Size(740, 28);
            this.lblWater.Location = new System.Drawing.Point(0, 6);
            this.lblWater.Name = "lblWater";
            this.lblWater.Size = new System.Drawing.Size(150, 20);
            this.cboWater.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWater.Location = new System.Drawing.Point(160, 3);
            this.cboWater.Name = "cboWater";
            this.cboWater.Size = new System.Drawing.Size(120, 22);
            this.txtWater.Location = new System.Drawing.Point(290, 3);
            this.txtWater.Name = "txtWater";
            this.txtWater.Size = new System.Drawing.Size(330, 22);
            this.lblWaterImage.AutoSize = true;
            this.lblWaterImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblWaterImage.ForeColor = System.Drawing.Color.FromArgb(36, 119, 254);
            this.lblWaterImage.Location = new System.Drawing.Point(630, 6);
            this.lblWaterImage.Name = "lblWaterImage";
            this.lblWaterImage.Click += new System.EventHandler(this.lblWaterImage_Click);
            // 
            // lblOutPath, txtOutPath, lblBrowse
            // 
            this.lblOutPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOutPath.Location = new System.Drawing.Point(205, 538);
            this.lblOutPath.Name = "lblOutPath";
            this.lblOutPath.Size = new System.Drawing.Size(110, 20);
            this.txtOutPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutPath.Location = new System.Drawing.Point(320, 535);
            this.txtOutPath.Name = "txtOutPath";
            this.txtOutPath.Size = new System.Drawing.Size(480, 22);
            this.lblBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBrowse.AutoSize = true;
            this.lblBrowse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBrowse.ForeColor = System.Drawing.Color.FromArgb(36, 119, 254);
            this.lblBrowse.Location = new System.Drawing.Point(810, 538);
            this.lblBrowse.Name = "lblBrowse";
            this.lblBrowse.Click += new System.EventHandler(this.lblBrowse_Click);
            // 
            // lblStart
            // 
            this.lblStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStart.BackColor = System.Drawing.Color.FromArgb(36, 119, 254);
            this.lblStart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblStart.ForeColor = System.Drawing.Color.White;
            this.lblStart.Location = new System.Drawing.Point(815, 570);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(140, 40);
            this.lblStart.Click += new System.EventHandler(this.lblStart_Click);
            // 
            // anConvert
            // 
            this.anConvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.anConvert.Location = new System.Drawing.Point(590, 570);
            this.anConvert.Name = "anConvert";
            this.anConvert.Size = new System.Drawing.Size(220, 40);
            this.anConvert.Visible = false;
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(204, 51, 51);
            this.lblMessage.Location = new System.Drawing.Point(205, 580);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(380, 30);
            // 
            // frmMainInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            this.ClientSize = new System.Drawing.Size(960, 620);
            this.Controls.Add(this.txtRange);
            this.Controls.Add(this.lviewFile);
            this.Controls.Add(this.flpTool);
            this.Controls.Add(this.flpOptions);
            this.Controls.Add(this.lblOutPath);
            this.Controls.Add(this.txtOutPath);
            this.Controls.Add(this.lblBrowse);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.anConvert);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.pnlNav);
            this.Name = "frmMainInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMainInfo_FormClosing);
            this.Shown += new System.EventHandler(this.frmMainInfo_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.picClearList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
            this.flpTool.ResumeLayout(false);
            this.flpTool.PerformLayout();
            this.flpOptions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
