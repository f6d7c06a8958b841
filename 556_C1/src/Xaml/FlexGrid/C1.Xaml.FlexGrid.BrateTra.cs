/*
 * Exports, prints and repaints a grid control, and applies its header, size-limit and row-detail
 * properties. Property-changed callbacks copy new values onto the Rows and Columns collections or
 * the header panels, or call Invalidate. Invalidate resolves effective brushes into the Actual*
 * properties before marking panels for redraw. Save picks text, CSV or HTML output; both writers
 * get their row and column span from GetExportRange and their cell strings from GetCellText.
 * Printing stores its parameters in fields and hands off to a PrintHelper, and GetPageImages
 * splits a cell range into page-sized canvases that all share the scale computed from the first
 * page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Foundation.Diagnostics;
using Windows.Graphics.Printing;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Resources;
using Windows.UI.Xaml.Navigation;

#pragma warning disable 108

namespace C1.Xaml.FlexGrid
{
	public partial class BrateTra : Control
	{
		/// <summary>
		/// The top-left corner shows its rows and columns only when both headers are on. Each other
		/// header panel follows its own flag, so a single-flag value still shows that header.
		/// </summary>
		private void UpdateHeadersVisibility()
		{
			if (HeadersVisibility == C1.Xaml.FlexGrid.HeadersVisibility.All)
			{
				_gTopLeft.ShowHideRows(true);
				_gTopLeft.ShowHideCols(true);
			}
			else
			{
				_gTopLeft.ShowHideRows(false);
				_gTopLeft.ShowHideCols(false);
			}
			if ((HeadersVisibility & C1.Xaml.FlexGrid.HeadersVisibility.Row) != 0)
			{
				_gRowHdr.ShowHideCols(true);
			}
			else
			{
				_gRowHdr.ShowHideCols(false);
			}
			if ((HeadersVisibility & C1.Xaml.FlexGrid.HeadersVisibility.Column) != 0)
			{
				_gColHdr.ShowHideRows(true);
			}
			else
			{
				_gColHdr.ShowHideRows(false);
			}
		}
		public double MinColumnWidth
		{
			get
			{
				return (double)GetValue(MinColumnWidthProperty);
			}
			set
			{
				SetValue(MinColumnWidthProperty, value);
			}
		}
		private static void OnMinColumnWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((BrateTra)d).Columns.MinSize = (double)e.NewValue;
		}
		public double MaxColumnWidth
		{
			get
			{
				return (double)GetValue(MaxColumnWidthProperty);
			}
			set
			{
				SetValue(MaxColumnWidthProperty, value);
			}
		}
		private static void OnMaxColumnWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((BrateTra)d).Columns.MaxSize = (double)e.NewValue;
		}
		public double MinRowHeight
		{
			get
			{
				return (double)GetValue(MinRowHeightProperty);
			}
			set
			{
				SetValue(MinRowHeightProperty, value);
			}
		}
		/// <summary>
		/// The minimum row height applies to both the data rows and the column header rows, while
		/// MaxRowHeight below only limits the data rows.
		/// </summary>
		private static void OnMinRowHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((BrateTra)d).Rows.MinSize = (double)e.NewValue;
			((BrateTra)d).ColumnHeaders.Rows.MinSize = (double)e.NewValue;
		}
		public double MaxRowHeight
		{
			get
			{
				return (double)GetValue(MaxRowHeightProperty);
			}
			set
			{
				SetValue(MaxRowHeightProperty, value);
			}
		}
		private static void OnMaxRowHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((BrateTra)d).Rows.MaxSize = (double)e.NewValue;
		}
		public DataTemplate RowDetailsTemplate
		{
			get
			{
				return (DataTemplate)GetValue(RowDetailsTemplateProperty);
			}
			set
			{
				SetValue(RowDetailsTemplateProperty, value);
			}
		}
		/// <summary>
		/// Holds the template actually used for row details. OnRowDetailsTemplateChanged refreshes
		/// it, so it always matches RowDetailsTemplate after a change.
		/// </summary>
		internal DataTemplate ActualDetailsTemplate
		{
			get;
			set;
		} = default!;
		/// <summary>
		/// Holds the effective detail visibility mode. It is refreshed both when the template
		/// changes and on each Invalidate call that redraws cells.
		/// </summary>
		internal DataGridRowDetailsVisibilityMode ActualDetailsVisibility
		{
			get;
			set;
		}
		private static void OnRowDetailsTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((BrateTra)d).OnRowDetailsTemplateChanged();
		}
		/// <summary>
		/// The Actual values are assigned before LoadRows(false) runs, so code reading them during
		/// that call sees the new template and mode.
		/// </summary>
		private void OnRowDetailsTemplateChanged()
		{
			ActualDetailsVisibility = RowDetailsVisibilityMode;
			ActualDetailsTemplate = RowDetailsTemplate;
			if (ActualDetailsTemplate != null)
			{
				// With a details template present, the row header columns get a default width of
				// 36.
				_gRowHdr.Columns.DefaultSize = 36;
			}
			LoadRows(false);
		}
		public DataGridRowDetailsVisibilityMode RowDetailsVisibilityMode
		{
			get
			{
				return (DataGridRowDetailsVisibilityMode)GetValue(RowDetailsVisibilityModeProperty);
			}
			set
			{
				SetValue(RowDetailsVisibilityModeProperty, value);
			}
		}
		private static void OnRowDetailsVisibilityModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var g = d as BrateTra;
			// Any mode other than Visible collapses details. Only rows that are already
			// RowWithDetails are toggled, and other rows are skipped.
			bool isCollapsed = (DataGridRowDetailsVisibilityMode)e.NewValue != DataGridRowDetailsVisibilityMode.Visible;
			for (int i = 0; i < g.Rows.Count; i++)
			{
				var row = g.Rows[i] as RowWithDetails;
				if (row != null)
				{
					row.IsCollapsed = isCollapsed;
				}
			}
		}
		/// <summary>
		/// With invalidate set, the metadata carries OnPropertyInvalidate, so every change of the
		/// property repaints the grid through Invalidate().
		/// </summary>
		private static DependencyProperty Register(string name, Type type, bool invalidate, object defVal)
		{
			var meta = invalidate
				? new PropertyMetadata(defVal, OnPropertyInvalidate)
				: new PropertyMetadata(defVal);
			return DependencyProperty.Register(name, type, typeof(BrateTra), meta);
		}
		/// <summary>
		/// Same as the overload above but with a null default. When invalidate is false no metadata
		/// is passed, so the property gets no callback.
		/// </summary>
		private static DependencyProperty Register(string name, Type type, bool invalidate)
		{
			var meta = invalidate
				? new PropertyMetadata(null, OnPropertyInvalidate)
				: null;
			return DependencyProperty.Register(name, type, typeof(BrateTra), meta);
		}
		private static void OnPropertyInvalidate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((BrateTra)d).Invalidate();
		}
		public void Invalidate()
		{
			Invalidate(FlexGridPart.Default);
		}
		/// <summary>
		/// These Actual* values are the resolved settings used for drawing. They are refreshed from
		/// the public properties inside Invalidate, not on each property change.
		/// </summary>
		internal Brush ActualBackground { get; set; }
		internal Brush ActualForeground { get; set; }
		internal Brush ActualGroupRowForeground { get; set; }
		internal Brush ActualGroupRowBackground { get; set; }
		internal Brush ActualRowBackground { get; set; }
		internal Brush ActualAlternatingRowBackground { get; set; }
		internal Brush ActualGridLinesBrush { get; set; }
		internal Brush ActualColumnHeaderBackground { get; set; }
		internal Brush ActualColumnHeaderSelectedBackground { get; set; }
		internal Brush ActualRowHeaderBackground { get; set; }
		internal Brush ActualRowHeaderSelectedBackground { get; set; }
		internal Brush ActualHeaderGridLinesBrush { get; set; }
		internal GridLinesVisibility ActualGridLinesVisibility { get; set; }
		internal AllowMerging ActualAllowMerging { get; set; }
		internal Brush ActualNewRowBackground { get; set; }
		internal bool ActualRowGroupHeadersFrozen { get; set; }
		internal bool ActualDetailsFrozen { get; set; }
		/// <summary>
		/// Passing true redraws every part of the grid, and false redraws only the Default set of
		/// parts.
		/// </summary>
		public void Invalidate(bool allCells)
		{
			if (allCells)
			{
				Invalidate(FlexGridPart.All);
			}
			else
			{
				Invalidate(FlexGridPart.Default);
			}
		}
		internal void Invalidate(FlexGridPart parts = FlexGridPart.All)
		{
			// Nothing happens until _scrollViewer is set, so early calls neither resolve brushes
			// nor invalidate panels.
			if (_scrollViewer != null)
			{
				bool doCol = (parts & FlexGridPart.ColumnHeader) == FlexGridPart.ColumnHeader;
				bool doRow = (parts & FlexGridPart.RowHeader) == FlexGridPart.RowHeader;
				bool doBound = (parts & FlexGridPart.BoundCells) == FlexGridPart.BoundCells;
				bool doUnbound = (parts & FlexGridPart.UnboundCells) == FlexGridPart.UnboundCells;
				// Cell brushes are resolved when either bound or unbound cells are requested.
				bool doCells = doBound || doUnbound;
				bool doColFooter = (parts & FlexGridPart.ColumnFooter) == FlexGridPart.ColumnFooter;
				bool doTopLeft = (parts & FlexGridPart.TopLeftCorner) == FlexGridPart.TopLeftCorner;
				if (doCells)
				{
					ActualDetailsVisibility = RowDetailsVisibilityMode;
					ActualBackground = Background;
					ActualForeground = Foreground;
					// Fallback chains let unset brushes inherit. For example, with only Background
					// set, RowBackground resolves to Background, and the alternating, group and
					// new-row backgrounds all resolve to that same row background.
					ActualGroupRowForeground = GroupRowForeground ?? ActualForeground;
					ActualRowBackground = RowBackground ?? ActualBackground;
					ActualGroupRowBackground = GroupRowBackground ?? ActualRowBackground;
					ActualNewRowBackground = NewRowBackground ?? ActualRowBackground;
					ActualGridLinesBrush = GridLinesBrush;
					ActualAlternatingRowBackground = AlternatingRowBackground ?? ActualRowBackground;
					ActualHeaderGridLinesBrush = HeaderGridLinesBrush;
					ActualGridLinesVisibility = GridLinesVisibility;
					ActualAllowMerging = AllowMerging;
				}
				if (doCol)
				{
					ActualColumnHeaderBackground = ColumnHeaderBackground;
					ActualColumnHeaderSelectedBackground = ColumnHeaderSelectedBackground;
				}
				if (doRow)
				{
					ActualRowHeaderBackground = RowHeaderBackground;
					ActualRowHeaderSelectedBackground = RowHeaderSelectedBackground;
				}
				if (doCol)
				{
					_gColHdr.Invalidate();
				}
				else
				{
					// Even when column headers are not requested, their SymbolRows part is still
					// invalidated.
					_gColHdr.Invalidate(CellRange.Empty, GridPanel.GridPanelPart.SymbolRows);
				}
				if (doRow)
				{
					// Requesting unbound cells redraws every part of the panel. Otherwise only the
					// bound rows are redrawn.
					_gRowHdr.Invalidate(CellRange.Empty, doUnbound ? GridPanel.GridPanelPart.All : GridPanel.GridPanelPart.BoundRows);
				}
				if (doCells)
				{
					_gCells.Invalidate(CellRange.Empty, doUnbound ? GridPanel.GridPanelPart.All : GridPanel.GridPanelPart.BoundRows);
				}
				if (doTopLeft)
				{
					_gTopLeft.Invalidate();
				}
				// Aggregates are recomputed whenever cells or the column footer are redrawn.
				if (doCells || doColFooter)
				{
					UpdateAggregates(null, false);
				}
			}
		}
		/// <summary>
		/// Invalidates only the given range of the cells panel. The header panels are left alone.
		/// </summary>
		public void Invalidate(CellRange rng)
		{
			_gCells.Invalidate(rng);
		}
		public void Save(StreamWriter sw, FileFormat format, SaveOptions options)
		{
			switch (format)
			{
				case FileFormat.Csv:
					// The CSV separator is the current culture's list separator. Each cell is
					// wrapped in quotes with embedded quotes doubled, so a"b becomes "a""b".
					string sep = GetCultureInfo().TextInfo.ListSeparator;
					SaveText(sw, options, sep, "\"", "\"\"", "\"{0}\"");
					break;
				case FileFormat.Text:
					// The text format uses tabs as separators, replaces tabs inside cell text with
					// spaces, and does not wrap values. Formats without a case here write nothing.
					SaveText(sw, options, "\t", "\t", " ", "{0}");
					break;
				case FileFormat.Html:
					SaveHtml(sw, options);
					break;
			}
		}
		public void Save(Stream stream, FileFormat format, Encoding encoding, SaveOptions options)
		{
			// The writer is flushed by SaveText or SaveHtml once all rows are written.
			var sw = new StreamWriter(stream, encoding);
			Save(sw, format, options);
		}
		public void Save(Stream stream, FileFormat format, SaveOptions options)
		{
			Save(stream, format, Encoding.UTF8, options);
		}
		/// <summary>
		/// Builds default options from HeadersVisibility: output is always formatted, and headers
		/// are saved just as they are shown on screen.
		/// </summary>
		public void Save(Stream stream, FileFormat format)
		{
			SaveOptions options = SaveOptions.Formatted;
			switch (HeadersVisibility)
			{
				case HeadersVisibility.All:
					options |= SaveOptions.SaveHeaders;
					break;
				case HeadersVisibility.Column:
					options |= SaveOptions.SaveColumnHeaders;
					break;
				case HeadersVisibility.Row:
					options |= SaveOptions.SaveRowHeaders;
					break;
			}
			Save(stream, format, options);
		}
		/// <summary>
		/// The parms array holds, in order, the separator, the text to find in a cell, its
		/// replacement, and the format string for each value.
		/// </summary>
		private void SaveText(StreamWriter sw, SaveOptions options, params string[] parms)
		{
			bool saveCol = (options & SaveOptions.SaveColumnHeaders) != 0;
			bool saveRow = (options & SaveOptions.SaveRowHeaders) != 0;
			if (saveCol)
			{
				// Each column header row is written with the matching top-left row in front of it
				// when row headers are saved, so the header lines stay aligned with the data
				// lines.
				for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
				{
					var sb = new StringBuilder();
					if (saveRow)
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
			// Only the trimmed range from GetExportRange is written. Detail rows are skipped
			// because they are not data rows.
			var rng = GetExportRange(options);
			for (int r = rng.Row; r <= rng.Row2; r++)
			{
				if (!(Rows[r] is DetailRow))
				{
					var sb = new StringBuilder();
					if (saveRow)
					{
						SaveRow(sb, RowHeaders, r, options, parms);
					}
					SaveRow(sb, Cells, r, options, parms, rng.Column, rng.Column2);
					if (sb.Length > 0)
					{
						sw.WriteLine(sb.ToString());
					}
				}
			}
			sw.Flush();
		}
		/// <summary>
		/// A row counts as empty when every column yields zero-length text. The formatted and
		/// visCols flags are the same ones used for export.
		/// </summary>
		private bool IsRowEmpty(int r, bool formatted, bool visCols)
		{
			for (int c = 0; c < Cells.Columns.Count; c++)
			{
				if (GetCellText(Cells, r, c, formatted, visCols).Length > 0)
				{
					return false;
				}
			}
			return true;
		}
		private bool IsColumnEmpty(int c, bool formatted, bool visCols)
		{
			for (int r = 0; r < Cells.Rows.Count; r++)
			{
				if (GetCellText(Cells, r, c, formatted, visCols).Length > 0)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Starts with the full cell range and, if requested, trims leading and trailing empty rows
		/// or columns. When everything is empty, no trimming happens. Row stays 0 and the backward
		/// loop finds nothing, so Row2 keeps its initial value of Count-1.
		/// </summary>
		private CellRange GetExportRange(SaveOptions options)
		{
			var res = new CellRange(0, 0, Cells.Rows.Count - 1, Cells.Columns.Count - 1);
			bool excRows = (options & SaveOptions.ExcludeEmptyRows) != 0;
			bool excCols = (options & SaveOptions.ExcludeEmptyColumns) != 0;
			bool visCols = (options & SaveOptions.VisibleColumns) != 0;
			bool formatted = (options & SaveOptions.Formatted) != 0;
			if (excRows)
			{
				for (int r = 0; r < Cells.Rows.Count; r++)
				{
					if (!IsRowEmpty(r, formatted, visCols))
					{
						res.Row = r;
						break;
					}
				}
				// The backward scan stops at res.Row, so the end of the range can never come
				// before its start.
				for (int r = Cells.Rows.Count - 1; r >= res.Row; r--)
				{
					if (!IsRowEmpty(r, formatted, visCols))
					{
						res.Row2 = r;
						break;
					}
				}
			}
			if (excCols)
			{
				for (int c = 0; c < Cells.Columns.Count; c++)
				{
					if (!IsColumnEmpty(c, formatted, visCols))
					{
						res.Column = c;
						break;
					}
				}
				for (int c = Cells.Columns.Count - 1; c >= res.Column; c--)
				{
					if (!IsColumnEmpty(c, formatted, visCols))
					{
						res.Column2 = c;
						break;
					}
				}
			}
			return res;
		}
		/// <summary>
		/// A maxCol below zero means through the last column of the panel. Rows with zero height
		/// are dropped entirely when VisibleRows is set.
		/// </summary>
		private void SaveRow(StringBuilder sb, GridPanel p, int row, SaveOptions options, string[] parms, int minCol = 0, int maxCol = -1)
		{
			if ((options & SaveOptions.VisibleRows) != 0 && p.Rows[row].ActualHeight == 0)
			{
				return;
			}
			int colsAdded = 0;
			bool formatted = (options & SaveOptions.Formatted) != 0;
			bool visCols = (options & SaveOptions.VisibleColumns) != 0;
			if (maxCol < 0)
			{
				maxCol = p.Columns.Count - 1;
			}
			for (int c = minCol; c <= maxCol; c++)
			{
				if (visCols && p.Columns[c].ActualWidth == 0)
				{
					continue;
				}
				// A separator goes before a cell whenever the builder already holds text. This
				// also joins row header cells to data cells written into the same builder.
				if (sb.Length > 0 || colsAdded > 0)
				{
					sb.Append(parms[0]);
				}
				string s = GetCellText(p, row, c, formatted, visCols);
				s = s.Replace(parms[1], parms[2]);
				sb.AppendFormat(parms[3], s);
				colsAdded++;
			}
			// When the only cells added produced no text, a space is appended so the caller's
			// length check still writes a blank line for the row.
			if (colsAdded > 0 && sb.Length == 0)
			{
				sb.Append(' ');
			}
		}
		private string GetCellText(GridPanel p, int row, int col, bool formatted, bool visCols)
		{
			object o = p[row, col];
			if (o == null && p.CellType == CellType.Cell)
			{
				// A null cell in the first column, or the first visible column when visCols is
				// set, of a group row gets its text from the group header converter. This path
				// returns early, before any formatting.
				if (!visCols && col == 0 || visCols && col == p.Columns.FirstVisibleIndex)
				{
					if (p.Rows[row] is GroupRow row2)
					{
						o = (string)GetGroupHeaderConverter().Convert(null, typeof(string), row2, p.Grid.Language);
						if (o != null)
						{
							return o.ToString();
						}
						return string.Empty;
					}
				}
			}
			// A null cell in the first column header row falls back to the column header text.
			if (o == null && p.CellType == CellType.ColumnHeader && row == 0)
			{
				o = GetColumnHeader(col);
			}
			// For data and footer cells, formatted output replaces the raw value with the row's
			// formatted data for that column.
			if (formatted && (p.CellType == CellType.Cell || p.CellType == CellType.ColumnFooter))
			{
				var r = p.Rows[row];
				var c = p.Columns[col];
				o = r.GetDataFormatted(c);
			}
			if (o == null)
			{
				return string.Empty;
			}
			return o.ToString();
		}
		/// <summary>
		/// Returns Header when it has text. Otherwise it returns the bound property name, which may
		/// itself be null or empty.
		/// </summary>
		private string GetColumnHeader(int c)
		{
			var col = Columns[c];
			string s = col.Header;
			if (!string.IsNullOrEmpty(s))
			{
				return s;
			}
			return col.BoundPropertyName;
		}
		private void SaveHtml(StreamWriter sw, SaveOptions options)
		{
			// Writes a fixed HTML skeleton with the generated CSS inline, then a thead with th
			// cells and a tbody with td cells.
			sw.WriteLine("<html>\r\n<head>\r\n<style type='text/css'>");
			sw.WriteLine(GetCss(options));
			sw.WriteLine("</style>\r\n<body>\r\n<table>");
			bool saveCol = (options & SaveOptions.SaveColumnHeaders) != 0;
			bool saveRow = (options & SaveOptions.SaveRowHeaders) != 0;
			if (saveCol)
			{
				sw.WriteLine("<thead>");
				for (int r = 0; r < ColumnHeaders.Rows.Count; r++)
				{
					var sb = new StringBuilder();
					if (saveRow)
					{
						SaveRowHtml(sb, TopLeftCells, r, options, "th");
					}
					SaveRowHtml(sb, ColumnHeaders, r, options, "th");
					if (sb.Length > 0)
					{
						sw.WriteLine("<tr>");
						sw.Write(sb.ToString());
						sw.WriteLine("</tr>");
					}
				}
				sw.WriteLine("</thead>");
			}
			sw.WriteLine("<tbody>");
			var rng = GetExportRange(options);
			for (int r = rng.Row; r <= rng.Row2; r++)
			{
				if (!(Rows[r] is DetailRow))
				{
					var sb = new StringBuilder();
					if (saveRow)
					{
						// Row headers use td cells in the body, but their class name, built in
						// SaveRowHtml, still ties them to the h-prefixed CSS rules.
						SaveRowHtml(sb, RowHeaders, r, options, "td");
					}
					SaveRowHtml(sb, Cells, r, options, "td", rng.Column, rng.Column2);
					if (sb.Length > 0)
					{
						sw.WriteLine("<tr>");
						sw.Write(sb.ToString());
						sw.WriteLine("</tr>");
					}
				}
			}
			sw.WriteLine("</tbody>");
			sw.WriteLine("</table>\r\n</body>\r\n</html>");
			sw.Flush();
		}
		private void SaveRowHtml(StringBuilder sb, GridPanel p, int row, SaveOptions options, string tdth, int minCol = 0, int maxCol = -1)
		{
			if ((options & SaveOptions.VisibleRows) != 0 && p.Rows[row].ActualHeight == 0)
			{
				return;
			}
			bool formatted = (options & SaveOptions.Formatted) != 0;
			bool visCols = (options & SaveOptions.VisibleColumns) != 0;
			if (maxCol < 0)
			{
				maxCol = p.Columns.Count - 1;
			}
			for (int c = minCol; c <= maxCol; c++)
			{
				if (visCols && p.Columns[c].ActualWidth == 0)
				{
					continue;
				}
				string s = GetCellText(p, row, c, formatted, visCols);
				s = HtmlEncode(s);
				// Column header and data cells get class c plus the column index, and other panels
				// such as row headers and the top-left corner get class h plus the index. These
				// match the rules built in GetCss.
				string cls = (p.CellType == CellType.ColumnHeader || p.CellType == CellType.Cell) ? string.Format("c{0}", c) : string.Format("h{0}", c);
				sb.AppendFormat("<{0} class={1}>{2}</{0}>\r\n", tdth, cls, s);
			}
		}
		private string GetCss(SaveOptions options)
		{
			var sb = new StringBuilder();
			// FontSize is taken as pixels at 96 per inch and converted to points. For example, 16
			// becomes 16 / 96 * 72 = 12pt.
			sb.AppendFormat("\ttable\t{{ font-family:{0}; font-size:{1:0.##}pt; }}\r\n", FontFamily, FontSize / 96 * 72);
			sb.Append("\tth\t{ background-color:lightgray; }\r\n");
			if ((options & SaveOptions.SaveRowHeaders) != 0)
			{
				for (int c = 0; c < RowHeaders.Columns.Count; c++)
				{
					var col = RowHeaders.Columns[c];
					// Only columns with a nonzero actual width get a CSS rule, so hidden columns
					// have no width or alignment rule.
					if (col.ActualWidth > 0)
					{
						sb.AppendFormat("\t.h{0}\t {{ {1}background-color:lightgray; }}\r\n", c, GetColumnStyle(col));
					}
				}
			}
			for (int c = 0; c < Columns.Count; c++)
			{
				var col = Columns[c];
				if (col.ActualWidth > 0)
				{
					sb.AppendFormat("\t.c{0}\t {{ {1} }}\r\n", c, GetColumnStyle(col));
				}
			}
			return sb.ToString();
		}
		private string GetColumnStyle(Column c)
		{
			StringBuilder sb = new StringBuilder();
			// The width is truncated to whole pixels. Only Center and Right add a text-align rule,
			// and other alignments fall back to the browser default.
			sb.AppendFormat("width:{0}px; ", (int)c.ActualWidth);
			if (c.HorizontalAlignment.HasValue)
			{
				switch (c.HorizontalAlignment.Value)
				{
					case HorizontalAlignment.Center:
						sb.Append("text-align:center; ");
						break;
					case HorizontalAlignment.Right:
						sb.Append("text-align:right; ");
						break;
				}
			}
			return sb.ToString();
		}
		private static string HtmlEncode(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return string.Empty;
			}
			// The ampersand is replaced first so that the entities added for < and > are not
			// encoded a second time.
			s = s.Replace("&", "&amp;");
			s = s.Replace("<", "&lt;");
			s = s.Replace(">", "&gt;");
			return s;
		}
		public void Print(string docName)
		{
			var parms = new PrintParameters();
			parms.DocumentName = docName;
			PrintInternal(parms);
		}
		public void Print(string docName, ScaleMode scaleMode, Thickness margin, int maxPages)
		{
			var parms = new PrintParameters();
			parms.DocumentName = docName;
			parms.ScaleMode = scaleMode;
			parms.Margin = margin;
			parms.MaxPages = maxPages;
			PrintInternal(parms);
		}
		public void Print(PrintParameters printParameters)
		{
			PrintInternal(printParameters);
		}
		/// <summary>
		/// Looks up the element named printCanvas and returns null if it is missing or is not a
		/// Canvas.
		/// </summary>
		internal Canvas PrintCanvas
		{
			get
			{
				return FindName("printCanvas") as Canvas;
			}
		}
		private void PrintInternal(PrintParameters pp)
		{
			// The parameters are stored in fields before the support check, so they are set even
			// when NotSupportedException is thrown.
			_docName = pp.DocumentName;
			_scaleMode = pp.ScaleMode;
			_margin = pp.Margin;
			_maxPages = pp.MaxPages;
			if (!PrintManager.IsSupported())
			{
				throw new NotSupportedException("Printing is not supported.");
			}
			// A single PrintHelper is created on first use and reused on later calls.
			if (printHelper == null)
			{
				printHelper = new PrintHelper(this);
			}
			printHelper.RegisterForPrinting();
			printHelper.ShowPrintUIAsync(pp);
		}
		public List<FrameworkElement> GetPageImages(CellRange rng, ScaleMode scaleMode, Size pageSize, int maxPages)
		{
			bool star = false;
			var pages = new List<FrameworkElement>();
			// Selection mode ignores the passed range and prints the current selection instead.
			if (scaleMode == ScaleMode.Selection)
			{
				rng = Selection;
			}
			else if (scaleMode == ScaleMode.PageWidth && rng.IsValid)
			{
				// In PageWidth mode, a visible star-sized column switches to the GetGridImage
				// overload that takes the page size, so star widths are laid out against the page.
				for (int c = rng.LeftColumn; c <= rng.RightColumn; c++)
				{
					var col = Columns[c];
					if (col.IsVisible)
					{
						if (col.Width.IsStar)
						{
							star = true;
							break;
						}
					}
				}
			}
			if (rng.IsValid)
			{
				rng = rng.Normalize();
				var yBreaks = new List<int>();
				var xBreaks = new List<int>();
				GetPageBreaks(rng, scaleMode, pageSize, yBreaks, xBreaks);
				double pageScale = -1;
				// The breaks are inclusive end indices. Each page starts one past the previous
				// break, so with rows 0 to 99 and yBreaks [40, 99], the pages cover rows 0 to 40
				// and 41 to 99. The maxPages limit only stops new pages from being added.
				for (int y = 0; y < yBreaks.Count; y++)
				{
					for (int x = 0; x < xBreaks.Count && pages.Count < maxPages; x++)
					{
						var pageRange = new CellRange(
							y == 0 ? rng.Row : yBreaks[y - 1] + 1,
							x == 0 ? rng.Column : xBreaks[x - 1] + 1,
							yBreaks[y],
							xBreaks[x]);
						FrameworkElement fe = star ? GetGridImage(pageRange, pageSize, scaleMode) : GetGridImage(pageRange, scaleMode);
						// The scale is computed once, from the first page, and reused for every
						// page so all pages shrink equally. A page is only ever shrunk, never
						// enlarged.
						if (pageScale == -1)
						{
							pageScale = 1;
							if (scaleMode == ScaleMode.SinglePage)
							{
								// SinglePage mode uses the larger of the width and height ratios.
								// For example, an 1100 by 900 image on an 850 by 1100 page gives
								// about 1.29, so the content is drawn at 1/1.29 of its size.
								double xscale = Math.Max(fe.Width / pageSize.Width, fe.Height / pageSize.Height);
								if (xscale > 1)
								{
									pageScale = xscale;
								}
							}
							else if (scaleMode == ScaleMode.PageWidth)
							{
								// PageWidth mode only fits the width. For example, a 1200-wide
								// image on an 800-wide page gets a scale of 1.5 and is drawn at
								// about two thirds of its size.
								double yscale = fe.Width / pageSize.Width;
								if (yscale > 1)
								{
									pageScale = yscale;
								}
							}
						}
						fe.HorizontalAlignment = HorizontalAlignment.Left;
						fe.VerticalAlignment = VerticalAlignment.Top;
						// Each page image sits at the top left of a canvas the size of the page,
						// and the scale transform is applied to the image rather than to the
						// canvas.
						var pic = new Canvas()
						{
							Width = pageSize.Width,
							Height = pageSize.Height,
						};
						fe.RenderTransform = new ScaleTransform { ScaleX = 1 / pageScale, ScaleY = 1 / pageScale };
						pic.Children.Add(fe);
						pages.Add(pic);
					}
				}
			}
			return pages;
		}
		public List<FrameworkElement> GetPageImages(ScaleMode scaleMode, Size pageSize, int maxPages)
		{
			// Covers all rows and columns of the grid.
			var rng = new CellRange(0, 0, Rows.Count - 1, Columns.Count - 1);
			return GetPageImages(rng, scaleMode, pageSize, maxPages);
		}
		/// <summary>
		/// Passes Size.Empty, so the image is built without fitting star columns to any page size.
		/// </summary>
		public FrameworkElement GetGridImage(CellRange rng, ScaleMode scaleMode = ScaleMode.ActualSize)
		{
			return GetGridImage(rng, Size.Empty, scaleMode);
		}
	}
}
