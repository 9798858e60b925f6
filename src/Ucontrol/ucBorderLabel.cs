/*
 * Label that draws a solid border in BorderColor, with text aligned middle-right and 30-pixel left
 * and right padding. The constructor creates the pen, path and brush, the property setters and the
 * ForeColor override keep them in step, and Dispose releases them. Painting adds a border only
 * when BorderColor is not White, so the default colour means no border. The border comes from
 * ControlPaint.DrawBorder with BorderColor, so the pen's width and colour are not used in OnPaint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PDFConvert.WinForm.Ucontrol
{
    public class ucBorderLabel : Label
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private float borderSize;
        private Color borderColor;
        /// <summary>
        /// Follows BorderColor and BorderSize, and is transparent while the size is 0.
        /// </summary>
        private Pen drawPen;
        private GraphicsPath drawPath;
        /// <summary>
        /// Kept matching ForeColor by OnForeColorChanged.
        /// </summary>
        private SolidBrush forecolorBrush;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (forecolorBrush != null)
                    forecolorBrush.Dispose();
                if (drawPath != null)
                    drawPath.Dispose();
                if (drawPen != null)
                    drawPen.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // ucBorderLabel
            // 
            this.Font = new System.Drawing.Font(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(4706), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Padding = new System.Windows.Forms.Padding(30, 0, 30, 0);
            this.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Starts with a width of 1 and a White colour, matching the DefaultValue attributes, so a
        /// new label paints no border.
        /// </summary>
        public ucBorderLabel()
        {
            LOES243EbYKmKmg9PG.GnrIWmdSCJyrvlrpKd.pqRx9nrzcfaN8();
            this.components = null;
            this.InitializeComponent();
            this.borderSize = 1F;
            this.borderColor = System.Drawing.Color.White;
            this.drawPath = new GraphicsPath();
            this.drawPen = new Pen(new SolidBrush(this.borderColor), this.borderSize);
            this.forecolorBrush = new SolidBrush(this.ForeColor);
            this.Invalidate();
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The border's thickness")]
        [System.ComponentModel.DefaultValue(1F)]
        [System.ComponentModel.Browsable(true)]
        public float BorderSize
        {
            get { return this.borderSize; }
            set
            {
                this.borderSize = value;
                // A size of 0 makes the pen transparent but keeps its old width; any other size
                // restores BorderColor and sets the width.
                if (value == 0F)
                {
                    this.drawPen.Color = System.Drawing.Color.Transparent;
                }
                else
                {
                    this.drawPen.Color = this.BorderColor;
                    this.drawPen.Width = value;
                }
                // The setter raises TextChanged here instead of calling Invalidate.
                this.OnTextChanged(System.EventArgs.Empty);
            }
        }

        [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "White")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("The border color of this component")]
        public System.Drawing.Color BorderColor
        {
            get { return this.borderColor; }
            set
            {
                this.borderColor = value;
                // While BorderSize is 0 the pen stays transparent; the new colour is only stored
                // and takes effect once BorderSize becomes nonzero.
                if (this.BorderSize != 0F)
                {
                    this.drawPen.Color = value;
                }
                this.Invalidate();
            }
        }

        protected override void OnBackColorChanged(System.EventArgs e)
        {
            base.OnBackColorChanged(e);
            this.Invalidate();
        }

        protected override void OnForeColorChanged(System.EventArgs e)
        {
            // Copies the base ForeColor into the brush before the base raises ForeColorChanged.
            this.forecolorBrush.Color = base.ForeColor;
            base.OnForeColorChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            // White stands for no border, so a White border is never drawn.
            if (this.BorderColor != System.Drawing.Color.White)
            {
                // Turns off the standard border on every bordered paint, so only the drawn border
                // shows.
                this.BorderStyle = System.Windows.Forms.BorderStyle.None;
                this.BackColor = this.BackColor;
                // For a 100×20 label, the rectangle starts at (1,1) with a size of 99×19.
                System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(1, 1, this.Width - 1, this.Height - 1);
                System.Windows.Forms.ControlPaint.DrawBorder(e.Graphics, rectangle, this.BorderColor, System.Windows.Forms.ButtonBorderStyle.Solid);
            }
        }
    }
}
