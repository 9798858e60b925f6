/*
 * Converts a loaded document's selected pages into Excel workbooks and PowerPoint decks, and
 * splits an item's saved page range into separate PPTX or HTML jobs. The PowerPoint wrapper reads
 * the range from the ListViewItem tag and divides the progress range among range groups. For each
 * group it calls a converter that first turns Excel or Word sources into PDF, then picks one of
 * four paths: a whole-document save, an in-memory page merge, a 50-page batched merge through
 * temporary files under the startup folder, or an image-per-slide fallback. Each page and batch
 * loop polls the form's close flag and the item's pause state, pumping UI messages with DoEvents
 * while paused, and reports progress through UpdateProcess within its given start and end values.
 * The shared outPath field is overwritten per group and restored afterward.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using PDFConvert.WinForm.Ucontrol;
using PDFConvert.bllBase;
using PDFConvert.bllConvert;
using System.Drawing;

namespace PDFConvert.WinForm
{
    public partial class Convert
    {
        #region FileToExcel
        /// <summary>
        /// Builds one workbook from many PDF pages in two passes, so that at most one 50-page batch
        /// workbook is held in memory at a time. The first pass converts each listed page to its
        /// own worksheet and writes each batch to a temporary .xlsx file. The second pass merges
        /// the batch files into one workbook saved at outPath and deletes them. Worksheets are
        /// named by page number. lv is read through its Tag, so it must be supplied.
        /// </summary>
        protected void FileToExcel_Page_File(frmMainInfo mainInfo, int startBar, int endBar, Aspose.Pdf.Document pdfDoc, Aspose.Pdf.ExcelSaveOptions xlsOptions, string outPath, List<int> pageLst, ListViewItem lv = null)
        {
            ItemInfomation item = (ItemInfomation)lv.Tag;
            // Number of 50-page batches, rounded up: 120 pages give ceil(2.4) = 3 batches,
            // covering list positions 0-49, 50-99 and 100-119.
            int totalFile = (int)Math.Ceiling(((double)pageLst.Count / 50));
            string tempDir = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, fRetSql.ToDString(1788378));
            // The new GUID makes the batch file names unique to this call.
            string tempName = fRetSql.ToDString(1788372) + System.Guid.NewGuid().ToString(fRetSql.ToDString(1788348)) + fRetSql.ToDString(1788346);
            if (!System.IO.Directory.Exists(tempDir))
            {
                System.IO.Directory.CreateDirectory(tempDir);
            }
            // Splits the progress range so that all but 4 points go to per-page conversion and the
            // last 4 (OverFilePb) go to merging. With startBar 5 and endBar 100, PerBar becomes
            // 91, so pages report 5..96 and merging reports up to 100. A range under 4 goes
            // entirely to merging, and pages then report startBar.
            int PerBar = endBar - startBar;
            int OverFilePb = 4;
            if (PerBar < 4)
            {
                OverFilePb = PerBar;
                PerBar = 0;
            }
            else
            {
                PerBar -= 4;
            }
            for (int k = 1; k <= totalFile; k++)
            {
                // Cancellation checks: stop when the form is closing. While the item is paused and
                // still listed, pump UI messages so that pause, resume and removal can be handled.
                // Then stop if the item was removed or marked as an error.
                if (mainInfo.isClose == true)
                { break; }
                while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv) == true)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if ((mainInfo.lviewFile.Items.Contains(lv) == false || ((ItemInfomation)lv.Tag).Status == StatusType.Error))
                { break; }
            
                // Each batch starts from an empty workbook, so worksheet indexes match page
                // positions within the batch.
                Aspose.Cells.Workbook batchBook = new Aspose.Cells.Workbook();
                batchBook.Worksheets.Clear();
                // The batch number k is appended to the shared temporary name, so the merge pass
                // can rebuild and reopen the same path.
                FileStream batchStream = new System.IO.FileStream(System.IO.Path.Combine(tempDir, (tempName + (k + (".xlsx")))), FileMode.OpenOrCreate, FileAccess.ReadWrite);
                int nstart = (k - 1) * 50;
                // tend caps the last batch at the list length: with 120 pages, batch 3 runs n =
                // 100..119.
                int tend = k * 50 > pageLst.Count ? pageLst.Count : k * 50;
                for (int n = nstart; n < tend; n++)
                {
                    if (mainInfo.isClose == true)
                    { break; }
                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv) == true)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if ((mainInfo.lviewFile.Items.Contains(lv) == false || ((ItemInfomation)lv.Tag).Status == StatusType.Error))
                    { break; }
                        
                    // A fresh single-page PDF per page keeps each Excel conversion to one page, so
                    // the resulting first worksheet is that page's sheet.
                    Aspose.Pdf.Document pagePdf = new Aspose.Pdf.Document();
                    MemoryStream ms = new MemoryStream();
                    // pageLst holds 1-based page numbers, matching the indexer on pdfDoc.Pages.
                    Aspose.Pdf.Page page = pdfDoc.Pages[pageLst[n]];
                    try
                    {
                        pagePdf.Pages.Add(page);
                        pagePdf.Save(ms, xlsOptions);
                        Aspose.Cells.Workbook pageBook = new Aspose.Cells.Workbook(ms);
                        // The new sheet takes the page number as its name. Its index n - (k - 1) *
                        // 50 is where the copy lands, e.g. 53 - 50 = 3 in batch 2.
                        batchBook.Worksheets.Add(pageLst[n] + "");
                        batchBook.Worksheets[n - (k - 1) * 50].Copy(pageBook.Worksheets[0]);
                        pageBook.Dispose();
                    }
                    catch
                    {
                        // On a conversion failure, an empty sheet named by page number is added
                        // only if the batch has fewer sheets than pages handled so far. A failure
                        // after Add therefore does not add a second sheet, and later indexes stay
                        // aligned.
                        if (batchBook.Worksheets.Count < (n - nstart + 1))
                        {
                            batchBook.Worksheets.Add(pageLst[n] + "");
                        }
                    }
                    // Releases the page and the temporary document on each iteration while the
                    // batch accumulates.
                    page.FreeMemory(); page.Dispose();

                    pagePdf.FreeMemory();
                    pagePdf.Dispose(); ms.Close(); ms.Dispose(); ;


                    // Page progress: with PerBar 91, startBar 5 and 120 pages, page n = 59 reports
                    // (60 * 91) / 120 + 5 = 50.
                    UpdateProcess(mainInfo, lv, (((n + 1) * PerBar) / pageLst.Count) + startBar);
                }
                // Writes the finished batch to its temporary file before the next batch is built.
                batchBook.Save(batchStream, Aspose.Cells.SaveFormat.Auto);
                batchStream.Close();
                batchStream.Dispose();
            }
            // Second pass: sheets from each batch file are copied, in batch order, into one
            // workbook under their page-number names.
            Aspose.Cells.Workbook book = new Aspose.Cells.Workbook();
            book.Worksheets.Clear();
            for (int k = 1; k <= totalFile; k++)
            {
                if (mainInfo.isClose == true)
                { break; }
                while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv) == true)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if ((mainInfo.lviewFile.Items.Contains(lv) == false || ((ItemInfomation)lv.Tag).Status == StatusType.Error))
                { break; }

                string batchPath = System.IO.Path.Combine(tempDir, (tempName + (k + (".xlsx"))));
                // Reopens the batch file that the first pass wrote, at the same path built from
                // tempName and k.
                FileStream batchStream = new System.IO.FileStream(batchPath, FileMode.Open, FileAccess.Read);
                Aspose.Cells.Workbook batchBook = new Aspose.Cells.Workbook(batchStream);

                for (int n = 0; n < batchBook.Worksheets.Count; n++)
                {
                    string sheetName = batchBook.Worksheets[n].Name;
                    book.Worksheets.Add(sheetName);
                    // The sheet just added is looked up by name and overwritten with the batch
                    // sheet's contents.
                    book.Worksheets[sheetName].Copy(batchBook.Worksheets[n]);
                }

                batchStream.Close();
                batchStream.Dispose();
                batchBook.Dispose();
                // Each batch file is deleted once its sheets are merged.
                if (System.IO.File.Exists(batchPath))
                {
                    System.IO.File.Delete(batchPath);
                }
                // Merge progress fills the reserved 4 points: for k = 2 of 3 with startBar 5 and
                // PerBar 91, (2 * 4) / 3 + 5 + 91 = 98.
                UpdateProcess(mainInfo, lv, ((k * OverFilePb) / totalFile) + startBar + PerBar);
            }
            // Saves the merged workbook, then frees it and the source PDF's cached resources
            // before reporting endBar.
            book.Save(outPath);
            book.Dispose();
            Fconstant.memoryDispose(this);
            pdfDoc.FreeMemory();
            UpdateProcess(mainInfo, lv, endBar);
        }
        #endregion FileToExcel

        #region FileToPPT
        /// <summary>
        /// Entry point for PowerPoint output. It reads the item's saved page range and normalizes
        /// it with strMergeNum. It then either converts the range as one job over progress 5..100,
        /// or splits it on ';' and converts each group to its own output, named by appending the
        /// group text to the base path.
        /// </summary>
        private void FileToPPT(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            string baseOutPath = outPath;
            string pageNums = ((ItemInfomation)lv.Tag).pageRangeSave;
            if (pageNums != null)
            {
                pageNums = Fpagenum.strMergeNum(pageNums, true);
            }
            int startRate = 5;
            int endRate = 100;
            // A null range, or one without the marker string, means a single job covering the
            // whole progress range.
            if (pageNums == null || pageNums.Contains(fRetSql.ToDString(1788340)) == false)
            {
                outPath = baseOutPath;
                FileToPPT(outPath, startRate, endRate, pageNums, dlg, fileType, lv);
            }
            else
            {
                string[] arrPageNum = pageNums.Split(';');
                for (int p = 0; p < arrPageNum.Length; p++)
                {
                    arrPageNum[p] = Fpagenum.strMergeNum(arrPageNum[p], true);
                    // Writes the shared outPath field per group; it is restored to the base path
                    // after the loop.
                    outPath = baseOutPath + arrPageNum[p];
                    // Divides 95 points among groups by integer division: with 3 groups each gets
                    // 31, giving 5..36, 36..67 and 67..98. endRate is capped at 99 so that only
                    // the final call below reports 100; a single group would otherwise end at 100.
                    startRate = (((95) / arrPageNum.Length) * p) + 5;
                    endRate = (((95) / arrPageNum.Length) * (p + 1)) + 5;
                    if (endRate >= 100)
                    {
                        endRate = 99;
                    }
                    FileToPPT(outPath, startRate, endRate, arrPageNum[p], dlg, fileType, lv);
                }
            }
            // dlg is cast with as, so the progress call receives null when it is not a
            // frmMainInfo.
            frmMainInfo mainInfo = dlg as frmMainInfo;
            UpdateProcess(mainInfo, lv, 100);
            // Restores outPath so later code sees the base path rather than the last group's path.
            outPath = baseOutPath;
        }
        /// <summary>
        /// Converts one page group to a PPTX file. Excel and Word sources are first turned into a
        /// PDF over the first half of the progress range, and that PDF is then converted in the
        /// second half. Any exception sets the item's HasError and reports 100.
        /// </summary>
        private void FileToPPT(string outPath, int startBar, int endBar, string strPages, Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            frmMainInfo mainInfo = dlg as frmMainInfo;
            try
            {
                // Appends the extension string when outPath lacks it, and stores the final path in
                // the item's FileFullConvertPath.
                if (!outPath.EndsWith(fRetSql.ToDString(1788332)))
                {
                    outPath = outPath + fRetSql.ToDString(1788332);
                }
                ((ItemInfomation)lv.Tag).FileFullConvertPath = outPath;
                Aspose.Pdf.Document readPDF = null; int total = 0;
                // midBar splits the range: startBar 36 and endBar 67 give 36 + 31 / 2 = 51.
                int midBar = startBar + ((endBar - startBar) / 2);
                // For this file type, the already-loaded pdf_doc is used directly and total stays
                // 0. Each branch refreshes the list view's subitem 2 with the page or sheet count
                // when it differs.
                if (fileType == fRetSql.ToDString(1788320))
                {
                    if (lv.SubItems[2].Text != pdf_doc.Pages.Count.ToString())
                    {
                        lv.SubItems[2].Text = pdf_doc.Pages.Count.ToString();
                    }
                    readPDF = pdf_doc; total = 0;
                }
                else if (fileType == ".xlsx" || fileType == fRetSql.ToDString(1788336))
                {
                    if (lv.SubItems[2].Text != excel_doc.Worksheets.Count.ToString())
                    {
                        lv.SubItems[2].Text = excel_doc.Worksheets.Count.ToString();
                    }
                    // XlsToPDF reports its own progress from startBar to midBar; total = 50
                    // records that an intermediate PDF was built.
                    readPDF = XlsToPDF(dlg, lv, strPages, startBar, midBar);
                    total = 50;

                }
                else if (fileType == fRetSql.ToDString(1788304) || fileType == fRetSql.ToDString(1788316))
                {
                    if (lv.SubItems[2].Text != word_doc.PageCount.ToString())
                    {
                        lv.SubItems[2].Text = word_doc.PageCount.ToString();
                    }
                    readPDF = DocToPDF(dlg, lv, strPages, startBar, midBar);
                    total = 50;
                }
                // When a conversion to PDF ran, the PPT stage starts at midBar and uses the upper
                // half of the range.
                if (total > 0)
                {
                    startBar = midBar;
                    UpdateProcess(mainInfo, lv, startBar);
                }
                Aspose.Pdf.Devices.JpegDevice jpegDevice = new Aspose.Pdf.Devices.JpegDevice(new Aspose.Pdf.Devices.Resolution(300), 100);
                string sourcePath = ((ItemInfomation)lv.Tag).FileFullPath;
                // Page count of the PDF being converted, which for Excel and Word sources is the
                // intermediate PDF.
                int docPcount = readPDF.Pages.Count;
                // An empty document only shows the no-pages notice; the endBar progress call
                // inside the else is then skipped.
                if (docPcount == 0)
                {
                    NonePageTips(mainInfo, lv);
                }
                else
                {
                    // When Is_Reg returns false and the document has 5 or more pages, docPcount is
                    // capped at 5, which bounds the page list built below.
                    if (!new reg().Is_Reg() && docPcount >= 5)
                    {
                        docPcount = 5;
                    }
                    // GetPage turns the range text into page numbers within docPcount; a null or
                    // empty result is treated below as all pages.
                    List<int> pageLst = Fpagenum.GetPage(strPages, docPcount, strappTips);
                    Aspose.Slides.LoadOptions pptOptions = new Aspose.Slides.LoadOptions();
                    pptOptions.LoadFormat = Aspose.Slides.LoadFormat.Pptx;
                    pptOptions.OnlyLoadDocumentProperties = true;
                    // This branch runs when total > 0 (a converted Excel or Word source), or when
                    // the page list is empty and Is_Reg returns true. Otherwise the selected pages
                    // go straight to FileToPPT_Page.
                    if (!((pageLst != null && pageLst.Count >= 1) || new reg().Is_Reg() == false) || total > 0)
                    {
                        bool imageFallback = false;
                        // Documents over 10 pages are converted page by page. An empty list
                        // becomes every page; more than 80 pages use the batched temporary-file
                        // path, otherwise one in-memory merge.
                        if (readPDF.Pages.Count > 10)
                        {
                            if (pageLst == null || pageLst.Count < 1)
                            {
                                pageLst = new List<int>();
                                for (int p = 1; p <= readPDF.Pages.Count; p++)
                                {
                                    pageLst.Add(p);
                                }
                            }
                            if (pageLst.Count > 80)
                            {
                                FileToPPT_Page_File(mainInfo, startBar, endBar, readPDF, pptOptions, outPath, pageLst, lv);
                            }
                            else
                            {
                                FileToPPT_Page(mainInfo, startBar, endBar, readPDF, pptOptions, outPath, pageLst, lv);
                            }
                        }
                        else
                        {
                            // Documents of ten pages or fewer are saved whole to PPTX in one call;
                            // if that throws, the image-per-slide fallback below takes over.
                            try
                            {
                                Aspose.Pdf.PptxSaveOptions pptxOptions = new Aspose.Pdf.PptxSaveOptions();
                                readPDF.Save(outPath, pptxOptions);
                                UpdateProcess(mainInfo, lv, 100);
                            }
                            catch
                            {
                                imageFallback = true;
                            }
                        }
                        // total is passed as startRate, which selects the 50-based progress scale
                        // for converted sources.
                        if (imageFallback)
                        {
                            // The fallback reopens the file at sourcePath rather than reusing
                            // readPDF.
                            FileToImgPPT(mainInfo, lv, readPDF, sourcePath, outPath, docPcount, total);
                        }
                    }
                    else
                    {
                        // An empty list here becomes pages 1..docPcount, so the cap of 5 applies.
                        if (pageLst == null || pageLst.Count < 1)
                        {
                            pageLst = new List<int>();
                            for (int p = 1; p <= docPcount; p++)
                            {
                                pageLst.Add(p);
                            }
                        }
                        FileToPPT_Page(mainInfo, startBar, endBar, readPDF, pptOptions, outPath, pageLst, lv);
                    }
                    UpdateProcess(mainInfo, lv, endBar);
                }
            }
            catch
            {
                ((ItemInfomation)lv.Tag).HasError = true;
                // Any failure in the steps above sets HasError on the item, and progress is set to
                // 100 so the item is finished.
                UpdateProcess(mainInfo, lv, 100);
            }
        }
        /// <summary>
        /// Copies the listed pages into one new PDF document and saves it at outPath with the PDF
        /// library's PPTX format, all in memory. Unlike the Excel path, an Error status does not
        /// end the loop; only closing the form or removing the item does.
        /// </summary>
        protected void FileToPPT_Page(frmMainInfo mainInfo, int startBar, int endBar, Aspose.Pdf.Document pdfDoc, Aspose.Slides.LoadOptions pptOptions, string outPath, List<int> pageLst, ListViewItem lv = null)
        {
            Aspose.Slides.Presentation resPPT = new Aspose.Slides.Presentation();
            foreach (Aspose.Slides.MasterSlide ms in resPPT.Masters) { ms.Shapes.Clear(); }
            resPPT.SlideSize.SetSize(Aspose.Slides.SlideSizeType.Custom, Aspose.Slides.SlideSizeScaleType.DoNotScale);
            if (resPPT.Slides.Count > 0)
            {
                resPPT.Slides.RemoveAt(0);
            }
            Aspose.Pdf.PptxSaveOptions pptxOptions = new Aspose.Pdf.PptxSaveOptions();
            pptxOptions.TryMergeAdjacentSameBackgroundImages = false;
            pptxOptions.ExtractOcrSublayerOnly = false; pptxOptions.CloseResponse = false;
            Aspose.Pdf.Document doc = new Aspose.Pdf.Document();
            Aspose.Slides.LoadOptions pptOptions_tmp = new Aspose.Slides.LoadOptions();
            pptOptions_tmp.LoadFormat = Aspose.Slides.LoadFormat.Pptx;
            pptOptions_tmp.OnlyLoadDocumentProperties = false;
            pptOptions_tmp.DefaultAsianFont = fRetSql.ToDString(1787606);
            pptOptions_tmp.DefaultRegularFont = fRetSql.ToDString(1787606);
            for (int k = 0; k < pageLst.Count; k++)
            {
                if (mainInfo.isClose == true)
                { break; }
                while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv) == true)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (mainInfo.lviewFile.Items.Contains(lv) == false)
                { break; }

                // Pages are added in list order, so the slides follow the order of pageLst.
                doc.Pages.Add(pdfDoc.Pages[pageLst[k]]);
                // Progress uses k before the page is counted and endBar - startBar - 1 points.
                // With startBar 50, endBar 100 and 40 pages, the last page reports (39 * 49) / 40
                // + 50 = 97; endBar is reported after the save.
                UpdateProcess(mainInfo, lv, (((k * (endBar - startBar - 1)) / pageLst.Count) + startBar));
            }
            // Frees memory before the single save call, which converts all collected pages at
            // once.
            Fconstant.memoryDispose(this);
            doc.Save(outPath, Aspose.Pdf.SaveFormat.Pptx);
            resPPT.Dispose();
            UpdateProcess(mainInfo, lv, endBar);
        }
        /// <summary>
        /// Batched PowerPoint conversion for long page lists. Each 50-page batch is built as a
        /// presentation with one slide per page and written to a temporary .pptx file. The batch
        /// files are then merged in order into the final deck at outPath and deleted. As in the
        /// Excel batch method, progress reserves 4 points for the merge.
        /// </summary>
        protected void FileToPPT_Page_File(frmMainInfo mainInfo, int startBar, int endBar, Aspose.Pdf.Document pdfDoc, Aspose.Slides.LoadOptions pptOptions, string outPath, List<int> pageLst, ListViewItem lv = null)
        {
            Aspose.Pdf.PptxSaveOptions pptxOptions = new Aspose.Pdf.PptxSaveOptions();
            // ceil(count / 50): 130 pages give 3 batches of 50, 50 and 30.
            int totalFile = (int)Math.Ceiling(((double)pageLst.Count / 50));
            string tempDir = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, fRetSql.ToDString(1788378));
            string tempName = fRetSql.ToDString(1788372) + System.Guid.NewGuid().ToString(fRetSql.ToDString(1788348)) + fRetSql.ToDString(1788346);
            if (!System.IO.Directory.Exists(tempDir))
            {
                System.IO.Directory.CreateDirectory(tempDir);
            }
            int PerBar = endBar - startBar;
            int OverFilePb = 4;
            if (PerBar < 4)
            {
                OverFilePb = PerBar;
                PerBar = 0;
            }
            else
            {
                PerBar -= 4;
            }
            for (int k = 1; k <= totalFile; k++)
            {
                if (mainInfo.isClose == true)
                { break; }
                while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv) == true)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (mainInfo.lviewFile.Items.Contains(lv) == false)
                { break; }

                // Each batch gets its own presentation with its first default slide removed, so
                // slide i of the batch is the page at list position nstart + i.
                Aspose.Slides.Presentation resPPT = new Aspose.Slides.Presentation();
                resPPT.SlideSize.SetSize(Aspose.Slides.SlideSizeType.Custom, Aspose.Slides.SlideSizeScaleType.EnsureFit);
                if (resPPT.Slides.Count > 0)
                {
                    resPPT.Slides.RemoveAt(0);
                }
                foreach (Aspose.Slides.MasterSlide ms in resPPT.Masters) { ms.Shapes.Clear(); }

                FileStream batchStream = new System.IO.FileStream(System.IO.Path.Combine(tempDir, (tempName + (k + (".pptx")))), FileMode.OpenOrCreate, FileAccess.ReadWrite);
                int nstart = (k - 1) * 50;
                int tend = k * 50 > pageLst.Count ? pageLst.Count : k * 50;
                for (int n = nstart; n < tend; n++)
                {
                    if (mainInfo.isClose == true)
                    { break; }
                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv) == true)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (mainInfo.lviewFile.Items.Contains(lv) == false)
                    { break; }

                    // Each page becomes a one-page PDF, is converted to PPTX in memory, and its
                    // single slide is cloned into the batch.
                    MemoryStream ms = new MemoryStream();
                    try
                    {
                        Aspose.Pdf.Document pagePdf = new Aspose.Pdf.Document();
                        Aspose.Pdf.Page page = pdfDoc.Pages[pageLst[n]];
                        pagePdf.Pages.Add(page);
                        Aspose.Slides.LoadOptions pptOptions_tmp = new Aspose.Slides.LoadOptions();
                        pptOptions_tmp.LoadFormat = Aspose.Slides.LoadFormat.Pptx;
                        pptOptions_tmp.OnlyLoadDocumentProperties = true;
                        try
                        {
                            pagePdf.Save(ms, pptxOptions);
                            // Rewinds the stream after writing so the Presentation reads the PPTX
                            // from its start.
                            ms.Position = 0;

                            Aspose.Slides.Presentation pagePpt = new Aspose.Slides.Presentation(ms, pptOptions_tmp);
                            resPPT.Slides.AddClone(pagePpt.Slides[0]);
                        }
                        catch
                        {
                            // If conversion or loading fails, an empty slide from the first layout
                            // keeps the count at one slide per page.
                            resPPT.Slides.AddEmptySlide(resPPT.LayoutSlides[0]);
                        }

                        page.FreeMemory(); ;
                        pagePdf.FreeMemory();
                        pagePdf.Dispose();
                    }
                    finally
                    {
                        // finally disposes the memory stream even when an exception escapes the
                        // inner catch.
                        if (ms != null) ms.Dispose();
                    }
                    // Uses n rather than n + 1: with PerBar 46, startBar 50 and 130 pages, n = 129
                    // reports (129 * 46) / 130 + 50 = 95.
                    UpdateProcess(mainInfo, lv, (((n * PerBar) / pageLst.Count) + startBar));
                    Fconstant.memoryDispose(this);
                }
                // Saves the batch to its temporary file and disposes the batch deck before the
                // next batch starts.
                resPPT.Save(batchStream, Aspose.Slides.Export.SaveFormat.Pptx);
                batchStream.Close();
                batchStream.Dispose();
                resPPT.Dispose();
            }
            // Merge target set up with its default slide removed; the first batch replaces it
            // below.
            Aspose.Slides.Presentation presentation = new Aspose.Slides.Presentation();
            if (presentation.Slides.Count > 0)
            {
                presentation.Slides.RemoveAt(0);
            }
            foreach (Aspose.Slides.MasterSlide ms in presentation.Masters) { ms.Shapes.Clear(); }
            presentation.SlideSize.SetSize(Aspose.Slides.SlideSizeType.Custom, Aspose.Slides.SlideSizeScaleType.EnsureFit);
            for (int k = 1; k <= totalFile; k++)
            {
                if (mainInfo.isClose == true)
                { break; }
                while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv) == true)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (mainInfo.lviewFile.Items.Contains(lv) == false)
                { break; }

                string batchPath = System.IO.Path.Combine(tempDir, (tempName + (k + (".pptx"))));
                FileStream batchStream = new System.IO.FileStream(batchPath, FileMode.Open, FileAccess.Read);
                Aspose.Slides.Presentation batchPpt = new Aspose.Slides.Presentation(batchStream);
                // The first batch presentation becomes the result and keeps its slide size and
                // masters; slides from later batches are cloned onto its end.
                if (k == 1)
                {
                    presentation = batchPpt;
                }
                else
                {
                    presentation.SlideSize.SetSize(Aspose.Slides.SlideSizeType.Custom, Aspose.Slides.SlideSizeScaleType.EnsureFit);
                    foreach (Aspose.Slides.ISlide slide in batchPpt.Slides)
                    {
                        presentation.Slides.AddClone(slide);
                    }
                }

                batchStream.Close();
                batchStream.Dispose();
                // The first batch is the result, so only later batches are disposed.
                if (k != 1)
                {
                    batchPpt.Dispose();
                }
                // Each batch file is deleted after its slides are merged.
                if (System.IO.File.Exists(batchPath))
                {
                    System.IO.File.Delete(batchPath);
                }
                // Merge progress: for k = 3 of 3 with OverFilePb 4, PerBar 46 and startBar 50, (3
                // * 4) / 3 + 46 + 50 = 100.
                UpdateProcess(mainInfo, lv, (((k * OverFilePb) / totalFile) + PerBar + startBar));
                Fconstant.memoryDispose(this);
            }
            presentation.Save(outPath, Aspose.Slides.Export.SaveFormat.Pptx);
            presentation.Dispose();
            Fconstant.memoryDispose(this);
            UpdateProcess(mainInfo, lv, endBar);
        }

        /// <summary>
        /// Image fallback: renders each page as a 300 dpi JPEG at quality 100 and places it as a
        /// full-page picture on its own slide. The pdfDoc argument is replaced by the document
        /// reopened from filePath.
        /// </summary>
        private void FileToImgPPT(frmMainInfo mainInfo, ListViewItem lv, Aspose.Pdf.Document pdfDoc, string filePath, string SaveFilePath, int docPcount, int startRate = 0)
        {
            FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            pdfDoc = new Aspose.Pdf.Document(stream);
            Aspose.Slides.Presentation resPPT = new Aspose.Slides.Presentation();
            foreach (Aspose.Slides.MasterSlide ms in resPPT.Masters) { ms.Shapes.Clear(); }
            Aspose.Pdf.Devices.JpegDevice jpegDevice = new Aspose.Pdf.Devices.JpegDevice(new Aspose.Pdf.Devices.Resolution(300), 100);
            // Clears the first layout's shapes from the last index down, so each removal does not
            // shift the indexes still to be removed.
            int lyCount = resPPT.LayoutSlides[0].Shapes.Count;
            for (int j = lyCount - 1; j >= 0; j--)
            {
                resPPT.LayoutSlides[0].Shapes.RemoveAt(j);
            }
            // k counts attempts up to docPcount, while i is the 1-based page number. i is advanced
            // in finally, so a failed page is skipped and the next attempt moves on.
            for (int k = 0, i = 1; k < docPcount; k++)
            {
                if (mainInfo.isClose == true)
                {
                    break;
                }
                while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv) == true)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (mainInfo.lviewFile.Items.Contains(lv) == false)
                {
                    break;
                }
                try
                {
                    Aspose.Slides.ISlide mySlide = resPPT.Slides.AddEmptySlide(resPPT.LayoutSlides[0]);
                    // Sets a custom slide size with EnsureFit on every iteration; the frame below
                    // uses the page's Rect width and height as slide coordinates.
                    resPPT.SlideSize.SetSize(Aspose.Slides.SlideSizeType.Custom, Aspose.Slides.SlideSizeScaleType.EnsureFit);
                    MemoryStream imgStream = new MemoryStream();
                    jpegDevice.Process(pdfDoc.Pages[i], imgStream);
                    // The rendered JPEG is wrapped in a Bitmap and added to the presentation's
                    // image collection so a picture frame can use it.
                    Aspose.Slides.IPPImage image = resPPT.Images.AddImage(new Bitmap(imgStream));
                    Aspose.Slides.IPictureFrame pf = mySlide.Shapes.AddPictureFrame(Aspose.Slides.ShapeType.Rectangle, 0, 0, (float)pdfDoc.Pages[i].Rect.Width, (float)pdfDoc.Pages[i].Rect.Height, image);
                    pf.LineFormat.FillFormat.FillType = Aspose.Slides.FillType.Picture;
                    // startRate 50 marks a converted source whose first half of progress is
                    // already used: with 10 pages, i = 10 reports (10 * 49) / 10 + 50 = 99.
                    // Otherwise the scale starts at 5, and i = 10 reports (10 * 94) / 10 + 5 = 99.
                    if (startRate == 50)
                    {
                        UpdateProcess(mainInfo, lv, (((i * (100 - 51)) / docPcount) + 50));
                    }
                    else
                    {
                        UpdateProcess(mainInfo, lv, (((i * (100 - 6)) / docPcount) + 5));
                    }
                }
                catch
                {
                    // continue still runs the finally block, so i advances past the failed page.
                    continue;
                }
                finally
                {
                    i++;
                }
            }
            // Removes the first slide, the one a new Presentation starts with; the page slides
            // were added after it.
            resPPT.Slides.RemoveAt(0);
            resPPT.Save(SaveFilePath, Aspose.Slides.Export.SaveFormat.Pptx);
            resPPT.Dispose();
            pdfDoc.Dispose();
            stream.Close();
            UpdateProcess(mainInfo, lv, 100);
        }

        #region ConvertToHTML

        /// <summary>
        /// Splits the saved page range into groups for HTML output the same way the PowerPoint
        /// wrapper does. It calls the HTML overload per group with that group's share of the
        /// progress range and restores outPath afterward.
        /// </summary>
        private void FileToHTML(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            string baseOutPath = outPath;
            string pageNums = ((ItemInfomation)lv.Tag).pageRangeSave;
            if (pageNums != null)
            {
                pageNums = Fpagenum.strMergeNum(pageNums, true);
            }
            int startRate = 5;
            int endRate = 100;
            if (pageNums == null || pageNums.Contains(fRetSql.ToDString(1788340)) == false)
            {
                outPath = baseOutPath;
                FileToHTML(outPath, startRate, endRate, pageNums, dlg, fileType, lv);
            }
            else
            {
                // Splits on ';' after the marker check; each group is normalized again before it
                // is used as both the output suffix and the page range.
                string[] arrPageNum = pageNums.Split(';');
                for (int p = 0; p < arrPageNum.Length; p++)
                {
                    arrPageNum[p] = Fpagenum.strMergeNum(arrPageNum[p], true);
                    outPath = baseOutPath + arrPageNum[p];
                    startRate = (((95) / arrPageNum.Length) * p) + 5;
                    endRate = (((95) / arrPageNum.Length) * (p + 1)) + 5;
                    if (endRate >= 100)
                    {
                        endRate = 99;
                    }
                    FileToHTML(outPath, startRate, endRate, arrPageNum[p], dlg, fileType, lv);
                }
            }
            frmMainInfo mainInfo = dlg as frmMainInfo;
            UpdateProcess(mainInfo, lv, 100);
            outPath = baseOutPath;
        }
        #endregion ConvertToHTML

        #endregion FileToPPT
    }
}
