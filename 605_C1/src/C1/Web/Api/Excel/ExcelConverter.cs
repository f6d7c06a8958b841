// Written from the callers (367's ZenraFenHost, 043's DataBoundExcel.ExportWorkbook): the conversion of the workbook
// library's C1XLBook to the Excel API's workbook and back, cell values and their alignment and format.
namespace C1.Web.Api.Excel
{
    using System.Linq;
    using C1.ZenraFen;

    /// <summary>Converts between the workbook library's book and the API's workbook.</summary>
    internal static class WorkbookConverter
    {
        public static Workbook ToWorkbook(this C1XLBook book)
        {
            var styles = new CachedXLStyleConverter<XLStyle, Style>();
            var workbook = new Workbook();
            foreach (var xlSheet in book.Sheets.Cast<XLSheet>())
            {
                var sheet = new Worksheet { Name = xlSheet.Name };
                var columnCount = xlSheet.Columns.Count;
                for (var r = 0; r < xlSheet.Rows.Count; r++)
                {
                    var row = new Row();
                    for (var c = 0; c < columnCount; c++)
                    {
                        var xlCell = xlSheet[r, c];
                        row.Cells.Add(new Cell { Value = xlCell.Value, Style = styles.ConvertToCommonStyle(xlCell.Style, ToStyle) });
                    }
                    sheet.Rows.Add(row);
                }
                workbook.Sheets.Add(sheet);
            }
            return workbook;
        }

        public static C1XLBook ToC1XLBook(this Workbook workbook)
        {
            var book = Utils.NewC1XLBook();
            var styles = new CachedXLStyleConverter<Style, XLStyle>();
            for (var s = 0; s < workbook.Sheets.Count; s++)
            {
                var sheet = workbook.Sheets[s];
                // a new book has one sheet: the first sheet of the workbook fills it
                var xlSheet = s == 0 ? book.Sheets[0] : book.Sheets.Add();
                if (!string.IsNullOrEmpty(sheet.Name))
                {
                    xlSheet.Name = sheet.Name;
                }
                for (var r = 0; r < sheet.Rows.Count; r++)
                {
                    var cells = sheet.Rows[r].Cells;
                    for (var c = 0; c < cells.Count; c++)
                    {
                        var xlCell = xlSheet[r, c];
                        xlCell.Value = cells[c].Value;
                        xlCell.Style = styles.ConvertToCommonStyle(cells[c].Style, st => ToXLStyle(st, book));
                    }
                }
            }
            return book;
        }

        static Style ToStyle(XLStyle style)
        {
            var result = new Style { Format = string.IsNullOrEmpty(style.Format) ? null : style.Format };
            if (style.AlignHorz >= XLAlignHorzEnum.General && style.AlignHorz <= XLAlignHorzEnum.Justify)
            {
                result.HAlign = (HAlignType)(int)style.AlignHorz;
            }
            return result;
        }

        static XLStyle ToXLStyle(Style style, C1XLBook book)
        {
            var result = new XLStyle(book);
            if (style.HAlign.HasValue)
            {
                result.AlignHorz = (XLAlignHorzEnum)(int)style.HAlign.Value;
            }
            if (!string.IsNullOrEmpty(style.Format))
            {
                result.Format = style.Format;
            }
            return result;
        }
    }
}
