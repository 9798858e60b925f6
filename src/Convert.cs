//-----------------------
// 类 名 称：Convert
// 功 能：转换类
// 日 期：2012年7月11日
// 备 注：包含对单个文件的转换处理
//----------------------- 
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aspose.Pdf.Devices;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using PDFConvert.bllBase;
using System.Diagnostics;
using PDFConvert.bllConvert;
using Aspose.Slides.Export;
using PDFConvert.WinForm.Ucontrol;
using Aspose.Cells;


namespace PDFConvert.WinForm
{
    /// <summary>
    /// Signature for handlers of the ErrorMessageEvent event; each call carries one message string.
    /// </summary>
    public delegate void ErrorMessageHandler(string errorMessage);

    /// <summary>
    /// 转换类
    /// </summary>
    public partial class Convert
    {
        public event ErrorMessageHandler ErrorMessageEvent;
        public event EventHandler<ErrorMessageArgs> ai;

        /// <summary>
        /// Set only when the source is a .pdf or .fdf and the target is not PDF_MERGE, or after a
        /// correct password. FileToWord reads it directly for PDF sources instead of loading the
        /// file again.
        /// </summary>
        private Aspose.Pdf.Document pdf_doc = null; //pdf文档
        private Aspose.Words.Document word_doc = null; //word文档 		
        private Aspose.Cells.Workbook excel_doc = null; //excel文档	
        private Aspose.Slides.Presentation ppt_doc = null;  //ppt文档
        /// <summary>
        /// Opened for every target except PDF_MERGE. The PDF and Excel documents are loaded from
        /// this stream, so it has to stay open while those documents are in use.
        /// </summary>
        private System.IO.FileStream fileStream;   //文件流
        /// <summary>
        /// Holds the page count, the slide count or the worksheet count, depending on the source
        /// type.
        /// </summary>
        private int pages;  //文档页数		
        /// <summary>
        /// The range-splitting FileToWord overwrites this field for each page group and puts the
        /// base path back when it finishes.
        /// </summary>
        private string outPath; //转换生成的文件路径
        private bool disposed; //标识内存是否释放	
        public bool CloseDirect = false; //关闭状态
        private PDFConvert.bllConvert.Fconstant.FORMAT targetFormat;  //转换为指定的格式
        /// <summary>
        /// Cleared only when the user cancels the password prompt. SaveConvert then returns without
        /// converting anything.
        /// </summary>
        private bool file_can_work = true;
        public string OtherMessage = string.Empty;
        private string err_msg = string.Empty;
        ResourceManager rm = new ResourceManager(typeof(frmMainInfo));
        private bool SetCount = false;
        public int Count = 10;
        static string strLan = Program.iniLanguage;
        /// <summary>
        /// Passed to Fpagenum.GetPage as the message text for the page limit that applies to
        /// unregistered users.
        /// </summary>
        string strappTips = GetINI.Language_Load(Program.iniLanguage, "common", "apptips");//"本产品非付费用户,仅转换前5页!";

