using System.Drawing;
using System.Windows.Forms;

namespace PDFConvert.bllSkinForm
{
    /// <summary>
    /// Base of the dialogs: no system title bar (each dialog draws its own title and close
    /// picture); dragging the dialog moves it.
    /// </summary>
    public class SkinChild : Form
    {
        private Point dragStart;

        public SkinChild()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            dragStart = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                Location = new Point(Left + e.X - dragStart.X, Top + e.Y - dragStart.Y);
            base.OnMouseMove(e);
        }
    }
}
