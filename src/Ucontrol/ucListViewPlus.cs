using System.Drawing;
using System.Windows.Forms;

namespace PDFConvert.WinForm.Ucontrol
{
    /// <summary>
    /// The file list: each row shows its ItemInfomation (name, pages, page range, progress and
    /// status).
    /// </summary>
    public class ucListViewPlus : ListView
    {
        public ucListViewPlus()
        {
            View = View.Details;
            FullRowSelect = true;
            GridLines = true;
            HideSelection = false;
            MultiSelect = false;
        }

        public Font ItemFont
        {
            get { return Font; }
            set { Font = value; }
        }

        /// <summary>
        /// True when every item is Done or Error.
        /// </summary>
        public bool IsAllFinished
        {
            get
            {
                foreach (ListViewItem item in Items)
                {
                    StatusType status = ((ItemInfomation)item.Tag).Status;
                    if (status != StatusType.Done && status != StatusType.Error)
                        return false;
                }
                return true;
            }
        }

        public void RemoveFile(int index)
        {
            if (index >= 0 && index < Items.Count)
                Items.RemoveAt(index);
        }

        /// <summary>
        /// Shows the item's name and its progress, or its status text once it is not running.
        /// </summary>
        public void ShowItem(ListViewItem item, string[] statusTexts)
        {
            ItemInfomation info = (ItemInfomation)item.Tag;
            item.SubItems[1].Text = info.DisplayFileName;
            if (info.HasError)
                item.SubItems[4].Text = statusTexts[(int)StatusType.Error];
            else if (info.Status == StatusType.Start)
                item.SubItems[4].Text = info.PersentValue + "%";
            else
                item.SubItems[4].Text = statusTexts[(int)info.Status];
        }
    }
}
