using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ExportStyleBag = System.Collections.Generic.Dictionary<System.Windows.DependencyProperty, object>;
using C1.WPF.DataGrid.Summaries;
using C1.WPF.Excel;

namespace C1.WPF.DataGrid.Excel
{
	internal class ExcelExporter : ExporterBase
	{
		private const XLLineStyleEnum GridLineStyle = XLLineStyleEnum.Thin;

		// Frequently used XLSheet DependencyProperty instances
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

		private static readonly DependencyProperty[] _rowSellaRexProperties = new DependencyProperty[]
		{
			DataGridColumn.HorizontalAlignmentProperty,
			DataGridColumn.VerticalAlignmentProperty,
			Control.BackgroundProperty,
			Control.ForegroundProperty,
			Control.FontFamilyProperty,
			Control.FontSizeProperty,
			Control.FontStretchProperty,
			Control.FontStyleProperty,
			Control.FontWeightProperty,
		};

		private static readonly DependencyProperty[] _columnHeaderStyleProperties = _rowSellaRexProperties;

		// Color for "darkening" a color
		private static readonly Color DarkeningColor = Color.FromArgb(32, 0, 0, 0);

		private readonly ExcelSaveOptions _options;
		private readonly Color _substrateColor;
		private bool _keepRowHeight;

		public ExcelExporter(C1DataGrid dataGrid, ExcelSaveOptions options)
			:
			base(dataGrid, options)
		{
			_options = options;
			_substrateColor = GetSubstrateColor(SourceContext.SubstrateBrush);
		}

		protected override ExportSourceContext CreateSourceContext(C1DataGrid dataGrid, SaveOptions options)
		{
			return new ExcelSourceContext(dataGrid, (ExcelSaveOptions)options);
		}

		public ExcelSaveOptions Options
		{
			get { return _options; }
		}

		private Color SubstrateColor
		{
			get { return _substrateColor; }
		}

		private bool EffectiveCollapsibleGroups
		{
			get { return Options.CollapsibleGroups && SourceContext.GroupCount > 0; }
		}

		/// <summary>
		/// Writes the whole sheet in one pass: the column header row, then group headers, data rows
		/// and sub-group footer rows in source order, then saves the book to the stream.
		/// </summary>
		public override void Export(System.IO.Stream stream)
		{
			// This is the context reflecting the current position of exporter on the sheet.
			var targetContext = new ExcelTargetContext();

			// This variable is used to indent rows that do not reflect data (or group) rows into the right position.
			// HorzOffset is used to account just for left margin.
			int indentAmount = SourceContext.GroupCount;
			int horzOffset = 0;

			// This stack is used in the cycle to write group footers
			var groupRowStack = new Stack<DataGridGroupRow>();

			// Create the workbook
			var book = new C1XLBook();
			XLSheet sheet = book.Sheets[0];

			// Initialize outlines
			sheet.OutlinesBelow = Options.CollapseGroupsBelowDetail;

			// Initialize state of the target context
			targetContext.HorzOffset = horzOffset;
			targetContext.Sheet = sheet;

			// Call generation started
			GenerationStarted();

			// Generate document header
			GenerateDocumentHeader(targetContext);

			// Generate page header and column headers
			targetContext.ContentIndent = indentAmount;
			GeneratePageHeader(targetContext);

			// Generate content
			while (SourceContext.MoveNext())
			{
				if (SourceContext.CurrentAsGroupRow != null)
				{
					DataGridGroupRow groupRow = SourceContext.CurrentAsGroupRow;

					// Emit group footers for all groups that precede this one
					while (groupRowStack.Count > 0)
					{
						var parent = groupRowStack.Peek();
						// Every open group at this level or deeper is finished by the new header
						// and gets its footer first. With open levels 0 and 1, a new level-0
						// header closes level 1 and then level 0; a new level-1 header closes only
						// the previous level 1.
						if (groupRow.Level <= parent.Level)
						{
							targetContext.ContentIndent = parent.Level;
							targetContext.GroupLevel = parent.Level;

							GenerateGroupFooter(targetContext, parent);
							groupRowStack.Pop();
						}
						// Stop once the stack top is shallower than the new group, so that parent
						// stays open and becomes the new group's parent.
						if (groupRow.Level >= parent.Level)
						{
							break;
						}
					}

					// Emit a group header
					groupRowStack.Push(groupRow);
					// Group headers are indented by their own level, so deeper groups shift one
					// column to the right per level.
					targetContext.ContentIndent = groupRow.Level;
					targetContext.GroupLevel = groupRow.Level;
					GenerateGroupHeader(targetContext, groupRow);
				}
				else
				{
					// Emit a data record somehow indented to its position
					switch (SourceContext.CurrentRow.Type)
					{
						case DataGridRowType.Item:
						case DataGridRowType.Top:
						case DataGridRowType.Bottom:
							// Data, top and bottom rows always start after all group indent
							// columns, whatever their depth, so their values line up under the
							// column headers.
							targetContext.ContentIndent = indentAmount;
							GenerateRow(targetContext, SourceContext.CurrentRow);
							break;
						default:
							break;
					}
				}
			}

			// Generate page footer
			targetContext.ContentIndent = indentAmount;
			GeneratePageFooter(targetContext);

			// Generate document footer
			targetContext.ContentIndent = horzOffset;
			GenerateDocumentFooter(targetContext);

			// Save the file
			book.Save(stream, Options.NativeFileFormat);
		}

