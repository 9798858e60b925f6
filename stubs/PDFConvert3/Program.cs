// Stand-in for the maker's native PDF-to-Word engine (managed half), run by PDFConvert3.dll as
// "mono PDFConvert3Helper.exe <pdf> <word> <ext>": converts the PDF to Word through the Aspose
// stand-in library (.docx; for ext ".doc" the .docx is then saved as .doc). Exit code 0 on success,
// 1 on any exception.
using System;
using System.IO;

namespace PDFConvert3Helper
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: PDFConvert3Helper.exe <pdf> <word> [<ext>]");
                return 1;
            }
            string pdf = args[0];
            string word = args[1];
            string ext = args.Length > 2 ? args[2] : Path.GetExtension(word);
            bool toDoc = string.Equals(ext, ".doc", StringComparison.OrdinalIgnoreCase);
            // For .doc the .docx is an intermediate file beside the target, removed afterwards.
            string docx = toDoc ? word + ".tmp.docx" : word;
            bool created = false, done = false;
            try
            {
                Aspose.Pdf.Document pdfDoc = new Aspose.Pdf.Document(pdf);
                using (FileStream fs = new FileStream(docx, FileMode.Create, FileAccess.Write))
                {
                    created = true;
                    pdfDoc.Save(fs, new Aspose.Pdf.DocSaveOptions { Format = Aspose.Pdf.DocSaveOptions.DocFormat.DocX });
                }
                pdfDoc.Dispose();
                if (toDoc)
                {
                    Aspose.Words.Document wordDoc = new Aspose.Words.Document(docx);
                    wordDoc.Save(word, Aspose.Words.SaveFormat.Doc);
                }
                done = true;
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("PDFConvert3Helper: " + ex.Message);
                return 1;
            }
            finally
            {
                // The intermediate .docx goes in any case; a half-written target goes on failure.
                if (created && (toDoc || !done))
                {
                    try { File.Delete(docx); } catch { }
                }
            }
        }
    }
}
