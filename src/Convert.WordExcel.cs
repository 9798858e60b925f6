/*
 * Converts PDF pages into Word and Excel files with the Aspose libraries, and moves a progress
 * value for each list view item from a start mark to an end mark. For Word, pages are converted
 * one by one into .docx in memory and joined into batches of 50. Each batch is saved as a temp
 * file in the "temp" folder under the startup path, and at the end the batches are merged into the
 * output file. The split variant first copies each batch of pages into its own temp PDF. For
 * Excel, the outer FileToExcel gives each ';'-separated page range its own output path and
 * progress band. The inner FileToExcel gets a PDF, either the loaded one or one converted from
 * PowerPoint or Word, and then saves the whole document or goes page by page. Each loop repeats
 * the same checks: it stops when the form's isClose is set, waits while the item is paused, and
 * stops if the item has left lviewFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Management;
using System.Data.OleDb;
using System.Linq;

namespace PDFConvert.WinForm
{
    public partial class Convert
    {
        #region Protected Methods

        /// <summary>
        /// Converts the listed pages of pdfDoc into one Word file at outPath, moving progress from
        /// startBar to endBar. Phase one makes the temp .docx batches and phase two merges them in
        /// batch order. pageLst holds page numbers into pdfDoc.Pages, and its order is the order of
        /// pages in the output.
        /// </summary>
        protected void FileToWord_Page_Stream_File(Form dlg, int startBar, int endBar, Aspose.Pdf.Document pdfDoc, Aspose.Pdf.DocSaveOptions docXOptions, string outPath, List<int> pageLst, ListViewItem lv = null)
        {
            var mainInfo = dlg as frmMainInfo;
            Aspose.Words.Document emptyWord = new Aspose.Words.Document();

            // For example, 120 pages give Math.Ceiling(2.4) = 3 batches of 50, 50 and 20 pages. An
            // empty list gives 0 batches, so both loops are skipped and an empty wordAll is saved.
            int batchCount = (int)Math.Ceiling(pageLst.Count / 50.0);

            string tempDir = System.IO.Path.Combine(Application.StartupPath, "temp");
            // The GUID keeps temp names of separate conversions apart. Since tempName already ends in
            // ".docx", batch files are named like temp<guid>.docx1.docx.
            string tempName = "temp" + Guid.NewGuid().ToString("N") + ".docx";
            if (!System.IO.Directory.Exists(tempDir))
            {
                System.IO.Directory.CreateDirectory(tempDir);
            }
            // The span is split so the last 4 points go to the merge loop and the rest to page
            // conversion. For startBar 10 and endBar 90, percent becomes 76 and mergeBar stays 4. A
            // span under 4 goes wholly to merging, and page progress stays at startBar.
            int percent = (endBar - startBar);
            int mergeBar = 4;
            if (percent < 4)
            {
                mergeBar = percent;
                percent = 0;
            }
            else
            {
                percent = percent - 4;
            }


            // Phase one builds each batch in batchWord and writes it to its own temp file, so at
            // most one batch of pages is held in memory at a time.
            for (int index = 1; index <= batchCount; ++index)
            {
                // A break here does not return. The method still reaches the merge loop and the
                // final save to outPath.
                if (mainInfo.isClose)
                {
                    break;
                }

                // While the item is paused, DoEvents keeps the form responsive until the status
                // changes or the item is removed from the list.
                while (((Ucontrol.ItemInfomation)lv.Tag).Status == Ucontrol.StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                {
                    Application.DoEvents();
                }
                if (!mainInfo.lviewFile.Items.Contains(lv))
                {
                    break;
                }
                Aspose.Words.Document batchWord = new Aspose.Words.Document();

                // Clearing the new document's default nodes means the batch holds only the
                // appended pages.
                foreach (Aspose.Words.Node aChild in batchWord.ChildNodes)
                {
                    aChild.Remove();
                }
                Aspose.Pdf.Document pagePdf = new Aspose.Pdf.Document();
                FileStream batchStream = new FileStream(System.IO.Path.Combine(tempDir, tempName + index.ToString() + ".docx"), FileMode.OpenOrCreate, FileAccess.ReadWrite);

                // The bounds are zero-based indexes into pageLst. For index 3 and 120 pages,
                // batchStart is 100 and batchEnd is capped at 120.
                int batchStart = (index - 1) * 50;
                int batchEnd = index * 50 > pageLst.Count ? pageLst.Count : index * 50;
                for (int w = batchStart; w < batchEnd; ++w)
                {
                    if (mainInfo.isClose)
                    {
                        break;
                    }

                    while (((Ucontrol.ItemInfomation)lv.Tag).Status == Ucontrol.StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                    {
                        Application.DoEvents();
                    }
                    if (!mainInfo.lviewFile.Items.Contains(lv))
                    {
                        break;
                    }
                    int pageNumber = pageLst[w];
                    // pagePdf is reused for every page, so its previous page is deleted first and
                    // each save contains exactly one page.
                    pagePdf.Pages.Delete();
                    Aspose.Pdf.Page page = pdfDoc.Pages[pageNumber];
                    pagePdf.Pages.Add(page);
                    // The 8388608-byte (8 MiB) capacity is only a starting size, and the stream
                    // grows if a page needs more.
                    MemoryStream memory = new MemoryStream(8388608);
                    try
                    {
                        pagePdf.Save(memory, docXOptions);
                    }
                    catch
                    {
                        // If a page fails to convert, the empty document emptyWord is written
                        // instead. The page then adds a blank part and the batch goes on.
                        emptyWord.Save(memory, Aspose.Words.SaveFormat.Docx);
                    }

                    Aspose.Words.Document pageWord = new Aspose.Words.Document(memory);
                    // KeepSourceFormatting keeps each page's own styles when it is appended.
                    batchWord.AppendDocument(pageWord, Aspose.Words.ImportFormatMode.KeepSourceFormatting);

                    pagePdf.FreeMemory();
                    memory.Flush();
                    memory.Close();
                    memory.Dispose();

                    // w is the zero-based position taken before this page is counted, so the first
                    // page reports startBar. With startBar 10, percent 76 and 100 pages, w = 50
                    // reports 10 + 3800/100 = 48, and the last page reports 10 + 75 = 85.
                    UpdateProcess(mainInfo, lv, w * percent / pageLst.Count + startBar);
                    page.FreeMemory();
                    PDFConvert.bllConvert.Fconstant.memoryDispose(this);
                }
                // The batch stream is closed here because the merge loop later reopens the same
                // path for reading.
                batchWord.Save(batchStream, Aspose.Words.SaveFormat.Docx);
                batchStream.Flush();
                batchStream.Close();
                batchStream.Dispose();
                pagePdf.Dispose();
            }


            // wordAll is cleared the same way as batchWord, so the merged output starts with the
            // first batch's content.
            Aspose.Words.Document wordAll = new Aspose.Words.Document();
            foreach (Aspose.Words.Node aChild in wordAll.ChildNodes)
            {
                aChild.Remove();
            }
            // Batches are appended in index order, which keeps pages in pageLst order. Each temp
            // .docx is deleted as soon as it has been merged.
            for (int index = 1; index <= batchCount; ++index)
            {
                if (mainInfo.isClose)
                {
                    break;
                }

                while (((Ucontrol.ItemInfomation)lv.Tag).Status == Ucontrol.StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                {
                    Application.DoEvents();
                }
                if (!mainInfo.lviewFile.Items.Contains(lv))
                {
                    break;
                }
                // The path must be built exactly as in phase one: tempDir, then tempName, then the
                // index, then ".docx".
                string batchPath = System.IO.Path.Combine(tempDir, tempName + index.ToString() + ".docx");
                FileStream batchStream = new FileStream(batchPath, FileMode.Open, FileAccess.Read)
                    ;
                Aspose.Words.Document batchWord = new Aspose.Words.Document(batchStream);
                wordAll.AppendDocument(batchWord, Aspose.Words.ImportFormatMode.KeepSourceFormatting);
                batchStream.Close();
                batchStream.Dispose();
                if (File.Exists(batchPath))
                {
                    File.Delete(batchPath);
                }
                // At the last batch this reaches startBar + percent + mergeBar, which equals endBar.
                UpdateProcess(mainInfo, lv, index * mergeBar / batchCount + percent + startBar);
            }
            // When the .doc option is chosen the legacy binary format is written. Otherwise
            // Save(outPath) picks the format from the file extension.
            if (mainInfo.rbtnDoc.Checked)
            {
                wordAll.Save(outPath, Aspose.Words.SaveFormat.Doc);
            }
            else
            {
                wordAll.Save(outPath);
            }
            // This sets endBar even when a loop stopped early or integer division left the bar
            // short of it.
            UpdateProcess(mainInfo, lv, endBar);
            PDFConvert.bllConvert.Fconstant.memoryDispose(this);
        }

        /// <summary>
        /// Converts the listed pages like FileToWord_Page_Stream_File but in three phases. First it
        /// copies each batch of up to 50 pages into a temp PDF. Then it converts the pages of each
        /// temp PDF into a temp .docx. Finally it merges the .docx files into outPath and deletes
        /// both kinds of temp file.
        /// </summary>
        protected void FileToWord_Page_Stream_File_Split(Form dlg, int startBar, int endBar, Aspose.Pdf.Document pdfDoc, Aspose.Pdf.DocSaveOptions docXOptions, string outPath, List<int> pageLst, ListViewItem lv = null)
        {
            var mainInfo = dlg as frmMainInfo;
            Aspose.Words.Document emptyWord = new Aspose.Words.Document();

            int num_all = pageLst.Count;
            // For example, 120 pages give 3 batches. All three phases loop over the same
            // batchCount.
            int batchCount = (int)Math.Ceiling(num_all / 50.0);

            string tempDir= System.IO.Path.Combine(Application.StartupPath, "temp");
            // Here tempName is a full path inside the temp folder. Every temp file name is built by
            // appending to it.
            string tempName = System.IO.Path.Combine(tempDir,"temp" + Guid.NewGuid().ToString("N") + ".docx");
            if (!System.IO.Directory.Exists(tempDir))
            {
                System.IO.Directory.CreateDirectory(tempDir);
            }
            // pagesDone counts pages across all batches in phase two. Conversion progress uses it
            // so the bar reflects position in the whole page list.
            int pagesDone = 0;
            int percent = (endBar - startBar);
            int splitBar = 5;
            int mergeBar = 4;
            // Bands are 5 points for splitting, 4 for merging and the rest for page conversion.
            // For spans under 9, conversion gets nothing. Under 5, merging gets it all. From 5 to
            // 8, merging gets 5 and splitting the remainder, e.g. span 7 gives splitBar = 2 and mergeBar =
            // 5.
            if (percent < 9)
            {
                if (percent < 5)
                {
                    splitBar = 0;
                    mergeBar = percent;
                }
                else
                {
                    splitBar = percent - 5;
                    mergeBar = 5;
                }
                percent = 0;
            }
            else
            {
                // For startBar 10 and endBar 90 the span is 80, so percent becomes 71. Splitting
                // covers 10 to 15, conversion 15 to 86 and merging 86 to 90.
                percent = percent - 9;
            }

            // Phase one copies each batch of up to 50 source pages into its own temp PDF, tempName +
            // "pageN.pdf".
            for (int index = 1; index <= batchCount; ++index)
            {
                if (mainInfo.isClose)
                {
                    break;
                }

                while (((Ucontrol.ItemInfomation)lv.Tag).Status == Ucontrol.StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                {
                    Application.DoEvents();
                }
                if (!mainInfo.lviewFile.Items.Contains(lv))
                {
                    break;
                }
                int batchStart = (index - 1) * 50;
                int batchEnd = index * 50 > num_all ? num_all : index * 50;
                Aspose.Pdf.Document batchPdf = new Aspose.Pdf.Document();
                for (int w = batchStart; w < batchEnd; ++w)
                {
                    if (mainInfo.isClose)
                    {
                        break;
                    }

                    while (((Ucontrol.ItemInfomation)lv.Tag).Status == Ucontrol.StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                    {
                        Application.DoEvents();
                    }
                    if (!mainInfo.lviewFile.Items.Contains(lv))
                    {
                        break;
                    }
                    // pageLst[w] is a page number into pdfDoc.Pages. Pages go into batchPdf in
                    // list order, so phase two can read them back by position.
                    Aspose.Pdf.Page page = pdfDoc.Pages[pageLst[w]];
                    batchPdf.Pages.Add(page);
                    page.FreeMemory();
                    page.Dispose();
                }
                // tempName already ends in ".docx", so the first batch PDF is named like
                // temp<guid>.docxpage1.pdf in the temp folder.
                batchPdf.Save(tempName + string.Format("page{0}.pdf", index));
                batchPdf.FreeMemory();
                batchPdf.Dispose();

                // splitBar is 0 when the span is under 5, and then no split-phase progress is
                // reported.
                if (splitBar > 0)
                {
                    // With splitBar 5 and 3 batches, progress goes to startBar + 1, then + 3, then
                    // + 5 at the last batch.
                    UpdateProcess(mainInfo, lv, index * splitBar / batchCount + startBar);
                }
            }
            Aspose.Words.Document batchWord = new Aspose.Words.Document();
            for (int index = 1; index <= batchCount; ++index)
            {
                if (mainInfo.isClose)
                {
                    break;
                }
                while (((Ucontrol.ItemInfomation)lv.Tag).Status == Ucontrol.StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                {
                    Application.DoEvents();
                }
                if (!mainInfo.lviewFile.Items.Contains(lv))
                {
                    break;
                }
                // batchWord is reused for every batch. Clearing it first means each temp .docx holds
                // only its own batch.
                foreach (Aspose.Words.Node aChild in batchWord.ChildNodes)
                {
                    aChild.Remove();
                }


                // This reloads the batch written in phase one under the same "page{index}.pdf"
                // name. The batch's page count comes from the file, not from pageLst.
                Aspose.Pdf.Document batchPdf = new Aspose.Pdf.Document(tempName + string.Format("page{0}.pdf", index));
                int batchPages = batchPdf.Pages.Count;
                // The .docx for batch index goes next to the PDF of the same batch, e.g.
                // temp<guid>.docx1.docx.
                FileStream batchStream = new FileStream(tempName + index.ToString() + ".docx", FileMode.OpenOrCreate, FileAccess.ReadWrite);

                // pagesDone is the running page total, and startpage is the count of pages in earlier
                // batches. This keeps progress based on the position in the whole document.
                pagesDone += batchPages;
                // For the second batch of a 120-page list, pagesDone becomes 100 and startpage 50.
                int startpage = pagesDone - batchPages;
                Aspose.Pdf.Document pagePdf = new Aspose.Pdf.Document();

                for (int batchPage = 1; batchPage <= batchPages; ++batchPage)
                {
                    if (mainInfo.isClose)
                    {
                        break;
                    }

                    while (((Ucontrol.ItemInfomation)lv.Tag).Status == Ucontrol.StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                    {
                        Application.DoEvents();
                    }
                    if (!mainInfo.lviewFile.Items.Contains(lv))
                    {
                        break;
                    }

                    // pagePdf is reused, so its previous page is deleted first and each save holds
                    // one page.
                    pagePdf.Pages.Delete();
                    Aspose.Pdf.Page page = batchPdf.Pages[batchPage];
                    pagePdf.Pages.Add(page);
                    MemoryStream memory = new MemoryStream(8388608);
                    try
                    {
                        pagePdf.Save(memory, docXOptions);
                        // pagePdf's memory is freed here only when the save succeeds.
                        pagePdf.FreeMemory();
                    }
                    catch
                    {
                        // A page that fails to convert is replaced by the blank emptyWord, so the
                        // batch keeps one entry per page.
                        emptyWord.Save(memory, Aspose.Words.SaveFormat.Docx);
                    }
                    Aspose.Words.Document pageWord = new Aspose.Words.Document(memory);
                    batchWord.AppendDocument(pageWord, Aspose.Words.ImportFormatMode.KeepSourceFormatting);
                    memory.Close();
                    memory.Dispose();

                    if (percent > 0)
                    {
                        // batchPage is 1-based, so each page reports after it is counted. With 120
                        // pages and percent 71, page 10 of the second batch gives 60 × 71 / 120 =
                        // 35 above startBar + splitBar. The last page reaches the full 71.
                        UpdateProcess(mainInfo, lv, ((batchPage + startpage) * percent / num_all) + startBar + splitBar);
                    }

                    page.FreeMemory();
                    PDFConvert.bllConvert.Fconstant.memoryDispose(this);
                }

                batchWord.Save(batchStream, Aspose.Words.SaveFormat.Docx);
                batchStream.Flush();
                batchStream.Close();
                batchStream.Dispose();

                batchPdf.FreeMemory();
                batchPdf.Dispose();
                pagePdf.FreeMemory();
                pagePdf.Dispose();
            }
            // wordAll starts with no nodes, so the merged file begins with the first batch.
            Aspose.Words.Document wordAll = new Aspose.Words.Document();
            foreach (Aspose.Words.Node aChild in wordAll.ChildNodes)
            {
                aChild.Remove();
            }
            for (int index = 1; index <= batchCount; ++index)
            {
                if (mainInfo.isClose)
                {
                    break;
                }
                while (((Ucontrol.ItemInfomation)lv.Tag).Status == Ucontrol.StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                {
                    Application.DoEvents();
                }
                if (!mainInfo.lviewFile.Items.Contains(lv))
                {
                    break;
                }
                // Both temp names are rebuilt the same way the earlier phases built them, so this
                // batch's .docx and .pdf are found and deleted.
                string word = tempName + index.ToString() + ".docx";
                string pdf = tempName + string.Format("page{0}.pdf", index);
                FileStream batchStream = new FileStream(word, FileMode.Open, FileAccess.Read);
                Aspose.Words.Document wordpart = new Aspose.Words.Document(batchStream);
                wordAll.AppendDocument(wordpart, Aspose.Words.ImportFormatMode.KeepSourceFormatting);
                batchStream.Close();
                batchStream.Dispose();
                if (File.Exists(word))
                {
                    File.Delete(word);
                }
                if (File.Exists(pdf))
                {
                    File.Delete(pdf);
                }

                // At the last batch this equals startBar + splitBar + percent + mergeBar, which is
                // endBar.
                UpdateProcess(mainInfo, lv, index * mergeBar / batchCount + startBar + splitBar + percent);
            }
            // The output format is chosen the same way as in FileToWord_Page_Stream_File.
            if (mainInfo.rbtnDoc.Checked)
            {
                wordAll.Save(outPath, Aspose.Words.SaveFormat.Doc);
            }
            else
            {
                wordAll.Save(outPath);
            }
            UpdateProcess(mainInfo, lv, endBar);
            PDFConvert.bllConvert.Fconstant.memoryDispose(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Shows a warning box with the file name of list item Vindex. The title and message text
        /// come from the current language's "Prompt" section. The "more" message has its _count
        /// placeholder filled with Pcount, and the file name is shown on the line below.
        /// </summary>
        private void PagePrompt(Form dlg, int Vindex, int Pcount)
        {
            var mainInfo = dlg as frmMainInfo;
            string filePath = ((Ucontrol.ItemInfomation)(mainInfo.lviewFile.Items[Vindex].Tag)).FileFullPath;
            string fileName = System.IO.Path.GetFileName(filePath);
            string pptitle = PDFConvert.bllBase.GetINI.Language_Load(strLan, "Prompt", "PPprompt");
            string message = PDFConvert.bllBase.GetINI.Language_Load(strLan, "Prompt", "more");
            message = PDFConvert.bllBase.GetINI.strReplace(message, "_count", new string[] { Pcount.ToString() });
            MessageBox.Show(message + "\n" + fileName, pptitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Runs the Excel conversion for one list item. It reads the item's saved page range and
        /// passes each part, with its own output path and progress band, to the overload below. The
        /// outPath field is changed during the loop and set back to baseOutPath at the end.
        /// </summary>
        private void FileToExcel(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            string baseOutPath = this.outPath;
            string strPages = ((Ucontrol.ItemInfomation)lv.Tag).pageRangeSave;
            if (strPages != null)
            {
                // The range string is normalised first, and a ';' in the result means the item has
                // several ranges, each saved to its own file.
                strPages = PDFConvert.bllConvert.Fpagenum.strMergeNum(strPages, true);
            }

            int startRate = 5;
            int endRate = 100;
            // With no range, or a single range, one conversion covers the band 5 to 100 and writes
            // to the unchanged outPath.
            if (strPages == null || !strPages.Contains(";"))
            {
                this.outPath = baseOutPath;
                this.FileToExcel(outPath, startRate, endRate, strPages, dlg, fileType, lv);
            }
            else
            {
                //get array
                string[] pagelist = strPages.Split(';');

                //loop
                for (int i = 0; i < pagelist.Length; i++)
                {
                    //format
                    pagelist[i] = PDFConvert.bllConvert.Fpagenum.strMergeNum(pagelist[i], true);

                    //set outpath
                    outPath = baseOutPath + pagelist[i];

                    // Each part gets an equal share of 95 points from integer division. With 3
                    // parts the share is 31, giving bands 5 to 36, 36 to 67 and 67 to 98.
                    startRate = (95 / pagelist.Length) * i + 5;
                    endRate = (95 / pagelist.Length) * (i + 1) + 5;
                    // When the part count divides 95, for example 5 parts with 19 × 5 + 5 = 100,
                    // the last part's end is capped at 99. The final 100 is then set only after
                    // all parts are done.
                    if (endRate >= 100) endRate = 99;
                    FileToExcel(outPath, startRate, endRate, pagelist[i], dlg, fileType, lv);
                }
            }
            frmMainInfo mainInfo = dlg as frmMainInfo;
            // Progress reaches 100 only after every part has been written.
            UpdateProcess(mainInfo, lv, 100);
            this.outPath = baseOutPath;
        }

        /// <summary>
        /// Writes the pages in strPages of the item's source file to an Excel file at outPath,
        /// adding ".xls" when it is missing. Any exception marks the item as failed and moves its
        /// progress to 100.
        /// </summary>
        private void FileToExcel(string outPath, int startBar, int endBar, string strPages, Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            var mainInfo = dlg as frmMainInfo;
            try
            {
                if (!outPath.EndsWith(".xls"))
                {
                    outPath += ".xls";
                }

                ((Ucontrol.ItemInfomation)lv.Tag).FileFullConvertPath = outPath;
                Aspose.Pdf.Document enPdfDoc1 = null;
                int num = 0;
                // For a band of 5 to 100, midBar is 5 + 95 / 2 = 52. A PowerPoint or Word source
                // uses the first half for its conversion to PDF.
                int midBar = startBar + (endBar - startBar) / 2;
                if (fileType == ".pdf")
                {
                    // Column 2 of the list item shows the source's page or slide count, and it is
                    // updated only when it differs.
                    if (lv.SubItems[2].Text != this.pdf_doc.Pages.Count.ToString())
                    {
                        lv.SubItems[2].Text = this.pdf_doc.Pages.Count.ToString();
                    }
                    enPdfDoc1 = this.pdf_doc;
                    num = 0;
                }
                else if (fileType == ".ppt" || fileType == ".pptx")
                {
                    if (lv.SubItems[2].Text != this.ppt_doc.Slides.Count.ToString())
                    {
                        lv.SubItems[2].Text = this.ppt_doc.Slides.Count.ToString();
                    }
                    enPdfDoc1 = PptToPDF(dlg, lv, strPages, startBar, midBar);
                    // A non-zero num marks the PDF as converted from another format. That sends
                    // the code into the whole-document branch below, and the Excel work uses only
                    // the band from midBar to endBar.
                    num = 50;
                }
                else if (fileType == ".doc" || fileType == ".docx")
                {
                    if (lv.SubItems[2].Text != this.word_doc.PageCount.ToString())
                    {
                        lv.SubItems[2].Text = this.word_doc.PageCount.ToString();
                    }
                    enPdfDoc1 = this.DocToPDF(dlg, lv, strPages, startBar, midBar);
                    num = 50;
                }
                if (num > 0)
                {
                    startBar = midBar;
                    this.UpdateProcess(mainInfo, lv, startBar);
                }

                int Allnum = (int)enPdfDoc1.Pages.Count;
                int num3 = Allnum;
                Aspose.Pdf.ExcelSaveOptions xlsOptions = new Aspose.Pdf.ExcelSaveOptions();
                xlsOptions.UniformWorksheets = true;
                xlsOptions.MinimizeTheNumberOfWorksheets = false;
                // Unregistered copies are limited to the first 5 pages.
                if (!new PDFConvert.bllBase.reg().Is_Reg() && enPdfDoc1.Pages.Count >= 5)
                {
                    // The limit is also used when no page list is given, as the number of leading
                    // pages to convert.
                    num3 = 5;
                }
                // GetPage works from strPages and the limit num3. The code below treats a null or
                // empty result as no page selection.
                List<int> pageLst = PDFConvert.bllConvert.Fpagenum.GetPage(strPages, num3, strappTips);
                // This branch runs when the source was converted (num > 0), or when the copy is
                // registered and no pages were selected. There, every page of enPdfDoc1 is
                // converted. A PDF with more than 50 pages goes to FileToExcel_Page_File, one with
                // 11 to 50 pages goes page by page, and one with 10 or fewer is saved in a single
                // call.
                if (!((pageLst != null && pageLst.Count >= 1) || !new PDFConvert.bllBase.reg().Is_Reg()) || num > 0)
                {
                    if (enPdfDoc1.Pages.Count > 10)
                    {
                        pageLst = new List<int>();
                        for (int i = 1; i <= enPdfDoc1.Pages.Count; i++)
                        {
                            pageLst.Add(i);
                        }
                        if (enPdfDoc1.Pages.Count > 50)
                        {
                            FileToExcel_Page_File(mainInfo, startBar, endBar, enPdfDoc1, xlsOptions, outPath, pageLst, lv);
                        }
                        else
                        {
                            FileToExcel_Page(mainInfo, startBar, endBar, enPdfDoc1, xlsOptions, outPath, pageLst, lv);
                        }
                    }
                    else
                    {
                        enPdfDoc1.Save(outPath, xlsOptions);
                        UpdateProcess(mainInfo, lv, endBar);
                    }
                    return;
                }
                // Only an unregistered copy without a selection gets here. Its list becomes pages
                // 1 to num3, e.g. pages 1 to 5 of a 12-page file.
                if (pageLst == null || pageLst.Count < 1)
                {
                    pageLst = new List<int>();
                    for (int i = 1; i <= num3; i++)
                    {
                        pageLst.Add(i);
                    }
                }
                // Any non-empty selection from GetPage is converted page by page, into one
                // worksheet per page.
                FileToExcel_Page(mainInfo, startBar, endBar, enPdfDoc1, xlsOptions, outPath, pageLst, lv);

            }
            catch
            {
                ((Ucontrol.ItemInfomation)lv.Tag).HasError = true;
                // Progress moves to 100 whatever band this call had, so a failed part also ends
                // the item's bar.
                UpdateProcess(mainInfo, lv, 100);
            }
        }

        /// <summary>
        /// pdf to excel, one worksheet per page
        /// </summary>
        /// <param name="mainInfo"></param>
        /// <param name="startBar"></param>
        /// <param name="endBar"></param>
        /// <param name="pdfDoc"></param>
        /// <param name="xlsOptions"></param>
        /// <param name="outPath"></param>
        /// <param name="pageLst"></param>
        /// <param name="lv">File item</param>
        protected void FileToExcel_Page(frmMainInfo mainInfo, int startBar, int endBar, Aspose.Pdf.Document pdfDoc, Aspose.Pdf.ExcelSaveOptions xlsOptions, string outPath, List<int> pageLst, ListViewItem lv = null)
        {
            // Removing the default sheet lets sheet index i line up with the position of
            // pageLst[i].
            Aspose.Cells.Workbook workbook = new Aspose.Cells.Workbook();
            workbook.Worksheets.Clear();

            Ucontrol.ItemInfomation itemInfomation = (Ucontrol.ItemInfomation)lv.Tag;
            for (int i = 0; i < pageLst.Count; i++)
            {
                if (mainInfo.isClose)
                {
                    break;
                }

                while (((Ucontrol.ItemInfomation)lv.Tag).Status == Ucontrol.StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                {
                    Application.DoEvents();
                }
                // The method returns here without saving the workbook once the item's path is no
                // longer a key in diclst.
                if (!mainInfo.diclst.ContainsKey(itemInfomation.FileFullPath)) return;

                Aspose.Pdf.Document pdfDocOut = new Aspose.Pdf.Document();
                MemoryStream memoryOut = new MemoryStream();

                // pageLst[i] is a page number into pdfDoc.Pages, and each page is saved on its own
                // through pdfDocOut.
                Aspose.Pdf.Page page = pdfDoc.Pages[pageLst[i]];
                pdfDocOut.Pages.Add(page);

                try
                {
                    pdfDocOut.Save(memoryOut, xlsOptions);
                    Aspose.Cells.Workbook pageBook = new Aspose.Cells.Workbook(memoryOut);

                    // 只加工作簿，因为工作簿依次排列，不用AT toc自动生成目录，那样可以省不少代码
                    workbook.Worksheets.Add(pageLst[i].ToString());
                    // Worksheets[i] assumes exactly one sheet was added for each earlier page. The
                    // catch below keeps that count when a page fails.
                    workbook.Worksheets[i].Copy(pageBook.Worksheets[0]);

                    //关闭释放workbook
                    pageBook.Dispose();

                }
                catch
                {
                    // A placeholder sheet is added only if the failure came before Add. It is
                    // named by its position (i + 1), not by the page number. If Add ran and only
                    // the copy failed, the count is already i + 1 and nothing is added.
                    if (workbook.Worksheets.Count < i + 1)
                    {
                        workbook.Worksheets.Add((i + 1).ToString());
                    }
                }


                //释放 page 和 pdfdoc
                page.FreeMemory();
                page.Dispose();
                pdfDocOut.FreeMemory();
                pdfDocOut.Dispose();

                //关闭 memoryoutstream
                memoryOut.Close();
                memoryOut.Dispose();

                // With 4 pages and a band of 52 to 100, each page adds 12, so the pages report 64,
                // 76, 88 and 100.
                UpdateProcess(mainInfo, lv, (i + 1) * (endBar - startBar) / pageLst.Count + startBar);
            }

            // The workbook is saved only after the loop, so a part stopped by isClose is written
            // with the sheets made so far. Save picks the format from outPath's extension, which
            // the caller made ".xls".
            workbook.Save(outPath);
            PDFConvert.bllConvert.Fconstant.memoryDispose(this);
            UpdateProcess(mainInfo, lv, endBar);
        }

        #endregion
    }
}
