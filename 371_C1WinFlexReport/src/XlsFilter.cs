// Written from its caller (371's BraneLia.SupportedExportProviders lists ExportProvider.XlsxExportProvider and
// ExportProvider.XlsExportProvider; no Windows Forms part holds the document library's Excel export, and 443's
// ExportProvider has no such members): the XLS and XLSX export of a report's pages through the workbook library
// C1.ZenraFen (389_C1ZenraFen). Each page's texts go into one sheet, the pages one below the other: every distinct
// left of a text on a page is a column and every distinct top a row (within a point), a value keeps its type (a
// number stays a number) and the columns and rows take the texts' widths and the gaps between their tops. The
// providers are reached as ExportProvider's static members through C# 14 extension members.
using System;
using System.Collections.Generic;
using System.Linq;
using C1.ZenraFen;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>The XLS (Excel 97) format.</summary>
    public class XlsExportProvider : ExportProvider
    {
        public override string FormatName { get { return "Microsoft Excel 97 (XLS)"; } }

        public override string DefaultExtension { get { return "xls"; } }

        public override ExportFilter NewExporter() { return new XlsFilter(); }
    }

    /// <summary>The XLSX (Open XML) format.</summary>
    public class XlsxExportProvider : XlsExportProvider
    {
        public override string FormatName { get { return "Microsoft Excel Open XML (XLSX)"; } }

        public override string DefaultExtension { get { return "xlsx"; } }

        public override ExportFilter NewExporter() { return new XlsFilter { OpenXml = true }; }
    }

    /// <summary>Writes the pages' texts into the cells of a workbook's sheet.</summary>
    public class XlsFilter : ExportFilter
    {
        /// <summary>How near (in twips) texts' lefts (tops) lie to share a column (row); a point by default.</summary>
        public int Tolerance { get; set; } = 20;

        /// <summary>Whether pictures go on a layer over the cells; this export writes the pages' texts only.</summary>
        public bool PictureLayer { get; set; }

        /// <summary>Whether the workbook is written as XLSX (Open XML) rather than XLS.</summary>
        public bool OpenXml { get; set; }

        /// <summary>The name of the sheet; the report's when empty.</summary>
        public string SheetName { get; set; }

        public override ExportProvider ExportProvider
        {
            get { return OpenXml ? ExportProviders.Xlsx : ExportProviders.Xls; }
        }

        internal override void InternalExport(IExecutionContext context)
        {
            var book = new C1XLBook(); // the workbook's licence check
            var sheet = book.Sheets[0];
            string name = SheetName ?? (DocumentInfo != null ? DocumentInfo.Title : null);
            if (!string.IsNullOrEmpty(name))
                sheet.Name = name.Length > 31 ? name.Substring(0, 31) : name;
            var widths = new Dictionary<int, double>();
            int firstRow = 0, done = 0, count = Range.GetPageCount(1, Pages.Count);
            var pageNumbers = Range.GetEnumerator(1, Pages.Count);
            while (pageNumbers.MoveNext())
            {
                var page = Pages[pageNumbers.Current - 1];
                var units = page.Document != null ? page.Document.MeasurementUnits : UnitTypeEnum.Twip;
                var texts = new List<Text>();
                if (page.HasFragments)
                    Collect(page.Fragments, 0, 0, units, texts);
                if (texts.Count > 0)
                {
                    List<double> tops, lefts;
                    int[] rows = Bands(texts.Select(t => t.Y).ToList(), out tops);
                    int[] cols = Bands(texts.Select(t => t.X).ToList(), out lefts);
                    var heights = new double[tops.Count];
                    for (int i = 0; i < texts.Count; i++)
                    {
                        var t = texts[i];
                        int r = rows[i], c = cols[i];
                        var cell = sheet[firstRow + r, c];
                        cell.Value = cell.Value == null ? t.Value : cell.Value + " " + t.Value;
                        double w = c + 1 < lefts.Count ? lefts[c + 1] - lefts[c] : t.Width;
                        double old;
                        widths[c] = widths.TryGetValue(c, out old) ? Math.Max(old, w) : w;
                        heights[r] = r + 1 < tops.Count ? tops[r + 1] - tops[r] : Math.Max(heights[r], t.Height);
                    }
                    for (int r = 0; r < tops.Count; r++)
                        sheet.Rows[firstRow + r].Height = (int)Math.Round(heights[r]);
                    firstRow += tops.Count;
                }
                IExecutionContextExt.LongOperationThrowIfCancelled(context, (double)++done / Math.Max(1, count));
            }
            foreach (var kv in widths)
                sheet.Columns[kv.Key].Width = (int)Math.Round(kv.Value);
            book.Save(GetMainStream(), OpenXml ? FileFormat.OpenXml : FileFormat.Biff8);
        }

        // the texts of the fragments and their children, placed in twips from the page's top left
        static void Collect(IEnumerable<RenderFragment> fragments, double x, double y, UnitTypeEnum units, List<Text> texts)
        {
            foreach (var f in fragments)
            {
                var b = f.Bounds;
                double left = x + Unit.Convert(b.X, units, UnitTypeEnum.Twip), top = y + Unit.Convert(b.Y, units, UnitTypeEnum.Twip);
                var tf = f as RenderTextFragment;
                if (tf != null)
                {
                    string s = tf.GetText();
                    if (!string.IsNullOrEmpty(s))
                    {
                        // a value shown whole keeps its type; a part of a split text is its text
                        var rv = tf.RenderObject as RenderValue;
                        object value = rv != null && rv.Value != null && !(rv.Value is string) && rv.Value is IConvertible && s == rv.Text ? rv.Value : (object)s;
                        texts.Add(new Text
                        {
                            X = left, Y = top, Value = value,
                            Width = Unit.Convert(b.Width, units, UnitTypeEnum.Twip),
                            Height = Unit.Convert(b.Height, units, UnitTypeEnum.Twip),
                        });
                    }
                }
                if (f.HasChildFragments)
                    Collect(f.ChildFragments, left + Unit.Convert(f.ContentOffset.Left, units, UnitTypeEnum.Twip),
                        top + Unit.Convert(f.ContentOffset.Top, units, UnitTypeEnum.Twip), units, texts);
            }
        }

        // the band of each value: sorted, a value further than the tolerance from its band's first value starts a new
        // band; starts holds each band's first value
        int[] Bands(List<double> values, out List<double> starts)
        {
            var bands = new int[values.Count];
            var firsts = new List<double>();
            foreach (int i in Enumerable.Range(0, values.Count).OrderBy(i => values[i]))
            {
                if (firsts.Count == 0 || values[i] - firsts[firsts.Count - 1] > Tolerance)
                    firsts.Add(values[i]);
                bands[i] = firsts.Count - 1;
            }
            starts = firsts;
            return bands;
        }

        class Text
        {
            public double X, Y, Width, Height;
            public object Value;
        }
    }

    /// <summary>The Excel formats' shared providers, as ExportProvider's static members (ExportProvider.XlsExportProvider).</summary>
    public static class ExportProviders
    {
        public static readonly ExportProvider Xls = new XlsExportProvider();
        public static readonly ExportProvider Xlsx = new XlsxExportProvider();

        extension(ExportProvider)
        {
            public static ExportProvider XlsExportProvider { get { return Xls; } }

            public static ExportProvider XlsxExportProvider { get { return Xlsx; } }
        }
    }
}
