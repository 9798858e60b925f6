/*
 * Runs the main conversion window. The constructor builds one navigation bar per format and
 * localizes every caption. AddFiles fills the list only with files that the chosen format accepts,
 * and ConvertList queues Ready items and converts them one by one on the UI thread. While a
 * conversion runs, UpdateProcess calls Application.DoEvents, so pause, remove and closing are
 * handled between steps; that is why ConvertList checks that each dequeued item is still listed
 * and stops once isClose is set. SelectFormat empties a non-empty list when the format changes, so
 * listed files always fit targetFormat. The option controls are copied into Fconstant's shared
 * settings at the start of each ConvertList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PDFConvert.bllBase;
using PDFConvert.bllConvert;
using PDFConvert.WinForm.Ucontrol;

namespace PDFConvert.WinForm
{
    /// <summary>
    /// The main window: one function per conversion format, the file list with page ranges and
    /// progress, the options the converters read, and the way to every dialog.
    /// </summary>
    public partial class frmMainInfo : Form
    {
        /// <summary>
        /// Language folder name, read once from Program and used for every LanguageText lookup and
        /// for the xmlHandle path.
        /// </summary>
        private string iniLanguage = Program.iniLanguage;
        /// <summary>
        /// One bar per function, built in the constructor; each Tag holds its Fconstant.FORMAT,
        /// which SelectFormat and the click handlers read back.
        /// </summary>
        private ucPicNavigationBar[] navBars;
        /// <summary>
        /// Localized status names in StatusType declaration order, handed to ShowItem on every
        /// redraw.
        /// </summary>
        private string[] statusTexts;
        /// <summary>
        /// Range text shown when an item's saved page range is empty, meaning all pages.
        /// </summary>
        private string strPageAll;
        /// <summary>
        /// Function whose input types AddFiles accepts and whose converter ConvertList runs; it
        /// holds the enum's default value until the constructor selects PDF_WORD.
        /// </summary>
        private Fconstant.FORMAT targetFormat;
        /// <summary>
        /// Item whose range cell txtRange is editing; null when no edit is open, so Leave commits
        /// at most once.
        /// </summary>
        private ListViewItem rangeItem;

        /// <summary>
        /// Set by FormClosing; ConvertList then takes no further item, and the background update
        /// check posts no prompt.
        /// </summary>
        public bool isClose = false;
        /// <summary>
        /// Maps a file's full path to its ListViewItem once that file's conversion starts; removing
        /// the item drops the entry.
        /// </summary>
        public Dictionary<string, object> diclst = new Dictionary<string, object>();
        /// <summary>
        /// Items waiting for conversion; ConvertList fills and drains it, and ClearList empties it.
        /// </summary>
        public Queue<object> fileQueue = new Queue<object>();

        public frmMainInfo()
        {
            // The machine code is stored in Program before any control is built.
            Program.httpMachineCode = reg.MachineCode();
            InitializeComponent();

            xmlHandle xmlhandle = new xmlHandle(iniLanguage, Application.StartupPath + @"\Language\" + iniLanguage + @"\");
            xmlhandle.comPropertyForm(this.Name, this);
            xmlhandle.comPropertyListView(this.Name, lviewFile);

            // PDF is the name DocToPDF reads TO_PDF under, not a function of its own.
            string[] formats = Enum.GetNames(typeof(Fconstant.FORMAT)).Where(name => name != "PDF").ToArray();
            // Bars stack in 29-pixel steps at 28 pixels high, leaving a 1-pixel gap; the third bar
            // (i = 2) sits at y = 58, and each bar is 20 pixels narrower than pnlNav, so 180 of
            // its 200.
            navBars = formats.Select((format, i) => new ucPicNavigationBar
            {
                Name = "nav" + format,
                Text = LanguageText(format),
                Tag = Enum.Parse(typeof(Fconstant.FORMAT), format),
                Location = new System.Drawing.Point(0, i * 29),
                Size = new System.Drawing.Size(pnlNav.Width - 20, 28),
            }).ToArray();
            foreach (ucPicNavigationBar bar in navBars)
            {
                // Each bar selects the format stored in its own Tag.
                bar.Click += (sender, e) => SelectFormat((Fconstant.FORMAT)((Control)sender).Tag);
                pnlNav.Controls.Add(bar);
            }
            xmlhandle.comPropertyucPicNavigationBar(this.Name, navBars);
            Label[] toolbar = { lblAddFile, lblRemove, lblPause, lblClearListTxt, lblRegister, lblCheckUpdate, lblFeedback };
            xmlhandle.comPropertyTmenu(this.Name, toolbar);

            // Each label's text is looked up under its control name in the form's language
            // section; this runs after comPropertyTmenu, so it overrides whatever that set on the
            // toolbar labels.
            foreach (Label label in toolbar.Concat(new Label[] { lblPicFormat, lblSplitMode, lblWater, lblWaterImage, lblOutPath, lblBrowse, lblStart }))
            {
                label.Text = LanguageText(label.Name);
            }
            foreach (RadioButton button in new RadioButton[] { rbtnDocx, rbtnDoc, rbtnView, rbtnEngine, rbtnMergeY, rbtnMergeN })
            {
                button.Text = LanguageText(button.Name);
            }
            foreach (ColumnHeader column in lviewFile.Columns)
            {
                // Columns are keyed by position, from col0 for type to col4 for status.
                column.Text = LanguageText("col" + column.Index);
            }
            statusTexts = Enum.GetNames(typeof(StatusType)).Select(LanguageText).ToArray();
            strPageAll = GetINI.Language_Load(iniLanguage, "PageArea", "strPageAll");
            // Split modes are listed in tsplitpagemode declaration order, so ConvertList can cast
            // SelectedIndex straight back to the enum.
            cboSplitMode.Items.AddRange(Enum.GetNames(typeof(Fconstant.tsplitpagemode)).Select(LanguageText).ToArray());
            // Watermark indices are 0 none, 1 text, 2 image; ConvertList and lblWaterImage_Click
            // depend on this order.
            cboWater.Items.AddRange(new object[] { LanguageText("waterNone"), LanguageText("waterText"), LanguageText("waterImage") });
            // Assumes picFormat's first values follow the combo's BMP to WMF order, because
            // ConvertList turns the index back into a picFormat.
            cboPicFormat.SelectedIndex = (int)Fconstant.picFormat.JPG;
            cboSplitMode.SelectedIndex = 0;
            cboWater.SelectedIndex = 0;
            // Output defaults to the user's Personal (documents) folder.
            txtOutPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The list is still empty here, so nothing is cleared; the call sets targetFormat,
            // highlights the bar and shows the Word options.
            SelectFormat(Fconstant.FORMAT.PDF_WORD);
            Refresh_Method();

            // The first start is recorded; files handed to the program at start are listed once.
            ini_config config = new ini_config(".\\system.ini");
            if (Program.apprunFirst)
            {
                config.write_ini("run first", "False", ".\\system.ini");
            }
            // Setup files are one '|'-separated path string; they are filtered against PDF_WORD,
            // the function just selected.
            string setupFiles = ini_config.read_ini("setup", ".\\system.ini");
            if (setupFiles != "")
            {
                AddFiles(setupFiles.Split('|'));
                config.write_ini("setup", "", ".\\system.ini");
            }
            // The buttons follow whether any setup file was actually listed.
            SetThreeButtonValidate(lviewFile.Items.Count > 0);
        }

        private string LanguageText(string key)
        {
            // All lookups use the section named after the form, "frmMainInfo".
            return GetINI.Language_Load(iniLanguage, this.Name, key);
        }

        /// <summary>
        /// The file types the converter of a format reads.
        /// </summary>
        public static string[] InputTypes(Fconstant.FORMAT format)
        {
            // Each call returns a new array of lower-case extensions with a leading dot; formats
            // without a case, such as PDF_SPLIT, accept only .pdf.
            switch (format)
            {
                case Fconstant.FORMAT.PDF_WORD:
                    return new[] { ".pdf", ".fdf", ".ppt", ".pptx", ".xls", ".xlsx" };
                case Fconstant.FORMAT.PDF_EXCEL:
                    return new[] { ".pdf", ".ppt", ".pptx", ".doc", ".docx" };
                case Fconstant.FORMAT.PDF_PPT:
                    return new[] { ".pdf", ".xls", ".xlsx", ".doc", ".docx" };
                case Fconstant.FORMAT.PDF_HTML:
                case Fconstant.FORMAT.PDF_TXT:
                case Fconstant.FORMAT.PDF_IMAGE:
                    return new[] { ".pdf", ".doc", ".docx", ".ppt", ".pptx", ".xls", ".xlsx" };
                case Fconstant.FORMAT.IMG_PDF:
                    return new[] { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };
                case Fconstant.FORMAT.TO_PDF:
                case Fconstant.FORMAT.TO_PDFA:
                case Fconstant.FORMAT.TO_PDFUA:
                    return new[] { ".doc", ".docx", ".ppt", ".pptx", ".xls", ".xlsx" };
                case Fconstant.FORMAT.DOCX_RE_FDFX:
                case Fconstant.FORMAT.XLSX_RE_FDFX:
                case Fconstant.FORMAT.PPTX_RE_FDFX:
                case Fconstant.FORMAT.HTML_RE_FDFX:
                case Fconstant.FORMAT.TXT_RE_FDFX:
                case Fconstant.FORMAT.PDF_RE_WORD:
                    return new[] { ".pdf", ".fdf" };
                default:
                    return new[] { ".pdf" };
            }
        }

        /// <summary>
        /// Makes format the target, shows the options its converter reads and empties the list
        /// when it holds files of another function.
        /// </summary>
        public void SelectFormat(Fconstant.FORMAT format)
        {
            // The list is cleared only on a real change; clicking the current bar again keeps the
            // files.
            if (format != targetFormat && lviewFile.Items.Count > 0)
            {
                ClearList();
            }
            targetFormat = format;
            foreach (ucPicNavigationBar bar in navBars)
            {
                bar.Selected = (Fconstant.FORMAT)bar.Tag == format;
            }
            // The Word format and engine choices apply to both PDF_WORD and PDF_RE_WORD.
            bool toWord = format == Fconstant.FORMAT.PDF_WORD || format == Fconstant.FORMAT.PDF_RE_WORD;
            pnlWordFormat.Visible = toWord;
            pnlEngine.Visible = toWord;
            pnlMerge.Visible = format == Fconstant.FORMAT.IMG_PDF;
            pnlWater.Visible = format == Fconstant.FORMAT.IMG_PDF || format == Fconstant.FORMAT.TO_PDF || format == Fconstant.FORMAT.TO_PDFA || format == Fconstant.FORMAT.TO_PDFUA;
            pnlPicture.Visible = format == Fconstant.FORMAT.PDF_IMAGE || format == Fconstant.FORMAT.PDF_EXTRACT_IMAGE;
            pnlSplit.Visible = format == Fconstant.FORMAT.PDF_SPLIT;
        }

        /// <summary>
        /// Lists the files the current function reads, each once.
        /// </summary>
        public void AddFiles(IEnumerable<string> paths)
        {
            foreach (string path in paths)
            {
                // Lower-cased so that "A.PDF" matches ".pdf" from InputTypes.
                string extension = Path.GetExtension(path).ToLower();
                // Only an exact, case-sensitive match of the full path counts as already listed.
                bool listed = lviewFile.Items.Cast<ListViewItem>().Any(item => ((ItemInfomation)item.Tag).FileFullPath == path);
                // Listed, missing or unaccepted files are skipped without a message, so a mixed
                // drop lists only the fitting ones.
                if (listed || !File.Exists(path) || !InputTypes(targetFormat).Contains(extension))
                {
                    continue;
                }
                string pages = "";
                // Only PDFs get a page count; a file Aspose cannot open keeps an empty page cell
                // but is still listed.
                if (extension == ".pdf")
                {
                    try
                    {
                        pages = new Aspose.Pdf.Document(path).Pages.Count.ToString();
                    }
                    catch
                    {
                    }
                }
                ItemInfomation info = new ItemInfomation(path);
                // Subitems follow the column order type, name, pages, range, status; report.docx,
                // for example, shows type "DOCX", and the range starts as strPageAll.
                ListViewItem lv = new ListViewItem(new[] { extension.TrimStart('.').ToUpper(), info.DisplayFileName, pages, strPageAll, "" });
                lv.Tag = info;
                lviewFile.Items.Add(lv);
                lviewFile.ShowItem(lv, statusTexts);
            }
            // Runs even when nothing was added.
            SetThreeButtonValidate(lviewFile.Items.Count > 0);
        }

        /// <summary>
        /// Converts every Ready item to the current format in the output folder. Merging and
        /// merging images run once, since their converters walk the whole list.
        /// </summary>
        public void ConvertList()
        {
            string folder = txtOutPath.Text;
            // The folder is created up front; Directory.CreateDirectory throws on an empty path
            // before anything is queued.
            Directory.CreateDirectory(folder);
            // For PDF_IMAGE the combo index is shifted into the PDFToBmp block of picFormat, so
            // index 4 (PNG) becomes PDFToBmp + 4; other functions use the index as it is.
            Fconstant.pictureFormat = (Fconstant.picFormat)(cboPicFormat.SelectedIndex + (targetFormat == Fconstant.FORMAT.PDF_IMAGE ? (int)Fconstant.picFormat.PDFToBmp : 0));
            // These static Fconstant fields are what the converters read, so the settings are
            // fixed for the whole run.
            Fconstant.g_splitsettings.split_page_mode = (Fconstant.tsplitpagemode)cboSplitMode.SelectedIndex;
            Fconstant.g_splitsettings.split_page_interval = (int)nudInterval.Value;
            Fconstant.g_WaterSettings.int_mode = cboWater.SelectedIndex;
            // Only the stamp kind chosen in cboWater gets txtWater's text; the other is set to
            // empty.
            Fconstant.g_WaterSettings.textStamp = cboWater.SelectedIndex == 1 ? txtWater.Text : "";
            Fconstant.g_WaterSettings.imageStamp = cboWater.SelectedIndex == 2 ? txtWater.Text : "";
            // Merging converts once for the whole list: with three Ready items under PDF_MERGE,
            // only the first is queued, because the queue is no longer empty after it; IMG_PDF
            // merges only when Yes is checked and more than one item is listed.
            bool once = targetFormat == Fconstant.FORMAT.PDF_MERGE || (targetFormat == Fconstant.FORMAT.IMG_PDF && rbtnMergeY.Checked && lviewFile.Items.Count > 1);
            foreach (ListViewItem item in lviewFile.Items)
            {
                // Items that are done, failed, running or paused are not queued again.
                if (((ItemInfomation)item.Tag).Status == StatusType.Ready && !(once && fileQueue.Count > 0))
                {
                    fileQueue.Enqueue(item);
                }
            }

            SetRunning(true);
            lblMessage.Text = "";
            // The loop holds the UI thread; DoEvents in UpdateProcess lets clicks and closing
            // happen inside it, so isClose is checked before each item.
            while (fileQueue.Count > 0 && !isClose)
            {
                ListViewItem item = (ListViewItem)fileQueue.Dequeue();
                // An item removed while waiting in the queue is skipped.
                if (!lviewFile.Items.Contains(item))
                {
                    continue;
                }
                ItemInfomation info = (ItemInfomation)item.Tag;
                info.Status = StatusType.Start;
                diclst[info.FileFullPath] = item;
                lviewFile.ShowItem(item, statusTexts);
                // The output path is the folder plus the file name without its extension, so
                // folder D:\out and a\report.pdf give D:\out\report.
                string outPath = Path.Combine(folder, Path.GetFileNameWithoutExtension(info.FileFullPath));
                if (targetFormat == Fconstant.FORMAT.PDF_COMPRESS || targetFormat == Fconstant.FORMAT.PDF_UNSIGN)
                {
                    // These converters write into a folder named after the file.
                    Directory.CreateDirectory(outPath);
                }
                Convert convert = new Convert(info.FileFullPath, outPath, targetFormat, this);
                // When the converter cannot start, the item is flagged as an error and set to 100
                // percent without converting.
                if (convert.CloseDirect)
                {
                    info.HasError = true;
                    convert.UpdateProcess(this, item, 100);
                    continue;
                }
                // Each converter message replaces the message line.
                convert.ai += (sender, e) => lblMessage.Text = e.Message;
                // The extension is passed lower-cased, as in AddFiles.
                convert.SaveConvert(this, Path.GetExtension(info.FileFullPath).ToLower(), item);
                convert.Dispose();
            }
            // Restores the controls also when closing stopped the loop early.
            SetRunning(false);
        }

        private void SetRunning(bool running)
        {
            // While running, navigation, options, adding and the output path stay locked, so
            // neither the settings nor the list's function can change mid-run; remove and pause
            // stay usable.
            pnlNav.Enabled = !running;
            flpOptions.Enabled = !running;
            lblAddFile.Enabled = !running;
            txtOutPath.Enabled = !running;
            anConvert.Visible = running;
            if (running)
            {
                lblStart.Enabled = false;
                picClearList.Enabled = false;
                lblClearListTxt.Enabled = false;
            }
            else
            {
                // Afterwards start, clear and remove follow whether any item is left.
                SetThreeButtonValidate(lviewFile.Items.Count > 0);
            }
        }

        /// <summary>
        /// Moves the item's progress and lets the window answer (pause, remove) between steps.
        /// </summary>
        public void UpdateProcess(TempClass temp)
        {
            // An out-of-range index, for example after a removal has shrunk the list, is ignored.
            if (temp.index < 0 || temp.index >= lviewFile.Items.Count)
            {
                return;
            }
            ListViewItem item = lviewFile.Items[temp.index];
            ((ItemInfomation)item.Tag).PersentValue = temp.process;
            lviewFile.ShowItem(item, statusTexts);
            // Pumps pending messages so the window repaints and answers pause, remove and close
            // while the conversion holds the UI thread.
            Application.DoEvents();
        }

        /// <summary>
        /// Enables or disables the start, clear and remove buttons.
        /// </summary>
        public void SetThreeButtonValidate(bool enable)
        {
            lblStart.Enabled = enable;
            picClearList.Enabled = enable;
            lblClearListTxt.Enabled = enable;
            lblRemove.Enabled = enable;
        }

        /// <summary>
        /// Shows the title and registration state again, e.g. after registering.
        /// </summary>
        public void Refresh_Method()
        {
            this.Text = Program.mainTitle;
            // The register link is shown only to unregistered users.
            lblRegister.Visible = !new reg().Is_Reg();
        }

        private void ClearList()
        {
            // The queue and the path map are emptied together with the list, so no stale item is
            // converted later.
            lviewFile.Items.Clear();
            diclst.Clear();
            fileQueue.Clear();
            lblMessage.Text = "";
            SetThreeButtonValidate(false);
        }

        #region list
        private void lblAddFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                // The filter is named after the selected bar and lists its input types, for
                // PDF_WORD "*.pdf;*.fdf;*.ppt;*.pptx;*.xls;*.xlsx"; First needs exactly one
                // selected bar.
                dialog.Filter = navBars.First(bar => bar.Selected).Text + "|" + string.Join(";", InputTypes(targetFormat).Select(ext => "*" + ext));
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    AddFiles(dialog.FileNames);
                }
            }
        }

        /// <summary>
        /// A second copy started with a file hands its path over in WM_COPYDATA, dwData 100.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Handed-over files are taken only while adding is allowed, that is, not during a
            // conversion; every other message goes to the base handler.
            if (m.Msg == 0x004A && lblAddFile.Enabled)
            {
                Program.COPYDATASTRUCT cds = (Program.COPYDATASTRUCT)m.GetLParam(typeof(Program.COPYDATASTRUCT));
                if (cds.dwData == (IntPtr)100)
                {
                    AddFiles(new[] { cds.lpData });
                    // A handled message skips base.WndProc.
                    return;
                }
            }
            base.WndProc(ref m);
        }

        private void lviewFile_DragEnter(object sender, DragEventArgs e)
        {
            // The copy cursor shows for any file drop; the input-type filter runs later in
            // AddFiles.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void lviewFile_DragDrop(object sender, DragEventArgs e)
        {
            // Drops during a conversion are ignored.
            if (lblAddFile.Enabled && e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                AddFiles((string[])e.Data.GetData(DataFormats.FileDrop));
            }
        }

        /// <summary>
        /// A removed item also stops its conversion.
        /// </summary>
        private void lblRemove_Click(object sender, EventArgs e)
        {
            if (lviewFile.SelectedItems.Count == 0)
            {
                return;
            }
            // Only the first selected item is removed.
            ListViewItem item = lviewFile.SelectedItems[0];
            diclst.Remove(((ItemInfomation)item.Tag).FileFullPath);
            lviewFile.RemoveFile(item.Index);
            if (lviewFile.Items.Count == 0)
            {
                SetThreeButtonValidate(false);
            }
        }

        private void lblPause_Click(object sender, EventArgs e)
        {
            if (lviewFile.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = lviewFile.SelectedItems[0];
            ItemInfomation info = (ItemInfomation)item.Tag;
            // Only Start and Pause toggle; Ready, Done and Error items are redrawn unchanged.
            if (info.Status == StatusType.Start)
            {
                info.Status = StatusType.Pause;
            }
            else if (info.Status == StatusType.Pause)
            {
                info.Status = StatusType.Start;
            }
            lviewFile.ShowItem(item, statusTexts);
        }

        private void picClearList_Click(object sender, EventArgs e)
        {
            ClearList();
        }

        /// <summary>
        /// A double click on the range column edits the item's page range.
        /// </summary>
        private void lviewFile_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo hit = lviewFile.HitTest(e.Location);
            // Only the range column, index 3, is editable, and only while start is enabled, so
            // never during a conversion or on an empty list.
            if (hit.Item == null || hit.Item.SubItems.IndexOf(hit.SubItem) != 3 || !lblStart.Enabled)
            {
                return;
            }
            rangeItem = hit.Item;
            System.Drawing.Rectangle bounds = hit.SubItem.Bounds;
            // txtRange is a child of the form, not the list, so the subitem bounds are shifted by
            // the list's location plus 2 pixels.
            txtRange.Bounds = new System.Drawing.Rectangle(lviewFile.Left + bounds.Left + 2, lviewFile.Top + bounds.Top + 2, bounds.Width, bounds.Height);
            // Editing starts from the saved range, which is empty for all pages, not from the
            // displayed text.
            txtRange.Text = ((ItemInfomation)rangeItem.Tag).pageRangeSave;
            txtRange.Visible = true;
            txtRange.BringToFront();
            txtRange.Focus();
        }

        private void txtRange_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Moving focus to the list fires Leave, which commits the range.
                lviewFile.Focus();
            }
        }

        private void txtRange_Leave(object sender, EventArgs e)
        {
            txtRange.Visible = false;
            if (rangeItem != null)
            {
                SetPageRange(rangeItem, txtRange.Text);
                rangeItem = null;
            }
        }

        /// <summary>
        /// Keeps the range in its canonical form; a range that names no page means all pages.
        /// </summary>
        public void SetPageRange(ListViewItem item, string range)
        {
            ItemInfomation info = (ItemInfomation)item.Tag;
            info.pageRangeSave = Fpagenum.strMergeNum(range, true);
            item.SubItems[3].Text = info.pageRangeSave == "" ? strPageAll : info.pageRangeSave;
        }
        #endregion

        #region start and options
        private void lblStart_Click(object sender, EventArgs e)
        {
            // Guards against a click when nothing is listed.
            if (!lblStart.Enabled || lviewFile.Items.Count == 0)
            {
                return;
            }
            // A trial user is offered the upgrade before merging ("no, cancel the merge" answers
            // OK) and the purchase or activation before any other conversion; closing the prompt
            // converts as a trial.
            if (!new reg().Is_Reg() && targetFormat == Fconstant.FORMAT.PDF_MERGE)
            {
                if (new frmRegMerge().ShowDialog(this) == DialogResult.OK)
                {
                    return;
                }
            }
            else if (!new reg().Is_Reg() && new frmRegTips().ShowDialog(this) == DialogResult.OK)
            {
                // After the registration dialog the conversion still starts, whatever that dialog
                // returned.
                new frmRegDlg().ShowDialog(this);
            }
            // Runs synchronously; the click returns only when the queue is drained or the window
            // is closing.
            ConvertList();
        }

        private void lblBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // The dialog opens at the current output folder.
                dialog.SelectedPath = txtOutPath.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtOutPath.Text = dialog.SelectedPath;
                }
            }
        }

        private void lblWaterImage_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // Watermark images accept the same types as IMG_PDF.
                dialog.Filter = LanguageText("waterImage") + "|" + string.Join(";", InputTypes(Fconstant.FORMAT.IMG_PDF).Select(ext => "*" + ext));
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtWater.Text = dialog.FileName;
                    // Picking an image switches the watermark mode to image, index 2.
                    cboWater.SelectedIndex = 2;
                }
            }
        }
        #endregion

        #region dialogs
        private void lblRegister_Click(object sender, EventArgs e)
        {
            new frmRegDlg().ShowDialog(this);
        }

        private void lblCheckUpdate_Click(object sender, EventArgs e)
        {
            new frmCheckUpdate().ShowDialog(this);
        }

        private void lblFeedback_Click(object sender, EventArgs e)
        {
            new frmEmail().ShowDialog(this);
        }

        /// <summary>
        /// Asks the update server in the background; when a newer version is known the update
        /// prompt offers it.
        /// </summary>
        private void frmMainInfo_Shown(object sender, EventArgs e)
        {
            // The dialog object is created on the UI thread; only checkVersion runs on the worker.
            frmCheckUpdate check = new frmCheckUpdate();
            Thread thread = new Thread(() =>
            {
                check.checkVersion();
                if (!check.aleadyNew && !isClose)
                {
                    // BeginInvoke returns at once and shows the prompt on the UI thread.
                    BeginInvoke(new MethodInvoker(ShowAutoUpdate));
                }
            });
            // A background thread never keeps the process alive after the window closes.
            thread.IsBackground = true;
            thread.Start();
        }

        private void ShowAutoUpdate()
        {
            frmAutoUpdate autoUpdate = new frmAutoUpdate();
            autoUpdate.cancelShow = true;
            if (autoUpdate.ShowDialog(this) == DialogResult.OK)
            {
                // Accepting the prompt opens the update check dialog.
                new frmCheckUpdate().ShowDialog(this);
            }
        }

        private void frmMainInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only raises the flag; ConvertList stops before its next item, and the update thread
            // posts nothing after its check.
            isClose = true;
        }
        #endregion
    }
}
