/*
 * Converts the grid and chart of a Gantt view into a print table built through the
 * PrintMetafileHelper singleton, with one table row per visible grid row. Render clears the
 * per-pass style caches and registers checkbox glyph images with the page context. It can also
 * switch highlighting off for the pass, then hands off to BuildPrintTree. BuildPrintTree walks
 * each visible row across the grid columns and emits content only at the top-left cell of each
 * merged range; when a chart is present it adds one final column, taken from chart column 0. Each
 * cell gets a content object from GetTableCellRenderObject (text, image, glyph or error icon
 * stacked together) and a cached parent style carrying font, colors, alignment and borders. Images
 * produced by owner-draw cells are kept until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.BrateTra;
using System.Globalization;

namespace C1.Win.RenvaLin.Printing
{
    class GanttPrinter : IDisposable
    {
        /// <summary>
        /// Maps each explicit text alignment to its horizontal and vertical parts. The General
        /// alignments have no entry, so callers first pass the style through CorrectStylesForTypes,
        /// which turns them into a Left or Right value.
        /// </summary>
        private static Dictionary<TextAlignEnum, AlignValues> TextAlignMap = new Dictionary<TextAlignEnum, AlignValues>
        {
            {TextAlignEnum.CenterBottom, new AlignValues(HorzAlign.Center, VertAlign.Bottom)},
            {TextAlignEnum.CenterCenter, new AlignValues(HorzAlign.Center, VertAlign.Center)},
            {TextAlignEnum.CenterTop, new AlignValues(HorzAlign.Center, VertAlign.Top)},
            {TextAlignEnum.LeftBottom, new AlignValues(HorzAlign.Left, VertAlign.Bottom)},
            {TextAlignEnum.LeftCenter, new AlignValues(HorzAlign.Left, VertAlign.Center)},
            {TextAlignEnum.LeftTop, new AlignValues(HorzAlign.Left, VertAlign.Top)},
            {TextAlignEnum.RightBottom, new AlignValues(HorzAlign.Right, VertAlign.Bottom)},
            {TextAlignEnum.RightCenter, new AlignValues(HorzAlign.Right, VertAlign.Center)},
            {TextAlignEnum.RightTop, new AlignValues(HorzAlign.Right, VertAlign.Top)},
        };
        /// <summary>
        /// Maps image alignments to an image placement. Scale, Stretch, Tile and TileStretch all
        /// map to centered placement; their stretching is set separately in
        /// SetTableCellRenderObjectChildParentStyle and CalculateStyleForImage. Values without an
        /// entry, such as Hide, are handled by a TryGetValue fallback to CenterCenter.
        /// </summary>
        private static Dictionary<ImageAlignEnum, ImagePlacement> ImageAlignMap = new Dictionary<ImageAlignEnum, ImagePlacement>
        {
            {ImageAlignEnum.LeftTop, new ImagePlacement(HorzImageAlign.Left, VertImageAlign.Top)},
            {ImageAlignEnum.LeftCenter, new ImagePlacement(HorzImageAlign.Left, VertImageAlign.Center)},
            {ImageAlignEnum.LeftBottom, new ImagePlacement(HorzImageAlign.Left, VertImageAlign.Bottom)},
            {ImageAlignEnum.CenterTop, new ImagePlacement(HorzImageAlign.Center, VertImageAlign.Top)},
            {ImageAlignEnum.CenterCenter, new ImagePlacement(HorzImageAlign.Center, VertImageAlign.Center)},
            {ImageAlignEnum.CenterBottom, new ImagePlacement(HorzImageAlign.Center, VertImageAlign.Bottom)},
            {ImageAlignEnum.RightTop, new ImagePlacement(HorzImageAlign.Right, VertImageAlign.Top)},
            {ImageAlignEnum.RightCenter, new ImagePlacement(HorzImageAlign.Right, VertImageAlign.Center)},
            {ImageAlignEnum.RightBottom, new ImagePlacement(HorzImageAlign.Right, VertImageAlign.Bottom)},
            {ImageAlignEnum.Scale, new ImagePlacement(HorzImageAlign.Center, VertImageAlign.Center)},
            {ImageAlignEnum.Stretch, new ImagePlacement(HorzImageAlign.Center, VertImageAlign.Center)},
            {ImageAlignEnum.Tile, new ImagePlacement(HorzImageAlign.Center, VertImageAlign.Center)},
            {ImageAlignEnum.TileStretch, new ImagePlacement(HorzImageAlign.Center, VertImageAlign.Center)},
        };
        /// <summary>
        /// Layout source for row and column counts, column widths and chart presence; its Gantt
        /// view is read once in the constructor.
        /// </summary>
        private PrintLayout _state;
        private RenvaLin _renvaLin;
        /// <summary>
        /// Parent styles keyed by GetRenderKey plus the resolved alignment and the border flag, so
        /// cells with identical styling share one cloned style object. ResetCache recreates it on
        /// each Render call.
        /// </summary>
        private Dictionary<string, object> _rendersCache;
        /// <summary>
        /// Cloned parent parameters keyed only by the cell margins string; ResetCache also
        /// recreates this one.
        /// </summary>
        private Dictionary<string, object> _stylesCache;
        private PrintInfo _printInfo;
        /// <summary>
        /// Definition name registered for each glyph. PrepareGlyphs fills it, and it is read when a
        /// checkbox cell has no image of its own.
        /// </summary>
        private Dictionary<GlyphEnum, string> _glyphs;
        /// <summary>
        /// Images returned by owner-draw PrintCell calls, gathered across every Render call on this
        /// instance and released only in Dispose.
        /// </summary>
        private List<Image> _imagesForDispose = new List<Image>();
        /// <summary>
        /// Captures the view and its print settings once, so a later change of the view held by
        /// state is not seen by this printer.
        /// </summary>
        public GanttPrinter(PrintLayout state)
        {
            _state = state;
            _renvaLin = state.GetGanttView();
            _printInfo = _renvaLin.PrintInfo;
        }
        /// <summary>
        /// Registers one image definition per GlyphEnum value in the page context and records its
        /// generated name, so checkbox cells can refer to a shared glyph by name instead of
        /// embedding a copy. With a null context nothing is registered and _glyphs keeps its
        /// previous value, which is null before the first call that has a context.
        /// </summary>
        private void PrepareGlyphs(PrintSurface pageRenderContext)
        {
            var values = Enum.GetValues(typeof(GlyphEnum));
            var chart = _renvaLin.Chart;
            if (pageRenderContext != null)
            {
                _glyphs = new Dictionary<GlyphEnum, string>(values.Length);
                foreach (GlyphEnum glyph in values)
                {
                    // The pattern of glyph name plus {0} lets GetUniqueName choose a name not
                    // already used in this context.
                    var glyphName = PrintUtils.GetUniqueName(pageRenderContext, glyph.ToString() + "{0}");
                    var glyphImage = PrintUtils.GetImage(chart.Glyphs[glyph], this._printInfo.Scale);
                    // The scaled copy is handed to PrintInfo.DisposeImage rather than disposed
                    // here.
                    this._printInfo.DisposeImage(glyphImage);
                    var renderGlyphDefinition = PrintMetafileHelper.GetInstance().CreateImageDefinition(glyphName, glyphImage);
                    PrintMetafileHelper.GetInstance().AddDefinition(pageRenderContext.GetDefinitions(), renderGlyphDefinition);
                    _glyphs[glyph] = glyphName;
                }
            }
        }

        /// <summary>
        /// Entry point for one print pass. The caches are reset first, so parent styles built under
        /// an earlier pass's scale or settings are not reused. Returns the table object built by
        /// BuildPrintTree.
        /// </summary>
        public object Render(PrintSurface pageRenderContext, Graphics graphics)
        {
            ResetCache();
            PrepareGlyphs(pageRenderContext);

            // The current highlight modes are saved so the finally block can restore them even if
            // building the tree throws; otherwise a print without highlight would leave the
            // on-screen view with highlighting switched off.
            var ss = _renvaLin.Grid.HighLight;
            var sc = _renvaLin.Chart.HighLight;
            if (!this._printInfo.PrintHighlight)
            {
                _renvaLin.Grid.HighLight = HighLightEnum.Never;
                _renvaLin.Chart.HighLight = HighLightEnum.Never;
            }
            try 
            { 
                return BuildPrintTree(pageRenderContext, graphics); 
            }
            finally
            {
                _renvaLin.Grid.HighLight = ss;
                _renvaLin.Chart.HighLight = sc;
            }
        }

        /// <summary>
        /// Builds the print table. A null graphics marks a pre-rendering pass. That pass skips
        /// padding and parent-parameter assignment and replaces top and bottom grid lines with
        /// borders on the content objects. It also creates text objects even for empty text.
        /// </summary>
        internal object BuildPrintTree(PrintSurface pageRenderContext, Graphics graphics)
        {
            bool isPreRendering = graphics == null;
            var splitCells = PrintMetafileHelper.GetInstance().CreateSplitObject();
            // Row 0 of the table may split across pages if needed.
            PrintMetafileHelper.GetInstance().SetRowValue(splitCells, 0, "SplitBehavior", SplitBehaviorEnum.SplitIfNeeded);

            // r1 and c1 stay 0: the whole layout is printed, and the table's row and column
            // offsets start at 0 as well.
            int r1 = 0;
            int r2 = _state.GetRowCount() - 1;
            int c1 = 0;
            int c2 = _state.GetColumnCount() - 1;
            // Index of the last grid column. With a chart, the final layout column c2 is the
            // chart, so columns above mergeCellR2 come from the chart. Example: 4 layout columns
            // with a chart give c2 = 3 and mergeCellR2 = 2.
            var mergeCellR2 = _state.HasChart() ? c2 - 1 : c2;
            PrintMetafileHelper.GetInstance().SetRangeValue(splitCells, 0, _state.GetColumnCount(), "SplitBehavior", SplitBehaviorEnum.SplitIfNeeded);
            this.SetTableParams(splitCells, c1, c2);

            var renderGrouper = PrintMetafileHelper.GetInstance().CreateGroup();
            // Named group for the area right of the grid; it fills the top cell of the last grid
            // column when that cell has no content of its own.
            PrintMetafileHelper.GetInstance().SetProperty(ref renderGrouper, "Name", "RenvaLin_RightOfGridView");

            // One entry per layout column, passed by column offset as the top border of each cell.
            var bottomBorders = new object[c2 + 1];
            // Table row index. It advances only for visible rows, so hidden grid rows leave no gap
            // in the printed table.
            int rOffset = 0;
            var grid = _renvaLin.Grid;
            var chart = _renvaLin.Chart;
            RowCollection rows = grid.Rows;

            for (int r = r1; r <= r2; r++)
            {
                RowCol rc = rows[r];
                if (!rc.Visible)
                    continue;

                // Table column index. It advances for every layout column, including ones covered
                // by a merge, so it equals c for grid columns.
                int cOffset = 0;
                for (int c = c1; c <= c2; c++)
                {
                    // For the chart column, c is reset to c1 so the chart is queried at its own
                    // column 0. The break at the end of the body then ends the row, which keeps
                    // the reset from restarting the loop. The chart therefore yields exactly one
                    // table cell per row.
                    bool isAfterFreeze = (c > mergeCellR2);
                    GanttGridBase grd = isAfterFreeze ? chart : (GanttGridBase)grid;
                    if (isAfterFreeze)
                        c = c1;
                    // Normalize orders the corners so r1 and c1 are the top-left, which the origin
                    // test below depends on.
                    CellRange range = grd.GetMergedRange(r, c);
                    range.Normalize();

                    // Only the top-left cell of a merged range creates content and sets the spans;
                    // covered cells stay empty in the table. Example: a range over rows 2-3 and
                    // columns 1-3, reached at (2,1), gives SpanCols 3 and SpanRows 2.
                    if (range.r1 == r && range.c1 == c)
                    {
                        var splitCell = PrintMetafileHelper.GetInstance().GetCell(splitCells, rOffset, cOffset);
                        PrintMetafileHelper.GetInstance().SetCellValue(ref splitCell, "SpanCols", range.c2 - range.c1 + 1);
                        PrintMetafileHelper.GetInstance().SetCellValue(ref splitCell, "SpanRows", range.r2 - range.r1 + 1);

                        var sellaRex = grd.GetSellaRexDisplay(r, c);
                        string text;
                        // sellaRex is passed by ref because an owner-draw cell may replace the
                        // style used for the rest of this cell.
                        object renderObject = GetTableCellRenderObject(grd, r, c, ref sellaRex, out text, graphics);
                        // Margins become padding only in the final pass, not in pre-rendering.
                        if (renderObject != null && !isPreRendering)
                            StyleToRenderObject(renderObject, sellaRex);

                        // The table style's Children value is the template that parent styles and
                        // parent parameters are cloned from.
                        var renderStyle = PrintMetafileHelper.GetInstance().GetTableValue(splitCells, "Style");
                        var oldStyle = PrintMetafileHelper.GetInstance().GetValue(renderStyle, "Children");
                        // Borders are always added in the first row and the first column, and
                        // elsewhere only when PrintBorders is on. Because c is reset to 0 for the
                        // chart cell, the chart cell always gets borders.
                        var addBorders = r == 0 || c == 0 || this._printInfo.PrintBorders;
                        var renderParent = CreateTableCellRenderParent(sellaRex, oldStyle, text, GetAdditionalEmptyAreaSize(range, r1, c1, r2, c2), GetLeftBorder(grd, r, c), bottomBorders[cOffset], addBorders);

                        // The parent's WordWrap is forced off except on the first printed row when
                        // a chart is present.
                        if (rOffset != 0 || !_state.HasChart())
                            PrintMetafileHelper.GetInstance().SetStyleValue(ref renderParent, "WordWrap", false);

                        var renderStyleStyle = PrintMetafileHelper.GetInstance().GetCellValue(splitCell, "Style");
                        if (isPreRendering)
                        {
                            // In pre-rendering, the top and bottom grid lines of the parent are
                            // removed; the content object's own borders, set further down, carry
                            // those edges.
                            var parentGridStyle = PrintMetafileHelper.GetInstance().GetValue(renderParent, "GridLines");
                            PrintMetafileHelper.GetInstance().SetLineValue(ref parentGridStyle, "Top", PrintMetafileHelper.GetInstance().CreateNoLine());
                            PrintMetafileHelper.GetInstance().SetLineValue(ref parentGridStyle, "Bottom", PrintMetafileHelper.GetInstance().CreateNoLine());
                        }
                        
                        PrintMetafileHelper.GetInstance().SetStyleValue(ref renderStyleStyle, "Parents", renderParent);

                        if (isAfterFreeze)
                        {
                            // The chart object takes the width that SetTableParams assigned to
                            // this table column.
                            object splitCellCol = PrintMetafileHelper.GetInstance().GetColumnValue(splitCells, cOffset, "Width");
                            PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Width", splitCellCol);

                            // When the chart content is exactly an image object, the row height
                            // follows the image. It is the image height minus one device pixel,
                            // plus the border width during pre-rendering, converted to points at
                            // the print scale and expressed at the printer DPI.
                            if (renderObject.GetType().Equals(PrintMetafileHelper.GetInstance().ImageType))
                            {
                                var image = (Image)PrintMetafileHelper.GetInstance().GetObjectValue(renderObject, "Image");
                                var resultValue = PrintMetafileHelper.GetInstance().CreateUnit(PrintUtils.ConvertDevToPoint(image.Height - 1 + (isPreRendering ? sellaRex.Border.Width : 0), _printInfo.Scale), _printInfo.Dpi);
                                PrintMetafileHelper.GetInstance().SetRowValue(splitCells, rOffset, "Height", resultValue);
                            }
                            // Chart objects after the first row are placed right below and
                            // left-aligned with the previous one, so consecutive chart slices
                            // stack vertically.
                            if (rOffset != 0)
                                PrintMetafileHelper.GetInstance().SetLocation(ref renderObject, "prev.bottom", "prev.left");

                            // The chart content may split across pages in both directions.
                            PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "SplitHorzBehavior", SplitBehaviorEnum.SplitIfNeeded);
                            PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "SplitVertBehavior", SplitBehaviorEnum.SplitIfNeeded);
                            // Objects of the image type or derived from it also take the row
                            // height set for this table row.
                            if (PrintMetafileHelper.GetInstance().ImageType.IsAssignableFrom(renderObject.GetType()))
                                PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Height", PrintMetafileHelper.GetInstance().GetRowValue(splitCells, rOffset, "Height"));

                            // Pre-rendering makes the chart cell transparent and unclipped. On the
                            // first row, the chart's top border copies the parent's bottom line.
                            if (isPreRendering)
                            {
                                PrintMetafileHelper.GetInstance().SetStyleValue(ref renderStyleStyle, "BackColor", Color.Transparent);
                                PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Clip", false);
                                if (r == r1)
                                {
                                    var renderParameters = PrintMetafileHelper.GetInstance().GetRenderValue(renderObject, "Style");
                                    var renderParametersBorders = PrintMetafileHelper.GetInstance().GetValue(renderParameters, "Borders");

                                    var parentBorders = PrintMetafileHelper.GetInstance().GetValue(renderParent, "Borders");
                                    var bottomBorder = PrintMetafileHelper.GetInstance().GetBorderValue(parentBorders, "Bottom");

                                    PrintMetafileHelper.GetInstance().SetBorderValue(ref renderParametersBorders, "Top", bottomBorder);
                                }
                            }
                            PrintMetafileHelper.GetInstance().SetCellValue(ref splitCell, "RenderObject", renderObject);
                        }
                        else
                        {
                            // For grid cells in pre-rendering, the content draws the parent's
                            // bottom border as its own top, and on the last row also as its
                            // bottom, standing in for the grid lines removed above.
                            if (renderObject != null && isPreRendering)
                            {
                                PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Clip", false);
                                var renderParameters = PrintMetafileHelper.GetInstance().GetRenderValue(renderObject, "Style");
                                var renderParametersBorders = PrintMetafileHelper.GetInstance().GetValue(renderParameters, "Borders");

                                var parentBorders = PrintMetafileHelper.GetInstance().GetValue(renderParent, "Borders");
                                var bottomBorder = PrintMetafileHelper.GetInstance().GetBorderValue(parentBorders, "Bottom");

                                PrintMetafileHelper.GetInstance().SetBorderValue(ref renderParametersBorders, "Top", bottomBorder);

                                if (r == r2)
                                    PrintMetafileHelper.GetInstance().SetBorderValue(ref renderParametersBorders, "Bottom", bottomBorder);
                            }
                            PrintMetafileHelper.GetInstance().SetCellValue(ref splitCell, "RenderObject", renderObject);
                            // The top cell of the last grid column carries the name
                            // RenvaLin_RightOfGridView. Its own render object is renamed, or
                            // the empty named group fills the cell when it has none.
                            if (rOffset == 0 && cOffset == mergeCellR2)
                            {
                                if (renderObject != null)
                                {
                                    renderGrouper = renderObject;
                                    PrintMetafileHelper.GetInstance().AssignValue(ref renderGrouper, "Name", "RenvaLin_RightOfGridView");
                                }
                                else
                                {
                                    PrintMetafileHelper.GetInstance().SetCellValue(ref splitCell, "RenderObject", renderGrouper);    
                                }
                            }
                        }

                        // In the final pass, each content object's style gets a parent from
                        // CreateParentParams, shared by all cells with the same margins.
                        if (renderObject != null && !isPreRendering)
                        {
                            var parameters = PrintMetafileHelper.GetInstance().GetRenderValue(renderObject, "Style");
                            PrintMetafileHelper.GetInstance().SetStyleValue(ref parameters, "Parent", CreateParentParams(sellaRex, oldStyle));
                        }
                    }

                    cOffset++;
                    // The chart cell ends the row; see where c is reset above.
                    if (isAfterFreeze)
                        break;
                }

                rOffset++;
            }

            // After the loop, the last printed row gets a bottom border from the style of grid
            // cell (r2, 0), taken as a horizontal line. r2 is -1 when the layout has no rows,
            // which skips this step.
            if (r2 >= 0 && !isPreRendering)
            {
                var previousCellSplitObject = PrintMetafileHelper.GetInstance().GetRowValue(splitCells, rOffset - 1, "Style");
                var borders = PrintMetafileHelper.GetInstance().GetValue(previousCellSplitObject, "Borders");
                PrintMetafileHelper.GetInstance().SetBorderValue(ref borders, "Bottom", GetSellaRex(grid.GetSellaRexDisplay(r2, 0), true));
            }
            return splitCells;
        }

        /// <summary>
        /// Configures the table as a whole. Borders are not split, and rows are kept together
        /// horizontally. Width and height follow the parent when fitting is on, and each layout
        /// column gets a fixed width.
        /// </summary>
        private void SetTableParams(object splitCells, int c1, int c2)
        {
            PrintMetafileHelper.GetInstance().SetTableValue(ref splitCells, "BordersSplitHorzMode", BordersSplitMode.None);
            PrintMetafileHelper.GetInstance().SetTableValue(ref splitCells, "BordersSplitVertMode", BordersSplitMode.None);
            PrintMetafileHelper.GetInstance().SetTableValue(ref splitCells, "SplitHorzBehavior", SplitBehaviorEnum.KeepTogether);

            if (_printInfo.FitHorizontally)
                PrintMetafileHelper.GetInstance().SetTableValue(ref splitCells, "Width", PrintMetafileHelper.GetInstance().CreateExpression("parent.Width"));
            else
                PrintMetafileHelper.GetInstance().SetTableValue(ref splitCells, "Width", PrintMetafileHelper.GetInstance().CreateAuto());

            if (_printInfo.FitVertically)
                PrintMetafileHelper.GetInstance().SetTableValue(ref splitCells, "Height", PrintMetafileHelper.GetInstance().CreateExpression("parent.Height"));

            PrintMetafileHelper.GetInstance().SetTableValue(ref splitCells, "ColumnSizingMode", ColumnSizingMode.AsLooksWithFactor);
            int dummyColumn = 0;
            // When either fit option is on, widths are converted at scale 1.0, so the print scale
            // is not applied on top of the fit; otherwise the print scale is applied here.
            double scale = (this._printInfo.FitHorizontally || this._printInfo.FitVertically) ? 1.0 : _printInfo.Scale;
            for (int column = c1; column <= c2; column++)
            {
                int width = PrintUtils.ConvertDevToPoint(_state.GetColumnWidth(column), scale);
                // dummyColumn and column both start at c1, which BuildPrintTree passes as 0, so
                // both index the same table column.
                PrintMetafileHelper.GetInstance().SetColumnValue(splitCells, dummyColumn++, "Width", PrintMetafileHelper.GetInstance().CreateUnit(width, _printInfo.Dpi));

                PrintMetafileHelper.GetInstance().SetColumnValue(splitCells, column, "SplitBehavior", SplitBehaviorEnum.SplitIfNeeded);
            }
        }

        /// <summary>
        /// Copies the style margins into the content object's padding. Each side is converted from
        /// device units to points at the print scale, then to a unit at the printer DPI.
        /// </summary>
        private void StyleToRenderObject(object renderObject, SellaRex sellaRex)
        {
            object renderParameters = PrintMetafileHelper.GetInstance().GetRenderValue(renderObject, "Style");
            object renderPadding = PrintMetafileHelper.GetInstance().GetValue(renderParameters, "Padding");
            double scale = _printInfo.Scale;
            System.Drawing.Printing.Margins dummyMargins = sellaRex.Margins;
            var dummyLeft = PrintUtils.ConvertDevToPoint(dummyMargins.Left, scale);
            var dummyTop = PrintUtils.ConvertDevToPoint(dummyMargins.Top, scale);
            var dummyRight = PrintUtils.ConvertDevToPoint(dummyMargins.Right, scale);
            var dummyBottom = PrintUtils.ConvertDevToPoint(dummyMargins.Bottom, scale);
            object padLeftT = PrintMetafileHelper.GetInstance().CreateUnit(dummyLeft, this._printInfo.Dpi);
            object padTopT = PrintMetafileHelper.GetInstance().CreateUnit(dummyTop, this._printInfo.Dpi);
            object padRightT = PrintMetafileHelper.GetInstance().CreateUnit(dummyRight, this._printInfo.Dpi);
            object padBottomT = PrintMetafileHelper.GetInstance().CreateUnit(dummyBottom, this._printInfo.Dpi);
            PrintMetafileHelper.GetInstance().SetPaddingValue(ref renderPadding, "Left", padLeftT);
            PrintMetafileHelper.GetInstance().SetPaddingValue(ref renderPadding, "Top", padTopT);
            PrintMetafileHelper.GetInstance().SetPaddingValue(ref renderPadding, "Right", padRightT);
            PrintMetafileHelper.GetInstance().SetPaddingValue(ref renderPadding, "Bottom", padBottomT);
        }

        /// <summary>
        /// Returns one clone of renderStyle per distinct margins value. Cells with equal margins
        /// share that object for the rest of the pass, whatever renderStyle later calls pass in.
        /// </summary>
        private object CreateParentParams(SellaRex sellaRex, object renderStyle)
        {
            var styleString = GetStyleKey(sellaRex);
            if (this._stylesCache.ContainsKey(styleString))
                return this._stylesCache[styleString];

            object result = PrintMetafileHelper.GetInstance().Clone(ref renderStyle);
            this._stylesCache[styleString] = result;

            return result;
        }

        /// <summary>
        /// Margins.ToString() is the whole key, so only the margins distinguish entries in
        /// _stylesCache.
        /// </summary>
        private string GetStyleKey(SellaRex style)
        {
            return style.Margins.ToString();
        }

        /// <summary>
        /// Builds a cache key from hash codes of the style's visual properties, the data type, the
        /// edge flags and the two border objects, each written as hexadecimal. A background image
        /// counts only when it is present and not hidden, so a hidden image does not create
        /// separate entries.
        /// </summary>
        private string GetRenderKey(SellaRex style, Type type, AdditionalEmptyAreaSizes emptyAreaSizes, object leftBorder, object topBorder)
        {
            return string.Format(CultureInfo.InvariantCulture,"{0:X}{1:X}{2:X}{3:X}{4:X}{5:X}{6:X}{7:X}{8:X}{9:X}{10:X}{11:X}{12:X}|{13:X}|{14:X}|{15:X}|{16:X}", 
                style.Display.GetHashCode(),
                style.Font.GetHashCode(),
                style.BackColor.GetHashCode(),
                style.ForeColor.GetHashCode(),
                style.TextAlign.GetHashCode(),
                style.TextDirection.GetHashCode(),
                style.ImageAlign.GetHashCode(),
                style.WordWrap.GetHashCode(),
                style.Border.Color.GetHashCode(),
                style.Border.Direction.GetHashCode(),
                style.Border.Width.GetHashCode(),
                style.BackgroundImage == null || style.BackgroundImageLayout == ImageAlignEnum.Hide ? 0 : style.BackgroundImage.GetHashCode(),
                style.BackgroundImageLayout.GetHashCode(),
                type == null ? 0 : type.GetHashCode(),
                ((int)emptyAreaSizes).GetHashCode(),
                leftBorder == null ? 0 : leftBorder.GetHashCode(),
                topBorder == null ? 0 : topBorder.GetHashCode());
        }

        /// <summary>
        /// Returns the parent style for a cell, reusing a cached one when the key matches. The key
        /// appends the resolved text alignment and the addBorders flag. A General alignment
        /// resolved to left for text and to right for a number therefore gives two entries. On a
        /// miss, the table style is cloned, its own Parent is cleared, and
        /// SetTableCellRenderObjectChildParentStyle fills it.
        /// </summary>
        private object CreateTableCellRenderParent(SellaRex sellaRex, object renderStyle, string text, AdditionalEmptyAreaSizes emptyAreaSizes, object leftBorder, object topBorder, bool addBorders)
        {
            var rendersCacheKey = GetRenderKey(sellaRex, sellaRex.DataType, emptyAreaSizes, leftBorder, topBorder)
                + "|" + CorrectStylesForTypes(sellaRex, sellaRex.DataType, text).ToString() + "|" + addBorders.ToString();
            if (this._rendersCache.ContainsKey(rendersCacheKey))
                return this._rendersCache[rendersCacheKey];

            object result = PrintMetafileHelper.GetInstance().Clone(ref renderStyle);

            PrintMetafileHelper.GetInstance().SetStyleValue(ref result, "Parent", null);
            this.SetTableCellRenderObjectChildParentStyle(result, sellaRex, sellaRex.DataType, text, emptyAreaSizes, leftBorder, topBorder, addBorders);
            this._rendersCache[rendersCacheKey] = result;

            return result;
        }

        /// <summary>
        /// Resolves the General alignments to right when PrintMetafileHelper.IsNumber accepts the
        /// data type or the text, and to left otherwise, keeping the vertical part. Other
        /// alignments pass through unchanged.
        /// </summary>
        private TextAlignEnum CorrectStylesForTypes(SellaRex style, Type type, string text)
        {
            switch (style.TextAlign)
            {
                case TextAlignEnum.GeneralTop:
                    return (PrintMetafileHelper.IsNumber(type) || PrintMetafileHelper.IsNumber(text)) ? TextAlignEnum.RightTop : TextAlignEnum.LeftTop;
                case TextAlignEnum.GeneralCenter:
                    return (PrintMetafileHelper.IsNumber(type) || PrintMetafileHelper.IsNumber(text)) ? TextAlignEnum.RightCenter : TextAlignEnum.LeftCenter;
                case TextAlignEnum.GeneralBottom:
                    return (PrintMetafileHelper.IsNumber(type) || PrintMetafileHelper.IsNumber(text)) ? TextAlignEnum.RightBottom : TextAlignEnum.LeftBottom;
                default:
                    return style.TextAlign;
            }
        }

        /// <summary>
        /// Fills a parent style from a cell style: the scaled font and its line spacing, colors,
        /// text angle, wrapping, text and image alignment and, when addBorders is set, all four
        /// borders.
        /// </summary>
        private void SetTableCellRenderObjectChildParentStyle(object renderObject, SellaRex sellaRex, Type type, string text, AdditionalEmptyAreaSizes emptyAreaSizes, object leftBorder, object topBorder, bool addBorders)
        {
            var c1 = this._renvaLin.Grid;
            var fontInSellaRex = sellaRex.Font;

            var scale = this._printInfo.Scale;
            // The font size is converted from device units to points at the print scale.
            var font = new Font(fontInSellaRex.FontFamily, PrintUtils.ConvertDevToPoint(fontInSellaRex.Size, scale), fontInSellaRex.Style);
            PrintMetafileHelper.GetInstance().SetStyleValue(ref renderObject, "Font", font);

            var fontFamily = font.FontFamily;
            var fontStyle = font.Style;
            font.Dispose();
            // Line spacing as a percentage of the family's em height. Example: a family with line
            // spacing 2355 and em height 2048 gives about 115.
            float resultValue = (float)fontFamily.GetLineSpacing(fontStyle) / (float)fontFamily.GetEmHeight(fontStyle) * 100.0f;
            PrintMetafileHelper.GetInstance().SetStyleValue(ref renderObject, "LineSpacing", resultValue);

            PrintMetafileHelper.GetInstance().SetStyleValue(ref renderObject, "BackColor", sellaRex.BackColor);

            PrintMetafileHelper.GetInstance().SetStyleValue(ref renderObject, "TextColor", sellaRex.ForeColor);
            // Up maps to 90 degrees and Down to 270; other directions leave TextAngle as cloned.
            if (sellaRex.TextDirection == TextDirectionEnum.Up)
                PrintMetafileHelper.GetInstance().SetStyleValue(ref renderObject, "TextAngle", 90);
            else if (sellaRex.TextDirection == TextDirectionEnum.Down)
                PrintMetafileHelper.GetInstance().SetStyleValue(ref renderObject, "TextAngle", 270);
            
            PrintMetafileHelper.GetInstance().SetStyleValue(ref renderObject, "WordWrap", sellaRex.WordWrap);

            // The resolved alignment is used because the map has no General entries.
            var alignValues = TextAlignMap[CorrectStylesForTypes(sellaRex, type, text)];

            PrintMetafileHelper.GetInstance().SetStyleValue(ref renderObject, "TextAlignHorz", alignValues.HorzAlign);
            PrintMetafileHelper.GetInstance().SetStyleValue(ref renderObject, "TextAlignVert", alignValues.VertAlign);

            ImagePlacement imageAlignObject;
            // Alignments without a map entry fall back to centered placement.
            if (!ImageAlignMap.TryGetValue(sellaRex.ImageAlign, out imageAlignObject))
                imageAlignObject = ImageAlignMap[ImageAlignEnum.CenterCenter];
            object imageAlign = PrintMetafileHelper.GetInstance().GetValue(renderObject, "ImageAlign");
            PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "AlignHorz", imageAlignObject.HorzImageAlign);
            PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "AlignVert", imageAlignObject.VertImageAlign);

            // Scale fits the image and keeps its aspect ratio. Stretch fills both directions
            // without keeping it. Every other alignment gets best fit and stretching with a free
            // aspect ratio.
            if (sellaRex.ImageAlign == ImageAlignEnum.Scale)
            {
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "BestFit", true);
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "StretchVert", true);
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "StretchHorz", true);
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "KeepAspectRatio", true);
            }
            else if (sellaRex.ImageAlign == ImageAlignEnum.Stretch)
            {
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "StretchVert", true);
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "StretchHorz", true);
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "KeepAspectRatio", false);
            }
            else
            {
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "BestFit", true);
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "StretchVert", true);
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "StretchHorz", true);
                PrintMetafileHelper.GetInstance().SetImageAlignValue(ref imageAlign, "KeepAspectRatio", false);
            }


            // Without borders, the parent keeps whatever borders the cloned table style had.
            if (!addBorders)
                return;

            var borders = PrintMetafileHelper.GetInstance().GetValue(renderObject, "Borders");

            // An edge on the printed area's perimeter takes its line from the grid's EmptyArea
            // style. Inner edges use the supplied left and top borders, and the cell's own style
            // for right and bottom.
            if ((emptyAreaSizes & AdditionalEmptyAreaSizes.Left) != 0)
                PrintMetafileHelper.GetInstance().SetBorderValue(ref borders, "Left", GetSellaRex(c1.Styles.EmptyArea, false));
            else
                PrintMetafileHelper.GetInstance().SetBorderValue(ref borders, "Left", leftBorder);

            if ((emptyAreaSizes & AdditionalEmptyAreaSizes.Top) != 0)
                PrintMetafileHelper.GetInstance().SetBorderValue(ref borders, "Top", GetSellaRex(c1.Styles.EmptyArea, true));
            else
                PrintMetafileHelper.GetInstance().SetBorderValue(ref borders, "Top", topBorder);

            if ((emptyAreaSizes & AdditionalEmptyAreaSizes.Right) != 0)
                PrintMetafileHelper.GetInstance().SetBorderValue(ref borders, "Right", GetSellaRex(c1.Styles.EmptyArea, false));
            else
                PrintMetafileHelper.GetInstance().SetBorderValue(ref borders, "Right", GetSellaRex(sellaRex, false));

            if ((emptyAreaSizes & AdditionalEmptyAreaSizes.Bottom) != 0)
                PrintMetafileHelper.GetInstance().SetBorderValue(ref borders, "Bottom", GetSellaRex(c1.Styles.EmptyArea, true));
            else
                PrintMetafileHelper.GetInstance().SetBorderValue(ref borders, "Bottom", GetSellaRex(sellaRex, true));
        }
        
        /// <summary>
        /// Converts a cell border into a print line for one orientation. Horizontal lines are
        /// omitted when the border style is None or the direction is Vertical. Vertical lines are
        /// omitted when the style is None or the direction is Horizontal. The width is converted to
        /// points at the print scale.
        /// </summary>
        private object GetSellaRex(SellaRex style, bool isHorizontal)
        {
            CellBorder border = style.Border;
            int width = PrintUtils.ConvertDevToPoint(border.Width, _printInfo.Scale);
            bool isNoBorder = (isHorizontal && (border.Style == BorderStyleEnum.None || border.Direction == BorderDirEnum.Vertical)
                || !isHorizontal && (border.Style == BorderStyleEnum.None || border.Direction == BorderDirEnum.Horizontal));
            return isNoBorder ? PrintMetafileHelper.GetInstance().CreateNoLine() : PrintMetafileHelper.GetInstance().CreateLine(PrintMetafileHelper.GetInstance().CreateUnit(width, this._printInfo.Dpi), border.Color);
        }

        /// <summary>
        /// Fresh caches per Render call, so cached styles never outlive the pass that built them.
        /// </summary>
        private void ResetCache()
        {
            _rendersCache = new Dictionary<string, object>();
            _stylesCache = new Dictionary<string, object>();
        }

        /// <summary>
        /// Flags each edge of a merged range that lies on the bounds of the printed area. Example:
        /// with bounds of rows 0-5 and columns 0-4, a range over row 0 and columns 2-4 gives Top
        /// and Right.
        /// </summary>
        private AdditionalEmptyAreaSizes GetAdditionalEmptyAreaSize(CellRange range, int minR, int minC, int maxR, int maxC)
        {
            AdditionalEmptyAreaSizes result = AdditionalEmptyAreaSizes.None;
            if (range.r1 == minR)
                result |= AdditionalEmptyAreaSizes.Top;
            if (range.r2 == maxR)
                result |= AdditionalEmptyAreaSizes.Bottom;
            if (range.c1 == minC)
                result |= AdditionalEmptyAreaSizes.Left;
            if (range.c2 == maxC)
                result |= AdditionalEmptyAreaSizes.Right;

            return result;
        }

        /// <summary>
        /// Returns null when borders are not printed and no line for chart cells. Otherwise it
        /// returns a vertical border from the style of the merged range's top-left cell.
        /// </summary>
        private object GetLeftBorder(GanttGridBase gridOrChart, int r, int c)
        {
            if (!this._printInfo.PrintBorders)
                return null;

            CellRange range = gridOrChart.GetMergedRange(r, c);
            range.Normalize();
            SellaRex style = gridOrChart.GetSellaRexDisplay(range.r1, range.c1);
            if (gridOrChart is GanttChartGrid)
                return PrintMetafileHelper.GetInstance().CreateNoLine();

            return PrintMetafileHelper.GetInstance().CreateBorder(style, false, this._printInfo.Dpi);
        }

        /// <summary>
        /// Builds the content object of one cell. Owner-drawn cells may return their own object.
        /// Otherwise the result is null when nothing is shown, or a plain unnamed text object when
        /// only text is needed. In the remaining case it is a stack of named children (error icon,
        /// image or glyph, then text), laid out by the image alignment.
        /// </summary>
        private object GetTableCellRenderObject(GanttGridBase gridOrChart, int r, int c, ref SellaRex sellaRex, out string text, Graphics graphics)
        {
            Image image;
            Image errorIcon = null;
            CheckEnum ch;
            text = gridOrChart.GetDataDisplay(r, c, out image, out ch);
            // A bool cell shown as a checkbox prints only its check state, not its text.
            if (sellaRex.DataType == typeof(bool) && ch != CheckEnum.None)
                text = null;

            if (gridOrChart.DrawMode == DrawModeEnum.OwnerDraw)
            {
                Image imageForDispose;
                var ownerDrawObject = gridOrChart.PrintCell(r, c, _state, ref sellaRex, ref text, ref image, graphics, out imageForDispose);
                // Kept for release in Dispose.
                if (imageForDispose != null)
                    this._imagesForDispose.Add(imageForDispose);

                // A null owner-draw result falls through to normal rendering, using the style,
                // text and image as PrintCell may have updated them.
                if (ownerDrawObject != null)
                    return ownerDrawObject;
            }

            bool requireEmptyArea = false;
            bool requireImage = (image != null || ch != CheckEnum.None);
            string glyphName = String.Empty;

            // A checkbox without its own image uses a glyph registered by PrepareGlyphs; those
            // names exist only if Render received a page context.
            if (requireImage && image == null)
            {
                switch (ch)
                {
                    case CheckEnum.Checked:
                        glyphName = this._glyphs[GlyphEnum.Checked];
                        break;

                    case CheckEnum.Unchecked:
                        glyphName = this._glyphs[GlyphEnum.Unchecked];
                        break;

                    case CheckEnum.Grayed:
                        glyphName = this._glyphs[GlyphEnum.Grayed];
                        break;
                }
            }

            bool requireErrorIcon = false;
            // In pre-rendering (graphics is null), a text object is created even for empty text.
            var requireText = !String.IsNullOrEmpty(text) || graphics == null;
            // Error icons are looked up only for GanttGrid cells.
            var gridInChart = gridOrChart as GanttGrid;
            if (gridInChart != null)
            {
                errorIcon = gridInChart.GetCellImage(r, c);
                requireErrorIcon = errorIcon != null;
            }

            // The display mode trims the parts. ImageOnly drops the text, and None drops
            // everything. TextOnly drops the image but keeps the error icon. Overlay keeps all
            // parts and stops the image from pushing the text aside (see CalculateStyleForImage).
            switch (sellaRex.Display)
            {
                case DisplayEnum.ImageOnly:
                    text = null;
                    break;

                case DisplayEnum.None:
                    text = null;
                    requireImage = false;
                    requireErrorIcon = false;
                    break;

                case DisplayEnum.Overlay:
                    requireEmptyArea = true;
                    break;

                case DisplayEnum.TextOnly:
                    requireImage = false;
                    break;
            }

            if (sellaRex.ImageAlign == ImageAlignEnum.Hide)
            {
                requireImage = false;
            }

            // A null result leaves the table cell without a render object.
            if (!requireText && !requireImage && !requireErrorIcon)
            {
                return null;
            }

            if (!requireImage && !requireErrorIcon)
            {
                return CreateTextParent(text, null);
            }

            // The names error, img and txt match the identifiers used in the width and height
            // expressions below.
            var errorIconObject = requireErrorIcon ? CreateImageParent(errorIcon, "error") : null;
            var objectImageParent = requireImage ? (image != null ? CreateImageParent(image, "img") : CreateImageParent(glyphName, "img")) : null;
            var textObject = requireText ? CreateTextParent(text, "txt") : null;
            var result = PrintMetafileHelper.GetInstance().CreateStack();

            ImageAlignmentEnum imageAlign = ImageAlignmentEnum.None;
            PrintMetafileHelper.GetInstance().SetGroupValue(ref result, "Stacking", StackingEnum.RightBottom);

            if (requireImage || requireErrorIcon)
            {
                // When both an error icon and an image are present, imageAlign comes from the
                // image, because it is computed last.
                if (errorIconObject != null)
                {
                    imageAlign = CalculateStyleForImage(errorIconObject, sellaRex, requireEmptyArea);
                    PrintMetafileHelper.GetInstance().AddChild(ref result, errorIconObject);
                }
                if (objectImageParent != null)
                {
                    imageAlign = CalculateStyleForImage(objectImageParent, sellaRex, requireEmptyArea);
                    PrintMetafileHelper.GetInstance().AddChild(ref result, objectImageParent);
                }
            }
            if (textObject != null)
            {
                PrintMetafileHelper.GetInstance().AddChild(ref result, textObject);
                // The text is positioned relative to prev, the last image added, using the side
                // returned for that image.
                CreateStyleForText(textObject, CorrectStylesForTypes(sellaRex, sellaRex.DataType, text), imageAlign);
            }

            // With the image beside the text, the stack is as wide as its children together; with
            // the image above or below, it is as tall. Otherwise both sizes are automatic.
            if (imageAlign == ImageAlignmentEnum.Left || imageAlign == ImageAlignmentEnum.Right)
                PrintMetafileHelper.GetInstance().SetGroupValue(ref result, "Width", PrintMetafileHelper.GetInstance().CreateExpression("error.width + img.width + txt.width"));
            else if (imageAlign == ImageAlignmentEnum.Top || imageAlign == ImageAlignmentEnum.Bottom)
                PrintMetafileHelper.GetInstance().SetGroupValue(ref result, "Height", PrintMetafileHelper.GetInstance().CreateExpression("error.height + img.height + txt.height"));
            else
            {
                PrintMetafileHelper.GetInstance().SetGroupValue(ref result, "Width", PrintMetafileHelper.GetInstance().CreateAuto());
                PrintMetafileHelper.GetInstance().SetGroupValue(ref result, "Height", PrintMetafileHelper.GetInstance().CreateAuto());
            }
            return result;
        }

        /// <summary>
        /// Null text becomes an empty string, and the automatic width sizes the object to its text.
        /// </summary>
        private object CreateTextParent(string text, string name)
        {
            object result = PrintMetafileHelper.GetInstance().CreateText(text ?? "");
            if (!String.IsNullOrEmpty(name))
                PrintMetafileHelper.GetInstance().SetProperty(ref result, "Name", name);

            PrintMetafileHelper.GetInstance().SetProperty(ref result, "Width", PrintMetafileHelper.GetInstance().CreateAuto());

            return result;
        }

        /// <summary>
        /// Creates an image object that refers to an image definition by name, as registered for
        /// glyphs, instead of holding image data.
        /// </summary>
        private object CreateImageParent(string imageName, string name)
        {
            object result = PrintMetafileHelper.GetInstance().CreateImage();
            PrintMetafileHelper.GetInstance().SetImageValue(ref result, "ImageName", imageName);
            
            if (!String.IsNullOrEmpty(name))
                PrintMetafileHelper.GetInstance().SetProperty(ref result, "Name", name);

            return result;
        }

        /// <summary>
        /// Builds the object from a copy scaled to the print scale, which is then handed to
        /// PrintInfo.DisposeImage.
        /// </summary>
        private object CreateImageParent(Image image, string name)
        {
            Image imageToRender = PrintUtils.GetImage(image, this._printInfo.Scale);
            object result = PrintMetafileHelper.GetInstance().CreateImage(imageToRender);
            this._printInfo.DisposeImage(imageToRender);
            
            if (!String.IsNullOrEmpty(name))
                PrintMetafileHelper.GetInstance().SetProperty(ref result, "Name", name);

            return result;
        }

        /// <summary>
        /// Positions an image inside its parent with X and Y expressions for its alignment and
        /// returns the side of the text it sits on. Left and Right alignments report that side;
        /// CenterTop reports Top and CenterBottom Bottom. CenterCenter and the fitted alignments
        /// report None. Scale and Stretch make the image fill its parent.
        /// </summary>
        private ImageAlignmentEnum CalculateStyleForImage(object renderObject, SellaRex style, bool isArea)
        {
            ImageAlignmentEnum result;
            var renderParentStyle = PrintMetafileHelper.GetInstance().GetRenderValue(renderObject, "Style");

            switch (style.ImageAlign)
            {
                case ImageAlignEnum.LeftTop:
                    result = ImageAlignmentEnum.Left;
                    break;

                case ImageAlignEnum.LeftCenter:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression("(parent.height - height) / 2"));
                    result = ImageAlignmentEnum.Left;
                    break;

                case ImageAlignEnum.LeftBottom:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression("parent.height - height"));
                    result = ImageAlignmentEnum.Left;
                    break;

                case ImageAlignEnum.CenterTop:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression("(parent.width - width) / 2"));
                    result = ImageAlignmentEnum.Top;
                    break;

                case ImageAlignEnum.CenterCenter:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression("(parent.width - width) / 2"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression("(parent.height - height) / 2"));
                    result = ImageAlignmentEnum.None;
                    break;

                case ImageAlignEnum.CenterBottom:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression("(parent.width - width) / 2"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression("parent.height - height"));
                    result = ImageAlignmentEnum.Bottom;
                    break;

                case ImageAlignEnum.RightTop:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression("parent.width - width"));
                    result = ImageAlignmentEnum.Right;
                    break;

                case ImageAlignEnum.RightCenter:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression("parent.width - width"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression("(parent.height - height) / 2"));
                    result = ImageAlignmentEnum.Right;
                    break;

                case ImageAlignEnum.RightBottom:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression("parent.width - width"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression("parent.height - height"));
                    result = ImageAlignmentEnum.Right;
                    break;

                case ImageAlignEnum.Scale:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Width", PrintMetafileHelper.GetInstance().CreateExpression("100%"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Height", PrintMetafileHelper.GetInstance().CreateExpression("100%"));
                    result = ImageAlignmentEnum.None;
                    break;

                case ImageAlignEnum.Stretch:
                    var valueObject = PrintMetafileHelper.GetInstance().GetValue(renderParentStyle, "ImageAlign");
                    PrintMetafileHelper.GetInstance().SetImageAlignValue(ref valueObject, "KeepAspectRatio", false);
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Width", PrintMetafileHelper.GetInstance().CreateExpression("100%"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Height", PrintMetafileHelper.GetInstance().CreateExpression("100%"));
                    result = ImageAlignmentEnum.None;
                    break;

                case ImageAlignEnum.TileStretch:
                default:
                    result = ImageAlignmentEnum.None;
                    break;
            }

            // In Overlay mode no side is reported, so the text is laid out over the image rather
            // than beside it.
            if (isArea)
                result = ImageAlignmentEnum.None;

            // Image with text
            var renderImageSpacing = PrintMetafileHelper.GetInstance().CreateUnit(style.ImageSpacing, this._printInfo.Dpi);
            // Image spacing becomes padding on the side facing the text; None adds no padding. The
            // spacing value is used without the print scale.
            var renderPaddingParams = PrintMetafileHelper.GetInstance().GetValue(renderParentStyle, "Padding");
            switch (result)
            {
                case ImageAlignmentEnum.Left:
                    PrintMetafileHelper.GetInstance().SetPaddingValue(ref renderPaddingParams, "Right", renderImageSpacing);
                    break;

                case ImageAlignmentEnum.Top:
                    PrintMetafileHelper.GetInstance().SetPaddingValue(ref renderPaddingParams, "Bottom", renderImageSpacing);
                    break;

                case ImageAlignmentEnum.Right:
                    PrintMetafileHelper.GetInstance().SetPaddingValue(ref renderPaddingParams, "Left", renderImageSpacing);
                    break;

                case ImageAlignmentEnum.Bottom:
                    PrintMetafileHelper.GetInstance().SetPaddingValue(ref renderPaddingParams, "Top", renderImageSpacing);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Positions the text with X and Y expressions for its alignment, where prev is the image
        /// placed before it. When the image lies on the text's anchor side, the text sits next to
        /// it. Centered text is centered in the space left beside or under the image. Example:
        /// CenterCenter with the image on the left, parent width 100, image 20 and text 40 gives X
        /// = 20 + (100 - 20 - 40) / 2 = 40.
        /// </summary>
        private void CreateStyleForText(object renderObject, TextAlignEnum alignType, ImageAlignmentEnum imageAlignRule)
        {
            switch (alignType)
            {
                case TextAlignEnum.LeftTop:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Left ? "prev.right" : "0"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Top ? "prev.bottom" : "0"));
                    break;

                case TextAlignEnum.LeftCenter:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Left ? "prev.right" : "0"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Top ? "prev.bottom + (parent.height - prev.height - height) / 2" : (imageAlignRule == ImageAlignmentEnum.Bottom ? "(parent.height - prev.height - height) / 2" : "(parent.height - height) / 2")));
                    break;

                case TextAlignEnum.LeftBottom:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Left ? "prev.right" : "0"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Bottom ? "prev.top - height" : "parent.height - height"));
                    break;

                case TextAlignEnum.CenterTop:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Left ? "prev.right + (parent.width - prev.width - width) / 2" : (imageAlignRule == ImageAlignmentEnum.Right ? "(parent.width - prev.width - width) / 2" : "(parent.width - width) / 2")));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Top ? "prev.bottom" : "0"));
                    break;

                case TextAlignEnum.CenterCenter:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Left ? "prev.right + (parent.width - prev.width - width) / 2" : (imageAlignRule == ImageAlignmentEnum.Right ? "(parent.width - prev.width - width) / 2" : "(parent.width - width) / 2")));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Top ? "prev.bottom + (parent.height - prev.height - height) / 2" : (imageAlignRule == ImageAlignmentEnum.Bottom ? "(parent.height - prev.height - height) / 2" : "(parent.height - height) / 2")));
                    break;

                case TextAlignEnum.CenterBottom:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Left ? "prev.right + (parent.width - prev.width - width) / 2" : (imageAlignRule == ImageAlignmentEnum.Right ? "(parent.width - prev.width - width) / 2" : "(parent.width - width) / 2")));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Bottom ? "prev.top - height" : "parent.height - height"));
                    break;

                case TextAlignEnum.RightTop:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Right ? "prev.left - width" : "parent.width - width"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Top ? "prev.bottom" : "0"));
                    break;

                case TextAlignEnum.RightCenter:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Right ? "prev.left - width" : "parent.width - width"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Top ? "prev.bottom + (parent.height - prev.height - height) / 2" : (imageAlignRule == ImageAlignmentEnum.Bottom ? "(parent.height - prev.height - height) / 2" : "(parent.height - height) / 2")));
                    break;

                case TextAlignEnum.RightBottom:
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "X", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Right ? "prev.left - width" : "parent.width - width"));
                    PrintMetafileHelper.GetInstance().SetProperty(ref renderObject, "Y", PrintMetafileHelper.GetInstance().CreateExpression(imageAlignRule == ImageAlignmentEnum.Bottom ? "prev.top - height" : "parent.height - height"));
                    break;
            }
        }

        /// <summary>
        /// Releases the owner-draw images gathered by every Render call on this instance.
        /// </summary>
        public void Dispose()
        {
            foreach (Image image in this._imagesForDispose)
            {
                image.Dispose();
            }
        }
    }
}
