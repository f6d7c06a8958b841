/*
 * Turns a grid model into a spreadsheet (XLS, XLSX or CSV) written to a stream. Export picks the
 * file format and GenerateWorkbook builds a one-sheet workbook, which ExportGrid fills in a fixed
 * order: column widths, the grid style, the header, body and footer sections, an optional trial
 * notice, merged ranges, and finally the color palette. A private ExportContext carries the shared
 * state through that walk. This state includes the current section, row and template cell that
 * decide which cells a style is applied to, the running row offset between sections, and the
 * XLStyle given to each grid cell. It also holds the colors and merged ranges collected along the
 * way and the template rows that later data and group rows copy their styles from.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;
using C1.ZenraFen;
using C1.Web.Wijmo.ExportService.Exporters;
using C1.Web.Wijmo.ExportService.Grid.Models;
using C1.Web.Wijmo.ExportService.Licenses;
using C1.Web.Wijmo.ExportService.Models;
using Cell = C1.Web.Wijmo.ExportService.Grid.Models.Cell;
using ExcelFileFormat = C1.ZenraFen.FileFormat;
using GridCell = C1.Web.Wijmo.ExportService.Grid.Models.Cell;
using Image = System.Drawing.Image;
using Section = C1.Web.Wijmo.ExportService.Grid.Models.Section;
using Style = C1.Web.Wijmo.ExportService.Grid.Models.Style;

namespace C1.Web.Wijmo.ExportService.Grid.Exporters
{
    /// <summary>
    /// See <see cref="IExporter{T}"/>
    /// </summary>
    internal class ExcelExporter : IExporter<Models.Grid>
    {
        /// <summary>
        /// Maps the requested file type to a workbook save format, builds the workbook, then saves
        /// it; a file type not listed in the switch keeps the Default format chosen first.
        /// </summary>
        public void Export(Models.Grid grid, Stream outputStream)
        {
            ExcelFileFormat excelFileFormat = ExcelFileFormat.Default;
            switch (grid.ExportSetting.FileType)
            {
                case ExportFileType.Csv:
                    excelFileFormat = ExcelFileFormat.Csv;
                    break;
                case ExportFileType.Xls:
                    excelFileFormat = ExcelFileFormat.Default;
                    break;
                case ExportFileType.Xlsx:
                    excelFileFormat = ExcelFileFormat.OpenXml;
                    break;
            }

            var book = GenerateWorkbook(grid);

            // For OpenXml the palette assembled by ExportColors is replaced with an empty array
            // before saving.
            if (excelFileFormat == ExcelFileFormat.OpenXml)
            {
                book.Palette = new Color[0];
            }

            book.Save(outputStream, excelFileFormat);
        }

        /// <summary>
        /// Creates a new workbook whose compatibility mode matches the file type (CSV and unlisted
        /// types stay NoLimits), configures its first sheet and fills it through ExportGrid.
        /// </summary>
        private static C1XLBook GenerateWorkbook(Models.Grid grid)
        {
            CompatibilityMode compatibilityMode = CompatibilityMode.NoLimits;
            switch (grid.ExportSetting.FileType)
            {
                case ExportFileType.Xls:
                    compatibilityMode = CompatibilityMode.Biff8;
                    break;
                case ExportFileType.Xlsx:
                    compatibilityMode = CompatibilityMode.Excel2007;
                    break;
                case ExportFileType.Csv:
                    compatibilityMode = CompatibilityMode.NoLimits;
                    break;
            }

            var excelSetting = grid.ExportSetting.Excel;
            var workbook = new C1XLBook
            {
                Author = excelSetting.Author,
                CompatibilityMode = compatibilityMode
            };
            var sheet = workbook.Sheets[0];
            sheet.ShowGridLines = excelSetting.ShowGridLines;

            var context = new ExportContext(grid, workbook, sheet);

            ExportGrid(context, grid);

            return workbook;
        }

        /// <summary>
        /// Order matters here: sections must run header, body, footer because each finished section
        /// adds its row count to the row offset used by the next. The trial notice relies on the
        /// total row count. Merged ranges and colors can only be written after every cell has
        /// registered them.
        /// </summary>
        private static void ExportGrid(ExportContext context, Models.Grid grid)
        {
            var gridStyle = grid.Style;

            ExportColWidths(context, grid.ColWidths);
            // At this point no section or row is current, so the grid style reaches template rows
            // across the whole grid.
            ExportStyle(context, gridStyle);
            ExportSection(context, grid.Header);
            ExportSection(context, grid.Body);
            ExportSection(context, grid.Footer);
            ExportTrialVersionInfo(context);
            ExportMergedCells(context);
            ExportColors(context);
        }

        /// <summary>
        /// Writes the trial notice only when the license is not valid, using its own style whose
        /// color is registered so it reaches the palette.
        /// </summary>
        private static void ExportTrialVersionInfo(ExportContext context)
        {
            if (LicenseHelper.GetLicenseType() == LicenseType.Valid)
            {
                return;
            }
            var xlStyle = new XLStyle(context.Workbook)
            {
                Font = LicenseHelper.CreateTrialVersionInfoFont(),
                ForeColor = LicenseHelper.TrialVersionInfoColor
            };
            context.RegistColor(xlStyle.ForeColor);
            // AllRowsCount + 1 leaves one empty row below the data, e.g. with 10 rows filling
            // sheet rows 0..9 the notice lands in row 11.
            var rowIndex = context.AllRowsCount + 1;
            var cell = context.CurrentSheet[rowIndex, 0];
            cell.Style = xlStyle;
            cell.Value = LicenseHelper.TrialVersionInfo;
        }

        /// <summary>
        /// Copies every range that ExportCell registered into the sheet's merged cells.
        /// </summary>
        private static void ExportMergedCells(ExportContext context)
        {
            var sheet = context.CurrentSheet;
            foreach (var mergedCell in context.GetMergedCells())
            {
                sheet.MergedCells.Add(mergedCell);
            }
        }

        /// <summary>
        /// Keeps the palette entries already in the book first and appends only the colors
        /// registered during export, so existing palette indexes do not move.
        /// </summary>
        private static void ExportColors(ExportContext context)
        {
            var book = context.Workbook;
            var palette = new List<Color>();
            palette.AddRange(book.Palette);
            palette.AddRange(context.GetRegistedColors());
            book.Palette = palette.ToArray();
        }

        /// <summary>
        /// Widths arrive in points and are converted to twips; columns beyond the list keep the
        /// sheet default.
        /// </summary>
        private static void ExportColWidths(ExportContext context, IList<float> widths)
        {
            var columns = context.CurrentSheet.Columns;
            for (var i = 0; i < widths.Count; i++)
            {
                columns[i].Width = Utils.PtToTwip(widths[i]);
            }
        }

        /// <summary>
        /// Applies each side of the style's border to the cells returned by that side's getter. The
        /// getters decide which cells lie on the outer edge of the current scope (template cell,
        /// row, section or grid).
        /// </summary>
        private static void ExportBorders(ExportContext context, Style style)
        {
            ExportBorder(
                context,
                style.BorderTopColor,
                style.BorderTopStyle,
                style.BorderTopWidth,
                context.GetTemplateTopCells,
                xlStyle => xlStyle.BorderTop,
                xlStyle => xlStyle.BorderColorTop,
                (xlStyle, borderStyle, borderColor) =>
                {
                    xlStyle.BorderTop = borderStyle;
                    xlStyle.BorderColorTop = borderColor;
                });
            ExportBorder(
                context,
                style.BorderBottomColor,
                style.BorderBottomStyle,
                style.BorderBottomWidth,
                context.GetTemplateBottomCells,
                xlStyle => xlStyle.BorderBottom,
                xlStyle => xlStyle.BorderColorBottom,
                (xlStyle, borderStyle, borderColor) =>
                {
                    xlStyle.BorderBottom = borderStyle;
                    xlStyle.BorderColorBottom = borderColor;
                });

            ExportBorder(
                context,
                style.BorderLeftColor,
                style.BorderLeftStyle,
                style.BorderLeftWidth,
                context.GetTemplateLeftCells,
                xlStyle => xlStyle.BorderLeft,
                xlStyle => xlStyle.BorderColorLeft,
                (xlStyle, borderStyle, borderColor) =>
                {
                    xlStyle.BorderLeft = borderStyle;
                    xlStyle.BorderColorLeft = borderColor;
                });

            ExportBorder(
                context,
                style.BorderRightColor,
                style.BorderRightStyle,
                style.BorderRightWidth,
                context.GetTemplateRightCells,
                xlStyle => xlStyle.BorderRight,
                xlStyle => xlStyle.BorderColorRight,
                (xlStyle, borderStyle, borderColor) =>
                {
                    xlStyle.BorderRight = borderStyle;
                    xlStyle.BorderColorRight = borderColor;
                });
        }

        /// <summary>
        /// Sections with no rows are skipped entirely and so add nothing to the row offset.
        /// </summary>
        private static void ExportSection(ExportContext context, Section section)
        {
            if (!ExportContext.IsSectionExist(section))
            {
                return;
            }

            // Setting the section clears the cached template rows so the section style below
            // reaches only this section's template rows.
            context.SetCurrentSection(section);

            ExportStyle(context, section.Style);

            var rows = section.Rows;
            var count = rows.Count;
            for (var rowIndex = 0; rowIndex < count; rowIndex++)
            {
                var row = rows[rowIndex];
                ExportRow(context, row);
            }

            // Clearing the section adds its row count to the offset, e.g. a 2-row header makes
            // body row 0 land on sheet row 2.
            context.SetCurrentSection(null);
        }

        /// <summary>
        /// Exports one row: applies the row style when the row is a template row, sets the sheet
        /// row height, then writes each column. Its own cells go through ExportCell; columns
        /// missing from an AltTemplate row are filled from the body template.
        /// </summary>
        private static void ExportRow(ExportContext context, Row row)
        {
            // Assigning CurrentRow resets the cached template rows, so TemplateRows now holds just
            // this row if it is a template row and is empty otherwise.
            context.CurrentRow = row;

            if (row.TemplateType != RowTemplateType.None)
            {
                ExportStyle(context, row.Style);
            }

            var sheet = context.CurrentSheet;
            var xlRowIndex = context.GetCurrentXlRowIndex();
            // A height of -1 is set when AutoRowHeight is on; otherwise the row's point height is
            // converted to twips.
            sheet.Rows[xlRowIndex].Height = context.AutoRowHeight
                ? -1
                : Utils.PtToTwip(row.Height);

            for (var colIndex = 0; colIndex < context.ColCount; colIndex++)
            {
                var cell = row.GetColumn(colIndex);

                if (cell != null)
                {
                    ExportCell(context, cell);
                    // Skips the columns covered by a span, e.g. a cell at column 0 with ColSpan 3
                    // moves the loop on to column 3.
                    colIndex += cell.ColSpan - 1;
                }
                else if (row.TemplateType == RowTemplateType.AltTemplate)
                {
                    // An AltTemplate row without a cell in this column borrows a copy of the body
                    // template cell for that column, so the alternate template still defines a
                    // style for every column.
                    var templateCell = GridCell.Clone(context.BodyTemplateRow.GetColumn(colIndex));
                    context.SetCurrentCell(templateCell);

                    var rowStyle = Style.Clone(row.Style);
                    if (rowStyle != null)
                    {
                        // The row border is stripped from inner columns so the left border lands
                        // only on column 0 and the right one only on the last column.
                        if (colIndex != 0)
                        {
                            rowStyle.BorderLeftColor = Color.Empty;
                            rowStyle.BorderLeftStyle = null;
                            rowStyle.BorderLeftWidth = null;
                        }
                        if (colIndex != context.ColCount - 1)
                        {
                            rowStyle.BorderRightColor = Color.Empty;
                            rowStyle.BorderRightStyle = null;
                            rowStyle.BorderRightWidth = null;
                        }

                        ExportStyle(context, rowStyle);
                    }

                    ExportStyle(context, templateCell.Style);

                    ExportStyleFormat(context, templateCell);

                    // The borrowed cell is stored per column so that GetAndRegisterTemplateCell
                    // can fall back to it for odd rows.
                    context.AddFallBackAltTemplateCell(templateCell);
                }
            }
            context.CurrentRow = null;
        }

        /// <summary>
        /// Registers a merged range for spanning cells and resolves the cell's XLStyle, either
        /// shared from a template cell or built from its own style. It then assigns that style to
        /// every sheet cell the span covers and writes the value into the top-left one.
        /// </summary>
        private static void ExportCell(ExportContext context, GridCell cell)
        {
            var sheet = context.CurrentSheet;
            var xlRowIndex = context.GetCurrentXlRowIndex();

            if (cell.ColSpan > 1 || cell.RowSpan > 1)
            {
                // Range runs from the first to the last covered row and column, e.g. RowSpan 2 and
                // ColSpan 3 at sheet row 5, column 1 give rows 5..6 and columns 1..3.
                var range = new XLCellRange(
                    xlRowIndex,
                    xlRowIndex + cell.RowSpan - 1,
                    cell.ColIndex,
                    cell.ColIndex + cell.ColSpan - 1);

                context.RegistMergedCells(range);
            }

            // The cell becomes the style target only when the current row is a template row;
            // otherwise the target stays null.
            context.SetCurrentCell(cell);
            var templateCell = context.GetAndRegisterTemplateCell(cell);

            if (templateCell != null)
            {
                // Data and group rows reuse the very XLStyle object of their template cell, so the
                // template's styling is not rebuilt per cell.
                context.RegisterCellWithXlStyle(cell, context.GetXlStyle(templateCell));
            }
            else
            {
                // For a cell of a non-template row without a template cell, the target is null and
                // TemplateRows is empty, so this call changes no cell and only ExportStyleFormat
                // affects its style.
                ExportStyle(context, cell.Style);
                ExportStyleFormat(context, cell);
            }

            // Every covered sheet cell gets the style so borders and fills span the whole merged
            // area.
            for (var r = xlRowIndex; r < xlRowIndex + cell.RowSpan; r++)
            {
                for (var c = cell.ColIndex; c < cell.ColIndex + cell.ColSpan; c++)
                {
                    ApplyCellXlStyle(context, cell, sheet[r, c]);
                }
            }

            ExportCellValue(context, cell, sheet[xlRowIndex, cell.ColIndex]);

            context.SetCurrentCell(null);
        }

        /// <summary>
        /// Registers every color the style uses before assigning it, so ExportColors can add them
        /// to the palette.
        /// </summary>
        private static void ApplyCellXlStyle(ExportContext context, GridCell cell, XLCell xlCell)
        {
            var xlStyle = context.GetXlStyle(cell);

            RegistColors(context, xlStyle);

            xlCell.Style = xlStyle;
        }

        private static void RegistColors(ExportContext context, XLStyle xlStyle)
        {
            context.RegistColor(xlStyle.BackColor);
            context.RegistColor(xlStyle.BorderColorBottom);
            context.RegistColor(xlStyle.BorderColorLeft);
            context.RegistColor(xlStyle.BorderColorRight);
            context.RegistColor(xlStyle.BorderColorTop);
            context.RegistColor(xlStyle.ForeColor);
            context.RegistColor(xlStyle.PatternColor);
            context.RegistColor(xlStyle.DiagonalColor);
        }

        /// <summary>
        /// Chooses what to write from the column type: cells without column info get their text,
        /// and column types not in the switch leave the sheet cell empty.
        /// </summary>
        private static void ExportCellValue(ExportContext context, GridCell cell, XLCell xlCell)
        {
            var colInfo = cell.ColInfo;
            if (colInfo == null)
            {
                ExportValueCell(xlCell, cell.Text);
                return;
            }

            switch (colInfo.Type)
            {
                case ColType.Link:
                    ExportLinkCell(xlCell, cell.Value as LinkInfo);
                    return;
                case ColType.Image:
                    ExportImageCell(context, xlCell, cell.Value as ImageInfo);
                    return;
                // Group header rows show the text for checkbox columns, other rows the raw value.
                case ColType.CheckBox:
                    ExportValueCell(
                        xlCell,
                        context.CurrentRow.Type == RowType.GroupHeader ? cell.Text : cell.Value);
                    return;
                // The raw value is written only for non-string data in data rows, so typed numbers
                // and dates reach the sheet; string columns and non-data rows use the display
                // text.
                case ColType.Text:
                    ExportValueCell(
                        xlCell,
                        colInfo.DataType == DataType.String || context.CurrentRow.Type != RowType.Data
                            ? cell.Text
                            : cell.Value);
                    return;
                case ColType.Html:
                    ExportHtmlCell(xlCell, cell.Value as string);
                    return;
            }
        }

        /// <summary>
        /// Null or empty HTML writes nothing; otherwise the markup is reduced to plain text.
        /// </summary>
        private static void ExportHtmlCell(XLCell xlCell, string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return;
            }
            ExportValueCell(xlCell, Utils.HtmlToPlainText(html));
        }


        private static void ExportValueCell(XLCell xlCell, object value)
        {
            xlCell.Value = value;
        }

        /// <summary>
        /// Writes an image, shrinking it when AutoRowHeight is on and it is taller than the sheet's
        /// default row height; a missing image leaves the cell empty.
        /// </summary>
        private static void ExportImageCell(ExportContext context, XLCell xlCell, ImageInfo imageInfo)
        {
            if (imageInfo == null || imageInfo.Image == null)
            {
                return;
            }
            var image = imageInfo.Image;

            var rowHeightInPt = Utils.TwipToPt(context.CurrentSheet.DefaultRowHeight);
            var imageHeightInPt = Utils.HeightInPt(image);
            if (context.AutoRowHeight && rowHeightInPt < imageHeightInPt)
            {
                float globalVerticalResolution = image.VerticalResolution;

                // New pixel height is the row height in inches times the image's vertical DPI,
                // e.g. 15 pt at 96 DPI gives 15/72*96 = 20 pixels; width stays unchanged.
                image = new Bitmap(
                    image,
                    new Size(
                        image.Width,
                        (int) ((rowHeightInPt/72f)*globalVerticalResolution)));
            }

            xlCell.Value = image;
        }

        /// <summary>
        /// Writes the link text as the value and the link target as the hyperlink; a null link
        /// writes nothing.
        /// </summary>
        private static void ExportLinkCell(XLCell xlCell, LinkInfo linkInfo)
        {
            if (linkInfo == null)
            {
                return;
            }
            ExportValueCell(xlCell, linkInfo.Text);
            xlCell.Hyperlink = linkInfo.Href;
        }

        /// <summary>
        /// Sets an Excel number format on the cell's XLStyle from the column's format string. When
        /// that string is empty, a default is picked from the data type. Columns without column
        /// info get no format.
        /// </summary>
        private static void ExportStyleFormat(ExportContext context, GridCell cell)
        {
            var colInfo = cell.ColInfo;
            if (colInfo == null)
            {
                return;
            }

            var xlStyle = context.GetXlStyle(cell);

            var formatString = colInfo.FormatString;
            if (string.IsNullOrEmpty(colInfo.FormatString))
            {
                switch (colInfo.DataType)
                {
                    case DataType.DateTime:
                        // DateTime columns qualified as "timespan" get "T", other dates "d".
                        formatString = colInfo.DataTypeQualifier == "timespan"
                            ? "T"
                            : "d";
                        break;
                    case DataType.Currency:
                        formatString = "c";
                        break;
                    case DataType.Number:
                        // Numbers without a qualifier get "n0" (no decimals), with one "n".
                        formatString = string.IsNullOrEmpty(colInfo.DataTypeQualifier)
                            ? "n0"
                            : "n";
                        break;
                }
            }
            if (!string.IsNullOrEmpty(formatString))
            {
                // The DateTime type is passed only for date columns, and the culture from the
                // environment info guides the .NET-to-Excel format conversion.
                var type = colInfo.DataType == DataType.DateTime ? typeof(System.DateTime) : null;

                xlStyle.Format = XLStyle.FormatDotNetToXL(
                    formatString,
                    type,
                    context.EnvironmentInfo.Culture);
            }
        }

        /// <summary>
        /// Sets one border side on each target cell, but only where that side has no line yet or
        /// its color is empty or transparent. Because of this the first style applied wins. Since
        /// ExportGrid applies the grid style before section, row and cell styles, outer borders
        /// take precedence over inner ones.
        /// </summary>
        private static void ExportBorder(
            ExportContext context,
            Color borderColor,
            BorderStyle? borderStyle,
            float? borderWidth,
            System.Func<IList<GridCell>> cellsGetter,
            System.Func<XLStyle, XLLineStyleEnum> xlBorderStyleGetter,
            System.Func<XLStyle, Color> xlBorderColorGetter,
            System.Action<XLStyle, XLLineStyleEnum, Color> xlBorderStyleSetter)
        {
            // A side with no color, style or width changes nothing.
            if (Utils.IsEmptyBorder(borderColor, borderStyle, borderWidth))
            {
                return;
            }

            foreach (var templateCell in cellsGetter())
            {
                var xlStyle = context.GetXlStyle(templateCell);
                var existingBorderColor = xlBorderColorGetter(xlStyle);
                if (xlBorderStyleGetter(xlStyle) == XLLineStyleEnum.None ||
                    existingBorderColor.IsEmpty || Utils.IsTransparent(existingBorderColor))
                {
                    xlBorderStyleSetter(xlStyle, Utils.ToXlLineStyle(borderStyle, borderWidth), borderColor);
                }
            }
        }

        /// <summary>
        /// Applies borders, then colors, font, alignment and indent to every target cell. Back and
        /// fore colors are set only when non-empty and not transparent, and the font only when
        /// given. Alignment is always overwritten, so unlike borders the last style applied wins.
        /// </summary>
        private static void ExportStyle(ExportContext context, Style style)
        {
            ExportBorders(context, style);

            foreach (var templateCell in context.GetTemplateCells())
            {
                var xlStyle = context.GetXlStyle(templateCell);

                var color = style.BackgroundColor;
                if (!color.IsEmpty && !Utils.IsTransparent(style.BackgroundColor))
                {
                    xlStyle.BackColor = style.BackgroundColor;
                }

                color = style.Color;
                if (!color.IsEmpty && !Utils.IsTransparent(style.Color))
                {
                    xlStyle.ForeColor = style.Color;
                }

                if (style.SystemFont != null)
                {
                    xlStyle.Font = style.SystemFont;
                }
                // Word wrap is switched on for every styled cell.
                xlStyle.WordWrap = true;
                xlStyle.AlignHorz = Utils.ToXlAlignHorz(style.TextAlign);
                xlStyle.AlignVert = Utils.ToXlAlignVert(style.VerticalAlign);
                // A left padding of null or zero leaves the indent unchanged.
                if (style.PaddingLeft != null && style.PaddingLeft != 0)
                {
                    xlStyle.Indent = context.PtToIndent(style.PaddingLeft.Value);
                }
            }
        }

        /// <summary>
        /// Holds the state shared by one export. Styles land on whatever GetTemplateCells and the
        /// border getters return, and that depends on the current template cell, row and section.
        /// Callers therefore set and clear those in strict order.
        /// </summary>
        private class ExportContext
        {
            /// <summary>
            /// Static, so this lock is shared by every ExportContext instance.
            /// </summary>
            private static readonly object AllTemplateRowsLocker = new object();
            private readonly int _colCount;
            private readonly Models.Grid _grid;
            private readonly IDictionary<int, Row> _groupHeaderTemplateRows = new Dictionary<int, Row>();
            private readonly IDictionary<int, Row> _groupFooterTemplateRows = new Dictionary<int, Row>();
            private readonly IList<XLCellRange> _mergedCells = new List<XLCellRange>();
            /// <summary>
            /// Keyed by ARGB; false marks colors already in the workbook palette, true marks colors
            /// added during export.
            /// </summary>
            private readonly IDictionary<int, bool> _registedColors = new Dictionary<int, bool>();
            /// <summary>
            /// One XLStyle per grid cell, created on first request; template-based cells are
            /// pointed at their template cell's instance.
            /// </summary>
            private readonly Dictionary<GridCell, XLStyle> _xlStyles = new Dictionary<GridCell, XLStyle>();
            /// <summary>
            /// Per column, the body template cell borrowed by an AltTemplate row.
            /// </summary>
            private readonly IDictionary<int, GridCell> _fallBackTemplateCells = new Dictionary<int, GridCell>();
            /// <summary>
            /// Cache for TemplateRows; null means it must be rebuilt for the current scope.
            /// </summary>
            private IList<Row> _templateRows;
            private Row _bodyTemplateRow;
            private Row _bodyAltTemplateRow;

            /// <summary>
            /// Template rows across header, body and footer, used when no section or row is
            /// current.
            /// </summary>
            private readonly IList<Row> _allTemplateRows;
            private Row _currentRow;
            private GridCell _currentTemplateCell;
            /// <summary>
            /// Sum of the row counts of the sections already exported, added to row indexes to get
            /// sheet rows.
            /// </summary>
            private int _sectionRowOffset;
            private Section _currentSection;
            /// <summary>
            /// Width of a space in the workbook's default font, measured once by PtToIndent.
            /// </summary>
            private float? _spaceCharWidth;

            /// <summary>
            /// Collects the rows of the non-empty sections to count them and pick out their
            /// template rows. It also seeds the color table with the palette colors flagged false,
            /// so GetRegistedColors never returns them again.
            /// </summary>
            public ExportContext(Models.Grid grid, C1XLBook workbook, XLSheet sheet)
            {
                _grid = grid;
                _colCount = grid.ColWidths.Count;
                Workbook = workbook;
                CurrentSheet = sheet;

                var allRows = new List<Row>();
                if (IsSectionExist(grid.Header))
                {
                    allRows.AddRange(grid.Header.Rows);
                }
                if (IsSectionExist(grid.Body))
                {
                    allRows.AddRange(grid.Body.Rows);
                }
                if (IsSectionExist(grid.Footer))
                {
                    allRows.AddRange(grid.Footer.Rows);
                }

                AllRowsCount = allRows.Count;
                _allTemplateRows = GetTemplateRows(allRows);

                AutoRowHeight = grid.ExportSetting.Excel.AutoRowHeight;

                EnvironmentInfo = _grid.ExportSetting.EnvironmentInfo;

                foreach (var color in Workbook.Palette)
                {
                    _registedColors.Add(color.ToArgb(), false);
                }
            }

            public int AllRowsCount { get; private set; }

            public EnvironmentInfo EnvironmentInfo { get; private set; }

            public C1XLBook Workbook { get; private set; }

            public bool AutoRowHeight { get; private set; }

            public XLSheet CurrentSheet { get; private set; }

            public Row BodyTemplateRow
            {
                get { return _bodyTemplateRow; }
            }

            public int ColCount
            {
                get { return _colCount; }
            }

            public Row CurrentRow
            {
                get { return _currentRow; }
                // Changing the row clears the cached template rows so they are recomputed for the
                // new scope.
                set
                {
                    _currentRow = value;
                    _templateRows = null;
                }
            }

            /// <summary>
            /// Template rows of the narrowest active scope, built lazily under the shared lock.
            /// </summary>
            private IList<Row> TemplateRows
            {
                get
                {
                    // Double-check lock
                    if (_templateRows == null)
                    {
                        lock (AllTemplateRowsLocker)
                        {
                            if (_templateRows == null)
                            {
                                _templateRows = CreateTemplateRows();
                            }
                        }
                    }

                    return _templateRows;
                }
            }

            /// <summary>
            /// A section counts only if it is non-null and has at least one row.
            /// </summary>
            public static bool IsSectionExist(Section section)
            {
                return section != null && section.Rows != null && section.Rows.Count > 0;
            }

            /// <summary>
            /// Scope order: the current row if set, otherwise the current section, otherwise the
            /// whole grid.
            /// </summary>
            private IList<Row> CreateTemplateRows()
            {
                if (CurrentRow != null)
                {
                    return GetTemplateRows(new List<Row> {CurrentRow});
                }
                if (_currentSection != null)
                {
                    return GetTemplateRows(_currentSection.Rows);
                }
                return _allTemplateRows;
            }

            /// <summary>
            /// Keeps rows whose TemplateType is not None; a null sequence gives an empty list.
            /// </summary>
            private static IList<Row> GetTemplateRows(IEnumerable<Row> rows)
            {
                if (rows != null)
                {
                    return rows.Where(r => r.TemplateType != RowTemplateType.None).ToList();
                }
                return new List<Row>();
            }

            /// <summary>
            /// Returns the cell's XLStyle, creating and storing a blank one for the workbook on
            /// first use.
            /// </summary>
            public XLStyle GetXlStyle(GridCell cell)
            {
                if (!_xlStyles.ContainsKey(cell))
                {
                    _xlStyles[cell] = new XLStyle(Workbook);
                }

                return _xlStyles[cell];
            }

            /// <summary>
            /// Replaces any stored style, making the cell share the given instance.
            /// </summary>
            public void RegisterCellWithXlStyle(GridCell cell, XLStyle style)
            {
                _xlStyles[cell] = style;
            }

            /// <summary>
            /// A cell becomes the sole style target only while the current row is a template row;
            /// any other case clears the target.
            /// </summary>
            public void SetCurrentCell(GridCell cell)
            {
                _currentTemplateCell = (CurrentRow != null && CurrentRow.TemplateType != RowTemplateType.None)
                    ? cell
                    : null;
            }

            /// <summary>
            /// Clearing the section adds the rows of the one being left to the offset; setting or
            /// clearing always resets the template row cache.
            /// </summary>
            public void SetCurrentSection(Section value)
            {
                if (value == null && IsSectionExist(_currentSection))
                {
                    _sectionRowOffset += _currentSection.Rows.Count;
                }

                _currentSection = value;
                _templateRows = null;
            }

            /// <summary>
            /// The top edge of the scope is the first template row, or just the current template
            /// cell.
            /// </summary>
            public IList<GridCell> GetTemplateTopCells()
            {
                if (_currentTemplateCell != null)
                {
                    return new List<GridCell> {_currentTemplateCell};
                }
                if (TemplateRows.Count != 0)
                {
                    return TemplateRows[0].Cells;
                }
                return new List<GridCell>();
            }

            /// <summary>
            /// The bottom edge normally is the last template row. Two cases widen it to every cell
            /// of every body template row: styling the body section as a whole, and styling the
            /// grid when there is no footer. In those cases the bottom border reaches all body
            /// template rows.
            /// </summary>
            public IList<GridCell> GetTemplateBottomCells()
            {
                if (_currentTemplateCell != null)
                {
                    return new List<GridCell> {_currentTemplateCell};
                }

                if (
                    IsSectionExist(_grid.Body) && _currentSection != null && _currentRow == null &&
                    _currentSection.IsBody
                    ||
                    _currentSection == null && _currentRow == null && !IsSectionExist(_grid.Footer))
                {
                    return
                        _grid.Body.Rows.Where(r => r.TemplateType != RowTemplateType.None)
                            .SelectMany(r => r.Cells).ToList();
                }

                if (TemplateRows.Count != 0)
                {
                    return TemplateRows.Last().Cells;
                }

                return new List<GridCell>();
            }

            /// <summary>
            /// The left edge takes each template row's first cell, but only when it sits in column
            /// 0.
            /// </summary>
            public IList<GridCell> GetTemplateLeftCells()
            {
                if (_currentTemplateCell != null)
                {
                    return new List<GridCell> {_currentTemplateCell};
                }

                return TemplateRows
                    .Select(r =>
                    {
                        if (r.Cells == null || !r.Cells.Any() || r.Cells.First().ColIndex != 0)
                        {
                            return null;
                        }
                        return r.Cells.First();
                    })
                    .Where(c => c != null)
                    .ToList();
            }

            /// <summary>
            /// The right edge takes each template row's last cell when its span ends at the grid
            /// width, e.g. with 5 columns a cell at column 3 spanning 2 qualifies.
            /// </summary>
            public IList<GridCell> GetTemplateRightCells()
            {
                if (_currentTemplateCell != null)
                {
                    return new List<GridCell> {_currentTemplateCell};
                }

                return TemplateRows
                    .Select(r =>
                    {
                        if (r.Cells == null || !r.Cells.Any())
                        {
                            return null;
                        }

                        var cell = r.Cells.Last();
                        if (cell.ColIndex + cell.ColSpan != _colCount)
                        {
                            return null;
                        }

                        return cell;
                    })
                    .Where(c => c != null)
                    .ToList();
            }

            /// <summary>
            /// All cells of the scope's template rows, or only the current template cell when one
            /// is set.
            /// </summary>
            public IEnumerable<GridCell> GetTemplateCells()
            {
                if (_currentTemplateCell == null)
                {
                    return TemplateRows.SelectMany(r => r.Cells).ToList();
                }

                return new List<GridCell> {_currentTemplateCell};
            }

            /// <summary>
            /// Sheet row equals the row's Index plus the section offset, so Index is read as the
            /// position within its section; without a row, the offset alone is returned.
            /// </summary>
            public int GetCurrentXlRowIndex()
            {
                if (CurrentRow == null)
                {
                    return _sectionRowOffset;
                }
                return CurrentRow.Index + _sectionRowOffset;
            }

            /// <summary>
            /// Template rows record themselves here as they are exported, so they must come before
            /// the rows that use them. Data and group rows then look up the matching template cell
            /// in the same column. The method returns null when no template applies.
            /// </summary>
            public GridCell GetAndRegisterTemplateCell(GridCell cell)
            {
                Row templateRow = null;
                switch (CurrentRow.TemplateType)
                {
                    case RowTemplateType.None:
                        if (CurrentRow.Type == RowType.Data)
                        {
                            // Even DataRowIndex values use the body template and odd ones the
                            // alternate, e.g. index 3 uses _bodyAltTemplateRow.
                            templateRow = CurrentRow.DataRowIndex%2 == 0
                                ? _bodyTemplateRow
                                : _bodyAltTemplateRow;
                        }
                        else if (CurrentRow.Type == RowType.GroupHeader)
                        {
                            // The dictionary indexer requires that a template for this group level
                            // was recorded earlier; otherwise it throws.
                            templateRow = _groupHeaderTemplateRows[CurrentRow.GroupLevel];
                        }
                        else if (CurrentRow.Type == RowType.GroupFooter)
                        {
                            templateRow = _groupFooterTemplateRows[CurrentRow.GroupLevel];
                        }
                        break;
                    case RowTemplateType.Template:
                        _bodyTemplateRow = CurrentRow;
                        break;
                    case RowTemplateType.AltTemplate:
                        _bodyAltTemplateRow = CurrentRow;
                        break;
                    case RowTemplateType.GroupHeaderTemplate:
                        _groupHeaderTemplateRows[CurrentRow.GroupLevel] = CurrentRow;
                        break;
                    case RowTemplateType.GroupFooterTemplate:
                        _groupFooterTemplateRows[CurrentRow.GroupLevel] = CurrentRow;
                        break;
                    case RowTemplateType.HeaderTemplate:
                    case RowTemplateType.FooterTemplate:
                        break;
                    default:
                        throw new System.InvalidOperationException("Wrong RowTemplateType");
                }

                // Rows without a template (for example header rows or missing body templates) get
                // null and are styled from their own cell style.
                if (templateRow == null)
                {
                    return null;
                }

                int index = cell.ColIndex;
                var templateCell = templateRow.GetColumn(index);
                // For an odd RowIndex whose template has no cell in this column, the column's
                // borrowed body template cell is used instead.
                if (templateCell == null && cell.RowIndex % 2 == 1)
                {
                    _fallBackTemplateCells.TryGetValue(index, out templateCell);
                }

                return templateCell;
            }

            internal void AddFallBackAltTemplateCell(GridCell cell)
            {
                _fallBackTemplateCells[cell.ColIndex] = cell;
            }

            /// <summary>
            /// Records a color for the palette; empty, transparent and already known colors are
            /// ignored.
            /// </summary>
            public void RegistColor(Color color)
            {
                if (color.IsEmpty || Utils.IsTransparent(color))
                {
                    return;
                }

                int tempArgb = color.ToArgb();
                if (
                    color.IsEmpty || Utils.IsTransparent(color) ||
                    _registedColors.ContainsKey(tempArgb))
                {
                    return;
                }
                _registedColors.Add(tempArgb, true);
            }

            /// <summary>
            /// Only colors added during export (flag true) are returned, rebuilt from their ARGB
            /// keys.
            /// </summary>
            public IEnumerable<Color> GetRegistedColors()
            {
                return
                    _registedColors
                        .Where(item => item.Value)
                        .Select(item => Color.FromArgb(item.Key))
                        .ToList();
            }

            /// <summary>
            /// Ranges are kept in registration order and written by ExportMergedCells.
            /// </summary>
            public void RegistMergedCells(XLCellRange range)
            {
                _mergedCells.Add(range);
            }

            public IEnumerable<XLCellRange> GetMergedCells()
            {
                return _mergedCells;
            }

            /// <summary>
            /// Converts a left padding into an indent level of three space widths each, e.g. with a
            /// space 4 wide, 18 becomes 18/12 = 1.5, rounded away from zero to 2.
            /// </summary>
            public int PtToIndent(float p)
            {
                if (!_spaceCharWidth.HasValue)
                {
                    using (var bmp = new Bitmap(100, 100))
                    using (var graphics = Graphics.FromImage(bmp))
                    {
                        // The space width is measured on a throwaway bitmap once and cached for
                        // later calls.
                        _spaceCharWidth = graphics.MeasureString(" ", Workbook.DefaultFont).Width;
                    }
                }
                return (int)System.Math.Round((p / (3d * _spaceCharWidth.Value)), System.MidpointRounding.AwayFromZero);
            }
        }
    }
}
