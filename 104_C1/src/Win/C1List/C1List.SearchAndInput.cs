using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using C1.Util.Licensing;
using C1.Win.C1Themes.Shared;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Util.Xml.Serialization;
using C1.Win.C1List.Design;
using C1.Win.C1List.Localization;

namespace C1.Win.C1List
{
	/// <summary>
	/// Represents a multicolumn list box control.
	/// </summary>
	[ToolboxItem(true)]
	[Designer(typeof(C1ListDesigner))]
    [DefaultProperty("DataSource")]
    [LicenseProvider(typeof(LicenseProvider))]
    [DesignerSerializer(typeof(C1ListCodeDomSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
    [ToolboxBitmap(typeof(C1List), "C1List.png")]
    [ComplexBindingProperties("DataSource", "DataMember")]
    [C1Description("C1List", "Represents a multicolumn list box control.")]
    public partial class C1List : ListBase.C1ListBase, IC1ThemeControl
    {
        #region Private Fields

        internal DateTime m_recordTime;
		internal bool m_isContinueSearching = false;
        internal ColumnSelectionHandler m_colSelectionHandler;
        internal RowSelectionHandler m_rowSelectionHandler;

#if PRINTING
		internal PrintInfo m_printInfo;
#endif
	
		internal PrintPreviewWinSettings m_previewSettings;

		internal MatchEntryEnum m_matchEntry = MatchEntryEnum.None;
		internal long m_matchEntryTimeOut = 2000;
		internal MatchColEnum m_matchCol = MatchColEnum.DisplayMember;
		internal string m_searchStr = string.Empty;
		internal MatchCompareEnum m_matchCompare = MatchCompareEnum.PartiallyEqual;

		internal bool _clickOnItems;
        private Font _themedFont;
        #endregion

        #region Initial Items
        /// <summary>
        /// Occurs when hot row is changed.
        /// </summary>
        [C1Description("C1List.HotRowChanged", "Occurs when hot row is changed.")]
        public event EventHandler<RowChangedEventArgs> HotRowChanged;

		/// <summary>
		/// Raised only while HotTracking is on and something is subscribed. The row values are
		/// passed on as the view reports them.
		/// </summary>
		void RaiseHotRowChanged(int fromRow, int toRow)
		{
			if (HotTracking && HotRowChanged != null)
			{				
				HotRowChanged(this, new RowChangedEventArgs(fromRow, toRow));
			}
		}

#if PRINTING
		/// <summary>
		/// Sets/returns information related to printing the grid.
		/// </summary>
        [Layout]
		[Localizable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Printing")]
		[C1Description("C1List.PrintInfo", "Sets/returns information related to printing the grid")]
		public PrintInfo PrintInfo
		{
			get {return m_printInfo;}
		}

#endif
		/// <summary>
		/// Sets/returns information related to print preview window of the grid.
		/// </summary>
		[Localizable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Printing")]
		[C1Description("C1List.PreviewInfo", "Sets/returns information related to print preview window of the grid")]
		public PrintPreviewWinSettings PreviewInfo
		{
			get { return m_previewSettings; }
		}

#if PRINTING
		/// <summary>
		/// Exports the grid to a XLS file.
		/// </summary>
		/// <param name="filename">A string, the path to the output file.</param>
		[C1Description("C1List.ExportToExcel", "Exports the grid to a XLS file")]
		public void ExportToExcel(string filename)
		{
			// The options dialog and progress form are turned off for the export. Both are
			// restored from the saved values afterwards.
			bool oldShow = this.PrintInfo.ShowProgressForm;
			this.PrintInfo.ShowProgressForm = false;
			bool oldDlg = this.PrintInfo.ShowOptionsDialog;
			this.PrintInfo.ShowOptionsDialog = false;
			this.PrintInfo.ExportToExcel(filename);
			this.PrintInfo.ShowProgressForm = oldShow;
			this.PrintInfo.ShowOptionsDialog = oldDlg;
		}

		/// <summary>
		/// Exports the grid to a XLS file.
		/// </summary>
		/// <param name="filename">A string, the path to the output file.</param>
		/// <param name="onePagePerSheet">A Boolean value indicating if any text or graphic content that extends past the defined print area is placed on a new page.</param>
		[C1Description("C1List.ExportToExcel", "Exports the grid to a XLS file")]
		public void ExportToExcel(string filename, bool onePagePerSheet)
		{
			bool oldShow = this.PrintInfo.ShowProgressForm;
			this.PrintInfo.ShowProgressForm = false;
			bool oldDlg = this.PrintInfo.ShowOptionsDialog;
			this.PrintInfo.ShowOptionsDialog = false;
			this.PrintInfo.ExportToExcel(filename, onePagePerSheet);
			this.PrintInfo.ShowProgressForm = oldShow;
			this.PrintInfo.ShowOptionsDialog = oldDlg;
		}
	
#endif
		/// <summary>
		/// Constructor.
		/// </summary>
		public C1List()
        {
            // Licensing is checked before any state is created. Only this public constructor
            // creates the print and preview settings.
            ProviderInfo.Validate(typeof(C1List), this);
#if PRINTING
			m_printInfo = new PrintInfo(this);
#endif

			m_previewSettings = new PrintPreviewWinSettings();

            Construct();
		}
		
        /// <summary>
        /// Constructor.
        /// </summary>
        protected C1List(C1Combo owner)
        {
            Construct();
		}

		/// <summary>
		/// Raises the HandleCreated event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// In Normal view, every split recomputes its layout once the window handle exists.
			if (DataView == DataViewEnum.Normal)
			{
				foreach (ListBoxView view in m_splits)
					view.OnSize();
			}
		}

        void Construct()
        {
            Caption = "C1List .Net";
        }

        internal override void Attach()
        {
            base.Attach();
            // The split permissions are applied before the size change, so the views lay out with
            // them.
            m_views.AllowHorzSplit = m_allowHorzSplit;
            m_views.AllowVertSplit = m_allowVertSplit;

            m_views.OnSizeChanged();
            Invalidate();
        }

        internal override ListBase.View CreateView()
        {
            ListBoxView v = new ListBoxView(this);
            v.m_owner = this;
            return v;
        }

        /// <summary>
        /// Copies an existing view into a new view of the same kind, owned by this list. Any other
        /// kind of view gives null.
        /// </summary>
        internal override ListBase.View CreateView(ListBase.View other)
        {
            ListBase.View newView = null;
            if (other is MultipleLinesView)
            {
                newView = new MultipleLinesView(other);
            }
            else if (other is ListBoxView)
            {
                newView = new ListBoxView(other);
            }
            if (newView != null)
                newView.m_owner = this;

            return newView;
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ListBoxAccessibleObject(this);
        }

		#endregion;

		#region Layout
		/// <summary>
		/// Loads a saved layout from the given file.
		/// </summary>
		/// <param name="filename">String that represents the name of the file.</param>
		[C1Description("C1List.LoadLayout", "Loads a saved layout from the given file")]
		public void LoadLayout(string filename)
		{
			if (filename.Length <= 0)
				throw new Exception(Strings.InvalidFileName);

			FileStream stream = new FileStream(filename, FileMode.Open);
			LoadLayout(stream);
			stream.Close();
		}

		/// <summary>
		/// Loads a saved layout from the given stream.
		/// </summary>
		/// <param name="stream">Stream containing the layout.</param>
		[C1Description("C1List.LoadLayout2", "Loads a saved layout from the given stream")]
		public void LoadLayout(Stream stream)
		{
			// These flags stay set while the XML is read. Attach runs only once all properties are
			// in place.
			m_loadingLayout = true;
			_shouldAttach = false;
			m_propImages.Clear();
			Serializer ser = new Serializer();
			XmlTextReader xmlr = new XmlTextReader(stream);
			// No external entities or DTDs are resolved, so loading a layout file never fetches
			// other resources.
			xmlr.XmlResolver = null;
			xmlr.WhitespaceHandling=WhitespaceHandling.None;
			// The reader moves to the root element before the serializer reads it.
			xmlr.MoveToContent();
			ser.Deserialize(xmlr, this, typeof(C1List), null);
			m_loadingLayout = false;
			Attach();
			_shouldAttach = true;
			// After loading, the layout is attached again to the bound schema and reset. The saved
			// data rectangle is restored before the view size is computed.
			AttachSchema(0, null, null);
			Reset();
			m_oldDataRect = m_serializedRect;
			_computeViewSize();
		}

		/// <summary>
		/// Saves the grids layout to the given stream.
		/// </summary>
		/// <param name="stream">Stream where the layout should be saved.</param>
		[C1Description("C1List.SaveLayout", "Saves the grids layout to the given stream")]
		public void SaveLayout(Stream stream)
		{
			SaveLayout(stream, false);
		}

		/// <summary>
		/// Saves the grids layout to the given file.
		/// </summary>
		/// <param name="filename">String that represents the name of the file.</param>
		/// <param name="defaultValues">Whether to serialize values that are the same as the default.</param>
		[C1Description("C1List.SaveLayout2", "Saves the grids layout to the given file")]
		public void SaveLayout(string filename, bool defaultValues)
		{
			if (filename.Length <= 0)
				throw new Exception(Strings.InvalidFileName);

			FileStream stream = new FileStream(filename, FileMode.Create);
			SaveLayout(stream, defaultValues);
			stream.Close();
		}
		/// <summary>
		/// Saves the grids layout to the given stream.
		/// </summary>
		/// <param name="stream">Stream where the layout should be saved.</param>
		/// <param name="defaultValues">Whether to serialize values that are the same as the default.</param>
		[C1Description("C1List.SaveLayout", "Saves the grids layout to the given stream")]
		public void SaveLayout(Stream stream, bool defaultValues)
		{
			m_savingLayout = true;
			Serializer ser = new Serializer();
			ser.Formatting = Formatting.Indented;
			ser.SerializeDefaultValues = defaultValues;
			XmlTextWriter xmlw = null;
			// Images are collected before serializing, so they are written with the layout.
			saveImages();
			// Only properties marked with LayoutAttribute are written.
			ser.Serialize(stream, this, null, null, out xmlw, new Attribute[] { new LayoutAttribute() });  
			xmlw.Flush();
			m_savingLayout = false;
		}
		#endregion

		#region MatchEntry property
		/// <summary>
		/// Enables/disables interactive column selection.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior"), C1Description("C1List.AllowColSelect", "Enables/disables interactive column selection.")]
		public bool AllowColSelect
		{
			get 
			{
                return m_views.CurrentView.m_allowColSelect;
			}
			set
			{
				// Every split gets the same setting, but the getter reads only the current view.
				foreach (Split split in m_splits)
					split.AllowColSelect = value;
				// Turning selection off also clears any columns that are already selected.
				if (!value)
				{
					this.ClearSelCols();
					Invalidate();
				}
			}
		}

		internal bool AllowRowSelect
		{
			get
			{
                return m_views.CurrentView.m_allowRowSelect;
            }
            set
			{
				foreach (Split split in m_splits)
					split.AllowRowSelect = value;
			}
		}

		/// <summary>
		/// Returns or sets a value indicating how the control performs searches based on user's input.
		/// </summary>
		[DefaultValue(MatchEntryEnum.None)]
		[C1Category("Behavior"), C1Description("C1List.MatchEntry", "Returns or sets a value indicating how the control performs searches based on user's input.")]
		public MatchEntryEnum MatchEntry
		{
			get {return m_matchEntry;}
			set {m_matchEntry = value;}
		}

		/// <summary>
		/// Sets the search column when the MatchEntry property is not None.
		/// </summary>
		[DefaultValue(MatchColEnum.DisplayMember)]
		[C1Category("Behavior"), C1Description("C1List.MatchCol", "Sets the search column when the MatchEntry property is not None.")]
		public MatchColEnum MatchCol
		{
			get {return m_matchCol;}
			set {m_matchCol = value;}
		}

		/// <summary>
		/// Returns or sets the comparing mode for a search.
		/// </summary>
		[DefaultValue(MatchCompareEnum.PartiallyEqual)]
		[C1Category("Behavior"), C1Description("C1List.MatchCompare", "Returns or sets the comparing mode for a search.")]
		public MatchCompareEnum MatchCompare
		{
			get
			{
				return m_matchCompare;
			}
			set
			{
				m_matchCompare = value;
			}
		}
	
		/// <summary>
		/// Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.  
		/// </summary>
		[DefaultValue(2000)]
		[C1Category("Behavior"), C1Description("C1List.MatchEntryTimeout", "Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.")]
        [Layout]
        public long MatchEntryTimeout
		{
			get{return m_matchEntryTimeOut;}
			set
			{
                // Zero is allowed: in Extended mode each key then starts a new search unless both
                // keys arrive within the same millisecond.
                if (value < 0)
                    throw new ArgumentOutOfRangeException();
				m_matchEntryTimeOut = value;
			}
		}
		#endregion

		#region Mouse Event
		internal ListBoxView GetCurrentView()
		{
			return m_views.CurrentView as ListBoxView;
		}

		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Assigning the cursor to itself refreshes it after the base move handling.
			this.Cursor = this.Cursor;

			ListBoxView view = GetCurrentView();
			if (view != null)
			{
				int oldHotRow = view.m_hotRow;
				int newHotRow = view.HandleMouseMove(new Point(e.X, e.Y), m_RowTracking);
				RaiseHotRowChanged(oldHotRow, newHotRow);
			}
		}

		/// <summary>
		/// Raises the GotFocus event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
		}

		void RecreateViews()
		{
			// Replaces every split with a new view of the same kind and disposes the old one. If
			// the current view was replaced, the current-view reference moves to its replacement.
			for (int row = 0; row < m_splits.m_rowCount; row++)
			{
				for (int col = 0; col < m_splits.m_colCount; col++)
				{
                    ListBase.View oldView = m_splits[row, col];
					ListBase.View newView = CreateView(oldView);
					oldView.Dispose(true);
					m_splits[row, col] = (Split)newView;

					if (m_views.CurrentView == oldView)
						m_views.SetCurrentView(newView);
				}
			}
			m_views.OnSizeChanged();
		}

		/// <summary>
		/// Decides whether point p, in client coordinates, hit a data cell or a row selector, and
		/// if so passes the click to the view under it. Returns true only in that case, and
		/// _clickOnItems is true only while the view handles that click.
		/// </summary>
		bool handleMouseDown(Point p)
		{
			// Row selection must be allowed and a selection mode set, or the click never reaches
			// the items.
			if (!this.AllowRowSelect)
				return false;
			if (m_selectionMode == SelectionModeEnum.None)
				return false;

            _clickOnItems = false;

			ListBoxView view = m_views._viewContaining(p) as ListBoxView;
			if (view == null)
				return false;

            // Clicks that end a column move or a vertical resize belong to that gesture, not to
            // row selection.
            if (view._resizeType == ResizeType.ColMove ||
                view._resizeType == ResizeType.ColMoving ||
                view._resizeType == ResizeType.Vertical)
                return false;
                                    
            if (view.OverScrollBars(p))
                return false;

            if (!view.GetClientRect().Contains(p))
                return false;

            int maxRows = this.getMaxRows(); 
            int colCount = this.Columns.Count;
            PointAtEnum at = view.PointAt(p.X,p.Y);

            int rowIndex = -1;
            int colIndex = -1;
            view.rowAt(p, out rowIndex);
            view.columnAt(p, out colIndex);

            // A click below the last data row in blank space selects nothing.
            if(rowIndex > maxRows -1)
            {
                return false;
            }
            
            // rowIndex < 0 means the header area. It counts only as the row selector of the header
            // check box, and only when that box is shown.
            if (rowIndex < 0)
            {
                if (this.ShowHeaderCheckBox)
                {
                    if (at != PointAtEnum.AtRowSelect)
                        return false;
                }
                else
                    return false;
            }

            // colIndex < 0 is accepted only over the row selector column. An index past the last
            // column is always rejected.
            if (colIndex < 0 || colIndex >  colCount -1)
            {
                if ( colIndex < 0)
                {
                    if (at != PointAtEnum.AtRowSelect)
                        return false;
                }
                else
                    return false;
            }
           
            _clickOnItems = true;
            if (view != null) view.OnListClick(p, rowIndex, colIndex);
            return true;
		}

        /// <summary>
        /// Raises the Click event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnClick(EventArgs e)
        {
            // When clicks are being ignored, only the Click event is raised and nothing is
            // selected.
            if (m_ignoreClick)
            {
                base.OnClick(e);
                return;
            }
            Point p = Control.MousePosition;
            p = PointToClient(p);
            // As a combo drop-down, a click is routed to the column headers. Row clicks are
            // handled on mouse up instead.
            if (m_isFromCombo)
            {
                clickColumnHeader(p);
            }
            else if (m_resizeType != ResizeType.None)
            {
                base.OnClick(e);
            }
            else
            {
                // handlemousedown
                handleMouseDown(p);
                // The flag is cleared before Click is raised, so handlers never see it set by this
                // click.
                _clickOnItems = false;
                base.OnClick(e);			
            }
        }
		/// <summary>
		/// Raises the MouseUp event.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// As a combo drop-down, a left release inside the control selects the row under it.
			if (ClientRectangle.Contains(new Point(e.X, e.Y)))
				if (this.m_isFromCombo)
                    if (e.Button == MouseButtons.Left)
					{
						bool isInItem=false;
						int index = SelectedIndex;

						if (m_resizeType == ResizeType.None)
						{
							// handlemousedown
							isInItem = handleMouseDown(new Point(e.X, e.Y));
						}
						if (isInItem)
						{
							base.OnClick(EventArgs.Empty);
							// Clicking the row that is already selected still raises the row
							// change, so the combo can accept it.
							if (index == SelectedIndex) 
								FireRowChangeEvent();
						}
					}
			_clickOnItems = false;
			base.OnMouseUp(e);
		}
		#endregion

		#region KeyBoard Event
		/// <summary>
		/// Raises the KeyDown event.
		/// </summary>
		/// <param name="e">A KeyEventsArgs containing the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			ListBoxView view = GetCurrentView();
            // _keyDown is true only while the view handles the key.
            _keyDown = true;
			if (view != null)
				view.OnListKeyDown(e);
            _keyDown = false;
		}

		internal bool _keyDown;
		/// <summary>
		/// Builds the incremental search string from one typed character and returns it. Standard
		/// mode keeps only the last key: typing the same key again sets m_isContinueSearching, so
		/// the search steps to the next match instead of restarting. Extended mode appends keys
		/// typed within m_matchEntryTimeOut milliseconds of each other.
		/// </summary>
		string HandleMatchEntry(char e)
		{
			string key = e.ToString(System.Globalization.CultureInfo.InvariantCulture);
			
			switch (m_matchEntry)
			{
				case MatchEntryEnum.Standard:
					if (m_searchStr == key)
						m_isContinueSearching = true;
					else
					{
						m_searchStr = key;
						m_isContinueSearching = false;
					}
					break;
				case MatchEntryEnum.Extended:
					DateTime curTime = DateTime.Now;
					TimeSpan ts = curTime - m_recordTime;
					long difference = (long)ts.TotalMilliseconds;
					
					// Whitespace other than a space, such as tab or newline, adds nothing to the
					// search string.
					if (char.IsWhiteSpace(e) && e != ' ')
						key = "";
					// An empty string or a pause longer than the timeout starts a new search with
					// this key. With the default 2000 ms, "a" then "b" 1500 ms later gives "ab",
					// and "b" 2500 ms later gives just "b".
					if ( m_searchStr.Length == 0 || difference > m_matchEntryTimeOut)
						m_searchStr = key;
					else if (e == (char)8)
					{
						// "Back" key pressed
						m_searchStr = m_searchStr.Substring(0, m_searchStr.Length - 1);
					}
					else
						m_searchStr += key;
					
					// Extended typing always searches from the current row, so that a longer
					// prefix can still match the row already selected.
					m_isContinueSearching = false;
					// The timeout is measured between keystrokes, not from the start of the
					// search.
					m_recordTime = curTime;
					break;
			}

			return m_searchStr;
		}

		/// <summary>
		/// Raises the KeyPress event.
		/// </summary>
		/// <param name="e">A KeyPressEventArgs containing the event data.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (m_matchEntry == MatchEntryEnum.None)
				return;

			char keychar = e.KeyChar;
			HandleMatchEntry(keychar);
			int oldRow = SelectedIndex; 

			// In Standard mode with a row already selected, the search always begins below that
			// row. Pressing the same letter again therefore cycles through the rows that start
			// with it.
			if (oldRow >= 0)
                if (m_matchEntry == MatchEntryEnum.Standard)
                    m_isContinueSearching = true;

			// The last argument wraps the search back to row 0 when nothing matches below the
			// start row.
			int foundBmk = Search(m_searchStr, m_matchCol, m_matchCompare, m_isContinueSearching, true);
			if (foundBmk >= 0)
				MoveToPosition(oldRow, foundBmk);
		}
		#endregion

