/*
 * Plays a looping frame animation in a picture box from numbered image files named by the filePath
 * prefix. When the control loads, it checks that all six frame files exist, and only then starts a
 * 200 ms timer. Each tick shows the next frame as the picture box background and wraps after the
 * last one. filePath must be set before the control loads, because both the existence check and
 * every tick build file names from it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace PDFConvert.WinForm.Ucontrol
{
    public class ucAnimation_StartConvert : UserControl
    {
        private string imgFN = string.Empty;
        /// <summary>
        /// Number of frames; the frame files are numbered from 1 up to this value.
        /// </summary>
        private int aniCount = 6;
        public bool runtimes = false;
        /// <summary>
        /// 1-based number of the next frame to show.
        /// </summary>
        int currentFrame = 1;
        /// <summary>
        /// Created only in the load handler, so it stays null when a frame file is missing; Dispose
        /// checks for that.
        /// </summary>
        private System.Windows.Forms.Timer frameTimer;

        public ucAnimation_StartConvert()
        {
            LOES243EbYKmKmg9PG.GnrIWmdSCJyrvlrpKd.pqRx9nrzcfaN8();
            InitializeComponent();
        }

        /// <summary>
        /// 初始图片路径
        /// </summary>
        public string filePath
        {
            get { return imgFN; }
            set { imgFN = value; }
        }

        /// <summary>
        /// 时间周期
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Frame name is the prefix, then the frame number, then a fixed suffix; prefix "a" and
            // frame 3 give "a3" followed by that suffix.
            string imgFileName = this.imgFN + currentFrame.ToString() + PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(4722);
            pictureBox1.BackgroundImage = Image.FromFile(imgFileName);
            currentFrame++;
            // After frame 6 the counter returns to 1, so frames cycle 1 to 6, and a full garbage
            // collection runs once per cycle.
            if (currentFrame > aniCount)
            {
                currentFrame = 1;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        private void ucAnimation_StartConvert_Load(object sender, EventArgs e)
        {
            bool imgLoaded = true;
            // Any missing frame leaves imgLoaded false, so the timer is never created and no tick
            // ever calls Image.FromFile.
            for (int i = 1; i <= aniCount; i++)
            {
                string imgFileName = imgFN + i.ToString() + PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(4722);
                if (!File.Exists(imgFileName))
                {
                    imgLoaded = false;
                }
            }
            if (imgLoaded)
            {
                frameTimer = new Timer();
                frameTimer.Interval = 200;
                frameTimer.Enabled = true;
                frameTimer.Tick += new EventHandler(timer_Tick);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (frameTimer != null))
            {
                frameTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(4734);
            this.pictureBox1.Size = new System.Drawing.Size(220, 85);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // ucAnimation_StartConvert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.pictureBox1);
            this.Name = PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(4760);
            this.Size = new System.Drawing.Size(220, 85);
            this.Load += new System.EventHandler(this.ucAnimation_StartConvert_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
    }
}
