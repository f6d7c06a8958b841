using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Xml;
using System.Collections;
using System.Drawing.Design;

using C1.Util.Localization;
using C1.Win.C1List.Util;


namespace C1.Win.C1List
{
	/// <summary>
	/// C1Combo exposes all of the properties, methods, and events of the DataCombo from the ActiveX control.
	/// </summary>
	[ToolboxItem(true)]
	[DefaultProperty("Text")]
	[DefaultEvent("TextChanged")]
	[
		Designer("C1.Win.C1List.Design.C1ComboDesigner, " + Constants.C1ListDesignRef),
		ToolboxBitmap(typeof(C1Combo), "C1Combo.png"),
		LicenseProvider(typeof(C1.Util.Licensing.C1WinLicenseProvider)),
		ComplexBindingProperties("DataSource", "DataMember"),
		DesignerSerializer("C1.Win.C1List.Design.C1ComboCodeDomSerializer, " + Constants.C1ListDesignRef, "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design"),
	]
	public class C1Combo : ComboBoxContainer, C1.Win.C1Themes.Shared.IC1ThemeControl, ISupportInitialize
	{
		#region Private Members

		internal EditorCtrl _editorCtrl;
		[
			EditorBrowsable(EditorBrowsableState.Never),
		]
		internal DropDownList _dropDownList;

		private DrawMode _drawMode = DrawMode.Normal;
		internal bool _bSuperBack = false;
		private bool _bAutoCompletion = false;
		private bool _bAutoDropDown = false;
		private bool _bLimitToList = false;
		private bool _bCaptionVisible = true;
		private int _nCaptionHeight = 17;
		private bool _bFirstFocus = false;
		private short _nMaxItems = 5;
		private bool _bFillText = true;
		private bool _keepForeColor = false;
		private Color _editorBkColor;
        private DragModeEnum _dragMode = DragModeEnum.Automatic;
		private DropModeEnum _dropMode = DropModeEnum.Automatic;
		private bool _allowDrag = false;
		internal bool _draging;

		#endregion end of Protected or Private members

        private C1.Util.Win.AmbientPropertyMonitor _ambientVisualStyleMonitor; 

		#region for C1Combo VisualStyle

		/// <summary>
		/// Called when visual style manager's visual style have been changed.
		/// </summary>
		/// <param name="theme">
		///	New theme
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// reset to system theme
			if (theme == null)
			{
				EditorForeColor = System.Drawing.SystemColors.WindowText;
				EditorBackColor = System.Drawing.SystemColors.Window;
				FlatStyle = FlatModeEnum.System;
				VisualStyle = C1.Win.C1List.VisualStyle.Office2010Blue;
				_themeMode = false;
				return;
			}

			C1.Win.C1Themes.Shared.C1ThemeProxy proxy = 
				new C1.Win.C1Themes.Shared.C1ThemeProxy(theme);

			VisualStyle vs = proxy.GetEnum("C1TrueDBGrid\\VisualStyle", C1.Win.C1List.VisualStyle.Custom);
            // A theme that names a built-in visual style is applied through that style. Styles and
            // colors are reset first, and theme mode stays off.
            if (vs != C1.Win.C1List.VisualStyle.Custom)
            {
                Style.Reset();
                EvenRowStyle.Reset();
                FooterStyle.Reset();
                HeadingStyle.Reset();
                HighLightRowStyle.Reset();
                OddRowStyle.Reset();
                SelectedStyle.Reset();

                BackColor = Color.FromArgb(240, 240, 240);
                ForeColor = System.Drawing.SystemColors.ControlText;

                RowDivider.Style = LineStyleEnum.Single;
                RowDivider.Color = Color.DarkGray;
                RowSubDividerColor = Color.DarkGray;

                EditorForeColor = System.Drawing.SystemColors.WindowText;
				EditorBackColor = System.Drawing.SystemColors.Window;
                FlatStyle = FlatModeEnum.System;

                _themeMode = false;
				VisualStyle = vs;
                return;
            }

			_themeMode = true;

			// The style passes through a built-in value before Custom. The VisualStyle setter
			// skips the base assignment when the value is unchanged, so this makes the switch to
			// Custom take effect even when the control was already Custom.
			VisualStyle = C1.Win.C1List.VisualStyle.Office2010Blue;

			this.VisualStyle = C1.Win.C1List.VisualStyle.Custom;

			Color c = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\BackColor", SystemColors.Control);
            try
            {
                // Some colors from a theme can be rejected as a list background. Example: a color
                // with alpha 128 is retried as the same color with alpha 255.
                BackColor = c;
            }

            catch (System.ArgumentException)
            {
                BackColor = Color.FromArgb(255, c);
            }

			DeadAreaBackColor = BackColor;

			ForeColor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\ForeColor", SystemColors.ControlText);

			// The theme font wins. Without one the parent's font is used, and with no parent the
			// font stays as it is.
			if (proxy.HasValue("C1TrueDBGrid\\BaseControlProperties\\Font"))
				Font = proxy.GetFont("C1TrueDBGrid\\BaseControlProperties\\Font");
			else if (this.Parent != null)
				Font = this.Parent.Font;

            FlatStyle = FlatModeEnum.Flat;

			EditorForeColor = proxy.GetColor("GaldaZo\\C1TextBox\\Default\\ForeColor", SystemColors.WindowText);

            C1.Win.C1Themes.Shared.ThemeBrushBase background = proxy.GetBrush("GaldaZo\\C1TextBox\\Default\\Background", null);
			if (background != null)
			{
				// The theme brush is sampled on a 1x1 rectangle. Only a solid brush yields an
				// editor color; any other brush keeps the current one.
				Brush b = background.GetBrush(new Rectangle(0, 0, 1, 1));
				if (b != null && b is SolidBrush)
					EditorBackColor = (b as SolidBrush).Color;
			}

            BorderStyle = BorderStyle.FixedSingle;

            _buttonBackColor = proxy.GetColor("GaldaZo\\C1DateEdit\\Calendar\\BackColor", SystemColors.Control);
            _buttonForeColor = proxy.GetColor("GaldaZo\\C1DropDownControl\\Buttons\\Default\\ArrowColor", SystemColors.ControlText);

			// Each list style is applied from its own branch of the theme after the base colors,
			// so style values take precedence.
			C1List.ApplyStyle(proxy, Style, "C1TrueDBGrid\\Styles\\Normal\\");
			C1List.ApplyStyle(proxy, EvenRowStyle, "C1TrueDBGrid\\Styles\\EvenRow\\");
			C1List.ApplyStyle(proxy, FooterStyle, "C1TrueDBGrid\\Styles\\Footer\\");
			C1List.ApplyStyle(proxy, HeadingStyle, "C1TrueDBGrid\\Styles\\Heading\\");
			C1List.ApplyStyle(proxy, HighLightRowStyle, "C1TrueDBGrid\\Styles\\HighLightRow\\");
			C1List.ApplyStyle(proxy, OddRowStyle, "C1TrueDBGrid\\Styles\\OddRow\\");
			C1List.ApplyStyle(proxy, SelectedStyle, "C1TrueDBGrid\\Styles\\Selected\\");
        }
 
		#endregion

