/*
 * A progress bar control that shows progress as a coloured label whose width grows with Value,
 * with a transparent label centred over it showing the percent text. Setting Value invalidates the
 * control and calls DrawString, which recomputes the size and position of both labels from the
 * control's current size. The static helpers build or fill rounded and plain rectangle paths for
 * painting.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PDFConvert.WinForm.Ucontrol
{
	public class ucProgressBar1_ : UserControl
	{
		private int m_Value;
		private IContainer components;
		private Label lblProgressColor;
		private ucTransparentLabel ucTransparentLabel1;

		public ucProgressBar1_()
		{
			this.components = null;
			this.InitializeComponent();
			// User painting with double buffering avoids flicker when Value changes often, and
			// ResizeRedraw repaints the control on every resize.
			base.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
			// The coloured bar starts empty at the top-left corner and as tall as the control.
			this.lblProgressColor.Width = 0;
			this.lblProgressColor.Top = 0;
			this.lblProgressColor.Left = 0;
			this.lblProgressColor.Height = base.Height;
			this.ucTransparentLabel1.Top = (base.Height - this.ucTransparentLabel1.Height) / 2;
		}

		private void DrawString()
		{
			this.ucTransparentLabel1.Text = this.Value + "%";
			this.lblProgressColor.Height = base.Height;
			this.ucTransparentLabel1.Top = (base.Height - this.ucTransparentLabel1.Height) / 2;
			this.ucTransparentLabel1.Left = (base.Width - this.ucTransparentLabel1.Width) / 2;
			// Multiplying before dividing keeps integer precision: a width of 195 at Value 40
			// gives 7800 / 100 = 78 pixels, whereas dividing first would give 0.
			this.lblProgressColor.Width = base.Width * this.Value / 100;
		}

		public static void FillRoundRectangle(Graphics g, Brush brush, Rectangle rect, int cornerRadius)
		{
			// The using block disposes the path once it has been filled.
			using (GraphicsPath path = ucProgressBar1_.CreateRoundedRectanglePath1(rect, cornerRadius))
			{
				lock (path)
				{
					g.FillPath(brush, path);
				}
			}
		}

		internal static GraphicsPath CreateRoundedRectanglePath1(Rectangle rect, int cornerRadius)
		{
			GraphicsPath path = new GraphicsPath();
			// Traces clockwise from the top-left corner. Each corner arc spans 90 degrees inside a
			// square whose side is twice the radius, straight edges join the arcs, and CloseFigure
			// joins the last edge back to the start.
			path.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180f, 90f);
			path.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - cornerRadius * 2, rect.Y);
			path.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y, cornerRadius * 2, cornerRadius * 2, 270f, 90f);
			path.AddLine(rect.Right, rect.Y + cornerRadius * 2, rect.Right, rect.Y + rect.Height - cornerRadius * 2);
			path.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y + rect.Height - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0f, 90f);
			path.AddLine(rect.Right - cornerRadius * 2, rect.Bottom, rect.X + cornerRadius * 2, rect.Bottom);
			path.AddArc(rect.X, rect.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90f, 90f);
			path.AddLine(rect.X, rect.Bottom - cornerRadius * 2, rect.X, rect.Y + cornerRadius * 2);
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Ignores cornerRadius and returns a plain rectangle path.
		/// </summary>
		internal static GraphicsPath CreateRoundedRectanglePath2(Rectangle rect, int cornerRadius)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(rect);
			path.CloseFigure();
			return path;
		}

		public int Value
		{
			get
			{
				return this.m_Value;
			}
			set
			{
				this.m_Value = value;
				base.Invalidate(false);
				this.DrawString();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The percent label is added first, so it sits above the coloured label in the z-order and
		/// stays readable as the bar fills.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblProgressColor = new Label();
			this.ucTransparentLabel1 = new ucTransparentLabel();
			base.SuspendLayout();
			this.lblProgressColor.BackColor = Color.Turquoise;
			this.lblProgressColor.Location = new Point(3, 5);
			this.lblProgressColor.Name = "lblProgressColor";
			this.lblProgressColor.Size = new Size(30, 23);
			this.lblProgressColor.TabIndex = 1;
			this.ucTransparentLabel1.AutoSize = true;
			this.ucTransparentLabel1.Font = new Font("微软雅黑", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.ucTransparentLabel1.Location = new Point(83, 5);
			this.ucTransparentLabel1.Name = "ucTransparentLabel1";
			this.ucTransparentLabel1.Size = new Size(19, 19);
			this.ucTransparentLabel1.TabIndex = 2;
			this.ucTransparentLabel1.Text = "%";
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.BorderStyle = BorderStyle.Fixed3D;
			base.Controls.Add(this.ucTransparentLabel1);
			base.Controls.Add(this.lblProgressColor);
			base.Name = "ucProgressBar1_";
			base.Size = new Size(195, 30);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
