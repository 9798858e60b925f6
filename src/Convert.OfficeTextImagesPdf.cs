/*
 * Converts PowerPoint, Excel, Word and PDF sources into text, images or PDF for one list item at a
 * time, and reports progress through UpdateProcess between a startBar and endBar pair. The
 * converters count slides, worksheets or pages, cap that count at intFnum when the program is
 * unregistered, and parse the user's range string against it with Fpagenum.GetPage. An empty range
 * falls back to every page. FileToIMG and FileToPDF normalize the item's saved range and split it
 * on ';' when it holds the split marker. Each part gets its own output path and slice of the bar,
 * and the work is then dispatched on fileType. Most methods catch any exception, set the item's
 * HasError and move its progress to 100.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using Aspose.Pdf.Devices;
using Aspose.Words;
using PDFConvert.bllBase;
using PDFConvert.bllConvert;
using PDFConvert.WinForm.Ucontrol;

#endregion

namespace PDFConvert.WinForm
{
    public partial class Convert
    {
        #region PPT文件转PDF并提取文字

        /// <summary>
        ///     PPT文件转PDF并提取文字
        /// </summary>
        /// <param name="startBar">显示进度条开始</param>
        /// <param name="endBar">显示进度条结束</param>
        /// <param name="strPages">自定义转换页数</param>
        /// <param name="mainInfo">窗体传入对象</param>
        /// <param name="lv">listview项</param>
        /// <param name="PptFile"></param>
        /// <param name="boolReg">是否注册</param>
        /// <param name="intFnum">免费张数</param>
        /// <param name="fileSavePath">转换文件夹路径</param>
        public void PPTToTXT(int startBar, int endBar, string strPages, frmMainInfo mainInfo, ListViewItem lv,
            Aspose.Slides.Presentation PptFile, bool boolReg, int intFnum, string fileSavePath)
        {
            try
            {
                // A presentation with no slides only shows the no-pages message and writes
                // nothing.
                int total = PptFile.Slides.Count;
                if (total == 0)
                {
                    NonePageTips(mainInfo, lv);
                }
                else
                {
                    //需要转换的总页数
                    if (!boolReg && !(total < intFnum))
                    {
                        // Free-use cap, applied only when total is at least intFnum. For example,
                        // 12 slides with intFnum 5 give 5, while 3 slides stay 3.
                        total = intFnum;
                    }
                    // The range is parsed against the capped total. A null or empty result is
                    // replaced below by every page from 1 to total.
                    List<int> plist = Fpagenum.GetPage(strPages, total, strappTips);
                    MemoryStream ms = new MemoryStream();
                    // The whole presentation is rendered to PDF in memory whatever plist holds,
                    // and page selection happens later in WriteTXT.
                    PptFile.Save(ms, Aspose.Slides.Export.SaveFormat.Pdf);
                    // Conversion to PDF takes the first half of this item's slice. For example,
                    // startBar 5 and endBar 100 give 95/2+5 = 52 with integer division.
                    this.UpdateProcess(mainInfo, lv, (endBar - startBar)/2 + startBar);
                    // Text is then taken from this PDF, so PowerPoint and Word share the same
                    // WriteTXT step.
                    Aspose.Pdf.Document pdfDocument = new Aspose.Pdf.Document(ms);
                    ms.Flush();
                    if (plist == null || plist.Count < 1)//全文转换
                    {
                        plist = new List<int>();
                        for (int iPageCount = 1; iPageCount <= total; iPageCount++)
                        {
                            plist.Add(iPageCount);
                        }
                    }
                    // WriteTXT covers the second half of the bar, from the midpoint to endBar, and
                    // receives both the page list and the capped total.
                    WriteTXT((endBar - startBar)/2 + startBar,endBar,mainInfo, lv, pdfDocument, fileSavePath, plist, total);
                    // The memory stream is closed only after WriteTXT has finished with the
                    // document opened on it.
                    ms.Close();
                    ms.Dispose();
                    this.UpdateProcess(mainInfo, lv, endBar);
                }
            }
            catch
            {
                ((ItemInfomation) (lv.Tag)).HasError = true;
                // On any exception the item is flagged and its progress set to 100, and nothing is
                // rethrown.
                this.UpdateProcess(mainInfo, lv, 100);
            }
        }

        #endregion

        #region Excel文件转PDF并提取文字

        /// <summary>
        ///     Excel文件转PDF并提取文字
        /// </summary>
        /// <param name="startBar">显示进度条开始</param>
        /// <param name="endBar">显示进度条结束</param>
        /// <param name="strPages">自定义转换页数</param>
        /// <param name="mainInfo">窗体传入对象</param>
        /// <param name="lv">listview项</param>
        /// <param name="CellsFile"></param>
        /// <param name="boolReg">是否注册</param>
        /// <param name="intFnum">免费张数</param>
        /// <param name="fileSavePath">转换文件夹路径</param>
        public void EXCELToTxt(int startBar, int endBar, string strPages, frmMainInfo mainInfo, ListViewItem lv,
            Workbook CellsFile, bool boolReg, int intFnum, string fileSavePath)
        {
            try
            {
                // Accumulates the text of each exported worksheet. It grows by one sheet's bytes
                // per loop pass.
                byte[] all = new byte[0];
                // Tab-separated text, so the cells in a row are joined by tab characters.
                TxtSaveOptions saveOptions = new TxtSaveOptions {Separator = '\t'};
                // Worksheets play the role of pages here, so intFnum caps the number of sheets.
                int total = CellsFile.Worksheets.Count;
                if (total == 0)
                {
                    NonePageTips(mainInfo, lv);
                }
                else
                {
                    //需要转换的总页数
                    if (!boolReg && !(total < intFnum))
                    {
                        total = intFnum;
                    }
                    List<int> plist = Fpagenum.GetPage(strPages, total, strappTips);
                    if (plist == null || plist.Count < 1)//全文转换
                    {
                        plist = new List<int>();
                        for (int iPageCount = 1; iPageCount <= total; iPageCount++)
                        {
                            plist.Add(iPageCount);
                        }
                    }
                    // Setting ActiveSheetIndex before each save selects which sheet the text save
                    // writes, so the sheets are exported one at a time in plist order.
                    for (int pagenum = 0; pagenum < plist.Count; pagenum++)
                    {
                        // Closing the main form stops the loop. The sheets gathered so far are
                        // still written to fileSavePath after it.
                        if (mainInfo.isClose)
                        {
                            break;
                        }
                        // While the item is paused, the message loop is pumped so the form stays
                        // responsive and can resume or remove the item.
                        while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                        {
                            Application.DoEvents();
                        }
                        // Removing the item from the list view also ends the loop early, and the
                        // partial text is still written.
                        if (!mainInfo.lviewFile.Items.Contains(lv))
                        {
                            break;
                        }
                        MemoryStream ms = new MemoryStream();
                        // plist holds 1-based numbers while the worksheet index is 0-based, so
                        // sheet 1 maps to index 0.
                        CellsFile.Worksheets.ActiveSheetIndex = plist[pagenum] - 1;
                        CellsFile.Save(ms, saveOptions);
                        ms.Position = 0;
                        byte[] source = ms.ToArray();
                        ms.Close();
                        ms.Dispose();
                        // Each pass builds a new array holding the old bytes followed by this
                        // sheet's bytes, so earlier text is copied again on every pass.
                        byte[] sourcearr = new byte[all.Length + source.Length];
                        Array.Copy(all, 0, sourcearr, 0, all.Length);
                        Array.Copy(source, 0, sourcearr, all.Length, source.Length);
                        all = sourcearr;
                        // Progress uses the loop index before the sheet is counted. With 4 sheets
                        // over 5..100 the bar reads 5, 28, 52 and 76, and it reaches endBar only
                        // after the file is written.
                        this.UpdateProcess(mainInfo, lv, pagenum * (endBar - startBar) / plist.Count + startBar);
                    }
                    // The output file is written once, when the loop exits, whether it finished or
                    // stopped early.
                    File.WriteAllBytes(fileSavePath,all);
                    this.UpdateProcess(mainInfo, lv, endBar);
                }
            }
            catch
            {
                ((ItemInfomation) (lv.Tag)).HasError = true;
                this.UpdateProcess(mainInfo, lv, 100);
            }
        }

        #endregion

        #region Word文件转PDF并提取文字

        /// <summary>
        ///     Word文件转PDF
        /// </summary>
        /// <param name="startBar">显示进度条开始</param>
        /// <param name="endBar">显示进度条结束</param>
        /// <param name="strPages">自定义转换页数</param>
        /// <param name="mainInfo">窗体传入对象</param>
        /// <param name="lv">listview项</param>
        /// <param name="WordFile"></param>
        /// <param name="boolReg">是否注册</param>
        /// <param name="intFnum">免费张数</param>
        /// <param name="fileSavePath">转换文件夹路径</param>
        public void WordToTXT(int startBar, int endBar, string strPages, frmMainInfo mainInfo, ListViewItem lv,
            Document WordFile, bool boolReg, int intFnum, string fileSavePath)
        {
            try
            {
                // Page count from the Word layout. Unlike the other converters there is no
                // zero-page check here.
                int total = WordFile.PageCount;
                if (!boolReg && !(intFnum > total))
                {
                    // The cap applies when total is at least intFnum, matching the slide and sheet
                    // limits.
                    total = intFnum;
                }
                // The range is parsed against the capped total.
                List<int> plist = Fpagenum.GetPage(strPages, total, strappTips);
                // Registered with no range: the document is saved whole to fileSavePath, in the
                // format Aspose.Words takes from the extension, without going through PDF.
                if ((plist == null || plist.Count < 1) && boolReg)
                {
                    WordFile.Save(fileSavePath);
                    this.UpdateProcess(mainInfo, lv, endBar);
                }
                else
                {
                    // No range and the document is within the free limit. Only an unregistered run
                    // gets here, since the registered no-range case is handled above.
                    if ((plist == null || plist.Count < 1) && !(WordFile.PageCount > intFnum))
                    {
                        // More than 10 pages goes through PDF and WriteTXT. Ten or fewer are saved
                        // directly, as in the registered case.
                        if (WordFile.PageCount > 10)
                        {
                            // DocToPDF gets the first half of the bar and is not passed WordFile.
                            // Text is then written for pages 1 to WordFile.PageCount.
                            Aspose.Pdf.Document pdfDocument = DocToPDF(mainInfo, lv, strPages, startBar, (endBar - startBar)/2 + startBar);
                            plist = new List<int>();
                            for (int iPageCount = 1; iPageCount <= WordFile.PageCount; iPageCount++)
                            {
                                plist.Add(iPageCount);
                            }
                            WriteTXT((endBar - startBar)/2 + startBar, endBar, mainInfo, lv, pdfDocument, fileSavePath, plist, total);
                        }
                        else
                        {
                            WordFile.Save(fileSavePath);
                        }
                        this.UpdateProcess(mainInfo, lv, endBar);
                    }
                    else
                    {
                        // Reached when a range was given or the unregistered document exceeds
                        // intFnum pages. strPages goes to DocToPDF, and every page of the PDF it
                        // returns is written, with the range not applied again here.
                        Aspose.Pdf.Document pdfDocument = DocToPDF(mainInfo, lv, strPages, startBar, (endBar - startBar) / 2 + startBar);
                        plist = new List<int>();
                        for (int iPageCount = 1; iPageCount <= pdfDocument.Pages.Count; iPageCount++)
                        {
                            plist.Add(iPageCount);
                        }
                        // total is the capped page count, which can differ from the number of
                        // pages in plist.
                        WriteTXT((endBar - startBar)/2 + startBar,endBar,mainInfo, lv, pdfDocument, fileSavePath, plist, total);
                        this.UpdateProcess(mainInfo, lv, endBar);
                    }
                }
            }
            catch
            {
                ((ItemInfomation) (lv.Tag)).HasError = true;
                this.UpdateProcess(mainInfo, lv, 100);
            }
        }

        #endregion

        /// <summary>
        /// Reports an empty document. The item's bar is set to 100 and a localized message naming
        /// the file is built from the language settings.
        /// </summary>
        protected void NonePageTips(frmMainInfo mainInfo, ListViewItem lv)
        {
            this.UpdateProcess(mainInfo, lv, 100);
            string fileFullPath = ((ItemInfomation) (lv.Tag)).FileFullPath;
            string fileName = Path.GetFileName(fileFullPath);
            string noPageTips =
                GetINI.Language_Load(strLan, Con.Msg(id:"if_extract_02"), Con.Msg(id:"if_extract_02_tip"));
            // The {0} placeholder in the loaded text is replaced by the file name without its
            // folder.
            noPageTips = GetINI.strReplace(noPageTips, "{0}", new[] { fileName });
            // The message is passed to ai only when ai is set. Otherwise the progress update is
            // the only effect.
            if (ai != null)
            {
                ai(this, new ErrorMessageArgs(noPageTips));
            }
        }

        /// <summary>
        /// Entry point for image output. It splits the saved range into parts if needed, runs the
        /// per-part overload for each, then sets progress to 100.
        /// </summary>
        private void FileToIMG(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            // outPath is a field that the split loop overwrites for each part, so it is restored
            // from baseOutPath at the end.
            string baseOutPath = outPath;
            string strPages = ((ItemInfomation) lv.Tag).pageRangeSave;

            // A null range skips normalization and later means every page.
            if (strPages != null)
            {
                // The range text is normalized with Fpagenum.strMergeNum before the split test.
                strPages = Fpagenum.strMergeNum(strPages, true);
            }
            int startBar = 5;
            int endBar = 100;
            // Without the split marker, one pass covers the whole 5..100 range into baseOutPath.
            if (strPages == null || !strPages.Contains(Con.Msg(id:"split")))
            {

                outPath = baseOutPath;
                this.FileToIMG(outPath, startBar, endBar, strPages, dlg, fileType, lv);

            }
            else
            {
                // Parts are separated by ';'. Each part gets its own folder (baseOutPath plus the part
                // text) and an equal slice of 95 points after the first 5. For example, 3 parts
                // give 5..36, 36..67 and 67..98.
                string[] ranges = strPages.Split(';');
                for (int x = 0; x < ranges.Length; x++)
                {
                    ranges[x] = Fpagenum.strMergeNum(ranges[x], true);
                    outPath = baseOutPath + ranges[x];
                    startBar = (95/ranges.Length)*x + 5;
                    endBar = (95/ranges.Length)*(x + 1) + 5;
                    // The last endBar reaches 100 only when the part count divides 95. For
                    // example, 5 parts give 19-point slices and a final endBar of 100, which is
                    // cut to 99. The update after the loop then sets 100.
                    if (endBar >= 100)
                    {
                        endBar = 99;
                    }
                    // Each part passes its own normalized range, so its page numbers are parsed on
                    // their own.
                    this.FileToIMG(outPath, startBar, endBar, ranges[x], dlg, fileType, lv);
                }
            }
            // dlg is cast again here, and a dlg that is not a frmMainInfo gives null.
            frmMainInfo mainInfo = dlg as frmMainInfo;
            this.UpdateProcess(mainInfo, lv, 100);
            outPath = baseOutPath;
        }

        /// <summary>
        /// Converts one part. The outPath parameter hides the field of the same name, so the suffix
        /// added below changes only this call's copy.
        /// </summary>
        private void FileToIMG(string outPath,int startBar, int endBar, string strPages, Form dlg = null, string fileType = null, ListViewItem lv = null)
        {

            outPath = outPath + Con.Msg(id:"pb27");
            ((ItemInfomation)(lv.Tag)).FileFullConvertPath = outPath;
            if (!Directory.Exists(outPath))
            {
                Directory.CreateDirectory(outPath);
            }
            frmMainInfo mainInfo = dlg as frmMainInfo;
            // Midpoint of this part's slice. For Word and PowerPoint sources the first half covers
            // conversion to PDF and the second half covers rendering images.
            int barProcess = (endBar - startBar)/2 + startBar;
            // fileType is compared against message-table entries. When none match, nothing is
            // converted and only the folder has been created.
            if (fileType == Con.Msg(id:"pb53"))
            {
                // PDF sources use the pdf_doc field. The registration check runs here, and the
                // free limit passed is 5 pages.
                this.PDFToImg(mainInfo, lv, pdf_doc, new reg().Is_Reg(), 5, outPath, strPages, startBar, endBar);
            }
            else if (fileType == Con.Msg(id:"pb71") ||
                     fileType == Con.Msg(id:"pb85"))
            {
                // DocToPDF receives strPages, and PDFCIMG parses strPages again against the
                // converted document's page count.
                Aspose.Pdf.Document pdfDocument = DocToPDF(dlg, lv, strPages, startBar, barProcess);
                UpdateProcess(mainInfo, lv, barProcess);
                PDFCIMG(mainInfo, lv, pdfDocument, outPath, strPages, pdfDocument.Pages.Count, barProcess, endBar);
            }
            else if (fileType == Con.Msg(id:"pb101") ||
                     fileType == Con.Msg(id:"pb115"))
            {
                // Same flow as the Word branch, with PptToPDF producing the PDF.
                Aspose.Pdf.Document pdfDocument = PptToPDF(dlg, lv, strPages, startBar, barProcess);
                UpdateProcess(mainInfo, lv, barProcess);
                PDFCIMG(mainInfo, lv, pdfDocument, outPath, strPages, pdfDocument.Pages.Count, barProcess, endBar);
            }
            else if (fileType == Con.Msg(id:"pb129") ||
                     fileType == Con.Msg(id:"pb143"))
            {
                // Excel sources use the excel_doc field and render sheets directly, with the same
                // registration check and limit of 5.
                ExcelToImg(mainInfo, lv, excel_doc, new reg().Is_Reg(), 5, outPath, strPages, startBar, endBar);
            }
        }

        #region PDF文件转图片
        /// <summary>
        /// pdf文件转图片
        /// </summary>
        /// <param name="mainInfo">窗体传入对象</param>
        /// <param name="lv">列表项</param>
        /// <param name="PdfFile"></param>
        /// <param name="boolReg">是否注册</param>
        /// <param name="intFnum">免费张数</param>
        /// <param name="fileSavePath">转换文件夹路径</param>
        /// <param name="strPages">自定义转换页数</param>
        /// <param name="startBar">显示进度条开始</param>
        /// <param name="endBar">显示进度条结束</param>
        public void PDFToImg(frmMainInfo mainInfo, ListViewItem lv, Aspose.Pdf.Document PdfFile, bool boolReg,
            int intFnum, string fileSavePath, string strPages, int startBar, int endBar)
        {
            try
            {
                // A PDF with zero pages shows the no-pages message and skips rendering.
                int total = PdfFile.Pages.Count;
                if (total == 0)
                {
                    NonePageTips(mainInfo, lv);
                }
                else
                {
                    int total2 = total;
                    if (!boolReg && !(total < intFnum))
                    {
                        // total2 bounds the range PDFCIMG parses. For example, an unregistered
                        // 20-page PDF with intFnum 5 gives 5, so only pages 1 to 5 can be
                        // selected.
                        total2 = intFnum;
                    }
                    // PDFCIMG handles its own exceptions, so this call returns normally even when
                    // a page fails, and the next lines still run.
                    PDFCIMG(mainInfo, lv,PdfFile, fileSavePath, strPages, total2, startBar, endBar);
                    UpdateProcess(mainInfo, lv, endBar);
                    // Releases the memory the Aspose.Pdf document holds once all pages are
                    // rendered.
                    PdfFile.FreeMemory();
                }
            }
            catch
            {
                ((ItemInfomation) (lv.Tag)).HasError = true;
                this.UpdateProcess(mainInfo, lv, 100);
            }
        }

        /// <summary>
        /// Renders the chosen PDF pages to image files in the format set in
        /// Fconstant.pictureFormat. total bounds the range and scales the progress bar.
        /// </summary>
        public void PDFCIMG(frmMainInfo mainInfo, ListViewItem lv, Aspose.Pdf.Document PdfFile, string fileSavePath, string strPages, int total, int startBar = 5, int endBar = 100)
        {
            try
            {
                string FilePreName = Path.GetFileNameWithoutExtension(((ItemInfomation)(lv.Tag)).FileFullPath);
                // A startBar of 0 skips the initial progress update.
                if (startBar > 0)
                {
                    UpdateProcess(mainInfo, lv, startBar);
                }
                // 300 DPI for the devices that take a resolution, and JPEG also uses quality 100.
                Resolution res = new Resolution(300);
                BmpDevice bmpdev = new BmpDevice(res);
                EmfDevice emfDevice = new EmfDevice(res);
                GifDevice gifDevice = new GifDevice(res);
                JpegDevice jpgDevice = new JpegDevice(res, 100);
                PngDevice pngDevice = new PngDevice(res);
                TiffDevice tiffDevice = new TiffDevice();
                // Pages are parsed against total, which can be below the document's page count
                // under the free limit.
                List<int> plist = Fpagenum.GetPage(strPages, total, strappTips);
                if (plist == null || plist.Count < 1)//全文转换
                {
                    plist = new List<int>();
                    for (int iPageCount = 1; iPageCount <= total; iPageCount++)
                    {
                        plist.Add(iPageCount);
                    }
                }
                for (int pagenum = 0; pagenum < plist.Count; pagenum++)
                {
                    // Closing the main form, or removing the item below, ends the loop and keeps
                    // the images already written. A pause waits with DoEvents.
                    if (mainInfo.isClose)
                    {
                        break;
                    }
                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                    {
                        Application.DoEvents();
                    }
                    if (!mainInfo.lviewFile.Items.Contains(lv))
                    {
                        break;
                    }
                    int curPage = plist[pagenum];
                    // The output name is fileSavePath, the source file name, a fixed separator
                    // from the message table and the 1-based page number. fileSavePath is joined
                    // as is, with no separator added.
                    string baseName = fileSavePath + FilePreName + Con.Msg(id:"g19") + curPage.ToString();
                    string strfile = "";
                    // Formats that have an Aspose device render directly. TIFF and WMF render to
                    // BMP first and are re-encoded through System.Drawing.
                    switch (Fconstant.pictureFormat)
                    {
                        case Fconstant.picFormat.PDFToBmp:
                            strfile = baseName + Con.Msg(id: "BMP");
                            bmpdev.Process(PdfFile.Pages[curPage], strfile);
                            break;
                        case Fconstant.picFormat.PDFToEMF:
                            strfile = baseName + Con.Msg(id: "EMF");
                            emfDevice.Process(PdfFile.Pages[curPage], strfile);
                            break;
                        case Fconstant.picFormat.PDFToGIF:
                            strfile = baseName + Con.Msg(id: "GIF");
                            gifDevice.Process(PdfFile.Pages[curPage], strfile);
                            break;
                        case Fconstant.picFormat.PDFToJPEG:
                            strfile = baseName + Con.Msg(id: "JPEG");
                            jpgDevice.Process(PdfFile.Pages[curPage], strfile);
                            break;
                        case Fconstant.picFormat.PDFToPNG:
                            strfile = baseName + Con.Msg(id: "PNG");
                            pngDevice.Process(PdfFile.Pages[curPage], strfile);
                            break;
                        case Fconstant.picFormat.PDFToTIFF:
                            strfile = baseName + Con.Msg(id: "TIFF");
                            // TIFF output goes through a BMP written beside the target, which
                            // System.Drawing then re-encodes. The Bitmap is disposed to release
                            // its lock on that BMP, which is then deleted.
                            bmpdev.Process(PdfFile.Pages[curPage], baseName + Con.Msg(id: "BMP"));
                            Bitmap b = new Bitmap(baseName + Con.Msg(id: "BMP"));
                            b.Save(strfile, ImageFormat.Tiff);
                            b.Dispose();
                            File.Delete(baseName + Con.Msg(id: "BMP"));
                            break;
                        case Fconstant.picFormat.PDFToWMF:
                            strfile = baseName + Con.Msg(id: "WMF");
                            // WMF takes the same BMP detour as TIFF. The temporary BMP is deleted
                            // after the Bitmap is disposed.
                            bmpdev.Process(PdfFile.Pages[curPage], baseName + Con.Msg(id: "BMP"));
                            Bitmap b1 = new Bitmap(baseName + Con.Msg(id: "BMP"));
                            b1.Save(strfile, ImageFormat.Wmf);
                            b1.Dispose();
                            File.Delete(baseName + Con.Msg(id: "BMP"));
                            break;
                    }
                    // A format that matches no case leaves strfile empty, so nothing is written
                    // and the item's converted path keeps its previous value.
                    if (!string.IsNullOrEmpty(strfile))
                    {
                        ((ItemInfomation)(lv.Tag)).FileFullConvertPath = strfile;
                    }
                    Fconstant.memoryDispose(this);
                    // Progress follows the page number, not the count done. With total 10 over
                    // 5..100, page 3 gives 3*95/10+5 = 33 and page 7 gives 71, so a range ending
                    // before total stops short of endBar.
                    UpdateProcess(mainInfo, lv, curPage * (endBar - startBar) / total + startBar);
                }
            }
            catch
            {
                ((ItemInfomation)(lv.Tag)).HasError = true;
                this.UpdateProcess(mainInfo, lv, 100);
            }
        }

        #endregion

        #region Excel文件转图片

        /// <summary>
        ///     Excel文件转图片
        /// </summary>
        /// <param name="mainInfo"></param>
        /// <param name="lv"></param>
        /// <param name="cellsFile"></param>
        /// <param name="boolReg">是否注册</param>
        /// <param name="intFnum">免费张数</param>
        /// <param name="fileSavePath">转换文件夹路径</param>
        /// <param name="strPages">自定义转换页数</param>
        /// <param name="startBar"></param>
        /// <param name="endBar"></param>
        public void ExcelToImg(frmMainInfo mainInfo, ListViewItem lv, Workbook cellsFile, bool boolReg, int intFnum,
            string fileSavePath, string strPages, int startBar, int endBar)
        {
            try
            {
                // Worksheets count as pages, and an empty workbook only shows the no-pages
                // message.
                int total = cellsFile.Worksheets.Count;
                if (total == 0)
                {
                    NonePageTips(mainInfo, lv);
                }
                else
                {
                    int total2 = total;
                    //根据权限设置转换页数
                    if (!boolReg && !(total < intFnum))
                    {
                        total2 = intFnum;
                    }
                    // The range is parsed against the capped count.
                    List<int> plist = Fpagenum.GetPage(strPages, total2, strappTips);
                    // With no range, every sheet from 1 to the capped count is rendered.
                    if (plist == null || plist.Count < 1) //全文转换
                    {
                        plist = new List<int>();
                        for (int iPageCount = 1; iPageCount <= total2; iPageCount++)
                        {
                            plist.Add(iPageCount);
                        }
                    }
                    string FilePreName = Path.GetFileNameWithoutExtension(((ItemInfomation) (lv.Tag)).FileFullPath);
                    //分辨率设置
                    Resolution res = new Resolution(300);
                    BmpDevice bmpdev = new BmpDevice();
                    EmfDevice emfDevice = new EmfDevice();
                    GifDevice gifDevice = new GifDevice();
                    JpegDevice jpgDevice = new JpegDevice(res, 100);
                    PngDevice pngDevice = new PngDevice(res);
                    TiffDevice tiffDevice = new TiffDevice();
                    for (int bar = 0; bar < plist.Count; bar++)
                    {
                        // Same stop rules as the other loops: close ends it, pause waits with
                        // DoEvents, and removal from the list view ends it.
                        if (mainInfo.isClose)
                        {
                            break;
                        }
                        while (((ItemInfomation) lv.Tag).Status == StatusType.Pause &&
                               mainInfo.lviewFile.Items.Contains(lv))
                        {
                            Application.DoEvents();
                        }
                        if (!mainInfo.lviewFile.Items.Contains(lv))
                        {
                            break;
                        }
                        int curPage = plist[bar];
                        // The file name is built the same way as in PDFCIMG: folder, source name,
                        // separator and 1-based sheet number.
                        string baseName = fileSavePath + FilePreName + Con.Msg(id: "g19") + curPage.ToString();
                        string strfile = "";
                        //执行转换
                        Worksheet sheet = cellsFile.Worksheets[curPage - 1];
                        // A new options object per sheet carries only the image format chosen
                        // below.
                        ImageOrPrintOptions iOpt = new ImageOrPrintOptions();
                        // Unlike PDFCIMG, every format, TIFF and WMF included, is produced by
                        // Aspose.Cells into a Bitmap and saved with the matching System.Drawing
                        // format.
                        switch (Fconstant.pictureFormat)
                        {
                            case Fconstant.picFormat.PDFToBmp:
                                strfile = baseName + Con.Msg(id:"BMP");
                                iOpt.ImageFormat = ImageFormat.Bmp;
                                break;
                            case Fconstant.picFormat.PDFToEMF:
                                strfile = baseName + Con.Msg(id:"EMF");
                                iOpt.ImageFormat = ImageFormat.Emf;
                                break;
                            case Fconstant.picFormat.PDFToGIF:
                                strfile = baseName + Con.Msg(id:"GIF");
                                iOpt.ImageFormat = ImageFormat.Gif;
                                break;
                            case Fconstant.picFormat.PDFToJPEG:
                                strfile = baseName + Con.Msg(id:"JPEG");
                                iOpt.ImageFormat = ImageFormat.Jpeg;
                                break;
                            case Fconstant.picFormat.PDFToPNG:
                                strfile = baseName + Con.Msg(id:"PNG");
                                iOpt.ImageFormat = ImageFormat.Png;
                                break;
                            case Fconstant.picFormat.PDFToTIFF:
                                strfile = baseName + Con.Msg(id:"TIFF");
                                iOpt.ImageFormat = ImageFormat.Tiff;
                                break;
                            case Fconstant.picFormat.PDFToWMF:
                                strfile = baseName + Con.Msg(id:"WMF");
                                iOpt.ImageFormat = ImageFormat.Wmf;
                                break;
                        }
                        //图片转换
                        SheetRender sr = new SheetRender(sheet, iOpt);
                        // ToImage(0) renders only the first printed page of the worksheet, so a
                        // sheet spanning several pages yields one image of its first page.
                        Bitmap bmp = sr.ToImage(0);
                        bmp.Save(strfile, iOpt.ImageFormat);
                        // The bitmap is disposed right after saving, so its memory and file handle
                        // are released before the next sheet.
                        bmp.Dispose();
                        if (!string.IsNullOrEmpty(strfile))
                        {
                            ((ItemInfomation) (lv.Tag)).FileFullConvertPath = strfile;
                        }
                        Fconstant.memoryDispose(this);
                        // Progress uses the sheet number over total2. For example, sheet 2 of 4
                        // over 5..100 gives 2*95/4+5 = 52.
                        UpdateProcess(mainInfo, lv, curPage * (endBar - startBar) / total2 + startBar);
                    }
                    // endBar is set after the loop even when the loop stopped early.
                    UpdateProcess(mainInfo, lv, endBar);
                }
            }
            catch
            {
                ((ItemInfomation) (lv.Tag)).HasError = true;
                this.UpdateProcess(mainInfo, lv, 100);
            }
        }

        #endregion

        /// <summary>
        /// Entry point for PDF output. It normalizes the saved range and calls the converter for
        /// fileType once, or once per split part, passing only the range and the bar slice.
        /// </summary>
        private void FileToPDF(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            frmMainInfo mainInfo = dlg as frmMainInfo;
            try
            {
                string baseOutPath = outPath;
                string strPages = ((ItemInfomation) lv.Tag).pageRangeSave;
                if (strPages != null)
                {
                    strPages = Fpagenum.strMergeNum(strPages, true);
                }
                int startBar = 5;
                int endBar = 100;

                // No split marker: one output file over the whole 5..100 range.
                if (strPages == null || !strPages.Contains(Con.Msg(id:"split")))
                {

                    outPath = baseOutPath;
                    // The PDF suffix from the message table is added unless outPath already ends
                    // with it, so it is never doubled.
                    if (!outPath.EndsWith(Con.Msg(id:"pb53")))
                    {
                        outPath += Con.Msg(id:"pb53");
                    }
                    // The converters receive no path argument, and outPath is set before each
                    // call.
                    if (fileType == Con.Msg(id:"pb101") || fileType == Con.Msg(id:"pb115"))
                    {
                        PptToPDF(dlg, lv, strPages, startBar, endBar);

                    }
                    else if (fileType == Con.Msg(id:"pb129") || fileType == Con.Msg(id:"pb143"))
                    {
                        XlsToPDF(dlg, lv, strPages, startBar, endBar);
                    }
                    else if (fileType == Con.Msg(id:"pb71") || fileType == Con.Msg(id:"pb85"))
                    {
                        DocToPDF(dlg, lv, strPages, startBar, endBar);
                    }
                    ((ItemInfomation)(lv.Tag)).FileFullConvertPath = outPath;
                }
                else
                {
                    // Each split part becomes its own PDF, named from baseOutPath plus the part's
                    // range. Only the last part's path is recorded on the item.
                    string[] ranges = strPages.Split(';');
                    for (int x = 0; x < ranges.Length; x++)
                    {

                        ranges[x] = Fpagenum.strMergeNum(ranges[x], true);
                        outPath = baseOutPath  + ranges[x];
                        // Same slicing as FileToIMG: 95/n points per part after the first 5, with
                        // an endBar of 100 cut to 99.
                        startBar = (95/ranges.Length)*x + 5;
                        endBar = (95/ranges.Length)*(x + 1) + 5;
                        if (endBar >= 100)
                        {
                            endBar = 99;
                        }
                        // The suffix goes after the range text, so each part's file name ends with
                        // the PDF suffix.
                        if (!outPath.EndsWith(Con.Msg(id:"pb53")))
                        {
                            outPath += Con.Msg(id:"pb53");
                        }

                        if (fileType == Con.Msg(id:"pb101") || fileType == Con.Msg(id:"pb115"))
                        {
                            PptToPDF(dlg, lv, ranges[x], startBar, endBar);

                        }
                        else if (fileType == Con.Msg(id:"pb129") || fileType == Con.Msg(id:"pb143"))
                        {
                            XlsToPDF(dlg, lv, ranges[x], startBar, endBar);
                        }
                        else if (fileType == Con.Msg(id:"pb71") || fileType == Con.Msg(id:"pb85"))
                        {
                            DocToPDF(dlg, lv, ranges[x], startBar, endBar);
                        }
                    }

                    ((ItemInfomation)(lv.Tag)).FileFullConvertPath = outPath;


                }
                // Progress is set to 100 once every part has run.
                UpdateProcess(mainInfo, lv, 100);
            }
            catch
            {
                ((ItemInfomation)(lv.Tag)).HasError = true;
                this.UpdateProcess(mainInfo, lv, 100);
            }
            // Runs after success and failure alike, since it sits outside the try. outPath is not
            // reset here, so the field keeps the last output path after return.
            Fconstant.memoryDispose(this);
        }
    }
}
