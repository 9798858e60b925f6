using System.Drawing;
using System.Windows.Forms;

namespace PDFConvert.WinForm.Ucontrol
{
    /// <summary>
    /// Label that shows what lies behind it.
    /// </summary>
    public class ucTransparentLabel : Label
    {
        public ucTransparentLabel()
        {
            BackColor = Color.Transparent;
        }
    }
}