		#region Search
        /// <summary>
        /// Scans rows from startBmk to the end and returns the first row that matches, or -1.
        /// Nothing is found on a null search string, a negative start, or an empty or unknown
        /// field. A start at or past the row count finds nothing.
        /// </summary>
        int Search(string searchStr, string fieldName, int startBmk,
			MatchCompareEnum matchCompare, bool dataCol)
		{			
			// When the bound list is an array, no field name is needed. propDesc stays null and
			// the whole item is compared.
			bool isArrayList = m_currencyManager != null && m_currencyManager.List is Array;
			if (searchStr == null)
				return -1;
			if (!isArrayList)
			{
				if (fieldName == null || fieldName == "")
					return -1;
			}
			if (startBmk < 0)
				return -1;

			PropertyDescriptor propDesc = null;
			if (!isArrayList)
			{
				// The given name is resolved to its bound member name. The property is then looked
				// up case-insensitively in the first property set only.
				fieldName = this.GetMemberName(fieldName);

				if (fieldName == "")
					return -1;

				if (m_propertyDesc.Count > 0)
					propDesc = ((PropertyDescriptorCollection)m_propertyDesc[0]).Find(fieldName, true);
				if (propDesc == null)
					return -1;
			}
			// With dataCol set, both sides are upper-cased in the invariant culture, so matching
			// ignores case. For example, "ab" finds "Abc" under PartiallyEqual.
			if (dataCol)
				searchStr = searchStr.ToUpper(System.Globalization.CultureInfo.InvariantCulture);

			int foundBmk = -1;
			int rows = this.getMaxRows();
			int bmk;
			// Rows are tested in order, and the loop stops at the first hit, so the lowest
			// matching row wins.
			for (bmk = startBmk; bmk < rows; bmk++)
			{
				string colValue = GetData(bmk, propDesc).ToString();
				if (dataCol)
					colValue = colValue.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
				switch (matchCompare)
				{
					case MatchCompareEnum.Equal: 
						if (searchStr == colValue)
							foundBmk = bmk;
						break;
					case MatchCompareEnum.GreaterThan: 
						if (string.Compare(colValue, searchStr, false,
							System.Globalization.CultureInfo.InvariantCulture) > 0)
							foundBmk = bmk;
						break;
					case MatchCompareEnum.GreaterThanOrEqual: 
						// The equality test comes first, so that equal strings count even when the
						// invariant comparison would return a nonzero value for them.
						if (searchStr == colValue ||
							string.Compare(colValue, searchStr, false,
							System.Globalization.CultureInfo.InvariantCulture) > 0)
							foundBmk = bmk;
						break;
					case MatchCompareEnum.LessThan: 
						if (string.Compare(colValue, searchStr, false,
							System.Globalization.CultureInfo.InvariantCulture) < 0)
							foundBmk = bmk;
						break;
					case MatchCompareEnum.LessThanOrEqual: 
						if (string.Compare(colValue, searchStr, false,
							System.Globalization.CultureInfo.InvariantCulture) < 0 ||
							searchStr == colValue)
							foundBmk = bmk;
						break;
					case MatchCompareEnum.PartiallyEqual: 
						if (colValue.StartsWith(searchStr))
							foundBmk = bmk;
						break;
					case MatchCompareEnum.IncludeEqual: 
						if (colValue.IndexOf(searchStr) >= 0)
							foundBmk = bmk;
						break;
				}
				if (foundBmk != -1)
					break;
			}

		return foundBmk;
		}

