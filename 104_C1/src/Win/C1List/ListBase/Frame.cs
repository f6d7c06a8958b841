using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Data;
using C1.Win.C1List.Localization;
using C1.Win.C1List.Styles;
using C1.Win.C1List.Util;

namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// The list's base control: the frame of splits and views under C1ListBase. It holds the data
	/// binding, the columns, the named styles, the selections and the events that C1ListBase raises,
	/// and hands the window's input and painting to its views (ViewList). It stood in no part of the
	/// list; it is written from its callers (C1ListBase, C1List, DropDownList, View, ViewList, Split,
	/// the columns and styles), after the grid's Frame of the same role.
	/// </summary>
	[ToolboxItem(false)]
	public abstract partial class Frame : Control, ISupportInitialize
	{
		#region fields
		// data binding
		internal object m_data;
		internal BindingMemberInfo m_displayBindingMember = new BindingMemberInfo("");
		internal C1CurrencyManager m_currencyManager;
		internal IBindingList m_bindingList;
		internal IC1DataSource m_C1DataSource;
		internal bool m_isBoundMode = true;
		internal bool m_ignoreNotifications;
		internal bool m_holdFields;
		internal int m_rowUnboundPosition = -1;
		internal ArrayList m_propertyDesc = new ArrayList();
		internal C1DataColumnCollection m_gridColumns;
		internal ModifiedCellData m_curCellModified;
		private readonly Hashtable _dirtyCols = new Hashtable();

		// splits and views
		internal SplitCollection m_splits;
		internal ViewList m_views;
		internal Rectangle m_dataRect;
		internal Rectangle m_oldDataRect;
		internal Rectangle m_serializedRect;
		internal ResizeType m_resizeType = ResizeType.None;
		internal bool m_allowHorzSplit;
		internal bool m_allowVertSplit;
		internal bool m_tabAcrossSplits;
		internal _DestinationProps m_destProps = new _DestinationProps();

		// styles
		internal StyleContext _styleContext;
		internal GridStyleCollection m_namedStyles;
		internal Style m_styleNormal;
		internal Style m_styleHeading;
		internal Style m_styleFooter;
		internal Style m_styleInactive;
		internal Style m_styleSelected;
		internal Style m_styleHighLightRow;
		internal Style m_styleEvenRow;
		internal Style m_styleOddRow;
		internal Style m_styleCaption;
		internal Style m_styleRecordSelector;
		internal Style m_styleGroup;
		internal bool m_isNotSetNormalStyle;
		internal C1PropImagesCollection m_propImages = new C1PropImagesCollection();
		internal FlatModeEnum m_flatMode = FlatModeEnum.System;
		internal C1XpTheme _theme;
		internal GridLines m_rowDivider = new GridLines();
		internal Color m_deadAreaBackColor = SystemColors.ControlDark;
		private GridRenderer _renderer;

		// layout
		internal LayoutEnum m_layout = LayoutEnum.None;
		internal bool m_loadingLayout;
		internal bool m_savingLayout;
		internal bool _shouldAttach = true;
		internal bool m_serializing;
		internal bool m_initComplete;
		internal bool m_bDesigner;
		internal int _rowHeight;
		internal int m_CaptionHeight;
		internal string _caption = string.Empty;
		internal bool _bShowColHeaders = true;
		internal bool m_columnFooters;
		internal int m_defColWidth;
		internal int m_recSelWidth = 17;
		internal bool m_IntegralHeight;
		internal bool m_emptyRows;

		// behaviour
		internal SelectionModeEnum m_selectionMode = SelectionModeEnum.One;
		internal SelectedRowCollection m_selRows;
		internal SelectedColumnCollection m_selCols;
		internal bool m_selRange;
		internal RangeSelectionHandler m_rangeSelectionHandler;
		internal bool m_allowSort = true;
		internal bool m_allowUpdate;
		internal bool m_allowAddnew;
		internal bool m_wrapCellPointer;
		internal bool m_hotTracking;
		internal bool m_scrollTips;
		internal bool m_scrollTrack = true;
		internal bool _autoSelect = true;
		internal bool m_ignoreClick;
		internal bool m_inError;
		internal bool m_isFromComboRunTime;
		internal bool m_isFromComboDesignTime;
		internal DirectionAfterEnterEnum m_enterDirection = DirectionAfterEnterEnum.MoveNone;
		internal ExposeCellModeEnum m_exposeCellMode = ExposeCellModeEnum.ScrollOnSelect;
		private bool _showHeaderCheckBox;

		// cell tips
		internal CellTip m_cellToolTip;
		internal Timer m_cellTipTimer;
		internal CellTipEnum m_cellTipType = CellTipEnum.NoCellTips;
		internal int m_cellTipWidth;
		internal int m_cellTipsDelay = 500;

		// images of the row selectors and buttons, and the cursors
		internal Hashtable m_resources = new Hashtable();
		internal Hashtable m_userResources = new Hashtable();
		private readonly Stack _cursorStack = new Stack();
		private bool _ignoreCursorChange;
		private int _initCount;
		#endregion

		#region constructor
		/// <summary>
		/// Creates the frame: its named styles, columns, selections, the first split and its views.
		/// </summary>
		protected Frame()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
				ControlStyles.Selectable | ControlStyles.DoubleBuffer, true);

			LoadResources();
			m_gridColumns = new C1DataColumnCollection(this);
			m_selRows = new SelectedRowCollection(this);
			m_selCols = new SelectedColumnCollection(this);
			m_rangeSelectionHandler = new RangeSelectionHandler(this);
			m_splits = new SplitCollection(this);

			_styleContext = new StyleContext();
			m_namedStyles = new GridStyleCollection(this);
			InitializeStyles();
			_rowHeight = m_styleNormal.Font.Height + 2;
			m_CaptionHeight = m_styleCaption.Font.Height + 4;
			m_defColWidth = 0;

			m_cellToolTip = new CellTip();
			m_cellTipTimer = new Timer();
			m_cellTipTimer.Interval = m_cellTipsDelay;
			m_cellTipTimer.Tick += OnCellTipTimer;

			View view = CreateView();
			m_views = new ViewList(view, this);
			OnCreated();
		}

		/// <summary>Releases the frame's timer and tips.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_cellTipTimer != null)
					m_cellTipTimer.Dispose();
				if (m_cellToolTip != null)
					m_cellToolTip.Dispose();
				if (_theme != null)
					_theme.Close();
				BindToCurrencyManager(null);
			}
			base.Dispose(disposing);
		}
		#endregion

		#region ISupportInitialize
		/// <summary>Signals the object that initialization is starting.</summary>
		public virtual void BeginInit()
		{
			_initCount++;
			m_initComplete = false;
		}

		/// <summary>Signals the object that initialization is complete.</summary>
		public virtual void EndInit()
		{
			if (_initCount > 0)
				_initCount--;
			if (_initCount == 0)
			{
				m_initComplete = true;
				if (m_data != null && m_currencyManager == null)
					SetDataSource(m_data, m_displayBindingMember, true);
				_computeViewSize();
			}
		}

		internal bool Initializing
		{
			get { return _initCount > 0; }
		}
		#endregion

		#region styles
		/// <summary>
		/// Creates the named styles (Normal and the ones that inherit from it) in the frame's style
		/// context and lists them in the named styles collection.
		/// </summary>
		protected virtual void InitializeStyles()
		{
			m_styleNormal = NewNamedStyle("Normal", null);
			m_styleHeading = NewNamedStyle("Heading", m_styleNormal);
			m_styleFooter = NewNamedStyle("Footer", m_styleNormal);
			m_styleSelected = NewNamedStyle("Selected", m_styleNormal);
			m_styleCaption = NewNamedStyle("Caption", m_styleHeading);
			m_styleHighLightRow = NewNamedStyle("HighlightRow", m_styleNormal);
			m_styleEvenRow = NewNamedStyle("EvenRow", m_styleNormal);
			m_styleOddRow = NewNamedStyle("OddRow", m_styleNormal);
			m_styleRecordSelector = NewNamedStyle("RecordSelector", m_styleHeading);
			m_styleInactive = NewNamedStyle("Inactive", m_styleHeading);
			m_styleGroup = NewNamedStyle("Group", m_styleHeading);

			m_styleHeading.BackColor = SystemColors.Control;
			m_styleHeading.ForeColor = SystemColors.ControlText;
			m_styleFooter.BackColor = SystemColors.Control;
			m_styleFooter.ForeColor = SystemColors.ControlText;
			m_styleSelected.BackColor = SystemColors.Highlight;
			m_styleSelected.ForeColor = SystemColors.HighlightText;
			m_styleHighLightRow.BackColor = SystemColors.Highlight;
			m_styleHighLightRow.ForeColor = SystemColors.HighlightText;
			m_styleEvenRow.BackColor = SystemColors.ControlLight;
			m_styleCaption.HorizontalAlignment = AlignHorzEnum.Center;
			m_styleInactive.ForeColor = SystemColors.InactiveCaptionText;
			m_styleInactive.BackColor = SystemColors.InactiveCaption;
		}

		private Style NewNamedStyle(string name, Style parent)
		{
			BaseStyle bs = parent == null ? _styleContext.AddStyle(name) : _styleContext.AddStyle(name, parent.BaseStyle);
			Style style = new Style(bs, this);
			m_namedStyles.Add(style);
			return style;
		}

		/// <summary>
		/// Holds the active visual style renderer; null draws the Custom style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[Browsable(false)]
		public GridRenderer Renderer
		{
			get { return _renderer; }
			set
			{
				_renderer = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the overall appearance of the control.
		/// </summary>
		[C1Description("Frame.VisualStyle", "Gets or sets a value that determines the overall appearance of the control.")]
		[DefaultValue(VisualStyle.Custom)]
		public VisualStyle VisualStyle
		{
			get
			{
				if (_renderer is GridRendererSystem)
					return VisualStyle.System;
				if (_renderer is GridRendererOffice2007Blue)
					return VisualStyle.Office2007Blue;
				if (_renderer is GridRendererOffice2007Silver)
					return VisualStyle.Office2007Silver;
				if (_renderer is GridRendererOffice2007Black)
					return VisualStyle.Office2007Black;
				if (_renderer is GridRendererOffice2010Blue)
					return VisualStyle.Office2010Blue;
				if (_renderer is GridRendererOffice2010Silver)
					return VisualStyle.Office2010Silver;
				if (_renderer is GridRendererOffice2010Black)
					return VisualStyle.Office2010Black;
				return VisualStyle.Custom;
			}
			set
			{
				if (value == VisualStyle)
					return;
				switch (value)
				{
					case VisualStyle.System: _renderer = new GridRendererSystem(); break;
					case VisualStyle.Office2007Blue: _renderer = new GridRendererOffice2007Blue(); break;
					case VisualStyle.Office2007Silver: _renderer = new GridRendererOffice2007Silver(); break;
					case VisualStyle.Office2007Black: _renderer = new GridRendererOffice2007Black(); break;
					case VisualStyle.Office2010Blue: _renderer = new GridRendererOffice2010Blue(); break;
					case VisualStyle.Office2010Silver: _renderer = new GridRendererOffice2010Silver(); break;
					case VisualStyle.Office2010Black: _renderer = new GridRendererOffice2010Black(); break;
					default: _renderer = null; break;
				}
				OnVisualStyleChanged(EventArgs.Empty);
				Invalidate();
			}
		}

		/// <summary>Occurs when the visual style has changed.</summary>
		[C1Description("Frame.VisualStyleChanged", "Occurs when visual style property has been changed.")]
		public event EventHandler VisualStyleChanged;

		/// <summary>Raises the VisualStyleChanged event.</summary>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			if (VisualStyleChanged != null)
				VisualStyleChanged(this, e);
		}

		/// <summary>
		/// The central method for rendering a cell through the renderer: with none nothing is drawn and
		/// None tells the caller to draw the cell itself.
		/// </summary>
		internal DrawCellFlags RenderCell(Graphics g, Rectangle r, int split, int row, int col, string text, Style style, GridRenderer.CellType ct)
		{
			if (Renderer == null)
				return DrawCellFlags.None;
			OwnerDrawCellEventArgs args = new OwnerDrawCellEventArgs(g, r, split, row, col, text, style, null);
			Renderer.OnDrawCell(this, args, ct);
			return args.DrawCellFlags;
		}

		internal GridLines getRowDivider()
		{
			return m_rowDivider;
		}
		#endregion

		#region public properties shared by the list and the combo's drop-down
		/// <summary>Gets or sets the caption of the list.</summary>
		[DefaultValue("")]
		[C1Category("Appearance")]
		[C1Description("Frame.Caption", "Returns or sets the caption for the list.")]
		public string Caption
		{
			get { return _caption; }
			set
			{
				if (value == null)
					value = string.Empty;
				if (_caption != value)
				{
					_caption = value;
					_computeViewSize();
					Invalidate();
				}
			}
		}

		/// <summary>Gets or sets the height of the caption area.</summary>
		[C1Category("Appearance")]
		[C1Description("Frame.CaptionHeight", "Returns or sets the height of the list caption area.")]
		public int CaptionHeight
		{
			get { return m_CaptionHeight; }
			set
			{
				int height = value < 0 ? m_styleCaption.Font.Height + 4 : value;
				if (m_CaptionHeight != height)
				{
					m_CaptionHeight = height;
					_computeViewSize();
					Invalidate();
				}
			}
		}

		/// <summary>Tells whether CaptionHeight differs from the caption font's height.</summary>
		protected virtual bool ShouldSerializeCaptionHeight()
		{
			return m_CaptionHeight != m_styleCaption.Font.Height + 4;
		}

		/// <summary>Sets CaptionHeight back to the caption font's height.</summary>
		protected virtual void ResetCaptionHeight()
		{
			CaptionHeight = -1;
		}

		/// <summary>Gets or sets whether the list scrolls while the scroll box is dragged.</summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("Frame.ScrollTrack", "Determines whether the list constantly displays information as it scrolls.")]
		public bool ScrollTrack
		{
			get { return m_scrollTrack; }
			set { m_scrollTrack = value; }
		}

		/// <summary>Gets or sets whether clicking a column header sorts the list.</summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("Frame.AllowSort", "Returns or sets whether or not column sort is allowed.")]
		public bool AllowSort
		{
			get { return m_allowSort; }
			set { m_allowSort = value; }
		}

		/// <summary>Gets or sets whether the column headers show a check box (check box selection mode).</summary>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("Frame.ShowHeaderCheckBox", "Returns or sets whether the header shows a check box in CheckBox selection mode.")]
		public bool ShowHeaderCheckBox
		{
			get { return _showHeaderCheckBox; }
			set
			{
				_showHeaderCheckBox = value;
				Invalidate();
			}
		}

		/// <summary>The images that styles and value items name by index.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Frame.Images", "The collection of images used by the styles and value items.")]
		public C1PropImagesCollection Images
		{
			get { return m_propImages; }
		}

		/// <summary>
		/// The layout of the list (splits, columns and styles) as XML; set, it loads the layout.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1.Win.C1List.Design.PropBag]
		public string PropBag
		{
			get
			{
				C1List list = this as C1List;
				if (list == null)
					return string.Empty;
				using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
				{
					list.SaveLayout(ms);
					return System.Text.Encoding.UTF8.GetString(ms.ToArray());
				}
			}
			set
			{
				C1List list = this as C1List;
				if (list == null || string.IsNullOrEmpty(value))
					return;
				using (System.IO.MemoryStream ms = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(value)))
					list.LoadLayout(ms);
			}
		}

		/// <summary>Gets or sets the border style of the control.</summary>
		[DefaultValue(BorderStyle.Fixed3D)]
		[C1Category("Appearance")]
		[C1Description("Frame.BorderStyle", "Returns or sets the border style of the control.")]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				if (_borderStyle != value)
				{
					_borderStyle = value;
					UpdateStyles();
					RecreateHandleIfCreated();
					_computeViewSize();
					Invalidate();
				}
			}
		}
		private BorderStyle _borderStyle = BorderStyle.Fixed3D;

		private void RecreateHandleIfCreated()
		{
			if (IsHandleCreated)
				RecreateHandle();
		}

		/// <summary>Adds the window border the BorderStyle asks for.</summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				const int WS_BORDER = 0x00800000;
				const int WS_EX_CLIENTEDGE = 0x00000200;
				cp.Style &= ~WS_BORDER;
				cp.ExStyle &= ~WS_EX_CLIENTEDGE;
				if (_borderStyle == BorderStyle.FixedSingle)
					cp.Style |= WS_BORDER;
				else if (_borderStyle == BorderStyle.Fixed3D)
					cp.ExStyle |= WS_EX_CLIENTEDGE;
				return cp;
			}
		}
		#endregion

		#region overridables
		internal abstract View CreateView();
		internal abstract View CreateView(View other);

		internal virtual void OnCreated()
		{
		}

		/// <summary>
		/// Hooks the loaded layout to the frame: the named styles, splits and columns take this frame as
		/// their owner.
		/// </summary>
		internal virtual void Attach()
		{
			m_namedStyles.Attach(this);
			m_gridColumns.Attach(this);
			foreach (View v in m_splits)
				v.m_owner = this;
		}

		internal virtual void AutoSelect()
		{
		}

		internal virtual bool IsDesignMode()
		{
			return DesignMode || m_bDesigner;
		}

		internal virtual Control MainControl
		{
			get { return this; }
		}

		/// <summary>
		/// In the designer, raising changing/changed marks the component as modified so that its
		/// layout is serialized.
		/// </summary>
		internal virtual void setControlDirty()
		{
			if (DesignMode && Site != null)
			{
				IComponentChangeService svc = Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				if (svc != null)
				{
					try
					{
						svc.OnComponentChanging(this, null);
						svc.OnComponentChanged(this, null, null, null);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>Tells whether splits can be created.</summary>
		protected internal virtual bool canCreateSplits()
		{
			return false;
		}

		internal virtual bool canSort()
		{
			return m_bindingList != null && m_bindingList.SupportsSorting;
		}
		#endregion

		#region cursors
		internal void PushCursor(Cursor c)
		{
			if (_cursorStack.Count == 0)
				_cursorStack.Push(Cursor);
			_ignoreCursorChange = true;
			Cursor = c;
			_ignoreCursorChange = false;
		}

		internal void PopCursor()
		{
			if (_cursorStack.Count != 0)
			{
				_ignoreCursorChange = true;
				Cursor = (Cursor)_cursorStack.Pop();
				_ignoreCursorChange = false;
			}
		}

		/// <summary>A cursor set from outside replaces the saved one.</summary>
		protected override void OnCursorChanged(EventArgs e)
		{
			if (!_ignoreCursorChange && _cursorStack.Count != 0)
			{
				_cursorStack.Clear();
				_cursorStack.Push(Cursor);
			}
			base.OnCursorChanged(e);
		}

		/// <summary>Whether the point is on a vertical split divider.</summary>
		internal bool _canHSize(int x, int y)
		{
			if (!m_allowHorzSplit)
				return false;
			foreach (View v in m_splits)
			{
				Rectangle r = v.ClientRect;
				if (y >= r.Top && y < r.Bottom && Math.Abs(x - r.Right) <= 2 && r.Right < m_dataRect.Right - 2)
					return true;
			}
			return false;
		}

		/// <summary>Whether the point is on a horizontal split divider.</summary>
		internal bool _canVSize(int x, int y)
		{
			if (!m_allowVertSplit)
				return false;
			foreach (View v in m_splits)
			{
				Rectangle r = v.ClientRect;
				if (x >= r.Left && x < r.Right && Math.Abs(y - r.Bottom) <= 2 && r.Bottom < m_dataRect.Bottom - 2)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gives vertical pane viewIndex the height asked, taking it from (or giving it to) the pane
		/// below.
		/// </summary>
		internal void resizeVerticalView(int viewIndex, int height)
		{
			m_views.SetVertHeight(viewIndex, height);
			Invalidate();
		}
		#endregion

		#region images
		/// <summary>
		/// The row selector, button and sort images, and the cursors. The assembly's images stand in no
		/// part: blank placeholders of their sizes stand in for them, and the cursors are the system's.
		/// </summary>
		private void LoadResources()
		{
			foreach (ImageResourcesEnum e in Enum.GetValues(typeof(ImageResourcesEnum)))
				m_resources[e] = new Bitmap(e == ImageResourcesEnum.Open || e == ImageResourcesEnum.Close ? 9 : 16, 16);
			m_userResources[ImageResourcesEnum.AddNewRow] = m_resources[ImageResourcesEnum.AddNewRow];
			m_userResources[ImageResourcesEnum.ModRow] = m_resources[ImageResourcesEnum.ModRow];
			m_userResources[ImageResourcesEnum.CurrentRow] = m_resources[ImageResourcesEnum.CurrentRow];
			m_userResources[ImageResourcesEnum.StandardRow] = m_resources[ImageResourcesEnum.StandardRow];
		}

		internal void LoadOpenResource()
		{
			m_resources[ImageResourcesEnum.Open] = new Bitmap(9, 16);
		}

		internal void LoadCloseResource()
		{
			m_resources[ImageResourcesEnum.Close] = new Bitmap(9, 16);
		}

		/// <summary>
		/// Gathers the images that the styles use into Images, so that a saved layout names them by index.
		/// </summary>
		internal void saveImages()
		{
			m_propImages.Clear();
			// index 0 stands for "no image" in a saved layout
			m_propImages.Add((Image)null);
			foreach (Style s in m_namedStyles)
				SaveStyleImages(s);
			foreach (View v in m_splits)
				foreach (C1DisplayColumn dc in v.m_columns)
				{
					SaveStyleImages(dc.Style);
					SaveStyleImages(dc.HeadingStyle);
					SaveStyleImages(dc.FooterStyle);
				}
		}

		private void SaveStyleImages(Style s)
		{
			if (s == null)
				return;
			Image back = s.BackgroundImage, fore = s.ForegroundImage;
			if (back != null && m_propImages.IndexOf(back) < 0)
				m_propImages.Add(back);
			if (fore != null && m_propImages.IndexOf(fore) < 0)
				m_propImages.Add(fore);
		}
		#endregion

		/// <summary>
		/// The list's cursors by image resource (column moving, selecting and sizing). The assembly's
		/// cursor files stand in no part: the system's cursors stand in for them.
		/// </summary>
		internal static readonly Hashtable _cursors = CreateCursors();

		private static Hashtable CreateCursors()
		{
			Hashtable h = new Hashtable();
			h[ImageResourcesEnum.ColMovingCursor] = Cursors.Hand;
			h[ImageResourcesEnum.ColSelectCursor] = Cursors.Arrow;
			h[ImageResourcesEnum.ColSizeCursor] = Cursors.VSplit;
			h[ImageResourcesEnum.ColSizeDownCursor] = Cursors.HSplit;
			h[ImageResourcesEnum.RowSelectCursor] = Cursors.Arrow;
			return h;
		}

		#region cell tips
		/// <summary>When the delay has passed, the view under the mouse shows the tip of its cell.</summary>
		private void OnCellTipTimer(object sender, EventArgs e)
		{
			m_cellTipTimer.Stop();
			if (m_cellTipType == CellTipEnum.NoCellTips || !IsHandleCreated || m_views == null)
				return;
			Point p = PointToClient(Control.MousePosition);
			View v = m_views._viewContaining(p);
			if (v != null)
				v.ShowCellTips(p);
		}

		/// <summary>Hides the cell tip window and stops its timer.</summary>
		internal void HideCellTips()
		{
			if (m_cellTipTimer != null)
				m_cellTipTimer.Stop();
			if (m_cellToolTip != null && m_cellToolTip.Visible)
				m_cellToolTip.Hide();
		}
		#endregion
	}
}