		private void GenerationStarted()
		{
			// An explicit row height applies only when the grid height is absolute, because
			// GenerateRow falls back to DataGrid.RowHeight.Value for rows whose own height is not
			// absolute.
			_keepRowHeight = Options.KeepRowHeights && DataGrid.RowHeight.IsAbsolute;
		}

		private void GenerateDocumentHeader(ExcelTargetContext targetContext)
		{
			// There's no doc header per se in Excel.  We could create a header
			// row, but it would be a bit unnatural, as there's no way to repeat
			// it on every page.
		}

		private void GenerateDocumentFooter(ExcelTargetContext targetContext)
		{
			// There's no doc footer per se in Excel.  We could create a footer
			// row, but it would be a bit unnatural, as there's no way to repeat
			// it on every page.
		}

		private void GeneratePageHeader(ExcelTargetContext targetContext)
		{
			// NOTE: Frozen rows and columns are treated in exceptional way, unlike
			// theoretical, i.e., they work without offsetting. Thus, we don't take
			// into account the HorzOffset/VertOffset during freeze calculations.

			// Compute the number of rows to be frozen
			int rowsFrozen = DataGrid.FrozenTopRowsCount;
			if (SourceContext.ShowColumnHeaders)
			{
				rowsFrozen += 1;
			}
			if (rowsFrozen > 0)
			{
				// The freeze counts only the frozen top rows plus the header row. With 2 frozen
				// top rows, a visible header and VertOffset 0, 3 rows are frozen.
				targetContext.Sheet.Rows.Frozen = rowsFrozen + targetContext.VertOffset;
			}

			// Compute the column freezing
			if (DataGrid.FrozenColumnCount > 0)
			{
				// Frozen columns include one indent column per group level, so 1 group and 2
				// frozen grid columns freeze 3 sheet columns.
				targetContext.Sheet.Columns.Frozen =
					targetContext.HorzOffset +
					SourceContext.GroupCount +
					DataGrid.FrozenColumnCount;
			}

			// Generate column headers
			if (!SourceContext.ShowColumnHeaders)
			{
				return;
			}

			// Generate records starting from the first cell after indentation
			int priorIndent = targetContext.HorzOffset + targetContext.ContentIndent;
			for (int i = 0; i < SourceContext.ExportColumns.Count; i++)
			{
				// Header cells start after the group indent columns, so each header sits above its
				// data column.
				int columnIdx = priorIndent + i;
				ExportColumn exportColumn = SourceContext.ExportColumns[i];
				XLColumn excelColumn = targetContext.Sheet.Columns[columnIdx];

				if (Options.KeepColumnWidths && exportColumn.GridColumn.ActualWidth > 0d)
				{
					// Widths are set only from a positive ActualWidth. A column that has not been
					// measured keeps the sheet default width.
					excelColumn.Width = PixelsToTwips(exportColumn.GridColumn.ActualWidth);
				}
				XLCell excelCell = targetContext.Sheet[targetContext.VertOffset, columnIdx];

				excelCell.Value = exportColumn.GetHeaderText();

				// Style
				excelCell.Style = CreateExcelColumnHeaderStyle(targetContext, i);
			}

			// Fill the indent cells before the columns with the substrate color
			// and outline them with the grid lines.
			FillCells(
				targetContext.Sheet,
				targetContext.VertOffset, targetContext.VertOffset,
				targetContext.HorzOffset, priorIndent - 1,
				SubstrateColor, true, true, true);

			// We need to also nullify the "indent columns" width, as Excel does not
			// allow us to set grid lines separately for different regions.
			int indentWidthTw = PixelsToTwips(Math.Max(1, DataGrid.IndentWidth));
			// With IndentWidth 0 the indent columns still get a width of one pixel. The Math.Max
			// keeps them from becoming zero-width.
			for (int i = targetContext.HorzOffset; i < priorIndent; i++)
			{
				targetContext.Sheet.Columns[i].Width = indentWidthTw;
			}

			// Resize the row appropriately
			targetContext.Sheet.Rows[targetContext.VertOffset].Height = PixelsToTwips(Math.Max(0, DataGrid.ColumnHeaderHeight));

			// Advance the current line
			targetContext.VertOffset++;
		}

		private void GeneratePageFooter(ExcelTargetContext targetContext)
		{
			// There's no page footer per se in Excel.  We could create a footer
			// row, but it would be a bit unnatural, as there's no way to repeat
			// it on every page.
		}