		/// <summary>
		/// Runs a typed search in the column chosen by matchCol. startNext begins one row below the
		/// selection, and roundBack wraps to row 0. Returns the row found or -1. The column-based
		/// modes return -1 when no usable column exists.
		/// </summary>
		internal int Search(string searchStr, MatchColEnum matchCol, MatchCompareEnum matchCompare,
 			bool startNext, bool roundBack)
		{
			int foundBmk = -1;
			switch (matchCol)
			{
				case MatchColEnum.DisplayMember:
                    foundBmk = Search(searchStr, getDisplayMember(), startNext, matchCompare, roundBack, true);
					break;

				case MatchColEnum.CurrentMousePos:
					// The column is taken from where the mouse is now, converted to client
					// coordinates, not from where it was when the key was pressed.
					Point p = Control.MousePosition;
					p = PointToClient(p);

					int colIndex = ColContaining(p.X);
					int colCount = this.Columns.Count;

					if(colIndex < 0 || colIndex > colCount -1)
                    {
						return -1;
                    }
					string fieldName = string.Empty;
					C1DisplayColumn col = m_views.CurrentView.m_columns[colIndex];
					if (col != null)
					{
						fieldName = col.DataColumn.DataField;
					}
                    foundBmk = Search(searchStr, fieldName, startNext, matchCompare, roundBack, true);
					break;

				case MatchColEnum.CurrentSelectedCol:
					// This mode is used only when exactly one column is selected. None, or
					// several, gives -1.
					if (SelectedCols.Count != 1)
						return -1;

                    foundBmk = Search(searchStr, SelectedCols[0].DataField, startNext, matchCompare, roundBack, true);
					break;

				case MatchColEnum.LeftVisibleCol:
					if (VisibleCols < 1)
						return -1;

                    foundBmk = Search(searchStr, LeftCol, startNext, matchCompare, roundBack, true);
					break;

				case MatchColEnum.RightVisibleCol:
					int rightCol = m_views.CurrentView.getRightCol();
					int cols = Columns.Count;

					if (rightCol < 0 || rightCol > cols - 1)
						return -1;

                    foundBmk = Search(searchStr, rightCol, startNext, matchCompare, roundBack, true);
					break;

				case MatchColEnum.AllCols:
					int leftCol = LeftCol;
                    // Covers the visible columns from left to right and stops at the first column
                    // that has a match. For example, LeftCol 2 with 3 visible columns searches
                    // columns 2, 3 and 4.
                    int rightVisibleCol = leftCol + VisibleCols - 1;
					for (int colIdx = leftCol; colIdx <= rightVisibleCol; colIdx++)
					{
                        foundBmk = Search(searchStr, colIdx, startNext, matchCompare, roundBack, true);
						if (foundBmk >= 0)
							break;
					}
					break;
			}
		return foundBmk;
		}

