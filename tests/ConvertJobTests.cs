/*
 * Runs each conversion job end to end through the main window, as an unregistered user would. Each
 * test builds its inputs with Support in a fresh folder and opens a frmMainInfo for one format and
 * those files. It then sets controls on the window, calls ConvertList, and reads back both the
 * written files and the Status of each list item. Because of the trial limit, the seven-page
 * inputs are expected to yield at most pages 1 to 5. Dialogs go through a Support.Answering
 * callback, which returns true once it has handled a dialog and false otherwise.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PDFConvert.bllConvert;
using PDFConvert.WinForm;
using PDFConvert.WinForm.Ucontrol;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PDFConvert.Tests
{
    /// <summary>
    /// Each conversion job run from the main window through Convert, unregistered (trial: the
    /// first 5 pages).
    /// </summary>
    public class ConvertJobTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test case, so each case writes into its own
        /// folder and never sees another case's outputs.
        /// </summary>
        readonly string folder = Support.NewFolder();

        [Theory]
        [InlineData(Fconstant.FORMAT.PDF_WORD, false, "", 1)]
        [InlineData(Fconstant.FORMAT.PDF_WORD, true, "", 1)]
        [InlineData(Fconstant.FORMAT.PDF_WORD, false, "3-7", 3)]
        [InlineData(Fconstant.FORMAT.PDF_HTML, false, "", 1)]
        public void ATrialKeepsNoPagePastTheFifth(Fconstant.FORMAT format, bool nativeConverter, string range, int firstPage)
        {
            frmMainInfo main = Support.Window(format, folder, Support.MakePdf(folder, "seven.pdf", 7));
            main.rbtnEngine.Checked = nativeConverter;
            main.SetPageRange(main.lviewFile.Items[0], range);

            main.ConvertList();

            // HTML output is gathered from every .html file under seven_files, while the Word rows
            // read the text of seven.docx.
            string text = format == Fconstant.FORMAT.PDF_HTML
                ? string.Concat(Directory.GetFiles(Path.Combine(folder, "seven_files"), "*.html").Select(File.ReadAllText))
                : Support.DocxText(Path.Combine(folder, "seven.docx"));
            for (int n = 1; n <= 7; n++)
            {
                // Page n must appear exactly when firstPage <= n <= 5. With firstPage 3, pages 3
                // to 5 are expected, and pages 1, 2, 6 and 7 must be missing.
                Assert.Equal(n >= firstPage && n <= 5, text.Contains("Page " + n + " marker"));
            }
            Assert.Equal(StatusType.Done, Support.Item(main, 0).Status);
        }

        [Fact]
        public void PdfToWordWritesTheDocFormatWhenChosen()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_WORD, folder, Support.MakePdf(folder, "three.pdf", 3));
            // This radio button switches the Word output from .docx to .doc, which is the file
            // read below.
            main.rbtnDoc.Checked = true;

            main.ConvertList();

            Assert.Contains("Page 3 marker", File.ReadAllText(Path.Combine(folder, "three.doc")));
        }

        [Fact]
        public void AWordOutputThatCannotBeSavedFailsTheItem()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_WORD, folder, Support.MakePdf(folder, "three.pdf", 3));

            // The output is open elsewhere, as in Word.
            using (File.Open(Path.Combine(folder, "three.docx"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                main.ConvertList();
            }

            Assert.Equal(StatusType.Error, Support.Item(main, 0).Status);
        }

        [Fact]
        public void PdfToExcelPutsEachPageOnASheet()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_EXCEL, folder, Support.MakePdf(folder, "three.pdf", 3));

            main.ConvertList();

            // Pages 1 and 3 are both looked for in one three.xls, so every page has to land in
            // that single file.
            string text = Support.ExcelText(Path.Combine(folder, "three.xls"));
            Assert.Contains("Page 1 marker", text);
            Assert.Contains("Page 3 marker", text);
        }

        [Fact]
        public void PdfToHtmlWritesAPageFileEach()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_HTML, folder, Support.MakePdf(folder, "three.pdf", 3));

            main.ConvertList();

            Assert.True(File.Exists(Path.Combine(folder, "three.html")));
            string pages = string.Concat(Directory.GetFiles(Path.Combine(folder, "three_files"), "*.html").Select(File.ReadAllText));
            Assert.Contains("Page 2 marker", pages);
            Assert.Contains("Page 3 marker", pages);
            Assert.Equal(StatusType.Done, Support.Item(main, 0).Status);
        }

        [Fact]
        public void PdfToTxtKeepsTheNamedPagesWithinTheCount()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_TXT, folder, Support.MakePdf(folder, "seven.pdf", 7));
            // The range names page 9, which is past the seven pages, and page 2. Only page 2's
            // text is expected, and the range column must then show the pages sorted and without
            // spaces, as "2,9".
            main.SetPageRange(main.lviewFile.Items[0], "9, 2");

            main.ConvertList();

            string text = File.ReadAllText(Path.Combine(folder, "seven.txt"));
            Assert.Contains("Page 2 marker", text);
            Assert.DoesNotContain("Page 1 marker", text);
            Assert.Equal("2,9", main.lviewFile.Items[0].SubItems[3].Text);
        }

        [Fact]
        public void ARemovedItemStopsItsPausedConversion()
        {
            string pdf = Support.MakePdf(folder, "seven.pdf", 7);
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_TXT, folder, pdf);
            ListViewItem item = main.lviewFile.Items[0];
            ((ItemInfomation)item.Tag).Status = StatusType.Pause;
            // A Windows Forms timer ticks through the message queue of this same thread. The
            // removal can therefore only run while the paused SaveConvert, called synchronously
            // below, is pumping messages.
            Timer remove = new Timer { Interval = 300 };
            remove.Tick += (sender, e) => { remove.Stop(); main.lviewFile.Items.Remove(item); };
            remove.Start();

            // SaveConvert is called directly with the source extension and the list item, so no
            // other items or settings from ConvertList take part.
            new Convert(pdf, Path.Combine(folder, "seven"), Fconstant.FORMAT.PDF_TXT, main).SaveConvert(main, ".pdf", item);

            // The output file exists but is empty: the removal stopped the job before any page
            // text was written.
            Assert.Equal("", File.ReadAllText(Path.Combine(folder, "seven.txt")));
            Assert.Empty(main.lviewFile.Items);
        }

        [Fact]
        public void ImagesBecomeOnePdfEach()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.IMG_PDF, folder,
                Support.MakeImage(folder, "red.png", System.Drawing.Color.Red), Support.MakeImage(folder, "blue.png", System.Drawing.Color.Blue));

            main.ConvertList();

            // Without merging, each image becomes its own one-page PDF named after it.
            Assert.Equal(1, Support.PdfPages(Path.Combine(folder, "red.pdf")));
            Assert.Equal(1, Support.PdfPages(Path.Combine(folder, "blue.pdf")));
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void MergedImagesCarryTheWatermark(int mode)
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.IMG_PDF, folder,
                Support.MakeImage(folder, "red.png", System.Drawing.Color.Red), Support.MakeImage(folder, "blue.png", System.Drawing.Color.Blue));
            // Merging is turned on, and the watermark mode picks what txtWater holds: mode 1 uses
            // the text "Draft stamp", and mode 2 uses the path of a green stamp image.
            main.rbtnMergeY.Checked = true;
            main.cboWater.SelectedIndex = mode;
            main.txtWater.Text = mode == 1 ? "Draft stamp" : Support.MakeImage(Support.NewFolder(), "stamp.png", System.Drawing.Color.Green);

            main.ConvertList();

            // Single also checks that merging wrote no per-image PDFs next to the merged one.
            string merged = Directory.GetFiles(folder, "*.pdf").Single();
            // One page per source image, so the two images give two pages.
            Assert.Equal(2, Support.PdfPages(merged));
            if (mode == 1)
            {
                Assert.Contains("Draft stamp", Support.PdfText(merged));
            }
            else
            {
                using (var doc = UglyToad.PdfPig.PdfDocument.Open(merged))
                {
                    // Each page must hold two images, the source picture and the stamp.
                    Assert.All(doc.GetPages(), page => Assert.Equal(2, page.GetImages().Count()));
                }
            }
            Assert.All(main.lviewFile.Items.Cast<ListViewItem>(), item => Assert.Equal(StatusType.Done, ((ItemInfomation)item.Tag).Status));
        }

        [Fact]
        public void OfficeFilesConvertThroughPdf()
        {
            // The second paragraph mixes Chinese characters into the text, which the .xls check
            // below looks for unchanged.
            string docx = Support.MakeDocx(folder, "letter.docx", "Dear reader", "Second paragraph, 第二段 end");
            string xlsx = Support.MakeXlsx(folder, "book.xlsx", "First sheet", "Second sheet");

            // Four windows each convert one office file to a different target, and all the outputs
            // are checked afterwards in the same folder.
            Support.Window(Fconstant.FORMAT.PDF_TXT, folder, docx).ConvertList();
            Support.Window(Fconstant.FORMAT.PDF_HTML, folder, docx).ConvertList();
            Support.Window(Fconstant.FORMAT.PDF_WORD, folder, xlsx).ConvertList();
            Support.Window(Fconstant.FORMAT.PDF_EXCEL, folder, docx).ConvertList();

            Assert.Contains("Second paragraph", File.ReadAllText(Path.Combine(folder, "letter.txt")));
            Assert.Contains("Dear reader", string.Concat(Directory.GetFiles(Path.Combine(folder, "letter_files")).Select(File.ReadAllText)));
            Assert.Contains("Second sheet", Support.DocxText(Path.Combine(folder, "book.docx")));
            // The whole paragraph, Chinese characters included, must survive into the spreadsheet
            // cell text.
            Assert.Contains("Second paragraph, 第二段 end", Support.ExcelText(Path.Combine(folder, "letter.xls")));
        }

        [Theory]
        [InlineData(Fconstant.FORMAT.DOCX_RE_FDFX, ".docx")]
        [InlineData(Fconstant.FORMAT.XLSX_RE_FDFX, ".xlsx")]
        [InlineData(Fconstant.FORMAT.PPTX_RE_FDFX, ".pptx")]
        [InlineData(Fconstant.FORMAT.HTML_RE_FDFX, ".html")]
        [InlineData(Fconstant.FORMAT.TXT_RE_FDFX, ".txt")]
        public void EbookFormatsWriteTheirExtension(Fconstant.FORMAT format, string extension)
        {
            frmMainInfo main = Support.Window(format, folder, Support.MakePdf(folder, "seven.pdf", 7));

            main.ConvertList();

            string output = Path.Combine(folder, "seven" + extension);
            // The item must record the written path with the extension that belongs to its format.
            Assert.Equal(output, Support.Item(main, 0).FileFullConvertPath);
            Assert.True(File.Exists(output));
            if (extension == ".txt")
            {
                // Only the text output is checked for the trial cut: page 5 is kept and page 6 is
                // dropped.
                Assert.Contains("Page 5 marker", File.ReadAllText(output));
                Assert.DoesNotContain("Page 6 marker", File.ReadAllText(output));
            }
        }

        [Fact]
        public void PowerPointFilesConvertToText()
        {
            Support.Window(Fconstant.FORMAT.PPTX_RE_FDFX, folder, Support.MakePdf(folder, "slides.pdf", 2)).ConvertList();
            // With slides.pdf deleted, the text in slides.txt can only have come through
            // slides.pptx.
            File.Delete(Path.Combine(folder, "slides.pdf"));

            Support.Window(Fconstant.FORMAT.PDF_TXT, folder, Path.Combine(folder, "slides.pptx")).ConvertList();

            Assert.Contains("Page 2 marker", File.ReadAllText(Path.Combine(folder, "slides.txt")));
        }

        [Theory]
        [InlineData("letter.doc", "Second paragraph, 第二段")]
        [InlineData("slides.ppt", "Page 2 marker")]
        public void BinaryWordAndPowerPointFilesConvertToText(string name, string text)
        {
            // These inputs ship in the data folder next to the test binaries rather than being
            // built by Support.
            string input = Path.Combine(Application.StartupPath, "data", name);

            // A file the library cannot read ends in the password prompt, which is closed.
            Assert.Empty(Support.Answering(dialog => false, Support.Window(Fconstant.FORMAT.PDF_TXT, folder, input).ConvertList));

            Assert.Contains(text, File.ReadAllText(Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + ".txt")));
        }

        [Theory]
        [InlineData(Fconstant.tsplitpagemode.mode_each, "", "1 2 3 4 5")]
        [InlineData(Fconstant.tsplitpagemode.mode_odd, "", "1 3 5")]
        [InlineData(Fconstant.tsplitpagemode.mode_odd_not, "", "2 4")]
        [InlineData(Fconstant.tsplitpagemode.mode_equity_page, "", "1-2 3-4 5")]
        [InlineData(Fconstant.tsplitpagemode.mode_custompage, "4;1-2", "1-2 4")]
        public void SplittingWritesAFilePerPiece(Fconstant.tsplitpagemode mode, string range, string pieces)
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_SPLIT, Path.Combine(folder, "out"), Support.MakePdf(folder, "seven.pdf", 7));
            main.cboSplitMode.SelectedIndex = (int)mode;
            main.nudInterval.Value = 2;
            main.SetPageRange(main.lviewFile.Items[0], range);

            main.ConvertList();

            string[] names = pieces.Split(' ');
            // The output folder must hold exactly one file per piece, named with the source name
            // followed by the piece, as in seven1-2.pdf.
            Assert.Equal(names.Select(n => "seven" + n + ".pdf").OrderBy(n => n), Directory.GetFiles(Path.Combine(folder, "out")).Select(Path.GetFileName).OrderBy(n => n));
            string last = Path.Combine(folder, "out", "seven" + names.Last() + ".pdf");
            // The last piece must hold its own last page. For "1-2 3-4 5", seven5.pdf must contain
            // "Page 5 marker".
            Assert.Contains("Page " + names.Last().Split('-').Last() + " marker", Support.PdfText(last));
        }

        [Fact]
        public void MergingJoinsTheListedFiles()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_MERGE, Path.Combine(folder, "out"), Support.MakePdf(folder, "a.pdf", 2), Support.MakePdf(folder, "b.pdf", 3));

            main.ConvertList();

            string merged = Directory.GetFiles(Path.Combine(folder, "out")).Single();
            Assert.EndsWith("_a_b.pdf", merged);
            // Two pages from a.pdf plus three from b.pdf give five.
            Assert.Equal(5, Support.PdfPages(merged));
        }

        [Fact]
        public void AMergeLeavesOutACancelledFileAndFailsWhenItCannotBeSaved()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_MERGE, Path.Combine(folder, "out"),
                Support.MakePdf(folder, "a.pdf", 2), Support.MakePdf(folder, "secret.pdf", 2, userPassword: "right"), Support.MakePdf(folder, "b.pdf", 3));

            // Closing the password prompt for secret.pdf leaves it out of the merge. The merge
            // keeps only a.pdf and b.pdf, five pages, and marks the second item as failed.
            Support.Answering(dialog => false, main.ConvertList);

            Assert.Equal(5, Support.PdfPages(Directory.GetFiles(Path.Combine(folder, "out")).Single()));
            Assert.Equal(StatusType.Error, Support.Item(main, 1).Status);

            // A folder already holds the merged file's name.
            Directory.CreateDirectory(Path.Combine(folder, "blocked", "merged_a_b.pdf"));
            main = Support.Window(Fconstant.FORMAT.PDF_MERGE, Path.Combine(folder, "blocked"), Support.MakePdf(folder, "a.pdf", 2), Support.MakePdf(folder, "b.pdf", 3));

            // A folder already takes the output name, so saving the merge fails and the first item
            // is marked Error.
            main.ConvertList();

            Assert.Equal(StatusType.Error, Support.Item(main, 0).Status);
        }

        [Fact]
        public void CompressingKeepsTheTrialPages()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_COMPRESS, folder, Support.MakePdf(folder, "seven.pdf", 7));

            main.ConvertList();

            // Compression writes compressed.pdf into a folder named after the source, keeping only
            // the five trial pages of seven.
            Assert.Equal(5, Support.PdfPages(Path.Combine(folder, "seven", "compressed.pdf")));
        }

        [Fact]
        public void UnlockingRemovesTheRestrictions()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_UNSIGN, folder, Support.MakePdf(folder, "locked.pdf", 2, ownerPassword: "owner"));

            main.ConvertList();

            string decoded = Path.Combine(folder, "locked", "decoded.pdf");
            // The decoded file must have no /Encrypt entry and must still carry page 2's text.
            Assert.DoesNotContain("/Encrypt", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(decoded)));
            Assert.Contains("Page 2 marker", Support.PdfText(decoded));
        }

        [Fact]
        public void ExtractedImagesLandInTheImagesFolder()
        {
            // Page 2 holds a JPEG stored behind a second filter, [/ASCII85Decode /DCTDecode].
            string pdf = Support.MakePdf(folder, "picture.pdf", 2, picture: true);
            // A JPEG is drawn onto the second page, index 1, so that each page holds one picture.
            PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Modify);
            using (XGraphics g = XGraphics.FromPdfPage(doc.Pages[1]))
            {
                g.DrawImage(XImage.FromFile(Support.MakeImage(folder, "photo.jpg", System.Drawing.Color.Blue)), 72, 200, 100, 100);
            }
            // Single fails the test unless exactly one object has the plain name /DCTDecode as its
            // filter, namely the JPEG just drawn.
            PdfDictionary jpeg = doc.Internals.GetAllObjects().OfType<PdfDictionary>().Single(d => d.Elements.GetName("/Filter") == "/DCTDecode");
            // The filter array lists the decoders in the order a reader applies them, ASCII85
            // first and then DCT, which matches the re-encoding just done.
            jpeg.Stream.Value = new PdfSharp.Pdf.Filters.Ascii85Decode().Encode(jpeg.Stream.Value);
            jpeg.Elements["/Filter"] = new PdfArray(doc, new PdfName("/ASCII85Decode"), new PdfName("/DCTDecode"));
            doc.Save(pdf);
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_EXTRACT_IMAGE, folder, pdf);

            main.ConvertList();

            // Extracted images are named by source name and page number, and exactly one is
            // expected for each page.
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "picture_images"), "picture_1_*.jpg"));
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "picture_images"), "picture_2_*.jpg"));
            Assert.Equal(StatusType.Done, Support.Item(main, 0).Status);
        }

        [Fact]
        public void AWrongPasswordIsAskedAgain()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_TXT, folder, Support.MakePdf(folder, "secret.pdf", 2, userPassword: "right"));
            string[] passwords = { "wrong", "right" };
            int asked = 0;

            var dialogs = Support.Answering(dialog =>
            {
                // Any dialog other than the password prompt is refused with false.
                if (!(dialog is frmPasswordDlg))
                    return false;
                // The passwords are given in order, first "wrong" and then "right". Confirm is
                // reached by invoking the dialog's click handler by name.
                Support.Field<TextBox>(dialog, "txtPassword").Text = passwords[asked++];
                Support.Click(dialog, "lblConfirm_MouseClick");
                return true;
            }, main.ConvertList);

            // Two prompts show that the wrong password was asked again and not given up on.
            Assert.Equal(2, asked);
            Assert.Contains("Page 2 marker", File.ReadAllText(Path.Combine(folder, "secret.txt")));
            // Three dialogs appear: the two password prompts and one more, which the callback
            // refused.
            Assert.Equal(3, dialogs.Count);
        }

        [Fact]
        public void CancellingThePasswordSkipsTheFile()
        {
            frmMainInfo main = Support.Window(Fconstant.FORMAT.PDF_TXT, folder, Support.MakePdf(folder, "secret.pdf", 2, userPassword: "right"));

            Support.Answering(dialog => false, main.ConvertList);

            // A closed prompt writes no output and marks the item as failed.
            Assert.False(File.Exists(Path.Combine(folder, "secret.txt")));
            Assert.Equal(StatusType.Error, Support.Item(main, 0).Status);
        }

        [Fact]
        public void WordToPdfCarriesTheTextWatermark()
        {
            string docx = Support.MakeDocx(folder, "letter.docx", "Dear reader");
            frmMainInfo main = Support.Window(Fconstant.FORMAT.TO_PDF, folder, docx);
            // The watermark settings are global static state, set here before the conversion reads
            // them.
            Fconstant.g_WaterSettings.int_mode = 1;
            Fconstant.g_WaterSettings.textStamp = "Confidential";
            string output = Path.Combine(folder, "letter.pdf");
            Convert convert = new Convert(docx, output, Fconstant.FORMAT.TO_PDF, main);
            try
            {
                // DocToPDF is not public, so it is reached through reflection, with the arguments
                // given as they stand.
                typeof(Convert).GetMethod("DocToPDF", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(convert, new object[] { main, main.lviewFile.Items[0], "", 5, 100 });
            }
            finally
            {
                // int_mode is reset so that later tests run without a watermark; textStamp keeps
                // its value.
                Fconstant.g_WaterSettings.int_mode = 0;
            }

            Assert.Contains("Confidential", Support.PdfText(output));
            Assert.Contains("Dear reader", Support.PdfText(output));
        }
    }
}