		private void GenerateGroupHeader(ExcelTargetContext targetContext, DataGridGroupRow groupRow)
		{
			// Indent at this moment
			int indent = targetContext.HorzOffset + targetContext.ContentIndent;

			// Create the overall row object
			XLRow xlRow = targetContext.Sheet.Rows[targetContext.VertOffset];

			// Create the cell filled with group text
			XLCell groupHeader = targetContext.Sheet[targetContext.VertOffset, indent];
			// The group's own text is preferred. When it is empty, the bound item's text is used,
			// and an empty string when there is no item.
			string textFill = groupRow.GetGroupText();
			if (string.IsNullOrEmpty(textFill))
			{
				textFill = (groupRow.DataItem != null) ? groupRow.DataItem.ToString() : "";
			}
			groupHeader.Value = textFill;

			// Fill with aggregates if any
			FillAggregateValue(targetContext, SourceContext.GroupCount, groupRow, SourceContext.ExportColumns);

			// Apply group row style
			groupHeader.Style = CreateExcelRowSellaRex(targetContext, groupRow, 0);

			// Fill the preceding part by the group background/foreground color
			FillCells(targetContext.Sheet, targetContext.VertOffset, targetContext.VertOffset,
				targetContext.HorzOffset, indent - 1, SubstrateColor);

			// Fill the actual group header by the "darkened" background color
			FillCells(targetContext.Sheet, targetContext.VertOffset, targetContext.VertOffset,
				indent, targetContext.HorzOffset + SourceContext.GroupCount + SourceContext.ExportColumns.Count - 1,
				SubstrateColor.BlendColors(DarkeningColor),
				false, SourceContext.ShowHorzGridLines, true);

			// Outlining
			if (EffectiveCollapsibleGroups)
			{
				// A header's outline level is its group level, and its detail rows get GroupLevel
				// + 1, so Excel nests each group under its header.
				xlRow.OutlineLevel = targetContext.GroupLevel;
				AdjustCollapsibleGroupingVisibility(xlRow);
			}

			targetContext.VertOffset++;
		}

		private void GenerateGroupFooter(ExcelTargetContext targetContext, DataGridGroupRow groupRow)
		{
			// Sub-group footer row is needed only for collapsible groups
			if (!EffectiveCollapsibleGroups || targetContext.GroupLevel >= SourceContext.GroupCount - 1)
			{
				return;
			}

			// Create the overall row object
			XLRow xlRow = targetContext.Sheet.Rows[targetContext.VertOffset];
			// The footer takes the child outline level, so it folds together with the group's
			// detail rows.
			xlRow.OutlineLevel = targetContext.GroupLevel + 1;

			// Fill the whole row by the substrate color
			FillCells(targetContext.Sheet, targetContext.VertOffset, targetContext.VertOffset,
				targetContext.HorzOffset, targetContext.HorzOffset + SourceContext.GroupCount + SourceContext.ExportColumns.Count - 1,
				SubstrateColor);

			// Add a blank text so that the row is not empty
			targetContext.Sheet[targetContext.VertOffset, 0].Value = "";

			AdjustCollapsibleGroupingVisibility(xlRow);

			targetContext.VertOffset++;
		}