        int Search(string searchStr, int colIndex, bool startNext, MatchCompareEnum matchCompare,
            bool roundBack, bool dataCol)
        {
            int cols = Columns.Count;
            if (colIndex < 0 || colIndex >= cols)
                return -1;

            string fieldName = Columns[colIndex].DataField;
            return Search(searchStr, fieldName, startNext, matchCompare, roundBack, dataCol);
        }

        /// <summary>
        /// Picks the start row from the selection: the selected row, or the one after it when
        /// startNext is set, or row 0 when nothing is selected.
        /// </summary>
        int Search(string searchStr, string fieldName, bool startNext, MatchCompareEnum matchCompare,
            bool roundBack, bool dataCol)
        {
            if (m_currencyManager == null || !(m_currencyManager.List is Array))
                if (fieldName == null || fieldName.Trim().Length == 0)
                    return -1;

            int foundRow = -1;
            int startRow = this.SelectedIndex;
            int startBmk = startRow;

            if (startNext)
                startBmk = startBmk + 1;
            if (startRow < 0)
                startBmk = 0;

            foundRow = Search(searchStr, fieldName, startBmk, matchCompare, dataCol);

            // The wrap search runs only when the first pass did not already start at row 0, so no
            // row is scanned twice. Rows at or after the start are still searched again in the
            // wrap pass.
            if (foundRow < 0 && roundBack && startBmk > 0)
            {
                startBmk = 0;
                foundRow = Search(searchStr, fieldName, startBmk, matchCompare, dataCol);
            }

            return foundRow;
        }

