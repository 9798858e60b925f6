/*
 * A Label that paints its own face: it clears to BackColor, stretches BackgroundImg over the whole
 * control when one is set, then draws Text in ForeColor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace PDFConvert.WinForm.Ucontrol
{
    public class ucLabelBimg : Label
    {
        public ucLabelBimg()
            : base()
        {
            InitializeComponent();
        }
        private Image backImg;
        [Category("扩展属性"), Description("背景图片")]
        public Image BackgroundImg
        {
            get { return backImg; }
            set
            {
                backImg = value;
                this.Invalidate();
            }
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Graphics g = pe.Graphics;
            // Clear wipes whatever base.OnPaint drew, so only the image and text drawn below show.
            g.Clear(this.BackColor);
            if (BackgroundImg != null) g.DrawImage(BackgroundImg, 0, 0, this.Width, this.Height);
            Brush brush = new SolidBrush(this.ForeColor);
            // Text starts 40 pixels from the left and is centred vertically by integer halving;
            // e.g. Height 30 and font height 12 give y = 9. TextAlign plays no part here.
            g.DrawString(this.Text, this.Font, brush, new PointF(40, (this.Height - this.Font.Height) / 2));
            brush.Dispose();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 设计控件时生成的代码块
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
