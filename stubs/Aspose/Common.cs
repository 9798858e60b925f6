// Stand-in for the commercial office-document library that the converter was written against.
// Written from the converter's calls only. This file holds the shared helpers: fonts, page text
// read through PdfPig, a plain text layout, PDF writing through PDFsharp, and bitmap drawing
// through System.Drawing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using SD = System.Drawing;
using SDI = System.Drawing.Imaging;
using Pig = UglyToad.PdfPig;

namespace Aspose
{
    /// <summary>One piece of page content in points, measured from the top left: a text line or a picture.</summary>
    internal sealed class Item
    {
        public double X, Y, W, H, Size = 11;
        public string Text;            // a text line; cells that were far apart are joined by '\t'
        public byte[] Image;           // PNG or JPEG data of a picture
    }

    /// <summary>A page reduced to what this stand-in carries between formats: its size, text and pictures.</summary>
    internal sealed class PlainPage
    {
        public double W = 595, H = 842;
        public readonly List<Item> Items = new List<Item>();
        public IEnumerable<Item> Lines => Items.Where(i => i.Text != null);
        public string Text => string.Join("\r\n", Lines.Select(l => l.Text));
    }

    /// <summary>PDFsharp needs its fonts from us: DejaVu Sans, and Droid Sans Fallback for CJK text when installed.</summary>
    internal sealed class FontFiles : IFontResolver
    {
        internal const string Main = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
        internal const string Cjk = "/usr/share/fonts/truetype/droid/DroidSansFallbackFull.ttf";
        readonly Dictionary<string, byte[]> _cache = new Dictionary<string, byte[]>();

        public FontResolverInfo ResolveTypeface(string family, bool bold, bool italic) =>
            new FontResolverInfo(family == "Fallback" && File.Exists(Cjk) ? "Fallback" : "DejaVu");

        public byte[] GetFont(string face)
        {
            lock (_cache)
            {
                if (!_cache.TryGetValue(face, out var b))
                    _cache[face] = b = File.ReadAllBytes(face == "Fallback" ? Cjk : Main);
                return b;
            }
        }
    }

    internal static class Kit
    {
        static readonly Dictionary<string, XFont> Fonts = new Dictionary<string, XFont>();
        static readonly XGraphics Meter;

        static Kit()
        {
            try { if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new FontFiles(); }
            catch (InvalidOperationException) { }   // already set by the host
            Meter = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards, null);
        }

        // ---- bytes and text ----

        /// <summary>All bytes of a stream, read from the start when the stream can seek (callers pass streams just written).</summary>
        internal static byte[] ReadAll(Stream s)
        {
            if (s.CanSeek) s.Position = 0;
            var ms = new MemoryStream();
            s.CopyTo(ms);
            return ms.ToArray();
        }

        /// <summary>An OLE2 compound file (binary .doc, .ppt), read once for all its streams.</summary>
        internal static NPOI.POIFS.FileSystem.POIFSFileSystem Ole(byte[] file) => new NPOI.POIFS.FileSystem.POIFSFileSystem(new MemoryStream(file));

        internal static byte[] OleStream(NPOI.POIFS.FileSystem.POIFSFileSystem ole, string name) => ReadAll(ole.CreateDocumentInputStream(name));

        internal static bool IsZip(byte[] b) => b.Length > 3 && b[0] == 'P' && b[1] == 'K';
        internal static bool IsOle(byte[] b) => b.Length > 7 && b[0] == 0xD0 && b[1] == 0xCF && b[2] == 0x11 && b[3] == 0xE0;
        static bool IsJpeg(byte[] b) => b.Length > 2 && b[0] == 0xFF && b[1] == 0xD8;
        static bool IsPng(byte[] b) => b.Length > 8 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
        internal static string ImageType(byte[] b) => IsJpeg(b) ? "image/jpeg" : "image/png";