        #endregion

        #region Find, FindString and FindStringExact methods
        /// <summary>
        /// Uses the DisplayMember, or the first grid column's DataField when it is blank. It can
        /// still return a blank value when there are no columns.
        /// </summary>
        string getDisplayMember()
        {
            string displayMember = m_displayMember;
            if (displayMember == null || displayMember.Trim().Length == 0)
            {
                if (m_gridColumns.Count > 0)
                {
                    displayMember = m_gridColumns[0].DataField;
                }
            }
            return displayMember;
        }

        /// <summary>
        /// Searches a string in a specific column.
        /// </summary> 
        /// <param name="target">A string, the value we want to find. </param>
        /// <param name="searchMode">A <see cref="MatchCompareEnum"/> value indicating the way to search.</param>
        /// <param name="includeStart">A Boolean value determines whether comparison begins at startBmk row or one row lower.</param>
        /// <param name="startBmk">Starting bookmark.</param>
        /// <param name="colIndex">Column to search within.</param>
        /// <returns>
        /// The index of the row where the match was located, or -1.
        /// </returns>
        [C1Description("C1List.Find", "Searches a string in a specific column.")]
        public int Find(string target, MatchCompareEnum searchMode, bool includeStart, int startBmk,
            int colIndex)
        {
            int cols = Columns.Count;
            if (colIndex < 0 || colIndex >= cols)
                return -1;
            string fieldName = Columns[colIndex].DataField;
            return Find(target, searchMode, includeStart, startBmk, fieldName);
        }

