using System;
using System.IO;

namespace PDFConvert.WinForm
{
    /// <summary>
    /// A message a converter raises through its ai event for the main window to show.
    /// </summary>
    public class ErrorMessageArgs : EventArgs
    {
        public ErrorMessageArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>
    /// The progress of the list item at index.
    /// </summary>
    public class TempClass
    {
        public int index;
        public int process;

        public TempClass(int index, int process)
        {
            this.index = index;
            this.process = process;
        }
    }

    /// <summary>
    /// The HTML save that Convert runs on its own thread. The page files of X.html appear in
    /// X_files all at once, which is what Convert waits for.
    /// </summary>
    public class ThreadPar
    {
        public string outfilePath;
        public Aspose.Pdf.Document pdfDochtml;

        public void pdf_to_html_callback()
        {
            try
            {
                string baseName = Path.ChangeExtension(outfilePath, null);
                string tmpDir = baseName + "_tmp" + Guid.NewGuid().ToString("N");
                string tmpHtml = Path.Combine(tmpDir, Path.GetFileName(outfilePath));
                Directory.CreateDirectory(tmpDir);
                pdfDochtml.Save(tmpHtml, Aspose.Pdf.SaveFormat.Html);
                File.Copy(tmpHtml, outfilePath, true);
                if (Directory.Exists(baseName + "_files"))
                    Directory.Delete(baseName + "_files", true);
                Directory.Move(Path.ChangeExtension(tmpHtml, null) + "_files", baseName + "_files");
                Directory.Delete(tmpDir, true);
            }
            catch
            {
            }
        }
    }
}
