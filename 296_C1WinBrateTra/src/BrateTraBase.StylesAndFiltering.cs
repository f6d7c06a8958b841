using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using C1.Win.BrateTra.Util.BaseControls;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing.Design;
using IListSource = System.ComponentModel.IListSource; // IListSource ambiguous with System.Collections.IListSource
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
	#region ** BrateTraBase

    /// <summary>
    /// Control that is capable to present data in the table form.
    /// </summary>
    public abstract partial class BrateTraBase : C1.Win.BrateTra.Util.BaseControls.ScrollableControl,
        C1.Win.BrateTra.MultiRow.IFlexGridMultiRow,
        C1.Util.Localization.ICustomLocalizer,
        C1.Win.CoditionalFormatting.IFormattableView,
        IFlexDataGrid,
        System.ComponentModel.ISupportInitialize
    {
		#region Back style and visual style

        /// <summary>
        /// Occurs when a tooltip is about to be displayed.
        /// </summary>
        [Obsolete("Use the ShowScrollTip event instead."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event RowColEventHandler BeforeScrollTip;

        /// <summary>
        /// Fires the <see cref='E:C1.Win.BrateTra.BrateTraBase.BeforeScrollTip'/> event
        /// </summary>
        /// <param name="e">A <see cref="T:C1.Win.BrateTra.RowColEventArgs"/> that contains the event data.
        /// </param>
        [Obsolete("Use the ShowScrollTip event instead."), EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnBeforeScrollTip(RowColEventArgs e)
        {
            if (BeforeScrollTip != null)
            {
                BeforeScrollTip(this, e);
            }
        }


		//------------------------------------------------------------------------------------
		#region ** VisualStyle & RendererFactory
        
        [C1Description("VisualStyle", "Gets or sets a value that determines the overall appearance of the control.")]
		[C1Category("Appearance")]
        public VisualStyle VisualStyle
		{
			// The value is ambient. Until it is set explicitly, it follows the container's value.
			get { return _ambVisualStyle.GetValue(this); }
			set
			{
                // The previous value is read before assigning, so OnVisualStyleChanged fires only
                // on a real change. Restyling and the renderer update still run every time.
                var old = _ambVisualStyle.GetValue(this);
				_ambVisualStyle.SetValue(this, value);
				// A Custom style keeps the user's styles untouched. Any built-in style rebuilds
				// the default styles and scroll bar look for that theme.
				if (value != C1.Win.BrateTra.VisualStyle.Custom)
				{
					this.Styles.ReinitStyleContext(VisualStyle); //Init default styles with current visual style
                    if (ThemeScrollBars != null)
                    {
                        ThemeScrollBars.ResetScrollBarsStyle();
                    }
				}

				// Runs even for Custom, which clears the theme renderer so that only a user
				// Renderer, if any, paints.
				UpdateRenderer();

                if (old != value)
                {
                    OnVisualStyleChanged();
                }
			}
		}

        /// <summary>
        /// Called after the value of the <see cref="VisualStyle"/> property has been changed.
        /// </summary>
        protected virtual void OnVisualStyleChanged()
        {
        }

		/// <summary>
		/// Determines whether to persist the VisualStyle property.
		/// </summary>
		/// <returns>True if the VisualStyle property value has been provided by property assignment,
		/// false otherwise. This is useful only if the container has Ambient values.</returns>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			return _ambVisualStyle.ShouldSerializeValue(this);
		}

		/// <summary>
		/// Resets this AmbientVisualStyle property to be controlled by the container.
		/// </summary>
		public void ResetVisualStyle()
		{
			_ambVisualStyle.ResetValue();
			this.Styles.ReinitStyleContext(VisualStyle);
			UpdateRenderer();
		}

		/// <summary>
		/// Called when the container's ambient style changes. Styles are rebuilt only when three
		/// things hold: the grid has a model, the style was not set explicitly, and the current
		/// styles still equal the saved defaults. This keeps user style edits from being
		/// overwritten.
		/// </summary>
		protected virtual void OnAmbientChangedVisualStyle()
		{
			if (_gridModel != null && VisualStyle != VisualStyle.Custom &&
				!ShouldSerializeVisualStyle() &&
				_defaultStyles == Styles.BuildString(true))
			{
				this.Styles.ReinitStyleContext(VisualStyle);
			}

			UpdateRenderer();
		}

		/// <summary>
		/// Maps VisualStyle to a theme renderer. Custom and any unlisted value give null, so
		/// GetRenderer returns only the user renderer.
		/// </summary>
		void UpdateRenderer()
		{
			switch (VisualStyle)
			{
				case VisualStyle.Custom:
					_vsRenderer = null;
					break;
				case VisualStyle.System:
					_vsRenderer = new GridRendererSystem();
					break;
				case VisualStyle.Office2007Blue:
					_vsRenderer = new GridRendererOffice2007Blue();
					break;
				case VisualStyle.Office2007Silver:
					_vsRenderer = new GridRendererOffice2007Silver();
					break;
				case VisualStyle.Office2007Black:
					_vsRenderer = new GridRendererOffice2007Black();
					break;
				case VisualStyle.Office2010Blue:
					_vsRenderer = new GridRendererOffice2010Blue();
					break;
				case VisualStyle.Office2010Silver:
					_vsRenderer = new GridRendererOffice2010Silver();
					break;
				case VisualStyle.Office2010Black:
					_vsRenderer = new GridRendererOffice2010Black();
					break;
				default:
					_vsRenderer = null;
					break;
			}

			// Office 2007 family renderers also bring their own highlight color. Other renderers
			// leave Styles.Highlight as it is.
			GridRendererOffice2007 renderer = _vsRenderer as GridRendererOffice2007;
			if (renderer != null)
			{
				Styles.Highlight.BackColor = renderer.Highlight;
			}
			Invalidate();
		}

		#endregion
        
		#endregion


		//------------------------------------------------------------------------------------
		#region ** renderer

        /// <summary>
        /// Gets or sets the renderer used to paint the grid elements.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BrateTraRenderer Renderer
		{
			get
			{
				return _userRenderer;
			}
			set
			{
				if (_userRenderer != value)
				{
					_userRenderer = value;

					// The same highlight sync as in UpdateRenderer, because a user renderer of the
					// Office 2007 family overrides the theme colors.
					GridRendererOffice2007 renderer = _userRenderer as GridRendererOffice2007;
					if (renderer != null)
					{
						Styles.Highlight.BackColor = renderer.Highlight;
					}
					Invalidate();
				}
			}
		}

		/// <summary>
        /// Gets the current renderer which depends on the settings of 
        /// the <see cref="VisualStyle"/> or <see cref="Renderer"/> properties.
		/// </summary>
		/// <returns>
		/// <see cref="BrateTraRenderer"/> object that can be used to draw the control elements.</returns>
		public BrateTraRenderer GetRenderer()
		{
			// A user-assigned Renderer always takes precedence over the one derived from
			// VisualStyle. The result can be null when both are unset.
			if (this._userRenderer == null)
			{
				return this._vsRenderer;
			}
			return this._userRenderer;
		}

		#endregion

		#region ** Watermark

        /// <summary>
        /// The text to display in the background of new row template.
        /// </summary>
        [C1Description("NewRowWatermark", "Gets or sets a string that is displayed over the new row template.")]
        [C1Category("Data")]
        [DefaultValue(null)]
        public string NewRowWatermark
        {
            get { return this._newRowWatermark; }
            set
            {
                if (value != this.NewRowWatermark)
                {
                    this._newRowWatermark = value;
                    this.Invalidate(); // fire off a redraw
                }
            }
        }

        #endregion

		#region Copy & Paste

        /// <summary>
        /// Gets or sets how the <see cref="C1.Win.BrateTra.BrateTraBase.Copy"/> method copies content of the grid to the clipboard.
        /// </summary>
        [C1Description("ClipboardCopyMode", "Gets or sets what parts of the grid are copied to the clipboard.")]
        [C1Category("Behavior")]
        [DefaultValue(ClipboardCopyModeEnum.DataOnly)]
        public ClipboardCopyModeEnum ClipboardCopyMode
        {
            get { return this._clipboardCopyMode; }
            set { _clipboardCopyMode = value; }
        }

        /// <summary>
        /// Copies the currently selected cells to the clipboard.
        /// </summary>
        public void Copy()
        {
            string str;

			// normal copy of cell range.
			str = (Rows != null && Rows.Selected.Count > 0)
				? _gridModel.GetClipSelRows(this.ClipboardCopyMode, true)
				: _gridModel.GetClipRange(GetSelections(), this.ClipboardCopyMode, true, false);

            // A trailing CRLF is appended, which Paste strips again, so a copy and paste round
            // trip leaves no extra empty row. The data object is not kept after exit, because the
            // second argument is false.
            Clipboard.SetDataObject(str + "\r\n", false);
        }

        /// <summary>
        /// Cuts the currently selected cells to the clipboard and empties the selection.
        /// </summary>
        /// <remarks>
        /// This method copies the selected cells to the clipboard and then clears the data in the selection.
        /// </remarks>
        public void Cut()
        {
            // With several disjoint selections nothing is cut, so clearing one range never loses
            // data that was not copied.
            if (GetSelections().Count > 1)
                return;

			// The copy comes before the clear, so the clipboard holds the values as they were
			// before they were erased.
			Copy();
			Selection.ClearDataContent();
        }
        
		/// <summary>
		/// Inserts the clipboard contents into the grid.
		/// </summary>
		/// <remarks>
		/// This method inserts the clipboard text into the grid, starting at the current cursor position,
		/// and then selects the range that was pasted.
		/// </remarks>
		public void Paste()
		{
			IDataObject obj = Clipboard.GetDataObject();

			if (obj.GetDataPresent(typeof(string)))
			{
				string txt = (string)obj.GetData(typeof(string));

				// Removes the single trailing CRLF added by Copy or by other applications, so the
				// last line does not paste as an empty row.
				if (txt.EndsWith("\r\n"))
					txt = txt.Substring(0, txt.Length - 2);

				// The paste target runs from the cursor to the last row and column. Data that
				// reaches past the grid edge is cut off there.
				CellRange clr = GetCellRange(Row, Col, Rows.Count - 1, Cols.Count - 1);
				Size szNew = SetClipRange(clr, txt, true, false, false, false);

				// Selects what was actually pasted, clamped to the grid. For example, with Row=2,
				// a 3-row paste and Rows.Count=4, rBtm = min(3, 2+2) = 3. An empty paste of size
				// zero selects only the cursor cell.
				int rBtm = Math.Min(Rows.Count - 1, Row + ((szNew.Height > 0) ? (szNew.Height - 1) : 0));
				int cRight = Math.Min(Cols.Count - 1, Col + ((szNew.Width > 0) ? (szNew.Width - 1) : 0));
				Select(Row, Col, rBtm, cRight, false);
			}
		}

		#endregion

		#region Group_Filter_Search

        #region Filtering
        /// <summary>
        /// Gets or sets whether the user is allowed to filter the data.
        /// </summary>
        [C1Description("AllowFiltering", "Gets or sets whether the user is allowed to filter the data.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool AllowFiltering
        {
            get { return _filterHandler.AllowFiltering; }
            set { _filterHandler.AllowFiltering = value; }
        }

        /// <summary>
        /// Gets or sets whether the filter should ignore diacritics (accents).
        /// </summary>
        /// <remarks>
        /// When the filter ignores diacritics, for example filtering by the text "azucar" will also
        /// match cells with the text "azúcar". The default value for the <b>IgnoreDiacritics</b> property is false.
        /// </remarks>
        [C1Description("IgnoreDiacritics", "Gets or sets whether the filter should ignore diacritics (accents)."), DefaultValue(false)]
        [C1Category("Behavior")]
        public bool IgnoreDiacritics
        {
            get { return _filterHandler.IgnoreDiacritics; }
            set { _filterHandler.IgnoreDiacritics = value; }

        }
        #endregion

        #region Search
        /// <summary>
        /// Represents an XML string containing the current search state.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("SearchDefinition", "Represents an XML string containing the current search state.")]
        [C1Category("Behavior")]
        public string SearchDefinition
        {
            get { return _searchDefinition; }
            set
            {
                // The setter reapplies the search only when the text differs, so assigning the
                // same definition again does nothing.
                if (value != _searchDefinition)
                    SetSearchDefinition(value);
            }
        }
        #endregion
        #endregion

        #region Filter persistence

        /// <summary>
        /// Gets or sets an XML string containing the current filter state.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("FilterDefinition", "Gets or sets an XML string containing the current filter state.")]
        [C1Category("Behavior")]
        public string FilterDefinition
        {
            get { return _filterHandler.GetFilterDefinition(); }
            set
            {
                _filterHandler.SetFilterDefinition(value);
			}
        }
        #endregion

		#region Apply filtering
        /// <summary>
        /// Gets the properties used for filtering and rebinds the grid to the data source.
		/// </summary>
        public void ApplyFilters()
        {
            // Handlers can cancel. A canceled filter still invalidates, but the model filters are
            // not reapplied and AfterFilter does not fire.
            CancelEventArgs e = new CancelEventArgs();
            OnBeforeFilter(e);
            if (!e.Cancel)
            {
                _gridModel.ApplyFilters(AllowFiltering, IgnoreDiacritics);
                OnAfterFilter(EventArgs.Empty);
            }
            Invalidate();
        }
        #endregion

		#region Filter methods
		/// <summary>
		/// Opens a filter selection drop-down window for a given column.
		/// </summary>
		/// <param name="col">Column index.</param>
		public void EditFilter(int col)
		{
			// Scrolls the column into view with row -1, so the vertical position stays the same.
			// The drop-down then opens as if the filter icon of that column had been clicked.
			ShowCell(-1,col);
			HitTestInfo ht = new HitTestInfo(0, 0, 0, col, HitTestTypeEnum.FilterIcon, false);
			_filterHandler.HandleClick(ht);
		}

		/// <summary>
		/// Opens a filter selection drop-down window for a given column.
		/// </summary>
		/// <param name="col">Column.</param>
		public void EditFilter(Column col)
		{
			EditFilter(col.Index);
		}

        /// <summary>
        /// Clears the filter for the given column.
        /// </summary>
        /// <param name="col">Column index.</param>
		public void ClearFilter(int col)
		{
			ClearFilter(this.Cols[col]);
		}

        /// <summary>
        /// Clears the filter for the given column.
        /// </summary>
        /// <param name="col">Column.</param>
		public void ClearFilter(Column col)
		{
			// Resets the column's filter and then reapplies all filters, so the other columns'
			// filters still hold.
			col.Filter.Reset();
			ApplyFilters();
		}

		/// <summary>
		/// Clears the filter for all columns.
		/// </summary>
		public void ClearFilter()
		{
			// All filters are reset before the single ApplyFilters call, so the data is rebound
			// only once.
			foreach (Column col in Cols)
			{
				col.Filter.Reset();
			}
			ApplyFilters();
        }
        #endregion

		#region Apply search

        /// <summary>
        /// Searches for records meeting specified criteria and eventually 
        /// filters records that don't meet the criteria.
        /// </summary>
        /// <param name="search">The text to search on.</param>
        /// <param name="highlight">A bool value indicating whether to highlight search results.</param>
        /// <param name="filter">A bool value indicating whether records not meeting the search criteria 
        /// should be filtered out.</param>
        /// <param name="onlyVisibleColumns">A bool value indicating whether only records for visible columns 
        /// should be searched.</param>
        /// <param name="onlyVisibleRows">A bool value indicating whether only records for visible rows
		/// should be searched.</param>
		[Obsolete("Call method with HighlightMode argument instead.")]
        public void ApplySearch(string search, bool highlight, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            // The legacy boolean maps to OnlyFirst when true and None when false. The other
            // obsolete overloads use the same mapping.
            ApplySearch(search, highlight ? SearchHighlightMode.OnlyFirst : SearchHighlightMode.None, filter, onlyVisibleColumns, onlyVisibleRows);
        }

        /// <summary>
        /// Searches for records meeting specified criteria and eventually 
        /// filters records that don't meet the criteria.
        /// </summary>
        /// <param name="search">The text to search on.</param>
        /// <param name="highlightMode">A SearchHighlightMode enumerator that describes how to highlight search results.</param>
        /// <param name="filter">A bool value indicating whether records not meeting the search criteria 
        /// should be filtered out.</param>
        /// <param name="onlyVisibleColumns">A bool value indicating whether only records for visible columns 
        /// should be searched.</param>
        /// <param name="onlyVisibleRows">A bool value indicating whether only records for visible rows
        /// should be searched.</param>
	   public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
	   {
			// Handlers see the requested arguments and can cancel the search. In that case the
			// stored definition and criterion keep their old values.
			var e = new SearchApplyingEventArgs(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
			OnSearchApplying(e);
			if (!e.Cancel)
			{
				// The definition is saved before the model applies the search, so SearchDefinition
				// matches what SearchApplied reports.
				_searchDefinition = GetSearchDefinition(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
				_searchCriterion = _gridModel.ApplySearch(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
                var e2 = new SearchAppliedEventArgs(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
                OnSearchApplied(e2);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Searches for records meeting specified criteria and eventually 
        /// filters records that don't meet the criteria.
        /// </summary>
        /// <param name="search">The text to search on.</param>
        /// <param name="highlight">A bool value indicating whether to highlight search results.</param>
        /// <param name="filter">A bool value indicating whether records not meeting the search criteria 
        /// should be filtered out.</param>
        /// <param name="onlyVisibleColumns">A bool value indicating whether only records for visible columns 
        /// should be searched.</param>
		[Obsolete("Call method with HighlightMode argument instead.")]
		public void ApplySearch(string search, bool highlight, bool filter, bool onlyVisibleColumns)
		{
            ApplySearch(search, highlight ? SearchHighlightMode.OnlyFirst : SearchHighlightMode.None, filter, onlyVisibleColumns, false);
		}

        /// <summary>
        /// Searches for records meeting specified criteria and eventually 
        /// filters records that don't meet the criteria.
        /// </summary>
        /// <param name="search">The text to search on.</param>
        /// <param name="highlightMode">A SearchHighlightMode enumerator that describes how to highlight search results.</param>
        /// <param name="filter">A bool value indicating whether records not meeting the search criteria 
        /// should be filtered out.</param>
        /// <param name="onlyVisibleColumns">A bool value indicating whether only records for visible columns 
        /// should be searched.</param>
        public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns)
        {
            ApplySearch(search, highlightMode, filter, onlyVisibleColumns, false);
        }

        /// <summary>
        /// Searches for records meeting specified criteria and eventually 
        /// filters records that don't meet the criteria.
        /// </summary>
        /// <param name="search">The text to search on.</param>
        /// <param name="highlight">A bool value indicating whether to highlight search results.</param>
        /// <param name="filter">A bool value indicating whether records not meeting the search criteria 
		/// should be filtered out.</param>
		[Obsolete("Call method with HighlightMode argument instead.")]
		public void ApplySearch(string search, bool highlight, bool filter)
		{
            ApplySearch(search, highlight ? SearchHighlightMode.OnlyFirst : SearchHighlightMode.None, filter, false);
		}

        /// <summary>
        /// Searches for records meeting specified criteria and eventually 
        /// filters records that don't meet the criteria.
        /// </summary>
        /// <param name="search">The text to search on.</param>
        /// <param name="highlightMode">A SearchHighlightMode enumerator that describes how to highlight search results.</param>
        /// <param name="filter">A bool value indicating whether records not meeting the search criteria 
        /// should be filtered out.</param>
        public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter)
        {
            ApplySearch(search, highlightMode, filter, false);
        }

        /// <summary>
        /// Searches for records meeting specified criteria and filters records that don't meet the criteria.
		/// </summary>
		/// <param name="search">The text to search on.</param>
        /// <param name="highlight">A bool value indicating whether to highlight search results.</param>
        [Obsolete("Call method with HighlightMode argument instead.")]
        public void ApplySearch(string search, bool highlight)
        {
            // Without an explicit flag, searching also filters out rows that don't match.
            ApplySearch(search, highlight ? SearchHighlightMode.OnlyFirst : SearchHighlightMode.None, true);
        }

        /// <summary>
        /// Searches for records meeting specified criteria and filters records that don't meet the criteria.
        /// </summary>
        /// <param name="search">The text to search on.</param>
        /// <param name="highlightMode">A SearchHighlightMode enumerator that describes how to highlight search results.</param>
        public void ApplySearch(string search, SearchHighlightMode highlightMode = SearchHighlightMode.OnlyFirst)
        {
            ApplySearch(search, highlightMode, true);
        }

        /// <summary>
        /// Gets the object that can be used to highlight the grid cells
        /// based on a search pattern.
        /// </summary>
        internal SearchCriterion SearchCriterion
        {
            get { return _searchCriterion; }
        }
		#endregion

        #region Pinning
        /// <summary>
        /// Gets or sets a value that determines whether the grid should add pin buttons to the column headers and how the pin buttons behave.
        /// </summary>
        [C1Description("AllowPinning", "Gets or sets a value that determines whether the grid should add pin buttons to the column headers and how the pin buttons behave.")]
        [DefaultValue(C1.Win.BrateTra.AllowPinning.None)]
        [C1Category("Behavior")]
        public AllowPinning AllowPinning
        {
            get
            {
                return this._allowPinning;
            }
            set
            {
                if (this._allowPinning == value)
                {
                    return; // no change
                }
                this._allowPinning = value;
                this.Invalidate(); // redraw
            }
        }
        #endregion

		#region Languages
        #region ** properties

        /// <summary>
        /// Gets or sets the language to use when localizing the column filters.
        /// </summary>
        [DefaultValue(C1.Util.Localization.Language.Default)]
        [C1Description("Language", "Gets or sets the language to use when localizing the column filters.")]
        [C1Category("Behavior")]
        public C1.Util.Localization.Language Language
		{
			get
			{
				return _language;
			}
			set
			{
				_language = value;
			}
		}
        #endregion
        #endregion

        #region ** irregular stuff (Hotfixes)

        /// <summary>
        /// Gets or sets whether the grid is active in the designer.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DesignerActive
        {
            get
            {
                return _gridModel._designerActive;
            }
            set
            {
                _gridModel._designerActive = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show hidden columns.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowHiddenColumns
        {
            get
            {
                return _gridModel.ShowHiddenColumns;
            }
            set
            {
                _gridModel.ShowHiddenColumns = value;
            }
        }
        #endregion

        #region EditorControls
        /// <summary>
        /// Gets the instance of a child control within by its name.
        /// </summary>
        /// <param name="flex">The instance of the grid control.</param>
        /// <param name="ctlName">The name of the control to be obtained.</param>
        /// <returns>Instance of <see cref="Control"/>.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Control GetControl(BrateTraBase flex, string ctlName)
        {
            // Always works on the model's view grid rather than the instance passed in, so the
            // lookup uses that grid's site and parent chain.
            flex = flex._gridModel.View;

            // "(default)" stands for no custom editor.
            if (ctlName == "(default)")
                return null;

            foreach (Control ctl in GetControls(flex))
            {
                if (ctl.Name == ctlName)
                    return ctl;
            }

            // Falls back to the designer's reference service for components that the control tree
            // scan did not find.
            if (flex.Site != null)
            {
                IReferenceService rs = (IReferenceService)flex.Site.GetService(typeof(IReferenceService));
                if (rs != null)
                {
                    return rs.GetReference(ctlName) as Control;
                }
            }

            return null;
        }
        /// <summary>
        /// Gets the design-time collection of child controls used by the 
        /// <see cref="CellEditor"/> and <see cref="ComboBoxCellEditor"/> components.
        /// </summary>
        /// <param name="flex">The instance of the grid control.</param>
        /// <returns>Instance of <see cref="IList"/>.</returns>
        /// <remarks>
        /// This method is used at design-time to support grid custom 
        /// cell editing.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static System.Collections.IList GetControls(BrateTraBase flex)
        {
            ArrayList list = new ArrayList();

            flex = flex._gridModel.View;

            // if we're using a reference service, use it to get a list of controls
            if (flex.Site != null)
            {
                IReferenceService rs = (IReferenceService)flex.Site.GetService(typeof(IReferenceService));
                if (rs != null)
                {
                    foreach (object obj in rs.GetReferences())
                    {
                        if (IsGridEditor(obj, list))
                        {
                            list.Add((Control)obj);
                        }
                    }

                    return list;
                }
            }

            // no reference service, use old code
            Control parent = flex.Parent;
            System.ComponentModel.IContainer cntr = flex.Container;
            // Climbs to the hosting Form and remembers the nearest container on the way. That
            // container is used when the grid is not on a form.
            while (parent != null && !(parent is Form))
            {
                if (parent.Container != null)
                    cntr = parent.Container;
                parent = parent.Parent;
            }
            if (parent != null)
            {
                AddControls(parent, list);
            }
            else if (cntr != null)
            {
                AddControls(cntr, list);
            }

            return list;
        }

        /// <summary>
        /// Goes depth first. A control is offered only when none of its descendants was added, so
        /// the leaves are preferred over the controls that contain them. Returns whether anything
        /// in this subtree was added.
        /// </summary>
        private static bool AddControls(Control ctl, ArrayList list)
        {
            bool childrenAdded = false;

            if (ctl.Controls != null && ctl.Controls.Count > 0)
            {
                foreach (Control child in ctl.Controls)
                {
                    childrenAdded |= AddControls(child, list);
                }
            }

            if (!childrenAdded && IsGridEditor(ctl, list))
            {
                list.Add(ctl);
                childrenAdded = true;
            }

            return childrenAdded;
        }

        private static void AddControls(System.ComponentModel.IContainer container, ArrayList list)
        {
			ArrayList check = new ArrayList();
            AddControls(container, list, check);
        }

        private static void AddControls(System.ComponentModel.IContainer container, ArrayList list, ArrayList check)
        {
            // The check list stops endless recursion when controls share or nest the same
            // container. Each container is visited only once.
            if (check.Contains(container)) return;
            check.Add(container);
            foreach (object obj in container.Components)
            {
                // if it's a control, add it and then add the control's children
                Control ctl = obj as Control;
                if (ctl != null)
                {
                    // add to list
                    if (ctl.Name != null && ctl.Name.Length > 0 && !(ctl is Form))
                    {
                        if (!list.Contains(ctl)) 
                            list.Add(ctl);
                    }

                    // add children (buttons or images inside a panel, for example)
                    if (ctl.Container != null)
                    {
                        AddControls(ctl.Container, list, check);
                    }
                }
            }
        }

        // object is appropriate for the grid to control its value?
        static bool IsGridEditor(object obj, System.Collections.IList list)
        {
            Control ctl = obj as Control;
            if (ctl == null) return false;                      // not a control
            if (ctl is Form) return false;                      // or a form
            if (ctl is BrateTraBase) return false;            // or a grid
            if (ctl is Panel) return false;                     // or a layout control
            if (ctl is TabControl || ctl is TabPage) return false;
            if (ctl is GroupBox) return false;
            
            if (list.Contains(ctl)) return false;               // already in list
            if (ctl.Name == null || ctl.Name.Length == 0)       // has no name
                return false;

            // controls with children are not appropriate as editors
            foreach (object child in ctl.Controls)
            {
                if (IsGridEditor((Control)child, list))
                    return false;
            }
            return true;
        }
        #endregion

        #region ** theme

        internal object Theme { get; set; }

        #endregion

        #region ** help functions for Expression Editor
        /// <summary>
        /// Kept unrenamed so that it can be found by name from outside.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
        internal void OnExpressionEditorCollectionChanged(object collection)
        {
            _gridModel.GroupExpressionHelper.OnExpressionEditorCollectionChanged(collection);
            _gridModel.FootersExpressionHelper.OnExpressionEditorCollectionChanged(collection);

            // The helper names are reserved only while an expression collection exists. This stops
            // the user expressions from using the group and footer helper names.
            _gridModel.ExpressionHelper.ReservedNames.Clear();
            if (collection != null)
            {
                _gridModel.ExpressionHelper.ReservedNames.Add(_gridModel.GroupExpressionHelper.Name);
                _gridModel.ExpressionHelper.ReservedNames.Add(_gridModel.FootersExpressionHelper.Name);
            }

            _gridModel.ExpressionHelper.OnExpressionEditorCollectionChanged(collection);
        }
        #endregion

        #region ** IFormattatable view

        event EventHandler<C1.Win.CoditionalFormatting.ItemFormattingEventArgs> C1.Win.CoditionalFormatting.IFormattableView.ItemFormatting
        {
            add{_itemFormatting += value;}
            remove { _itemFormatting -= value; }
        }

        event System.ComponentModel.ListChangedEventHandler C1.Win.CoditionalFormatting.IFormattableView.DataChanged
        {
            add { _dataChanged += value; }
            remove { _dataChanged-=value; }
        }

        /// <summary>
        /// Conditional formatting is active only while someone is subscribed to ItemFormatting.
        /// </summary>
        internal bool IsCellFormatting
        {
            get { return _itemFormatting != null; }
        }

        internal void OnCellFormatting(OwnerDrawCellEventArgs ode)
        {
            if (this.IsCellFormatting)
            {
                if (_gridModel.RulesHelper.IsAllowFormatting(ode.Row, ode.Col))
                {
                    var ev = new C1.Win.CoditionalFormatting.ItemFormattingEventArgs(ode.Row, this.Cols[ode.Col].Name);
                    _itemFormatting(this, ev);
                    // A handler can cancel the formatting for one cell. The rule style is then not
                    // applied.
                    if (!ev.Cancel)
                    {
                        _gridModel.RulesHelper.RenderStyle(ode, ev);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the width taken by the formatting icon in the cell. It is 0 when formatting is
        /// inactive or not allowed for that cell. The event's Cancel flag is not checked here.
        /// </summary>
        internal int GetFormatIconWidth(int row, int col, Rectangle contentRect)
        {
            if (this.IsCellFormatting)
            {
                if (_gridModel.RulesHelper.IsAllowFormatting(row, col))
                {
                    var ev = new C1.Win.CoditionalFormatting.ItemFormattingEventArgs(row, this.Cols[col].Name);
                    _itemFormatting(this, ev);

                    return _gridModel.RulesHelper.GetFormatIconWidth(ev,GetStyleDisplay(row,col),contentRect);
                }
            }

            return 0;
        }

        object C1.Win.CoditionalFormatting.IFormattableView.GetValue(int item, string field)
        {
            return _gridModel.RulesHelper.GetValue(item,field);
        }

        IEnumerable<string> C1.Win.CoditionalFormatting.IFormattableView.GetFieldNames()
        {
            return _gridModel.RulesHelper.GetFieldNames();
        }

        void C1.Win.CoditionalFormatting.IFormattableView.UpdateView()
        {
            Invalidate();
        }

        int C1.Win.CoditionalFormatting.IFormattableView.GetItemCount()
        {
            // Counts every row, fixed rows included, because item numbers are grid row indexes.
            return Rows.Count;
        }

        internal void OnDataChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            if (_dataChanged != null)
                _dataChanged(this, e);
        }
        #endregion

        #region ** IMultiRowController

        internal C1.Win.BrateTra.MultiRow.IMultiRowHelper MultiRow
        {
            get { return _gridModel.MultiRowHelper; }
        }

		string IFlexDataGrid.GetFieldNameByPos(int row, int col)
		{
			return this.MultiRow.GetFieldNameByPos(row, col);
		}

		string IFlexDataGrid.GetFieldCaption(string name)
		{
			return this.MultiRow.GetFieldCaption(name);
		}

		IEnumerable<C1.Win.BrateTra.MultiRow.IMultiRowFieldInfo> C1.Win.BrateTra.MultiRow.IFlexGridMultiRow.Headers
		{
			get { return this.MultiRow.Headers; }
			set { this.MultiRow.Headers= value; }
		}

        IEnumerable<C1.Win.BrateTra.MultiRow.IMultiRowFieldInfo> C1.Win.BrateTra.MultiRow.IFlexGridMultiRow.DataFields
        {
            get { return this.MultiRow.DataFields; }
            set { this.MultiRow.DataFields= value; }
        }
        #endregion


		#region IReadOnlyList

		/// <summary>
		/// Ordered, duplicate-free list of the columns that take part in sorting or grouping. It
		/// holds Column objects rather than raw indexes, so an entry still names the same column
		/// after columns move. RemoveUnused drops entries whose Index has become -1.
		/// </summary>
		internal class SortGroupColumnIndexList : IReadOnlyList<Column>
		{
			private BrateTraBase _grid;
			private List<Column> _sortIndexes = new List<Column>();

			public SortGroupColumnIndexList(BrateTraBase grid)
			{
				_grid = grid;
			}

			public Column FindWithIndex(int index)
			{
				return _sortIndexes.FirstOrDefault(x => x.Index == index);
			}

			/// <summary>
			/// Rebuilds the list from the given column indexes. A null order still adds every
			/// index. SortFlags.None leaves the list empty. UseColSort keeps only the columns whose
			/// own Sort flag is not None.
			/// </summary>
			public void Update(IEnumerable<int> indexes, SortFlags? order = null)
			{
				// Clearing first also drops the mouse-sort group descriptions for the old entries,
				// unless groups are being updated.
				Clear();

				// if the sorting was deleted, we won't add columns indicies.
				if (order == SortFlags.None)
					return;

				AddRange(indexes);

				if (order == SortFlags.UseColSort)
				{
					// Filtering is done after AddRange, so this removal also runs the
					// group-description cleanup that Remove(Column) performs.
					Remove(indexes.Where(col => _grid.Cols[col].Sort == SortFlags.None));
				}
			}

			public void Add(Column col)
			{
				// Adding a column that is already present does nothing, so the list stays free of
				// duplicates.
				if (_sortIndexes.IndexOf(col) < 0)
					_sortIndexes.Add(col);
			}

			public void AddRange(IEnumerable<int> indexes)
			{
				if (indexes == null)
					return;

				foreach (int col in indexes)
					Add(_grid.Cols[col]);
			}

			public void RemoveUnused()
			{
				// ToList takes a snapshot first, because Remove changes _sortIndexes while it is
				// being walked.
				_sortIndexes
					.Where(x => x.Index == -1)
					.ToList()
					.ForEach(x => Remove(x));
			}

			public void Remove(int colIndex)
			{
				Remove(FindWithIndex(colIndex));
			}

			/// <summary>
			/// A column that has a group description of any kind other than
			/// MouseSortGroupDescription is left in the list. Only sort-driven groups are owned
			/// here.
			/// </summary>
			public void Remove(Column col)
			{
				if (col == null)
					return;

				GroupDescription grp = _grid.FindGroupDescription(col.Name);

				if (grp != null)
				{
					if (!(grp is MouseSortGroupDescription))
						return;

					// While groups are being updated, the group description is left alone and only
					// the local entry is dropped, so the collection being rebuilt is not changed
					// under it.
					if (!_grid._updatingGroups)
						_grid.GroupDescriptions.Remove(grp);
				}

				_sortIndexes.Remove(col);
			}

			public void Remove(IEnumerable<int> indexes)
			{
				if (indexes == null)
					return;

				foreach (int colIndex in indexes)
					Remove(colIndex);
			}

			public void Clear()
			{
				// During a group update, a plain clear avoids removing group descriptions.
				// Otherwise each column goes through Remove, so its mouse-sort group goes too.
				if (_grid._updatingGroups)
					_sortIndexes.Clear();
				else
				{
					// Iterates over a copy, because Remove(int) takes items out of _sortIndexes.
					foreach (var col in _sortIndexes.ToArray())
						Remove(col.Index);
				}
			}

			#region Readonly list

			public int IndexOf(Column col)
			{
				return _sortIndexes.IndexOf(col);
			}

			public Column this[int index]
			{
				get { return _sortIndexes[index]; }
			}

			/// <summary>
			/// Count and the indexer reflect only the current entries; a caller cannot change them
			/// through this read-only view.
			/// </summary>
			public int Count
			{
				get { return _sortIndexes.Count; }
			}

			public IEnumerator<Column> GetEnumerator()
			{
				return _sortIndexes.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return ((System.Collections.IEnumerable)_sortIndexes).GetEnumerator();
			}
			#endregion
		}

		#endregion

		/// <summary>
		/// Shared scratch buffer of three points. Because it is static, every grid instance uses
		/// the same array.
		/// </summary>
		private static Point[] _ptCursor = new Point[3];
    }
	#endregion
}