        /// <summary>
        /// Searches a string in a specific column.
        /// </summary>
        /// <param name="target">A string, the value we want to find. </param>
        /// <param name="searchMode">A <see cref="MatchCompareEnum"/> value indicating the way to search.</param>
        /// <param name="includeStart">A Boolean value determines whether comparison begins at startBmk row or one row lower.</param>
        /// <param name="startBmk">Starting bookmark.</param>
        /// <param name="fieldName">Column's DataField to search within.</param>
        /// <returns>
        /// The index of the row where the match was located, or -1.
        /// </returns>
        [C1Description("C1List.Find", "Searches a string in a specific column.")]
        public int Find(string target, MatchCompareEnum searchMode, bool includeStart, int startBmk,
            string fieldName)
        {
            // With includeStart false, the search begins one row below startBmk. The Find methods
            // never wrap back to the top.
            if (!includeStart)
                startBmk = startBmk + 1;
            return Search(target, fieldName, startBmk, searchMode, true);
        }

        /// <summary>
		/// Finds the first row index such that the cell text starts with string s in the column specified
        /// by the DisplayMember property.
		/// </summary>
		/// <param name="s">A string, the search string.  </param>
		/// <returns> An integer, the index where match was located.  </returns>
        [C1Description("C1List.FindString", "Finds the first row index such that the cell text starts with string s in the column specified by the DisplayMember property.")]
        public int FindString(string s)
        {
            return Find(s, MatchCompareEnum.PartiallyEqual, true, 0, getDisplayMember());
        }

		/// <summary>
        /// Finds the first row index after <paramref name="startIndex"/> such that the cell text starts with string s in the 
		/// column specified by the DisplayMember property.
		/// </summary>
		/// <param name="s">A string, the search string.  </param>
		/// <param name="startIndex">An integer, the starting row index.</param>
		/// <returns> An integer, the index where match was located.  </returns>
        [C1Description("C1List.FindString2", "Finds the first row index after startIndex such that the cell text starts with string s in the column specified by the DisplayMember property.")]
        public int FindString(string s, int startIndex)
        {
            return Find(s, MatchCompareEnum.PartiallyEqual, true, startIndex, getDisplayMember());
        }      