		private void GenerateRow(ExcelTargetContext targetContext, DataGridRow row)
		{
			// Indent at this moment
			int indent = targetContext.HorzOffset + targetContext.ContentIndent;

			// Create the overall row object
			XLRow xlRow = targetContext.Sheet.Rows[targetContext.VertOffset];

			// Adjust row height, if required
			if (_keepRowHeight)
			{
				// A row's own absolute height takes priority over the grid-wide height.
				xlRow.Height = PixelsToTwips(row.Height.IsAbsolute ? row.Height.Value : DataGrid.RowHeight.Value);
			}

			// Generate records starting from the first cell after indentation
			for (int i = 0; i < SourceContext.ExportColumns.Count; i++)
			{
				// Get the column
				ExportColumn column = SourceContext.ExportColumns[i];

				// Get the cell
				XLCell xlCell = targetContext.Sheet[targetContext.VertOffset, indent + i];

				// Transform the cell value if needed
				object cellValue = GetAdjustedCellValue(column.GetValue(row));

				// Bitmaps must avoid stretching
				var writableBitmap = cellValue as WriteableBitmap;
				if (writableBitmap != null)
				{
					// Shrink the picture a little so that it stays inside the cell
					if (Options.SaveImages)
					{
						// The picture is fitted to the current cell size, measured in twips, with
						// unset sizes replaced by sheet defaults. Row height must therefore be set
						// before this line for the picture to match it.
						var pictureShape = new XLPictureShape(writableBitmap, new Size(EffectiveColumnWidth(targetContext.Sheet, indent + i),
							EffectiveRowHeightTw(targetContext.Sheet, targetContext.VertOffset)), HorizontalAlignment.Center, VerticalAlignment.Center,
							ImageScaling.Scale);
						Rect r = pictureShape.Rectangle;
						// Inflating by -15 shrinks the rectangle by 15 units on each side, 30 in
						// total, so the image border does not cover the cell's grid lines.
						r.Inflate(-15, -15);
						pictureShape.Rectangle = r;
						xlCell.Value = pictureShape;
					}
					else
					{
						// With SaveImages off, image cells are left empty rather than showing the
						// bitmap's type name.
						xlCell.Value = null;
					}
				}
				else
				{
					xlCell.Value = cellValue;
				}

				// Style
				xlCell.Style = CreateExcelRowSellaRex(targetContext, row, i);

				// Set custom format
				string currentFormat = GetFormat(column.GridColumn);
				if (currentFormat != null)
				{
					// The value type lets the format converter choose between date and number
					// syntax. A null value gives a null type.
					Type cellValueType = cellValue.IsAnyNull() ? null : cellValue.GetType();

					// Do format only if we deal with a date and the format is specified
					string overriddenFormat = null;
					if (typeof(DateTime).Equals(cellValueType) || !string.IsNullOrEmpty(currentFormat))
					{
						overriddenFormat = XLStyle.FormatDotNetToXL(currentFormat, cellValueType, SourceContext.Culture);
					}
					if (!string.IsNullOrEmpty(overriddenFormat))
					{
						// A cell may have no style when its property bag came out empty, so one is
						// created just to carry the number format.
						if (xlCell.Style == null)
						{
							xlCell.Style = new XLStyle(targetContext.Sheet.Book);
						}
						xlCell.Style.Format = overriddenFormat;
					}
				}
			}

			// Fill with aggregates if any
			if (row is DataGridSummaryRow)
			{
				// Summary rows place aggregates at the row's own indent, starting at the same cell
				// as the values above, which they overwrite.
				FillAggregateValue(targetContext, indent, row, SourceContext.ExportColumns);
			}

			// Fill the preceding part by the substrate color
			FillCells(targetContext.Sheet, targetContext.VertOffset, targetContext.VertOffset,
				targetContext.HorzOffset, indent - 1, SubstrateColor);

			// Outlining
			if (EffectiveCollapsibleGroups)
			{
				xlRow.OutlineLevel = targetContext.GroupLevel + 1;
				AdjustCollapsibleGroupingVisibility(xlRow);
			}

			targetContext.VertOffset++;
		}

		private XLStyle CreateExcelRowSellaRex(ExcelTargetContext targetContext, DataGridRow row, int columnIdx)
		{
			return CreateExcelRowSellaRex(targetContext, row, columnIdx, false);
		}

