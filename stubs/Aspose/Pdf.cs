// Stand-in for the commercial office-document library that the converter was written against:
// the PDF part (Aspose.Pdf, Aspose.Pdf.Text), written from the converter's calls only. Pages are
// opened, imported, deleted, sized, drawn on, decrypted, optimised and saved through PDFsharp;
// text and embedded images are read through PdfPig. Conversions to Word, Excel, PowerPoint and
// HTML carry each page's text (and, for PowerPoint, its pictures) into the other format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Aspose.Pdf.Text;
using Pig = UglyToad.PdfPig;
using SD = System.Drawing;
using SDI = System.Drawing.Imaging;

namespace Aspose.Pdf
{
    public enum SaveFormat { Pdf, Html, Pptx }

    public abstract class SaveOptions { }

    public class DocSaveOptions : SaveOptions
    {
        public enum DocFormat { DocX }
        public enum RecognitionMode { Flow }
        public DocFormat Format { get; set; }
        public RecognitionMode Mode { get; set; }
        public bool RecognizeBullets { get; set; }
        public bool AddReturnToLineEnd { get; set; }
        public bool TryMergeAdjacentSameBackgroundImages { get; set; }
        public int ImageResolutionX { get; set; }
        public int ImageResolutionY { get; set; }
    }

    public class ExcelSaveOptions : SaveOptions
    {
        public bool MinimizeTheNumberOfWorksheets { get; set; }
        public bool UniformWorksheets { get; set; }
    }

    public class PptxSaveOptions : SaveOptions
    {
        public bool TryMergeAdjacentSameBackgroundImages { get; set; }
        public bool ExtractOcrSublayerOnly { get; set; }
        public bool CloseResponse { get; set; }
    }

    /// <summary>
    /// A PDF document. Its state is the last saved bytes plus, while it is being changed, a live
    /// PDFsharp document (PDFsharp can save a document only once, so each save is reopened lazily).
    /// </summary>
    public class Document : IDisposable
    {
        public class OptimizationOptions
        {
            public bool LinkDuplcateStreams { get; set; }
            public bool RemoveUnusedObjects { get; set; }
            public bool RemoveUnusedStreams { get; set; }
            public bool AllowReusePageContent { get; set; }
            public bool UnembedFonts { get; set; }
            public bool CompressImages { get; set; }
            public int ImageQuality { get; set; } = 100;
        }

        internal readonly List<Page> List = new List<Page>();
        readonly Dictionary<int, PlainPage> _text = new Dictionary<int, PlainPage>();
        readonly object _sync = new object();
        byte[] _bytes;              // the saved state; null while never saved
        PdfDocument _pdf;           // live document, opened from _bytes on demand
        PdfDocument _import;        // import-mode copy of _bytes, the source when pages are copied elsewhere
        Pig.PdfDocument _pig;       // PdfPig view of _bytes for text and images
        bool _dirty;                // _pdf holds changes not yet in _bytes
        string _password;

        public PageCollection Pages { get; }

        public Document() { Pages = new PageCollection(this); }
        public Document(string path) : this() { Load(File.ReadAllBytes(path), null); }
        public Document(Stream stream) : this() { Load(Kit.ReadAll(stream), null); }
        public Document(Stream stream, string password) : this() { Load(Kit.ReadAll(stream), password); }

        void Load(byte[] bytes, string password)
        {
            _password = password;
            try { _pdf = Kit.Open(bytes, password, PdfDocumentOpenMode.Modify); _bytes = bytes; }
            catch (PdfReaderException)
            {
                // Opened with the user password only, or an owner-protected file without one: PDFsharp
                // will not modify it, so its pages are copied into a new, unencrypted document.
                var source = Kit.Open(bytes, password, PdfDocumentOpenMode.Import);
                _pdf = new PdfDocument();
                foreach (var p in source.Pages) _pdf.AddPage(p);
                _dirty = true;
            }
            for (int i = 0; i < _pdf.PageCount; i++) List.Add(new Page(this));
        }

        internal PdfDocument Live
        {
            get
            {
                lock (_sync) return _pdf ?? (_pdf = _bytes == null ? new PdfDocument() : Kit.Open(_bytes, _password, PdfDocumentOpenMode.Modify));
            }
        }

        /// <summary>Call before changing the live document: drops everything read from the old bytes.</summary>
        internal PdfDocument Touch()
        {
            var pdf = Live;
            lock (_sync) { _dirty = true; DropCaches(); }
            return pdf;
        }

        void DropCaches()
        {
            _import = null;
            _pig?.Dispose();
            _pig = null;
            _text.Clear();
        }

