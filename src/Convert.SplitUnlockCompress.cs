/*
 * Splits, decrypts and compresses the PDF held in pdf_doc, reporting progress for one row of the
 * frmMainInfo file list. Each operation reads page ranges and status from the row's ItemInfomation
 * tag, waits while the row is paused, stops when the form closes or the row is removed, then
 * copies pages into a new Aspose Document and saves it at a path built from the shared outPath
 * field. Every operation ends by reporting 100 through UpdateProcess, which calls UpdateLstState
 * to mark the row Done or Error. Exceptions set HasError and jump straight to 100. Helpers for a
 * native library, interop delegate types and the dispose pattern complete the class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PDFConvert.bllBase;
using PDFConvert.bllConvert;
using PDFConvert.WinForm.Ucontrol;
using Aspose.Pdf;
using System.Runtime.InteropServices;
using System.Management;
namespace PDFConvert.WinForm
{
    public partial class Convert
    {
        #region memory
        /// <summary>
        /// Returns the file_can_work flag as it is stored; this method runs no check of its own.
        /// </summary>
        public bool Can_work()
        {
            return file_can_work;
        }
        /// <summary>
        /// Closes fileStream if it is set; any exception while closing is swallowed, so a failure
        /// here never reaches the caller.
        /// </summary>
        public void Close()
        {
            try
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns err_msg as it is stored; reading it does not clear it.
        /// </summary>
        public string Get_err_msg()
        {
            return err_msg;
        }
        #endregion

        #region PDFSplit
        /// <summary>
        /// Splits pdf_doc into several output files with one PDFSplit_File call per part. Each
        /// part's name suffix is appended to the shared outPath field before the call, and outPath
        /// is set back to its starting value after the loops. Any exception marks the row HasError
        /// and reports 100, which also settles the row state.
        /// </summary>
        private void PDFSplit(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            frmMainInfo frmmainInfo = dlg as frmMainInfo; ;
            try
            {
                // Keeps the starting value of outPath, because outPath is overwritten for every
                // part below and restored from this copy at the end.
                string outputPath = outPath;          //输出地址
                // The row's pageRangeSave is normalized by Fpagenum.strMergeNum; the result
                // decides which branch runs below and is shown in column 3 afterwards.
                string pageRanges = Fpagenum.strMergeNum(((ItemInfomation)lv.Tag).pageRangeSave, true);//页面值

                string splitOutputFile = string.Empty;   //分割后的文件名
                int pageCount = pdf_doc.Pages.Count;   //源文件页数

                // Column 2 of the row shows the page count; it is rewritten only when it differs
                // from the document.
                if (lv.SubItems[2].Text != pageCount.ToString())
                {
                    lv.SubItems[2].Text = pageCount.ToString();
                }

                //试用版限制，最多只能5页
                if (!new reg().Is_Reg())
                {
                    if (pageCount >= 5)
                    {
                        pageCount = 5;
                    }
                }

                // Localized "Whole" label from the language file; a range string that contains it
                // is treated like an empty one and goes to the mode-driven branch.
                string wholeText = GetINI.Language_Load(strLan, "folder_Name", "Whole");
                if (pageRanges != string.Empty && !pageRanges.Contains(wholeText))
                {
                    // Explicit ranges: each ';'-separated entry becomes one output file named
                    // after the entry, and progress counts entries as i+1 of the total.
                    string[] splitPageRanges = pageRanges.Split(';');
                    for (int i = 0; i < splitPageRanges.Length; ++i)
                    {
                        // isClose on the form ends the loop early; the row is still pushed to 100
                        // after the loop.
                        if (frmmainInfo.isClose) { break; }
                        //1、暂停任务
                        while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && frmmainInfo.lviewFile.Items.Contains(lv))
                        {
                            // DoEvents keeps the window processing messages while the row is
                            // paused; the wait ends when the status changes or the row leaves
                            // lviewFile.
                            Application.DoEvents();
                        }

                        //2、从列表\队列中删除项后，退出方法
                        if (!frmmainInfo.lviewFile.Items.Contains(lv))
                        {
                            // A row removed from the list stops the split; parts written before
                            // this point are not deleted here.
                            break;
                        }


                        splitOutputFile = splitPageRanges[i];
                        // Sets the shared outPath for this part; PDFSplit_File appends ".pdf" and
                        // saves there.
                        outPath = outputPath + splitOutputFile;
                        PDFSplit_File(splitOutputFile, i + 1, splitPageRanges.Length, dlg, fileType, lv);
                    }
                    // Final 100 report; through UpdateProcess this also calls UpdateLstState.
                    UpdateProcess(frmmainInfo, lv, 100);
                }
                else
                {
                    // With no explicit ranges, the layout comes from the global
                    // Fconstant.g_splitsettings.split_page_mode.
                    switch (Fconstant.g_splitsettings.split_page_mode)
                    {
                        case Fconstant.tsplitpagemode.mode_each: //每页为单位
                            {
                                #region each
                                // A step of one makes each page start its own part; the suffix
                                // comes from Fpagenum.analyzeInterval(j, pageCount, 1), and
                                // progress counts page j out of pageCount.
                                int step = 1;
                                for (int j = 1; j <= pageCount; j += step)
                                {
                                    if (frmmainInfo.isClose) { break; }
                                    //1、暂停任务
                                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && frmmainInfo.lviewFile.Items.Contains(lv))
                                    {
                                        Application.DoEvents();
                                    }

                                    //2、从列表\队列中删除项后，退出方法
                                    if (!frmmainInfo.lviewFile.Items.Contains(lv))
                                    {
                                        break;
                                    }

                                    splitOutputFile = Fpagenum.analyzeInterval(j, pageCount, step);
                                    outPath = outputPath + splitOutputFile;
                                    PDFSplit_File(splitOutputFile, j, pageCount, dlg, fileType, lv);
                                }
                                break;
                                #endregion
                            }
                        case Fconstant.tsplitpagemode.mode_odd://偶数页
                            {
                                #region odd
                                for (int j = 1; j <= pageCount; ++j)
                                {
                                    if (frmmainInfo.isClose) { break; }
                                    //1、暂停任务
                                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && frmmainInfo.lviewFile.Items.Contains(lv))
                                    {
                                        Application.DoEvents();
                                    }

                                    //2、从列表\队列中删除项后，退出方法
                                    if (!frmmainInfo.lviewFile.Items.Contains(lv))
                                    {
                                        break;
                                    }
                                    // Page j is passed with true; when the helper returns an empty
                                    // string, that page gets no output file, so only the pages it
                                    // names are written, each to its own file.
                                    splitOutputFile = Fpagenum.analyzeOddEven(j, true);
                                    if (splitOutputFile != string.Empty)
                                    {
                                        outPath = outputPath + splitOutputFile;
                                        PDFSplit_File(splitOutputFile, j, pageCount, dlg, fileType, lv);
                                    }
                                }
                                break;
                                #endregion
                            }
                        case Fconstant.tsplitpagemode.mode_odd_not://奇数页
                            {
                                #region odd not
                                for (int j = 1; j <= pageCount; ++j)
                                {
                                    if (frmmainInfo.isClose) { break; }
                                    //1、暂停任务
                                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && frmmainInfo.lviewFile.Items.Contains(lv))
                                    {
                                        Application.DoEvents();
                                    }

                                    //2、从列表\队列中删除项后，退出方法
                                    if (!frmmainInfo.lviewFile.Items.Contains(lv))
                                    {
                                        break;
                                    }

                                    // For a one-page document this mode writes nothing: the row
                                    // state is settled at once and the loop ends.
                                    if (pageCount == 1)
                                    {
                                        UpdateLstState(lv, frmmainInfo);
                                        break;
                                    }
                                    // Same loop as the previous mode but with false, so the helper
                                    // is asked for the other group of pages.
                                    splitOutputFile = Fpagenum.analyzeOddEven(j, false);
                                    if (splitOutputFile != string.Empty)
                                    {
                                        outPath = outputPath + splitOutputFile;
                                        PDFSplit_File(splitOutputFile, j, pageCount, dlg, fileType, lv);
                                    }
                                }
                                break;
                                #endregion
                            }
                        case Fconstant.tsplitpagemode.mode_custompage:   //自定义页数
                            #region custom
                            {
                                // Custom mode reuses pageRanges: each ';' entry is normalized
                                // again with strMergeNum before it serves as both the file name
                                // suffix and the page range given to PDFSplit_File.
                                string[] splitPageRanges = pageRanges.Split(';');
                                for (int j = 0; j < splitPageRanges.Length; ++j)
                                {
                                    if (frmmainInfo.isClose) { break; }
                                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && frmmainInfo.lviewFile.Items.Contains(lv))
                                    {
                                        Application.DoEvents();
                                    }

                                    if (!frmmainInfo.lviewFile.Items.Contains(lv))
                                    {
                                        break;
                                    }
                                    splitPageRanges[j] = Fpagenum.strMergeNum(splitPageRanges[j], true);
                                    splitOutputFile = splitPageRanges[j];
                                    outPath = outputPath + splitOutputFile;
                                    PDFSplit_File(splitOutputFile, j + 1, splitPageRanges.Length, dlg, fileType, lv);
                                }
                                break;
                                #endregion
                            }
                        case Fconstant.tsplitpagemode.mode_equity_page: //等于每页数
                            #region equity_page
                            {
                                // Interval from settings; parts start at pages 1, 1+n, 1+2n and so
                                // on, e.g. n = 3 on 8 pages gives starts 1, 4 and 7.
                                int pageInterval = Fconstant.g_splitsettings.split_page_interval;
                                for (int j = 1; j <= pageCount; j += pageInterval)
                                {
                                    if (frmmainInfo.isClose) { break; }
                                    //1、暂停任务
                                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && frmmainInfo.lviewFile.Items.Contains(lv))
                                    {
                                        Application.DoEvents();
                                    }

                                    //2、从列表\队列中删除项后，退出方法
                                    if (!frmmainInfo.lviewFile.Items.Contains(lv))
                                    {
                                        break;
                                    }
                                    splitOutputFile = Fpagenum.analyzeInterval(j, pageCount, pageInterval);
                                    // An empty suffix from analyzeInterval stops splitting and
                                    // settles the row state without writing that part.
                                    if (String.IsNullOrEmpty(splitOutputFile))
                                    {
                                        UpdateLstState(lv, frmmainInfo);
                                        break;
                                    }
                                    outPath = outputPath + splitOutputFile;
                                    PDFSplit_File(splitOutputFile, j, pageCount, dlg, fileType, lv);
                                }
                                break;
                            }
                        #endregion
                    }
                    UpdateProcess(frmmainInfo, lv, 100);
                }

                // Restores outPath so later work on this instance starts from the base value, not
                // from the last part's name.
                outPath = outputPath;
                // Column 3 shows the ranges used, or the localized Whole label when the range
                // string is empty.
                lv.SubItems[3].Text = pageRanges == string.Empty ? wholeText : pageRanges;
            }
            catch
            {
                ((ItemInfomation)lv.Tag).HasError = true;
                UpdateProcess(frmmainInfo, lv, 100);
            }
        }

        #region 具体分割方法
        /// <summary>
        /// Writes one part: the pages named by pageRange are copied from pdf_doc into a new
        /// Document saved at outPath plus ".pdf". splitNo and splitCount only feed the progress
        /// value. The row's FileFullConvertPath is set to that path before any copying.
        /// </summary>
        private void PDFSplit_File(string pageRange, int splitNo, int splitCount, Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            bool Result = false;
            frmMainInfo frmmainInfo = dlg as frmMainInfo; ;

            // Changes the shared outPath; the caller assigns a fresh value before each part, so
            // the extension is appended once per part.
            outPath += ".pdf";
            ((ItemInfomation)lv.Tag).FileFullConvertPath = outPath;

            const int ii = 0;
            int pageCount = pdf_doc.Pages.Count;   //源文件页数
            // iii is the highest page number allowed in this call: the full page count, or 5 when
            // Is_Reg returns false.
            int iii = pageCount;
            //试用版限制，最多只能5页
            if (!new reg().Is_Reg())
            {
                if (pdf_doc.Pages.Count >= 5)
                {
                    iii = 5;
                }
            }

            // GetPage turns the range text into page numbers, with iii as the bound and strappTips
            // passed along; a null or empty result falls back to every page of the document.
            List<int> pageNum = Fpagenum.GetPage(pageRange, iii, strappTips);
            if (pageNum == null || pageNum.Count < 1)
            {
                pageNum = new List<int>();
                for (int i = 1; i <= pageCount; ++i)
                {
                    pageNum.Add(i);
                }
            }

            #region set Color count
            // Count receives the source page count only on the first call; SetCount stops later
            // parts from setting it again.
            if (!SetCount)
            {
                SetCount = true;
                Count = pageCount;
            }
            #endregion

            //建立新的Document
            Document newDoc = new Document();

            // m indexes pageNum from its first entry.
            int m = 0, j = 1;       //文档页数起始指针
            while (m < pageNum.Count)
            {
                // Result turns true once the loop body runs and is set false only by the
                // over-limit case below, which is the only path here that skips saving.
                Result = true;
                if (frmmainInfo.isClose) { break; }
                //1、暂停任务
                while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && frmmainInfo.lviewFile.Items.Contains(lv))
                {
                    Application.DoEvents();
                }

                //2、从列表\队列中删除项后，退出方法
                if (!frmmainInfo.lviewFile.Items.Contains(lv))
                {
                    break;
                }
                int CurrentPageNum = pageNum[m];
                // A requested page above iii ends this part: a warning shows the file name and the
                // limit, with the "60" placeholder in the tips14 text replaced by iii, and nothing
                // is saved.
                if (CurrentPageNum > iii)
                {
                    string strFile = ((ItemInfomation)lv.Tag).FileFullPath;
                    string strFileName = Path.GetFileName(strFile);
                    string strTitle = PDFConvert.bllBase.GetINI.Language_Load(strLan, "folder_Name", "info");
                    string strTip = PDFConvert.bllBase.GetINI.Language_Load(strLan, "folder_Name", "tips14");
                    strTip = PDFConvert.bllBase.GetINI.strReplace(strTip, "60", iii.ToString());
                    MessageBox.Show(strTip + "\r\n" + strFileName, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Result = false;
                    break;
                }
                // Aspose page collections are 1-based, like the numbers in pageNum, so each entry
                // is used directly as the index.
                newDoc.Pages.Add(pdf_doc.Pages[pageNum[m]]);
                m++;
                j++;
            }
            if (Result)
            {
                newDoc.Save(outPath);
            }

            #region 内存清理
            // FreeMemory and then Dispose release the part document whether or not it was saved.
            newDoc.FreeMemory();
            newDoc.Dispose();
            #endregion
            if (ii == 50)
            {
                UpdateProcess(frmmainInfo, lv, splitNo * 49 / splitCount + 50);
            }
            else
            {
                // Maps part splitNo of splitCount onto 5 to 99 with integer division; e.g. part 2
                // of 4 gives 2*94/4+5 = 52, and the last part gives 99.
                UpdateProcess(frmmainInfo, lv, splitNo * 94 / splitCount + 5);
            }
        }
        #endregion
        #endregion

        #region PDFDecode
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="dlg"></param>
        /// <param name="fileType"></param>
        /// <param name="lv"></param>
        private void PDFDecode(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            // Removes encryption from the source with Decrypt and saves the chosen pages as a new
            // document named with the localized "decoded" title under outPath; unlike the split,
            // outPath keeps this new value afterwards.
            frmMainInfo frmmainInfo = dlg as frmMainInfo; ;
            try
            {
                string title = PDFConvert.bllBase.GetINI.Language_Load(strLan, "folder_Name", "decoded");
                outPath = outPath + "\\" + title + ".pdf";
                ((ItemInfomation)lv.Tag).FileFullConvertPath = outPath;
                Document doc = null;
                int ii = 0;
                // doc is pdf_doc itself, so Decrypt and the disposal at the end act on the shared
                // document.
                if (fileType == ".pdf")
                {
                    doc = pdf_doc;
                    ii = 0;
                }

                int pageCount = doc.Pages.Count;
                if (lv.SubItems[2].Text != pageCount.ToString())
                { 
                    lv.SubItems[2].Text = pageCount.ToString();
                }

                int iii = pageCount;

                //试用版限制，最多只能5页
                if (!new reg().Is_Reg())
                {
                    if (doc.Pages.Count >= 5)
                    {
                        iii = 5;
                    }
                }

                // Range text comes from the row's pageRangeSave; with no usable range, pages 1 to
                // iii are taken, so the cap applies to the fallback as well.
                List<int> pageNum = Fpagenum.GetPage(((ItemInfomation)lv.Tag).pageRangeSave, iii, strappTips);
                if (pageNum == null || pageNum.Count < 1)
                {
                    pageNum = new List<int>();
                    for (int i = 1; i <= iii; ++i)
                    {
                        pageNum.Add(i);
                    }
                }

                //去掉加密文档的权限设置
                doc.Decrypt();
                //建立输出文档
                Document newDoc = new Document();

                // j indexes pageNum; k is the 1-based count used for progress.
                int j = 0;
                int k = 1;
                while (j < pageNum.Count)
                {
                    if (frmmainInfo.isClose) { break; }
                    //1、暂停任务
                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && frmmainInfo.lviewFile.Items.Contains(lv))
                    {
                        Application.DoEvents();
                    }

                    //2、从列表\队列中删除项后，退出方法
                    if (!frmmainInfo.lviewFile.Items.Contains(lv))
                    {
                        break;
                    }

                    int CurrentPageNum = pageNum[j];
                    newDoc.Pages.Add(doc.Pages[CurrentPageNum]);
                    if (ii == 50)
                    {
                        UpdateProcess(frmmainInfo, lv, k * 49 / iii + 50);
                    }
                    else
                    {
                        // Progress uses k out of iii; for iii = 5 the values for k = 1 to 5 are
                        // 23, 42, 61, 80 and 99. If the range picks fewer pages than iii, the bar
                        // stays below 99 until the final 100.
                        UpdateProcess(frmmainInfo, lv, k * 94 / iii + 5);
                    }
                    // Fconstant.memoryDispose(this) is called after each copied page and again
                    // after saving.
                    Fconstant.memoryDispose(this);
                    j++;
                    k++;
                }

                #region 保存
                // Saving also happens when the loop ended early through isClose or row removal, so
                // the file then holds only the pages copied so far.
                newDoc.Save(outPath);
                newDoc.FreeMemory();
                newDoc.Dispose();
                #endregion

                #region 内存清理
                Fconstant.memoryDispose(this);
                doc.FreeMemory();
                doc.Dispose();
                // 100 is reported last, after the source is released, and this settles the row
                // through UpdateLstState.
                UpdateProcess(frmmainInfo, lv, 100);
                #endregion
            }
            catch
            {
                ((ItemInfomation)lv.Tag).HasError = true;
                UpdateProcess(frmmainInfo, lv, 100);
            }
        }
        #endregion

        #region PDFCompress
        /// <summary>
        /// 压缩
        /// </summary>
        private void PDFCompress(Form dlg = null, string fileType = null, ListViewItem lv = null)
        {
            // Copies the chosen pages of pdf_doc into a new document, runs Aspose resource
            // optimization on it and saves it with the localized "compressed" title under outPath,
            // which keeps that value afterwards.
            frmMainInfo frmmainInfo = dlg as frmMainInfo; ;
            try
            {
                string title = PDFConvert.bllBase.GetINI.Language_Load(strLan, "folder_Name", "compressed");
                outPath = outPath + "\\" + title + ".pdf";
                ((ItemInfomation)lv.Tag).FileFullConvertPath = outPath;
                Document doc = null;
                int ii = 0;
                if (fileType == ".pdf")
                {
                    doc = pdf_doc;
                    ii = 0;
                }

                Document newDoc = new Document();

                int pageCount = doc.Pages.Count;
                if (lv.SubItems[2].Text != pageCount.ToString())
                {
                    lv.SubItems[2].Text = pageCount.ToString();
                }

                int iii = pageCount;

                #region 试用版限制，最多只能5页
                if (new reg().Is_Reg() == false)
                {
                    if (doc.Pages.Count >= 5)
                    {
                        iii = 5;
                    }
                }
                #endregion

                // Pages are resolved against the trial-capped count iii; the loop below takes at
                // most iii entries.
                List<int> pageNum = Fpagenum.GetPage(((ItemInfomation)lv.Tag).pageRangeSave, iii, strappTips);
                if (pageNum == null || pageNum.Count < 1)
                {
                    pageNum = new List<int>();
                    // The fallback lists every page; e.g. with 12 pages and Is_Reg false it holds
                    // 12 entries, but only the first 5 are copied.
                    for (int k = 1; k <= pageCount; ++k)
                    {
                        pageNum.Add(k);
                    }
                }

                // Decrypt runs on the shared source before any page is copied, as in PDFDecode.
                doc.Decrypt();
                int i = 0;

                // The loop counts i up to iii rather than up to pageNum.Count.
                while (i < iii)
                {
                    if (frmmainInfo.isClose) { break; }
                    //1、暂停任务
                    while (((ItemInfomation)lv.Tag).Status == StatusType.Pause && frmmainInfo.lviewFile.Items.Contains(lv))
                    {
                        Application.DoEvents();
                    }

                    //2、从列表\队列中删除项后，退出方法
                    if (!frmmainInfo.lviewFile.Items.Contains(lv))
                    {
                        break;
                    }

                    try
                    {
                        int CurrentPageNum = pageNum[i];
                        newDoc.Pages.Add(doc.Pages[CurrentPageNum]);
                    }
                    catch
                    {
                        // A failing lookup or page add skips only that entry: i still advances and
                        // no progress is reported for it.
                        i++;
                        continue;
                    }

                    if (ii == 50)
                    {
                        UpdateProcess(frmmainInfo, lv, (i + 1) * 49 / iii + 50);
                    }
                    else
                    {
                        // Integer progress from 5 to 99, like its siblings. The final 100 is
                        // reported after saving.
                        UpdateProcess(frmmainInfo, lv, (i + 1) * 94 / iii + 5);
                    }

                    Fconstant.memoryDispose(this);
                    i++;
                }

                #region 保存
                // The options change newDoc in place before saving.
                Document.OptimizationOptions optimizeOptions = new Document.OptimizationOptions();
                // Identical streams are linked and unused objects and streams are removed; page
                // content may be reused, and fonts stay embedded because UnembedFonts is false.
                optimizeOptions.LinkDuplcateStreams = true;
                optimizeOptions.RemoveUnusedObjects = true;
                optimizeOptions.RemoveUnusedStreams = true;
                optimizeOptions.AllowReusePageContent = true;
                optimizeOptions.UnembedFonts = false;
                optimizeOptions.CompressImages = true;
                // With CompressImages on, ImageQuality 30 sets how strongly images are
                // recompressed.
                optimizeOptions.ImageQuality = 30;
                newDoc.OptimizeResources(optimizeOptions);
                newDoc.Save(outPath);
                newDoc.FreeMemory();
                newDoc.Dispose();
                #endregion

                #region 内存清理
                Fconstant.memoryDispose(this);
                // pdf_doc is only freed here; unlike PDFDecode it is not disposed.
                doc.FreeMemory();
                UpdateProcess(frmmainInfo, lv, 100);
                #endregion
            }
            catch
            {
                ((ItemInfomation)lv.Tag).HasError = true;
                UpdateProcess(frmmainInfo, lv, 100);
            }
        }
        #endregion
        /// <summary>
        /// Settles a row: Done when HasError is false, otherwise Error, then removes its
        /// FileFullPath key from diclst. When the list reports all rows finished and fileQueue is
        /// empty, the clear-list picture and label are enabled and the list is repainted.
        /// </summary>
        public void UpdateLstState(ListViewItem lv, frmMainInfo mainInfo)
        {
            if (!((ItemInfomation)lv.Tag).HasError)
            {
                ((ItemInfomation)lv.Tag).Status = StatusType.Done;
            }
            else
            {
                ((ItemInfomation)lv.Tag).Status = StatusType.Error;
            }

            mainInfo.diclst.Remove(((ItemInfomation)lv.Tag).FileFullPath);
            //检测最后一个文件是否运行完毕
            if (mainInfo.lviewFile.IsAllFinished&& mainInfo.fileQueue.Count == 0)
            {
                mainInfo.picClearList.Enabled = true;
                mainInfo.lblClearListTxt.Enabled = true;
                mainInfo.lviewFile.Invalidate();
            }
        }

        /// <summary>
        /// Sends the row index and percent to the form inside a TempClass; a value of exactly 100
        /// also settles the row, so any path that reports 100 leaves the row Done or Error.
        /// </summary>
        public void UpdateProcess(frmMainInfo frmmainInfo, ListViewItem lvItem, int intProcess)
        {
            frmmainInfo.UpdateProcess(new TempClass(lvItem.Index, intProcess));
            //修改最后一个文件的状态
            if (intProcess == 100)
            {
                //检测最后一个文件是否运行完毕
                UpdateLstState(lvItem, frmmainInfo);
            }
        }

        #region native library
        /// <summary>
        /// instance holds the handle returned by LoadLibrary; a zero handle only writes a console
        /// message and does not throw.
        /// </summary>
        public static void LoadLib(string dllPath)
        {
            instance = LoadLibrary(dllPath);
            if (instance == IntPtr.Zero)
            {
                Console.WriteLine("Error: Dll is missing...");
            }
        }

        /// <summary>
        /// Looks up functionName in the library held by instance and wraps it as a delegate of type
        /// t; a missing export returns null, which callers must check before invoking.
        /// </summary>
        private static Delegate GetAddress(string functionName, Type t)
        {
            IntPtr ptr = GetProcAddress(instance, functionName);
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            return Marshal.GetDelegateForFunctionPointer(ptr, t);
        }
        //释放函数库
        public static void FreeLib()
        {
            // Releases the library handle in instance; the field itself is not cleared.
            FreeLibrary(instance);
        }
        #endregion
        #region exe 接口定义
        public delegate void save_progress(int cur, int i);
        #endregion
        #region DL接口定义
        /// <summary>
        /// The three strings are marshalled as ANSI C strings (LPStr), and the native function
        /// returns an int.
        /// </summary>
        public delegate int DlTestMethod(
            [MarshalAs(UnmanagedType.LPStr)]string pdfPath,
            [MarshalAs(UnmanagedType.LPStr)]string wordPath,
            [MarshalAs(UnmanagedType.LPStr)]String fileEXt);
        #endregion

        #region 析构
        /// <summary>
        /// The finalizer passes false, so it only sets the disposed flag and touches no Aspose
        /// document or stream.
        /// </summary>
        ~Convert()
        {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                try
                {
                    // Only an explicit Dispose call releases the documents and the stream; the
                    // null-conditional calls skip members that were never loaded.
                    if (disposing)
                    {
                        pdf_doc?.Dispose();
                        excel_doc?.Dispose();
                        ppt_doc?.Dispose();
                        fileStream?.Dispose();
                    }
                }
                finally
                {
                }
            }
            // Set after the check, so a second Dispose call does nothing.
            this.disposed = true;
        }
        public void Dispose()
        {
            // GC.SuppressFinalize after disposing keeps the finalizer from running for this
            // object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