		/// <summary>
        /// Finds the first row index after <paramref name="startIndex"/> such that the cell text starts with string s in the 
		/// given column.
		/// </summary>
		/// <param name="s">A string, the search string.</param>
		/// <param name="startIndex">An integer, the starting row index.</param>
        /// <param name="col">An integer, the column index, where the search operates.</param>
		/// <returns> An integer, the index where match was located.  </returns>
        [C1Description("C1List.FindString3", "Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
        public int FindString(string s, int startIndex, int col)
        {
            return Find(s, MatchCompareEnum.PartiallyEqual, true, startIndex, col);
        }

		/// <summary>
		/// Finds the first row index after <paramref name="startIndex"/> such that the cell text starts with string s in the 
		/// given column.
		/// </summary>
		/// <param name="s">A string, the search string.</param>
		/// <param name="startIndex">An integer, the starting row index.</param>
        /// <param name="field">A string, the specific <see cref="C1DataColumn.DataField"/> names.</param>
		/// <returns> An integer, the index where match was located.  </returns>
        [C1Description("C1List.FindString3", "Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
        public int FindString(string s, int startIndex, string field)
        {
            return Find(s, MatchCompareEnum.PartiallyEqual, true, startIndex, field);
        }

 		/// <summary>
		/// Finds the first row index such that the cell text is exactly same with string s
        /// in the column specified by the DisplayMember property.
		/// </summary>
		/// <param name="s">A string, the search string.  </param>
		/// <returns> An integer, the index where match was located.</returns>
        [C1Description("C1List.FindStringExact", "Finds the first row index such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
        public int FindStringExact(string s)
        {
            return Find(s, MatchCompareEnum.Equal, true, 0, getDisplayMember());
        }

		/// <summary>
        /// Finds the first row index after <paramref name="startIndex"/> such that the cell text is exactly
        /// same with string s in the given column.
		/// </summary>
		/// <param name="s">A string, the search string.  </param>
		/// <param name="startIndex">An integer, the starting row index.</param>
		/// <param name="col">An integer, the column index, where the search operates.</param>
		/// <returns> An integer, the index where match was located.  </returns>
        [C1Description("C1List.FindStringExact2", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
        public int FindStringExact(string s, int startIndex, int col)
        {
            return Find(s, MatchCompareEnum.Equal, true, startIndex, col);
        }

        /// <summary>
        /// Finds the first row index after <paramref name="startIndex"/> such that the cell text is exactly
        /// same with string s in the given column.
        /// </summary>
        /// <param name="s">A string, the search string.  </param>
        /// <param name="startIndex">An integer, the starting row index.</param>
        /// <param name="field">A string, the specific <see cref="C1DataColumn.DataField"/> name.</param>
        /// <returns> An integer, the index where match was located.  </returns>
        [C1Description("C1List.FindStringExact2", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
        public int FindStringExact(string s, int startIndex, string field)
        {
            return Find(s, MatchCompareEnum.Equal, true, startIndex, field);
        }

		/// <summary>
        /// Finds the first row index after <paramref name="startIndex"/> such that the cell text
        /// is exactly same with string s in the column specified by the DisplayMember property.
		/// </summary>
        /// <param name="s">A string, the search string.  </param>
		/// <param name="startIndex">An integer, the starting row index.</param>
		/// <returns> An integer, the index where match was located. </returns>
        [C1Description("C1List.FindStringExact3", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
        public int FindStringExact(string s, int startIndex)
        {
            return FindStringExact(s, startIndex, getDisplayMember());
        }
        #endregion

		#region Theming
		/// <summary>
		/// Applies the given theme to the control.
		/// </summary>
		/// <param name="theme">The theme to apply, or null to restore the default look.</param> 
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme restores the default built-in look.
			if (theme == null)
			{
				ApplyTheme(VisualStyle.Office2010Blue);
				return;
			}

			C1ThemeProxy tp = new C1ThemeProxy(theme);

			// A theme that names a built-in visual style is applied as that style. Only Custom
			// reads the individual settings below.
			VisualStyle vs = tp.GetEnum<VisualStyle>("C1TrueDBGrid\\VisualStyle", VisualStyle.Custom);
			if (vs != VisualStyle.Custom)
			{
				ApplyTheme(vs);
				return;
			}

			// Switching to a built-in style first resets the previous theme's settings. Setting
			// Custom afterwards starts the theme from that clean base.
			VisualStyle = VisualStyle.Office2010Blue;// -> clear theme settings
			VisualStyle = VisualStyle.Custom;

			Color vb = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\BackColor", SystemColors.Control);
			try
			{
				// Windows Forms controls reject a BackColor with partial transparency unless they
				// support it. The fallback keeps the RGB channels and makes the color opaque:
				// (128, 10, 20, 30) becomes (255, 10, 20, 30).
				BackColor = vb;
			}
			catch (ArgumentException)
			{
				BackColor = Color.FromArgb(255, vb);
			}
			DeadAreaBackColor = BackColor;

			ForeColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\ForeColor", SystemColors.ControlText);

			// The applied theme font is remembered, so that a later theme change resets only a
			// font the theme set, never one the user set.
			if (tp.HasValue("C1TrueDBGrid\\Styles\\Normal\\Font"))
				Font = _themedFont = tp.GetFont("C1TrueDBGrid\\Styles\\Normal\\Font");
			else
				ResetThemedFont();

			RowDivider.Style = tp.GetEnum<LineStyleEnum>("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\Style", LineStyleEnum.Single);
			RowDivider.Color = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\Color", Color.DarkGray);
			RowSubDividerColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\SubDividerColor", Color.DarkGray);

			ApplyStyle(tp, Style, "C1TrueDBGrid\\Styles\\Normal\\");
			ApplyStyle(tp, EvenRowStyle, "C1TrueDBGrid\\Styles\\EvenRow\\");
			ApplyStyle(tp, FooterStyle, "C1TrueDBGrid\\Styles\\Footer\\");
			ApplyStyle(tp, HeadingStyle, "C1TrueDBGrid\\Styles\\Heading\\");
			ApplyStyle(tp, HighLightRowStyle, "C1TrueDBGrid\\Styles\\HighLightRow\\");
			ApplyStyle(tp, OddRowStyle, "C1TrueDBGrid\\Styles\\OddRow\\");
			ApplyStyle(tp, SelectedStyle, "C1TrueDBGrid\\Styles\\Selected\\");
			// Styles and fonts change row heights, so the view size is computed again after them.
			_computeViewSize();
		}

		void ResetThemedFont()
		{
			// The font is reset only if it is still the one the last theme applied.
			if (object.Equals(Font, _themedFont))
				ResetFont();
			_themedFont = null;
		}

		/// <summary>
		/// Puts styles, font and colors back to their defaults before the built-in style takes
		/// over. Otherwise settings from a custom theme would remain.
		/// </summary>
		void ApplyTheme(VisualStyle vs)
		{
			Style.Reset();
			EvenRowStyle.Reset();
			FooterStyle.Reset();
			HeadingStyle.Reset();
			HighLightRowStyle.Reset();
			OddRowStyle.Reset();
			SelectedStyle.Reset();

			ResetThemedFont();

			BackColor = Color.FromArgb(240, 240, 240);
			ForeColor = SystemColors.ControlText;
			RowDivider.Style = LineStyleEnum.Single;
			RowDivider.Color = Color.DarkGray;
			RowSubDividerColor = Color.DarkGray;
			DeadAreaBackColor = SystemColors.ControlDark;
			VisualStyle = vs;
		}

		static GradientModeEnum ToGradientModeEnum(float angle)
		{
			switch (Utils.Utils.AngleToGradientMode(angle))
			{
				case GradientMode.DiagonalDown:
					return GradientModeEnum.ForwardDiagonal;
				case GradientMode.DiagonalUp:
					return GradientModeEnum.BackwardDiagonal;
				case GradientMode.Horizontal:
					return GradientModeEnum.Horizontal;
				case GradientMode.Vertical:
					return GradientModeEnum.Vertical;
				default:
					return GradientModeEnum.None;
			}
		}

		/// <summary>
		/// Applies the theme settings found under the given path to a style.
		/// </summary>
		/// <param name="tp">ThemeProxy instance</param>
		/// <param name="style">The style to fill.</param>
		/// <param name="path">The theme path of the style settings.</param>
		internal static void ApplyStyle(C1ThemeProxy tp, Style style, string path)
		{
			// Each style starts from its defaults, so settings that are missing from the theme do
			// not keep values from an earlier theme.
			style.Reset();

			ThemeBrushBase back = ThemeBrushHelper.CreateThemeBrush(tp, path + "Background", null);
			if (back is ThemeSolidBrush)
			{
				style.BackColor = ((ThemeSolidBrush)back).Color;
				style.GradientMode = GradientModeEnum.None;
			}
			else if (back is ThemeTwoColorLinearBrush)
			{
				ThemeTwoColorLinearBrush tb = (ThemeTwoColorLinearBrush)back;
				style.GammaCorrection = tb.GammaCorrection;
				style.GradientMode = ToGradientModeEnum(tb.Angle);
				style.BackColor = tb.StartColor;
				style.BackColor2 = tb.EndColor;
			}
			else if (back is ThemeMultiColorLinearBrush)
			{
				ThemeMultiColorLinearBrush tb = (ThemeMultiColorLinearBrush)back;
				style.GammaCorrection = tb.GammaCorrection;
				style.GradientMode = ToGradientModeEnum(tb.Angle);
				// A style holds only two colors, so a multi-color gradient keeps just its first
				// and last colors. For example, red, green and blue becomes red to blue.
				style.BackColor = tb.InterpolationColors.Colors[0];
				style.BackColor2 = tb.InterpolationColors.Colors[tb.InterpolationColors.Colors.Length - 1];
			}
			else if (back is ThemeTwoColorRadialBrush)
			{
				ThemeTwoColorRadialBrush tb = (ThemeTwoColorRadialBrush)back;
				// Radial brushes have no matching gradient mode and fall back to a solid center
				// color.
				style.GradientMode = GradientModeEnum.None;
				style.BackColor = tb.CenterColor;
			}
			else if (back is ThemeMultiColorRadialBrush)
			{
				ThemeMultiColorRadialBrush tb = (ThemeMultiColorRadialBrush)back;
				style.GradientMode = GradientModeEnum.None;
				style.BackColor = tb.InterpolationColors.Colors[0];
			}
			else
			{
				style.GradientMode = GradientModeEnum.None;
				style.BackColor = Color.White;
			}

			// Themes in the older format keep the background image and its scaling under
			// "Background". Newer ones use "BackImage" and a draw-mode enum.
			if (tp.FormatVersion < ThemeVersions.NewBackgroundsFormatVersion)
			{
				if (tp.HasValue(path + "Background\\BackgroundImage"))
					style.BackgroundImage = tp.GetImage(path + "Background\\BackgroundImage");

				if (tp.HasValue(path + "Background\\BackImageScaling"))
				{
					switch (tp.GetEnum(path + "Background\\BackImageScaling", null))
					{
						case "Scale":
							// The older "Scale" value has no exact counterpart and is drawn
							// centered, like unknown values.
							style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center;
							break;
						case "Stretch":
							style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Stretch;
							break;
						case "Tile":
							style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Tile;
							break;
						default:
							style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center;
							break;
					}
				}
			}
			else
			{
				if (tp.HasValue(path + "BackImage"))
					style.BackgroundImage = tp.GetImage(path + "BackImage");
				if (tp.HasValue(path + "Background\\BackImageDrawMode"))
					style.BackgroundPictureDrawMode = tp.GetEnum<BackgroundPictureDrawModeEnum>(path + "Background\\BackImageDrawMode", BackgroundPictureDrawModeEnum.Center);
			}

			// A missing border type sets BorderTypeEnum.None. The other border values change only
			// when the theme has them.
			style.Borders.BorderType = tp.GetEnum<BorderTypeEnum>(path + "Borders\\BorderType", BorderTypeEnum.None);
			if (tp.HasValue(path + "Borders\\Color"))
				style.Borders.Color = tp.GetColor(path + "Borders\\Color");
			if (tp.HasValue(path + "Borders\\Left"))
				style.Borders.Left = tp.GetInt(path + "Borders\\Left");
			if (tp.HasValue(path + "Borders\\Top"))
				style.Borders.Top = tp.GetInt(path + "Borders\\Top");
			if (tp.HasValue(path + "Borders\\Right"))
				style.Borders.Right = tp.GetInt(path + "Borders\\Right");
			if (tp.HasValue(path + "Borders\\Bottom"))
				style.Borders.Bottom = tp.GetInt(path + "Borders\\Bottom");


			if (tp.HasValue(path + "Font"))
				style.Font = tp.GetFont(path + "Font");
			else
				style.ResetFont();

			if (tp.HasValue(path + "ForeColor"))
				style.ForeColor = tp.GetColor(path + "ForeColor");
			if (tp.HasValue(path + "ForegroundImage"))
			{
				style.ForegroundImage = tp.GetImage(path +
					"ForegroundImage");
			}
			if (tp.HasValue(path + "ForegroundPicturePosition"))
			{
				style.ForeGroundPicturePosition =
					tp.GetEnum<ForeGroundPicturePositionEnum>(path +
					"ForegroundPicturePosition",
					ForeGroundPicturePositionEnum.LeftOfText);
			}
            if (tp.HasValue(path + "HorizontalAlignment"))
                style.HorizontalAlignment = tp.GetEnum<AlignHorzEnum>(path + "HorizontalAlignment", AlignHorzEnum.General);
            if (tp.HasValue(path + "VerticalAlignment"))
                style.VerticalAlignment = tp.GetEnum<AlignVertEnum>(path + "VerticalAlignment", AlignVertEnum.Top);

			if (tp.HasValue(path + "Padding\\Left"))
				style.Padding.Left = tp.GetInt(path + "Padding\\Left");
			if (tp.HasValue(path + "Padding\\Top"))
				style.Padding.Top = tp.GetInt(path + "Padding\\Top");
			if (tp.HasValue(path + "Padding\\Right"))
				style.Padding.Right = tp.GetInt(path + "Padding\\Right");
			if (tp.HasValue(path + "Padding\\Bottom"))
				style.Padding.Bottom = tp.GetInt(path + "Padding\\Bottom");

			if (tp.HasValue(path + "Trimming"))
				style.Trimming = tp.GetEnum(
					path + "Trimming", System.Drawing.StringTrimming.None);
			if (tp.HasValue(path + "WrapText"))
				style.WrapText = tp.GetBool(path + "WrapText");
		}
		#endregion

		#region event data class

		/// <summary>
		/// Provides data for the <see cref="HotRowChanged"/> events. 
		/// </summary>
		public class RowChangedEventArgs : EventArgs
		{
			private int fromRow;
			private int toRow;

			/// <summary>
			/// Initializes a new instance of <see cref="RowChangedEventArgs"/> class using the specified previous row and new row.
			/// </summary>
            /// <param name="fromRow">A <see cref="System.Int32"/> indicates the old row.</param>
            /// <param name="toRow">A <see cref="System.Int32"/> indicates the new row.</param>
			public RowChangedEventArgs(int fromRow, int toRow)
			{
				this.FromRow = fromRow;
				this.ToRow = toRow;
			}

			/// <summary>
            /// Gets the old row.
			/// </summary>
			public int FromRow
			{
				get { return fromRow; }
				private set { fromRow = value; }
            }

			/// <summary>
            /// Gets the new row.
			/// </summary>
			public int ToRow
			{
				get { return toRow; }
				private set { toRow = value; }
			}
		}
		#endregion
	}
}