        /// <summary>The document as PDF bytes, saving the live document first when it has changed.</summary>
        internal byte[] Bytes
        {
            get
            {
                lock (_sync)
                {
                    if (_dirty || _bytes == null)
                    {
                        var pdf = Live;
                        for (int i = 0; i < List.Count; i++) List[i].DrawParagraphs(pdf.Pages[i]);
                        if (pdf.PageCount == 0) throw new InvalidOperationException("The document has no pages.");
                        pdf.Options.CompressContentStreams = true;
                        // PDFsharp writes fresh XMP metadata but keeps the old stream: drop it so resaves do not grow
                        if (pdf.Internals.Catalog.Elements["/Metadata"] is PdfSharp.Pdf.Advanced.PdfReference meta)
                        {
                            pdf.Internals.Catalog.Elements.Remove("/Metadata");
                            pdf.Internals.RemoveObject(meta.Value);
                        }
                        var ms = new MemoryStream();
                        pdf.Save(ms, false);
                        _bytes = ms.ToArray();
                        _pdf = null;
                        _dirty = false;
                        DropCaches();
                    }
                    return _bytes;
                }
            }
        }

        internal PdfPage SourcePage(Page page)
        {
            int index = List.IndexOf(page);
            var bytes = Bytes;
            lock (_sync) return (_import ?? (_import = Kit.Open(bytes, _password, PdfDocumentOpenMode.Import))).Pages[index];
        }

        /// <summary>Text lines of a page (and its pictures when asked), read by PdfPig from the current bytes.</summary>
        internal PlainPage Read(int index, bool pictures = false)
        {
            var bytes = Bytes;
            lock (_sync)
            {
                if (!pictures && _text.TryGetValue(index, out var cached)) return cached;
                var page = Kit.ReadPage((_pig ?? (_pig = Kit.OpenPig(bytes, _password))).GetPage(index + 1), pictures);
                if (!pictures) _text[index] = page;
                return page;
            }
        }

        internal IEnumerable<PlainPage> ReadAll(bool pictures = false) =>
            Enumerable.Range(0, List.Count).Select(i => Read(i, pictures)).ToList();

        internal Page AddBlank()
        {
            var p = Touch().AddPage();
            p.Width = XUnit.FromPoint(595);
            p.Height = XUnit.FromPoint(842);
            var page = new Page(this);
            List.Add(page);
            return page;
        }

        internal void Import(Page page)
        {
            var source = page.Owner.SourcePage(page);
            Touch().AddPage(source);
            List.Add(new Page(this));
        }

        internal void Delete(IEnumerable<int> numbers)
        {
            var pdf = Touch();
            foreach (int n in numbers.Distinct().Where(n => n >= 1 && n <= List.Count).OrderByDescending(n => n))
            {
                pdf.Pages.RemoveAt(n - 1);
                List.RemoveAt(n - 1);
            }
        }

        public void Save(string path) => File.WriteAllBytes(path, Bytes);

        public void Save(string path, SaveFormat format)
        {
            if (format == SaveFormat.Html) SaveHtml(path);
            else if (format == SaveFormat.Pptx) File.WriteAllBytes(path, new Slides.Presentation(ReadAll(true)).Pptx());
            else Save(path);
        }

        public void Save(string path, SaveOptions options)
        {
            using (var fs = File.Create(path)) Save(fs, options, Kit.Ext(path) == ".xls");
        }

        public void Save(Stream stream, SaveOptions options) => Save(stream, options, false);

        void Save(Stream stream, SaveOptions options, bool xls)
        {
            if (options is DocSaveOptions) new Words.Document(ReadAll()).Save(stream, Words.SaveFormat.Docx);
            else if (options is ExcelSaveOptions) new Cells.Workbook(ReadAll()).Write(stream, xls);
            else if (options is PptxSaveOptions) { var b = new Slides.Presentation(ReadAll(true)).Pptx(); stream.Write(b, 0, b.Length); }
            else { var b = Bytes; stream.Write(b, 0, b.Length); }
        }

        /// <summary>X.html, an index linking the pages, and the folder X_files with one HTML file per page.</summary>
        void SaveHtml(string path)
        {
            string stem = path.EndsWith(".html", StringComparison.OrdinalIgnoreCase) ? path.Substring(0, path.Length - 5) : path;
            string folder = stem + "_files", title = Kit.Xml(Path.GetFileName(stem));
            Directory.CreateDirectory(folder);
            var index = new StringBuilder($"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{title}</title></head><body>\n<h1>{title}</h1>\n<ol>\n");
            for (int i = 0; i < List.Count; i++)
            {
                var page = Read(i);
                var html = new StringBuilder($"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{title} - {i + 1}</title></head><body>\n");
                html.Append($"<div style=\"position:relative;width:{page.W:0}pt;height:{page.H:0}pt;border:1px solid #ccc\">\n");
                foreach (var line in page.Lines)
                    html.Append($"<div style=\"position:absolute;left:{line.X:0.#}pt;top:{line.Y:0.#}pt;font-size:{line.Size:0.#}pt;white-space:pre\">{Kit.Xml(line.Text)}</div>\n");
                html.Append("</div>\n</body></html>\n");
                string name = $"page{i + 1}.html";
                File.WriteAllText(Path.Combine(folder, name), html.ToString(), new UTF8Encoding(false));
                index.Append($"<li><a href=\"{Uri.EscapeDataString(Path.GetFileName(folder))}/{name}\">{i + 1}</a></li>\n");
            }
            index.Append("</ol>\n</body></html>\n");
            File.WriteAllText(path, index.ToString(), new UTF8Encoding(false));
        }

