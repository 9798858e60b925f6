// Stand-in for the commercial office-document library that the converter was written against:
// the Word part (Aspose.Words, Aspose.Words.Saving), written from the converter's calls only.
// A document is a list of sections holding plain paragraphs. .docx is read and written through
// OpenXml; .doc is written as RTF (a plain stand-in, and read back as RTF), binary .doc input
// gives its text (NPOI's OLE2 reader). PDF output lays the text out on pages with PDFsharp, and
// PageCount counts those pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    public enum SaveFormat { Doc, Docx, Pdf }

    public enum ImportFormatMode { KeepSourceFormatting }

    public class Node
    {
        internal Document Parent;
        internal Node() { }

        public void Remove()
        {
            if (Parent == null) return;
            Parent.Sections.Remove((Section)this);
            Parent.Changed();
            Parent = null;
        }
    }

    /// <summary>A section: page size and paragraphs; "\f" stands for a page break.</summary>
    internal sealed class Section : Node
    {
        internal double W = 612, H = 792;
        internal readonly List<string> Paras = new List<string>();
    }

    public class NodeCollection : IEnumerable<Node>
    {
        readonly List<Node> _nodes;
        internal NodeCollection(IEnumerable<Node> nodes) { _nodes = nodes.ToList(); }   // a snapshot: callers remove while enumerating
        public IEnumerator<Node> GetEnumerator() => _nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Document
    {
        const double Margin = 72, FontSize = 11;
        internal readonly List<Section> Sections = new List<Section>();
        List<PlainPage> _layout;

        /// <summary>A new document has one empty section.</summary>
        public Document() { Add(new Section()); }
        public Document(string path) { Load(File.ReadAllBytes(path)); }
        public Document(Stream stream) { Load(Kit.ReadAll(stream)); }

        /// <summary>One section per PDF page, one paragraph per text line.</summary>
        internal Document(IEnumerable<PlainPage> pages)
        {
            foreach (var page in pages)
            {
                var s = new Section { W = page.W, H = page.H };
                s.Paras.AddRange(page.Lines.Select(l => l.Text));
                Add(s);
            }
        }

        /// <summary>
        /// A new snapshot is taken on every call. The Aspose.Words ChildNodes collection is live
        /// instead, so removing a node there also changes a collection obtained earlier.
        /// </summary>
        public NodeCollection ChildNodes => new NodeCollection(Sections);

        public int PageCount => Layout().Count;

        internal void Changed() => _layout = null;

        void Add(Section s)
        {
            s.Parent = this;
            Sections.Add(s);
            Changed();
        }

        /// <summary>
        /// The mode argument is never read, and only each section's page size and paragraph text
        /// are copied. Aspose.Words also brings over the source's formatting, as
        /// KeepSourceFormatting asks.
        /// </summary>
        public void AppendDocument(Document source, ImportFormatMode mode)
        {
            foreach (var s in source.Sections.ToList())
            {
                var copy = new Section { W = s.W, H = s.H };
                copy.Paras.AddRange(s.Paras);
                Add(copy);
            }
        }

        /// <summary>The pages the PDF output will have: each section starts a page.</summary>
        internal List<PlainPage> Layout()
        {
            var layout = _layout;
            if (layout != null) return layout;
            layout = new List<PlainPage>();
            foreach (var s in Sections) Kit.Flow(s.Paras, s.W, s.H, Margin, FontSize, layout);
            return _layout = layout;
        }

        public void Save(string path)
        {
            switch (Kit.Ext(path))
            {
                case ".doc": case ".rtf": Save(path, SaveFormat.Doc); break;
                case ".pdf": Save(path, SaveFormat.Pdf); break;
                case ".txt": File.WriteAllText(path, string.Join("\r\n", Sections.SelectMany(s => s.Paras).Where(p => p != "\f")) + "\r\n", Encoding.UTF8); break;
                default: Save(path, SaveFormat.Docx); break;
            }
        }

        public void Save(string path, SaveFormat format)
        {
            using (var fs = File.Create(path)) Save(fs, format);
        }

        public void Save(Stream stream, SaveFormat format)
        {
            var bytes = format == SaveFormat.Pdf ? Kit.WritePdf(Layout()) : format == SaveFormat.Doc ? Rtf() : Docx();
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Only SaveFormat is read from the options. JpegQuality, Compliance, font embedding,
        /// compression and structure export have no effect here, whereas Aspose.Words applies them
        /// when saving a PDF.
        /// </summary>
        public void Save(Stream stream, Saving.SaveOptions options) => Save(stream, options.SaveFormat);

        // ---- reading ----

        void Load(byte[] bytes)
        {
            if (Kit.IsOle(bytes)) { LoadDoc(bytes); return; }
            if (bytes.Length > 5 && Encoding.ASCII.GetString(bytes, 0, 5) == "{\\rtf") { LoadRtf(new string(bytes.Select(b => (char)b).ToArray())); return; }
            using (var wd = WordprocessingDocument.Open(new MemoryStream(bytes), false))
            {
                var body = wd.MainDocumentPart?.Document?.Body ?? throw new InvalidDataException("The package has no Word document body.");
                var section = new Section();
                Add(section);
                bool sized = false;
                foreach (var el in body.ChildElements)
                {
                    if (el is W.Paragraph p)
                    {
                        var props = p.ParagraphProperties?.SectionProperties;
                        AddParagraph(section, p, props != null);
                        if (props != null) { Size(section, props); Add(section = new Section()); }
                    }
                    else if (el is W.Table t)
                        foreach (var row in t.Descendants<W.TableRow>())
                            section.Paras.Add(string.Join("\t", row.Elements<W.TableCell>().Select(c => string.Join(" ", c.Descendants<W.Paragraph>().Select(Text)))));
                    else if (el is W.SectionProperties sp) { Size(section, sp); sized = true; }
                    else foreach (var inner in el.Descendants<W.Paragraph>()) AddParagraph(section, inner, false);
                }
                if (!sized && section.Paras.Count == 0 && Sections.Count > 1) Sections.Remove(section);
            }
        }

        static string Text(W.Paragraph p) => string.Concat(p.Descendants<W.Text>().Select(t => t.Text));

        static void AddParagraph(Section s, W.Paragraph p, bool endsSection)
        {
            var before = p.ParagraphProperties?.PageBreakBefore;
            if (before != null && (before.Val == null || before.Val.Value) && s.Paras.Count > 0) s.Paras.Add("\f");
            var sb = new StringBuilder();
            bool broke = false;
            foreach (var e in p.Descendants())
            {
                if (e is W.Text t) sb.Append(t.Text);
                else if (e is W.TabChar) sb.Append('\t');
                else if (e is W.CarriageReturn) sb.Append('\n');
                else if (e is W.Break br)
                {
                    if (br.Type == null || br.Type.Value != W.BreakValues.Page) { sb.Append('\n'); continue; }
                    if (sb.Length > 0) s.Paras.Add(sb.ToString());
                    s.Paras.Add("\f");
                    sb.Clear();
                    broke = true;
                }
            }
            if (sb.Length > 0 || !(broke || endsSection)) s.Paras.Add(sb.ToString());
        }

        static void Size(Section s, W.SectionProperties sp)
        {
            var size = sp.GetFirstChild<W.PageSize>();
            if (size?.Width != null) s.W = size.Width.Value / 20.0;
            if (size?.Height != null) s.H = size.Height.Value / 20.0;
        }

        /// <summary>
        /// Reads the main text of a binary Word 97+ file through its piece table (the Clx the FIB
        /// points to in the table stream): '\r' ends a paragraph and a table row, '\a' a cell, '\f' breaks
        /// the page; field codes are dropped.
        /// </summary>
        void LoadDoc(byte[] bytes)
        {
            var ole = Kit.Ole(bytes);
            byte[] word = Kit.OleStream(ole, "WordDocument");
            byte[] table = Kit.OleStream(ole, (BitConverter.ToUInt16(word, 0x0A) & 0x0200) != 0 ? "1Table" : "0Table");
            int ccpText = BitConverter.ToInt32(word, 0x4C), pos = BitConverter.ToInt32(word, 0x1A2);
            while (table[pos] == 1) pos += 3 + BitConverter.ToUInt16(table, pos + 1);   // Prc entries before the Pcdt
            int pieces = (BitConverter.ToInt32(table, pos + 1) - 4) / 12, cps = pos + 5, pcds = cps + 4 * (pieces + 1);
            var sb = new StringBuilder();
            for (int i = 0; i < pieces && sb.Length < ccpText; i++)
            {
                int count = BitConverter.ToInt32(table, cps + 4 * i + 4) - BitConverter.ToInt32(table, cps + 4 * i);
                uint fc = BitConverter.ToUInt32(table, pcds + 8 * i + 2);
                // A compressed piece holds one byte per character (code page 1252) at half the offset.
                sb.Append((fc & 0x40000000) != 0 ? Encoding.GetEncoding(1252).GetString(word, (int)(fc & 0x3FFFFFFF) / 2, count) : Encoding.Unicode.GetString(word, (int)fc, count * 2));
            }
            string text = Regex.Replace(sb.ToString(0, Math.Min(ccpText, sb.Length)), "\x13[^\x13\x14\x15]*\x14?|\x15", "");
            var section = new Section();
            Add(section);
            foreach (var para in text.Replace("\a\a", "\r").Replace('\a', '\t').Replace('\v', '\n').TrimEnd('\r').Split('\r'))
            {
                var parts = para.Split('\f');
                for (int i = 0; i < parts.Length; i++)
                {
                    if (i > 0) section.Paras.Add("\f");
                    if (parts[i].Length > 0 || parts.Length == 1) section.Paras.Add(parts[i]);
                }
            }
        }

        /// <summary>Reads the text of an RTF file (what this stand-in writes for .doc): \par, \page, \sect, \tab, \line, \u and \'hh.</summary>
        void LoadRtf(string rtf)
        {
            var section = new Section();
            Add(section);
            var sb = new StringBuilder();
            var skip = new Stack<bool>();
            bool skipping = false;
            int dropNext = 0;
            foreach (Match m in Regex.Matches(rtf, @"\\([a-z]+)(-?\d+)? ?|\\'([0-9a-fA-F]{2})|\\(.)|([{}])|([^\\{}\r\n]+)"))
            {
                if (m.Groups[5].Success) { if (m.Value == "{") skip.Push(skipping); else if (skip.Count > 0) skipping = skip.Pop(); continue; }
                if (m.Groups[4].Success) { if (m.Groups[4].Value == "*") skipping = true; else if (!skipping) sb.Append(m.Groups[4].Value); continue; }
                if (skipping) continue;
                if (m.Groups[6].Success) { string text = m.Value.Substring(Math.Min(dropNext, m.Value.Length)); dropNext = 0; sb.Append(text); continue; }
                if (m.Groups[3].Success) { sb.Append((char)byte.Parse(m.Groups[3].Value, NumberStyles.HexNumber)); continue; }
                switch (m.Groups[1].Value)
                {
                    case "fonttbl": case "colortbl": case "stylesheet": case "info": case "pict": skipping = true; break;
                    case "par": section.Paras.Add(sb.ToString()); sb.Clear(); break;
                    case "page": if (sb.Length > 0) section.Paras.Add(sb.ToString()); sb.Clear(); section.Paras.Add("\f"); break;
                    case "sect": if (sb.Length > 0) section.Paras.Add(sb.ToString()); sb.Clear(); Add(section = new Section()); break;
                    case "tab": sb.Append('\t'); break;
                    case "line": sb.Append('\n'); break;
                    case "u": sb.Append((char)(short)int.Parse(m.Groups[2].Value)); dropNext = 1; break;
                }
            }
            if (sb.Length > 0) section.Paras.Add(sb.ToString());
            if (section.Paras.Count == 0 && Sections.Count > 1) Sections.Remove(section);
        }

        // ---- writing ----

        static int Twips(double points) => (int)Math.Round(points * 20);

        byte[] Docx()
        {
            var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
                "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>");
            for (int i = 0; i < Sections.Count; i++)
            {
                var s = Sections[i];
                foreach (var para in s.Paras)
                {
                    if (para == "\f") { sb.Append("<w:p><w:r><w:br w:type=\"page\"/></w:r></w:p>"); continue; }
                    sb.Append("<w:p><w:r>");
                    var lines = para.Split('\n');
                    for (int l = 0; l < lines.Length; l++)
                    {
                        if (l > 0) sb.Append("<w:br/>");
                        sb.Append(string.Join("<w:tab/>", lines[l].Split('\t').Select(t => $"<w:t xml:space=\"preserve\">{Kit.Xml(t)}</w:t>")));
                    }
                    sb.Append("</w:r></w:p>");
                }
                string sect = $"<w:sectPr><w:pgSz w:w=\"{Twips(s.W)}\" w:h=\"{Twips(s.H)}\"{(s.W > s.H ? " w:orient=\"landscape\"" : "")}/>" +
                              $"<w:pgMar w:top=\"{Twips(Margin)}\" w:right=\"{Twips(Margin)}\" w:bottom=\"{Twips(Margin)}\" w:left=\"{Twips(Margin)}\" w:header=\"720\" w:footer=\"720\" w:gutter=\"0\"/></w:sectPr>";
                sb.Append(i < Sections.Count - 1 ? $"<w:p><w:pPr>{sect}</w:pPr></w:p>" : sect);
            }
            sb.Append("</w:body></w:document>");
            var ms = new MemoryStream();
            using (var wd = WordprocessingDocument.Create(ms, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            using (var xml = new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString())))
                wd.AddMainDocumentPart().FeedData(xml);
            return ms.ToArray();
        }

        byte[] Rtf()
        {
            var sb = new StringBuilder("{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl{\\f0 Arial;}}\\f0\\fs22\n");
            for (int i = 0; i < Sections.Count; i++)
            {
                var s = Sections[i];
                sb.Append($"\\paperw{Twips(s.W)}\\paperh{Twips(s.H)}\n");
                foreach (var para in s.Paras)
                {
                    if (para == "\f") { sb.Append("\\page\n"); continue; }
                    foreach (char c in Kit.Clean(para))
                    {
                        if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                        else if (c == '\t') sb.Append("\\tab ");
                        else if (c == '\n') sb.Append("\\line ");
                        else if (c > 127) sb.Append("\\u").Append((short)c).Append('?');
                        else sb.Append(c);
                    }
                    sb.Append("\\par\n");
                }
                if (i < Sections.Count - 1) sb.Append("\\sect\n");
            }
            sb.Append('}');
            return Encoding.ASCII.GetBytes(sb.ToString());
        }
    }
}

namespace Aspose.Words.Saving
{
    public enum PdfCompliance { Pdf15 }
    public enum PdfFontEmbeddingMode { EmbedAll }
    public enum PdfImageCompression { Jpeg }
    public enum PdfTextCompression { None }

    public abstract class SaveOptions
    {
        public SaveFormat SaveFormat { get; set; }
    }

    public class PdfSaveOptions : SaveOptions
    {
        public PdfSaveOptions() { SaveFormat = SaveFormat.Pdf; }
        public int JpegQuality { get; set; }
        public PdfCompliance Compliance { get; set; }
        public bool CreateNoteHyperlinks { get; set; }
        public bool ExportDocumentStructure { get; set; }
        public PdfFontEmbeddingMode FontEmbeddingMode { get; set; }
        public PdfImageCompression ImageCompression { get; set; }
        public PdfTextCompression TextCompression { get; set; }
    }
}
