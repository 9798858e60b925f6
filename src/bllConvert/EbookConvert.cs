using System.IO;
using System.Linq;
using System.Windows.Forms;
using PDFConvert.bllBase;

namespace PDFConvert.bllConvert
{
    /// <summary>
    /// Converts a PDF (or FDF) to the format its extension names; unregistered copies convert the
    /// first 5 pages.
    /// </summary>
    public class EbookConvert
    {
        public string EBOOK(string srcPath, string strExtend, string outPath, ListViewItem lv)
        {
            string destPath = outPath + strExtend;
            Aspose.Pdf.Document doc = new Aspose.Pdf.Document(srcPath);
            if (!new reg().Is_Reg() && doc.Pages.Count > 5)
                doc.Pages.Delete(Enumerable.Range(6, doc.Pages.Count - 5).ToArray());
            switch (strExtend)
            {
                case ".docx":
                    doc.Save(destPath, new Aspose.Pdf.DocSaveOptions { Format = Aspose.Pdf.DocSaveOptions.DocFormat.DocX });
                    break;
                case ".xlsx":
                    doc.Save(destPath, new Aspose.Pdf.ExcelSaveOptions());
                    break;
                case ".pptx":
                    doc.Save(destPath, Aspose.Pdf.SaveFormat.Pptx);
                    break;
                case ".html":
                    doc.Save(destPath, Aspose.Pdf.SaveFormat.Html);
                    break;
                case ".txt":
                    Aspose.Pdf.Text.TextAbsorber absorber = new Aspose.Pdf.Text.TextAbsorber();
                    doc.Pages.Accept(absorber);
                    File.WriteAllText(destPath, absorber.Text);
                    break;
                default:
                    doc.Save(destPath);
                    break;
            }
            return destPath;
        }
    }

    public class Fwatermark
    {
        /// <summary>
        /// Adds each stamp that is not null to every page.
        /// </summary>
        public static Aspose.Pdf.Document PdfWaterMark(Aspose.Pdf.Document doc, Aspose.Pdf.TextStamp textStamp, Aspose.Pdf.ImageStamp imageStamp)
        {
            for (int i = 1; i <= doc.Pages.Count; i++)
            {
                if (textStamp != null)
                    doc.Pages[i].AddStamp(textStamp);
                if (imageStamp != null)
                    doc.Pages[i].AddStamp(imageStamp);
            }
            return doc;
        }
    }

    /// <summary>
    /// The language-file section of the converters' texts and the placeholder in them that the
    /// file name replaces.
    /// </summary>
    public static class ConvertSet
    {
        public static string Language = "ConvertSet";
        public static string Info_Match = "{0}";
    }
}
