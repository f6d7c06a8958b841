/*
 * Displays an OLAP engine's output table as a read-only grid with merged, collapsible subtotal
 * headers and conditional cell formatting. The grid listens to the DataSource panel's Updating and
 * Updated events. On Updating it unbinds and clears the style caches. On Updated it rebinds to the
 * engine's default view and sets a dirty flag. The next ArrangeOverride then rebuilds the headers
 * through SetupHeaders, UpdateHeaders and MergeHeaders, in that order. The grid is its own merge
 * manager and answers merge queries from the two dictionaries MergeHeaders fills. The nested
 * OlapCellFactory draws expand/collapse images on subtotal headers, and right-clicking a data cell
 * opens its detail records in a modal window.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using C1.Olap;
using C1.Silverlight.FlexGrid;
using C1.Silverlight.Data;
using C1.Silverlight.Olap.Resources;

namespace C1.Silverlight.Olap
{
	/// <summary>试验性的OlapGrid控件</summary>
	public class C1OlapGrid : BrateTra, IMergeManager
	{
		/// <summary>
		/// Identifies the ShowDetailOnRightClick dependency property.
		/// </summary>
		[DefaultValue(true)]
		public static readonly DependencyProperty ShowDetailOnRightClickProperty =
			DependencyProperty.Register("ShowDetailOnRightClick", typeof(bool), typeof(C1OlapGrid), new PropertyMetadata(true));

		/// <summary>
		/// The underlying OLAP engine.
		/// </summary>
		public static readonly DependencyProperty DataSourceProperty =
			DependencyProperty.Register("DataSource", typeof(C1OlapPanel), typeof(C1OlapGrid), new PropertyMetadata(OnDataSourcePropertyChanged));

		/// <summary>
		/// Identifies the SubtotalBackground dependency property.
		/// </summary>
		[DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
		public static readonly DependencyProperty SubtotalBackgroundProperty =
			DependencyProperty.Register("SubtotalBackground", typeof(Brush), typeof(C1OlapGrid),
				new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xff, 0xdc, 0xe6, 0xfa)), OnSubtotalBackgroundPropertyChanged));

		/// <summary>
		/// Identifies the CollapsibleSubtotals dependency property.
		/// </summary>
		[DefaultValue(true)]
		public static readonly DependencyProperty CollapsibleSubtotalsProperty =
			DependencyProperty.Register("CollapsibleSubtotals", typeof(bool), typeof(C1OlapGrid), new PropertyMetadata(true, OnCollapsibleSubtotalsPropertyChanged));

		//--------------------------------------------------------------------------------------

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the grid.
		/// </summary>
		public C1OlapGrid()
		{
			// Points the style key at the base type, so the grid takes the base control's template
			// and needs no template of its own.
			this.DefaultStyleKey = typeof(BrateTra);
			SetCustomDefaultValues();
		}

		#endregion

		#region ** static stuff

		/// <summary>
		/// Shared by every grid instance: the first grid built loads them, and
		/// OlapCellFactory.CreateCell reads them for each subtotal header cell.
		/// </summary>
		static BitmapImage _bmpCollapsed;
		static BitmapImage _bmpExpanded;

		/// <summary>
		/// Runs from the constructor. Installing the grid as MergeManager means every merge query
		/// reaches GetMergedRange, which only knows the ranges MergeHeaders has stored.
		/// </summary>
		void SetCustomDefaultValues()
		{
			// Both images are assigned together, so testing one of them is enough to know whether
			// they are loaded.
			if (_bmpCollapsed == null)
			{
				_bmpCollapsed = CreateImageSource("collapsed");
				_bmpExpanded = CreateImageSource("expanded");
			}
			this.IsReadOnly = true;
			this.AllowDragging = AllowDragging.None;
			this.CellFactory = new OlapCellFactory();
			this.MergeManager = this;
		}
		/// <summary>
		/// Builds a relative component URI to a PNG under Resources in this assembly; for example
		/// "collapsed" in an assembly whose short name is A.B gives
		/// "/A.B;component/Resources/collapsed.png".
		/// </summary>
		static BitmapImage CreateImageSource(string name)
		{
			// get full assembly name
			string asm = System.Reflection.Assembly.GetExecutingAssembly().FullName;
			// FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...", so the
			// text before the first comma is the short name used in the URI.
			string assemblyShortName = asm.Split(',')[0];

			// create bitmap image
			name = string.Format("/{0};component/Resources/{1}.png", assemblyShortName, name);
			var bi = new BitmapImage();
			// None overrides the default delayed creation, so the image starts loading as soon as
			// UriSource is set.
			bi.CreateOptions = BitmapCreateOptions.None;
			bi.UriSource = new Uri(name, UriKind.Relative);
			return bi;
		}

		#endregion

		#region ** object model

		/// <summary>
		/// Shows the detail records behind a cell in a modal window.
		/// </summary>
		/// <param name="row">Index of the row.</param>
		/// <param name="col">Index of the column.</param>
		public void ShowDetail(int row, int col)
		{
			// get report info
			var dr = Rows[row].DataItem as DataRowView;
			// The row's DataItem is a DataRowView over the OLAP output table, and col indexes
			// OlapTable.Columns directly, so grid columns and table columns are taken to share one
			// order.
			var olap = DataSource.OlapEngine;
			// GetDetail returns the source records behind this row and column, and they become the
			// ItemsSource of the new grid below.
			var detail = olap.GetDetail(dr.GetRow(), olap.OlapTable.Columns[col]);

			// create grid to show detail
			var grid = new BrateTra()
			{
				ItemsSource = detail,
				IsReadOnly = true,
				SelectionMode = C1.Silverlight.FlexGrid.SelectionMode.CellRange
			};

			// update grid captions
			foreach (var c in grid.Columns)
			{
				try
				{
					string bpn = c.BoundPropertyName;
					c.Header = olap.Fields[bpn].Caption;
				}
				catch { /* may not have headers, that's OK */ }
			}

			// show grid in popup
			var window = new C1Window()
			{
				FontFamily = this.FontFamily,
				FontSize = this.FontSize,
				Header = string.Format("{0} {1:n0} {2}",
					C1.Silverlight.Olap.Resources.Resources.DetailView,
					grid.Rows.Count,
					C1.Silverlight.Olap.Resources.Resources.Items),
				Content = grid,
				Width = 600,
				Height = 400,
				ModalBackground = Util.ModalBackground
			};
			// The header is the localized detail-view text, then the row count with group
			// separators (1234 shows as "1,234" under an English culture), then the localized
			// items text.
			window.CenterOnScreen();
			window.ShowModal();
		}

		/// <summary>Gets or sets a value that determines whether the grid should display
		/// detail when users right-click cells containing aggregate data.</summary>
		[DefaultValue(true)]
		public bool ShowDetailOnRightClick
		{
			get { return (bool)GetValue(ShowDetailOnRightClickProperty); }
			set { SetValue(ShowDetailOnRightClickProperty, value); }
		}

		/// <summary>Gets or sets the underlying OLAP engine.</summary>
		public C1OlapPanel DataSource
		{
			get { return (C1OlapPanel)GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}
		/// <summary>
		/// Passes the previous panel on, so OnDataSourceChanged can move the Updating and Updated
		/// handlers from the old panel to the new one.
		/// </summary>
		static void OnDataSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var grid = d as C1OlapGrid;
			var oldValue = e.OldValue as C1OlapPanel;
			grid.OnDataSourceChanged(oldValue);
		}

		/// <summary>Gets or sets the Brush to use as the subtotal rows background.</summary>
		[DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
		public Brush SubtotalBackground
		{
			get { return (Brush)GetValue(SubtotalBackgroundProperty); }
			set { SetValue(SubtotalBackgroundProperty, value); }
		}
		/// <summary>
		/// A new brush only triggers Invalidate; the subtotal backgrounds themselves are assigned
		/// to rows and columns in UpdateHeaders.
		/// </summary>
		static void OnSubtotalBackgroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var grid = d as C1OlapGrid;
			var oldValue = e.OldValue as Brush;
			grid.OnSubtotalBackgroundChanged(oldValue);
		}

		/// <summary>Gets or sets a value that determines whether subtotal rows and columns can
		/// be collapsed.</summary>
		[DefaultValue(true)]
		public bool CollapsibleSubtotals
		{
			get { return (bool)GetValue(CollapsibleSubtotalsProperty); }
			set { SetValue(CollapsibleSubtotalsProperty, value); }
		}
		/// <summary>
		/// The property is registered with a bool default of true, so the unboxing cast always has
		/// a value.
		/// </summary>
		static void OnCollapsibleSubtotalsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var grid = d as C1OlapGrid;
			var oldValue = (bool)e.OldValue;
			grid.OnCollapsibleSubtotalsChanged(oldValue);
		}

		#endregion

		#region ** custom cell factory

		/// <summary>
		/// Cell factory that adds collapse/expand buttons and conditional formatting.
		/// </summary>
		public class OlapCellFactory : CellFactory
		{
			/// <summary>
			/// The base method fills the header, then a null header value is turned into an empty
			/// string, and in that case the TextBlock text is set to it.
			/// </summary>
			public override void CreateColumnHeaderContent(BrateTra grid, Border bdr, CellRange range)
			{
				base.CreateColumnHeaderContent(grid, bdr, range);
				var tb = bdr.Child as TextBlock;
				object item = grid.ColumnHeaders[range.Row, range.Column];
				string content = (item ?? string.Empty).ToString();
				if (string.IsNullOrEmpty(content))
				{
					if (tb != null)
					{
						tb.Text = content;
					}
				}
			}

			/// <summary>
			/// Builds the cell through the base factory, then, for subtotal header cells only,
			/// replaces its content with a horizontal StackPanel holding an expand/collapse image
			/// followed by the original content.
			/// </summary>
			public override FrameworkElement CreateCell(BrateTra grid, CellType cellType, CellRange range)
			{
				var bdr = base.CreateCell(grid, cellType, range) as Border;
				var olapGrid = grid as C1OlapGrid;
				var host = olapGrid.DataSource;
				if (host != null)
				{
					// A row header qualifies when it spans several rows and is not in the last
					// header column. A column header qualifies when it spans more columns than
					// there are value fields; with 2 value fields, a span of 2 is one key's value
					// pair and gets no image, while a span of 4 does. Both cases also require
					// Subtotals mode and CollapsibleSubtotals.
					var olap = host.OlapEngine;

					// add single row expand/collapse buttons for subtotal rows
					bool rowHeaderCell =
						cellType == CellType.RowHeader &&       // row header cell
						range.RowSpan > 1 &&                    // merged across multiple rows (subtotal)
						range.Column < grid.RowHeaders.Columns.Count - 1 && //  not total column
						olap.ShowTotalsRows == ShowTotals.Subtotals && // in subtotals mode
						olapGrid.CollapsibleSubtotals;

					// add single column expand/collapse buttons for subtotal columns
					bool colHeaderCell =
						cellType == CellType.ColumnHeader &&	// column header cell
						range.ColumnSpan > olap.ValueFields.Count && // merged across multiple columns (subtotal)
						range.Row < grid.ColumnHeaders.Rows.Count - 1 && // not total row
						olap.ShowTotalsColumns == ShowTotals.Subtotals && // in subtotals mode
						olapGrid.CollapsibleSubtotals;

					// row or column expand/collapse 
					if (rowHeaderCell || colHeaderCell)
					{
						// change the cell content to a StackPanel
						var content = bdr.Child;
						// The content is detached first because an element can have only one
						// parent, and it is re-added inside the StackPanel below.
						bdr.Child = null;

						// add expand/collapse image to the left
						var stk = new StackPanel()
						{
							Orientation = System.Windows.Controls.Orientation.Horizontal
						};
						// Stretch.None draws the image at its native pixel size, vertically
						// centered beside the text.
						var img = new Image()
						{
							Stretch = Stretch.None,
							VerticalAlignment = System.Windows.VerticalAlignment.Center
						};
						if (rowHeaderCell)
						{
							// Shows the collapsed image when any row of the merged range is
							// hidden. The Row in Tag lets the click handler reach the grid and
							// tells it to act on rows.
							img.Source = olapGrid.RangeHasCollapsedRows(range)
								? _bmpCollapsed
								: _bmpExpanded;
							img.Tag = olapGrid.Rows[range.Row];
						}
						else
						{
							img.Source = olapGrid.RangeHasCollapsedCols(range)
								? _bmpCollapsed
								: _bmpExpanded;
							img.Tag = olapGrid.Columns[range.Column];
						}
						// Each image gets its own handler; the Tag type, Row or Column, tells the
						// handler which way to collapse.
						img.MouseLeftButtonDown += new MouseButtonEventHandler(img_MouseLeftButtonDown);
						stk.Children.Add(img);

						// add the content
						stk.Children.Add(content);

						// use the StackPanel as the new cell content
						bdr.Child = stk;
					}
				}
				return bdr;
			}

			/// <summary>
			/// Handles a click on the image CreateCell added. The merged range is recomputed from
			/// the header values and then toggled: a range with any hidden member expands, a fully
			/// visible one collapses.
			/// </summary>
			void img_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
			{
				// Marking the event handled keeps the click on the image from also reaching the
				// grid's own mouse handling.
				e.Handled = true;

				// get info on the clicked cell
				var img = sender as Image;
				// Walks the tree CreateCell built, image to StackPanel to Border, to recover the
				// cell range the border represents.
				var bdr = ((sender as Image).Parent as StackPanel).Parent as Border;
				CellRange rg = new CellRange(bdr);

				// row-expand-collapse
				var rowTag = img.Tag as Row;
				if (rowTag != null)
				{
					// get numbers
					var grid = (rowTag as RowCol).Grid as C1OlapGrid;
					rg = grid.GetMergedRows(rg.Row, rg.Column);
					// Despite its name, this is true when some row in the range is hidden, which
					// makes the call below expand.
					var rowsVisible = grid.RangeHasCollapsedRows(rg);

					// apply to all rows
					grid.CollapseExpandRows(rg, rowsVisible);
				}

				// column-expand-collapse
				var colTag = img.Tag as Column;
				if (colTag != null)
				{
					// get numbers
					var grid = (colTag as RowCol).Grid as C1OlapGrid;
					rg = grid.GetMergedCols(rg.Row, rg.Column);
					var colsVisible = grid.RangeHasCollapsedCols(rg);

					// apply to all columns
					grid.CollapseExpandCols(rg, colsVisible);
				}
			}

			/// <summary>
			/// Applies conditional formatting to data cells only. It skips header cells, selected
			/// cells, rows without a DataRowView, total rows and columns, and value fields with no
			/// style. StyleHigh is tested first, then StyleLow, then the plain Style, so a value
			/// matching both the high and low rules takes the high style.
			/// </summary>
			public override void ApplySellaRexs(BrateTra grid, CellType cellType, CellRange range, Border bdr)
			{
				// ignore merged header cells, or selected cells (selection has precedence)
				if (cellType != CellType.Cell ||
					grid.GetSelectedState(range) != SelectedState.None)
				{
					return;
				}

				// get OlapEngine and row indices
				var olapGrid = grid as C1OlapGrid;
				// With no panel attached there is no engine to read rules from, so the cell keeps
				// its default look.
				if (olapGrid.DataSource == null)
					return;
				var olap = olapGrid.DataSource.OlapEngine;
				var dr = olapGrid.Rows[range.Row].DataItem as DataRowView;
				if (dr == null)
				{
					return;
				}
				// The grid column index is used directly on OlapTable.Columns, as in ShowDetail.
				var dc = olap.OlapTable.Columns[range.Column];

				// ignore total rows/cols
				if (olap.GetTotalRows().ContainsKey(dr.GetRow()) ||
					olap.GetTotalColumns().ContainsKey(dc))
				{
					return;
				}

				// get conditional rule for this cell
				var col = olap.GetOlapKey(dc).ValueField;
				// Keys that carry no value field have no rules, and neither do fields whose three
				// styles are all empty.
				if (col == null
					|| (col.StyleHigh.IsEmpty
						&& col.StyleLow.IsEmpty
						&& col.Style.IsEmpty))
				{
					return;
				}

				// get column min/max
				double min = 0, max = 0;
				// The column's min and max are gathered only when a percentage rule needs them;
				// otherwise both stay 0 and are passed to AppliesTo unchanged.
				if (col.StyleHigh.ConditionType == ConditionType.Percentage ||
					col.StyleLow.ConditionType == ConditionType.Percentage)
				{
					var tally = GetColumnTally(dc, olap.GetTotalRows());
					min = tally.GetAggregate(Subtotal.Min);
					max = tally.GetAggregate(Subtotal.Max);
				}

				// apply conditional styling
				SellaRex cs = null;
				// The displayed value goes through GetDouble, so text that does not parse and
				// non-double values count as 0 when tested against the rules.
				var value = GetDouble(olapGrid[range.Row, range.Column]);
				if (col.StyleHigh.AppliesTo(value, min, max))
				{
					cs = GetSellaRex(col.StyleHigh);
				}
				else if (col.StyleLow.AppliesTo(value, min, max))
				{
					cs = GetSellaRex(col.StyleLow);
				}
				else if (!col.Style.IsEmpty)
				{
					cs = GetSellaRex(col.Style);
				}
				if (cs != null)
				{
					cs.Apply(bdr);
				}
			}
			/// <summary>
			/// Called from the panel's Updating handler, so the tallies and styles are rebuilt
			/// against the new table instead of carrying over the previous table's min/max.
			/// </summary>
			public void ClearStyleCache()
			{
				_conditionalRanges.Clear();
				_conditionalSellaRexs.Clear();
			}
			/// <summary>
			/// Caches one tally per output column, built from that column's non-total values on the
			/// first percentage rule that needs it.
			/// </summary>
			Dictionary<DataColumn, C1OlapTally> _conditionalRanges = new Dictionary<DataColumn, C1OlapTally>();
			/// <summary>
			/// Caches one SellaRex per field style object, so cells sharing a rule share one
			/// instance and its brushes.
			/// </summary>
			Dictionary<C1OlapFieldStyle, SellaRex> _conditionalSellaRexs = new Dictionary<C1OlapFieldStyle, SellaRex>();

			/// <summary>
			/// Copies only the parts of the style that are set: a null BackColor or ForeColor
			/// leaves that brush unset, and FontBold sets bold only when it is true.
			/// </summary>
			SellaRex GetSellaRex(C1OlapFieldStyle fs)
			{
				SellaRex cs;
				if (!_conditionalSellaRexs.TryGetValue(fs, out cs))
				{
					cs = new SellaRex();
					if (fs.BackColor != null)
					{
						cs.Background = new SolidColorBrush((Color)fs.BackColor);
					}
					if (fs.ForeColor != null)
					{
						cs.Foreground = new SolidColorBrush((Color)fs.ForeColor);
					}
					if (fs.FontBold != null && (bool)fs.FontBold)
					{
						cs.FontWeight = FontWeights.Bold;
					}
					_conditionalSellaRexs[fs] = cs;
				}
				return cs;
			}
			/// <summary>
			/// Adds each non-total row's value with weight 1. A column holding 10, 20 and a
			/// subtotal of 30 gives a min of 10 and a max of 20, because the subtotal row is
			/// skipped.
			/// </summary>
			C1OlapTally GetColumnTally(DataColumn dataColumn, Dictionary<DataRow, bool> totalRows)
			{
				C1OlapTally tally;
				if (!_conditionalRanges.TryGetValue(dataColumn, out tally))
				{
					tally = new C1OlapTally();
					foreach (DataRow dr in dataColumn.Table.Rows)
					{
						if (!totalRows.ContainsKey(dr))
						{
							tally.AddValue(GetDouble(dr[dataColumn]), 1);
						}
					}
					_conditionalRanges[dataColumn] = tally;
				}
				return tally;
			}
			/// <summary>
			/// Returns a boxed double as it is, parses strings, and returns 0 for anything else,
			/// including null and other numeric types.
			/// </summary>
			static double GetDouble(object value)
			{
				if (value is double)
				{
					return (double)value;
				}
				if (value is string)
				{
					double dbl;
					// NumberStyles.Any accepts currency symbols, group separators and parentheses
					// in the current UI culture; for example "$1,200.50" under en-US parses to
					// 1200.5.
					if (double.TryParse((string)value, System.Globalization.NumberStyles.Any, CultureInfo.CurrentUICulture, out dbl))
					{
						return dbl;
					}
				}
				return 0;
			}
		}

		#endregion

		#region ** event overrides

		/// <summary>
		/// OnSortedColumn override 增加对OLAP表格的刷新
		/// </summary>
		/// <param name="e">事件参数</param>
		protected override void OnSortedColumn(CellRangeEventArgs e)
		{
			// The headers are rebuilt from the newly sorted rows before the base class raises the
			// sorted event.
			UpdateGrid();
			base.OnSortedColumn(e);
		}
		/// <summary>
		/// OnResizedColumn override.
		/// </summary>
		/// <param name="e">事件参数</param>
		protected override void OnResizedColumn(CellRangeEventArgs e)
		{
			// get info on column
			int col = e.Column;
			// The width is cut to an int, because the OLAP field widths that store it are
			// integers.
			int w = (int)e.Panel.Columns[col].ActualWidth;
			var olap = this.DataSource.OlapEngine;
			var dataTable = olap.OlapTable;

			// execute only on columns or left headers
			if (e.CellType == CellType.TopLeft)
			{
				// left headers
				if (col < olap.RowFields.Count)
				{
					// Resizing a top-left cell stores the width on that row field, and
					// UpdateHeaders applies it on the next rebuild.
					olap.RowFields[col].Width = w;
				}
			}
			else
			{
				// columns
				var dc = dataTable.Columns[e.Column];
				var key = olap.GetOlapKey(dc);
				// Skips columns that have no OLAP key, and skips a resulting width of 0.
				if (key != null && w != 0)
				{
					var field = olap.GetOlapKey(dc).ValueField;
					if (field == null) return;
					// The new width is stored on every value field, not only the one that was
					// resized, and UpdateHeaders reads these widths on the next rebuild.
					foreach (var col2 in olap.ValueFields)
					{
						col2.Width = w;
					}
					// Batches the width changes so the column collection notifies once, after
					// every column mapped to the resized value field has its new width.
					using (Columns.DeferNotifications())
					{
						// apply new width to all columns that map to this value field
						for (int i = 0; i < Columns.Count; i++)
						{
							dc = dataTable.Columns[i];
							key = olap.GetOlapKey(dc);
							if (key != null)
							{
								var col2 = key.ValueField;
								if (col2.Equals(field))
								{
									Columns[i].Width = new GridLength(w);
								}
							}
						}
						// Autosizes the column header rows, from the first to the last, after the
						// widths change.
						AutoSizeFixedRows(0, ColumnHeaders.Rows.Count - 1, 4);
					}
				}
			}

			// raise event
			base.OnResizedColumn(e);
		}

		/// <summary>Raises the MouseRightButtonDown event.</summary>
		/// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
		protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
		{
			// Handling the right-button press suppresses the plug-in's default context menu, which
			// lets the matching button-up event reach OnMouseRightButtonUp.
			base.OnMouseRightButtonDown(e);
			if (!e.Handled && this.ShowDetailOnRightClick)
				e.Handled = true;
		}

		/// <summary>Raises the MouseRightButtonUp event.</summary>
		/// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);
			if (!e.Handled && this.ShowDetailOnRightClick)
			{
				e.Handled = true;
				var hti = this.HitTest(e);
				// Only data cells open the detail view; the cell is selected first so the user can
				// see which aggregate the window describes.
				if (hti.Row > -1 && hti.Column > -1 && hti.CellType == CellType.Cell)
				{
					this.Select(hti.Row, hti.Column, false);
					this.ShowDetail(hti.Row, hti.Column);
				}
			}
		}

		#endregion

		#region ** private implementation

		/// <summary>
		/// Unhooks the view and clears ItemsSource before the engine rebuilds its table, so the
		/// grid does not react to changes part-way through; the style caches are cleared for the
		/// same reason.
		/// </summary>
		void _olapPanel_Updating(object sender, System.EventArgs e)
		{
			if (CollectionView != null)
				CollectionView.CollectionChanged -= CollectionView_CollectionChanged;
			ItemsSource = null;
			var factory = CellFactory as OlapCellFactory;
			if (factory != null)
			{
				factory.ClearStyleCache();
			}
		}
		/// <summary>
		/// Rebinds to the rebuilt view and resubscribes. The synthetic Reset sets the dirty flag,
		/// so the headers are rebuilt even if the view raises no change of its own.
		/// </summary>
		void _olapPanel_Updated(object sender, EventArgs e)
		{
			ItemsSource = DataSource.OlapEngine.OlapDefaultView;
			if (CollectionView != null)
				CollectionView.CollectionChanged += CollectionView_CollectionChanged;
			// Calls the handler directly to mark the grid dirty and request a new arrange pass.
			CollectionView_CollectionChanged(this,
				new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		/// <summary>
		/// Set by collection changes and cleared after UpdateGrid. Many notifications before one
		/// layout pass cost a single header rebuild.
		/// </summary>
		bool _dirty;
		void CollectionView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			_dirty = true;
			InvalidateArrange();
		}
		/// <summary>
		/// Rebuilds the headers before the base arrange, so cells are laid out with the current
		/// merges and captions.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			if (_dirty)
			{
				UpdateGrid();
				_dirty = false;
			}
			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// Moves the Updating and Updated handlers from the old panel to the new one; assigning a
		/// panel binds no data until it raises Updated.
		/// </summary>
		void OnDataSourceChanged(C1OlapPanel oldValue)
		{
			if (oldValue != null)
			{
				// Removal works with new delegate instances because delegates with the same target
				// and method compare equal.
				oldValue.Updating -= new EventHandler(_olapPanel_Updating);
				oldValue.Updated -= new EventHandler(_olapPanel_Updated);
			}
			if (this.DataSource != null)
			{
				this.DataSource.Updating += new EventHandler(_olapPanel_Updating);
				this.DataSource.Updated += new EventHandler(_olapPanel_Updated);
			}
		}
		/// <summary>
		/// Subtotal headers get their images in CreateCell, so toggling this only needs the cells
		/// to be recreated.
		/// </summary>
		void OnCollapsibleSubtotalsChanged(bool oldValue)
		{
			Invalidate();
		}
		void OnSubtotalBackgroundChanged(Brush oldValue)
		{
			Invalidate();
		}

		//--------------------------------------------------------------------------------------
		// updates the grid (after the olap engine has been updated)
		void UpdateGrid()
		{
			// The order matters: SetupHeaders creates the header rows and columns, UpdateHeaders
			// writes captions into them, and MergeHeaders groups cells by comparing those
			// captions.
			SetupHeaders();
			UpdateHeaders();
			MergeHeaders();
		}

		void SetupHeaders()
		{
			var olap = this.DataSource.OlapEngine;
			var ch = this.ColumnHeaders;
			var rh = this.RowHeaders;

			// clear stale headers
			ch.Rows.Clear();

			// prepare columns
			int cols = Math.Max(olap.ColumnFields.Count, 1);
			// Adds one header row per column field, at least one. An extra row holds value-field
			// captions only with more than one value field and at least one column field: 2 column
			// fields and 3 value fields give 3 rows, while no column fields give 1 row.
			for (int c = 0; c < cols; c++)
			{
				ch.Rows.Add(new Row()
				{
					AllowMerging = true
				});
			}

			// prepare values
			if (olap.ValueFields.Count > 1 && olap.ColumnFields.Count > 0)
			{
				ch.Rows.Add(new Row());
			}

			// prepare rows
			rh.Columns.Clear();
			// Adds one row-header column per row field, at least one, which keeps TopLeftCells
			// wide enough for the row-field loops in UpdateHeaders.
			int rows = Math.Max(olap.RowFields.Count, 1);
			for (int r = 0; r < rows; r++)
			{
				rh.Columns.Add(new Column()
				{
					AllowMerging = true
				});
			}

			// allow merging of headers
			this.AllowMerging = AllowMerging.AllHeaders;
			// Clears stale top-left captions; UpdateHeaders writes the current row-field captions
			// into the last top-left row.
			for (int r = 0; r < this.TopLeftCells.Rows.Count; r++)
			{
				for (int c = 0; c < this.TopLeftCells.Columns.Count; c++)
				{
					this.TopLeftCells[r, c] = null;
				}
			}
		}
		void UpdateHeaders()
		{
			var olap = DataSource.OlapEngine;
			var grid = olap.OlapTable;
			var totalRows = olap.GetTotalRows();
			var totalCols = olap.GetTotalColumns();

			// apply row field widths to the top-left cells
			for (int r = 0; r < olap.RowFields.Count; r++)
			{
				// A negative stored width means no width was set, so the grid's default column
				// size is used.
				double w = olap.RowFields[r].Width;
				if (w < 0)
				{
					w = this.Columns.DefaultSize;
				}
				this.TopLeftCells.Columns[r].Width = new GridLength(w);
			}

			// populate column headers
			for (int c = 0; c < grid.Columns.Count; c++)
			{
				// Total columns are checked before captions are written, so their styling can be
				// applied in the same pass.
				var isTotalColumn = totalCols.ContainsKey(grid.Columns[c]);
				var d = olap.GetOlapKey(grid.Columns[c]);
				// Columns without a key, such as the grand total, show the table's column name in
				// every header row.
				if (d == null)
				{
					// some column headers don't have any keys (grand total)
					for (int i = 0; i < ColumnHeaders.Rows.Count; i++)
					{
						ColumnHeaders[i, c] = grid.Columns[c].ColumnName;
					}
				}
				else
				{
					// get column/value fields
					var valueField = olap.GetOlapKey(grid.Columns[c]).ValueField;
					// Sets the column's width, format and header captions from its value field;
					// date and nullable-date fields get an empty format string.
					var col = Columns[c];

					// width
					int w = valueField.Width;
					if (w < 0)
					{
						w = (int)Columns.DefaultSize;
					}

					// set colum width
					col.Width = new GridLength(w);

					// set format
					col.Format = valueField.Type == typeof(DateTime) || valueField.Type == typeof(DateTime?) // these ones can be formatted already
						? string.Empty
						: valueField.Format;

					// populate header cells
					for (int i = 0; i < ColumnHeaders.Rows.Count; i++)
					{
						// GetKeyCaption picks the caption for this header row from the key's
						// values, its value-field caption, or a total label.
						ColumnHeaders[i, c] = GetKeyCaption(d, i);
					}

					// set header alignment
					col.HeaderHorizontalAlignment = HorizontalAlignment.Center;

					// subtotal/grand total style
					if (isTotalColumn)
					{
						// Total columns get a tinted brush from GetSubtotalBrush and bold text in
						// both the cells and the header.
						col.Background = GetSubtotalBrush(d);
						col.FontWeight = FontWeights.Bold;
						col.HeaderFontWeight = FontWeights.Bold;
					}
				}
			}

			// populate row headers
			for (int r = 0; r < grid.Rows.Count; r++)
			{
				var hdrRow = RowHeaders.Rows[r];
				var dr = hdrRow.DataItem as DataRowView;
				// Each header row is matched to its data row through the DataRowView, to find its
				// key and whether it is a total row.
				var isTotalRow = totalRows.ContainsKey(dr.GetRow());
				var key = olap.GetOlapKey(dr.GetRow());
				for (int c = 0; c < TopLeftCells.Columns.Count; c++)
				{
					RowHeaders[r, c] = GetKeyCaption(key, c);
				}

				// subtotal/grand total style
				if (isTotalRow)
				{
					hdrRow.Background = GetSubtotalBrush(key);
					hdrRow.FontWeight = FontWeights.Bold;
					hdrRow.HeaderFontWeight = FontWeights.Bold;
				}
			}

			// place data field captions in header row
			if (TopLeftCells.Rows.Count > 0)
			{
				// Row-field captions go in the bottom top-left row, directly above the row-header
				// columns they describe.
				int r = TopLeftCells.Rows.Count - 1;
				for (int c = 0; c < olap.RowFields.Count; c++)
				{
					TopLeftCells[r, c] = olap.RowFields[c].GetCaption();
				}
			}
		}
		/// <summary>
		/// Index i below the number of key values gives the formatted value. An index equal to the
		/// field count gives the value field's caption. Any other index gives "Subtotal" if the key
		/// has some values, or "Total" if it has none. For example, a key with one value, one field
		/// and a value field gives that value, then its caption, then "Subtotal".
		/// </summary>
		static string GetKeyCaption(C1OlapKey key, int index)
		{
			if (index < key.Values.Length)
			{
				return key.GetFormattedValue(index);
			}
			if (index == key.Fields.Count && key.ValueField != null)
			{
				return key.ValueField.GetCaption();
			}
			return key.Values.Length != 0 ? Resources.Resources.Subtotal : Resources.Resources.Total;
		}
		/// <summary>
		/// A solid brush is copied so the shared SubtotalBackground is not changed. Its opacity is
		/// 1/(values+1): 1.0 for the grand total, 0.5 for one key value and about 0.33 for two, so
		/// deeper subtotals are lighter. Other brush types are returned unchanged.
		/// </summary>
		Brush GetSubtotalBrush(C1OlapKey key)
		{
			var brush = SubtotalBackground as SolidColorBrush;
			if (brush != null)
			{
				brush = new SolidColorBrush(brush.Color);
				brush.Opacity = 1.0 / (key.Values.Length + 1);
				return brush;
			}
			return SubtotalBackground;
		}

		/// <summary>
		/// Rebuilds both merge dictionaries from the header captions, and GetMergedRange answers
		/// from these. Row headers merge down runs of equal captions, but total rows merge across
		/// the header columns. Column headers merge across, except total columns with a single
		/// value field, which merge down.
		/// </summary>
		void MergeHeaders()
		{
			var olap = DataSource.OlapEngine;
			var totalRows = olap.GetTotalRows();
			var totalCols = olap.GetTotalColumns();

			// merge row headers
			_mrgRowHeaders.Clear();
			// The row loop jumps to the end of each merged range, so every cell belongs to at most
			// one stored range in its column.
			var rh = this.RowHeaders;
			for (int c = 0; c < rh.Columns.Count; c++)
			{
				for (int r = 0; r < rh.Rows.Count; r++)
				{
					var dr = this.Rows[r].DataItem as DataRowView;
					var isTotalRow = totalRows.ContainsKey(dr.GetRow());
					// Total rows carry the group value followed by repeated "Subtotal" or "Total"
					// captions, so merging across joins those repeated labels into one cell.
					var rg = isTotalRow ? GetHorizontalRange(rh, r, c) : GetVerticalRange(rh, r, c);
					if (!rg.IsSingleCell)
					{
						_mrgRowHeaders.Add(rg, true);
						r = rg.Row2;
					}
				}
			}

			// merge column headers
			_mrgColumnHeaders.Clear();
			// The row-header merges above are already stored when this returns early for an empty
			// table.
			if (olap.OlapTable.Columns.Count == 0)
			{
				return;
			}
			var ch = this.ColumnHeaders;
			for (int r = 0; r < ch.Rows.Count; r++)
			{
				for (int c = 0; c < ch.Columns.Count; c++)
				{
					var dc = olap.OlapTable.Columns[c];
					var isTotalCol = totalCols.ContainsKey(dc);
					// With a single value field, a total column has no separate value-caption row
					// to spread across, so its repeated captions merge downward.
					var rg = isTotalCol && olap.ValueFields.Count == 1
						? GetVerticalRange(ch, r, c)
						: GetHorizontalRange(ch, r, c);
					if (rg.IsSingleCell)
					{
						if (isTotalCol && olap.ValueFields.Count > 1)
						{
							rg = GetHorizontalRange(ch, r, c);
						}
					}
					if (!rg.IsSingleCell)
					{
						_mrgColumnHeaders.Add(rg, true);
						c = rg.Column2;
					}
				}
			}
		}

		/// <summary>
		/// Extends the range down while each cell equals the first by object.Equals; two nulls
		/// count as equal, so runs of empty cells merge too.
		/// </summary>
		static CellRange GetVerticalRange(GridPanel p, int r, int c)
		{
			CellRange rg = new CellRange(r, c);
			var diItem = p[r, c];
			for (int i = r + 1; i < p.Rows.Count; i++)
			{
				if (!object.Equals(diItem, p[i, c]))
				{
					break;
				}
				rg.Row2 = i;
			}
			return rg;
		}
		/// <summary>
		/// The same scan as GetVerticalRange, extending to the right along row r.
		/// </summary>
		static CellRange GetHorizontalRange(GridPanel p, int r, int c)
		{
			CellRange rg = new CellRange(r, c);
			var diItem = p[r, c];
			for (int i = c + 1; i < p.Columns.Count; i++)
			{
				if (!object.Equals(diItem, p[r, i]))
				{
					break;
				}
				rg.Column2 = i;
			}
			return rg;
		}

		/// <summary>
		/// Copies the columns, sorts the copy with the comparer and re-adds them in the new order.
		/// List.Sort is not stable, so columns the comparer ranks equal may change order.
		/// </summary>
		public void SortColumns(IComparer<Column> compare)
		{
			List<Column> list = new List<Column>();
			for (int i = 0; i < this.Columns.Count; i++)
			{
				list.Add(this.Columns[i]);
			}
			list.Sort(compare);
			this.Columns.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				this.Columns.Add(list[i]);
			}
		}
		/// <summary>
		/// Reorders rows the same way SortColumns reorders columns, with the same unstable sort for
		/// ties.
		/// </summary>
		public void SortRows(IComparer<Row> compare)
		{
			List<Row> list = new List<Row>();
			for (int i = 0; i < this.Rows.Count; i++)
			{
				list.Add(this.Rows[i]);
			}
			list.Sort(compare);
			this.Rows.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				this.Rows.Add(list[i]);
			}
		}

		//--------------------------------------------------------------------------------------
		// this supports collapse/expand rows

		internal bool RangeHasCollapsedRows(CellRange rg)
		{
			for (int r = rg.Row; r <= rg.Row2; r++)
			{
				if (!Rows[r].Visible)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Holding Control applies the action to every merged block in the range's header column.
		/// The loop starts at row 0 and steps past each block's bottom row until GetMergedRows
		/// returns Empty after the last row.
		/// </summary>
		void CollapseExpandRows(CellRange range, bool expand)
		{
			// allow users to collapse/expand everything when pressing control
			if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
			{
				range = GetMergedRows(0, range.Column);
				for (; range.IsValid; range = GetMergedRows(range.BottomRow + 1, range.Column))
				{
					CollapseExpandRowsInternal(range, expand);
				}
			}
			else
			{
				CollapseExpandRowsInternal(range, expand);
			}
		}
		/// <summary>
		/// Toggles every row of the block except the last, which stays visible. A single-row range
		/// changes nothing.
		/// </summary>
		void CollapseExpandRowsInternal(CellRange range, bool expand)
		{
			// collapse or expand
			if (range.TopRow < range.BottomRow)
			{
				// For a block spanning rows 3 to 6, rows 3, 4 and 5 are shown or hidden and row 6
				// stays.
				for (int r = range.TopRow; r < range.BottomRow; r++)
				{
					Rows[r].Visible = expand;
				}

				// if showing, collapse and expand child rows
				if (expand && range.LeftColumn < this.RowHeaders.Columns.Count - 1)
				{
					// When expanding, each merged block in the next header column inside this
					// range is expanded as well, so nested blocks hidden earlier reappear. The
					// loop step reads range, which now holds the child block just handled.
					int endRow = range.BottomRow;
					var col = range.LeftColumn + 1;
					for (int r = range.TopRow; r <= endRow; r = range.BottomRow + 1)
					{
						range = GetMergedRows(r, col);
						CollapseExpandRowsInternal(range, expand);
					}
				}
			}
		}
		/// <summary>
		/// Returns Empty for a row past the end; otherwise it grows the range up and down while
		/// row-header captions in this column match. The result comes from the captions, not from
		/// the stored merge dictionary.
		/// </summary>
		CellRange GetMergedRows(int row, int col)
		{
			if (row >= this.Rows.Count)
			{
				return CellRange.Empty;
			}
			var r = new CellRange(row, col);
			var item = this.RowHeaders[row, col];
			for (int r2 = row - 1; r2 >= 0; r2--)
			{
				var tmp = this.RowHeaders[r2, col];
				if (!object.Equals(item, tmp))
				{
					break;
				}
				r.Row = r2;
			}
			for (int r2 = row + 1; r2 < this.Rows.Count; r2++)
			{
				var tmp = this.RowHeaders[r2, col];
				if (!object.Equals(item, tmp))
				{
					break;
				}
				r.Row2 = r2;
			}
			return r;
		}

		//--------------------------------------------------------------------------------------
		// this supports collapse/expand columns
		internal bool RangeHasCollapsedCols(CellRange rg)
		{
			for (int c = rg.Column; c <= rg.Column2; c++)
			{
				if (!Columns[c].Visible)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// With Control pressed, every merged block along the range's header row is toggled,
		/// starting at column 0 and stepping right past each block.
		/// </summary>
		void CollapseExpandCols(CellRange range, bool expand)
		{
			// allow users to collapse/expand everything when pressing control
			if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
			{
				range = GetMergedCols(range.Row, 0);
				for (; range.IsValid; range = GetMergedCols(range.Row, range.RightColumn + 1))
				{
					CollapseExpandColsInternal(range, expand);
				}
			}
			else
			{
				CollapseExpandColsInternal(range, expand);
			}
		}
		/// <summary>
		/// Toggles the block's columns except the last ValueFields.Count, so one set of value
		/// columns stays visible. A single-column range changes nothing.
		/// </summary>
		void CollapseExpandColsInternal(CellRange range, bool expand)
		{
			// collapse or expand
			if (range.LeftColumn < range.RightColumn)
			{
				var olap = this.DataSource.OlapEngine;
				// For a block spanning columns 0 to 8 with 3 value fields, columns 0 to 5 are
				// toggled and 6 to 8 stay visible.
				for (int c = range.LeftColumn, c2 = range.RightColumn - olap.ValueFields.Count; c <= c2; c++)
				{
					Columns[c].Visible = expand;
				}

				// if showing, collapse and expand child columns
				if (expand && range.TopRow < this.ColumnHeaders.Rows.Count - 1)
				{
					// When expanding, nested blocks in the next header row are expanded too; as
					// with rows, the loop steps past the child range just processed.
					int endcol = range.RightColumn;
					int row = range.TopRow + 1;
					for (int col = range.LeftColumn; col <= endcol; col = range.RightColumn + 1)
					{
						range = GetMergedCols(row, col);
						CollapseExpandColsInternal(range, expand);
					}
				}
			}
		}
		/// <summary>
		/// The column counterpart of GetMergedRows: it returns Empty past the last column,
		/// otherwise it grows left and right along the header row while captions match.
		/// </summary>
		CellRange GetMergedCols(int row, int col)
		{
			if (col >= this.Columns.Count)
			{
				return CellRange.Empty;
			}
			CellRange r = new CellRange(row, col);
			var item = this.ColumnHeaders[r.Row, r.Column];
			for (int c2 = col - 1; c2 >= 0; c2--)
			{
				var tmp = this.ColumnHeaders[row, c2];
				if (!object.Equals(item, tmp))
				{
					break;
				}
				r.Column = c2;
			}
			for (int c2 = col + 1; c2 < this.Columns.Count; c2++)
			{
				var tmp = this.ColumnHeaders[row, c2];
				if (!object.Equals(item, tmp))
				{
					break;
				}
				r.Column2 = c2;
			}
			return r;
		}

		//--------------------------------------------------------------------------------------
		// IMergeManager implementation
		Dictionary<CellRange, bool> _mrgRowHeaders = new Dictionary<CellRange, bool>();
		/// <summary>
		/// Both dictionaries are used as sets of merged header ranges; every value is true and only
		/// the keys are read.
		/// </summary>
		Dictionary<CellRange, bool> _mrgColumnHeaders = new Dictionary<CellRange, bool>();
		/// <summary>
		/// Returns the first stored range that contains the requested cell. Data cells, top-left
		/// cells and header cells with no stored range come back unchanged.
		/// </summary>
		public CellRange GetMergedRange(BrateTra grid, CellType cellType, CellRange range)
		{
			Dictionary<CellRange, bool> merges = null;
			switch (cellType)
			{
				case CellType.RowHeader:
					merges = _mrgRowHeaders;
					break;
				case CellType.ColumnHeader:
					merges = _mrgColumnHeaders;
					break;
			}
			if (merges != null)
			{
				// Scans every stored range for each request, so the cost grows with the number of
				// merged headers.
				foreach (var rg in merges.Keys)
				{
					if (rg.Contains(range))
					{
						return rg;
					}
				}
			}
			return range;
		}

		#endregion
	}
}