        /// <summary>Text without the control characters that XML and fonts cannot carry (tab and newline stay).</summary>
        internal static string Clean(string s) =>
            new string((s ?? "").Where(c => c == '\t' || c == '\n' || (c >= ' ' && c != '\uFFFE' && c != '\uFFFF' && !char.IsSurrogate(c))).ToArray());

        internal static string Xml(string s) => System.Security.SecurityElement.Escape(Clean(s));

        internal static string Ext(string path) => (Path.GetExtension(path) ?? "").ToLowerInvariant();

        // ---- PDF reading ----

        internal static PdfDocument Open(byte[] bytes, string password, PdfDocumentOpenMode mode) =>
            password == null ? PdfReader.Open(new MemoryStream(bytes), mode) : PdfReader.Open(new MemoryStream(bytes), password, mode);

        internal static Pig.PdfDocument OpenPig(byte[] bytes, string password) =>
            Pig.PdfDocument.Open(bytes, new Pig.ParsingOptions { Password = password });

        /// <summary>A page's text lines (words grouped by baseline, cells split at wide gaps) and, if asked, its pictures.</summary>
        internal static PlainPage ReadPage(Pig.Content.Page page, bool pictures)
        {
            var pp = new PlainPage { W = page.Width, H = page.Height };
            var words = page.GetWords().Where(w => w.Letters.Count > 0 && !string.IsNullOrWhiteSpace(w.Text))
                .OrderByDescending(w => w.Letters[0].StartBaseLine.Y).ToList();
            var lines = new List<List<Pig.Content.Word>>();
            foreach (var w in words)
            {
                var last = lines.LastOrDefault();
                if (last != null && Math.Abs(last[0].Letters[0].StartBaseLine.Y - w.Letters[0].StartBaseLine.Y) < Size(last[0]) * 0.5) last.Add(w);
                else lines.Add(new List<Pig.Content.Word> { w });
            }
            foreach (var line in lines)
            {
                line.Sort((a, b) => a.BoundingBox.Left.CompareTo(b.BoundingBox.Left));
                double size = Size(line[0]);
                var sb = new StringBuilder(line[0].Text);
                for (int i = 1; i < line.Count; i++)
                    sb.Append(line[i].BoundingBox.Left - line[i - 1].BoundingBox.Right > size ? '\t' : ' ').Append(line[i].Text);
                pp.Items.Add(new Item { X = line[0].BoundingBox.Left, Y = page.Height - line[0].Letters[0].StartBaseLine.Y - size * Ascent, Size = size, Text = Clean(sb.ToString()) });
            }
            if (pictures)
                foreach (var img in page.GetImages())
                {
                    var data = ImageData(img);
                    if (data != null)
                        pp.Items.Insert(0, new Item { X = img.BoundingBox.Left, Y = page.Height - img.BoundingBox.Top, W = img.BoundingBox.Width, H = img.BoundingBox.Height, Image = data });
                }
            return pp;
        }

        static double Size(Pig.Content.Word w) => Math.Max(1, w.Letters[0].PointSize);

        /// <summary>PNG or JPEG data of an embedded image, or null when PdfPig cannot decode it.</summary>
        internal static byte[] ImageData(Pig.Content.IPdfImage img)
        {
            try
            {
                if (img.TryGetPng(out var png)) return png;
                // Filters stored before DCTDecode (e.g. ASCII85Decode) are undone; PdfPig leaves DCT itself undecoded.
                var data = img.RawMemory;
                var filters = Pig.Filters.DefaultFilterProvider.Instance.GetFilters(img.ImageDictionary);
                for (int i = 0; i < filters.Count && filters[i].IsSupported; i++)
                    data = filters[i].Decode(data, img.ImageDictionary, Pig.Filters.DefaultFilterProvider.Instance, i);
                var raw = data.ToArray();
                return IsJpeg(raw) ? raw : null;
            }
            catch (Exception) { return null; }
        }

        // ---- layout and PDF writing ----

