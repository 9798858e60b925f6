/*
 * Builds test inputs (PDFs, images, Word and Excel files) in fresh temporary folders, reads
 * results back as plain text or page counts, and drives the main window the way a user would. The
 * static constructor sets the language and runs the library's first text before any helper is
 * used. Window, Item, Click and Field reach the form's list, private handlers and private fields,
 * and Answering wraps any step that opens modal dialogs so the test does not block. StartServer
 * launches a Python script from stubs/ and hands back its Process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using PDFConvert.bllConvert;
using PDFConvert.WinForm;
using PDFConvert.WinForm.Ucontrol;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace PDFConvert.Tests
{
    /// <summary>
    /// Inputs the tests make, outputs they read back, and the main window driven as a user does.
    /// </summary>
    static class Support
    {
        static Support()
        {
            // A static constructor runs before the first use of any member, so every window built
            // by Window sees this language.
            Program.iniLanguage = "en-us";
            // The library sets PDFsharp's fonts on its first text, which the inputs here also use.
            new Aspose.Pdf.Document().Pages.Add().AddStamp(new Aspose.Pdf.TextStamp("fonts"));
        }

        /// <summary>
        /// The repository's stubs/ folder, seen from the output folder the tests run in.
        /// </summary>
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(Application.StartupPath, "..", "..", "..", "..", "stubs"));

        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call gets its own folder
            // under one shared parent, and nothing here deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "pdfconvert-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A PDF whose page n holds the text "Page n marker", optionally with a picture on page 1
        /// or protected by passwords.
        /// </summary>
        public static string MakePdf(string folder, string name, int pages, bool picture = false, string userPassword = null, string ownerPassword = null)
        {
            string path = Path.Combine(folder, name);
            PdfDocument doc = new PdfDocument();
            // A page count of zero or less leaves the document with no pages.
            for (int n = 1; n <= pages; n++)
            {
                PdfPage page = doc.AddPage();
                using (XGraphics g = XGraphics.FromPdfPage(page))
                {
                    // The marker is drawn 72 points from the left and 100 points from the top, in
                    // 14-point DejaVu Sans.
                    g.DrawString("Page " + n + " marker", new XFont("DejaVu Sans", 14), XBrushes.Black, 72, 100);
                    if (picture && n == 1)
                    {
                        // The picture is written as picture.png into the same folder, replacing
                        // any earlier one, then drawn as a 100 by 100 point square below the
                        // marker.
                        g.DrawImage(XImage.FromFile(MakeImage(folder, "picture.png", System.Drawing.Color.Red)), 72, 200, 100, 100);
                    }
                }
            }
            // Only passwords that are given are set; a null leaves that setting untouched.
            if (userPassword != null)
            {
                doc.SecuritySettings.UserPassword = userPassword;
            }
            if (ownerPassword != null)
            {
                doc.SecuritySettings.OwnerPassword = ownerPassword;
            }
            doc.Save(path);
            return path;
        }

        public static string MakeImage(string folder, string name, System.Drawing.Color color)
        {
            string path = Path.Combine(folder, name);
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(60, 40))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    g.Clear(color);
                }
                // Only names ending in ".jpg" (case-sensitive) are saved as JPEG; "photo.jpeg" or
                // "a.JPG" come out as PNG data. The bitmap is 60 by 40 pixels in one flat colour.
                bitmap.Save(path, name.EndsWith(".jpg") ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        public static string MakeDocx(string folder, string name, params string[] paragraphs)
        {
            string path = Path.Combine(folder, name);
            using (WordprocessingDocument doc = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                // Each string becomes one paragraph holding one run; no strings gives an empty
                // body.
                var body = new DocumentFormat.OpenXml.Wordprocessing.Body(paragraphs.Select(text =>
                    new DocumentFormat.OpenXml.Wordprocessing.Paragraph(new DocumentFormat.OpenXml.Wordprocessing.Run(new DocumentFormat.OpenXml.Wordprocessing.Text(text)))));
                // Disposing the package at the end of the using block writes it to path before the
                // path is returned.
                doc.AddMainDocumentPart().Document = new DocumentFormat.OpenXml.Wordprocessing.Document(body);
            }
            return path;
        }

        public static string MakeXlsx(string folder, string name, params string[] sheets)
        {
            string path = Path.Combine(folder, name);
            NPOI.XSSF.UserModel.XSSFWorkbook book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            foreach (string text in sheets)
            {
                // Each text makes a sheet named with its spaces removed and holds the full text in
                // cell A1, e.g. "Sheet one" gives sheet "Sheetone" with "Sheet one" in A1.
                book.CreateSheet(text.Replace(" ", "")).CreateRow(0).CreateCell(0).SetCellValue(text);
            }
            using (FileStream fs = File.Create(path))
            {
                book.Write(fs);
            }
            return path;
        }

        public static string PdfText(string path)
        {
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(path))
            {
                // Page texts are joined with a newline, so a test can look for "Page n marker"
                // anywhere in the result.
                return string.Join("\n", doc.GetPages().Select(p => p.Text));
            }
        }

        public static int PdfPages(string path)
        {
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(path))
            {
                return doc.NumberOfPages;
            }
        }

        public static string DocxText(string path)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Open(path, false))
            {
                // InnerText concatenates all paragraphs with no separator, so paragraphs "a" and
                // "b" read back as "ab".
                return doc.MainDocumentPart.Document.Body.InnerText;
            }
        }

        public static string ExcelText(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                NPOI.SS.UserModel.IWorkbook book = NPOI.SS.UserModel.WorkbookFactory.Create(fs);
                // WorkbookFactory picks the format from the stream, so this reads both .xls and
                // .xlsx; every cell of every row of every sheet becomes one line, in sheet, row
                // and cell order.
                return string.Join("\n", Enumerable.Range(0, book.NumberOfSheets).SelectMany(i => book.GetSheetAt(i).Cast<NPOI.SS.UserModel.IRow>())
                    .SelectMany(row => row.Cells).Select(cell => cell.ToString()));
            }
        }

        /// <summary>
        /// The main window with format selected, the files listed and the output folder set.
        /// </summary>
        public static frmMainInfo Window(Fconstant.FORMAT format, string outFolder, params string[] files)
        {
            frmMainInfo main = new frmMainInfo();
            main.SelectFormat(format);
            main.AddFiles(files);
            // The output folder is typed straight into the text box rather than chosen through a
            // dialog.
            main.txtOutPath.Text = outFolder;
            return main;
        }

        public static ItemInfomation Item(frmMainInfo main, int index)
        {
            // Each list row's Tag carries its ItemInfomation, and index follows the order in which
            // the rows appear.
            return (ItemInfomation)main.lviewFile.Items[index].Tag;
        }

        /// <summary>
        /// Answers the modal dialogs that open while action runs (the password prompt Convert opens
        /// itself, message boxes) with answer; a dialog that answer leaves open is closed. Returns
        /// the dialogs' type names in order.
        /// </summary>
        public static List<string> Answering(Func<Form, bool> answer, Action action)
        {
            List<string> seen = new List<string>();
            // A Windows Forms timer ticks through the UI thread's message loop, so it fires only
            // while action pumps messages, as a modal ShowDialog does.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The last open form that is both visible and modal is taken as the dialog now
                // waiting.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (dialog != null)
                {
                    // Stopping the timer while answer runs keeps a tick from re-entering if answer
                    // itself pumps messages.
                    timer.Stop();
                    seen.Add(dialog.GetType().Name);
                    if (!answer(dialog))
                    {
                        // Closing the dialog ends its ShowDialog, so action can go on.
                        dialog.Close();
                    }
                    timer.Start();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // The timer is disposed even if action throws; in that case the list of seen
                // dialogs is not returned.
                timer.Dispose();
            }
            return seen;
        }

        /// <summary>
        /// Runs a private handler of a form as the user's click does.
        /// </summary>
        public static void Click(object form, string handler)
        {
            var method = form.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // The handler is assumed to take two parameters; if the second is MouseEventArgs it
            // gets one left click at (0,0), otherwise EventArgs.Empty, and the form itself is
            // always the sender.
            bool mouse = method.GetParameters()[1].ParameterType == typeof(MouseEventArgs);
            method.Invoke(form, new object[] { form, mouse ? new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) : EventArgs.Empty });
        }

        public static T Field<T>(object form, string name)
        {
            // T must match the field's type, or the cast throws.
            return (T)form.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// A stand-in server from stubs/ on this machine, stopped when disposed.
        /// </summary>
        public static Process StartServer(string script, params string[] args)
        {
            // python3 is found on PATH. The script path is quoted but the arguments are joined
            // with plain spaces, so an argument containing spaces reaches the script as several.
            Process server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Stubs, script) + "\" " + string.Join(" ", args)) { UseShellExecute = false });
            // A fixed 1.5-second wait gives the script time to start before the caller uses it.
            System.Threading.Thread.Sleep(1500);
            return server;
        }
    }
}
