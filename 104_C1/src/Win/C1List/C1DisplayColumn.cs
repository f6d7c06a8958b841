using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using C1.Win.C1List.Localization;

namespace C1.Win.C1List {
	/// <summary>
	/// Holds column information for the associated datacolumn including the style
	/// used to render the column (heading,normal,footer) and the column rendering
	/// attributes that can not be assigned to a style such as the column's divider
	/// and column's visibility.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1DisplayColumn : IDisposable {
		internal C1DisplayColumn() {
			m_headingStyle = new Style((C1.Win.C1List.ListBase.View)null);
			m_style = new Style((C1.Win.C1List.ListBase.View)null);
			m_footingStyle = new Style((C1.Win.C1List.ListBase.View)null);
			m_serializing = true;
		}

        #region Fields
        private bool disposedValue;
		internal C1.Win.C1List.ListBase.View m_owner = null;

		// True if visible at design-time
		internal bool m_visible = true;

		private bool m_locked;
		private bool m_allowSizing = true;
		private int m_minWidth;
		private bool m_merge = false;
		private bool m_grouped = false;
		private bool m_allowFocus = true;

		internal Size m_size = new Size(100, 0);
		internal Size m_preferredSize = new Size(100, 0);
		private Point m_location = new Point(0, 0);
			
		private bool m_headerDivider = true;
		private bool m_footerDivider = true;
		private bool m_buttonText = false;
		private bool m_buttonAlways = false;
		private bool m_button = false;
		private bool m_filterButton = false;
		private bool m_noKeyLookuup = false;
		private bool m_autoCompl = false;
		private bool m_autoDropDown = false;
		private bool m_dropDownList = false;
		private bool m_fetchStyle = false;
		internal bool m_serializing = false;
		private bool m_ownerDraw = false;
		internal bool m_isFixed = false;
		internal bool m_fixed;
		private bool m_buttonHeader;
		private bool m_buttonFooter;
		private float m_springRatio;
		internal float SpringRatio
		{
			get { return m_springRatio; }
			set { m_springRatio = value; }
		}

		private Util.GridLines m_gridline = new Util.GridLines();
		private Style m_headingStyle;
		private Style m_style;
		private Style m_footingStyle;

		private TypeCode m_typeCode;
		private int m_dcIdx = -1;

		internal int m_subline;
		internal C1DataColumn m_dataCol;
		#endregion

		#region Column properties
		/// <summary>
		/// Returns the vertical offset of the top of the cell for the current row.
		/// </summary>
		/// <returns>The offset in pixels from the top edge of the control's client area to the top of the cell for the current row.</returns>
		[C1Description("C1DisplayColumn.CellTop", "Returns the vertical offset of the top of the cell for the current row.")]
		[Browsable(false)]
		public int CellTop {
			get {
				return m_owner.getCellTop(this);
			}
		}

		[DefaultValue(false)]
		internal bool AutoDropDown {
			get { 
				return m_autoDropDown;
			}
			set {
				m_autoDropDown = value;
			}
		}
			
		[DefaultValue(false)]
		internal bool AutoComplete {
			get { 
				return m_autoCompl;
			}
			set {
				m_autoCompl = value;
			}
		}
		
		[DefaultValue(false)]
		internal bool DropDownList {
			get { 
				return m_dropDownList;
			}
			set {
				m_dropDownList = value;
			}
		}

		
		/// <summary>
		/// Returns the style used to render the column header.
		/// </summary>
		[C1Description("C1DisplayColumn.HeadingStyle", "Returns the style used to render the column header.")]
		public Style HeadingStyle {
			get {
				return m_headingStyle;
			}
			set {
				m_headingStyle = value;
			}
		}

		

		/// <summary>
		/// Returns the style used to render a column.
		/// </summary>
		[C1Description("C1DisplayColumn.Style", "Returns the style used to render a column.")]
		public Style Style {
			get {
				return m_style;
			}
			set {
				m_style = value;
				OnCaptionStyleChanged();
			}
		}