		private XLStyle CreateExcelRowSellaRex(
			ExcelTargetContext targetContext, DataGridRow row, int columnIdx, bool isAggregate)
		{
			// Calculate everything independent of any style
			ExportColumn exportColumn = SourceContext.ExportColumns[columnIdx];
			DataGridColumn column = exportColumn.GridColumn;
			DataGridBoundColumn boundColumn = column as DataGridBoundColumn;
			// Alternate rows are those with an odd LocalIndex: 0 is normal, 1 is alternate, 2 is
			// normal.
			bool alternateRow = (row.LocalIndex % 2) == 1;
			bool isGroupRow = row is DataGridGroupRow;

			// Extract the cell and row presenter styles
            Style cellPresenterStyle = null;
            Style rowPresenterStyle = null;
			if (isGroupRow)
			{
                // Group rows take their whole RowStyle as the cell style and have no separate row
                // presenter style.
                cellPresenterStyle = row.RowStyle;
			}
			else
            {
                cellPresenterStyle = row.GetCellPresenterStyle(column);
                rowPresenterStyle = row.GetRowPresenterStyle();
            }

			// Extract properties from that style
			ExportStyleBag sellaRexBag = ExportUtils.GetStyleProperties(_rowSellaRexProperties, cellPresenterStyle);

			// Form the property bag corresponding to the preliminary and basic mapping
			var columnPropertyBag = new ExportStyleBag();
			if (isGroupRow && !isAggregate)
			{
				// For group rows, enforce some pre-defined settings
				columnPropertyBag[PropGridColumn_HorizontalAlignment] = HorizontalAlignment.Left;
				columnPropertyBag[PropGridColumn_VerticalAlignment] = VerticalAlignment.Center;
			}
			else
			{
				// For all other rows, map from DataGridColumn
				columnPropertyBag[PropGridColumn_HorizontalAlignment] = column.HorizontalAlignment;
				columnPropertyBag[PropGridColumn_VerticalAlignment] = column.VerticalAlignment;
			}
			if (boundColumn != null)
			{
				// Wrapping comes only from bound columns, and other column types leave the Excel
				// default.
				columnPropertyBag[PropGridBoundColumn_TextWrapping] = boundColumn.TextWrapping;
			}

			// Form the property bag corresponding to the preliminary and basic mapping
			var gridPropertyBag = new ExportStyleBag();
			if (!isGroupRow)
			{
				// Group rows get neither row foreground nor grid lines from the grid. Their
				// borders come from the FillCells call in GenerateGroupHeader.
				gridPropertyBag[PropControl_Foreground] = (alternateRow ? DataGrid.AlternatingRowForeground : DataGrid.RowForeground);
				if (SourceContext.ShowHorzGridLines)
				{
					gridPropertyBag[PropGrid_HorizontalGridLinesBrush] = DataGrid.HorizontalGridLinesBrush;
				}
				if (SourceContext.ShowVertGridLines)
				{
					gridPropertyBag[PropGrid_VerticalGridLinesBrush] = DataGrid.VerticalGridLinesBrush;
				}
			}
			ExportUtils.AddFontPropertiesToBag(DataGrid, gridPropertyBag);

			// Merge all style bags in a reverse order of priority
			ExportStyleBag propertyBag = ExportUtils.MergePropertyBags(gridPropertyBag, columnPropertyBag, sellaRexBag);

			// Verify if we need to set additional preliminary non-white background
			Brush preliminaryRowBrush = null;
			if (!isGroupRow)
			{
				// A live presenter's background wins over the style setter, which in turn wins
				// over the grid's default row brushes.
				if (row.Presenter != null)
				{
					preliminaryRowBrush = row.Presenter.Background;
				}

				if (preliminaryRowBrush == null && !ExportUtils.TryGetStyleValue(PropControl_Background, rowPresenterStyle, out preliminaryRowBrush))
				{
					if (row.Type == DataGridRowType.Top || row.Type == DataGridRowType.Bottom)
					{
						// Top and bottom rows use the header background
						preliminaryRowBrush = DataGrid.HeaderBackground;
					}
					else
					{
						preliminaryRowBrush = (alternateRow ? DataGrid.AlternatingRowBackground : DataGrid.RowBackground);
					}
				}
			}

			// Compute the effective background color exactly as the DataGrid-s engine does
			Color defaultBackColor = SubstrateColor;
			if (preliminaryRowBrush != null)
			{
				Color? overridingColor = preliminaryRowBrush.BrushToColor();
				if (overridingColor.HasValue)
				{
					// Blending the row brush over the substrate lets a semi-transparent row brush
					// show the substrate through it, as on screen.
					defaultBackColor = defaultBackColor.BlendColors(overridingColor.Value);
				}
			}

			// This will be the overriding background color if (and only if) it is set by cell style
			Color? overridingBackColor = null;

			object colorTmp;
			if (sellaRexBag.TryGetValue(PropControl_Background, out colorTmp))
			{
				var overridingBrush = colorTmp as Brush;
				if (overridingBrush != null)
				{
					overridingBackColor = overridingBrush.BrushToColor();
				}
			}

			// Set the effective background color
			if (!isGroupRow)
			{
				// A cell-style background is blended over the row colour rather than replacing it,
				// so partial alpha keeps the row tint.
				propertyBag[PropControl_Background] = overridingBackColor.HasValue
					? defaultBackColor.BlendColors(overridingBackColor.Value)
					: defaultBackColor;
			}

			// A group row whose style gives no values yields a null style, and the cell keeps
			// Excel defaults.
			if (propertyBag.Count > 0)
			{
				// Construct the Excel cell style from the constructed property bag
				var XLStyle = new XLStyle(targetContext.Sheet.Book);
				InitExcelStyleFromStandardBag(XLStyle, propertyBag);
				return XLStyle;
			}
			return null;
		}

		private XLStyle CreateExcelColumnHeaderStyle(ExcelTargetContext targetContext, int columnIdx)
		{
			ExportColumn exportColumn = SourceContext.ExportColumns[columnIdx];
			DataGridColumn column = exportColumn.GridColumn;

			Style columnHeaderPresenterStyle = column.GetColumnHeaderPresenterStyle();

			var columnPropertyBag = new ExportStyleBag(5);
			ExportUtils.AddFontPropertiesToBag(DataGrid, columnPropertyBag);
			columnPropertyBag[PropGrid_HorizontalGridLinesBrush] = DataGrid.HorizontalGridLinesBrush;
			columnPropertyBag[PropGrid_VerticalGridLinesBrush] = DataGrid.VerticalGridLinesBrush;
			columnPropertyBag[PropControl_VerticalAlignment] = VerticalAlignment.Center;
			// When HeaderForeground is null, the header text falls back to the grid's ordinary
			// foreground.
			columnPropertyBag[PropControl_Foreground] = DataGrid.HeaderForeground ?? ((Control)DataGrid).Foreground;

			// Build bag
			ExportStyleBag sellaRexBag = ExportUtils.GetStyleProperties(_columnHeaderStyleProperties, columnHeaderPresenterStyle);

			// Set background and foreground colors properly
			sellaRexBag = ExportUtils.MergePropertyBags(columnPropertyBag, sellaRexBag);

			Color? overridingColor = DataGrid.HeaderBackground.BrushToColor();

			// Header background starts from HeaderBackground when it resolves to a single colour,
			// otherwise from the substrate. A presenter-style background is then blended on top.
			Color defaultBackColor = overridingColor.HasValue ? overridingColor.Value : SubstrateColor;

			object colorTmp;
			if (sellaRexBag.TryGetValue(PropControl_Background, out colorTmp) && colorTmp is Brush)
			{
				Brush overridingBrush = colorTmp as Brush;
				overridingColor = overridingBrush.BrushToColor();
				if (overridingColor.HasValue)
				{
					defaultBackColor = defaultBackColor.BlendColors(overridingColor.Value);
				}
			}
			sellaRexBag[PropControl_Background] = defaultBackColor;


			// Construct the Excel cell style from the constructed property bag
			var XLStyle = new XLStyle(targetContext.Sheet.Book);
			InitExcelStyleFromStandardBag(XLStyle, sellaRexBag);
			return XLStyle;
		}

