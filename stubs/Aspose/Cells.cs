// Stand-in for the commercial office-document library that the converter was written against:
// the spreadsheet part (Aspose.Cells, Aspose.Cells.Rendering), written from the converter's calls
// only. A workbook is a list of sheets holding cell values; .xls and .xlsx are read and written
// through NPOI. PDF output and sheet images are a plain stand-in: the cells' text laid out on
// pages (PDFsharp) or drawn on a bitmap (System.Drawing).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Aspose.Cells
{
    public enum SaveFormat { Auto, Pdf }

    public abstract class SaveOptions { }

    /// <summary>Saves the active sheet as text: cells joined by Separator, one line per row.</summary>
    public class TxtSaveOptions : SaveOptions
    {
        public char Separator { get; set; } = ',';
    }

    public class Workbook : IDisposable
    {
        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();

        /// <summary>A new workbook has one empty sheet.</summary>
        public Workbook() { Worksheets.Add("Sheet1"); }

        public Workbook(Stream stream)
        {
            var bytes = Kit.ReadAll(stream);
            var formatter = new DataFormatter(CultureInfo.InvariantCulture);
            using (var book = WorkbookFactory.Create(new MemoryStream(bytes)))
            {
                for (int i = 0; i < book.NumberOfSheets; i++)
                {
                    var sheet = book.GetSheetAt(i);
                    var ws = Worksheets[Worksheets.Add(sheet.SheetName)];
                    for (int r = 0; r <= sheet.LastRowNum; r++)
                    {
                        var row = sheet.GetRow(r);
                        var values = new List<object>();
                        for (int c = 0; row != null && c < row.LastCellNum; c++) values.Add(Value(row.GetCell(c), formatter));
                        ws.Rows.Add(values);
                    }
                }
                Worksheets.ActiveSheetIndex = book.NumberOfSheets > 0 ? book.ActiveSheetIndex : 0;
            }
        }

        /// <summary>One sheet per PDF page, one row per text line, a cell per wide-gapped part of the line.</summary>
        internal Workbook(IEnumerable<PlainPage> pages)
        {
            foreach (var page in pages)
                Worksheets[Worksheets.Add("Sheet" + (Worksheets.Count + 1))].Rows.AddRange(page.Lines.Select(l => l.Text.Split('\t').Cast<object>().ToList()));
        }

        static object Value(ICell cell, DataFormatter formatter)
        {
            if (cell == null) return null;
            var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric: return DateUtil.IsCellDateFormatted(cell) ? (object)formatter.FormatCellValue(cell) : cell.NumericCellValue;
                case CellType.String: return cell.StringCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                default: return null;
            }
        }

        internal static string Text(object value) =>
            value is double d ? d.ToString(CultureInfo.InvariantCulture) : value is bool b ? (b ? "TRUE" : "FALSE") : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";

        /// <summary>Format by extension: .xls is Excel 97-2003, .pdf is PDF, anything else .xlsx.</summary>
        public void Save(string path)
        {
            using (var fs = File.Create(path))
            {
                if (Kit.Ext(path) == ".pdf") Save(fs, SaveFormat.Pdf);
                else Write(fs, Kit.Ext(path) == ".xls");
            }
        }

        public void Save(Stream stream, SaveFormat format)
        {
            if (format == SaveFormat.Pdf)
            {
                var pages = new List<PlainPage>();
                foreach (var ws in Worksheets.List) ws.Layout(pages);
                var b = Kit.WritePdf(pages);
                stream.Write(b, 0, b.Length);
            }
            else Write(stream, false);
        }

        public void Save(Stream stream, SaveOptions options)
        {
            if (!(options is TxtSaveOptions txt)) { Write(stream, false); return; }
            var ws = Worksheets[Math.Max(0, Math.Min(Worksheets.ActiveSheetIndex, Worksheets.Count - 1))];
            var sb = new StringBuilder();
            foreach (var row in ws.Rows) sb.Append(string.Join(txt.Separator.ToString(), row.Select(Text))).Append("\r\n");
            var b = new UTF8Encoding(false).GetBytes(sb.ToString());
            stream.Write(b, 0, b.Length);
        }

        internal void Write(Stream stream, bool xls)
        {
            IWorkbook book = xls ? new HSSFWorkbook() : (IWorkbook)new XSSFWorkbook();
            int maxRows = xls ? 65536 : 1048576, maxCols = xls ? 256 : 16384;
            var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var ws in Worksheets.List)
            {
                string name = WorkbookUtil.CreateSafeSheetName(ws.Name);
                for (int n = 2; used.Contains(name); n++) name = WorkbookUtil.CreateSafeSheetName(ws.Name + " (" + n + ")");
                used.Add(name);
                var sheet = book.CreateSheet(name);
                for (int r = 0; r < Math.Min(ws.Rows.Count, maxRows); r++)
                {
                    var row = sheet.CreateRow(r);
                    for (int c = 0; c < Math.Min(ws.Rows[r].Count, maxCols); c++)
                    {
                        var v = ws.Rows[r][c];
                        if (v is double d) row.CreateCell(c).SetCellValue(d);
                        else if (v is bool b) row.CreateCell(c).SetCellValue(b);
                        else if (v != null) { var s = Kit.Clean(Text(v)); row.CreateCell(c).SetCellValue(s.Length > 32767 ? s.Substring(0, 32767) : s); }
                    }
                }
            }
            if (Worksheets.Count > 0) book.SetActiveSheet(Math.Max(0, Math.Min(Worksheets.ActiveSheetIndex, Worksheets.Count - 1)));
            var ms = new MemoryStream();
            book.Write(ms, true);
            ms.WriteTo(stream);
        }

        public void Dispose() { }
    }

    public class Worksheet
    {
        internal List<List<object>> Rows = new List<List<object>>();
        internal Worksheet(string name) { Name = name; }

        public string Name { get; internal set; }

        /// <summary>Copies the other sheet's cell values into this one.</summary>
        public void Copy(Worksheet source) { Rows = source.Rows.Select(r => r.ToList()).ToList(); }

        /// <summary>The sheet's text on A4 pages, cells of a row joined by tabs; at least one page.</summary>
        internal List<PlainPage> Layout(List<PlainPage> pages = null) =>
            Kit.Flow(Rows.Select(r => string.Join("\t", r.Select(Workbook.Text))), 595, 842, 36, 10, pages);
    }

    public class WorksheetCollection
    {
        internal readonly List<Worksheet> List = new List<Worksheet>();

        public int Count => List.Count;
        public Worksheet this[int index] => List[index];
        public Worksheet this[string name] => List.FirstOrDefault(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase));
        public int ActiveSheetIndex { get; set; }

        /// <summary>Adds an empty sheet at the end and returns its index.</summary>
        public int Add(string name)
        {
            List.Add(new Worksheet(name));
            return List.Count - 1;
        }

        public void Clear()
        {
            List.Clear();
            ActiveSheetIndex = 0;
        }
    }
}

namespace Aspose.Cells.Rendering
{
    public class ImageOrPrintOptions
    {
        public System.Drawing.Imaging.ImageFormat ImageFormat { get; set; } = System.Drawing.Imaging.ImageFormat.Png;
    }

    /// <summary>A sheet's laid-out pages drawn as bitmaps at 96 dpi, encoded in the format asked (EMF/WMF as PNG).</summary>
    public class SheetRender
    {
        readonly Worksheet _sheet;
        readonly ImageOrPrintOptions _options;

        public SheetRender(Worksheet sheet, ImageOrPrintOptions options) { _sheet = sheet; _options = options ?? new ImageOrPrintOptions(); }

        public System.Drawing.Bitmap ToImage(int pageIndex)
        {
            using (var bmp = Kit.Render(_sheet.Layout()[pageIndex], 96))
            {
                var ms = new MemoryStream();   // stays open: GDI+ reads the bitmap from it lazily
                Kit.Encode(bmp, _options.ImageFormat, ms);
                ms.Position = 0;
                return new System.Drawing.Bitmap(ms);
            }
        }
    }
}
