using System;

namespace PDFConvert.bllConvert
{
    /// <summary>
    /// The conversion targets and the options the main window sets for the converters.
    /// </summary>
    public class Fconstant
    {
        public enum FORMAT
        {
            PDF_WORD, PDF_EXCEL, PDF_PPT, PDF_HTML, PDF_TXT, PDF_IMAGE, IMG_PDF,
            TO_PDF, TO_PDFA, TO_PDFUA, PDF_SPLIT, PDF_MERGE, PDF_COMPRESS, PDF_UNSIGN, PDF_EXTRACT_IMAGE,
            DOCX_RE_FDFX, XLSX_RE_FDFX, PPTX_RE_FDFX, HTML_RE_FDFX, TXT_RE_FDFX, PDF_RE_WORD,
            // DocToPDF reads the target under this name; SaveConvert dispatches it as TO_PDF.
            PDF = TO_PDF
        }

        /// <summary>
        /// BMP..WMF name the files of extracted images, PDFToBmp..PDFToWMF the rendered pages, in
        /// the same order.
        /// </summary>
        public enum picFormat { BMP, EMF, GIF, JPG, PNG, TIF, WMF, PDFToBmp, PDFToEMF, PDFToGIF, PDFToJPEG, PDFToPNG, PDFToTIFF, PDFToWMF }

        public enum tsplitpagemode { mode_each, mode_odd, mode_odd_not, mode_custompage, mode_equity_page }

        public class SplitSettings
        {
            public tsplitpagemode split_page_mode = tsplitpagemode.mode_each;
            public int split_page_interval = 1;
        }

        /// <summary>
        /// int_mode 0 no watermark, 1 the text textStamp, 2 the image file imageStamp.
        /// </summary>
        public class WaterSettings
        {
            public int int_mode;
            public string textStamp = "";
            public string imageStamp = "";
        }

        public static picFormat pictureFormat = picFormat.JPG;
        public static SplitSettings g_splitsettings = new SplitSettings();
        public static WaterSettings g_WaterSettings = new WaterSettings();

        /// <summary>
        /// Releases what the converter let go of after each page.
        /// </summary>
        public static void memoryDispose(object owner)
        {
            GC.Collect();
        }
    }
}
