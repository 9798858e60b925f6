/*
 * Converts the files listed in the main form into HTML, PDF built from images, or plain text, with
 * Aspose libraries, and reports progress per ListViewItem through UpdateProcess. For HTML, the
 * page-range overload builds a PDF document from the loaded pdf_doc, word_doc, ppt_doc or
 * excel_doc and, for PDF sources, trims it to the requested pages. It then passes the document to
 * the other overload, which saves it on a worker thread while the UI thread polls the "_files"
 * output folder to move the bar. Images become either one merged and watermarked PDF or a
 * single-page PDF per image. Text conversion splits a saved range on ';' into one output file per
 * range and dispatches by file type; PDF text is pulled per page with TextAbsorber. The outPath
 * field and each item's ItemInfomation tag are shared by all these steps.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using Aspose.Pdf;
using Aspose.Words;
using Aspose.Cells;
using Aspose.Slides;
using System.Drawing;
using PDFConvert.bllBase;
using PDFConvert.WinForm.Ucontrol;
using PDFConvert.bllConvert;
using PDFConvert.bllSkinForm;
using System.Threading;

namespace PDFConvert.WinForm
{
    public partial class Convert
    {
        /// <summary>
        /// 文件转换
        /// </summary>
        /// <param name="outPath">保存路径</param>
        /// <param name="startBar">起始进度</param>
        /// <param name="endBar">结束进度</param>
        /// <param name="strPages"></param>
        /// <param name="dlg"></param>
        /// <param name="fileType"></param>
        /// <param name="lv"></param>
        void FileToHTML(string outPath, int startBar, int endBar, string strPages, Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            // mainInfo is dereferenced at once and outside the try block, so dlg must be a
            // frmMainInfo; null or any other Form throws here rather than flagging the item.
            frmMainInfo mainInfo = dlg as frmMainInfo;
            if (mainInfo.isClose == false)
            {
                // Spins while the item is paused, pumping messages with Application.DoEvents so
                // the UI can resume it or remove it; removal ends the wait, and the check below
                // then skips the whole conversion.
                while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv)) //暂停循环
                {
                    Application.DoEvents();
                }
                if (mainInfo.lviewFile.Items.Contains(lv) == true)
                {
                    // newstartBar records whether a conversion to PDF ran first: 0 for a PDF
                    // source, 50 for Word, PowerPoint and Excel. It decides both the progress
                    // split and whether the page range below is applied in this method.
                    int newstartBar = 0;
                    //把要转换的页数抽出保存为临时文件
                    try
                    {
                        // Midpoint of the item's progress span, used as the end of the to-PDF
                        // phase. Example: startBar 5 and endBar 99 give 5 + 94 / 2 = 52.
                        int endBarLeft = startBar + (endBar - startBar) / 2;
                        Aspose.Pdf.Document pdfDoc02 = new Aspose.Pdf.Document();
                        if (fileType == ".pdf")
                        {
                            // Keeps the count column (SubItems[2]) in step with the loaded
                            // document, because totalPage below is parsed from that text.
                            if (lv.SubItems[2].Text != pdf_doc.Pages.Count.ToString())
                            {
                                lv.SubItems[2].Text = pdf_doc.Pages.Count.ToString();
                            }
                            // Adds every page of pdf_doc to pdfDoc02, the document that the
                            // deletions below trim and the HTML step saves.
                            for (int i = 1; i <= pdf_doc.Pages.Count; i++)
                            {
                                pdfDoc02.Pages.Add(pdf_doc.Pages[i]);
                            }
                            newstartBar = 0;
                        }
                        else if (fileType == ".doc" || fileType == ".docx")
                        {
                            if (lv.SubItems[2].Text != word_doc.PageCount.ToString())
                            {
                                lv.SubItems[2].Text = word_doc.PageCount.ToString();
                            }
                            // DocToPDF gets strPages and the first half of the progress span, and
                            // its result replaces the empty document created above; the
                            // range-deletion logic below runs only for PDF sources.
                            pdfDoc02 = DocToPDF(dlg, lv, strPages, startBar, endBarLeft);
                            newstartBar = 50;
                        }
                        else if (fileType == ".ppt" || fileType == ".pptx")
                        {
                            if (lv.SubItems[2].Text != ppt_doc.Slides.Count.ToString())
                            {
                                lv.SubItems[2].Text = ppt_doc.Slides.Count.ToString();
                            }
                            // Same pattern as Word, with the slide count shown in the count
                            // column.
                            pdfDoc02 = PptToPDF(dlg, lv, strPages, startBar, endBarLeft);
                            newstartBar = 50;
                        }
                        else if (fileType == ".xls" || fileType == ".xlsx")
                        {
                            if (lv.SubItems[2].Text != excel_doc.Worksheets.Count.ToString())
                            {
                                lv.SubItems[2].Text = excel_doc.Worksheets.Count.ToString();
                            }
                            // For Excel the count column holds the number of worksheets, not
                            // pages, and that number becomes totalPage below.
                            pdfDoc02 = XlsToPDF(dlg, lv, strPages, startBar, endBarLeft);
                            newstartBar = 50;
                        }
                        // For converted sources the HTML phase starts at the midpoint, so it
                        // reports from endBarLeft up to endBar.
                        if (newstartBar > 0)
                        {
                            startBar = endBarLeft;
                            UpdateProcess(mainInfo, lv, startBar);
                        }
                        // Parsed from the column just updated: pages for PDF and Word, slides for
                        // PowerPoint, worksheets for Excel.
                        int totalPage = int.Parse(lv.SubItems[2].Text);
                        // Unregistered copies are capped at five pages. Example: a 7-page file is
                        // treated as 5 pages, and its pages 6 and 7 are deleted before the range.
                        if (new reg().Is_Reg() == false && totalPage >= 5)
                        {
                            totalPage = 5;
                            for (int i = pdfDoc02.Pages.Count; i > totalPage; i--)
                                pdfDoc02.Pages.Delete(new int[] { i });
                        }
                        // Localized text that marks an all-pages selection, loaded from the
                        // language INI for strLan.
                        string strPageAll = GetINI.Language_Load(strLan, "PageArea", "strPageAll");
                        // Taken only for a PDF source with a specific range: strPages and
                        // totalPage go through numberDeduction, the result is merged and expanded
                        // by GetPage, and those page numbers are deleted from pdfDoc02 before the
                        // HTML step.
                        if (!string.IsNullOrEmpty(strPages) && !strPages.Contains(strPageAll) && newstartBar == 0)
                        {
                            string deletedRange = Fpagenum.numberDeduction(strPages, strappTips, totalPage);
                            List<int> deletedPages = Fpagenum.GetPage(Fpagenum.strMergeNum(deletedRange, true), totalPage, strappTips);
                            if (deletedPages != null && deletedPages.Count > 0)
                            {
                                pdfDoc02.Pages.Delete(deletedPages.ToArray());
                            }
                            // Hands off to the document overload for saving and progress polling,
                            // then releases the temporary document's memory.
                            FileToHTML(pdfDoc02, startBar, endBar, dlg, fileType, lv);
                            pdfDoc02.FreeMemory();
                            Fconstant.memoryDispose(this);
                            return;
                        }
                        else
                        {
                            // Reached with no range, with the all-pages text, or for a converted
                            // source; only a PDF source (newstartBar 0) can still lose pages here.
                            if (newstartBar == 0)
                            {
                                string deletedRange = Fpagenum.numberDeduction(strPages, strappTips, totalPage);
                                List<int> deletedPages = new List<int>();
                                // An empty deduction result skips GetPage and leaves the list
                                // empty.
                                if (deletedRange.Length > 0)
                                {
                                    deletedPages = Fpagenum.GetPage(Fpagenum.strMergeNum(deletedRange, true), totalPage, strappTips);
                                }
                                // With no pages from GetPage, the list becomes 1..totalPage;
                                // totalPage 5 gives {1, 2, 3, 4, 5}.
                                if (deletedPages == null || deletedPages.Count < 1)
                                {
                                    deletedPages = new List<int>();
                                    for (int i = 1; i <= totalPage; i++)
                                    {
                                        deletedPages.Add(i);
                                    }
                                }
                                int[] arrayPages = deletedPages.ToArray();
                                // Pages are deleted only when the deduction result is non-empty
                                // and differs, ignoring case, from the strappTips text; otherwise
                                // pdfDoc02 stays whole.
                                if (!deletedRange.Equals(strappTips, StringComparison.OrdinalIgnoreCase) && !deletedRange.Equals(""))
                                {
                                    pdfDoc02.Pages.Delete(arrayPages);
                                }
                            }
                            FileToHTML(pdfDoc02, startBar, endBar, dlg, fileType, lv);
                            pdfDoc02.FreeMemory();
                            Fconstant.memoryDispose(this);
                            return;
                        }


                    }
                    catch
                    {
                        ((ItemInfomation)lv.Tag).HasError = true;
                        // Any exception in preparation or conversion flags the item with HasError
                        // and moves its bar to 100.
                        UpdateProcess(mainInfo, lv, 100);
                    }
                }
            }
        }
        /// <summary>
        /// PDF文档转html
        /// </summary>
        /// <param name="pdfDoc2"></param>
        /// <param name="startBar"></param>
        /// <param name="endBar"></param>
        /// <param name="dlg"></param>
        /// <param name="fileType"></param>
        /// <param name="lv"></param>
        void FileToHTML(Aspose.Pdf.Document pdfDoc2, int startBar, int endBar, Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            ((ItemInfomation)lv.Tag).FileFullConvertPath = outPath + ".html";
            // mainInfo supplies the close flag and the progress target, so dlg must be a
            // frmMainInfo.
            frmMainInfo mainInfo = dlg as frmMainInfo;
            try
            {

                // The save runs on a separate thread via ThreadPar.pdf_to_html_callback, writing
                // to the outPath field plus ".html". The field is used here, not the outPath
                // parameter of the other overload. The code below only watches for output.
                ThreadPar threadPar = new ThreadPar();
                threadPar.outfilePath = this.outPath + ".html";
                threadPar.pdfDochtml = pdfDoc2;
                Thread thread = new Thread(new ThreadStart(threadPar.pdf_to_html_callback));
                thread.Start();

                // i counts passes in which the "_files" folder holds files; j counts timed ticks
                // before that folder exists.
                int i = 1;
                int toPage = pdfDoc2.Pages.Count;
                // A document with no pages sets the bar to 100 and raises ai, if set, with a
                // localized format message naming the file. The worker thread has already been
                // started at this point.
                if (toPage == 0)
                {
                    UpdateProcess(mainInfo, lv, 100);
                    string fullName = ((ItemInfomation)lv.Tag).FileFullPath;
                    string fileName = Path.GetFileName(fullName);
                    string errMsg = GetINI.Language_Load(strLan, "Message", "strFormat");
                    errMsg = GetINI.strReplace(errMsg, "{0}", fileName);
                    if (ai != null)
                    {
                        ai(this, new ErrorMessageArgs(errMsg));
                    }
                    return;
                }

                UpdateProcess(mainInfo, lv, startBar);
                int j = 1;
                // endBar01 holds back the last 5 points of the span for the wait on the .html
                // file; endBar 99 gives 94, and an endBar of 5 or less is used as is.
                int endBar01 = endBar;
                if (endBar > 5)
                {
                    endBar01 = endBar - 5;
                }

                // First polling loop: it ends when the form closes, the item is marked Done, or i
                // reaches the page count.
                while (true)
                {
                    if (mainInfo.isClose)
                    {
                        break;
                    }

                    if (((ItemInfomation)lv.Tag).Status == StatusType.Done)
                    {
                        break;
                    }

                    int newI = i;
                    // Once the folder exists, i advances by one on each pass in which the folder
                    // holds any file; the image pattern pads i to two digits, e.g. "img03" for 3.
                    if (Directory.Exists(outPath + "_files"))
                    {
                        if (Directory.GetFiles(outPath + "_files").Length > 0 || Directory.GetFiles(outPath + "_files", "img" + i.ToString().PadLeft(2, '0') + "*.*").Length > 0)
                        {
                            i++;
                        }
                    }
                    else
                    {
                        // Before the folder appears, progress follows timed ticks: j rises up to
                        // toPage, and the bar is j * (endBar01 - startBar - 1) / toPage +
                        // startBar. Example: startBar 52, endBar01 94, toPage 10, j 2 gives 2 * 41
                        // / 10 + 52 = 60.
                        if (j < toPage)
                        {
                            j++;
                            UpdateProcess(mainInfo, lv, j * (endBar01 - startBar - 1) / toPage + startBar);
                        }
                        // The wait per tick grows with page count: 1 s under 50 pages, 2 s under
                        // 100, 3 s under 200, otherwise 5 s.
                        if (toPage < 50)
                        {
                            Thread.Sleep(1000);
                        }
                        else if (toPage < 100)
                        {
                            Thread.Sleep(2000);
                        }
                        else if (toPage < 200)
                        {
                            Thread.Sleep(3000);
                        }
                        else
                        {
                            Thread.Sleep(5000);
                        }
                    }

                    // With toPage 1, i already equals toPage, so the loop ends on the first pass.
                    if (i == toPage)
                    {
                        break;
                    }

                    // The bar is redrawn only when i moved on this pass, with the same formula as
                    // the timed branch; the 30 ms sleep spaces the redraws.
                    if (newI != i)
                    {
                        UpdateProcess(mainInfo, lv, i * (endBar01 - startBar - 1) / toPage + startBar);
                        Thread.Sleep(30);
                    }
                }

                // Second loop spins, without sleeping, until an .html file appears inside the
                // "_files" folder, the form closes, or the item is Done.
                while (true)
                {
                    if (mainInfo.isClose)
                    {
                        break;
                    }
                    if (((ItemInfomation)lv.Tag).Status == StatusType.Done)
                    {
                        break;
                    }

                    if (Directory.Exists(outPath + "_files"))
                    {
                        if (Directory.GetFiles(outPath + "_files", "*.html").Length != 0) break;
                    }
                }
                // Sets the full endBar, which covers the 5 points held back by endBar01.
                UpdateProcess(mainInfo, lv, endBar);

            }
            catch
            {
                ((ItemInfomation)lv.Tag).HasError = true;
                UpdateProcess(mainInfo, lv, 100);
            }
        }
        /// <summary>
        /// 图片转pdf
        /// </summary>
        /// <param name="dlg"></param>
        /// <param name="fileType"></param>
        /// <param name="lv"></param>
        void IMGToPDF(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            frmMainInfo mainInfo = dlg as frmMainInfo;
            // The outPath field gains ".pdf" unless it already ends with it, and keeps that change
            // for later use.
            if (outPath.EndsWith(".pdf") == false)
            {
                outPath += ".pdf";
            }

            try
            {
                // One merged PDF is built only when the merge option is checked and the list holds
                // more than one file; otherwise only this item's image is converted.
                if (mainInfo.rbtnMergeY.Checked && mainInfo.lviewFile.Items.Count > 1)
                {
                    PdfAllImg(mainInfo, lv, outPath);
                }
                else
                {
                    PdfOneImg(mainInfo, lv, outPath);
                }
                // memoryDispose runs after either route; on an exception the item is instead
                // flagged and set to 100.
                Fconstant.memoryDispose(this);
            }
            catch
            {
                ((ItemInfomation)lv.Tag).HasError = true;
                UpdateProcess(mainInfo, lv, 100);
            }
        }
        /// <summary>
        /// 生成多页pdf
        /// </summary>
        /// <param name="mainInfo"></param>
        /// <param name="lv"></param>
        /// <param name="fileSavePath"></param>
        public void PdfAllImg(frmMainInfo mainInfo, ListViewItem lv, string fileSavePath)
        {
            string dirPath = Path.GetDirectoryName(fileSavePath);
            Random random = new Random();
            string strPdfImg = GetINI.Language_Load(strLan, "Message", "strPdfImg");
            // The passed path supplies only the folder: the name is a localized prefix plus
            // Random.Next(1000, 9999), which yields 1000 to 9998 because the upper bound is
            // exclusive, plus ".pdf".
            fileSavePath = dirPath + "\\" + strPdfImg + random.Next(1000, 9999).ToString() + ".pdf";

            // One page per list entry; when Is_Reg returns false and there are 5 or more entries,
            // only the first 5 are used.
            int toPage = mainInfo.lviewFile.Items.Count;
            if (new reg().Is_Reg() == false && toPage >= 5)
            {
                toPage = 5;
            }
            Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document();
            // Close, pause and removal checks apply to lv, the item passed in, while each pass
            // reads the image of the list entry at position i.
            for (int i = 0; i < toPage; i++)
            {
                if (mainInfo.isClose)
                {
                    break;
                }
                while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv)) //暂停循环
                {
                    Application.DoEvents();
                }

                if (mainInfo.lviewFile.Items.Contains(lv) == false)
                {
                    break;
                }

                // A Ready entry moves to Start before its image is read, and to Done with the
                // shared output path once its page is built.
                if (((ItemInfomation)mainInfo.lviewFile.Items[i].Tag).Status == StatusType.Ready)
                {
                    ((ItemInfomation)mainInfo.lviewFile.Items[i].Tag).Status = StatusType.Start;
                }
                Aspose.Pdf.Page page = pdfDoc.Pages.Add();
                // The whole file is read into memory and the file stream closed, so the bitmap and
                // the PDF image read from the MemoryStream rather than from the file.
                FileStream fs = new FileStream(((ItemInfomation)mainInfo.lviewFile.Items[i].Tag).FileFullPath, FileMode.Open, FileAccess.Read);
                Byte[] bytes = new Byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
                MemoryStream ms = new MemoryStream(bytes);
                fs.Close();
                fs.Dispose();
                // The bitmap is used only for its pixel size: zero margins, and a page size and
                // crop box equal to width and height, make the image fill the page. An 800 × 600
                // image gives an 800 × 600 page.
                Bitmap bitmap = new Bitmap(ms);
                page.PageInfo.Margin.Bottom = 0;
                page.PageInfo.Margin.Top = 0;
                page.PageInfo.Margin.Left = 0;
                page.PageInfo.Margin.Right = 0;
                page.SetPageSize(bitmap.Width, bitmap.Height);
                page.CropBox = new Aspose.Pdf.Rectangle(0, 0, bitmap.Width, bitmap.Height);
                bitmap.Dispose();
                Aspose.Pdf.Image pdfImage = new Aspose.Pdf.Image();
                page.Paragraphs.Add(pdfImage);
                // ms is left open because the image data is read when the document is saved after
                // the loop.
                pdfImage.ImageStream = ms;

                ((ItemInfomation)mainInfo.lviewFile.Items[i].Tag).Status = StatusType.Done;
                ((ItemInfomation)mainInfo.lviewFile.Items[i].Tag).FileFullConvertPath = fileSavePath;
                // Each merged entry reports 100 as soon as its page is added, before the combined
                // file is saved.
                UpdateProcess(mainInfo, mainInfo.lviewFile.Items[i], 100);

            }

            // Saved once without a watermark, then reopened from disk below to stamp it.
            pdfDoc.Save(fileSavePath);
            pdfDoc.FreeMemory();
            pdfDoc.Dispose();
            //添加水印
            TextStamp textStamp = null;
            // Mode 1 uses the text stamp and mode 2 the image stamp, each only when its setting is
            // non-empty; otherwise null is passed to PdfWaterMark.
            if (Fconstant.g_WaterSettings.int_mode == 1 && Fconstant.g_WaterSettings.textStamp.Length > 0)
            {
                textStamp = new TextStamp(Fconstant.g_WaterSettings.textStamp);
            }
            ImageStamp imageStamp = null;
            if (Fconstant.g_WaterSettings.int_mode == 2 && Fconstant.g_WaterSettings.imageStamp.Length > 0)
            {
                imageStamp = new ImageStamp(Fconstant.g_WaterSettings.imageStamp);
            }
            // The stamped document overwrites the same file.
            Aspose.Pdf.Document markedDoc = Fwatermark.PdfWaterMark(new Aspose.Pdf.Document(fileSavePath), textStamp, imageStamp);
            markedDoc.Save(fileSavePath);
            markedDoc.Dispose();

        }
        /// <summary>
        /// 生成单页PDF
        /// </summary>
        /// <param name="mainInfo"></param>
        /// <param name="lv"></param>
        /// <param name="fileSavePath"></param>
        public void PdfOneImg(frmMainInfo mainInfo, ListViewItem lv, string fileSavePath)
        {
            // Builds one page the same way as the merged route and saves it straight to
            // fileSavePath, with no watermark step.
            Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document();
            Aspose.Pdf.Page page = pdfDoc.Pages.Add();
            FileStream fs = new FileStream(((ItemInfomation)lv.Tag).FileFullPath, FileMode.Open, FileAccess.Read);
            Byte[] bytes = new Byte[fs.Length];
            fs.Read(bytes, 0, (int)fs.Length);
            MemoryStream ms = new MemoryStream(bytes);
            Bitmap bitmap;
            // The using block disposes ms only after Save, so the image data is still readable
            // while the document is written.
            using (ms)
            {
                fs.Close();
                fs.Dispose();
                bitmap = new Bitmap(ms);
                page.PageInfo.Margin.Bottom = 0;
                page.PageInfo.Margin.Top = 0;
                page.PageInfo.Margin.Left = 0;
                page.PageInfo.Margin.Right = 0;
                page.SetPageSize(bitmap.Width, bitmap.Height);
                page.CropBox = new Aspose.Pdf.Rectangle(0, 0, bitmap.Width, bitmap.Height);
                bitmap.Dispose();
                Aspose.Pdf.Image pdfImage = new Aspose.Pdf.Image();
                page.Paragraphs.Add(pdfImage);
                pdfImage.ImageStream = ms;

                pdfDoc.Save(fileSavePath);
                pdfDoc.FreeMemory();
                pdfDoc.Dispose();
            }
            ((ItemInfomation)lv.Tag).FileFullConvertPath = fileSavePath;
            Fconstant.memoryDispose(this);
            UpdateProcess(mainInfo, lv, 100);
        }
        /// <summary>
        /// 处理所有文件转txt
        /// </summary>
        /// <param name="dlg"></param>
        /// <param name="fileType"></param>
        /// <param name="lv"></param>
        void FileToTXT(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            // The outPath field is changed per range and restored at the end; baseOutPath keeps
            // the original.
            string baseOutPath = outPath;
            string pageRangeSave = ((ItemInfomation)lv.Tag).pageRangeSave;
            if (pageRangeSave != null)
            {
                // The saved range is merged before it is checked for ';'.
                pageRangeSave = Fpagenum.strMergeNum(pageRangeSave, true); //将临时页码合并
            }

            int startBar = 5;
            int endBar = 100;
            // With no saved range or a single range, one file is written at the base path over
            // progress 5 to 100.
            if (pageRangeSave == null || pageRangeSave.Contains(";") == false)
            {
                outPath = baseOutPath;
                FileToTXT(outPath, startBar, endBar, pageRangeSave, dlg, fileType, lv);
            }
            else
            {
                // Each ';'-separated range gets its own file, named by appending the range text to
                // the base path, and its own slice of 5..100. With 5 ranges, 95 / 5 = 19 gives
                // 5–24, 24–43, …, 81–100, and the last end is clipped to 99.
                string[] ranges = pageRangeSave.Split(';');
                for (int i = 0; i < ranges.Length; i++)
                {
                    ranges[i] = Fpagenum.strMergeNum(ranges[i], true); //将临时页码合并
                    outPath = baseOutPath + ranges[i];
                    startBar = 95 / ranges.Length * i + 5;
                    endBar = 95 / ranges.Length * (i + 1) + 5;
                    if (endBar >= 100)
                    {
                        endBar = 99;
                    }
                    FileToTXT(outPath, startBar, endBar, ranges[i], dlg, fileType, lv);
                }
            }
            frmMainInfo mainInfo = dlg as frmMainInfo;
            // Progress 100 is set once after all ranges; outPath then returns to the base path,
            // with ".txt" added unless already present.
            UpdateProcess(mainInfo, lv, 100);
            outPath = baseOutPath;
            if (outPath.EndsWith(".txt") == false)
            {
                outPath += ".txt";
            }

        }
        /// <summary>
        /// 处理各种文件转txt
        /// </summary>
        /// <param name="outPath"></param>
        /// <param name="startBar"></param>
        /// <param name="endBar"></param>
        /// <param name="strPages"></param>
        /// <param name="dlg"></param>
        /// <param name="fileType"></param>
        /// <param name="lv"></param>
        void FileToTXT(string outPath, int startBar, int endBar, string strPages, Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            // This parameter hides the field. With several ranges each call overwrites
            // FileFullConvertPath, so the last range's file stays recorded.
            if (outPath.EndsWith(".txt") == false)
            {
                outPath += ".txt";
            }
            ((ItemInfomation)lv.Tag).FileFullConvertPath = outPath;
            frmMainInfo mainInfo = dlg as frmMainInfo;
            // isReg and the limit of 5 are passed to every converter, which caps the page count
            // when Is_Reg returns false.
            bool isReg = new reg().Is_Reg();
            int intFnum = 5;
            // Dispatch uses exact, case-sensitive extension comparison, so an unmatched type
            // writes nothing.
            if (fileType == ".pdf")
            {
                if (lv.SubItems[2].Text != pdf_doc.Pages.Count.ToString())
                {
                    lv.SubItems[2].Text = pdf_doc.Pages.Count.ToString();
                }
                PDFToTXT(startBar, endBar, strPages, mainInfo, lv, pdf_doc, isReg, intFnum, outPath);
            }
            else if (fileType == ".ppt" || fileType == ".pptx")
            {
                if (lv.SubItems[2].Text != ppt_doc.Slides.Count.ToString())
                {
                    lv.SubItems[2].Text = ppt_doc.Slides.Count.ToString();
                }
                PPTToTXT(startBar, endBar, strPages, mainInfo, lv, ppt_doc, isReg, intFnum, outPath);
            }
            else if (fileType == ".xls" || fileType == ".xlsx")
            {
                if (lv.SubItems[2].Text != excel_doc.Worksheets.Count.ToString())
                {
                    lv.SubItems[2].Text = excel_doc.Worksheets.Count.ToString();
                }
                EXCELToTxt(startBar, endBar, strPages, mainInfo, lv, excel_doc, isReg, intFnum, outPath);
            }
            else if (fileType == ".doc" || fileType == ".docx")
            {
                if (lv.SubItems[2].Text != word_doc.PageCount.ToString())
                {
                    lv.SubItems[2].Text = word_doc.PageCount.ToString();
                }
                WordToTXT(startBar, endBar, strPages, mainInfo, lv, word_doc, isReg, intFnum, outPath);
            }
        }

        /// <summary>
        /// 处理PDF文件
        /// </summary>
        /// <param name="PdfFile"></param>
        /// <param name="mainInfo"></param>
        /// <param name="lv"></param>
        /// <param name="fileSavePath"></param>
        public void PDFToTXT(int startBar, int endBar, string strPages, frmMainInfo mainInfo, ListViewItem lv, Aspose.Pdf.Document PdfFile, bool boolReg, int intFnum, string fileSavePath)
        {
            try
            {
                // A document with zero pages goes to NonePageTips instead of writing.
                int PageTotal = PdfFile.Pages.Count;
                if (PageTotal == 0)
                {
                    NonePageTips(mainInfo, lv);
                }
                else
                {
                    if (boolReg == false && PageTotal >= intFnum)
                    {
                        PageTotal = intFnum;
                    }

                    // GetPage turns strPages into page numbers within PageTotal, which is already
                    // capped at intFnum when boolReg is false.
                    List<int> pageLst = Fpagenum.GetPage(strPages, PageTotal, strappTips);
                    if ((pageLst == null || pageLst.Count < 1) && boolReg == true)//页码为all，并且点击转换页面时弹出的页码为空，则转换所有页 
                    {
                        // Documents over 10 pages go page by page through WriteTXT with progress
                        // updates, and PdfFile, the shared pdf_doc, is disposed afterwards.
                        // Documents of 10 pages or fewer are read with one TextAbsorber in a
                        // single write.
                        if (PdfFile.Pages.Count > 10)
                        {
                            pageLst = new List<int>();
                            for (int i = 1; i <= PdfFile.Pages.Count; i++)
                            {
                                pageLst.Add(i);
                            }
                            WriteTXT(startBar, endBar, mainInfo, lv, PdfFile, fileSavePath, pageLst, PageTotal);
                            PdfFile.FreeMemory();
                            PdfFile.Dispose();
                        }
                        else
                        {
                            Aspose.Pdf.Text.TextAbsorber absorber = new Aspose.Pdf.Text.TextAbsorber();
                            PdfFile.Pages.Accept(absorber);

                            string extractedText = absorber.Text;
                            TextWriter tw = new StreamWriter(fileSavePath);
                            tw.WriteLine(extractedText);

                            tw.Close();
                            tw.Dispose();
                            PdfFile.FreeMemory();
                        }

                        UpdateProcess(mainInfo, lv, endBar);



                    }
                    else
                    {
                        // Unregistered runs, or runs with pages chosen, fall back to 1..PageTotal
                        // when the list is empty; for an unregistered 8-page file that is pages 1
                        // to 5.
                        if (pageLst == null || pageLst.Count < 1)
                        {
                            pageLst = new List<int>();
                            for (int i = 1; i <= PageTotal; i++)
                            {
                                pageLst.Add(i);
                            }
                        }
                        WriteTXT(startBar, endBar, mainInfo, lv, PdfFile, fileSavePath, pageLst, PageTotal);
                        PdfFile.FreeMemory();
                    }
                    // endBar is reported after both branches, so the bar ends at the same point
                    // either way.
                    Fconstant.memoryDispose(this);
                    UpdateProcess(mainInfo, lv, endBar);
                }
            }
            catch
            {
                ((ItemInfomation)lv.Tag).HasError = true;
                UpdateProcess(mainInfo, lv, 100);
            }
        }

        /// <summary>
        /// 转txt
        /// </summary>
        /// <param name="startBar"></param>
        /// <param name="endBar"></param>
        /// <param name="mainInfo"></param>
        /// <param name="lv"></param>
        /// <param name="PdfFile"></param>
        /// <param name="fileSavePath"></param>
        /// <param name="pageLst"></param>
        /// <param name="PageTotal"></param>
        public void WriteTXT(int startBar, int endBar, frmMainInfo mainInfo, ListViewItem lv, Aspose.Pdf.Document PdfFile, string fileSavePath, List<int> pageLst, int PageTotal)
        {
            // One writer serves all pages; StreamWriter with a path overwrites an existing file.
            TextWriter tw = new StreamWriter(fileSavePath);
            // The iterator clause updates progress after every pass that does not break, using i *
            // (endBar - startBar) / PageTotal + startBar. Example: startBar 5, endBar 100,
            // PageTotal 4 gives 28 after the first page and 52 after the second.
            for (int num = 0, i = 1; num < pageLst.Count; UpdateProcess(mainInfo, lv, i * (endBar - startBar) / PageTotal + startBar), num++, i++)
            {
                if (mainInfo.isClose)
                {
                    break;
                }
                while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv)) //暂停循环
                {
                    Application.DoEvents();
                }

                if (mainInfo.lviewFile.Items.Contains(lv) == false)
                {
                    break;
                }

                try
                {
                    Aspose.Pdf.Text.TextAbsorber absorber = new Aspose.Pdf.Text.TextAbsorber();
                    // pageLst holds 1-based page numbers into Pages; an exception on one page is
                    // caught so the remaining pages are still written.
                    PdfFile.Pages[pageLst[num]].Accept(absorber);

                    string extractedText = absorber.Text;
                    // Each page's text is followed by a line break.
                    tw.WriteLine(extractedText);
                }
                catch
                {

                }

            }
            // Closed after the loop, including when it broke on close or removal, so the text
            // gathered so far is kept.
            tw.Close();
            tw.Dispose();
        }
    }
}