		/// <summary>
		/// Maps a bag of WPF property values onto an Excel style. A value of an unexpected type for
		/// its property is ignored.
		/// </summary>
		private static void InitExcelStyleFromStandardBag(XLStyle style, ExportStyleBag propertyBag)
		{
			if (style == null || propertyBag == null)
			{
				return;
			}
			FontFamily fontFamily = null;
			double? fontSize = null;
			FontStretch? fontStretch = null;
			FontStyle? fontStyle = null;
			FontWeight? fontWeight = null;
			Color? foreColor = null;
			foreach (var pair in propertyBag)
			{
				DependencyProperty prop = pair.Key;
				object value = pair.Value;

				if (prop == PropGridColumn_HorizontalAlignment)
				{
					if (value is HorizontalAlignment)
					{
						style.AlignHorz = GetExcelHorzAlignment((HorizontalAlignment)value);
					}
				}
				else if (prop == PropGridColumn_VerticalAlignment)
				{
					if (value is VerticalAlignment)
					{
						style.AlignVert = GetExcelVertAlignment((VerticalAlignment)value);
					}
				}
				else if (prop == PropGridBoundColumn_TextWrapping)
				{
					if (value is TextWrapping)
					{
						style.WordWrap = GetWordWrap((TextWrapping)value);
					}
				}
				else if (prop == PropControl_Background)
				{
					Color? color = GetWinFormsColorFromBrushOrColor(value);
					if (color.HasValue)
					{
						style.BackColor = color.Value;
					}
				}
				else if (prop == PropControl_Foreground)
				{
					foreColor = GetWinFormsColorFromBrushOrColor(value);
				}
				else if (prop == PropGrid_HorizontalGridLinesBrush)
				{
					Color? color = GetWinFormsColorFromBrushOrColor(value);
					if (color.HasValue)
					{
						style.BorderColorTop = color.Value;
						style.BorderColorBottom = color.Value;
					}
					// Border style is set even when the brush is not a solid colour, so the line
					// still shows in the default colour.
					style.BorderTop = GridLineStyle;
					style.BorderBottom = GridLineStyle;
				}
				else if (prop == PropGrid_VerticalGridLinesBrush)
				{
					Color? color = GetWinFormsColorFromBrushOrColor(value);
					if (color.HasValue)
					{
						style.BorderColorLeft = color.Value;
						style.BorderColorRight = color.Value;
					}
					style.BorderLeft = GridLineStyle;
					style.BorderRight = GridLineStyle;
				}
				else if (prop == PropControl_FontFamily)
				{
					fontFamily = value as FontFamily;
				}
				else if (prop == PropControl_FontSize)
				{
					fontSize = value.ToNullable<double>();
				}
				else if (prop == PropControl_FontStretch)
				{
					fontStretch = value.ToNullable<FontStretch>();
				}
				else if (prop == PropControl_FontStyle)
				{
					fontStyle = value.ToNullable<FontStyle>();
				}
				else if (prop == PropControl_FontWeight)
				{
					fontWeight = value.ToNullable<FontWeight>();
				}
			}

			// Make sure the style is a font one if the required properties are given
			if (fontFamily != null && fontSize.HasValue)
			{
				Color color = foreColor.HasValue ? foreColor.Value : System.Windows.Media.Colors.Black;
				style.Font = ExportUtils.GetExcelFont(
					fontFamily, fontSize.Value,
					fontStretch, fontStyle, fontWeight,
					color);
			}
		}

