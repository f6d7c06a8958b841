using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security;
using System.Security.Permissions; 

using C1.Util.Win;
using C1.Win.C1List.Localization;
using C1.Util.Licensing;
using C1.Win.C1List.Styles;
using C1.Win.C1List.Util;
using C1.Win.C1List.Util.Xml.Serialization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1List
{
	/// <summary>
	/// The C1Combo control extends the Standard ComboBox control in many ways by supplying
	/// Multicolumn and Splitting capabilities.  Together with ADO.NET support, the C1Combo
	/// delivers a full-featured drop-down UI.
	/// </summary>
	[Designer(typeof(C1.Win.C1List.Design.C1ComboDesigner))]
	[ToolboxBitmap(typeof(C1Combo), "C1Combo.png")]
	[C1Description("C1Combo", "Represents a multicolumn drop-down list box.")]
	[ToolboxItem(true)]
	[DefaultProperty("Text")]
	[ComplexBindingProperties("DataSource", "DataMember")]
	[DefaultEvent("TextChanged")]
	[DesignerSerializer(typeof(C1.Win.C1List.Design.C1ComboCodeDomSerializer), typeof(CodeDomSerializer))]
	[LicenseProvider(typeof(LicenseProvider))]
	public class C1Combo : C1.Win.C1List.ComboBoxContainer, IC1ThemeControl, ISupportInitialize
	{
		#region Themes

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			if (theme == null)
			{
				SetThemeVisualStyle(C1.Win.C1List.VisualStyle.Office2010Blue);
				return;
			}

			// Theme entries are read from grid and input-control paths. A theme that names a
			// predefined grid VisualStyle is applied as that preset, and only a Custom one is
			// mapped property by property below.
			C1.Win.C1Themes.Shared.C1ThemeProxy thm = new C1.Win.C1Themes.Shared.C1ThemeProxy(theme);
			C1.Win.C1List.VisualStyle themeStyle = thm.GetEnum("C1TrueDBGrid\\VisualStyle", C1.Win.C1List.VisualStyle.Custom);
			if (themeStyle != VisualStyle.Custom)
			{
				SetThemeVisualStyle(themeStyle);
				return;
			}

			// Set before the themed values are applied. SetThemeVisualStyle clears it when a
			// preset is used.
			_themeMode = true;

			// reset custom styles to defaults
			this.VisualStyle = VisualStyle.Office2010Blue;
			this.VisualStyle = VisualStyle.Custom;

			// get base back color
			Color backColor = thm.GetColor("C1TrueDBGrid\\BaseControlProperties\\BackColor",
				SystemColors.Control);
			
			// set back color
			try
			{
				this.BackColor = backColor;
			}
			catch (ArgumentException)
			{
				// some back colors (e.g. StatusbarBottom) may be non-opaque, so correct the alpha
				this.BackColor = Color.FromArgb(0xFF, backColor);
			}
			// The dead area follows BackColor as it was actually stored, which may be the opaque
			// correction made above.
			this.DeadAreaBackColor = this.BackColor;

			// get fore color
			this.ForeColor = thm.GetColor("C1TrueDBGrid\\BaseControlProperties\\ForeColor",
				SystemColors.ControlText);

		    // get font
            if (thm.HasValue("C1TrueDBGrid\\Styles\\Normal\\Font"))
            {
                // The theme font is remembered so that RemoveThemeFont can later tell whether the
                // current font came from the theme.
                this.Font = _themedFont = thm.GetFont("C1TrueDBGrid\\Styles\\Normal\\Font");
            }
            else
            {
                // Without a theme font, a font an earlier theme set is removed.
                RemoveThemeFont();
            }

			// set flat style
			this.FlatStyle = FlatModeEnum.Flat;

			// get editor fore color
			this.EditorForeColor = thm.GetColor("GaldaZo\\C1TextBox\\Default\\ForeColor",
				SystemColors.WindowText);

			// get editor back color from background brush
			ThemeBrushBase backBrush = thm.GetBrush("GaldaZo\\C1TextBox\\Default\\Background", (ThemeBrushBase)null);
			if (backBrush != null)
			{
				// Only a solid brush yields a single color. Other brushes leave EditorBackColor as
				// it was.
				Brush brush = backBrush.GetBrush(new Rectangle(0, 0, 1, 1));
				if (brush is SolidBrush)
				{
					this.EditorBackColor = ((SolidBrush)brush).Color;
				}
			}

			// border should remain consistent to keep with a typical ComboBox standard
			this.BorderStyle = BorderStyle.FixedSingle;

			// determine the button back color
			ThemeSolidBrush buttonBackBrush = thm.GetBrush("GaldaZo\\C1DropDownControl\\Buttons\\Default\\Background", null) as ThemeSolidBrush;
			this._buttonBackColor = (buttonBackBrush != null) ? buttonBackBrush.Color :
				thm.GetColor("GaldaZo\\C1DateEdit\\Calendar\\BackColor",
				SystemColors.Control);

			// determine the button fore color
			this._buttonForeColor = thm.GetColor("GaldaZo\\C1DropDownControl\\Buttons\\Default\\ArrowColor",
				SystemColors.ControlText);

			// determine the button border color, defaulting to the button/arrow color
			this._buttonBorderColor = thm.GetColor("GaldaZo\\C1DropDownControl\\Buttons\\Default\\Border\\Color",
				this._buttonForeColor);

			// only snag this color if EditorBorderColor wasn't assigned by the designer...
			if (!ShouldSerializeEditorBorderColor())
			{
				// The fields are written directly because the EditorBorderColor setter would copy
				// one color into both the normal and the hot border.
				this._borderColor =
					this._themedBorderColor =
					thm.GetColor("GaldaZo\\C1DropDownControl\\Default\\Border\\Color",
					SystemColors.ControlDarkDark);
				this._borderHotColor =
					thm.GetColor("GaldaZo\\C1DropDownControl\\Hot\\Border\\Color",
					SystemColors.ControlDarkDark);
			}
			// ...but still cache the themed border color so the developer can gain access
			else
			{
				this._themedBorderColor =
					thm.GetColor("GaldaZo\\C1DropDownControl\\Default\\Border\\Color",
					SystemColors.ControlDarkDark);
			}

			// fix the back color of the button so it doesn't look like the fore color
			if (this._buttonBackColor == this._buttonForeColor)
			{
				this._buttonBackColor = thm.GetColor("GaldaZo\\C1DateEdit\\Calendar\\SelectionBackColor",
					SystemColors.Control);
			}

			// apply styles
			C1List.ApplyStyle(thm, this.Style, "C1TrueDBGrid\\Styles\\Normal\\");
			C1List.ApplyStyle(thm, this.EvenRowStyle, "C1TrueDBGrid\\Styles\\EvenRow\\");
			C1List.ApplyStyle(thm, this.FooterStyle, "C1TrueDBGrid\\Styles\\Footer\\");
			C1List.ApplyStyle(thm, this.HeadingStyle, "C1TrueDBGrid\\Styles\\Heading\\");
			C1List.ApplyStyle(thm, this.HighLightRowStyle, "C1TrueDBGrid\\Styles\\HighLightRow\\");
			C1List.ApplyStyle(thm, this.OddRowStyle, "C1TrueDBGrid\\Styles\\OddRow\\");
			C1List.ApplyStyle(thm, this.SelectedStyle, "C1TrueDBGrid\\Styles\\Selected\\");
		}

        private void RemoveThemeFont()
        {
            // The font is reset only if it is still the one the theme set, so a font assigned
            // after theming is kept.
            if (object.Equals(Font, _themedFont))
                ResetFont();
            _themedFont = null;
        }

		/// <summary>
		/// Sets the visual style of the control to one of the predefined visual styles.
		/// </summary>
		private void SetThemeVisualStyle(C1.Win.C1List.VisualStyle theStyle)
		{
			// reset custom styles to defaults
			this.Style.Reset();
			this.EvenRowStyle.Reset();
			this.FooterStyle.Reset();
			this.HeadingStyle.Reset();
			this.HighLightRowStyle.Reset();
			this.OddRowStyle.Reset();
			this.SelectedStyle.Reset();
			// Preset styles start from defaults: the custom row styles and any themed font are
			// cleared before the preset is applied.
			RemoveThemeFont();
			if (!this.ShouldSerializeEditorBorderColor())
			{
				this.ResetEditorBorderColor();
			}

			// set base colors
			this.BackColor = Color.FromArgb(240, 240, 240);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.RowDivider.Style = LineStyleEnum.Single;
			this.RowDivider.Color = Color.DarkGray;
			this.RowSubDividerColor = Color.DarkGray;

			// set the defaults of the editor
			this.EditorForeColor = System.Drawing.SystemColors.WindowText;
			this.EditorBackColor = System.Drawing.SystemColors.Window;

			this.FlatStyle = FlatModeEnum.System;
			this.DeadAreaBackColor = this.BackColor;

			this.VisualStyle = theStyle;

			// A preset style ends theme mode, so later property changes are no longer treated as
			// themed.
			this._themeMode = false;
		}

        #endregion Themes

        #region Events

        /// <summary>
        /// Fires only if the ComboStyle property is set to 0-Dropdown Combo or 1-Simple Combo,
        /// and the user changes the text by typing into the text box portion of the C1Combo
        /// control.
        /// </summary>
        [Obsolete("Use ComboStyleChanged")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event EventHandler ComboStyleChange;

        /// <summary>
        /// Fires only if the ComboStyle property is set to 0-Dropdown Combo or 1-Simple Combo,
        /// and the user changes the text by typing into the text box portion of the C1Combo
        /// control.
        /// </summary>
		[C1Description("C1Combo.Change", "Fires only if the ComboStyle property is set to 0-Dropdown Combo or 1-Simple Combo, and the user changes the text by typing into the text box portion of the C1Combo control.")]
		public event ChangeEventHandler Change;

        /// <summary>
        /// Fires when the user has finished moving the selected columns.
        /// </summary>
		[C1Description("C1Combo.ColMove", "Fires when the user has finished moving the selected columns.")]
		public event ColMoveEventHandler ColMove;

        /// <summary>
        /// Fires after the user has finished resizing a column.
        /// </summary>
		[C1Description("C1Combo.ColResize", "Fires after the user has finished resizing a column.")]
		public event ColResizeEventHandler ColResize;

        /// <summary>
        /// Fires when the footer of the C1Combo is clicked.
        /// </summary>
		[C1Description("C1Combo.ColFootClick", "Fires when the footer of the control is clicked.")]
		public event ColEventHandler ColFootClick;

        /// <summary>
        /// Fires when the headers of the C1Combo is clicked.
        /// </summary>
		[C1Description("C1Combo.ColHeadClick", "Fires when the headers of the control is clicked.")]
		public event ColEventHandler ColHeadClick;

        /// <summary>
        /// Fires after a column is sorted by clicking the column header.
        /// </summary>
		[C1Description("C1Combo.AfterSort", "Fires after a column is sorted by clicking the column header.")]
		public event FilterEventHandler AfterSort;

        /// <summary>
        /// Fires when the contents of the text box portion of a combo box and the current
        /// row in the list portion change simultaneously.
        /// </summary>
		[C1Description("C1Combo.ItemChanged", "Fires when the contents of the text box portion of a combo box and the current row in the list portion change simultaneously.")]
		public event EventHandler ItemChanged;

        /// <summary>
        /// Fires when the user scrolls the control horizontally or vertically using the
        /// scroll bars.
        /// </summary>
		[C1Description("C1Combo.Scroll", "Fires when the user scrolls the control horizontally or vertically using the scroll bars.")]
		public event CancelEventHandler Scroll;

        /// <summary>
        /// Fires when a bound data source is changed or requeried.
        /// </summary>
		[C1Description("C1Combo.DataSourceChanged", "Fires when a bound data source is changed or requeried.")]
		public event EventHandler DataSourceChanged;

        /// <summary>
        /// Fires when the first visible column of a list or split is changed.
        /// </summary>
		[C1Description("C1Combo.LeftColChange", "Fires when the first visible column of a list or split is changed.")]
		public event SplitEventHandler LeftColChange;

        /// <summary>
        /// Fires when the user enters a value in the text portion of a combo box that is
        /// not found in the list portion.
        /// </summary>
		[C1Description("C1Combo.NotInList", "Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.")]
		public event NotInListEventHandler NotInList;

        /// <summary>
        /// Fires when the user enters a value in the text portion of a combo box that is
        /// not found in the list portion.
        /// </summary>
		[C1Description("C1Combo.Mismatch", "Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.")]
		public event MismatchEventHandler Mismatch;

        /// <summary>
        /// Fires when the user changes a row in the list.
        /// </summary>
		[C1Description("C1Combo.RowChange", "Fires when the user changes a row in the list.")]
		public event EventHandler RowChange;

        /// <summary>
        /// Fires when the user has finished resizing a list row.
        /// </summary>
		[Obsolete("This event is obselected.")]
		[C1Description("C1Combo.RowResize", "Fires when the user has finished resizing a list row.")]
		public event CancelEventHandler RowResize;

        /// <summary>
        /// Fires when the user selects a different range of rows or columns.
        /// </summary>
		[C1Description("C1Combo.SelChange", "Fires when the user selects a different range of rows or columns.")]
		[Obsolete("Please use SelectionChanging instead.")]
		public event CancelEventHandler SelChange;

        /// <summary>
        /// Fires when the user is being selects a different range of rows or columns.
        /// </summary>
		[C1Description("C1Combo.SelectionChanging", "Fires when the user is being selects a different range of rows or columns.")]
		public event CancelEventHandler SelectionChanging;

        /// <summary>
        /// Fires when the selected item has changed and that change is displayed in the
        /// text box portion of the C1Combo control, but only if user has selected a row
        /// in list box.
        /// </summary>
		[C1Description("C1Combo.SelectionChangeCommitted", "Fires when the selected item has changed and that change is displayed.")]
		public event EventHandler SelectionChangeCommitted;

		[C1Description("C1Combo.ReadOnlyChanged", "Fires when the readonly property has changed.")]
		public event EventHandler ReadOnlyChanged;
        #endregion Events

        #region Events to wrap DropDownList
        /// <summary>
        /// Fires when a data access error occurs.
        /// </summary>
		[C1Description("C1Combo.Error", "Fires when a data access error occurs.")]
		public event ErrorEventHandler Error;

        /// <summary>
        /// Fires when the list is about to display cell data in a column whose NumberFormat
        /// property is set. The programmer can use this event to control the appearance
        /// of cell data; for instance, date and number formatting.
        /// </summary>
		[C1Description("C1Combo.FormatText", "Fires when the list is about to display cell data in a column whose NumberFormat property is set.")]
		public event FormatTextEventHandler FormatText;

        /// <summary>
        /// Fires when any cell is required to be redrawn and DrawMode is set to OwnerDrawFixed
        /// or OwnerDrawVariable.
        /// </summary>
		[C1Description("C1Combo.DrawItem", "Fires when any cell is required to be redrawn and DrawMode is set to OwnerDrawFixed or OwnerDrawVariable.")]
		public event OwnerDrawCellEventHandler DrawItem;

        /// <summary>
        /// Fires when the control needs to display the value of a cell in an unbound column.
        /// </summary>
		[C1Description("C1Combo.UnboundColumnFetch", "Fires when the control needs to display the value of a cell in an unbound column.")]
		public event UnboundColumnFetchEventHandler UnboundColumnFetch;

        /// <summary>
        /// Fires when the control has focus and the cursor is idle for a small amount of
        /// time (defined by the CellTipsDelay property) over a data cell, column header,
        /// column footer, split header or control caption bar. The event is fired repeatedly
        /// until the cell tip is displayed.
        /// </summary>
		[C1Description("C1Combo.FetchCellTips", "Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.")]
		public event FetchCellTipsEventHandler FetchCellTips;

        /// <summary>
        /// Fires when the list is about to display cell data in a column whose FetchStyle
        /// property is set to True. The programmer can use this event to control the style
        /// and appearance of cell data.
        /// </summary>
		[C1Description("C1Combo.FetchSellaRex", "Fires when the list is about to display cell data in a column whose FetchStyle property is set to True.")]
		public event FetchSellaRexEventHandler FetchSellaRex;

        /// <summary>
        /// Fires whenever the list is about to display a row of data and the FetchRowStyles
        /// property is True. Use this event to set the style appearance of specific rows.
        /// </summary>
		[C1Description("C1Combo.FetchRowStyle", "Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.")]
		public event FetchRowStyleEventHandler FetchRowStyle;

        /// <summary>
        /// Fires whenever the list has focus and the scrollbar thumb is moved using the
        /// mouse.
        /// </summary>
		[C1Description("C1Combo.FetchScrollTips", "Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.")]
		public event FetchScrollTipsEventHandler FetchScrollTips;

        /// <summary>
        /// Fires when the first displayed row of a control or split is changed.
        /// </summary>
		[C1Description("C1Combo.TopIndexChange", "Fires when the first displayed row of a control or split is changed.")]
		public event SplitEventHandler TopIndexChange;
        #endregion Events to wrap DropDownList

		[C1Description("C1Combo.SelectedValueChanged", "Occurs when the SelectedValue property changes.")]
		public event EventHandler SelectedValueChanged;
		[C1Description("C1Combo.DisplayMemberChanged", "Occurs when the DisplayMember property changes.")]
		public event EventHandler DisplayMemberChanged;
		[C1Description("C1Combo.ValueMemberChanged", "Occurs when the ValueMember property changes.")]
		public event EventHandler ValueMemberChanged;

		private Font _themedFont;
		internal EditorCtrl			_editorCtrl;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DropDownList		_dropDownList;

		private DrawMode _drawMode = DrawMode.Normal;
		internal bool _bSuperBack;
		private bool _autoCompletion;
		private bool _autoDropDown;
		private bool _limitToList = false;
		private bool _selectOnMouseDown = false;
		private bool _keepForeColor = false;
		private Color _editorBackColor;
		private DragModeEnum _dragMode = DragModeEnum.Automatic;
		private DropModeEnum _dropMode = DropModeEnum.Automatic;
		private short _maxDropDownItems = 5;
		private bool _updateTextFromList = true;
		private bool _allowDrag = false;

		private int _itemHeight;
		private int _columnCaptionHeight;
		private int _columnFooterHeight;
		private int _captionHeight = -1;

		private AmbientPropertyMonitor _ambientMonitor;

		internal bool _draging;

        /// <summary>
        /// Initializes a new instance of the C1Combo class.
        /// </summary>
		public C1Combo() : base()
		{
			ProviderInfo.Validate(typeof(C1Combo), this);
			// The editor has no border or auto-sizing of its own; the container supplies both.
			_editorCtrl = new EditorCtrl();
			_editorCtrl.AutoSize = false;
			_editorCtrl.BorderStyle = BorderStyle.None;
			// With this off, focus moving into the editor does not validate the control that is
			// losing focus.
			_editorCtrl.CausesValidation = false;

			// Captured from the editor's own default before any style or theme is applied.
			_editorBackColor = _editorCtrl.BackColor;
			
			_AttachEditorCtrl();

			ContentControl = _editorCtrl;

			_dropDownList = new DropDownList(this);
			_dropDownList.Height = 200;

			// Defaults are applied to the list before the combo's handlers are attached, so those
			// changes reach no combo handler.
			_AjustProperty();
			_AttachDropDownList();
			

			DropDownControl = _dropDownList;

			
			// Tracks whether VisualStyle comes from an ambient value, for ResetVisualStyle and
			// ShouldSerializeVisualStyle.
			this._ambientMonitor = new AmbientPropertyMonitor(this, "VisualStyle");
		}

		/// <exclude/>
		protected override void Dispose(bool disposing)
		{
			// Handlers are removed before the base disposes the child controls.
			_DetachEditorCtrl();
			_DetachDropDownList();
			base.Dispose(disposing);
		}

		/// <exclude/>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new ComboBoxAccessibleObject( this );
		}


		#region Methods

		/// <summary>
		/// Loads a saved layout from the given file
		/// </summary>
		/// <param name="filename"></param>
		[C1Description("C1Combo.LoadLayout", "Loads a saved layout from the given file")]
		public void LoadLayout(string filename)
		{
			if (_dropDownList != null)
			{
				_dropDownList.LoadLayout(filename);
			}
		}
		/// <summary>
		/// Loads a saved layout from the given stream
		/// </summary>
		/// <param name="stream"></param>
		[C1Description("C1Combo.LoadLayout2", "Loads a saved layout from the given stream")]
		public void LoadLayout(System.IO.Stream stream)
		{
			if (_dropDownList != null)
			{
				_dropDownList.LoadLayout(stream);
			}
		}
		/// <summary>
		/// Saves the grids layout to the given stream
		/// </summary>
		/// <param name="stream"></param>
		[C1Description("C1Combo.SaveLayout", "Saves the grids layout to the given stream")]
		public void SaveLayout(System.IO.Stream stream)
		{
			if (_dropDownList != null)
			{
				_dropDownList.SaveLayout(stream);
			}
		}
		/// <summary>
		/// Saves the grids layout to the given file
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="defaultValues"></param>
		[C1Description("C1Combo.SaveLayout2", "Saves the grids layout to the given file")]
		public void SaveLayout(string filename, bool defaultValues)
		{
			if (_dropDownList != null)
			{
				_dropDownList.SaveLayout(filename, defaultValues);
			}
		}
		/// <summary>
		/// Saves the grids layout to the given stream
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="defaultValues"></param>
		[C1Description("C1Combo.SaveLayout", "Saves the grids layout to the given stream")]
		public void SaveLayout(System.IO.Stream stream, bool defaultValues)
		{
			if (_dropDownList != null)
			{
				_dropDownList.SaveLayout(stream, defaultValues);
			}
		}
		#endregion

		#region ISupportInitialize Members

		/// <summary>
		/// Signals the object that initialization is starting.
		/// </summary>
		[C1Description("C1Combo.BeginInit", "Signals the object that initialization is starting.")]
		public void BeginInit()
		{
			if (_dropDownList != null)
			{
				_dropDownList.m_isFromComboRunTime = true;
				((System.ComponentModel.ISupportInitialize)(_dropDownList)).BeginInit();
			}
		}

		/// <summary>
		/// Signals the object that initialization is complete.
		/// </summary>
		[C1Description("C1Combo.EndInit", "Signals the object that initialization is complete.")]
		public void EndInit()
		{
			((System.ComponentModel.ISupportInitialize)(_dropDownList)).EndInit();
			// Editor visibility and owner drawing are applied after the list finishes
			// initializing, so the loaded ComboStyle and columns are in effect.
			AjustContentStyle(_editorCtrl);
			_AjustDrawMode();
		}
		#endregion

		/// <exclude/>
		protected override bool ScaleChildren
		{
			get
			{
				return false;
			}
		}

		#region Properties

		/// <summary>
		/// Returns or sets the column number specified to receive new data items (0 through AddItemCols -1).
		/// </summary>
		[C1Description("C1Combo.AddItemCols", "Returns or sets the column number for the AddItem mode.")]
		[C1Category("Data")]
		[DefaultValue(0)]
		[Browsable(false)]
		public int AddItemCols 
		{ 
			get { return _dropDownList.AddItemCols; }
			set { _dropDownList.AddItemCols = value; }
		}

		/// <summary>
		/// Determines the separation character used to create new columns.
		/// </summary>
		[C1Description("C1Combo.AddItemSeparator", "Determines the separation string for columns when using the AddItem method in AddItem mode.")]
		[C1Category("Data")]
		[DefaultValue(';')]
		public char AddItemSeparator 
		{ 
			get { return _dropDownList.AddItemSeparator; }
			set { _dropDownList.AddItemSeparator = value; }
		}

		/// <summary>
		/// Enables/disables interactive column movement.
		/// </summary>
		[C1Description("C1Combo.AllowColMove", "Enables/disables interactive column movement.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool AllowColMove 
		{ 
			get { return _dropDownList.AllowColMove; }
			set { _dropDownList.AllowColMove = value; }
		}

		/// <summary>
		/// Enables/disables interactive column selection.
		/// </summary>
		[C1Description("C1Combo.AllowColSelect", "Enables/disables interactive column selection.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool AllowColSelect 
		{ 
			get { return _dropDownList.AllowColSelect; }
			set { _dropDownList.AllowColSelect = value; }
		}

		private void _ResetDataSource()
		{
		}

		/// <summary>
		/// Specifies if a user is allowed to create horizontal splits.
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(false)]
		[C1Description("C1Combo.AllowHorizontalSplit", "Specifies if a user is allowed to create horizontal splits.")]
		public bool AllowHorizontalSplit
		{
			get { return this._dropDownList.AllowHorizontalSplit; }
			set { this._dropDownList.AllowHorizontalSplit = value; }
		}

		
		/// <summary>
		/// Specifies if a user is allowed to create vertical splits.
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(false)]
		[C1Description("C1Combo.AllowVerticalSplit", "Specifies if a user is allowed to create vertical splits.")]
		public bool AllowVerticalSplit
		{
			get { return this._dropDownList.AllowVerticalSplit; }
			set { this._dropDownList.AllowVerticalSplit = value; }
		}

		/// <summary>
		/// Specifies if a user is allowed to resize the rows in the list.
		/// </summary>
		[Obsolete("To be deleted.")] 
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.AllowRowSizing", "Specifies if a user is allowed to resize the rows in the list.")]
		public RowSizingEnum AllowRowSizing 
		{ 
			get { return _dropDownList.AllowRowSizing; }
			set { _dropDownList.AllowRowSizing = value; }
		}

		/// <summary>
		/// Returns or sets whether or not column sort is allowed. 
		/// </summary>
		[C1Description("C1Combo.AllowSort", "Returns or sets whether or not column sort is allowed.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool AllowSort 
		{ 
			get { return _dropDownList.AllowSort; }
			set { _dropDownList.AllowSort = value; }
		}

		/// <summary>
		/// Determines if a list or split displays odd-numbered rows in one style and
		/// even-numbered rows in another.
		/// </summary>
		[C1Description("C1Combo.AlternatingRows", "Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.")]
		[C1Category("Appearance")]
		[DefaultValue(false)]
		public bool AlternatingRows 
		{ 
			get { return _dropDownList.AlternatingRows; }
			set { _dropDownList.AlternatingRows = value; }
		}

		/// <summary>
		/// Determines whether matching incremental search values are automatically copied
		/// to the text portion of a combo during editing.
		/// </summary>
		[C1Description("C1Combo.AutoCompletion", "Determines whether matching incremental search values are automatically copied to the text portion of a combo during editing.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool AutoCompletion
		{
			get { return _autoCompletion; }
			set { _autoCompletion = value; }
		}

		/// <summary>
		/// Determines whether the control automatically opens when the user types a character
		/// into a cell.
		/// </summary>
		[C1Description("C1Combo.AutoDropDown", "Determines whether the control automatically opens when the user types a character into a cell.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool AutoDropDown
		{
			get { return _autoDropDown; }
			set { _autoDropDown = value; }
		}

		/// <summary>
		/// When set to true, the combo box automatically sets its index to the current position of the underlying data source upon refill. When false, databound combo boxes are positioned at the first position when the data is refilled.
		/// </summary>
		[C1Description("C1Combo.AutoSelect", "Determines whether the combo sets its index to the current position of the datasource when it is firstly filled with data.")]
		[DefaultValue(false)]
		public bool AutoSelect
        {
            get
            {
				return this._dropDownList._autoSelect;
            }
            set
            {
				this._dropDownList._autoSelect = value;
				// Turning AutoSelect on applies it at once, not only on the next refill.
				if(value)
					_dropDownList.AutoSelect();
	        }
        }


		/// <summary>
		/// Returns or sets the flag indicating if text can be taken from the editor by drag and drop.
		/// </summary>
		[C1Category("Drag and Drop")]
		[DefaultValue(false)]
		[C1Description("C1Combo.AllowDrag", "Returns or sets the flag indicating if text can be taken from the editor by drag and drop.")]
		public bool AllowDrag 
		{ 
			get { return _allowDrag; }
			set { _allowDrag = value; }
		}


		
		/// <summary>
		/// Returns or sets the value that indicates whether the combo box or the programmer
		/// handles a drag operation.
		/// </summary>
		[C1Category("Drag and Drop")]
		[DefaultValue(DragModeEnum.Automatic)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("C1Combo.DragMode", "Returns or sets the value that indicates whether the combo box or the programmer handles a drag operation.")]
		public DragModeEnum DragMode 
		{ 
			get { return _dragMode; }
			set { _dragMode = value; }
		}
		
		/// <summary>
		/// Returns or sets a value that indicates how the combo box handles drop operations.
		/// </summary>
		[C1Category("Drag and Drop")]
		[DefaultValue(DropModeEnum.Automatic)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("C1Combo.DropMode", "Returns or sets a value that indicates how the combo box handles drop operations.")]
		public DropModeEnum DropMode 
		{ 
			get { return _dropMode; }
			set { _dropMode = value; }
		}

		/// <summary>
		/// Controls the background color of the list portion of the control.
		/// </summary>
		[C1Description("C1Combo.BackColor", "Controls the background color of the list portion of the control.")]
		[C1Category("Appearance")]
		public Color BackColor 
		{ 
			get { return _dropDownList.BackColor; }
			set { _dropDownList.BackColor = value; }
		}

		/// <summary>
		/// Specifies whether the FetchRowStyle event will be fired.
		/// </summary>
		[C1Description("C1Combo.FetchRowStyles", "Specifies whether the FetchRowStyle event will be fired.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool FetchRowStyles 
		{ 
			get { return _dropDownList.FetchRowStyles; }
			set { _dropDownList.FetchRowStyles = value; }
		}


		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage;}
			set { base.BackgroundImage = value; }
		}

		/// <summary>
		/// Returns or sets the bookmark identifying the current row in the list.
		/// </summary>
		[C1Description("C1Combo.Bookmark", "Returns or sets the bookmark identifying the current row in the list.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Bookmark 
		{ 
			get { return _dropDownList.Bookmark; }
			set { _dropDownList.Bookmark = value; }
		}

		/// <summary>
		/// Returns or sets the caption for list.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1Combo.Caption", "Returns or sets the caption for list.")]
		[Localizable(true)]
		public string Caption 
		{ 
			get { return _dropDownList.Caption; }
			set 
			{
				_dropDownList.Caption = value; 
				_dropDownList.m_oldDataRect = Rectangle.Empty;
			}
		}

		/// <summary>
		/// Returns or sets the height of the list caption area. 
		/// </summary>
		[C1Description("C1Combo.CaptionHeight", "Returns or sets the height of the list caption area.")]
		[C1Category("Display")]
		public int CaptionHeight
		{
			// A negative stored value means the caption height was never set, and the list's own
			// height is used. The setter stores the value in both places.
			get { return _captionHeight < 0 ? _dropDownList.CaptionHeight : _captionHeight; }
			set { _captionHeight = _dropDownList.CaptionHeight = value; }
		}

		/// <exclude/>
		protected virtual bool ShouldSerializeCaptionHeight()
		{
			// Serialized only when set explicitly, that is when the stored value is 0 or more.
			return _captionHeight >= 0;
		}

		/// <exclude/>
		protected virtual void ResetCaptionHeight()
		{
			if (!ShouldSerializeCaptionHeight() &&
				_dropDownList.CaptionStyle != null &&
				_dropDownList.CaptionStyle.Font != null)
			{
				// When not explicit, -1 is passed on to the list.
				_dropDownList.CaptionHeight = -1;
			}
		}

		/// <exclude/>
		protected override void OnFontChanged( EventArgs e) 
		{
			// The list style font is set first, because the height resets below take their values
			// from the list's fonts. DropDownHeight then uses those new heights.
			base.OnFontChanged (e);
			_dropDownList.Style.Font = this.Font;
			ResetItemHeight();
			ResetCaptionHeight();
			ResetColumnCaptionHeight();
			ResetColumnFooterHeight();
			_dropDownList.Height = DropDownHeight;
			_dropDownList.Invalidate ();
			Invalidate();
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of the caption
		/// area.
		/// </summary>
		[C1Description("C1Combo.CaptionStyle", "Returns or sets the Style object that controls the appearance of the caption area.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style CaptionStyle 
		{ 
			get { return _dropDownList.CaptionStyle; }
			set { _dropDownList.CaptionStyle = value; }
		}

		/// <summary>
		/// Returns or sets the flag which determines whether or not the list displays its 
		/// caption.
		/// </summary>
		[Obsolete("This property is obsolete. To hide list caption, set CaptionHeight property to 0.")]
		[C1Description("C1Combo.CaptionVisible", "Returns or sets the flag indicating if list's caption is visible.")]
		[C1Category("Display")]
		[DefaultValue(true)]
		public bool CaptionVisible
		{
			get	{ return this.CaptionHeight != 0; }
			set
			{
				// Showing the caption stores -1, which returns it to the not-set state. Hiding it
				// stores 0.
				if (value != (this.CaptionHeight > 0))
				{
					this.CaptionHeight = value ? (-1) : 0;
				}
			}
		}

		/// <summary>
		/// Determines whether the list displays a pop-up text window when the cursor is
		/// idle.
		/// </summary>
		[C1Description("C1Combo.CellTips", "Determines whether the list displays a pop-up text window when the cursor is idle.")]
		[C1Category("Display")]
		[DefaultValue(CellTipEnum.NoCellTips)]
		public CellTipEnum CellTips 
		{ 
			get { return _dropDownList.CellTips; }
			set { _dropDownList.CellTips = value; }
		}

		/// <summary>
		/// Determines the amount of time before the cell tip window is displayed.
		/// </summary>
		[C1Description("C1Combo.CellTipsDelay", "Determines the amount of time before the cell tip window is displayed.")]
		[C1Category("Display")]
		[DefaultValue(500)]
		public int CellTipsDelay 
		{ 
			get { return _dropDownList.CellTipsDelay; }
			set { _dropDownList.CellTipsDelay = value; }
		}

		/// <summary>
		/// Returns or sets the width of the cell tip window.
		/// </summary>
		[C1Description("C1Combo.CellTipsWidth", "Returns or sets the width of the cell tip window.")]
		[C1Category("Display")]
		[DefaultValue(0)]
		public int CellTipsWidth 
		{ 
			get { return _dropDownList.CellTipsWidth; }
			set { _dropDownList.CellTipsWidth = value; }
		}

		/// <summary>
		/// Returns or sets the column position of the current cell.
		/// </summary>
		[C1Description("C1Combo.Col", "Returns or sets the column position of the current cell.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Col 
		{ 
			get { return _dropDownList.Col; }
			set { _dropDownList.Col = value; }
		}

		/// <summary>
		/// Specifies whether footers are displayed.
		/// </summary>
		[C1Description("C1Combo.ColumnFooters", "Specifies whether footers are displayed.")]
		[C1Category("Display")]
		[DefaultValue(false)]
		public bool ColumnFooters 
		{ 
			get { return _dropDownList.ColumnFooters; }
			set { _dropDownList.ColumnFooters = value; }
		}

		/// <summary>
		/// Specifies whether headers are displayed.
		/// </summary>
		[C1Description("C1Combo.ColumnHeaders", "Specifies whether headers are displayed.")]
		[C1Category("Display")]
		[DefaultValue(true)]
		public bool ColumnHeaders 
		{ 
			get { return _dropDownList.ColumnHeaders; }
			set { _dropDownList.ColumnHeaders = value; }
		}

		/// <summary>
		/// Returns or sets the height of the column headers.
		/// </summary>
		[C1Description("C1Combo.ColumnCaptionHeight", "Returns or sets the height of the column headers.")]
		[C1Category("Display")]
		public int ColumnCaptionHeight
		{
			// Unlike CaptionHeight, a stored 0 or less means not set here.
			get { return _columnCaptionHeight <= 0 ? _dropDownList.ColumnCaptionHeight : _columnCaptionHeight; }
			set { _columnCaptionHeight = _dropDownList.ColumnCaptionHeight = value; }
		}

		/// <exclude/>
		protected virtual bool ShouldSerializeColumnCaptionHeight() { return _columnCaptionHeight > 0; }
		/// <exclude/>
		protected virtual void ResetColumnCaptionHeight() 
		{
			if (!ShouldSerializeColumnCaptionHeight() && 
				_dropDownList.HeadingStyle != null && 
				_dropDownList.HeadingStyle.Font != null)
			{
				// The default is the heading font height plus 4. For example, a font height of 15
				// gives 19.
				_dropDownList.ColumnCaptionHeight = _dropDownList.HeadingStyle.Font.Height + 4;
			}
		}

		/// <summary>
		/// Returns or sets the height of the column footers.
		/// </summary>
		[C1Description("C1Combo.ColumnFooterHeight", "Returns or sets the height of the column footers.")]
		[C1Category("Display")]
		public int ColumnFooterHeight
		{
			get { return _columnFooterHeight <= 0 ? _dropDownList.ColumnFooterHeight : _columnFooterHeight; }
			set { _columnFooterHeight = _dropDownList.ColumnFooterHeight = value; }
		}

		/// <exclude/>
		protected virtual bool ShouldSerializeColumnFooterHeight() { return _columnFooterHeight > 0; }
		/// <exclude/>
		protected virtual void ResetColumnFooterHeight() 
		{
			if (!ShouldSerializeColumnFooterHeight() && 
				_dropDownList.FooterStyle != null && 
				_dropDownList.FooterStyle.Font != null)
			{
				// The default is the footer font height plus 4, the same rule as column headers.
				_dropDownList.ColumnFooterHeight = _dropDownList.FooterStyle.Font.Height + 4;
			}
		}

		/// <summary>
		/// Returns a collection of C1DataColumn objects.
		/// </summary>
		[C1Description("C1Combo.Columns", "Returns a collection of C1DataColumn objects.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		[C1Category("Data")]
		public C1DataColumnCollection Columns 
		{ 
			get { return _dropDownList.Columns; }
		}

		/// <summary>
		/// Returns or sets the column width for each column in the control.
		/// </summary>
		[C1Description("C1Combo.ColumnWidth", "Returns or sets the column width for each column in the control.")]
		[C1Category("Appearance")]
		[DefaultValue(-1)]
		public int ColumnWidth 
		{ 
			get { return _dropDownList.ColumnWidth; }
			set { _dropDownList.ColumnWidth = value; }
		}

		/// <summary>
		/// Indicates if all characters should be left alone or converted to uppercase or
		/// lowercase.
		/// </summary>
		[C1Description("C1Combo.CharacterCasing", "Indicates if all characters should be left alone or converted to uppercase or lowercase.")]
		[C1Category("Behavior")]
		public System.Windows.Forms.CharacterCasing CharacterCasing 
		{ 
			get { return _editorCtrl.CharacterCasing; }
			set { _editorCtrl.CharacterCasing = value; }
		}

		/// <summary>
		/// Specifies the normal or additem mode.
		/// </summary>
		[C1Description("C1Combo.DataMode", "Specifies the normal or additem mode.")]
		[C1Category("Data")]
		[DefaultValue(DataModeEnum.Normal)]
		public DataModeEnum DataMode 
		{ 
			get { return _dropDownList.DataMode; }
			set { _dropDownList.DataMode = value; }
		}

		/// <summary>
		/// Controls the background color of the dead area in the list.
		/// </summary>
		[C1Description("C1Combo.DeadAreaBackColor", "Controls the background color of the dead area in the list.")]
		[C1Category("Appearance")]
		public Color DeadAreaBackColor 
		{ 
			get { return _dropDownList.DeadAreaBackColor; }
			set { _dropDownList.DeadAreaBackColor = value; }
		}

		/// <summary>
		/// Specifies column width for auto-created columns.
		/// </summary>
		[C1Description("C1Combo.DefColWidth", "Specifies column width for auto-created columns.")]
		[C1Category("Data")]
		[DefaultValue(0)]
		public int DefColWidth 
		{ 
			get { return _dropDownList.DefColWidth; }
			set { _dropDownList.DefColWidth = value; }
		}

		/// <summary>
		/// Returns or sets the DataSource field used for incremental search.
		/// </summary>
		[C1Description("C1Combo.DisplayMember", "Returns or sets the DataSource field used for incremental search.")] 
		[C1Category("Data")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
		public string DisplayMember
		{
			get { return _dropDownList.DisplayMember; }
			set { _dropDownList.DisplayMember = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether your code or the operating system
		/// will handle drawing of elements in the list.
		/// </summary>
		[C1Description("C1Combo.DrawMode", "Gets or sets a value indicating whether your code or the operating system will handle drawing of elements in the list.")]
		[C1Category("Appearance")]
		[DefaultValue(DrawMode.Normal)]
		public DrawMode DrawMode 
		{ 
			get { return _drawMode; }
			set 
			{
				if ( value != _drawMode ) 
				{
					_drawMode = value;
					_AjustDrawMode();
				}
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override int DropDownHeight
		{
			get
			{
				// Height of the drop-down, built from its parts. The row count is the smaller of
				// ListCount and MaxDropDownItems; an empty list gets 100. For example, 3 rows of
				// height 17 with column headers of 19 and Single dividers give 3*17 + 19 + 3 + 2 =
				// 75.
				int count;
				
				if (_dropDownList.ListCount < _maxDropDownItems)
				{
					count = _dropDownList.ListCount;
				}
				else
				{
					count = _maxDropDownItems;
				}
				
				if (count == 0)
				{
					return 100;
				}

				int height = count * _dropDownList._rowHeight;

				if (_dropDownList.HScrollBar.Visibility)
				{
					height += _dropDownList.HScrollBar.Height;
				}
				// The control caption height is added only when the caption has text.
				if (Caption != null && Caption.Length > 0)
				{
					height += _dropDownList.CaptionHeight;
				}

				// One caption height is added if any split has a caption, however many splits have
				// one.
				bool hasCaption	= false;
				foreach (Split s in Splits)
				{
					if (s.Caption.Length > 0)
					{
						hasCaption = true;
						break;
					}
				}

				if (hasCaption)
				{
					height += _dropDownList.CaptionHeight;
				}

				if (ColumnHeaders)
				{
					height += ColumnCaptionHeight;
				}

				if (ColumnFooters)
				{
					height += ColumnFooterHeight;
				}

				// Each row's divider adds 1 pixel for Single, 2 for Raised or Inset, and 3 for
				// Double.
				if (RowDivider.Style != LineStyleEnum.None && count > 0)
				{
					switch (RowDivider.Style)
					{
						case (LineStyleEnum.Single):
							height += count;
							break; 
						case (LineStyleEnum.Raised):
						case (LineStyleEnum.Inset):
							height += 2 * count;
							break; 
						case (LineStyleEnum.Double):
							height += 3 * count;
							break;
					}
					
				}
				
				// Two pixels are added for the border.
				return height + 2;
			}
		}

		/// <summary>
		/// Controls the background color of the editor portion of the control.
		/// </summary>
		[C1Description("C1Combo.EditorBackColor", "Controls the background color of the editor portion of the control.")]
		[C1Category("Appearance")]
		public Color EditorBackColor
		{ 
			get { return _editorBackColor; }
			set
			{
				_editorBackColor = value; 
				// EditorBackColor keeps the value as set. UpdateContentCtrl may still show a
				// different color in the editor.
				_editorCtrl.BackColor = _editorBackColor;
				UpdateContentCtrl();
				
				// DropdownList hides the editor and paints its text, so the painted area needs a
				// refresh.
				if (ComboStyle == ComboStyleEnum.DropdownList)
				{
					Refresh();
				}
			}
		}


		/// <exclude/>
		protected virtual void ResetEditorBackColor()
		{
			this.EditorBackColor = GetDefaultBackColor();
		}

		/// <exclude/>
		protected virtual bool ShouldSerializeEditorBackColor()
		{
			return !object.Equals(this.EditorBackColor, GetDefaultBackColor());
		}

		/// <summary>
		/// Controls the background color of the editor portion of the control.
		/// </summary>
		[Obsolete("Use EditorBackColor")] 
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color EditBackColor 
		{ 
			get { return this.EditorBackColor; }
			set { this.EditorBackColor = value; }
		}

		/// <summary>
		/// Controls the foreground color of the editor portion of the control.
		/// </summary>
		[C1Description("C1Combo.EditorForeColor", "Controls the foreground color of the editor portion of the control.")]
		[C1Category("Appearance")]
		public Color EditorForeColor
		{ 
			get { return _editorCtrl.ForeColor; }
			set { _editorCtrl.ForeColor = value; }
		}

		/// <exclude/>
		protected virtual void ResetEditorForeColor()
		{
			this.EditorForeColor = GetDefaultForeColor();
		}

		/// <exclude/>
		protected virtual bool ShouldSerializeEditorForeColor()
		{
			return !object.Equals(this.EditorForeColor, GetDefaultForeColor());
		}

		/// <summary>
		/// Controls the border color of the editor portion of the control.
		/// </summary>
		[C1Description("C1Combo.EditorBorderColor", "Controls the border color of the editor portion of the control.")]
		[C1Category("Appearance")]
		public Color EditorBorderColor
		{
			get { return _borderColor; }
			set
			{
				if (_borderColor != value)
				{
					// One value is used for both normal and hot borders. A color other than the
					// default forces a single-line border so the themed background is drawn
					// correctly.
					this._borderColor = this._borderHotColor = value;

					// when we are using themes, make sure to set the border style so that
					// the back gets drawn properly as well
					if (this.ShouldSerializeEditorBorderColor())
					{
						this.BorderStyle = BorderStyle.FixedSingle;
					}

					Invalidate();
				}
			}
		}

		/// <exclude/>
		protected internal virtual void ResetEditorBorderColor()
		{
			this.EditorBorderColor = GetDefaultBorderColor();
		}

		/// <exclude/>
		protected internal virtual bool ShouldSerializeEditorBorderColor()
		{
			return !object.Equals(this.EditorBorderColor, GetDefaultBorderColor());
		}

		/// <summary>
		/// Controls the foreground color of the editor portion of the control.
		/// </summary>
		[Obsolete("Use EditorForeColor")] 
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color EditForeColor 
		{ 
			get { return this.EditorForeColor; }
			set { this.EditorForeColor = value; }
		}

		/// <summary>
		/// Returns or sets the font associated with the text box portion of a C1Combo control. 
		/// </summary>
		[C1Description("C1Combo.EditorFont", "Returns or sets the font associated with the text box portion of a C1Combo control.")]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		public Font EditorFont 
		{ 
			get { return _editorCtrl.Font; } 
			set 
			{
				_editorCtrl.Font = value; 
				// The layout is recalculated because the editor height depends on its font.
				AjustSize();
			}
		}

		/// <exclude/>
		protected virtual void ResetEditorFont()
		{
			this.EditorFont = this.Font;
		}

		/// <exclude/>
		protected virtual bool ShouldSerializeEditorFont()
		{
			// Serialized only when the editor font differs from the control font.
			return !this.Font.Equals(this.EditorFont);
		}

		/// <summary>
		/// Returns or sets the font associated with the text box portion of a C1Combo control. 
		/// </summary>
		[Obsolete("Use EditorFont")] 
		[C1Category("Appearance")]
		[C1Description("C1Combo.EditFont", "Returns or sets the font associated with the text box portion of a C1Combo control.")]
		[RefreshProperties(RefreshProperties.All)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Font EditFont
		{ 
			get { return this.EditorFont; } 
			set { this.EditorFont = value; } 
		}

		/// <summary>
		/// Gets/Sets the editor height.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.EditorHeight", "Gets/Sets the editor height.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int EditorHeight
		{ 
			get { return this.ContentHeight; }
			set { this.ContentHeight = value; }
		}

		/// <exclude/>
		protected virtual bool ShouldSerializeEditorHeight()
		{
			return base.ShouldSerializeContentHeight();
		}

		/// <exclude/>
		protected virtual void ResetEditorHeight()
		{
			base.ResetContentHeight();
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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

		/// <summary>
		/// Returns or sets a value that determines how the list displays rows below the last data row.
		/// </summary>
		[C1Description("C1Combo.EmptyRows", "Returns or sets a value that determines how the list displays rows below the last data row.")]
		[C1Category("Display")]
		[DefaultValue(false)]
		public bool EmptyRows 
		{ 
			get { return _dropDownList.EmptyRows; }
			set { _dropDownList.EmptyRows = value; }
		}

		/// <summary>
		/// Returns or sets whether the last column will extend to fill the dead area of the list.
		/// </summary>
		[C1Description("C1Combo.ExtendRightColumn", "Returns or sets whether the last column will extend to fill the dead area of the list.")]
		[C1Category("Display")]
		[DefaultValue(false)]
		public bool ExtendRightColumn 
		{ 
			get { return _dropDownList.ExtendRightColumn; }
			set { _dropDownList.ExtendRightColumn = value; }
		}

		/// <summary>
		/// Determines the appearance of the list.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(FlatModeEnum.System)]
		[C1Description("C1Combo.FlatStyle", "Determines the appearance of the list.")]
		public FlatModeEnum FlatStyle
		{ 
			get 
			{
				return base.FlatStyle;
			}
			set
			{
				// The list is updated before the base, and only when the value changes.
				if(value != this.FlatStyle)
				{
					_dropDownList.FlatStyle = value;
					base.FlatStyle = value;
				}
			}
		}

		/// <summary>
		/// Controls the foreground color of the list portion of the control.
		/// </summary>
		[C1Description("C1Combo.ForeColor", "Controls the foreground color of the list portion of the control.")]
		[C1Category("Appearance")]
		public Color ForeColor 
		{ 
			get { return _dropDownList.ForeColor; }
			set { _dropDownList.ForeColor = value; }
		}

		/// <summary>
		/// Returns or sets the font associated with the list portion of a C1Combo control.  
		/// </summary>
		[C1Description("C1Combo.Font", "Returns or sets the font associated with the list portion of a C1Combo control.")]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		public override Font Font 
		{
			get { return base.Font; }
			set
			{
				// The list may not exist yet when the font is set during construction.
				if (_dropDownList != null)
				{
					_dropDownList.Font = value;
				}

				// This must be read before base.Font changes, because ShouldSerializeEditorFont
				// compares the editor font with the control font. The editor font follows the new
				// font only if it matched the old one.
				bool resetEditorFont = !this.ShouldSerializeEditorFont();

				base.Font = value;

				if (resetEditorFont)
				{
					this.EditorFont = value;
				}

				// The drop-down width and height depend on the list font, so both are recomputed
				// after it changes.
				if (_dropDownList != null)
				{
					_dropDownList.Width = this.GetDropDownWidth();
					_dropDownList.Height = DropDownHeight;
				}
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void ResetFont()
		{
			base.ResetFont();
			if (_dropDownList != null)
			{
				_dropDownList.ResetFont();
			}
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of column footers.
		/// </summary>
		[C1Description("C1Combo.FooterStyle", "Returns the Style object that controls the appearance of column footers.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style FooterStyle
		{ 
			get { return _dropDownList.FooterStyle; }
			set { _dropDownList.FooterStyle = value; }
		}

		/// <summary>
		/// Returns the Split object with the current focus.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Split FocusedSplit 
		{ 
			get { return _dropDownList.FocusedSplit; }
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of column heading.
		/// </summary>
		[C1Description("C1Combo.HeadingStyle", "Returns the Style object that controls the appearance of column heading.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style HeadingStyle 
		{ 
			get { return _dropDownList.HeadingStyle; }
			set { _dropDownList.HeadingStyle = value; }
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of hight light row.
		/// </summary>
		[C1Description("C1Combo.HighLightRowStyle", "Returns the Style object that controls the appearance of hight light row.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style HighLightRowStyle 
		{ 
			get { return _dropDownList.HighLightRowStyle; }
			set { _dropDownList.HighLightRowStyle = value; }
		}

		/// <summary>
		/// Returns the HBar object that controls the appearance of the horizontal scrollbar.
		/// </summary>
		[C1Description("C1Combo.HScrollBar", "Returns the HBar object that controls the appearance of the horizontal scrollbar.")]
		[C1Category("ScrollBars")]
		public HBar HScrollBar 
		{ 
			get { return _dropDownList.HScrollBar; }
		}

		/// <summary>
		/// Controls whether partial rows are displayed.
		/// </summary>
		[C1Description("C1Combo.IntegralHeight", "Controls whether partial rows are displayed.")]
		[DefaultValue(false)]
		[Browsable(false)]
		public bool IntegralHeight 
		{ 
			get { return _dropDownList.IntegralHeight; }
			set { _dropDownList.IntegralHeight = value; }
		}

		/// <summary>
		/// Returns or sets the height of all list rows.
		/// </summary>
		[C1Description("C1Combo.ItemHeight", "Returns or sets the height of all list rows.")]
		[C1Category("Appearance")]
		public int ItemHeight
		{
			// A stored value of 0 or less means not set, and the list's height is used.
			get { return _itemHeight <= 0 ? _dropDownList.ItemHeight : _itemHeight; }
			set { _itemHeight = _dropDownList.ItemHeight = value; }
		}

		/// <exclude/>
		protected virtual bool ShouldSerializeItemHeight()
		{
			return _itemHeight > 0;
		}

		/// <exclude/>
		protected virtual void ResetItemHeight()
		{
			_itemHeight = 0;
			_dropDownList.ResetItemHeight();
		}

		/// <summary>
		/// Determines whether the fore ground color of text box keeps unchanged when the
		/// combo is disabled, this only takes effect when the ComboStyle is DropdownList.
		/// </summary>
		[C1Description("C1Combo.KeepForeColor", "Determines whether the fore ground color of text box keeps unchanged when the combo is disabled, this only takes effect when the ComboStyle is DropdownList.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool KeepForeColor 
		{ 
			get { return _keepForeColor; }
			set { _keepForeColor = value; }
		}

		/// <summary>
		/// Returns or sets the zero-based index of the leftmost column in a list or split.
		/// </summary>
		[C1Description("C1Combo.LeftCol", "Returns or sets the zero-based index of the leftmost column in a list or split.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LeftCol 
		{ 
			get { return _dropDownList.LeftCol; }
			set { _dropDownList.LeftCol = value; }
		}

		/// <summary>
		/// Determines if users can enter an entry which is not in the list. 
		/// </summary>
		[C1Description("C1Combo.LimitToList", "Determines if users can enter an entry which is not in the list.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool LimitToList 
		{ 
			get { return _limitToList; }
			set { _limitToList = value; }
		}

		/// <summary>
		/// Returns the total row number for the control. 
		/// </summary>
		[C1Description("C1Combo.ListCount", "Returns the total row number for the control.")]
		[Browsable(false)]
		public int ListCount 
		{ 
			get { return _dropDownList.ListCount; }
		}

		/// <summary>
		/// Specifies the column where the incremental search is performed on.
		/// </summary>
		[C1Description("C1Combo.MatchCol", "Specifies the column where the incremental search is performed on.")]
		[C1Category("Behavior")]
		[DefaultValue(MatchColEnum.DisplayMember)]
		public MatchColEnum MatchCol 
		{ 
			get { return _dropDownList.MatchCol; }
			set { _dropDownList.MatchCol = value; }
		}

		/// <summary>
		/// Returns or sets the comparing mode for a search. 
		/// </summary>
		[C1Description("C1Combo.MatchCompare", "Returns or sets the comparing mode for a search.")]
		[C1Category("Behavior")]
		[DefaultValue(MatchCompareEnum.PartiallyEqual)]
		public MatchCompareEnum MatchCompare 
		{ 
			get { return _dropDownList.MatchCompare; }
			set { _dropDownList.MatchCompare = value; }
		}

		/// <summary>
		/// Returns or sets a value indicating how the control performs searches based on user's input.
		/// </summary>
		[C1Description("C1Combo.MatchEntry", "Returns or sets a value indicating how the control performs searches based on user's input.")]
		[DefaultValue(MatchEntryEnum.Standard)]
		[C1Category("Behavior")]
		public MatchEntryEnum MatchEntry 
		{ 
			get { return _dropDownList.MatchEntry; }
			set { _dropDownList.MatchEntry = value; }
		}

		/// <summary>
		/// Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.
		/// </summary>
		[C1Description("C1Combo.MatchEntryTimeout", "Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.")]
		[DefaultValue(2000)]
		[C1Category("Behavior")]
		public long MatchEntryTimeout 
		{ 
			get { return _dropDownList.MatchEntryTimeout; }
			set { _dropDownList.MatchEntryTimeout = value; }
		}

		/// <summary>
		/// The maximum number of items of in the drop-down portion of the combo box.
		/// </summary>
		[C1Description("C1Combo.MaxDropDownItems", "The maximum number of items of in the drop-down portion of the combo box.")]
		[C1Category("Display")]
		[DefaultValue(5)]
		public short MaxDropDownItems 
		{ 
			get { return _maxDropDownItems; }
			set 
			{
				_maxDropDownItems = value;
				// The drop-down height depends on MaxDropDownItems.
				_dropDownList.Height = DropDownHeight;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of characters allowed in the editable portion
		/// of a C1Combo control. 
		/// </summary>
		[C1Description("C1Combo.MaxLength", "Gets or sets the maximum number of characters allowed in the editable portion of a combo box.")]
		[C1Category("Behavior")]
		public int MaxLength 
		{ 
			get { return _editorCtrl.MaxLength; }
			set { _editorCtrl.MaxLength = value; }
		}

		/// <summary>
		/// Determines the style of the mouse cursor when it is over list portion of the control. 
		/// </summary>
		[C1Description("C1Combo.MouseCursor", "Determines the style of the mouse cursor when it is over list portion of the control.")]
		[C1Category("Appearance")]
		public System.Windows.Forms.Cursor MouseCursor 
		{ 
			get { return _dropDownList.Cursor; }
			set
			{
				_dropDownList.Cursor = value;
				// The cursor is applied to the drop-down container as well as the list.
				_dropDownContainer.Cursor = value;
			}
		}

		/// <exclude/>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.Enabled", "Indicates whether the control is enabled.")]
		public bool Enabled
		{
			get { return _editorCtrl.Enabled; }
			set
			{
				// The editor is changed before the base so that UpdateContentCtrl sees the new
				// state when it picks the editor background.
				_editorCtrl.Enabled = value;
				base.Enabled = value; 
				UpdateContentCtrl();
				Refresh();
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an even-numbered row.
		/// </summary>
		[C1Description("C1Combo.EvenRowStyle", "Returns or sets the Style object that controls the appearance of an even-numbered row.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		public Style EvenRowStyle 
		{ 
			get { return _dropDownList.EvenRowStyle; }
			set { _dropDownList.EvenRowStyle = value; }
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an odd-numbered row.
		/// </summary>
		[C1Description("C1Combo.OddRowStyle", "Returns or sets the Style object that controls the appearance of an odd-numbered row.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style OddRowStyle 
		{ 
			get { return _dropDownList.OddRowStyle; }
			set { _dropDownList.OddRowStyle = value; }
		}

		/// <summary>
		/// True if rightmost column can be clipped to the edge of a split. 
		/// </summary>
		[Obsolete("This property is obsolete.")]
		[C1Description("C1Combo.PartialRightColumn", "True if rightmost column can be clipped to the edge of a split.")]
		[Browsable(false)]
		[DefaultValue(false)]
		public bool PartialRightColumn 
		{ 
			get { return _dropDownList.PartialRightColumn; }
			set { _dropDownList.PartialRightColumn = value; }
		}

		/// <summary>
		/// Gets the preferred height of the item area of the combo box.
		/// </summary>		
		[C1Description("C1Combo.PreferredHeight", "Gets the preferred height of the item area of the combo box.")]
		[Browsable(false)]
		public int PreferredHeight
		{
			get 
			{
				// The editor font height plus 9, truncated. For example, a height of 15.3 gives
				// 24.
				return 9 + (int)EditorFont.GetHeight();
			}
		}

		/// <summary>
		/// Returns or sets the list of property settings resulting from changes made with
		/// the Properties window or stored in a .frm file. 
		/// </summary>
		[C1.Win.C1List.Design.PropBag]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(false)]
		public string PropBag 
		{ 
			get 
			{
				// Reading PropBag in design mode marks the list as being read from the combo
				// designer.
				if(this.DesignMode)
					_dropDownList.m_isFromComboDesignTime = true;

				return _dropDownList.PropBag;
			}
			set 
			{ 
				_dropDownList.PropBag = value; 
				_dropDownList.m_oldDataRect = Rectangle.Empty;
			}
		}

		/// <summary>
		/// Controls whether the text in the control can be changed or not.
		/// </summary>
		[C1Description("C1Combo.ReadOnly", "Controls whether the text in the control can be changed or not.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool ReadOnly 
		{ 
			get { return base.ReadOnly; }
			set 
			{
				_editorCtrl.ReadOnly = value;
				UpdateContentCtrl();
				OnReadOnlyChanged();
				// ReadOnlyChanged is raised before base.ReadOnly is updated. Inside its handlers,
				// ReadOnly still returns the previous value, while the editor already has the new
				// one.
				base.ReadOnly = value; 
			}
		}

		/// <summary>
		/// Returns or sets the position of current list row relative to the first displayed row.  
		/// </summary>
		[C1Description("C1Combo.Row", "Returns or sets the position of current list row relative to the first displayed row.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Row 
		{ 
			get { return _dropDownList.Row; }
			set { _dropDownList.Row = value; }
		}

		/// <summary>
		/// Determines the style of the border drawn between list rows. 
		/// </summary>
		[C1Description("C1Combo.RowDivider", "Determines the style of the border drawn between list rows.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLines RowDivider 
		{ 
			get { return _dropDownList.RowDivider; }
			set { _dropDownList.RowDivider = value; }
		}
		

		/// <summary>
		/// Returns or sets the color of a RowSubDivider.  
		/// </summary>
		[C1Description("C1Combo.RowSubDividerColor", "Returns or sets the color of a RowSubDivider.")]
		[C1Category("Appearance")]
		public Color RowSubDividerColor 
		{ 
			get { return _dropDownList.RowSubDividerColor; }
			set { _dropDownList.RowSubDividerColor = value; }
		}

		/// <summary>
		/// Controls whether rows are automatically highlighted as the mouse is moved over
		/// the C1List control.
		/// </summary>
		[C1Description("C1Combo.RowTracking", "Controls whether rows are automatically highlighted as the mouse is moved over the C1List control.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool RowTracking 
		{ 
			get { return _dropDownList.RowTracking; }
			set { _dropDownList.RowTracking = value; }
		}

		/// <summary>
		/// Determines whether the list displays a pop-up text window when the scrollbar
		/// thumb is dragged.
		/// </summary>
		[C1Description("C1Combo.ScrollTips", "Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.")]
		[C1Category("Display")]
		[DefaultValue(false)]
		public bool ScrollTips 
		{ 
			get { return _dropDownList.ScrollTips; }
			set { _dropDownList.ScrollTips = value; }
		}

		/// <summary>
		/// Determines whether the list constantly displays information as it scrolls.
		/// </summary>
		[C1Description("C1Combo.ScrollTrack", "Determines whether the list constantly displays information as it scrolls.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool ScrollTrack 
		{ 
			get { return _dropDownList.ScrollTrack; }
			set { _dropDownList.ScrollTrack = value; }
		}

		/// <summary>
		/// Returns the SelectedColumnCollection object. 
		/// </summary>
		[C1Description("C1Combo.SelectedCols", "Returns the SelectedColumnCollection object.")]
		[Browsable(false)]
		public SelectedColumnCollection SelectedCols 
		{ 
			get { return _dropDownList.SelectedCols; }
		}

		/// <summary>
		/// Returns or sets the bookmark of the currently selected item. 
		/// </summary>
		[C1Description("C1Combo.SelectedIndex", "Returns or sets the bookmark of the currently selected item.")]
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
        public int SelectedIndex
        {
            get
            {
                return _dropDownList.SelectedIndex;
            }
            set
            {
				// Valid values run from -1 (no selection) to one less than the list's maximum row
				// count.
				if (value < -1 ||
					value >= _dropDownList.getMaxRows())
				{
					throw new ArgumentOutOfRangeException();
				}
				_dropDownList.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Returns the Style object that controls the appearance of selected cells.
        /// </summary>
        [C1Description("C1Combo.SelectedStyle", "Returns the Style object that controls the appearance of selected cells.")]
        [C1Category("Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style SelectedStyle
		{ 
			get { return _dropDownList.SelectedStyle; }
			set { _dropDownList.SelectedStyle = value; }
		}

        /// <summary>
        /// Returns or sets the string containing the currently selected text within the
        /// combo box editing window. 
        /// </summary>
        [C1Description("C1Combo.SelectedText", "Returns or sets the string containing the currently selected text within the combo box editing window.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SelectedText
		{ 
			get { return _editorCtrl.SelectedText; }
			set 
			{
				// Exceptions from the editor are ignored, so a failed assignment leaves the text
				// unchanged.
				try	{
					_editorCtrl.SelectedText = value; 
				} catch {}
			}
		}

		/// <summary>
		/// Gets or sets the value of the member property specified by the ValueMember property.
		/// </summary>
		[Bindable(true)]
		[C1Description("C1Combo.SelectedValue", "Gets or sets the value of the member property specified by the ValueMember property.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedValue
		{
			get { return this._dropDownList.SelectedValue; }
			set { this._dropDownList.SelectedValue = value; }
		}

		/// <summary>
		/// Returns or sets the number of characters selected within the editing window. 
		/// </summary>
		[C1Description("C1Combo.SelectionLength", "Returns or sets the number of characters selected within the editing window.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionLength 
		{ 
			get { return _editorCtrl.SelectionLength; }
			set { _editorCtrl.SelectionLength = value; }
		}

		/// <summary>
		/// Returns or sets the starting point of the text selection within the editing window. 
		/// </summary>
		[C1Description("C1Combo.SelectionStart", "Returns or sets the starting point of the text selection within the editing window.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionStart 
		{ 
			get { return _editorCtrl.SelectionStart; }
			set { _editorCtrl.SelectionStart = value; }
		}

		/// <summary>
		/// Returns current split number.  
		/// </summary>
		[C1Description("C1Combo.Split", "Returns current split number.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Split 
		{ 
			get { return _dropDownList.Split; }
		}

		/// <summary>
		/// Returns a Collection of Split objects.
		/// </summary>
		[C1Description("C1Combo.Splits", "Returns a Collection of Split objects.")]
		[C1Category("Display")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SplitCollection Splits 
		{ 
			get { return _dropDownList.m_splits; }
		}

		/// <summary>
		/// Returns or sets the normal Style object for the list.
		/// </summary>
		[C1Description("C1Combo.Style", "Returns or sets the normal Style object for the list.")]
		[C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style Style 
		{ 
			get { return _dropDownList.Style; }
			set { _dropDownList.Style = value; }
		}

		/// <summary>
		/// Returns a collection of named Style objects.
		/// </summary>
		[C1Description("C1Combo.Styles", "Returns a collection of named Style objects.")]
        [C1Category("Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridStyleCollection Styles 
		{ 
			get { return _dropDownList.Styles; }
		}

		/// <summary>
		/// Controls the BackSpace behavior when AutoCompletion and LimitToList are set to true.
		/// </summary>
		[C1Description("C1Combo.SuperBack", "Controls the BackSpace behavior when AutoCompletion and LimitToList are set to true.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool SuperBack 
		{
			get { return _bSuperBack; }
			set { _bSuperBack = value; }
		}

		/// <summary>
		/// Returns or sets the text displayed in the editor.
		/// </summary>
		[C1Description("C1Combo.Text", "Returns or sets the text displayed in the editor.")]
		[C1Category("Appearance")]
		public override string Text 
		{
			get { return _editorCtrl.Text; }
			set 
			{
				// The text is read back from the editor instead of using value, so the comparison
				// uses what the editor actually holds.
				_editorCtrl.Text = value; 
				string newStr = _editorCtrl.Text;
				// The row is looked up only when the text differs from the current row's display
				// text. An exact match is tried first, then a MatchCompare match for non-empty
				// text; -1 is used when neither matches.
				if ( newStr != _GetFieldData() )
				{
					int idx = _GetListIndex( newStr );
					if ( idx == -1 && newStr.Length > 0 ) 
					{
						idx = _GetMatchingIndex( newStr );
					}
					// List-to-text updates are off while the row changes, so the text just
					// assigned is not replaced by the row's display text.
					_updateTextFromList = false;
					SelectedIndex = idx; 
					_updateTextFromList = true;
				}
			}
		}

		/// <summary>
		/// Determines how the text will be aligned within the editor.
		/// </summary>
		[C1Description("C1Combo.TextAlign", "Determines how the text will be aligned within the editor.")]
		[DefaultValue(HorizontalAlignment.Left)]
		[C1Category("Appearance")]
		public HorizontalAlignment TextAlign 
		{ 
			get { return _editorCtrl.TextAlign; }
			set 
			{
				_editorCtrl.TextAlign = value;
				
				this.Refresh();
			}
		}

		/// <summary>
		/// Returns or sets a value containing the bookmark for the first visible row in
		/// a list or split. 
		/// </summary>
		[C1Description("C1Combo.TopIndex", "Returns or sets a value containing the bookmark for the first visible row in a list or split.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TopIndex 
		{ 
			get { return _dropDownList.TopIndex; }
			set { _dropDownList.TopIndex = value; }
		}

		/// <summary>
		/// Returns the bookmark identifying the will-be selected item in a control. 
		/// </summary>
		[C1Description("C1Combo.WillChangeToIndex", "Returns the bookmark identifying the will-be selected item in a control.")]
		[Browsable(false)]
		public int WillChangeToIndex 
		{ 
			get { return _dropDownList.m_willbeIndex; }
		}

		/// <summary>
		/// Returns the string identifying the text for the item to be selected.
		/// </summary>
		[C1Description("C1Combo.WillChangeToText", "Returns the string identifying the text for the item to be selected.")]
		[Browsable(false)]
		public string WillChangeToText 
		{ 
			get { return _dropDownList.WillChangeToText; }
		}

		/// <summary>
		/// Returns the object identifying the value to be selected.
		/// </summary>
		[C1Description("C1Combo.WillChangeToValue", "Returns the object identifying the value to be selected.")]
		[Browsable(false)]
		public object WillChangeToValue 
		{ 
			get { return _dropDownList.WillChangeToValue; }
		}

		/// <summary>
		/// Returns the value of the selected item.
		/// </summary>
		[Obsolete("Use SelectedValue")] 
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Data")]
		public object Value 
		{ 
			get { return SelectedValue; }
		}

		/// <summary>
		/// Specifies the field name for binding purposes.
		/// </summary>
		[C1Description("C1Combo.ValueMember", "Specifies the field name for binding purposes.")]
		[C1Category("Data")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
		public string ValueMember
		{
			get { return _dropDownList.ValueMember; }
			set { _dropDownList.ValueMember = value; }
		}

		/// <summary>
		/// Returns the number of visible columns in the current split.
		/// </summary>
		[C1Description("C1Combo.VisibleCols", "Returns the number of visible columns in the current split.")]
		[Browsable(false)]
		public int VisibleCols 
		{ 
			get { return _dropDownList.VisibleCols; }
		}

		/// <summary>
		/// Returns the number of visible rows in the list. 
		/// </summary>
		[C1Description("C1Combo.VisibleRows", "Returns the number of visible rows in the list.")]
		[Browsable(false)]
		public int VisibleRows 
		{ 
			get { return _dropDownList.VisibleRows; }
		}

		/// <summary>
		/// Returns or sets the VBar object that controls the appearance of the vertical scrollbar.
		/// </summary>
		[C1Description("C1Combo.VScrollBar", "Returns or sets the VBar object that controls the appearance of the vertical scrollbar.")]
		[C1Category("ScrollBars")]
		public VBar VScrollBar 
		{ 
			get { return _dropDownList.VScrollBar; }
		}

		/// <summary>
		/// Resets the VisualStyle property unless it is supplied by an ambient theme.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			// no need to persist the visual style if we're using ambient properties
			if (_ambientMonitor.IsValueAmbient)
			{
				return;
			}

			this.VisualStyle = C1.Win.C1List.VisualStyle.Custom;
			_ambientMonitor.ResetValue();
		}

		/// <summary>
		/// Overrides the ShouldSerializeVisualStyle so we can prevent persistence of
		/// VisualStyle when running in theme mode.
		/// </summary>
		/// <returns>True or false, indicating if a visual style should be serialized.</returns>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			// no need to persist the visual style if we're using ambient properties
			if (_ambientMonitor.IsValueAmbient)
			{
				return false;
			}

			return this.VisualStyle != C1.Win.C1List.VisualStyle.Custom;
		}

		/// <summary>
		/// Gets or sets a value that determines the overall appearance of the control.
		/// </summary>
		[C1Description("C1Combo.VisualStyle", "Gets or sets a value that determines the overall appearance of the control.")]
		[Category("Appearance")]
		[Browsable(true)]
		public override VisualStyle VisualStyle
		{
			get 
			{ 
				return base.VisualStyle; 
			}
			set 
			{
				// we need to call the base Property first before setting it
				// on DropDownList to have MergedNormalStyle unaffected when
				// calling DropDownList.OnPaintMaster when in UpdateSuspended mode
				// we still need to go thru to base to set _visualStyle here
				if(value!= base.VisualStyle)
					base.VisualStyle = value;
				if (_dropDownList != null)
				{
					_dropDownList.VisualStyle = value;
				}
			}
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(System.Drawing.Image))]
		public C1PropImagesCollection Images
		{
			get { return _dropDownList.m_propImages; }
			set { }
		}

		/// <exclude/>
		[AttributeProvider(typeof(IListSource))]
		[DefaultValue(null)]
		[C1Description("C1Combo.DataSource", "Specifies the data source object used to bind the control to.")]
		[C1Category("Data")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public object DataSource
		{
			get { return _dropDownList.DataSource; }
			set 
			{ 
				_dropDownList.DataSource = value;
				// The drop-down height is not recomputed in design mode.
				if (!this.DesignMode)
				{
					_dropDownList.Height = DropDownHeight;
				}
				_ResetDataSource();
			}
		}
		
		/// <exclude/>
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		[C1Category("Data")]
		[C1Description("C1Combo.DataMember", "Returns or sets the name of the data member used to populate the control.")]
		[DefaultValue("")]
		public string DataMember
		{
			get { return _dropDownList.DataMember; }
			set 
			{ 
				_dropDownList.DataMember = value;
				_ResetDataSource();
			}
		}
		
		/// <exclude/>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			if (_dropDownList != null)
				_dropDownList.DoBindingContextChanged();
		}

		#endregion

		#region Events to wrap combo
		/// <exclude/>
		protected virtual void OnReadOnlyChanged()
		{
			if (ReadOnlyChanged != null)
			{
				ReadOnlyChanged(this, new EventArgs());
			}
		}

		/// <exclude/>
		protected virtual void OnChange( EventArgs e ) 
		{
			if ( Change != null ) 
			{
				Change( this, e );
			}
		}

		private void _Combo_LeftColChange( object sender, SplitEventArgs e)
		{
			OnLeftColChange( e );
		}

		/// <exclude/>
		protected virtual void OnLeftColChange( SplitEventArgs e) 
		{
			if ( LeftColChange != null) 
			{
				LeftColChange(this, e);
			}
		}

		private void _OnClick(object sender, EventArgs e) 
		{
			// A click on an item closes the drop-down.
			if (_dropDownList._clickOnItems) 
			{
				DroppedDown =false;
			}
		}
		
		private void _Combo_DoubleClick(object sender, EventArgs e) 
		{
			// Double-clicks on the list are passed on only in SimpleCombo style.
			if (this.ComboStyle == ComboStyleEnum.SimpleCombo) 
			{
				this.OnDoubleClick( e );
			}
		}

		private void _Combo_ColFootClick(object sender, ColEventArgs e)
		{
			OnColFootClick( e );
		}

		/// <exclude/>
		protected virtual void OnColFootClick( ColEventArgs e) 
		{
			if ( ColFootClick != null) 
			{
				ColFootClick(this, e);
			}
		}

		private void _Combo_ColHeadClick(object sender, ColEventArgs e)
		{
			OnColHeadClick( e );
		}

		/// <exclude/>
		protected virtual void OnColHeadClick( ColEventArgs e) 
		{
			if ( ColHeadClick != null) 
			{
				ColHeadClick(this, e);
			}
		}

		private void _Combo_AfterSort( object sender, FilterEventArgs e)
		{
			OnAfterSort( e );
		}

		/// <exclude/>
		protected virtual void OnAfterSort(FilterEventArgs e) 
		{
			if ( AfterSort  != null ) 
			{
				AfterSort(this, e);
			}
		}

		private void _Combo_ColMove(object sender, ColMoveEventArgs e)
		{
			OnColMove ( e );
		}

		/// <exclude/>
		protected virtual void OnColMove ( ColMoveEventArgs e ) 
		{
			if (ColMove != null) 
			{
				ColMove(this, e);
			}
		}

		private void _Combo_ColResize(object sender, ColResizeEventArgs e)
		{
			OnColResize( e );
		}

		/// <exclude/>
		protected virtual void OnColResize(ColResizeEventArgs e) 
		{
			if (ColResize != null) 
			{
				ColResize(this, e);
			}
		}

		/// <exclude/>
		protected override void OnComboBoxStyleChanged(EventArgs e)
		{
			base.OnComboBoxStyleChanged (e);
			OnComboBoxStyleChange(EventArgs.Empty);
		}

		/// <summary>
		/// Please use OnComboBoxStyleChanged(), this method will be removed in next release.
		/// </summary>
		[Obsolete("Please use OnComboBoxStyleChanged(), this method will be removed in next release.")]
		protected virtual void OnComboBoxStyleChange(EventArgs e) 
		{
			if ( ComboStyleChange != null )
			{
				ComboStyleChange(this, e);
			}
		}

		private void _Combo_DataSourceChanged(object sender, EventArgs e)
		{
			OnDataSourceChanged( e );
		}

		/// <exclude/>
		protected virtual void OnDataSourceChanged(EventArgs e) 
		{
			if ( DataSourceChanged != null) 
			{
				DataSourceChanged(this, e);
			}
		}

		private void _Combo_DisplayMemberChanged(object sender, EventArgs e)
		{
			this.OnDisplayMemberChanged(e);
		}
		
		private void _Combo_Error(object sender, ErrorEventArgs e)
		{
			OnError( e );
		}

		/// <exclude/>
		protected virtual void OnError( ErrorEventArgs e) 
		{
			if ( Error != null) 
			{
				Error(this, e);
			}
		}

		/// <exclude/>
		protected virtual void OnDisplayMemberChanged(EventArgs e)
		{
			if(this.DisplayMemberChanged != null)
			{
				this.DisplayMemberChanged(this, e);
			}
		}

		private void _Combo_FetchRowStyle(object sender, FetchRowStyleEventArgs e)
		{
			OnFetchRowStyle( e );
		}

		/// <exclude/>
		protected virtual void OnFetchRowStyle(FetchRowStyleEventArgs e) 
		{
			if ( FetchRowStyle != null) 
			{
				FetchRowStyle(this, e);
			}
		}

		private void _Combo_FetchSellaRex(object sender, FetchSellaRexEventArgs e)
		{
			OnFetchSellaRex( e );
		}

		/// <exclude/>
		protected virtual void OnFetchSellaRex(FetchSellaRexEventArgs e) 
		{
			if ( FetchSellaRex != null) 
			{
				FetchSellaRex(this, e);
			}
		}
		
		private void _Combo_FetchCellTips(object sender, FetchCellTipsEventArgs e)
		{
			OnFetchCellTips( e );
		}

		/// <exclude/>
		protected virtual void OnFetchCellTips(FetchCellTipsEventArgs e) 
		{
			if ( FetchCellTips != null) 
			{
				FetchCellTips(this, e);
			}
		}

		private void _Combo_FetchScrollTips(object sender, FetchScrollTipsEventArgs e)
		{
			OnFetchScrollTips( e );
		}

		/// <exclude/>
		protected virtual void OnFetchScrollTips(FetchScrollTipsEventArgs e) 
		{
			if ( FetchScrollTips != null) 
			{
				FetchScrollTips(this, e);
			}
		}

		/// <exclude/>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus( e );

			// The next mouse-down after focus selects all text (see OnMouseDown).
			_selectOnMouseDown = true;
			
			if (ComboStyle != ComboStyleEnum.DropdownList)
			{
				_editorCtrl.Focus();
				_editorCtrl.SelectAll();
				UpdateContentCtrl();
			}
		}

		/// <exclude/>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			
			_selectOnMouseDown = false;
			if (ComboStyle != ComboStyleEnum.DropdownList) 
			{
				// Leaving the control collapses the selection to the start of the text.
				_editorCtrl.SelectionLength = 0;
				_editorCtrl.SelectionStart = 0;
				UpdateContentCtrl();
			}
		}
		
		/// <exclude/>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the first mouse-down after gaining focus selects all of the text. Later clicks
			// position the caret as usual.
			if (_selectOnMouseDown)
			{
				if(ComboStyle != ComboStyleEnum.DropdownList) 
				{
					_editorCtrl.Focus();
					_editorCtrl.SelectAll();
				}
				_selectOnMouseDown = false;
			}
			base.OnMouseDown (e);
		}


		/// <exclude/>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (this.allowMouseWheel)
			{
				base.OnMouseWheel (e);
				HandledMouseEventArgs hme = e as HandledMouseEventArgs;
				
				// When the list is closed, the wheel moves the selected row by simulating Up or
				// Down keys: a negative delta means Down. A read-only combo, or a wheel event
				// already handled, is left alone.
				if (ComboStyle != ComboStyleEnum.SimpleCombo) 
				{
					if (DroppedDown) 
					{
						_dropDownList.ReflectMouseWheel(e);
						return;
					}
					if (ReadOnly)
						return;
                    if (hme != null && hme.Handled == true)
                        return;
					KeyEventArgs ke;
					if (e.Delta < 0)
					{
						//down
						ke = new KeyEventArgs(Keys.Down);
					}
					else
					{
						//up
						ke = new KeyEventArgs(Keys.Up);
					}
					_dropDownList.ReflectKeyDown(ke);
				}
				else 
				{
					// In SimpleCombo style the list is always visible, so the wheel scrolls it.
					_dropDownList.ReflectMouseWheel(e);
				}
			}
		}

		private void _Combo_FormatText(object sender, FormatTextEventArgs e)
		{
			OnFormatText( e );
		}

		/// <exclude/>
		protected virtual void OnFormatText(FormatTextEventArgs e) 
		{
			if ( FormatText != null) 
			{
				FormatText(this, e);
			}
		}

		private void _Combo_ItemChanged(object sender, EventArgs e)
		{
			if (this.DesignMode)
				return;
            // The editor is synced with the new current row before ItemChanged handlers run.
            _editorCtrl.Text = _GetFieldData();
			OnItemChanged( e );
		}

		/// <exclude/>
		protected virtual void OnItemChanged( EventArgs e) 
		{
			if ( ItemChanged  != null ) 
			{
				ItemChanged(this, e);
			}
		}

		private void _UpdateInputTextFromList()
		{
			// Callers that set SelectedIndex from typed text turn this off so the typed text
			// survives the row change.
			if (!_updateTextFromList)
			{
				return;
			}
			string currentText = this._GetFieldData();
			// Assigning only on a real difference avoids raising TextChanged again for the same
			// text.
			if(currentText != this._editorCtrl.Text)
			this._editorCtrl.Text = currentText;

			// An editable combo without focus shows no selection. Otherwise the whole text is
			// selected so the next keystroke replaces it.
			if (this.ComboStyle != ComboStyleEnum.DropdownList &&
				!this.ContainsFocus) 
			{
				this._editorCtrl.SelectionLength = 0;
				this._editorCtrl.SelectionStart = 0;
			}
			else 
			{
				this._editorCtrl.SelectAll();
			}
		}

		private void _Combo_RowChange(object sender, EventArgs e)
		{
			if (this.DesignMode)
				return;
			if (!_updateTextFromList)
			{
				return;
			}
			_UpdateInputTextFromList();
			// SelectionChangeCommitted fires only for a row change made by clicking an item, or by
			// keyboard while the list is closed. Programmatic changes and keyboard moves inside an
			// open list do not fire it.
			if (_dropDownList._clickOnItems || _dropDownList._keyDown && !DroppedDown) 
			{
				OnSelectionChangeCommitted(EventArgs.Empty);
			}
			OnRowChange(e);
		}

		/// <exclude/>
		protected virtual void OnRowChange(EventArgs e) 
		{
			if ( RowChange != null) 
			{
				RowChange( this, e );
			}
		}

		private void _Combo_RowResize(object sender, CancelEventArgs e)
		{
			OnRowResize( e );
		}

		/// <summary>
		/// This method is obselected. Please use SelectionChanging instead. 
		/// </summary>
		[Obsolete("This method is obselected.")] 
		protected virtual void OnRowResize(CancelEventArgs e) 
		{
			if ( RowResize != null) 
			{
				RowResize(this, e);
			}
		}

		private void _Combo_OnScroll(object sender, CancelEventArgs e)
		{
			OnScroll(e);
		}

		/// <exclude/>
		protected virtual void OnScroll(CancelEventArgs e) 
		{
			if (Scroll != null) 
			{
				Scroll(this, e);
			}
		}

		private void _Combo_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			OnDrawItem( e );
		}

		/// <exclude/>
		protected virtual void OnDrawItem(OwnerDrawCellEventArgs e) 
		{
			if ( DrawItem != null) 
			{
				DrawItem( this, e );
			}
		}

		/// <exclude/>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{ 
			_draging=false;
			// Drops are accepted only when AllowDrop is set and the editor is visible, so never in
			// DropdownList style.
			if (!AllowDrop || !_editorCtrl.Visible) 
			{
				return;
			}
			base.OnDragDrop (drgevent);

			System.Drawing.Point ptMouse = Control.MousePosition;
			ptMouse=_editorCtrl.PointToClient(ptMouse);

			try
			{
				// The dropped text is inserted at the character under the mouse, and the caret is
				// left just before it. Any failure, such as data without a text format, is ignored
				// and leaves the text unchanged.
				String dropText = drgevent.Data.GetData(DataFormats.Text).ToString();
				if (dropText != null && dropText.Length > 0)
				{
					int selStart = _CharFromPos(ptMouse);
					if (selStart >= 0)
					{
						string strText = _editorCtrl.Text;
						strText = strText.Insert(selStart,dropText);

						_editorCtrl.Text = strText;
						_editorCtrl.SelectionLength = 0;
						_editorCtrl.SelectionStart = selStart;
					}
				}
			} 
			catch 
			{
			}
		}

		private bool _HandleDragEvent(DragEventArgs de)
		{
			if (!AllowDrop || !_editorCtrl.Visible)
			{
				return false;
			}

			if (_dragMode == DragModeEnum.Automatic)
			{

				if (de.Data.GetDataPresent(DataFormats.Text))
				{
					System.Drawing.Point ptMouse = Control.MousePosition;
					ptMouse=_editorCtrl.PointToClient(ptMouse);

					// Dropping onto the editor's own selected text is refused (effect None). Text
					// dropped anywhere else is copied.
					if (_canDrag(ptMouse))
					{
						de.Effect = DragDropEffects.None;
					}
					else
					{
						de.Effect = DragDropEffects.Copy;
					}
				}
				else
				{
					de.Effect = DragDropEffects.None;
				}

				// In Automatic drag mode the effect is decided here and the base handler is
				// skipped. In any other mode, true is never returned and the base handler runs.
				return true;
			}
			return false;
		}

		/// <exclude/>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if (!AllowDrop || !_editorCtrl.Visible) 
			{
				return;
			}
			if (!_HandleDragEvent(drgevent))
			{
				base.OnDragEnter (drgevent);
			}
		}

		/// <exclude/>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if (!AllowDrop || !_editorCtrl.Visible) 
			{
				return;
			}
			if (!_HandleDragEvent(drgevent))
			{
				base.OnDragOver (drgevent);
			}
		}

		
		/// <exclude/>
		protected internal virtual void OnSelectionChanging(CancelEventArgs e) 
		{
			if (SelectionChanging != null) 
			{
				SelectionChanging(this, e);
			}
		}

		private void _Combo_SelectionChanging(object sender, CancelEventArgs e)
		{
			if (SelectionChanging != null) 
			{
				SelectionChanging(this, e);
			}
		}

		private void _Combo_SelChange(object sender, CancelEventArgs e)
		{
			OnSelChange( e );
		}

		/// <summary>
		/// Please use OnSelectionChanging instead. 
		/// </summary>
		[Obsolete("Please use OnSelectionChanging instead.")] 
		protected virtual void OnSelChange(CancelEventArgs e) 
		{
			if (SelChange != null) 
			{
				SelChange(this, e);
			}
		}

		/// <exclude/>
		protected virtual void OnSelectionChangeCommitted(EventArgs e) 
		{
			if (SelectionChangeCommitted != null) 
			{
				SelectionChangeCommitted(this, e);
			}
		}

		/// <exclude/>
		protected override void PerformCloseUp() 
		{
			if (_dropDownList != null)
			{
				// Selected indices are cleared each time the list closes. The close is skipped
				// while a cell tip is being shown.
				_dropDownList.SelectedIndices.Clear();

				if (_dropDownList.m_cellToolTip != null &&
					_dropDownList.m_cellToolTip.Visible &&
					_dropDownList.m_cellToolTip.Proceeding)
				{
					return;
				}
			}
		
			base.PerformCloseUp();
		}

		
		private void _ClickOnList()
		{
			if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown) 
			{
				DroppedDown = false;
			}
		}

		private void _Combo_SelectedValueChanged(object sender, EventArgs e)
		{
			OnSelectedValueChanged(e);
		}
		
		/// <exclude/>
		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			if(SelectedValueChanged != null)
			{
				SelectedValueChanged(this, e);
			}
		}

		private void _Combo_TextChanged(object sender, EventArgs e)
		{
			// When the editor has focus, the user is typing. List-to-text updates are off during
			// TextChanged so that handlers moving the row do not overwrite what is being typed.
			if (((Control)sender).Focused) 
			{
				_updateTextFromList = false;
				base.OnTextChanged (e);
				_updateTextFromList = true;
			}
			else 
			{
				base.OnTextChanged (e);
			}

			OnChange( e );
			// In DropdownList style the editor is hidden and its text is painted by
			// OnPaintContent, so that area must be repainted.
			if (ComboStyle == ComboStyleEnum.DropdownList)
				Invalidate( _editorCtrl.Bounds );
		}

		private void _Combo_TopIndexChange(object sender, SplitEventArgs e)
		{
			OnTopIndexChange( e );
		}

		/// <exclude/>
		protected virtual void OnTopIndexChange( SplitEventArgs e) 
		{
			if ( TopIndexChange  != null ) 
			{
				TopIndexChange (this, e);
			}
		}

		private void _Combo_UnboundColumnFetch(object sender, UnboundColumnFetchEventArgs e)
		{
			OnUnboundColumnFetch( e );
		}

		/// <exclude/>
		protected virtual void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e) 
		{
			if (UnboundColumnFetch != null) 
			{
				UnboundColumnFetch(this, e);
			}
		}

		private void _Combo_ValueMemberChanged(object sender, EventArgs e)
		{
			OnValueMemberChanged(e);
		}

        /// <exclude/>
		protected void OnNotInList( NotInListEventArgs e ) 
		{
			if ( NotInList != null ) 
			{
				NotInList( this, e );
			}
		}
		
        /// <exclude/>
		protected void OnMismatch( MismatchEventArgs e ) 
		{
			if ( Mismatch != null ) 
			{
				Mismatch( this, e );
			}
		}

		/// <exclude/>
		protected virtual void OnValueMemberChanged(EventArgs e)
		{
			if(this.ValueMemberChanged != null)
			{
				this.ValueMemberChanged(this, e);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Controls the font and color of cells within a list, column, or 
		/// split according to value.
		/// </summary>
		[C1Description("C1Combo.AddSellaRex", "Controls the font and color of cells within a list, column, or split according to value.")]
		public void AddSellaRex(SellaRexFlag conditional, Style style)
		{
			_dropDownList.AddSellaRex(conditional, style);
		}

		/// <summary>
		/// Add a new item to the end in the AddItem mode. 
		/// </summary>
		[C1Description("C1Combo.AddItem", "Add a new item to the end in the AddItem mode.")]
		public void AddItem( string newItem ) 
		{
			_dropDownList.AddItem(newItem);
		}

		/// <summary>
		/// Sets the column titles in the AddItem mode. 
		/// </summary>
		[C1Description("C1Combo.AddItemTitles", "Sets the column titles in the AddItem mode.")]
		public void AddItemTitles(string titles) 
		{
			_dropDownList.AddItemTitles(titles);
		}
        
		/// <summary>
		/// Please use SuspendBinding(), this method will be removed in next release.
		/// </summary>
		[Obsolete("Please use SuspendBinding(), this method will be removed in next release.")]
		[Browsable(false)]
		public void AddItemBegin() 
		{
			_dropDownList.SuspendBinding();
		}

		///<summary>
		/// Please use AddItem(), this method will be removed in next release.
		/// </summary>
		[Obsolete("Please use AddItem(), this method will be removed in next release.")]
		[Browsable(false)]
		public void AddItemF(string newItem) 
		{
			AddItem(newItem);
		}
        
		///<summary>
		///Please use ResumeBinding(), this method will be removed in next release.
		/// </summary>
		[Obsolete("Please use ResumeBinding(), this method will be removed in next release.")]
		[Browsable(false)]
		public void AddItemEnd() 
		{
			_dropDownList.ResumeBinding();
		}
		/// <summary>
		/// Temporary suspension of data binding notifications from the datasource.
		/// </summary>
		[C1Description("C1Combo.SuspendBinding", "Temporary suspension of data binding notifications from the datasource.")]
		public void SuspendBinding() 
		{
			_dropDownList.SuspendBinding();
		}
		/// <summary>
		/// Resumes data binding notification from the datasource.
		/// </summary>
		[C1Description("C1Combo.ResumeBinding", "Resumes data binding notification from the datasource.")]
		public void ResumeBinding() 
		{
			_dropDownList.ResumeBinding();
		}
		/// <summary>
		/// Controls the font and color of cells within a list, column, or split
		/// according to their contents.
		/// </summary>
		[C1Description("C1Combo.AddRegexSellaRex", "Controls the font and color of cells within a list, column, or split according to their contents.")]
		public void AddRegexSellaRex(SellaRexFlag conditional, Style style, string regex) 
		{
			_dropDownList.AddRegexSellaRex(conditional, style, regex);
		}
		/// <exclude/>
		public void ClearRegexSellaRex(SellaRexFlag condition) 
		{
			_dropDownList.ClearRegexSellaRex(condition);
		}
		/// <exclude/>
		public void ClearRegexSellaRex(SellaRexFlag condition, string regex) 
		{
			_dropDownList.ClearRegexSellaRex(condition, regex);
		}
		/// <summary>
		/// Returns an image of the drop down list control.
		/// </summary>
		[C1Description("C1Combo.CaptureImage", "Returns an image of the drop down list control.")]
		public void CaptureImage() 
		{
			_dropDownList.CaptureImage();
		}
		/// <summary>
		/// Returns the cell position for a set of coordinates.
		/// </summary>
		[C1Description("C1Combo.CellContaining", "Returns the cell position for a set of coordinates.")]
		public bool CellContaining(int x, int y, out int rowAt, out int colAt) 
		{
			return _dropDownList.CellContaining(x, y, out rowAt, out colAt);
		}
		/// <summary>
		/// Returns the column index containing the specified coordinate.
		/// </summary>
		[C1Description("C1Combo.ColContaining", "Returns the column index containing the specified coordinate.")]
		public int ColContaining(int x)
		{
			return _dropDownList.ColContaining(x);
		}
		/// <summary>
		/// Removes a cell condition established with a previous call to the
		/// 	AddSellaRex method.
		/// </summary>
		[C1Description("C1Combo.ClearSellaRex", "Removes a cell condition established with a previous call to the AddSellaRex method.")]
		public void ClearSellaRex(SellaRexFlag conditional)
		{
			_dropDownList.ClearSellaRex(conditional);
		}
		/// <summary>
		/// Restores the default list layout. 
		/// </summary>
		[C1Description("C1Combo.ClearFields", "Restores the default list layout.")]
		public void ClearFields()	
		{
			_dropDownList.ClearFields();
		}
		/// <summary>
		/// Clear all of the items in the AddItem mode.
		/// </summary>
		[C1Description("C1Combo.ClearItems", "Clear all of the items in the AddItem mode.")]
		public void ClearItems()  
		{
			_dropDownList.ClearItems();
		}
		/// <summary>
		/// Deselects all selected columns in the current split.
		/// </summary>
		[C1Description("C1Combo.ClearSelCols", "Deselects all selected columns in the current split.")]
		public void ClearSelCols()
		{
			_dropDownList.ClearSelCols();
		}
		/// <summary>
		/// Clears all selected rows.
		/// </summary>
		[C1Description("C1Combo.ClearSelected", "Clears all selected rows.")]
		public void ClearSelected()
		{
			// The selected index and the selected rows are both cleared.
			_dropDownList.SelectedIndex = -1;
			_dropDownList.SelectedIndices.Clear();
		}
		/// <summary>
		/// Closes the dropdown list of the combo.
		/// </summary>
		[C1Description("C1Combo.CloseCombo", "Closes the dropdown list of the combo.")]
		public void CloseCombo() 
		{
			// Closing has no effect when the list is not dropped down.
			DroppedDown =false;
		}
		/// <summary>
		/// Finds the first row index such that the cell text starts with string 
		/// s in the column specified by the DisplayMember property.
		/// </summary>
		[C1Description("C1Combo.FindString", "Finds the first row index such that the cell text starts with string s in the column specified by the DisplayMember property.")]
		public int FindString(string s)
		{
			return _dropDownList.FindString(s);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that
		/// the cell text starts with string s in the column specified by 
		/// the DisplayMember property.
		/// </summary>
		[C1Description("C1Combo.FindString2", "Finds the first row index after startIndex such that the cell text starts with string s in the column specified by the DisplayMember property.")]
		public int FindString(string s, int startIndex) 
		{
			return _dropDownList.FindString(s, startIndex);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that
		/// the cell text starts with string s in the given column.
		/// </summary>
		[C1Description("C1Combo.FindString3",
			 "Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
		public int FindString(string s, int startIndex, int col)
		{
			return this._dropDownList.FindString(s, startIndex, col);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that
		/// the cell text starts with string s in the given column.
		/// </summary>
		[C1Description("C1Combo.FindString3",
			 "Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
		public int FindString(string s, int startIndex, string field)
		{
			return this._dropDownList.FindString(s, startIndex, field);
		}
		
		/// <summary>
		/// Finds the first row index such that
		/// the cell text is exactly same with string s in the column specified by 
		/// the DisplayMember property.
		/// </summary>
		[C1Description("C1Combo.FindStringExact", "Finds the first row index such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
		public int FindStringExact(string s)
		{
			return _dropDownList.FindStringExact(s);
		}
		
		/// <summary>
		/// Finds the first row index after startIndex such that
		/// the cell text is exactly same with string s in the given column.
		/// </summary>
		[C1Description("C1Combo.FindStringExact2", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
		public int FindStringExact(string s, int startIndex, int col)
		{
			return this._dropDownList.FindStringExact(s, startIndex, col);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that
		/// the cell text is exactly same with string s in the given column.
		/// </summary>
		[C1Description("C1Combo.FindStringExact2", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
		public int FindStringExact(string s, int startIndex, string field)
		{
			return this._dropDownList.FindStringExact(s, startIndex, field);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that
		/// the cell text is exactly same with string s in the column specified by 
		/// the DisplayMember property.
		/// </summary>
		[C1Description("C1Combo.FindStringExact3", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
		public int FindStringExact(string s, int startIndex) 
		{
			return _dropDownList.FindStringExact(s, startIndex);
		}

		/// <summary>
		/// Get the cell text for C1Combo.
		/// </summary>
		[C1Description("C1Combo.GetItemText", "Get the cell text for C1Combo.")]
		public string GetItemText(int rowIndex, int colIndex)
		{
			return this._dropDownList.GetItemText(rowIndex, colIndex);
		}
		/// <summary>
		/// Get the cell text for any cell.
		/// </summary>
		[C1Description("C1Combo.GetItemText2", "Gets the cell text for any cell.")]
		public string GetItemText(int rowIndex, string colName)
		{
			return this._dropDownList.GetItemText(rowIndex, colName);
		}
		/// <summary>
		/// Holds the current column/field layout. 
		/// </summary>
		[C1Description("C1Combo.HoldFields", "Holds the current column/field layout.")]
		public void HoldFields()	
		{
			_dropDownList.HoldFields();
		}
		/// <summary>
		/// To be deleted.
		/// </summary>
		[Obsolete("Will be removed in next release.")] 
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void HideDefaultContextMenu()
		{
		}
		/// <summary>
		/// To be deleted.
		/// </summary>
		[Obsolete("Will be removed in next release.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowDefaultContextMenu()
		{
		}
		/// <summary>
		/// Inserts a horizontal split at the specified index.
		/// </summary>
		[C1Description("C1Combo.InsertHorizontalSplit", "Inserts a horizontal split at the specified index.")]
		public void InsertHorizontalSplit( int idx )
		{
			_dropDownList.InsertHorizontalSplit(idx);
		}
		/// <summary>
		/// Inserts a new item at the index position in the AddItem mode. 
		/// </summary>
		[C1Description("C1Combo.InsertItem", "Inserts a new item at the index position in the AddItem mode.")]
		public void InsertItem(string newItem, int index)
		{
			_dropDownList.InsertItem(newItem,index);
		}
		/// <summary>
		/// Inserts a vertical split at the specified index.
		/// </summary>
		[C1Description("C1Combo.InsertVerticalSplit", "Inserts a vertical split at the specified index.")]
		public void InsertVerticalSplit( int idx )
		{
			_dropDownList.InsertVerticalSplit(idx);
		}
		/// <summary>
		/// Drops down the list of the combo.
		/// </summary>
		[C1Description("C1Combo.OpenCombo", "Drops down the list of the combo.")]
		public void OpenCombo()
		{
			// A disabled combo never opens. Mouse capture is taken before the list drops down.
			if (!this.Enabled)
			{
				return;
			}
			Capture = true;
			DroppedDown = true;
		}
		/// <summary>
		/// Returns one of the PointAtEnum constants, which indicates the kind 
		/// of list element beneath the specified coordinate pair.
		/// </summary>
		[C1Description("C1Combo.PointAt", "Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.")]
		public PointAtEnum PointAt(int x, int y)
		{
			return _dropDownList.PointAt(x,y);
		}
		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		[C1Description("C1Combo.Rebind", "Re-establishes the connection with the bound data source.")]
		public void Rebind() 
		{
			_dropDownList.Rebind();
			// The row count may change after a rebind, so the drop-down height is recomputed.
			this.DropDownControl.Height = this.DropDownHeight;
		}
		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		[C1Description("C1Combo.Rebind", "Re-establishes the connection with the bound data source.")]
		public void Rebind(bool holdFields) 
		{
			_dropDownList.Rebind(holdFields);
			this.DropDownControl.Height = this.DropDownHeight;
		}
		/// <summary>
		/// Removes a horizontal split at the specified index.
		/// </summary>
		[C1Description("C1Combo.RemoveHorizontalSplit", "Removes a horizontal split at the specified index.")]
		public void RemoveHorizontalSplit( int idx )
		{
			_dropDownList.RemoveHorizontalSplit(idx);
		}
        
		/// <summary>
		/// Removes the item at the given position in the AddItem mode.
		/// </summary>
		[C1Description("C1Combo.RemoveItem", "Removes the item at the given position in the AddItem mode.")]
		public void RemoveItem( int index )
		{
			// Has no effect outside AddItem mode.
			if (_dropDownList.DataMode != DataModeEnum.AddItem)
			{
				return;
			}
			int currentIndex = SelectedIndex;
			_dropDownList.RemoveItem(index);
			// If the removed row was the selected one, the editor is refreshed from whatever row
			// the list now has as current.
			if (currentIndex>= 0 && currentIndex == index)
			{
				_UpdateInputTextFromList();
			}
		}
		
		/// <summary>
		/// Removes a vertical split at the specified index.
		/// </summary>
		[C1Description("C1Combo.RemoveVerticalSplit", "Removes a vertical split at the specified index.")]
		public void RemoveVerticalSplit( int idx )
		{
			_dropDownList.RemoveVerticalSplit(idx);
		}
		/// <summary>
		/// Returns the zero-based index of the display row containing the specified coordinate.
		/// </summary>
		[C1Description("C1Combo.RowContaining", "Returns the zero-based index of the display row containing the specified coordinate.")]
		public int RowContaining(int y)
		{
			return _dropDownList.RowContaining(y);
		}
		/// <summary>
		/// Returns the Y coordinate of the top of a visible row.
		/// </summary>
		[C1Description("C1Combo.RowTop", "Returns the Y coordinate of the top of a visible row.")]
		public int RowTop(int y)
		{
			return _dropDownList.RowTop(y);
		}
		/// <summary>
		/// Scrolls the list data area by the specified number of rows and columns.
		/// </summary>
		[C1Description("C1Combo.ScrollCtl", "Scrolls the list data area by the specified number of rows and columns.")]
		public void ScrollCtl(int cols, int rows)
		{
			_dropDownList.ScrollCtl(cols, rows);
		}

		/// <summary>
		/// Selects specified text in a combo box's text box. 
		/// </summary>
		[C1Description("C1Combo.Select", "Selects specified text in a combo box's text box.")]
		public void Select(int start, int length) 
		{
			_editorCtrl.Focus();
			_editorCtrl.Select( start, length );
		}
		
		/// <summary>
		/// Selects all of the text in a combo box's text box.
		/// </summary>
		[C1Description("C1Combo.SelectAll", "Selects all of the text in a combo box's text box.")]
		public void SelectAll() 
		{
			_editorCtrl.Focus();
			_editorCtrl.SelectAll();
		}

		/// <summary>
		/// Updates the cell data for the AddItem mode.
		/// </summary>
		[C1Description("C1Combo.SetAddItemData", "Updates the cell data for the AddItem mode.")]
		public void SetAddItemData(int row, int col, string data)
		{
			_dropDownList.SetAddItemData(row, col, data);
		}

		/// <summary>
		/// Sorts a specific column for the control. 
		/// </summary>
		[C1Description("C1Combo.Sort", "Sorts a specific column for the control.")]
		public void Sort(int col, SortDirEnum dir)
		{
			_dropDownList.Sort(col, dir);
		}
		/// <summary>
		/// Sorts a specific column for the control. 
		/// </summary>
		[C1Description("C1Combo.Sort", "Sorts a specific column for the control.")]
		public void Sort(string colName, SortDirEnum dir)
		{
			_dropDownList.Sort(colName, dir);
		}
		/// <summary>
		/// Returns the Index value of the split containing the specified coordinate pair.
		/// </summary>
		[C1Description("C1Combo.SplitContaining", "Returns the Index value of the split containing the specified coordinate pair.")]
		public int SplitContaining(int x, int y)
		{
			return _dropDownList.SplitContaining (x, y);
		}
		#endregion

		#region internal & private member

		internal override int GetDropDownWidth()
		{
			// A DropDownWidth of zero or more is used as set; a negative width takes the list's
			// view width. Both are capped at the largest window size the system allows. With no
			// list, the width is 0.
			if (this.DropDownWidth >= 0)
            {
                return Math.Min(base.GetDropDownWidth(), SystemInformation.MaxWindowTrackSize.Width);
            }
			if (this._dropDownList != null)
			{
                return Math.Min(_dropDownList.GetViewWidth(), SystemInformation.MaxWindowTrackSize.Width);
			}
			return 0;
		}

		private void _AjustProperty()
		{
			// Defaults for the list as it is used inside a combo: hidden until dropped, not a tab
			// stop, single selection, no column selection.
			_dropDownList.Visible = false;
			_dropDownList.TabStop = false;
			_dropDownList.AllowColSelect = false;
			_dropDownList.Text = "_dropDownList";
			_dropDownList.SpringMode = false;
			_dropDownList.SelectionMode = SelectionModeEnum.One;
			_dropDownList.CausesValidation = false;

			_dropDownList._autoSelect = false;
			_dropDownList.AddItemSeparator = ';';
			_dropDownList.AllowRowSizing = RowSizingEnum.AllRows;
			_dropDownList.BackColor = SystemColors.Window;
			_dropDownList.Caption = "";
			// The caption height is the caption font height plus 4, and the row height is the font
			// height plus 2.
			_dropDownList.CaptionHeight = _dropDownList.CaptionStyle.Font.Height + 4;
			_dropDownList.DeadAreaBackColor = Color.Empty;
			_dropDownList.MatchCompare = MatchCompareEnum.PartiallyEqual;
			_dropDownList.MatchEntry = MatchEntryEnum.Standard;
			_dropDownList.ItemHeight = _dropDownList.Style.Font.Height + 2;
			_dropDownList.ScrollTips = false;
			_dropDownList.Size = new Size(120, 160);

		}

		/// <summary>
		/// Every subscription here must have a matching removal in _DetachDropDownList.
		/// </summary>
		private void _AttachDropDownList()
		{
			_dropDownList.Click += new EventHandler(this._OnClick);
			_dropDownList.DoubleClick += new EventHandler(_Combo_DoubleClick);

			_dropDownList.ColFootClick += new ColEventHandler(this._Combo_ColFootClick );
			_dropDownList.ColHeadClick += new ColEventHandler(this._Combo_ColHeadClick );
			_dropDownList.ColMove += new ColMoveEventHandler(this._Combo_ColMove );
			_dropDownList.ColResize += new ColResizeEventHandler(this._Combo_ColResize );
			_dropDownList.AfterSort += new FilterEventHandler(this._Combo_AfterSort );
			_dropDownList.DataSourceChanged += new EventHandler(this._Combo_DataSourceChanged );
			
			_dropDownList.DisplayMemberChanged += new EventHandler( this._Combo_DisplayMemberChanged );
			_dropDownList.Error += new ErrorEventHandler(this._Combo_Error );
			_dropDownList.FetchSellaRex += new FetchSellaRexEventHandler(this._Combo_FetchSellaRex );
			_dropDownList.FetchCellTips += new FetchCellTipsEventHandler(this._Combo_FetchCellTips );
			_dropDownList.FetchRowStyle += new FetchRowStyleEventHandler(this._Combo_FetchRowStyle );
			_dropDownList.FetchScrollTips += new FetchScrollTipsEventHandler(this._Combo_FetchScrollTips );
			_dropDownList.FormatText += new FormatTextEventHandler(this._Combo_FormatText );
			_dropDownList.ItemChanged += new EventHandler(this._Combo_ItemChanged );
			_dropDownList.LeftColChange += new SplitEventHandler(this._Combo_LeftColChange );
			
			_dropDownList.RowChange += new EventHandler(this._Combo_RowChange );
			_dropDownList.RowResize += new CancelEventHandler(this._Combo_RowResize );
            _dropDownList.OnScroll += new CancelEventHandler(this._Combo_OnScroll);
			_dropDownList.OwnerDrawCell += new OwnerDrawCellEventHandler(this._Combo_OwnerDrawCell );
			_dropDownList.SelChange += new CancelEventHandler(this._Combo_SelChange );
			_dropDownList.SelectionChanging += new CancelEventHandler(this._Combo_SelectionChanging );
			_dropDownList.SelectedValueChanged += new EventHandler(this._Combo_SelectedValueChanged);
			_dropDownList.TopIndexChange += new SplitEventHandler(this._Combo_TopIndexChange );
			
			_dropDownList.UnboundColumnFetch += new UnboundColumnFetchEventHandler(this._Combo_UnboundColumnFetch );
			_dropDownList.ValueMemberChanged += new EventHandler(this._Combo_ValueMemberChanged);
			_dropDownList._reset += new EventHandler(_Combo_Reset);
		}

		private void _DetachDropDownList()
		{
			if (_dropDownList!= null)
			{
				_dropDownList.Click -= new EventHandler(this._OnClick);
				_dropDownList.DoubleClick -= new EventHandler(_Combo_DoubleClick);

				_dropDownList.ColFootClick -= new ColEventHandler(this._Combo_ColFootClick );
				_dropDownList.ColHeadClick -= new ColEventHandler(this._Combo_ColHeadClick );
				_dropDownList.ColMove -= new ColMoveEventHandler(this._Combo_ColMove );
				_dropDownList.ColResize -= new ColResizeEventHandler(this._Combo_ColResize );
				_dropDownList.AfterSort -= new FilterEventHandler(this._Combo_AfterSort );
				_dropDownList.DataSourceChanged -= new EventHandler(this._Combo_DataSourceChanged );
			
				_dropDownList.DisplayMemberChanged -= new EventHandler( this._Combo_DisplayMemberChanged );
				_dropDownList.Error -= new ErrorEventHandler(this._Combo_Error );
				_dropDownList.FetchSellaRex -= new FetchSellaRexEventHandler(this._Combo_FetchSellaRex );
				_dropDownList.FetchCellTips -= new FetchCellTipsEventHandler(this._Combo_FetchCellTips );
				_dropDownList.FetchRowStyle -= new FetchRowStyleEventHandler(this._Combo_FetchRowStyle );
				_dropDownList.FetchScrollTips -= new FetchScrollTipsEventHandler(this._Combo_FetchScrollTips );
				_dropDownList.FormatText -= new FormatTextEventHandler(this._Combo_FormatText );
				_dropDownList.ItemChanged -= new EventHandler(this._Combo_ItemChanged );
				_dropDownList.LeftColChange -= new SplitEventHandler(this._Combo_LeftColChange );
			
				_dropDownList.RowChange -= new EventHandler(this._Combo_RowChange );
				_dropDownList.RowResize -= new CancelEventHandler(this._Combo_RowResize );
                _dropDownList.OnScroll -= new CancelEventHandler(this._Combo_OnScroll);
				_dropDownList.OwnerDrawCell -= new OwnerDrawCellEventHandler(this._Combo_OwnerDrawCell );
				_dropDownList.SelChange -= new CancelEventHandler(this._Combo_SelChange );
				_dropDownList.SelectionChanging -= new CancelEventHandler(this._Combo_SelectionChanging );
				_dropDownList.SelectedValueChanged -= new EventHandler(this._Combo_SelectedValueChanged);
				_dropDownList.TopIndexChange -= new SplitEventHandler(this._Combo_TopIndexChange );
			
				_dropDownList.UnboundColumnFetch -= new UnboundColumnFetchEventHandler(this._Combo_UnboundColumnFetch );
				_dropDownList.ValueMemberChanged -= new EventHandler(this._Combo_ValueMemberChanged);
				_dropDownList._reset -= new EventHandler(_Combo_Reset);
			}
		}


		private void _AttachEditorCtrl()
		{
			_editorCtrl.TextChanged += new EventHandler(this._Combo_TextChanged);
		}

		private void _DetachEditorCtrl()
		{
			if(_editorCtrl != null)
				_editorCtrl.TextChanged -= new EventHandler(this._Combo_TextChanged);
		}
		
		internal override void AjustContentStyle(Control control)
		{
			EditorCtrl eCtrl = control as EditorCtrl;
			if (eCtrl == null)
			{
				return;
			}

			// In DropdownList style the editor is hidden, and OnPaintContent draws the text
			// instead.
			eCtrl.Visible = !(ComboStyle == ComboStyleEnum.DropdownList);
			eCtrl.Name = Name;
		}

		internal override void AjustDropDownStyle(Control control)
		{
			DropDownList ddl = control as DropDownList;
			if (ddl == null)
			{
				return;
			}
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
			{
				// SimpleCombo shows the list inline, with a 3D border. Drop-down styles use a
				// single-line border.
				ddl.BorderStyle = BorderStyle.Fixed3D;
			}
			else
			{
				ddl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			}
		}

		internal override void OnPaintContent(Graphics graphics, Rectangle rect, bool focused)
		{
			if (ComboStyle == ComboStyleEnum.DropdownList 
				&& _editorCtrl != null
				&& !_editorCtrl.Visible 
				&& rect.Width > 0 
				&& rect.Height > 0)
			{
				bool done = false;
				// The colors follow a standard combo. When focused they use the system highlight
				// pair. When disabled the text is GrayText, unless KeepForeColor is set.
				Color backColor = Enabled 
					? (focused ? SystemColors.ActiveCaption : EditorBackColor)
					: EditorBackColor;
				Color foreColor = Enabled 
					? (focused ? SystemColors.ActiveCaptionText : EditorForeColor) 
					: KeepForeColor 
						? EditorForeColor 
						: SystemColors.GrayText;
				AlignHorzEnum hAlign = AlignHorzEnum.General;
				StringAlignment hsa = StringAlignment.Near;
				switch (TextAlign)
				{
					case HorizontalAlignment.Left:
						hsa = StringAlignment.Near;
						hAlign = AlignHorzEnum.Near;
						break;
					case HorizontalAlignment.Center:
						hsa = StringAlignment.Center;
						hAlign = AlignHorzEnum.Center;
						break;
					case HorizontalAlignment.Right:
						hsa = StringAlignment.Far;
						hAlign = AlignHorzEnum.Far;
						break;
				}
				// Owner drawing is offered only when DrawMode is not Normal and a row is current.
				// Setting Handled in the event skips the default text drawing.
				if (DrawMode != DrawMode.Normal && Row >= 0)
				{
					Style style = new Style();
					style.BackColor = backColor;
					style.ForeColor = foreColor;
					style.Font = _editorCtrl.Font;
					style.HorizontalAlignment = hAlign;

					OwnerDrawCellEventArgs odce = new OwnerDrawCellEventArgs(graphics, rect, this.Split, Row, Col, _editorCtrl.Text, style);
					odce.DrawCellFlags = C1.Win.C1List.Styles.DrawCellFlags.All;
					_Combo_OwnerDrawCell(this, odce);
					done = odce.Handled;
				}
				if (!done)
				{
					// The text is kept to one line, vertically centered, and written right to left
					// when RightToLeft is Yes.
					StringFormat fmt = new StringFormat(System.Drawing.StringFormatFlags.NoWrap |
						(RightToLeft == RightToLeft.Yes ? System.Drawing.StringFormatFlags.DirectionRightToLeft : 0));
					fmt.Alignment = hsa;
					fmt.LineAlignment = StringAlignment.Center;

					using (Brush brush = (Brush)new SolidBrush(backColor))
					{
						graphics.FillRectangle(brush, rect);
					}
					using (Brush brush = (Brush)new SolidBrush(foreColor))
					{
						graphics.DrawString(_editorCtrl.Text, _editorCtrl.Font, brush, rect, fmt);
					}
				}
			}
		}

		internal override void UpdateContentCtrl()
		{
			if (_editorCtrl == null)
			{
				return;
			}

			Color sysWindow = SystemColors.Window;
			Color backColor = Color.Empty;
			// The editor background shown may differ from EditorBackColor. Only when
			// EditorBackColor is the system Window color does a read-only or disabled editor use
			// Control, and an Office 2007 style use the renderer's hot or normal color. Any other
			// color is always shown as set.
			if (_editorBackColor == sysWindow
				&& (_editorCtrl.ReadOnly || !Enabled))
			{
				backColor = SystemColors.Control;
			}
			else if (IsOffice2007Style && _editorBackColor == sysWindow)
			{
				bool hot = IsHover() || this.Focused || _editorCtrl.Focused;
				backColor = Renderer.GetTextBoxBackColor(hot 
					? C1.Win.VisualStyles.TxtState.Hot 
					: C1.Win.VisualStyles.TxtState.Normal);
			}
			else
			{
				backColor = _editorBackColor;
			}

			// The editor is written only on a change, so repeated calls do not repaint it for
			// nothing.
			if (_editorCtrl.BackColor != backColor)
			{
				_editorCtrl.BackColor = backColor;
			}

			Invalidate();
		}

		internal override bool _InternalFocus(IntPtr handle)
		{
			// While the list reports a click in progress, base handling is skipped and true is
			// returned.
			if (_dropDownList._clicking)
				return true;
			return base._InternalFocus (handle);
		}
		
		internal string GetDataFieldName(string colname)
		{
			// Only the last dotted part of a member path is used as the field name. For example,
			// "Orders.Customer.Name" gives "Name".
			string[] columns = colname.Split(new char[]{'.'});
			if (columns.GetLength(0) > 0)
			{
				return columns[columns.GetLength(0) - 1];
			}
			return colname;
		}
		
		private string _GetFieldData(int listIndex)
		{
			// A negative index (no current row) and any lookup failure both give an empty string.
			// Without a DisplayMember, column 0 supplies the text.
			if (listIndex < 0)
			{
				return "";
			}
			try
			{
				string field = GetDataFieldName(this.DisplayMember);
				if (field!= null && field.Length > 0)
				{
					return _dropDownList.GetTranslateDisplayText(listIndex, field);
				}
				else
				{
					return _dropDownList.GetTranslateDisplayText(listIndex, 0);
				}
			}
			catch 
			{
			}
			return "";
		}

		private string _GetFieldData()
		{
			return _GetFieldData(this.SelectedIndex);
		}

		private const int EM_CHARFROMPOS = 0x00D7;

		private int _CharFromPos(System.Drawing.Point pt)
		{
			return (int)Win32.SendMessage(_editorCtrl.Handle, EM_CHARFROMPOS, IntPtr.Zero, Win32.IntPtrFromPoint(pt));
		}
		
		internal bool _canDrag(System.Drawing.Point ptMouse)
		{
			if (_allowDrag)
			{
				int selStart = this._editorCtrl.SelectionStart;
				int selLength = this._editorCtrl.SelectionLength;
				if (selLength > 0)
				{
					try
					{
						int tmp = this._CharFromPos(ptMouse);
						// EM_CHARFROMPOS returns the character index in the low word. The range
						// check includes both ends, so with selection start 2 and length 3,
						// positions 2 through 5 count as over the selection.
						tmp = tmp & 0xffff;
						if (tmp >= selStart && tmp <= (selLength + selStart))
						{
							return true;
						}
					}
					catch{}
				}
			}
			return false;
		}
		internal void setControlDirty()
		{
			if (this.DesignMode)
			{
				// Notifies the designer that the component changed, so its state is serialized.
				// Failures from the change service are ignored.
				System.ComponentModel.Design.IComponentChangeService changeSvc = (System.ComponentModel.Design.IComponentChangeService)this.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
				if (changeSvc != null)
				{
					try
					{
						changeSvc.OnComponentChanging(this, null);
						changeSvc.OnComponentChanged(this, null, null, null);
					}
					catch
					{
					}
				}
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NormeRelInitialize(object value, System.Collections.IDictionary atts)
		{
            // Attributes not supplied fall back to the parent's values, or to the current values
            // when there is no parent.
            Font = (Font)_GetAttribute(atts, "Font", (Parent != null ? Parent.Font : Font));
			BackColor = (Color)_GetAttribute(atts, "BackColor", (Parent != null ? Parent.BackColor : BackColor));
			ForeColor = (Color)_GetAttribute(atts, "ForeColor", (Parent != null ? Parent.ForeColor : ForeColor));
			Text = value is string ? (string)value : (value == null ? string.Empty : value.ToString());
		}

		private static object _GetAttribute(System.Collections.IDictionary atts, string name, object defVal)
		{
			return atts.Contains(name) ? atts[name] : defVal;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public UITypeEditorEditStyle NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object NormeRelGetValue()
		{
			return Text;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool NormeRelValueIsValid()
		{
			// A value is valid if a row is selected, or if entries need not come from the list.
			return this.SelectedIndex > -1 || !this.LimitToList;
		}
		#endregion

		private const int WM_KEYDOWN = 0x0100;
		private const int WM_CHAR = 0x0102;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_SYSCHAR = 0x0106;
		private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;
		private const int WM_RBUTTONDOWN = 0x0204;
		private const int WM_RBUTTONUP = 0x0205;
		private const int WM_MBUTTONDOWN = 0x0207;
		private const int WM_MBUTTONUP = 0x0208;
		private const int WM_MOUSEWHEEL = 0x020A;
		private const int WM_IME_CHAR = 0x0286;
		private const int WM_CUT = 0x0300;
		private const int WM_PASTE = 0x0302;
		private const int WM_CLEAR = 0x0303;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool PrefilterMsg(ref Message m)
		{
			// The base filter gets the message first. Returning true from this method consumes the
			// message so the editor never receives it.
			if (base.PrefilterMsg(ref m))
			{
				return true;
			}
			int x, y;
			System.Drawing.Point ptmpMouse;
			switch (m.Msg)
			{
				case WM_CHAR:
				case WM_SYSCHAR:
				case WM_IME_CHAR:
				// Typed characters, including IME characters, are checked against the list before
				// the editor inserts them.
				char ch = (char) (int) m.WParam;
				return this._KeyPressTextBox(ch);

				case WM_KEYDOWN:
				case WM_SYSKEYDOWN:
				// Modifier keys are combined into the key so that Shift+Delete and Ctrl+Delete can
				// be told apart from plain Delete.
				Keys key = (Keys) (int) m.WParam | Control.ModifierKeys;
				return this._KeyDownTextBox(key);

				case WM_PASTE:
				IDataObject d = System.Windows.Forms.Clipboard.GetDataObject();
				if (d != null && d.GetDataPresent(DataFormats.Text))
				{
					string s = (string) d.GetData(DataFormats.Text);
					// A paste is treated as typing: the clipboard text replaces the selection and
					// the result must pass the same list rules.
					return this._PasteTextFromClipboardTextBox(s, false);
				}
				break;

				case WM_CLEAR:
				d = System.Windows.Forms.Clipboard.GetDataObject();
				// Clear and cut are treated as deleting the selection (shiftKey true), so
				// LimitToList can refuse them.
				return this._PasteTextFromClipboardTextBox(string.Empty, true);

				case WM_CUT:
				d = System.Windows.Forms.Clipboard.GetDataObject();
				return this._PasteTextFromClipboardTextBox(string.Empty, true);

				case WM_RBUTTONDOWN:
				case WM_RBUTTONUP:
				case WM_MBUTTONDOWN:
				case WM_MBUTTONUP:

				// With a ContextMenuStrip, right and middle button messages go to this control's
				// WndProc rather than the editor. They are consumed at run time but let through in
				// design mode.
				if (this.ContextMenuStrip != null)
				{
					this.WndProc (ref m);
					if (this.DesignMode)
					{
						return false;
					}
					return true;
				}
				
				break;
				
				case WM_LBUTTONDOWN:
				// An arrow cursor over a visible editor means the mouse is over the selected text
				// (see WM_MOUSEMOVE). The press is consumed so the editor keeps its selection, and
				// a drag may start.
				if (_editorCtrl.Visible && _editorCtrl.Cursor == System.Windows.Forms.Cursors.Arrow)
				{
					this._draging=true;
					return true;
				}
				break;

				case WM_LBUTTONUP :
				// Releasing over the selection without having dragged places the caret at the
				// click point and collapses the selection, as the editor itself would have done.
				if (_editorCtrl.Cursor == System.Windows.Forms.Cursors.Arrow)
				{
					x = Win32.GET_X_LPARAM(m.LParam);
					y = Win32.GET_Y_LPARAM(m.LParam);
					ptmpMouse= new System.Drawing.Point(x, y);
					try
					{
						int selStart = this._CharFromPos(ptmpMouse);
						if (selStart >= 0)
						{
							_editorCtrl.SelectionStart = selStart;
						}
					}
					catch{}
					_editorCtrl.SelectionLength = 0;
				}
				// Any drag started by WM_LBUTTONDOWN ends with the button release.
				_draging=false;
				break;

				case WM_MOUSEWHEEL:
				if (this.allowMouseWheel == true)
					return true;
				break;

				case WM_MOUSEMOVE:
				if (_editorCtrl.Visible)
				{
					x = Win32.GET_X_LPARAM(m.LParam);
					y = Win32.GET_Y_LPARAM(m.LParam);
					ptmpMouse= new System.Drawing.Point(x, y);

					// With no button down, the cursor shows whether a drag can start: an arrow
					// over selected text, an I-beam elsewhere.
					if (Control.MouseButtons == MouseButtons.None)
					{
						if (_canDrag(ptmpMouse))
						{
							_editorCtrl.Cursor = System.Windows.Forms.Cursors.Arrow;
						}
						else
						{
							_editorCtrl.Cursor = System.Windows.Forms.Cursors.IBeam;
						}
					}
					else if (_draging && _editorCtrl.SelectionLength > 0)
					{
						// Moving with the button held after pressing on the selection starts a
						// text drag of the selected text.
						_editorCtrl.DoDragDrop(_editorCtrl.SelectedText, System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move);
					}
				}
				break;
			}
			return false;
		}

		private bool _KeyPressTextBox(char ch)
		{
			if (ReadOnly)
				return false;
			// Control characters other than backspace are not handled here and go to the editor
			// unchanged.
			if (ch < ' ' && ch != '\b')
			{
				return false;
			}
			bool sBack = false;
			if (ch == '\b')
				sBack = true;
			// Backspace under AutoCompletion plus LimitToList is checked against the list first,
			// because the text left after removing a completed tail may match no row.
			if (sBack && AutoCompletion && LimitToList && _editorCtrl.Text.Length >= 1)
			{
				//For BackSpace with AutoCompletion = true, we need to know previous state.
				//If text is not in the list, we ignore the back key and put back the selection state
				string tmpText = this._RemoveSelection();
				// If the shortened text is not an exact row, the backspace is swallowed and the
				// editor stays as it was. With SuperBack, the selection grows one character to the
				// left instead. For example, with "App" typed, "le" of "Apple" selected, and "App"
				// not itself a row, the selection becomes start 2, length 3, covering "ple".
				if (this._GetListIndex(tmpText) == -1)
				{
					if (SuperBack && _editorCtrl.SelectionStart > 0)
					{
						_editorCtrl.SelectionStart -=  1;
						_editorCtrl.SelectionLength +=  1;
					}
					return true;
				}
			}

			// The result of the keystroke is simulated on a copy of the text. The list is
			// consulted only if the keystroke would actually change the text.
			string newStr = this._ImitateInput(ch);
			
			if (newStr != _editorCtrl.Text)
			{
				return _GetListIndexForEditor(newStr, sBack);
			}
			return false;
		}

		
		/// <summary>
		/// Only Delete variants are checked here. Other keys reach the editor and OnKeyDown
		/// normally.
		/// </summary>
		private bool _KeyDownTextBox(Keys keyData)
		{
			if (ReadOnly)
				return false;
			if ((keyData & Keys.KeyCode) == Keys.Delete)
			{
				string str = this._ImitateInput(keyData);
			
				if (str != _editorCtrl.Text)
				{
					bool flag = _GetListIndexForEditor(str, true);
					// When the message is consumed, the editor never sees it, so OnKeyDown is
					// raised here so that KeyDown handlers still run.
					if (flag)
					{
						//Imitate the key down
						this.OnKeyDown(new KeyEventArgs(keyData));
					}
					return flag;
				}
			}
			return false;
		}

		/// <summary>
		/// Predicts the editor text after a Delete variant without touching the editor. Empty text
		/// always stays empty, and keys not listed leave the text unchanged.
		/// </summary>
		private string _ImitateInput(Keys keyData)
		{
			string editorStr = _editorCtrl.Text;
			string newStr = editorStr;
			int selectionStart = _editorCtrl.SelectionStart;
			int selectionLen = _editorCtrl.SelectionLength;
			
			if (editorStr == string.Empty)
				return string.Empty;
			
			switch(keyData)
			{
				case Keys.Delete:
                    // Plain Delete removes the selection, or the one character after the caret.
                    // Nothing is removed when the caret is at the end.
                    if (selectionStart  < editorStr.Length)
					{
						newStr = editorStr.Remove(selectionStart, selectionLen > 0 ? selectionLen : 1);
					}
				break;
			
				case Keys.Control | Keys.Delete:
					{
						if (selectionLen> 0)
						{
							newStr = editorStr.Remove(selectionStart, selectionLen);
						}
						else
						{
							newStr = editorStr.Substring(0, selectionStart);
						}
					}
					break;
				case Keys.Shift | Keys.Delete:
					{
						// Shift+Delete uses backspace rules: it removes the selection, or the
						// character before the caret.
						newStr = _RemoveSelection();
					}
					break;
	
			}

			return newStr;
			
		}
		
		/// <summary>
		/// Predicts the editor text after a paste, cut or clear. With shiftKey set (cut and clear),
		/// only the selection is removed. Otherwise the selection is replaced by newStr at the
		/// caret.
		/// </summary>
		private string _ImitateInput(string newStr, bool shiftKey)
		{
			string editorStr = _editorCtrl.Text;
			string imitateStr = editorStr;
			int selectionStart = this._editorCtrl.SelectionStart;
			int selectionLen = this._editorCtrl.SelectionLength;
			
			if (shiftKey)
			{
				//insert  or delete
				if (selectionLen> 0)
				{
					imitateStr = editorStr.Remove(selectionStart, selectionLen);
				}
			}
			else
			{
				//insert
				if (selectionLen> 0)
				{
					imitateStr = editorStr.Remove(selectionStart, selectionLen);
				}
				imitateStr = imitateStr.Insert(selectionStart, newStr);
			}
			return imitateStr;
		}

		/// <summary>
		/// Predicts the editor text after a typed character. A backspace goes through
		/// _RemoveSelection; any other character replaces the selection.
		/// </summary>
		private string _ImitateInput(char ch)
		{
			bool flag = false;
			if (ch == '\b')
			{
				flag = true;
			}
			if (flag)
			{
				return _RemoveSelection();
			}
			else
			{
				string editorStr = _editorCtrl.Text;
				string newStr =	editorStr ;
				int selectionStart = this._editorCtrl.SelectionStart;
				int selectionLen = this._editorCtrl.SelectionLength;
				
				if (selectionLen > 0)
				{
					newStr = editorStr.Remove(selectionStart, selectionLen);
				}
				newStr = newStr.Insert(selectionStart, ch.ToString());
				return newStr;
			}

		}
		private bool _PasteTextFromClipboardTextBox( string newStr, bool shiftKey)
		{
			if (ReadOnly)
				return false;
			string tmpStr = _ImitateInput(newStr, shiftKey);
			if (tmpStr != _editorCtrl.Text)
			{
				return this._GetListIndexForEditor(tmpStr, false);
			}
			return false;
		}

		private bool _GetListIndexForEditor(string str)
		{
			return this._GetListIndexForEditor(str, false);
		}

		//when editor text ! = list,the return is true
		private bool _GetListIndexForEditor(string str, bool shiftKey)
		{
			// Returns true when this method has taken over the keystroke and set the editor text
			// itself, and false when the input should go on to the editor. A null string clears
			// the selected row and lets the input through.
			if (str == null)
			{
				SelectedIndex = -1;
				return false;
			}
			// In Normal mode with no DataSource there are no rows to match against, so typed text
			// passes through and the selection is left alone.
			if (DataMode == DataModeEnum.Normal && DataSource == null)
			{
				return false;
			}

			int newIndex = -1;
			bool bLimitToList = this.LimitToList;
			bool searched = false;
			// An exact match is tried first. A match by MatchCompare is tried only if that fails
			// and the string is not empty. `searched` is true when the exact lookup decided the
			// result: either it found a row or the string was empty.
			newIndex = this._GetListIndex(str);
			if (newIndex == -1 && str.Length > 0)
			{
				newIndex = this._GetMatchingIndex(str);
			}
			else
			{
				searched = true;
			}
			if (newIndex == -1)
			{
				// With LimitToList, text that matches no row is never let into the editor.
				// Mismatch is raised so a handler can ask for a reposition.
				if (bLimitToList)
				{
					MismatchEventArgs mismatchEventArgs1 = new MismatchEventArgs(str, false);
					this.OnMismatch(mismatchEventArgs1);
					if (mismatchEventArgs1.Reposition)
					{
						// A reposition goes to the first row, or to -1 when the list is empty. If
						// that row is already selected, its text is written back, because changing
						// SelectedIndex would not refresh the editor.
						int index = (ListCount > 0) ? 0 : -1;
						if (SelectedIndex != index)
						{
							SelectedIndex = index;
						} 
						else 
						{
							this._editorCtrl.Text = this._GetFieldData();
						}
						return true;
					}
					else if (shiftKey && (str.Length == 0))
					{
						// When a delete or cut empties the editor under LimitToList, the selection
						// is cleared and the input is allowed. This is the only way to blank a
						// list-limited combo.
						SelectedIndex = -1;
						this._editorCtrl.Text = this._GetFieldData();
						return false;
					}
					// Any other non-matching edit is consumed, so the editor keeps its previous
					// text.
					return true;
				}
				// Without LimitToList, unmatched text is kept as typed. The row is cleared with
				// list-to-text updates off so the typed text is not replaced by an empty string.
				_updateTextFromList = false;
				SelectedIndex = -1;
				_updateTextFromList = true;
			}
			else
			{
				// The row matched only partially and was not found exactly. Under LimitToList
				// without AutoCompletion, the partial text is rejected and the keystroke consumed.
				if (!searched && bLimitToList  && !AutoCompletion)
				{
					MismatchEventArgs mismatchEventArgs1 = new MismatchEventArgs(str, false);
					this.OnMismatch(mismatchEventArgs1);
					return true;
				}
				else if (AutoCompletion)
				{
					if(shiftKey)
					{
						// A deletion that leaves an exact match selects that row without rewriting
						// the editor, and the deletion itself proceeds.
						if (!(SelectedIndex == newIndex) && searched)
						{
							_updateTextFromList = false;
							SelectedIndex = newIndex;
							_updateTextFromList = true;
							return false;
						}
						// A deletion that leaves only a partial match is refused under
						// LimitToList.
						if (bLimitToList)
						{
							MismatchEventArgs mismatchEventArgs1 = new MismatchEventArgs(str, false);
							this.OnMismatch(mismatchEventArgs1);
							return true;
						}
					}
					else
					{
						// When typing with AutoCompletion, the matched row's full text replaces
						// the editor text, so the keystroke is consumed. If the row did not
						// change, the text is rewritten directly because no RowChange will do it.
						if (this.SelectedIndex != newIndex)
						{
							this.SelectedIndex = newIndex;
						} 
						else 
						{
							this._editorCtrl.Text = this._GetFieldData();
						}
						if (_editorCtrl.Text.Length > str.Length)
						{
							// The completed tail is selected so further typing replaces it. For
							// example, typing "ap" that matches "Apple" puts "Apple" in the
							// editor; IndexOf finds 0, so pos = 0 + 2 = 2, and Select(2, 3)
							// highlights "ple". If the match does not contain the typed text,
							// IndexOf gives -1, which is clamped to 0.
							int pos = Math.Max(_editorCtrl.Text.IndexOf(str, StringComparison.OrdinalIgnoreCase), 0) + str.Length;
							this._editorCtrl.Select(pos, _editorCtrl.Text.Length - pos);
						}
						else
						{
							this._editorCtrl.Select(_editorCtrl.Text.Length, 0);
						}
						return true;
					}
				}
				else
				{
					// Without AutoCompletion, the matching row becomes current but the editor
					// keeps the typed text, and the keystroke goes through.
					_updateTextFromList = false;
					SelectedIndex = newIndex;
					_updateTextFromList = true;
				}
			}
			return false;
		}

		/// <summary>
		/// Backspace rules: a selection is removed whole; otherwise the character before the caret
		/// is removed. For example, "Apple" with the caret at 3 gives "Aple". At position 0, the
		/// text is returned unchanged.
		/// </summary>
		private string _RemoveSelection()
		{
			int selectStart = this._editorCtrl.SelectionStart;
			int selectLen = this._editorCtrl.SelectionLength;
			string strEditor = _editorCtrl.Text;
			if (selectLen> 0)
			{
				return strEditor.Remove(selectStart, selectLen);
			}
			else
			{
				if ( selectStart > 0 )
				{
					return strEditor.Remove(selectStart - 1, 1);
				}
				return strEditor;
			}
		}

		/// <summary>
		/// Search by the configured MatchCompare, used when no exact row exists.
		/// </summary>
		private int _GetMatchingIndex(string str)
		{
			return this._dropDownList.Search(str, this.MatchCol, 
				this.MatchCompare, false, true);
		}

		/// <summary>
		/// Search with Equal comparison on MatchCol. It returns -1 when no row has exactly this
		/// text.
		/// </summary>
		private int _GetListIndex(string str)
		{
			return this._dropDownList.Search(str, this.MatchCol, 
				MatchCompareEnum.Equal, false, true);
		}

		/// <exclude/>
		public void Select()
		{
			base.Select ();
			// Editable styles move focus into the editor. DropdownList keeps focus on the control.
			if (ComboStyle !=  ComboStyleEnum.DropdownList &&
				_editorCtrl != null)
			{
				_editorCtrl.Select();
			}
		}

		private void _AjustDrawMode()
		{
			if (_dropDownList != null) 
			{
				foreach (Split split in _dropDownList.Splits) 
				{
					foreach (C1DisplayColumn disCol in split.DisplayColumns) 
					{
						// Owner drawing is turned on or off for every display column in every
						// split together.
						disCol.OwnerDraw = (_drawMode != DrawMode.Normal);
					}
				}
			}
		}

		private void _Combo_Reset(object sender, EventArgs e)
		{
			// After the list resets, the editor shows the current row's text.
			_UpdateInputTextFromList();
		}

		/// <exclude/>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown( e );

			if (ReadOnly || e.Handled)
				return;

			switch (e.KeyCode)
			{
				case Keys.Return :
					if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown) 
					{
						// Enter in an open list commits the row's text, raises
						// SelectionChangeCommitted and closes the list. With no row selected, the
						// text is left as it is.
						if (SelectedIndex >= 0)
						{
							this.Text = this._GetFieldData();
						}
						OnSelectionChangeCommitted(EventArgs.Empty);
						DroppedDown = false;
						return;
					}
					if ( _editorCtrl.Text == "" ) 
					{
						return;
					}
					int idx = -1;
                    // With the list closed, Enter selects only an exact match. NotInList lets a
                    // handler add the entry and set Retry to search again.
                    idx = _GetListIndex(_editorCtrl.Text);
                    if ( idx == -1 ) 
                    {
                        NotInListEventArgs niee = new NotInListEventArgs( _editorCtrl.Text, false );
                        OnNotInList(niee);
                        if( niee.Retry ) 
                        {
                            idx = _GetListIndex( _editorCtrl.Text );
                        }
                    }
                    if ( idx >= 0 ) 
                    {
                        SelectedIndex = idx;
                    }
                    return;
				case Keys.PageUp:
				case Keys.PageDown:
				{
					// Page keys are forwarded to the list only while it is open.
					if (DroppedDown)
					{
						this._dropDownList.ReflectKeyDown(e);
						e.Handled = true;
					}
					return;
				}
				case Keys.F4:
					if (!e.Alt && !e.Control )
					{
						//perform as Alt + UpDown in grid
						this.Capture = true;
						this.DroppedDown = !DroppedDown;
						Cursor = Cursor;
					}
					return;
				case Keys.Up:
				case Keys.Down:
				{
					if (e.Alt)
					{
						//perform as F4
						this.Capture = true;
						this.DroppedDown = !DroppedDown;
					}
					else
					{
						// Plain Up or Down moves the list's row even when the drop-down is closed.
						this._dropDownList.ReflectKeyDown(e);
						e.Handled = true;
					}
					return;
				}
				default :
					return;

			}
		}

		/// <exclude/>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);

			if (ReadOnly || e.Handled)
				return;
			
			if (e.KeyChar == (char)Keys.Escape)
			{
				return;
			}
			if (e.KeyChar == (char)Keys.Enter)
			{
				return;
			}

			// With AutoDropDown, the first printable key opens the list.
			if (AutoDropDown && !DroppedDown) 
			{
				DroppedDown = true;
				Capture = true;
				Cursor = null;
			}

			// With no editor in DropdownList style, keys go to the list for incremental search.
			if (ComboStyle == ComboStyleEnum.DropdownList)
				_dropDownList.ReflectKeyPress(e);
		}

	}
}