		/// <summary>
		/// The constructor.
		/// </summary>
		public C1Combo()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Combo), this);

			// The editor sizes with the container and has no border of its own, and it does not
			// take part in validation.
			_editorCtrl = new EditorCtrl();
			_editorCtrl.AutoSize = false;
			_editorCtrl.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_editorCtrl.CausesValidation = false;
			// The editor's initial background is the baseline for EditorBackColor and for
			// UpdateContentCtrl.
			_editorBkColor = _editorCtrl.BackColor;
			_ConnectEditorEvents();
			ContentControl = _editorCtrl;

			_dropDownList = new DropDownList(this);
			_dropDownList.Height = 200; 
			// Defaults are applied before the handlers are attached, so these assignments raise no
			// combo events.
			_InitDropDownProps();
			_ConnectDropDownEvents();
			DropDownControl = _dropDownList;

			// Read after _InitDropDownProps has set the list's caption height, so hiding and
			// showing the caption can restore it.
			_nCaptionHeight = _dropDownList.CaptionHeight;

            _ambientVisualStyleMonitor = new C1.Util.Win.AmbientPropertyMonitor(this, "VisualStyle");
		}

		static C1Combo()
		{
			// Runs once per app domain, before the first instance is created.
			TypeDescriptor.AddProvider(new C1.Util.Design.DynamizentaToerProvider(typeof(C1Combo), TypeDescriptor.GetProvider(typeof(object))), typeof(object));
		}

		#region Logic of Designtime

		private void SynzentaToer()
		{
		}
		
		#endregion end of Logic of Designtime

		#region Methods of Runtime

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Handlers are detached before the base dispose, so the list cannot call back into a
			// combo that is being torn down.
			_BreakEditorEvents();
			_BreakDropDownEvents();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Implements obj's properties, methods, and events exposed to Microsoft Active Accessibility (MSAA).
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new ComboBoxAccessibleObject(this);
		}

		/// <summary>
		/// Loads a saved layout from the given file
		/// </summary>
		[
			C1Description("Loads a saved layout from the given file"),
		]
		public void LoadLayout(string filename)
		{
			if (_dropDownList != null)
				_dropDownList.LoadLayout(filename);
		}

		/// <summary>
		/// Loads a saved layout from the given stream
		/// </summary>
		[
			C1Description("Loads a saved layout from the given stream"),
		]
		public void LoadLayout(Stream stream)
		{
			if (_dropDownList != null)
				_dropDownList.LoadLayout(stream);
		}


        /// <summary>
        /// Saves the grids layout to the given stream
        /// </summary>
		[
			C1Description("Saves the grids layout to the given stream"),
		]
		public void SaveLayout(Stream stream)
		{
			if (_dropDownList != null)
				_dropDownList.SaveLayout(stream);
		}

		/// <summary>
		/// Saves the grids layout to the given file
		/// </summary>
		[
			C1Description("Saves the grids layout to the given file"),
		]
		public void SaveLayout(string filename, bool defaultValues)
		{
			if (_dropDownList != null)
				_dropDownList.SaveLayout(filename, defaultValues);
		}

		/// <summary>
		/// Saves the grids layout to the given stream
		/// </summary>
		[
			C1Description("Saves the grids layout to the given stream"),
		]
		public void SaveLayout(System.IO.Stream stream, bool defaultValues)
		{
			if (_dropDownList != null)
				_dropDownList.SaveLayout(stream, defaultValues);
		}


		#region ISupportInitialize Members

		/// <summary>
		/// Signals the object that initialization is starting.
		/// </summary>
		[
			C1Description("Signals the object that initialization is starting."),
		]
		public void BeginInit()
		{
			if (_dropDownList != null)
			{
				_dropDownList.m_isFromComboRunTime = true;
				((ISupportInitialize)_dropDownList).BeginInit();
			}
		}

		/// <summary>
		/// Signals the object that initialization is complete.
		/// </summary>
		[
			C1Description("Signals the object that initialization is complete."),
		]
		public void EndInit()
		{
			((ISupportInitialize)_dropDownList).EndInit();
			AjustContentStyle(_editorCtrl);
			SetColDrawMode();
		}

		#endregion

		#endregion end of Runtime

		#region Properties
		#region misc

		/// <summary>
		/// Determines whether self's children are scaled.
		/// </summary>
		protected override bool ScaleChildren
		{
			get { return false; }
		}

		/// <summary>
		/// Returns or sets the column number for the AddItem mode.
		/// </summary>
		[
			Browsable(false),
			DefaultValue(0),
			C1Category("Data"),
			C1Description("Returns or sets the column number for the AddItem mode.")
		]
		public int AddItemCols
		{
			get { return _dropDownList.AddItemCols; }
			set { _dropDownList.AddItemCols = value; }
		}

		/// <summary>
		/// Determines the separation string for columns when using the AddItem method in AddItem mode.
		/// </summary>
		[
			C1Category("Data"),
			C1Description("Determines the separation string for columns when using the AddItem method in AddItem mode.")
		]
		public char AddItemSeparator
		{
			get { return _dropDownList.AddItemSeparator; }
			set { _dropDownList.AddItemSeparator = value; }
		}

		/// <summary>
		/// Enables/disables interactive column movement.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("Enables/disables interactive column movement."),
			DefaultValue(true)
		]
		public bool AllowColMove
		{
			get { return _dropDownList.AllowColMove; }
			set { _dropDownList.AllowColMove = value; }
		}

		/// <summary>
		/// Enables/disables interactive column selection.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("Enables/disables interactive column selection."),
			DefaultValue(false)
		]
		public bool AllowColSelect
		{
			get	{ return _dropDownList.AllowColSelect; }
			set { _dropDownList.AllowColSelect = value; }
		}

		/// <summary>
		/// Specifies if a user is allowed to create horizontal splits.
		/// </summary>
		[
			DefaultValue(false),
			C1Category("Display"),
			C1Description("Specifies if a user is allowed to create horizontal splits.")
		]
		public bool AllowHorizontalSplit
		{
			get { return _dropDownList.AllowHorizontalSplit; }
			set { _dropDownList.AllowHorizontalSplit = value; }
		}

		/// <summary>
		/// Specifies if a user is allowed to create vertical splits.
		/// </summary>
		[
			DefaultValue(false),
			C1Category("Display"),
			C1Description("Specifies if a user is allowed to create vertical splits.")
		]
		public bool AllowVerticalSplit
		{
			get { return _dropDownList.AllowVerticalSplit; }
			set { _dropDownList.AllowVerticalSplit = value; }
		}

		/// <summary>
		/// Specifies if a user is allowed to resize the rows in the list.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			C1Category("Behavior"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			DefaultValue(true),

			Obsolete("To be deleted."),

			C1Description("Specifies if a user is allowed to resize the rows in the list.")
		]
		public RowSizingEnum AllowRowSizing
		{
			get { return _dropDownList.AllowRowSizing; }
			set { _dropDownList.AllowRowSizing = value; }
		}

		/// <summary>
		/// Returns or sets whether or not column sort is allowed.
		/// </summary>
		[
			C1Category("Behavior"),
			DefaultValue(true),
			C1Description("Returns or sets whether or not column sort is allowed."),
		]
		public bool AllowSort
		{
			get { return _dropDownList.AllowSort; }
			set { _dropDownList.AllowSort = value; }
		}

		/// <summary>
		/// Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.
		/// </summary>
		[
			C1Category("Appearance"),
			DefaultValue(false),
			C1Description("Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.")
		]
		public bool AlternatingRows
		{
			get { return _dropDownList.AlternatingRows; }
			set { _dropDownList.AlternatingRows = value; }
		}

		/// <summary>
		/// Determines whether matching incremental search values are automatically copied to the text portion of a combo during editing.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("Determines whether matching incremental search values are automatically copied to the text portion of a combo during editing."),
			DefaultValue(false)
		]
		public bool AutoCompletion
		{
			get { return _bAutoCompletion; }
			set { _bAutoCompletion = value; }
		}

		/// <summary>
		/// Determines whether the control automatically opens when the user types a character into a cell.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("Determines whether the control automatically opens when the user types a character into a cell."),
			DefaultValue(false)
		]
		public bool AutoDropDown
		{
			get { return _bAutoDropDown; }
			set { _bAutoDropDown = value; }
		}

		/// <summary>
		/// Returns or sets the flag indicating if text can be taken from the editor by drag and drop.
		/// </summary>
		[
			C1Category("Drag and Drop"),
			C1Description("Returns or sets the flag indicating if text can be taken from the editor by drag and drop."),
			DefaultValue(false),
		]
		public bool AllowDrag
		{
			get { return _allowDrag; }
			set { _allowDrag = value; }
		}

		/// <summary>
		/// Returns or sets the value that indicates whether the combo box or the programmer handles a drag operation.
		/// </summary>
		[
			C1Category("Drag and Drop"),
			C1Description("Returns or sets the value that indicates whether the combo box or the programmer handles a drag operation."),
			DefaultValue(DragModeEnum.Automatic),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		]
		public DragModeEnum DragMode
		{
			get { return _dragMode; }
			set { _dragMode = value; }
		}

		/// <summary>
		/// Returns or sets a value that indicates how the combo box handles drop operations.
		/// </summary>
		[
			C1Category("Drag and Drop"),
			C1Description("Returns or sets a value that indicates how the combo box handles drop operations."),
			DefaultValue(DropModeEnum.Automatic),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		]
		public DropModeEnum DropMode
		{
			get { return _dropMode; }
			set { _dropMode = value; }
		}
		#endregion end of misc

		#region Appearance

		/// <summary>
		/// Controls the background color of the list portion of the control.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Controls the background color of the list portion of the control."),
		]
		public new Color BackColor
		{
			get { return _dropDownList.BackColor; }
			set { _dropDownList.BackColor = value; }
		}

		/// <summary>
		/// Specifies whether the FetchRowStyle event will be fired.
		/// </summary>
		[
			DefaultValue(false),
			C1Category("Behavior"),
			C1Description("Specifies whether the FetchRowStyle event will be fired.")
		]
		public bool FetchRowStyles
		{
			get { return _dropDownList.FetchRowStyles; }
			set { _dropDownList.FetchRowStyles = value; }
		}

		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
		]
		public override Image BackgroundImage
		{
		  get { return base.BackgroundImage; }
		  set { base.BackgroundImage = value; }
		}

		/// <summary>
		/// Returns or sets the bookmark identifying the current row in the list.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("Returns or sets the bookmark identifying the current row in the list.")
		]
		public int Bookmark
		{
			get { return _dropDownList.Bookmark; }
			set	{ _dropDownList.Bookmark = value; }
		}

		/// <summary>
		/// Returns or sets the caption for list.
		/// </summary>
		[
			C1Category("Display"),
			Localizable(true),
			C1Description("Returns or sets the caption for list.")
		]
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
		[
			C1Category("Display"),
			C1Description("Returns or sets the height of the list caption area.")
		]
		public int CaptionHeight
		{
			get
			{
				return _nCaptionHeight;
			}
			// The height is stored even while the caption is hidden and takes effect when it is
			// shown again.
			set
			{
				_nCaptionHeight = value;
				if (CaptionVisible)
				   _dropDownList.CaptionHeight = value;
			}
		}

		/// <summary>
		/// Determines whether the CaptionHeight property should be persisted in code.
		/// </summary>
		protected virtual bool ShouldSerializeCaptionHeight()
		{
			bool rv = true;
			if (_dropDownList.CaptionStyle != null && _dropDownList.CaptionStyle.Font != null)
			{
				// The default caption height is the caption font height plus 4. Example: a font
				// height of 13 gives 17, and only a different value is serialized.
				rv = !(_nCaptionHeight == _dropDownList.CaptionStyle.Font.Height + 4);
			}
			return rv;
		}

		/// <summary>
		/// Resets the CaptionHeight property.
		/// </summary>
		protected virtual void ResetCaptionHeight()
		{
			if (_dropDownList.CaptionStyle != null && _dropDownList.CaptionStyle.Font != null)
			{
				_nCaptionHeight = _dropDownList.CaptionStyle.Font.Height + 4;
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of the caption area.
		/// </summary>
		[
			C1Category("Styles"),
			C1Description("Returns or sets the Style object that controls the appearance of the caption area."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style CaptionStyle
		{
			get { return _dropDownList.CaptionStyle; }
			set { _dropDownList.CaptionStyle = value; }
		}

		/// <summary>
		/// Returns or sets the flag indicating if list's caption is visible.
		/// </summary>
		[
			C1Category("Display"),
			DefaultValue(true),
			C1Description("Returns or sets the flag indicating if list's caption is visible.")
		]
		public bool CaptionVisible
		{
			get
			{
				return _bCaptionVisible;
			}
			set
			{
				if (value != _bCaptionVisible)
				{
					_bCaptionVisible = value;
					// Hiding the caption keeps the list's current height and zeroes it; showing it
					// restores the kept value.
					if (!_bCaptionVisible)
					{
						_nCaptionHeight = _dropDownList.CaptionHeight;
						_dropDownList.CaptionHeight = 0;
					}
					else
					{
						_dropDownList.CaptionHeight = _nCaptionHeight;
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the list displays a pop-up text window when the cursor is idle.
		/// </summary>
		[
			C1Category("Display"),
			DefaultValue(CellTipEnum.NoCellTips),
			C1Description("Determines whether the list displays a pop-up text window when the cursor is idle."),
		]
		public CellTipEnum CellTips
		{
			get { return _dropDownList.CellTips; }
			set { _dropDownList.CellTips = value; }
		}

		/// <summary>
		/// Determines the amount of time before the cell tip window is displayed.
		/// </summary>
		[
			C1Category("Display"),
			DefaultValue(500),
			C1Description("Determines the amount of time before the cell tip window is displayed."),
		]
		public int CellTipsDelay
		{
			get { return _dropDownList.CellTipsDelay; }
			set { _dropDownList.CellTipsDelay = value; }
		}


		/// <summary>
		/// Returns or sets the width of the cell tip window.
		/// </summary>
		[
			C1Category("Display"),
			DefaultValue(0),
			C1Description("Returns or sets the width of the cell tip window."),
		]
		public int CellTipsWidth
		{
			get { return _dropDownList.CellTipsWidth; }
			set { _dropDownList.CellTipsWidth = value; }
		}

		/// <summary>
		/// Returns or sets the column position of the current cell.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("Returns or sets the column position of the current cell.")
		]
		public int Col
		{
			get { return _dropDownList.Col; }
			set { _dropDownList.Col = value; }
		}

		/// <summary>
		/// Specifies whether footers are displayed.
		/// </summary>
		[
			DefaultValue(false),
			C1Category("Display"),
			C1Description("Specifies whether footers are displayed.")
		]
		public bool ColumnFooters
		{
			get	{ return _dropDownList.ColumnFooters; }
			set	{ _dropDownList.ColumnFooters = value; }
		}

		/// <summary>
		/// Specifies whether headers are displayed.
		/// </summary>
		[
			DefaultValue(true),
			C1Category("Display"),
			C1Description("Specifies whether headers are displayed.")
		]
		public bool ColumnHeaders
		{
			get { return _dropDownList.ColumnHeaders; }
			set { _dropDownList.ColumnHeaders = value; }
		}

		/// <summary>
		/// Returns or sets the height of the column headers.
		/// </summary>
		[
			C1Category("Display"),
			C1Description("Returns or sets the height of the column headers.")
		]
		public int ColumnCaptionHeight
		{
			get	{ return _dropDownList.ColumnCaptionHeight; }
			set { _dropDownList.ColumnCaptionHeight = value; }
		}

		/// <summary>
		/// Determines whether the ColumnCaptionHeight property should be persisted in code.
		/// </summary>
		protected virtual bool ShouldSerializeColumnCaptionHeight()
		{
			bool rv = true;
			if (_dropDownList.HeadingStyle != null && _dropDownList.HeadingStyle.Font != null)
			{
				rv = !(_dropDownList.ColumnCaptionHeight == _dropDownList.HeadingStyle.Font.Height + 4);
			}
			return rv;
		}

		/// <summary>
		/// Resets the ColumnCaptionHeight property.
		/// </summary>
		protected virtual void ResetColumnCaptionHeight()
		{
			if (_dropDownList.HeadingStyle != null && _dropDownList.HeadingStyle.Font != null)
			{
				_dropDownList.ColumnCaptionHeight = _dropDownList.HeadingStyle.Font.Height + 4;
			}
		}

		/// <summary>
		/// Returns or sets the height of the column footers.
		/// </summary>
		[
			C1Category("Display"),
			C1Description("Returns or sets the height of the column footers.")
		]
		public int ColumnFooterHeight
		{
			get	{ return _dropDownList.ColumnFooterHeight; }
			set	{ _dropDownList.ColumnFooterHeight = value; }
		}

		/// <summary>
		/// Determines whether the ColumnFooterHeight property should be persisted in code.
		/// </summary>
		protected virtual bool ShouldSerializeColumnFooterHeight()
		{
			bool rv = true;
			if (_dropDownList.FooterStyle != null && _dropDownList.FooterStyle.Font != null)
			{
				rv = !(_dropDownList.ColumnFooterHeight == _dropDownList.FooterStyle.Font.Height + 4);
			}
			return rv;
		}

		/// <summary>
		/// Resets the ColumnFooterHeight property.
		/// </summary>
		protected virtual void ResetColumnFooterHeight()
		{
			if (_dropDownList.FooterStyle != null && _dropDownList.FooterStyle.Font != null)
			{
				_dropDownList.ColumnFooterHeight = _dropDownList.FooterStyle.Font.Height + 4;
			}
		}

		/// <summary>
		/// Returns a collection of C1DataColumn objects.
		/// </summary>
		[
			Browsable(true),
			C1Category("Data"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("Returns a collection of C1DataColumn objects.")
		]
		public C1DataColumnCollection Columns
		{
			get { return _dropDownList.Columns; }
		}

		/// <summary>
		/// Returns or sets the column width for each column in the control.
		/// </summary>
		[
			C1Category("Appearance"),
			DefaultValue(-1),
			C1Description("Returns or sets the column width for each column in the control."),
		]
		public int ColumnWidth
		{
			get { return _dropDownList.ColumnWidth; }
			set { _dropDownList.ColumnWidth = value; }
		}

		/// <summary>
		/// Indicates if all characters should be left alone or converted to uppercase or lowercase.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("Indicates if all characters should be left alone or converted to uppercase or lowercase."),
		]
		public CharacterCasing CharacterCasing
		{
			get	{ return _editorCtrl.CharacterCasing; }
			set	{ _editorCtrl.CharacterCasing = value; }
		}

		/// <summary>
		/// Specifies the normal or additem mode.
		/// </summary>
		[
			DefaultValue(DataModeEnum.Normal),
			C1Category("Data"),
			C1Description("Specifies the normal or additem mode."),
		]
		public DataModeEnum DataMode
		{
			get { return _dropDownList.DataMode; }
			set { _dropDownList.DataMode = value; }
		}

		/// <summary>
		/// Controls the background color of the dead area in the list.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Controls the background color of the dead area in the list."),
		]
		public Color DeadAreaBackColor
		{
			get { return _dropDownList.DeadAreaBackColor; }
			set { _dropDownList.DeadAreaBackColor = value; }
		}

		/// <summary>
		/// Specifies column width for auto-created columns.
		/// </summary>
		[
			DefaultValue(0),
			C1Category("Data"),
			C1Description("Specifies column width for auto-created columns.")
		]
		public int DefColWidth
		{
			get { return _dropDownList.DefColWidth; }
			set { _dropDownList.DefColWidth = value; }
		}

		/// <summary>
		/// Returns or sets the DataSource field used for incremental search.
		/// </summary>
        [
			C1Category("Data"),
			Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor)),
			DefaultValue(""),
			C1Description("Returns or sets the DataSource field used for incremental search.")
		]
		public string DisplayMember
		{
			get { return _dropDownList.DisplayMember; }
			set { _dropDownList.DisplayMember = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether your code or the operating system will handle drawing of elements in the list.
		/// </summary>
		[
			C1Category("Appearance"),
			DefaultValue(DrawMode.Normal),
			C1Description("Gets or sets a value indicating whether your code or the operating system will handle drawing of elements in the list."),
		]
		public DrawMode DrawMode
		{
			get
			{
				return _drawMode;
			}

			set
			{
				if (value != _drawMode)
				{
					_drawMode = value;
					SetColDrawMode();
				}
			}
		}

		/// <summary>
		/// Height of the drop-down in pixels. Rows are capped at MaxDropDownItems, and the total
		/// adds the scrollbar, captions, headers, footers, row dividers and a 2-pixel border.
		/// Example: 3 items at 17 pixels each, headers of 19, single dividers and nothing else
		/// gives 51 + 19 + 3 + 2 = 75.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
		]
		public override int DropDownHeight
		{
			get
			{
				int rv;
				int visibleRows = _dropDownList.ListCount < _nMaxItems ? _dropDownList.ListCount : _nMaxItems;

				// An empty list still opens at a fixed 100 pixels.
				if (visibleRows == 0)
					return 100;

				rv = visibleRows * _dropDownList._rowHeight;

				if (_dropDownList.HScrollBar.Visibility)
					rv += _dropDownList.HScrollBar.Height;

				// The list caption counts only when it has text and is visible.
				if (Caption != null && Caption.Length > 0 && CaptionVisible)
					rv += _dropDownList.CaptionHeight;

				bool hasCaption = false;

				foreach (Split split in Splits)
				{
					if (split.Caption.Length != 0)
					{
						hasCaption = true;
						break;
					}
				}
			
				// Any split with a caption adds one more caption height, counted once however many
				// splits have one.
				if (hasCaption)
					rv += _dropDownList.CaptionHeight;

				if (ColumnHeaders)
					rv += ColumnCaptionHeight;

				if (ColumnFooters)
					rv += ColumnFooterHeight;

				if (RowDivider.Style != LineStyleEnum.None && visibleRows > 0)
				{
					// Divider lines cost pixels per visible row: 1 for Single, 2 for Raised or
					// Inset, 3 for Double.
					switch (RowDivider.Style)
					{
						case LineStyleEnum.Single:
							rv += visibleRows;
							break;
						case LineStyleEnum.Raised:
						case LineStyleEnum.Inset:
							rv += 2 * visibleRows;
							break;
						case LineStyleEnum.Double:
							rv += 3 * visibleRows;
							break;
					}
				}

				return rv + 2;
			}
		}

		/// <summary>
		/// Controls the background color of the editor portion of the control. 
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Controls the background color of the editor portion of the control."),
		]
		public Color EditorBackColor
		{
			get { return _editorBkColor; }
			set
			{
				_editorBkColor = value;
				_editorCtrl.BackColor = _editorBkColor;
				UpdateContentCtrl();

				// A DropdownList combo paints its text itself (see OnPaintContent) instead of
				// showing the editor, so it needs an explicit repaint.
				if (ComboStyle == ComboStyleEnum.DropdownList)
				{
					Refresh();
				}
			}
		}

		/// <summary>
		/// Controls the background color of the editor portion of the control. 
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			Obsolete("Use EditorBackColor"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public Color EditBackColor
		{
			get { return EditorBackColor; }
			set { EditorBackColor = value; }
		}

		/// <summary>
		/// Controls the foreground color of the editor portion of the control.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Controls the foreground color of the editor portion of the control."),
		]
		public Color EditorForeColor
		{
			get { return _editorCtrl.ForeColor; }
			set { _editorCtrl.ForeColor = value; }
		}

		/// <summary>
		/// Controls the foreground color of the editor portion of the control.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			Obsolete("Use EditorForeColor"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public Color EditForeColor
		{
			get { return EditorForeColor; }
			set { EditorForeColor = value; }
		}

		/// <summary>
		/// Returns or sets the font associated with the text box portion of a C1Combo control.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Returns or sets the font associated with the text box portion of a C1Combo control."),
			RefreshProperties(RefreshProperties.All)
		]
		public Font EditorFont
		{
			get { return _editorCtrl.Font; }

			set
			{
				_editorCtrl.Font = value;
				AjustSize();
			}
		}

		/// <summary>
		/// Returns or sets the font associated with the text box portion of a C1Combo control.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			Obsolete("Use EditorFont"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Category("Appearance"),
			C1Description("Returns or sets the font associated with the text box portion of a C1Combo control."),
			RefreshProperties(RefreshProperties.All)
		]
		public Font EditFont
		{
			get { return EditorFont; }

			set { EditorFont = value; }
		}

		/// <summary>
		/// Gets/Sets the editor height.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Gets/Sets the editor height."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public int EditorHeight
		{
			get { return ContentHeight; }
			set { ContentHeight = value; }
		}

		/// <summary>
		/// Determines whether the EditorHeight property should be persisted in code.
		/// </summary>
		protected virtual bool ShouldSerializeEditorHeight()
		{
			return base.ShouldSerializeContentHeight();
		}

		/// <summary>
		/// Resets the EditorHeight property.
		/// </summary>
		protected virtual void ResetEditorHeight()
		{
			base.ResetContentHeight();
		}

		[ EditorBrowsable( EditorBrowsableState.Never ),
		  Browsable( false ) ]
		public override int ContentHeight
		{
			get  { return base.ContentHeight; }
			set  { base.ContentHeight = value; }
		}


		/// <summary>
		/// Returns or sets a value that determines how the list displays rows below the last data row.
		/// </summary>
		[
			C1Category("Display"),
			C1Description("Returns or sets a value that determines how the list displays rows below the last data row."),
			DefaultValue(false),
		]
		public bool EmptyRows
		{
			get { return _dropDownList.EmptyRows; }
			set { _dropDownList.EmptyRows = value; }
		}

		/// <summary>
		/// Returns or sets whether the last column will extend to fill the dead area of the list.
		/// </summary>
		[
			C1Category("Display"),
			C1Description("Returns or sets whether the last column will extend to fill the dead area of the list."),
			DefaultValue(false),
		]
		public bool ExtendRightColumn
		{
			get { return _dropDownList.ExtendRightColumn; }
			set { _dropDownList.ExtendRightColumn = value; }
		}

		/// <summary>
		/// Determines the appearance of the list.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Determines the appearance of the list."),
			DefaultValue(FlatModeEnum.System),
		]
		public new FlatModeEnum FlatStyle
		{
			get { return base.FlatStyle; }

			set	
			{
				if (value != base.FlatStyle) 
				{
					_dropDownList.FlatStyle = value;
					base.FlatStyle = value;
				}
			}
		}

		/// <summary>
		/// Controls the foreground color of the list portion of the control.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Controls the foreground color of the list portion of the control."),
		]
		public new Color ForeColor
		{
			get { return _dropDownList.ForeColor;}
			set { _dropDownList.ForeColor = value; }
		}


		/// <summary>
		/// Returns or sets the font associated with the list portion of a C1Combo control.
		/// </summary>
		[
			RefreshProperties(RefreshProperties.All),
			C1Category("Appearance"),
			C1Description("Returns or sets the font associated with the list portion of a C1Combo control."),
		]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				if (_dropDownList != null)
					_dropDownList.Font = value;

				base.Font = value;
			}
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of column footers.
		/// </summary>
		[		   
			C1Category("Styles"),
			C1Description("Returns the Style object that controls the appearance of column footers."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style FooterStyle
		{
			get { return _dropDownList.FooterStyle; }
			set { _dropDownList.FooterStyle = value; }
		}

		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public Split FocusedSplit
		{
			get { return _dropDownList.FocusedSplit; }
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of column heading.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Category("Styles"),
			C1Description("Returns the Style object that controls the appearance of column heading."),
		]
		public Style HeadingStyle
		{
			get	{ return _dropDownList.HeadingStyle; }
			set { _dropDownList.HeadingStyle = value; }
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of hight light row.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Category("Styles"),
			C1Description("Returns the Style object that controls the appearance of hight light row."),
		]
		public Style HighLightRowStyle
		{
			get { return _dropDownList.HighLightRowStyle; }
			set { _dropDownList.HighLightRowStyle = value; }
		}

		/// <summary>
		/// Returns the HBar object that controls the appearance of the horizontal scrollbar.
		/// </summary>
		[
			C1Category("ScrollBars"),
			C1Description("Returns the HBar object that controls the appearance of the horizontal scrollbar."),
		]
		public C1.Win.C1List.Util.HBar HScrollBar
		{
			get { return _dropDownList.HScrollBar; }
		}

		/// <summary>
		/// Controls whether partial rows are displayed.
		/// </summary>
		[
			C1Description("Controls whether partial rows are displayed."),
			DefaultValue(false),
			Browsable(false)
		]
		public bool IntegralHeight
		{
			get { return _dropDownList.IntegralHeight; }
			set { _dropDownList.IntegralHeight = value; }
		}

		/// <summary>
		/// Returns or sets the height of all list rows.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Returns or sets the height of all list rows."),
		]
		public int ItemHeight
		{
			get { return _dropDownList.ItemHeight; }
			set { _dropDownList.ItemHeight = value; }
		}

		/// <summary>
		/// Determines whether the ItemHeight property should be persisted in code.
		/// </summary>
		protected virtual bool ShouldSerializeItemHeight()
		{
			bool rv = true;
			if (_dropDownList.Style != null && _dropDownList.Style.Font != null)
			{
				// The default row height is the normal style's font height plus 2. Example: a font
				// height of 13 gives 15.
				rv = !(_dropDownList.ItemHeight == _dropDownList.Style.Font.Height + 2);
			}
			return rv;
		}

		/// <summary>
		/// Resets the ItemHeight property.
		/// </summary>
		protected virtual void ResetItemHeight()
		{
			if (_dropDownList.Style != null && _dropDownList.Style.Font != null)
			{
				_dropDownList.ItemHeight = _dropDownList.Style.Font.Height + 2;
			}
		}

		/// <summary>
		/// Determines whether the fore ground color of text box keeps unchanged when the combo is disabled, this only takes effect when the ComboStyle is DropdownList.
		/// </summary>
		[
			DefaultValue(false),
			C1Category("Behavior"),
			C1Description("Determines whether the fore ground color of text box keeps unchanged when the combo is disabled, this only takes effect when the ComboStyle is DropdownList."),
		]
		public bool KeepForeColor
		{ 
			get { return _keepForeColor; }
			set { _keepForeColor = value; }
		}

		/// <summary>
		/// Returns or sets the zero-based index of the leftmost column in a list or split.
		/// </summary>
		[
			 Browsable(false),
			 DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			 C1Description("Returns or sets the zero-based index of the leftmost column in a list or split.")
		]
		public int LeftCol
		{
			get { return _dropDownList.LeftCol; }
			set { _dropDownList.LeftCol = value; }
		}

		/// <summary>
		/// Determines if users can enter an entry which is not in the list.
		/// </summary>
		[      
		    DefaultValue(false),
			C1Category("Behavior"),
			C1Description("Determines if users can enter an entry which is not in the list."),
		]
		public bool LimitToList
		{
			get
			{
				return _bLimitToList;
			}
			set
			{
				_bLimitToList = value;
			}
		}

		/// <summary>
		/// Returns the total row number for the control.
		/// </summary>
		[
			Browsable(false),			
			C1Description("Returns the total row number for the control.")
		]
		public int ListCount
		{
			get { return _dropDownList.ListCount; }
		}

		/// <summary>
		/// Specifies the column where the incremental search is performed on.
		/// </summary>
		[
			DefaultValue(MatchColEnum.DisplayMember),
			C1Category("Behavior"),
			C1Description("Specifies the column where the incremental search is performed on.")
		]
		public MatchColEnum MatchCol
		{
			get { return _dropDownList.MatchCol; }
			set 
			{ 
				_dropDownList.MatchCol = value; 
			}
		}

		/// <summary>
		/// Returns or sets a value indicating how the control performs searches based on user's input.
		/// </summary>
		[
			DefaultValue(MatchEntryEnum.Standard),
			C1Category("Behavior"),
			C1Description("Returns or sets a value indicating how the control performs searches based on user's input.")
		]
		public MatchEntryEnum MatchEntry
		{
			get { return _dropDownList.MatchEntry; }
			set { _dropDownList.MatchEntry = value; }
		}

		/// <summary>
		/// Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.
		/// </summary>
		[
			DefaultValue(2000),
			C1Category("Behavior"),
			C1Description("Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.")
		]
		public long MatchEntryTimeout
		{
			get { return _dropDownList.MatchEntryTimeout; }
			set { _dropDownList.MatchEntryTimeout = value; }
		}

		/// <summary>
		/// The maximum number of items of in the drop-down portion of the combo box.
		/// </summary>
		[
			C1Category("Display"),
			DefaultValue(5),
			C1Description("The maximum number of items of in the drop-down portion of the combo box.")
		]
		public short MaxDropDownItems
		{
			get { return _nMaxItems; }

			set
			{
				_nMaxItems = value;
				// The list is resized at once so the new item limit applies the next time it
				// opens.
				_dropDownList.Height = DropDownHeight;
			}
		}
		/// <summary>
		/// Gets or sets the maximum number of characters allowed in the editable portion of a combo box.
		/// </summary>
		[
			C1Category("Behavior"),
			C1Description("Gets or sets the maximum number of characters allowed in the editable portion of a combo box.")
		]
		public int MaxLength
		{
			get { return _editorCtrl.MaxLength; }
			set { _editorCtrl.MaxLength = value; }
		}
		/// <summary>
		/// Determines the style of the mouse cursor when it is over list portion of the control.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Determines the style of the mouse cursor when it is over list portion of the control."),
		]
		public Cursor MouseCursor
		{
			get { return _dropDownList.Cursor; }
			set
			{
				_dropDownList.Cursor = value;
				_dropDownContainer.Cursor = value;
			}
		}
		/// <summary>
		/// Indicates whether the control is enabled.
		/// </summary>
		[
			C1Category("Behavior"),
			DefaultValue(true),
			C1Description("Indicates whether the control is enabled."),
		]
		new public bool Enabled
		{
			get { return _editorCtrl.Enabled; }
			set 
			{ 
				// The editor is updated before UpdateContentCtrl, because Enabled reads the
				// editor's state and the background color depends on it.
				_editorCtrl.Enabled = value;
				base.Enabled = value;
				UpdateContentCtrl();
				Refresh();
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an even-numbered row.
		/// </summary>
		[	
			C1Category("Styles"),
			C1Description("Returns or sets the Style object that controls the appearance of an even-numbered row."),
            Browsable(true),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style EvenRowStyle
		{
			get	{ return _dropDownList.EvenRowStyle; }
			set { _dropDownList.EvenRowStyle = value; }
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an odd-numbered row.
		/// </summary>
		[	
			C1Category("Styles"),
			C1Description("Returns or sets the Style object that controls the appearance of an odd-numbered row."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style OddRowStyle
		{
			get	{ return _dropDownList.OddRowStyle; }
			set	{ _dropDownList.OddRowStyle = value; }
		}

		/// <summary>
		/// True if rightmost column can be clipped to the edge of a split.
		/// </summary>
		[
			Browsable(false),
			DefaultValue(false),
			C1Description("True if rightmost column can be clipped to the edge of a split."),
			Obsolete("This property is obsolete.")
		]
		public bool PartialRightColumn
		{
			get { return _dropDownList.PartialRightColumn; }
			set { _dropDownList.PartialRightColumn = value; }
		}

		/// <summary>
		/// Gets the preferred height of the item area of the combo box.
		/// </summary>
		[
			Browsable(false),
			C1Description("Gets the preferred height of the item area of the combo box.")
		]
		public int PreferredHeight
		{
			// The preferred height is the editor font height plus 9 pixels. Example: a font height
			// of 15.0 gives 24.
			get{ return (int)(9f + EditorFont.GetHeight());}
		}


		[
			Browsable( false ),
			EditorBrowsable(EditorBrowsableState.Never),
			C1.Win.C1List.Design.PropBag(),
			DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ),
		]
		public string PropBag
		{
			get
			{
				if (DesignMode)
				{
					// Flags the list before the property bag is read in the designer.
					_dropDownList.m_isFromComboDesignTime = true;
				}
				return _dropDownList.PropBag;
			}

			set
			{
				_dropDownList.PropBag = value;
			}
		}
		/// <summary>
		/// Controls whether the text in the control can be changed or not.
		/// </summary>
		[
			C1Category("Behavior"),
			DefaultValue(false),
			C1Description("Controls whether the text in the control can be changed or not."),
		]
		new public bool ReadOnly
		{
			get
			{
				return base.ReadOnly;
			}

			set
			{
				// The editor's ReadOnly must be set before UpdateContentCtrl, which chooses the
				// background from it.
				_editorCtrl.ReadOnly = value;
				UpdateContentCtrl();
				base.ReadOnly = value;
			}
		}

		/// <summary>
		/// Returns or sets the position of current list row relative to the first displayed row.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("Returns or sets the position of current list row relative to the first displayed row."),
		]
		public int Row
		{
			get { return _dropDownList.Row; }
			set { _dropDownList.Row = value; }
		}

		/// <summary>
		/// Determines the style of the border drawn between list rows.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
			C1Category("Appearance"),
			C1Description("Determines the style of the border drawn between list rows."),
		]
		public GridLines RowDivider
		{
			get { return _dropDownList.RowDivider; }
			set { _dropDownList.RowDivider = value; }
		}


		/// <summary>
		/// Returns or sets the color of a RowSubDivider.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Returns or sets the color of a RowSubDivider."),
		]
		public Color RowSubDividerColor
		{
			get { return _dropDownList.RowSubDividerColor; }
			set { _dropDownList.RowSubDividerColor = value; }
		}

		/// <summary>
		/// Controls whether rows are automatically highlighted as the mouse is moved over the C1List control.
		/// </summary>
		[
			C1Category("Behavior"),
			DefaultValue(true),
			C1Description("Controls whether rows are automatically highlighted as the mouse is moved over the C1List control."),
		]
		public bool RowTracking
		{
			get
			{
				return _dropDownList.RowTracking;
			}

			set
			{
				_dropDownList.RowTracking = value;
			}
		}

		/// <summary>
		/// Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.
		/// </summary>
		[
			C1Category("Display"),
			DefaultValue(false),
			C1Description("Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.")
		]
		public bool ScrollTips
		{
			get { return _dropDownList.ScrollTips; }
			set { _dropDownList.ScrollTips = value; }
		}

		/// <summary>
		/// Determines whether the list constantly displays information as it scrolls.
		/// </summary>
		[
			C1Category("Behavior"),
			DefaultValue(true),
			C1Description("Determines whether the list constantly displays information as it scrolls."),
		]
		public bool ScrollTrack
		{
			get { return _dropDownList.ScrollTrack; }
			set { _dropDownList.ScrollTrack = value; }
		}

		/// <summary>
		/// Returns the SelectedColumnCollection object.
		/// </summary>
		[
			Browsable( false ),
			C1Description("Returns the SelectedColumnCollection object.")
		]
		public SelectedColumnCollection SelectedCols
		{
			get { return _dropDownList.SelectedCols; }
		}

		/// <summary>
		/// Returns or sets the bookmark of the currently selected item.
		/// </summary>
		[
			Browsable(false),
			Bindable(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("Returns or sets the bookmark of the currently selected item.")
		]
		public int SelectedIndex
		{
			get { return _dropDownList.SelectedIndex; }
			set 
			{
				// Valid values are -1 (no selection) through the row count minus 1. Anything
				// outside that range throws.
				if (value < -1 || value >= _dropDownList.getMaxRows())
				{
					throw new ArgumentOutOfRangeException();
				}
				else
				{
					_dropDownList.SelectedIndex = value; 
				}
			}
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of selected cells.
		/// </summary>
		[		  
            C1Category("Styles"),
			C1Description("Returns the Style object that controls the appearance of selected cells."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style SelectedStyle
		{
			get { return _dropDownList.SelectedStyle; }
			set { _dropDownList.SelectedStyle = value; }
		}

		/// <summary>
		/// Returns or sets the string containing the currently selected text within the combo box editing window.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("Returns or sets the string containing the currently selected text within the combo box editing window.")
		]
		public string SelectedText
		{
			get { return _editorCtrl.SelectedText; }
			
			set
			{
				try
				{
					_editorCtrl.SelectedText = value;
				}
				catch{}
			}
		}
	
		/// <summary>
		/// Gets or sets the value of the member property specified by the ValueMember property.
		/// </summary>
		[
			Browsable( false ),
			Bindable( true ),
			DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
			C1Description("Gets or sets the value of the member property specified by the ValueMember property.")
		]
		public object SelectedValue
		{
			get { return _dropDownList.SelectedValue;}
			set { _dropDownList.SelectedValue = value;}
		}

		/// <summary>
		/// Returns or sets the number of characters selected within the editing window.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("Returns or sets the number of characters selected within the editing window.")
		]
		public int SelectionLength
		{
			get { return _editorCtrl.SelectionLength; }
			set { _editorCtrl.SelectionLength = value; }
		}

		/// <summary>
		/// Returns or sets the starting point of the text selection within the editing window.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("Returns or sets the starting point of the text selection within the editing window.")
		]
		public int SelectionStart
		{
			get { return _editorCtrl.SelectionStart; }
			set { _editorCtrl.SelectionStart = value; }
		}

		/// <summary>
		/// Returns current split number.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("Returns current split number."),
		]
		public int Split
		{
			get { return _dropDownList.Split; }
		}

		/// <summary>
		/// Returns a Collection of Split objects.
		/// </summary>
		[
			C1Category("Display"),
			C1Description("Returns a Collection of Split objects."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public SplitCollection Splits
		{
			get { return _dropDownList.m_splits; }
		}

		/// <summary>
		/// Returns or sets the normal Style object for the list.
		/// </summary>
		[		    
            C1Category("Styles"),
			C1Description("Returns or sets the normal Style object for the list."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Style Style
		{
			get
			{
				return _dropDownList.Style;
			}
			set
			{
				_dropDownList.Style = value;
			}
		}

		/// <summary>
		/// Returns a collection of named Style objects.
		/// </summary>
		[
			C1Category("Styles"),
			C1Description("Returns a collection of named Style objects."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public GridStyleCollection Styles
		{
			get { return _dropDownList.Styles; }
		}

		/// <summary>
		/// Controls the BackSpace behavior when AutoCompletion and LimitToList are set to true.
		/// </summary>
		[
			DefaultValue(false),
			C1Category("Behavior"),
			C1Description("Controls the BackSpace behavior when AutoCompletion and LimitToList are set to true."),
		]
		public bool SuperBack
		{
			get { return _bSuperBack; }
			set { _bSuperBack = value; }
		}
		
		/// <summary>
		/// Returns or sets the text displayed in the editor.
		/// </summary>
		[
			C1Category("Appearance"),
			C1Description("Returns or sets the text displayed in the editor."),
		]
		public override string Text
		{
			set
			{
				// The text is written first and read back, because the editor may change it (for
				// example through CharacterCasing or MaxLength).
				_editorCtrl.Text = value;
				string txtOldValue = _editorCtrl.Text;
				// When the text already equals the current row's display text, the selection is
				// left alone.
				if (txtOldValue != _GetDisplayText())
				{
					// Exact match first, then prefix match. An empty string skips the prefix
					// search and clears the selection.
					int idx = FindExactItem(txtOldValue);
					if (idx == -1 && txtOldValue.Length > 0)
						idx = FindItem(txtOldValue);
					// The row is selected without refilling, so the assigned text stays. Setting
					// "Ap" selects "Apple" but shows "Ap".
					_bFillText = false;
					SelectedIndex = idx;
					_bFillText = true;
				}

			}

			get{ return _editorCtrl.Text;}
		}

        /// <summary>
        /// Determines how the text will be aligned within the editor.
        /// </summary>
		[
			DefaultValue(HorizontalAlignment.Left),
			C1Category("Appearance"),
			C1Description("Determines how the text will be aligned within the editor."),
		]
		public HorizontalAlignment TextAlign
		{
			get { return _editorCtrl.TextAlign; }

			set
			{
				_editorCtrl.TextAlign = value;
				Refresh();
			}
		}

		/// <summary>
		/// Returns or sets a value containing the bookmark for the first visible row in a list or split.
		/// </summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			C1Description("Returns or sets a value containing the bookmark for the first visible row in a list or split."),
		]
		public int TopIndex
		{
			get { return _dropDownList.TopIndex; }
			set { _dropDownList.TopIndex = value; }
		}

		/// <summary>
		/// Returns the bookmark identifying the will-be selected item in a control.
		/// </summary>
		[
			Browsable(false),
			C1Description("Returns the bookmark identifying the will-be selected item in a control."),
		]
		public int WillChangeToIndex
		{
			get { return _dropDownList.m_willbeIndex; }
		}

		/// <summary>
		/// Returns the string identifying the text for the item to be selected.
		/// </summary>
		[
			Browsable(false),
			C1Description("Returns the string identifying the text for the item to be selected."),
		]
		public string WillChangeToText
		{
			get { return _dropDownList.WillChangeToText; }
		}

		/// <summary>
		/// Returns the object identifying the value to be selected.
		/// </summary>
		[
			Browsable(false),
			C1Description("Returns the object identifying the value to be selected.")
		]
		public object WillChangeToValue
		{
			get { return _dropDownList.WillChangeToValue; }
		}

		/// <summary>
		/// Returns the currently selected value in the C1Combo.
		/// </summary>
		[
			Browsable(false),
			C1Category("Data"),
			EditorBrowsable(EditorBrowsableState.Never),
			Obsolete("Use SelectedValue"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object Value
		{
			get { return SelectedValue; }
		}

		/// <summary>
		/// Specifies the field name for binding purposes.
		/// </summary>
		[
			C1Category("Data"),
			Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor)),
			DefaultValue(""),
			C1Description("Specifies the field name for binding purposes."),
		]
		public string ValueMember
		{
			get { return _dropDownList.ValueMember; }
			set { _dropDownList.ValueMember = value; }
		}

		/// <summary>
		/// Returns the number of visible columns in the current split.
		/// </summary>
		[
			Browsable(false),
			C1Description("Returns the number of visible columns in the current split."),
		]
		public int VisibleCols
		{
			get { return _dropDownList.VisibleCols; }
		}

		/// <summary>
		/// Returns the number of visible rows in the list.
		/// </summary>
		[
			Browsable(false),
			C1Description("Returns the number of visible rows in the list."),
		]
		public int VisibleRows
		{
			get { return _dropDownList.VisibleRows; }
		}

		/// <summary>
		/// Returns or sets the VBar object that controls the appearance of the vertical scrollbar.
		/// </summary>
		[
			C1Category("ScrollBars"),
			C1Description("Returns or sets the VBar object that controls the appearance of the vertical scrollbar."),
		]
		public C1.Win.C1List.Util.VBar VScrollBar
		{
			get { return _dropDownList.VScrollBar; }
		}

		#endregion
		#region Serializing for the VisualStyle 

        /// <summary>
        /// Resets the VisualStyle property.
        /// </summary>
        protected virtual void ResetVisualStyle() 
        {
            // A style inherited from the ambient parent is neither reset nor serialized here.
            if (_ambientVisualStyleMonitor.IsValueAmbient)
                return;

            VisualStyle = C1.Win.C1List.VisualStyle.Custom;
            _ambientVisualStyleMonitor.ResetValue();
        }

        /// <summary>
        /// Determines whether the VisualStyle property should be persisted in code.
        /// </summary>
        protected virtual bool ShouldSerializeVisualStyle() 
        {
            if (_ambientVisualStyleMonitor.IsValueAmbient)
                return false;
            return VisualStyle != C1.Win.C1List.VisualStyle.Custom; 
        }

		#endregion

        #region Logic of Runtime

        /// <summary>
        /// Gets or sets a value that determines the overall appearance of the control.
        /// </summary>
        [
            Browsable(true),
            Category("Appearance"),
            C1Description("Gets or sets a value that determines the overall appearance of the control.")
        ]
        public override VisualStyle VisualStyle
        {
            get
            {
                return base.VisualStyle;
            }
            set
            {
                if (value != base.VisualStyle)
                {
                    base.VisualStyle = value;
                }
                // The list is always updated, even when the base value did not change, so the two
                // stay in step.
                if (_dropDownList != null)
                    _dropDownList.VisualStyle = value;
            }
        }

		#region Serializing for the Images 

		/// <summary>
		/// Serializing.
		/// </summary>
		[
			Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
			C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(System.Drawing.Image))
		]
		public C1PropImagesCollection Images
		{
			get{ return _dropDownList.m_propImages; }
			set{}
		}

		#endregion

		#region DataSource

		/// <summary>
		/// Specifies the data source object used to bind the control to.
		/// </summary>
		[
			C1Category("Data"),
			AttributeProvider(typeof(IListSource)),
			RefreshProperties(RefreshProperties.Repaint),
			C1Description("Specifies the data source object used to bind the control to."),
			DefaultValue((string)null)
        ]
		public object DataSource
		{
			get
			{
				return _dropDownList.DataSource;
			}
			set
			{
				_dropDownList.DataSource = value;
				// The list height is recomputed for the new data at run time only.
				if (!DesignMode)
					_dropDownList.Height = DropDownHeight;

				SynzentaToer();
			}
		}

		/// <summary>
		/// Returns or sets the name of the data member used to populate the control.
		/// </summary>
		[
			C1Category("Data"),
			Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor)),
			DefaultValue(""),
			C1Description("Returns or sets the name of the data member used to populate the control.")
		]
		public string DataMember
		{
			get
			{
				return _dropDownList.DataMember;
			}
			set
			{
				_dropDownList.DataMember = value;
				SynzentaToer();
			}
		}
		#endregion

		#endregion
		#endregion end of Properties

		#region Events

		/// <summary>
		/// Occurs when the BindingContext property has changed.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged (e);
			if (_dropDownList != null)
				_dropDownList.DoBindingContextChanged();
		}

		/// <summary>
		/// Fires only if the ComboStyle property is set to 0-Dropdown Combo or 1-Simple Combo, and the user changes the text by typing into the text box portion of the C1Combo control.
		/// </summary>
		[
			C1Description("Fires only if the ComboStyle property is set to 0-Dropdown Combo or 1-Simple Combo, and the user changes the text by typing into the text box portion of the C1Combo control.")
		]
		public event ChangeEventHandler Change;
		protected virtual void OnChange(EventArgs e)
		{
			if (Change != null)
				Change(this, e);
		}

		/// <summary>
		/// Fires when the first visible column of a list or split is changed.
		/// </summary>
		[
			C1Description("Fires when the first visible column of a list or split is changed."),
		]
		public event SplitEventHandler LeftColChange;
		private void _OnLeftColChange(object sender, SplitEventArgs e)
		{
			OnLeftColChange(e);
		}
		protected virtual void OnLeftColChange(SplitEventArgs e)
		{
			if (LeftColChange != null)
				LeftColChange(this, e);
		}
		private void _OnClick(object sender, EventArgs e)
		{
			// The list closes only when the click landed on its items.
			if (_dropDownList._clickOnItems)
				this.DroppedDown = false;
		}
		private void _OnDoubleClick(object sender, EventArgs e)
		{
			// Double-click is passed on only for SimpleCombo, where the list stays visible.
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				OnDoubleClick(e);
		}
		/// <summary>
		/// Fires when the footer of the control is clicked.
		/// </summary>
		[
			C1Description("Fires when the footer of the control is clicked.")
		]
		public event ColEventHandler ColFootClick;

		private void _OnColFootClick(object sender, ColEventArgs e)
		{
			OnColFootClick(e);
		}
		protected virtual void OnColFootClick(ColEventArgs e)
		{
			if (ColFootClick != null)
				ColFootClick(this, e);
		}

		/// <summary>
		/// Fires when the headers of the control is clicked.
		/// </summary>
		[
			C1Description("Fires when the headers of the control is clicked.")
		]
		public event ColEventHandler ColHeadClick;
		private void _OnColHeadClick(object sender, ColEventArgs e)
		{
			OnColHeadClick(e);
		}
		protected virtual void OnColHeadClick(ColEventArgs e)
		{
			if (ColHeadClick != null)
				ColHeadClick(this, e);
		}

		/// <summary>
		/// Fires after a column is sorted by clicking the column header.
		/// </summary>
		[
			C1Description("Fires after a column is sorted by clicking the column header."),
		]
		public event FilterEventHandler AfterSort;

		private void _OnAfterSort(object sender, FilterEventArgs e)
		{
			OnAfterSort(e);
		}


		protected virtual void OnAfterSort(FilterEventArgs e)
		{
			if (AfterSort != null)
				AfterSort(this, e);
		}

		/// <summary>
		/// Fires when the user has finished moving the selected columns.
		/// </summary>
		[
			C1Description("Fires when the user has finished moving the selected columns."),
		]
		public event ColMoveEventHandler ColMove;
		private void _OnColMove(object sender, ColMoveEventArgs e)
		{
			OnColMove(e);
		}
		protected virtual void OnColMove(ColMoveEventArgs e)
		{
			if (ColMove != null)
				ColMove(this, e);
		}
		
		/// <summary>
		/// Fires after the user has finished resizing a column.
		/// </summary>
		[
		C1Description("Fires after the user has finished resizing a column."),
		]
		public event ColResizeEventHandler ColResize;
		private void _OnColResize(object sender, ColResizeEventArgs e)
		{
			OnColResize(e);
		}

		protected virtual void OnColResize(ColResizeEventArgs e)
		{
			if (ColResize != null)
				ColResize(this, e);
		}

		/// <summary>
		/// Raises the combo box style changed notifications.
		/// </summary>
		protected override void OnComboBoxStyleChanged(EventArgs e)
		{
			base.OnComboBoxStyleChanged (e);

            OnComboBoxStyleChange(EventArgs.Empty);
		}

		[
			Browsable( false ),
            Obsolete("Use ComboStyleChanged"),
			EditorBrowsable(EditorBrowsableState.Never),
		]
		public event EventHandler ComboStyleChange;

		/// <summary>
        /// Please use OnComboBoxStyleChanged(), this method will be removed in next release.
		/// </summary>
		[Obsolete("Please use OnComboBoxStyleChanged(), this method will be removed in next release.")]
		protected virtual void OnComboBoxStyleChange(EventArgs e)
		{
            if (ComboStyleChange != null)
				ComboStyleChange(this, e);
		}

		/// <summary>
		/// Occurs when a bound data source is changed or requeried due to some reasons and some data rows might be changed actually at the same time.
		/// </summary>
		[
			C1Description("Fires when a bound data source is changed or requeried."),
		]
		public event EventHandler DataSourceChanged;
		private void _OnDataSourceChanged(object sender, EventArgs e)
		{
			OnDataSourceChanged(e);
		}

		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (DataSourceChanged != null)
				DataSourceChanged(this, e);
		}
		private void _OnDisplayMemberChanged(object sender, EventArgs e)
		{
			OnDisplayMemberChanged(e);
		}

		protected virtual void OnDisplayMemberChanged(EventArgs e)
		{
			if (DisplayMemberChanged != null)
				DisplayMemberChanged(this, e);
		}

		/// <summary>
		/// Fires when a data access error occurs.
		/// </summary>
		[
			C1Description("Fires when a data access error occurs."),
		]
		public event ErrorEventHandler Error;
		private void _OnError(object sender, ErrorEventArgs e)
		{
			OnError(e);
		}
		protected virtual void OnError(ErrorEventArgs e)
		{
			if (Error != null)
				Error(this, e);
		}

		/// <summary>
		/// Occurs when the DisplayMember property changes.
		/// </summary>
		[
			C1Description("Occurs when the DisplayMember property changes."),
		]
		public event EventHandler DisplayMemberChanged;
		private void _OnFetchRowStyle(object sender, FetchRowStyleEventArgs e)
		{
			OnFetchRowStyle(e);
		}
		/// <summary>
		/// Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.
		/// </summary>
		[
			C1Description("Fires whenever the list is about to display a row of data and the FetchRowStyles property is True."),
		]
		public event FetchRowStyleEventHandler FetchRowStyle;
		protected virtual void OnFetchRowStyle(FetchRowStyleEventArgs e)
		{
			if (FetchRowStyle != null)
				FetchRowStyle(this, e);
		}

		/// <summary>
		/// Fires when the list is about to display cell data in a column whose FetchStyle property is set to True. 
		/// </summary>
		[
			C1Description("Fires when the list is about to display cell data in a column whose FetchStyle property is set to True."),
		]
		public event FetchSellaRexEventHandler FetchSellaRex;
		private void _OnFetchSellaRex(object sender, FetchSellaRexEventArgs e)
		{
			OnFetchSellaRex(e);
		}
		protected virtual void OnFetchSellaRex(FetchSellaRexEventArgs e)
		{
			if (FetchSellaRex != null)
				FetchSellaRex(this, e);
		}

		/// <summary>
		/// Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.
		/// </summary>
		[
			C1Description("Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar."),
		]
		public event FetchCellTipsEventHandler FetchCellTips;
		private void _OnFetchCellTips(object sender, FetchCellTipsEventArgs e)
		{
			OnFetchCellTips(e);
		}
		protected virtual void OnFetchCellTips(FetchCellTipsEventArgs e)
		{
			if (FetchCellTips != null)
				FetchCellTips(this, e);
		}

		/// <summary>
		/// Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.
		/// </summary>
		[
			C1Description("Fires whenever the list has focus and the scrollbar thumb is moved using the mouse."),
		]
		public event FetchScrollTipsEventHandler FetchScrollTips;
		private void _OnFetchScrollTips(object sender, FetchScrollTipsEventArgs e)
		{
			OnFetchScrollTips(e);
		}
		protected virtual void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			if (FetchScrollTips != null)
				FetchScrollTips(this, e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Remembered so the first mouse click after focus selects all text instead of only
			// placing the caret.
			_bFirstFocus = true;
			if (ComboStyle != ComboStyleEnum.DropdownList)
			{
				_editorCtrl.Focus();
				_editorCtrl.SelectAll();
				UpdateContentCtrl();
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			_bFirstFocus = false;
			// Leaving focus collapses the selection to the start, matching FillTextBox for an
			// unfocused combo.
			if (ComboStyle != ComboStyleEnum.DropdownList)
			{
				_editorCtrl.SelectionLength = 0;
				_editorCtrl.SelectionStart = 0;
				UpdateContentCtrl();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the first click after focus selects all; later clicks position the caret
			// normally.
			if (_bFirstFocus)
			{
				if (ComboStyle != ComboStyleEnum.DropdownList)
				{
					_editorCtrl.Focus();
					_editorCtrl.SelectAll();
				}
				_bFirstFocus = false;
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (allowMouseWheel)
			{
				base.OnMouseWheel(e);
				if (ComboStyle != ComboStyleEnum.SimpleCombo)
				{
					if (DroppedDown)
					{
						_dropDownList.ReflectMouseWheel(e);
					}
					else if (!ReadOnly)
					{
						KeyEventArgs e2;

						// On a closed, editable combo the wheel acts like arrow keys: wheel down
						// moves to the next row, wheel up to the previous one.
						if (e.Delta < 0)
						{
							e2 = new KeyEventArgs(Keys.Down);
						}
						else
						{
							e2 = new KeyEventArgs(Keys.Up);
						}
						_dropDownList.ReflectKeyDown(e2);
					}
				}
				else
				{
					_dropDownList.ReflectMouseWheel(e);
				}
			}
		}

		/// <summary>
		/// Fires when the list is about to display cell data in a column whose NumberFormat property is set.
		/// </summary>
		[
			C1Description("Fires when the list is about to display cell data in a column whose NumberFormat property is set."),
		]
		public event FormatTextEventHandler FormatText;
		private void _OnFormatText(object sender, FormatTextEventArgs e)
		{
			OnFormatText(e);
		}
		protected virtual void OnFormatText(FormatTextEventArgs e)
		{
			if (FormatText != null)
				FormatText(this, e);
		}
	
		/// <summary>
		/// Fires when the contents of the text box portion of a combo box and the current row in the list change simultaneously.
		/// </summary>
		[
			Browsable( false ),
			EditorBrowsable(EditorBrowsableState.Never),
			Obsolete("Use ItemChanged"),
		]
		public event EventHandler ItemChange;

		/// <summary>
		/// Fires when the contents of the text box portion of a combo box and the current row in the list change simultaneously.
		/// </summary>
		[
			C1Description("Fires when the contents of the text box portion of a combo box and the current row in the list portion change simultaneously."),
		]
		public event EventHandler ItemChanged;
		private void _ItemChanged(object sender, EventArgs e)
		{   // called when any one of: DisplayMember or MatchCol or the current record changes
			// in constructor and after datasource change & rebinding completed
			if (DesignMode)
			{
				return;
			}

			// Called for DisplayMember, MatchCol or current record changes, so the editor text is
			// rebuilt from the current row.
			_editorCtrl.Text = _GetDisplayText();

			OnItemChanged(e);
		}
		protected virtual void OnItemChanged(EventArgs e)
		{
			if (ItemChanged != null)
				ItemChanged(this, e);

		}

		/// <summary>
		/// Copies the display text of the selected item into the editor when filling is enabled,
		/// then updates the editor selection.
		/// </summary>
		private void FillTextBox()
		{
			// Callers turn filling off while they set SelectedIndex so the text the user typed is
			// kept.
			if (!_bFillText)
				return;
			
			string txtOldValue = _GetDisplayText();
			if (txtOldValue != _editorCtrl.Text)
			{
				_editorCtrl.Text = txtOldValue;
			}
			// An unfocused editable combo shows the caret at the start with no selection. A
			// focused combo, or any DropdownList combo, gets all the text selected.
			if (ComboStyle != ComboStyleEnum.DropdownList && !this.ContainsFocus)
			{
				_editorCtrl.SelectionLength = 0;
				_editorCtrl.SelectionStart = 0;
			}
			else
			{
				_editorCtrl.SelectAll();
			}
		}

		/// <summary>
		/// Fires when the user changes a row in the list.
		/// </summary>
        [
            C1Description("Fires when the user changes a row in the list."),
        ]
		public event EventHandler RowChange;
		private void _OnRowChange(object sender, EventArgs e)
		{   
			if (DesignMode)
			{
				return;
			}

			// A row change made with _bFillText false is a programmatic sync: no text refill and
			// no RowChange event.
			if (!_bFillText)
				return;

			FillTextBox();

			// SelectionChangeCommitted is raised only for a row changed by a click on the items,
			// or by keys while the list is closed. With the list open, keyboard moves are
			// committed on Return in OnKeyDown.
			if (_dropDownList._clickOnItems || (_dropDownList._keyDown && !DroppedDown))
				OnSelectionChangeCommitted(EventArgs.Empty);

			OnRowChange(e);
		}
		protected virtual void OnRowChange(EventArgs e)
		{
			if (RowChange != null)
				RowChange(this, e);

		}

		/// <summary>
		/// Fires when the user has finished resizing a list row.
		/// </summary>
		[
			Obsolete("This event is obselected."),
			C1Description("Fires when the user has finished resizing a list row."),
		]
		public event System.ComponentModel.CancelEventHandler RowResize;
		private void _OnRowResize(object sender, System.ComponentModel.CancelEventArgs e)
		{
			OnRowResize(e);
		}
		[Obsolete("This method is obselected.")]
		protected virtual void OnRowResize(System.ComponentModel.CancelEventArgs e)
		{
			if (RowResize != null)
				RowResize(this, e);
		}

		/// <summary>
		/// Fires when the scrollbar thumb is dragged, and when the thumb reaches the top or bottom of the scrollbar when it is dragged. Scroll can also be used to cancel the scroll behavior, which is useful if data is presented in a virtual list (that is, the contents of the list is not fully populated until after the scroll).
		/// </summary>
		[
			C1Description("Fires when the user scrolls the control horizontally or vertically using the scroll bars."),
		]
		public event System.ComponentModel.CancelEventHandler Scroll;
		private void _OnScroll(object sender, System.ComponentModel.CancelEventArgs e)
		{
			OnScroll(e);
		}
		protected virtual void OnScroll(System.ComponentModel.CancelEventArgs e)
		{
			if (Scroll != null)
				Scroll(this, e);
		}

		/// <summary>
		/// Fires when any cell is required to be redrawn and DrawMode is set to OwnerDrawFixed or OwnerDrawVariable. 
		/// </summary>
		[
			C1Description("Fires when any cell is required to be redrawn and DrawMode is set to OwnerDrawFixed or OwnerDrawVariable.")
		]
		public event OwnerDrawCellEventHandler DrawItem;
		private void _OnOwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			OnDrawItem(e);
		}
		protected virtual void OnDrawItem(OwnerDrawCellEventArgs e)
		{
			if (this.DrawItem != null)
				DrawItem(this, e);
		}
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// The drag flag is cleared before anything else, so a failed or refused drop does not
			// leave a drag pending.
			_draging = false;
			if (AllowDrop && _editorCtrl.Visible)
			{
				base.OnDragDrop(drgevent);
				System.Drawing.Point ptMouse = Control.MousePosition;
				ptMouse = _editorCtrl.PointToClient(ptMouse);
				try
				{
					// Any failure while reading or inserting, including data with no text, leaves
					// the editor text unchanged.
					string textToPaste = drgevent.Data.GetData(DataFormats.Text).ToString();
					if (textToPaste != null && textToPaste.Length > 0)
					{
						int ichPos = CharFromPos(ptMouse);
						if (ichPos >= 0)
						{
							string strTemp = _editorCtrl.Text;
							// The dropped text is inserted at the character under the mouse, and
							// the caret goes to the start of the insert.
							strTemp = strTemp.Insert(ichPos, textToPaste);
							_editorCtrl.Text = strTemp;
							_editorCtrl.SelectionLength = 0;
							_editorCtrl.SelectionStart= ichPos;
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Returns true when this method has set the drag effect itself (Automatic drag mode), so
		/// the base drag handlers are skipped.
		/// </summary>
		private bool HitTestDrop(DragEventArgs drgevent)
		{
			if (!AllowDrop || !_editorCtrl.Visible)
				return false;

			if (DragMode == DragModeEnum.Automatic)
			{
				if (drgevent.Data.GetDataPresent(DataFormats.Text))
				{
					System.Drawing.Point ptMouse = Control.MousePosition;
					ptMouse = _editorCtrl.PointToClient(ptMouse);

					// Dropping onto the selection that is being dragged is refused. Anywhere else
					// in the editor, text is accepted as a copy.
					if (_canDrag(ptMouse))
						drgevent.Effect = DragDropEffects.None;
					else
						drgevent.Effect = DragDropEffects.Copy;
				}
				else
				{
					drgevent.Effect = DragDropEffects.None;
				}

				return true;
			}

			return false;
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if (!AllowDrop || !_editorCtrl.Visible)
				return;

			if (!HitTestDrop(drgevent))
				base.OnDragEnter(drgevent);
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if (!AllowDrop || !_editorCtrl.Visible)
				return;

			if (!HitTestDrop(drgevent))
				base.OnDragOver(drgevent);
		}
		
		private void _OnSelChange(object sender, System.ComponentModel.CancelEventArgs e)
		{
			OnSelChange(e);
		}
		protected virtual void OnSelChange(System.ComponentModel.CancelEventArgs e)
		{
			if (SelChange != null)
				SelChange(this, e);
		}

		/// <summary>
		/// Fires when the selected item has changed and that change is displayed in the C1ComboBox. 
		/// </summary>
		[
			C1Description("Fires when the selected item has changed and that change is displayed in the C1ComboBox."),
		]
		public event EventHandler SelectionChangeCommitted;
		
		/// <summary>
		/// Fires when the user selects a different range of rows or columns.
		/// </summary>
		[
			C1Description("Fires when the user selects a different range of rows or columns."),
		]
		public event System.ComponentModel.CancelEventHandler SelChange;
		protected virtual void OnSelectionChangeCommitted(EventArgs e)
		{
			if (SelectionChangeCommitted != null)
				SelectionChangeCommitted(this, e);
		}
		private void ConfirmClose()
		{
			// A SimpleCombo's list is never closed here.
			if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
				DroppedDown = false;
		}

		/// <summary>
		/// Occurs when the SelectedValue property changes.
		/// </summary>
		[
			C1Description("Occurs when the SelectedValue property changes."),
		]
		public event EventHandler SelectedValueChanged;
		private void _OnSelectedValueChanged(object sender, EventArgs e)
		{
			OnSelectedValueChanged(e);
		}
		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			if (SelectedValueChanged != null)
				SelectedValueChanged(this, e);
		}

		private void _OnTextChanged(object sender, EventArgs e)
		{
			base.OnTextChanged(e);
			OnChange(e);

			// The hidden editor's text is painted by the combo, so its area must be redrawn.
			if (this.ComboStyle == ComboStyleEnum.DropdownList)
				Invalidate(_editorCtrl.Bounds);
		}

		/// <summary>
		/// Fires when the first displayed row of a control or split is changed.
		/// </summary>
		[
			C1Description("Fires when the first displayed row of a control or split is changed."),
		]
		public event SplitEventHandler TopIndexChange;
		private void _OnTopIndexChange(object sender, SplitEventArgs e)
		{
			OnTopIndexChange(e);
		}
		protected virtual void OnTopIndexChange(SplitEventArgs e)
		{
			if (TopIndexChange != null)
				TopIndexChange(this, e);
		}

		/// <summary>
		/// Fires when the control needs to display the value of a cell in an unbound column. 
		/// </summary>
		[
			C1Description("Fires when the control needs to display the value of a cell in an unbound column."),
		]
		public event UnboundColumnFetchEventHandler UnboundColumnFetch;
		private void _OnUnboundColumnFetch(object sender, UnboundColumnFetchEventArgs e)
		{
			OnUnboundColumnFetch(e);
		}
		protected virtual void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
		{
			if (UnboundColumnFetch != null)
				UnboundColumnFetch(this, e);
		}

		/// <summary>
		/// Occurs when the ValueMember property changes.
		/// </summary>
		[
			C1Description("Occurs when the ValueMember property changes."),
		]
		public event EventHandler ValueMemberChanged;
		private void _OnValueMemberChanged(object sender, EventArgs e)
		{
			OnValueMemberChanged(e);
		}

		private void _OnReset(object sender, EventArgs e)
		{
			FillTextBox();
		}

		/// <summary>
		/// Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.  
		/// </summary>
		[
			C1Description("Fires when the user enters a value in the text portion of a combo box that is not found in the list portion."),
		]
		public event NotInListEventHandler NotInList;
		protected void OnNotInList(NotInListEventArgs e)
		{
			if (NotInList != null)
				NotInList(this, e);
		}

		/// <summary>
		/// Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.
		/// </summary>
		[
			C1Description("Fires when the user enters a value in the text portion of a combo box that is not found in the list portion."),
		]
		public event MismatchEventHandler Mismatch;
		protected void OnMismatch(MismatchEventArgs e)
		{
			if (Mismatch != null)
				Mismatch(this, e);
		}

		protected virtual void OnValueMemberChanged(EventArgs e)
		{
			if (ValueMemberChanged != null)
				ValueMemberChanged(this, e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// KeyDown handlers run before any of this, and also for a read-only combo, which skips
			// the navigation below.
			base.OnKeyDown(e);
			if (ReadOnly)
				return;

			Keys kc = e.KeyCode;
			switch (kc)
			{
				// Page keys move the list only while it is open.
				case Keys.Prior:
				case Keys.Next:
					if (DroppedDown)
					{
						_dropDownList.ReflectKeyDown(e);
						e.Handled = true;
					}
					break;
				case Keys.Up:
				case Keys.Down:
					// Alt+Up or Alt+Down toggles the list. Without Alt the key moves the list
					// selection, even while the list is closed.
					if (e.Alt)
					{   //open drop down
						Capture = true;
						DroppedDown = !DroppedDown; // this is a toggle function
					}
					else
					{

						_dropDownList.ReflectKeyDown(e);
						e.Handled = true;
					}
					break;
				case Keys.Return:
					{
						// Return with the list open commits the highlighted row and closes the
						// list.
						if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
						{
							OnSelectionChangeCommitted(EventArgs.Empty);
							DroppedDown = false;
						}
						else
						{
							// Return with an empty editor does nothing.
							if (_editorCtrl.Text == "")
								break;

							int idx = -1;
							idx = FindExactItem(_editorCtrl.Text);

							// No exact match: NotInList handlers may add the item and set Retry,
							// and the search is then repeated once.
							if (idx == -1)
							{
								NotInListEventArgs nile = new NotInListEventArgs(_editorCtrl.Text, false);
								OnNotInList(nile);
								if (nile.Retry)
									idx = FindExactItem(_editorCtrl.Text);
							}

							if (idx >= 0)
								SelectedIndex = idx;
						}
						break;
					}
				case Keys.Right:
				case Keys.F4:
					{
						// F4 toggles the list only without Alt or Ctrl. Right goes through this
						// case but changes nothing here.
						if (e.KeyCode == Keys.F4 && !e.Alt && !e.Control)
						{
							Capture = true;
							DroppedDown = !DroppedDown;
							Cursor = Cursor;
						}
						break;
					}
			
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (ReadOnly)
				return;

			// Escape (0x1b) and Enter are not treated as input and do not open the list.
			if (e.KeyChar == 0x1b)
				return;

			if (e.KeyChar == '\r')   //0x000d
				return;

			// With AutoDropDown, the first character typed opens the list.
			if (AutoDropDown)
			{
				if (!DroppedDown)
				{
					DroppedDown = true;
					Capture = true;
					Cursor = (Cursor)null;
				}
			}

			// A DropdownList combo has no visible editor, so characters go to the list for
			// incremental search.
			if (ComboStyle == ComboStyleEnum.DropdownList)
			{
				_dropDownList.ReflectKeyPress(e);
			}
		}

		/// <summary>
		/// Find index with the entered text in the display member column, partially equal.
		/// </summary>
		private int FindItem(string target)
		{
			return _dropDownList.Search(target, MatchColEnum.DisplayMember, MatchCompareEnum.PartiallyEqual, false, true);
		}

		/// <summary>
		/// Find index with the entered text in the display member column, exactly equal.
		/// </summary>
		private int FindExactItem(string target)
		{
			return _dropDownList.Search(target, MatchColEnum.DisplayMember, MatchCompareEnum.Equal, false, true);
		}

		/// <summary>
		/// Back space string.
		/// </summary>
		/// <returns>new value</returns>
		private string GetBackSpaceString()
		{
			string onOldText = _editorCtrl.Text;
			string onNewText = onOldText;
			int pos = _editorCtrl.SelectionStart;
			int sellen = _editorCtrl.SelectionLength;

			// Backspace removes the selection if there is one, else the character before the
			// caret. At position 0 the text is unchanged, so the caller sees no edit.
			if (sellen > 0)    // text selected
				onNewText = onOldText.Remove(pos, sellen);
			else
			{
				if (pos > 0)
					onNewText = onOldText.Remove(pos - 1, 1);
			}

			return onNewText;
		}

		/// <summary>
		/// Delete or cut some of text, including do like Back space.
		/// </summary>
		/// <param name="keyData">keys</param>
		/// <returns>new value</returns>
		private string GetDeleteString(Keys keyData)
		{
			string onOldText = _editorCtrl.Text;
			string onNewText = onOldText;
			int pos = _editorCtrl.SelectionStart;
			int sellen = _editorCtrl.SelectionLength;
			// Empty text has nothing to delete.
			if (onOldText == string.Empty)
				return string.Empty;

			switch ((int)keyData)
			{
				case (int)(Keys.Delete):
					{
						// Delete at the end of the text changes nothing. Otherwise it removes the
						// selection, or the one character after the caret.
						if (pos < onOldText.Length)
							onNewText = onOldText.Remove(pos, sellen > 0 ? sellen : 1);
					}
					break;
				case (int)(Keys.Delete | Keys.Control):
					{
						// Ctrl+Delete with no selection drops everything from the caret on.
						// Example: "Apple" with the caret at 2 gives "Ap".
						if (sellen > 0)
							onNewText = onOldText.Remove(pos, sellen);
						else
							onNewText = onOldText.Substring(0, pos);
					}
					break;
				case (int)(Keys.Shift | Keys.Delete):
					{
						// Shift+Delete edits like backspace.
						onNewText = GetBackSpaceString();
					}
					break;
			}

			return onNewText;
		}

		/// <summary>
		/// To get the changed string while paste or cut.
		/// </summary>
		/// <param name="clipText"></param>
		/// <param name="clear"></param>
		/// <returns>changed string</returns>
		private string GetNextString(string clipText, bool clear)
		{
			string onOldText = _editorCtrl.Text;
			string onNewText = onOldText;
			int pos = _editorCtrl.SelectionStart;
			int sellen = _editorCtrl.SelectionLength;

			// Clear or cut only removes the selection. With nothing selected the text is
			// unchanged.
			if (clear)
			{
				if (sellen > 0)
				{
					onNewText = onOldText.Remove(pos, sellen);
				}
			}
			else
			{
				// Cut selection first
				if (sellen > 0)
				{
					onNewText = onOldText.Remove(pos, sellen);
				}
				// Paste replaces the selection. Example: "Apple" with "pl" selected (start 2) and
				// "xx" pasted gives "Apxxe".
				onNewText = onNewText.Insert(pos, clipText);
			}

			return onNewText;
		}

		/// <summary>
		/// To get the changed string while entering.
		/// </summary>
		/// <param name="charCode"></param>
		/// <returns>changed string</returns>
		private string GetNextString(char charCode)
		{
			bool bBackSpace = false;
			if (charCode == 0x8)
				bBackSpace = true;

			if (bBackSpace)
			{
				return GetBackSpaceString();
			}

			string onOldText = _editorCtrl.Text;
			string onNewText = onOldText;
			int pos = _editorCtrl.SelectionStart;
			int sellen = _editorCtrl.SelectionLength;

				// Cut selection first
				if (sellen > 0)
				{
					onNewText = onOldText.Remove(pos, sellen);
				}

				// Example: "Aple" with the caret at 1 and 'p' typed gives "Apple".
				onNewText = onNewText.Insert(pos, charCode.ToString());

			return onNewText;
		}

		/// <summary>
		/// Filters key messages which invoke the PrefilterMessage method using the PreProcessKey and PreProcessMessage rules.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool PrefilterMsg(ref Message m)
		{
			// The base filter gets the first chance. If it consumes the message, nothing below
			// runs.
			bool rv = base.PrefilterMsg(ref m);
			if (rv)
				return true;

			int x, y;
			System.Drawing.Point   pt;
			IDataObject iData = null;

			switch (m.Msg)
			{
				case Win32.WM_CHAR:
				case Win32.WM_IME_CHAR:
				case Win32.WM_SYSCHAR: // Alt + key is pressed.
                    char chrCode = (char)(int)m.WParam;
                    return PreProcessChar(chrCode);
				case Win32.WM_KEYDOWN:
				case Win32.WM_SYSKEYDOWN: 

					// The virtual key is combined with the modifiers held right now, so
					// Ctrl+Delete and Shift+Delete reach the matching cases in GetDeleteString.
					Keys keyData = ((Keys)(int)m.WParam) | Control.ModifierKeys;
					
					return PreProcessKey(keyData);

				case Win32.WM_PASTE :	//Ctrl+V
					// Paste is validated only when the clipboard holds text. Otherwise the message
					// falls through to default handling.
					iData = Clipboard.GetDataObject();
					if (iData != null && iData.GetDataPresent(DataFormats.Text))
					{
						string txtClip = (string)iData.GetData(DataFormats.Text);
						return PreProcessClipboardOps(txtClip, false);
					} 
					break;

				case Win32.WM_CLEAR :
					iData = Clipboard.GetDataObject();
					// Clear and cut are handled the same way: the selection is removed and the
					// remaining text is validated.
					return PreProcessClipboardOps(string.Empty, true);
				case 0x0300 :	// WM_CUT, Ctrl+X
					iData = Clipboard.GetDataObject();
				    return PreProcessClipboardOps(string.Empty, true);
				case Win32.WM_RBUTTONDOWN:
				case Win32.WM_RBUTTONUP:
				case 0x0207:	// WM_MBUTTONDOWN
				case 0x0208:	// WM_MBUTTONUP
				    // Right and middle button messages go straight to WndProc when a context menu
				    // is set. They are consumed at run time, but in design mode false is returned
				    // so the message continues as usual.
				    if (ContextMenu != null)
					{
                        WndProc(ref m);
                        
                        if (DesignMode)
                            return false;
                        else
                            return true;
					}
					break;
				case Win32.WM_LBUTTONDOWN:
					// An arrow cursor on the editor means the pointer is over draggable selected
					// text (set under WM_MOUSEMOVE). The button-down is swallowed so the editor
					// keeps the selection, and a drag can start.
					if (_editorCtrl.Visible && _editorCtrl.Cursor == Cursors.Arrow)
					{
						_draging = true;
						return true;
					}
					break;
				case Win32.WM_MOUSEMOVE:
					if (_editorCtrl.Visible)
					{
						x = C1.Util.Win.Win32.LOWORD(m.LParam);
						y = C1.Util.Win.Win32.HIWORD(m.LParam);
						pt = new System.Drawing.Point(x, y);
						// With no button held, the cursor only reflects whether a drag could start
						// at this point.
						if (Control.MouseButtons == MouseButtons.None)
						{							
							if (_canDrag(pt))
								_editorCtrl.Cursor = Cursors.Arrow;
							else
								_editorCtrl.Cursor = Cursors.IBeam;
						}
						else if (_draging && _editorCtrl.SelectionLength > 0)
						{
							// The button is held after a swallowed button-down and text is
							// selected, so a copy/move drag of the selection starts.
							_editorCtrl.DoDragDrop((object)_editorCtrl.SelectedText, DragDropEffects.Copy | DragDropEffects.Move);
						}
					}
					break;
                case Win32.WM_LBUTTONUP:
                    // The matching button-down never reached the editor, so the caret is placed
                    // here at the released character, and the selection is dropped as a normal
                    // click would do.
                    if (_editorCtrl.Cursor == Cursors.Arrow)
                    {
                        x = C1.Util.Win.Win32.LOWORD(m.LParam);
                        y = C1.Util.Win.Win32.HIWORD(m.LParam);
                        pt = new System.Drawing.Point(x, y);
                        
                        try
                        {
                            int ichPos = CharFromPos(pt);
                            if (ichPos >= 0)
                            {
                                _editorCtrl.SelectionStart = ichPos;
                            }
                        }
                        catch {}

                        _editorCtrl.SelectionLength = 0;
                    }
                    _draging = false;
                    break;
				case Win32.WM_MOUSEWHEEL:
					// When the wheel is allowed, the message is consumed here and the wheel is
					// handled by OnMouseWheel instead.
					if (allowMouseWheel)
						return true;
					break;
            }

			return false;
		}
		
		// while return true means goto PreProcessMessage() operation.
		private bool PreProcessChar(char charCode)
		{
			if (ReadOnly)
				return false;

			// Control characters other than backspace (0x8) are not text edits and are left to
			// normal processing.
			if (charCode < ((char)0x20) && charCode != 0x8)
				return false;

			bool bBackSpace = false;
			if (charCode == 0x8)
				bBackSpace = true;

			int idx;
			string onNewText;

			// With AutoCompletion and LimitToList, a backspace whose result is not an exact item
			// is swallowed. Otherwise the text would become a non-item the list does not allow.
			if (bBackSpace && AutoCompletion && LimitToList 
				&& (_editorCtrl.Text.Length >= 1))
			{
				onNewText = GetBackSpaceString();
				idx = FindExactItem(onNewText);
				if (idx == -1)
				{
					// With SuperBack the selection grows one character to the left instead.
					// Example: "Apple" with "ple" selected (start 2, length 3) becomes start 1,
					// length 4, highlighting "pple".
					if (SuperBack && _editorCtrl.SelectionStart > 0)
					{
						_editorCtrl.SelectionStart -= 1;
						_editorCtrl.SelectionLength += 1;
					}
					return true;
				}
			}
			
			// Backspace and typed characters both go through GetNextString. Only a real change in
			// the text is validated.
			onNewText = GetNextString(charCode);
				
			if (onNewText != _editorCtrl.Text)
			{    
				bool bReturn = TryNewText(onNewText, bBackSpace);
				return bReturn;
			}
			
			return false;
		}

		private bool PreProcessKey(Keys keyData)
		{
			if (ReadOnly)
				return false;

			// Plain, Ctrl and Shift Delete are turned into the text they would produce and
			// validated like typing, with erase set to true.
			if ((keyData & Keys.KeyCode) == Keys.Delete)
			{
				string onNewText = GetDeleteString(keyData);

				if (onNewText != _editorCtrl.Text)
				{    
					bool rv = TryNewText(onNewText, true);
					// When the delete is consumed here, KeyDown is raised explicitly so KeyDown
					// handlers still see the key.
					if (rv)
						OnKeyDown(new KeyEventArgs(keyData));
					return rv;
				}
			}

			return false;
		}

		private bool PreProcessClipboardOps(string txtClip, bool clear)
		{
			if (ReadOnly)
				return false;
			string onNewText = GetNextString(txtClip, clear);
				
			if (onNewText != _editorCtrl.Text)
			{    
				bool bReturn = TryNewText(onNewText, false);
				return bReturn;
			}
			
			return false;
		}

		private bool TryNewText(string text)
		{
			return TryNewText(text, false);
		}
		
		/// <summary>
		/// Decides whether a proposed editor text may stand and keeps the selected row in step with
		/// it. Returning true means the editor must not apply the keystroke itself: either the
		/// change is rejected, or this method has already written the text. Returning false lets
		/// the edit through. "erase" is true for deletions, which may shorten the text without
		/// being treated as a mismatch.
		/// </summary>
		private bool TryNewText(string text, bool erase)
		{
			// A null text clears the selection and lets the editor proceed.
			if (text == null)
			{
				SelectedIndex = -1;
				return false;
			}

			// In Normal data mode with no data source there is nothing to match against, so any
			// text is accepted as typed.
			if (DataMode == DataModeEnum.Normal && DataSource == null)
				return false;

			int idx = -1;
			bool bLimitToList = this.LimitToList;
			bool bAutoCompletion = this.AutoCompletion;
			bool hasFound = false;
			
			// An exact match is tried first and a prefix match only after it. With an empty text
			// the prefix search is skipped, and hasFound becomes true even though idx stays -1.
			// That is harmless, because hasFound is only read in the in-list branch, where it
			// means "exact match".
			idx = FindExactItem(text);
		
			if (idx == -1 && text.Length > 0)
			{
				idx = FindItem(text);
			}
			else
			{
				hasFound = true;
			}
	
			if (idx == -1)
			{
				// Not currently in list.
				if (bLimitToList)
				{
					// LimitToList with no match at all. Mismatch handlers may set Reposition to
					// snap back to a valid row instead of keeping the old text.
					MismatchEventArgs e2 = new MismatchEventArgs(text, false);
					OnMismatch(e2);
					if (e2.Reposition)
					{
						// Repositioning goes to the first row, or to -1 when the list is empty. If
						// the index is already there, the editor text is restored from that row
						// directly.
						int newPos = this.ListCount > 0 ? 0 : -1;
						if (SelectedIndex != newPos)
							SelectedIndex = newPos;
						else
							_editorCtrl.Text = _GetDisplayText();
					}
					else
					{
						// Deleting the last character under LimitToList clears the selection and
						// returns false, so the deletion goes through. Example: erasing "A" to ""
						// leaves an empty editor and SelectedIndex -1.
						if (erase && text.Length == 0)
						{
							SelectedIndex = -1;
							_editorCtrl.Text = _GetDisplayText();
							return false;
						}
					}

					// Cancel the change
					return true;
				}
				else
				{  
					//Not limit to list
					_bFillText = false;
					// Free text is allowed. The selection is cleared while _bFillText is false, so
					// _OnRowChange neither overwrites the typed text nor raises RowChange or
					// SelectionChangeCommitted.
					SelectedIndex = -1;
					_bFillText = true;
				}
			}
			else
			{   // In List

				// A prefix-only match under LimitToList without AutoCompletion is rejected. The
				// editor would hold text that equals no item, and nothing would complete it.
				if (!hasFound  && bLimitToList && !bAutoCompletion)
				{
					MismatchEventArgs e2 = new MismatchEventArgs(text, false);
					OnMismatch(e2);

					// Cancel the change
					return true;
				}

				// AutoCompletion splits into two paths. A deletion must not re-complete the text,
				// or backspacing would immediately refill what was removed.
				if (bAutoCompletion)
				{
					if (erase)
					{
						// A deletion that lands exactly on a different item selects it silently
						// and lets the deletion through.
						if (SelectedIndex != idx)
						{
							if (hasFound)
							{
								_bFillText = false;
								SelectedIndex = idx;
								_bFillText = true;
								return false;
							}

						}
	
						// A deletion that leaves only a prefix match is rejected under
						// LimitToList. Without LimitToList it falls through to return false, and
						// the current selection is kept.
						if (bLimitToList)
						{
							MismatchEventArgs e2 = new MismatchEventArgs(text, false);
							OnMismatch(e2);

							// Cancel the change
							return true;
						}
					}
					else
					{
						// Typing or pasting while auto-completing. Selecting the row fills the
						// editor with the full item text, and the untyped tail is then selected so
						// the next keystroke replaces it. Example: typing "ap" that matches
						// "Apple" gives text "Apple" and Select(2, 3), highlighting "ple". When
						// the text is no longer than what was typed, the caret goes to the end.
						if (SelectedIndex != idx)
							SelectedIndex = idx;
						else
							_editorCtrl.Text = _GetDisplayText();

						// Not backspace
						// typed a character or pasting
						// text is longer than old one
						if (_editorCtrl.Text.Length > text.Length)
							_editorCtrl.Select(text.Length, _editorCtrl.Text.Length - text.Length);
						else
							_editorCtrl.Select(_editorCtrl.Text.Length, 0);

						// True because the editor text was already written here; letting the
						// keystroke through would add the character a second time.
						return true;
					}
				}
				else
				{
					//Not auto completion
					_bFillText = false;
					// Without AutoCompletion the matched row is selected but the typed text is
					// kept. _bFillText suppresses the refill, which would otherwise replace a
					// prefix such as "ap" with "Apple".
					SelectedIndex = idx;
					_bFillText = true;
				}
				
			}

			return false;
		}
		/// <summary>
		/// Set the DrawMode under non-DrawColumns.
		/// </summary>
		private void SetColDrawMode()
		{
			if (_dropDownList != null)
			{
				// Only columns that exist at this moment are updated. Columns added later keep
				// their own OwnerDraw value until DrawMode changes or EndInit runs.
				foreach (C1.Win.C1List.Split split in _dropDownList.Splits)
				{
					foreach (C1DisplayColumn dc in split.DisplayColumns)
					{
						dc.OwnerDraw = (_drawMode == DrawMode.Normal ? false : true);
					}
				}
			}
		}

		/// <summary>
		/// Controls the logic where to set the Focus.
		/// </summary>
		public new void Select()
		{
			base.Select();
			// A DropdownList combo keeps focus on itself, because its editor is hidden.
			if (ComboStyle != C1.Win.C1List.ComboStyleEnum.DropdownList)
			{
				if (_editorCtrl != null)
				{
					_editorCtrl.Select();
				}
			}
		}
		#endregion end of Events

		#region Methods

		/// <summary>
		/// Controls the font and color of cells within a list, column, or split according to value.
		/// </summary>
		[
			C1Description("Controls the font and color of cells within a list, column, or split according to value."),
		]
		public void AddSellaRex(C1.Win.C1List.SellaRexFlag conditional, C1.Win.C1List.Style style)
		{
			_dropDownList.AddSellaRex(conditional, style);
		}
		/// <summary>
		/// Add a new item to the end in the AddItem mode.
		/// </summary>
		[
			C1Description("Add a new item to the end in the AddItem mode.")
		]
		public void AddItem(string newItem)
		{
			_dropDownList.AddItem(newItem);
		}
		/// <summary>
		/// Sets the column titles in the AddItem mode.
		/// </summary>
		[
			C1Description("Sets the column titles in the AddItem mode.")
		]
		public void AddItemTitles(string titles)
		{
			_dropDownList.AddItemTitles(titles);
		}
		/// <summary>
		/// Temporary suspension of data binding notifications from the datasource. Normally, should use the  method SuspendBinding/ResumeBinding now.
		/// </summary>
		[
			Obsolete("Please use SuspendBinding(), this method will be removed in next release."),
			Browsable( false ),
		]
		public void AddItemBegin()
		{
			_dropDownList.SuspendBinding();
		}
		/// <summary>
		/// Add a new item to the end in the AddItem mode.
		/// </summary>
		[
			Browsable( false ),
			Obsolete("Please use AddItem(), this method will be removed in next release."),
		]
		public void AddItemF(string newItem)
		{
			AddItem(newItem);
		}
		/// <summary>
		/// Resumes data binding notification from the datasource. Normally, should use the  method SuspendBinding/ResumeBinding now.
		/// </summary>
		[
			Browsable( false ),
			Obsolete("Please use ResumeBinding(), this method will be removed in next release."),
		]
		public void AddItemEnd()
		{
			_dropDownList.ResumeBinding();
		}

		/// <summary>
		/// Temporary suspension of data binding notifications from the datasource.
		/// </summary>
		[
			C1Description("Temporary suspension of data binding notifications from the datasource."),
		]
		public void SuspendBinding()
		{
			_dropDownList.SuspendBinding();
		}
		/// <summary>
		/// Resumes data binding notification from the datasource.
		/// </summary>
		[
			C1Description("Resumes data binding notification from the datasource."),
		]
		public void ResumeBinding()
		{
			_dropDownList.ResumeBinding();
		}
		
		/// <summary>
		/// Controls the font and color of cells within a list, column, or split according to their contents.
		/// </summary>
		[
			C1Description("Controls the font and color of cells within a list, column, or split according to their contents."),
		]
		public void AddRegexSellaRex(C1.Win.C1List.SellaRexFlag conditional, C1.Win.C1List.Style style, string regex)
		{
			_dropDownList.AddRegexSellaRex(conditional, style, regex);
		}

		/// <summary>
		/// Clear all regex condition.
		/// </summary>
		public void ClearRegexSellaRex(SellaRexFlag condition)
		{
			_dropDownList.ClearRegexSellaRex(condition);
		}

		/// <summary>
		/// Clear specified regex condition.
		/// </summary>
		public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
		{
			_dropDownList.ClearRegexSellaRex(condition, regex);
		}

		/// <summary>
		/// Returns an image of the drop down list control.
		/// </summary>
		[
			C1Description("Returns an image of the drop down list control."),
		]
		public void CaptureImage()
		{
			_dropDownList.CaptureImage();
		}
		/// <summary>
		/// Returns the cell position for a set of coordinates.
		/// </summary>
		[
			C1Description("Returns the cell position for a set of coordinates."),
		]
		public bool CellContaining (int x, int y, out int rowAt, out int colAt)
		{
			return _dropDownList.CellContaining(x, y, out rowAt, out colAt);
		}

		/// <summary>
		/// Returns the column index containing the specified coordinate.
		/// </summary>
		[
			C1Description("Returns the column index containing the specified coordinate."),
		]
		public int ColContaining(int x)
		{
			return _dropDownList.ColContaining(x);
		}
	
		/// <summary>
		/// Clear all conditions.
		/// </summary>
		[
			C1Description("Removes a cell condition established with a previous call to the AddSellaRex method."),
		]
		public void ClearSellaRex(C1.Win.C1List.SellaRexFlag conditional)
		{
			_dropDownList.ClearSellaRex(conditional);
		}

		/// <summary>
		/// Restores the default list layout.
		/// </summary>
		[
			C1Description("Restores the default list layout."),
		]
		public void ClearFields()
		{
			_dropDownList.ClearFields();
		}

		/// <summary>
		/// Clear all of the items in the AddItem mode.
		/// </summary>
		[
			C1Description("Clear all of the items in the AddItem mode.")
		]
		public void ClearItems()
		{
			_dropDownList.ClearItems();
		}

		/// <summary>
		/// Deselects all selected columns in the current split.
		/// </summary>
		[
			C1Description("Deselects all selected columns in the current split.")
		]
		public void ClearSelCols()
		{
			_dropDownList.ClearSelCols();
		}

		/// <summary>
		/// Clears all selected rows.
		/// </summary>
		[
			C1Description("Clears all selected rows.")
		]
		public void ClearSelected()
		{
			// Both the single selection and the multi-selection are cleared.
			_dropDownList.SelectedIndex = -1;
			_dropDownList.SelectedIndices.Clear();
		}

		/// <summary>
		/// Closes the dropdown list of the combo.
		/// </summary>
		[         
			C1Description("Closes the dropdown list of the combo.")
		]
		public void CloseCombo()
		{
			DroppedDown = false;
		}

		/// <summary>
		/// Finds the first row index such that the cell text starts with string <i>s</i> in the column specified by the DisplayMember property.
		/// </summary>
		[
			C1Description("Finds the first row index such that the cell text starts with string s in the column specified by the DisplayMember property."),
		]
		public int FindString(string s)
		{
			return _dropDownList.FindString(s);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that the cell text starts with string <i>s</i> in the column specified by the DisplayMember property.
		/// </summary>
		[
			C1Description("Finds the first row index after startIndex such that the cell text starts with string s in the column specified by the DisplayMember property."),
		]
		public int FindString(string s, int startIndex)
		{
			return _dropDownList.FindString(s, startIndex);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that the cell text starts with string <i>s</i> in the given column.
		/// </summary>
		[
			C1Description("Finds the first row index after startIndex such that the cell text starts with string s in the given column."),
		]
		public int FindString(string s, int startIndex, int col)
		{
			return _dropDownList.FindString(s, startIndex, col);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that the cell text starts with string <i>s</i> in the given column.
		/// </summary>
		[
			C1Description("Finds the first row index after startIndex such that the cell text starts with string s in the given column."),
		]
		public int FindString(string s, int startIndex, string field)
		{
			return _dropDownList.FindString(s, startIndex, field);
		}

		/// <summary>
		/// Finds the first row index such that the cell text is exactly same with string <i>s</i> in the column specified by the DisplayMember property.
		/// </summary>
		[
			C1Description("Finds the first row index such that the cell text is exactly same with string s in the column specified by the DisplayMember property."),
		]
		public int FindStringExact(string s)
		{
			return _dropDownList.FindStringExact(s);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that the cell text is exactly same with string <i>s</i> in the given column.
		/// </summary>
		[
			C1Description("Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column."),
		]
		public int FindStringExact(string s, int startIndex, int col)
		{
			return _dropDownList.FindStringExact(s, startIndex, col);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that the cell text is exactly same with string <i>s</i> in the given column.
		/// </summary>
		[
			C1Description("Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column."),
		]
		public int FindStringExact(string s, int startIndex, string field)
		{
			return _dropDownList.FindStringExact(s, startIndex, field);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that the cell text is exactly same with string <i>s</i> in the column specified by the DisplayMember property.
		/// </summary>
		[
			C1Description("Finds the first row index after startIndex such that the cell text is exactly same with string s in the column specified by the DisplayMember property."),
		]
		public int FindStringExact(string s, int startIndex)
		{
			return _dropDownList.FindStringExact(s, startIndex);
		}

		/// <summary>
		/// Get the cell text for C1Combo.
		/// </summary>
		[
			C1Description("Get the cell text for C1Combo."),
		]
		public string GetItemText(int rowIndex, int colIndex)
		{
			return _dropDownList.GetItemText(rowIndex, colIndex);
		}

		/// <summary>
		/// Gets the cell text for any cell.
		/// </summary>
		[
			C1Description("Gets the cell text for any cell."),
		]
		public string GetItemText(int rowIndex, string colName)
		{
			return _dropDownList.GetItemText(rowIndex, colName);
		}

		/// <summary>
		/// Holds the current column/field layout.
		/// </summary>
		[
			C1Description("Holds the current column/field layout."),
		]
		public void HoldFields()
		{
			_dropDownList.HoldFields();
		}

		/// <summary>
		/// Not used anymore.
		/// </summary>
		[
			Obsolete("Will be removed in next release."),
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public void HideDefaultContextMenu()
		{
		}

		/// <summary>
		/// Not used anymore.
		/// </summary>
		[
			Obsolete("Will be removed in next release."),
			EditorBrowsable(EditorBrowsableState.Never)
		]
		public void ShowDefaultContextMenu()
		{
		}

		/// <summary>
		/// Inserts a horizontal split at the specified index.
		/// </summary>
		[
			C1Description("Inserts a horizontal split at the specified index."),
		]
		public void InsertHorizontalSplit(int idx)
		{
			_dropDownList.InsertHorizontalSplit(idx);
		}

		/// <summary>
		/// Inserts a new item at the index position in the AddItem mode.
		/// </summary>
		[
			C1Description("Inserts a new item at the index position in the AddItem mode.")
		]
		public void InsertItem(string newItem, int index)
		{
			_dropDownList.InsertItem(newItem, index);
		}

		/// <summary>
		/// Inserts a vertical split at the specified index.
		/// </summary>
		[
			C1Description("Inserts a vertical split at the specified index."),
		]
		public void InsertVerticalSplit(int idx)
		{
			_dropDownList.InsertVerticalSplit(idx);
		}

		/// <summary>
		/// Drops down the list of the combo.
		/// </summary>
		[          
			C1Description("Drops down the list of the combo.")
		]
		public void OpenCombo()
		{
			// A disabled combo never opens.
			if (!Enabled)
				return;
			
			// Capture is taken before opening, as in the keyboard toggles.
			this.Capture = true;
			DroppedDown = true;
		}

		/// <summary>
		/// Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.
		/// </summary>
		[
			C1Description("Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair."),
		]
		public PointAtEnum PointAt(int x, int y)
		{
			return _dropDownList.PointAt(x, y);
		}

		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		[
			C1Description("Re-establishes the connection with the bound data source."),
		]
		public void Rebind()
		{
			_dropDownList.Rebind();
			DropDownControl.Height = DropDownHeight;
		}

		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		[
			C1Description("Re-establishes the connection with the bound data source."),
		]
		public void Rebind(bool holdFields)
		{
			_dropDownList.Rebind(holdFields);
			DropDownControl.Height = DropDownHeight;
		}

		/// <summary>
		/// Removes a horizontal split at the specified index.
		/// </summary>
		[
			C1Description("Removes a horizontal split at the specified index."),
		]
		public void RemoveHorizontalSplit(int idx)
		{
			_dropDownList.RemoveHorizontalSplit(idx);
		}

		/// <summary>
		/// Removes the item at the given position in the AddItem mode.
		/// </summary>
		[
			C1Description("Removes the item at the given position in the AddItem mode."),
		]
		public void RemoveItem(int index)
		{
			if (_dropDownList.DataMode != DataModeEnum.AddItem)
			{
				return;
			}
			// The selection is read before removal so that removing the selected item refreshes
			// the editor text. Outside AddItem mode nothing happens.
			int selIdx = SelectedIndex;
			_dropDownList.RemoveItem(index);
			if (selIdx >= 0)
			{
				if (selIdx == index)
				{
					FillTextBox();
				}
			}
		}
		/// <summary>
		/// Removes a vertical split at the specified index.
		/// </summary>
		[
			C1Description("Removes a vertical split at the specified index."),
		]
		public void RemoveVerticalSplit(int idx)
		{
			_dropDownList.RemoveVerticalSplit(idx);
		}

		/// <summary>
		/// Returns the zero-based index of the display row containing the specified coordinate.
		/// </summary>
		[
			C1Description("Returns the zero-based index of the display row containing the specified coordinate."),
		]
		public int RowContaining(int y)
		{
			return _dropDownList.RowContaining(y);
		}

		/// <summary>
		/// Returns the Y coordinate of the top of a visible row.
		/// </summary>
		[
			C1Description("Returns the Y coordinate of the top of a visible row."),
		]
		public int RowTop(int y)
		{
			return _dropDownList.RowTop(y);
		}

		/// <summary>
		/// Scrolls the list data area by the specified number of rows and columns.
		/// </summary>
		[
			C1Description("Scrolls the list data area by the specified number of rows and columns."),
		]
		public void ScrollCtl(int cols, int rows)
		{
			_dropDownList.ScrollCtl(cols, rows);
		}

		/// <summary>
		/// Selects specified text in a combo box's text box.
		/// </summary>
		[
			C1Description("Selects specified text in a combo box's text box."),
		]
		public void Select(int start, int length)
		{
			_editorCtrl.Focus();
			_editorCtrl.Select(start, length);
		}
		
		/// <summary>
		/// Determines whether the combo sets its index to the current position of the datasource when it is firstly filled with data.
		/// </summary>
		[      
			DefaultValue(false),
			C1Description("Determines whether the combo sets its index to the current position of the datasource when it is firstly filled with data."),
		]
		public bool AutoSelect
		{
			get
			{
				return _dropDownList._autoSelect;
			}
			set
			{
				_dropDownList._autoSelect = value;
				// Turning the flag on also applies it right away.
				if (value)
					_dropDownList.AutoSelect();
			}
		}

		/// <summary>
		/// Selects all of the text in a combo box's text box.
		/// </summary>
		[
			C1Description("Selects all of the text in a combo box's text box."),
		]
		public void SelectAll()
		{
			_editorCtrl.Focus();
			_editorCtrl.SelectAll();
		}

		/// <summary>
		/// Updates the cell data for the AddItem mode.
		/// </summary>
		[
			C1Description("Updates the cell data for the AddItem mode.")
		]
		public void SetAddItemData(int row, int col, string data)
		{
			_dropDownList.SetAddItemData(row, col, data);
		}

		/// <summary>
		/// Sorts a specific column for the control.
		/// </summary>
		[
			C1Description("Sorts a specific column for the control."),
		]
		public void Sort(int col, SortDirEnum dir)
		{
			_dropDownList.Sort(col, dir);
		}

		/// <summary>
		/// Sorts a specific column for the control.
		/// </summary>
		[
			C1Description("Sorts a specific column for the control."),
		]
		public void Sort(string colName, SortDirEnum dir)
		{
			_dropDownList.Sort(colName, dir);
		}

        /// <summary>
        /// Returns the Index value of the split containing the specified coordinate pair.
        /// </summary>
        [
            C1Description("Returns the Index value of the split containing the specified coordinate pair."),
        ]
        public int SplitContaining(int x, int y)
        {
            return _dropDownList.SplitContaining(x, y);
        }

		#region public internal

		/// <summary>
		/// Returns dropdown list width.
		/// </summary>
		internal override int GetDropDownWidth()
		{
			// A non-negative DropDownWidth uses the base width; a negative one sizes the list to
			// its view width. Both are capped at the largest window width the system allows.
			if (DropDownWidth >= 0)
				return System.Math.Min(base.GetDropDownWidth(), SystemInformation.MaxWindowTrackSize.Width);
			else if (_dropDownList != null)
				return System.Math.Min(_dropDownList.GetViewWidth(), SystemInformation.MaxWindowTrackSize.Width);

			return 0;
		}
		#endregion
		#endregion	// end of public methods

		#region Protected or Private Members

		#region Init/Connect/Dispose
		private void _InitDropDownProps()
		{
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
			_dropDownList.CaptionHeight = _dropDownList.CaptionStyle.Font.Height + 4;
			_dropDownList.DeadAreaBackColor = System.Drawing.Color.Empty;
			_dropDownList.MatchCompare = MatchCompareEnum.PartiallyEqual;
			_dropDownList.MatchEntry = MatchEntryEnum.Standard;
			_dropDownList.ItemHeight = _dropDownList.Style.Font.Height + 2;
			_dropDownList.ScrollTips = false;
			_dropDownList.Size = new System.Drawing.Size(120, 160);
		}

		private void _ConnectDropDownEvents()
		{
			_dropDownList.Click += new EventHandler (_OnClick);
			_dropDownList.DoubleClick += new EventHandler (_OnDoubleClick);
			_dropDownList.ColFootClick += new ColEventHandler (_OnColFootClick);
			_dropDownList.ColHeadClick += new ColEventHandler (_OnColHeadClick);
			_dropDownList.ColMove += new ColMoveEventHandler (_OnColMove);
			_dropDownList.ColResize += new ColResizeEventHandler (_OnColResize);
			_dropDownList.AfterSort += new FilterEventHandler (_OnAfterSort);
			_dropDownList.DataSourceChanged += new EventHandler(_OnDataSourceChanged);
			_dropDownList.DisplayMemberChanged += new EventHandler(_OnDisplayMemberChanged);
			_dropDownList.Error += new ErrorEventHandler(_OnError);
			_dropDownList.FetchSellaRex += new FetchSellaRexEventHandler(_OnFetchSellaRex);
			_dropDownList.FetchCellTips += new FetchCellTipsEventHandler(_OnFetchCellTips);
			_dropDownList.FetchRowStyle += new FetchRowStyleEventHandler(_OnFetchRowStyle);
			_dropDownList.FetchScrollTips += new FetchScrollTipsEventHandler(_OnFetchScrollTips);
			_dropDownList.FormatText += new FormatTextEventHandler(_OnFormatText);
			_dropDownList.ItemChanged += new EventHandler(_ItemChanged);
			_dropDownList.LeftColChange += new SplitEventHandler(_OnLeftColChange);
			_dropDownList.RowChange += new EventHandler(_OnRowChange);
			_dropDownList.RowResize += new CancelEventHandler(_OnRowResize);
			_dropDownList.OnScroll += new System.ComponentModel.CancelEventHandler(_OnScroll);
			_dropDownList.OwnerDrawCell += new OwnerDrawCellEventHandler(_OnOwnerDrawCell);
			_dropDownList.SelChange += new CancelEventHandler(_OnSelChange);
			_dropDownList.SelectedValueChanged += new EventHandler (_OnSelectedValueChanged);
			_dropDownList.TopIndexChange += new SplitEventHandler(_OnTopIndexChange);
			_dropDownList.UnboundColumnFetch += new UnboundColumnFetchEventHandler(_OnUnboundColumnFetch);
			_dropDownList.ValueMemberChanged += new EventHandler(_OnValueMemberChanged);
			
			_dropDownList._reset += new EventHandler(_OnReset);
		}
		private void _BreakDropDownEvents()
		{
			_dropDownList.Click -= new EventHandler (_OnClick);
			_dropDownList.DoubleClick -= new EventHandler (_OnDoubleClick);
			_dropDownList.ColFootClick -= new ColEventHandler (_OnColFootClick);
			_dropDownList.ColHeadClick -= new ColEventHandler (_OnColHeadClick);
			_dropDownList.ColMove -= new ColMoveEventHandler (_OnColMove);
			_dropDownList.ColResize -= new ColResizeEventHandler (_OnColResize);
			_dropDownList.AfterSort -= new FilterEventHandler (_OnAfterSort);
			_dropDownList.DataSourceChanged -= new EventHandler(_OnDataSourceChanged);
			_dropDownList.DisplayMemberChanged -= new EventHandler(_OnDisplayMemberChanged);
			_dropDownList.Error -= new ErrorEventHandler(_OnError);
			_dropDownList.FetchSellaRex -= new FetchSellaRexEventHandler(_OnFetchSellaRex);
			_dropDownList.FetchCellTips -= new FetchCellTipsEventHandler(_OnFetchCellTips);
			_dropDownList.FetchRowStyle -= new FetchRowStyleEventHandler(_OnFetchRowStyle);
			_dropDownList.FetchScrollTips -= new FetchScrollTipsEventHandler(_OnFetchScrollTips);
			_dropDownList.FormatText -= new FormatTextEventHandler(_OnFormatText);
			_dropDownList.ItemChanged -= new EventHandler(_ItemChanged);
			_dropDownList.LeftColChange -= new SplitEventHandler(_OnLeftColChange);
			_dropDownList.RowChange -= new EventHandler(_OnRowChange);
			_dropDownList.RowResize -= new CancelEventHandler(_OnRowResize);
			_dropDownList.OnScroll -= new System.ComponentModel.CancelEventHandler(_OnScroll);
			_dropDownList.OwnerDrawCell -= new OwnerDrawCellEventHandler(_OnOwnerDrawCell);
			_dropDownList.SelChange -= new CancelEventHandler(_OnSelChange);
			_dropDownList.SelectedValueChanged -= new EventHandler (_OnSelectedValueChanged);
			_dropDownList.TopIndexChange -= new SplitEventHandler(_OnTopIndexChange);
			_dropDownList.UnboundColumnFetch -= new UnboundColumnFetchEventHandler(_OnUnboundColumnFetch);
			_dropDownList.ValueMemberChanged -= new EventHandler(_OnValueMemberChanged);

			_dropDownList._reset -= new EventHandler(_OnReset);
		}
		private void _ConnectEditorEvents()
		{
			_editorCtrl.TextChanged += new EventHandler(_OnTextChanged);
		}
		private void _BreakEditorEvents()
		{
			_editorCtrl.TextChanged -= new EventHandler(_OnTextChanged);
		}
		#endregion

		#region Painting
		internal override void AjustContentStyle(Control control)
		{
			EditorCtrl editor = control as EditorCtrl;

			if (editor == null)
				return;

			// The editor is visible in every style except DropdownList.
			editor.Visible = ComboStyle != ComboStyleEnum.DropdownList;
			editor.Name = Name;
		}

		internal override void AjustDropDownStyle(Control control)
		{
			DropDownList dp = control as DropDownList;

			if (dp == null)
				return;

			// A SimpleCombo's always-visible list gets a 3D border; a dropped list gets a single
			// line.
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				dp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			else
				dp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		}

		internal override void OnPaintContent(Graphics graphics, Rectangle rect, bool focused)
		{
			// Painted only for a DropdownList combo, whose editor is hidden, and only into a
			// non-empty rectangle.
			if (ComboStyle == ComboStyleEnum.DropdownList && _editorCtrl != null
				&& !_editorCtrl.Visible && rect.Width > 0 && rect.Height > 0)
			{   // Combo Style = 2 - Dropdown List 
				// Focused text is drawn in caption colors as a highlight. A disabled combo uses
				// GrayText unless KeepForeColor is set.
				Color textBkColor = Enabled ? (focused ? System.Drawing.SystemColors.ActiveCaption : EditorBackColor) : EditorBackColor;
				Color textForeColor = Enabled ? (focused ? System.Drawing.SystemColors.ActiveCaptionText : EditorForeColor) : (KeepForeColor ? EditorForeColor : System.Drawing.SystemColors.GrayText);
				bool bDrawn = false;

				AlignHorzEnum horzAlign = AlignHorzEnum.General;
				StringAlignment textAlign = StringAlignment.Near;
				switch (this.TextAlign)
				{
					case System.Windows.Forms.HorizontalAlignment.Left:
						textAlign = StringAlignment.Near;
						horzAlign = AlignHorzEnum.Near;
						break;
					case System.Windows.Forms.HorizontalAlignment.Center:
						textAlign = StringAlignment.Center;
						horzAlign = AlignHorzEnum.Center;
						break;
					case System.Windows.Forms.HorizontalAlignment.Right:
						textAlign = StringAlignment.Far;
						horzAlign = AlignHorzEnum.Far;
						break;
				}

				// Owner drawing gets the first chance only when DrawMode is not Normal and a
				// current row exists. A handler that sets Handled suppresses the default painting.
				if (DrawMode != DrawMode.Normal && Row >= 0)
				{
					Style st = new Style();
					st.BackColor = textBkColor;
					st.ForeColor = textForeColor;
					st.Font = _editorCtrl.Font;
					st.HorizontalAlignment = horzAlign;

					OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(graphics, rect, 
						this.Split, this.Row, this.Col, 
						_editorCtrl.Text, st);
					e.DrawCellFlags = C1.Win.C1List.Styles.DrawCellFlags.All;
					_OnOwnerDrawCell(this, e);

					bDrawn = e.Handled;
				}
				
				if (!bDrawn)
				{
					// Single line, vertically centred, and right-to-left when the control is.
					StringFormat strFormat = new StringFormat(StringFormatFlags.NoWrap | (RightToLeft == RightToLeft.Yes ? StringFormatFlags.DirectionRightToLeft : 0));

					strFormat.Alignment = textAlign;
					strFormat.LineAlignment = StringAlignment.Center;
				
					Brush textBkBrush = new SolidBrush(textBkColor);
					try
					{
						graphics.FillRectangle(textBkBrush, rect);
					} 
					finally
					{
						if(textBkBrush != null) textBkBrush.Dispose();
					}

					Brush textForeBrush = new SolidBrush(textForeColor);
					try
					{
						graphics.DrawString(_editorCtrl.Text, _editorCtrl.Font, textForeBrush, (RectangleF)rect, strFormat);
					} 
					finally
					{
						if(textForeBrush != null) textForeBrush.Dispose();
					}
				}
			}
		}
		internal override void UpdateContentCtrl()
		{
			if (_editorCtrl == null)
				return;

			Color WindowColor = SystemColors.Window;
			Color bkColor = System.Drawing.Color.Empty;

			// Only the default Window background is replaced: by Control when read-only or
			// disabled, or by the Office2007 renderer's color. A custom background color is always
			// kept.
			if (_editorBkColor == WindowColor && (_editorCtrl.ReadOnly || !Enabled))
			{
				bkColor = SystemColors.Control;
			}
			else if (IsOffice2007Style && _editorBkColor == WindowColor)
			{
				// Hover or focus on either the combo or its editor counts as active for the
				// Office2007 text-box color.
				bool bActive = IsHover() || Focused || _editorCtrl.Focused;
				bkColor = Renderer.GetTextBoxBackColor(bActive ? Win.VisualStyles.TxtState.Focused : Win.VisualStyles.TxtState.Normal);
			}
			else
			{
				bkColor = _editorBkColor;
			}

			if (_editorCtrl.BackColor != bkColor)
				_editorCtrl.BackColor = bkColor;

			Invalidate();
		}
		#endregion

		internal override bool _InternalFocus(IntPtr handle)
		{
			// While the list reports a click in progress, focus is reported as handled without
			// calling the base.
			if (_dropDownList._clicking)
				return true;
			return base._InternalFocus (handle);
		}

		internal string GetDataFieldName(string colname)
		{
			// Only the last dotted segment names the field. Example: "Orders.Name" gives "Name".
			string[] parts = colname.Split( '.' );
			if (parts.GetLength(0) > 0)
				return parts[( parts.GetLength(0) - 1 )];
			else
				return colname;
		}

		private string _GetDisplayText(int index)
		{
			// A negative index means no selection, so the display text is empty.
			if (index < 0)
				return "";
			try
			{
				string col = GetDataFieldName(this.DisplayMember);
				// Without a DisplayMember the first column is shown. Any failure yields an empty
				// string.
				if (col != null && col.Length > 0)
					return _dropDownList.GetTranslateDisplayText(index, col);
				else
					return _dropDownList.GetTranslateDisplayText(index, 0);
			}
			catch
			{
				return "";
			}
		}

		private string _GetDisplayText()
		{  			
			return _GetDisplayText(this.SelectedIndex);
		}

		private int CharFromPos(System.Drawing.Point pt)
		{
			// 0xD7 = EM_CHARFROMPOS
			return (int)(IntPtr)C1.Util.Win32.SendMessage(_editorCtrl.Handle, 0xD7, IntPtr.Zero, 
				C1.Util.Win32.IntPtrFromPoint(pt));
		}

		internal bool _canDrag(System.Drawing.Point ptMouse)
		{
			int selStart = _editorCtrl.SelectionStart;
			int selLength = _editorCtrl.SelectionLength;

			// Dragging needs AllowDrag and a non-empty selection. A failed position lookup counts
			// as "not draggable".
			if (_allowDrag && selLength > 0)
			{
				try
				{
					int ichPos = CharFromPos(ptMouse);
					// EM_CHARFROMPOS puts the character index in the low word of its result, so
					// the high word is masked off.
					ichPos = C1.Util.Win32.LOWORD(ichPos);
					// The range is inclusive at both ends. With a selection at start 2 and length
					// 3, positions 2 through 5 count as inside it.
					if (ichPos >= selStart && ichPos <= selStart + selLength)
					{
						return true;
					}
				}
				catch
				{
					return false;
				}
			}

			return false;
		}

		internal void setControlDirty()
		{
			if (DesignMode)
			{
				// Tells the designer the component changed, so the change is persisted. Errors
				// from the change service are ignored.
				System.ComponentModel.Design.IComponentChangeService svcChg = (System.ComponentModel.Design.IComponentChangeService)	
						this.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
				if (svcChg != null)
				{
					try
					{
						svcChg.OnComponentChanging(this, null);
						svcChg.OnComponentChanged(this, null, null, null);
					}
					catch
					{
					}
				}
			}
		}

		protected override void PerformCloseUp()
		{
			if (_dropDownList != null)
			{
				// Row multi-selection is cleared on close. The close is skipped while a cell tip
				// is showing.
				_dropDownList.SelectedIndices.Clear();
				if (_dropDownList.m_cellToolTip != null && _dropDownList.m_cellToolTip.Visible)
					return;
			}

			base.PerformCloseUp();
		}


		#region INormeRelControl (Adapting)
        /// <summary>
        /// Initializes the NormeRel when it is instantiated. 
        /// </summary>
        /// <param name="value">Object to be edited.</param>
        /// <param name="atts">IDictionary wrapper which contains specified attributes.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NormeRelInitialize(object value, System.Collections.IDictionary atts)
		{
			// A supplied attribute wins; without one, the parent's value is used, or the current
			// value when there is no parent.
			Font = (Font)GetAttribute(atts, "Font", Parent != null ? Parent.Font : Font);
			BackColor = (Color)GetAttribute(atts, "BackColor", Parent != null ? Parent.BackColor : BackColor);
			ForeColor = (Color)GetAttribute(atts, "ForeColor", Parent != null ? Parent.ForeColor : ForeColor);
			// The text is assigned last, after font and colors, and goes through the Text setter
			// so the matching row is selected.
			Text = value is string ? value as string : (value == null ? string.Empty : value.ToString());
		}

		private static object GetAttribute(IDictionary atts, string name, object defaultValue)
		{ 
			if (!atts.Contains(name)) 
				return defaultValue;
			return atts[name];
		}
		
        /// <summary>
        /// Gets the desired edit style of the NormeRel control when the user clicks the control. 
        /// </summary>
        /// <returns>UITypeEditorEditStyle.DropDown</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Drawing.Design.UITypeEditorEditStyle NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}

        /// <summary>
        /// Gets a value of the NormeRel control. 
        /// </summary>
        /// <returns>
        /// A value associated with the editor.
        /// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object NormeRelGetValue()
		{
			return Text;
		}

        /// <summary>
        /// Indicates whether the specified value is valid.
        /// </summary>
        /// <returns>
        /// Returns <b>true</b> if the specified value is valid; otherwise, returns <b>false</b>.
        /// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool NormeRelValueIsValid()
		{
			// A value is valid when a row is selected, or when free text is allowed.
			return SelectedIndex > -1 || !LimitToList;
		}
		#endregion

		#endregion	// end of internal methods
	}
}