		private void FillAggregateValue(ExcelTargetContext targetContext, int columnOffset, DataGridRow gridRow, ExportColumnCollection columnCollection)
		{
			XLSheet sheet = targetContext.Sheet;
			int vertOffset = targetContext.VertOffset;

			// Verify argument type
			var groupRow = gridRow as DataGridGroupRow;
			var summaryRow = gridRow as DataGridSummaryRow;
			if (groupRow == null && summaryRow == null)
			{
				return;
			}

			// Column aggregates
			if (groupRow != null && C1GroupingWithSummariesBehavior.GetGroupingWithSummariesBehavior(DataGrid) == null)
			{
				return;
			}
			for (int i = 0; i < columnCollection.Count; i++)
			{
				ExportColumn exportColumn = columnCollection[i];
				DataGridColumn column = exportColumn.GridColumn;
				DataGridAggregatesCollection gridAggregates = DataGridAggregate.GetAggregateFunctions(column);

				if (gridAggregates == null)
				{
					continue;
				}

				// Form the value string
				var sb = new StringBuilder();
				foreach (DataGridAggregate dgAgg in gridAggregates)
				{
					object aggregateValue = GetAdjustedCellValue(
                        dgAgg.Compute((groupRow != null) ? groupRow.Rows : summaryRow.ParentCollection, column, true));
					string currentFormat = GetFormat(column);
					string strVal;
					if (aggregateValue == null)
					{
						strVal = string.Empty;
					}
					else if (currentFormat != null && !(aggregateValue is string))
					{
						try
						{
							// A format of "N2" with 3.5 gives "3.50". If the format or
							// ResultFormat throws, the unformatted value is used instead.
							strVal = String.Format("{0:" + currentFormat + "}", aggregateValue);
							if (!string.IsNullOrEmpty(dgAgg.ResultFormat))
							{
								// substitute the result in ResultFormat string with strVal
								strVal = EscapeRtf(String.Format(dgAgg.ResultFormat, strVal));
							}
						}
						catch
						{
							// fall back to the plain value on formatting errors
							strVal = aggregateValue.ToString();
						}
					}
					else
					{
						strVal = aggregateValue.ToString();
					}
					// Each aggregate ends with \par, so several aggregates on one column appear on
					// separate lines.
					sb.Append(strVal).Append(@"\par").AppendLine();
				}
				if (sb.Length > 0)
				{
					// Compute the Rich Text representation so that the aggregate
					// shows fine in Excel, and the linebreaks are honored
					sb.Insert(0, @"{\rtf1\pard ").Append("}");
				}
				string text = sb.ToString();

				// Add the Excel cells
				{
					XLCell cell = sheet[vertOffset, columnOffset + i];
					cell.Style = CreateExcelRowSellaRex(targetContext, gridRow, i, true);
					// Wrapping is forced on so the \par line breaks show as separate lines.
					cell.Style.WordWrap = true;
					cell.Value = text;
				}
			}
		}

		private void FillCells(XLSheet sheet, int fromRow, int toRow, int fromCol, int toCol, Color backColor)
		{
			FillCells(sheet, fromRow, toRow, fromCol, toCol, backColor, false, false, false);
		}

		/// <summary>
		/// Paints an inclusive rectangle of cells, creating styles where missing. With outline set,
		/// borders go only on the rectangle's outer edges; without it, every cell is boxed. An
		/// empty range (toCol &lt; fromCol, as with no group indent) paints nothing.
		/// </summary>
		private void FillCells(XLSheet sheet, int fromRow, int toRow, int fromCol, int toCol, Color backColor,
			   bool vertGridLines, bool horzGridLines, bool outline)
		{
			Color defaultBackColor = backColor;
			Color? gridVertical = vertGridLines ? GetWinFormsColorFromBrushOrColor(SourceContext.DataGrid.VerticalGridLinesBrush) : null;
			Color? gridHorizontal = horzGridLines ? GetWinFormsColorFromBrushOrColor(SourceContext.DataGrid.HorizontalGridLinesBrush) : null;
			for (int i = fromRow; i <= toRow; i++)
			{
				for (int j = fromCol; j <= toCol; j++)
				{
					XLCell cell = sheet[i, j];
					if (cell.Style == null)
					{
						cell.Style = new XLStyle(sheet.Book);
					}
					cell.Style.BackColor = defaultBackColor;
					if (gridVertical.HasValue)
					{
						if (!outline || j == fromCol)
						{
							cell.Style.BorderLeft = GridLineStyle;
							cell.Style.BorderColorLeft = gridVertical.Value;
						}
						if (!outline || j == toCol)
						{
							cell.Style.BorderRight = GridLineStyle;
							cell.Style.BorderColorRight = gridVertical.Value;
						}
					}
					if (gridHorizontal.HasValue)
					{
						if (!outline || i == fromRow)
						{
							cell.Style.BorderTop = GridLineStyle;
							cell.Style.BorderColorTop = gridHorizontal.Value;
						}
						if (!outline || i == toRow)
						{
							cell.Style.BorderBottom = GridLineStyle;
							cell.Style.BorderColorBottom = gridHorizontal.Value;
						}
					}
				}
			}
		}

		private object GetAdjustedCellValue(object value)
		{
			// Convert value
			if (value.IsAnyNull())
			{
				return null;
			}
			// Strings, booleans, dates and numbers are kept as they are so Excel stores them as
			// typed values. Any other object is written as its ToString text.
			if (value is string || value is bool || value is DateTime || value.GetType().IsNumeric())
			{
				return value;
			}
			else if (value is BitmapSource)
			{
				// Fix the damaged base URI
				var baseUriContext = value as IUriContext;
				// Without a base URI, an image from a relative source cannot be resolved, so the
				// grid's own base URI is used.
				if (baseUriContext != null && baseUriContext.BaseUri == null)
				{
					baseUriContext.BaseUri = System.Windows.Navigation.BaseUriHelper.GetBaseUri(DataGrid);
				}

				// Optimize the image, converting it into a writeable bitmap; this is better than PNG
				// since we eliminate the metadata overhead
				return new WriteableBitmap((BitmapSource)value);
			}
			else
			{
				return value.ToString();
			}
		}

