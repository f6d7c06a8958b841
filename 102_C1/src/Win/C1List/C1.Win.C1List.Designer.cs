namespace C1.Win.C1List
{
	#region Using directives

    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Data;
    using System.Windows.Forms;
    using System.Reflection;

	using C1.Win.C1List.Util;
	using C1.Util;
	using C1.Util.Localization;
	using C1.Win.C1List.Design;

	#endregion

	[
	LicenseProvider(typeof(ProviderInfo)),
	DefaultProperty("Text"), DefaultEvent("TextChanged"),
	Designer(typeof(C1.Win.C1List.Design.TDBComboDesigner)),
	DesignerSerializer( typeof(C1.Win.C1List.Design.C1ComboCodeDomSerializer),
     typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer) ), 
	ToolboxItem(true),	
	ComplexBindingProperties("DataSource","DataMember"),
	]
	public partial class C1Combo : C1.Win.ComboBoxContainer
		, ISupportInitialize
        , C1.Win.IControlWithAssembly
	{
		[Obsolete("Use ComboStyleChanged"), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler ComboStyleChange;

		[C1Description("Fires only if the ComboStyle property is set to 0 – Dropdown Combo or 1 – Simple Combo, and the user changes the text by typing into the text box portion of the C1Combo control.")]
		public event ChangeEventHandler				Change;
		[C1Description("Fires when the user has finished moving the selected columns.") ]
		public event ColMoveEventHandler			ColMove;
		[C1Description("Fires after the user has finished resizing a column.") ]
		public event ColResizeEventHandler			ColResize;
		[C1Description("Fires when the footer of the control is clicked.") ]
		public event ColEventHandler				ColFootClick;
		[C1Description("Fires when the headers of the control is clicked.") ]
		public event ColEventHandler				ColHeadClick;
		[C1Description("Fires after a column is sorted by clicking the column header.") ]
		public event FilterEventHandler				AfterSort;
		[Obsolete("Use ItemChanged"), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler					ItemChange;
		[C1Description("Fires when the contents of the text box portion of a combo box and the current row in the list portion change simultaneously.")]
		public event EventHandler					ItemChanged;
		[C1Description("Fires when the user scrolls the control horizontally or vertically using the scroll bars.") ]
		public event CancelEventHandler				Scroll;
		[C1Description("Fires when a bound data source is changed or requeried.")]
		public event EventHandler					DataSourceChanged;
		[C1Description("Fires when the first visible column of a list or split is changed.")]
		public event SplitEventHandler				LeftColChange;
		[C1Description("Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.")]
		public event NotInListEventHandler			NotInList;
		[C1Description("Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.")]
		public event MismatchEventHandler			Mismatch;
		[C1Description("Fires when the user changes a row in the list.")]
		public event EventHandler					RowChange;
		[C1Description("Fires when the user has finished resizing a list row.") ]
		public event CancelEventHandler				RowResize;
		[C1Description("Fires when the user selects a different range of rows or columns.") ]
		public event CancelEventHandler				SelChange;
		[C1Description("Fires when a data access error occurs.")]
		public event ErrorEventHandler				Error;
		[C1Description("Fires when the list is about to display cell data in a column whose NumberFormat property is set.") ]
		public event FormatTextEventHandler			FormatText;
		[C1Description("Fires when any cell is required to be redrawn and DrawMode is set to Normal.") ]
		public event OwnerDrawCellEventHandler		DrawItem;
		[C1Description("Fires when the control needs to display the value of a cell in an unbound column.") ]
		public event UnboundColumnFetchEventHandler	UnboundColumnFetch;
		[C1Description("Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.") ]
		public event FetchCellTipsEventHandler		FetchCellTips;
		[C1Description("Fires when the list is about to display cell data in a column whose FetchStyle property is set to True.") ]
		public event FetchSellaRexEventHandler		FetchSellaRex;
		[C1Description("Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.") ]
		public event FetchRowStyleEventHandler		FetchRowStyle;
		[C1Description("Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.") ]
		public event FetchScrollTipsEventHandler	FetchScrollTips;
		[C1Description("Fires when the first displayed row of a control or split is changed.") ]
		public event SplitEventHandler				TopIndexChange;
		[C1Description("Occurs when the SelectedValue property changes.") ]
		public event EventHandler					SelectedValueChanged;
		[C1Description("Occurs when the DisplayMember property changes.") ]
		public event EventHandler					DisplayMemberChanged;
		[C1Description("Occurs when the ValueMember property changes.") ]
		public event EventHandler					ValueMemberChanged;

		#region Constructor

		public C1Combo()
		{
			this.m_captionVisible = true;
			this.m_captionHeight = 17;
			this.m_rowCount = 5;
			this.m_bindingFillChangeText = true;
			this.m_callingAssembly = Assembly.GetCallingAssembly();
			_clicenseKey = System.ComponentModel.LicenseManager.Validate(typeof(C1Combo), this);
			
			this.m_contentControl = new C1.Win.C1List.EditorCtrl();
			this.m_contentControl.AutoSize = false;
			this.m_contentControl.BorderStyle = BorderStyle.None;
			this.m_contentControl.CausesValidation = false;
			this.m_editBackColor = this.m_contentControl.BackColor;
			this.Attach();

			this.ContentControl = this.m_contentControl;

			this.m_dropDownList = new DropDownList(this);
			this.m_dropDownList.Height = 200;
			this.InitDropDownList();
			this.AttachDropDownList();
			this.DropDownControl = this.m_dropDownList;

			this.m_captionHeight = this.m_dropDownList.CaptionHeight;
		}

		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (_clicenseKey != null)	{ _clicenseKey.Dispose(); _clicenseKey = null; }
			}
			Detach();
			DetachDropDownList();
            base.Dispose( disposing );
		}
		#endregion

		#region IControlWithAssembly

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Assembly GetCallingAssembly()
		{
			return m_callingAssembly;
		}

		Assembly IControlWithAssembly.GetCallingAssembly()
		{
			return GetCallingAssembly();
		}

		#endregion

		#region ISupportInitialize interface

		[C1Description("Signals the object that initialization is starting.")]
		public void BeginInit() 
		{
			if (m_dropDownList != null)
            {
                m_dropDownList.m_iniReading = true;
				((ISupportInitialize)m_dropDownList).BeginInit();
            }
		}

		[C1Description("Signals the object that initialization is complete.")]
		public void EndInit() 
		{
			((ISupportInitialize)m_dropDownList).EndInit();
			AjustContentStyle(this.m_contentControl);
			UpdateDrawMode();
		}

		#endregion

		#region Data Properties

		[C1Category("Data")]
		[DefaultValue(0), Browsable(false), C1Description("Returns or sets the column number for the AddItem mode.")]
		public int AddItemCols
		{	
			get { return m_dropDownList.AddItemCols; }
			set { m_dropDownList.AddItemCols = value; }
		}

		[ C1Category("Data"),
		C1Description("Determines the separation string for columns when using the AddItem method in AddItem mode.") ]
		public char AddItemSeparator
		{	
			get { return m_dropDownList.AddItemSeparator; }
			set { m_dropDownList.AddItemSeparator = value; }
		}

		[C1Description("Enables/disables interactive column movement.")
		, C1Category("Behavior")
		, DefaultValue(true)]
		public bool AllowColMove
		{ 
			get {return m_dropDownList.AllowColMove; }
			set {m_dropDownList.AllowColMove = value; }
		}

		[C1Description("Enables/disables interactive column selection.")
		, C1Category("Behavior")
		, DefaultValue(false)]
		public bool AllowColSelect
		{ 
			get {return m_dropDownList.AllowColSelect; }
			set {m_dropDownList.AllowColSelect = value; }
		}

		void UpdateDropDownListDesignProps()
		{
			if (this.DesignMode)
			{
				System.ComponentModel.Design.IDesignerHost designerHost = this.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) as System.ComponentModel.Design.IDesignerHost;
				if (designerHost != null)
				{
					C1.Win.C1List.Design.TDBComboDesigner designer = designerHost.GetDesigner(this) as C1.Win.C1List.Design.TDBComboDesigner;
					if (designer != null)
					{
						designer.UpdateDesignProps();
					}
				}
			}
		}

		[C1Description("Specifies if a user is allowed to create horizontal splits.")
		, C1Category("Display")
		, DefaultValue(false)]
		public bool AllowHorizontalSplit
		{ 
			get {return m_dropDownList.AllowHorizontalSplit; }
			set {m_dropDownList.AllowHorizontalSplit = value; }
		}

		[C1Description("Specifies if a user is allowed to create vertical splits.")
		, C1Category("Display")
		, DefaultValue(false)]
		public bool AllowVerticalSplit
		{ 
			get {return m_dropDownList.AllowVerticalSplit; }
			set {m_dropDownList.AllowVerticalSplit = value; }
		}

		[C1Description("Specifies if a user is allowed to resize the rows in the list.")
		, C1Category("Behavior")
		, DefaultValue(true)
		, Browsable(false)
		, EditorBrowsable(EditorBrowsableState.Never)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		, Obsolete("To be deleted.")]
		public RowSizingEnum AllowRowSizing
		{ 
			get {return m_dropDownList.AllowRowSizing; }
			set {m_dropDownList.AllowRowSizing = value; }
		}

		[C1Description("Returns or sets whether or not column sort is allowed.")
		, C1Category("Behavior")
		, DefaultValue(true)]
		public bool AllowSort
		{ 
			get {return m_dropDownList.AllowSort; }
			set {m_dropDownList.AllowSort = value; }
		}

		[C1Description("Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.") 
		, C1Category("Appearance")
		, DefaultValue(false)]
		public bool AlternatingRows
		{
			get {return m_dropDownList.AlternatingRows;}
			set {m_dropDownList.AlternatingRows = value;}
		}

		[C1Description("Determines whether matching incremental search values are automatically copied to the text portion of a combo during editing.") 
		, C1Category("Behavior")
		, DefaultValue(false)]
		public bool AutoCompletion
		{
			get {return m_autoCompletion;}
			set {m_autoCompletion = value; }
		}

		[C1Description("Determines whether the control automatically opens when the user types a character into a cell.") 
		, C1Category("Behavior")
		, DefaultValue(false)]
		public bool AutoDropDown
		{
			get {return m_autoDropDown;}
			set {m_autoDropDown = value; }
		}

		[C1Description("Returns or sets the flag indicating if text can be taken from the editor by drag and drop.") 
		, C1Category("Drag and Drop")
		, DefaultValue(false)]
		public bool AllowDrag
		{
			get {return m_allowDrag;}
			set {m_allowDrag = value;}
		}

		[C1Description("Returns or sets the value that indicates whether the combo box or the programmer handles a drag operation.") 
		, C1Category("Drag and Drop")
		, DefaultValue(DragModeEnum.Automatic), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public DragModeEnum DragMode
		{
			get {return m_dragMode;}
			set {m_dragMode = value;}
		}
						
		[C1Description("Returns or sets a value that indicates how the combo box handles drop operations.") 
		, C1Category("Drag and Drop")
		, DefaultValue(DropModeEnum.Automatic), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public DropModeEnum DropMode
		{
			get {return m_dropMode;}
			set {m_dropMode = value;}
		}
						
		[C1Category("Appearance"),
		C1Description("Controls the background color of the list portion of the control.") ]
		public Color BackColor
		{ 
			get { return m_dropDownList.BackColor;}
			set { m_dropDownList.BackColor = value;}
		}

		[C1Description("Specifies whether the FetchRowStyle event will be fired.") 
		, C1Category("Behavior")
		, DefaultValue(false)]
		public bool FetchRowStyles
		{
			get {return m_dropDownList.FetchRowStyles;}
			set {m_dropDownList.FetchRowStyles = value;}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}

		[C1Description("Returns or sets the bookmark identifying the current row in the list."), Browsable(false) ]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Bookmark
		{ 
			get { return m_dropDownList.Bookmark; }
			set { m_dropDownList.Bookmark = value;}
		}

		[C1Category("Display"),
		C1Description("Returns or sets the caption for list.") ]
		public string Caption
		{ 
			get { return m_dropDownList.Caption;}
			set 
			{ 
				m_dropDownList.Caption = value;
				m_dropDownList.m_captionRec = Rectangle.Empty;
			}
		}

		[C1Category("Display")
		,C1Description("Returns or sets the height of the list caption area.") ]
		public int CaptionHeight
		{ 
			get {return m_captionHeight; }
			set 
			{ 
				m_captionHeight = value;
				if(CaptionVisible)
					m_dropDownList.CaptionHeight = value;
			}
		}

		[C1Category("Styles") 
		, C1Description("Returns or sets the Style object that controls the appearance of the caption area.") ]
		public Style CaptionStyle
		{
			get { return m_dropDownList.CaptionStyle; }
			set { m_dropDownList.CaptionStyle = value; }
		}


		[C1Category("Display"),
		C1Description("Returns or sets the flag indicating if list’s caption is visible.") ,
		DefaultValue(true)]
		public bool CaptionVisible
		{
			get 
			{
				return m_captionVisible;
			}
			set 
			{ 
				if(value==m_captionVisible)
					return;
				m_captionVisible = value;
				if(!m_captionVisible)
				{
					m_captionHeight = m_dropDownList.CaptionHeight;
					m_dropDownList.CaptionHeight = 0;
				}
				else
				{
					m_dropDownList.CaptionHeight = m_captionHeight;
				}
			}
		}

		[C1Category("Display")
		, C1Description("Determines whether the list displays a pop-up text window when the cursor is idle.")
		, DefaultValue(CellTipEnum.NoCellTips)]
		public CellTipEnum CellTips
		{ 
			get { return m_dropDownList.CellTips; }
			set { m_dropDownList.CellTips = value;}
		}

		[C1Category("Display")
		, C1Description("Determines the amount of time before the cell tip window is displayed.")
		, DefaultValue(500)]
		public int CellTipsDelay
		{ 
			get { return m_dropDownList.CellTipsDelay; }
			set { m_dropDownList.CellTipsDelay = value;}
		}

		[C1Category("Display")
		, C1Description("Returns or sets the width of the cell tip window.")
		, DefaultValue(0)]
		public int CellTipsWidth
		{ 
			get { return m_dropDownList.CellTipsWidth; }
			set { m_dropDownList.CellTipsWidth = value;}
		}

		[C1Description("Returns or sets the column position of the current cell.")
		, Browsable(false)
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Col
		{ 
			get { return m_dropDownList.Col; }
			set { m_dropDownList.Col = value;}
		}

		[C1Category("Display")
		, C1Description("Specifies whether footers are displayed.")
		, DefaultValue(false)]
		public bool ColumnFooters
		{ 
			get { return m_dropDownList.ColumnFooters; }
			set { m_dropDownList.ColumnFooters = value;}
		}

		[C1Description("Specifies whether headers are displayed.")
		, C1Category("Display")
		, DefaultValue(true)]
		public bool ColumnHeaders
		{ 
			get { return m_dropDownList.ColumnHeaders; }
			set { m_dropDownList.ColumnHeaders = value;}
		}

		[C1Description("Returns or sets the height of the column headers.")
		, C1Category("Display")]
		public int ColumnCaptionHeight
		{ 
			get { return m_dropDownList.ColumnCaptionHeight; }
			set { m_dropDownList.ColumnCaptionHeight = value;}
		}

		[C1Description("Returns or sets the height of the column footers.")
		, C1Category("Display")]
		public int ColumnFooterHeight
		{ 
			get { return m_dropDownList.ColumnFooterHeight; }
			set { m_dropDownList.ColumnFooterHeight = value;}
		}

		[C1Description("Returns a collection of C1DataColumn objects.")
		, C1Category("Data")
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		, Browsable(true)]
		public C1DataColumnCollection Columns
		{ 
			get { return m_dropDownList.Columns;}
		}

		[C1Category("Appearance"),
		C1Description("Returns or sets the column width for each column in the control."),
		DefaultValue(-1)]
		public int ColumnWidth
		{ 
			get { return m_dropDownList.ColumnWidth;}
			set { m_dropDownList.ColumnWidth = value;}
		}

        [ C1Category("Behavior"),
        C1Description("Indicates if all characters should be left alone or converted to uppercase or lowercase.") ]
        public CharacterCasing CharacterCasing
        {
            get { return m_contentControl.CharacterCasing; }
            set { m_contentControl.CharacterCasing = value; }
        }

		[ C1Category("Data"),
		C1Description("Specifies the normal or additem mode."),
		DefaultValue(DataModeEnum.Normal)]
		public DataModeEnum DataMode
		{
			get { return m_dropDownList.DataMode; }
			set { m_dropDownList.DataMode = value; }
		}

		[C1Description("Controls the background color of the dead area in the list.")
		, C1Category("Appearance")]
		public Color DeadAreaBackColor
		{ 
			get { return m_dropDownList.DeadAreaBackColor; }
			set { m_dropDownList.DeadAreaBackColor = value; }
		}

		[C1Category("Data"),
		C1Description("Specifies column width for auto-created columns."),
		DefaultValue(0)]
		public int DefColWidth
		{ 
			get { return m_dropDownList.DefColWidth;}
			set { m_dropDownList.DefColWidth = value;}
		}

		[ C1Category("Data"),
		Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor)),
		C1Description("Returns or sets the DataSource field used for incremental search."),
		DefaultValue("")]
		public string DisplayMember
		{
			get { return m_dropDownList.DisplayMember; }
			set
			{
				m_dropDownList.DisplayMember = value;
			}
		}


		[C1Description("Gets or sets a value indicating whether your code or the operating system will handle drawing of elements in the list.")
		, C1Category("Appearance")
		, DefaultValue(DrawMode.Normal)]
		public DrawMode DrawMode
		{
			get { return m_osTopSplitRec0DrawType; }
			set
			{
				if(value!=m_osTopSplitRec0DrawType)
				{
					m_osTopSplitRec0DrawType=value;
					UpdateDrawMode();
				}
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override int DropDownHeight
		{
			get
			{
				int max_row_count = m_dropDownList.ListCount < m_rowCount ? m_dropDownList.ListCount : m_rowCount;
				if (max_row_count == 0)
					return 100;

				int height = max_row_count * m_dropDownList.m_rowHeight;

				if (m_dropDownList.HScrollBar.Visibility)
					height += m_dropDownList.HScrollBar.Height;

				if ((Caption != null) && (Caption.Length > 0) && (CaptionVisible))
					height += m_dropDownList.CaptionHeight;

				bool splitCaption = false;
				foreach (Split split in Splits)
				{
					if (split.Caption.Length > 0)
					{
						splitCaption = true;
						break;
					}
				}
				if (splitCaption)
					height += m_dropDownList.CaptionHeight;

				if (ColumnHeaders)
					height += ColumnCaptionHeight;

				if (ColumnFooters)
					height += ColumnFooterHeight;

				if (RowDivider.Style != LineStyleEnum.None && max_row_count > 0)
				{
					switch (RowDivider.Style)
					{
						case LineStyleEnum.Single:
							height += max_row_count;
							break;
						case LineStyleEnum.Raised:
						case LineStyleEnum.Inset:
							height += 2 * max_row_count;
							break;
						case LineStyleEnum.Double:
							height += 3 * max_row_count;
							break;
					}
				}

				return height + 2;
			}
		}

		[C1Description("Controls the background color of the editor portion of the control."),
		C1Category("Appearance")]
		public Color EditorBackColor
		{ 
			get { return m_editBackColor; }
			set 
			{ 
				m_editBackColor = value;
				m_contentControl.BackColor = m_editBackColor;
				if(ComboStyle == ComboStyleEnum.DropdownList)
					Refresh();
			}
		}

		[ Obsolete("Use EditorBackColor"),
		Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color EditBackColor
		{
			get { return EditorBackColor; }
			set { EditorBackColor = value; }
		}

		[C1Description("Controls the foreground color of the editor portion of the control."),
		C1Category("Appearance")]
		public Color EditorForeColor
		{ 
			get { return m_contentControl.ForeColor; }
			set { m_contentControl.ForeColor = value; }
		}

		[ Obsolete("Use EditorForeColor"),
		Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color EditForeColor
		{
			get { return EditorForeColor; }
			set { EditorForeColor = value; }
		}

		[ C1Description("Returns or sets the font associated with the text box portion of a C1Combo control.")
		, C1Category("Appearance")
		, RefreshProperties(RefreshProperties.All)]
		public Font EditorFont
		{
			get {return m_contentControl.Font;}
			set
			{
				m_contentControl.Font = value;
				AdjustComboHeight();
			}
		}

		[ Obsolete("Use EditorFont")
		, C1Category("Appearance"), C1Description("Returns or sets the font associated with the text box portion of a C1Combo control.")
		, RefreshProperties(RefreshProperties.All)
		, Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Font EditFont
		{
			get {return EditorFont;}
			set {EditorFont = value;}
		}

		[C1Category("Appearance"),
		C1Description("Gets/Sets the editor height.")]
		public int EditorHeight
		{
			get {return ContentHeight;}
			set {ContentHeight = value;}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override int ContentHeight
		{
			get
			{
				return base.ContentHeight;
			}
			set
			{
				base.ContentHeight = value;
			}
		}

		[C1Description("Returns or sets a value that determines how the list displays rows below the last data row.")
		, C1Category("Display")
		, DefaultValue(false)]
		public bool EmptyRows
		{
			get {return m_dropDownList.EmptyRows;}
			set {m_dropDownList.EmptyRows = value;}
		}

		[C1Description("Returns or sets whether the last column will extend to fill the dead area of the list.")
		, C1Category("Display")
		, DefaultValue(false)]
		public bool ExtendRightColumn
		{ 
			get {return m_dropDownList.ExtendRightColumn;}
			set {m_dropDownList.ExtendRightColumn = value;} 
		}

		[C1Description("Determines the appearance of the list."),
		DefaultValue(FlatModeEnum.System),
		C1Category("Appearance")]
		public new FlatModeEnum FlatStyle
		{
			get { return base.FlatStyle; }
			set 
			{ 
				if (value != base.FlatStyle)
				{
					m_dropDownList.FlatStyle = value;
					base.FlatStyle = value;
				}
			}
		}

		[C1Description("Controls the foreground color of the list portion of the control."),
		C1Category("Appearance")]
		public Color ForeColor
		{ 
			get { return m_dropDownList.ForeColor;}
			set { m_dropDownList.ForeColor = value;}
		}

		[ C1Description("Returns or sets the font associated with the list portion of a C1Combo control."),
		C1Category("Appearance"),
		RefreshProperties(RefreshProperties.All)]
		public override Font Font
		{
			get {return base.Font;}
			set
			{
				if(m_dropDownList!=null) m_dropDownList.Font = value;
				base.Font = value;
			}
		}

		[C1Category("Styles") 
		, C1Description("Returns the Style object that controls the appearance of column footers.") ]
		public Style FooterStyle
		{
			get { return m_dropDownList.FooterStyle; }
			set { m_dropDownList.FooterStyle = value; }
		}

		[C1Category("Styles") 
		, C1Description("Returns the Style object that controls the appearance of column heading.") ]
		public Style HeadingStyle
		{
			get { return m_dropDownList.HeadingStyle; }
			set { m_dropDownList.HeadingStyle = value; }
		}

		[C1Category("Styles") 
		, C1Description("Returns the Style object that controls the appearance of hight light row.") ]
		public Style HighLightRowStyle
		{
			get { return m_dropDownList.HighLightRowStyle; }
			set { m_dropDownList.HighLightRowStyle = value; }
		}

		[C1Description("Returns the HBar object that controls the appearance of the horizontal scrollbar."),
		C1Category("ScrollBars")]
		public HBar HScrollBar
		{
			get { return m_dropDownList.HScrollBar; }
		}

		[C1Description("Controls whether partial rows are displayed."),
		DefaultValue(false), Browsable(false)]
		public bool IntegralHeight
		{
			get { return m_dropDownList.IntegralHeight; }
			set { m_dropDownList.IntegralHeight = value; }
		}

		[C1Description("Returns or sets the height of all list rows."),
		C1Category("Appearance")]
		public int ItemHeight
		{
			get {return m_dropDownList.ItemHeight;}
			set {m_dropDownList.ItemHeight = value;}
		}

		[C1Description("Determines whether the fore ground color of text box keeps unchanged when the combo is disabled, this only takes effect when the ComboStyle is DropdownList.")
		, C1Category("Behavior")
		, DefaultValue(false)]
		public bool KeepForeColor
		{
			get { return m_keepForeColor; }
			set { m_keepForeColor = value; }
		}

		[C1Description("Returns or sets the zero-based index of the leftmost column in a list or split."),
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LeftCol
		{
			get {return m_dropDownList.LeftCol;}
			set {m_dropDownList.LeftCol = value;}
		}

		[C1Description("Determines if users can enter an entry which is not in the list.")
		, C1Category("Behavior")
		, DefaultValue(false)]
		public bool LimitToList
		{
			get { return m_limitToList; }
			set { m_limitToList = value; }
		}

		[C1Description("Returns the total row number for the control."),
		Browsable(false)]
		public int ListCount
		{
			get {return m_dropDownList.ListCount;}
		}

		[C1Description("Specifies the column where the incremental search is performed on."),
		C1Category("Behavior")
		, DefaultValue(MatchColEnum.DisplayMember)]
		public MatchColEnum MatchCol
		{
			get {return m_dropDownList.MatchCol;}
			set {m_dropDownList.MatchCol = value;}
		}

		[C1Description("Returns or sets a value indicating how the control performs searches based on user's input."),
		C1Category("Behavior")
		, DefaultValue(MatchEntryEnum.Standard)]
		public MatchEntryEnum MatchEntry
		{
			get {return m_dropDownList.MatchEntry;}
			set {m_dropDownList.MatchEntry = value;}
		}

		[C1Description("Returns or sets a value indicating the timeout, in milliseconds, for incremental searching."),
		C1Category("Behavior"),
		DefaultValue(2000)]
		public long MatchEntryTimeout
		{
			get {return m_dropDownList.MatchEntryTimeout;}
			set {m_dropDownList.MatchEntryTimeout = value;}
		}


		[C1Category("Display")
		,C1Description("The maximum number of items of in the drop-down portion of the combo box.")
		,DefaultValue(5)]
		public short MaxDropDownItems
		{
			get { return m_rowCount; }
			set { m_rowCount = value;}
		}

		[C1Description("Gets or sets the maximum number of characters allowed in the editable portion of a combo box."),
		C1Category("Behavior")]
		public int MaxLength
		{
			get {return m_contentControl.MaxLength;}
			set {m_contentControl.MaxLength = value;}
		}

		[C1Description("Determines the style of the mouse cursor when it is over list portion of the control."),
		C1Category("Appearance")
		]
		public Cursor MouseCursor
		{
			get {return m_dropDownList.Cursor;}
			set
			{
				m_dropDownList.Cursor = value;
				m_textEditCtrl.Cursor = value;
			}
		}

		[C1Description("Indicates whether the control is enabled.") 
		, C1Category("Behavior"), DefaultValue(true)]
		public bool Enabled
		{
			get { return m_contentControl.Enabled; }
			set 
			{ 
				m_contentControl.Enabled = value; 
				base.Enabled = value;
				if (!value)
					m_contentControl.BackColor = SystemColors.Control;
				else
					m_contentControl.BackColor = m_editBackColor;
				Refresh();
			}
		}

		[C1Category("Styles") 
		, C1Description("Returns or sets the Style object that controls the appearance of an even-numbered row.") 
		, Browsable(true)]
		public Style EvenRowStyle
		{
			get { return m_dropDownList.EvenRowStyle; }
			set { m_dropDownList.EvenRowStyle = value; }
		}

		[C1Category("Styles") 
		, C1Description("Returns or sets the Style object that controls the appearance of an odd-numbered row.") ]
		public Style OddRowStyle
		{
			get { return m_dropDownList.OddRowStyle; }
			set { m_dropDownList.OddRowStyle = value; }
		}

		[C1Description("True if rightmost column can be clipped to the edge of a split."),
		DefaultValue(true), Browsable(false)]
		public bool PartialRightColumn
		{
			get {return m_dropDownList.PartialRightColumn;}
			set {m_dropDownList.PartialRightColumn = value;}
		}

		[C1Description("Gets the preferred height of the item area of the combo box.")
		, Browsable(false)]
		public int PreferredHeight
		{
			get
			{
				return (int)(9f + EditorFont.GetHeight());
			}
		}

		[ EditorBrowsable( EditorBrowsableState.Never ),
		PropBag, 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Browsable(false) ]
		public string PropBag
		{ 
			get 
			{
				if (this.DesignMode)
					m_dropDownList.m_changePropBag = true;
				return m_dropDownList.PropBag;
			}
			set { m_dropDownList.PropBag = value;}
		}

		[C1Description("Controls whether the text in the control can be changed or not."),
		C1Category("Behavior"),
		DefaultValue(false)]
		public new bool ReadOnly
		{
			get { return base.ReadOnly;	}
			set 
			{ 
				m_contentControl.ReadOnly = value;
				if (value)
					m_contentControl.BackColor = SystemColors.Control;
				else
					m_contentControl.BackColor = m_editBackColor;
				base.ReadOnly = value;
			}
		}

		[C1Description("Returns or sets the position of current list row relative to the first displayed row."),
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Row
		{
			get {return m_dropDownList.Row;}
			set {m_dropDownList.Row = value;}
		}

		[C1Category("Appearance"),
		C1Description("Determines the style of the border drawn between list rows.")
		,DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLines RowDivider
		{
			get { return m_dropDownList.RowDivider;	}
			set { m_dropDownList.RowDivider = value;}
		}

		[C1Description("Returns or sets the color of a RowSubDivider."),
		C1Category("Appearance")]
		public Color RowSubDividerColor
		{
			get 
			{
				return m_dropDownList.RowSubDividerColor;
			}
			set
			{
				m_dropDownList.RowSubDividerColor = value;
			}
		}

		[C1Description("Controls whether rows are automatically highlighted as the mouse is moved over the C1List control."),
		C1Category("Behavior"),
		DefaultValue(true)]
		public bool RowTracking
		{
			get {return m_dropDownList.RowTracking;}
			set {m_dropDownList.RowTracking = value;}
		}

		[C1Category("Display"),
		C1Description("Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.") ,
		DefaultValue(false)]
		public bool ScrollTips
		{
			get
			{
				return m_dropDownList.ScrollTips;
			}
			set
			{ 
				m_dropDownList.ScrollTips = value;
			}
		}

		[C1Description("Determines whether the list constantly displays information as it scrolls.")
		, C1Category("Behavior")
		, DefaultValue(true)]
		public bool ScrollTrack
		{
			get { return m_dropDownList.ScrollTrack; }
			set { m_dropDownList.ScrollTrack = value; }
		}

		[C1Description("Returns the SelectedColumnCollection object."),
		Browsable(false)]
		public SelectedColumnCollection SelectedCols
		{
			get {return m_dropDownList.SelectedCols;}
		}

		[C1Description("Returns or sets the bookmark of the currently selected item."),
		Browsable(false),Bindable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			get {return m_dropDownList.SelectedIndex;}
			set
			{
				if (value< -1 || value >= m_dropDownList.GetRowCount())
					throw new ArgumentOutOfRangeException();
				else
					m_dropDownList.SelectedIndex = value;
			}
		}

		[ C1Category("Styles"),
		C1Description("Returns the Style object that controls the appearance of selected cells."),
		]
		public Style SelectedStyle
		{
			get
			{
				return m_dropDownList.SelectedStyle;
			}
			set
			{
				m_dropDownList.SelectedStyle = value;
			}
		}

		[C1Description("Returns or sets the string containing the currently selected text within the combo box editing window."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedText
		{
			get {return m_contentControl.SelectedText;}
			set 
			{
				try 
				{
					m_contentControl.SelectedText = value;
				} 
				catch{}
			}
		}

		[C1Description("Gets or sets the value of the member property specified by the ValueMember property.")
		, Browsable(false), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedValue
		{
			get {return m_dropDownList.SelectedValue;}
			set {m_dropDownList.SelectedValue = value;}
		}

		[C1Description("Returns or sets the number of characters selected within the editing window."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionLength
		{
			get {return  m_contentControl.SelectionLength;}
			set {m_contentControl.SelectionLength = value;}
		}

		[C1Description("Returns or sets the starting point of the text selection within the editing window."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionStart
		{
			get {return m_contentControl.SelectionStart;}
			set {m_contentControl.SelectionStart = value;}
		}

		[C1Description("Returns current split number."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int Split
		{
			get {return m_dropDownList.Split;}
		}

		[C1Category("Display")
		, C1Description("Returns a Collection of Split objects.")
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SplitCollection Splits
		{
			get {return ((ListBase.Frame)m_dropDownList).Splits;}
		}

		[C1Description("Returns or sets the normal Style object for the list."),
		C1Category("Styles")]
		public Style Style
		{
			get {return m_dropDownList.Style;}
			set {m_dropDownList.Style = value;}
		}

		[C1Description("Returns a collection of named Style objects."),
		C1Category("Styles")
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridStyleCollection Styles
		{
			get { return m_dropDownList.Styles; }
		}

		[C1Description("Controls the BackSpace behavior when AutoCompletion and LimitToList are set to true.")
		, C1Category("Behavior")
		, DefaultValue(false)]
		public bool SuperBack
		{
			get {return m_superBack;}
			set {m_superBack = value;}
		}

		[C1Description("Returns or sets the text displayed in the editor.")
		, C1Category("Appearance")]
		public override string Text
		{ 
			get 
			{
				return m_contentControl.Text;
			}
			set 
			{
				m_contentControl.Text = value;
				string text = m_contentControl.Text;
				if( text != this.GetText())
				{
					int idx = this.GetListCellIndex(text);
					if (idx == -1 && (text.Length > 0))
					{
						idx = this.GetListCellPartiallyEqualIndex(text);
					}
					m_bindingFillChangeText = false;
					SelectedIndex = idx;	
					m_bindingFillChangeText = true;
				}
			}
		}

		[ C1Description("Determines how the text will be aligned within the editor.")
		, C1Category("Appearance")
		, DefaultValue( HorizontalAlignment.Left) ]
		public System.Windows.Forms.HorizontalAlignment TextAlign
		{
			get { return m_contentControl.TextAlign; }
			set { m_contentControl.TextAlign = value; }
		}

		[C1Description("Returns or sets a value containing the bookmark for the first visible row in a list or split."),
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TopIndex
		{
			get {return m_dropDownList.TopIndex;}
			set {m_dropDownList.TopIndex = value;}
		}

		[C1Description("Returns the bookmark identifying the will-be selected item in a control."),
		Browsable(false)]
		public int WillChangeToIndex
		{
			get{return m_dropDownList.m_willChangeToIndex;}
		}

		[C1Description("Returns the string identifying the text for the item to be selected."),
		Browsable(false)]
		public string WillChangeToText
		{
			get {return m_dropDownList.WillChangeToText;}
		}

		[C1Description("Returns the object identifying the value to be selected."),
		Browsable(false)]
		public object WillChangeToValue
		{
			get{return m_dropDownList.WillChangeToValue;}
		}

		[Obsolete("Use SelectedValue"), EditorBrowsable(EditorBrowsableState.Never),
		C1Category("Data"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public object Value
		{
			get {return SelectedValue;}
		}

		[ C1Description("Specifies the field name for binding purposes."),
		C1Category("Data"),
		DefaultValue(""),
		Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string ValueMember
		{
			get { return m_dropDownList.ValueMember; }
			set
			{
				m_dropDownList.ValueMember = value;
			}
		}

		[C1Description("Returns the number of visible columns in the current split."),
		Browsable(false)]
		public int VisibleCols
		{
			get {return m_dropDownList.VisibleCols;}
		}

		[C1Description("Returns the number of visible rows in the list."),
		Browsable(false)]
		public int VisibleRows
		{
			get {return m_dropDownList.VisibleRows;}
		}

		[C1Description("Returns or sets the VBar object that controls the appearance of the vertical scrollbar."),
		C1Category("ScrollBars")]
		public VBar VScrollBar
		{
			get { return m_dropDownList.VScrollBar;}
		}

        [ Layout,
        DesignerSerializationVisibility( DesignerSerializationVisibility.Content ) ]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false ) ]
		[C1.Win.C1List.Util.Xml.Serialization.CollectionElementType( typeof( System.Drawing.Image ) )]
        public C1PropImagesCollection Images
        {
            get { return m_dropDownList.m_C1CollectionWrapperObj; }
            set { }
        }
		#endregion

		#region RealProperties
		[AttributeProvider(typeof(IListSource)), RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(null), C1Description("Specifies the data source object used to bind the control to."), C1Category("Data")]
		public object DataSource
		{
			get { return this.m_dropDownList.DataSource; }

			set 
			{
				this.m_dropDownList.DataSource = value;
				UpdateDropDownListDesignProps();

			}
		}

		[Editor ("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(""), C1Description("Returns or sets the name of the data member used to populate the control."), C1Category("Data")]
		public string DataMember
		{
			get { return this.m_dropDownList.DataMember; }

			set 
			{
				this.m_dropDownList.DataMember = value;
				UpdateDropDownListDesignProps();
			}
		}

		#endregion

		#region event handlers
		protected virtual void OnChange(EventArgs e)
		{
			if(Change != null)
				Change(this, e);
		}

		private void _dropDownList_LeftColChange(object sender, SplitEventArgs e)
		{
			this.OnLeftColChange(e);
		}

		protected virtual void OnLeftColChange(SplitEventArgs e)
		{
			if(LeftColChange != null)
				LeftColChange(this, e);
		}

		private void _dropDownList_Click(object sender, EventArgs e)
		{
			if ( m_dropDownList.m_bDropDowned )
			{
				this.AssignTextInEditor();
				this.DroppedDown = false;
			}
		}

		private void _dropDownList_ColFootClick(object sender, ColEventArgs e)
		{
			this.OnColFootClick(e);
		}

		protected virtual void OnColFootClick(ColEventArgs e)
		{
			if(this.ColFootClick!=null)
				this.ColFootClick(this, e);
		}
        
		private void _dropDownList_ColHeadClick(object sender, ColEventArgs e)
		{
			this.OnColHeadClick(e);
		}

		protected virtual void OnColHeadClick(ColEventArgs e)
		{
			if(this.ColHeadClick!=null)
				this.ColHeadClick(this, e);
		}

		private void _dropDownList_AfterSort(object sender, FilterEventArgs e)
		{
			this.OnAfterSort(e);
		}

		protected virtual void OnAfterSort(FilterEventArgs e)
		{
			if(this.AfterSort!=null)
				this.AfterSort(this, e);
		}

		private void _dropDownList_ColMove(object sender, ColMoveEventArgs e)
		{
			this.OnColMove(e);
		}

		protected virtual void OnColMove(ColMoveEventArgs e)
		{
			if(this.ColMove!=null)
				this.ColMove(this, e);
		}

		private void _dropDownList_ColResize(object sender, ColResizeEventArgs e)
		{
			this.OnColResize(e);
		}

		protected virtual void OnColResize(ColResizeEventArgs e)
		{
			if(this.ColResize!=null)
				this.ColResize(this, e);
		}

		protected override void OnComboBoxStyleChanged(EventArgs e)
		{
			base.OnComboBoxStyleChanged (e);
			this.OnComboBoxStyleChange(EventArgs.Empty);
		}
		
		[Obsolete("Please use OnComboBoxStyleChanged(), this method will be removed in next release.")]
		protected virtual void OnComboBoxStyleChange(EventArgs e)
		{
			if (this.ComboStyleChange != null)
				ComboStyleChange(this, e);
		}

		private void _dropDownList_DataSourceChanged(object sender, EventArgs e)
		{
			OnDataSourceChanged(e);
		}

		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if(this.DataSourceChanged!=null)
				this.DataSourceChanged(this, e);
		}

		private void _dropDownList_DisplayMemberChanged(object sender, EventArgs e)
		{
			this.OnDisplayMemberChanged(e);
		}

		private void _dropDownList_Error(object sender, ErrorEventArgs e)		
		{
			this.OnError(e);
		}

		protected virtual void OnError(ErrorEventArgs e)
		{
			if(this.Error!=null)this.Error(this, e);
		}

		protected virtual void OnDisplayMemberChanged(EventArgs e)
		{
			if(this.DisplayMemberChanged!=null)
				this.DisplayMemberChanged(this, e);
		}

		private void _dropDownList_FetchRowStyle (object sender, FetchRowStyleEventArgs e)
		{
			OnFetchRowStyle(e);
		}

		protected virtual void OnFetchRowStyle(FetchRowStyleEventArgs e)
		{
			if(FetchRowStyle!=null)
				FetchRowStyle(this,e);
		}

		private void _dropDownList_FetchSellaRex (object sender, FetchSellaRexEventArgs e)
		{
			OnFetchSellaRex(e);
		}

		protected virtual void OnFetchSellaRex(FetchSellaRexEventArgs e)
		{
			if(FetchSellaRex!=null)
				FetchSellaRex(this,e);
		}

		private void _dropDownList_FetchCellTips (object sender, FetchCellTipsEventArgs e)
		{
			OnFetchCellTips(e);
		}

		protected virtual void OnFetchCellTips(FetchCellTipsEventArgs e)
		{
			if(FetchCellTips!=null)
				FetchCellTips(this,e);
		}

		private void _dropDownList_FetchScrollTips (object sender, FetchScrollTipsEventArgs e)
		{
			OnFetchScrollTips(e);
		}

		protected virtual void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			if(FetchScrollTips!=null)
				FetchScrollTips(this,e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			m_mouseMove = true;
            if ( ComboStyle != ComboStyleEnum.DropdownList )
            {
			    m_contentControl.Focus();
                m_contentControl.SelectAll();
            }
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			m_mouseMove = false;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(m_mouseMove)
			{
				if (ComboStyle != ComboStyleEnum.DropdownList)
				{
					m_contentControl.Focus();
					m_contentControl.SelectAll();
				}
				m_mouseMove = false;
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);

			if (ComboStyle != ComboStyleEnum.SimpleCombo)
			{
				if (DroppedDown)
				{
					m_dropDownList.DoMouseWheel(e);
					return;
				}

				if (ReadOnly)
					return;

				KeyEventArgs ke;
				if (e.Delta < 0)	ke = new KeyEventArgs(Keys.Down);
				else				ke = new KeyEventArgs(Keys.Up);
				m_dropDownList.DoKeyDown(ke);
			}
		}

		private void _dropDownList_FormatText(object sender, FormatTextEventArgs e)
		{
			this.OnFormatText(e);
		}

		protected virtual void OnFormatText(FormatTextEventArgs e)
		{
			if(this.FormatText != null)
				this.FormatText(this, e);
		}

		private void _dropDownList_ItemChange(object sender, EventArgs e)
		{
			if (DesignMode)
				return;

			m_contentControl.Text = GetText();
			OnItemChanged(e);
		}

		protected virtual void OnItemChanged(EventArgs e)
		{
			if(this.ItemChanged != null)
				this.ItemChanged(this, e);
		}

		void AssignTextInEditor()
		{
			string text = GetText();
            if (m_bindingFillChangeText)
            {
                if (text != m_contentControl.Text)
                    m_contentControl.Text = text;

                if (ComboStyle != ComboStyleEnum.DropdownList && !ContainsFocus)
                {
                    m_contentControl.SelectionLength = 0;
                    m_contentControl.SelectionStart = 0;
                }
                else
                    m_contentControl.SelectAll();
            }
        }

        private void _dropDownList_RowChange(object sender, EventArgs e)
		{
			if (DesignMode)
				return;

			this.AssignTextInEditor();
			this.OnRowChange(e);
		}

		protected virtual void OnRowChange(EventArgs e)
		{
			if(RowChange != null)
				RowChange(this, e);
		}

		private void _dropDownList_RowResize(object sender, CancelEventArgs e)
		{
			this.OnRowResize(e);
		}

		protected virtual void OnRowResize(CancelEventArgs e)
		{
			if(RowResize != null)
				RowResize(this, e);
		}

		private void _dropDownList_OnScroll(object sender, CancelEventArgs e)
		{
			OnScroll(e);
		}

		protected virtual void OnScroll(CancelEventArgs e)
		{
			if (this.Scroll != null)
				Scroll(this, e);
		}

		private void _dropDownList_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			this.OnDrawItem(e);
		}

		protected virtual void OnDrawItem(OwnerDrawCellEventArgs e)
		{
			if(this.DrawItem!=null)
				this.DrawItem(this, e);
		}

		#region drag textedit

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			m_drag = false;

			if (!AllowDrop || !m_contentControl.Visible)
				return;
			base.OnDragDrop (drgevent);

			Point p = Control.MousePosition;
			p = m_contentControl.PointToClient(p);
			try
			{
				string s = drgevent.Data.GetData(DataFormats.Text).ToString();
				if (s != null && s.Length > 0)
				{
					int Selpos = this.GetSelectedPos(p);
					if (Selpos >= 0)
					{
						string txt = m_contentControl.Text;
						txt = txt.Insert(Selpos, s);
						m_contentControl.Text = txt;
						m_contentControl.SelectionLength = 0;
						m_contentControl.SelectionStart = Selpos;
					}
				}
			}
			catch {}
		}

		bool _HandlerDrag(DragEventArgs drgevent)
		{
			if (!AllowDrop || !m_contentControl.Visible)
				return false;

			if (DragMode == DragModeEnum.Automatic)
			{
				if (drgevent.Data.GetDataPresent(DataFormats.Text))
				{
					Point p = Control.MousePosition;
					p = m_contentControl.PointToClient(p);
					if (this.IsMouseBelongCursor(p))
						drgevent.Effect = DragDropEffects.None;
					else
						drgevent.Effect = DragDropEffects.Copy;
				}
				else
					drgevent.Effect = DragDropEffects.None;
				return true;
			}
			return false;	
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if (!AllowDrop || !m_contentControl.Visible)
				return;

			if (!this._HandlerDrag(drgevent))
				base.OnDragEnter (drgevent);
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if (!AllowDrop || !m_contentControl.Visible)
				return;

			if (!this._HandlerDrag(drgevent))
				base.OnDragOver (drgevent);
		}

		#endregion

		private void _dropDownList_SelChange(object sender, CancelEventArgs e)
		{
			this.OnSelChange(e);
		}

		protected virtual void OnSelChange(CancelEventArgs e)
		{
			if (this.SelChange != null)
				this.SelChange(this, e);
		}

		void ClosePopup()
		{
			if (ComboStyle !=	ComboStyleEnum.SimpleCombo &&
				this.DroppedDown)		this.DroppedDown = false;
		}

		private void _dropDownList_SelectedValueChanged(object sender, EventArgs e)
		{
			this.OnSelectedValueChanged(e);
		}

		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			if (this.SelectedValueChanged != null)
				this.SelectedValueChanged(this, e);
		}

		private void _contentControl_TextChanged(object sender, EventArgs e)
		{
			base.OnTextChanged(e);
			OnChange(e);
            if (ComboStyle == ComboStyleEnum.DropdownList)
                this.Invalidate(m_contentControl.Bounds);
		}

		private void _dropDownList_TopIndexChange(object sender, SplitEventArgs e)
		{
			this.OnTopIndexChange(e);
		}

		protected virtual void OnTopIndexChange(SplitEventArgs e)
		{
			if (this.TopIndexChange != null)
				this.TopIndexChange(this, e);
		}

		private void _dropDownList_UnboundColumnFetch(object sender, UnboundColumnFetchEventArgs e)
		{
			this.OnUnboundColumnFetch(e);
		}

		protected virtual void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
		{
			if (this.UnboundColumnFetch != null)
				this.UnboundColumnFetch(this, e);
		}

        private void _dropDownList_ValueMemberChanged(object sender, EventArgs e)
		{
			this.OnValueMemberChanged(e);
		}

		private void InvisibleTextBoxChanged(object sender, EventArgs e)
		{
            this.AssignTextInEditor();
		}

		protected void OnNotInList(NotInListEventArgs e)
		{
			if (NotInList != null)
				NotInList(this, e);
		}

		protected void OnMismatch(MismatchEventArgs e)
		{
			if (Mismatch != null)
				Mismatch(this, e);
		}
		
		protected virtual void OnValueMemberChanged(EventArgs e)
		{
			if (this.ValueMemberChanged != null)
				this.ValueMemberChanged(this, e);
		}

		#endregion

		#region key events

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (ReadOnly) return;

			switch (e.KeyCode)
			{
				case Keys.Return:
					if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
					{
						DroppedDown = false;
						return;
					}
					if (m_contentControl.Text == "")
						return;

					int idx = this.GetListCellIndex(m_contentControl.Text);
					if (idx == -1)
					{
						NotInListEventArgs notInListEventArgs = new NotInListEventArgs(m_contentControl.Text, false);
						this.OnNotInList(notInListEventArgs);
						if (notInListEventArgs.Retry)
							idx = this.GetListCellIndex(m_contentControl.Text);
					}
					if (idx >= 0)
						SelectedIndex = idx;
					break;

				case Keys.Prior:
				case Keys.Next:
					if (DroppedDown)
					{
						m_dropDownList.DoKeyDown(e);
						e.Handled = true;
					}
					break;

				case Keys.F4:
					Capture = true;
					DroppedDown = !DroppedDown;
					Cursor = Cursor;
					break;

				case Keys.Up:
				case Keys.Down:
					if (e.Alt)
					{
						Capture = true;
						DroppedDown = !DroppedDown;
						return;
					}
					m_dropDownList.DoKeyDown(e);
					e.Handled = true;
					break;
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (ReadOnly) return;
			if (e.KeyChar == (char)27) return;
			if (e.KeyChar == '\r') return;

			if (AutoDropDown && !DroppedDown)
			{
				DroppedDown = true;
				Capture = true;
				Cursor = null;
			}

			if (ComboStyle == ComboStyleEnum.DropdownList)
				m_dropDownList.DoKeyPress(e);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override bool PrefilterMsg(ref Message m)
		{
			if (base.PrefilterMsg (ref m))
				return true;

			int x, y;
			Point p;
			IDataObject iData = null;
			switch (m.Msg)
			{
				case NativeMethods.WM_CHAR		://0x102
				case NativeMethods.WM_IME_CHAR	://0x286
				case NativeMethods.WM_SYSCHAR	://0x106
					char c = (char)(int)m.WParam;
					return HandlerChar(c);
				case NativeMethods.WM_KEYDOWN		://0x100
				case NativeMethods.WM_SYSKEYDOWN	://0x104
					Keys k = (Keys)(int)m.WParam | Control.ModifierKeys;
					return HandlerKey(k);
				case NativeMethods.WM_PASTE	:
			
					iData = Clipboard.GetDataObject();
					if (iData != null &&
						iData.GetDataPresent(DataFormats.Text))
					{
						string sPaste = (string)iData.GetData(DataFormats.Text);
						return HandlerPaste(sPaste, false);
					}
					break;

				case NativeMethods.WM_CUT	:

					iData = Clipboard.GetDataObject();
					return HandlerPaste(string.Empty, true);

				case NativeMethods.WM_CLEAR	:

					iData= Clipboard.GetDataObject();
					return HandlerPaste(string.Empty, true);

				case NativeMethods.WM_RBUTTONDOWN	:
				case NativeMethods.WM_RBUTTONUP		:
				case NativeMethods.WM_MBUTTONDOWN	:
				case NativeMethods.WM_MBUTTONUP		:

					 if (ContextMenu != null)
					 {
						 WndProc(ref m);
			
						 if (DesignMode)
							 return false;

						 return true;
					 }
					 break;

				case NativeMethods.WM_LBUTTONDOWN	:
					if (m_contentControl.Visible && m_contentControl.Cursor == Cursors.Arrow)
					{
						m_drag = true;
						return true;
					}
					break;

				case NativeMethods.WM_LBUTTONUP		:

					if (m_contentControl.Cursor == Cursors.Arrow)
					{
					x = NativeMethods.LOWORD(m.LParam);
					y = NativeMethods.HIWORD(m.LParam);
					p = new Point(x, y);
					try
					{
						int Selpos = this.GetSelectedPos(p);
						if (Selpos >= 0)
							m_contentControl.SelectionStart = Selpos;
					}
					catch {}
						m_contentControl.SelectionLength = 0;
					}
					m_drag = false;
					break;

				case NativeMethods.WM_MOUSEMOVE		:
					if (m_contentControl.Visible)
					{
						x = NativeMethods.LOWORD(m.LParam);
						y = NativeMethods.HIWORD(m.LParam);
						p = new Point(x, y);
						if (Control.MouseButtons == MouseButtons.None)
						{
							if (this.IsMouseBelongCursor(p))
							{
								m_contentControl.Cursor = Cursors.Arrow;
							}
							else
								m_contentControl.Cursor = Cursors.IBeam;
						}
						else if (m_drag)
							if (m_contentControl.SelectionLength > 0)
								m_contentControl.DoDragDrop(m_contentControl.SelectedText, DragDropEffects.Copy | DragDropEffects.Move);
					}
					break;

			}
			return false;
		}

		bool HandlerChar(char c)
		{
			if (ReadOnly) return false;
			if (c < 0x20 && c != 0x08) return false;

			bool bKey = false;

			if (c == 8) bKey = true;

			int idx;
			if (bKey && AutoCompletion && LimitToList && m_contentControl.Text.Length >= 1)
			{
				//get the total text after backspace
				string s = HandlerBS();
				idx = this.GetListCellIndex(s);
				if (idx == -1)
				{
					if (SuperBack && m_contentControl.SelectionStart > 0)
					{
						m_contentControl.SelectionStart = m_contentControl.SelectionStart -1;
						m_contentControl.SelectionLength = m_contentControl.SelectionLength +1;
					}
					return true;
				}
			}
						
			string sText = this.GetString(c);
			if (sText != m_contentControl.Text)
				return this.RefreshText(sText, bKey);
						
			return false;
		}

		bool HandlerKey(Keys k)
		{
			if (ReadOnly) return false;
			if ((k & Keys.KeyCode) == Keys.Delete)
			{
				string tempTxt = this.GetTempText(k);
				if (tempTxt != m_contentControl.Text)
				{
					bool result = this.RefreshText(tempTxt, true);
					if (result)
						this.OnKeyDown(new KeyEventArgs(k)); 

					return result;
				}
			}
			return false;
		}

		bool HandlerPaste(string s, bool bCut)
		{
			if (ReadOnly) return false;

			string tempTxt = this.GetPasteTxt(s , bCut);

			if (tempTxt != m_contentControl.Text)
			{
				bool result = this.RefreshText(tempTxt, false);
				return result;
			}
			return false;
		}

		bool RefreshText(string s)
		{
			return this.RefreshText(s, false);
		}

		bool RefreshText(string s, bool bKey)
		{
			if (s == null)
			{
				this.SelectedIndex = -1;
				return false;
			}

			if (this.DataMode == DataModeEnum.Normal && this.DataSource == null)
				return false;

			int idx = -1;
			bool limitToList = LimitToList;
			bool autoCompletion = AutoCompletion;
			bool partiallyEqual = false;

			idx = this.GetListCellIndex(s);
			if (idx == -1 && s.Length > 0)
				idx = this.GetListCellPartiallyEqualIndex(s);
			else
				partiallyEqual = true;

			if (idx == -1)
			{
				if (limitToList)
				{
					MismatchEventArgs mismatchEventArgs = new MismatchEventArgs(s, false);
					this.OnMismatch(mismatchEventArgs);
					if (mismatchEventArgs.Reposition)
					{
						int newIndex = ListCount > 0 ? 0 : -1;
						if (SelectedIndex != newIndex)
						{
							SelectedIndex = newIndex;
						}
						else
							m_contentControl.Text = GetText();
					}
					else if (bKey && s.Length == 0)					
					{
						SelectedIndex = -1;
						m_contentControl.Text = GetText();
						return false;
					}
					return true;
				}
				else
				{
					m_bindingFillChangeText = false;
					SelectedIndex = -1;
					m_bindingFillChangeText = true;
				}
			}
			else
			{
				if (!partiallyEqual)
				{
					if (limitToList && !autoCompletion)
					{
						MismatchEventArgs mismatchEventArgs = new MismatchEventArgs(s, false);
						this.OnMismatch(mismatchEventArgs);
						return true;
					}
				}
				if (autoCompletion)
				{
					if (bKey)
					{
						if (SelectedIndex != idx)
						{
							if (partiallyEqual)
							{
								m_bindingFillChangeText = false;
								SelectedIndex = idx;
								m_bindingFillChangeText = true;
								return false;
							}
						}
						if (limitToList)
						{
							MismatchEventArgs mismatchEventArgs = new MismatchEventArgs(s, false);
							this.OnMismatch(mismatchEventArgs);
							return true;
						}
					}
					else
					{
						if (SelectedIndex != idx)
						{
							SelectedIndex = idx;
						}
						else
							m_contentControl.Text = GetText();

						if (m_contentControl.Text.Length > s.Length)
							m_contentControl.Select(s.Length, m_contentControl.Text.Length - s.Length);
						else
							m_contentControl.Select(m_contentControl.Text.Length, 0);
						return true;
					}
				}
				else
				{
					m_bindingFillChangeText = false;
					SelectedIndex = idx;
					m_bindingFillChangeText = true;
				}
			}

			return false;
		}

		#endregion

		#region method

		void UpdateDrawMode()
		{
			if (m_dropDownList != null)
			{
				foreach (Split split in m_dropDownList.Splits)
				{
					foreach (C1DisplayColumn dc in split.DisplayColumns)
						dc.OwnerDraw = m_osTopSplitRec0DrawType != DrawMode.Normal;
				}
			}
		}

		[C1Description("Controls the font and color of cells within a list, column, or split according to value.")]
		public void AddSellaRex(SellaRexFlag conditional, Style style)
		{
			m_dropDownList.AddSellaRex(conditional, style);
		}

		[C1Description("Add a new item to the end in the AddItem mode.")]
		public void AddItem(string newItem)
		{
			m_dropDownList.AddItem(newItem);
		}

		[C1Description("Sets the column titles in the AddItem mode.")]
		public void AddItemTitles(string titles)
		{
			m_dropDownList.AddItemTitles(titles);
		}

		[Obsolete("Please use SuspendBinding(), this method will be removed in next release."), Browsable(false)]
		public void AddItemBegin()
		{
			m_dropDownList.SuspendBinding();
		}

		[Obsolete("Please use AddItem(), this method will be removed in next release."), Browsable(false)]
		public void AddItemF(string newItem)
		{
			AddItem(newItem);
		}

		[Obsolete("Please use ResumeBinding(), this method will be removed in next release."), Browsable(false)]
		public void AddItemEnd()
		{
			m_dropDownList.ResumeBinding();
		}

		[C1Description("Temporary suspension of data binding notifications from the datasource.")]
		public void SuspendBinding()
		{
			m_dropDownList.SuspendBinding();
		}

		[C1Description("Resumes data binding notification from the datasource.")]
		public void ResumeBinding()
		{
			m_dropDownList.ResumeBinding();
		}

		[C1Description("Controls the font and color of cells within a list, column, or split according to their contents.")]
		public void AddRegexSellaRex(SellaRexFlag conditional, Style style, string regex)
		{
			m_dropDownList.AddRegexSellaRex(conditional, style, regex);
		}

		[C1Description("Returns an image of the drop down list control.")]
		public void CaptureImage()
		{
			m_dropDownList.CaptureImage();
		}

		[C1Description("Returns the cell position for a set of coordinates.")]
		public bool CellContaining(int x, int y, out int rowAt, out int colAt)
		{
			return m_dropDownList.CellContaining(x, y, out rowAt, out colAt);
		}

		[C1Description("Returns the column index containing the specified coordinate.")]
		public int ColContaining(int x)
		{
			return m_dropDownList.ColContaining(x);
		}

		[C1Description("Removes a cell condition established with a previous call to the AddSellaRex method.")]
		public void ClearSellaRex(SellaRexFlag conditional)
		{
			m_dropDownList.ClearSellaRex(conditional);
		}

		[C1Description("Restores the default list layout.")]
		public void ClearFields()
		{
			m_dropDownList.ClearFields();
		}

		[C1Description("Clear all of the items in the AddItem mode.")]
		public void ClearItems()
		{
			m_dropDownList.ClearItems();
		}

		[C1Description("Deselects all selected columns in the current split.")]
		public void ClearSelCols()
		{
			m_dropDownList.ClearSelCols();
		}

		[C1Description("Clears all selected rows.")]
		public void ClearSelected()
		{
			m_dropDownList.SelectedIndex = -1;
			m_dropDownList.SelectedIndices.Clear();
		}

		[C1Description("Closes the dropdown list of the combo.")]
		public void CloseCombo()
		{
			DroppedDown = false;
		}

		[C1Description("Find the first row index such that the cell text starts with string s in the column specified by the DisplayMember property.")]
		public int FindString(string s)
		{
			return m_dropDownList.FindString(s);
		}
		
		[C1Description("Find the first row index after startIndex such that the cell text starts with string s in the column specified by the DisplayMember property.")]
		public int FindString(string s, int startIndex)
		{
			return m_dropDownList.FindString(s, startIndex);
		}

		[C1Description("Find the first row index after startIndex such that the cell text starts with string s in the given column.")]
		public int FindString(string s, int startIndex, int col)
		{
			return m_dropDownList.FindString(s, startIndex, col);
		}

		[C1Description("Find the first row index after startIndex such that the cell text starts with string s in the given column.")]
		public int FindString(string s, int startIndex, string field)
		{
			return m_dropDownList.FindString(s, startIndex, field);
		}

		[C1Description("Find the first row index such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
		public int FindStringExact(string s)
		{
			return m_dropDownList.FindStringExact(s);
		}

		[C1Description("Find the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
		public int FindStringExact(string s, int startIndex, int col)
		{
			return m_dropDownList.FindStringExact(s, startIndex, col);
		}

		[C1Description("Find the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
		public int FindStringExact(string s, int startIndex, string field)
		{
			return m_dropDownList.FindStringExact(s, startIndex, field);
		}

		[C1Description("Find the first row index after startIndex such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
		public int FindStringExact(string s, int startIndex)
		{
			return m_dropDownList.FindStringExact(s, startIndex);
		}

		[C1Description("Get the cell text for C1Combo.")]
		public string GetItemText(int rowIndex, int colIndex)
		{
			return m_dropDownList.GetItemText(rowIndex, colIndex);
		}

		[C1Description("Gets the cell text for any cell.")]
		public string GetItemText(int rowIndex, string colName)
		{
			return m_dropDownList.GetItemText(rowIndex, colName);
		}

		[C1Description("Holds the current column/field layout.")]
		public void HoldFields()
		{
			m_dropDownList.HoldFields();
		}

		[Obsolete("Will be removed in next release."), EditorBrowsable(EditorBrowsableState.Never)]
		public void HideDefaultContextMenu()
		{

		}

		[Obsolete("Will be removed in next release."), EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowDefaultContextMenu()
		{

		}

		[C1Description("Inserts a horizontal split at the specified index.")]
		public void InsertHorizontalSplit(int idx)
		{
			m_dropDownList.InsertHorizontalSplit(idx);
		}

		[C1Description("Inserts a new item at the index position in the AddItem mode.")]
		public void InsertItem(string newItem, int index)
		{
			m_dropDownList.InsertItem(newItem, index);
		}

		[C1Description("Inserts a vertical split at the specified index.")]
		public void InsertVerticalSplit(int idx)
		{
			m_dropDownList.InsertVerticalSplit(idx);
		}

		[C1Description("Drops down the list of the combo.")]
		public void OpenCombo()
		{
			if (!Enabled)
				return;

			Capture = true;
			DroppedDown = true;
		}

		[C1Description("Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.")]
		public PointAtEnum PointAt(int x, int y)
		{
			return m_dropDownList.PointAt(x, y);
		}

		[C1Description("Re-establishes the connection with the bound data source.")]
		public void Rebind()
		{
			m_dropDownList.Rebind();
		}
		
		[C1Description("Re-establishes the connection with the bound data source.")]
		public void Rebind(bool holdFields)
		{
			m_dropDownList.Rebind(holdFields);
		}

		[C1Description("Removes a horizontal split at the specified index.")]
		public void RemoveHorizontalSplit(int idx)
		{
			m_dropDownList.RemoveHorizontalSplit(idx);
		}

		[C1Description("Removes the item at the given position in the AddItem mode.")]
		public void RemoveItem(int index)
		{
			if (m_dropDownList.DataMode != DataModeEnum.AddItem)
				return;

			int Selindex = SelectedIndex;

			m_dropDownList.RemoveItem(index);

			if (Selindex >= 0 && Selindex == index)
				AssignTextInEditor();

		}

		[C1Description("Removes a vertical split at the specified index.")]
		public void RemoveVerticalSplit(int idx)
		{
			m_dropDownList.RemoveVerticalSplit(idx);
		}

		[C1Description("Returns the zero-based index of the display row containing the specified coordinate.")]
		public int RowContaining(int y)
		{
			return m_dropDownList.RowContaining(y);
		}

		[C1Description("Returns the Y coordinate of the top of a visible row.")]
		public int RowTop(int y)
		{
			return m_dropDownList.RowTop(y);
		}

		[C1Description("Scrolls the list data area by the specified number of rows and columns.")]
		public void ScrollCtl(int cols, int rows)
		{
			m_dropDownList.ScrollCtl(cols, rows);
		}

		[C1Description("Selects specified text in a combo box’s text box.")]
		public void Select(int start, int length)
		{
			m_contentControl.Focus();
			m_contentControl.Select(start, length);
		}

		[C1Description("Determines whether the combo sets its index to the current position of the datasource when it is firstly filled with data.")
		, DefaultValue(false)]
		public bool AutoSelect
		{
			get { return m_dropDownList.m_setIndex; }
			set { m_dropDownList.m_setIndex = value; }
		}

		[C1Description("Selects all of the text in a combo box’s text box.")]
		public void SelectAll()
		{
			m_contentControl.Focus();
			m_contentControl.SelectAll();
		}

		[C1Description("Updates the cell data for the AddItem mode.")]
		public void SetAddItemData(int row, int col, string data)
		{
			m_dropDownList.SetAddItemData(row, col, data);
		}

		[C1Description("Sorts a specific column for the control.")]
		public void Sort(int col, SortDirEnum dir)
		{
			m_dropDownList.Sort(col, dir);
		}

		[C1Description("Sorts a specific column for the control.")]
		public void Sort(string colName, SortDirEnum dir)
		{
			m_dropDownList.Sort(colName, dir);
		}

		[C1Description("Returns the Index value of the split containing the specified coordinate pair.")]
		public int SplitContaining(int x, int y)
		{
			return m_dropDownList.SplitContaining(x, y);
		}

		internal override int GetDropDownWidth()
		{
			if (DropDownWidth >= 0)
				return Math.Min(base.GetDropDownWidth (), SystemInformation.MaxWindowTrackSize.Width);

			if (m_dropDownList != null)
				return Math.Min(m_dropDownList.GetDropDownWidth(),SystemInformation.MaxWindowTrackSize.Width);
			else
				return 0;
		}

		#endregion

		#region private function
		void InitDropDownList()
		{
			this.m_dropDownList.Visible = false;
			this.m_dropDownList.TabStop = false;
			this.m_dropDownList.AllowColSelect = false;
			this.m_dropDownList.Text = "m_dropDownList";
			this.m_dropDownList.SpringMode = false;
			this.m_dropDownList.SelectionMode = SelectionModeEnum.One;
			this.m_dropDownList.CausesValidation = false;
			this.m_dropDownList.m_setIndex = false;
			this.m_dropDownList.AddItemSeparator = ';';
			this.m_dropDownList.AllowRowSizing = RowSizingEnum.AllRows;
			this.m_dropDownList.BackColor = SystemColors.Window;
			this.m_dropDownList.Caption = "";
			this.m_dropDownList.CaptionHeight = 17;
			this.m_dropDownList.DeadAreaBackColor = Color.Empty;
			this.m_dropDownList.MatchCompare = MatchCompareEnum.PartiallyEqual;
			this.m_dropDownList.MatchEntry = MatchEntryEnum.Standard;
			this.m_dropDownList.ItemHeight = 15;
			this.m_dropDownList.ScrollTips = false;
			this.m_dropDownList.Size = new Size(120, 160);
		}

		void AttachDropDownList()
		{
			this.m_dropDownList.Click +=new EventHandler(this._dropDownList_Click);
			this.m_dropDownList.ColFootClick +=new ColEventHandler(this._dropDownList_ColFootClick);
			this.m_dropDownList.ColHeadClick +=new ColEventHandler(this._dropDownList_ColHeadClick);
			this.m_dropDownList.ColMove +=new ColMoveEventHandler(this._dropDownList_ColMove);
			this.m_dropDownList.ColResize +=new ColResizeEventHandler(this._dropDownList_ColResize);
			this.m_dropDownList.AfterSort +=new FilterEventHandler(this._dropDownList_AfterSort);
			this.m_dropDownList.DataSourceChanged +=new EventHandler(this._dropDownList_DataSourceChanged);
			this.m_dropDownList.DisplayMemberChanged +=new EventHandler(this._dropDownList_DisplayMemberChanged);
			this.m_dropDownList.Error +=new ErrorEventHandler(this._dropDownList_Error);
			this.m_dropDownList.FetchSellaRex +=new FetchSellaRexEventHandler(this._dropDownList_FetchSellaRex);
			this.m_dropDownList.FetchCellTips +=new FetchCellTipsEventHandler(this._dropDownList_FetchCellTips);
			this.m_dropDownList.FetchRowStyle +=new FetchRowStyleEventHandler(this._dropDownList_FetchRowStyle);
			this.m_dropDownList.FetchScrollTips +=new FetchScrollTipsEventHandler(this._dropDownList_FetchScrollTips);
			this.m_dropDownList.FormatText +=new FormatTextEventHandler(this._dropDownList_FormatText);
			this.m_dropDownList.ItemChange +=new EventHandler (this._dropDownList_ItemChange);
			this.m_dropDownList.LeftColChange +=new SplitEventHandler(this._dropDownList_LeftColChange);
			this.m_dropDownList.RowChange +=new EventHandler(this._dropDownList_RowChange);
			this.m_dropDownList.RowResize +=new CancelEventHandler(this._dropDownList_RowResize);
			this.m_dropDownList.OnScroll += new CancelEventHandler (this._dropDownList_OnScroll);
			this.m_dropDownList.OwnerDrawCell +=new OwnerDrawCellEventHandler(this._dropDownList_OwnerDrawCell);
			this.m_dropDownList.SelChange +=new CancelEventHandler(this._dropDownList_SelChange);
			this.m_dropDownList.SelectedValueChanged +=new EventHandler(this._dropDownList_SelectedValueChanged);
			this.m_dropDownList.TopIndexChange +=new SplitEventHandler(this._dropDownList_TopIndexChange);
			this.m_dropDownList.UnboundColumnFetch +=new UnboundColumnFetchEventHandler(this._dropDownList_UnboundColumnFetch);
			this.m_dropDownList.ValueMemberChanged +=new EventHandler(this._dropDownList_ValueMemberChanged);
			this.m_dropDownList.DataChange += new EventHandler(InvisibleTextBoxChanged);
		}

		void Attach()
		{
			this.m_contentControl.TextChanged +=new EventHandler(this._contentControl_TextChanged);
		}

		void DetachDropDownList()
		{
			this.m_dropDownList.Click -= new EventHandler(this._dropDownList_Click);
			this.m_dropDownList.ColFootClick -= new ColEventHandler(this._dropDownList_ColFootClick);
			this.m_dropDownList.ColHeadClick -= new ColEventHandler(this._dropDownList_ColHeadClick);
			this.m_dropDownList.ColMove -= new ColMoveEventHandler(this._dropDownList_ColMove);
			this.m_dropDownList.ColResize -= new ColResizeEventHandler(this._dropDownList_ColResize);
			this.m_dropDownList.AfterSort -= new FilterEventHandler(this._dropDownList_AfterSort);
			this.m_dropDownList.DataSourceChanged -= new EventHandler(this._dropDownList_DataSourceChanged);
			this.m_dropDownList.DisplayMemberChanged -= new EventHandler(this._dropDownList_DisplayMemberChanged);
			this.m_dropDownList.Error -= new ErrorEventHandler(this._dropDownList_Error);
			this.m_dropDownList.FetchSellaRex -= new FetchSellaRexEventHandler(this._dropDownList_FetchSellaRex);
			this.m_dropDownList.FetchCellTips -= new FetchCellTipsEventHandler(this._dropDownList_FetchCellTips);
			this.m_dropDownList.FetchRowStyle -= new FetchRowStyleEventHandler(this._dropDownList_FetchRowStyle);
			this.m_dropDownList.FetchScrollTips -= new FetchScrollTipsEventHandler(this._dropDownList_FetchScrollTips);
			this.m_dropDownList.FormatText -= new FormatTextEventHandler(this._dropDownList_FormatText);
			this.m_dropDownList.ItemChange -= new EventHandler (this._dropDownList_ItemChange);
			this.m_dropDownList.LeftColChange -= new SplitEventHandler(this._dropDownList_LeftColChange);
			this.m_dropDownList.RowChange -= new EventHandler(this._dropDownList_RowChange);
			this.m_dropDownList.RowResize -= new CancelEventHandler(this._dropDownList_RowResize);
			this.m_dropDownList.OnScroll -= new CancelEventHandler (this._dropDownList_OnScroll);
			this.m_dropDownList.OwnerDrawCell -= new OwnerDrawCellEventHandler(this._dropDownList_OwnerDrawCell);
			this.m_dropDownList.SelChange -= new CancelEventHandler(this._dropDownList_SelChange);
			this.m_dropDownList.SelectedValueChanged -= new EventHandler(this._dropDownList_SelectedValueChanged);
			this.m_dropDownList.TopIndexChange -= new SplitEventHandler(this._dropDownList_TopIndexChange);
			this.m_dropDownList.UnboundColumnFetch -= new UnboundColumnFetchEventHandler(this._dropDownList_UnboundColumnFetch);
			this.m_dropDownList.ValueMemberChanged -= new EventHandler(this._dropDownList_ValueMemberChanged);
			this.m_dropDownList.DataChange -= new EventHandler(this.InvisibleTextBoxChanged);
		}

		void Detach()
		{
			this.m_contentControl.TextChanged -= new EventHandler(this._contentControl_TextChanged);
		}
        internal override void AjustContentStyle(Control control)
        {
            EditorCtrl editCtl = control as EditorCtrl;
            if (editCtl == null)
                return;
            editCtl.Visible = (ComboStyle != ComboStyleEnum.DropdownList);
        }
        internal override void AjustDropDownStyle(Control control)
        {
            DropDownList ddl = control as DropDownList;
            if (ddl == null)
                return;
            if ( ComboStyle == ComboStyleEnum.SimpleCombo )
                ddl.BorderStyle = BorderStyle.Fixed3D;
            else
                ddl.BorderStyle = BorderStyle.FixedSingle;
        }
		internal override void OnPaintContent(Graphics graphics, Rectangle rect, bool focused)
		{
			if (this.ComboStyle == ComboStyleEnum.DropdownList && this.m_contentControl != null &&
				!this.m_contentControl.Visible && rect.Width > 0 && rect.Height > 0)
			{
				Brush brush = Enabled ? (focused ? new SolidBrush(SystemColors.ActiveCaption) : new SolidBrush(EditorBackColor)) : new SolidBrush(EditorBackColor);
				graphics.FillRectangle(brush, rect);
				brush.Dispose();
				
				brush = Enabled ? (focused ? new SolidBrush(SystemColors.ActiveCaptionText) : new SolidBrush(EditorForeColor)) : new SolidBrush((this.KeepForeColor ? EditorForeColor : SystemColors.GrayText));

				StringFormat fmt = new StringFormat(StringFormatFlags.NoWrap | (RightToLeft==RightToLeft.Yes ? StringFormatFlags.DirectionRightToLeft : 0));
				fmt.Alignment = StringAlignment.Near;
				fmt.LineAlignment = StringAlignment.Center;					
				
				graphics.DrawString(this.m_contentControl.Text, this.m_contentControl.Font, brush, rect, fmt);
				brush.Dispose();
			}
		}

		internal override bool _InternalFocus(IntPtr handle)
		{
			if (m_dropDownList.m_keepFocus)
				return true;
			return base._InternalFocus(handle);
		}

		internal string ProcessColName(string splitName)
		{
			string[] arrStr = splitName.Split('.');
			if (arrStr.GetLength(0) > 0)
				return arrStr[arrStr.GetLength(0) - 1];
			else
				return splitName;
		}
	
		internal bool IsMouseBelongCursor(Point pt)
		{
			int selectStart = this.m_contentControl.SelectionStart, selectLength = this.m_contentControl.SelectionLength;
			if (this.m_allowDrag && selectLength > 0)
			{
				try
				{
					int pos = this.GetSelectedPos(pt);
					pos = NativeMethods.LOWORD(pos);
					if (pos >= selectStart && pos <= selectStart + selectLength )
						return true;
				}
				catch
				{
					return false;
				}
			}
			return false;
		}

		internal void NotifyComponentChanged()
		{
			if (this.DesignMode)
			{
				IComponentChangeService changeService = (IComponentChangeService)this.Site.GetService(typeof(IComponentChangeService));
				if (changeService != null)
				{
					try
					{
						changeService.OnComponentChanging(this, null);
						changeService.OnComponentChanged(this, null, null, null);
					}
					catch {}
				}
			}
		}

		#endregion

		private string GetText(int index)
		{
			if(index<0)
				return "";
			try
			{
				string text = this.ProcessColName(this.DisplayMember);
				if (text != null && text.Length>0)
				{
					return this.m_dropDownList.GetCellText( index , text ) ;
				}
				else
					return this.m_dropDownList.GetCellText( index, 0 ) ;
			}
			catch
			{
				return "";
			}
		}

		private string GetText()
		{
			return GetText(SelectedIndex);
		}

		private int GetSelectedPos(Point pt)
		{
			return (int)C1.Util.NativeMethods.SendMessage(this.m_contentControl.Handle, (int)NativeMethods.EM_CHARFROMPOS, IntPtr.Zero, NativeMethods.POINTTOINT(pt));
		}

		int GetListCellPartiallyEqualIndex(string s)
		{
			return m_dropDownList.FindString(s,MatchColEnum.DisplayMember, MatchCompareEnum.PartiallyEqual, false,true);
		}

		int GetListCellIndex(string s)
		{
			return m_dropDownList.FindString(s,MatchColEnum.DisplayMember, MatchCompareEnum.Equal, false, true);
		}

		string GetTempText(Keys k)
		{
			string s = this.m_contentControl.Text;
			string tempTxt = s;

			int start = this.m_contentControl.SelectionStart;
			int length = this.m_contentControl.SelectionLength;

			if (s == string.Empty)
				return string.Empty;

			switch (k)
			{
				case Keys.Delete:
					if (start < s.Length )
						tempTxt = s.Remove(start, length > 0 ? length : 1);
					break;

				case Keys.Control | Keys.Delete:
					if (length > 0)
						tempTxt = s.Remove(start, length);
					else
						tempTxt = s.Substring(0, start);
					break;

				case Keys.Shift | Keys.Delete:
					tempTxt = HandlerBS();
					break;
			}
			return tempTxt;
		}

		string GetPasteTxt(string s, bool bCut)
		{
			string sText = this.m_contentControl.Text;			
			string tempTxt = sText;

			int start = this.m_contentControl.SelectionStart;
			int length = this.m_contentControl.SelectionLength;

			if (bCut)
			{
				if (length > 0)
					tempTxt = sText.Remove(start, length);
			}
			else
			{
				if (length > 0)
					tempTxt = sText.Remove(start, length);

				tempTxt = tempTxt.Insert(start, s);
			}

			return tempTxt;
		}

		string GetString(char c)
		{
			bool bKey = false;

			if (c == (char)8) bKey = true;

			if (bKey)
				return this.HandlerBS();			
			
			string s = this.m_contentControl.Text;
			string tempTxt = s;

			int start = this.m_contentControl.SelectionStart;
			int length = this.m_contentControl.SelectionLength;

			if (length > 0)
				tempTxt = s.Remove(start, length);
			tempTxt = tempTxt.Insert(start, c.ToString());

			return tempTxt;
		}

		string HandlerBS()
		{
			string s = this.m_contentControl.Text;
			string tempTxt = s;
			int start = this.m_contentControl.SelectionStart;
			int length = this.m_contentControl.SelectionLength;
			if (length > 0)
				tempTxt = s.Remove(start, length);
			else if (start > 0)
				tempTxt = s.Remove(start - 1, 1);

			return tempTxt;
		}

		protected override void PerformCloseUp()
		{
			if(m_dropDownList != null && 
				m_dropDownList.m_splitTracker != null && 
				m_dropDownList.m_splitTracker.Visible)
			{
				return; 
			}
			else
			{
				base.PerformCloseUp();
			}
		}
	}
}
