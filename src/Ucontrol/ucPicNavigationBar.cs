/*
 * Gives the main window's function buttons a flat label look: setting Selected switches a label
 * between the highlight colours (white text) and a white background (dark text).
 */
using System.Drawing;
using System.Windows.Forms;

namespace PDFConvert.WinForm.Ucontrol
{
    /// <summary>
    /// One function button of the main window; the selected one is highlighted.
    /// </summary>
    public class ucPicNavigationBar : Label
    {
        /// <summary>
        /// Backing field; read it through Selected, whose setter also sets the colours.
        /// </summary>
        private bool selected;

        public ucPicNavigationBar()
        {
            AutoSize = false;
            TextAlign = ContentAlignment.MiddleLeft;
            Padding = new Padding(8, 0, 0, 0);
            Cursor = Cursors.Hand;
            // Assigning the property rather than the field applies the unselected colours from the
            // start.
            Selected = false;
        }

        public Font menuFont
        {
            get { return Font; }
            set { Font = value; }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                BackColor = value ? ColorTranslator.FromHtml("#2477FE") : Color.White;
                ForeColor = value ? Color.White : ColorTranslator.FromHtml("#333333");
            }
        }
    }
}
