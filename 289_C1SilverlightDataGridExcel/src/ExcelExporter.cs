/*
 * Writes the rows of a C1DataGrid into the first sheet of a new C1XLBook and saves the book to a
 * stream. Export walks the source context row by row and keeps a stack of open group rows, so
 * group headers, data or total rows and group footers come out in order. A shared
 * ExcelTargetContext carries the current sheet row (VertOffset), indent column and group level
 * between steps. Each cell's XLStyle is built from grid, column and presenter-style values
 * gathered into property bags and then turned into Excel alignment, borders, colors and font. With
 * collapsible groups, rows also get outline levels and may start hidden.
 */
using C1.Silverlight.Excel;
using C1.Silverlight.DataGrid.Summaries;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace C1.Silverlight.DataGrid.Excel
{
    /// <summary>
    /// The ExcelExporter warps details of generating an <see cref="C1XLBook"/> from a <see cref="C1DataGrid"/>.
    /// </summary>
    internal class ExcelExporter : ExporterBase
    {
        /// <summary>
        /// Border style used for every grid line and outline drawn on the sheet.
        /// </summary>
        private const XLLineStyleEnum GridLineStyle = XLLineStyleEnum.Thin;

        /// <summary>
        /// Kept with its concrete type so the Excel-specific settings can be read without casting
        /// the base options.
        /// </summary>
        private readonly ExcelSaveOptions _options;
        /// <summary>
        /// Background color of the whole export, computed once; every fill and background blend
        /// starts from it.
        /// </summary>
        private readonly Color _substrateColor;
        /// <summary>
        /// Set by GenerationStarted before any row is written and read by GenerateRow to decide
        /// whether sheet row heights are assigned.
        /// </summary>
        private bool _keepRowHeight;

        public ExcelExporter(C1DataGrid dataGrid, ExcelSaveOptions options)
            : base(dataGrid, options)
        {
            _options = options;
            // GetSubstrateColor falls back to white when the substrate brush gives no color.
            _substrateColor = GetSubstrateColor(SourceContext.SubstrateBrush);
        }

        protected override ExportSourceContext CreateSourceContext(C1DataGrid dataGrid, SaveOptions options)
        {
            // The cast throws InvalidCastException if the options passed in are not
            // ExcelSaveOptions.
            return new ExcelSourceContext(dataGrid, (ExcelSaveOptions)options);
        }

        /// <summary>
        /// Gets the current options.
        /// </summary>
        public ExcelSaveOptions Options
        {
            get
            {
                return _options;
            }
        }


        private Color SubstrateColor
        {
            get
            {
                return _substrateColor;
            }
        }

        private bool EffectiveCollapsibleGroups
        {
            get
            {
                // Outlining applies only when the option is on and the grid has at least one
                // grouping level; with no groups there is nothing to collapse.
                return Options.CollapsibleGroups && SourceContext.GroupCount > 0;
            }
        }

        /// <summary>
        /// Aliases for the dependency properties used as keys in the property bags;
        /// InitExcelStyleFromStandardBag compares each key against these fields to pick the Excel
        /// style setting its value maps to.
        /// </summary>
        internal static readonly DependencyProperty PropGridColumn_HorizontalAlignment = DataGridColumn.HorizontalAlignmentProperty;
        internal static readonly DependencyProperty PropGridColumn_VerticalAlignment = DataGridColumn.VerticalAlignmentProperty;
        internal static readonly DependencyProperty PropGridBoundColumn_TextWrapping = DataGridBoundColumn.TextWrappingProperty;
        internal static readonly DependencyProperty PropControl_Background = Control.BackgroundProperty;
        internal static readonly DependencyProperty PropControl_Foreground = Control.ForegroundProperty;
        internal static readonly DependencyProperty PropControl_FontFamily = Control.FontFamilyProperty;
        internal static readonly DependencyProperty PropControl_FontSize = Control.FontSizeProperty;
        internal static readonly DependencyProperty PropControl_FontStretch = Control.FontStretchProperty;
        internal static readonly DependencyProperty PropControl_FontStyle = Control.FontStyleProperty;
        internal static readonly DependencyProperty PropControl_FontWeight = Control.FontWeightProperty;
        internal static readonly DependencyProperty PropControl_VerticalAlignment = FrameworkElement.VerticalAlignmentProperty;
        internal static readonly DependencyProperty PropGrid_HorizontalGridLinesBrush = C1DataGrid.HorizontalGridLinesBrushProperty;
        internal static readonly DependencyProperty PropGrid_VerticalGridLinesBrush = C1DataGrid.VerticalGridLinesBrushProperty;

        /// <summary>
        /// Properties read from a row's cell presenter style, or a group row's RowStyle, by
        /// CreateExcelRowSellaRex. Text wrapping is not among them, so wrapping comes only from the
        /// bound column.
        /// </summary>
        static readonly DependencyProperty[] _rowSellaRexProperties = new DependencyProperty[] 
        {
            PropGridColumn_HorizontalAlignment, 
            PropGridColumn_VerticalAlignment, 
            PropControl_Background, 
            PropControl_Foreground, 
            PropControl_FontFamily, 
            PropControl_FontSize, 
            PropControl_FontStretch, 
            PropControl_FontStyle, 
            PropControl_FontWeight
        };
        /// <summary>
        /// Properties read from a column header presenter style; it holds the same nine properties
        /// as the row list above.
        /// </summary>
        static readonly DependencyProperty[] _columnHeaderStyleProperties = new DependencyProperty[] 
        {
            PropGridColumn_HorizontalAlignment, 
            PropGridColumn_VerticalAlignment, 
            PropControl_Background,
            PropControl_Foreground, 
            PropControl_FontFamily, 
            PropControl_FontSize, 
            PropControl_FontStretch, 
            PropControl_FontStyle, 
            PropControl_FontWeight
        };
        /// <summary>
        /// Black with alpha 32 out of 255; blended over the substrate color to shade group header
        /// rows.
        /// </summary>
        static readonly Color DarkeningColor = Color.FromArgb(32, 0, 0, 0);


        public override void Export(Stream stream)
        {
            ExcelTargetContext targetContext = new ExcelTargetContext();
            // One indent column per grouping level sits to the left of the data columns.
            int indent = SourceContext.GroupCount;
            int horzOffset = 0;
            // Group rows whose headers have been written and whose footers are still pending,
            // innermost on top.
            Stack<DataGridGroupRow> psdoGroupRowStack = new Stack<DataGridGroupRow>();

            C1XLBook book = new C1XLBook();
            XLSheet sheet = book.Sheets[0];
            // Tells the sheet whether outline summary rows sit below their detail rows, following
            // the options.
            sheet.OutlinesBelow = Options.CollapseGroupsBelowDetail;

            targetContext.HorzOffset = horzOffset;
            targetContext.Sheet = sheet;

            // Must run first so _keepRowHeight is set before GenerateRow reads it.
            this.GenerationStarted();
            this.GenerateDocumentHeader(targetContext);
            // Column headers start after all indent columns, so they line up with the data cells.
            targetContext.ContentIndent = indent;
            this.GeneratePageHeader(targetContext);
            while (SourceContext.MoveNext())
            {
                if (SourceContext.CurrentAsGroupRow != null)
                {
                    DataGridGroupRow groupRow = SourceContext.CurrentAsGroupRow;

                    // Closes every open group at the same or a deeper level than the new one.
                    // Example with open levels 0 and 1 (1 on top) and a new level-0 group: level 1
                    // gets its footer and is popped, 0 < 1 so the loop goes on, level 0 gets its
                    // footer and is popped, and 0 >= 0 ends it. A new level-2 group closes
                    // nothing; a new level-1 group closes only the open level-1 group.
                    while (psdoGroupRowStack.Count > 0)
                    {
                        DataGridGroupRow psdoRow = psdoGroupRowStack.Peek();
                        if (groupRow.Level <= psdoRow.Level)
                        {
                            targetContext.ContentIndent = psdoRow.Level;
                            targetContext.GroupLevel = psdoRow.Level;
                            this.GenerateGroupFooter(targetContext, psdoRow);
                            psdoGroupRowStack.Pop();
                        }

                        if (groupRow.Level >= psdoRow.Level)
                            break;
                    }

                    // Pushed after closing so it becomes the innermost open group.
                    psdoGroupRowStack.Push(groupRow);
                    // Group headers are indented by their own level, so level-0 group text lands
                    // in the first indent column and nested groups step right.
                    targetContext.ContentIndent = groupRow.Level;
                    targetContext.GroupLevel = groupRow.Level;
                    this.GenerateGroupHeader(targetContext, groupRow);
                }
                else
                {
                    DataGridRowType rowType = SourceContext.CurrentRow.Type;
                    switch (rowType)
                    {
                        // Data and total rows are indented past all group indent columns; any
                        // other row type is skipped and writes nothing.
                        case DataGridRowType.Item:
                        case DataGridRowType.TopTotal:
                        case DataGridRowType.BottomTotal:
                            targetContext.ContentIndent = indent;
                            this.GenerateRow(targetContext, SourceContext.CurrentRow);
                            break;
                        default:
                            break;
                    }
                }
            }

            targetContext.ContentIndent = indent;
            this.GeneratePageFooter(targetContext);
            // The document footer uses the plain horizontal offset with no indent.
            targetContext.ContentIndent = horzOffset;
            this.GenerateDocumentFooter(targetContext);

            // The workbook is written only after every row has been generated, in the file format
            // chosen in the options.
            book.Save(stream, this.Options.NativeFileFormat);
        }

        private void GenerationStarted()
        {
            // Row heights are kept only when the option is on and the grid's default row height is
            // absolute, because GenerateRow falls back to DataGrid.RowHeight.Value for rows
            // without their own absolute height.
            _keepRowHeight = Options.KeepRowHeights && DataGrid.RowHeight.IsAbsolute;
        }

        private void GenerateDocumentHeader(ExcelTargetContext targetContext)
        {
            // nop
        }

        private void GenerateDocumentFooter(ExcelTargetContext targetContext)
        {
            // nop
        }

        private void GeneratePageHeader(ExcelTargetContext targetContext)
        {
            // Frozen rows count the grid's frozen top rows plus one for the header row when shown;
            // for example 2 frozen top rows with headers visible freeze 3 sheet rows, counted from
            // VertOffset.
            int headerRowsCount = DataGrid.FrozenTopRowsCount;
            if (SourceContext.ShowColumnHeaders)
                headerRowsCount++;

            if (headerRowsCount > 0)
                targetContext.Sheet.Rows.Frozen = headerRowsCount + targetContext.VertOffset;

            // Frozen columns include the indent column of every grouping level, so 2 groups and 1
            // frozen grid column freeze 3 sheet columns.
            if (DataGrid.FrozenColumnCount > 0)
                targetContext.Sheet.Columns.Frozen = targetContext.HorzOffset + SourceContext.GroupCount + DataGrid.FrozenColumnCount;

            // nothing more to do
            if (!this.SourceContext.ShowColumnHeaders)
                return;

            int firstHeaderColumnIdx = targetContext.HorzOffset + targetContext.ContentIndent;

            for (int columnIdx = 0; columnIdx < this.SourceContext.ExportColumns.Count; columnIdx++)
            {
                // The header of export column i goes to sheet column HorzOffset + ContentIndent +
                // i.
                int sheetColumnIdx = firstHeaderColumnIdx + columnIdx;

                ExportColumn exportColumn = this.SourceContext.ExportColumns[columnIdx];

                XLColumn sheetColumn = targetContext.Sheet.Columns[sheetColumnIdx];
                // Widths are copied only when requested and the column has a positive laid-out
                // width; otherwise the sheet default stays.
                if (this.Options.KeepColumnWidths && exportColumn.GridColumn.ActualWidth > 0)
                    sheetColumn.Width = PixelsToTwips(exportColumn.GridColumn.ActualWidth);

                XLCell cell = targetContext.Sheet[targetContext.VertOffset, sheetColumnIdx];

                cell.Value = exportColumn.GetHeaderText();
                cell.Style = this.CreateExcelColumnHeaderStyle(targetContext, columnIdx);
            }

            // Paints the indent cells of the header row with the substrate color and outlines that
            // block as a whole rather than bordering each cell.
            FillCells(targetContext.Sheet, targetContext.VertOffset, targetContext.VertOffset, targetContext.HorzOffset, firstHeaderColumnIdx - 1, this.SubstrateColor, true, true, true);

            // Adjust indent columns width
            int indentColumnWidth = PixelsToTwips(Math.Max(1, DataGrid.IndentWidth));
            // Indent widths are at least one pixel, and they are only set when headers are shown
            // because the method returns earlier otherwise.
            for (int columnIdx = targetContext.HorzOffset; columnIdx < firstHeaderColumnIdx; columnIdx++)
                targetContext.Sheet.Columns[columnIdx].Width = indentColumnWidth;
            
            // A negative header height is clamped to zero before conversion.
            targetContext.Sheet.Rows[targetContext.VertOffset].Height = PixelsToTwips(Math.Max(0, DataGrid.ColumnHeaderHeight));

            // Moves the write position below the header row so the first group or data row does
            // not overwrite it.
            targetContext.VertOffset++;
        }

        private void GeneratePageFooter(ExcelTargetContext targetContext)
        {
            // nop
        }

        private void GenerateGroupHeader(ExcelTargetContext targetContext, DataGridGroupRow groupRow)
        {
            // The group cell sits in the column matching the group's level.
            int firstColumnIdx = targetContext.HorzOffset + targetContext.ContentIndent;

            XLRow sheetRow = targetContext.Sheet.Rows[targetContext.VertOffset];

            XLCell groupCell = targetContext.Sheet[targetContext.VertOffset, firstColumnIdx];
            string groupText = groupRow.GetGroupText();
            // Falls back to the grouped data item's text, or an empty string when there is none.
            if (string.IsNullOrEmpty(groupText))
                groupText = (groupRow.DataItem != null) ? groupRow.DataItem.ToString() : "";
            groupCell.Value = groupText;

            // Aggregates start at column GroupCount, the same columns as the data cells, so they
            // line up under their headers.
            this.FillAggregateValue(targetContext, SourceContext.GroupCount, groupRow, SourceContext.ExportColumns);

            // Column index 0 is passed, so the first export column supplies style values, while
            // alignment is forced to left and center for group text.
            groupCell.Style = this.CreateExcelRowSellaRex(targetContext, groupRow, 0);

            // Indent columns left of the group cell keep the plain substrate color.
            FillCells(targetContext.Sheet, targetContext.VertOffset, targetContext.VertOffset, targetContext.HorzOffset, firstColumnIdx - 1, this.SubstrateColor);
            // From the group cell to the last data column the row takes the darkened substrate,
            // with a top and bottom border around the block when horizontal grid lines are shown.
            // FillCells keeps existing styles, so the group text and aggregate cells keep their
            // fonts but take this background.
            FillCells(targetContext.Sheet, targetContext.VertOffset, targetContext.VertOffset, firstColumnIdx, targetContext.HorzOffset + SourceContext.GroupCount + SourceContext.ExportColumns.Count - 1, ExportUtils.BlendColors(SubstrateColor, DarkeningColor), false, SourceContext.ShowHorzGridLines, true);

            if (this.EffectiveCollapsibleGroups)
            {
                // The header row sits at its own group level; the data rows beneath use a deeper
                // level.
                sheetRow.OutlineLevel = targetContext.GroupLevel;
                this.AdjustCollapsibleGroupingVisibility(sheetRow);
            }

            targetContext.VertOffset++;
        }

        private void GenerateGroupFooter(ExcelTargetContext targetContext, DataGridGroupRow groupRow)
        {
            // A footer row is written only with collapsible groups and for groups above the
            // innermost level; with GroupCount 3 only levels 0 and 1 get one. It carries no text
            // and has outline level one deeper than its group header.
            if (this.EffectiveCollapsibleGroups && targetContext.GroupLevel < this.SourceContext.GroupCount-1)
            {
                XLRow sheetRow = targetContext.Sheet.Rows[targetContext.VertOffset];
                sheetRow.OutlineLevel = targetContext.GroupLevel + 1;

                FillCells(targetContext.Sheet, targetContext.VertOffset, targetContext.VertOffset, targetContext.HorzOffset, targetContext.HorzOffset + SourceContext.GroupCount + SourceContext.ExportColumns.Count - 1, this.SubstrateColor);
                targetContext.Sheet[targetContext.VertOffset, 0].Value = "";

                this.AdjustCollapsibleGroupingVisibility(sheetRow);

                targetContext.VertOffset++;
            }
        }

        private void GenerateRow(ExcelTargetContext targetContext, DataGridRow row)
        {
            int firstColumnIdx = targetContext.HorzOffset + targetContext.ContentIndent;
            XLRow sheetRow = targetContext.Sheet.Rows[targetContext.VertOffset];
            // Uses the row's own absolute height, else the grid default, which GenerationStarted
            // has checked to be absolute.
            if (this._keepRowHeight)
                sheetRow.Height = PixelsToTwips(row.Height.IsAbsolute ? row.Height.Value : this.DataGrid.RowHeight.Value);

            for (int columnIdx = 0; columnIdx < this.SourceContext.ExportColumns.Count; columnIdx++)
            {
                ExportColumn exportColumn = this.SourceContext.ExportColumns[columnIdx];

                XLCell sheetCell = targetContext.Sheet[targetContext.VertOffset, firstColumnIdx + columnIdx];

                // Non-primitive values arrive here as strings and null-like values as null.
                object value = GetAdjustedCellValue(exportColumn.GetValue(row));
                WriteableBitmap imgValue = value as WriteableBitmap;
                if (imgValue != null) {
                    sheetCell.Value = null;
                } else {
                    sheetCell.Value = value;
                }
                sheetCell.Style = this.CreateExcelRowSellaRex(targetContext, row, columnIdx);

                // A number format exists only for a bound column with a non-empty Format.
                string format = this.GetFormat(exportColumn.GridColumn);
                if (format != null)
                {
                    // A null-like value yields a null type, so the conversion works from the
                    // format string alone.
                    Type cellValueType = ExportUtils.IsAnyNull(value) ? null : value.GetType();

                    string excelNumberFormat = null;
                    if (typeof(DateTime).Equals(cellValueType) || !String.IsNullOrEmpty(format))
                        excelNumberFormat = XLStyle.FormatDotNetToXL(format, cellValueType, this.SourceContext.Culture);

                    if (!string.IsNullOrEmpty(excelNumberFormat))
                    {
                        // The row style can be null when its property bag was empty, so a fresh
                        // style is created before the format is set.
                        if (sheetCell.Style == null)
                            sheetCell.Style = new XLStyle(targetContext.Sheet.Book);

                        sheetCell.Style.Format = excelNumberFormat;
                    }
                }
            }

            // Summary rows overwrite the plain values with RTF aggregate text in the same columns.
            if (row is DataGridSummaryRow)
                this.FillAggregateValue(targetContext, firstColumnIdx, row, this.SourceContext.ExportColumns);

            // Indent columns to the left of the data get the substrate color.
            FillCells(targetContext.Sheet, targetContext.VertOffset, targetContext.VertOffset, targetContext.HorzOffset, firstColumnIdx - 1, this.SubstrateColor);

            if (this.EffectiveCollapsibleGroups)
            {
                // Data rows sit one level below the innermost open group so they collapse under
                // its header.
                sheetRow.OutlineLevel = targetContext.GroupLevel + 1;
                this.AdjustCollapsibleGroupingVisibility(sheetRow);
            }

            targetContext.VertOffset++;
        }

        /// <summary>
        /// Overload for ordinary cells and group text; on group rows it forces left and center
        /// alignment.
        /// </summary>
        private XLStyle CreateExcelRowSellaRex(ExcelTargetContext targetContext, DataGridRow row, int columnIdx)
        {
            return this.CreateExcelRowSellaRex(targetContext, row, columnIdx, false);
        }

        /// <summary>
        /// Builds a cell's XLStyle from three bags: values set in the cell presenter style (a group
        /// row's RowStyle instead), the column's alignment and wrapping, and grid-wide foreground,
        /// grid lines and font. Non-group rows also get a computed background; group rows get
        /// theirs later from FillCells. Returns null only if the merged bag is empty.
        /// </summary>
        private XLStyle CreateExcelRowSellaRex(ExcelTargetContext targetContext, DataGridRow row, int columnIdx, bool isAggregate)
        {
            ExportColumn exportColumn = this.SourceContext.ExportColumns[columnIdx];
            DataGridColumn gridColumn = exportColumn.GridColumn;
           
            DataGridBoundColumn boundGridColumn = gridColumn as DataGridBoundColumn;

            // Alternation follows the row's local index: 0, 2, 4 use the normal colors and 1, 3, 5
            // the alternating ones.
            bool altStyle = row.LocalIndex % 2 == 1;
            bool groupRow = row is DataGridGroupRow;
            Style cellPresenterStyle = null;
            Style rowPresenterStyle = null;

            if (groupRow)
                cellPresenterStyle = row.RowStyle;
            else
            {
                cellPresenterStyle = row.GetCellPresenterStyle(gridColumn);
                rowPresenterStyle = row.GetRowPresenterStyle();
            }

            Dictionary<DependencyProperty, object> stdPropBag = ExportUtils.GetStyleProperties(_rowSellaRexProperties, cellPresenterStyle);
            Dictionary<DependencyProperty, object> columnPropertyBag = new Dictionary<DependencyProperty, object>();
            // Group text is left-aligned and vertically centered whatever the column says;
            // aggregate cells and ordinary cells take the column's alignment.
            if (groupRow && !isAggregate)
            {
                columnPropertyBag.Add(PropGridColumn_HorizontalAlignment, System.Windows.HorizontalAlignment.Left);
                columnPropertyBag.Add(PropGridColumn_VerticalAlignment, System.Windows.VerticalAlignment.Center);
            }
            else
            {
                columnPropertyBag.Add(PropGridColumn_HorizontalAlignment, gridColumn.HorizontalAlignment);
                columnPropertyBag.Add(PropGridColumn_VerticalAlignment, gridColumn.VerticalAlignment);
            }

            if (boundGridColumn != null)
                columnPropertyBag.Add(PropGridBoundColumn_TextWrapping, boundGridColumn.TextWrapping);

             Dictionary<DependencyProperty, object> standardPropertyBag = new Dictionary<DependencyProperty, object>(); 
            // Group rows take no row foreground and no grid-line borders from the grid.
            if (!groupRow)
            {
                standardPropertyBag.Add(PropControl_Foreground, (altStyle) ? this.DataGrid.AlternatingRowForeground : this.DataGrid.RowForeground);

                if (SourceContext.ShowHorzGridLines)
                    standardPropertyBag.Add(PropGrid_HorizontalGridLinesBrush, DataGrid.HorizontalGridLinesBrush);

                if (SourceContext.ShowVertGridLines)
                    standardPropertyBag.Add(PropGrid_VerticalGridLinesBrush, DataGrid.VerticalGridLinesBrush);
            }

            ExportUtils.AddFontPropertiesToBag(this.DataGrid, standardPropertyBag);

            Dictionary<DependencyProperty, object> mergedStdPropBag;
            mergedStdPropBag = ExportUtils.MergePropertyBags(standardPropertyBag, columnPropertyBag, stdPropBag);

            Brush rowBackground = null;

            // Background lookup order: the live row presenter's background, then the row presenter
            // style's Background, then the header background for top and bottom totals, then the
            // alternating or normal row background.
            if (!groupRow)
            {
                if (row.Presenter != null)
                    rowBackground = row.Presenter.Background;

                if (rowBackground == null)
                {
                    if (!ExportUtils.TryGetStyleValue<Brush>(PropControl_Background, rowPresenterStyle, out rowBackground))
                    {
                        if (row.Type == DataGridRowType.TopTotal || row.Type == DataGridRowType.BottomTotal)
                            rowBackground = this.DataGrid.HeaderBackground;
                        else
                            rowBackground = (altStyle) ? this.DataGrid.AlternatingRowBackground : this.DataGrid.RowBackground;
                    }
                }
            }
            
            Color substrateBackColor = SubstrateColor;

            // The row color is blended onto the substrate; if the brush gives no color, the
            // substrate alone is used.
            if (rowBackground != null)
            {
                Color? rowBackColor = ExportUtils.BrushToColor(rowBackground);
                if (rowBackColor != null)
                    substrateBackColor = ExportUtils.BlendColors(substrateBackColor, rowBackColor.Value);
            }

            Color? styleUndefinedBackColor = null;

            object styleBackgroundObj;
            // A background set in the cell presenter style is blended on top of the row color
            // rather than replacing it.
            if (stdPropBag.TryGetValue(PropControl_Background, out styleBackgroundObj))
            {
                Brush styleBackgroundBrush = styleBackgroundObj as Brush;
                if (styleBackgroundBrush != null)
                    styleUndefinedBackColor = ExportUtils.BrushToColor(styleBackgroundBrush);
            }

            if (!groupRow)
                mergedStdPropBag[PropControl_Background] = (styleUndefinedBackColor != null) ? ExportUtils.BlendColors(substrateBackColor, styleUndefinedBackColor.Value) : substrateBackColor;

            if (mergedStdPropBag.Count > 0)
            {
                XLStyle style = new XLStyle(targetContext.Sheet.Book);
                InitExcelStyleFromStandardBag(style, mergedStdPropBag);              
                return style;
            }
            else
                return null;
        }

        /// <summary>
        /// Builds a header cell style from the grid font, both grid-line brushes (so each header
        /// cell gets all four borders), vertical centering and the header foreground falling back
        /// to the grid foreground, merged with the column header presenter style. Unlike row styles
        /// it always returns a style.
        /// </summary>
        private XLStyle CreateExcelColumnHeaderStyle(ExcelTargetContext targetContext, int columnIdx)
        {
            ExportColumn exportColumn = this.SourceContext.ExportColumns[columnIdx];
            DataGridColumn gridColumn = exportColumn.GridColumn;

            Style headerStyle = gridColumn.GetColumnHeaderPresenterStyle();

            Dictionary<DependencyProperty, object> standardPropertyBag = new Dictionary<DependencyProperty, object>(5);
            ExportUtils.AddFontPropertiesToBag(this.DataGrid, standardPropertyBag);

             standardPropertyBag[PropGrid_HorizontalGridLinesBrush] = this.DataGrid.HorizontalGridLinesBrush;
            standardPropertyBag[PropGrid_VerticalGridLinesBrush] = this.DataGrid.VerticalGridLinesBrush;

            standardPropertyBag[PropControl_VerticalAlignment] = System.Windows.VerticalAlignment.Center;

            standardPropertyBag[PropControl_Foreground] = (this.DataGrid.HeaderForeground != null) ? this.DataGrid.HeaderForeground : this.DataGrid.Foreground;

            Dictionary<DependencyProperty, object> styleStdPropBag;
            styleStdPropBag = ExportUtils.GetStyleProperties(_columnHeaderStyleProperties, headerStyle);

            Dictionary<DependencyProperty, object> mergedStdPropBag;
            mergedStdPropBag = ExportUtils.MergePropertyBags(standardPropertyBag, styleStdPropBag);

            // The background starts from the grid's header background, or the substrate when that
            // brush gives no color, and a header style background is blended on top.
            Color? dgBackColor = ExportUtils.BrushToColor(DataGrid.HeaderBackground);
            Color backColorIfUndefined = (dgBackColor != null) ? dgBackColor.Value : this.SubstrateColor;

            object headerStyleBackgroundObj;
            if (mergedStdPropBag.TryGetValue(PropControl_Background, out headerStyleBackgroundObj))
            {
                Brush headerStyleBackgroundBrush = headerStyleBackgroundObj as Brush;
                if (headerStyleBackgroundBrush != null)
                {
                    Color? headerStyleBackgroundColor = ExportUtils.BrushToColor(headerStyleBackgroundBrush);
                    if (headerStyleBackgroundColor != null)
                        backColorIfUndefined = ExportUtils.BlendColors(backColorIfUndefined, headerStyleBackgroundColor.Value);
                }
            }

            mergedStdPropBag[PropControl_Background] = backColorIfUndefined;

            XLStyle style = new XLStyle(targetContext.Sheet.Book);
            InitExcelStyleFromStandardBag(style, mergedStdPropBag);
            return style;
        }

        /// <summary>
        /// Translates a merged property bag into an XLStyle. Alignment, wrapping, background and
        /// borders are set as each key is seen; font parts and foreground are gathered first
        /// because they must be combined into one Excel font. Keys not tested here are ignored, and
        /// a null style or bag does nothing.
        /// </summary>
        private static void InitExcelStyleFromStandardBag(XLStyle style, Dictionary<DependencyProperty, object> propertyBag)
        {
            if (style == null || propertyBag == null)
                return;
         
            FontFamily fontFamily = null;
            double? fontSize = null;
            FontStretch? fontStretch = null;
            FontStyle? fontStyle = null;
            FontWeight? fontWeight = null;
            Color? foreColor = null;

            foreach (KeyValuePair<DependencyProperty, object> entry in propertyBag)
            {
                DependencyProperty standardProperty = entry.Key;
                object value = entry.Value;

                if (standardProperty == PropGridColumn_HorizontalAlignment)
                {
                    if (value is System.Windows.HorizontalAlignment)
                        style.AlignHorz = GetExcelHorzAlignment((System.Windows.HorizontalAlignment)value);

                    continue;
                }
                if (standardProperty == PropGridColumn_VerticalAlignment)
                {
                    if (value is System.Windows.VerticalAlignment)
                        style.AlignVert = GetExcelVertAlignment((System.Windows.VerticalAlignment)value);
                }
                else if (standardProperty == PropGridBoundColumn_TextWrapping)
                {
                    if (value is TextWrapping)
                        style.WordWrap = GetWordWrap((TextWrapping)value);

                    continue;
                }

                else if (standardProperty == PropControl_Background)
                {
                    Color? backColor = GetWinFormsColorFromBrushOrColor(value);
                    if (backColor != null)
                        style.BackColor = backColor.Value;

                    continue;
                }
                else if (standardProperty == PropControl_Foreground)
                {
                    foreColor = GetWinFormsColorFromBrushOrColor(value);
                    continue;
                }

                else if (standardProperty == PropGrid_HorizontalGridLinesBrush)
                {
                    Color? horzGridLinesColor = GetWinFormsColorFromBrushOrColor(value);
                    if (horzGridLinesColor != null)
                    {
                        style.BorderColorTop = horzGridLinesColor.Value;
                        style.BorderColorBottom = horzGridLinesColor.Value;
                    }

                    // The border lines are set even when the brush gives no color, in which case
                    // no border color is assigned.
                    style.BorderTop = GridLineStyle;
                    style.BorderBottom = GridLineStyle;
                    continue;
                }

                else if (standardProperty == PropGrid_VerticalGridLinesBrush)
                {
                    Color? vertGridLinesColor = GetWinFormsColorFromBrushOrColor(value);
                    if (vertGridLinesColor != null)
                    {
                        style.BorderColorLeft = vertGridLinesColor.Value;
                        style.BorderColorRight = vertGridLinesColor.Value;
                    }
                    style.BorderLeft = GridLineStyle;
                    style.BorderRight = GridLineStyle;
                    continue;
                }

                else if (standardProperty == PropControl_FontFamily)
                {
                    fontFamily = value as FontFamily;
                    continue;
                }

                else if (standardProperty == PropControl_FontSize)
                {
                    fontSize = ExportUtils.ToNullable<double>(value);
                    continue;
                }

                else if (standardProperty == PropControl_FontStretch)
                {
                    fontStretch = ExportUtils.ToNullable<FontStretch>(value);
                    continue;
                }

                else if (standardProperty == PropControl_FontStyle)
                {
                    fontStyle = ExportUtils.ToNullable<FontStyle>(value);
                    continue;
                }

                else if (standardProperty == PropControl_FontWeight)
                {
                    fontWeight = ExportUtils.ToNullable<FontWeight>(value);
                    continue;
                }
 
            }

            // A font is built only when both family and size are known; the text color defaults to
            // black when no foreground color was found.
            if (fontFamily != null && fontSize != null)
            {
                Color color = (foreColor != null) ? foreColor.Value : Colors.Black;
                style.Font = ExportUtils.GetExcelFont(fontFamily, fontSize.Value, fontStretch, fontStyle, fontWeight, color);
            }
        }

        /// <summary>
        /// Writes one cell per export column that has aggregate functions, for group header rows or
        /// summary rows; other rows are ignored, and group rows only when the grid has a
        /// grouping-with-summaries behavior attached. Each cell holds RTF text with one paragraph
        /// per aggregate.
        /// </summary>
        private void FillAggregateValue(ExcelTargetContext targetContext, int columnOffset, DataGridRow gridRow, ExportColumnCollection columnCollection)
        {
            XLSheet sheet = targetContext.Sheet;
            int rowIdx = targetContext.VertOffset;

            DataGridGroupRow groupRow = gridRow as DataGridGroupRow;
            DataGridSummaryRow summaryRow = gridRow as DataGridSummaryRow;

            if (groupRow == null && summaryRow == null)
                return;

            if (groupRow != null && C1.Silverlight.DataGrid.Summaries.C1GroupingWithSummariesBehavior.GetGroupingWithSummariesBehavior(this.DataGrid) == null)
                return;

            for (int columnIdx = 0; columnIdx < columnCollection.Count; columnIdx++)
            {
                ExportColumn exportColumn = columnCollection[columnIdx];
                DataGridColumn gridColumn = exportColumn.GridColumn;

                var aggregates = C1.Silverlight.DataGrid.Summaries.DataGridAggregate.GetAggregateFunctions(gridColumn);
                if (aggregates == null)
                    continue;

                System.Text.StringBuilder aggregateTextSB = new System.Text.StringBuilder();

                foreach (var aggregate in aggregates)
                {
                    // Group rows aggregate their own child rows; summary rows aggregate the
                    // collection they belong to.
                    object aggregateValue = GetAdjustedCellValue( aggregate.Compute((groupRow != null) ? groupRow.Rows : summaryRow.ParentCollection, gridColumn, true));
                    string gridColumnFormat = GetFormat(gridColumn);

                    string aggregateText;

                    if (aggregateValue == null)
                    {
                        aggregateText = "";
                    }
                    else
                    {
                        // Non-string results are formatted with the column format in the current
                        // culture: format "N2" and 1234.5 give "1,234.50" under en-US, and a
                        // ResultFormat "Sum: {0}" turns that into "Sum: 1,234.50" with RTF special
                        // characters escaped.
                        if (gridColumnFormat != null && !(aggregateValue is string))
                        {
                            try
                            {
                                aggregateText = string.Format(CultureInfo.CurrentCulture, "{0:" + gridColumnFormat + "}", aggregateValue);
                                if (!string.IsNullOrEmpty(aggregate.ResultFormat))
                                    aggregateText = EscapeRtf(string.Format(CultureInfo.CurrentCulture, aggregate.ResultFormat, aggregateText));
                            }
                            catch
                            {
                                // A format string that does not fit the value makes string.Format
                                // throw, and the plain ToString text is used instead.
                                aggregateText = aggregateValue.ToString();
                            }
                        }
                        else
                        {
                            aggregateText = aggregateValue.ToString();
                        }
                    }

                    // Each aggregate ends with an RTF paragraph break, so two aggregates show as
                    // two lines in the cell.
                    aggregateTextSB.Append(aggregateText).Append("\\par").AppendLine();
                }

                // A single result "5" becomes "{\rtf1\pard 5\par", a line break, then "}". With no
                // aggregates the cell gets an empty string.
                if (aggregateTextSB.Length > 0)
                    aggregateTextSB.Insert(0, @"{\rtf1\pard ").Append("}");

                string aggregateCellValue = aggregateTextSB.ToString();

                {
                    XLCell cell = sheet[rowIdx, columnOffset + columnIdx];
                    // isAggregate keeps the column's alignment instead of the left alignment used
                    // for group text; word wrap is forced so the paragraphs appear on separate
                    // lines.
                    cell.Style = CreateExcelRowSellaRex(targetContext, gridRow, columnIdx, true);
                    cell.Style.WordWrap = true;
                    cell.Value = aggregateCellValue;
                }

            }
        }

        private void FillCells(XLSheet sheet, int fromRow, int toRow, int fromCol, int toCol, Color backColor)
        {
            // Sets only the background, without any borders.
            this.FillCells(sheet, fromRow, toRow, fromCol, toCol, backColor, false, false, false);
        }

        /// <summary>
        /// Sets the background of every cell in the inclusive rectangle fromRow..toRow by
        /// fromCol..toCol, creating a style where none exists and keeping any existing one. When
        /// toCol is below fromCol, as for the indent block with no groups, nothing is touched. With
        /// outline true, borders go only on the rectangle's outer edges; otherwise every cell gets
        /// all enabled borders.
        /// </summary>
        private void FillCells(XLSheet sheet, int fromRow, int toRow, int fromCol, int toCol, Color backColor, bool vertGridLines, bool horzGridLines, bool outline)
        {
            Color backColorNonNullable = backColor;

            // Grid line colors are resolved once per call; a disabled or colorless brush leaves
            // that border direction untouched.
            Color? vertGridLinesColor = vertGridLines ? GetWinFormsColorFromBrushOrColor(this.SourceContext.DataGrid.VerticalGridLinesBrush) : default(Color?);
            Color? horzGridLinesColor = horzGridLines ? GetWinFormsColorFromBrushOrColor(this.SourceContext.DataGrid.HorizontalGridLinesBrush) : default(Color?);

            for (int row = fromRow; row <= toRow; row++)
            {
                for (int col = fromCol; col <= toCol; col++)
                {
                    XLCell cell = sheet[row, col];
                    if (cell.Style == null)
                        cell.Style = new XLStyle(sheet.Book);

                    cell.Style.BackColor = backColorNonNullable;

                    if (vertGridLinesColor != null)
                    {
                        if (!outline || col == fromCol)
                        {
                            cell.Style.BorderLeft = GridLineStyle;
                            cell.Style.BorderColorLeft = vertGridLinesColor.Value;
                        }

                        if (!outline || col == toCol)
                        {
                            cell.Style.BorderRight = GridLineStyle;
                            cell.Style.BorderColorRight = vertGridLinesColor.Value;
                        }
                    }

                    if (horzGridLinesColor != null)
                    {
                        if (!outline || row == fromRow)
                        {
                            cell.Style.BorderTop = GridLineStyle;
                            cell.Style.BorderColorTop = horzGridLinesColor.Value;
                        }

                        if (!outline || row == toRow)
                        {
                            cell.Style.BorderBottom = GridLineStyle;
                            cell.Style.BorderColorBottom = horzGridLinesColor.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps strings, booleans, dates and numeric values as they are so the sheet stores them
        /// typed; any other object is stored as its ToString text, and null-like values become
        /// null.
        /// </summary>
        private object GetAdjustedCellValue(object value)
        {
            if (ExportUtils.IsAnyNull(value))
                return null;

            if (value is string || value is bool || value is DateTime || TypeEx.IsNumeric(value.GetType()))
                return value; // Unchanged:

            return value.ToString();
        }

        /// <summary>
        /// Returns a bound column's Format, or null for an empty format or an unbound column.
        /// </summary>
        private string GetFormat(DataGridColumn column)
        {
            DataGridBoundColumn boundColumn = column as DataGridBoundColumn;
            if (boundColumn != null)
            {
                if (!string.IsNullOrEmpty(boundColumn.Format))
                    return boundColumn.Format;
                else
                    return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Hides rows nested deeper than Options.CollapsedGroupLevel; a negative level leaves all
        /// rows visible. Example with CollapsedGroupLevel 0 and two groups: a level-1 group header
        /// (outline 1) is hidden and marked collapsed, while its data rows (outline 2) are hidden
        /// but not marked, since 2 is not below GroupCount.
        /// </summary>
        private void AdjustCollapsibleGroupingVisibility(XLRow row)
        {
            if (!EffectiveCollapsibleGroups)
                return;

            if (Options.CollapsedGroupLevel < 0)
                return;

            if (row.OutlineLevel > Options.CollapsedGroupLevel)
            {
                row.Visible = false;
                if (row.OutlineLevel < SourceContext.GroupCount)
                    row.Collapsed = true;
            }
        }

        /// <summary>
        /// Returns the row height in twips; a negative height means unset and gives the sheet
        /// default.
        /// </summary>
        private int EffectiveRowHeightTw(XLSheet sheet, int rowIdx)
        {
            int height = sheet.Rows[rowIdx].Height;
            return (height < 0) ? sheet.DefaultRowHeight : height;
        }

        /// <summary>
        /// Same rule for column widths: a negative width gives the sheet default.
        /// </summary>
        private int EffectiveColumnWidth(XLSheet sheet, int colIdx)
        {
            int width = sheet.Columns[colIdx].Width;
            return (width < 0) ? sheet.DefaultColumnWidth : width;
        }

        private static int PixelsToTwips(double pixels)
        {
            // The cast truncates the converted value to a whole number of twips.
            return (int)ExportUtils.PixelsToTwips(pixels);
        }

        private static XLAlignHorzEnum GetExcelHorzAlignment(System.Windows.HorizontalAlignment alignment)
        {
            // Stretch and any other unlisted value become centered.
            switch (alignment)
            {
                case System.Windows.HorizontalAlignment.Left:
                    return XLAlignHorzEnum.Left;
                case System.Windows.HorizontalAlignment.Right:
                    return XLAlignHorzEnum.Right;
                case System.Windows.HorizontalAlignment.Center:
                default:
                    return XLAlignHorzEnum.Center;
            }
        }

        private static XLAlignVertEnum GetExcelVertAlignment(System.Windows.VerticalAlignment alignment)
        {
            // Stretch maps to Justify; Top and any unlisted value map to Top.
            switch (alignment)
            {
                case System.Windows.VerticalAlignment.Center:
                    return XLAlignVertEnum.Center;
                case System.Windows.VerticalAlignment.Bottom:
                    return XLAlignVertEnum.Bottom;
                case System.Windows.VerticalAlignment.Stretch:
                    return XLAlignVertEnum.Justify;
                case System.Windows.VerticalAlignment.Top:
                default:
                    return XLAlignVertEnum.Top;
            }
        }

        /// <summary>
        /// Accepts a brush or a boxed Color; a brush that gives no color, or any other object
        /// including null, yields null.
        /// </summary>
        private static Color? GetWinFormsColorFromBrushOrColor(object brushOrColor)
        {
            Brush brush = brushOrColor as Brush;
            if (brush != null)
                return ExportUtils.BrushToColor(brush);
            else
            {
                if (brushOrColor is Color)
                    return (Color)brushOrColor;
                else
                    return null;
            }
        }

        private static Color GetSubstrateColor(Brush brush)
        {
            Color? brushColor = ExportUtils.BrushToColor(brush);
            // White is the fallback when the brush gives no color.
            return (brushColor != null) ? brushColor.Value : Colors.White;
        }

        private static bool GetWordWrap(TextWrapping textWrapping)
        {
            // Only NoWrap turns wrapping off; every other value wraps.
            switch (textWrapping)
            {
                case TextWrapping.NoWrap:
                    return false;
                case TextWrapping.Wrap:
                default:
                    return true;
            }
        }

        /// <summary>
        /// Prefixes each backslash and brace with a backslash so it shows literally inside the RTF
        /// cell text; "a{b}" becomes "a\{b\}". Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeRtf(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;

            System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
            foreach (char c in s)
            {
                if ("\\{}".Contains(c))
                    sb.Append('\\');

                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