        /// <summary>Removes the security handler, so the next save is unencrypted.</summary>
        public void Decrypt()
        {
            var pdf = Touch();
            if (pdf.SecuritySettings.IsEncrypted) pdf.SecurityHandler.SetEncryptionToNoneAndResetPasswords();
        }

        /// <summary>Best Flate compression for all streams, uncompressed streams zipped, RGB JPEG images re-encoded at
        /// the quality asked when that is smaller. PDFsharp drops unreachable objects when it saves.</summary>
        public void OptimizeResources(OptimizationOptions options)
        {
            var pdf = Touch();
            pdf.Options.FlateEncodeMode = PdfFlateEncodeMode.BestCompression;
            pdf.Options.CompressContentStreams = true;
            foreach (var dict in pdf.Internals.GetAllObjects().OfType<PdfDictionary>().Where(d => d.Stream != null))
            {
                if (dict.Elements["/Filter"] == null) { dict.Stream.Zip(); continue; }
                if (!options.CompressImages || options.ImageQuality >= 100 || dict.Elements.GetName("/Subtype") != "/Image"
                    || dict.Elements.GetName("/Filter") != "/DCTDecode" || dict.Elements.GetName("/ColorSpace") != "/DeviceRGB") continue;
                try
                {
                    using (var bmp = new SD.Bitmap(new MemoryStream(dict.Stream.Value)))
                    {
                        var ms = new MemoryStream();
                        Kit.Encode(bmp, SDI.ImageFormat.Jpeg, ms, Math.Max(1, options.ImageQuality));
                        if (ms.Length < dict.Stream.Value.Length) dict.Stream.Value = ms.ToArray();
                    }
                }
                catch (Exception) { }   // an image GDI+ cannot decode stays as it is
            }
        }

        /// <summary>Drops what can be read again from the saved bytes.</summary>
        public void FreeMemory()
        {
            lock (_sync)
            {
                DropCaches();
                if (!_dirty && _bytes != null) _pdf = null;
            }
        }

        public void Dispose() => FreeMemory();
    }

    public class PageCollection : IEnumerable<Page>
    {
        readonly Document _doc;
        internal PageCollection(Document doc) { _doc = doc; }

        public int Count => _doc.List.Count;
        /// <summary>1-based, as in the converter.</summary>
        public Page this[int number] => _doc.List[number - 1];
        public Page Add() => _doc.AddBlank();
        public void Add(Page page) => _doc.Import(page);
        public void Delete() => _doc.Delete(Enumerable.Range(1, Count));
        public void Delete(int[] numbers) => _doc.Delete(numbers);
        public void Accept(TextAbsorber absorber) =>
            absorber.Text = string.Join("\r\n", Enumerable.Range(0, Count).Select(i => _doc.Read(i).Text));

        public IEnumerator<Page> GetEnumerator() => _doc.List.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Page : IDisposable
    {
        internal readonly Document Owner;
        readonly List<Image> _paragraphs = new List<Image>();

        internal Page(Document owner)
        {
            Owner = owner;
            Paragraphs = new Paragraphs(this);
            Resources = new Resources(this);
        }

        internal int Index => Owner.List.IndexOf(this);
        PdfPage Live => Owner.Live.Pages[Index];
        PdfPage Changing => Owner.Touch().Pages[Index];

        public PageInfo PageInfo { get; } = new PageInfo();
        public Paragraphs Paragraphs { get; }
        public Resources Resources { get; }

        public Rectangle Rect { get { var p = Live; return new Rectangle(0, 0, p.Width.Point, p.Height.Point); } }

        public Rectangle CropBox
        {
            set { Changing.CropBox = new PdfRectangle(new XPoint(value.LLX, value.LLY), new XPoint(value.URX, value.URY)); }
        }

        public void SetPageSize(double width, double height)
        {
            var p = Changing;
            p.Width = XUnit.FromPoint(width);
            p.Height = XUnit.FromPoint(height);
        }

        public void Accept(TextAbsorber absorber) => absorber.Text = Owner.Read(Index).Text;

        /// <summary>Draws the stamp on the page now.</summary>
        public void AddStamp(Stamp stamp)
        {
            var p = Changing;
            using (var g = XGraphics.FromPdfPage(p, XGraphicsPdfPageOptions.Append)) stamp.Draw(g, p.Width.Point, p.Height.Point);
        }

        internal void AddParagraph(Image image) { Owner.Touch(); _paragraphs.Add(image); }

        /// <summary>Images added as paragraphs are drawn filling the page when the document is saved.</summary>
        internal void DrawParagraphs(PdfPage p)
        {
            if (_paragraphs.Count == 0) return;
            using (var g = XGraphics.FromPdfPage(p, XGraphicsPdfPageOptions.Append))
                foreach (var img in _paragraphs.Where(i => i.Data != null))
                    g.DrawImage(Kit.PdfImage(img.Data), 0, 0, p.Width.Point, p.Height.Point);
            _paragraphs.Clear();
        }

        public void FreeMemory() { }
        public void Dispose() { }
    }

