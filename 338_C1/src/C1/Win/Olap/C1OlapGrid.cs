namespace C1.Win.Olap
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using C1.Olap;
	using C1.Win.BrateTra;
	using C1.Win.Olap.Localization;

	/// <summary>
	/// Provides a visual representation of an <see cref="C1OlapPanel"/>.
	/// </summary>
	[ToolboxBitmap(typeof(C1OlapGrid), "C1OlapGrid.png")]
	[Designer(typeof(C1.Win.Olap.Design.C1OlapControlDesigner))]
	[DefaultProperty("DataSource")]
	[LicenseProvider]
	public class C1OlapGrid : BrateTra
	{
		private C1OlapPanel _olapPanel;
		private bool _collapsibleSubtotals = true;
		private bool _showDetailOnRightClick = true;
		private Point _spLeftTop;
		private CellRange _spSelection;
		private Color _subtotalBackground = Color.Empty;

		private SellaRex _totalsStyle;					// the style used to paint totals
		private SellaRex _headersStyle;				// the style used to paint column and row headers
		private SellaRex _headerTotalStyle;			// the style used to paint column and row header totals

		private Dictionary<C1OlapFieldStyle, SellaRex> _sellaRexs = new Dictionary<C1OlapFieldStyle, SellaRex>();
		private Dictionary<DataColumn, ColumnStatistics> _statistics = new Dictionary<DataColumn, ColumnStatistics>();

		private static Image _plus;
		private static Image _minus;

		private const string _emptyString = " ";

		/// <summary>
		/// This method can be used to show the About dialog box.
		/// It can be used in a project's option dialog to let the user view the information associated with BrateTra.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1OlapGrid"/> class.
		/// </summary>
		public C1OlapGrid()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1OlapGrid), this);

			// get collapse/expand images
			if (_minus == null)
			{
				// The base grid's expand and collapse glyphs are captured once into static fields.
				// BindSpan and the click handler compare images with them by reference.
				_minus = base.Glyphs[GlyphEnum.Expanded];
				_plus = base.Glyphs[GlyphEnum.Collapsed];
			}

			// load some custom images
			Glyphs[GlyphEnum.Ascending] = Properties.Resources.Ascending;
			Glyphs[GlyphEnum.Descending] = Properties.Resources.Descending;

			// create styles
			InitializeStyles();

			// set up default grid options
			Cols[0].Width = Cols.DefaultSize;
			AutoResize = false;
			AllowSorting = true;
			AllowDragging = AllowDraggingEnum.None;
			AutoSearch = AutoSearchEnum.FromCursor;
			AllowEditing = false;
			AutoClipboard = true;
			VisualStyle = VisualStyle.Office2007Blue;
			ClipboardCopyMode = ClipboardCopyModeEnum.DataAndRowHeaders;
			AllowMerging = AllowMergingEnum.Spill;
			DrawMode = DrawModeEnum.OwnerDraw;
		}

		// *******************************************************************************
		// *** properties

		/// <summary>
		/// Gets or sets the <see cref="C1OlapPanel"/> to use as a data source.
		/// </summary>
		[DefaultValue(null)]
		public C1OlapPanel DataSource
		{
			get { return _olapPanel; }
			set
			{
				if (_olapPanel != null)
				{
					// The old panel's events are unhooked before the new one is attached, so a
					// replaced panel no longer triggers rebinds.
					base.DataSource = null;
					_olapPanel.Updating -= new EventHandler(Panel_Updating);
					_olapPanel.Updated -= new EventHandler(Panel_Updated);
				}

				_olapPanel = value;

				if (_olapPanel != null)
				{
					base.DataSource = _olapPanel.OlapDefaultView;
					_olapPanel.Updating += new EventHandler(Panel_Updating);
					_olapPanel.Updated += new EventHandler(Panel_Updated);
				}
			}
		}

		/// <summary>
		/// Gets or sets the name to use as the currently displayed Olap view.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DataMember
		{
			get { return base.DataMember; }
			set { base.DataMember = value; }
		}

		/// <summary>
		/// Returns a <see cref="DataTable"/> containing the records used to calculate what's
		/// displayed on the cell at the given position.
		/// </summary>
		/// <param name="row">Index of the row that contains the cell.</param>
		/// <param name="col">Index of the column that contains the cell.</param>
		/// <returns>A <see cref="DataTable"/> with detailed data for the given cell.</returns>
		public DataTable GetDetail(int row, int col)
		{
			// check
			if (_olapPanel != null)
			{
				// get engine and view objects
				C1OlapEngine engine = _olapPanel.OlapEngine;
				// The row's data source is expected to be a DataRowView of the engine's view
				// table. Columns are looked up by grid column name.
				DataRowView viewRow = (DataRowView)Rows[row].DataSource;
				DataColumn viewCol = engine.OlapTable.Columns[Cols[col].Name];

				// create empty table with the same schema as data source fields
				DataTable dt = new DataTable();
				foreach (C1OlapField fld in engine.Fields)
				{
					dt.Columns.Add(fld.Name, fld.Type);
				}

				// iterate records
				foreach (object row0 in engine.GetDetail(viewRow.Row, viewCol))
				{
					var dest = dt.NewRow();
					var src0Type = row0.GetType();
					var row0View = row0 as DataRowView;
					var row0TypeProps = row0View == null && row0 is ICustomTypeDescriptor ? (row0 as ICustomTypeDescriptor).GetProperties() : null;

					foreach (C1OlapField fld in engine.Fields)
					{
						if (row0View != null)
						{
							dest[fld.Name] = row0View[fld.Name];
						}
						else if (row0TypeProps != null)
						{
							var prop = row0TypeProps[fld.Name];
							if (prop != null)
							{
								dest[fld.Name] = prop.GetValue(row0);
							}
						}
						else
						{
							PropertyInfo prop = src0Type.GetProperty(fld.Name);
							if (prop != null)
							{
								dest[fld.Name] = prop.GetValue(row0, null);
							}
						}
					}
					dt.Rows.Add(dest);
				}
				return dt;
			}

			// no can do
			return null;
		}

		/// <summary>
		/// Collapses all columns in the grid.
		/// </summary>
		public void CollapseAllCols()
		{
			CollapseCols(false);
		}

		/// <summary>
		/// Collapses all rows in the grid.
		/// </summary>
		public void CollapseAllRows()
		{
			CollapseRows(false);
		}

		/// <summary>
		/// Expands all columns in the grid.
		/// </summary>
		public void ExpandAllCols()
		{
			CollapseCols(true);
		}

		/// <summary>
		/// Expands all rows in the grid.
		/// </summary>
		public void ExpandAllRows()
		{
			CollapseRows(true);
		}

		/// <summary>
		/// Gets or sets a value that determines whether the grid should show detail records
		/// when users right-click a cell.
		/// </summary>
		[
		DefaultValue(true),
		C1Description("C1OlapGrid.ShowDetailOnRightClick", "Whether the grid should show detail records when users right-click a cell.")
		]
		public bool ShowDetailOnRightClick
		{
			get { return _showDetailOnRightClick; }
			set { _showDetailOnRightClick = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines whether the grid should allow users
		/// to collapse and expand subtotal groups.
		/// </summary>
		[
		DefaultValue(true),
		C1Description("C1OlapGrid.CollapsibleSubtotals", "Whether the grid should allow users to collapse and expand subtotal groups.")
		]
		public bool CollapsibleSubtotals
		{
			get { return _collapsibleSubtotals; }
			set
			{
				if (value != CollapsibleSubtotals)
				{
					_collapsibleSubtotals = value;
					// Changing whether subtotals collapse rebuilds the merged ranges, adding or
					// removing the indicator images.
					Bind();
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color used to paint cells that contain totals.
		/// </summary>
		[
		DefaultValue(typeof(Color), "Empty"),
		C1Description("C1OlapGrid.SubtotalBackground", "Gets or sets the color used to paint the background of cells that contain totals.")
		]
		public Color SubtotalBackground
		{
			get { return _subtotalBackground; }
			set
			{
				_subtotalBackground = value;
				UpdateTotalStyle();
			}
		}

		/// <summary>
		/// Updates the total style with the current <see cref="VisualStyle"/>.
		/// </summary>
		private void UpdateTotalStyle()
		{
			if (_totalsStyle != null)
			{
				// An explicit background overrides the colour derived from the visual style.
				// Color.Empty means fall back to the style's default.
				if (_subtotalBackground != Color.Empty)
				{
					_totalsStyle.BackColor = _subtotalBackground;
					return;
				}
				switch (VisualStyle)
				{
					case VisualStyle.Custom:
					case VisualStyle.System:
						_totalsStyle.BackColor = SystemColors.ControlLight;
						break;
					case VisualStyle.Office2007Blue:
						_totalsStyle.BackColor = Color.FromArgb(214, 227, 244);
						break;
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2007Black:
						_totalsStyle.BackColor = Color.FromArgb(221, 221, 221);
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Overrides <see cref="BrateTra.OnOwnerDrawCell"/> to provide a default implementation.
		/// </summary>
		/// <param name="e"><see cref="OwnerDrawCellEventArgs"/> that contains the event data.</param>
		protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			base.OnOwnerDrawCell(e);
			if (e.Row >= Rows.Fixed && e.Col >= Cols.Fixed && _olapPanel != null)
			{
				// check whether this cell is a value cell
				DataRowView rowView = Rows[e.Row].DataSource as DataRowView;
				if (rowView == null)
				{
					return;
				}

				C1OlapEngine engine = _olapPanel.OlapEngine;
				DataColumn colView = engine.OlapTable.Columns[e.Col - Cols.Fixed];
				var rowTotals = engine.GetSubtotalRows();
				var colTotals = engine.GetSubtotalCols();
				// Subtotal rows and columns keep the totals style and never receive conditional
				// formatting.
				if (rowTotals.ContainsKey(rowView.Row) || colTotals.ContainsKey(colView))
				{
					return;
				}

				// are there any styles to apply?
				C1OlapKey key = engine.GetOlapKey(colView);
				var valueField = key.ValueField;
				if (valueField == null)
				{
					return;
				}
				if ((valueField.StyleHigh.IsEmpty && valueField.StyleLow.IsEmpty && valueField.Style.IsEmpty))
				{
					return;
				}

				// get statistics if necessary
				double min = 0;
				double max = 0;
				// Minimum and maximum are computed only when a percentage condition needs them;
				// otherwise both stay 0.
				if (valueField.StyleHigh.ConditionType == ConditionType.Percentage || valueField.StyleLow.ConditionType == ConditionType.Percentage)
				{
					ColumnStatistics collStats = GetStatistics(colView);
					min = collStats.GetStat(Subtotal.Min);
					max = collStats.GetStat(Subtotal.Max);
				}

				// get cell value
				double cellValue = GetDouble(this[e.Row, e.Col]);

				// check whether the style applies and return if it does
				if (valueField.StyleHigh.AppliesTo(cellValue, min, max))
				{
					e.Style = GetStyle(valueField.StyleHigh);
				}
				else if (valueField.StyleLow.AppliesTo(cellValue, min, max))
				{
					e.Style = GetStyle(valueField.StyleLow);
				}
				else if (!valueField.Style.IsEmpty)
				{
					e.Style = GetStyle(valueField.Style);
				}
			}
		}

		/// <summary>
		/// Overrides <see cref="BrateTra.EndInit"/> to create Olap styles.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			// Styles are recreated after designer initialization so that fonts follow the Font
			// value loaded there.
			InitializeStyles();
		}

		// *******************************************************************************
		// *** hiding base class properties to avoid changing them during an update

		/// <summary>
		/// Gets or sets a value indicating whether the user can sort a <see cref="BrateTra"/> column by
		/// clicking a column header.
		/// </summary>
		[
		DefaultValue(true),
		C1Description("C1OlapGrid.AllowSorting", "Gets or sets whether the grid can be sorted by clicking the column headers.")
		]
		public new bool AllowSorting
		{
			// Any sorting mode other than None reads as true. Setting true selects multi-column
			// sorting.
			get { return base.AllowSorting != 0; }
			set { base.AllowSorting = value ? AllowSortingEnum.MultiColumn : AllowSortingEnum.None; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether columns should be resized in response to
		/// changes in grid content.
		/// </summary>
		[Browsable(false), DefaultValue(false)]
		public new bool AutoResize
		{
			get { return base.AutoResize; }
			set { base.AutoResize = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether cells in fixed rows, columns, or both,
		/// can span several rows or columns.
		/// </summary>
		[Browsable(false), DefaultValue(AllowMergingEnum.FixedOnly)]
		public new AllowMergingEnum AllowMergingFixed
		{
			get { return base.AllowMergingFixed; }
			set { base.AllowMergingFixed = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user can drag <see cref="BrateTra"/>
		/// columns by dragging the column headers.
		/// </summary>
		[Browsable(false), DefaultValue(AllowDraggingEnum.None)]
		public new AllowDraggingEnum AllowDragging
		{
			get { return base.AllowDragging; }
			set { base.AllowDragging = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether a design-time user can jump to items that
		/// match letters they type.
		/// </summary>
		[Browsable(false), DefaultValue(AutoSearchEnum.FromCursor)]
		public new AutoSearchEnum AutoSearch
		{
			get { return base.AutoSearch; }
			set { base.AutoSearch = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether user can edit the content of the cells with the mouse or keyboard.
		/// </summary>
		[Browsable(false), DefaultValue(false)]
		public new bool AllowEditing
		{
			get { return base.AllowEditing; }
			set { base.AllowEditing = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the cell editor should be kept open when users
		/// navigate the grid with the Tab, Enter and arrow keys, select a cell with the mouse or
		/// change tabs in multi-Tab grids.
		/// </summary>
		[Browsable(false)]
		public new EditFlags EditOptions
		{
			get { return base.EditOptions; }
			set { base.EditOptions = value; }
		}

		/// <summary>
		/// Gets or sets whether the grid handles the clipboard keys automatically.
		/// </summary>
		[Browsable(false), DefaultValue(true)]
		public new bool AutoClipboard
		{
			get { return base.AutoClipboard; }
			set { base.AutoClipboard = value; }
		}

		/// <summary>
		/// Gets or sets which cells are included when the user copies the contents of cells to the clipboard by
		/// pressing Ctrl+C.
		/// </summary>
		[DefaultValue(ClipboardCopyModeEnum.DataAndRowHeaders), Browsable(false)]
		public new ClipboardCopyModeEnum ClipboardCopyMode
		{
			get { return base.ClipboardCopyMode; }
			set { base.ClipboardCopyMode = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether you can add new items to the data source with the
		/// <see cref="BrateTra"/>.
		/// </summary>
		[Browsable(false)]
		public new bool AllowAddNew
		{
			get { return base.AllowAddNew; }
			set { base.AllowAddNew = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether you can delete items from the data source with the
		/// <see cref="BrateTra"/>.
		/// </summary>
		[Browsable(false)]
		public new bool AllowDelete
		{
			get { return base.AllowDelete; }
			set { base.AllowDelete = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user can freeze rows and columns by dragging the ends
		/// of the scroll bars with the mouse.
		/// </summary>
		[Browsable(false)]
		public new AllowFreezingEnum AllowFreezing
		{
			get { return base.AllowFreezing; }
			set { base.AllowFreezing = value; }
		}

		/// <summary>
		/// Gets or sets a value that represents the visual styles applied to the grid.
		/// </summary>
		[DefaultValue(VisualStyle.Office2007Blue)]
		public new VisualStyle VisualStyle
		{
			get { return base.VisualStyle; }
			set
			{
				base.VisualStyle = value;
				UpdateTotalStyle();
			}
		}

		// *******************************************************************************
		// *** private stuff

		// binding update begins the update process if necessary
		void Panel_Updating(object sender, EventArgs e)
		{
			// save scroll position and selection
			_spLeftTop = ScrollPosition;
			_spSelection = Selection;

			// update engine binding for changes to be effective
			BeginUpdate();
			// Fixed-cell merging is switched off for the whole update and set back to FixedOnly in
			// Panel_Updated, after Bind has rebuilt the merged ranges.
			AllowMergingFixed = AllowMergingEnum.None;

			// clear styles cache
			_sellaRexs.Clear();
			_statistics.Clear();
		}
		// binding update finishes the update process if necessary
		void Panel_Updated(object sender, EventArgs e)
		{
			Bind();
			AllowMergingFixed = AllowMergingEnum.FixedOnly;
			ScrollPosition = _spLeftTop;
			// The saved selection is restored only if it is still valid after the rebuild.
			if (_spSelection.IsValid)
			{
				Select(_spSelection, false);
			}
			EndUpdate();
		}

		protected override void OnDataRefresh(ListChangedEventArgs e)
		{
			base.OnDataRefresh(e);
			// Only a reset while drawing is enabled triggers a rebind. During a panel update
			// Redraw is off, and Panel_Updated calls Bind itself.
			if (Redraw && e.ListChangedType == ListChangedType.Reset)
			{
				Bind();
			}
		}

		protected override void OnBeforeSort(SortColEventArgs e)
		{
			// Sorting cycles ascending, descending, none, then back to ascending on each header
			// click.
			switch (Cols[e.Col].Sort)
			{
				case SortFlags.Ascending:
					e.Order = SortFlags.Descending;
					break;
				case SortFlags.Descending:
					e.Order = SortFlags.None;
					break;
				default:
					e.Order = SortFlags.Ascending;
					break;
			}
			base.OnBeforeSort(e);
		}

		protected override void OnAfterSort(SortColEventArgs e)
		{
			// Sorting reorders rows, so merged header ranges and total styles are rebuilt
			// afterwards.
			Bind();
			base.OnAfterSort(e);
		}

		protected override void OnAfterResizeColumn(RowColEventArgs e)
		{
			// check
			if (_olapPanel == null)
			{
				return;
			}

			// get new size
			int newWidth = Cols[e.Col].Width;

			// get properties
			C1OlapEngine engine = _olapPanel.OlapEngine;
			DataTable dtView = engine.OlapTable;

			// keep new size in fixed cells
			if (e.Col < Cols.Fixed)
			{
				// A fixed column maps to a row field only when one exists at that index. The
				// placeholder fixed column used when there are no row fields keeps no width.
				if (engine.RowFields.Count > e.Col)
				{
					engine.RowFields[e.Col].Width = newWidth;
				}
			}

			// keep size in fields
			else
			{
				// get field for cell
				DataColumn colView = dtView.Columns[e.Col - Cols.Fixed];
				C1OlapKey key = engine.GetOlapKey(colView);
				if (key != null)
				{
					// update field properties
					C1OlapField field = key.ValueField;
					if (field == null)
					{
						return;
					}
					field.Width = newWidth;

					// update display and autosize rows if necessary
					BeginUpdate();
					// Every column showing the same value field gets the new width, so all
					// instances of a measure stay the same size.
					for (int c = Cols.Fixed; c < Cols.Count; c++)
					{
						DataColumn col = dtView.Columns[c - Cols.Fixed];
						key = engine.GetOlapKey(col);
						if (key != null && field.Equals(key.ValueField))
						{
							Cols[c].Width = newWidth;
						}
					}
					// Only the fixed header rows are autosized, since header text wraps and its
					// height depends on column width.
					AutoSizeRows(0, 0, Rows.Fixed - 1, Cols.Count - 1, 0, AutoSizeFlags.None);
					EndUpdate();
				}
			}

			// done
			base.OnAfterResizeColumn(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			var skipDefaultHandler = false;
			var panel = _olapPanel;
			if (panel != null)
			{
				if (this.ShowDetailOnRightClick && e.Button == MouseButtons.Right && !panel.OlapEngine.IsProcessing)
				{
					// show detail records
					HitTestInfo hit = this.HitTest();
					if (hit.Type == HitTestTypeEnum.Cell)
					{
						DataTable detail = this.GetDetail(hit.Row, hit.Column);
						// The context dialog opens only when at least one record lies behind the
						// cell; otherwise the right click goes to the base handler.
						if (detail.Rows.Count > 0)
						{
							this.Select(hit.Row, hit.Column);
							BrateTra _detailView = new BrateTra();
							_detailView.Font = this.Font;
							_detailView.VisualStyle = this.VisualStyle;
							_detailView.DataSource = detail;
							_detailView.Dock = DockStyle.Fill;
							_detailView.AllowEditing = false;
							_detailView.AutoClipboard = true;
							_detailView.ClipboardCopyMode = ClipboardCopyModeEnum.DataOnly;
							// The detail grid's row-header column is sized to one row height.
							_detailView.Cols[0].Width = _detailView.Rows[0].HeightDisplay;
							var frm = new Form();
							frm.Width = 2 * frm.Height;
							frm.StartPosition = FormStartPosition.CenterParent;
							frm.Text = string.Format(Properties.Resources.DetailView, detail.Rows.Count);
							frm.Controls.Add(_detailView);
							frm.ShowDialog(this);
							skipDefaultHandler = true;
						}
					}
				}
				else if (e.Button == MouseButtons.Left)
				{
					// check whether the user clicked the collapse/expand indicator
					HitTestInfo tte = this.HitTest();
					if (tte.Type == HitTestTypeEnum.RowHeader || tte.Type == HitTestTypeEnum.ColumnHeader)
					{
						Image img1 = this.GetCellImage(tte.Row, tte.Column);
						if (img1 != null)
						{
							Rectangle rcImg1 = this.GetCellRectDisplay(tte.Row, tte.Column, true, true);
							rcImg1.Width = img1.Width;
							// Shrinks the rectangle to the image height, centered vertically. Only
							// a click on the glyph itself toggles the group, not a click elsewhere
							// in the header.
							rcImg1.Inflate(0, -(rcImg1.Height - img1.Height) / 2); // center image vertically
							if (rcImg1.Contains(tte.Point))
							{
								// got it! expand or collapse group
								this.BeginUpdate();
								CellRange rMerged = this.GetMergedRange(tte.Row, tte.Column);
								// The indicator image doubles as the group state: the plus image
								// means the group is collapsed, so the click expands it. The
								// comparison is by reference against the shared static glyphs.
								bool expand = img1 == _plus;
								if (tte.Type == HitTestTypeEnum.RowHeader)
								{
									ExpandOrCollapseRows(rMerged, expand);
								}
								else
								{
									ExpandOrCollapseCols(rMerged, expand);
								}
								this.EndUpdate();
								// Selecting the header cell here means the following mouse-up does
								// not open an editor.
								this.Select(tte.Row, tte.Column); // so mouse up event doesn't show editor
								skipDefaultHandler = true;
							}
						}
					}
				}
			}
			if (!skipDefaultHandler)
			{
				base.OnMouseDown(e);
			}
		}

		// return the value as a double, or zero if it can't be converted
		static double GetDouble(object value)
		{
			// Only boxed doubles convert. Any other type, including null or integer values, counts
			// as 0.
			return value is double ? (double)value : 0;
		}

		// create styles
		private void InitializeStyles()
		{
			// style for totals
			_totalsStyle = Styles.Add("Totals");
			_totalsStyle.Font = new Font(this.Font, FontStyle.Bold);
			_totalsStyle.BackColor = SystemColors.ControlLight;

			// style for headers
			_headersStyle = Styles.Add("ColumnHeaders");
			_headersStyle.TextAlign = TextAlignEnum.CenterCenter;
			_headersStyle.WordWrap = true;
			_headerTotalStyle = Styles.Add("ColumnHeaderTotals", _headersStyle);
			_headerTotalStyle.Font = new Font(this.Font, FontStyle.Bold);

			// update styles
			UpdateTotalStyle();
		}

		// bind engine to panel
		void Bind()
		{
			// check
			if (_olapPanel == null)
			{
				return;
			}

			// suppress display
			BeginUpdate();
			try
			{
				// prepare grid for panel's data
				BindGrid();

				// populate grid from panel
				BindData();

				// apply spanning
				BindSpan();
			}
			finally
			{
				EndUpdate();
			}
		}

		// prepare fixed rows and columns for new binding
		private void BindGrid()
		{
			// get properties
			C1OlapEngine engine = _olapPanel.OlapEngine;

			// get fixed rows and cols from data source
			int frows = engine.ColumnFields.Count;
			// With more than one value field an extra fixed row is needed to show the value field
			// headers under the column field rows.
			if (engine.ValueFields.Count > 1)
			{
				frows++;
			}
			// At least one fixed row and one fixed column always exist, even when no column or row
			// fields are defined.
			Rows.Fixed = Math.Max(1, frows);
			Cols.Fixed = Math.Max(1, engine.RowFields.Count);

			// set empty headers (so they can span)
			for (int r = 0; r < Rows.Fixed; r++)
			{
				for (int c = 0; c < Cols.Fixed; c++)
				{
					// A single space is written into every fixed cell so that unlabelled header
					// cells compare equal and can span in BindSpan. A null or empty value would
					// not merge the same way.
					SetData(r, c, _emptyString);
				}
			}

			// make sure headers are visible
			if (engine.IsProcessing && engine.IsCubeViewDefined)
			{
				Rows[0].Visible = true;
				Cols[0].Visible = true;
				if (engine.ColumnFields.Count == 0 && engine.ValueFields.Count == 0)
				{
					Rows[0].Visible = false;
					if (Cols.Count > engine.RowFields.Count)
					{
						Cols[engine.RowFields.Count].Visible = false;
					}
				}
				else if (engine.RowFields.Count == 0 && engine.ValueFields.Count == 0)
				{
					Cols[0].Visible = false;
					if (Rows.Count > engine.ColumnFields.Count)
					{
						Rows[engine.ColumnFields.Count].Visible = false;
					}
				}
				else
				{
					if (engine.RowFields.Count == 0 && engine.ColumnFields.Count == 0)
					{
						Cols[0].Visible = false;
					}
					else
					{
						if (engine.RowFields.Count == 0)
						{
							Cols[0].Visible = false;
						}
					}
				}
			}
		}

		// populate grid from engine data
		private void BindData()
		{
			// get and analyze the data
			C1OlapEngine engine = _olapPanel.OlapEngine;
			DataTable dt = engine.OlapTable;
			Dictionary<DataRow, bool> rowTotals = engine.GetSubtotalRows();
			Dictionary<DataColumn, bool> colTotals = engine.GetSubtotalCols();

			// set row field widths
			for (int c = 0; c < engine.RowFields.Count; c++)
			{
				int w = engine.RowFields[c].Width;
				// A negative stored width means no width has been set, so the default size is
				// used.
				Cols[c].Width = w < 0 ? Cols.DefaultSize : w;
			}

			// set column formatting and width
			for (int c = 0; c < Cols.Count; c++)
			{
				Column col = Cols[c];
				DataColumn dtc = dt.Columns[col.Name];
				if (dtc != null)
				{
					bool totals = colTotals.ContainsKey(dtc);
					C1OlapKey key = engine.GetOlapKey(dtc);
					if (key != null)
					{
						// move column properties from key to column
						C1OlapField field = engine.GetOlapKey(dtc).ValueField;

						// format column using field (only if not processing)
						if (!engine.IsProcessing)
						{
							col.Width = field.Width;
							col.Format = field.Format;
						}

						// add total columns style
						if (totals)
						{
							col.StyleFixedNew.MergeWith(_headerTotalStyle);
							col.Style.MergeWith(_totalsStyle);
						}
						else
						{
							col.StyleFixedNew.MergeWith(_headersStyle);
						}

						// get header cells content
						for (int r = 0; r < Rows.Fixed; r++)
						{
							this[r, c] = GetHeaderString(key, r);
						}
					}
				}
			}

			// set row header cells content
			for (int r = 0; r < dt.Rows.Count; r++)
			{
				Row row = this.Rows[r + Rows.Fixed];
				DataRowView rowView = row.DataSource as DataRowView;

				// add total rows style
				if (rowTotals.ContainsKey(rowView.Row))
				{
					row.StyleFixedNew.MergeWith(_totalsStyle);
					row.StyleNew.MergeWith(_totalsStyle);
				}

				// get header cells content
				C1OlapKey key = engine.GetOlapKey(rowView.Row);
				for (int c = 0; c < Cols.Fixed; c++)
				{
					row[c] = GetHeaderString(key, c);
				}
			}

			// set top-left empty cell content to row field headers
			if (Rows.Fixed > 0)
			{
				// The bottom fixed row's leftmost cells carry the row field headers as captions
				// for the row header columns.
				Row r = Rows[Rows.Fixed - 1];
				for (int c = 0; c < engine.RowFields.Count; c++)
				{
					r[c] = engine.RowFields[c].Header;
				}
			}
		}

		private ColumnStatistics GetStatistics(DataColumn col)
		{
			// get subtotal rows
			C1OlapEngine engine = _olapPanel.OlapEngine;
			var rowTotals = engine.GetSubtotalRows();
			ColumnStatistics stats = null;

			// try to get statistics from cache
			if (!_statistics.TryGetValue(col, out stats))
			{
				// create statistics object
				stats = new ColumnStatistics();

				// update statistics from view
				foreach (DataRow dr in col.Table.Rows)
				{
					// Subtotal rows are left out so the minimum and maximum cover detail values
					// only. Results are cached per column until the next panel update.
					if (!rowTotals.ContainsKey(dr))
					{
						stats.AddNewValue(GetDouble(dr[col]), 1);
					}
				}

				// keep in cache
				_statistics[col] = stats;
			}

			// done
			return stats;
		}

		// get cached local styles (creates style if necessary)
		private SellaRex GetStyle(C1OlapFieldStyle layout)
		{
			// try to get style from cache first
			SellaRex style = null;
			// One grid style is created per field style and reused. The cache is cleared when the
			// panel starts updating.
			if (!_sellaRexs.TryGetValue(layout, out style))
			{
				// get new style
				style = Styles.Add(string.Empty);
				UpdateStyle(style, layout);
				_sellaRexs[layout] = style;
			}
			return style;
		}

		// update a grid style with the properties in a layout style
		private void UpdateStyle(SellaRex sellaRex, C1OlapFieldStyle layoutStyle)
		{
			// get the properties that are set to something meaningful
			if (layoutStyle.BackColor.HasValue)
			{
				sellaRex.BackColor = layoutStyle.BackColor.Value;
			}
			if (layoutStyle.ForeColor.HasValue)
			{
				sellaRex.ForeColor = layoutStyle.ForeColor.Value;
			}
			if (layoutStyle.FontBold.HasValue)
			{
				// Bold can only be added; a false FontBold leaves the font as it is.
				if (layoutStyle.FontBold.Value)
				{
					sellaRex.Font = new Font(this.Font, this.Font.Style | FontStyle.Bold);
				}
			}
		}

		// get the caption for a rowheader cell
		private string GetHeaderString(C1OlapKey key, int index)
		{
			// Index positions below the key's value count show those values. The position just
			// after the key's fields shows the value field's header. Any remaining position shows
			// Subtotal if the key has values, or Total if it has none.
			if (index < key.Values.Length)
			{
				return key.GetFormattedValue(index);
			}
			if (index == key.Fields.Count && key.ValueField != null)
			{
				return key.ValueField.Header;
			}
			if (key.Values.Length > 0)
			{
				return Properties.Resources.Subtotal;
			}
			return Properties.Resources.Total;
		}

		// bind spans for current binding
		private void BindSpan()
		{
			// get properties
			C1OlapEngine engine = _olapPanel.OlapEngine;
			Dictionary<DataRow, bool> rowTotals = engine.GetSubtotalRows();
			Dictionary<DataColumn, bool> colTotals = engine.GetSubtotalCols();

			// clear spans
			MergedRanges.Clear();

			// merge row header cells
			for (int r = Rows.Fixed; r < Rows.Count; r++)
			{
				DataRowView rowData = Rows[r].DataSource as DataRowView;
				bool totRow = rowTotals.ContainsKey(rowData.Row);
				int ros = r;
				// The last fixed column is never merged; it holds the innermost row field, which
				// has no groups to collapse.
				for (int col = 0; col < Cols.Fixed - 1; col++)
				{
					// Total rows merge across the header columns so the Total caption spans them.
					// Other rows merge downward over equal group values.
					CellRange range = totRow ? GetHorizontalRange(ros, col) : GetVerticalRange(ros, col);
					if (!range.IsSingleCell)
					{
						// throw away images, we'll add them next
						range.Image = null;

						// only add icon to subtotal rows
						if (CollapsibleSubtotals && engine.ShowTotalsRows == ShowTotals.Subtotals && range.r1 != range.r2)
						{
							range.Image = HasHiddenRows(range) ? _plus : _minus;
						}

						// done
						MergedRanges.Add(range);
						// Moves the outer row loop past the merged group, so its rows are not
						// merged again. Later header columns of this same row still use the
						// updated r, so their ranges begin at the end of the group.
						r = range.r2; // skip next group rows
					}
				}
			}

			// merge column header cells
			int bottomHeader = Rows.Fixed - 1;
			if (engine.ValueFields.Count > 1)
			{
				bottomHeader--;
			}
			for (int r = 0; r < Rows.Fixed; r++)
			{
				for (int c = Cols.Fixed; c < Cols.Count; c++)
				{
					// With a new binding the view table can have no columns yet, and indexing it
					// would fail.
					if (engine.OlapTable.Columns.Count == 0) // for new binding
					{
						break;
					}

					DataColumn colView = engine.OlapTable.Columns[c - Cols.Fixed];
					bool totCol = colTotals.ContainsKey(colView);
					CellRange range = totCol ? GetVerticalRange(r, c) : GetHorizontalRange(r, c);

					// don't merge the cells in the alternative Olap views
					if (range.IsSingleCell && totCol)
					{
						if(engine.ValueFields.Count > 1)
						{
							range = GetHorizontalRange(r, c);
						}
					}

					// merge the cells if possible
					if (!range.IsSingleCell)
					{
						// throw away images, we'll add them next
						range.Image = null;

						// only add icon to subtotal cols
						if (CollapsibleSubtotals && engine.ShowTotalsColumns == ShowTotals.Subtotals && range.c1 != range.c2 && r < bottomHeader)
						{
							range.Image = HasHiddenCols(range) ? _plus : _minus;
						}

						// done
						MergedRanges.Add(range);
						// Skips the columns already covered by this merged range.
						c = range.c2; // skip next group cols
					}
				}
			}
		}

		bool HasHiddenRows(CellRange range)
		{
			for (int r = range.r1; r <= range.r2; r++)
			{
				if (!Rows[r].Visible)
				{
					return true;
				}
			}
			return false;
		}

		bool HasHiddenCols(CellRange range)
		{
			for (int c = range.c1; c <= range.c2; c++)
			{
				if (!Cols[c].Visible)
				{
					return true;
				}
			}
			return false;
		}

		private CellRange GetVerticalRange(int r, int c)
		{
			CellRange range = GetCellRange(r, c);
			object val = GetData(r, c);
			for (int rr = r + 1; rr < Rows.Count; rr++)
			{
				if (!object.Equals(val, GetData(rr, c)))
				{
					break;
				}
				range.r2 = rr;
			}

			// done
			return range;
		}

		private CellRange GetHorizontalRange(int r, int c)
		{
			CellRange range = GetCellRange(r, c);
			object val = GetData(r, c);
			for (int cc = c + 1; cc < Cols.Count; cc++)
			{
				if (!object.Equals(val, GetData(r, cc)))
				{
					break;
				}
				range.c2 = cc;
			}

			// done
			return range;
		}

		private void CollapseCols(bool expand)
		{
			if (this.CollapsibleSubtotals
				&& _olapPanel != null
				&& _olapPanel.OlapEngine.ColumnFields.Count > 1
				&& _olapPanel.OlapEngine.ShowTotalsColumns == ShowTotals.Subtotals)
			{
				this.BeginUpdate();
				// The last column field is skipped because its header row has no collapsible
				// groups. The walk goes right along each header row, one merged range at a time,
				// until no valid range remains.
				for (int r = 0; r < _olapPanel.OlapEngine.ColumnFields.Count - 1; r++)
				{
					CellRange range = this.GetMergedRange(r, this.Cols.Fixed);
					while (range.IsValid)
					{
						ExpandOrCollapseColsSimple(range, expand);
						range = this.GetMergedRange(range.r1, range.RightCol + 1);
					}
				}
				this.EndUpdate();
			}
		}

		private void CollapseRows(bool expand)
		{
			if (this.CollapsibleSubtotals
				&& _olapPanel != null
				&& _olapPanel.OlapEngine.RowFields.Count > 1
				&& _olapPanel.OlapEngine.ShowTotalsRows == ShowTotals.Subtotals)
			{
				this.BeginUpdate();
				// The last row field is skipped for the same reason; each fixed column is walked
				// downward range by range.
				for (int c = 0; c < _olapPanel.OlapEngine.RowFields.Count - 1; c++)
				{
					CellRange range = this.GetMergedRange(this.Rows.Fixed, c);
					while (range.IsValid)
					{
						ExpandOrCollapseRowsSimple(range, expand);
						range = this.GetMergedRange(range.BottomRow + 1, range.c1);
					}
				}
				this.EndUpdate();
			}
		}

		private void ExpandOrCollapseRows(CellRange rMerged, bool expand)
		{
			// With Ctrl held, the click applies to every merged group in the same header column,
			// walking down from the first scrollable row, instead of only the clicked group.
			if ((ModifierKeys & Keys.Control) != 0)
			{
				for (rMerged = this.GetMergedRange(this.Rows.Fixed, rMerged.c1); rMerged.IsValid; rMerged = this.GetMergedRange(rMerged.BottomRow + 1, rMerged.c1))
				{
					ExpandOrCollapseRowsSimple(rMerged, expand);
				}
			}
			else
			{
				ExpandOrCollapseRowsSimple(rMerged, expand);
			}
		}

		private void ExpandOrCollapseRowsSimple(CellRange rMerged, bool expand)
		{
			// A single-row range is not a group and is left unchanged.
			if (rMerged.TopRow < rMerged.BottomRow)
			{
				// got merged cells, show/hide all rows
				System.Drawing.Image img = expand ? _minus : _plus;
				rMerged.Image = img;

				// The loop stops before BottomRow, so the last row of the group, its subtotal row,
				// stays visible while the detail rows above it are hidden.
				for (int r = rMerged.TopRow; r < rMerged.BottomRow; r++)
				{
					this.Rows[r].Visible = expand;
				}
				// expand nested rows
				if (expand && rMerged.LeftCol < this.Cols.Fixed - 1)
				{
					int cn = rMerged.BottomRow;
					int cl = rMerged.LeftCol + 1;
					for (int r = rMerged.TopRow; r <= cn; r++)
					{
						// expand if there are nested merged cells expanded
						img = this.GetCellImage(r, cl);
						if (img != null)
						{
							// get range
							rMerged = this.GetMergedRange(r, cl);
							this.ExpandOrCollapseRowsSimple(rMerged, img == _minus);

							// skip merged range
							r = rMerged.BottomRow;
						}
					}
				}
			}
		}

		private void ExpandOrCollapseCols(CellRange rMerged, bool expand)
		{
			// With Ctrl held, the click applies to every merged group in the same header row,
			// walking right from the first scrollable column.
			if ((ModifierKeys & Keys.Control) != 0)
			{
				for (rMerged = this.GetMergedRange(rMerged.r1, this.Cols.Fixed); rMerged.IsValid; rMerged = this.GetMergedRange(rMerged.r1, rMerged.RightCol + 1))
				{
					this.ExpandOrCollapseColsSimple(rMerged, expand);
				}
			}
			else
			{
				this.ExpandOrCollapseColsSimple(rMerged, expand);
			}
		}

		private void ExpandOrCollapseColsSimple(CellRange rMerged, bool expand)
		{
			// A single-column range is not a group and is left unchanged.
			if (rMerged.LeftCol < rMerged.RightCol)
			{
				C1OlapEngine engine = _olapPanel.OlapEngine;
				int valueFieldsCount = engine.ValueFields.Count;

				// got merged cells, show/hide all cols
				System.Drawing.Image img = expand ? _minus : _plus;
				rMerged.Image = img;

				// Hides every column from LeftCol to RightCol minus the number of value fields, so
				// the trailing subtotal columns stay visible. Example: a group spanning columns
				// 4..9 with 2 value fields hides 4..7 and keeps 8 and 9.
				for (int c = rMerged.LeftCol, fc = rMerged.RightCol - valueFieldsCount; c <= fc; c++)
				{
					this.Cols[c].Visible = expand;
				}
				// expand nested cols
				if (expand && rMerged.TopRow < this.Rows.Fixed - 1)
				{
					int rn = rMerged.RightCol;
					int rt = rMerged.TopRow + 1;
					for (int c = rMerged.LeftCol; c <= rn; c++)
					{
						// expand if there are nested merged cells expanded
						img = this.GetCellImage(rt, c);
						if (img != null)
						{
							// get range
							rMerged = this.GetMergedRange(rt, c);
							this.ExpandOrCollapseColsSimple(rMerged, img == _minus);

							// skip merged range
							c = rMerged.RightCol;
						}
					}
				}
			}
		}
	}
}
