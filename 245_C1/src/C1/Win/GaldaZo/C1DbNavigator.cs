/*
 * Implements a data navigator bar: a record caption, an editable row-number box, a row-count
 * caption and two tool strips of action buttons, bound to a list through the CurrencyManager that
 * BindingContext returns for DataSource and DataMember. Each action method raises BeforeAction
 * (which may cancel it or change the target index), acts on the CurrencyManager, reports
 * exceptions through OnError, and then raises ButtonClick. UpdateButtonsState recomputes button
 * enabling, captions and the row error whenever the position, an item, Enabled or EnabledButtons
 * changes. While the control is initializing (_InitializingComponent), data binding, image
 * rebuilding and layout are deferred until EndInit. Relayout places the parts from left to right
 * by hand, a single-shot timer repeats Previous/Next while either is held, and ThemeChanged
 * switches between named visual styles and theme-driven images, colors and fonts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Automation.Provider;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a data bound control supporting convenient navigation  over
	/// data source rows and common data actions.
	/// </summary>
	[LicenseProvider(typeof(C1LicenseProvider))]
	[ToolboxBitmap(typeof(C1DbNavigator), "C1DbNavigator.png")]
	[Designer(typeof(C1.Win.GaldaZo.Design.GenericControlDesigner))]
	[C1Description("C1DbNavigator", "Represents a data bound control supporting convenient navigation over data source rows and common data actions.")]
	public class C1DbNavigator : 
		System.Windows.Forms.UserControl, 
		System.ComponentModel.ISupportInitialize,
		IComparerProvider,
		IVisualStyled,
		C1.Win.Themes.Shared.IC1ThemeControl,
		IThemeHost
	{
		#region Fields
		/// <summary>
		/// Default button size; ButtonSize returns to it when given Size.Empty, and this exact size
		/// switches the buttons back to AutoSize with 16x16 image scaling.
		/// </summary>
		private static readonly Size DefaultButtonSize = new Size(23, 22);
		/// <summary>
		/// Keys for the control's Events list; each add/remove accessor and On... raiser below uses
		/// the same key object, so handlers are matched by object identity.
		/// </summary>
		private static readonly object EVENT_VISUALSTYLECHANGED = new object();
		private static readonly object EVENT_ITEMCHANGED = new object();
		private static readonly object EVENT_POSITIONCHANGED = new object();
		private static readonly object EVENT_BEFOREACTION = new object();
		private static readonly object EVENT_ADDING = new object();
		private static readonly object EVENT_DELETING = new object();
		private static readonly object EVENT_EDITING = new object();
		private static readonly object EVENT_UPDATEDATA = new object();
		private static readonly object EVENT_REFRESHDATA = new object();
		private static readonly object EVENT_BUTTONCLICK = new object();
		private static readonly object EVENT_ERROR = new object();
		private static readonly object EVENT_BUTTONCURSORCHANGED = new object();

		/// <summary>
		/// Horizontal padding put on both caption labels, also used as the default left/right
		/// margin of the position box and as the gap step in Relayout.
		/// </summary>
		private const int RECORD_LEFTPADDING = 4;
		private const int RECORD_RIGHTPADDING = 4;
		/// <summary>
		/// Win32 message ids handled in WndProc: UI Automation requests, non-client hit testing,
		/// non-client painting and the synthetic left-button release that ends an auto-repeat.
		/// </summary>
		private const int WM_GETOBJECT = 0x003D;
		private const int WM_NCHITTEST = 0x0084;
		private const int WM_NCPAINT = 0x0085;
		private const int WM_LBUTTONUP = 0x0202;
		/// <summary>
		/// WM_GETOBJECT lParam value for client-area requests; only these are answered with the UI
		/// Automation provider.
		/// </summary>
		private const int OBJID_CLIENT = -25;
		/// <summary>
		/// Hit-test results that OnNcHitTest and WndProc write into m.Result for points on or
		/// outside the border.
		/// </summary>
		private const int HTNOWHERE = 0;
		private const int HTCLIENT = 1;
		private const int HTBORDER = 18;
		private const int HTTRANSPARENT = -1;

		/// <summary>
		/// Backing value of VisualStyle; the renderer in FTheme separately carries the base style
		/// returned by VisualStyleBaseStyle.
		/// </summary>
		private VisualStyle FVisualStyle;
		/// <summary>
		/// Current renderer; many property setters and Relayout dereference it, so the constructor
		/// creates one before anything else runs.
		/// </summary>
		private INavigatorRenderer FTheme;
		/// <summary>
		/// Watches the ambient "VisualStyle" value; while its CanApply is true the Reset and
		/// ShouldSerialize methods for the styles do nothing and persist nothing.
		/// </summary>
		private AmbientPropertyWatcher _cmds;
		/// <summary>
		/// Working image lists that UpdateImages rebuilds on every call by merging the user's
		/// ImageList/ImageListHighlight with the built-in images.
		/// </summary>
		private System.Windows.Forms.ImageList objColors = new System.Windows.Forms.ImageList();
		private System.Windows.Forms.ImageList objColorsHot = new System.Windows.Forms.ImageList();
		/// <summary>
		/// Built-in images loaded from resources; LoadImages reloads them and SetImage overwrites
		/// single entries from a theme.
		/// </summary>
		private System.Windows.Forms.ImageList _bwImageList;
		private System.Windows.Forms.ImageList _colorImageList;
		private System.Windows.Forms.ImageList fImageList;
		private System.Windows.Forms.ImageList fImageListHi;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// True while the constructor runs and between BeginInit and EndInit; it makes Relayout,
		/// CalcControlSize, UpdateButtonsState and some setters return early, and
		/// DataSource/DataMember assignments are buffered instead of bound.
		/// </summary>
		private bool _InitializingComponent = true;
		/// <summary>
		/// Single-shot timer driving auto-repeat of Previous/Next; its handler re-enables it after
		/// each tick.
		/// </summary>
		private System.Timers.Timer tmrTimeout = null;
		private C1TextBox txtPosition;
		private C1Label labCount;
		private C1Label labRecord;
		private HighlightingToolBar toolBarFirst;
		private HighlightingToolBar toolBarMove;
		private HighlightingToolButton LabelFirst;
		private HighlightingToolButton LabelPrevious;
		private HighlightingToolButton LabelNext;
		private HighlightingToolButton LabelLast;
		private HighlightingToolButton LabelAdd;
		private HighlightingToolButton LabelDelete;
		private HighlightingToolButton LabelEdit;
		private HighlightingToolButton LabelApply;
		private HighlightingToolButton LabelCancel;
		private HighlightingToolButton LabelUpdate;
		private HighlightingToolButton LabelRefresh;
		private DbNavigatorProvider _uiaProvider;
		private ThemeRenderer _themeRenderer;
		/// <summary>
		/// Counter handed to each tool strip and button in Init; each one gets the next integer,
		/// from 1 for toolBarFirst to 13 for LabelRefresh.
		/// </summary>
		private int _rootIndex;
		/// <summary>
		/// Set while code writes txtPosition.Text itself, so txtPosition_TextChanged does not treat
		/// that text as a position typed by the user.
		/// </summary>
		private bool fbRowPosChange = false;
		/// <summary>
		/// While true, GotoPreviousItem and GotoNextItem return without moving; the timer handler
		/// keeps it true between repeat ticks and clears it only around its own move.
		/// </summary>
		private bool fCheckForTransition = false;
		/// <summary>
		/// Set when EnabledButtons drops Previous or Next while that button is held; the button
		/// then stays enabled under the mouse, but ClickButton and the timer skip the move.
		/// </summary>
		private bool _gotoPrevFlag = false;
		private bool _gotoNextFlag = false;
		private bool fColorButtons = false;
		private bool fColorWhenHover = true;
		private NavigatorButtonStyleEnum fButtonStyle = NavigatorButtonStyleEnum.Flat;
		/// <summary>
		/// Current binding pair; m_setDS is the only place both are assigned together with the
		/// CurrencyManager.
		/// </summary>
		private object fDataSource = null;
		private string fDataMember = "";
		/// <summary>
		/// Values assigned to DataSource/DataMember during initialization, bound by EndInit;
		/// _boundDataMembers becomes true when CurrencyManager is assigned directly, and then
		/// EndInit keeps that manager instead of binding this pair.
		/// </summary>
		private object _bufDataSource;
		private string _bufDataMember;
		private bool _boundDataMembers = false;
		/// <summary>
		/// Currency manager of the bound list; its PositionChanged and ItemChanged are subscribed
		/// exactly while it is stored here.
		/// </summary>
		private System.Windows.Forms.CurrencyManager cm = null;
		private System.Windows.Forms.ErrorProvider FErrorProvider = null;
		/// <summary>
		/// Comparers decide whether a new VisibleButtons/EnabledButtons value is applied, and are
		/// handed out through IComparerProvider.GetComparer.
		/// </summary>
		private IValueComparer fShowValidator;
		private IValueComparer fEnableValidator;
		private NavigatorButtonFlags fVisibleButtons = NavigatorButtonFlags.Navigation;
		private NavigatorButtonFlags fEnabledButtons = NavigatorButtonFlags.All;
		private bool fAskOnDelete = true;
		/// <summary>
		/// Which auto-repeat button is held: set in toolBar_MouseDown, cleared by ResetButtonState.
		/// </summary>
		private PressState fMouseDownSource = PressState.None;
		private bool fCusesValidation = true;
		/// <summary>
		/// Auto-repeat timing in milliseconds: with the defaults the first repeat comes 500 ms
		/// after the press and the next ones every 250 ms.
		/// </summary>
		private int fMoveFirstDelay = 500;
		private int fMoveNextDelay = 250;
		private bool fShowToolTip = true;
		private bool fPosVisible = true;
		private bool fPosTabStop = true;
		private NavigatorVerticalAlignEnum fAlign = NavigatorVerticalAlignEnum.Middle;
		private Size FButtonSize = DefaultButtonSize;
		private NavigatorButtonTextAlignEnum fButtonTextAlign = NavigatorButtonTextAlignEnum.Underneath;
		/// <summary>
		/// Per-button texts and tooltips, plus the captions list; in fCaptions, index 0 is the
		/// record label, 1 the count format, 2 the position text when unbound, 3 the position text
		/// for an empty list, 4 and 5 the delete confirmation caption and message.
		/// </summary>
		private UIStrings fButtonTexts = new UIStrings();
		private UIStrings fButtonToolTips = new UIStrings();
		private UIStrings fCaptions = new UIStrings();
		private int fPageSize = 10;

		/// <summary>
		/// Theme key prefix used by RootPath while no other path has been set.
		/// </summary>
		internal const string LegacyRootPath = "GaldaZoLegacy\\C1DbNavigator\\";
		private string _currentThemePath;
		/// <summary>
		/// True only while ThemeChanged has applied a theme whose VisualStyle value is Custom; it
		/// changes image sizing in UpdateImages and the position box margins in Relayout.
		/// </summary>
		private bool _usingTheme = false;
		private ThemeProxy _themeProxy;
		/// <summary>
		/// Font taken from the theme; ThemeChanged resets the control font only if it still equals
		/// this one, so a font set by the user afterwards is left alone.
		/// </summary>
		private Font _themeFont;

		/// <summary>
		/// Tab order used by ProcessDialogKey: the buttons and the position box in their visual
		/// left-to-right order.
		/// </summary>
		private List<object> _tabList = new List<object>();
		#endregion

		#region ctor
		/// <summary>
		/// Creates new C1DbNavigator instance.
		/// </summary>
		public C1DbNavigator()
		{
			// Registers the control type before any other setup.
			ComponentRegistry.Register(typeof(C1DbNavigator));
			// Created before Init and the property setters, since those read FTheme without a null
			// check.
			FTheme = (INavigatorRenderer)ControlAppearance.GetRenderer(GetType(), VisualStyle.System, null);

			_cmds = new AmbientPropertyWatcher(this, "VisualStyle");

			// Creates all child controls; every statement below touches them.
			Init();

			// Custom renderer draws enabled button images straight from the strip's current
			// ImageList and paints no strip border.
			this.toolBarFirst.Renderer = new NavigatorRenderer();
			this.toolBarMove.Renderer = new NavigatorRenderer();

			// _InitializingComponent is still true here, so layout requests during the rest of
			// construction skip Relayout.
			SuspendLayout();
			base.BorderStyle = BorderStyle.None;
			this.txtPosition.BorderStyle = BorderStyle.None;

			// Init RO props
			fShowValidator = FlagsConverter.NewUpdateValidator(this, "VisibleButtons");
			// Both validators are created before any VisibleButtons or EnabledButtons assignment
			// can run through their setters.
			fEnableValidator = FlagsConverter.NewUpdateValidator(this, "EnabledButtons");

			// The default-text tables have two columns, key and value, so Length/2 is the row
			// count: a table of n rows has Length 2n. Button texts start empty, and tooltips start
			// with the table's default text.
			for (int i = 0; i < GaldaZoStrings.NavigatorButtonTooltips.Length/2; i++)
			{
				fButtonTexts.AddInOrder(GaldaZoStrings.NavigatorButtonTooltips[i, 0], "", GaldaZoStrings.strUIStringDescription);
				fButtonToolTips.AddInOrder(GaldaZoStrings.NavigatorButtonTooltips[i, 0], (string)GaldaZoStrings.NavigatorButtonTooltips[i, 1], GaldaZoStrings.strUIStringDescription);
			}

			for (int i = 0; i < GaldaZoStrings.NavigatorLabels.Length / 2; i++)
				fCaptions.AddInOrder(GaldaZoStrings.NavigatorLabels[i, 0], GaldaZoStrings.NavigatorLabels[i, 1], GaldaZoStrings.strUIStringDescription);

			// Handlers are attached only after the collections are filled, so the AddInOrder calls
			// above cannot trigger text or layout updates.
			fButtonTexts.CollectionChanged += new EventHandler(ButtonTexts_CollectionChanged);
			fButtonToolTips.CollectionChanged += new EventHandler(ButtonToolTips_CollectionChanged);
			fCaptions.CollectionChanged += new EventHandler(Captions_CollectionChanged);

			// Initial captions show the unbound state: the record label, the unbound position text
			// and a count of 0.
			labRecord.Text = fCaptions.GetValueAt(0);
			txtPosition.Text = fCaptions.GetValueAt(2);
			labCount.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, fCaptions.GetValueAt(1), 0);

			Size = new Size(290, 24);
			base.AutoSize = true;

			// Clicking the record caption moves focus to the position box, and the mouse wheel
			// over the box steps through rows.
			this.labRecord.Click += new EventHandler(labRecord_Click);
			this.txtPosition.MouseWheel += new MouseEventHandler(txtPosition_MouseWheel);
			
			// Clearing the flag before ResumeLayout(true) lets the first real Relayout run with
			// all parts created.
			_InitializingComponent = false;
			ResumeLayout(true);
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup only; the order matters because Controls.Clear detaches the tool
			// strips, labels and box from the collection base.Dispose would otherwise walk.
			if (disposing)
			{
				if (_themeRenderer != null)
					((IDisposable)_themeRenderer).Dispose();
				if (_cmds != null)
					_cmds.Dispose();
				SuspendLayout();

				// After this the children are no longer disposed by base.Dispose through Controls,
				// so the strips and buttons are disposed explicitly below.
				Controls.Clear();
				if (components != null)
				{
					// Disposes the built-in image lists that Init created inside this container.
					components.Dispose();
					components = null;
				}

				ResumeLayout(false);

				// The provider subscribed to control events when it was first created in
				// UiaProvider, so it unsubscribes before the control goes away.
				if (_uiaProvider != null)
					_uiaProvider.Unsubscribe();

				if (toolBarFirst != null)
					toolBarFirst.Dispose();
				if (toolBarMove != null)
					toolBarMove.Dispose();
				if (this.LabelFirst != null)
					this.LabelFirst.Dispose();
				if (this.LabelPrevious != null)
					this.LabelPrevious.Dispose();
				if (this.LabelNext != null)
					this.LabelNext.Dispose();
				if (this.LabelLast != null)
					this.LabelLast.Dispose();
				if (this.LabelAdd != null)
					this.LabelAdd.Dispose();
				if (this.LabelDelete != null)
					this.LabelDelete.Dispose();
				if (this.LabelEdit != null)
					this.LabelEdit.Dispose();
				if (this.LabelApply != null)
					this.LabelApply.Dispose();
				if (this.LabelCancel!= null)
					this.LabelCancel.Dispose();
				if (this.LabelUpdate!= null)
					this.LabelUpdate.Dispose();
				if (this.LabelRefresh != null)
					this.LabelRefresh.Dispose();
			}
			base.Dispose( disposing );
		}
        #endregion

        #region Ambient values

        /// <summary>
        /// Provides value for specified property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object IC1GetAmbientValue(string propertyName)
		{
			// Only "VisualStyle" is answered: the renderer's base style, or null without a
			// renderer; every other name yields null.
			if (propertyName == "VisualStyle")
			{
				if (FTheme == null)
					return null;
				else
					return this.VisualStyleBaseStyle;
			}
			
			return null;
		}

        #endregion

        #region IComparerProvider interface implementation

        /// <summary>
        /// Lets a property editor get the same comparer the matching setter uses; other property
        /// names get null.
        /// </summary>
        IValueComparer IComparerProvider.GetComparer(string propName)
        {
			switch (propName)
			{
				case "VisibleButtons":
					return fShowValidator;
				case "EnabledButtons":
					return fEnableValidator;
				default:
					return null;
			}
        }

		#endregion

        /// <summary>
        /// Initializes all components on the page.
        /// </summary>
        private void Init()
		{
			// Builds the child controls in the style of generated designer code; the positions and
			// sizes set here are later replaced by Relayout once initialization ends.
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(C1DbNavigator));
			this.labRecord = new C1Label();
			this.txtPosition = new C1TextBox();
			this.labCount = new C1Label();
			this._bwImageList = new System.Windows.Forms.ImageList(this.components);
			this._colorImageList = new System.Windows.Forms.ImageList(this.components);
			this.tmrTimeout = new System.Timers.Timer();
			// Each pre-increment passes the next integer, so the order of these lines fixes the
			// numbers: toolBarFirst 1, LabelFirst 2, LabelPrevious 3, toolBarMove 4, LabelNext 5,
			// up to LabelRefresh 13.
			this.toolBarFirst = new HighlightingToolBar(++this._rootIndex);
			this.LabelFirst = new HighlightingToolButton(++this._rootIndex);
			this.LabelPrevious = new HighlightingToolButton(++this._rootIndex);
			this.toolBarMove = new HighlightingToolBar(++this._rootIndex);
			this.LabelNext = new HighlightingToolButton(++this._rootIndex);
			this.LabelLast = new HighlightingToolButton(++this._rootIndex);
			this.LabelAdd = new HighlightingToolButton(++this._rootIndex);
			this.LabelDelete = new HighlightingToolButton(++this._rootIndex);
			this.LabelEdit = new HighlightingToolButton(++this._rootIndex);
			this.LabelApply = new HighlightingToolButton(++this._rootIndex);
			this.LabelCancel = new HighlightingToolButton(++this._rootIndex);
			this.LabelUpdate = new HighlightingToolButton(++this._rootIndex);
			this.LabelRefresh = new HighlightingToolButton(++this._rootIndex);
			((System.ComponentModel.ISupportInitialize)(this.tmrTimeout)).BeginInit();
			this.SuspendLayout();
			// ProcessDialogKey moves through this list in order, so the position box sits between
			// Previous and Next here as it does on screen.
			this._tabList.AddRange(new object[] {
				this.LabelFirst,
				this.LabelPrevious,
				this.txtPosition,
				this.LabelNext,
				this.LabelLast,
				this.LabelAdd,
				this.LabelDelete,
				this.LabelEdit,
				this.LabelApply,
				this.LabelCancel,
				this.LabelUpdate,
				this.LabelRefresh});
			// 
			// labRecord
			// 
			this.labRecord.TextDetached = true;
			this.labRecord.AutoSize = true;
			this.labRecord.BackColor = System.Drawing.Color.Transparent;
			this.labRecord.Location = new System.Drawing.Point(2, 5);
			this.labRecord.Name = "labRecord";
			this.labRecord.Size = new System.Drawing.Size(0, 13);
			this.labRecord.TabIndex = 0;
			// 
			// txtPosition
			// 
			this.txtPosition.TextDetached = true;
			this.txtPosition.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtPosition.Location = new System.Drawing.Point(99, 5);
			this.txtPosition.Name = "txtPosition";
			this.txtPosition.Size = new System.Drawing.Size(61, 13);
			this.txtPosition.TabIndex = 1;
			this.txtPosition.Text = "";
			this.txtPosition.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtPosition.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPosition_KeyDown);
			this.txtPosition.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPosition_KeyPress);
			this.txtPosition.TextChanged += new System.EventHandler(this.txtPosition_TextChanged);
			this.txtPosition.GotFocus += new System.EventHandler(this.txtPosition_GotFocus);
			this.txtPosition.Click += new System.EventHandler(this.txtPosition_Click);
			this.txtPosition.Leave += new System.EventHandler(this.txtPosition_Leave);
			// 
			// labCount
			// 
			this.labCount.TextDetached = true;
			this.labCount.AutoSize = true;
			this.labCount.BackColor = System.Drawing.Color.Transparent;
			this.labCount.Location = new System.Drawing.Point(378, 5);
			this.labCount.Name = "labCount";
			this.labCount.Size = new System.Drawing.Size(0, 13);
			this.labCount.TabIndex = 2;
			// 
			// _bwImageList
			// 
			this._bwImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this._bwImageList.ImageSize = new System.Drawing.Size(16, 16);
			// Both built-in lists come from the same resource set, and LoadImages reloads them
			// with the same keys.
			this._bwImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("bwImageList.ImageStream")));
			this._bwImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// _colorImageList
			// 
			this._colorImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this._colorImageList.ImageSize = new System.Drawing.Size(16, 16);
			this._colorImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("colorImageList.ImageStream")));
			this._colorImageList.TransparentColor = System.Drawing.Color.White;
			// 
			// tmrTimeout
			// 
			this.tmrTimeout.AutoReset = false;
			this.tmrTimeout.SynchronizingObject = this;
			this.tmrTimeout.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrTimeout_Elapsed);
			// 
			// toolBarFirst
			// 
			this.toolBarFirst.CanOverflow = false;
			this.toolBarFirst.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolBarFirst.AutoSize = false;
			// First and Previous sit on their own strip so the position box can be placed between
			// them and Next.
			this.toolBarFirst.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			                                                                           	this.LabelFirst,
			                                                                           	this.LabelPrevious});
			this.toolBarFirst.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.toolBarFirst.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarFirst.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolBarFirst.ImageList = this._bwImageList;
			this.toolBarFirst.ImageListHi = this._colorImageList;
			this.toolBarFirst.Location = new System.Drawing.Point(48, 1);
			this.toolBarFirst.Name = "navToolBar1";
			this.toolBarFirst.ShowItemToolTips = true;
			this.toolBarFirst.Size = new System.Drawing.Size(46, 22);
			this.toolBarFirst.TabIndex = 31;
			this.toolBarFirst.Padding = new System.Windows.Forms.Padding(0);
			// Tab is not handled by the strips; ProcessDialogKey of the navigator moves focus
			// instead.
			this.toolBarFirst.SkipTabHandling = true;
			this.toolBarFirst.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolBar1_ButtonClick);
			this.toolBarFirst.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolBar_MouseUp);
			this.toolBarFirst.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolBar_MouseDown);
			// Runs before the strip reacts to a press, so a failing form validation can cancel the
			// click and any auto-repeat.
			this.toolBarFirst.BeforeMouseDown += new System.ComponentModel.CancelEventHandler(toolBar_BeforeMouseDown);
			// 
			// LabelFirst
			// 
			this.LabelFirst.AutoSize = true;
			this.LabelFirst.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			// Image indices 0 to 10 follow the button order; SetImage writes theme images at each
			// button's ImageIndex, so these indices and the image order in the resources must
			// match.
			this.LabelFirst.ImageIndex = 0;
			this.LabelFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelFirst.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelFirst.Size = new System.Drawing.Size(23, 22);
			this.LabelFirst.Margin = new System.Windows.Forms.Padding(0);
			this.LabelFirst.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelFirst.Name = "tbbFirst";
			// 
			// LabelPrevious
			// 
			this.LabelPrevious.AutoSize = true;
			this.LabelPrevious.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.LabelPrevious.ImageIndex = 1;
			this.LabelPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelPrevious.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelPrevious.Size = new System.Drawing.Size(23, 22);
			this.LabelPrevious.Margin = new System.Windows.Forms.Padding(0);
			this.LabelPrevious.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelPrevious.Name = "tbbPrevious";
			// 
			// toolBarMove
			// 
			this.toolBarMove.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolBarMove.CanOverflow = false;
			this.toolBarMove.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolBarMove.AutoSize = false;
			// toolBarMove holds every button after the position box, from Next to Refresh.
			this.toolBarMove.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			                                                                          	this.LabelNext,
			                                                                          	this.LabelLast,
			                                                                          	this.LabelAdd,
			                                                                          	this.LabelDelete,
			                                                                          	this.LabelEdit,
			                                                                          	this.LabelApply,
			                                                                          	this.LabelCancel,
			                                                                          	this.LabelUpdate,
			                                                                          	this.LabelRefresh});
			this.toolBarMove.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.toolBarMove.Padding = new System.Windows.Forms.Padding(0);
			this.toolBarMove.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarMove.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolBarMove.ImageList = this._bwImageList;
			this.toolBarMove.ImageListHi = this._colorImageList;
			this.toolBarMove.Location = new System.Drawing.Point(165, 1);
			this.toolBarMove.Name = "navToolBar2";
			this.toolBarMove.ShowItemToolTips = true;
			this.toolBarMove.Size = new System.Drawing.Size(207, 22);
			this.toolBarMove.TabIndex = 32;
			this.toolBarMove.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolBar1_ButtonClick);
			this.toolBarMove.SkipTabHandling = true;
			this.toolBarMove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolBar_MouseUp);
			this.toolBarMove.MouseDown += new System.Windows.Forms.MouseEventHandler(this.toolBar_MouseDown);
			this.toolBarMove.BeforeMouseDown += new System.ComponentModel.CancelEventHandler(toolBar_BeforeMouseDown);
			// 
			// LabelNext
			// 
			this.LabelNext.AutoSize = true;
			this.LabelNext.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.LabelNext.ImageIndex = 2;
			this.LabelNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelNext.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelNext.Size = new System.Drawing.Size(23, 22);
			this.LabelNext.Margin = new System.Windows.Forms.Padding(0);
			this.LabelNext.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelNext.Name = "tbbNext";
			// 
			// LabelLast
			// 
			this.LabelLast.AutoSize = true;
			this.LabelLast.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.LabelLast.ImageIndex = 3;
			this.LabelLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelLast.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelLast.Size = new System.Drawing.Size(23, 22);
			this.LabelLast.Margin = new System.Windows.Forms.Padding(0);
			this.LabelLast.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelLast.Name = "tbbLast";
			// 
			// LabelAdd
			// 
			this.LabelAdd.AutoSize = true;
			this.LabelAdd.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.LabelAdd.ImageIndex = 4;
			this.LabelAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelAdd.Size = new System.Drawing.Size(23, 22);
			this.LabelAdd.Margin = new System.Windows.Forms.Padding(0);
			this.LabelAdd.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelAdd.Name = "tbbAdd";
			// 
			// LabelDelete
			// 
			this.LabelDelete.AutoSize = true;
			this.LabelDelete.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.LabelDelete.ImageIndex = 5;
			this.LabelDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelDelete.Size = new System.Drawing.Size(23, 22);
			this.LabelDelete.Margin = new System.Windows.Forms.Padding(0);
			this.LabelDelete.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelDelete.Name = "tbbDelete";
			// 
			// LabelEdit
			// 
			this.LabelEdit.AutoSize = true;
			this.LabelEdit.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.LabelEdit.ImageIndex = 6;
			this.LabelEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelEdit.Size = new System.Drawing.Size(23, 22);
			this.LabelEdit.Margin = new System.Windows.Forms.Padding(0);
			this.LabelEdit.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelEdit.Name = "tbbEdit";
			// 
			// LabelApply
			// 
			this.LabelApply.AutoSize = true;
			this.LabelApply.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.LabelApply.ImageIndex = 7;
			this.LabelApply.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelApply.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelApply.Size = new System.Drawing.Size(23, 22);
			this.LabelApply.Margin = new System.Windows.Forms.Padding(0);
			this.LabelApply.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelApply.Name = "tbbApply";
			// 
			// LabelCancel
			// 
			this.LabelCancel.AutoSize = true;
			this.LabelCancel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.LabelCancel.ImageIndex = 8;
			this.LabelCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelCancel.Size = new System.Drawing.Size(23, 22);
			this.LabelCancel.Margin = new System.Windows.Forms.Padding(0);
			this.LabelCancel.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelCancel.Name = "tbbCancel";
			// 
			// LabelUpdate
			// 
			this.LabelUpdate.AutoSize = true;
			this.LabelUpdate.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.LabelUpdate.ImageIndex = 9;
			this.LabelUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelUpdate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelUpdate.Size = new System.Drawing.Size(23, 22);
			this.LabelUpdate.Margin = new System.Windows.Forms.Padding(0);
			this.LabelUpdate.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelUpdate.Name = "tbbUpdate";
			// 
			// LabelRefresh
			// 
			this.LabelRefresh.AutoSize = true;
			this.LabelRefresh.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.LabelRefresh.ImageIndex = 10;
			this.LabelRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.LabelRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.LabelRefresh.Size = new System.Drawing.Size(23, 22);
			this.LabelRefresh.Margin = new System.Windows.Forms.Padding(0);
			this.LabelRefresh.Padding = new System.Windows.Forms.Padding(2,0,2,0);
			this.LabelRefresh.Name = "tbbRefresh";
			// 
			// C1DbNavigator
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.toolBarFirst,
				this.toolBarMove,
				this.labCount,
				this.txtPosition,
				this.labRecord});
			this.Name = "C1DbNavigator";
			this.Size = new System.Drawing.Size(448, 24);
			((System.ComponentModel.ISupportInitialize)(this.tmrTimeout)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

        #region ISupportInitialize interface implementation

        /// <summary>
        /// Begins initialization of the control.
        /// </summary>
        public void BeginInit()
        {
			// Snapshots the current binding so that a later EndInit with no new
			// DataSource/DataMember assignments rebinds the same pair.
			_bufDataSource = fDataSource;
			_bufDataMember = fDataMember;
			_boundDataMembers = false;
			_InitializingComponent = true;
        }

        /// <summary>
        /// Ends initialization of the control.
        /// </summary>
        public void EndInit()
        {
			// Images, texts and tooltips are rebuilt while the flag is still set, so the
			// collection and property handlers they trigger do not each lay out the control.
			UpdateImages();
			UpdateTexts();
			UpdateButtonToolTips();

			_InitializingComponent = false;
			// The first full layout after initialization; it runs before binding so the parts have
			// their sizes when button states change.
			PerformLayout();

			// When CurrencyManager was assigned directly during initialization, that manager is
			// kept and only the button states are refreshed.
			if (!_boundDataMembers)
			{
				// A source that reports initialization progress and is not yet initialized is
				// bound later from its Initialized event, since asking BindingContext for its
				// manager earlier could fail.
				if (_bufDataSource is System.ComponentModel.ISupportInitializeNotification)
				{
					if (((System.ComponentModel.ISupportInitializeNotification)_bufDataSource).IsInitialized)
						m_setDS(_bufDataSource, _bufDataMember);
					else
						((System.ComponentModel.ISupportInitializeNotification)_bufDataSource).Initialized += new EventHandler(_componentInitialized_EndInit);
				}
				else
					m_setDS(_bufDataSource, _bufDataMember);
			}
			else
			{
				UpdateButtonsState();
			}

			// Designer-only hook on the host's LoadComplete; the handler only removes itself.
			if (DesignMode && Site != null)
			{
                System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost)Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
				if (host != null && host.Loading)
					host.LoadComplete += new EventHandler(host_LoadComplete);
			}
        }

		private void _componentInitialized_EndInit(object sender, EventArgs e)
		{
			// Unsubscribes first so a source that raises Initialized again does not rebind a
			// second time.
			System.ComponentModel.ISupportInitializeNotification component = sender as ISupportInitializeNotification;
			if (component != null)
				component.Initialized -= new EventHandler(_componentInitialized_EndInit);

			m_setDS(_bufDataSource, _bufDataMember);
		}

		private void host_LoadComplete(object sender, EventArgs e)
		{
			IDesignerHost host = (IDesignerHost)Site.GetService(typeof(IDesignerHost));
			if (host != null)
				host.LoadComplete -= new EventHandler(host_LoadComplete);
		}

		/// <summary>
		/// Rebuilds the normal and hot image lists and points both strips at them. The user's lists
		/// are copied first, so their images take the leading indices and CopyImages only appends
		/// the built-in images past the end. Example: a user ImageList of 4 images gives built-in
		/// images 4 to 10 for the remaining buttons.
		/// </summary>
		private void UpdateImages()
		{
			SuspendAllLayout();

			// recreate Hi-lit and Norm images
			objColors.Images.Clear();
			objColorsHot.Images.Clear();

			// Images are 6 pixels smaller than the button in each direction: the default 23x22
			// button gives 17x16 images. A theme uses the built-in 16x16 size instead.
			System.Drawing.Size iSize = new Size(ButtonSize.Width - 6, ButtonSize.Height - 6);
			if (_usingTheme)
				iSize = _bwImageList.ImageSize;
			objColors.ImageSize = iSize;
			objColorsHot.ImageSize = iSize;

			if (fImageList != null)
				objColors.ColorDepth = fImageList.ColorDepth;
			if (fImageListHi != null)
				objColorsHot.ColorDepth = fImageListHi.ColorDepth;

			if (fImageList != null && fImageList.Images.Count > 0)
				CopyImages(objColors, fImageList);
			if (fImageListHi != null && fImageListHi.Images.Count > 0)
				CopyImages(objColorsHot, fImageListHi);

			// Without a highlight list, the hot list starts from the user's normal images, so
			// hovering does not swap back to the built-in pictures.
			if ((objColorsHot.Images.Count == 0) && (fImageList != null) && (fImageList.Images.Count != 0))
				CopyImages(objColorsHot, fImageList);

			// Fill the lists with missing images
			CopyImages(objColors, _bwImageList);
			CopyImages(objColorsHot, _colorImageList);

			System.Windows.Forms.ImageList cImageList;
			System.Windows.Forms.ImageList aImageList;
			aImageList = objColors;
			cImageList = objColorsHot;

			// ColorButtons shows the hot (color) set at all times; otherwise the normal set is
			// shown.
			if (fColorButtons == false)
			{
				toolBarFirst.ImageList = aImageList;
				toolBarMove.ImageList = aImageList;
			}
			else
			{
				toolBarFirst.ImageList = cImageList;
				toolBarMove.ImageList = cImageList;
			}

			// The hover swap is used only when ColorWhenHover is on and ColorButtons is off; with
			// color buttons both states already show the same set.
			if (fColorWhenHover && (fColorButtons == false))
			{
				toolBarFirst.ImageListHi = cImageList;
				toolBarMove.ImageListHi = cImageList;
				toolBarFirst.UseImageListHi = true;
				toolBarMove.UseImageListHi = true;
			}
			else
			{
				toolBarFirst.UseImageListHi = false;
				toolBarMove.UseImageListHi = false;
			}

			ResumeAllLayout(true);
		}

		/// <summary>
		/// Appends source images by index from target.Count up to source.Count - 1, so a target
		/// that already holds as many images as the source is left unchanged. A null target does
		/// nothing; the source must not be null.
		/// </summary>
		private static void CopyImages(System.Windows.Forms.ImageList target, System.Windows.Forms.ImageList source)
		{
			if (target != null)
			{
				System.Windows.Forms.ImageList.ImageCollection hitlights = target.Images;
				System.Windows.Forms.ImageList.ImageCollection source_imgs = source.Images;

				while (hitlights.Count < source_imgs.Count)
					hitlights.Add(source_imgs[hitlights.Count]);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Text associated with this control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			// Mirrors the position box: a hidden box reads as empty and ignores writes. Writing a
			// number here goes through txtPosition_TextChanged and can move the current row when
			// bound.
			get 
			{
				if (txtPosition.Visible)
					return txtPosition.Text;
				else
					return string.Empty;
			}
			set 
			{
				if (txtPosition.Visible)
					txtPosition.Text = value;
			}
		}

		/// <summary>
		/// Occurs when the Text property value changes.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1DbNavigator.TextChanged", "Occurs when the Text property value changes.")]
		[Browsable(true)] 
		public new event EventHandler TextChanged;

		/// <summary>
		/// Raises the TextChanged event. It is called whenever
		/// the value of Text property is changed.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data.
		/// </param>
		protected override void OnTextChanged(EventArgs e)
		{
			// Raises the TextChanged event declared in this class, which hides the base event;
			// txtPosition_TextChanged calls it on every change of the position box text.
			if (this.TextChanged != null)
				this.TextChanged(this, e);
		}

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public VisualStyle VisualStyle
		{
			get
			{
				return FVisualStyle;
			}
			set
			{
				// Changing the style first swaps or removes the renderer, then pushes the style to
				// the two labels and the position box, and finally raises VisualStyleChanged once.
				if (this.VisualStyle == value)
					return;

				FVisualStyle = value;
				SuspendAllLayout();

				// Custom removes the renderer's theme from the control; any other value makes
				// VisualStyleBaseStyle pick the matching renderer, which is then applied.
				if (FVisualStyle == VisualStyle.Custom)
				{
					FTheme.RemoveTheme(this);
				}
				else
				{
					// FVisualStyle already equals value here, so the base-style setter does not
					// raise a second VisualStyleChanged.
					this.VisualStyleBaseStyle = value;
					FTheme.ApplyTheme(this);
				}

				// System gives the children System style without borders, office styles pass the
				// base style on, and any other style leaves the children as they are.
				if (this.VisualStyle == VisualStyle.System)
				{
					ControlPropertyHelper.PropertyAssignment[] v = new ControlPropertyHelper.PropertyAssignment[] {
						new ControlPropertyHelper.PropertyAssignment("VisualStyle", VisualStyle.System), 
						new ControlPropertyHelper.PropertyAssignment("BorderStyle", BorderStyle.None) };
					ControlPropertyHelper.ApplyProperties(labRecord, v);
					ControlPropertyHelper.ApplyProperties(labCount, v);
					ControlPropertyHelper.ApplyProperties(txtPosition, v);
				}
				else if (ControlAppearance.IsOfficeStyle(VisualStyleBaseStyle))
				{
					ControlPropertyHelper.PropertyAssignment[] v = new ControlPropertyHelper.PropertyAssignment[] {
						new ControlPropertyHelper.PropertyAssignment("VisualStyle", VisualStyleBaseStyle) };
					ControlPropertyHelper.ApplyProperties(labRecord, v);
					ControlPropertyHelper.ApplyProperties(labCount, v);
					ControlPropertyHelper.ApplyProperties(txtPosition, v);
				}

				ResumeAllLayout(true);

				this.OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the VisualStyle property to its default value.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			// An ambient style takes precedence; otherwise the style is reset to Custom and the
			// watcher is refreshed so it can apply the ambient value again.
			if (_cmds.CanApply)
				return;

			this.VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;
			_cmds.Refresh();
		}

		/// <summary>
		/// Gets a value indicating whether the VisualStyle property should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			if (_cmds.CanApply)
				return false;
			
			// Persisted only without an ambient style and when it differs from Custom, the value
			// ResetVisualStyle sets.
			return this.VisualStyle != C1.Win.GaldaZo.VisualStyle.Custom;
		}

		/// <summary>
		/// Gets or sets the base visual style of the control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get
			{
				// Reads the style of the current renderer, not FVisualStyle.
				return FTheme.ThemeVisualStyle;
			}
			set
			{
				// A new renderer is fetched only when the style differs, and VisualStyleChanged is
				// raised when the base style diverges from VisualStyle.
				if (FTheme.ThemeVisualStyle != value)
					FTheme = (INavigatorRenderer)ControlAppearance.GetRenderer(this.GetType(), value, null);
				if (this.FVisualStyle != value)
					this.OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Resets the VisualStyleBaseStyle property to its default value.
		/// </summary>
		protected virtual void ResetVisualStyleBaseStyle()
		{
			if (_cmds.CanApply)
				return;
			
			VisualStyleBaseStyle = C1.Win.GaldaZo.VisualStyle.System;
		}

		/// <summary>
		/// Gets a value indicating whether the VisualStyleBaseStyle property should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializeVisualStyleBaseStyle()
		{
			if (_cmds.CanApply)
				return false;
			
			return this.VisualStyleBaseStyle != VisualStyle.System;
		}

		/// <summary>
		/// Background color for the control.
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			// If the renderer claims BackColor as a theme property and TryGetThemeValue returns
			// false for the new color, the control falls back to Custom style. Each child whose
			// own property store claims BackColor and reports false then gets the new color
			// copied.
			base.OnBackColorChanged(e);
			
			if (FTheme.IsThemeProperty("BackColor"))
			{
				if (!FTheme.TryGetThemeValue(this, "BackColor", this.BackColor))
					ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
			}

			if (labRecord.ControlPropertyStore.IsThemeProperty("BackColor"))
			{
				if (!labRecord.ControlPropertyStore.TryGetThemeValue(this.labRecord, "BackColor", this.BackColor))
					this.labRecord.BackColor = this.BackColor;
			}

			if (txtPosition.ControlPropertyStore.IsThemeProperty("BackColor"))
			{
				if (!txtPosition.ControlPropertyStore.TryGetThemeValue(this.txtPosition, "BackColor", this.BackColor))
					this.txtPosition.BackColor = this.BackColor;
			}

			if (labCount.ControlPropertyStore.IsThemeProperty("BackColor"))
			{
				if (!labCount.ControlPropertyStore.TryGetThemeValue(this.labCount, "BackColor", this.BackColor))
					this.labCount.BackColor = this.BackColor;
			}
		}

		/// <summary>
		/// Text color for the control.
		/// </summary>
		protected override void OnForeColorChanged(EventArgs e)
		{
			// Same pattern as OnBackColorChanged, applied to ForeColor for the control and each of
			// the three text children.
			base.OnForeColorChanged(e);
			
			if (FTheme.IsThemeProperty("ForeColor"))
			{
				if (!FTheme.TryGetThemeValue(this, "ForeColor", this.ForeColor))
					ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
			}

			if (labRecord.ControlPropertyStore.IsThemeProperty("ForeColor"))
			{
				if (!labRecord.ControlPropertyStore.TryGetThemeValue(this.labRecord, "ForeColor", this.ForeColor))
					this.labRecord.ForeColor = this.ForeColor;
			}

			if (txtPosition.ControlPropertyStore.IsThemeProperty("ForeColor"))
			{
				if (!txtPosition.ControlPropertyStore.TryGetThemeValue(this.txtPosition, "ForeColor", this.ForeColor))
					this.txtPosition.ForeColor = this.ForeColor;
			}

			if (labCount.ControlPropertyStore.IsThemeProperty("ForeColor"))
			{
				if (!labCount.ControlPropertyStore.TryGetThemeValue(this.labCount, "ForeColor", this.ForeColor))
					this.labCount.ForeColor = this.ForeColor;
			}
		}

		/// <summary>
		/// C1DbNavigator.AutoSize Description
		/// </summary>
		[C1Description("C1DbNavigator.AutoSize", "Specifies if navigator buttons have color bitmaps.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public override bool AutoSize
		{
			get
			{
				// The constructor turns AutoSize on, and GetPreferredSize then returns
				// CalcControlSize instead of the base size.
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
			}
		}

		/// <summary>
		/// C1DbNavigator.ColorButtons Description
		/// </summary>
		[C1Description("C1DbNavigator.ColorButtons", "Specifies if navigator buttons have color bitmaps.")]
		[C1Category("Appearance")]
		[DefaultValue(false)]
		[Localizable(true)]
		public bool ColorButtons
		{
			get { return fColorButtons; }
			set
			{
				// Changing the flag rebuilds the image lists, since it decides which set the
				// strips show.
				if (fColorButtons != value)
				{
					fColorButtons = value;
					UpdateImages();
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.ColorWhenHover Description
		/// </summary>
		[C1Description("C1DbNavigator.ColorWhenHover", "If True, navigator buttons show color bitmaps when the mouse hovers over them.")]
		[C1Category("Appearance")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool ColorWhenHover
		{
			get { return fColorWhenHover; }
			set
			{
				if (fColorWhenHover != value)
				{
					// A value the current theme does not supply switches the control to Custom
					// style before the new setting takes effect.
					if (FTheme.IsThemeProperty("ColorWhenHover"))
					{
						if (!FTheme.TryGetThemeValue(this, "ColorWhenHover", value))
							ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
					}
					fColorWhenHover = value;
					UpdateImages();
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.BorderStyle Description
		/// </summary>
		[C1Description("C1DbNavigator.BorderStyle", "Navigator border style.")]
		[C1Category("Appearance")]
		[DefaultValue(BorderStyle.None)]
		[Localizable(true)]
		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set
			{
				if (base.BorderStyle != value)
				{
					// Same theme check as ColorWhenHover: a border style the renderer does not
					// report for its theme switches the control to Custom.
					if (FTheme.IsThemeProperty("BorderStyle"))
					{
						if (!FTheme.TryGetThemeValue(this, "BorderStyle", value))
							ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
					}
					base.BorderStyle = value;
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.ButtonStyle Description
		/// </summary>
		[C1Description("C1DbNavigator.ButtonStyle", "Navigator button style.")]
		[C1Category("Behavior")]
		[DefaultValue(NavigatorButtonStyleEnum.Flat)]
		[Localizable(true)]
		[Obsolete("This property is deprecated and is no longer in use.")]
		public NavigatorButtonStyleEnum ButtonStyle
		{
			get { return fButtonStyle; }
			set
			{
				if (fButtonStyle != value)
				{
					SuspendLayout();
					toolBarFirst.SuspendLayout();
					toolBarMove.SuspendLayout();
					fButtonStyle = value;

					toolBarMove.ResumeLayout(false);
					toolBarFirst.ResumeLayout(false);
					ResumeLayout(true);
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.VerticalAlign Description
		/// </summary>
		[C1Description("C1DbNavigator.VerticalAlign", "Vertical alignment of navigator buttons.")]
		[C1Category("Appearance")]
		[DefaultValue(NavigatorVerticalAlignEnum.Middle)]
		[Localizable(true)]
		public NavigatorVerticalAlignEnum VerticalAlign
		{
			get { return fAlign; }
			set
			{
				if (fAlign != value)
				{
					fAlign = value;
					PerformLayout();
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.VerticalIndent Description
		/// </summary>
		[C1Description("C1DbNavigator.VerticalIndent", "Vertical margin between the border and the buttons.")]
		[C1Category("Appearance")]
		[DefaultValue(0)]
		[Localizable(true)]
        [Obsolete("Use Padding if desired.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int VerticalIndent
		{
			// Reads as 0 and ignores writes; serialization is hidden.
			get { return 0; }
			set { }
		}

		/// <summary>
		/// C1DbNavigator.HorizontalIndent Description
		/// </summary>
		[C1Description("C1DbNavigator.HorizontalIndent", "Horizontal margin between the border and the buttons.")]
		[C1Category("Appearance")]
		[DefaultValue(2)]
		[Localizable(true)]
        [Obsolete("Use Padding if desired.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HorizontalIndent
		{
			get { return 0; }
			set { }
		}

		/// <summary>
		/// C1DbNavigator.ImageList Description
		/// </summary>
		[C1Description("C1DbNavigator.ImageList", "Gets or sets the ImageList to use when displaying button images without highlighting.")]
		[C1Category("Behavior")]
		[DefaultValue(null)]
		public System.Windows.Forms.ImageList ImageList
		{
			get { return fImageList; }
			set
			{
				// During initialization only the field changes; EndInit rebuilds the images once.
				if (!Equals(fImageList, value))
				{
					fImageList = value;
					if (!_InitializingComponent)
						UpdateImages();
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.ImageListHighlight Description
		/// </summary>
		[C1Description("C1DbNavigator.ImageListHighlight", "Gets or sets the ImageList to use when displaying button images in highlighted state.")]
		[C1Category("Behavior")]
		[DefaultValue(null)]
		public System.Windows.Forms.ImageList ImageListHighlight
		{
			get { return fImageListHi; }
			set
			{
				if (!Equals(fImageListHi, value))
				{
					fImageListHi = value;
					if (!_InitializingComponent)
						UpdateImages();
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.ShowToolTips Description
		/// </summary>
		[C1Description("C1DbNavigator.ShowToolTips", "Indicates whether tooltips are shown for the buttons.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool ShowToolTips
		{
			get
			{
				return fShowToolTip;
			}
			set
			{
				if (fShowToolTip != value)
				{
					fShowToolTip = value;
					// Both strips share the setting so the tooltips behave alike on all buttons.
					toolBarFirst.ShowItemToolTips = value;
					toolBarMove.ShowItemToolTips = value;
				}
			}
		}

		/// <summary>
		/// Foreground color of the control.
		/// </summary>
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				// The setter pushes the color to the three text children directly, besides the
				// propagation OnForeColorChanged does.
				base.ForeColor = value;
				labRecord.ForeColor = value;
				labCount.ForeColor = value;
				txtPosition.ForeColor = value;
			}
		}

		/// <summary>
		/// Background color of the control.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// Children get the same color; the strips are reset instead when the color equals
				// the default control color, so they keep their own default background.
				base.BackColor = value;
				labRecord.BackColor = value;
				labCount.BackColor = value;
				txtPosition.BackColor = value;
				UpdateToolStripBackColor(toolBarFirst, value);
				UpdateToolStripBackColor(toolBarMove, value);
			}
		}

		/// <summary>
		/// Resets properties.
		/// </summary>
		public override void ResetBackColor()
		{
			base.ResetBackColor();
			toolBarFirst.ResetBackColor();
			toolBarMove.ResetBackColor();
		}

		private void UpdateToolStripBackColor(ToolStrip toolstrip, Color color)
		{
			// Comparing with Control.DefaultBackColor lets the strip drop an explicit color
			// instead of storing the default as one.
			if (color == Control.DefaultBackColor)
				toolstrip.ResetBackColor();
			else
				toolstrip.BackColor = color;
		}

		/// <summary>
		/// C1DbNavigator.MoveDelayFirst Description
		/// </summary>
		[C1Description("C1DbNavigator.MoveDelayFirst", "Time delay in milliseconds after pressing Next/Previous button before automatic scrolling begins.")]
		[C1Category("Behavior")]
		[DefaultValue(500)]
		[Localizable(true)]
		public int MoveDelayFirst
		{
			get
			{
				return fMoveFirstDelay;
			}
			set
			{
				// Zero and negative delays are rejected with ArgumentException, so the interval
				// given to the timer is always positive.
				if (value > 0)
					fMoveFirstDelay = value;
				else
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// C1DbNavigator.MoveDelayNext Description
		/// </summary>
		[C1Description("C1DbNavigator.MoveDelayNext", "Time delay in milliseconds between row moves in automatic scrolling.")]
		[C1Category("Behavior")]
		[DefaultValue(250)]
		[Localizable(true)]
		public int MoveDelayNext
		{
			get
			{
				return fMoveNextDelay;
			}
			set
			{
				// Same positive-only rule as MoveDelayFirst; this is the interval between repeats
				// after the first one.
				if (value > 0)
					fMoveNextDelay = value;
				else
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// C1DbNavigator.PageSize Description
		/// </summary>
		[C1Description("C1DbNavigator.PageSize", "Number of rows to skip when the user presses PageUp/Down.")]
		[C1Category("Behavior")]
		[DefaultValue(10)]
		[Localizable(true)]
		public int PageSize
		{
			get
			{
				return fPageSize;
			}
			set
			{
				// Negative values are ignored. With 0, MoveBy with byPage sets the position to its
				// current value, so PageUp/PageDown and Ctrl+wheel do not move.
				if (value >= 0)
					fPageSize = value;
			}
		}

		/// <summary>
		/// C1DbNavigator.PositionVisible Description
		/// </summary>
		[C1Description("C1DbNavigator.PositionVisible", "Specifies whether the editable row position field and row captions are visible in the navigator.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool PositionVisible
		{
			get
			{
				return fPosVisible;
			}
			set
			{
				// Hiding the position box also removes the control from tab order; showing it
				// again restores the TabStop value kept in fPosTabStop.
				if (fPosVisible != value)
				{
					fPosVisible = value;
					if (fPosVisible)
						base.TabStop = fPosTabStop;
					else
						base.TabStop = false;

					PerformLayout();
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.TabStop property Description
		/// </summary>
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.TabStopPropertyConverter))]
		public new bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				// The requested value is kept in fPosTabStop and reaches base.TabStop only while
				// the position box is visible; the comparison is with the stored request, not with
				// base.TabStop.
				if (value != fPosTabStop)
				{
					fPosTabStop = value;
					if (fPosVisible)
						base.TabStop = value;
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.VisibleButtons Description
		/// </summary>
		[C1Description("C1DbNavigator.VisibleButtons", "Flags enumeration specifying which buttons are visible.")]
		[C1Category("Behavior")]
		[DefaultValue(NavigatorButtonFlags.Navigation)]
		[Localizable(true)]
		public NavigatorButtonFlags VisibleButtons
		{
			get { return fVisibleButtons; }
			set
			{
				// The value is applied, and the layout redone, only when the validator's Compare
				// returns true for the old and new flags.
				if (fShowValidator.Compare(fVisibleButtons, value))
				{
                    fVisibleButtons = value;
					PerformLayout();
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.EnabledButtons Description
		/// </summary>
		[C1Description("C1DbNavigator.EnabledButtons", "Flags enumeration specifying which buttons are enabled.")]
		[C1Category("Behavior")]
		[DefaultValue(NavigatorButtonFlags.All)]
		[Localizable(true)]
		public NavigatorButtonFlags EnabledButtons
		{
			get
			{
				return fEnabledButtons;
			}
			set
			{
				if (fEnableValidator.Compare(fEnabledButtons, value))
				{
					// Example: Next is held and the new flags lack Next, so _gotoNextFlag becomes
					// true; LabelNext stays enabled under the mouse but auto-repeat stops moving.
					// Putting Next back while still held clears the flag.
					if (fMouseDownSource == PressState.PreviousHeld)
						_gotoPrevFlag = ((value & NavigatorButtonFlags.Previous) == 0);
					if (fMouseDownSource == PressState.NextHeld)
						_gotoNextFlag = ((value & NavigatorButtonFlags.Next) == 0);
					fEnabledButtons = value;

					UpdateButtonsState();
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.ConfirmDelete Description
		/// </summary>
		[C1Description("C1DbNavigator.ConfirmDelete", "Whether a confirmation dialog is shown before deleting a record.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool ConfirmDelete
		{
			get { return fAskOnDelete; }
			set { fAskOnDelete = value; }
		}

		/// <summary>
		/// C1DbNavigator.CausesFormValidation Description
		/// </summary>
		[C1Description("C1DbNavigator.CausesFormValidation", "Whether the control in focus should be validated before a button click is handled by the navigator.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool CausesFormValidation
		{
			get { return fCusesValidation; }
			set { fCusesValidation = value; }
		}

		/// <summary>
		/// C1DbNavigator.DataSource Description
		/// </summary>
		[C1Description("C1DbNavigator.DataSource", "The data source object to which the control is bound.")]
		[C1Category("Data")]
		[DefaultValue(null)]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(false)]
		public object DataSource
		{
			get { return fDataSource; }
			set
			{
				// Assignments during initialization are only buffered; EndInit binds them.
				if (_InitializingComponent)
				{
					_bufDataSource = value;
					_boundDataMembers = false;
					return;
				}

				// Binds with the current DataMember; if that throws, binding is retried with an
				// empty member and a second failure is swallowed. A null source also clears
				// DataMember.
				if (!Equals(value, fDataSource))
				{
					try
					{
						m_setDS(value, fDataMember);
						if (value == null)
							fDataMember = "";
					}
					catch (Exception)
					{
						try
						{
							m_setDS(value, "");
						}
						catch (Exception) {}
					}
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.DataMember Description
		/// </summary>
		[C1Description("C1DbNavigator.DataMember", "For multi-table data sources, specifies a specific table to which the control is bound.")]
		[C1Category("Data")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		[MergableProperty(false)]
		public string DataMember
		{
			get { return fDataMember; }
			set
			{
				if (_InitializingComponent)
				{
					_bufDataMember = value;
					_boundDataMembers = false;
					return;
				}

				// With a source, the pair is rebound through SetDataBinding, which restores the
				// previous pair on failure; without one, the member is only stored for a later
				// DataSource assignment.
				if (fDataSource != null)
					SetDataBinding(fDataSource, value);
				else
					fDataMember = value;
			}
		}

		/// <summary>
		/// C1DbNavigator.RowCount Description
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RowCount
		{
			get
			{
				// -1 means unbound, while 0 is an empty bound list.
				if (cm != null)
				{
					return cm.Count;
				}
				else
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.Position Description
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Position
		{
			get
			{
				if (cm != null)
				{
					return cm.Position;
				}
				else
				{
					return -1;
				}
			}
			set
			{
				// The target is clamped into the list: with 5 rows, 9 becomes 4 and -3 becomes 0.
				// Nothing happens when unbound, when the list is empty or when the value equals
				// the current position.
				if (cm != null)
				{
					if (cm.Position != value)
					{
						int rowCnt = cm.Count;

						if (rowCnt > 0)
						{
							if (value < 0)
								cm.Position = 0;
							else if (value >= rowCnt)
								cm.Position = rowCnt - 1;
							else
								cm.Position = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.CurrencyManager Description
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.CurrencyManager CurrencyManager
		{
			get { return cm; }
			set
			{
				// Swaps the event subscriptions to the new manager; DataSource and DataMember are
				// left as they are.
				if (!Equals(cm, value))
				{
					if (cm != null)
					{
						cm.PositionChanged -= CM_PositionChange;
						cm.ItemChanged -= CM_ItemChange;
					}

					cm = value;

					if (cm != null)
					{
						cm.PositionChanged += CM_PositionChange;
						cm.ItemChanged += CM_ItemChange;
					}

					UpdateButtonsState();
				}
				// Marked even when the manager did not change, so a pending EndInit keeps this
				// manager and skips binding the buffered pair.
				_boundDataMembers = true;
			}
		}

		/// <summary>
		/// C1DbNavigator.ButtonSize Description
		/// </summary>
		[C1Description("C1DbNavigator.ButtonSize", "The size of navigator buttons.")]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public System.Drawing.Size ButtonSize
		{
			get { return FButtonSize; }
			set
			{
				// Size.Empty stands for the default size.
				if (value == Size.Empty)
					value = DefaultButtonSize;
				if (FButtonSize != value)
				{
					SuspendLayout();
					FButtonSize = value;
					bool autoImageScale = false;
					for (int i = 0; i < toolBarFirst.Items.Count; i++)
					{
						// Only the exact default size puts the buttons back to AutoSize with 16x16
						// image scaling; any other size fixes each button at that size and scales
						// the images to it.
						if (FButtonSize == DefaultButtonSize)
						{
							toolBarFirst.Items[i].Size = FButtonSize;
							toolBarFirst.Items[i].AutoSize = true;
							autoImageScale = true;
						}
						else
						{
							toolBarFirst.Items[i].AutoSize = false;
							toolBarFirst.Items[i].Size = FButtonSize;
						}
					}

					for (int i = 0; i < toolBarMove.Items.Count; i++)
					{
						if (FButtonSize == DefaultButtonSize)
						{
							toolBarMove.Items[i].Size = FButtonSize;
							toolBarMove.Items[i].AutoSize = true;
						}
						else
						{
							toolBarMove.Items[i].AutoSize = false;
							toolBarMove.Items[i].Size = FButtonSize;
						}
					}
					if (autoImageScale)
					{
						toolBarFirst.ImageScalingSize = new Size(16, 16);
						toolBarMove.ImageScalingSize = new Size(16, 16);
					}
					else
					{
						toolBarFirst.ImageScalingSize = FButtonSize;
						toolBarMove.ImageScalingSize = FButtonSize;
					}
					// Image size follows the button size (button minus 6 pixels), so the image
					// lists are rebuilt for the new size.
					UpdateImages();
					ResumeLayout();
					PerformLayout();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ButtonSize property should be persisted.
		/// </summary>
		protected bool ShouldSerializeButtonSize()
		{
			// Persisted only when it differs from the 23x22 default.
			return FButtonSize != DefaultButtonSize;
		}

		/// <summary>
		/// Resets the ButtonSize property to its default value.
		/// </summary>
		protected void ResetButtonSize()
		{
			ButtonSize = DefaultButtonSize;
		}

		/// <summary>
		/// C1DbNavigator.ButtonTextAlign Description
		/// </summary>
		[C1Description("C1DbNavigator.ButtonTextAlign", "Controls how the text is positioned relative to the image in navigator buttons.")]
		[C1Category("Appearance")]
		[DefaultValue(NavigatorButtonTextAlignEnum.Underneath)]
		[Localizable(true)]
		public NavigatorButtonTextAlignEnum ButtonTextAlign
		{
			get
			{
				return this.fButtonTextAlign;
			}
			set
			{
				if (this.fButtonTextAlign != value)
				{
					SuspendAllLayout();
					this.fButtonTextAlign = value;

					// Text placement and AutoSize are set on every item of both strips; values
					// other than Right and Underneath only store the field.
					switch (fButtonTextAlign)
					{
						case NavigatorButtonTextAlignEnum.Right:
							foreach (ToolStripItem item in this.toolBarFirst.Items)
							{
								item.TextImageRelation = TextImageRelation.ImageBeforeText;
								item.AutoSize = true;
							}
							foreach (ToolStripItem item in this.toolBarMove.Items)
							{
								item.TextImageRelation = TextImageRelation.ImageBeforeText;
								item.AutoSize = true;
							}
							break;
						case NavigatorButtonTextAlignEnum.Underneath:
							foreach (ToolStripItem item in this.toolBarFirst.Items)
							{
								item.TextImageRelation = TextImageRelation.ImageAboveText;
								item.AutoSize = true;
							}
							foreach (ToolStripItem item in this.toolBarMove.Items)
							{
								item.TextImageRelation = TextImageRelation.ImageAboveText;
								item.AutoSize = true;
							}
							break;
					}
					ResumeAllLayout(true);
					// Relayout runs explicitly after resuming, so the strips take their new widths
					// at once.
					Relayout();
				}
			}
		}

		/// <summary>
		/// C1DbNavigator.ButtonTexts Description
		/// </summary>
		[C1Description("C1DbNavigator.ButtonTexts", "Gets or sets the texts displayed on the buttons.")]
		[C1Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public UIStrings ButtonTexts
		{
			get
			{
				return fButtonTexts;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ButtonTexts property should be persisted.
		/// </summary>
		protected bool ShouldSerializeButtonTexts()
		{
			return fButtonTexts.ShouldSerialize();
		}

		/// <summary>
		/// Resets the ButtonTexts properties to its default value.
		/// </summary>
		protected void ResetButtonTexts()
		{
			fButtonTexts.Reset();
		}

		/// <summary>
		/// Not guarded by _InitializingComponent, but the PerformLayout it calls reaches Relayout,
		/// which returns early during initialization.
		/// </summary>
		private void ButtonTexts_CollectionChanged(object sender, EventArgs e)
		{
			UpdateButtonTexts();
			PerformLayout();
		}

		/// <summary>
		/// C1DbNavigator.ButtonToolTips Description
		/// </summary>
		[C1Description("C1DbNavigator.ButtonToolTips", "The string collection defining navigator button tooltips.")]
		[C1Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public UIStrings ButtonToolTips
		{
			get
			{
				return fButtonToolTips;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ButtonToolTips property should be persisted.
		/// </summary>
		protected bool ShouldSerializeButtonToolTips()
		{
			return fButtonToolTips.ShouldSerialize();
		}

		/// <summary>
		/// Resets the ButtonToolTips properties to its default value.
		/// </summary>
		protected void ResetButtonToolTips()
		{
			fButtonToolTips.Reset();
		}

		private void ButtonToolTips_CollectionChanged(object sender, EventArgs e)
		{
			// During initialization EndInit applies the tooltips once instead.
			if (!_InitializingComponent)
				UpdateButtonToolTips();
		}

		/// <summary>
		/// C1DbNavigator.UIStrings Description
		/// </summary>
		[C1Description("C1DbNavigator.UIStrings", "Gets the collection of user interface strings.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public UIStrings UIStrings
		{
			get
			{
				return fCaptions;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the UIStrings property should be persisted.
		/// </summary>
		protected bool ShouldSerializeUIStrings()
		{
			return fCaptions.ShouldSerialize();
		}

		/// <summary>
		/// Resets the UIStrings properties to its default value.
		/// </summary>
		protected void ResetUIStrings()
		{
			fCaptions.Reset();
		}

		private void Captions_CollectionChanged(object sender, EventArgs e)
		{
			// During initialization EndInit applies the captions once instead.
			if (!_InitializingComponent)
				UpdateTexts();
		}

		/// <summary>
		/// Gets or sets the user interface strings as an array.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(true)]
		public string[] Captions
		{
			get
			{
				// Array form of the captions, hidden from the designer; it round-trips through the
				// UIStrings save and restore methods.
				return fCaptions.SaveValuesToStringArray();
			}
			set
			{
				fCaptions.RestoreValuesFromStringArray((string[])value);
			}
		}

		/// <summary>
		/// Gets or sets the button tooltips as an array.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(true)]
		public string[] ToolTips
		{
			get
			{
				return fButtonToolTips.SaveValuesToStringArray();
			}
			set
			{
				fButtonToolTips.RestoreValuesFromStringArray((string[])value);
			}
		}

		/// <summary>
		/// C1DbNavigator.ErrorProvider Description
		/// </summary>
		[C1Description("C1DbNavigator.ErrorProvider", "Gets or sets an ErrorProvider object used to indicate error state of the current data row.")]
		[C1Category("Behavior")]
		[TypeConverter(typeof(ErrorProviderConverter))]
		[DefaultValue(null)]
		public ErrorProvider ErrorProvider
		{
			get
			{
				// On read, an ErrorProvider without a container is given the navigator's parent
				// container once.
				if ((FErrorProvider != null) && (FErrorProvider.ContainerControl == null))
					FErrorProvider.ContainerControl = TextHelper.GetParentContainer(this);
				return FErrorProvider;
			}
			set
			{
				FErrorProvider = value;
			}
		}

		/// <summary>
		/// C1DbNavigator.ButtonCursor Description
		/// </summary>
		[C1Description("C1DbNavigator.ButtonCursor", "The cursor that is displayed when the mouse is over the navigator buttons.")]
		[C1Category("Appearance")]
		public Cursor ButtonCursor
		{
			get
			{
				// Both strips share one cursor; the first strip holds the value that is read.
				return toolBarFirst.Cursor;
			}
			set
			{
				// ButtonCursorChanged is raised only when the cursor really changes.
				if (!Equals(value, toolBarFirst.Cursor))
				{
					toolBarFirst.Cursor = value;
					toolBarMove.Cursor = value;
					OnButtonCursorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ButtonCursor property should be persisted.
		/// </summary>
		protected bool ShouldSerializeButtonCursor()
		{
			// Arrow is the cursor Init gives both strips, so only other cursors are persisted.
			return !Cursors.Arrow.Equals(toolBarFirst.Cursor);
		}

		/// <summary>
		/// Resets the ButtonCursor property to its default value.
		/// </summary>
		protected void ResetButtonCursor()
		{
			ButtonCursor = Cursors.Arrow;
		}

		#endregion

		#region RightToLeft

		/// <summary>
		/// Passes through to base; the attributes hide it from the designer and from IntelliSense.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				base.RightToLeft = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)] 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new event EventHandler RightToLeftChanged;

		/// <summary>
		/// Raises the RightToLeftChanged event.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data.
		/// </param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// Raises only the event declared in this class, which hides the base event.
			if (RightToLeftChanged != null)
				RightToLeftChanged(this, e);
		}

		#endregion

		#region AutoScroll

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoScroll
		{
			get
			{
				return base.AutoScroll;
			}
			set
			{
				base.AutoScroll = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Drawing.Size AutoScrollMargin
		{
			get
			{
				return base.AutoScrollMargin;
			}
			set
			{
				base.AutoScrollMargin = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Drawing.Size AutoScrollMinSize
		{
			get
			{
				return base.AutoScrollMinSize;
			}
			set
			{
				base.AutoScrollMinSize = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Point AutoScrollPosition
		{
			get
			{
				return base.AutoScrollPosition;
			}
			set
			{
				base.AutoScrollPosition = value;
			}
		}

		#endregion

		#region DockPadding

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new DockPaddingEdges DockPadding
		{
			get
			{
				return base.DockPadding;
			}
		}

		#endregion

		/// <summary>
		/// Created on first read and disposed in Dispose when present.
		/// </summary>
		internal ThemeRenderer ThemeSettings
		{
			get
			{
				if (_themeRenderer == null)
					_themeRenderer = new ThemeRenderer(this, false);
				return _themeRenderer;
			}
		}

		#region Operations

		/// <summary>
		/// Simulates a click on one of the buttons.
		/// </summary>
		/// <param name="button">
		/// Which button to click.
		/// </param>
		public void ClickButton(NavigatorButtonEnum button)
		{
			// Form validation runs first, and each case checks the Enabled state that
			// UpdateButtonsState computed, so a call from code follows the same rules as a click.
			// Previous and Next are also skipped while their held-button flag is set.
			if (!ValidateControl())
				return;

			switch (button)
			{
				case NavigatorButtonEnum.First:
					if (LabelFirst.Enabled)
						GotoFirstItem();
					break;
				case NavigatorButtonEnum.Previous:
					if (LabelPrevious.Enabled && !_gotoPrevFlag)
						GotoPreviousItem();
					break;
				case NavigatorButtonEnum.Next:
					if (LabelNext.Enabled && !_gotoNextFlag)
						GotoNextItem();
					break;
				case NavigatorButtonEnum.Last:
					if (LabelLast.Enabled)
						GotoLastItem();
					break;
				case NavigatorButtonEnum.Add:
					if (LabelAdd.Enabled)
						AddItem();
					break;
				case NavigatorButtonEnum.Delete:
					if (LabelDelete.Enabled)
						DeleteItem();
					break;
				case NavigatorButtonEnum.Edit:
					if (LabelEdit.Enabled)
						EditItem();
					break;
				case NavigatorButtonEnum.Apply:
					if (LabelApply.Enabled)
						UpdateItem();
					break;
				case NavigatorButtonEnum.Cancel:
					if (LabelCancel.Enabled)
						CancelItem();
					break;
				case NavigatorButtonEnum.Update:
					if (LabelUpdate.Enabled)
						DoUpdateData();
					break;
				case NavigatorButtonEnum.Refresh:
					if (LabelRefresh.Enabled)
						DoRefreshData();
					break;
			}
		}
			
		#endregion

		#region Captions

		/// <summary>
		/// Recomputes the three captions from fCaptions.
		/// </summary>
		private void UpdateTexts()
		{
			labRecord.Text = fCaptions.GetValueAt(0);

			int cntRows = 0;
			// While bound at run time, the position text is replaced only for an empty list;
			// otherwise the row number set by UpdateButtonsState stays. Unbound or in the
			// designer, the unbound caption is shown.
			if (cm != null && !DesignMode)
			{
				cntRows = cm.Count;
				if (cntRows == 0)
					ShowCurrent(fCaptions.GetValueAt(3));
			}
			else
			{
				ShowCurrent(fCaptions.GetValueAt(2));
			}
			// The count caption is a format string filled with the row count, 0 when unbound or in
			// the designer.
			labCount.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, fCaptions.GetValueAt(1), cntRows);		
			if (fPosVisible)
				PerformLayout();
		}

		private void UpdateButtonTexts()
		{
			// When fButtonTexts.ShouldSerialize() is true, every button still on its default text
			// gets a single space; otherwise those buttons get an empty text.
			string s = fButtonTexts.ShouldSerialize() ? " " : "";
			LabelFirst.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.First)) ? s : fButtonTexts[NavigatorButtonEnum.First];
			LabelPrevious.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.Previous)) ? s : fButtonTexts[NavigatorButtonEnum.Previous];
			LabelNext.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.Next)) ? s : fButtonTexts[NavigatorButtonEnum.Next];
			LabelLast.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.Last)) ? s : fButtonTexts[NavigatorButtonEnum.Last];
			LabelAdd.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.Add)) ? s : fButtonTexts[NavigatorButtonEnum.Add];
			LabelDelete.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.Delete)) ? s : fButtonTexts[NavigatorButtonEnum.Delete];
			LabelEdit.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.Edit)) ? s : fButtonTexts[NavigatorButtonEnum.Edit];
			LabelApply.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.Apply)) ? s : fButtonTexts[NavigatorButtonEnum.Apply];
			LabelCancel.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.Cancel)) ? s : fButtonTexts[NavigatorButtonEnum.Cancel];
			LabelUpdate.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.Update)) ? s : fButtonTexts[NavigatorButtonEnum.Update];
			LabelRefresh.Text = (fButtonTexts.IsDefault(NavigatorButtonEnum.Refresh)) ? s : fButtonTexts[NavigatorButtonEnum.Refresh];
		}

		private void UpdateButtonToolTips()
		{
			// Each button's tooltip is taken from the collection by its enum key.
			LabelFirst.ToolTipText = fButtonToolTips[NavigatorButtonEnum.First];
			LabelPrevious.ToolTipText = fButtonToolTips[NavigatorButtonEnum.Previous];
			LabelNext.ToolTipText = fButtonToolTips[NavigatorButtonEnum.Next];
			LabelLast.ToolTipText = fButtonToolTips[NavigatorButtonEnum.Last];
			LabelAdd.ToolTipText = fButtonToolTips[NavigatorButtonEnum.Add];
			LabelDelete.ToolTipText = fButtonToolTips[NavigatorButtonEnum.Delete];
			LabelEdit.ToolTipText = fButtonToolTips[NavigatorButtonEnum.Edit];
			LabelApply.ToolTipText = fButtonToolTips[NavigatorButtonEnum.Apply];
			LabelCancel.ToolTipText = fButtonToolTips[NavigatorButtonEnum.Cancel];
			LabelUpdate.ToolTipText = fButtonToolTips[NavigatorButtonEnum.Update];
			LabelRefresh.ToolTipText = fButtonToolTips[NavigatorButtonEnum.Refresh];
		}
		#endregion

		#region Layout

		/// <summary>
		/// Lays out the child controls of the navigator.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			// Exceptions from Relayout are swallowed, so a failed layout pass cannot escape from a
			// layout event.
			base.OnLayout(e);
			try
			{
				Relayout();
			}
			catch {}
		}

		/// <summary>
		/// Creates a Graphics for the control on each call. For labels the hotkey prefix is hidden
		/// or ignored to match UseMnemonic; other controls use the default format.
		/// </summary>
		private static SizeF MeasureString(string s, Control c)
		{
			using (Graphics g = c.CreateGraphics())
			using (StringFormat f = new StringFormat())
			{
				if (c is Label)
				{
					if (!((Label)c).UseMnemonic)
						f.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
					else
						f.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
				}

				return g.MeasureString(s, c.Font, new PointF(0, 0), f);
			}
		}

		/// <summary>
		/// Preferred size for AutoSize: the widths of the visible parts are summed, minus their
		/// border overlaps, plus padding and the control's own border on both sides, and the height
		/// is the tallest part. With nothing visible the width is Padding.Left + Padding.Right + 2
		/// * border width. During initialization it returns Size.Empty.
		/// </summary>
		private Size CalcControlSize()
		{
			if (_InitializingComponent)
				return Size.Empty;

			int activeLeft = ClientRectangle.Left + Padding.Left;
			int height = 0;

			if (fPosVisible)
			{
				activeLeft += labRecord.Width;
				activeLeft -= ImageRenderer.GetBorderSize(labRecord.BorderStyle).Width;
				// PreferredHeight of a label includes its padding, which Relayout uses for
				// centering, so that padding is subtracted to get the text height.
				height = labRecord.PreferredHeight - labRecord.Padding.Vertical;
			}

			// Each strip counts only while at least one of its buttons is visible.
			if (ShowButtons1)
			{
				activeLeft += toolBarFirst.Width;
				height = Math.Max(height, toolBarFirst.Height);
			}
			if (fPosVisible)
			{
				activeLeft += txtPosition.Width;
				activeLeft -= ImageRenderer.GetBorderSize(txtPosition.BorderStyle).Width * 2;
				activeLeft += 8 - txtPosition.Padding.Horizontal; // 4 pixels between textbox and toolstrip
				height = Math.Max(height, txtPosition.PreferredHeight - txtPosition.Padding.Vertical);
			}

			if (ShowButtons2)
			{
				activeLeft += toolBarMove.Width;
				height = Math.Max(height, toolBarMove.Height);
			}

			if (fPosVisible)
			{
				activeLeft += labCount.Width;
				activeLeft -= ImageRenderer.GetBorderSize(labCount.BorderStyle).Width;

				height = Math.Max(height, labCount.PreferredHeight - labCount.Padding.Vertical);
			}

			Size borders = ImageRenderer.GetBorderSize(BorderStyle);

			return new Size(activeLeft + this.Padding.Right + borders.Width * 2, height + this.Padding.Vertical + borders.Height * 2);
		}

		/// <summary>
		/// Formats the component when initialized or on the screen resize.
		/// </summary>
		private void Relayout()
		{
			// Places the parts left to right: record label, first strip, position box, second
			// strip, count label. X positions are collected first and applied together at the end,
			// and each part is centered vertically as (height - part height) / 2.
			if (_InitializingComponent)
				return;

			SuspendLayout();
			
			int height = ClientRectangle.Height;

			int leftPos1 = -1, leftPos2 = -1, leftPos3 = -1, leftPos4 = -1, leftRest = -1;

			int activeLeft = ClientRectangle.Left + Padding.Left;

			labRecord.Visible = fPosVisible;
			if (fPosVisible)
			{
				// using preffered height differently than the others because it only has one line
				int recordTopPadding = (height - labRecord.PreferredHeight + labRecord.Padding.Vertical) / 2;
				int recordBottomPadding = height - labRecord.PreferredHeight + labRecord.Padding.Vertical - recordTopPadding;
				labRecord.Padding = new Padding(RECORD_LEFTPADDING, recordTopPadding, RECORD_RIGHTPADDING, recordBottomPadding);
				labRecord.Height = labRecord.PreferredHeight;

				leftPos1 = activeLeft;
				activeLeft += labRecord.Width - ImageRenderer.GetBorderSize(labRecord.BorderStyle).Width;
			}

			// Sets the first strip's visibility and size; a hidden strip has Size.Empty and so
			// adds nothing to activeLeft.
			ShowCurrent1();
			leftPos2 = activeLeft;
			activeLeft += toolBarFirst.Width;

			txtPosition.Visible = fPosVisible;

			if (fPosVisible)
			{
				Size borders = ImageRenderer.GetBorderSize(txtPosition.BorderStyle);
				// The box is sized to fit nine digits in its current font.
				SizeF textSize = MeasureString("000000000", txtPosition);

				Padding txtMargins = new Padding();
				
				// The renderer may supply the box margins; a side set to int.MaxValue means unset
				// and gets a default below.
				if (FTheme != null)
					txtMargins = FTheme.NavigatorPadding;

				int left = txtMargins.Left;
				int right = txtMargins.Right;
				int top = txtMargins.Top;
				int bottom = txtMargins.Bottom;

				if (left == int.MaxValue)
					left = RECORD_LEFTPADDING;

				if (right == int.MaxValue)
					right = RECORD_RIGHTPADDING;

				// Without a theme, the text is centered in the full client height and the box
				// shifts left by its border and by the difference between the default and the
				// actual left margin. With a theme, the text is centered within the first strip's
				// height and the right margin is dropped.
				if (!_usingTheme)
				{
					if (top == int.MaxValue)
						top = (height - txtPosition.PreferredHeight + txtPosition.Padding.Vertical) / 2;

					if (bottom == int.MaxValue)
						bottom = height - txtPosition.PreferredHeight + txtPosition.Padding.Vertical - top;

					activeLeft -= borders.Width;
					activeLeft += RECORD_LEFTPADDING - left;

				} 
				else
				{
					activeLeft += RECORD_LEFTPADDING;

					if (top == int.MaxValue)
						top = (toolBarFirst.Size.Height - txtPosition.PreferredHeight) / 2;

					if (bottom == int.MaxValue)
						bottom = toolBarFirst.Size.Height - txtPosition.PreferredHeight - top;
					
					right = 0;
				}

				leftPos3 = activeLeft;
				// The box spans the full client height; the padding computed above places the text
				// vertically.
				txtPosition.Size = new Size((int)Math.Round(textSize.Width), height );
				txtPosition.Padding = new Padding(left, top, right, bottom);

				activeLeft += txtPosition.Width - borders.Width;
				activeLeft += RECORD_LEFTPADDING - txtPosition.Padding.Right;
			}

			ShowCurrent2();
			leftPos4 = activeLeft;

			// Unlike the first strip, the second strip's width is added only when it is visible.
			if (ShowButtons2)
				activeLeft += toolBarMove.Width;

			labCount.Visible = fPosVisible;
			if (fPosVisible)
			{
				// using preffered height differently than the others because it only has one line
				int countTopPadding = (height - labCount.PreferredHeight + labCount.Padding.Vertical) / 2;
				int countBottomPadding = height - labCount.PreferredHeight + labCount.Padding.Vertical - countTopPadding;
				labCount.Padding = new Padding(RECORD_LEFTPADDING, countTopPadding, RECORD_RIGHTPADDING, countBottomPadding);
				labCount.Height = labCount.PreferredHeight;

				// The count label overlaps the preceding part by its own border width.
				leftRest = activeLeft - ImageRenderer.GetBorderSize(labCount.BorderStyle).Width;
			}
			if (fPosVisible)
			{
				labRecord.Location = new Point(leftPos1, (height - labRecord.Height) / 2);
				txtPosition.Location = new Point(leftPos3, (height - txtPosition.Height) / 2);
				labCount.Location = new Point(leftRest, (height - labCount.Height) / 2);
			}
			if (ShowButtons1)
				toolBarFirst.Location = new Point(leftPos2, (height - toolBarFirst.Height) / 2);
			if (ShowButtons2)
				toolBarMove.Location = new Point(leftPos4, (height - toolBarMove.Height) / 2);

			ResumeLayout();
		}

		/// <summary>
		/// Suspends the navigator and every child; ResumeAllLayout resumes them in reverse order
		/// and must be called once for each call here.
		/// </summary>
		private void SuspendAllLayout()
		{
			SuspendLayout();
			labRecord.SuspendLayout();
			toolBarFirst.SuspendLayout();
			txtPosition.SuspendLayout();
			toolBarMove.SuspendLayout();
			labCount.SuspendLayout();
		}

		private void ResumeAllLayout(bool performLayout)
		{
			labCount.ResumeLayout(performLayout);
			toolBarMove.ResumeLayout(performLayout);
			txtPosition.ResumeLayout(performLayout);
			toolBarFirst.ResumeLayout(performLayout);
			labRecord.ResumeLayout(performLayout);
			ResumeLayout(performLayout);
		}

		/// <summary>
		/// Identifies if any of first-case buttons are enabled in visible state.
		/// </summary>
		private bool ShowButtons1
		{
			// True when First or Previous is visible, meaning toolBarFirst has something to show.
			get
			{
				return (fVisibleButtons & NavigatorButtonFlags.First) != 0 || (fVisibleButtons & NavigatorButtonFlags.Previous) != 0;
			}
		}

		/// <summary>
		/// Identifies if any of second-case buttons are enabled in visible state.
		/// </summary>
		private bool ShowButtons2
		{
			// True when any button placed on toolBarMove is visible.
			get
			{
				return (fVisibleButtons & NavigatorButtonFlags.Next) != 0 || (fVisibleButtons & NavigatorButtonFlags.Last) != 0 ||
					(fVisibleButtons & NavigatorButtonFlags.Add) != 0 || (fVisibleButtons & NavigatorButtonFlags.Delete) != 0 ||
					(fVisibleButtons & NavigatorButtonFlags.Edit) != 0 || (fVisibleButtons & NavigatorButtonFlags.Apply) != 0 ||
					(fVisibleButtons & NavigatorButtonFlags.Cancel) != 0 || (fVisibleButtons & NavigatorButtonFlags.Update) != 0 ||
					(fVisibleButtons & NavigatorButtonFlags.Refresh) != 0;
			}
		}

		/// <summary>
		/// Makes any necessary changes to the first-case buttons layout as required by fVisibleButtons settings.
		/// </summary>
		private void ShowCurrent1()
		{
			toolBarFirst.SuspendLayout();
			// The chained assignment also stores the requested visibility as a bool in Tag, since
			// a ToolStripItem's Visible getter also depends on whether its strip is shown.
			LabelFirst.Tag = LabelFirst.Visible = (fVisibleButtons & NavigatorButtonFlags.First) != 0;
			LabelPrevious.Tag = LabelPrevious.Visible = (fVisibleButtons & NavigatorButtonFlags.Previous) != 0;

			Size size = toolBarFirst.CalcDesiredSize();
			// The strip is hidden exactly when its desired size is empty.
			toolBarFirst.Visible = size != Size.Empty;
			toolBarFirst.Size = size;

			toolBarFirst.ResumeLayout(true);
		}

		/// <summary>
		/// Makes any necessary changes to the second-case buttons layout as required by fVisibleButtons settings.
		/// </summary>
		private void ShowCurrent2()
		{
			toolBarMove.SuspendLayout();
			LabelNext.Tag = LabelNext.Visible = (fVisibleButtons & NavigatorButtonFlags.Next) != 0;
			LabelLast.Tag = LabelLast.Visible = (fVisibleButtons & NavigatorButtonFlags.Last) != 0;
			LabelAdd.Tag = LabelAdd.Visible = (fVisibleButtons & NavigatorButtonFlags.Add) != 0;
			LabelDelete.Tag = LabelDelete.Visible = (fVisibleButtons & NavigatorButtonFlags.Delete) != 0;
			LabelEdit.Tag = LabelEdit.Visible = (fVisibleButtons & NavigatorButtonFlags.Edit) != 0;
			LabelApply.Tag = LabelApply.Visible = (fVisibleButtons & NavigatorButtonFlags.Apply) != 0;
			LabelCancel.Tag = LabelCancel.Visible = (fVisibleButtons & NavigatorButtonFlags.Cancel) != 0;
			LabelUpdate.Tag = LabelUpdate.Visible = (fVisibleButtons & NavigatorButtonFlags.Update) != 0;
			LabelRefresh.Tag = LabelRefresh.Visible = (fVisibleButtons & NavigatorButtonFlags.Refresh) != 0;

			Size size = toolBarMove.CalcDesiredSize();
			toolBarMove.Visible = size != Size.Empty;
			toolBarMove.Size = size;

			toolBarMove.ResumeLayout(true);
		}

		/// <summary>
		/// Setups the RowPosition textbox.
		/// </summary>
		private void ShowCurrent(string val)
		{
			// Raising fbRowPosChange around the write keeps txtPosition_TextChanged from reading
			// the caption as a typed row number.
			fbRowPosChange = true;
			txtPosition.Text = val;
			fbRowPosChange = false;
		}

		/// <summary>
		/// Update all to reflect the new state.
		/// </summary>
		private void UpdateButtonsState()
		{
			// The single place that derives button enabling, the captions and the row error from
			// the list state, EnabledButtons, Enabled and the held button.
			if (_InitializingComponent)
				return;
			string err = ("");
			if ((cm != null) && (!DesignMode))
			{
				int iCnt = cm.Count;
				int iPos = cm.Position;
				// A position outside a non-empty list is corrected first. Example: 3 rows at
				// position -1 is set to 0; the resulting PositionChanged calls this method again
				// with the valid position, so this pass ends here.
				if ((iCnt > 0) && ((iPos < 0) || (iPos >= iCnt)))
				{
					if (iPos < 0)
						cm.Position = 0;
					else
						cm.Position = iCnt - 1;
					return;
				}
				// hasPrev first means a row exists before the current one; further down it is
				// reused to mean a row exists after it.
				bool hasPrev = (iPos > 0);

				bool _enabled = this.Enabled;
				LabelFirst.Enabled = (_enabled && hasPrev && (fEnabledButtons & NavigatorButtonFlags.First) != 0);
				// While Previous is held, the button stays enabled even at the first row, so a
				// repeat that reaches the start does not disable the pressed button.
				LabelPrevious.Enabled = (_enabled && (hasPrev || fMouseDownSource == PressState.PreviousHeld) && (_gotoPrevFlag || (fEnabledButtons & NavigatorButtonFlags.Previous) != 0));

				if (iCnt > 0)
				{
					labRecord.Enabled = _enabled;
					txtPosition.Enabled = _enabled;
					labCount.Enabled = _enabled;
					
					// Positions are shown 1-based, so position 0 appears as "1".
					ShowCurrent((iPos + 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
					txtPosition.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

					LabelEdit.Enabled = (_enabled && (fEnabledButtons & NavigatorButtonFlags.Edit) != 0);
					LabelApply.Enabled = (_enabled && (fEnabledButtons & NavigatorButtonFlags.Apply) != 0);
					LabelCancel.Enabled = (_enabled && (fEnabledButtons & NavigatorButtonFlags.Cancel) != 0);
					// The current row's IDataErrorInfo.Error becomes the error text that the
					// ErrorProvider shows on the navigator; a row without that interface leaves it
					// empty and clears any shown error.
					IDataErrorInfo ei = cm.List[iPos] as IDataErrorInfo;
					if (ei != null)
						err = ei.Error;
					hasPrev = (iPos < (iCnt - 1));
				} else {
					labRecord.Enabled = false;
					txtPosition.Enabled = false;
					labCount.Enabled = false;
					
					ShowCurrent(fCaptions.GetValueAt(3));
					txtPosition.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

					LabelEdit.Enabled = false;
					LabelApply.Enabled = false;
					LabelCancel.Enabled = false;
					hasPrev = false;
				}

				// Next follows the same held-button rule as Previous, using hasPrev in its later
				// sense of a row after the current one.
				LabelNext.Enabled = (_enabled && (hasPrev || fMouseDownSource == PressState.NextHeld) && (_gotoNextFlag || (fEnabledButtons & NavigatorButtonFlags.Next) != 0));
				LabelLast.Enabled = (_enabled && hasPrev && (fEnabledButtons & NavigatorButtonFlags.Last) != 0);
				labCount.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, fCaptions.GetValueAt(1), iCnt);
				// For an IBindingList, AllowNew and AllowRemove also gate Add and Delete; other
				// lists depend only on the flags and on Enabled, and Delete also needs at least
				// one row.
				System.ComponentModel.IBindingList bl = cm.List as System.ComponentModel.IBindingList;
				if (bl != null)
				{
					LabelAdd.Enabled = (_enabled && bl.AllowNew && (fEnabledButtons & NavigatorButtonFlags.Add) != 0);
					LabelDelete.Enabled = (_enabled && (iCnt > 0) && bl.AllowRemove && (fEnabledButtons & NavigatorButtonFlags.Delete) != 0);
				}
				else
				{
					LabelAdd.Enabled = (_enabled && (fEnabledButtons & NavigatorButtonFlags.Add) != 0);
					LabelDelete.Enabled = (_enabled && (iCnt > 0) && (fEnabledButtons & NavigatorButtonFlags.Delete) != 0);
				}
			}
			else if (DesignMode)
			{
				// In the designer each button simply mirrors its EnabledButtons flag.
				LabelFirst.Enabled = ((fEnabledButtons & NavigatorButtonFlags.First) != 0);
				LabelPrevious.Enabled = ((fEnabledButtons & NavigatorButtonFlags.Previous) != 0);
				LabelNext.Enabled = ((fEnabledButtons & NavigatorButtonFlags.Next) != 0);
				LabelLast.Enabled = ((fEnabledButtons & NavigatorButtonFlags.Last) != 0);
				LabelAdd.Enabled = ((fEnabledButtons & NavigatorButtonFlags.Add) != 0);
				LabelDelete.Enabled = ((fEnabledButtons & NavigatorButtonFlags.Delete) != 0);
				LabelEdit.Enabled = ((fEnabledButtons & NavigatorButtonFlags.Edit) != 0);
				LabelApply.Enabled = ((fEnabledButtons & NavigatorButtonFlags.Apply) != 0);
				LabelCancel.Enabled = ((fEnabledButtons & NavigatorButtonFlags.Cancel) != 0);
			}
			else
			{
				// Unbound at run time: every row button and caption is disabled and shows the
				// unbound text.
				labRecord.Enabled = false;
				txtPosition.Enabled = false;
				labCount.Enabled = false;
				
				ShowCurrent(fCaptions.GetValueAt(2));
				txtPosition.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

				labCount.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, fCaptions.GetValueAt(1), 0);
				LabelFirst.Enabled = false;
				LabelPrevious.Enabled = false;
				LabelNext.Enabled = false;
				LabelLast.Enabled = false;
				LabelDelete.Enabled = false;
				LabelAdd.Enabled = false;
				LabelEdit.Enabled = false;
				LabelApply.Enabled = false;
				LabelCancel.Enabled = false;
			}

			// Update and Refresh depend only on Enabled and their flags, in every branch, so they
			// work even without a data source.
			LabelUpdate.Enabled = ((Enabled) && ((fEnabledButtons & NavigatorButtonFlags.Update) != 0));
			
			LabelRefresh.Enabled = ((Enabled) && ((fEnabledButtons & NavigatorButtonFlags.Refresh) != 0));

			ErrorProvider ep = ErrorProvider;
			if (ep != null)
				ep.SetError(this, err);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Set the DataSource and DataMember properties.
		/// If binding fails, restores the former DS/DM pair.
		/// </summary>
		///
		/// <param name="dataSource"> The value that specifies the
		/// data source. </param>
		/// <param name="dataMember"> A property or list that allows a
		/// specific data source to be identified, if the data source is
		/// extensible. </param>
		public void SetDataBinding(object dataSource, string dataMember)
		{
			// Binds the new pair and rebinds the old one if that throws; an exception while
			// rebinding the old pair is not caught here.
			object oldDS = fDataSource;
			string oldDM = fDataMember;
			try
			{
				m_setDS(dataSource, dataMember);
			}
			catch (Exception)
			{
				m_setDS(oldDS, oldDM);
			}
		}

		/// <summary>
		/// Moves the Disposed subscription to the new source, so disposing a bound component
		/// unbinds the navigator through DataSource_Disposed.
		/// </summary>
		private void m_setDS(object ds, string dm)
		{
			if (fDataSource is IComponent)
				((IComponent)fDataSource).Disposed -= new EventHandler(DataSource_Disposed);

			fDataSource = ds;
			// BindingMemberInfo turns a null member into an empty string.
			fDataMember = new System.Windows.Forms.BindingMemberInfo(dm).BindingMember;

			if (fDataSource is IComponent)
				((IComponent)fDataSource).Disposed += new EventHandler(DataSource_Disposed);

			//update CurrencyManager
			CurrencyManager cmTmp = null;
			try
			{
				object ds1 = fDataSource;
				string dm1 = fDataMember;

				// A DataTable or an ArrayList is looked up by the source alone, ignoring the
				// member; any other source uses the source/member pair. An exception from
				// BindingContext, or from the cast when the manager is not a CurrencyManager,
				// leaves cmTmp null and the control unbound.
				if ((fDataSource is System.Data.DataTable) || (fDataSource is System.Collections.ArrayList))
				{
					cmTmp = (CurrencyManager)BindingContext[ds1];
				}
				else if (ds1 != null)
				{ // more general case: data Source & data member specified
					cmTmp = (CurrencyManager)BindingContext[ds1, dm1];
				}
			}
			catch { }

			// Subscriptions move only when the manager changes, but the state refresh below always
			// runs.
			if (!Equals(cm, cmTmp))
			{
				if (cm != null)
				{
					cm.PositionChanged -= CM_PositionChange;
					cm.ItemChanged -= CM_ItemChange;
				}

				cm = cmTmp;

				if (cm != null)
				{
					cm.PositionChanged += CM_PositionChange;
					cm.ItemChanged += CM_ItemChange;
				}
			}
			UpdateButtonsState();
		}

		private void NotifyRowPositionChanging()
		{
		}

		private void UpdateControlBinding()
		{
			// Runs after each completed action: with the position box focused, its selection is
			// collapsed; otherwise two window messages are sent to the focused control found under
			// this control.
			if (txtPosition.Focused)
				txtPosition.Select(0, 0);
			else
			{
				Control c = TextHelper.GetFocusedControl(this);
				if (c != null)
				{
					C1.Util.Win.Win32.SendMessage(c.Handle, 0x0008, IntPtr.Zero, IntPtr.Zero);
					C1.Util.Win.Win32.SendMessage(c.Handle, 0x0007, IntPtr.Zero, IntPtr.Zero);
				}
			}
		}

		private void ResetButtonState()
		{
			// Does nothing when no auto-repeat button is held; otherwise it clears the hold state,
			// stops the timer and recomputes the buttons, since Previous/Next enabling depends on
			// the hold.
			if (fMouseDownSource != PressState.None)
			{
				fMouseDownSource = PressState.None;
				tmrTimeout.Enabled = false;
				fCheckForTransition = false;
				_gotoPrevFlag = false;
				_gotoNextFlag = false;
				UpdateButtonsState();
			}
		}

		/// <summary>
		/// The hold is reset first, so a failed move also ends auto-repeat. Error handlers may turn
		/// the message box on or off and set its text and caption; a blank caption falls back to
		/// the default. Any exception raised here is swallowed.
		/// </summary>
		private void OnError(NavigatorButtonEnum btn, Exception e)
		{
			try
			{
				ResetButtonState();

				NavigatorErrorEventArgs evt = new NavigatorErrorEventArgs(btn, e);
				OnError(evt);
				if (evt.ShowErrorMessage)
				{
					string caption = evt.ErrorMessageCaption;
					if (TextHelper.IsNullOrEmptyString(caption))
						caption = GaldaZoStrings.errNavigatorErrorCaption;
					MessageBox.Show(evt.ErrorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch (Exception) {}
		}

		/// <summary>
		/// Walks up to the topmost parent and validates it when it is a ContainerControl. Without a
		/// parent the navigator itself is that container, being a UserControl. It returns true when
		/// CausesFormValidation is off or the top is not a ContainerControl.
		/// </summary>
		private bool ValidateControl()
		{
			if (fCusesValidation)
			{
				Control c = this;
				Control form = null;
				do
				{
					form = c;
					c = c.Parent;
				} while (c != null);

				if (form is ContainerControl)
					return ((ContainerControl)form).Validate();
			}
			return true;
		}

		/// <summary>
		/// Clamps an index that BeforeAction handlers may have changed: with 5 rows, 7 becomes 4
		/// and -2 becomes 0. For an empty list it ends at -1, but the moving callers require rows
		/// before they get here.
		/// </summary>
		private void ValidateIndex(NavigatorBeforeActionEventArgs e)
		{
			if (e.Index < 0)
				e.Index = 0;

			if (e.Index > cm.Count - 1)
				e.Index = cm.Count - 1;
		}

		/// <summary>
		/// Shared pattern of the move actions: BeforeAction with the proposed index, stop on
		/// Cancel, clamp, set the position, then ButtonClick and UpdateControlBinding. An exception
		/// while moving goes to OnError, and ButtonClick is still raised afterwards.
		/// </summary>
		private void GotoFirstItem()
		{
			if (cm != null && cm.Position > 0)
			{
				NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.First, 0);
				OnBeforeAction(evt);
				if (!evt.Cancel)
				{
					try
					{
						NotifyRowPositionChanging();
						ValidateIndex(evt);
						cm.Position = evt.Index;
					}
					catch (Exception e)
					{
						OnError(NavigatorButtonEnum.First, e);
					}
					OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.First));
					UpdateControlBinding();
				}
			}
		}

		private void GotoPreviousItem()
		{
			// Requires a row before the current one and no pending repeat transition.
			if (!fCheckForTransition && cm != null && cm.Position > 0)
			{
				try
				{
					// The timer's Elapsed handler is detached during the move and reattached in
					// finally, so a tick delivered while BeforeAction or ButtonClick handlers run,
					// for example inside a message box's loop, does not start a nested move.
					this.tmrTimeout.Elapsed -= new System.Timers.ElapsedEventHandler(tmrTimeout_Elapsed);
					NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Previous, cm.Position - 1);
					OnBeforeAction(evt);
					if (!evt.Cancel)
					{
						try
						{
							NotifyRowPositionChanging();
							ValidateIndex(evt);
							cm.Position = evt.Index;
						}
						catch (Exception e)
						{
							OnError(NavigatorButtonEnum.Previous, e);
						}
						OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Previous));
						UpdateControlBinding();
					}
				}
				finally { this.tmrTimeout.Elapsed += new System.Timers.ElapsedEventHandler(tmrTimeout_Elapsed); }
			}
		}

		private void GotoNextItem()
		{
			if (!fCheckForTransition && cm != null)
			{
				int rowCnt = cm.Count;
				int newPos = cm.Position + 1;
				// Example: with 5 rows at position 4, newPos is 5, which is not below 5, so
				// nothing happens.
				if (rowCnt > 0 && newPos < rowCnt)
				{
					try
					{
						this.tmrTimeout.Elapsed -= new System.Timers.ElapsedEventHandler(tmrTimeout_Elapsed);
						NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Next, newPos);
						OnBeforeAction(evt);
						if (!evt.Cancel)
						{
							try
							{
								NotifyRowPositionChanging();
								ValidateIndex(evt);
								cm.Position = evt.Index;
							}
							catch (Exception e)
							{
								OnError(NavigatorButtonEnum.Next, e);
							}
							OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Next));
							UpdateControlBinding();
						}
					}
					finally { this.tmrTimeout.Elapsed += new System.Timers.ElapsedEventHandler(tmrTimeout_Elapsed); }
				}
			}
		}

		private void GotoLastItem()
		{
			// Requires a row after the current one: Count 5 at position 4 does not move.
			if (cm != null && cm.Count > cm.Position + 1)
			{
				NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Last, cm.Count - 1);
				OnBeforeAction(evt);
				if (!evt.Cancel)
				{
					try
					{
						NotifyRowPositionChanging();
						ValidateIndex(evt);
						cm.Position = evt.Index;
					}
					catch (Exception e)
					{
						OnError(NavigatorButtonEnum.Last, e);
					}
					OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Last));
					UpdateControlBinding();
				}
			}
		}

		/// <summary>
		/// BeforeAction gets index -1. For an IBindingList the Adding handler may cancel, and then
		/// the CurrencyManager adds the new row; for any other list the Adding handler is expected
		/// to add the row itself and the manager is refreshed afterwards. ButtonClick is skipped
		/// when Adding was canceled.
		/// </summary>
		private void AddItem()
		{
			if (cm != null)
			{
				NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Add, -1);
				OnBeforeAction(evt);

				NavigatorAddingEventArgs evt1 = new NavigatorAddingEventArgs();
				if (!evt.Cancel && cm != null)
				{
					if (cm.List is IBindingList)
					{
						OnAdding(evt1);

						if (!evt1.Cancel)
						{
							try
							{
								NotifyRowPositionChanging();
								cm.AddNew();
							}
							catch (Exception e)
							{
								OnError(NavigatorButtonEnum.Add, e);
							}
						}
					}
					else
					{
						try
						{
							NotifyRowPositionChanging();
							OnAdding(evt1);
						}
						catch (Exception e)
						{
							OnError(NavigatorButtonEnum.Add, e);
						}
						cm.Refresh();
					}
					if (!evt1.Cancel)
					{
						OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Add));
						UpdateControlBinding();
					}
				}
			}
		}

		private void DeleteItem()
		{
			if (cm != null && cm.Count > 0)
			{
				NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Delete, cm.Position);
				OnBeforeAction(evt);
				// Built after BeforeAction, so the row to delete is the index left in the
				// BeforeAction arguments, which starts at the current position and is not clamped.
				NavigatorDeletingEventArgs evt1 = new NavigatorDeletingEventArgs(evt.Index);
				if (!evt.Cancel && cm != null && cm.Count > 0)
				{
					// With ConfirmDelete on, anything but OK in the dialog (message caption 5,
					// title caption 4) ends the action without Deleting or ButtonClick.
					if (fAskOnDelete == true)
					{
						if (MessageBox.Show(fCaptions.GetValueAt(5), fCaptions.GetValueAt(4), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
							return;
					}
					// An IBindingList has the row removed by the CurrencyManager unless Deleting
					// cancels; any other list relies on the Deleting handler and is refreshed
					// afterwards.
					if (cm.List is IBindingList)
					{
						OnDeleting(evt1);
						if (!evt1.Cancel)
						{
							try
							{
								cm.RemoveAt(evt1.Index);
							}
							catch (Exception e)
							{
								OnError(NavigatorButtonEnum.Delete, e);
							}
						}
					}
					else
					{
						try
						{
							OnDeleting(evt1);
						}
						catch (Exception e)
						{
							OnError(NavigatorButtonEnum.Delete, e);
						}
						cm.Refresh();
					}
					if (!evt1.Cancel)
					{
						OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Delete));
						UpdateControlBinding();
					}
				}
			}
		}

		/// <summary>
		/// Only raises Editing with the current position; starting any edit is left to its
		/// handlers.
		/// </summary>
		private void EditItem()
		{
			if (cm != null && cm.Count > 0)
			{
				NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Edit, cm.Position);
				OnBeforeAction(evt);
				if (!evt.Cancel)
				{
					try
					{
						NotifyRowPositionChanging();
						OnEditing(new NavigatorEditingEventArgs(cm.Position));
					}
					catch (Exception e)
					{
						OnError(NavigatorButtonEnum.Edit, e);
					}
					OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Edit));
					UpdateControlBinding();
				}
			}
		}

		/// <summary>
		/// Commits the pending edit of the current row through EndCurrentEdit.
		/// </summary>
		private void UpdateItem()
		{
			if (cm != null && cm.Count > 0)
			{
				NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Apply, -1);
				OnBeforeAction(evt);
				if (!evt.Cancel)
				{
					try
					{
						NotifyRowPositionChanging();
						cm.EndCurrentEdit();
					}
					catch (Exception e)
					{
						OnError(NavigatorButtonEnum.Apply, e);
					}
					OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Apply));
					UpdateControlBinding();
				}
			}
		}

		/// <summary>
		/// Discards the pending edit of the current row through CancelCurrentEdit.
		/// </summary>
		private void CancelItem()
		{
			if (cm != null && cm.Count > 0)
			{
				NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Cancel, -1);
				OnBeforeAction(evt);
				if (!evt.Cancel)
				{
					try
					{
						cm.CancelCurrentEdit();
						NotifyRowPositionChanging();
					}
					catch (Exception e)
					{
						OnError(NavigatorButtonEnum.Cancel, e);
					}
					OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Cancel));
					UpdateControlBinding();
				}
			}
		}

		/// <summary>
		/// ItemUpdate handler.
		/// </summary>
		private void DoUpdateData()
		{
			// Works with or without a bound list: it commits the current edit, raises UpdateData
			// for the application's own save, and refreshes the manager even when one of those
			// steps failed.
			NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Update, -1);
			OnBeforeAction(evt);
			if (!evt.Cancel)
			{
				try
				{
					NotifyRowPositionChanging();
					if (cm != null)
						cm.EndCurrentEdit();
					OnUpdateData(EventArgs.Empty);
				}
				catch (Exception e)
				{
					OnError(NavigatorButtonEnum.Update, e);
				}
				if (cm != null)
					cm.Refresh();
				OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Update));
				UpdateControlBinding();
			}
		}

		/// <summary>
		/// ItemFresh handler.
		/// </summary>
		private void DoRefreshData()
		{
			// Mirrors DoUpdateData but cancels the current edit before raising RefreshData, then
			// refreshes the manager.
			NavigatorBeforeActionEventArgs evt = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Refresh, -1);
			OnBeforeAction(evt);
			if (!evt.Cancel)
			{
				try
				{
					if (cm != null)
						cm.CancelCurrentEdit();
					NotifyRowPositionChanging();
					OnRefreshData(EventArgs.Empty);
				}
				catch (Exception e)
				{
					OnError(NavigatorButtonEnum.Refresh, e);
				}
				if (cm != null)
					cm.Refresh();
				OnButtonClick(new NavigatorButtonClickEventArgs(NavigatorButtonEnum.Refresh));
				UpdateControlBinding();
			}
		}

		/// <summary>
		/// Moves one row or one page and stops at the ends. Example with PageSize 10: going back a
		/// page from 15 gives 5, and from 4 jumps to 0. With 20 rows (last index 19), going forward
		/// a page from 5 gives 15, and from 12 jumps to 19. The caller must have a bound manager.
		/// </summary>
		private void MoveBy(bool backward, bool byPage)
		{
			int nPos = cm.Position;
			if (backward)
			{
				if (nPos > 0 && !byPage)
				{
					cm.Position = nPos - 1;
					return;
				}
				if (nPos >= PageSize && byPage)
				{
					cm.Position = nPos - PageSize;
					return;
				}
				if (nPos != 0)
					cm.Position = 0;
			}
			else
			{
				int nEnd = cm.Count - 1;
				if (nPos < nEnd && !byPage)
				{
					cm.Position = nPos + 1;
					return;
				}
				if (nPos <= nEnd - PageSize && byPage)
				{
					cm.Position = nPos + PageSize;
					return;
				}
				if (nPos != nEnd)
					cm.Position = nEnd;
			}
		}

		private bool OnNcHitTest(ref Message m)
		{
			// Screen coordinates from lParam are turned into client coordinates and then offset by
			// the border, since client coordinates start inside it.
			Point pt = PointToClient(new Point(C1.Util.Win.Win32.GET_X_LPARAM(m.LParam), C1.Util.Win.Win32.GET_Y_LPARAM(m.LParam)));
			Size border = ImageRenderer.GetBorderSize(BorderStyle);
			pt.Offset(border.Width, border.Height);
			// Points outside the window hit nothing. Points on the border count as client area in
			// the designer and as transparent at run time, so the mouse message goes to the window
			// beneath. Interior points return false and stay with the default handling.
			if (pt.X < 0 || pt.X >= Width || pt.Y < 0 || pt.Y >= Height)
				m.Result = (IntPtr)HTNOWHERE;
			else if (pt.X < border.Width || pt.Y < border.Height || pt.X >= Width - border.Width || pt.Y >= Height - border.Height)
				m.Result = DesignMode ? (IntPtr)HTCLIENT : (IntPtr)HTTRANSPARENT;
			else
				return false;
			return true;
		}

		private void PaintNonClientArea()
		{
			// The renderer paints the frame; without one nothing is drawn.
			if (FTheme != null)
				FTheme.PaintNavigator(this);
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m"></param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Before base: client-area UI Automation requests at run time get the provider, and
			// border hit tests are answered by OnNcHitTest. After base: non-client painting is
			// replaced by the renderer's, and a border result from the default hit test becomes
			// transparent.
			int msg = m.Msg;
			if (msg != WM_GETOBJECT)
			{
				if (msg == WM_NCHITTEST && OnNcHitTest(ref m))
					return;
			}
			else if (m.LParam == (IntPtr)OBJID_CLIENT && !DesignMode)
			{
				m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaElement);
				return;
			}
			base.WndProc(ref m);

			msg = m.Msg;
			if (msg != WM_NCHITTEST)
			{
				if (msg == WM_NCPAINT)
				{
					PaintNonClientArea();
					m.Result = IntPtr.Zero;
					return;
				}
			}
			else if ((int)m.Result == HTBORDER)
				m.Result = (IntPtr)HTTRANSPARENT;
		}

        /// <summary>
        /// Causes the VisualStyleChanged event. It is called when the value of
        /// VisualStyle property is changed.
        /// </summary>
        /// <param name="e">
        /// An EventArgs that contains the event data.
        /// </param>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
			// Handlers are read from the Events list by key, as in every On... raiser below.
			EventHandler eh = (EventHandler)(this.Events[EVENT_VISUALSTYLECHANGED]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Returns the size of a rectangular area into which this control can be fitted.
        /// </summary>
        /// <param name="proposedSize">The custom-sized area for a control.</param>
        /// <returns></returns>
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            // During initialization CalcControlSize returns Size.Empty.
            return AutoSize ? CalcControlSize() : base.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// Occurs when the VisualStyle property has changed.
        /// </summary>
        [C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        [C1Category("Property Changed")]
        public event EventHandler VisualStyleChanged
        {
			add
			{
				this.Events.AddHandler(EVENT_VISUALSTYLECHANGED, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_VISUALSTYLECHANGED, value);
			}
        }

        /// <summary>
        /// Occurs when the Position has changed.
        /// </summary>
		[C1Description("C1DbNavigator.PositionChanged", "Occurs when the Position has changed.")]
		[C1Category("Data")]
        public event EventHandler PositionChanged
        {
			// Raised from CM_PositionChange after the buttons have been refreshed.
			add
			{
				this.Events.AddHandler(EVENT_POSITIONCHANGED, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_POSITIONCHANGED, value);
			}
        }

        /// <summary>
        /// Raises the PositionChanged event when
        /// the Position is changed..
        /// </summary>
        /// <param name="e">
        /// An EventArgs that contains the event data.
        /// </param>
        protected virtual void OnPositionChanged(EventArgs e)
        {
			EventHandler eh = (EventHandler)(this.Events[EVENT_POSITIONCHANGED]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Occurs when the current row has been modified, some of its fields changed.
        /// </summary>
		[C1Description("C1DbNavigator.ItemChanged", "Occurs when the current row has been modified, some of its fields changed.")]
		[C1Category("Data")]
        public event System.Windows.Forms.ItemChangedEventHandler ItemChanged
        {
			// Raised from CM_ItemChange after the buttons have been refreshed.
			add
			{
				this.Events.AddHandler(EVENT_ITEMCHANGED, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_ITEMCHANGED, value);
			}
        }

        /// <summary>
        /// Raises the ItemChanged event when
        /// the Item is changed..
        /// </summary>
        /// <param name="e">
        /// An ItemChangedEventArgs that contains the event data.
        /// </param>
        protected virtual void OnItemChanged(System.Windows.Forms.ItemChangedEventArgs e)
        {
			System.Windows.Forms.ItemChangedEventHandler eh = (System.Windows.Forms.ItemChangedEventHandler)(this.Events[EVENT_ITEMCHANGED]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Occurs when a button is clicked, before the action is executed.
        /// </summary>
		[C1Description("C1DbNavigator.BeforeAction", "Occurs when a button is clicked, before the action is executed.")]
		[C1Category("Behavior")]
		public event NavigatorBeforeActionEventHandler BeforeAction
        {
			// Each action and each typed row number raise this with a target index; handlers can
			// cancel or, for moves, change Index, which is then clamped.
			add
			{
				this.Events.AddHandler(EVENT_BEFOREACTION, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_BEFOREACTION, value);
			}
        }

        /// <summary>
        /// Raises the BeforeAction event when
        /// the Action is changed..
        /// </summary>
        /// <param name="e">
        /// An NavigatorBeforeActionEventArgs that contains the event data.
        /// </param>
        protected virtual void OnBeforeAction(NavigatorBeforeActionEventArgs e)
        {
			NavigatorBeforeActionEventHandler eh = (NavigatorBeforeActionEventHandler)(this.Events[EVENT_BEFOREACTION]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Occurs when Add button is pressed.
        /// </summary>
		[C1Description("C1DbNavigator.Adding", "Occurs when Add button is pressed.")]
		[C1Category("Data")]
        public event NavigatorAddingEventHandler Adding
        {
			// For an IBindingList handlers may cancel the add; for other lists they must add the
			// row themselves.
			add
			{
				this.Events.AddHandler(EVENT_ADDING, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_ADDING, value);
			}
        }

        /// <summary>
        /// Raises the Adding event when
        /// the Add button is pressed.
        /// </summary>
        /// <param name="e">
        /// An NavigatorAddingEventArgs that contains the event data.
        /// </param>
        protected virtual void OnAdding(NavigatorAddingEventArgs e)
        {
			NavigatorAddingEventHandler eh = (NavigatorAddingEventHandler)(this.Events[EVENT_ADDING]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Occurs when Delete button is pressed.
        /// </summary>
		[C1Description("C1DbNavigator.Deleting", "Occurs when Delete button is pressed.")]
		[C1Category("Data")]
        public event NavigatorDeletingEventHandler Deleting
        {
			// Index is the row about to be removed; for lists other than IBindingList the handler
			// performs the removal.
			add
			{
				this.Events.AddHandler(EVENT_DELETING, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_DELETING, value);
			}
        }

        /// <summary>
        /// Raises the Deleting event when
        /// the Deleting state is changed..
        /// </summary>
        /// <param name="e">
        /// An NavigatorDeletingEventArgs that contains the event data.
        /// </param>
        protected virtual void OnDeleting(NavigatorDeletingEventArgs e)
        {
			NavigatorDeletingEventHandler eh = (NavigatorDeletingEventHandler)(this.Events[EVENT_DELETING]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Occurs when Edit button is pressed.
        /// </summary>
		[C1Description("C1DbNavigator.Editing", "Occurs when Edit button is pressed.")]
		[C1Category("Data")]
        public event NavigatorEditingEventHandler Editing
        {
			// Raised by the Edit button with the current position; the navigator itself changes
			// nothing.
			add
			{
				this.Events.AddHandler(EVENT_EDITING, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_EDITING, value);
			}
        }

        /// <summary>
        /// Raises the Editing event when
        /// the Editing is raised.
        /// </summary>
        /// <param name="e">
        /// An NavigatorEditingEventArgs that contains the event data.
        /// </param>
        protected virtual void OnEditing(NavigatorEditingEventArgs e)
        {
			NavigatorEditingEventHandler eh = (NavigatorEditingEventHandler)(this.Events[EVENT_EDITING]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Occurs when Update button is pressed.
        /// </summary>
		[C1Description("C1DbNavigator.UpdateData", "Occurs when Update button is pressed.")]
		[C1Category("Data")]
        public event EventHandler UpdateData
        {
			// Raised after the current edit is committed and before the manager refreshes.
			add
			{
				this.Events.AddHandler(EVENT_UPDATEDATA, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_UPDATEDATA, value);
			}
        }

        /// <summary>
        /// Raises the UpdateData event when
        /// the Update button is pressed.
        /// </summary>
        /// <param name="e">
        /// An EventArgs that contains the event data.
        /// </param>
        protected virtual void OnUpdateData(EventArgs e)
        {
			EventHandler eh = (EventHandler)(this.Events[EVENT_UPDATEDATA]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Occurs when Refresh button is pressed.
        /// </summary>
		[C1Description("C1DbNavigator.RefreshData", "Occurs when Refresh button is pressed.")]
		[C1Category("Data")]
        public event EventHandler RefreshData
        {
			// Raised after the current edit is canceled and before the manager refreshes.
			add
			{
				this.Events.AddHandler(EVENT_REFRESHDATA, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_REFRESHDATA, value);
			}
        }

        /// <summary>
        /// Raises the RefreshData event when
        /// the Refresh button is pressed.
        /// </summary>
        /// <param name="e">
        /// An EventArgs that contains the event data.
        /// </param>
        protected virtual void OnRefreshData(EventArgs e)
        {
			EventHandler eh = (EventHandler)(this.Events[EVENT_REFRESHDATA]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Occurs when a navigator button has been pressed, after the button action is performed.
        /// </summary>
		[C1Description("C1DbNavigator.ButtonClick", "Occurs when a navigator button has been pressed, after the button action is performed.")]
		[C1Category("Behavior")]
		public event NavigatorButtonClickEventHandler ButtonClick
        {
			// Raised after the action, including after a failed one, but not when BeforeAction
			// canceled it.
			add
			{
				this.Events.AddHandler(EVENT_BUTTONCLICK, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_BUTTONCLICK, value);
			}
        }

        /// <summary>
        /// Raises the ButtonClick event when
        /// the button is clicked..
        /// </summary>
        /// <param name="e">
        /// An NavigatorButtonClickEventArgs that contains the event data.
        /// </param>
        protected virtual void OnButtonClick(NavigatorButtonClickEventArgs e)
        {
			NavigatorButtonClickEventHandler eh = (NavigatorButtonClickEventHandler)(this.Events[EVENT_BUTTONCLICK]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Occurs when an exceptions is thrown performing an action on button click.
        /// </summary>
		[C1Description("C1DbNavigator.Error", "Occurs when an exceptions is thrown performing an action on button click.")]
		[C1Category("Behavior")]
		public event NavigatorErrorEventHandler Error
        {
			// The arguments carry the button and the exception, and decide whether OnError shows a
			// message box.
			add
			{
				this.Events.AddHandler(EVENT_ERROR, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_ERROR, value);
			}
        }

        /// <summary>
        /// Raises the Error event when
        /// the something wrong.
        /// </summary>
        /// <param name="e">
        /// An NavigatorErrorEventArgs that contains the event data.
        /// </param>
        protected virtual void OnError(NavigatorErrorEventArgs e)
        {
			NavigatorErrorEventHandler eh = (NavigatorErrorEventHandler)(this.Events[EVENT_ERROR]);
			if (eh != null)
				eh(this, e);
        }

        /// <summary>
        /// Event fired when the value of ButtonCursor property is changed.
        /// </summary>
		[C1Description("C1DbNavigator.ButtonCursorChanged", "Event fired when the value of ButtonCursor property is changed.")]
		[C1Category("Property Changed")]
		public event EventHandler ButtonCursorChanged
		{
			// Raised by the ButtonCursor setter only when the cursor changes.
			add
			{
				this.Events.AddHandler(EVENT_BUTTONCURSORCHANGED, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_BUTTONCURSORCHANGED, value);
			}
		}
    
		/// <summary>
		/// Raises the ButtonCursorChanged event. Fired when the value of ButtonCursor property is changed.
		/// </summary>
		/// <param name="e">
		/// An EventArgs that contains the event data.
		/// </param>
		protected virtual void OnButtonCursorChanged(EventArgs e)
		{
			EventHandler eh = (EventHandler)(this.Events[EVENT_BUTTONCURSORCHANGED]);
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Wheel up (positive Delta) moves back and wheel down moves forward; with Ctrl held the
		/// step is PageSize rows.
		/// </summary>
		private void txtPosition_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (cm == null || cm.Count == 0)
				return;

			MoveBy(e.Delta > 0, (Control.ModifierKeys & Keys.Control) == Keys.Control);
			txtPosition.SelectAll();
		}

		///////////////////////////////////////////////
		/// 
		/// TextBox Event Handlers
		/// 
		//////////////////////////////////////////////
        
		private void labRecord_Click(object sender, EventArgs e)
		{
			// Lets the record caption act as a pointer to the row-number box.
			txtPosition.Focus();
		}

		private void txtPosition_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Up/Down step one row, Home/End jump to the ends, PageUp/PageDown (Prior/Next) step
			// by PageSize. Other keys keep their normal behavior because they are not marked
			// handled.
			if (cm == null || cm.Count == 0)
				return;

			if (e.KeyCode == System.Windows.Forms.Keys.Up)
				MoveBy(true, false);
			else if (e.KeyCode == System.Windows.Forms.Keys.Down)
				MoveBy(false, false);
			else if (e.KeyCode == System.Windows.Forms.Keys.Home)
				cm.Position = 0;
			else if (e.KeyCode == System.Windows.Forms.Keys.End)
				cm.Position = cm.Count - 1;
			else if (e.KeyCode == System.Windows.Forms.Keys.Prior)
				MoveBy(true, true);
			else if (e.KeyCode == System.Windows.Forms.Keys.Next)
				MoveBy(false, true);
			else
				return;

			// The new row number is selected so the next typed digits replace it.
			txtPosition.SelectAll();
			e.Handled = true;
		}

		private void txtPosition_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Control characters such as Backspace and digits go through; every other character is
			// dropped, so only row numbers can be typed.
			if (e.KeyChar < ' ' || char.IsDigit(e.KeyChar))
				return;
			e.Handled = true;
		}

		///////////////////////////////////////////////
		///
		/// DataSource Event Handlers
		///
		//////////////////////////////////////////////

		private void DataSource_Disposed(object sender, EventArgs e)
		{
			// A disposed source is unbound by rebinding to nothing.
			m_setDS(null, "");
		}

		private void CM_ItemChange(object sender, System.Windows.Forms.ItemChangedEventArgs e)
		{
			// The state is refreshed before handlers run, so they see up-to-date buttons and
			// captions.
			UpdateButtonsState();
			OnItemChanged(e);
		}

		private void CM_PositionChange(object sender, EventArgs e)
		{
			UpdateButtonsState();
			OnPositionChanged(e);
		}

		///////////////////////////////////////////////
		/// 
		/// TextBox Event Handlers
		/// 
		//////////////////////////////////////////////
        
		private void txtPosition_TextChanged(object sender, EventArgs e)
		{
			// Typed text is read as a 1-based row number, and anything unparsable becomes -1.
			// Example with 5 rows: "3" targets position 2, while "7" targets 6 and arrives at
			// BeforeAction already canceled, so a handler can still inspect or overrule it.
			if (!fbRowPosChange && cm != null)
			{
				int pos;
				try
				{
					pos = int.Parse(txtPosition.Text, System.Globalization.CultureInfo.InvariantCulture) - 1;
				}
				catch (Exception)
				{
					pos = -1;
				}

				NavigatorBeforeActionEventArgs args = new NavigatorBeforeActionEventArgs(NavigatorButtonEnum.Position, pos);
				if (pos < 0 || pos >= cm.Count)
					args.Cancel = true;
				OnBeforeAction(args);
				if (!args.Cancel)
				{
					cm.Position = args.Index;
				}
			}
			// Raised for every text change, including the ones the navigator writes itself.
			OnTextChanged(e);
		}

        ///////////////////////////////////////////////
        /// 
        /// Service Event Handlers
        /// 
        //////////////////////////////////////////////
        
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
			// Dispatch for mouse clicks; unlike ClickButton it checks neither Enabled nor the
			// held-button flags, and form validation for clicks already ran in
			// toolBar_BeforeMouseDown.
			if (e.ClickedItem.Equals(this.LabelFirst))
				GotoFirstItem();
			else if (e.ClickedItem.Equals(this.LabelPrevious))
				GotoPreviousItem();
			else if (e.ClickedItem.Equals(this.LabelNext))
				GotoNextItem();
			else if (e.ClickedItem.Equals(this.LabelLast))
				GotoLastItem();
			else if (e.ClickedItem.Equals(this.LabelAdd))
				AddItem();
			else if (e.ClickedItem.Equals(this.LabelDelete))
				DeleteItem();
			else if (e.ClickedItem.Equals(this.LabelEdit))
				EditItem();
			else if (e.ClickedItem.Equals(this.LabelApply))
				UpdateItem();
			else if (e.ClickedItem.Equals(this.LabelCancel))
				CancelItem();
			else if (e.ClickedItem.Equals(this.LabelUpdate))
				DoUpdateData();
			else if (e.ClickedItem.Equals(this.LabelRefresh))
				DoRefreshData();
        }

        /// <summary>
        /// One auto-repeat tick. It stops when the held button has been released or when the
        /// navigator's form is no longer active; it moves only while the mouse is still over the
        /// held button; then it re-arms the single-shot timer. Sliding off the button pauses the
        /// repeat without ending it.
        /// </summary>
        private void tmrTimeout_Elapsed(Object sender, System.Timers.ElapsedEventArgs e)
        {
			if (fMouseDownSource == PressState.None)
				return;

			// The strip that owns the held button, needed for hit testing and for ending its
			// pressed state.
			HighlightingToolBar tb = (HighlightingToolBar)(fMouseDownSource == PressState.PreviousHeld ? LabelPrevious.Owner : LabelNext.Owner);

			System.Windows.Forms.Form root = FindForm();
			System.Windows.Forms.Form af = System.Windows.Forms.Form.ActiveForm;
			bool deactivated = false;
			// Finds the form that decides activation: an MDI child is inactive when its parent is
			// not the active form or it is not the active child; a top-level form is inactive when
			// it is not Form.ActiveForm; nested forms are walked up to their parent's form.
			while (true)
			{
				if (root.IsMdiChild)
				{
					deactivated = !Equals(root.MdiParent, af) || !Equals(root.MdiParent.ActiveMdiChild, root);
					break;
				}

				if (root.Parent == null)
				{
					deactivated = !Equals(root, af);
					break;
				}

				root = root.Parent.FindForm();
			}

			// When the button is released or the form is deactivated, a synthetic left-button
			// release ends the strip's pressed state and the strip's handle is recreated.
			// fCheckForTransition stays true so no move follows, and the timer is not re-armed.
			if ((System.Windows.Forms.Control.MouseButtons & System.Windows.Forms.MouseButtons.Left) == 0 | deactivated)
			{
				fCheckForTransition = true;
				C1.Util.Win.Win32.SendMessage(tb.Handle, WM_LBUTTONUP, IntPtr.Zero, IntPtr.Zero);
				tb.DoRecreateHandle();
				return;
			}

			// fCheckForTransition is false only on the first tick after a press, so the interval
			// drops from MoveDelayFirst to MoveDelayNext once.
			if (!fCheckForTransition)
				tmrTimeout.Interval = fMoveNextDelay;
			fCheckForTransition = false;

			// The flag is cleared so GotoPreviousItem/GotoNextItem can move; finally raises it
			// again while a button is still held, blocking extra moves until the next tick.
			try
			{
				if (fMouseDownSource == PressState.PreviousHeld && LabelPrevious.Enabled && !_gotoPrevFlag && LabelPrevious.Bounds.Contains(tb.PointToClient(System.Windows.Forms.Control.MousePosition)))
					GotoPreviousItem();
				else if (fMouseDownSource == PressState.NextHeld && LabelNext.Enabled && !_gotoNextFlag && LabelNext.Bounds.Contains(tb.PointToClient(System.Windows.Forms.Control.MousePosition)))
					GotoNextItem();
			}
			finally { fCheckForTransition = fMouseDownSource != PressState.None; }

			if (TextHelper.IsWindows9x)
			{
				tmrTimeout.Enabled = true;
				tmrTimeout.Enabled = false;
			}
			// AutoReset is false, so the timer fires again only because it is re-enabled here.
			tmrTimeout.Enabled = true;
        }

		/// <summary>
		/// A failed form validation cancels the press, so neither a click nor an auto-repeat
		/// starts.
		/// </summary>
		private void toolBar_BeforeMouseDown(object sender, CancelEventArgs e)
		{
			// Validate before moving
			e.Cancel = !ValidateControl();
		}

		/// <summary>
		/// Auto-repeat starts only for the left button pressed over Previous or Next, and only when
		/// no repeat timer is already running.
		/// </summary>
		private void toolBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Button Scroll
			if ((e.Button & System.Windows.Forms.MouseButtons.Left) != 0)
				if (!tmrTimeout.Enabled)
				{
					HighlightingToolBar tb = (HighlightingToolBar)sender;
					Point mousePosition = tb.PointToClient(System.Windows.Forms.Control.MousePosition);
					bool prev = tb.Items.Contains(LabelPrevious);
					prev = prev && LabelPrevious.Bounds.Contains(mousePosition);
					bool next = tb.Items.Contains(LabelNext);
					next = next && LabelNext.Bounds.Contains(mousePosition);
					if (!(prev || next))
						return;
					if (fMoveFirstDelay > 0)
					{
						tmrTimeout.Interval = fMoveFirstDelay;
						fCheckForTransition = false;
						// The first tick comes after MoveDelayFirst; the tick handler switches to
						// MoveDelayNext.
						fMouseDownSource = prev ? PressState.PreviousHeld : PressState.NextHeld;
						tmrTimeout.Enabled = true;
					}
				}
		}

		private void toolBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any mouse release on either strip ends auto-repeat.
			ResetButtonState();
		}

		///////////////////////////////////////////////
		/// 
		/// Row segment Event Handlers
		/// 
		//////////////////////////////////////////////
		
		private void txtPosition_GotFocus(object sender, System.EventArgs e)
		{
			// Select all record number and hide caret
			txtPosition.SelectAll();
			// Paired with ShowCaret in txtPosition_Leave, so the caret is hidden only while the
			// box has focus.
			C1.Util.Win.Win32.HideCaret(txtPosition.Handle);
		}

		private void txtPosition_Click(object sender, System.EventArgs e)
		{
			// Clicking the box selects the whole number, like focusing it does.
			txtPosition.SelectAll();
		}

		private void txtPosition_Leave(object sender, System.EventArgs e)
		{
			// also restores caret visibility
			C1.Util.Win.Win32.ShowCaret(txtPosition.Handle);
		}

        /// <summary>
        /// Occurs when the Enabled property value changes.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data. </param>
        protected override void OnEnabledChanged(EventArgs e)
        {
			// Every computed enabled state includes Enabled, so the buttons are recomputed when it
			// changes.
			base.OnEnabledChanged(e);
			this.UpdateButtonsState();
        }

        #endregion

        #region IVisualStyled Members

        /// <summary>
        /// Explicit interface members forward to the protected style methods, so callers through
        /// the interface get the same ambient checks.
        /// </summary>
        void IVisualStyled.ResetVisualStyle()
        {
            this.ResetVisualStyle();
        }

        void IVisualStyled.ResetVisualStyleBaseStyle()
        {
            this.ResetVisualStyleBaseStyle();
        }

        bool IVisualStyled.ShouldSerializeVisualStyle()
        {
            return this.ShouldSerializeVisualStyle();
        }

        bool IVisualStyled.ShouldSerializeVisualStyleBaseStyle()
        {
            return this.ShouldSerializeVisualStyleBaseStyle();
        }

        #endregion

		#region UI Automation

		/// <summary>
		/// Created and subscribed on first use, from WM_GETOBJECT or UiaElement; Dispose
		/// unsubscribes it.
		/// </summary>
		internal DbNavigatorProvider UiaProvider
		{
			get
			{
				if (_uiaProvider == null)
				{
					_uiaProvider = new DbNavigatorProvider(this);
					_uiaProvider.Subscribe();
				}
				return _uiaProvider;
			}
		}

        /// <summary>
        /// Represents an automation element for the component.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRawElementProviderSimple UiaElement
		{
			get
			{
				return UiaProvider;
			}
		}

		#endregion

		#region Keyboard

		/// <summary>
		/// Processes a dialog key.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Plain Tab cycles forward through _tabList from the button that is selected or the
			// box that has focus, wrapping to the start and skipping hidden entries. Shift is not
			// tested, so Shift+Tab also moves forward. If nothing is current, the index runs to
			// the end and wraps, starting at LabelFirst.
			Keys key = (keyData & Keys.KeyCode);

			if ((keyData & (Keys.Control | Keys.Alt)) == 0 && key == Keys.Tab)
			{
				int index = 0;

				for (; index < _tabList.Count; index++)
				{
					HighlightingToolButton item = _tabList[index] as HighlightingToolButton;
					if (item != null && item.Selected)
						break;

					C1TextBox box = _tabList[index] as C1TextBox;
					if (box != null && box.Focused)
						break;
				}

				do
				{
					// The increment happens before the visibility test, so the current entry is
					// never chosen again unless the whole list is walked.
					if (++index >= _tabList.Count)
						index = 0;

					HighlightingToolButton item = _tabList[index] as HighlightingToolButton;
					if (item != null && item.Visible )
					{
						// A button gets focus by focusing its strip, marking the button there and
						// selecting it.
						item.GetCurrentParent().Focus();
						(item.GetCurrentParent() as HighlightingToolBar).FocusButton(item);
						item.Select();
						break;
					}

					C1TextBox box = _tabList[index] as C1TextBox;
					if (box != null && box.Visible)
					{
						box.Focus();
						break;
					}
				} while (true);

				// Tab is consumed here, so focus stays inside the navigator instead of moving to
				// the next form control.
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		internal void ProcessKeyInternal(Keys keys)
		{
			// Lets other code route a key through the navigator's Tab handling.
			ProcessDialogKey( keys);
		}

		#endregion

		#region Themes

		/// <summary>
		/// Reports whether a custom theme is in effect, as set by ThemeChanged.
		/// </summary>
		bool IThemeHost.UseTheme
		{
			get
			{
				return _usingTheme;
			}
		}

		/// <summary>
		/// The host allows a theme to change any property.
		/// </summary>
		bool IThemeHost.CanChangeProperty(string propertyName)
		{
			return true;
		}

		/// <summary>
		/// Null unless ThemeChanged has applied a theme with Custom style.
		/// </summary>
		ThemeProxy IThemeHost.ThemeProxy
		{
			get
			{
				return _themeProxy;
			}
		}

		/// <summary>
		/// Theme key prefix; the legacy path is used while none is set.
		/// </summary>
		internal string RootPath
		{
			get
			{
				if (_currentThemePath == null)
					return LegacyRootPath;
				return _currentThemePath;
			}
			set
			{
				_currentThemePath = value;
			}
		}

		/// <summary>
		/// Reloads the built-in images, discarding any entries SetImage replaced for an earlier
		/// theme.
		/// </summary>
		private void LoadImages()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(C1DbNavigator));
			this._bwImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("bwImageList.ImageStream")));
			this._colorImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("colorImageList.ImageStream")));
		}

		/// <summary>
		/// Each button's image is looked up under RootPath + "Images\" + list name + "\" + button
		/// name; for example the legacy path with "Hot" and Next gives
		/// "GaldaZoLegacy\C1DbNavigator\Images\Hot\Next". Entries the theme lacks keep the built-in
		/// image at that button's ImageIndex.
		/// </summary>
		private void SetImage(string button, System.Windows.Forms.ImageList list)
		{
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\First"))
				list.Images[this.LabelFirst.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\First");
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\Previous"))
				list.Images[this.LabelPrevious.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\Previous");
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\Next"))
				list.Images[this.LabelNext.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\Next");
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\Last"))
				list.Images[this.LabelLast.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\Last");
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\Add"))
				list.Images[this.LabelAdd.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\Add");
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\Delete"))
				list.Images[this.LabelDelete.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\Delete");
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\Edit"))
				list.Images[this.LabelEdit.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\Edit");
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\Apply"))
				list.Images[this.LabelApply.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\Apply");
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\Cancel"))
				list.Images[this.LabelCancel.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\Cancel");
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\Update"))
				list.Images[this.LabelUpdate.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\Update");
			if (_themeProxy.HasValue(RootPath + @"Images\" + button + @"\Refresh"))
				list.Images[this.LabelRefresh.ImageIndex] = _themeProxy.GetImage(RootPath + @"Images\" + button + @"\Refresh");
		}

		/// <summary>
		/// Applies the specified theme to the control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// Creates the theme proxy and parser under RootPath, and restores the built-in images
			// before any theme images are applied.
			VisualStyle2 parser;
			VisualStyle2.Create(theme, RootPath, out _themeProxy, out parser);
			LoadImages();

			if (theme == null)
			{
				_usingTheme = false;
				// The control font is reset only if it is still the font a theme set, and the
				// labels get the reset font.
				if (Font.Equals(_themeFont))
				{
					ResetFont();
					labCount.Font = Font;
					labRecord.Font = Font;
					_themeFont = null;
				}

				// Child controls are told to drop the theme as well.
				txtPosition.ThemeChanged(theme);
				toolBarFirst.ThemeChanged(theme);
				toolBarMove.ThemeChanged(theme);

				VisualStyle v = VisualStyle.Office2010Blue; // we need something to clear
				VisualStyle = v; // this block is used when themes are switched runtime
				VisualStyle = VisualStyle.Custom;

				labCount.VisualStyle = v;
				labRecord.VisualStyle = v;

				// Padding returns to 0, undoing the padding of 4 set for a custom theme.
				Padding = new Padding(0);

				txtPosition.VisualStyle = v;
				toolBarFirst.VisualStyle = v;
				toolBarMove.VisualStyle = v;
				_themeProxy = null;
			}
			else
			{
				// The theme may name a standard style; Custom means the theme itself supplies
				// border, padding, font, colors and images.
				VisualStyle v = _themeProxy.GetValue(RootPath + "VisualStyle", VisualStyle.Custom);
				if (v == VisualStyle.Custom)
				{
					SuspendLayout();
					VisualStyle = VisualStyle.Office2010Blue; // we need something to clear
					VisualStyle = VisualStyle.Custom; // this block is used when themes are switched runtime
					// A custom theme uses a single border and a padding of 4 around the parts.
					BorderStyle = BorderStyle.FixedSingle;
					Padding = new Padding(4);
					if (_themeProxy.HasValue(RootPath + "Font"))
					{
						Font = _themeFont = _themeProxy.GetFont(RootPath + "Font");
						labCount.Font = Font;
						labRecord.Font = Font;
					}
					else
						if (Font.Equals(_themeFont))
					{
						ResetFont();
						labCount.Font = Font;
						labRecord.Font = Font;
						_themeFont = null;
					}

					// Set before the renderer is applied so layout and images use theme sizing;
					// the renderer is built from the theme parser on top of an office base style.
					_usingTheme = true;
					FTheme = (INavigatorRenderer)ControlAppearance.GetRenderer(this.GetType(), VisualStyle.Office2010Blue, parser);
					FTheme.ApplyTheme(this);

					// Each color and background setting is applied only when the theme defines it.
					if (_themeProxy.HasValue(RootPath + "ForeColor"))
						ForeColor = _themeProxy.GetColor(RootPath + "ForeColor");
					if (_themeProxy.HasValue(RootPath + "BackColor"))
						BackColor = _themeProxy.GetColor(RootPath + "BackColor");
					if (_themeProxy.HasValue(RootPath + "BackgroundImage"))
						BackgroundImage = _themeProxy.GetImage(RootPath + "BackgroundImage");
					if (_themeProxy.HasValue(RootPath + "BackgroundImageLayout"))
						BackgroundImageLayout = _themeProxy.GetValue(RootPath + "BackgroundImageLayout", ImageLayout.None);

					if (_themeProxy.HasValue(RootPath + @"Label\ForeColor"))
					{
						labRecord.ForeColor = _themeProxy.GetColor(RootPath + @"Label\ForeColor");
						labCount.ForeColor = labRecord.ForeColor;
					}
					// Labels stay transparent so the themed background shows through.
					labRecord.BackColor = Color.Transparent;
					labCount.BackColor = Color.Transparent;
					((IRootPathHost)txtPosition).RootPath = RootPath + @"TextBox\";
					txtPosition.ThemeChanged(theme);
					toolBarFirst.ThemeChanged(theme);
					toolBarMove.ThemeChanged(theme);

					// Theme images replace built-in ones in the normal and hot lists, and hover
					// coloring is turned on so the hot set is used.
					SetImage("Default", _bwImageList);
					SetImage("Hot", _colorImageList);
					ColorWhenHover = true;

					ResumeLayout();
				}
				else
				{
					// A standard style from the theme is applied like an assigned VisualStyle,
					// pushed to the children, and the proxy is released.
					_usingTheme = false;
					VisualStyle = v;

					labCount.VisualStyle = v;
					labRecord.VisualStyle = v;

					Padding = new Padding(0);

					txtPosition.VisualStyle = v;
					toolBarFirst.VisualStyle = v;
					toolBarMove.VisualStyle = v;
					_themeProxy = null;
				}
			}
			// Repaints so the new theme or style shows at once.
			Invalidate();
		}
		#endregion

		#region Nested types

		/// <summary>
		/// Enabled buttons draw their image from the strip's current ImageList at the item's
		/// ImageIndex; disabled buttons use the system rendering. The strip border is not painted.
		/// </summary>
		private class NavigatorRenderer : ToolStripSystemRenderer
		{
			protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
			{
				if (e.Item.Enabled)
				{
					HighlightingToolBar tb = e.ToolStrip as HighlightingToolBar;
					e.Graphics.DrawImage(tb.ImageList.Images[e.Item.ImageIndex], e.ImageRectangle);
				} else
					base.OnRenderItemImage(e);
			}

			protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
			{
			}
		}

		/// <summary>
		/// Which auto-repeat button is held; None means no repeat is active.
		/// </summary>
		private enum PressState
		{
			None, PreviousHeld, NextHeld
		}

        #endregion
    }
}