        internal static XFont Font(double size, string text = null)
        {
            string family = text != null && text.Any(IsCjk) && File.Exists(FontFiles.Cjk) ? "Fallback" : "DejaVu";
            lock (Fonts)
            {
                string key = family + size;
                if (!Fonts.TryGetValue(key, out var f))
                    Fonts[key] = f = new XFont(family, size, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
                return f;
            }
        }

        internal static double Width(string s, double size)
        {
            lock (Meter) return Runs(s).Sum(run => Meter.MeasureString(run, Font(size, run)).Width);
        }

        /// <summary>Top of a line to its baseline, as a share of the font size (DejaVu Sans), when drawing and reading pages.</summary>
        const double Ascent = 0.93;

        /// <summary>CJK text (from U+2E80), drawn in Droid Sans Fallback.</summary>
        static bool IsCjk(char c) => c >= '\u2E80';

        /// <summary>A line cut where it changes between CJK text and the rest, so each run has one font.</summary>
        static IEnumerable<string> Runs(string s)
        {
            for (int start = 0, i = 1; i <= s.Length; i++)
                if (i == s.Length || IsCjk(s[i]) != IsCjk(s[i - 1])) { yield return s.Substring(start, i - start); start = i; }
        }

        /// <summary>Draws a line run by run on one baseline, each run in the font that holds its glyphs.</summary>
        internal static void DrawLine(XGraphics g, string s, double size, XBrush brush, double x, double baseline)
        {
            foreach (var run in Runs(s))
            {
                g.DrawString(run, Font(size, run), brush, x, baseline, XStringFormats.BaseLineLeft);
                x += Width(run, size);
            }
        }

        /// <summary>Greedy word wrap to a width; over-long words are cut between characters.</summary>
        internal static IEnumerable<string> Wrap(string text, double width, double size)
        {
            foreach (var part in Clean(text).Replace("\t", "    ").Split('\n'))
            {
                string line = "";
                foreach (var word in part.Split(' '))
                {
                    string next = line.Length == 0 ? word : line + " " + word;
                    if (Width(next, size) <= width) { line = next; continue; }
                    if (line.Length > 0) yield return line;
                    line = word;
                    while (line.Length > 1 && Width(line, size) > width)
                    {
                        int n = line.Length - 1;
                        while (n > 1 && Width(line.Substring(0, n), size) > width) n--;
                        yield return line.Substring(0, n);
                        line = line.Substring(n);
                    }
                }
                yield return line;
            }
        }

        /// <summary>Lays paragraphs out on pages of the given size; "\f" starts a new page. Starts a new page itself.</summary>
        internal static List<PlainPage> Flow(IEnumerable<string> paragraphs, double w, double h, double margin, double size, List<PlainPage> pages = null)
        {
            pages = pages ?? new List<PlainPage>();
            double lead = size * 1.3, y = margin;
            var page = new PlainPage { W = w, H = h };
            pages.Add(page);
            foreach (var para in paragraphs)
            {
                if (para == "\f") { pages.Add(page = new PlainPage { W = w, H = h }); y = margin; continue; }
                foreach (var line in Wrap(para, Math.Max(w - 2 * margin, size), size))
                {
                    if (y + lead > h - margin && page.Items.Count > 0) { pages.Add(page = new PlainPage { W = w, H = h }); y = margin; }
                    page.Items.Add(new Item { X = margin, Y = y, Size = size, Text = line });
                    y += lead;
                }
            }
            return pages;
        }

        internal static void Draw(XGraphics g, PlainPage page)
        {
            foreach (var it in page.Items)
            {
                if (it.Image != null) g.DrawImage(PdfImage(it.Image), it.X, it.Y, it.W, it.H);
                else if (it.Text.Trim().Length > 0)
                    DrawLine(g, it.Text.Replace("\t", "    "), it.Size, XBrushes.Black, it.X, it.Y + it.Size * Ascent);
            }
        }

        /// <summary>A new PDF with one page per plain page.</summary>
        internal static byte[] WritePdf(IEnumerable<PlainPage> pages)
        {
            var doc = new PdfDocument();
            foreach (var pp in pages)
            {
                var page = doc.AddPage();
                page.Width = XUnit.FromPoint(pp.W);
                page.Height = XUnit.FromPoint(pp.H);
                using (var g = XGraphics.FromPdfPage(page)) Draw(g, pp);
            }
            if (doc.PageCount == 0) throw new InvalidOperationException("The document has no pages to save.");
            var ms = new MemoryStream();
            doc.Save(ms, false);
            return ms.ToArray();
        }

        /// <summary>Image data as a PDFsharp image; formats PDFsharp cannot read go through System.Drawing as PNG.</summary>
        internal static XImage PdfImage(byte[] data)
        {
            if (!IsJpeg(data) && !IsPng(data)) data = ToPng(data);
            try { return XImage.FromStream(new MemoryStream(data)); }
            catch (Exception) { return XImage.FromStream(new MemoryStream(ToPng(data))); }
        }

        static byte[] ToPng(byte[] data)
        {
            using (var bmp = new SD.Bitmap(new MemoryStream(data)))
            {
                var ms = new MemoryStream();
                bmp.Save(ms, SDI.ImageFormat.Png);
                return ms.ToArray();
            }
        }

        // ---- bitmaps ----

        /// <summary>A white bitmap of the page's size at the resolution (capped near 40 megapixels) with its pictures and text.</summary>
        internal static SD.Bitmap Render(PlainPage page, double dpi)
        {
            double scale = dpi / 72;
            double pixels = page.W * page.H * scale * scale;
            if (pixels > 4e7) scale *= Math.Sqrt(4e7 / pixels);
            var bmp = new SD.Bitmap(Math.Max(1, (int)Math.Ceiling(page.W * scale)), Math.Max(1, (int)Math.Ceiling(page.H * scale)), SDI.PixelFormat.Format24bppRgb);
            bmp.SetResolution((float)(scale * 72), (float)(scale * 72));
            using (var g = SD.Graphics.FromImage(bmp))
            {
                g.Clear(SD.Color.White);
                g.TextRenderingHint = SD.Text.TextRenderingHint.AntiAlias;
                foreach (var it in page.Items)
                {
                    var box = new SD.RectangleF((float)(it.X * scale), (float)(it.Y * scale), (float)(it.W * scale), (float)(it.H * scale));
                    if (it.Image != null)
                    {
                        try { using (var img = SD.Image.FromStream(new MemoryStream(it.Image))) g.DrawImage(img, box); }
                        catch (Exception) { }   // undecodable picture: left blank
                    }
                    else
                        using (var font = new SD.Font("DejaVu Sans", (float)Math.Max(1, it.Size * scale), SD.GraphicsUnit.Pixel))
                            g.DrawString(it.Text.Replace("\t", "    "), font, SD.Brushes.Black, box.X, box.Y);
                }
            }
            return bmp;
        }

        /// <summary>Writes an image in a format; EMF and WMF, which libgdiplus cannot encode, are written as PNG.</summary>
        internal static void Encode(SD.Image img, SDI.ImageFormat format, Stream s, int jpegQuality = -1)
        {
            if (format == null || format.Guid == SDI.ImageFormat.Emf.Guid || format.Guid == SDI.ImageFormat.Wmf.Guid || format.Guid == SDI.ImageFormat.MemoryBmp.Guid)
                format = SDI.ImageFormat.Png;
            var codec = SDI.ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == SDI.ImageFormat.Jpeg.Guid);
            if (format.Guid == SDI.ImageFormat.Jpeg.Guid && jpegQuality > 0 && codec != null)
            {
                var ps = new SDI.EncoderParameters(1);
                ps.Param[0] = new SDI.EncoderParameter(SDI.Encoder.Quality, (long)Math.Min(100, jpegQuality));
                img.Save(s, codec, ps);
            }
            else img.Save(s, format);
        }
    }
}
