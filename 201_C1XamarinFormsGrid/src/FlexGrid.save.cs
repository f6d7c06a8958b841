/*
 * Exports the grid as CSV, tab-separated text or HTML. Every Save overload leads to the one taking
 * a StreamWriter, opening a file or writer and choosing default options along the way. The
 * overload that creates the file stream or writer also disposes it. Both text formats share
 * SaveText, which walks the column-header rows and then the data rows panel by panel, using
 * per-format separator, escape and cell-format strings. HTML output writes a style block, a
 * colgroup, a thead and a tbody, with colspan and rowspan taken from the merge manager. Options
 * choose which headers are saved, whether text is formatted, and whether hidden rows and columns
 * are skipped.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Globalization;
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Grid
{
    public partial class FlexGrid
    {
        #region Save methods
        public void Save(string fileName, GridFileFormat format, Encoding encoding, GridSaveOptions options)
        {
            // FileMode.Create overwrites an existing file of the same name.
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, encoding, options);
            }
        }

        public void Save(string fileName, GridFileFormat format, GridSaveOptions options)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format, options);
            }
        }

        public void Save(string fileName, GridFileFormat format)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                Save(fs, format);
            }
        }

        /// <summary>
        /// Default options are formatted text plus the headers the grid currently shows. For
        /// example, Column visibility saves only the column headers.
        /// </summary>
        public void Save(Stream stream, GridFileFormat format)
        {
            GridSaveOptions options = GridSaveOptions.Formatted;
            switch (HeadersVisibility)
            {
                case GridHeadersVisibility.All:
                    options |= GridSaveOptions.SaveHeaders;
                    break;
                case GridHeadersVisibility.Column:
                    options |= GridSaveOptions.SaveColumnHeaders;
                    break;
                case GridHeadersVisibility.Row:
                    options |= GridSaveOptions.SaveRowHeaders;
                    break;
            }
            Save(stream, format, options);
        }

        public void Save(Stream stream, GridFileFormat format, GridSaveOptions options)
        {
            Save(stream, format, Encoding.UTF8, options);
        }

        public void Save(Stream stream, GridFileFormat format, Encoding encoding, GridSaveOptions options)
        {
            // Disposing the writer also closes the caller's stream.
            using (StreamWriter sw = new StreamWriter(stream, encoding))
            {
                Save(sw, format, options);
            }
        }

        /// <summary>
        /// A format outside the three handled cases writes nothing.
        /// </summary>
        public void Save(StreamWriter sw, GridFileFormat format, GridSaveOptions options)
        {
            switch (format)
            {
                case GridFileFormat.Csv:
                    {
                        // The CSV separator follows the current culture's list separator. Every
                        // cell is wrapped in double quotes, and quotes inside a cell are doubled.
                        string lstSep = GetCultureInfo().TextInfo.ListSeparator;
                        SaveText(sw, options, lstSep, "\"", "\"\"", "\"{0}\"");
                        break;
                    }

                case GridFileFormat.Text:
                    {
                        // Tab-separated text with no quoting, where tabs inside a cell become
                        // spaces.
                        SaveText(sw, options, "\t", "\t", " ", "{0}");
                        break;
                    }

                case GridFileFormat.Html:
                    {
                        SaveHtml(sw, options);
                        break;
                    }
            }
        }

        /// <summary>
        /// parms holds, in order: the separator, the text to replace inside each cell, its
        /// replacement, and the format string that wraps each cell.
        /// </summary>
        private void SaveText(StreamWriter sw, GridSaveOptions options, params string[] parms)
        {
            bool viewCols = (options & GridSaveOptions.SaveColumnHeaders) != 0;
            bool viewRows = (options & GridSaveOptions.SaveRowHeaders) != 0;

            // Each header line joins the top-left panel and the column-header panel, so header
            // cells line up with the row-header and data cells below them.
            if (viewCols)
            {
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
                {
                    StringBuilder sb = new StringBuilder();
                    if (viewRows)
                    {
                        SaveRow(sb, TopLeftCells, r, options, parms);
                    }
                    SaveRow(sb, ColumnHeaders, r, options, parms);
                    if (sb.Length > 0)
                    {
                        sw.WriteLine(sb.ToString());
                    }
                }
            }

            for (int r = 0; r < Cells.Rows.Count; r++)
            {
                StringBuilder sb = new StringBuilder();
                if (viewRows)
                {
                    SaveRow(sb, RowHeaders, r, options, parms);
                }

                SaveRow(sb, Cells, r, options, parms);

                // An empty builder, such as a row skipped as hidden, produces no line.
                if (sb.Length > 0)
                {
                    sw.WriteLine(sb.ToString());
                }
            }

            sw.Flush();
        }

        /// <summary>
        /// Appends one panel's part of a line to sb. A separator precedes every cell except the
        /// first in the line, and the sb.Length check covers cells already written by an earlier
        /// panel. For example, with a comma separator, cells a and b"c become "a","b""c".
        /// </summary>
        private void SaveRow(StringBuilder sb, GridPanel p, int row, GridSaveOptions options, string[] parms)
        {
            // With VisibleRows set, rows with zero height are skipped.
            bool viewRow = (options & GridSaveOptions.VisibleRows) != 0;
            if (viewRow && p.Rows[row].ActualHeight == 0)
            {
                return;
            }

            int nc = 0;
            bool formatted = (options & GridSaveOptions.Formatted) != 0;
            bool visCols = (options & GridSaveOptions.VisibleColumns) != 0;
            for (int c = 0; c < p.Columns.Count; c++)
            {
                if (!visCols || p.Columns[c].ActualWidth != 0)
                {
                    if (sb.Length > 0 || nc > 0)
                    {
                        sb.Append(parms[0]);
                    }
                    string str = GetCellText(p, row, c, formatted);
                    str = str.Replace(parms[1], parms[2]);
                    sb.AppendFormat(parms[3], str);
                    nc++;
                }
            }

            // In text format, a row whose only written cell is empty would leave the builder
            // empty and be dropped. A single space keeps it. For example, one visible column with
            // an empty cell writes " ".
            if (nc > 0 && sb.Length == 0)
            {
                sb.Append(' ');
            }
        }

        /// <summary>
        /// Formatted output uses the panel's display text. Otherwise it uses the raw value's
        /// ToString, and null becomes an empty string.
        /// </summary>
        private static string GetCellText(GridPanel panel, int row, int col, bool formatted)
        {
            if (formatted)
            {
                return panel.GetCellText(row, col);
            }
            else
            {
                return panel[row, col]?.ToString() ?? "";
            }
        }

        /// <summary>
        /// Unlike SaveText, headers are written only when both the grid's HeadersVisibility and the
        /// option flag include them.
        /// </summary>
        private void SaveHtml(StreamWriter sw, GridSaveOptions options)
        {
            sw.WriteLine("<html>");
            sw.WriteLine("<head>");
            sw.WriteLine("<style type='text/css'>");
            sw.WriteLine(GetCss(options));
            sw.WriteLine("</style>");
            sw.WriteLine("</head>");
            sw.WriteLine("<body>");
            sw.WriteLine("<table cellspacing='0'>");

            bool viewCols = HeadersVisibility.HasFlag(GridHeadersVisibility.Column) && options.HasFlag(GridSaveOptions.SaveColumnHeaders);
            bool viewRows = HeadersVisibility.HasFlag(GridHeadersVisibility.Row) && options.HasFlag(GridSaveOptions.SaveRowHeaders);

            bool visCols = options.HasFlag(GridSaveOptions.VisibleColumns);
            // 1. generate column def
            sw.WriteLine("<colgroup>");
            // Row-header columns come first when row headers are saved, matching the cell order in
            // each row. Columns with zero width are left out when VisibleColumns is set.
            var cols = (viewRows ? RowHeaderColumns.Concat(Columns) : Columns).Where(c => !visCols || c.ActualWidth > 0);

            foreach (var col in cols)
            {
                // Only absolute widths produce a CSS width, and a column background is appended
                // after it. For example, width 100 with a background gives style='width:100px;
                // background-color: …'.
                var width = GetCSSWidth(col.ActualDefaultWidth);
                string background = "";
                if (!col.BackgroundColor.IsDefaultColor())
                {
                    background = GetCSSBackground(col.BackgroundColor);
                }
                if (!string.IsNullOrWhiteSpace(background))
                {
                    width = width + (string.IsNullOrWhiteSpace(width) ? "" : "; ") + background;
                }
                if (!string.IsNullOrWhiteSpace(width))
                {
                    width = " style='" + width + "'";
                }
                sw.WriteLine("<col" + width + "/>");
            }
            sw.WriteLine("</colgroup>");

            // 2. ColumnHeaders
            if (viewCols)
            {
                sw.WriteLine("<thead>");
                for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
                {
                    StringBuilder sb = new StringBuilder();
                    if (viewRows)
                    {
                        SaveRowHtml(sb, TopLeftCells, r, options);
                    }
                    SaveRowHtml(sb, ColumnHeaders, r, options);
                    sw.WriteLine("<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine("</tr>");
                }
                sw.WriteLine("</thead>");
            }

            // 3. Content
            sw.WriteLine("<tbody>");
            // Every data row gets a tr element. SaveRowHtml adds no cells for a row skipped as
            // hidden.
            for (int r = 0; r < Rows.Count; r++)
            {
                StringBuilder sb = new StringBuilder();
                if (viewRows)
                {
                    SaveRowHtml(sb, RowHeaders, r, options);
                }
                SaveRowHtml(sb, Cells, r, options);
                sw.WriteLine("<tr>");
                sw.Write(sb.ToString());
                sw.WriteLine("</tr>");
            }
            sw.WriteLine("</tbody>");
            sw.WriteLine("</table>\r\n</body>\r\n</html>");
            sw.Flush();
        }
        /// <summary>
        /// Uses the grid's font when one is set, and falls back to 15 when FontSize is not finite.
        /// The size is converted from 96 units per inch to points at 72 per inch, so 15 becomes
        /// 11.25pt.
        /// </summary>
        string GetCss(GridSaveOptions options)
        {
            StringBuilder sb = new StringBuilder();

            string familyFont = "Segoe UI";
            var fontSize = 15.0;
            if (this.FontFamily != null)
            {
                familyFont = this.FontFamily;
            }
            if (DoubleEx.IsFinite(this.FontSize))
            {
                fontSize = this.FontSize;
            }

            sb.AppendLine("table {");
            sb.AppendLine("font-family:" + familyFont + ";");
            sb.AppendLine(string.Format("font-size:{0:0.##}pt;", fontSize / 96 * 72));
            sb.AppendLine("width:100%;");
            sb.AppendLine("border-spacing:0px;");
            sb.AppendLine("table-layout: fixed;");
            sb.AppendLine("white-space: nowrap;");
            sb.AppendLine("}");

            var alternatingBkg = AlternatingRowBackgroundColor;
            var alternatingFor = AlternatingRowTextColor;
            var odlRowBkg = RowBackgroundColor;
            var oddRowFor = RowTextColor;

            // When alternating colors are set, the even rows get their own rule, and the odd rows
            // carry the base row colors only where those differ from the theme. The .cell rule
            // then omits colors, so it does not override the row rules.
            bool alternatingColors = (!alternatingBkg.IsDefaultColor() || !alternatingFor.IsDefaultColor());
            if (alternatingColors)
            {
                if (!alternatingBkg.IsDefaultColor() || !alternatingFor.IsDefaultColor())
                {
                    sb.AppendLine("tbody tr:nth-child(even) {");
                    if (!alternatingBkg.IsDefaultColor())
                    {
                        sb.AppendLine(GetCSSBackground(alternatingBkg) + ";");
                    }
                    if (!alternatingFor.IsDefaultColor())
                    {
                        sb.AppendLine(GetCSSColor(alternatingFor) + ";");
                    }
                    sb.AppendLine("}");
                }
                if (odlRowBkg != ThemeEx.BackgroundColor || (!oddRowFor.IsDefaultColor() && oddRowFor != ThemeEx.ForegroundColor))
                {
                    sb.AppendLine("tbody tr:nth-child(odd) {");
                    if (odlRowBkg != ThemeEx.BackgroundColor)
                    {
                        sb.AppendLine(GetCSSBackground(odlRowBkg) + ";");
                    }
                    if (!oddRowFor.IsDefaultColor() && oddRowFor != ThemeEx.ForegroundColor)
                    {
                        sb.AppendLine(GetCSSColor(oddRowFor) + ";");
                    }
                    sb.AppendLine("}");
                }
            }

            sb.Append(GetCellTypeStyle(GridCellType.Cell, !alternatingColors));
            sb.Append(GetCellTypeStyle(GridCellType.ColumnHeader));
            sb.Append(GetCellTypeStyle(GridCellType.RowHeader));
            sb.Append(GetCellTypeStyle(GridCellType.TopLeft));
            return sb.ToString();
        }

        /// <summary>
        /// The class name comes from the cell type through ToCamel, the same conversion SaveRowHtml
        /// uses for each td's class, so the rules match the cells. Borders, colors that differ from
        /// the theme, padding and overflow go inside the rule.
        /// </summary>
        private string GetCellTypeStyle(GridCellType cellType, bool generateColors = true)
        {
            var sb = new StringBuilder();
            sb.AppendLine("." + cellType.ToString().ToCamel() + " {");

            string bdr;
            switch (cellType)
            {
                case GridCellType.Cell:
                    bdr = GetCSSBorder(GridLinesVisibility, GridLinesColor, GridLinesWidth);
                    if (!string.IsNullOrWhiteSpace(bdr))
                    {
                        sb.AppendLine(bdr + ";");
                    }
                    if (generateColors && RowBackgroundColor != ThemeEx.BackgroundColor)
                    {
                        sb.AppendLine(GetCSSBackground(RowBackgroundColor) + ";");
                    }
                    if (generateColors && !ColorEx.IsDefaultColor(RowTextColor) && RowTextColor != ThemeEx.ForegroundColor)
                    {
                        sb.AppendLine(GetCSSColor(RowTextColor) + ";");
                    }
                    break;

                case GridCellType.ColumnHeader:
                    bdr = GetCSSBorder(ColumnHeaderGridLinesVisibility, HeaderGridLinesColor, GridLinesWidth);
                    if (!string.IsNullOrWhiteSpace(bdr))
                    {
                        sb.AppendLine(bdr + ";");
                    }
                    if (generateColors && ColumnHeaderBackgroundColor != ThemeEx.BackgroundColor)
                    {
                        sb.AppendLine(GetCSSBackground(ColumnHeaderBackgroundColor) + ";");
                    }
                    if (generateColors && !ColumnHeaderTextColor.IsDefaultColor() && ColumnHeaderTextColor != ThemeEx.ForegroundColor)
                    {
                        sb.AppendLine(GetCSSColor(ColumnHeaderTextColor) + ";");
                    }
                    break;

                case GridCellType.RowHeader:
                    bdr = GetCSSBorder(RowHeaderGridLinesVisibility, HeaderGridLinesColor, GridLinesWidth);
                    if (!string.IsNullOrWhiteSpace(bdr))
                    {
                        sb.AppendLine(bdr + ";");
                    }
                    if (generateColors && RowHeaderBackgroundColor != ThemeEx.BackgroundColor)
                    {
                        sb.AppendLine(GetCSSBackground(RowHeaderBackgroundColor) + ";");
                    }
                    if (generateColors && !RowHeaderTextColor.IsDefaultColor() && RowHeaderTextColor != ThemeEx.ForegroundColor)
                    {
                        sb.AppendLine(GetCSSColor(RowHeaderTextColor) + ";");
                    }
                    break;

                case GridCellType.TopLeft:
                    bdr = GetCSSBorder(TopLeftHeaderGridLinesVisibility, HeaderGridLinesColor, GridLinesWidth);
                    if (!string.IsNullOrWhiteSpace(bdr))
                    {
                        sb.AppendLine(bdr + ";");
                    }
                    // The top-left background falls back to the column-header background through
                    // ColorEx.Cascade.
                    var background = ColorEx.Cascade(() => TopLeftCellBackgroundColor, () => ColumnHeaderBackgroundColor);
                    if (generateColors && background != ThemeEx.BackgroundColor)
                    {
                        sb.AppendLine(GetCSSBackground(background) + ";");
                    }
                    break;
            }

            // Every cell type gets the grid's CellPadding and hidden overflow, whatever its
            // colors.
            sb.AppendLine(GetCSSPadding(CellPadding) + ";");
            sb.AppendLine("overflow: hidden;");
            sb.AppendLine("}");
            return sb.ToString();
        }

        /// <summary>
        /// Writes a td only at the top-left cell of each merged range, sized with rowspan and
        /// colspan from the range. The other cells in the range are skipped because that td spans
        /// them. For example, a merged block 2 rows high and 3 columns wide produces one &lt;td
        /// rowspan='2' colspan='3'&gt;.
        /// </summary>
        private void SaveRowHtml(StringBuilder sb, GridPanel p, int row, GridSaveOptions options)
        {
            bool viewRow = (options & GridSaveOptions.VisibleRows) != 0;
            if (viewRow && p.Rows[row].ActualHeight == 0)
            {
                return;
            }

            bool formatted = (options & GridSaveOptions.Formatted) != 0;
            bool visCols = (options & GridSaveOptions.VisibleColumns) != 0;

            for (int col = 0; col < p.Columns.Count; col++)
            {
                var column = p.Columns[col];

                if (!visCols || column.ActualWidth != 0)
                {
                    var str = GetCellText(p, row, col, formatted);
                    str = HtmlEncode(str);
                    // Empty cells get &nbsp; so the td is never empty.
                    if (string.IsNullOrEmpty(str))
                    {
                        str = "&nbsp;";
                    }

                    var mr = MergeManager.GetMergedRange(p.CellType, new GridCellRange(row, col));
                    if (mr.Row == row && mr.Column == col)
                    {
                        var cmr = mr.Columns.Count();
                        string cs = cmr > 1 ? string.Format(" colspan='{0}'", cmr) : "";

                        var rmr = mr.Rows.Count();
                        string rs = rmr > 1 ? string.Format(" rowspan='{0}'", rmr) : "";

                        var alignment = GetCSSTextAlign(column.HorizontalAlignment);
                        string style = string.IsNullOrWhiteSpace(alignment) ? "" : " style='" + alignment + "'";

                        sb.Append("<td" + rs + cs + style + " class='" + p.CellType.ToString().ToCamel() + "'>" + str + "</td>\r\n");
                    }
                }
            }
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// Absolute lengths are truncated to whole pixels, so 80.7 becomes width:80px. Other
        /// lengths return null, and no width style is added.
        /// </summary>
        private static string GetCSSWidth(GridLength length)
        {
            if (length.IsAbsolute)
            {
                return string.Format("width:{0}px", (int)length.Value);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Any other alignment returns null, and no style attribute is added.
        /// </summary>
        private static string GetCSSTextAlign(LayoutAlignment alignment)
        {
            if (alignment == HorizontalAlignmentEx.Center)
            {
                return "text-align:center";
            }
            else if (alignment == HorizontalAlignmentEx.Right)
            {
                return "text-align:right";
            }
            return null;
        }

        /// <summary>
        /// Any visibility other than the three handled cases returns an empty string, which callers
        /// skip.
        /// </summary>
        private string GetCSSBorder(GridLinesVisibility visibility, Color color, double width)
        {
            string colorString = color.ToHexString(false);
            switch (visibility)
            {
                case GridLinesVisibility.Horizontal:
                    return string.Format("border-top: {0}px solid {1};border-bottom: {2}px solid {3}", new object[]
                    {
                        width,
                        colorString,
                        width,
                        colorString
                    });

                case GridLinesVisibility.Vertical:
                    return string.Format("border-left: {0}px solid {1};border-right: {2}px solid {3}", new object[]
                    {
                        width,
                        colorString,
                        width,
                        colorString
                    });

                case GridLinesVisibility.All:
                    return string.Format("border: {0}px solid {1}", width, colorString);
            }
            return "";
        }

        private string GetCSSColor(Color color)
        {
            return "color: " + color.ToHexString(false);
        }

        private string GetCSSBackground(Color background)
        {
            return "background-color: " + background.ToHexString(false);
        }

        /// <summary>
        /// CSS expects the order top, right, bottom, left.
        /// </summary>
        private string GetCSSPadding(Thickness padding)
        {
            return string.Format("padding: {0}px {1}px {2}px {3}px", new object[]
            {
                padding.Top,
                padding.Right,
                padding.Bottom,
                padding.Left
            });
        }
        /// <summary>
        /// Escapes only &amp;, &lt; and &gt;. The &amp; replacement runs first, so the ampersands
        /// added by the later replacements are not escaped again.
        /// </summary>
        private static string HtmlEncode(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }

            s = s.Replace("&", "&amp;");
            s = s.Replace("<", "&lt;");
            s = s.Replace(">", "&gt;");
            return s;
        }

        private System.Globalization.CultureInfo GetCultureInfo()
        {
            return System.Globalization.CultureInfo.CurrentCulture;
        }
        #endregion

    }
}
