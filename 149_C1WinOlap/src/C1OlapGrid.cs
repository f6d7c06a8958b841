using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using C1.Olap;
using C1.Win;
using C1.Win.BrateTra;
using C1.Win.Olap;
using C1.Win.Olap.Localization;
using C1.Win.Olap.Properties;
using System.Windows.Forms;

namespace C1.Win.Olap
{
    /// <summary>
    /// Represents a <see cref="C1.Win.BrateTra.BrateTra"/> used to view and analyze <see cref="C1.Olap.C1OlapPage"/> and <see cref="C1.Olap.C1OlapEngine"/> data.
    /// </summary>
    /// <remarks>If <see cref="DataSource"/> property is set to an instance of <see cref="C1.Win.Olap.C1OlapPanel"/>,
    /// and its <see cref="C1.Win.Olap.C1OlapPanel.Engine"/> has a valid <see cref="C1.Olap.C1OlapEngine.GetOlapTable()"/>,
    /// <see cref="C1OlapGrid"/> extends the regular <see cref="C1.Win.BrateTra.BrateTra"/> in the following ways:
    /// <list type="bullet">
    /// <item>
    /// <description><see cref="C1OlapGrid"/> shows the data in the format specified by the OLAP engine
    /// (Pivot, Cross Tab, Cube, etc). 
    /// It supports value formatting, value aggregation, subtotals, grand totals, and conditional formatting.
    /// It even formats row and column headers and row/column header captions properly.</description>
    /// </item>
    /// <item>
    /// <description><see cref="C1OlapGrid"/> provides full support for hierarchical headers, including individual expansion/collapsing
    /// of row and column headers. See the <see cref="CollapsibleSubtotals"/> property for more information.</description>
    /// </item>
    /// <item>
    /// <description><see cref="C1OlapGrid"/> provides a detail view when right-clicking on value cells. This can be disabled by
    /// setting the <see cref="ShowDetailOnRightClick"/> property to false.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [ToolboxBitmap(typeof(C1.Win.Olap.C1OlapGrid), "C1OlapGrid.png")]
    [Designer("C1.Win.Olap.Design.C1OlapControlDesigner, C1.Win.Olap.4.Design, Version=4.0.20211.495")]
    [LicenseProvider()]
    [DefaultProperty("DataSource")]
    public class C1OlapGrid : C1.Win.BrateTra.BrateTra
    {
        private C1OlapPanel _olapPanel;
        private bool _showDetailOnRightClick = true;
        private bool _collapsibleSubtotals = true;
        private Point _scrollPosition;
        private CellRange _selection;
        private Color _subTotalBackground = Color.Empty;
        private SellaRex _styleTot;
        private SellaRex _styleColHdr;
        private SellaRex _styleColHdrTot;
        private Dictionary<C1OlapFieldStyle, SellaRex> _conditionalSellaRexs = new Dictionary<C1OlapFieldStyle, SellaRex>();
        private Dictionary<DataColumn, C1OlapTally> _conditionalRanges = new Dictionary<DataColumn, C1OlapTally>();