        /// <summary>
        /// These Win32 functions load a native library at run time, look up an exported function by
        /// name and release the library again.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string lpFileName);
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);
        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);
        /// <summary>
        /// Static, so one module handle is shared by every Convert instance.
        /// </summary>
        static IntPtr instance = IntPtr.Zero;

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="file_path">要转换的文件</param>
        public Convert(string file_path, string file_outPath, PDFConvert.bllConvert.Fconstant.FORMAT format, frmMainInfo mainInfo)
        {
            // The constructor has two steps. Opening the stream happens in its own try, so a file
            // that cannot be opened, for example one held by another program, gets a warning and
            // an early return, and no document is loaded.
            disposed = false;
            try
            {
                //这种转换模式下不需要辨别是否加密PDF文档，pdf需要辨别时再new
                if (format != Fconstant.FORMAT.PDF_MERGE)
                    fileStream = new System.IO.FileStream(file_path, FileMode.Open, FileAccess.Read);

                // These two fields are assigned only when the open succeeds or no stream is
                // needed. The early return leaves them unset.
                outPath = file_outPath;
                targetFormat = format;
            }
            catch
            {
                #region 提示文件被打开
                string cap = PDFConvert.bllBase.GetINI.Language_Load(strLan, "common", "warning");
                string msg = PDFConvert.bllBase.GetINI.Language_Load(strLan, "common", "warn_openmsg");
                msg = PDFConvert.bllBase.GetINI.strReplace(msg, "{0}", new string[] { Path.GetFileName(file_path) });

                MessageBox.Show(msg, cap, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
                #endregion
            }
            try
            {
                // The extension is lowercased, so ".PDF" and ".Pdf" take the same branch as
                // ".pdf".
                string strExtend = Path.GetExtension(file_path).ToLower();
                //如果要转PDF，就不再pre了
                if ((strExtend == ".pdf" || strExtend == ".fdf") && format != Fconstant.FORMAT.PDF_MERGE)
                {
                    // An encrypted PDF throws here. The catch below then treats the failure as a
                    // password request.
                    pdf_doc = new Aspose.Pdf.Document(fileStream);
                    pages = pdf_doc.Pages.Count;
                }
                else if (strExtend == ".doc" || strExtend == ".docx")
                {
                    // Word files are loaded by path, so the stream opened above stays open but is
                    // not used to read them.
                    word_doc = new Aspose.Words.Document(file_path);
                    pages = word_doc.PageCount;
                }
                else if (strExtend == ".ppt" || strExtend == ".pptx")
                {
                    //PowerPoint 转换组件
                    try
                    {
                        // 中文自动换行的字体设置
                        ppt_doc = new Aspose.Slides.Presentation(file_path, new Aspose.Slides.LoadOptions(Aspose.Slides.LoadFormat.Auto) { DefaultRegularFont = "宋体", DefaultAsianFont = "宋体" });
                    }
                    catch
                    {
                    }
                    // The slide count is read after the inner catch, whether or not the load above
                    // succeeded.
                    pages = ppt_doc.Slides.Count;
                }
                else if (strExtend == ".xls" || strExtend == ".xlsx")
                {
                    //Excel 转换组件
                    excel_doc = new Aspose.Cells.Workbook(fileStream);
                    pages = excel_doc.Worksheets.Count;
                }
            }
            catch
            {
                // Any load failure in the try above ends up here. The branch is chosen by the
                // target format, not by the kind of error.
                if (format == Fconstant.FORMAT.PDF_RE_WORD)
                {
                    //未安装电子书阅读器
                    string cap = PDFConvert.bllBase.GetINI.Language_Load(strLan, "common", "warning");
                    string msg = PDFConvert.bllBase.GetINI.Language_Load(strLan, "common", "warn_nefbook");
                    DialogResult result = MessageBox.Show(msg, cap, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (result == DialogResult.OK)
                    {
                        try
                        {
                            // If the default handler cannot open the page, the catch retries
                            // through the browser executable directly.
                            Process.Start(@"http://baike.baidu.com/view/314281.htm");
                        }
                        catch
                        {
                            Process.Start("iexplore.exe", @"http://baike.baidu.com/view/314281.htm");
                        }
                    }
                }
                #region 加密的PDF
                //文件加密，需要用户输入密码
                else if (format != Fconstant.FORMAT.PDF_MERGE)
                {
                    frmPasswordDlg dlg = new frmPasswordDlg(Path.GetFileName(file_path));
                    DialogResult result = dlg.ShowDialog();
                    bool isKeyErr = true;
                    // The loop repeats until a password loads the document or the user leaves the
                    // dialog with something other than OK.
                    while (result == DialogResult.OK && isKeyErr)
                    {
                        //检测密码是否正确
                        try
                        {
                            // A new stream is opened for each password attempt, once the previous
                            // one is closed, and the document is loaded with the entered password.
                            fileStream.Dispose();
                            fileStream = new System.IO.FileStream(file_path, FileMode.Open, FileAccess.Read);
                            pdf_doc = new Aspose.Pdf.Document(fileStream, dlg.new_password);
                            pages = pdf_doc.Pages.Count;
                            isKeyErr = false;
                        }
                        catch
                        {
                            string cap = PDFConvert.bllBase.GetINI.Language_Load(strLan, "common", "warning");
                            string msg2 = PDFConvert.bllBase.GetINI.Language_Load(strLan, "common", "warn_password_error");
                            MessageBox.Show(msg2, cap, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // The dialog is shown again after a failed attempt, and its result
                            // drives the loop condition.
                            result = dlg.ShowDialog();
                        }
                    }
                    // Only Cancel and Retry mark the item as unusable. CloseDirect tells the
                    // caller to drop it, and file_can_work makes SaveConvert skip it.
                    if (result == DialogResult.Cancel || result == DialogResult.Retry)
                    {
                        err_msg = string.Empty;
                        file_can_work = false;

                        string cap = PDFConvert.bllBase.GetINI.Language_Load(strLan, "common", "warning");
                        string msg = PDFConvert.bllBase.GetINI.Language_Load(strLan, "common", "warn_itemCancel");

                        MessageBox.Show(msg, cap, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        CloseDirect = true;
                    }
                    // A document loaded with the password keeps reading its stream, which
                    // Dispose closes; only a stream no document was loaded from is closed here.
                    if (isKeyErr)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                    }
                }
                #endregion
            }
        }
        /// <summary>
        /// 各种类型相互转换
        /// </summary>
        public void SaveConvert(Form dlg = null, string fileType = "", ListViewItem lv = null)
        {
            // Returns before any work when the password prompt was cancelled in the constructor.
            if (file_can_work == false) return;

            try
            {
                // Dispatches on the target format chosen at construction. A format without a case
                // label does nothing.
                switch (targetFormat)
                {
                    case Fconstant.FORMAT.PDF_WORD://如果是word 将pdf 转换为 word
                        FileToWord(dlg, fileType, lv);
                        break;
                    case Fconstant.FORMAT.PDF_EXCEL://如果是excel 将pdf 转换为 excel
                        FileToExcel(dlg, fileType, lv);
                        break;
                    case Fconstant.FORMAT.PDF_PPT:
                        FileToPPT(dlg, fileType, lv);
                        break;
                    case Fconstant.FORMAT.PDF_HTML://如果是html 将pdf 转换为 html
                        FileToHTML(dlg, fileType, lv);
                        break;
                    case Fconstant.FORMAT.PDF_TXT://如果是txt 将pdf 转换为 txt
                        FileToTXT(dlg, fileType, lv);
                        break;
                    case Fconstant.FORMAT.PDF_IMAGE://如果是图片 将pdf 转换为 图片
                        FileToIMG(dlg, fileType, lv);
                        break;
                    case Fconstant.FORMAT.IMG_PDF:
                        IMGToPDF(dlg, fileType, lv);
                        break;
                    // All three PDF output variants go through FileToPDF.
                    case Fconstant.FORMAT.TO_PDF:
                    case Fconstant.FORMAT.TO_PDFA:
                    case Fconstant.FORMAT.TO_PDFUA:
                        FileToPDF(dlg, fileType, lv);
                        break;
                    case Fconstant.FORMAT.PDF_SPLIT:
                        PDFSplit(dlg, fileType, lv);//分割 
                        break;
                    case Fconstant.FORMAT.PDF_MERGE:
                        PDFMerge(dlg, fileType, lv);//合并
                        break;
                    case Fconstant.FORMAT.PDF_COMPRESS://压缩（质量优化）
                        PDFCompress(dlg, fileType, lv);
                        break;
                    case Fconstant.FORMAT.PDF_UNSIGN://去安全签章
                        PDFDecode(dlg, fileType, lv);
                        break;
                    case Fconstant.FORMAT.PDF_EXTRACT_IMAGE://抽取图片
                        FileExtractImg(dlg, fileType, lv);
                        break;
                    case Fconstant.FORMAT.DOCX_RE_FDFX:
                    case Fconstant.FORMAT.XLSX_RE_FDFX:
                    case Fconstant.FORMAT.PPTX_RE_FDFX:
                    case Fconstant.FORMAT.HTML_RE_FDFX:
                    case Fconstant.FORMAT.TXT_RE_FDFX:
                        string strExtend;
                        // The extension passed to EbookConvert follows the format value, for
                        // example DOCX_RE_FDFX gives ".docx" and XLSX_RE_FDFX gives ".xlsx".
                        if (targetFormat == Fconstant.FORMAT.DOCX_RE_FDFX)
                            strExtend = ".docx";
                        else if (targetFormat == Fconstant.FORMAT.XLSX_RE_FDFX)
                            strExtend = ".xlsx";
                        else if (targetFormat == Fconstant.FORMAT.PPTX_RE_FDFX)
                            strExtend = ".pptx";
                        else if (targetFormat == Fconstant.FORMAT.HTML_RE_FDFX)
                            strExtend = ".html";
                        else if (targetFormat == Fconstant.FORMAT.TXT_RE_FDFX)
                            strExtend = ".txt";
                        else
                            strExtend = ".pdf";

                        // Progress is set to 50 before the external e-book conversion and to 100
                        // after it. A failure marks the item with HasError and still completes the
                        // bar.
                        frmMainInfo mainInfo = dlg as frmMainInfo;
                        try
                        {
                            // The source path is taken from the list item's tag, not from the path
                            // given to the constructor.
                            string srcPath = (lv.Tag as ItemInfomation).FileFullPath;

                            UpdateProcess(mainInfo, lv, 50);
                            EbookConvert ebookConvert = new EbookConvert();
                            string destPath = ebookConvert.EBOOK(srcPath, strExtend, outPath, lv);
                            (lv.Tag as ItemInfomation).FileFullConvertPath = destPath;
                            UpdateProcess(mainInfo, lv, 100);

                        }
                        catch { (lv.Tag as ItemInfomation).HasError = true; UpdateProcess(mainInfo, lv, 100); }
                        break;
                    // PDF_RE_WORD uses the same Word conversion as PDF_WORD.
                    case Fconstant.FORMAT.PDF_RE_WORD:
                        FileToWord(dlg, fileType, lv);
                        break;

                }
            }
            catch { (lv.Tag as ItemInfomation).HasError = true; UpdateProcess(dlg as frmMainInfo, lv, 100); }

        }
        #region PDF to 各种类型
        /// <summary>
        /// 将pdf文档转换为word文档
        /// </summary>
        private void FileToWord(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            // The field is saved here because each page group below writes its own output path
            // into it.
            string baseOutPath = outPath;
            string pageNums = ((ItemInfomation)lv.Tag).pageRangeSave;
            if (pageNums != null)
            {                
                // After merging, the range text may contain several groups separated by
                // semicolons, and each group produces its own output file.
                pageNums = Fpagenum.strMergeNum(pageNums,true);
            }
            int startRate = 5;
            int endRate = 100;

            // With no range, or a single group, one file is written across the whole 5–100
            // progress span.
            if (pageNums == null || !pageNums.Contains(";"))
            {
                outPath = baseOutPath;
                FileToWord(outPath, startRate, endRate, pageNums, dlg, fileType, lv);

            }
            else
            {
                string[] strPages = pageNums.Split(';');

                for (int m = 0; m < strPages.Length; m++)
                {
                    strPages[m] = Fpagenum.strMergeNum(strPages[m], true);
                    // Each group's file name is the base path plus the group text. The overload
                    // then adds the extension.
                    outPath = baseOutPath + strPages[m];
                    // Each group gets an equal integer share of 95 percent. With 3 groups the
                    // share is 31, so the spans are 5–36, 36–67 and 67–98. With 5 groups the last
                    // end is 19*5+5 = 100, which is clamped to 99, so only the final update below
                    // reaches 100.
                    startRate = (95 / strPages.Length) * m + 5;
                    endRate = (95 / strPages.Length) * (m + 1) + 5;
                    if (endRate >= 100)
                        endRate = 99;
                    FileToWord(outPath, startRate, endRate, strPages[m], dlg, fileType, lv);
                }
            }

            frmMainInfo mainInfo = dlg as frmMainInfo;

            // The bar is completed and the field restored only after every group has been written.
            UpdateProcess(mainInfo, lv, 100);
            outPath = baseOutPath;
        }
        /// <summary>
        /// Writes one page range of the current source to one Word file. PowerPoint and Excel
        /// sources are first turned into a PDF over the first half of the progress span.
        /// </summary>
        protected void FileToWord(string outPath, int startBar, int endBar, string strPages, Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            // The ".docx" extension is ensured first. When the .doc option is checked, the last
            // character is dropped, so "a.docx" becomes "a.doc".
            if (!outPath.EndsWith(".docx"))
                outPath += ".docx";
            Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document();
            frmMainInfo mainInfo = dlg as frmMainInfo;
            if (mainInfo.rbtnDoc.Checked)
                outPath = outPath.Remove(outPath.Length - 1, 1);
            (lv.Tag as ItemInfomation).FileFullConvertPath = outPath;

            int rate = 0;
            try
            {
                // This is the midpoint of the span. For example, start 5 and end 100 give 5 + 95/2
                // = 52.
                int mid_rate = startBar + (endBar - startBar) / 2;
                // PDF sources reuse the already loaded document. Office sources are converted, and
                // rate = 50 records that the first half of the bar has been used.
                if (fileType == ".pdf" || fileType == ".fdf")
                {
                    pdfDoc = pdf_doc;
                    // The third column of the list item is refreshed with the actual page or slide
                    // count.
                    if (lv.SubItems[2].Text != pdfDoc.Pages.Count.ToString())
                        lv.SubItems[2].Text = pdfDoc.Pages.Count.ToString();
                    rate = 0;
                }
                else if (fileType == ".ppt" || fileType == ".pptx")
                {
                    if (lv.SubItems[2].Text != ppt_doc.Slides.Count.ToString())
                        lv.SubItems[2].Text = ppt_doc.Slides.Count.ToString();
                    pdfDoc = PptToPDF(dlg, lv, strPages, startBar, mid_rate);
                    rate = 50;
                }
                else if (fileType == ".xls" || fileType == ".xlsx")
                {
                    if (lv.SubItems[2].Text != excel_doc.Worksheets.Count.ToString())
                        lv.SubItems[2].Text = excel_doc.Worksheets.Count.ToString();
                    pdfDoc = XlsToPDF(dlg, lv, strPages, startBar, mid_rate);
                    rate = 50;
                }

                // For converted Office sources, the remaining work starts from the midpoint.
                if (rate > 0)
                {
                    startBar = mid_rate;
                    UpdateProcess(mainInfo, lv, startBar);
                }

                int count = pdfDoc.Pages.Count;
                // A document with no pages triggers NonePageTips, and no output is written.
                if (count == 0)
                {
                    NonePageTips(mainInfo, lv);
                }
                else if (mainInfo.rbtnView.Checked)
                {
                    FileToWord(dlg, lv, pdfDoc, strPages, outPath, rate, count, startBar, endBar);
                }
                else
                {
                    string tempDirName = Path.Combine(Application.StartupPath, "temp");
                    if (!System.IO.Directory.Exists(tempDirName))
                    {
                        System.IO.Directory.CreateDirectory(tempDirName);
                    }
                    // The "N" format gives a GUID as 32 hex digits, so parallel conversions never
                    // share a temporary file name.
                    string pdfFilePath = Path.Combine(tempDirName, "_temp_" + Guid.NewGuid().ToString("N") + ".pdf");
                    Aspose.Pdf.Document tmp_pdfDoc = new Aspose.Pdf.Document();
                    // Unregistered use is capped at five pages. A 12-page document gives 5, and a
                    // 3-page document stays 3.
                    bool isReg = new reg().Is_Reg();
                    int tmpPageNum = pdfDoc.Pages.Count;
                    if (!isReg)
                    {
                        tmpPageNum = pdfDoc.Pages.Count > 5 ? 5 : pdfDoc.Pages.Count;
                    }
                    // GetPage turns the range text into 1-based page numbers within the cap. A
                    // null or empty result falls back to every page up to the cap.
                    List<int> pageList = Fpagenum.GetPage(strPages, tmpPageNum, strappTips);
                    if (pageList == null || pageList.Count < 1)
                    {
                        pageList = new List<int>();
                        for (int i = 1; i <= tmpPageNum; i++)
                            pageList.Add(i);
                    }
                    for (int i = 0; i < pageList.Count; i++)
                    {
                        // Aspose.Pdf page collections are 1-based, which matches the numbers in
                        // the list.
                        tmp_pdfDoc.Pages.Add(pdfDoc.Pages[pageList[i]]);
                    }
                    tmp_pdfDoc.Save(pdfFilePath);
                    tmp_pdfDoc.FreeMemory();
                    UpdateProcess(mainInfo, lv, mid_rate);
                    // rate is passed as the startRate argument. The native step moves the bar from
                    // the midpoint to endBar.
                    EasyFileToWord(dlg, lv, pdfFilePath, outPath, strPages, rate, startBar, endBar);

                    // The temporary PDF is removed only after the native converter has returned.
                    System.IO.File.Delete(pdfFilePath);
                }
            }
            catch { (lv.Tag as ItemInfomation).HasError = true; UpdateProcess(dlg as frmMainInfo, lv, 100); }
        }

        /// <summary>
        /// Converts a PDF file to Word by calling the DocConvert export of the native library in
        /// the startup folder.
        /// </summary>
        protected void EasyFileToWord(Form dlg, ListViewItem lv, string filePath, string outPath, string strPages, int startRate, int startBar, int endBar)
        {
            frmMainInfo mainInfo = dlg as frmMainInfo;
            try
            {
                int result;
                string dllPath = Path.Combine(Application.StartupPath, "PDFConvert3.dll");
                LoadLib(dllPath);
                // The export is bound to the DlTestMethod delegate type. If the lookup returns
                // null, nothing is converted and progress is not updated.
                DlTestMethod docConvert = (DlTestMethod)GetAddress("DocConvert", typeof(DlTestMethod));
                if (docConvert != null)
                {
                    // The native function receives the source path, the output path and the output
                    // extension (".docx" or ".doc").
                    result = docConvert(filePath, outPath,Path.GetExtension(outPath));
                    // A return value of 0 counts as success. Any other value marks the item with
                    // HasError and completes the bar.
                    if (result == 0)
                    { UpdateProcess(mainInfo, lv, endBar); }
                    else
                    { (lv.Tag as ItemInfomation).HasError = true; UpdateProcess(mainInfo, lv, 100); }

                    FreeLib();

                }
            }
            catch { (lv.Tag as ItemInfomation).HasError = true; UpdateProcess(mainInfo, lv, 100); }
        }


        /// <summary>
        /// Converts through Aspose save options. It chooses the pages and the page-by-page strategy
        /// based on page count, registration and whether the source was converted from Office.
        /// </summary>
        protected void FileToWord(Form dlg, ListViewItem lv, Aspose.Pdf.Document pdfDoc, string strPages, string outPath, int startRate, int count, int startBar, int endBar)
        {
            try
            {
                // Flow mode produces editable flowing text. Images are rendered at 300 dpi on both
                // axes.
                Aspose.Pdf.DocSaveOptions docXOptions = new Aspose.Pdf.DocSaveOptions()
                {
                    // 设置保存为docx格式
                    Format = Aspose.Pdf.DocSaveOptions.DocFormat.DocX,

                    // 关闭自动识别符号列举
                    RecognizeBullets = false,

                    // 添加回车符
                    AddReturnToLineEnd = true,

                    // 设置不合并相邻的同背景图片
                    TryMergeAdjacentSameBackgroundImages = false,

                    // 设置保存模式
                    Mode = Aspose.Pdf.DocSaveOptions.RecognitionMode.Flow,

                    // 设置图像分辨率
                    ImageResolutionX = 300,
                    ImageResolutionY = 300
                };
                frmMainInfo mainInfo = dlg as frmMainInfo;
                int tpCount = count;
                // Unregistered users are capped at five pages once the document has at least five.
                // A 3-page document keeps its own count.
                if (!new reg().Is_Reg() && count >= 5)//非付费用户,仅转换前5页
                    tpCount = 5;
                List<int> pageLst = Fpagenum.GetPage(strPages, tpCount, strappTips);
                // This reduces to (registered and no page list) or startRate > 0. Those cases
                // convert every page of the document. Otherwise only the selected pages, or the
                // first tpCount pages, are converted.
                if (!((pageLst != null && pageLst.Count >= 1) || !new reg().Is_Reg()) || startRate > 0)
                {
                    pageLst = new List<int>();
                    for (int i = 1; i <= pdfDoc.Pages.Count; i++)
                        pageLst.Add(i);
                    // The strategy follows the page count. Up to 80 pages uses the in-memory loop,
                    // up to 200 uses FileToWord_Page_Stream_File, and anything larger uses
                    // FileToWord_Page_Stream_File_Split. For example, 150 pages gives
                    // FileToWord_Page_Stream_File.
                    if (pdfDoc.Pages.Count <= 80)
                    {
                        FileToWord_Page_Stream(dlg, startBar, endBar, pdfDoc, docXOptions, outPath, pageLst, lv);

                    }
                    else if (pdfDoc.Pages.Count <= 200)
                    {
                        FileToWord_Page_Stream_File(dlg, startBar, endBar, pdfDoc, docXOptions, outPath, pageLst, lv);
                    }
                    else
                    { FileToWord_Page_Stream_File_Split(dlg, startBar, endBar, pdfDoc, docXOptions, outPath, pageLst, lv); }

                }
                else
                {
                    // When GetPage yields nothing, the first tpCount pages are used. For an
                    // unregistered 20-page document with no range, that is pages 1 to 5.
                    if (pageLst == null || pageLst.Count < 1)
                    {
                        pageLst = new List<int>();
                        for (int i = 1; i <= tpCount; i++)
                            pageLst.Add(i);
                    }
                    FileToWord_Page_Stream(dlg, startBar, endBar, pdfDoc, docXOptions, outPath, pageLst, lv);
                }
            }
            catch { (lv.Tag as ItemInfomation).HasError = true; UpdateProcess(dlg as frmMainInfo, lv, 100); }
        }

        /// <summary>
        /// 将pdf文档转换为word文档（用流）
        /// </summary>
        protected void FileToWord_Page_Stream(Form dlg, int startBar, int endBar, Aspose.Pdf.Document pdfDoc, Aspose.Pdf.DocSaveOptions docXOptions, string outPath, List<int> pageLst, ListViewItem lv = null)
        {
            // Converts the listed pages one at a time through a single-page PDF and a memory
            // stream, then appends each resulting Word page to one combined document that is saved
            // once at the end.
            try
            {
                frmMainInfo mainInfo = dlg as frmMainInfo;
                Aspose.Pdf.Document pagePdf = new Aspose.Pdf.Document();
                Aspose.Words.Document wordAll = new Aspose.Words.Document();
                Aspose.Words.Document emptyWord = new Aspose.Words.Document();
                // The new document's default content is removed, so the appended pages start the
                // output without an extra empty section before them.
                foreach (Aspose.Words.Node node in wordAll.ChildNodes)
                {
                    node.Remove();
                }
                for (int i = 0; i < pageLst.Count; i++)
                {
                    // Closing the main form, or removing the item from the list, stops the loop,
                    // but the pages already appended are still saved below.
                    if (mainInfo.isClose)
                        break;
                    // While the item is paused, the loop pumps window messages so the UI stays
                    // responsive. It leaves the wait when the item resumes or is removed from the
                    // list.
                    while ((lv.Tag as ItemInfomation).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                    {
                        Application.DoEvents();
                    }
                    if (!mainInfo.lviewFile.Items.Contains(lv))
                        break;
                    int index = pageLst[i];
                    // The holder document is emptied before each page, so every save contains
                    // exactly one page.
                    pagePdf.Pages.Delete();
                    pagePdf.Pages.Add(pdfDoc.Pages[index]);

                    // Starts with an 8 MB buffer to limit regrowth while a page is written.
                    MemoryStream ms = new MemoryStream(1024 * 1024 * 8);

                    try
                    {
                        pagePdf.Save(ms, docXOptions);
                    }
                    catch
                    {
                        // A page that fails to convert is replaced by an empty Word document, so
                        // the rest of the pages still follow in order.
                        emptyWord.Save(ms, Aspose.Words.SaveFormat.Docx);
                    }
                    Aspose.Words.Document pageWord = new Aspose.Words.Document(ms);
                    wordAll.AppendDocument(pageWord, Aspose.Words.ImportFormatMode.KeepSourceFormatting);
                    pagePdf.FreeMemory();

                    ms.Close();
                    ms.Dispose();
                    // Progress moves from startBar towards endBar. With start 5, end 100 and 10
                    // pages, page 0 reports 5 and page 9 reports 9*94/10 + 5 = 89. endBar itself
                    // is reported only after saving.
                    UpdateProcess(mainInfo, lv, i * (endBar - startBar - 1) / pageLst.Count + startBar);
                    Fconstant.memoryDispose(this);
                }
                // With the .doc option checked, the file is written in the legacy Doc format.
                // Otherwise Aspose.Words picks the format from the ".docx" extension.
                if (mainInfo.rbtnDoc.Checked)
                    wordAll.Save(outPath, Aspose.Words.SaveFormat.Doc);
                else
                    wordAll.Save(outPath);

                UpdateProcess(mainInfo, lv, endBar);

                Fconstant.memoryDispose(this);
            }
            catch { (lv.Tag as ItemInfomation).HasError = true; UpdateProcess(dlg as frmMainInfo, lv, 100); }
        }
        #endregion
    }
}