		private string GetFormat(DataGridColumn column)
		{
			var dataGridBoundColumn = column as DataGridBoundColumn;
			if (dataGridBoundColumn != null)
			{
				// A null or empty format both mean no custom format.
				if (dataGridBoundColumn.Format != null && !string.IsNullOrEmpty(dataGridBoundColumn.Format))
				{
					return dataGridBoundColumn.Format;
				}
				return null;
			}
			return null;
		}

		private void AdjustCollapsibleGroupingVisibility(XLRow row)
		{
			// Do nothing if the corresponding mode is not in effect, or if all groups are to be shown
			if (!EffectiveCollapsibleGroups || Options.CollapsedGroupLevel < 0)
			{
				return;
			}

			// Hide rows and collapse if needed
			if (row.OutlineLevel > Options.CollapsedGroupLevel)
			{
				// Hide the row
				row.Visible = false;

				// Additionally, collapse if this will make the anchor record invisible
				if (row.OutlineLevel < SourceContext.GroupCount)
				{
					row.Collapsed = true;
				}
			}
		}

		private int EffectiveRowHeightTw(XLSheet sheet, int rowIdx)
		{
			int rowHeightTwips = sheet.Rows[rowIdx].Height;
			// A negative height means none was set, so the sheet default is used for image sizing.
			if (rowHeightTwips < 0)
			{
				// Use sheet default row height
				return sheet.DefaultRowHeight;
			}
			else
			{
				return rowHeightTwips;
			}
		}

		private int EffectiveColumnWidth(XLSheet sheet, int colIdx)
		{
			int columnWidthTwips = sheet.Columns[colIdx].Width;
			// A negative width means none was set, so the sheet default is used.
			if (columnWidthTwips < 0)
			{
				// Use sheet default column width
				return sheet.DefaultColumnWidth;
			}
			else
			{
				return columnWidthTwips;
			}
		}

		private static int PixelsToTwips(double pixels)
		{
			return (int)ExportUtils.PixelsToTwips(pixels);
		}

		private static XLAlignHorzEnum GetExcelHorzAlignment(HorizontalAlignment alignment)
		{
			switch (alignment)
			{
				case HorizontalAlignment.Left:
					return XLAlignHorzEnum.Left;
				case HorizontalAlignment.Center:
				// Stretch and any other value become centred, since Excel has no stretch
				// alignment.
				default:
					return XLAlignHorzEnum.Center;
				case HorizontalAlignment.Right:
					return XLAlignHorzEnum.Right;
			}
		}

		private static XLAlignVertEnum GetExcelVertAlignment(VerticalAlignment alignment)
		{
			switch (alignment)
			{
				case VerticalAlignment.Bottom:
					return XLAlignVertEnum.Bottom;
				case VerticalAlignment.Center:
					return XLAlignVertEnum.Center;
				case VerticalAlignment.Stretch:
					// Stretch is mapped to Justify, the closest Excel setting for filling the cell
					// height.
					return XLAlignVertEnum.Justify;
				case VerticalAlignment.Top:
				default:
					return XLAlignVertEnum.Top;
			}
		}

		private static Color? GetWinFormsColorFromBrushOrColor(object brushOrColor)
		{
			Brush brush = brushOrColor as Brush;
			if (brush != null)
			{
				return brush.BrushToColor();
			}
			if (brushOrColor is Color)
			{
				return (Color)brushOrColor;
			}
			return null;
		}

		private static Color GetSubstrateColor(Brush brush)
		{
			Color? substrateColor = brush.BrushToColor();
			// A brush that does not reduce to a single colour, such as a gradient or image brush,
			// gives a white substrate.
			return substrateColor == null ? System.Windows.Media.Colors.White : substrateColor.Value;
		}

		private static bool GetWordWrap(TextWrapping textWrapping)
		{
			switch (textWrapping)
			{
				case TextWrapping.NoWrap:
					return false;
				case TextWrapping.Wrap:
				// Any mode other than NoWrap enables wrapping.
				default:
					return true;
			}
		}

		/// <summary>
		/// Escapes the '\' '{' '}' characters of a value placed into Rich Text.
		/// </summary>
		private static string EscapeRtf(string s)
		{
			if (String.IsNullOrEmpty(s))
			{
				return s;
			}

			var sb = new StringBuilder(s.Length);
			foreach (char ch in s)
			{
				if ("\\{}".Contains(ch))
				{
					sb.Append('\\');
				}
				sb.Append(ch);
			}
			return sb.ToString();
		}
	}
}