        static C1OlapGrid()
        {
            TypeDescriptor.AddProvider(new C1.Util.Design.DynamizentaToerProvider(typeof(C1OlapGrid), TypeDescriptor.GetProvider(typeof(object))), typeof(object));
        }
        /// <summary>
        /// Displays the About Box.
        /// </summary>
        /// <remarks>You do not need to use this method. It is called internally and by the License Manager at design time.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }
        /// <summary>
        /// Initializes a new instance of a <see cref="C1OlapGrid"/>.
        /// </summary>
        public C1OlapGrid()
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1OlapGrid), this);

            // keep the grid's own expand/collapse glyphs, use custom sort glyphs
            if (_imgExpanded == null)
            {
                _imgExpanded = Glyphs[GlyphEnum.Expanded];
                _imgCollapsed = Glyphs[GlyphEnum.Collapsed];
            }
            Glyphs[GlyphEnum.Ascending] = Resources.Ascending;
            Glyphs[GlyphEnum.Descending] = Resources.Descending;

            // styles and default settings
            CreateSubtotalStyles();
            // Row-header column 0 starts at the default width instead of the narrow selector
            // width.
            Cols[0].Width = Cols.DefaultSize;
            AutoResize = false;
            AllowSorting = true;
            AllowDragging = AllowDraggingEnum.None;
            AutoSearch = AutoSearchEnum.FromCursor;
            AllowEditing = false;
            AutoClipboard = true;
            VisualStyle = VisualStyle.Office2007Blue;
            ClipboardCopyMode = ClipboardCopyModeEnum.DataAndAllHeaders;
            // Only fixed cells merge; the ranges come from MergeHeaders.
            base.AllowMerging = AllowMergingEnum.FixedOnly;
            // Owner draw is needed so OnOwnerDrawCell can apply the conditional styles.
            base.DrawMode = DrawModeEnum.OwnerDraw;
        }
        // gets or sets the C1OlapPanel providing data for this control
        /// <summary>
        /// Gets or sets the <see cref="C1.Win.Olap.C1OlapPanel"/> object that will provide the data for this control.
        /// </summary>
        [DefaultValue(null)]
        public C1OlapPanel DataSource
        {
            get { return _olapPanel; }
            set
            {
                // Unhooks the previous panel's events so an old panel no longer drives this grid.
                if (_olapPanel != null)
                {
                    base.DataSource = null;
                    _olapPanel.Updating -= new EventHandler(_pivot_Updating);
                    _olapPanel.Updated -= new EventHandler(_pivot_Updated);
                }
                _olapPanel = value;
                if (_olapPanel != null)
                {
                    // Bound to the panel's default view, because the panel may also hold a
                    // snapshot.
                    base.DataSource = _olapPanel.OlapDefaultView; // use default view because we could also have a snapshot
                    _olapPanel.Updating += new EventHandler(_pivot_Updating);
                    _olapPanel.Updated += new EventHandler(_pivot_Updated);
                }
            }
        }
        /// <summary>
        /// this property is only used by WinForms designers
        /// and is hidden from the property grid and from serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string DataMember
        {
            get { return base.DataMember; }
            set { base.DataMember = value; }
        }
        /// <summary>
        /// Gets a <see cref="T:System.Data.DataTable"/> with the detail records for the value aggregated
        /// on a cell.
        /// </summary>
        /// <param name="row">Number of row clicked.</param>
        /// <param name="col">Number of col clicked.</param>
        /// <returns>A <see cref="T:System.Data.DataTable"/> with the detail records.</returns>
        public DataTable GetDetail(int row, int col)
        {
            if (_olapPanel != null)
            {
                C1OlapEngine engine = _olapPanel.OlapEngine;
                // Assumes a data-bound value row; Rows[row].DataSource is cast without a check.
                DataRowView dataRow = (DataRowView)Rows[row].DataSource;
                // Grid columns are named after their table columns, so the name maps the clicked
                // column to the OLAP table column.
                DataColumn dataColumn = engine.OlapTable.Columns[Cols[col].Name];
                DataTable table = new DataTable();
                // The detail table has one column per engine field, whether or not the field is
                // used in the view.
                foreach (C1OlapField field in engine.Fields)
                {
                    table.Columns.Add(field.Name, field.Type);
                }

                IEnumerable detail = engine.GetDetail(dataRow.Row, dataColumn);
                foreach (var obj in detail)
                {
                    DataRow r = table.NewRow();
                    var type = obj.GetType();
                    // Detail items are read three ways, in order: as DataRowView, through a custom
                    // type descriptor, or by reflection on public properties.
                    var drv = obj as DataRowView;
                    var typeDesc = drv == null &&
                                   obj is ICustomTypeDescriptor ? ((ICustomTypeDescriptor)obj).GetProperties() : null;
                    foreach (C1OlapField field in engine.Fields)
                    {
                        if (drv != null)
                        {
                            r[field.Name] = drv[field.Name];
                        }
                        else if (typeDesc != null)
                        {
                            var prop = typeDesc[field.Name];
                            // Fields the item does not expose are left at their default in the
                            // detail row.
                            if (prop != null)
                            r[field.Name] = prop.GetValue(obj);
                        }
                        else
                        {
                            var prop = type.GetProperty(field.Name);
                            if (prop != null)
                                r[field.Name] = prop.GetValue(obj, null);
                        }
                    }
                    table.Rows.Add(r);
                }
                return table;

            }
            return null;
        }
        /// <summary>
        /// Collapses all columns.
        /// </summary>
        public void CollapseAllCols()
        {
            CollapseExpandAllCols(false);
        }
        /// <summary>
        /// Collapses all rows.
        /// </summary>
        public void CollapseAllRows()
        {
            CollapseExpandAllRows(false);
        }
        /// <summary>
        /// Expands all columns.
        /// </summary>
        public void ExpandAllCols()
        {
            CollapseExpandAllCols(true);
        }
        /// <summary>
        /// Expands all rows.
        /// </summary>
        public void ExpandAllRows()
        {
            CollapseExpandAllRows(true);
        }
        /// <summary>
        /// Gets or sets a value determining whether the grid should show detail records when users right-click a cell.
        /// </summary>
        [C1Description("C1OlapGrid.ShowDetailOnRightClick", "Whether the grid should show detail records when users right-click a cell.")]
        [DefaultValue(true)]
        public bool ShowDetailOnRightClick
        {
            get { return _showDetailOnRightClick; }
            set { _showDetailOnRightClick = value; }
        }
        /// <summary>
        /// Gets or sets a value determining whether the grid should allow users
        /// to collapse and expand subtotal groups.
        /// </summary>
        /// <remarks>
        /// This property does not affect the user's ability to sort by clicking on
        /// row and column group headers.
        /// </remarks>
        [C1Description("C1OlapGrid.CollapsibleSubtotals", "Whether the grid should allow users to collapse and expand subtotal groups.")]
        [DefaultValue(true)]
        public bool CollapsibleSubtotals
        {
            get { return _collapsibleSubtotals; }
            set
            {
                // Rebuilding only on a real change avoids an extra UpdateGrid.
                if (value != CollapsibleSubtotals)
                {
                    _collapsibleSubtotals = value;
                    UpdateGrid();
                }
            }
        }
        /// <summary>
        /// Gets or sets the color used to paint the background of cells
        /// that contain totals (subtotals and grand totals).
        /// </summary>
        /// <remarks>If this property is not set, the background is set automatically to a
        /// color based on the grid's <see cref="VisualStyle"/> property.
        /// </remarks>
        [DefaultValue(typeof(Color), "Empty")]
        [C1Description("C1OlapGrid.SubtotalBackground", "Gets or sets the color used to paint the background of cells that contain totals.")]
        public Color SubtotalBackground
        {
            get { return _subTotalBackground; }
            set
            {
                _subTotalBackground = value;
                UpdateSubtotalBackground();
            }
        }
        private void UpdateSubtotalBackground()
        {
            if (_styleTot != null)
            {
                // An explicit colour wins; otherwise the colour follows the VisualStyle. Styles
                // not listed keep the existing BackColor.
                if (_subTotalBackground != Color.Empty)
                {
                    _styleTot.BackColor = _subTotalBackground;
                }
                else
                {
                    switch (VisualStyle)
                    {
                        case VisualStyle.Custom:
                        case VisualStyle.System:
                            _styleTot.BackColor = SystemColors.ControlLight;
                            break;
                        case VisualStyle.Office2007Blue:
                            _styleTot.BackColor = Color.FromArgb(214, 227, 244);
                            break;
                        case VisualStyle.Office2007Black:
                        case VisualStyle.Office2007Silver:
                            _styleTot.BackColor = Color.FromArgb(221, 221, 221);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Overridden to draw cells according to the conditions set on the fields.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            // call base
            base.OnOwnerDrawCell(e);

            // ignore row and column headers
            if (e.Row < Rows.Fixed || e.Col < Cols.Fixed)
                return;

            // ignore detached engine
            if (_olapPanel == null)
                return;

            // get row/column
            DataRowView drv = Rows[e.Row].DataSource as DataRowView;
            if (drv == null)
                return;
            C1OlapEngine engine = _olapPanel.OlapEngine;
            // Value columns map by position: grid column Cols.Fixed maps to table column 0.
            DataColumn dataColumn = engine.OlapTable.Columns[e.Col - Cols.Fixed];

            // ignore totals
            var rowTotals = engine.GetTotalRows();
            // Total rows and total columns never get conditional styles.
            if (rowTotals.ContainsKey(drv.Row) || engine.GetTotalColumns().ContainsKey(dataColumn))
                return;

            // get the value field
            C1OlapField valueField = engine.GetOlapKey(dataColumn).ValueField;
            // Nothing is drawn differently when the value field has no high, low or default style
            // set.
            if (valueField == null || (valueField.StyleHigh.IsEmpty && valueField.StyleLow.IsEmpty && valueField.Style.IsEmpty))
                return;

            // get min and max (if necessary)
            double minVal = 0, maxVal = 0;
            // The column's min and max are only computed when a rule is percentage based, because
            // those rules are checked against that range.
            if (valueField.StyleHigh.ConditionType == ConditionType.Percentage ||
                valueField.StyleLow.ConditionType == ConditionType.Percentage)
            {
                var tally = GetColumnTally(dataColumn);
                minVal = tally.GetAggregate(C1.Olap.Subtotal.Min);
                maxVal = tally.GetAggregate(C1.Olap.Subtotal.Max);
            }

            // get value
            double value = GetDouble(this[e.Row, e.Col]);
            // The high rule wins over the low rule; the default style is used only when neither
            // one applies.
            if (valueField.StyleHigh.AppliesTo(value, minVal, maxVal))
            {
                e.Style = GetSellaRex(valueField.StyleHigh);
            }
            else if (valueField.StyleLow.AppliesTo(value, minVal, maxVal))
            {
                e.Style = GetSellaRex(valueField.StyleLow);
            }
            else if (!valueField.Style.IsEmpty)
            {
                e.Style = GetSellaRex(valueField.Style);
            }
        }
        // gets the column tally for a column containing values
        // (if necessary, create tally and add to dictionary)
        private C1OlapTally GetColumnTally(DataColumn dataColumn)
        {
            var rowTotals = _olapPanel.OlapEngine.GetTotalRows();
            C1OlapTally tally = null;
            // One tally per column is cached until the next engine update; total rows are left out
            // so subtotals do not widen the min/max range.
            if (!_conditionalRanges.TryGetValue(dataColumn, out tally))
            {
                tally = new C1OlapTally();
                foreach (DataRow row in dataColumn.Table.Rows)
                {
                    if (!rowTotals.ContainsKey(row))
                    {
                        tally.AddValue(GetDouble(row[dataColumn]), 1);
                    }
                }
                _conditionalRanges[dataColumn] = tally;
            }
            return tally;
        }
        // gets the SellaRex for a field style
        // (if necessary, create SellaRex and add to dictionary)
        SellaRex GetSellaRex(C1OlapFieldStyle fs)
        {
            SellaRex cs = null;
            // One SellaRex is cached per field style, so drawing does not add a new grid style
            // for every cell.
            if (!_conditionalSellaRexs.TryGetValue(fs, out cs))
            {
                // Added under an empty name; the dictionary holds the reference.
                cs = Styles.Add(string.Empty);
                ApplyFieldStyle(cs, fs);
                _conditionalSellaRexs[fs] = cs;
            }
            return cs;
        }
        // gets a double from an object
        // (in case it's null, returns zero)
        static double GetDouble(object value)
        {
            // Any value that is not a double, including null, counts as zero.
            return value is double ? (double)value : 0.0;
        }
        // applies C1OlapFieldStyle options to a SellaRex
        void ApplyFieldStyle(SellaRex cs, C1OlapFieldStyle fs)
        {
            if (fs.BackColor != null)
                cs.BackColor = fs.BackColor.Value;
            if (fs.ForeColor != null)
                cs.ForeColor = fs.ForeColor.Value;
            if (fs.FontBold != null)
            {
                // Bold is only ever added; a FontBold of false leaves the font as it is.
                if (fs.FontBold.Value)
                    cs.Font = new Font(Font, Font.Style | FontStyle.Bold);
            }
        }
        #region ** public overrides
        // overridden to properly initialize values in the case when grid
        // is placed on the Form, DataSource is set, and Grid is sized to
        // be displayed entirely
        /// <summary>
        /// Overridden to cause the grid to update once it has been initialized.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            // Styles are created again after initialization so they use the Font set during init.
            CreateSubtotalStyles();
        }
        /// <summary>
        /// Gets or sets a value that indicates whether the user can sort the grid
        /// by clicking column headers.
        /// </summary>
        [C1Description("C1OlapGrid.AllowSorting", "Gets or sets whether the grid can be sorted by clicking the column headers.")]
        [DefaultValue(true)]
        public new bool AllowSorting
        {
            get { return base.AllowSorting != AllowSortingEnum.None; }
            set { base.AllowSorting = value ? AllowSortingEnum.SingleColumn : AllowSortingEnum.None; }
        }

        #region **disabled FlexGrid.AutoResize -> hide from Intellisense
        /// <summary>
        /// <p class="deprecated">Not supported.</p>
        /// </summary>
        [DefaultValue(false)]
        [Browsable(false)]
        public new bool AutoResize
        {
            get { return base.AutoResize; }
            set { base.AutoResize = value; }
        }
        #endregion
        #region ** disabled FlexGrid.AllowMerging -> hide from Intellisense
        /// <summary>
        /// <p class="deprecated">Not supported.</p>
        /// </summary>
        [Browsable(false)]
        [DefaultValue(AllowMergingEnum.Custom)]
        public new AllowMergingEnum AllowMergingFixed
        {
            get { return base.AllowMergingFixed; }
            set { base.AllowMergingFixed = value; }
        }
        // need to override & hide to remove from Intellisense
        /// <summary>
        /// <p class="deprecated">Not supported.</p>
        /// </summary>
        [DefaultValue(AllowDraggingEnum.None)]
        [Browsable(false)]
        public new AllowDraggingEnum AllowDragging
        {
            get { return base.AllowDragging; }
            set { base.AllowDragging = value; }
        }
        #endregion
        #region ** disabled FlexGrid.AutoSearch -> hide from Intellisense
        /// <summary>
        /// <p class="deprecated">Not supported.</p>
        /// </summary>
        [DefaultValue(AutoSearchEnum.FromCursor)]
        [Browsable(false)]
        public new AutoSearchEnum AutoSearch
        {
            get { return base.AutoSearch; }
            set { base.AutoSearch = value; }
        }
        #endregion
        #region ** disabled FlexGrid and editing stuff -> hide from Intellisense
        /// <summary>
        /// <p class="deprecated">Not supported.</p>
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        new public bool AllowEditing
        {
            get { return base.AllowEditing; }
            set { base.AllowEditing = value; }
        }
        /// <summary>
        /// <p class="deprecated">Not supported.</p>
        /// </summary>
        [Browsable(false)]
        new public EditFlags EditOptions
        {
            get { return base.EditOptions; }
            set { base.EditOptions = value; }
        }
        #endregion
        #region ** enabled FlexGrid.AutoClipboard + ClipboardCopyMode -> show in Intellisense
        /// <summary>
        /// Gets or sets a value that indicates whether users can copy data in the grid
        /// using Ctrl-C.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        public new bool AutoClipboard
        {
            get { return base.AutoClipboard; }
            set { base.AutoClipboard = value; }
        }
        /// <summary>
        /// Determines what range of cells is copied to the clipboard when the
        /// user presses Ctrl-C. 
        /// </summary>
        [DefaultValue(ClipboardCopyModeEnum.DataAndAllHeaders)]
        [Browsable(false)]
        public new ClipboardCopyModeEnum ClipboardCopyMode
        {
            get { return base.ClipboardCopyMode; }
            set { base.ClipboardCopyMode = value; }
        }
        #endregion
        #region ** disabled FlexGrid.AllowAddNew + AllowDelete + AllowFreezing -> hide from Intellisense
        /// <summary>
        /// <p class="deprecated">Not supported.</p>
        /// </summary>
        [Browsable(false)]
        public new bool AllowAddNew
        {
            get { return base.AllowAddNew; }
            set { base.AllowAddNew = value; }
        }
        /// <summary>
        /// <p class="deprecated">Not supported.</p>
        /// </summary>
        [Browsable(false)]
        public new bool AllowDelete
        {
            get { return base.AllowDelete; }
            set { base.AllowDelete = value; }
        }
        /// <summary>
        /// <p class="deprecated">Not supported.</p>
        /// </summary>
        [Browsable(false)]
        public new AllowFreezingEnum AllowFreezing
        {
            get { return base.AllowFreezing; }
            set { base.AllowFreezing = value; }
        }
        #endregion
        #region ** enabled FlexGrid.VisualStyle -> show in Intellisense
        /// <summary>
        /// Gets or sets a value that defines the visual style of the control.
        /// </summary>
        [DefaultValue(VisualStyle.Office2007Blue)]
        public new VisualStyle VisualStyle
        {
            get { return base.VisualStyle; } 
            set 
            { 
                base.VisualStyle = value;
                // The subtotal background follows the new VisualStyle unless a colour was set.
                UpdateSubtotalBackground();
            }
        }
        #endregion
        #region ** remember selection and scroll position before updating binding
        // save scroll position, change allow merging
        void _pivot_Updating(object sender, EventArgs e)
        {
            // Scroll position and selection are saved here and put back in _pivot_Updated, because
            // rebinding the data resets them.
            _scrollPosition = ScrollPosition;
            _selection = Selection;
            // BeginUpdate here is paired with EndUpdate at the end of _pivot_Updated, so the grid
            // does not repaint during the engine update.
            BeginUpdate();
            // Fixed-cell merging is off while the data changes and is set back to Custom once
            // UpdateGrid has rebuilt the merged ranges.
            AllowMergingFixed = AllowMergingEnum.None;
            // Cached conditional styles and column min/max tallies depend on the old data, so they
            // are dropped and rebuilt on demand when cells are drawn.
            _conditionalSellaRexs.Clear();
            _conditionalRanges.Clear();
        }
        // create headers, restore allow merging and scroll position, reload data
        void _pivot_Updated(object sender, EventArgs e)
        {
            UpdateGrid();
            AllowMergingFixed = AllowMergingEnum.Custom;
            ScrollPosition = _scrollPosition;
            // The saved selection may be invalid, for example when nothing was selected, so it is
            // restored only if valid.
            if (_selection.IsValid)
            {
                Select(_selection, false);
            }
            EndUpdate();
        }
        // ensures the grid updates whenever the underlying DataTable
        // is reset (this happens when the user sorts using the header menu, for example)
        /// <summary>
        /// Overridden to update the grid when the underlying data table is reset.
        /// </summary>
        /// <param name="e">A <see cref="ListChangedEventArgs"/> that contains the event data.</param>
        protected override void OnDataRefresh(ListChangedEventArgs e)
        {
            base.OnDataRefresh(e);
            // UpdateGrid is skipped while Redraw is off; during an engine update _pivot_Updated
            // calls it after the data is reloaded.
            if (Redraw && e.ListChangedType == ListChangedType.Reset)
            {
                UpdateGrid();
            }
        }
        // implement custom sorting (does not support multicolumn sorting)
        /// <summary>
        /// Overridden to implement a custom sorting order
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBeforeSort(SortColEventArgs e)
        {
            // allow custom sorting
            switch (Cols[e.Col].Sort)
            {
                // Each header click cycles Ascending, Descending, None, then back to Ascending.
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

            // call base
            base.OnBeforeSort(e);
        }

        protected override void OnAfterSort(SortColEventArgs e)
        {
            // Sorting reorders rows, so headers, styles and merged ranges are rebuilt to match the
            // new order.
            UpdateGrid();
            base.OnAfterSort(e);
        }
        #endregion
        // ensures width changes are passed on to the field
        /// <summary>
        /// Overridden to pass column width changes back to the view definition.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        protected override void OnAfterResizeColumn(RowColEventArgs e)
        {
            // get engine
            if (_olapPanel == null)
            {
                return;
            }
            int width = Cols[e.Col].Width;
            C1OlapEngine engine = this._olapPanel.OlapEngine;
            DataTable table = engine.OlapTable;

            // row header resize
            if (e.Col < Cols.Fixed)
            {
                // Fixed columns beyond the row-field count carry no field, so their width is not
                // stored.
                if (engine.RowFields.Count > e.Col)
                {
                    engine.RowFields[e.Col].Width = width;
                }
            }
            else
            {
                // value resize
                DataColumn column = table.Columns[e.Col - Cols.Fixed];
                C1OlapKey key = engine.GetOlapKey(column);
                if (key != null)
                {
                    C1OlapField valueField = key.ValueField;
                    // A key with no value field has no width to store, so the resize is not passed
                    // on.
                    if (valueField == null)
                        return; // workaround for TFS 67731

                    // set value field's width
                    valueField.Width = width;

                    // and set width on same fields on subtotal/grand total cols
                    BeginUpdate();
                    // Every column showing the same value field, including subtotal and grand
                    // total columns, gets the new width so they stay equal.
                    for (int i = Cols.Fixed; i < Cols.Count; i++)
                    {
                        column = table.Columns[i - Cols.Fixed];
                        key = engine.GetOlapKey(column);
                        if (key != null && valueField.Equals(key.ValueField))
                        {
                            Cols[i].Width = width;
                        }
                    }
                    // Column header rows use word wrap, so their heights are recalculated after
                    // the width change.
                    AutoSizeRows(0, 0, Rows.Fixed - 1, Cols.Count - 1, 0, AutoSizeFlags.None);
                    EndUpdate();
                }
            }

            // call base
            base.OnAfterResizeColumn(e);
        }
        
        /// <summary>
        /// Overridden to show the detail view when the user right-clicks a cell,
        /// and to collapse and expand subtotals when the user clicks on the merged group headers.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        /// <remarks>
        /// Collapsing and expanding subtotals can be disabled by setting the <see cref="CollapsibleSubtotals"/> property
        /// to false. Detail view can be disabled by setting the <see cref="ShowDetailOnRightClick"/> property to false.
        /// </remarks>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            var handled = false;
            // ignore detached engine
            if (_olapPanel != null)
            {
                // handle right-clicks
                if (ShowDetailOnRightClick && e.Button == MouseButtons.Right && !(_olapPanel.OlapEngine.isCubeConnected))
                {
                    HitTestInfo ht = HitTest();
                    if (ht.Type == HitTestTypeEnum.Cell)
                    {
                        // if the click was on a cell not in the fixed area, show detail view
                        DataTable dt = GetDetail(ht.Row, ht.Column);
                        // No dialog is shown when the cell has no detail records; the click then
                        // goes to the base grid.
                        if (dt.Rows.Count > 0)
                        {
                            // get detail grid as standalone dialog so it doesn't interfere with the original grid
                            Select(ht.Row, ht.Column);
                            C1.Win.BrateTra.BrateTra grid = new C1.Win.BrateTra.BrateTra();
                            grid.Font = this.Font;
                            grid.VisualStyle = this.VisualStyle;
                            grid.DataSource = dt;
                            grid.Dock = DockStyle.Fill;
                            grid.AllowEditing = false;
                            grid.AutoClipboard = true;
                            grid.ClipboardCopyMode = ClipboardCopyModeEnum.DataAndColumnHeaders;
                            // Sizes the detail grid's row-header column to the height of one row.
                            grid.Cols[0].Width = grid.Rows[0].HeightDisplay;
                            Form dlg = new Form();
                            // The dialog is twice as wide as it is tall, because detail tables
                            // usually have many columns.
                            dlg.Width = 2 * dlg.Height;
                            dlg.StartPosition = FormStartPosition.CenterParent;
                            dlg.Text = String.Format(Resources.DetailView, dt.Rows.Count);
                            dlg.Controls.Add(grid);
                            // The dialog is modal, so this grid cannot change while the detail is
                            // shown.
                            dlg.ShowDialog(this);
                            handled = true;
                        }
                    }
                }
                    // handle left-clicks on row and column headers
                else if (e.Button == MouseButtons.Left)
                {
                    HitTestInfo ht = HitTest();
                    if (ht.Type == HitTestTypeEnum.ColumnHeader || ht.Type == HitTestTypeEnum.RowHeader)
                    {
                        Image img = GetCellImage(ht.Row, ht.Column);
                        if (img != null)
                        {
                            Rectangle rc = GetCellRectDisplay(ht.Row, ht.Column, true, true);
                            rc.Width = img.Width;
                            // Narrows the hit area to the glyph's width and centers it vertically
                            // to the glyph's height, so only a click on the glyph toggles the
                            // group.
                            rc.Inflate(0, -(rc.Height - img.Height) / 2);
                            if (rc.Contains(ht.Point))
                            {
                                // this header has an expand/collapse square, so toggle it
                                BeginUpdate(); // to prevent scrollbar on mouse off
                                CellRange rg = GetMergedRange(ht.Row, ht.Column);
                                // The glyph shown is the current state: a collapsed image means
                                // this click expands the group.
                                bool expand = img == _imgCollapsed;
                                if (ht.Type == HitTestTypeEnum.RowHeader)
                                {
                                    CollapseExpandRows(rg, expand);
                                }
                                else
                                {
                                    CollapseExpandCols(rg, expand);
                                }
                                EndUpdate();
                                Select(ht.Row, ht.Column);
                                handled = true;
                            }
                        }
                    }
                }
            }

            // call base if not handled here
            if (!handled)
            {
                // The base grid handles clicks not taken here, including header clicks that sort.
                base.OnMouseDown(e);
            }
        }

        #endregion
        private void CreateSubtotalStyles()
        {
            _styleTot = Styles.Add("Totals");
            _styleTot.Font = new Font(Font, FontStyle.Bold);
            _styleTot.BackColor = SystemColors.ControlLight;

            _styleColHdr = Styles.Add("ColumnHeaders");
            _styleColHdr.TextAlign = TextAlignEnum.CenterCenter;
            _styleColHdr.WordWrap = true;

            _styleColHdrTot = Styles.Add("ColumnHeaderTotals", _styleColHdr);
            _styleColHdrTot.Font = new Font(Font, FontStyle.Bold);

            UpdateSubtotalBackground();
        }
        private static Image _imgExpanded;
        private static Image _imgCollapsed;
        // create headers, display data
        private void UpdateGrid()
        {
            // ignore null OLAP panel
            if (_olapPanel == null)
            {
                return;
            }

            // work inside BeginUpdate/EndUpdate
            BeginUpdate();
            try
            {
                // set up headers
                SetupHeaders();

                // sset up row/col widths
                UpdateHeaders();

                // merge headers
                MergeHeaders();
            }
            finally
            {
                EndUpdate();
            }
        }
        /// <summary>
        /// Fixed cells get a single space instead of an empty string; the empty string did not
        /// support autosizing.
        /// </summary>
        const string EMPTYCELL = " "; // had to use space because empty string didn't support autosizing properly.
        private void SetupHeaders()
        {
            C1OlapEngine engine = _olapPanel.OlapEngine;

            // set number of fixed rows and columns
            int rows = engine.ColumnFields.Count;
            // A second value field needs an extra header row for the value names.
            if (engine.ValueFields.Count > 1)
                rows++;
            // At least one fixed row and one fixed column are kept even when there are no column
            // or row fields.
            Rows.Fixed = Math.Max(1, rows);
            Cols.Fixed = Math.Max(1, engine.RowFields.Count);

            // rows with captions on fixed cells
            for (int r = 0; r < Rows.Fixed; r++)
            {
                for (int c = 0; c < Cols.Fixed; c++)
                {
                    // Clears old captions left from a previous layout with more header cells.
                    SetData(r, c, EMPTYCELL);
                }
            }

            //if cube is not empty then take 0th row,col as general captions
            if(engine.isCubeConnected && engine.IsCubeViewDefined)
            {
                Rows[0].Visible = true;
                Cols[0].Visible = true;
                
                //Hide the 0th row or column as captions if there are no measures or col fields but row fields
                if (engine.ColumnFields.Count == 0 && engine.ValueFields.Count == 0)
                {
                    Rows[0].Visible = false;
                    if (Cols.Count > engine.RowFields.Count)
                        Cols[engine.RowFields.Count].Visible = false;
                }
                    //or if there are not rows or measures but col fields
                else if (engine.RowFields.Count == 0 && engine.ValueFields.Count == 0)
                {
                    Cols[0].Visible = false;
                    if (Rows.Count > engine.ColumnFields.Count)
                        Rows[engine.ColumnFields.Count].Visible = false;
                }                
                //or if there are no dimensions then remove first row and first col
                else if(engine.RowFields.Count == 0 && engine.ColumnFields.Count == 0)
                {
                    Cols[0].Visible = false;
                    // Nothing more to set up when no dimensions are shown.
                    return;
                }
                //or if row fields are absent but only column fields are there then hide 0th col
                else if (engine.RowFields.Count == 0)
                {
                    Cols[0].Visible = false;
                }
            }
        }
        private void UpdateHeaders()
        {
            // go over columns, updating headers
            C1OlapEngine engine = _olapPanel.OlapEngine;
            DataTable table = engine.OlapTable;

            // get row and column totals, setup row fields
            var rowTotals = engine.GetTotalRows();
            var colTotals = engine.GetTotalColumns();

            // set widths on rowfields if available
            for (int c = 0; c < engine.RowFields.Count; c++)
            {
                int w = engine.RowFields[c].Width;
                // A negative stored width means none was set, so the default size is used.
                Cols[c].Width = w < 0 ? Cols.DefaultSize : w;
            }

            // count subtotal columns as well
            foreach (Column col in Cols)
            {
                DataColumn dataColumn = table.Columns[col.Name];
                if (dataColumn != null)
                {
                    bool isTotalCol = colTotals.ContainsKey(dataColumn);
                    C1OlapKey key = engine.GetOlapKey(dataColumn);
                    if (key != null)
                    {
                        C1OlapField valueField = engine.GetOlapKey(dataColumn).ValueField;

                        // hack: engine may return a different key for the total column (can't find out why yet)
                        // this means we get an exception when fetching ValueFields, so we must take that
                        // into account and fix here...
                        if (!engine.isCubeConnected)
                        {
                            col.Width = valueField.Width;
                            col.Format = valueField.Format;
                        }

                        // set column header styles
                        if (isTotalCol)
                        {
                            // style for headers
                            col.StyleFixedNew.MergeWith(_styleColHdrTot);
                            col.Style.MergeWith(_styleTot);
                        }
                        else
                        {
                            col.StyleFixedNew.MergeWith(_styleColHdr);
                        }

                        // set column caption
                        for (int r = 0; r < Rows.Fixed; r++)
                        {
                            this[r, col.Index] = GetKeyCaption(key, r);
                        }
                    }
                }
            }
            // set row headers
            for (int r = 0; r < table.Rows.Count; r++)
            {
                Row row = Rows[r + Rows.Fixed];
                DataRowView drv = row.DataSource as DataRowView;

                // set different style on subtotals
                if (rowTotals.ContainsKey(drv.Row))
                {
                    row.StyleFixedNew.MergeWith(_styleTot);
                    row.StyleNew.MergeWith(_styleTot);
                }

                // set row headers
                C1OlapKey key = engine.GetOlapKey(drv.Row);
                for (int c = 0; c < Cols.Fixed; c++)
                {
                    row[c] = GetKeyCaption(key, c);
                }
            }
            // set up captions for column and row headers
            if (Rows.Fixed > 0)
            {
                // The last fixed row shows the row-field captions above the row headers.
                Row captionRow = Rows[Rows.Fixed - 1];
                for (int c = 0; c < engine.RowFields.Count; c++)
                {
                    captionRow[c] = engine.RowFields[c].GetCaption();
                }
            }
        }
        // get the string used to display a key value
        static string GetKeyCaption(C1OlapKey key, int index)
        {
            // Indexes inside the key's values show the member value; the index just past the
            // fields shows the value-field caption; others show Subtotal, or Total when the key
            // has no values.
            if (index < key.Values.Length)
            {
                return key.GetFormattedValue(index);
            }
            else if (index == key.Fields.Count && key.ValueField != null)
            {
                return key.ValueField.GetCaption();
            }
            else
            {
                return key.Values.Length > 0 ? Resources.Subtotal : Resources.Total;
            }
        }

        // merge headers showing hierarchies
        #region ** merge column and row headers
        void MergeHeaders()
        {
            C1OlapEngine engine = _olapPanel.OlapEngine;
            // get row and column totals, setup row fields
            var rowTotals = engine.GetTotalRows(); 
            var colTotals = engine.GetTotalColumns();
            
            // initialize
            MergedRanges.Clear();

            // merge row headers
            for (int r = Rows.Fixed; r < Rows.Count; r++)
            {
                int maxr = Rows.Count - 1;
                DataRowView drv = Rows[r].DataSource as DataRowView;
                bool isTotalRow = rowTotals.ContainsKey(drv.Row);
                int rowcap = r;
                for (int c = 0; c < Cols.Fixed - 1; c++)
                {
                    // Total rows merge across the row header so the total caption spans the levels
                    // below it; other rows merge downward over equal captions.
                    CellRange merge = !isTotalRow
                        ? GetVerticalRange(rowcap, c, maxr)
                        : GetHorizontalRange(rowcap, c, Cols.Count - 1);
                    if (!merge.IsSingleCell)
                    {
                        merge.Image = null;
                        // Only ranges that span more than one row get a collapse glyph, and only
                        // when subtotals are shown, because collapsing keeps the subtotal row as
                        // the group summary.
                        if (CollapsibleSubtotals && engine.ShowTotalsRows == ShowTotals.Subtotals && merge.r1 != merge.r2)
                        {
                            // The glyph reflects the current visibility, so a group collapsed
                            // before a rebuild still shows as collapsed.
                            merge.Image = RangeHasCollapsedRows(merge) ? _imgCollapsed : _imgExpanded;
                        }
                        MergedRanges.Add(merge);
                    }
                    // Inner header levels may not merge past the parent level's range, so a child
                    // group never spans two parents.
                    maxr = Math.Min(maxr, merge.r2);
                    // Continues after the merged block; the outer loop's increment moves to the
                    // first row of the next group.
                    r = maxr;
                }
            }

            // merge column headers
            var stopColumnLevel = Rows.Fixed - 1;
            if (engine.ValueFields.Count > 1)
                stopColumnLevel--; // columns hold value names, don't collapse them.
            for (int r = 0; r < Rows.Fixed; r++)
            {
                for (int c = Cols.Fixed; c < Cols.Count; c++)
                {
                    // With no data columns there is nothing to merge, and indexing the table would
                    // fail.
                    if (engine.OlapTable.Columns.Count == 0)
                    {
                        break;
                    }
                    DataColumn dataColumn = engine.OlapTable.Columns[c - Cols.Fixed];
                    bool isTotalCol = colTotals.ContainsKey(dataColumn);

                    // Looks up the merge in the header row above so this level cannot merge past
                    // its parent's right edge.
                    int i = r > 0 ? MergedRanges.IndexOf(r - 1, c) : -1;
                    var parentMerge = i >= 0 ? MergedRanges[i] : new CellRange();
                    int maxC = parentMerge.IsValid ? parentMerge.c2 : Cols.Count - 1;

                    // Total columns merge downward over equal captions; other columns merge
                    // sideways within the parent range.
                    CellRange merge = isTotalCol
                        ? GetVerticalRange(r, c, Rows.Count - 1)
                        : GetHorizontalRange(r, c, maxC);

                    // With several value fields, a total column that did not merge downward merges
                    // sideways instead, so the total caption spans its value-name columns.
                    if (merge.IsSingleCell && isTotalCol &&
                        engine.ValueFields.Count > 1)
                    {
                        merge = GetHorizontalRange(r, c, Cols.Count - 1);
                    }
                    if (!merge.IsSingleCell)
                    {
                        merge.Image = null;
                        if (CollapsibleSubtotals && engine.ShowTotalsColumns == ShowTotals.Subtotals && 
                            merge.c1 != merge.c2 && r < stopColumnLevel)
                        {
                            // The glyph reflects the current column visibility, so a group
                            // collapsed before a rebuild still shows as collapsed.
                            merge.Image = RangeHasCollapsedCols(merge) ? _imgCollapsed : _imgExpanded;
                        }
                        MergedRanges.Add(merge);
                        // Continues after the merged block; the loop increment moves to the next
                        // unmerged column.
                        c = merge.c2;
                    }
                }
            }
        }

        bool RangeHasCollapsedRows(CellRange rg)
        {
            for (int i = rg.r1; i <= rg.r2; i++)
            {
                if (!Rows[i].Visible)
                    return true;
            }
                
            return false;
        }

        bool RangeHasCollapsedCols(CellRange rg)
        {
            for (int i = rg.c1; i <= rg.c2; i++)
            {
                if (!Cols[i].Visible)
                    return true;
            }

            return false;
        }

        CellRange GetVerticalRange(int r, int c, int maxRow)
        {
            CellRange cr = GetCellRange(r, c);
            object val = this[r, c];
            for (int i = r + 1; i <= maxRow; i++)
            {
                if (!object.Equals(val, this[i, c])) break;
                cr.r2 = i;
            }
            return cr;
        }
        CellRange GetHorizontalRange(int r, int c, int maxCol)
        {
            CellRange cr = GetCellRange(r, c);
            object val = this[r, c];
            for (int i = c + 1; i <= maxCol; i++)
            {
                if (!object.Equals(val, this[r, i])) break;
                cr.c2 = i;
            }
            return cr;
        }

        void CollapseExpandAllCols(bool expand)
        {
            if (CollapsibleSubtotals && _olapPanel != null && _olapPanel.OlapEngine.ColumnFields.Count > 1 &&
                _olapPanel.OlapEngine.ShowTotalsColumns == ShowTotals.Subtotals)
            {
                BeginUpdate();
                // The last column-field level is the leaf level and has no groups to collapse.
                for (int r = 0; r < _olapPanel.OlapEngine.ColumnFields.Count - 1; r++)
                {
                    // Walks the merged ranges left to right along one header row; stops when the
                    // next range is not valid.
                    for (CellRange rg = GetMergedRange(r, Cols.Fixed); rg.IsValid; rg = GetMergedRange(rg.r1, rg.RightCol + 1))
                    {
                        CollapseExpandColsInternal(rg, expand);
                    }
                }
                EndUpdate();
            }
        }

        void CollapseExpandAllRows(bool expand)
        {
            if (CollapsibleSubtotals && _olapPanel != null && _olapPanel.OlapEngine.RowFields.Count > 1 &&
                _olapPanel.OlapEngine.ShowTotalsRows == ShowTotals.Subtotals)
            {
                BeginUpdate();
                // The last row-field level is the leaf level and has no groups to collapse.
                for (int c = 0; c < _olapPanel.OlapEngine.RowFields.Count - 1; c++)
                {
                    // Walks the merged ranges top to bottom along one header column; stops when
                    // the next range is not valid.
                    for (CellRange rg = GetMergedRange(Rows.Fixed, c); rg.IsValid; rg = GetMergedRange(rg.BottomRow + 1, rg.c1))
                    {
                        CollapseExpandRowsInternal(rg, expand);
                    }
                }
                EndUpdate();
            }
        }

        void CollapseExpandRows(CellRange range, bool expand)
        {
            // With Ctrl held, every merged range in the same header column gets the same expand or
            // collapse, not just the clicked one.
            if ((ModifierKeys & Keys.Control) != 0)
            {
                range = GetMergedRange(Rows.Fixed, range.c1);
                for (; range.IsValid; range = GetMergedRange(range.BottomRow + 1, range.c1))
                {
                    CollapseExpandRowsInternal(range, expand);
                }
            } 
            else
            {
                CollapseExpandRowsInternal(range, expand);
            }
        }

        void CollapseExpandRowsInternal(CellRange range, bool expand)
        {
            if (range.TopRow < range.BottomRow)
            {
                Image img = expand ? _imgExpanded : _imgCollapsed;
                range.Image = img;
                // The bottom row stays visible because it is the group's subtotal row; only the
                // detail rows above it are hidden.
                for (int i = range.TopRow; i < range.BottomRow; i++)
                {
                    Rows[i].Visible = expand;
                }

                // Expanding re-applies each nested group's own image state, so inner groups that
                // were collapsed stay collapsed after the outer group opens.
                if (expand && range.LeftCol < Cols.Fixed - 1)
                {
                    var bottom = range.BottomRow;
                    int c = range.LeftCol + 1;
                    for (int r = range.TopRow; r <= bottom; r++)
                    {
                        img = GetCellImage(r, c);
                        if (img != null)
                        {
                            range = GetMergedRange(r, c);
                            CollapseExpandRowsInternal(range, img == _imgExpanded);
                            // Skips to the end of the nested merged range so each inner group is
                            // processed once.
                            r = range.BottomRow;
                        }
                    }
                }
            }
        }

        void CollapseExpandCols(CellRange range, bool expand)
        {
            // With Ctrl held, every merged range in the same header row gets the same expand or
            // collapse, not just the clicked one.
            if ((ModifierKeys & Keys.Control) != 0)
            {
                range = GetMergedRange(range.r1, Cols.Fixed);
                for (; range.IsValid; range = GetMergedRange(range.r1, range.RightCol + 1))
                {
                    CollapseExpandColsInternal(range, expand);
                }
            }
            else
            {
                CollapseExpandColsInternal(range, expand);
            }
        }

        void CollapseExpandColsInternal(CellRange range, bool expand)
        {
            if (range.LeftCol < range.RightCol)
            {
                C1OlapEngine engine = _olapPanel.OlapEngine;
                Image img = expand ? _imgExpanded : _imgCollapsed;
                range.Image = img;
                // The last ValueFields.Count columns of the range stay visible, so a collapsed
                // group still shows one total column per value field. Example: range 3..10 with 2
                // value fields hides 3..8 and keeps 9 and 10.
                var valueFieldPlus = range.RightCol - engine.ValueFields.Count;
                for (int i = range.LeftCol; i <= valueFieldPlus; i++)
                {
                    Cols[i].Visible = expand;
                }

                // Expanding re-applies each nested column group's own image state, so inner groups
                // that were collapsed stay collapsed.
                if (expand && range.TopRow < Rows.Fixed - 1)
                {
                    var right = range.RightCol;
                    int r = range.TopRow + 1;
                    for (int c = range.LeftCol; c <= right; c++)
                    {
                        img = GetCellImage(r, c);
                        if (img != null)
                        {
                            range = GetMergedRange(r, c);
                            CollapseExpandColsInternal(range, img == _imgExpanded);
                            // Skips to the end of the nested merged range so each inner group is
                            // processed once.
                            c = range.RightCol;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
