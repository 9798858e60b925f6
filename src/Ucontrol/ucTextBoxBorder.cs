/*
 * A TextBox that draws its own one-pixel border onto the window DC, and grey placeholder text when
 * it is empty and unfocused. The mouse and focus overrides record hover state and invalidate,
 * which causes repaint messages. WndProc then lets the base paint first, draws the border in
 * HotColor or BorderColor according to focus and hover, and after message 0xf draws the
 * placeholder. The border is drawn only when BorderStyle is FixedSingle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PDFConvert.WinForm.Ucontrol
{
    [ToolboxItem(true)]
    public class ucTextBoxBorder:TextBox 
    {
        /// <summary>
        /// Placeholder text that DrawString paints while the box is empty.
        /// </summary>
        private string m_BackGroundText;
        #region --------------公开属性----------------------------
        [Description("背景文字"), Category("行为"), DefaultValue(true)]

      
        public string BackGroundText
        {
            set
            {
                m_BackGroundText = value;
                this.Invalidate();
                // Invalidate only queues a repaint; DrawString paints the placeholder immediately,
                // and WndProc paints it again on the next 0xf message.
                this.DrawString();
            }
            get
            {
                return this.m_BackGroundText;
            }

        }
        private Image m_Img;
        public Image Img
        {
            get { return m_Img; }
            set { m_Img = value; }
        }
        private string m_Tag;
        public string Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }

        }
        #endregion
        #region --------------私有变量----------------------------
        /// <summary>
        /// Gates both the invalidations in the mouse and focus overrides and the colour choice in
        /// WndProc.
        /// </summary>
        private bool _HotTrack = true;
        private Color _BorderColor = Color.FromArgb(167, 166, 170);
        private Color _HotColor = Color.FromArgb(51, 94, 168);
        private System.ComponentModel.IContainer components = null;
        #region --------------绘制相关---------------------------
        //获得指定窗口客户区或整个窗口的设备描述表
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        //释放 DC
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

       
        /// <summary>
        /// Set on every mouse move and cleared on leave; WndProc reads it to pick HotColor for an
        /// unfocused box.
        /// </summary>
        private bool _IsMouseOver;
        #endregion
        #endregion
        #region --------------公开属性----------------------------

        /// <summary>
        /// 获得或设置一个值，指示当鼠标经过控件时控件边框是否发生变化。只在控件的BorderStyle
        /// 为FixedSingle时有效
        /// </summary>
        [Description("获得或设置一个值，指示当鼠标经过控件时控件边框是否发生变化。只在控件的BorderStyle为FixedSingle时有效"), Category("行为"), DefaultValue(true)]
        public bool HotTrack
        {
            get
            {
                return this._HotTrack;
            }
            set
            {
                _HotTrack = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 获得或设置控件的边框颜色
        /// </summary>
        [Description("获得或设置控件的边框颜色"), Category("外观"), DefaultValue(typeof(Color), "#A7A6AA")]
        public System.Drawing.Color BorderColor
        {
            get
            {
                return this._BorderColor;
            }
            set
            {
                _BorderColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 获得或设置当鼠标经过控件时控件的边框颜色
        /// </summary>
        [Description("获得或设置当鼠标经过控件时控件的边框颜色。只在控件的BorderStyle为FixedSingle时有效"), Category("外观"), DefaultValue(typeof(Color), "#335EA8")]
        public System.Drawing.Color HotColor
        {
            get
            {
                return this._HotColor;
            }
            set
            {
                _HotColor = value;
                this.Invalidate();
            }
        }

        #endregion
        #region ----------------受保护方法---------------
        /// <summary>
        /// 绘制背景文字
        /// </summary>
        private void DrawString()
        {
            // The placeholder appears only when the box has no text and no focus, so it goes away
            // once the user clicks in or types. It is drawn through CreateGraphics outside any
            // paint cycle, centred in ClientRectangle.
            if (!Focused && string.IsNullOrEmpty(this.Text))
            {
                Graphics g = this.CreateGraphics();
                TextRenderer.DrawText(g, this.BackGroundText, this.Font, this.ClientRectangle, Color.Gray, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                g.Dispose();
            }
        }

      
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // With HotTrack on, Invalidate brings the paint messages that WndProc handles to
            // redraw the border in the hover colour.
            _IsMouseOver = true;
            if (_HotTrack)
                this.Invalidate();
            base.OnMouseMove(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            _IsMouseOver = false;
            if (_HotTrack)
                this.Invalidate();
            base.OnMouseLeave(e);
        }
        protected override void OnGotFocus(EventArgs e)
        {
            // Focus changes the colour WndProc picks, so the box is repainted when HotTrack is on.
            if (_HotTrack)
                this.Invalidate();
            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            if (_HotTrack)
                this.Invalidate();
            base.OnLostFocus(e);
        }

        #endregion
        #region --------------消息处理方法-------------
        protected override void WndProc(ref Message m)
        {
            // The base handles the message first so the edit control paints its content; the
            // border is drawn afterwards on top, using the window DC so it can reach the whole
            // window rectangle.
            base.WndProc(ref m);
            // Border work runs only after message 0xf or 0x133. A zero DC handle returns from the
            // method, so the placeholder step below is skipped too.
            if (m.Msg == 0xf || m.Msg == 0x133)
            {
                IntPtr hdc = GetWindowDC(m.HWnd);
                if (hdc.ToInt32() == 0) return;
                //绘制边框
                if (this.BorderStyle == BorderStyle.FixedSingle)
                {
                    Pen pen = new Pen(_BorderColor, 1.0f);
                    // With HotTrack on, focus wins: a focused box uses HotColor, otherwise hover
                    // decides. With HotTrack off the pen keeps BorderColor.
                    if (_HotTrack)
                    {
                        if (this.Focused)
                            pen.Color = _HotColor;
                        else
                        {
                            if (_IsMouseOver)
                                pen.Color = _HotColor;
                            else
                                pen.Color = _BorderColor;
                        }
                    }
                    Graphics g = Graphics.FromHdc(hdc);
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    // Width - 1 and Height - 1 keep the right and bottom edges inside the window;
                    // e.g. a 100 by 21 box gets a rectangle from (0,0) to (99,20).
                    g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                    g.Dispose();
                    pen.Dispose();
                }
                m.Result = IntPtr.Zero;
                // The window DC is released after each pass so no handle is held between messages.
                ReleaseDC(m.HWnd, hdc);
            }
            // Only message 0xf also repaints the placeholder, drawn over the content the base just
            // painted.
            if (m.Msg == 0xf)
            {
                DrawString();
            }

        }


        #endregion
        #region -------------- 公开方法----------------------
        public ucTextBoxBorder()
        {
            InitializeComponent();
            // ResizeRedraw repaints on resize; UpdateStyles applies these flags to the already
            // created window.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }
        #endregion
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
        }
    }
}