		/// <summary>
		/// Returns the style used to render the column footer.
		/// </summary>
		[C1Description("C1DisplayColumn.FooterStyle", "Returns the style used to render the column footer.")]
		public Style FooterStyle {
			get {
				return m_footingStyle;
			}
			set {
				m_footingStyle = value;
			}
		}

		
		/// <summary>
		/// Sets or retrieves the columns visibility.
		/// </summary>
		[DefaultValue(true), C1Description("C1DisplayColumn.Visible", "Sets or retrieves the columns visibility.")]
		public bool Visible {
			get {
				// A grouped column always reports as hidden, whatever its own visibility flag
				// holds.
				if (m_grouped) {
					return false;
				}
				return m_visible;
			}
			set {
				if (m_visible != value) {
					if (value) {
						// Showing a column at or before the current left column resets the left
						// column so the scroll origin is worked out again; like the hide branch, it
						// skips this when there is no owner.
						if ((m_owner != null) && (DCIdx <= m_owner.getLeftCol()))
						{
							m_owner.m_leftColumn = -1;
							m_owner.m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_owner.m_splits.IndexOf(m_owner)));
						}
					} else {
						if ((m_owner != null) && (m_owner.getLeftCol() == DCIdx)) {
							m_owner.m_leftColumn = -1;
							m_owner.m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_owner.m_splits.IndexOf(m_owner)));
						}
					}
					
					m_visible = value;
					// The owning views update their widths with the new visibility before the
					// layout is rebuilt.
					if ((m_owner != null) && (m_owner.m_owner != null))
						m_owner.m_owner.m_views.adjustViewColWidth(m_owner, m_dataCol, m_size.Width, value);

					if (m_owner != null) {
						// Subrows are cleared so OnSize counts them again for the new set of
						// visible columns.
						m_owner.m_subrows = 0;
						m_owner.OnSize();
						m_owner.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the ability of a column to receive focus.
		/// </summary>
		[C1Description("C1DisplayColumn.AllowFocus", "Sets or retrieves the ability of a column to receive focus."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(true)]
		public bool AllowFocus {
			get {
				return m_allowFocus;
			}
			set {
				m_allowFocus = value;
			}
		}
				
		/// <summary>
		/// Sets or retrieves the border style of the column.
		/// </summary>
		[C1Description("C1DisplayColumn.ColumnDivider", "Sets or retrieves the style of the border drawn between columns.")]
		public Util.GridLines ColumnDivider {
			get { 
				return m_gridline;
			}
			set {
				m_gridline = value;
			}
		}


		internal void setWidth(int value) {
			m_size.Width = value;
		}
		
		/// <summary>
		///  Sets or retrieves the width of a column.
		/// </summary>
		[DefaultValue(100), C1Description("C1DisplayColumn.Width", "Sets or retrieves the width of a column.")]
		public int Width {
			get { 
				return m_size.Width;
			}
			set {

				// While the user drags a column, only the stored width changes, with no relayout
				// or notification.
				if ((m_owner!=null) && m_owner._colMoving) {
					m_size.Width = value;
					return;
				}


				if (m_size.Width != value) {
					bool notifymove = false;

					// A change to or from zero width hides or shows the column, so the left column
					// has to be worked out again, just as the Visible setter does.
					if (value == 0 || m_size.Width == 0)
						notifymove = true;
					
					if (notifymove && (m_owner != null) && (m_owner.getLeftCol() == DCIdx)) {
						m_owner.m_leftColumn = -1;
						m_owner.m_owner.NotifyLeftColChange(new SplitEventArgs(m_owner.m_owner.m_splits.IndexOf(m_owner)));
					}

					
					m_size.Width = value;
					
					// Width propagation to sibling views is skipped while the owner is already
					// resizing, so a resize pass does not start another one.
					if ((m_owner != null) && (m_owner.m_owner != null) && (!m_owner.m_onsizing))
						m_owner.m_owner.m_views.adjustViewColWidth(m_owner, m_dataCol, value, m_visible);

					if (m_owner != null) {
						m_owner.OnSize();
						m_owner.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the height of a column.
		/// </summary>
		[DefaultValue(0), C1Description("C1DisplayColumn.Height", "Sets or retrieves the height of a column.")]
		public int Height {
			get { 
				return m_size.Height;
			}
			set {
				if (m_size.Height != value) {
					m_size.Height = value;
					OnCaptionStyleChanged();
				}
			}
		}
		
		internal int Left {
			get {
				return m_location.X;
			}
			set {
				m_location.X = value;
			}
		}

		internal int Top {
			get {
				return m_location.Y;
			}
			set {
				m_location.Y = value;
			}
		}

		
		[DefaultValue(false)]
		internal bool Locked {
			get { 
				return m_locked;
			}
			set {
				m_locked = value;
			}
		}

		[DefaultValue(false)]
		internal bool Merge {
			get { 
				return m_merge;
			}
			set {
				if (m_merge != value) {
					m_merge = value;
					OnCaptionStyleChanged();
				}
			}
		}

		internal bool Grouped {
			get { 
				return m_grouped;
			}
			set {
				m_grouped = value;
			}
		}

		/// <summary>
		/// Fix the column so it will not scroll.
		/// </summary>
		/// <param name="v">True - fix column, false - do not fix.</param>
		/// <example>
		/// This method will allow the user to toggle the fixing of a column.
		/// <code>
		/// check = !check;
		/// c1List1.DisplayColumns[0].FixColumn(check);
		/// </code>
		/// </example>
		public void FixColumn(bool v) {
			// Fixing puts the column first in the fixed block, and unfixing sends it to the last
			// position.
			int len = m_owner.MaxCols;

			if (v) {
				this.FixColumn(v, 0);
			} else {
				this.FixColumn(v, len - 1);
			}
		}

		/// <summary>
		/// Fixes or unfixes the column so it will not scroll and can change 
		/// its position.
		/// </summary>
		/// <param name="v">True - fix column, false - do not fix.</param>
		/// <param name="pos">The order position of the column.</param>
		/// <example>
		/// This function sets the first column fixed.
		/// <code>
		/// if (c1List1.DisplayColumns.Count > 0) {
		///     c1List1.DisplayColumns[0].FixColumn(true, c1List1.DisplayColumns.Count - 1);
		/// }
		/// </code>
		/// </example>
		public void FixColumn(bool v, int pos) {
			int cidx = this.DCIdx;

			if (v) {
				// Fixing one more column must not exceed the total column count; this check runs
				// before the duplicate check, so fixing an already fixed column when all columns
				// are fixed still throws.
				if ((m_owner.m_fixedColIndices.Count + 1) > m_owner.MaxCols) {
					throw new Exception("The fixed columns must be less or equal to the total columns.");
				}
				if (m_owner.m_fixedColIndices.Contains(cidx)) {
					return;
				}
				// The position is clamped into the fixed block, from 0 to the current fixed count,
				// so a fixed column never lands after an unfixed one.
				if (pos > m_owner.m_fixedColIndices.Count) {
					pos = m_owner.m_fixedColIndices.Count;
				} else if (pos < 0) {
					pos = 0;
				}

				m_owner.m_fixedColIndices.Add(cidx);

				m_owner.m_columns.RemoveAt(m_owner.m_columns.IndexOf(this));
				m_owner.m_columns.Insert(pos, this);

				// Only the first column in the order gets its Fixed flag set, whatever position
				// this column was moved to.
				m_owner.m_columns[0].Fixed = true;
				// Fixed columns cannot be resized interactively, and unfixing does not turn sizing
				// back on.
				this.AllowSizing = false;
				m_owner.GetFixedTotalWidth();
				m_owner.computeColumnPositions();
				// Fixed widths and column positions are recomputed before the scroll position is
				// reset, because the layout in OnSize depends on them.
				m_owner.m_scrollPos = 0;
				m_owner.OnSize();

			} else {
				if (!m_owner.m_fixedColIndices.Contains(cidx)) {
					return;
				}
				m_owner.m_fixedColIndices.Remove(cidx);
			
				int fcount = m_owner.m_fixedColIndices.Count;
				
				// An unfixed column is kept after the remaining fixed columns and no further than
				// the last slot; with 2 fixed and 6 columns, the position is clamped to 2 through
				// 5.
				if(pos < fcount) {
					pos = fcount;
				} else if (pos >= m_owner.MaxCols - 1) {
					pos = m_owner.MaxCols - 1;
				}

				m_owner.m_columns.RemoveAt(m_owner.m_columns.IndexOf(this));
				m_owner.m_columns.Insert(pos, this);

				m_owner.m_leftColumn = -1;
				m_owner.m_fixScrollLeft = 0;
				m_owner.GetFixedTotalWidth();
				m_owner.computeColumnPositions();
				m_owner.m_scrollPos = 0;
				m_owner.OnSize();
			}
		}

		/// <summary>
		/// Whether this column is fixed or not.
		/// </summary>
		private bool Fixed {
			get {
				return m_fixed;
			}
			set {
				if (m_fixed == value) {
					return;
				}
				m_fixed = value;
			}
		}

		/// <summary>
		/// Gets the sub line number of a clump. The sub lines are not visible to the user. Instead, they are used to
		/// create layouts.  A clump with one sub line will appear as a two lined clump to the user. The C1DisplayColumn with sub line 1
		/// will appear below the C1DisplayColumn with subline 0.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public int SubLine {
			get {
				return m_subline;
			}
		}

		
		[DefaultValue(false)]
		internal bool Collapse {
			get { 
				return m_noKeyLookuup;
			}
			set {
				m_noKeyLookuup = value;
			}
		}

		// Allow this column to be resized 
		/// <summary>
		/// Sets or retrieves interactive column resizing.
		/// </summary>
		[C1Description("C1DisplayColumn.AllowSizing", "Sets or retrieves interactive column resizing.")]
		[DefaultValue(true)]
		public bool AllowSizing {
			get {
				if (m_grouped) {
					return false;
				}
				return m_allowSizing;
			}
			set {
				m_allowSizing = value;
			}
		}

		[DefaultValue(false)]
		internal bool ButtonText {
			get {
				return m_buttonText;
			}
			set {
				if (m_buttonText != value) {
					m_buttonText = value;
					OnCaptionStyleChanged();
				}
			}
		}

		[DefaultValue(false)]
		internal bool ButtonAlways {
			get {
				return m_buttonAlways;
			}
			set {
				if (m_buttonAlways != value) {
					m_buttonAlways = value;
					OnCaptionStyleChanged();
				}
			}
		}

		[DefaultValue(false)]
		internal bool Button {
			get {
				return m_button;
			}
			set {
				if (m_button != value) {
					m_button = value;
					OnCaptionStyleChanged();
				}
			}
		}

		[DefaultValue(false)]
		internal bool FilterButton {
			get {
				return m_filterButton;
			}
			set {
				if (m_filterButton != value) {
					m_filterButton = value;
					OnCaptionStyleChanged();
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the minimum width a column can resize to when in springmode.
		/// </summary>
		[DefaultValue(0), C1Description("C1DisplayColumn.MinWidth", "Sets or retrieves the minimum width a column can resize to when in springmode.")]
		public int MinWidth {
			get {
				return m_minWidth;
			}
			set {
				m_minWidth = value;
			}
		}


		/// <summary>
		/// Sets or retrieves whether to display the divider for this column in the header area.
		/// </summary>
		[DefaultValue(true), C1Description("C1DisplayColumn.HeaderDivider", "Sets or retrieves whether to display the divider for this column in the header area.")]
		public bool HeaderDivider {
			get {
				return m_headerDivider;
			}
			set {
				if (m_headerDivider != value) {
					m_headerDivider = value;
					OnCaptionDividerChanged();
				}
			}
		}

		/// <summary>
		/// Sets or retrieves whether to display the divider for this column in the footer area.
		/// </summary>
		[DefaultValue(true), C1Description("C1DisplayColumn.FooterDivider", "Sets or retrieves whether to display the divider for this column in the footer area.")]
		public bool FooterDivider {
			get {
				return m_footerDivider;
			}
			set {
				if (m_footerDivider != value) {
					m_footerDivider = value;
					OnCaptionStyleChanged();
				}
			}
		}
		
		/// <summary>
		/// Sets or retrieves whether the FetchSellaRex event will be raised for a column.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DisplayColumn.FetchStyle", "Sets or retrieves whether the FetchSellaRex event will be raised for a column.")]
		public bool FetchStyle {
			get { 
				return m_fetchStyle;
			}
			set {
				if (m_fetchStyle != value) {
					m_fetchStyle = value;
					OnCaptionStyleChanged();
				}
			}
		}


		/// <summary>
		/// Controls whether a column header will act like a standard button.
		/// </summary>
		/// <remarks>Specifically this will cause the HeadingStyle.Button property to be set to true
		/// whenever the mouse cursor is directly over the header of the column.  In addition,
		/// the ButtonText style will be set when the mouse is pressed over the header of the column.</remarks>
		[DefaultValue(false)]
		[C1Description("C1DisplayColumn.ButtonHeader", "Controls whether a column header will act like a standard button.")]
		public bool ButtonHeader {
			get { 
				return m_buttonHeader;
			}
			set {
				m_buttonHeader = value;
			}
		}
		
		/// <summary>
		/// Controls whether a column footer will act like a standard button.
		/// </summary>
		/// <remarks>Specifically this will cause the FooterStyle.Button property to be set to true
		/// whenever the mouse cursor is directly over the footer of the column.  In addition,
		/// the FooterButtonText style will be set when the mouse is pressed over the footer of the column.</remarks>
		[DefaultValue(false)]
		[C1Description("C1DisplayColumn.ButtonFooter", "Controls whether a column footer will act like a standard button.")]
		public bool ButtonFooter {
			get { 
				return m_buttonFooter;
			}
			set {
				m_buttonFooter = value;
			}
		}
		
		/// <summary>
		/// Sets or retrieves whether cells in this column are drawn by the user in the OwnerDrawCell event.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DisplayColumn.OwnerDraw", "Sets or retrieves whether cells in this column are drawn by the user in the OwnerDrawCell event.")]
		public bool OwnerDraw {
			get { 
				return m_ownerDraw;
			}
			set {
				m_ownerDraw = value;
			}
		}
		
		/// <summary>
		/// Returns the C1DataColumn associated with this column.
		/// </summary>
		[Browsable(false), C1Description("C1DisplayColumn.DataColumn", "Returns the C1DataColumn associated with this column.")]
		public C1DataColumn DataColumn {
			get { 
				return m_dataCol;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected virtual int DCIdx {
			// While the column is still being deserialized it has no owner, so the index is -1
			// instead of a lookup through the owner.
			get { 
				if (m_serializing)
					return -1;
				else
					return m_owner.m_owner.m_gridColumns.IndexOf(m_dataCol);
			}
			set {
				m_dcIdx = value;
			}
		}

		#endregion

		#region Column Style Functions
		/// <summary>
		/// AddSellaRex lets you assign a styles element's attributes
		/// to a cell based on the indicated condition flags (CellStateInfo sets)
		/// and/or a regular expression.
		/// </summary>
		/// <param name="condition">Cell state. Use to defines a condition where this style can be applied to the cell.</param>
		/// <param name="style">Style to be used to render this cell.</param>
		/// <remarks>
		/// <para>AddSellaRex works iteratively. Therefore, if you add more than one style with set
		/// conditions, the normal style will be first applied to the cell and then the modified styles
		/// will be applied in the order of their addition.</para></remarks>
		public void AddSellaRex(SellaRexFlag condition, Style style) {
			m_style.addStatusCondition(condition, style);
			OnCaptionStyleChanged();
		}

		/// <summary>
		/// AddRegexSellaRex works in a similar fashion to the cell styles added
		/// using AddSellaRex. You set each cell style using an enumerated
		/// SellaRexFlag value, which specifies how the style will be applied.
		/// In addition to the SellaRexFlag, in AddRegexSellaRex(), you also
		/// specify a regular expression that makes the style conditional upon the
		/// data value.
		/// </summary>
		/// <param name="condition">cell state, use to defines a condition where this style can be applied to the cell.</param>
		/// <param name="style">Style that should be applied to the cell.</param>
		/// <param name="regex">Regular expression that you defined in order to make the style conditional based on the table's column value.</param>
		/// <remarks>
		/// <para>AddRegexSellaRex works iteratively. Therefore, if you add more than one style with set
		/// conditions, the normal style will be first applied to the cell and then the modified
		/// styles will be applied in the order of their addition.</para></remarks>
		public void AddRegexSellaRex(SellaRexFlag condition, Style style, string regex) {
			m_style.addRegexCondition(condition, regex, style);
			OnCaptionStyleChanged();
		}

		/// <summary>
		/// ClearSellaRex lets you remove a style assigned to a status condition.
		/// </summary>
		/// <param name="condition">Cell state.</param>
		public void ClearSellaRex(SellaRexFlag condition) {
			m_style.clearStatusCondition(condition);
			OnCaptionStyleChanged();
		}

		/// <summary>
		/// ClearRegexSellaRex lets you remove all regex styles assigned to a status condition.
		/// </summary>
		/// <param name="condition">Cell state.</param>
		public void ClearRegexSellaRex(SellaRexFlag condition) {
			m_style.clearRegexCondition(condition, "");
			OnCaptionStyleChanged();
		}

		/// <summary>
		/// ClearRegexSellaRex lets you remove a regex style assigned to a status
		/// condition. In order to remove the regular expression style you must
		/// specify, as a parameter, the same regular expression that you used to
		/// first assign the style.
		/// </summary>
		/// <param name="condition">Cell state.</param>
		/// <param name="regex">Regular expression.</param>
		public void ClearRegexSellaRex(SellaRexFlag condition, string regex) {
			m_style.clearRegexCondition(condition, regex);
			OnCaptionStyleChanged();
		}
		#endregion

		#region Internal and virutal methods
		/// <summary>
		/// Resizes this column to either the width of the column header, the width
		/// of the widest visible cell, or the width of the widest cell in the
		/// data source table.
		/// </summary>
		public void AutoSize() {
			m_owner.AutoSizeCol(this);
		}

		/// <summary>
		/// Attach links a deserialized column to its owner; the data column is looked up from the
		/// stored index, so that index has to be set first.
		/// </summary>
		internal void Attach(C1.Win.C1List.ListBase.View owner) {
			m_owner			= owner;
			m_headingStyle.Attach(owner.m_owner);
			m_style.Attach(owner.m_owner);
			m_footingStyle.Attach(owner.m_owner);
			// The stored index must be a valid position in the owner's grid columns or this
			// indexer fails.
			m_dataCol		= m_owner.m_owner.m_gridColumns[m_dcIdx];
			m_serializing	= false;
			this.OnCreation();
		}
		
		internal C1DisplayColumn(C1.Win.C1List.ListBase.View v, C1DataColumn g) {
			m_owner = v;
			createStyles();			// stash the column's aggregated style here

			m_typeCode = System.Type.GetTypeCode(g.DataType);

			// Set default text alignment

			setAlignment();

			// OnCreation is called before the data column is assigned, so the style handlers hook
			// up without needing it.
			m_size.Height = m_owner.DefaultRowHeight;
			this.OnCreation();
			m_dataCol = g;

			// The base default column width can be modified, if just temporarily.
			int defcol = m_owner.m_owner.m_defColWidth;
			if (defcol != 0)
				m_size.Width = defcol;
		}
		
		internal C1DisplayColumn(C1.Win.C1List.ListBase.View v) {
			m_owner = v;
			createStyles();			// stash the column's aggregated style here

			m_headingStyle.HorizontalAlignment = AlignHorzEnum.Near;
			m_style.HorizontalAlignment = AlignHorzEnum.Near;

			m_typeCode = TypeCode.String;
			setAlignment();
			this.OnCreation();
		}

		// Copy a displayColumn but update it for a different owner
		internal C1DisplayColumn(C1.Win.C1List.ListBase.View v, C1DisplayColumn other) {
			m_owner = v;

			// Copy styles
			m_headingStyle = Style.AddStyle(null, m_owner.m_styleHeading);
			m_headingStyle.setAttributes(other.m_headingStyle);
			m_style = Style.AddStyle(null, m_owner.m_styleNormal);
			m_style.setAttributes(other.m_style);
			m_footingStyle = Style.AddStyle(null, m_owner.m_styleFooter);
			m_footingStyle.setAttributes(other.m_footingStyle);

			// copy display column properties
			m_visible					= other.m_visible;
			m_allowFocus				= other.m_allowFocus;
			m_allowSizing				= other.m_allowSizing;
			m_locked					= other.m_locked;
			m_minWidth					= other.m_minWidth;
			m_size						= other.m_size;
			m_preferredSize				= other.m_preferredSize;
			m_location					= other.m_location;
			m_typeCode					= other.m_typeCode;
			m_merge						= other.m_merge;
			m_grouped					= other.m_grouped;
			m_noKeyLookuup				= other.m_noKeyLookuup;
			m_subline					= other.m_subline;
			m_dataCol					= other.m_dataCol;
			m_buttonText				= other.m_buttonText;
			m_buttonAlways				= other.m_buttonAlways;
			m_button					= other.m_button;
			m_filterButton				= other.m_filterButton;
			m_headerDivider				= other.m_headerDivider;
			m_footerDivider				= other.m_footerDivider;
			m_fetchStyle				= other.m_fetchStyle;
			m_autoCompl					= other.m_autoCompl;
			m_autoDropDown				= other.m_autoDropDown;
			m_dropDownList				= other.m_dropDownList;
			m_buttonHeader				= other.m_buttonHeader;
			m_buttonFooter				= other.m_buttonFooter;
			m_ownerDraw					= other.m_ownerDraw;

			// The divider settings are copied into a new object so changes to one column's
			// dividers do not reach the other.
			m_gridline = new Util.GridLines(other.m_gridline);
			
			this.OnCreation();
		}

		/// <summary>
		/// The design clone is made with the parameterless constructor, so it has no owner and is
		/// still marked as serializing.
		/// </summary>
		internal C1DisplayColumn DesignClone() {
			C1DisplayColumn o = new C1DisplayColumn();
			CopyProps(this, o);
			return o;
		}

		/// <summary>
		/// Styles and dividers are copied by reference, not duplicated, so the target shares them
		/// with the source.
		/// </summary>
		internal void CopyProps(C1DisplayColumn p, C1DisplayColumn q) {
			q.m_allowFocus			= p.m_allowFocus;
			q.m_allowSizing			= p.m_allowSizing;
			q.ColumnDivider			= p.ColumnDivider;
			q.m_fetchStyle			= p.m_fetchStyle;
			q.m_footerDivider		= p.m_footerDivider;
			q.m_headerDivider		= p.m_headerDivider;
			q.FooterStyle			= p.FooterStyle;
			q.HeadingStyle			= p.HeadingStyle;
			q.Height				= p.Height;
			q.MinWidth				= p.MinWidth;
			q.OwnerDraw				= p.OwnerDraw;
			q.m_visible				= p.m_visible;
			// Width is set through its property, so an attached target runs the full relayout;
			// Visible is copied through the field and skips it.
			q.Width					= p.Width;
			q.Style					= p.Style;
		}

		internal void SetDesignProp(C1DisplayColumn p) {
			CopyProps(p, this);
		}

		#endregion

		#region IDisposable Members

		public void Dispose() {
            Dispose(true);
		}

		/// <summary>
		/// Handlers are removed with the same delegates OnCreation added, so every path that calls
		/// OnCreation must also be disposed; footer changes use the heading handler on both sides.
		/// </summary>
		public virtual void Dispose(bool disposing) {
            if (!this.disposedValue) {
                if (disposing) {
					// unhook style related events
					m_headingStyle.StyleChanged -= new C1.Win.C1List.Styles.StyleEventHandler(OnHeadingStyleChanged);
					m_style.StyleChanged -= new C1.Win.C1List.Styles.StyleEventHandler(OnNormalStyleChanged);
					m_footingStyle.StyleChanged -= new C1.Win.C1List.Styles.StyleEventHandler(OnHeadingStyleChanged);
					m_gridline.LineChanged -= new C1.Win.C1List.Util.GridLines.LineStyleEventHandler(OnColumnLineChanged);
					// Styles are removed from the owner's style context by name, which needs the
					// owner chain to be set.
					m_owner.m_owner._styleContext.RemoveStyle(this.m_headingStyle.Name);
					m_owner.m_owner._styleContext.RemoveStyle(this.m_style.Name);
					m_owner.m_owner._styleContext.RemoveStyle(this.m_footingStyle.Name);
				}
				this.disposedValue = true;
			}
		}
		#endregion


		private void createStyles() {
			// styles
			m_headingStyle = Style.AddStyle(null, m_owner.m_styleHeading);
			m_style = Style.AddStyle(null, m_owner.m_styleNormal);
			m_footingStyle = Style.AddStyle(null, m_owner.m_styleFooter);

		}

		/// <summary>
		///  Convert a C1DisplayColumn to a String
		/// </summary>
		public override string ToString() {
			return this.m_dataCol != null ? this.m_dataCol.ToString() : base.ToString();
		}

		//
		// Event handling for colors & column dividers
		//
		private void OnCreation() {
			m_headingStyle.StyleChanged += new C1.Win.C1List.Styles.StyleEventHandler(OnHeadingStyleChanged);
			m_style.StyleChanged += new C1.Win.C1List.Styles.StyleEventHandler(OnNormalStyleChanged);
			m_footingStyle.StyleChanged += new C1.Win.C1List.Styles.StyleEventHandler(OnHeadingStyleChanged);
			m_gridline.LineChanged += new C1.Win.C1List.Util.GridLines.LineStyleEventHandler(OnColumnLineChanged);
		}

		private void OnHeadingStyleChanged(System.Object sender, C1.Win.C1List.Styles.StyleEventArgs e) {
			// update status of owner
			if (m_owner != null) {
				m_owner.OnCaptionStyleChanged(this);
			}
		}

		private void OnNormalStyleChanged(System.Object sender, C1.Win.C1List.Styles.StyleEventArgs e) {
			OnCaptionStyleChanged();
		}

		private void OnColumnLineChanged(System.Object sender, System.EventArgs e) {
			// update status of owner
			if (m_owner != null) {
				m_owner.OnColumnLineChanged(this);
			}
		}

		private void OnCaptionStyleChanged() {
			// update status of owner
			if (m_owner != null) {
				m_owner.OnNormalStyleChanged(this);
			}
		}

		private void OnCaptionDividerChanged() {
			// update status of owner
			if (m_owner != null) {
				m_owner.OnCaptionDividerChanged(this);
			}
		}

		//
		// Other methods
		//
		private void setAlignment() {
			AlignHorzEnum def = AlignHorzEnum.Near;
			bool set = true;

			// Boolean values are centered and numbers and dates are right aligned; every other
			// type, strings included, keeps the near alignment.
			switch (m_typeCode) {
				case TypeCode.Boolean:				// 0x03
					def = AlignHorzEnum.Center;	// check mark will be displayed
					break;
				case TypeCode.DateTime:				// 0x10
					def = AlignHorzEnum.Far;
					break;
				case TypeCode.Decimal:				// 0x0f
					def = AlignHorzEnum.Far;
					break;
				case TypeCode.Double:				// 0x0e
					def = AlignHorzEnum.Far;
					break;
				case TypeCode.Int16:				// 0x07
					def = AlignHorzEnum.Far;
					break;
				case TypeCode.Int32:				// 0x09
					def = AlignHorzEnum.Far;
					break;
				case TypeCode.Int64:				// 0x0b
					def = AlignHorzEnum.Far;
					break;
				case TypeCode.Single:				// 0x0d
					def = AlignHorzEnum.Far;
					break;
				case TypeCode.UInt16:				// 0x08
					def = AlignHorzEnum.Far;
					break;
				case TypeCode.UInt32:				// 0x0a
					def = AlignHorzEnum.Far;
					break;
				case TypeCode.UInt64:				// 0x0c
					def = AlignHorzEnum.Far;
					break;
			}
		
			if (set) {
				m_headingStyle.HorizontalAlignment = def;
				m_style.HorizontalAlignment = def;
			}
		}

		/// <summary>
		/// Gets the caption of the associated data column.
		/// </summary>
		public string Name {
			get { return m_dataCol != null ? m_dataCol.Caption : string.Empty;}
		}
	}

	#region QuickColStyle internal classes
	internal class cellCond {
		internal SellaRexFlag	status;		// checkbox condition
		internal Style				style;

		internal cellCond(SellaRexFlag qcds, Style s) {
			style = s;
			status = qcds;
		}

		// copy by value
		internal cellCond(cellCond other) {
			status = other.status;	// only needs reference
			style = other.style;
		}

		internal virtual CellCondEnum getType() {
			return CellCondEnum.CCOND_STATUS;
		}

		internal virtual bool match(out Style result, SellaRexFlag qcds, string text) {
			result = null;

			// A status condition matches when the flags are equal, when they share any bit, or
			// when the condition was added for all cells, so a cell with several state flags picks
			// up every condition that names one of them.
			if (status == qcds || ((status & qcds) != 0) || SellaRexFlag.AllCells == status) {
				result = style;
				return true;
			}
			return false;
		}


		// compare attributes
		virtual internal bool isEqual(cellCond other) {
			if (status == other.status && getType() == CellCondEnum.CCOND_STATUS && getType() == other.getType()) {
				return true;
			}
			return false;
		}
	}

	
	// quick cell style for status and regular expressions
	internal class cellCondRegex : cellCond {
		System.Text.RegularExpressions.Regex	expr;		// expression
		internal	string	expr_text;	// regular expr

		internal cellCondRegex(SellaRexFlag qcds, Style s, string reg) : base(qcds, s) {
			SetExpression(reg);
		}

		internal override CellCondEnum getType() {
			return CellCondEnum.CCOND_REGEX;
		}

		void SetExpression(string val) {
			if (val != null) {
				// Trim returns a new string and its result is discarded here, so surrounding
				// spaces stay part of the pattern and a string of spaces still builds an
				// expression.
				val.Trim();
				if (val.Length > 0) {
					expr = new System.Text.RegularExpressions.Regex(val, System.Text.RegularExpressions.RegexOptions.Compiled);
					expr_text = (string) val.Clone();
				} else {
					expr_text = string.Empty;
				}
			} else {
				expr_text = string.Empty;
			}
		}


		/// <returns>Boolean indicating if match was successful</returns>
		internal override bool match(out Style result, SellaRexFlag qcds, string text) {
			result = null;

			// just bail on regex if there is no text
			if (text.Length == 0 || expr == null)
				return false;

			// does the condition apply to this status
			if (status == qcds || ((status & qcds) != 0) || SellaRexFlag.AllCells == status) {
				if (expr.Match(text).Success) {
					result = style;
					return true;
				}
			}
			return false;
		}

		// override to add compare of regex text
		internal override bool isEqual(cellCond other) {
			// The base comparison returns true only when the other condition is a plain status
			// condition with the same flags, so that case is not equal to a regex condition.
			if (base.isEqual(other)) return false;

			// return false if cast fails
			cellCondRegex o = other as cellCondRegex;
			if (o == null) return false;

			// compare string that represents our expression -- could use regexp.ToString()
			string oexpr = o.expr_text;
			// test these first
			if (oexpr.Length > 0 && expr_text.Length > 0) {
				// Two non-empty patterns are equal when they match ignoring case under the
				// invariant culture, so "abc" and "ABC" count as the same regex condition.
				return string.Compare(oexpr, expr_text, true, CultureInfo.InvariantCulture) == 0;
			}
			// If either pattern is empty the result is false, because both lengths must be
			// non-zero for it to be true and that case was already handled above.
			return expr_text.Length != 0 && oexpr.Length != 0;
		}
	}
    #endregion

    #region ColumnSelectionHandler
    internal class ColumnSelectionHandler {
		private C1DataColumn m_startSel;
		private SelectedColumnCollection m_selColumns;		
		private C1.Win.C1List.ListBase.View m_view;

		internal ColumnSelectionHandler(C1.Win.C1List.ListBase.View v, SelectedColumnCollection sc) {
			m_view = v;
			m_selColumns = sc;
		}

		internal void HandleSelCol(int col) {
			Keys ctskeys = System.Windows.Forms.Control.ModifierKeys;

			// Shift is tested before Control, so shift and control together extend the range.
			if ((ctskeys & Keys.Shift) != 0) {
				SelectColRange(col);
			} else if ((ctskeys & Keys.Control) != 0) {
				// A control click on a column that is already selected leaves the selection
				// unchanged rather than toggling it off.
				if (!m_view.m_columns[col].m_dataCol.m_selected) {
					SelectCol(col);
				}
			} else {
				UnSelectAll();
				SelectCol(col);
			}

			// The selection event is raised after every click, whether or not the selection
			// changed.
			ColEventArgs args = new ColEventArgs(col);
			m_view.m_owner.NotifyColSelected(args);
		}

		internal void SelectColRange(int col) {
			// With no anchor yet, a shift click only selects the clicked column and makes it the
			// anchor for the next shift click.
			if (m_startSel == null) {
				C1DisplayColumn c = m_view.m_columns[col];
				m_startSel = c.m_dataCol;
				c.m_dataCol.m_selected = true;
				m_selColumns.Add(c.m_dataCol);
				m_view.InvalidateColumn(col);
				return;
			}

			// If the anchor column is no longer in the view, current stays 0 and the range runs
			// from the first column to the clicked one.
			int current = 0;
			for (int i = 0; i < m_view.m_columns.Count; i++) {
				if (m_startSel == m_view.m_columns[i].m_dataCol) {
					current = i;
					break;
				}
			}
			m_selColumns.Clear();

			// The range is inclusive at both ends and works in either direction; with an anchor at
			// 5 and a click at 2, columns 2 through 5 are selected.
			for (int j = Math.Min(col, current); j <= Math.Max(col, current); j++) {
				m_selColumns.Add(m_view.m_columns[j].m_dataCol);
			}

		}

		internal void SelectCol(int col) {
			// When columns are already selected, adding one keeps the existing anchor and current
			// column and skips duplicates; only the first selection sets the anchor and current
			// column.
			if (m_selColumns.Count > 0) {
				C1DisplayColumn c = m_view.m_columns[col];

				if (m_selColumns.IndexOf(c.m_dataCol) == -1) {
					m_selColumns.Add(c.m_dataCol);
				}
				return;
			}
			C1DisplayColumn c2 = m_view.m_columns[col];
			m_view.m_currentColumn = col;
			m_startSel = c2.m_dataCol;
			m_selColumns.Add(c2.m_dataCol);
		}

		internal void UnSelectAll() {
			m_startSel = null;
			m_selColumns.Clear();
		}
	}
	#endregion
}
