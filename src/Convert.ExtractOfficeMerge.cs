/*
 * Extracts embedded images from PDF pages into picture files, renders Word, PowerPoint and Excel
 * documents to PDF through Aspose with page trimming and watermarking, and merges several PDFs
 * into one file. The methods share fields of the partial Convert class (outPath, pdf_doc,
 * word_doc, ppt_doc, excel_doc, targetFormat, SetCount and Count). They report through
 * UpdateProcess on the frmMainInfo form and through the ItemInfomation kept in each ListViewItem's
 * Tag. The image and merge loops stop when the form closes, pump messages with
 * Application.DoEvents while the item is paused, and end when the item leaves the list. An
 * unregistered copy, as reported by reg.Is_Reg, is limited to five pages or five files.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Forms;

using PDFConvert.bllSkinForm;
using PDFConvert.bllX;
using PDFConvert.bllBase;
using PDFConvert.WinForm.Ucontrol;
using PDFConvert.bllConvert;


namespace PDFConvert.WinForm
{
    public partial class Convert
    {
        #region --FileExtractImg

        /// <summary>
        /// Prepares an output folder for one list item and extracts the images of the loaded
        /// pdf_doc into it. The subfolder name from getSubName is appended to the outPath field
        /// itself, so outPath holds that folder afterwards and PDFGetImg builds file names from it.
        /// Any exception marks the item failed and completes its progress at 100. Memory is
        /// released in both cases.
        /// </summary>
        private void FileExtractImg(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            frmMainInfo mainInfo = null;
            // Only a frmMainInfo dialog supplies the form used for progress, close and pause
            // checks.
            if (dlg is frmMainInfo)
            {
                mainInfo = dlg as frmMainInfo;
            }
            try
            {
                outPath += bllX.CommonX.getSubName();
                ((ItemInfomation)lv.Tag).FileFullConvertPath = outPath;

                if (!Directory.Exists(outPath))
                {
                    Directory.CreateDirectory(outPath);
                }
                // Only PDF input is handled. For other types the folder is created but nothing is
                // extracted.
                if (fileType == ".pdf")
                {
                    // Five is the page limit applied when the copy is unregistered.
                    PDFGetImg(mainInfo, lv, pdf_doc, new reg().Is_Reg(), 5, outPath);
                }
            }
            catch
            {
                ((ItemInfomation)lv.Tag).HasError = true;
                this.UpdateProcess(mainInfo, lv, 100);
            }
            Fconstant.memoryDispose(this);
        }

        /// <summary>
        /// Saves every image of the selected pages as a separate picture in the format chosen by
        /// Fconstant.pictureFormat. Names are built from outPath, the source file name without its
        /// last extension, the page number and the 1-based image index: page 3, image 2 of
        /// report.pdf gives outPath + "report_3_2.png". Progress runs from 5 to 99 across the pages
        /// and ends at 100.
        /// </summary>
        public void PDFGetImg(frmMainInfo mainInfo, ListViewItem lv, Aspose.Pdf.Document pdfFile, bool boolReg, int intFnum, string fileSavePath)
        {
            try
            {
                int intNum = pdfFile.Pages.Count;
                // Unregistered copies see at most intFnum pages. With 12 pages and intFnum 5,
                // intNum becomes 5; with 3 pages it stays 3.
                if (!boolReg && (pdfFile.Pages.Count >= intFnum))
                {
                    intNum = intFnum;
                }
                // The saved page range of the item is resolved against intNum. A null or empty
                // result falls back to every page from 1 to intNum.
                List<int> pageList = Fpagenum.GetPage(((ItemInfomation)lv.Tag).pageRangeSave, intNum, this.strappTips);
                if (pageList == null || pageList.Count < 1)
                {
                    pageList = new List<int>();
                    for (int i = 1; i <= intNum; i++)
                    {
                        pageList.Add(i);
                    }
                }
                //errormessage委托方法
                ErrorMessageArgs msg = null;
                // isConvert turns true once any image of any page has been processed. After the
                // loop it decides whether the no-image message is raised.
                bool isConvert = false;
                for (int i = 0; i < pageList.Count; i++)
                {
                    // Closing the form ends the loop. While the item is paused, messages keep
                    // being pumped. Removing the item from the list ends extraction.
                    if (mainInfo.isClose) { break; };
                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                    {
                        Application.DoEvents();
                    }
                    if (!mainInfo.lviewFile.Items.Contains(lv))
                    {
                        break;
                    }

                    int pageNumber = pageList[i];
                    // Images are taken from the page resources, so only pages that carry image
                    // resources produce files.
                    if (pdfFile.Pages[pageNumber].Resources.Images != null && pdfFile.Pages[pageNumber].Resources.Images.Count > 0)
                    {
                        Aspose.Pdf.XImageCollection ximg_collect = pdfFile.Pages[pageNumber].Resources.Images;
                        // The Aspose image collection is 1-based, hence j runs from 1 to Count.
                        for (int j = 1; j <= ximg_collect.Count; j++)
                        {
                            if (mainInfo.isClose) { break; };
                            while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                            {
                                Application.DoEvents();
                            }
                            if (!mainInfo.lviewFile.Items.Contains(lv))
                            {
                                break;
                            }
                            // A failure on one image marks the item as errored in the catch below,
                            // and the loop continues with the next image.
                            try
                            {
                                Aspose.Pdf.XImage ximg = ximg_collect[j];
                                // Each image is first written as JPEG into memory and reloaded
                                // through System.Drawing, which then re-encodes it into the target
                                // format.
                                MemoryStream ms = new MemoryStream();
                                ximg.Save(ms, ImageFormat.Jpeg);
                                System.Drawing.Image img = System.Drawing.Image.FromStream(ms);
                                string fileFullPath = ((ItemInfomation)lv.Tag).FileFullPath;
                                string fileName = Path.GetFileName(fileFullPath);
                                // Only the last dot is cut, so "a.b.pdf" yields "a.b". A name
                                // without a dot makes Substring throw, which the catch records as
                                // an error.
                                int fileExt = fileName.LastIndexOf(".");
                                fileName = fileName.Substring(0, fileExt);
                                string strPath = this.outPath + fileName + "_" + pageNumber + "_" + j.ToString();
                                // FileFullConvertPath ends up pointing at the last image written,
                                // replacing the folder path set by FileExtractImg.
                                switch (Fconstant.pictureFormat)
                                {
                                    case Fconstant.picFormat.BMP:
                                        img.Save(strPath + ".bmp", ImageFormat.Bmp);
                                        ((ItemInfomation)lv.Tag).FileFullConvertPath = strPath + ".bmp";
                                        break;
                                    case Fconstant.picFormat.EMF:
                                        img.Save(strPath + ".emf", ImageFormat.Emf);
                                        ((ItemInfomation)lv.Tag).FileFullConvertPath = strPath + ".emf";
                                        break;
                                    case Fconstant.picFormat.GIF:
                                        img.Save(strPath + ".gif", ImageFormat.Gif);
                                        ((ItemInfomation)lv.Tag).FileFullConvertPath = strPath + ".gif";
                                        break;
                                    case Fconstant.picFormat.JPG:
                                        img.Save(strPath + ".jpg", ImageFormat.Jpeg);
                                        ((ItemInfomation)lv.Tag).FileFullConvertPath = strPath + ".jpg";
                                        break;
                                    case Fconstant.picFormat.PNG:
                                        img.Save(strPath + ".png", ImageFormat.Png);
                                        ((ItemInfomation)lv.Tag).FileFullConvertPath = strPath + ".png";
                                        break;
                                    case Fconstant.picFormat.TIF:
                                        img.Save(strPath + ".tiff", ImageFormat.Tiff);
                                        ((ItemInfomation)lv.Tag).FileFullConvertPath = strPath + ".tiff";
                                        break;
                                    case Fconstant.picFormat.WMF:
                                        img.Save(strPath + ".wmf", ImageFormat.Wmf);
                                        ((ItemInfomation)lv.Tag).FileFullConvertPath = strPath + ".wmf";
                                        break;

                                    default:
                                        break;
                                }
                                isConvert = true;
                                img.Dispose();
                                ms.Dispose();
                            }
                            catch
                            {
                                ((ItemInfomation)lv.Tag).HasError = true;
                            }
                        }
                    }
                    else
                    {
                        // A page without images builds a localized message naming the file. It is
                        // kept only when the ai callback exists, and it stays set even if later
                        // pages have images.
                        string fileFullPath = ((ItemInfomation)lv.Tag).FileFullPath;
                        string fileName = Path.GetFileName(fileFullPath);

                        msg = null;
                        string strResourceInfo = GetINI.Language_Load(strLan, ConvertSet.Language, "image_canot_convert");

                        ErrorMessageArgs error_msg = new ErrorMessageArgs(GetINI.strReplace(strResourceInfo, ConvertSet.Info_Match, fileName));
                        if (this.ai != null)
                        {
                            msg = error_msg;
                        }
                    }
                    // Pages share 94 percentage points above a base of 5, using integer division.
                    // With 4 pages, page 1 gives 94/4+5 = 28 and page 4 gives 94+5 = 99.
                    this.UpdateProcess(mainInfo, lv, (((i + 1) * 94) / pageList.Count) + 5);
                    Fconstant.memoryDispose(this);
                }

                // When some page lacked images and no image was written at all, the message is
                // sent through ai and the item is dropped from diclst and the list. An empty list
                // then disables the three buttons.
                if (msg != null && !isConvert)
                {
                    this.ai.Invoke(this, msg);
                    msg = null;
                    mainInfo.diclst.Remove(((ItemInfomation)lv.Tag).FileFullPath);
                    mainInfo.lviewFile.RemoveFile(lv.Index);

                    if (mainInfo.lviewFile.Items.Count < 1)
                    {
                        mainInfo.SetThreeButtonValidate(false);
                    }
                }
                this.UpdateProcess(mainInfo, lv, 100);
            }
            catch
            {
                ((ItemInfomation)lv.Tag).HasError = true;
                // Any failure outside the per-image catch marks the item failed and closes its
                // progress.
                this.UpdateProcess(mainInfo, lv, 100);
            }
        }

        #endregion


        #region --DocToPDF

        /// <summary>
        /// Returns null when there is no word document. Otherwise the document goes through
        /// OfficeToPDF.
        /// </summary>
        private Aspose.Pdf.Document DocToPDF(Form dlg = null, ListViewItem lv = null, string strPages = null, int StartRate = 5, int EndRate = 100)
        {
            if (word_doc == null)
            {
                return null;
            }
            // The options favor fidelity: full JPEG quality, PDF 1.5 compliance, note hyperlinks,
            // exported structure, every font embedded and uncompressed text.
            Aspose.Words.Saving.PdfSaveOptions saveOptions = new Aspose.Words.Saving.PdfSaveOptions();
            saveOptions.JpegQuality = 100;
            saveOptions.Compliance = Aspose.Words.Saving.PdfCompliance.Pdf15;
            saveOptions.CreateNoteHyperlinks = true;
            saveOptions.ExportDocumentStructure = true;
            saveOptions.FontEmbeddingMode = Aspose.Words.Saving.PdfFontEmbeddingMode.EmbedAll;
            saveOptions.ImageCompression = Aspose.Words.Saving.PdfImageCompression.Jpeg;
            saveOptions.TextCompression = Aspose.Words.Saving.PdfTextCompression.None;
            saveOptions.SaveFormat = Aspose.Words.SaveFormat.Pdf;
            // The page count Word reports drives trimming. The lambda writes into the memory
            // stream that OfficeToPDF creates.
            return OfficeToPDF(dlg, lv, strPages, EndRate, word_doc.PageCount, st => word_doc.Save(st, saveOptions));
        }

        /// <summary>
        /// The slides of the PowerPoint document as a PDF, like DocToPDF.
        /// </summary>
        private Aspose.Pdf.Document PptToPDF(Form dlg = null, ListViewItem lv = null, string strPages = null, int StartRate = 5, int EndRate = 100)
        {
            if (ppt_doc == null)
            {
                return null;
            }
            // Each slide counts as one page for range and trial trimming.
            return OfficeToPDF(dlg, lv, strPages, EndRate, ppt_doc.Slides.Count, st => ppt_doc.Save(st, Aspose.Slides.Export.SaveFormat.Pdf));
        }

        /// <summary>
        /// The sheets of the Excel workbook as a PDF, like DocToPDF.
        /// </summary>
        private Aspose.Pdf.Document XlsToPDF(Form dlg = null, ListViewItem lv = null, string strPages = null, int StartRate = 5, int EndRate = 100)
        {
            if (excel_doc == null)
            {
                return null;
            }
            // The worksheet count is passed as the page count used for the page-count column and
            // for trimming.
            return OfficeToPDF(dlg, lv, strPages, EndRate, excel_doc.Worksheets.Count, st => excel_doc.Save(st, Aspose.Cells.SaveFormat.Pdf));
        }

        /// <summary>
        /// Renders a document of PageCount pages to PDF with saveAsPdf and keeps the pages of the
        /// range. Returns null when the target is PDF, since the result is then already written to
        /// outPath. Otherwise it returns the converted document for further conversion.
        /// </summary>
        private Aspose.Pdf.Document OfficeToPDF(Form dlg, ListViewItem lv, string strPages, int EndRate, int PageCount, Action<MemoryStream> saveAsPdf)
        {
            frmMainInfo mainInfo = null;
            if (dlg is frmMainInfo)
            {
                mainInfo = dlg as frmMainInfo;
            }
            string fileFullPath = ((ItemInfomation)lv.Tag).FileFullPath;
            Aspose.Pdf.Document pdf_doc = new Aspose.Pdf.Document();


            // Brings the page-count column in line with the count the document reports.
            if (lv.SubItems[2].Text != PageCount.ToString())
            {
                lv.SubItems[2].Text = PageCount.ToString();
            }

            // Count is taken from the first document handled while SetCount is false. Once
            // SetCount is true, later calls leave Count unchanged.
            if (!SetCount)
            {
                SetCount = true;
                Count = PageCount;
            }
            // A zero-page document shows a tip and returns an empty document rather than null,
            // unlike the PDF-target path.
            if (PageCount == 0)
            {
                NonePageTips(mainInfo, lv);
                return pdf_doc;
            }


            string deletedRange = string.Empty;
            // trialCount is the number of pages kept: 5 when the copy is unregistered and has more
            // than 5 pages, otherwise every page.
            int trialCount = !new reg().Is_Reg() && PageCount > 5 ? 5 : PageCount;

            // An explicit strPages overrides the range saved on the item. The string
            // numberDeduction returns is resolved into the page numbers that are deleted from the
            // result.
            if (strPages != null && strPages.Length > 0)
            {
                deletedRange = Fpagenum.numberDeduction(strPages, this.strappTips, trialCount);

            }
            else
            {
                deletedRange = Fpagenum.numberDeduction(((ItemInfomation)lv.Tag).pageRangeSave, this.strappTips, trialCount);
            }

            // GetPage can return null. An empty list is used instead, so the trial pages can still
            // be appended.
            List<int> _pagenumList = Fpagenum.GetPage(deletedRange, PageCount, this.strappTips) ?? new List<int>();
            // An unregistered copy keeps only pages of 1–5. For example, 8 pages add 6, 7, 8 to
            // the list.
            for (int i = trialCount + 1; i <= PageCount; i++)
            {
                _pagenumList.Add(i);
            }
            // The document is rendered to PDF in memory and reloaded with Aspose.Pdf, so that
            // pages can be deleted before saving.
            MemoryStream st = new MemoryStream();
            saveAsPdf(st);
            pdf_doc = new Aspose.Pdf.Document(st);
            st.Flush();


            // All numbers refer to the full rendered document and are deleted in one call, so
            // numbering does not shift between deletions.
            if (_pagenumList != null && _pagenumList.Count > 0)
            {
                pdf_doc.Pages.Delete(_pagenumList.ToArray());
            }

            // For a PDF target the trimmed document is the final output. It is saved to outPath
            // and released before the watermark step.
            if (targetFormat == Fconstant.FORMAT.PDF)
            {
                pdf_doc.Save(this.outPath);
                pdf_doc.FreeMemory();
                pdf_doc.Dispose();

                st.Close();
                st.Dispose();
                Fconstant.memoryDispose(this);
                
                // Watermark mode 1 uses the text stamp and mode 2 the image stamp, each only when
                // its setting is non-empty. The saved file is reopened, stamped and saved over
                // itself.
                Aspose.Pdf.TextStamp tsp = (Fconstant.g_WaterSettings.int_mode == 1 && Fconstant.g_WaterSettings.textStamp.Length > 0) ? new Aspose.Pdf.TextStamp(Fconstant.g_WaterSettings.textStamp) : null;
                Aspose.Pdf.ImageStamp isp = (Fconstant.g_WaterSettings.int_mode == 2 && Fconstant.g_WaterSettings.imageStamp.Length > 0) ? new Aspose.Pdf.ImageStamp(Fconstant.g_WaterSettings.imageStamp) : null;
                if (tsp != null || isp != null)
                {
                    Aspose.Pdf.Document markedDoc = Fwatermark.PdfWaterMark(new Aspose.Pdf.Document(this.outPath), tsp, isp);
                    markedDoc.Save(this.outPath);
                    markedDoc.Dispose();
                }


                // Progress jumps to EndRate, and null tells the caller that the result is already
                // written.
                this.UpdateProcess(mainInfo, lv, EndRate);
                return null;
            }
            else
            {
                // For other targets the PDF stays in memory and is returned for the next
                // conversion step.
                Fconstant.memoryDispose(this);
                return pdf_doc;
            }
        }

        #endregion


        #region --PDFMerge

        /// <summary>
        /// Merges the PDF files listed on the form into one document named from the localized merge
        /// title and up to three source names, e.g. title_a_b_c.pdf beside the current outPath.
        /// Each source is opened, unlocked with a password if needed, trimmed to its saved page
        /// range and appended in list order. Each source item is marked done at 100, and the result
        /// is saved once after the loop.
        /// </summary>
        private void PDFMerge(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            bool isPdf = false;
            frmMainInfo mainInfo = null;
            if (dlg is frmMainInfo)
            {
                mainInfo = dlg as frmMainInfo;
            }
            try
            {
                // outPath is replaced by the merge file name, keeping only its directory.
                string dirName = Path.GetDirectoryName(this.outPath);
                string strMergTitle = GetINI.Language_Load(strLan, ConvertSet.Language, "mergetitle");
                this.outPath = (dirName + @"\") + strMergTitle;
                ((ItemInfomation)lv.Tag).FileFullConvertPath = (dirName + @"\") + Path.GetFileNameWithoutExtension(mainInfo.lviewFile.Items[mainInfo.lviewFile.Items.Count - 1].SubItems[1].Text) + ".pdf";
                int count = mainInfo.lviewFile.Items.Count;
                // Only the first three item names go into the file name, so five files a to e give
                // title_a_b_c.pdf.
                int nameCount = (count > 3) ? 3 : count;
                for (int l = 0; l < nameCount; l++)
                {
                    string fileFullPath = ((ItemInfomation)mainInfo.lviewFile.Items[l].Tag).FileFullPath;
                    this.outPath = this.outPath + "_" + Path.GetFileNameWithoutExtension(fileFullPath);
                }
                this.outPath = this.outPath + ".pdf";
                ((ItemInfomation)lv.Tag).FileFullConvertPath = this.outPath;
                // Unregistered copies merge at most the first five files.
                if (!new reg().Is_Reg() && (count >= 5))
                {
                    count = 5;
                }
                Aspose.Pdf.Document document = new Aspose.Pdf.Document();
                for (int index = 0; index < count; index++)
                {
                    if (mainInfo.isClose) { break; };
                    // Pause and removal are checked on lv, the item driving the merge, not on the
                    // source item at index.
                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                    {
                        Application.DoEvents();
                    }
                    if (!mainInfo.lviewFile.Items.Contains(lv))
                    {
                        break;
                    }

                    if (fileType == ".pdf")
                    {
                        isPdf = true;
                        Aspose.Pdf.Document document2 = null;
                        string fileFullPath = ((ItemInfomation)mainInfo.lviewFile.Items[index].Tag).FileFullPath;
                        try
                        {
                            // A failed open is treated as a locked file and triggers the password
                            // prompt.
                            document2 = new Aspose.Pdf.Document(fileFullPath);
                        }
                        catch
                        {
                            frmPasswordDlg passwordDlg = new frmPasswordDlg(Path.GetFileName(fileFullPath));
                            DialogResult result = passwordDlg.ShowDialog();
                            bool isPwdIn = true;
                            // The loop retries until a password opens the file or the dialog
                            // returns something other than OK. A wrong password shows an error and
                            // reopens the dialog.
                            while ((result == DialogResult.OK) & isPwdIn)
                            {
                                try
                                {
                                    using (FileStream file_stream = new FileStream(fileFullPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                                    {
                                        document2 = new Aspose.Pdf.Document(file_stream, passwordDlg.new_password);
                                    }
                                    isPwdIn = false;
                                }
                                catch
                                {
                                    string strCanTip = GetINI.Language_Load(strLan, ConvertSet.Language, "deltip");
                                    string strCanot = GetINI.Language_Load(strLan, ConvertSet.Language, "pwderror");

                                    MessageBox.Show(strCanot, strCanTip, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    result = passwordDlg.ShowDialog();
                                }
                            }
                            // Cancel, or a result outside the named DialogResult values that
                            // prints as -1, clears err_msg and tells the user that no password was
                            // given.
                            if (result == DialogResult.Cancel || result.ToString() == "-1")
                            {
                                this.err_msg = string.Empty;
                                string strCanTip = GetINI.Language_Load(strLan, ConvertSet.Language, "deltip");
                                string strCanot = GetINI.Language_Load(strLan, ConvertSet.Language, "pwdnotenter");

                                MessageBox.Show(strCanot, strCanTip, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        // A file whose password prompt was cancelled is marked failed and left
                        // out of the merge.
                        if (document2 == null)
                        {
                            ((ItemInfomation)mainInfo.lviewFile.Items[index].Tag).HasError = true;
                            this.UpdateProcess(mainInfo, mainInfo.lviewFile.Items[index], 100);
                            continue;
                        }

                        int Pcount = document2.Pages.Count;
                        // Unregistered copies take at most the first five pages of each file.
                        if (!new reg().Is_Reg() && Pcount >= 5)
                        {
                            Pcount = 5;
                        }


                        string fileRanges = Fpagenum.strRemoveTrim(((ItemInfomation)mainInfo.lviewFile.Items[index].Tag).pageRangeSave, false);
                        // Without a usable range, every page up to Pcount is appended. Otherwise
                        // page j is appended only if pageList contains it, so pages keep document
                        // order and a page listed twice is added once.
                        List<int> pageList = Fpagenum.GetPage(fileRanges, Pcount, this.strappTips);
                        this.err_msg = string.Empty;

                        for (int j = 1; j <= Pcount; j++)
                        {
                            if (mainInfo.isClose) { break; };
                            while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && mainInfo.lviewFile.Items.Contains(lv))
                            {
                                Application.DoEvents();
                            }
                            if (!mainInfo.lviewFile.Items.Contains(lv))
                            {
                                break;
                            }
                            // A page that fails to copy is skipped by the empty catch, and the
                            // remaining pages are still appended.
                            try
                            {
                                if (pageList == null || pageList.Count < 1)
                                {
                                    document.Pages.Add(document2.Pages[j]);
                                }
                                else
                                {
                                    for (int k = 0; k < pageList.Count; k++)
                                    {
                                        if (j == pageList[k])
                                        {
                                            document.Pages.Add(document2.Pages[j]);
                                            break;
                                        }
                                    }
                                }
                                if (!isPdf)
                                {
                                    break;
                                }
                            }
                            catch
                            {
                            }
                        }

                        ((ItemInfomation)mainInfo.lviewFile.Items[index].Tag).Status = StatusType.Done;
                        ((ItemInfomation)mainInfo.lviewFile.Items[index].Tag).FileFullConvertPath = outPath;

                        // The source item is finished as soon as its pages are appended, before
                        // the merged file is saved.
                        this.UpdateProcess(mainInfo, mainInfo.lviewFile.Items[index], 100);
                        Fconstant.memoryDispose(this);
                    }
                }
                // The merged file is written once, after all sources. A failure here marks lv
                // failed in the catch below.
                document.Save(this.outPath);
                document.FreeMemory();
                document.Dispose();
            }
            catch
            {
                ((ItemInfomation)lv.Tag).HasError = true;
                this.UpdateProcess(mainInfo, lv, 100);
            }
        }

        #endregion


    }
}
