/*
 * Copies a grid's columns, header rows and visible data rows into an xlsx workbook, and fills a
 * grid back from a workbook sheet. Saving opens a workbook from an embedded template and adds
 * columns, then optional header rows, then data rows, in that order. Each cell gets its own style,
 * built from a number format and a bold flag through the workbook's style sheet. Loading unbinds
 * and clears the grid, rebuilds columns and rows from the sheet, and turns date-formatted numbers
 * back into DateTime values. Number formats go through XLNumberFormat in both directions.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Xml.Linq;
using C1.C1Zip;
using C1.Silverlight.FlexGrid;
namespace C1.Silverlight.FlexGridExcel
{
    /// <summary>
    /// Static helper that moves a BrateTra's contents to and from an xlsx workbook, converting
    /// .NET format strings to and from spreadsheet number format codes.
    /// </summary>
    public class ExcelEngine
	{
        /// <summary>
        /// Static and shared by every export: when false, SaveContent writes no header rows and the
        /// sheet starts with data.
        /// </summary>
        public static bool SaveColumnHeaders = true;

        /// <summary>
        /// Found by a substring match against the assembly's manifest resource names, not by exact
        /// name.
        /// </summary>
        public const string TEMPLATE_FILE_NAME = "template.zip";
        public const string SHEET_NAME = "Sheet1";

        #region Save xlsx file

        /// <summary>
        /// Builds the workbook on the embedded template, fills it from the grid, then writes it to
        /// the caller's stream; the stream is written to but not closed here.
        /// </summary>
        public static void SaveXlsxFile(BrateTra flex, System.IO.Stream stream)
        {
            var templateStream = GetZipStream(TEMPLATE_FILE_NAME);
            var book = new XLWorkbook(templateStream, SHEET_NAME);
            SaveContent(flex, book);
            book.Save(stream);
        }

        #endregion Save xlsx file

        #region Load xlsx file

        /// <summary>
        /// sheetName picks the sheet to read. With headersInFirstRow, the first sheet row becomes
        /// column headers rather than a data row.
        /// </summary>
        public static void LoadXlsxFile(BrateTra flex, System.IO.Stream stream, string sheetName, bool headersInFirstRow)
        {
            var book = new XLWorkbook(stream, sheetName);
            LoadFlexGrid(book, flex, headersInFirstRow);
        }

        #endregion Load xlsx file

        #region utils

        /// <summary>
        /// Returns the first resource whose name contains fileName; First throws
        /// InvalidOperationException when no resource matches.
        /// </summary>
        private static System.IO.Stream GetZipStream(string fileName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var name = assembly.GetManifestResourceNames().First(i => i.Contains(fileName));
            return assembly.GetManifestResourceStream(name);
        }

        /// <summary>
        /// Columns must be added before any row, and header rows before data rows, because AddRow
        /// appends rows in call order.
        /// </summary>
        private static void SaveContent(BrateTra flex, XLWorkbook book)
        {
            var wks = book.Sheet;
            wks.SummaryBelow = flex.GroupRowPosition == GroupRowPosition.BelowData;

            foreach (var col in flex.ColumnHeaders.Columns)
            {
                // Column width comes from the grid's rendered ActualWidth; a column style is set
                // only when the column has an explicit Format.
                var xlcol = wks.AddColumn(col.ActualWidth);
                if (!string.IsNullOrEmpty(col.Format))
                {
                    XLCellFormat format = GetCellFormat(book.StyleSheet, col.DataType, col.Format, false);
                    xlcol.Style = book.StyleSheet.AddValue(format);
                }
            }

            if (SaveColumnHeaders)
            {
                // save headers
                for (int r = 0; r < flex.ColumnHeaders.Rows.Count; r++)
                {
                    XLRow row = wks.AddRow();
                    for (int c = 0; c < flex.ColumnHeaders.Columns.Count; c++)
                    {
                        // A null header cell falls back to the column's ColumnName. Header cells
                        // are always bold strings with no number format.
                        var val = flex.ColumnHeaders[r, c] != null ? flex.ColumnHeaders[r, c].ToString() : flex.Columns[c].ColumnName;
                        var cell = row.AddCell();
                        XLCellFormat cf = GetCellFormat(book.StyleSheet, typeof(string), null, true);
                        cell.Style = book.StyleSheet.AddValue(cf);
                        cell.Value = val;
                    }
                }
            }

            SaveRows(flex, book);
        }

        /// <summary>
        /// Writes one sheet row per grid row with nonzero ActualHeight, so hidden rows and rows
        /// inside collapsed groups are left out.
        /// </summary>
        private static void SaveRows(BrateTra flex, XLWorkbook book)
        {
            // Outline levels: a group row keeps its Level and, when the grid has groups, every
            // data row sits one deeper. With group levels 0 and 1, maxOutlineLevel is 1 and data
            // rows get level 2. With no groups, maxOutlineLevel is -1 and data rows get no level.
            int maxOutlineLevel = GetMaxOutlineLevel(flex);
            bool hasGroups = maxOutlineLevel > -1;
            var groupRowPosition = flex.GroupRowPosition;

            for (int r = 0; r < flex.Rows.Count; r++)
            {
                var flexRow = flex.Rows[r];

                // skip hidden rows and collapsed group rows
                if (flexRow.ActualHeight == 0)
                {
                    continue;
                }

                var groupRow = flexRow as GroupRow;
                var xlRow = book.Sheet.AddRow();
                if (groupRow != null)
                {
                    xlRow.OutlineLevel = groupRow.Level;
                }
                else if (hasGroups)
                {
                    // not a GroupRow, but has GroupRows, so place it one level below the deepest group
                    xlRow.OutlineLevel = maxOutlineLevel + 1;
                }

                bool firstVisibleCell = true;
                // Group rows are always written bold, and other rows only when their FontWeight is
                // explicitly Bold.
                var bold = groupRow != null || (flexRow.FontWeight.HasValue && flexRow.FontWeight.Value == FontWeights.Bold);
                for (int c = 0; c < flex.Columns.Count; c++)
                {
                    var flexCol = flex.Columns[c];
                    var obj = flex[r, c];

                    // try to determine the format
                    var format = flexCol.Format;
                    // A column's Format wins; the binding's StringFormat is used only when Format
                    // is null or empty.
                    if (string.IsNullOrEmpty(format) && flexCol.Binding != null)
                        format = flexCol.Binding.StringFormat;

                    // try to convert strings to numbers
                    if (obj is string)
                    {
                        var colType = flex.Columns[c].DataType;
                        if (colType == null || colType == typeof(object))
                        {
                            double number;
                            var ci = System.Globalization.CultureInfo.InvariantCulture;
                            var ss = System.Globalization.NumberStyles.Any;
                            // NumberStyles.Any with the invariant culture accepts group
                            // separators, currency signs and parentheses. For "(1,234.50)" this
                            // yields -1234.5, and BuildFormat gives "#,##0.00;(#,##0.00)", so the
                            // cell is written as a number that still looks the same.
                            if (double.TryParse(obj as string, ss, ci, out number))
                            {
                                // missing format: try to guess
                                if (format == null)
                                    format = BuildFormat(obj as string);

                                // save as number, not string
                                obj = number;
                            }
                        }
                        else if (colType == typeof(string) && flexCol.Binding != null && flexCol.Binding.Converter != null)
                        {
                            var b = flexCol.Binding;
                            // For typed string columns with a converter, the exported value is the
                            // converter's output, not the raw string.
                            obj = b.Converter.Convert(obj, colType, b.ConverterParameter, b.ConverterCulture);
                        }
                    }

                    // group header?
                    if (obj == null)
                    {
                        // Only the first visible cell of a group row with no value gets the group
                        // header text from GroupHeaderConverter.
                        if (firstVisibleCell && groupRow != null)
                        {
                            obj = flex.GroupHeaderConverter.Convert(null, typeof(string), groupRow, System.Globalization.CultureInfo.CurrentUICulture);
                        }
                    }

                    // convert dates to OADate
                    var val = obj;
                    // The spreadsheet stores dates as OLE Automation serial numbers; when ToOADate
                    // throws, the DateTime object itself is kept as the value.
                    if (obj is System.DateTime)
                    {
                        try
                        {
                            val = ((DateTime)obj).ToOADate();
                        }
                        catch
                        {
                            // datetime is not rendered correctly in any Excel
                            // http://stackoverflow.com/questions/10294635/why-does-excel-interpret-some-dates-incorrectly
                        }
                    }

                    // add cell and style
                    var cell = xlRow.AddCell();
                    cell.Value = val;
                    // The style uses the column's declared DataType, not the type of the possibly
                    // converted value, so date conversion of formats follows the column.
                    var cf = GetCellFormat(book.StyleSheet, flexCol.DataType, format, bold);
                    cell.Style = book.StyleSheet.AddValue(cf);

                    // stop saving group headers after we see non-zero width
                    if (firstVisibleCell && flexCol.ActualWidth > 0)
                    {
                        // Columns of zero width before the first visible one are also candidates
                        // for the group header; once a column with width is passed, no later cell
                        // gets it.
                        firstVisibleCell = false;
                    }
                }
            }
        }
        // build reasonable format code to match data in string
        static string BuildFormat(string value)
        {
            // Builds a format that mimics how a numeric string was written. Example: "1,234.50"
            // gives "0", then "0.00" for the two decimals, then "#,##0.00" for the comma; a "("
            // adds a parenthesised negative section.
            string fmt = "0";

            // number of decimals
            var match = System.Text.RegularExpressions.Regex.Match(value, @"\.[0-9]+");
            if (match.Success)
            {
                // The match includes the dot, so ".50" has length 3 and gives 2 decimal places.
                var decimals = match.Captures[0].Length - 1;
                fmt += "." + new string('0', decimals);
            }

            // include group separator if present
            bool grp = value.IndexOf(',') > -1;
            if (grp)
            {
                fmt = "#,##" + fmt;
            }

            // add '()' for negative numbers
            if (value.IndexOf('(') > -1)
            {
                // The same pattern is used for both sections, the negative one wrapped in
                // parentheses.
                fmt = string.Format("{0};({0})", fmt);
            }

            return fmt;
        }

        /// <summary>
        /// Returns -1 when there are no group rows; SaveRows uses that to leave data rows without
        /// an outline level.
        /// </summary>
        private static int GetMaxOutlineLevel(BrateTra flex)
        {
            var level = -1;
            for (int r = 0; r < flex.Rows.Count; r++)
            {
                var flexRow = flex.Rows[r];
                var groupRow = flexRow as GroupRow;
                if (groupRow != null)
                {
                    level = Math.Max(level, groupRow.Level);
                }
            }
            return level;
        }

        /// <summary>
        /// The number format is attached only when numberFormat is non-empty, while a font entry
        /// with the bold flag is always attached. The ids returned by the style sheet's AddValue
        /// calls are what the cell format stores.
        /// </summary>
        private static XLCellFormat GetCellFormat(XLStyles styleSheet, Type dataType, string numberFormat, bool bold)
        {
            var result = new XLCellFormat();

            if (!string.IsNullOrEmpty(numberFormat))
            {
                // Nullable column types are unwrapped so that, for example, DateTime? is converted
                // as a date format rather than as an unknown type.
                if (dataType != null && dataType.IsGenericType && dataType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    dataType = Nullable.GetUnderlyingType(dataType);
                }
                var fmt = new XLNumberFormat();
                fmt.SetDotNetFormat(numberFormat, dataType);
                var fmtId = styleSheet.AddValue(fmt);
                result.ApplyNumberFormat = true;
                result.NumberFormatId = fmtId;
            }

            var font = new XLFont();
            font.Bold = bold;
            var fontId = styleSheet.AddValue(font);
            result.ApplyFont = true;
            result.FontId = fontId;

            return result;
        }

        /// <summary>
        /// Parses the first zip entry whose name ends with fileName and stops searching there;
        /// returns null when no entry matches or its reader is null.
        /// </summary>
        private static XDocument LoadDocument(C1ZipFile zipFile, string fileName)
        {
            XDocument doc = null;
            foreach (C1ZipEntry zipEntry in zipFile.Entries)
            {
                if (zipEntry.FileName.EndsWith(fileName))
                {
                    using (var zipStream = zipEntry.OpenReader())
                    {
                        if (zipStream != null)
                        {
                            doc = XDocument.Load(zipStream);
                        }
                        break;
                    }
                }
            }
            return doc;
        }
        /// <summary>
        /// Rows are appended to the grid before their cells are set, so flex[r, c] always refers to
        /// an existing row. Extra columns are created whenever a sheet row has more cells than the
        /// sheet declares columns.
        /// </summary>
        private static void LoadFlexGrid(XLWorkbook book, BrateTra flex, bool headersInFirstRow)
        {
            // Unbinds the grid and clears its rows and columns so they can be added by hand.
            flex.ItemsSource = null;
            flex.Rows.Clear();
            flex.Columns.Clear();
            // load columns
            foreach (var col in book.Sheet.Columns)
            {
                // Each sheet column gives its width and number format to a new grid column.
                flex.Columns.Add(CreateFlexColumn(col, book.StyleSheet));
            }

            // load rows and cells
            int r = 0;
            // r counts every sheet row, including a header row, so grid row indexes match sheet
            // row indexes until the header row is removed at the end.
            foreach (var row in book.Sheet.Rows)
            {
                // create flex row
                flex.Rows.Add(CreateFlexRow(row));

                // load cells
                int c = 0;
                foreach (var cell in row.Cells)
                {
                    // allocate more columns if needed
                    if (flex.Columns.Count <= c)
                    {
                        // New columns added here have no width or format; the first formatted cell
                        // in the column supplies a format.
                        flex.Columns.Add(new Column());
                    }

                    // use first row as headers if the user chose that option
                    if (headersInFirstRow && r == 0)
                    {
                        // A null header value becomes an empty header.
                        flex.Columns[c].Header = (GetValue(cell, book) ?? string.Empty).ToString();
                    }
                    else
                    {
                        // assign column number format from number format
                        var fmt = GetNumberFormat(cell.Style, book.StyleSheet);
                        if (!string.IsNullOrEmpty(fmt) && string.IsNullOrEmpty(flex.Columns[c].Format))
                        {
                            // The first cell with a number format sets the column Format, and
                            // later cells in that column cannot change it.
                            flex.Columns[c].Format = fmt;
                        }

                        // add cell value
                        flex[r, c] = GetValue(cell, book);
                    }

                    c++;
                }
                r++;
            }
            if (headersInFirstRow)
            {
                // The header row was added as an empty grid row to keep indexes aligned, and it is
                // removed only after all cells are loaded.
                flex.Rows.RemoveAt(0);
            }
        }
        private static Column CreateFlexColumn(XLColumn col, XLStyles styleSheet)
        {
            var flexCol = new Column();
            if (col.Width.HasValue)
            {
                // width is defined in document points are 1/72 of an inch:
                // http://schemas.openxmlformats.org/spreadsheetml/2006/main

                // points -> pixels based on 96 DPI
                var width = (col.Width.Value / 72) * 96;
                // Example: a width of 54 points becomes 54 / 72 * 96 = 72 pixels.
                flexCol.Width = new GridLength(width);
            }

            // set up number format to be used by cell values
            flexCol.Format = GetNumberFormat(col.Style, styleSheet);

            // done
            return flexCol;
        }

        /// <summary>
        /// Height uses the same conversion as column width, for example 15 points becomes 20
        /// pixels. Hidden sheet rows become invisible grid rows, not removed ones.
        /// </summary>
        private static Row CreateFlexRow(XLRow row)
        {
            var flexRow = new Row();
            if (row.Height.HasValue)
            {
                // height is defined in points, with 1/72 of an inch:
                // http://schemas.openxmlformats.org/spreadsheetml/2006/main
                flexRow.Height = (row.Height.Value / 72) * 96;
            }
            if (row.Hidden)
            {
                flexRow.Visible = false;
            }
            return flexRow;
        }

        /// <summary>
        /// Shared strings are looked up by index; other cells whose .NET format looks like a date
        /// become DateTime values, and the rest are returned as stored.
        /// </summary>
        private static object GetValue(XLCell cell, XLWorkbook workbook)
        {
            // deal with shared strings
            if (cell.IsSharedString)
            {
                string value = string.Empty;
                // For a shared-string cell, the stored value is the index into the workbook's
                // shared string table, parsed with the invariant culture.
                int id = int.Parse(cell.Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                workbook.SharedStrings.TryGetValue(id, out value);
                return value;
            }

            // deal with number formats
            var fmt = GetNumberFormat(cell.Style, workbook.StyleSheet);
            if (!string.IsNullOrEmpty(fmt))
            {
                // deal with fixed date formats
                // 14 - 22	 m/d/yy; h:mm; mm:ss; etc...
                // http://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.numberingformat.aspx
                int indexCode;
                double val;
                // A format is treated as a date when it is a built-in id from 14 to 22 or contains
                // "m", "d" or "yy". Example: a value of 45000 with format "M/d/yyyy" parses as a
                // double and comes back as a DateTime.
                if (int.TryParse(fmt, out indexCode) && indexCode >= 14 && indexCode <= 22
                    || fmt.Contains("m") || fmt.Contains("d") || fmt.Contains("yy"))
                {
                    if (double.TryParse(cell.Value.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val))
                    {
                        try
                        {
                            // FromOADate throws for serial numbers out of its range; those values
                            // are returned unconverted.
                            return DateTime.FromOADate(val);
                        }
                        catch
                        {
                            // value not really a date
                        }
                    }
                }
            }

            // all other formats return unconverted values
            return cell.Value;
        }

        /// <summary>
        /// Despite its name, numFmtId is the cell's style index. The lookup goes style index, then
        /// cell format, then that format's NumberFormatId, then the number format, which is
        /// converted to a .NET format string. Any missing step yields an empty string.
        /// </summary>
        private static string GetNumberFormat(int? numFmtId, XLStyles styleSheet)
        {
            if (styleSheet != null && numFmtId != null)
            {
                XLCellFormat cf;
                if (styleSheet.TryGetValue(numFmtId.Value, out cf))
                {
                    XLNumberFormat nf;
                    if (cf.NumberFormatId != null)
                    {
                        if (styleSheet.TryGetValue(cf.NumberFormatId.Value, out nf))
                        {
                            return nf.GetDotNetFormat();
                        }
                    }
                }
            }
            return string.Empty;
        }
       #endregion utils
    }
}