    public class Rectangle
    {
        internal readonly double LLX, LLY, URX, URY;
        public Rectangle(double llx, double lly, double urx, double ury) { LLX = llx; LLY = lly; URX = urx; URY = ury; }
        public double Width => URX - LLX;
        public double Height => URY - LLY;
    }

    public class PageInfo
    {
        public MarginInfo Margin { get; } = new MarginInfo();
    }

    public class MarginInfo
    {
        public double Top { get; set; }
        public double Bottom { get; set; }
        public double Left { get; set; }
        public double Right { get; set; }
    }

    public abstract class BaseParagraph { }

    public class Image : BaseParagraph
    {
        Stream _stream;
        internal byte[] Data;
        /// <summary>The image's data is read (from the start) when the stream is set.</summary>
        public Stream ImageStream
        {
            get => _stream;
            set { _stream = value; Data = value == null ? null : Kit.ReadAll(value); }
        }
    }

    public class Paragraphs
    {
        readonly Page _page;
        internal Paragraphs(Page page) { _page = page; }
        public void Add(BaseParagraph paragraph)
        {
            if (paragraph is Image image) _page.AddParagraph(image);
        }
    }

    public abstract class Stamp
    {
        internal abstract void Draw(XGraphics g, double width, double height);
    }

    /// <summary>Text drawn across the middle of the page in translucent grey, as large as fits (at most 48 pt).</summary>
    public class TextStamp : Stamp
    {
        readonly string _text;
        public TextStamp(string text) { _text = Kit.Clean(text).Replace('\n', ' '); }

        internal override void Draw(XGraphics g, double width, double height)
        {
            double width48 = Kit.Width(_text, 48);
            double size = Math.Max(4, Math.Min(48, 48 * width * 0.8 / Math.Max(1, width48)));
            Kit.DrawLine(g, _text, size, new XSolidBrush(XColor.FromArgb(110, 128, 128, 128)),
                (width - width48 * size / 48) / 2, height / 2 + size * 0.35);
        }
    }

    /// <summary>An image file drawn in the middle of the page at its own size, shrunk to fit if needed.</summary>
    public class ImageStamp : Stamp
    {
        readonly string _path;
        public ImageStamp(string imagePath) { _path = imagePath; }

        internal override void Draw(XGraphics g, double width, double height)
        {
            var img = Kit.PdfImage(File.ReadAllBytes(_path));
            double k = Math.Min(1, Math.Min(width * 0.9 / img.PointWidth, height * 0.9 / img.PointHeight));
            double w = img.PointWidth * k, h = img.PointHeight * k;
            g.DrawImage(img, (width - w) / 2, (height - h) / 2, w, h);
        }
    }

    public class Resources
    {
        readonly Page _page;
        internal Resources(Page page) { _page = page; }
        /// <summary>The page's embedded images that PdfPig can decode.</summary>
        public XImageCollection Images => new XImageCollection(_page.Owner.Read(_page.Index, true).Items.Where(i => i.Image != null).Select(i => new XImage(i.Image)));
    }

    public class XImageCollection
    {
        readonly List<XImage> _images;
        internal XImageCollection(IEnumerable<XImage> images) { _images = images.ToList(); }
        public int Count => _images.Count;
        /// <summary>1-based.</summary>
        public XImage this[int number] => _images[number - 1];
    }

    public class XImage
    {
        readonly byte[] _data;
        internal XImage(byte[] data) { _data = data; }

        public void Save(Stream stream, SDI.ImageFormat format)
        {
            using (var bmp = new SD.Bitmap(new MemoryStream(_data))) Kit.Encode(bmp, format, stream);
        }
    }
}

namespace Aspose.Pdf.Text
{
    public class TextAbsorber
    {
        public string Text { get; internal set; } = "";
    }
}
