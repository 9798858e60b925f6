// Stand-in for the commercial office-document library that the converter was written against:
// the presentation part (Aspose.Slides, Aspose.Slides.Export), written from the converter's calls
// only. A presentation is a list of slides holding text boxes and pictures. .pptx is read and
// written through OpenXml, binary .ppt input gives its slides' text (NPOI's OLE2 reader); PDF
// output is a plain stand-in that draws each slide's pictures and text on a page of the slide's
// size with PDFsharp.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides
{
    public enum LoadFormat { Auto, Pptx }
    public enum SlideSizeType { Custom }
    public enum SlideSizeScaleType { DoNotScale, EnsureFit }
    public enum ShapeType { Rectangle }
    public enum FillType { NotDefined, Picture }

    public class LoadOptions
    {
        public LoadOptions() { }
        public LoadOptions(LoadFormat format) { LoadFormat = format; }
        public LoadFormat LoadFormat { get; set; }
        public string DefaultRegularFont { get; set; }
        public string DefaultAsianFont { get; set; }
        public bool OnlyLoadDocumentProperties { get; set; }
    }

    public interface ISlide { ShapeCollection Shapes { get; } }
    public interface ILayoutSlide { ShapeCollection Shapes { get; } }
    public interface IPPImage { }
    public interface IPictureFrame { LineFormat LineFormat { get; } }

    public class MasterSlide { public ShapeCollection Shapes { get; } = new ShapeCollection(); }
    public class LineFormat { public FillFormat FillFormat { get; } = new FillFormat(); }
    public class FillFormat { public FillType FillType { get; set; } }

    internal sealed class Slide : ISlide { public ShapeCollection Shapes { get; } = new ShapeCollection(); }
    internal sealed class LayoutSlide : ILayoutSlide { public ShapeCollection Shapes { get; } = new ShapeCollection(); }
    internal sealed class PPImage : IPPImage { internal byte[] Data; }

    /// <summary>A text box or a picture, in points from the slide's top left. Text without a position flows down the slide.</summary>
    internal class Shape
    {
        internal double X, Y, W, H, Size = 18;
        internal bool Placed = true;
        internal string Text;
        internal byte[] Image;
        /// <summary>
        /// MemberwiseClone copies references, so a cloned Picture shares its image bytes and its
        /// LineFormat with the source; in Aspose.Slides a cloned slide gets its own shape and
        /// formatting objects.
        /// </summary>
        internal Shape Clone() => (Shape)MemberwiseClone();
    }

    internal sealed class Picture : Shape, IPictureFrame { public LineFormat LineFormat { get; } = new LineFormat(); }

    public class ShapeCollection
    {
        internal readonly List<Shape> List = new List<Shape>();
        public int Count => List.Count;
        public void RemoveAt(int index) => List.RemoveAt(index);
        public void Clear() => List.Clear();

        /// <summary>
        /// The shape type is ignored here, unlike in Aspose.Slides, where it sets the geometry of
        /// the new frame.
        /// </summary>
        public IPictureFrame AddPictureFrame(ShapeType type, float x, float y, float width, float height, IPPImage image)
        {
            var pic = new Picture { X = x, Y = y, W = width, H = height, Image = ((PPImage)image).Data };
            List.Add(pic);
            return pic;
        }
    }

    public class SlideCollection : IEnumerable<ISlide>
    {
        internal readonly List<ISlide> List = new List<ISlide>();
        public int Count => List.Count;
        public ISlide this[int index] => List[index];
        public void RemoveAt(int index) => List.RemoveAt(index);

        /// <summary>
        /// The layout is ignored and the slide starts with no shapes; in Aspose.Slides the new
        /// slide is based on the given layout.
        /// </summary>
        public ISlide AddEmptySlide(ILayoutSlide layout)
        {
            var slide = new Slide();
            List.Add(slide);
            return slide;
        }

        /// <summary>Adds a copy of a slide (from this or another presentation) at the end.</summary>
        public ISlide AddClone(ISlide source)
        {
            var slide = new Slide();
            slide.Shapes.List.AddRange(source.Shapes.List.Select(s => s.Clone()));
            List.Add(slide);
            return slide;
        }

        public IEnumerator<ISlide> GetEnumerator() => List.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MasterSlideCollection : IEnumerable<MasterSlide>
    {
        /// <summary>
        /// There is always one empty master, whatever was loaded; Aspose.Slides gives the
        /// presentation's own masters.
        /// </summary>
        readonly List<MasterSlide> _list = new List<MasterSlide> { new MasterSlide() };
        public IEnumerator<MasterSlide> GetEnumerator() => _list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LayoutSlideCollection
    {
        readonly List<ILayoutSlide> _list = new List<ILayoutSlide> { new LayoutSlide() };
        public ILayoutSlide this[int index] => _list[index];
    }

    public class ImageCollection
    {
        /// <summary>Keeps the image's data (JPEG stays JPEG, anything else becomes PNG).</summary>
        public IPPImage AddImage(System.Drawing.Image image)
        {
            var ms = new MemoryStream();
            var jpeg = image.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Jpeg.Guid;
            image.Save(ms, jpeg ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Png);
            return new PPImage { Data = ms.ToArray() };
        }
    }

    public class SlideSize
    {
        /// <summary>Without a size to set, only the kind is noted; the slide size stays as it is.</summary>
        public void SetSize(SlideSizeType type, SlideSizeScaleType scale) { }
    }

    public class Presentation : IDisposable
    {
        const double Emu = 12700;
        internal double W = 720, H = 540;

        public SlideCollection Slides { get; } = new SlideCollection();
        public MasterSlideCollection Masters { get; } = new MasterSlideCollection();
        public LayoutSlideCollection LayoutSlides { get; } = new LayoutSlideCollection();
        public ImageCollection Images { get; } = new ImageCollection();
        public SlideSize SlideSize { get; } = new SlideSize();

        /// <summary>A new presentation has one empty 720 x 540 pt slide.</summary>
        public Presentation() { Slides.AddEmptySlide(LayoutSlides[0]); }
        /// <summary>
        /// LoadOptions are ignored in all these constructors, so the whole file is read even with
        /// OnlyLoadDocumentProperties set, and the default fonts go unused; Aspose.Slides applies
        /// these options when it loads.
        /// </summary>
        public Presentation(string path, LoadOptions options) { Load(File.ReadAllBytes(path)); }
        public Presentation(Stream stream) { Load(Kit.ReadAll(stream)); }
        public Presentation(Stream stream, LoadOptions options) { Load(Kit.ReadAll(stream)); }

        /// <summary>A slide per PDF page (the size of the first page), with its text lines and pictures where they were.</summary>
        internal Presentation(IEnumerable<PlainPage> pages)
        {
            foreach (var page in pages)
            {
                if (Slides.Count == 0) { W = page.W; H = page.H; }
                var slide = (Slide)Slides.AddEmptySlide(LayoutSlides[0]);
                foreach (var it in page.Items)
                    slide.Shapes.List.Add(it.Image != null
                        ? new Picture { X = it.X, Y = it.Y, W = it.W, H = it.H, Image = it.Image }
                        : new Shape { X = it.X, Y = it.Y, W = Math.Max(it.Size, page.W - it.X), H = it.Size * 1.3, Size = it.Size, Text = it.Text });
            }
        }

        void Load(byte[] bytes)
        {
            if (Kit.IsOle(bytes)) { LoadPpt(bytes); return; }
            if (!Kit.IsZip(bytes)) throw new NotSupportedException("Only .pptx and .ppt presentations can be read by this stand-in.");
            using (var pd = PresentationDocument.Open(new MemoryStream(bytes), false))
            {
                var part = pd.PresentationPart ?? throw new InvalidDataException("The package has no presentation.");
                var size = part.Presentation?.SlideSize;
                if (size?.Cx != null && size.Cy != null) { W = size.Cx.Value / Emu; H = size.Cy.Value / Emu; }
                var ids = part.Presentation?.SlideIdList?.Elements<P.SlideId>() ?? Enumerable.Empty<P.SlideId>();
                foreach (var id in ids)
                {
                    var slidePart = (SlidePart)part.GetPartById(id.RelationshipId);
                    var slide = (Slide)Slides.AddEmptySlide(LayoutSlides[0]);
                    var tree = slidePart.Slide?.CommonSlideData?.ShapeTree;
                    if (tree == null) continue;
                    foreach (var el in tree.Descendants())
                    {
                        Shape shape = null;
                        if (el is P.Shape sp)
                            shape = new Shape { Text = string.Join("\n", sp.TextBody?.Elements<A.Paragraph>().Select(p => string.Concat(p.Descendants<A.Text>().Select(t => t.Text))) ?? new string[0]) };
                        else if (el is P.GraphicFrame gf)
                            shape = new Shape { Text = string.Join("\n", gf.Descendants<A.TableRow>().Select(r => string.Join("\t", r.Elements<A.TableCell>().Select(c => string.Concat(c.Descendants<A.Text>().Select(t => t.Text)))))) };
                        else if (el is P.Picture pic && pic.BlipFill?.Blip?.Embed?.Value is string rel && slidePart.GetPartById(rel) is ImagePart img)
                            using (var s = img.GetStream()) shape = new Picture { Image = Kit.ReadAll(s) };
                        if (shape == null || (shape.Image == null && string.IsNullOrWhiteSpace(shape.Text))) continue;
                        var xfrm = el.Descendants<A.Transform2D>().FirstOrDefault();
                        var off = xfrm?.Offset ?? (el as P.GraphicFrame)?.Transform?.Offset;
                        var ext = xfrm?.Extents ?? (el as P.GraphicFrame)?.Transform?.Extents;
                        if (off?.X != null && off.Y != null && ext?.Cx != null && ext.Cy != null)
                        { shape.X = off.X.Value / Emu; shape.Y = off.Y.Value / Emu; shape.W = ext.Cx.Value / Emu; shape.H = ext.Cy.Value / Emu; }
                        else shape.Placed = false;
                        var fontSize = el.Descendants<A.RunProperties>().FirstOrDefault(r => r.FontSize != null)?.FontSize;
                        if (fontSize != null) shape.Size = fontSize.Value / 100.0;
                        // A picture without a readable position is dropped, and grouped shapes are
                        // read flat because Descendants walks into groups; Aspose.Slides keeps
                        // both the positionless pictures and the groups.
                        if (shape.Image == null || shape.Placed) slide.Shapes.List.Add(shape);
                    }
                }
            }
        }

        /// <summary>
        /// A binary .ppt as it is saved in full: a slide per Slide record, holding as flowing text the
        /// text atoms of its drawing and of its entry in the slides' text list.
        /// </summary>
        void LoadPpt(byte[] bytes)
        {
            var listed = new List<List<string>>();
            var drawn = new List<List<string>>();
            var records = Kit.OleStream(Kit.Ole(bytes), "PowerPoint Document");
            Records(records, 0, records.Length, null, listed, drawn);
            for (int i = 0; i < Math.Max(listed.Count, drawn.Count); i++)
            {
                var slide = (Slide)Slides.AddEmptySlide(LayoutSlides[0]);
                var texts = (i < listed.Count ? listed[i] : new List<string>()).Concat(i < drawn.Count ? drawn[i] : new List<string>());
                // From a .ppt only the text is kept, as flowing boxes without positions;
                // Aspose.Slides also reads the file's shapes, positions and pictures.
                slide.Shapes.List.AddRange(texts.Select(t => new Shape { Text = t.Replace('\r', '\n').Replace('\v', '\n'), Placed = false }));
            }
        }

        /// <summary>Walks the records from pos to end; a text atom goes to into, the current slide's texts.</summary>
        static void Records(byte[] s, int pos, int end, List<string> into, List<List<string>> listed, List<List<string>> drawn)
        {
            while (pos + 8 <= end)
            {
                int head = BitConverter.ToUInt16(s, pos), type = BitConverter.ToUInt16(s, pos + 2), len = BitConverter.ToInt32(s, pos + 4);
                pos += 8;
                if (type == 0x03F3) listed.Add(into = new List<string>());            // SlidePersistAtom: the next slide in the text list
                else if (type == 0x0FA0) into?.Add(Encoding.Unicode.GetString(s, pos, len));   // TextCharsAtom
                else if (type == 0x0FA8) into?.Add(Encoding.GetEncoding(28591).GetString(s, pos, len));   // TextBytesAtom: the low bytes of UTF-16 (Latin-1)
                else if (type == 0x03EE) { drawn.Add(new List<string>()); Records(s, pos, pos + len, drawn[drawn.Count - 1], listed, drawn); }   // Slide
                else if ((head & 0xF) == 0xF && !(type == 0x0FF0 && head >> 4 != 0)) Records(s, pos, pos + len, into, listed, drawn);   // containers but the masters' and notes' text lists
                pos += len;
            }
        }

        public void Save(string path, Export.SaveFormat format) => File.WriteAllBytes(path, format == Export.SaveFormat.Pdf ? Pdf() : Pptx());

        public void Save(Stream stream, Export.SaveFormat format)
        {
            var b = format == Export.SaveFormat.Pdf ? Pdf() : Pptx();
            stream.Write(b, 0, b.Length);
        }

        /// <summary>
        /// Nothing is held, so Dispose does nothing here, whereas the Aspose.Slides Presentation
        /// releases its resources.
        /// </summary>
        public void Dispose() { }

        // ---- PDF: one page per slide ----

        byte[] Pdf() => Kit.WritePdf(Slides.List.Select(Page));

        PlainPage Page(ISlide slide)
        {
            var page = new PlainPage { W = W, H = H };
            double flowY = 36;
            foreach (var s in slide.Shapes.List)
            {
                if (s.Image != null) { page.Items.Add(new Item { X = s.X, Y = s.Y, W = s.W, H = s.H, Image = s.Image }); continue; }
                double x = s.Placed ? s.X : 36, y = s.Placed ? s.Y : flowY, width = s.Placed && s.W > s.Size ? s.W : W - 72;
                foreach (var line in Kit.Wrap(s.Text, width, s.Size))
                {
                    page.Items.Add(new Item { X = x, Y = y, Size = s.Size, Text = line });
                    y += s.Size * 1.2;
                }
                if (!s.Placed) flowY = y + s.Size * 0.5;
            }
            return page;
        }

        // ---- PPTX, written from scratch: one master, one blank layout, a theme and the slides ----

        const string Ns = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" " +
                          "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" " +
                          "xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";
        const string Tree = "<p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>";

        static void Feed(OpenXmlPart part, string xml)
        {
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml)))
                part.FeedData(ms);
        }

        static long E(double points) => (long)Math.Round(points * Emu);

        static string Xfrm(Shape s) =>
            $"<a:xfrm><a:off x=\"{E(s.X)}\" y=\"{E(s.Y)}\"/><a:ext cx=\"{E(Math.Max(1, s.W))}\" cy=\"{E(Math.Max(1, s.H))}\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom>";

        static string Theme()
        {
            string Color(string name, string rgb) => $"<a:{name}><a:srgbClr val=\"{rgb}\"/></a:{name}>";
            string Three(string s) => s + s + s;
            string font = "<a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/>";
            string fill = "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>";
            return "<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Office\"><a:themeElements>" +
                   "<a:clrScheme name=\"Office\">" + Color("dk1", "000000") + Color("lt1", "FFFFFF") + Color("dk2", "1F497D") + Color("lt2", "EEECE1") +
                   Color("accent1", "4F81BD") + Color("accent2", "C0504D") + Color("accent3", "9BBB59") + Color("accent4", "8064A2") +
                   Color("accent5", "4BACC6") + Color("accent6", "F79646") + Color("hlink", "0000FF") + Color("folHlink", "800080") + "</a:clrScheme>" +
                   $"<a:fontScheme name=\"Office\"><a:majorFont>{font}</a:majorFont><a:minorFont>{font}</a:minorFont></a:fontScheme>" +
                   "<a:fmtScheme name=\"Office\"><a:fillStyleLst>" + Three(fill) + "</a:fillStyleLst><a:lnStyleLst>" + Three($"<a:ln w=\"9525\">{fill}</a:ln>") +
                   "</a:lnStyleLst><a:effectStyleLst>" + Three("<a:effectStyle><a:effectLst/></a:effectStyle>") + "</a:effectStyleLst><a:bgFillStyleLst>" +
                   Three(fill) + "</a:bgFillStyleLst></a:fmtScheme></a:themeElements></a:theme>";
        }

        internal byte[] Pptx()
        {
            var ms = new MemoryStream();
            using (var pd = PresentationDocument.Create(ms, PresentationDocumentType.Presentation))
            {
                var pres = pd.AddPresentationPart();
                var master = pres.AddNewPart<SlideMasterPart>("rId1");
                var theme = master.AddNewPart<ThemePart>("rId2");
                pres.AddPart(theme, "rId2");
                var layout = master.AddNewPart<SlideLayoutPart>("rId1");
                layout.AddPart(master, "rId1");
                Feed(theme, Theme());
                Feed(layout, $"<p:sldLayout {Ns} type=\"blank\" preserve=\"1\"><p:cSld name=\"Blank\"><p:spTree>{Tree}</p:spTree></p:cSld>" +
                             "<p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>");
                Feed(master, $"<p:sldMaster {Ns}><p:cSld><p:bg><p:bgRef idx=\"1001\"><a:schemeClr val=\"bg1\"/></p:bgRef></p:bg><p:spTree>{Tree}</p:spTree></p:cSld>" +
                             "<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" accent4=\"accent4\" " +
                             "accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>" +
                             "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"rId1\"/></p:sldLayoutIdLst></p:sldMaster>");
                var ids = new StringBuilder();
                for (int i = 0; i < Slides.Count; i++)
                {
                    var part = pres.AddNewPart<SlidePart>("rId" + (i + 3));
                    part.AddPart(layout, "rId1");
                    var shapes = new StringBuilder();
                    int n = 2;
                    foreach (var s in Slides[i].Shapes.List)
                    {
                        n++;
                        if (s.Image != null)
                        {
                            var img = part.AddImagePart(Kit.ImageType(s.Image) == "image/jpeg" ? ImagePartType.Jpeg : ImagePartType.Png);
                            using (var data = new MemoryStream(s.Image)) img.FeedData(data);
                            shapes.Append($"<p:pic><p:nvPicPr><p:cNvPr id=\"{n}\" name=\"Picture {n}\"/><p:cNvPicPr/><p:nvPr/></p:nvPicPr>" +
                                          $"<p:blipFill><a:blip r:embed=\"{part.GetIdOfPart(img)}\"/><a:stretch><a:fillRect/></a:stretch></p:blipFill><p:spPr>{Xfrm(s)}</p:spPr></p:pic>");
                            continue;
                        }
                        var box = s.Placed ? s : new Shape { X = 36, Y = 36, W = W - 72, H = H - 72 };
                        string runs = string.Concat(Kit.Clean(s.Text).Split('\n').Select(p =>
                            $"<a:p><a:r><a:rPr lang=\"en-US\" sz=\"{(int)Math.Max(100, Math.Min(400000, s.Size * 100))}\" dirty=\"0\"/><a:t>{Kit.Xml(p)}</a:t></a:r></a:p>"));
                        shapes.Append($"<p:sp><p:nvSpPr><p:cNvPr id=\"{n}\" name=\"TextBox {n}\"/><p:cNvSpPr txBox=\"1\"/><p:nvPr/></p:nvSpPr><p:spPr>{Xfrm(box)}</p:spPr>" +
                                      $"<p:txBody><a:bodyPr wrap=\"square\" lIns=\"0\" tIns=\"0\" rIns=\"0\" bIns=\"0\"/><a:lstStyle/>{runs}</p:txBody></p:sp>");
                    }
                    Feed(part, $"<p:sld {Ns}><p:cSld><p:spTree>{Tree}{shapes}</p:spTree></p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sld>");
                    ids.Append($"<p:sldId id=\"{256 + i}\" r:id=\"rId{i + 3}\"/>");
                }
                long cx = Math.Max(914400, Math.Min(51206400, E(W))), cy = Math.Max(914400, Math.Min(51206400, E(H)));
                Feed(pres, $"<p:presentation {Ns}><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"rId1\"/></p:sldMasterIdLst>" +
                           (ids.Length > 0 ? $"<p:sldIdLst>{ids}</p:sldIdLst>" : "") +
                           $"<p:sldSz cx=\"{cx}\" cy=\"{cy}\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>");
            }
            return ms.ToArray();
        }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat { Pptx, Pdf }
}
