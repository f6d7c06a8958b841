/*
 * A container control that lays out child panels above a stack of large buttons, a strip of small
 * buttons and an options button, and draws every part itself through a renderer chosen by the
 * visual style. It also handles hit testing, selection, splitter dragging, collapsing and theming.
 * Geometry members such as HeaderRectangle, PanelsRectangle, StripRectangle and GetButtonBounds
 * derive each region from ClientRectangle and the NavBarMetrics object, and both painting and
 * IndexAt read them, so a change to one formula has to be matched in the other. Mouse handlers
 * turn IndexAt results into pressed, hover and dragging state held in private fields, then repaint
 * only the affected part through CreateGraphics. Selection goes through SelectPanelByIndex, which
 * raises a cancelable changing event, validates the old panel, shows only the new one and rolls
 * back on failure, while _lockCount and _inArrangement hold back painting and layout during
 * batches of changes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Themes.Shared;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	#region C1NavBar class

	/// <summary>
	/// Represents a user interface control combining the functionality of 
	/// Outlook-style navigation bar and button launch bar. 
	/// </summary>
	[Designer(typeof(C1.Win.CalviNix.Design.C1NavBarDesigner))]
	[ToolboxBitmap(typeof(C1NavBar), "C1NavBar.png")]
	[LicenseProvider]
	[DefaultProperty("Buttons")]
	[DefaultEvent("ButtonClick")]
	[C1Description("C1NavBar", "Outlook-style navigation bar control.")]
	public class C1NavBar : ContainerControl, ISupportInitialize, IC1StyledControl, IOpacityControl, IC1ThemeControl, ILicenseInfo
	{
		#region Private fields

		/// <summary>
		/// Shared by every instance and built once in the static constructor; TextFormat returns
		/// the Far copy for right-to-left layouts and this one otherwise.
		/// </summary>
		private static StringFormat _singleLineFormatNear;
		private static StringFormat _singleLineFormatFar;

		/// <summary>
		/// Container that owns the tooltip created in the constructor; Dispose disposes it along
		/// with everything added to it.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// Creates the context menu and every command it shows, and is given this control as owner;
		/// Dispose releases it and clears the field.
		/// </summary>
		private CalviNixHolder _commandHolder;
		private C1ContextMenu _contextMenu;
		private CalviNix _showButtonsCommand;
		private CalviNix _hideButtonsCommand;
		private CalviNix _optionsCommand;
		/// <summary>
		/// Submenu refilled on every options-button click with one checkable entry per button, and
		/// emptied again in OnContextMenuClosed.
		/// </summary>
		private CalviNixMenu _manageButtonsCommand;
		/// <summary>
		/// Separator added after the four fixed context-menu links only when hidden buttons are
		/// listed; OnContextMenuClosed removes it together with those entries.
		/// </summary>
		private CalviNixLink _showButtonsSeparatorLink;
		private UIStrings _uiStrings;
		private ToolTip _toolTip;
		/// <summary>
		/// The parent whose Resize event is hooked, kept so the same handler can be removed when
		/// the parent changes or the control is disposed.
		/// </summary>
		private Control _panelConnector;

		/// <summary>
		/// Pseudo index of the options button in hit tests and in the hover and pressed fields; it
		/// sits far above any real button index, and PanelsRectangle also uses it as an unlimited
		/// stack count before clamping to the visible buttons.
		/// </summary>
		private const int MoreButtonState = 1000000;
		internal const int DefaultHeaderHeight = 17;
		internal const int BorderWidth = 2;

		// hit test results
		private const int HitNothing = -1;
		/// <summary>
		/// Every hit code is negative, so callers treat any IndexAt result of zero or more as a
		/// real button index or MoreButtonState.
		/// </summary>
		private const int HitSplitter = -2;
		private const int HitCloseButton = -3;
		private const int HitCollapseButton = -4;
		private const int HitHeaderImage = -5;
		private const int HitHeader = -6;
		private const int HitCollapsedHeader = -7;

		/// <summary>
		/// Raised by BeginInit and around the ShowOnlyPanel call in SelectPanelByIndex, lowered by
		/// EndInit and after that call.
		/// </summary>
		private int _initializeCount;
		private Size _imageSize;
		private int _imageIndent;
		private int _textImageGap;
		private int _stripHeight;
		private VisualStyle _visualStyle;
		private VisualStyle _visualStyleBase;
		private ControlAmbientBinding _styleMonitor;
		private VisualStyleDescriptor _styleDescriptor;
		private Color _backColor;
		private C1NavBarButton.ButtonCollection _buttons;
		private C1NavBarPanel.PanelCollection _panels;
		/// <summary>
		/// -1 means every visible button goes in the stack; any other value is the requested stack
		/// size, later clamped by _maxStackButtons and by the number of visible buttons.
		/// </summary>
		private int _stackButtonCount;
		private int _maxStackButtons;
		/// <summary>
		/// Hover index: -1 for none, a button index, MoreButtonState, or another negative hit code
		/// stored by OnMouseMove; pressed index: -1, a button index or MoreButtonState; selected
		/// index: -1 or a position shared by buttons and panels.
		/// </summary>
		private int _highlightedButtonIndex;
		private int _pressedButtonIndex;
		private int _selectedButtonIndex;
		private int _defaultButtonIndex;
		/// <summary>
		/// ID of the selected panel, kept beside the index so the ButtonArrangement setter can
		/// reselect the same panel after buttons are reordered.
		/// </summary>
		private int _selectedId;
		/// <summary>
		/// Arrangement string captured by SaveDefaultArrangement, in the same format as
		/// ButtonArrangement.
		/// </summary>
		private string _defaultArrangement;
		/// <summary>
		/// Set when the tooltip pops up and cleared by CustomToolTip(false); OnMouseMove keeps the
		/// current tip entries while it is set.
		/// </summary>
		private bool _toolTipIsDisplayed;
		/// <summary>
		/// True from a left mouse-down on the splitter until the next left mouse-up; while true,
		/// OnMouseMove resizes the stack and OnMouseClick ignores the click.
		/// </summary>
		private bool _dragging;
		/// <summary>
		/// Paint lock: every paint routine returns at once while it is above zero, and
		/// RefreshLayout does nothing.
		/// </summary>
		private int _lockCount;
		/// <summary>
		/// True between BeginInit and EndInit; RefreshLayout and RefreshButton skip work, and the
		/// VisualStyle setter does not reset theming, while it is set.
		/// </summary>
		private bool _inArrangement;
		private bool _disposing;
		private bool _showOptionsMenu;
		private C1NavBarCloseButtonEnum _closeButton;
		private bool _allowCollapse;
		private bool _collapsed;
		private bool _collapseButtonHighlighted;
		private bool _collapseButtonPressed;
		private bool _closeButtonHighlighted;
		private bool _closeButtonPressed;
		private bool _draggerHighlighted;
		private bool _draggerPressed;
		private CollapseDirectionEnum _collapseDirection;
		/// <summary>
		/// Edge the collapse arrow points toward, worked out by CalculateRegion from the collapse
		/// direction and the current collapsed state; None when collapsing is not allowed.
		/// </summary>
		private CollapsePosition _region;
		/// <summary>
		/// Bounds saved just before collapsing, restored on expand unless empty or equal to the
		/// collapsed rectangle.
		/// </summary>
		private Rectangle _prevBounds;
		private License _licence;
		/// <summary>
		/// Built on first use while a Custom theme is applied and kept from then on.
		/// </summary>
		private GradientNavBarRenderer _customRenderer;
		/// <summary>
		/// True from the context menu's Popup to its Closed event, so IsOptionsMenuActive reports
		/// the options button as active while the menu is open.
		/// </summary>
		private bool _initFlagContextMenu;
		private NavBarStyle _style;
		private C1NavBarTheme _theme;
		private bool _disposed;
		private bool _showVerticalText;

		/// <summary>
		/// Backing delegates for the events with custom accessors below; each matching On... method
		/// invokes its delegate only when a handler is attached.
		/// </summary>
		private EventHandler _buttonClick;
		private EventHandler _layoutChanged;
		private CancelEventHandler _closeButtonClick;
		private CancelEventHandler _collapseButtonClick;
		private PanelCancelEventHandler _panelClosing;
		private EventHandler _panelHeaderClick;
		private EventHandler _panelHeaderDoubleClick;
		private EventHandler _panelHeaderImageClick;
		private PanelEventHandler _panelClosed;
		private EventHandler _showOptionsMenuChanged;
		private EventHandler _allowCollapseChanged;
		private EventHandler _collapseDirectionChanged;
		private EventHandler _closeButtonChanged;
		private EventHandler _selectedPanelChanged;
		private EventHandler _visualStyleChanged;

		/// <summary>
		/// Starts at -1 and is read and written only through IOpacityControl.Factor.
		/// </summary>
		private float _scaleFactor;
		private NavBarMetrics _layoutMetrics;

		/// <summary>
		/// True only while a theme that asks for the Custom style is applied: VisualStyle then
		/// reports Custom, Renderer switches to the gradient renderer, and VisualStyle and
		/// VisualStyleBase are not serialized.
		/// </summary>
		private bool _ambientChanged;
		/// <summary>
		/// Reader for the applied theme, null when none is applied; ResetTheme clears it together
		/// with _ambientChanged.
		/// </summary>
		private ThemeReader _stylerTheme;

		#endregion

		#region Ctor, disposer

		static C1NavBar()
		{
			// initialize format used in drawing text
			_singleLineFormatNear = new StringFormat();
			// NoWrap with EllipsisCharacter trimming keeps each caption on one line and cuts it
			// with an ellipsis, and centered line alignment places it in the middle of its
			// rectangle vertically.
			_singleLineFormatNear.Alignment = StringAlignment.Near;
			_singleLineFormatNear.Trimming = StringTrimming.EllipsisCharacter;
			_singleLineFormatNear.LineAlignment = StringAlignment.Center;
			_singleLineFormatNear.FormatFlags |= StringFormatFlags.NoWrap;

			// The clone keeps trimming, line alignment and flags, so the two formats differ only
			// in horizontal alignment.
			_singleLineFormatFar = _singleLineFormatNear.Clone() as StringFormat;
			_singleLineFormatFar.Alignment = StringAlignment.Far;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1NavBar" /> class.
		/// </summary>
		public C1NavBar()
		{
			// initialize fields
			_uiStrings = new UIStrings();
			// These values equal the DefaultValue attributes of the matching properties (24 x 24,
			// 6, 3, 30, -1 and -1), so the designer serializes none of them until they are
			// changed.
			_imageSize = new Size(24, 24);
			_imageIndent = 6;
			_textImageGap = 3;
			_stripHeight = 30;
			_visualStyle = VisualStyle.System;
			_visualStyleBase = VisualStyle.System;
			_backColor = Color.Empty;
			_stackButtonCount = -1;
			_maxStackButtons = -1;
			_highlightedButtonIndex = -1;
			_pressedButtonIndex = -1;
			_selectedButtonIndex = -1;
			_selectedId = -1;
			_defaultArrangement = string.Empty;
			_showOptionsMenu = true;
			_prevBounds = Rectangle.Empty;
			_scaleFactor = -1f;

			LicenseGuard.ValidateLicense(typeof(C1NavBar), this);

			// set control's actual style
			SetStyle(ControlStyles.ContainerControl, true);
			// UserPaint with AllPaintingInWmPaint and double buffering lets OnPaint draw the whole
			// surface without a separate erase step; Selectable off and TabStop off keep focus
			// away from the bar itself.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			TabStop = false;

			// wrap context menu and commands into a holder
			// and set its owner to current control
			components = new System.ComponentModel.Container();

			// Must run before the GetUIString calls below, which read the keys registered here.
			BindResource();

			// All commands used by the options menu are created through this holder, which owns
			// them from then on.
			_commandHolder = new CalviNixHolder(true);
			_commandHolder.Owner = this;
			_contextMenu = _commandHolder.CreateCommand(typeof(C1ContextMenu)) as C1ContextMenu;
			_showButtonsCommand = _commandHolder.CreateCommand();
			_hideButtonsCommand = _commandHolder.CreateCommand();
			_optionsCommand = _commandHolder.CreateCommand();
			_manageButtonsCommand = _commandHolder.CreateCommand(typeof(CalviNixMenu)) as CalviNixMenu;
			// Gives the add-or-remove submenu a separate bar for the check marks that
			// ShowOptionsCommandClick sets on visible buttons.
			_manageButtonsCommand.SeparateCheckBar = true;

			// prepare context menu
			_showButtonsSeparatorLink = new CalviNixLink();
			_showButtonsSeparatorLink.Text = "-";

			// BeginUpdate and EndUpdate bracket the link changes so the menu is updated once
			// instead of after each Add.
			_contextMenu.CommandLinks.BeginUpdate();

			// OnContextMenuClosed removes every link after the fourth, so these four must stay
			// first; adding another fixed entry means raising that limit too.
			_contextMenu.CommandLinks.Add(new CalviNixLink(_showButtonsCommand));
			_contextMenu.CommandLinks.Add(new CalviNixLink(_hideButtonsCommand));
			_contextMenu.CommandLinks.Add(new CalviNixLink(_optionsCommand));
			_contextMenu.CommandLinks.Add(new CalviNixLink(_manageButtonsCommand));
			// Popup and Closed toggle _initFlagContextMenu, which keeps the options button drawn
			// as active while the menu is open.
			_contextMenu.Popup += new EventHandler(OnContextMenuPopup);
			_contextMenu.Closed += new EventHandler(OnContextMenuClosed);

			_showButtonsCommand.Image = ImageStore.ArrowUp;
			_showButtonsCommand.Text = GetUIString(UIStringsEnum.NavBarShowButtonsMenuText);
			_showButtonsCommand.Click += new ClickEventHandler(OnShowButtonsCommandClick);

			_hideButtonsCommand.Image = ImageStore.ArrowDown;
			_hideButtonsCommand.Text = GetUIString(UIStringsEnum.NavBarHideButtonsMenuText);
			_hideButtonsCommand.Click += new ClickEventHandler(OnHideButtonsCommandClick);

			_optionsCommand.Text = GetUIString(UIStringsEnum.NavBarOptionsMenuText);
			_optionsCommand.Click += new ClickEventHandler(OnOptionsCommandClick);

			_manageButtonsCommand.Text = GetUIString(UIStringsEnum.NavBarAddRemoveMenuText);

			_contextMenu.CommandLinks.EndUpdate();

			// The tooltip stays inactive until CustomToolTip(true) is called for a strip button or
			// the options button, then shows after 700 milliseconds.
			_toolTip = new ToolTip(components);
			_toolTip.InitialDelay = 700;
			_toolTip.Active = false;
			_toolTip.Popup += new PopupEventHandler(OnToolTipPopup);
			
			// Both collections receive this control as owner; the panel collection is created
			// first.
			_panels = new C1NavBarPanel.PanelCollection(this);
			_buttons = new C1NavBarButton.ButtonCollection(this);

			// Binds the VisualStyle property to an ambient source, which IC1GetAmbientRootSource
			// supplies as the active command holder.
			_styleMonitor = new ControlAmbientBinding(this, "VisualStyle");
			
			(this as IC1StyledControl).RecreateStyleDescriptor();

			// Holds the color set that VisualStyleBase applies and that ApplyTheme fills from a
			// theme.
			_theme = new C1NavBarTheme(this);

			// Every geometry property and paint routine reads LayoutMetrics, so none of them can
			// compute a rectangle before this assignment.
			this.LayoutMetrics = new NavBarMetrics(this);
		}

		private void OnContextMenuPopup(object sender, EventArgs e)
		{
			// Cleared again in OnContextMenuClosed.
			_initFlagContextMenu = true;
		}

		private void BindResource()
		{
			// Registers each UI string key with its localized default; GetUIString later compares
			// the current value against these same defaults to tell whether it was overridden.
			_uiStrings.AddInOrder(UIStringsEnum.NavBarShowButtonsMenuText, Strings.ShowButtonsMenuText, Strings.ShowButtonsMenuText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarHideButtonsMenuText, Strings.HideButtonsMenuText, Strings.HideButtonsMenuText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuText, Strings.OptionsMenuText, Strings.OptionsMenuText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuLabelText, Strings.OptionsFormLabelText, Strings.OptionsFormLabelText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuMoveUpButtonText, Strings.OptionsFormMoveUpButtonText, Strings.OptionsFormMoveUpButtonText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuMoveDownButtonText, Strings.OptionsFormMoveDownButtonText, Strings.OptionsFormMoveDownButtonText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuResetButtonText, Strings.OptionsFormResetButtonText, Strings.OptionsFormResetButtonText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuOkButtonText, Strings.OptionsFormOkButonText, Strings.OptionsFormOkButonText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuCancelButtonText, Strings.OptionsFormCancelText, Strings.OptionsFormCancelText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarAddRemoveMenuText, Strings.AddRemoveMenuText, Strings.AddRemoveMenuText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarCustomizeButtonsToolTipText, Strings.CustomizeButtonsToolTipText, Strings.CustomizeButtonsToolTipText);
			_uiStrings.AddInOrder(UIStringsEnum.NavBarCollapsedBarText, Strings.CollapsedBarText, Strings.CollapsedBarText);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:C1.Win.CalviNix.C1NavBar"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Managed parts are released only on an explicit Dispose call; the parent Resize
			// handler below is removed on both paths.
			if (disposing)
			{
				if (_commandHolder != null)
				{
					_commandHolder.Dispose();
					_commandHolder = null;
				}

				// Style is created on first access, so this line creates and then disposes one if
				// it was never used.
				if (this.Style != null)
					this.Style.Dispose();

				if (_styleMonitor != null)
				{
					_styleMonitor.Dispose();
					_styleMonitor = null;
				}

				// Set before the container is disposed, so code reached during teardown can check
				// IsDisposing.
				_disposing = true;

				components.Dispose();

				if (_styleDescriptor != null)
					_styleDescriptor.Dispose();
				_styleDescriptor = null;

				if (_licence != null)
				{
					_licence.Dispose();
					_licence = null;
				}
			}

			// Removes the handler added in OnParentChanged so the parent's event no longer
			// references this control; any exception from the parent is swallowed.
			if (_panelConnector != null)
				try
				{
					_panelConnector.Resize -= new System.EventHandler(this.OnConnectorResize);
				}
				catch { }

			// OnMouseUp checks this after base.OnMouseUp, whose handlers can dispose the control
			// in the middle of a click.
			_disposed = true;
			base.Dispose(disposing);
		}

		void ISupportInitialize.BeginInit()
		{
			// Each nested BeginInit raises the counter, but _inArrangement is a plain flag that
			// the first EndInit clears.
			_inArrangement = true;
			_initializeCount++;
		}

		void ISupportInitialize.EndInit()
		{
			// With no buttons idx stays 0; SelectPanelByIndex then finds no visible panel and
			// leaves the selection at -1.
			int idx = 0;
			if (_buttons.Count > 0)
			{
				// Captures the arrangement loaded during initialization as DefaultArrangement
				// before anything can reorder the buttons.
				SaveDefaultArrangement();

				// Lays out all panels in one pass now that initialization has added them.
				_panels.ForceUpdate();

				// An out-of-range DefaultButtonIndex falls back to the first button instead of
				// failing.
				if ((_defaultButtonIndex >= 0) && (_defaultButtonIndex < _buttons.Count))
					idx = _defaultButtonIndex;
				else
					idx = 0;
			}

			// Both flags are lowered before selecting, so the RefreshLayout call inside
			// SelectPanelByIndex is not skipped.
			_inArrangement = false;
			_initializeCount--;

			// suppressEvents true makes the selection run even if idx equals the current index and
			// forces a panel relayout; raise false means no SelectedPanelChanging or
			// SelectedPanelChanged event.
			SelectPanelByIndex(idx, true, false);
		}

		#endregion

		#region Public properties

		#region Obsolete properties

		/// <summary>
		/// Gets or sets the image that is displayed on the header of the active panel.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderImage", "Gets or sets the image that is displayed on the header of the active panel.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Drawing.Image PanelHeaderImage
		{
			// Forwards to Style, which is serialized as content, so this obsolete property is
			// hidden and never serialized on its own.
			get { return this.Style.Panel.Header.Image; }
			set { this.Style.Panel.Header.Image = value; }
		}

		/// <summary>
		/// Gets or sets the color to treat as transparent in PanelHeaderImage images.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderImageTransparentColor", "Gets or sets the color to treat as transparent in PanelHeaderImage images.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Drawing.Color PanelHeaderImageTransparentColor
		{
			get { return this.Style.Panel.Header.ImageTransparentColor; }
			set { this.Style.Panel.Header.ImageTransparentColor = value; }
		}

		#region PanelHeaderImageTransparentColor support routines

		[Obsolete]
		protected bool ShouldSerializePanelHeaderImageTransparentColor()
		{
			return this.Style.Panel.Header.ShouldSerializeImageTransparentColor();
		}

		[Obsolete]
		protected void ResetPanelHeaderImageTransparentColor()
		{
			this.Style.Panel.Header.ImageTransparentColor = Color.Empty;
		}

		#endregion

		#endregion

		internal void InvalidateHeader()
		{
			// Repaints only the header strip, for callers that change what the header shows.
			this.Invalidate(this.HeaderRectangle);
		}

		#region BackColor

		/// <summary>
		/// Gets or sets the background color for the control (see <see cref="Control.BackColor"/>).
		/// </summary>
		public new Color BackColor
		{
			get
			{
				// An explicit color wins; otherwise the style descriptor's NavBackColor, or
				// SystemColors.Control before a descriptor exists.
				if (_backColor.IsEmpty != true)
					return _backColor;
				return this.StyleAppearanceBackColor;
			}

			set
			{
				// Assigning the color the style would give anyway counts as a reset, so
				// ShouldSerializeBackColor stays false. Any other color is stored in _backColor
				// before base.BackColor is set, so OnBackColorChanged already sees an explicit
				// color and switches VisualStyle to Custom.
				if (value == StyleAppearanceBackColor)
				{
					ResetBackColor();
				}
				else
				{
					_backColor = value;
					base.BackColor = value;
				}
			}
		}

		/// <summary>
		/// Resets the <see cref="System.Windows.Forms.Control.BackColor"/> to its default value.
		/// </summary>
		public new void ResetBackColor()
		{
			// The field is cleared before the base reset, so OnBackColorChanged sees no explicit
			// color and resets the style descriptor instead of switching to Custom.
			_backColor = Color.Empty;
			base.ResetBackColor();
		}

		/// <summary>
		/// Gets a value indicates whether the background color should be persisted in the code.
		/// </summary>
		/// <returns><b>True</b> if the background color should be persisted in code; 
		/// otherwise, <b>false</b>.</returns>
		protected bool ShouldSerializeBackColor()
		{
			return _backColor.IsEmpty != true;
		}

		private Color StyleAppearanceBackColor
		{
			get
			{
				// The descriptor is created in the constructor and rebuilt on style changes, and
				// is null after Dispose.
				if (_styleDescriptor != null)
					return _styleDescriptor.NavBackColor;
				return SystemColors.Control;
			}
		}

		#endregion

		#region Buttons

		/// <summary>
		/// Gets the collection of buttons in this navigation bar.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1NavBar.Buttons", "Gets the collection of buttons in this navigation bar.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1NavBarButton.ButtonCollection Buttons
		{
			get { return _buttons; }
		}

		#endregion

		#region Panels

		/// <summary>
		/// Gets the collection of panels contained in a <see cref="C1NavBar"/> button.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1NavBarPanel.PanelCollection Panels
		{
			get { return _panels; }
		}

		#endregion

		#region SelectedPanel property

		/// <summary>
		/// Gets the selected panel in the <see cref="C1NavBar"/> control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1NavBarPanel SelectedPanel
		{
			get
			{
				// The button index is used directly as a panel index, so buttons and panels share
				// positions; null when nothing is selected.
				if (_selectedButtonIndex >= 0)
				{
					return _panels[_selectedButtonIndex];
				}
				return null;
			}
		}

		#endregion

		#region ButtonArrangement property

		/// <summary>
		/// Gets or sets value indicating order and visibility of buttons.
		/// </summary>
		/// <remarks>
		/// <para>
		/// You can use this property to store user's customizations and retrieve them 
		/// afterwards.
		/// </para>
		/// <para>
		/// This property should not be persisted in code. It is declared <b>public</b>
		/// to enable saving and restoring user's customizations.
		/// </para>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ButtonArrangement
		{
			get
			{
				// ButtonArrangement string contains tokens delimited with '|'
				// every token consists of ID of panel and bool value showing 
				// is it visible or not 
				StringBuilder sb = new StringBuilder();
				// Example: panels with IDs 5 and 7, the second hidden, give "5|1|" then
				// "5|1|7|0|", and the trim below makes "5|1|7|0".
				for (int i = 0; i < _panels.Count; ++i)
				{
					C1NavBarPanel pnl = _panels[i];
					sb.Append(pnl.ID.ToString());
					// could be one or zero
					sb.Append(pnl.PanelVisible ? "|1|" : "|0|");
				}

				// Removes the trailing delimiter added after the last token; with no panels the
				// result is an empty string.
				if (sb.Length > 0)
					sb.Length -= 1;
				return sb.ToString();
			}
			set
			{
				// set the buttons state first
				_buttons.ApplyVisibilityState(value);

				// then restore the selection by panel id
				if (_selectedId > 0)
					SelectedButtonIndex = _panels.IndexOfID(_selectedId);

				// Hover and pressed indexes are dropped because after a reorder they may name
				// different buttons; RefreshLayout(true) then relays out the panels. Selection is
				// restored only when the stored panel ID is positive.
				_highlightedButtonIndex = -1;
				_pressedButtonIndex = -1;

				this.RefreshLayout(true);
			}
		}

		#endregion

		#region DefaultArrangement property

		/// <summary>
		/// Gets value indicating a default arrangement of buttons.
		/// </summary>
		/// <remarks>
		/// The property is for use by designer only and should not be persisted in code.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DefaultArrangement
		{
			get { return _defaultArrangement; }
		}

		#endregion

		#region StackButtonCount property

		/// <summary>
		/// Gets or sets the number of buttons displayed in the stack (-1 shows all buttons).
		/// </summary>
		/// <remarks>
		/// The number of buttons in the stack is limited by the <see cref="MaxStackButtons"/> property. 
		/// </remarks>
		[DefaultValue(-1)]
		[C1Category("Behavior")]
		[C1Description("C1NavBar.StackButtonCount", "Gets or sets the number of buttons displayed in the stack (-1 shows all buttons).")]
		public int StackButtonCount
		{
			get
			{
				return _stackButtonCount;
			}

			set
			{
				// Values below -1 and repeats are ignored without an exception; for instance,
				// assigning -2 leaves the count unchanged.
				if (_stackButtonCount != value && value >= -1)
				{
					_stackButtonCount = value;
					this.RefreshLayout(true);
				}
			}
		}

		#endregion

		#region MaxStackButtons property

		/// <summary>
		/// Gets or sets the maximum number of buttons in the stack (unlimited if -1).
		/// </summary>
		[DefaultValue(-1)]
		[C1Category("Behavior")]
		[C1Description("C1NavBar.MaxStackButtons", "Gets or sets the maximum number of buttons in the stack (unlimited if -1).")]
		public int MaxStackButtons
		{
			get
			{
				return _maxStackButtons;
			}

			set
			{
				// Combined with StackButtonCount: with MaxStackButtons 3 and StackButtonCount -1,
				// the layout code clamps the stack to three buttons.
				if (_maxStackButtons != value && value >= -1)
				{
					_maxStackButtons = value;
					this.RefreshLayout(true);
				}
			}
		}

		#endregion

		#region SelectedButtonIndex

		/// <summary>
		/// Gets or sets the index of the selected button.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedButtonIndex
		{
			get
			{
				return _selectedButtonIndex;
			}
			set
			{
				// Runs the full selection path with events: an index whose button is hidden moves
				// to the nearest visible one, and assigning the current index does nothing.
				this.SelectPanelByIndex(value, false, true);
			}
		}

		#endregion

		#region SelectedButton

		/// <summary>
		/// Gets or sets the currently selected button.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1NavBarButton SelectedButton
		{
			get
			{
				if ((_selectedButtonIndex >= 0) && (_selectedButtonIndex < _buttons.Count))
				{
					return _buttons[_selectedButtonIndex];
				}
				return null;
			}
			set
			{
				// Finds the button by reference and selects its position.
				for (int i = 0; i < _buttons.Count; i++)
				{
					if (_buttons[i] == value)
					{
						this.SelectedButtonIndex = i;
						return;
					}
				}
				// A button that is not in the collection throws instead of clearing the selection.
				throw new ApplicationException(Strings.ButtonNotFoundMessage);
			}
		}

		#endregion

		#region DefaultButtonIndex property

		/// <summary>
		/// Gets or sets the index of the button to be selected when the form opens.
		/// </summary>
		[DefaultValue(0)]
		[C1Category("Behavior")]
		[C1Description("C1NavBar.DefaultButtonIndex", "Gets or sets the index of the button to be selected when the form opens.")]
		public int DefaultButtonIndex
		{
			get
			{
				return _defaultButtonIndex;
			}
			set
			{
				// Read only by EndInit, so a change after initialization does not move the current
				// selection.
				_defaultButtonIndex = value;
			}
		}

		#endregion

		#region VisibleButtonCount

		/// <summary>
		/// Gets the number of buttons that are currently visible.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VisibleButtonCount
		{
			get
			{
				// Scans every button on each call; layout and hit-test code call it several times
				// per event.
				int count = 0;
				for (int i = 0; i < _buttons.Count; i++)
				{
					if (_buttons[i].Visible)
						count++;
				}
				return count;
			}
		}

		#endregion

		#region CloseButton property

		/// <summary>
		/// Gets or sets a value indicating whether the close button is shown in the panel
		/// caption, and what it closes when clicked.
		/// </summary>
		[C1Description("C1NavBar.CloseButton", "Gets or sets a value indicating whether the close button is shown in panel caption, and what is closed when it is clicked.")]
		[C1Category("Behavior")]
		[DefaultValue(C1NavBarCloseButtonEnum.None)]
		public C1NavBarCloseButtonEnum CloseButton
		{
			get
			{
				return _closeButton;
			}
			set
			{
				// Layout is refreshed without relaying out panels because only the header changes.
				if (_closeButton != value)
				{
					_closeButton = value;
					this.RefreshLayout(false);
					this.OnCloseButtonChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region ShowOptionsMenu property

		/// <summary>
		/// Gets or sets a value indicating whether the runtime options menu is visible.
		/// </summary>
		[C1Description("C1NavBar.ShowOptionsMenu", "Gets or sets a value indicating whether the runtime options menu is visible.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool ShowOptionsMenu
		{
			get
			{
				return _showOptionsMenu;
			}
			set
			{
				// Hiding the options button gives its width to the strip buttons through
				// OptionsMenuWidth.
				if (_showOptionsMenu != value)
				{
					_showOptionsMenu = value;
					this.RefreshLayout(false);
					OnShowOptionsMenuChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region ShowVerticalTextOnCollapse property

		/// <summary>
		/// Gets or sets a value indicating whether the vertical text is displayed in collapsed <see cref="C1NavBar"/> control.
		/// </summary>
		[C1Description("C1NavBar.ShowVerticalTextOnCollapse", "Gets or sets a value indicating whether the vertical text is displayed in collapsed C1NavBar control.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool ShowVerticalTextOnCollapse
		{
			get
			{
				return _showVerticalText;
			}
			set
			{
				if (_showVerticalText != value)
				{
					// Only the collapsed caption is affected, so panels are not relaid out.
					_showVerticalText = value;
					this.RefreshLayout(false);
				}
			}
		}

		#endregion

		#region AllowCollapse

		/// <summary>
		/// Gets or sets a value indicating whether the collapse button is visible.
		/// </summary>
		[C1Description("C1NavBar.AllowCollapse", "Gets or sets a value indicating whether the collapse button is visible.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool AllowCollapse
		{
			get
			{
				return _allowCollapse;
			}
			set
			{
				if (_allowCollapse != value)
				{
					// Turning collapsing off while collapsed first expands the bar, then clears
					// the region so no collapse arrow is drawn.
					_allowCollapse = value;

					if (_allowCollapse == false)
					{
						if (_collapsed == true)
						{
							_collapsed = false;
							// Saved bounds are reused unless empty or identical to the collapsed
							// rectangle; otherwise BoundsExpanded supplies a default expanded
							// size.
							if (!_prevBounds.IsEmpty && _prevBounds != this.BoundsCollapsed)
							{
								this.Bounds = _prevBounds;
							}
							else
							{
								this.Bounds = this.BoundsExpanded;
							}
						}

						// The region is cleared whether or not the bar was collapsed.
						_region = CollapsePosition.None;
					}
					else
					{
						// Turning collapsing on only works out the arrow direction; the bar stays
						// expanded until UpdateCollapsed runs.
						CalculateRegion();
						RefreshLayout(true);
					}
					// Repaints the header so the collapse button appears or disappears.
					RefreshHeader();
					OnAllowCollapseChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region CollapseDirection

		/// <summary>
		/// Gets or sets a value indicating the direction in which to collapse the control.
		/// </summary>
		[C1Description("C1NavBar.CollapseDirection", "Gets or sets a value indicating the direction in which to collapse the control.")]
		[C1Category("Behavior")]
		[DefaultValue(CollapseDirectionEnum.Auto)]
		public CollapseDirectionEnum CollapseDirection
		{
			get
			{
				return _collapseDirection;
			}
			set
			{
				if (_collapseDirection != value)
				{
					// The region is recomputed first because the collapse arrow's direction
					// depends on it.
					_collapseDirection = value;
					this.CalculateRegion();
					this.RefreshLayout(true);
					this.OnCollapseDirectionChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Collapsed

		/// <summary>
		/// Gets or sets a value indicating whether the navigation bar is in collapsed state.
		/// </summary>
		[Browsable(false)]
		public bool Collapsed
		{
			get
			{
				return _collapsed;
			}
			set
			{
				// UpdateCollapsed toggles rather than assigns, so it is called only when the value
				// differs; it passes fromClick false, so no CollapseButtonClick event is raised.
				// With AllowCollapse off or in design mode the call returns and the value stays.
				if (value != _collapsed)
				{
					this.UpdateCollapsed(false);
				}
			}
		}

		#endregion

		#endregion

		#region Theme-related properties

		#region VisualStyle

		/// <summary>
		/// Gets or sets the visual style of a control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(VisualStyleTypeConverter))]
		public VisualStyle VisualStyle
		{
			get
			{
				// While a Custom theme is applied the stored style is hidden behind Custom.
				if (_ambientChanged)
					return VisualStyle.Custom;
				return _visualStyle;
			}
			set
			{
				// Any value other than Custom, set outside initialization, drops an applied theme
				// and user colors and copies itself to VisualStyleBase, which applies the matching
				// theme colors; Custom keeps the current base style and user customizations.
				bool changed = _visualStyle != value;
				_visualStyle = value;
				if (value != VisualStyle.Custom && !_inArrangement)
				{
					ResetTheme();
					ResetTheming();
					VisualStyleBase = value;
				}
				(this as IC1StyledControl).RecreateStyleDescriptor();
				// The descriptor is rebuilt on every assignment, but the event and the repaint of
				// child controls happen only when the value changed.
				if (changed)
				{
					this.OnVisualStyleChanged(EventArgs.Empty);
					this.Invalidate(true);
				}
			}
		}

		#region VisualStyle support routines

		protected bool ShouldSerializeVisualStyle()
		{
			// Not serialized while a theme drives it or while the ambient monitor supplies it, so
			// the designer stores only a locally chosen style.
			if (_ambientChanged) return false;
			if (_styleMonitor.IsEnabled) return false;
			return this.VisualStyle != VisualStyle.System;
		}

		protected bool ShouldSerializeVisualStyleBase()
		{
			if (_ambientChanged) return false;
			return VisualStyleBase != VisualStyle.System;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			// The theme is always dropped; when the ambient monitor is active the rest of the
			// reset is left to it.
			ResetTheme();

			if (_styleMonitor.IsEnabled) return;

			ResetTheming();
			this.VisualStyle = VisualStyle.System;
			_styleMonitor.Refresh();
		}

		private void ResetTheming()
		{
			// reset theming for the base control
			ResetBackColor();
			// Clears colors, both panel and section styles and the background image, leaving only
			// what the new visual style supplies.
			base.ResetForeColor();
			this.Style.Panel.ResetStyle();
			this.Style.Section.ResetStyle();
			this.BackgroundImage = null;
		}

		#endregion

		/// <summary>
		/// Gets or sets the base visual style used to render the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public VisualStyle VisualStyleBase
		{
			get
			{
				return _visualStyleBase;
			}
			set
			{
				// The descriptor is rebuilt only on change, but the theme colors are applied on
				// every assignment, so setting the same value refreshes C1NavBarTheme.
				if (_visualStyleBase != value)
				{
					_visualStyleBase = value;
					(this as IC1StyledControl).RecreateStyleDescriptor();
				}
				_theme.ApplyVisualStyle(value);
			}
		}

		#endregion

		#region Header

		/// <summary>
		/// Gets or sets the height of the navigation bar panels' header.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.PanelHeaderHeight", "Gets or sets the height of the navigation bar panels' header.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int PanelHeaderHeight
		{
			// Obsolete geometry and font properties below forward to Style and are hidden from the
			// designer; Style serializes their values.
			get { return this.Style.Panel.Header.Height; }
			set { this.Style.Panel.Header.Height = value; }
		}

		#endregion

		#region Button

		/// <summary>
		/// Gets or sets the margins of individual buttons.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(typeof(Padding), "0")]
		public Padding ButtonMargins
		{
			get { return this.Style.Button.Margins; }
			set { this.Style.Button.Margins = value; }
		}

		/// <summary>
		/// Gets or sets the margins of the grip.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(typeof(Padding), "0")]
		public Padding GripMargins
		{
			get { return this.Style.Grip.Margins; }
			set { this.Style.Grip.Margins = value; }
		}

		/// <summary>
		/// Gets or sets the height of the grip.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(9)]
		public int GripHeight
		{
			get { return this.Style.Grip.Height; }
			set { this.Style.Grip.Height = value; }
		}

		/// <summary>
		/// Gets or sets the font used in panel headers.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.PanelHeaderFont", "Gets or sets the font used in panel headers.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Font PanelHeaderFont
		{
			get { return this.Style.Panel.Header.Font; }
			set { this.Style.Panel.Header.Font = value; }
		}

		#region PanelHeaderFont support routines

		[Obsolete]
		protected bool ShouldSerializePanelHeaderFont()
		{
			return this.Style.Panel.Header.ShouldSerializeFont();
		}

		[Obsolete]
		protected void ResetPanelHeaderFont()
		{
			this.Style.Panel.Header.ResetFont();
		}

		#endregion

		/// <summary>
		/// Gets or sets the height of the section header within the navigation bar.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.SectionHeaderHeight", "Gets or sets the height of the section header within the navigation bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int SectionHeaderHeight
		{
			get { return this.Style.Section.Header.Height; }
			set { this.Style.Section.Header.Height = value; }
		}

		/// <summary>
		/// Gets or sets the font used in section headers.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.SectionHeaderFont", "Gets or sets the font used in section headers.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Font SectionHeaderFont
		{
			get { return this.Style.Section.Header.Font; }
			set { this.Style.Section.Header.Font = value; }
		}

		#region SectionHeaderFont support routines

		[Obsolete]
		protected bool ShouldSerializeSectionHeaderFont()
		{
			return this.Style.Section.Header.ShouldSerializeFont();
		}

		[Obsolete]
		protected void ResetSectionHeaderFont()
		{
			this.Style.Section.Header.ResetFont();
		}

		#endregion

		/// <summary>
		/// Gets or sets the space before text caption in a section header.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.SectionHeaderIndent", "Gets or sets the space before text caption in a section header.")]
		[DefaultValue(5)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int SectionHeaderIndent
		{
			get { return this.Style.Section.Header.Indent; }
			set { this.Style.Section.Header.Indent = value; }
		}

		#endregion

		#region Button

		#region StackButtonHeight

		/// <summary>
		/// Gets or sets the height of a stack button.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.ButtonHeight", "Gets or sets the height of a stack button.")]
		[DefaultValue(32)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ButtonHeight
		{
			get { return this.Style.Button.Height; }
			set { this.Style.Button.Height = value; }
		}

		#endregion

		#region ButtonFont

		/// <summary>
		/// Gets or sets the font used to render buttons in the stack.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.ButtonFont", "Gets or sets the font used to render text on a stack button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Font ButtonFont
		{
			get { return this.Style.Button.Font; }
			set { this.Style.Button.Font = value; }
		}

		#region ButtonFont support routines

		[Obsolete]
		protected bool ShouldSerializeButtonFont()
		{
			return this.Style.Button.ShouldSerializeFont();
		}

		[Obsolete]
		protected void ResetButtonFont()
		{
			this.Style.Button.ResetFont();
		}

		#endregion

		#endregion

		#region ImageScalingSize

		/// <summary>
		/// Gets or sets the size of images displayed on stack buttons (24 x 24 pixels by default).
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.ImageScalingSize", "Gets or sets the size of images displayed on stack buttons (24 x 24 pixels by default).")]
		[DefaultValue(typeof(Size), "24, 24")]
		public Size ImageScalingSize
		{
			get
			{
				return _imageSize;
			}
			set
			{
				// Image metrics are reloaded before layout because icon size feeds button and text
				// positions.
				if (_imageSize != value)
				{
					_imageSize = value;
					this.LayoutMetrics.LoadImageMetrics();
					this.RefreshLayout(false);
				}
			}
		}

		#endregion

		#region ImageIndent

		/// <summary>
		/// Gets or sets the space before the image on a stack button.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.ImageIndent", "Gets or sets the space before the image on a stack button.")]
		[DefaultValue(6)]
		public int ImageIndent
		{
			get
			{
				return _imageIndent;
			}
			set
			{
				// Rejects negatives and values not below the current Width; on a 200 pixel wide
				// bar, 200 is ignored.
				if (_imageIndent != value && value >= 0 && value < this.Width)
				{
					_imageIndent = value;
					this.LayoutMetrics.LoadImageMetrics();
					this.RefreshLayout(false);
				}
			}
		}

		#endregion

		#region TextImageGap

		/// <summary>
		/// Gets or sets the space between the image and the text on a stack button.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.TextImageGap", "Gets or sets the space between the image and the text on a stack button.")]
		[DefaultValue(3)]
		public int TextImageGap
		{
			get
			{
				return _textImageGap;
			}
			set
			{
				// Same range rule as ImageIndent: at least 0 and less than Width.
				if (_textImageGap != value && value >= 0 && value < this.Width)
				{
					_textImageGap = value;
					this.LayoutMetrics.LoadImageMetrics();
					this.RefreshLayout(false);
				}
			}
		}

		#endregion

		#endregion

		#region Theme

		/// <summary>
		/// Gets an instance of <see cref="C1NavBarTheme"/> that represents colors used 
		/// to render control in <see cref="VisualStyle.Custom"/> mode.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.Theme", "Represents a set of color properties to customize appearance of C1NavBar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1NavBarTheme Theme
		{
			get {return _theme;}
		}

		#endregion

		#region StripHeight

		/// <summary>
		/// Gets or sets the height of the button strip at the bottom of the navigation bar.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.StripHeight", "Gets or sets the height of the button strip at the bottom of the navigation bar.")]
		[DefaultValue(30)]
		public int StripHeight
		{
			get
			{
				return _stripHeight;
			}
			set
			{
				// Must be at least 0 and below the current Height; panels are relaid out because
				// the strip height is subtracted from PanelsRectangle.
				if (_stripHeight != value && value >= 0 && value < this.Height)
				{
					_stripHeight = value;
					this.LayoutMetrics.LoadImageMetrics();
					this.RefreshLayout(true);
				}
			}
		}

		#endregion

		#region UIStrings property

		/// <summary>
		/// Gets the array of user interface strings.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.UIStrings", "Gets the array of user interface strings.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public UIStrings UIStrings
		{
			get
			{
				return _uiStrings;
			}
		}

		#region UIStrings support routines

		/// <summary>
		/// Indicates whether UIStrings collection should be serialized.
		/// </summary>
		protected bool ShouldSerializeUIStrings()
		{
			return _uiStrings.ShouldSerialize();
		}

		/// <summary>
		/// Called on resetting the UIStrings.
		/// </summary>
		/// <remarks>
		/// See <see cref="ShouldSerializeUIStrings()"/>.
		/// </remarks>		
		protected void ResetUIStrings()
		{
			_uiStrings.Reset();
		}

		#endregion

		#endregion

		#region Style

		/// <summary>
		/// Gets an instance of <see cref="NavBarStyle"/> that represents colors used 
		/// to render control in visual style mode.
		/// </summary>
		/// <example>
		/// <para>
		/// The following example changes colors used to paint header of panels:
		/// <code>
		/// C1NavBar1.Style.Panel.Header.BackColor = Color.Red;
		/// C1NavBar1.Style.Panel.Header.ForeColor = Color.GreenYellow;
		/// </code>
		/// </para>
		/// </example>
		[C1Category("Appearance")]
		[C1Description("C1NavBar.Style", "Gets the style of C1NavBar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarStyle Style
		{
			get
			{
				// Created lazily, so Dispose and serialization checks create it if nothing else
				// has.
				if (_style == null)
					_style = new NavBarStyle(this);
				return _style;
			}
		}

		#region Style support routines

		protected bool ShouldSerializeStyle()
		{
			return this.Style.HasCustomValues();
		}

		public void ResetStyle()
		{
			this.Style.ResetStyle();
		}

		protected override void OnStyleChanged(EventArgs e)
		{
			// Reloads style-derived metrics; any custom value in Style then switches VisualStyle
			// to Custom, whose setter leaves theme colors and user values in place.
			base.OnStyleChanged(e);
			this.LayoutMetrics.LoadStyleMetrics();
			// Example: setting Style.Panel.Header.BackColor makes HasCustomValues true, so
			// VisualStyle becomes Custom.
			if (this.ShouldSerializeStyle())
				this.VisualStyle = VisualStyle.Custom;
			this.Invalidate();
		}

		internal void NotifyStyleChanged()
		{
			// Internal entry point for style objects, since OnStyleChanged is protected.
			this.OnStyleChanged(EventArgs.Empty);
		}

		#endregion

		#endregion

		#endregion

		#region Other hidden properties

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(BindableSupport.No)]
		public override string Text 
		{ 
			// These overrides and new members forward to the base unchanged; their attributes only
			// hide them from the property grid, the code editor and serialization.
			get { return base.Text;  } 
			set { base.Text = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AllowDrop 
		{ 
			get { return base.AllowDrop; } 
			set { base.AllowDrop = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor 
		{ 
			get { return base.Cursor; }
			set { base.Cursor = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoScroll 
		{ 
			get { return base.AutoScroll; } 
			set { base.AutoScroll = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage 
		{ 
			get { return base.BackgroundImage; } 
			set { base.BackgroundImage = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImageLayout BackgroundImageLayout 
		{ 
			get { return base.BackgroundImageLayout; } 
			set { base.BackgroundImageLayout = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size AutoScrollMargin 
		{ 
			get { return base.AutoScrollMargin; } 
			set { base.AutoScrollMargin = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size AutoScrollMinSize 
		{ 
			get { return base.AutoScrollMinSize; }
			set { base.AutoScrollMinSize = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor 
		{ 
			get { return base.UseWaitCursor; } 
			set { base.UseWaitCursor = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool CausesValidation 
		{ 
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ImeModeChanged
		{
			add { base.ImeModeChanged += value; }
			remove { base.ImeModeChanged -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler CursorChanged
		{
			add { base.CursorChanged += value; }
			remove { base.CursorChanged -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyDown
		{
			add { base.KeyDown += value; }
			remove { base.KeyDown -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyPressEventHandler KeyPress
		{
			add { base.KeyPress += value; }
			remove { base.KeyPress -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyUp
		{
			add { base.KeyUp += value; }
			remove { base.KeyUp -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event PreviewKeyDownEventHandler PreviewKeyDown
		{
			add { base.PreviewKeyDown += value; }
			remove { base.PreviewKeyDown -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseCaptureChanged
		{
			add { base.MouseCaptureChanged += value; }
			remove { base.MouseCaptureChanged -= value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool TabStop 
		{ 
			get { return base.TabStop; }
			set { base.TabStop = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int TabIndex 
		{ 
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Margin 
		{ 
			get { return base.Margin; }
			set { base.Margin = value; }
		}

		/// <summary>
		/// NavBar ignores this property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Padding 
		{ 
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged 
		{
			add { base.TextChanged += value; }
			remove { base.TextChanged -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabStopChanged
		{
			add { base.TabStopChanged += value; }
			remove { base.TabStopChanged -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabIndexChanged
		{
			add { base.TabIndexChanged += value; }
			remove { base.TabIndexChanged -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MarginChanged
		{
			add { base.MarginChanged += value; }
			remove { base.MarginChanged -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler PaddingChanged
		{
			add { base.PaddingChanged += value; }
			remove { base.PaddingChanged -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler CausesValidationChanged
		{
			add { base.CausesValidationChanged += value; }
			remove { base.CausesValidationChanged -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event ScrollEventHandler Scroll
		{
			add { base.Scroll += value; }
			remove { base.Scroll -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragEnter
		{
			add { base.DragEnter += value; }
			remove { base.DragEnter -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DragLeave
		{
			add { base.DragLeave += value; }
			remove { base.DragLeave -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragDrop
		{
			add { base.DragDrop += value; }
			remove { base.DragDrop -= value; }
		}

		/// <summary>
		/// NavBar ignores this event
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragOver
		{
			add { base.DragOver += value; }
			remove { base.DragOver -= value; }
		}
		#endregion

		#region Internal properties

		internal bool InDesignMode
		{
			// Exposes the protected DesignMode flag to other types in this assembly, such as
			// PanelControlCollection.
			get { return this.DesignMode; }
		}

		internal bool IsInitializing
		{
			// Reports the BeginInit to EndInit window, not the separate _initializeCount counter.
			get { return _inArrangement; }
		}

		internal bool IsDisposing
		{
			get { return _disposing; }
		}

		internal NavBarRenderer Renderer
		{
			get
			{
				// With a Custom theme applied a GradientNavBarRenderer is built from the current
				// base style on first use and kept afterward.
				if (_ambientChanged)
				{
					if (_customRenderer == null)
					{
						_customRenderer = new GradientNavBarRenderer(_visualStyleBase);
					}
					return _customRenderer;
				}
				// Without a theme, VisualStyleRenderer supplies the renderer for the base style;
				// WndProc resets those shared renderers on system theme changes.
				return VisualStyleRenderer.GetNavBarRenderer(_visualStyleBase);
			}
		}

		internal StringFormat TextFormat
		{
			get
			{
				// Right-to-left layouts align captions to the far edge.
				if (this.RightToLeft == RightToLeft.Yes)
					return _singleLineFormatFar;
				return _singleLineFormatNear;
			}
		}

		internal int SelectedPanelId
		{
			get { return _selectedId; }
		}

		internal int PaintSuspendCount
		{
			get 
			{
				return _lockCount;
			}
			set
			{
				// Only a return to zero relays out panels and repaints; any other value is just
				// stored, so callers must set it back to zero to resume drawing.
				if (value == 0)
				{
					_panels.ForceUpdate();
					_lockCount = value;
					this.Invalidate();
				}
				else
				{
					_lockCount = value;
				}
			}
		}

		internal int HoverIndex
		{
			get { return _highlightedButtonIndex; }
			set
			{
				// Only stores the index; callers call HighlightButtonAt themselves to repaint old
				// and new targets.
				if (_highlightedButtonIndex == value)
					return;
				_highlightedButtonIndex = value;
			}
		}

		internal int MoreButtonIndex
		{
			// Lets other types compare pressed and hover indexes against the options button pseudo
			// index.
			get { return MoreButtonState; }
		}

		internal int PressedIndex
		{
			get { return _pressedButtonIndex; }
		}

		internal int OptionsMenuWidth
		{
			get
			{
				// Zero when the options button is hidden; with a custom more-button image the
				// width is the collapsed bar size minus DoubleBorderWidth, otherwise the metrics'
				// PanelSpacing.
				if (this.ShowOptionsMenu == false) return 0;

				if (this.Style.Button.MoreButtonImage != null)
					return this.CollapsedBarSize - this.LayoutMetrics.DoubleBorderWidth;
				return this.LayoutMetrics.PanelSpacing;
			}
		}

		internal int StackOffset
		{
			get { return this.LayoutMetrics.SectionPadding; }
		}

		internal int PanelHeaderSpacing
		{
			get { return this.LayoutMetrics.HeaderTextHeight; }
		}

		internal int ButtonPadding
		{
			get { return this.LayoutMetrics.HeaderHeight; }
		}

		internal int ButtonSpacing
		{
			// ButtonSpacing returns ItemHeight, which GetButtonBounds and IndexAt use as the width
			// of each small strip button.
			get { return this.LayoutMetrics.ItemHeight; }
		}

		internal CollapsePosition CollapseState
		{
			get { return _region; }
		}

		internal Rectangle OptionsMenuRectangle
		{
			get
			{
				// Empty when the options button is hidden, so PaintMore draws nothing and callers
				// skip it.
				if (!ShowOptionsMenu)
					return Rectangle.Empty;

				NavBarMetrics metrics = this.LayoutMetrics;
				Rectangle clientRect = this.ClientRectangle;

				// In the horizontal collapsed layout the button spans the client height at the
				// right edge; in the vertical layout it sits in the strip at the right end, or the
				// left end for right-to-left.
				if (this.IsHorizontalLayout)
				{
					if (this.RightToLeft == RightToLeft.Yes)
						return new Rectangle(clientRect.Left + metrics.BorderWidth, clientRect.Bottom - metrics.BorderWidth - metrics.StripHeight, this.OptionsMenuWidth, metrics.StripHeight);
					return new Rectangle(clientRect.Right - metrics.BorderWidth - this.OptionsMenuWidth, clientRect.Top - metrics.BorderWidth, this.OptionsMenuWidth, clientRect.Height);
				}

				if (this.RightToLeft == RightToLeft.Yes)
					return new Rectangle(clientRect.Left + metrics.BorderWidth, clientRect.Bottom - metrics.BorderWidth - metrics.StripHeight, this.OptionsMenuWidth, metrics.StripHeight);
				return new Rectangle(clientRect.Right - metrics.BorderWidth - this.OptionsMenuWidth, clientRect.Bottom - metrics.BorderWidth - metrics.StripHeight, this.OptionsMenuWidth, metrics.StripHeight);
			}
		}

		internal Rectangle GetButtonBounds(int index, ref bool isSmall)
		{
			// Computes where the button at a collection index is drawn: the stack of large buttons
			// grows up from the strip, overflow goes to small strip buttons, and whatever still
			// does not fit gets Rectangle.Empty. isSmall reports which kind was returned.
			NavBarMetrics metrics = this.LayoutMetrics;
			Rectangle clientRect = this.ClientRectangle;
			clientRect.Inflate(-metrics.BorderWidth, -metrics.BorderWidth);

			int vbtnCount = this.VisibleButtonCount;
			// Stack size: StackButtonCount when between 0 and the visible count, otherwise every
			// visible button, then capped by MaxStackButtons.
			int visbtnCount = (this.StackButtonCount < 0 || this.StackButtonCount > vbtnCount ? vbtnCount : this.StackButtonCount);
			if (this.MaxStackButtons >= 0 && visbtnCount > this.MaxStackButtons)
				visbtnCount = this.MaxStackButtons;

			// Counts visible panels before the index, so panel visibility must track button
			// visibility for positions to match VisibleButtonCount.
			int visBtns = CountVisiblePanelsBefore(index);
			isSmall = false;

			if (this.IsHorizontalLayout == false)
			{
				// A position at or past the stack size leaves the stack and becomes a small strip
				// button if the strip has room.
				if (visBtns >= visbtnCount)
				{
					// Adds strip capacity to the stack size; example: 6 visible buttons, 2 stacked
					// and room for 2 small buttons make 4, so positions 2 and 3 become strip
					// buttons while 4 and 5 get Rectangle.Empty and are reachable only through the
					// options menu.
					visbtnCount += (clientRect.Width - this.OptionsMenuWidth - metrics.DoubleBorderWidth) / this.ButtonSpacing;
					if (visBtns >= visbtnCount)
						return Rectangle.Empty;

					if (vbtnCount < visbtnCount)
						visbtnCount = vbtnCount;

					isSmall = true;
				}

				// From here visbtnCount is the number of visible buttons from this one to the end
				// of its group, which is how positions are counted back from the strip or the
				// options button.
				visbtnCount -= visBtns;

				if (isSmall == false)
				{
					// Large buttons are placed upward from the strip: with 2 stacked buttons of
					// height 32 and zero margins, position 0 starts 64 pixels above the strip and
					// position 1 starts 32 above it, so the first visible button is on top.
					clientRect = new Rectangle(
						clientRect.X + (this.Collapsed ? 0 : metrics.ButtonMargins.Left),
						clientRect.Bottom - metrics.StripHeight - visbtnCount * (metrics.ButtonHeight + metrics.ButtonMargins.Vertical),
						clientRect.Width - (this.Collapsed ? 0 : metrics.ButtonMargins.Horizontal),
						metrics.ButtonHeight);
				}
				else if (this.RightToLeft == RightToLeft.Yes)
				{
					// Right-to-left mirror of the strip placement, measured from the options
					// button at the left edge.
					clientRect = new Rectangle(
						clientRect.Left + this.OptionsMenuWidth + (visbtnCount - 1) * this.ButtonSpacing,
						clientRect.Bottom - metrics.StripHeight,
						this.ButtonSpacing, metrics.StripHeight);
				}
				else
				{
					// Strip buttons are counted leftward from the options button: the last visible
					// button sits right next to it and earlier ones lie further left.
					clientRect = new Rectangle(
						clientRect.Right - this.OptionsMenuWidth - visbtnCount * this.ButtonSpacing,
						clientRect.Bottom - metrics.StripHeight,
						this.ButtonSpacing, metrics.StripHeight);
				}
			}
			else
			{
				// In the horizontal collapsed layout there is no strip, so buttons past the stack
				// size get no rectangle.
				if (visBtns >= visbtnCount)
					return Rectangle.Empty;

				visbtnCount -= visBtns;

				// Stack buttons become vertical columns ButtonHeight wide, placed to the left of
				// the options button, or to its right for right-to-left.
				if (this.RightToLeft == RightToLeft.Yes)
				{
					clientRect = new Rectangle(
						clientRect.Left + this.OptionsMenuWidth + (visbtnCount - 1) * metrics.ButtonHeight,
						clientRect.Top,
						metrics.ButtonHeight,
						clientRect.Height);
				}
				else
				{
					clientRect = new Rectangle(
						clientRect.Right - this.OptionsMenuWidth - visbtnCount * metrics.ButtonHeight,
						clientRect.Top,
						metrics.ButtonHeight,
						clientRect.Height);
				}
			}

			// Small strip buttons keep their full cell; large buttons are reduced by ButtonMargins
			// here whenever any margin is set.
			if (isSmall == false)
			{
				if (!metrics.ButtonMargins.Size.IsEmpty)
				{
					clientRect.Width = clientRect.Width - metrics.ButtonMargins.Horizontal;
					clientRect.Height = clientRect.Height - metrics.ButtonMargins.Vertical;
					clientRect.Offset(metrics.ButtonMargins.Left, metrics.ButtonMargins.Top);
				}
			}

			return clientRect;
		}

		internal Rectangle CollapsedHeaderRectangle
		{
			get
			{
				// The area between the header and the dragger; while collapsed it gets the
				// collapsed caption and counts as a header hit in IndexAt.
				Rectangle r = this.HeaderRectangle;

				return new Rectangle(
					r.Left,
					r.Bottom + this.LayoutMetrics.BorderWidth,
					r.Width,
					this.DraggerRectangle.Top - r.Bottom - this.LayoutMetrics.BorderWidth);
			}
		}

		internal Rectangle HeaderRectangle
		{
			get
			{
				// All regions start from the client area shrunk by BorderWidth on every side.
				NavBarMetrics metrics = this.LayoutMetrics;
				Rectangle r = this.ClientRectangle;
				r.Inflate(-metrics.BorderWidth, -metrics.BorderWidth);

				if (this.IsHorizontalLayout)
				{
					if (this.RightToLeft == RightToLeft.Yes)
						return new Rectangle(r.X + r.Width - metrics.PanelHeaderHeight - metrics.BorderWidth, r.Y, metrics.PanelHeaderHeight + metrics.BorderWidth, r.Height);
					return new Rectangle(r.X, r.Y, metrics.PanelHeaderHeight + metrics.BorderWidth, r.Height);
				}

				// In the vertical layout the header spans the full inner width, PanelHeaderHeight
				// minus BorderWidth tall; in the horizontal layout it is a column at the left, or
				// the right for right-to-left.
				return new Rectangle(r.X, r.Y, r.Width, metrics.PanelHeaderHeight - metrics.BorderWidth);
			}
		}

		internal Rectangle CloseButtonRectangle
		{
			get
			{
				NavBarMetrics metrics = this.LayoutMetrics;
				Rectangle r = this.HeaderRectangle;

				// Empty while collapsed, when CloseButton is None, or when the header has no area,
				// so neither painting nor hit testing sees a close button.
				if (r.Width == 0 || r.Height == 0 || _collapsed || this.CloseButton == C1NavBarCloseButtonEnum.None)
					return Rectangle.Empty;

				// A square as tall as the header at its right end, inset by DoubleBorderWidth;
				// with a 196 by 23 header starting at x 2, BorderWidth 2 and DoubleBorderWidth 4,
				// the square (173, 2, 23, 23) shrinks to (177, 6, 15, 15).
				r = new Rectangle(r.Right - r.Height - metrics.BorderWidth, r.Top, r.Height, r.Height);

				r.Inflate(-metrics.DoubleBorderWidth, -metrics.DoubleBorderWidth);

				// A header too narrow to hold the square pushes its left edge into the border, and
				// the button is then dropped.
				if (r.Left < metrics.BorderWidth)
					return Rectangle.Empty;

				return r;
			}
		}

		internal Rectangle HeaderImageRectangle
		{
			get
			{
				// Empty without a header image or with an empty image size.
				if (this.Style.Panel.Header.Image == null || this.Style.Panel.Header.Image.Size.IsEmpty)
				{
					return Rectangle.Empty;
				}

				Rectangle r = this.HeaderRectangle;
				// The image is left-aligned in the header and never wider than the header minus
				// ImageIndent.
				r.Width = Math.Min(this.Style.Panel.Header.Image.Width, r.Width - this.LayoutMetrics.ImageIndent);
				return r;
			}
		}

		internal Rectangle CollapseButtonRectangle
		{
			get
			{
				NavBarMetrics metrics = this.LayoutMetrics;
				Rectangle r = this.HeaderRectangle;

				if (r.Width == 0 || r.Height == 0 || !this.AllowCollapse)
					return Rectangle.Empty;

				// Takes the close button's slot when no close button is shown or the bar is
				// collapsed, since the close button is hidden then.
				if (this.CloseButton == C1NavBarCloseButtonEnum.None || _collapsed == true)
				{
					if (this.IsHorizontalLayout)
					{
						if (this.RightToLeft == RightToLeft.Yes)
							r = new Rectangle(r.Right - metrics.PanelHeaderHeight, r.Top, metrics.PanelHeaderHeight, r.Height);
						else
							r = new Rectangle(r.Right - metrics.PanelHeaderHeight - metrics.BorderWidth, r.Top, metrics.PanelHeaderHeight, r.Height);
					}
					else
					{
						r = new Rectangle(r.Right - r.Height - metrics.BorderWidth, r.Top, r.Height, r.Height);
					}
				}
				else
				{
					// With a close button shown, the collapse button sits one header height
					// further left.
					r = new Rectangle(r.Right - r.Height * 2 - metrics.BorderWidth, r.Top, r.Height, r.Height);
				}

				r.Inflate(-metrics.DoubleBorderWidth, -metrics.DoubleBorderWidth);

				if (r.Left < metrics.BorderWidth)
					return Rectangle.Empty;

				return r;
			}
		}

		internal Rectangle StripRectangle
		{
			get
			{
				NavBarMetrics metrics = this.LayoutMetrics;
				Rectangle r = this.ClientRectangle;
				r.Inflate(-metrics.BorderWidth, -metrics.BorderWidth);

				// In the horizontal layout the strip becomes a column beside the stack; in the
				// vertical layout it is the bottom band StripHeight tall.
				if (this.IsHorizontalLayout)
				{
					if (this.RightToLeft == RightToLeft.Yes)
						return new Rectangle(r.Left, r.Top, metrics.StripHeight - metrics.GripHeight, r.Height);
					return new Rectangle(r.Right - this.OptionsMenuWidth, r.Top, metrics.StripHeight, r.Height);
				}

				// Vertical strip: full inner width along the bottom.
				return new Rectangle(r.X, r.Bottom - metrics.StripHeight, r.Width, metrics.StripHeight);
			}
		}

		internal Rectangle DraggerRectangle
		{
			get
			{
				NavBarMetrics metrics = this.LayoutMetrics;
				Rectangle r = this.PanelsRectangle;

				// The dragger is the splitter directly after the panels area: below it in the
				// vertical layout, to its right in the horizontal layout, GripHeight thick.
				if (this.IsHorizontalLayout)
					return new Rectangle(
						r.Right,
						r.Top,
						metrics.GripHeight,
						r.Height);

				// Grip margins are ignored while collapsed so the dragger spans the narrow bar.
				return new Rectangle(
					r.Left + (this.Collapsed ? 0 : metrics.GripMargins.Left),
					r.Bottom,
					r.Width - (this.Collapsed ? 0 : metrics.GripMargins.Horizontal),
					metrics.GripHeight);
			}
		}

		internal bool IsCollapseButtonHot
		{
			get { return _collapseButtonHighlighted; }
		}

		internal bool IsCollapseButtonPressed
		{
			get { return _collapseButtonPressed; }
		}

		internal bool IsCloseButtonHot
		{
			get { return _closeButtonHighlighted; }
		}

		internal bool IsCloseButtonPressed
		{
			get { return _closeButtonPressed; }
		}

		internal bool IsDraggerHot
		{
			get { return _draggerHighlighted; }
		}

		internal bool IsDraggerPressed
		{
			get { return _draggerPressed; }
		}

		internal int CollapsedBarSize
		{
			get
			{
				NavBarMetrics metrics = this.LayoutMetrics;
				// Largest of button height plus twice the horizontal button margins, header height
				// and strip height; with 32, 25 and 30 and zero margins the bar is 32 pixels.
				return Math.Max(Math.Max(metrics.ButtonHeight + metrics.ButtonMargins.Horizontal * 2,
										 metrics.PanelHeaderHeight),
								metrics.StripHeight);
			}
		}

		internal bool IsHorizontalLayout
		{
			get
			{
				// Only a bar collapsed toward the top or bottom lays out horizontally; every other
				// state uses the vertical layout.
				CollapseDirectionEnum direction = this.GetIndicatedCollapseDirection();
				return (_collapsed && ((direction == CollapseDirectionEnum.ToTop) ||
									   (direction == CollapseDirectionEnum.ToBottom)));
			}
		}

		internal Rectangle PanelsRectangle
		{
			get
			{
				NavBarMetrics metrics = this.LayoutMetrics;
				Rectangle r = this.ClientRectangle;
				r.Inflate(-metrics.BorderWidth, -metrics.BorderWidth);

				// Panels get what is left after header, strip, grip, border and stack buttons.
				if (this.IsHorizontalLayout == false)
				{
					r.Y += metrics.PanelHeaderHeight;
					r.Height = r.Height - (metrics.PanelHeaderHeight + metrics.StripHeight + metrics.GripHeight + metrics.GripMargins.Vertical + metrics.BorderWidth);

					// Example: a 300 pixel client with BorderWidth 2, header 25, strip 30, grip 9
					// and no grip margins, and StackButtonCount -1 over 4 visible 32 pixel
					// buttons: height starts at 296, drops by 66 to 230, then by 128 to 102.
					int count = _stackButtonCount;
					if (count < 0)
						count = MoreButtonState;

					if (_maxStackButtons >= 0 && count > _maxStackButtons)
						count = _maxStackButtons;

					count = Math.Min(count, this.VisibleButtonCount);
					// Each stack button takes ButtonHeight plus vertical margins out of the
					// panels' height.
					r.Height = r.Height - (metrics.ButtonHeight + metrics.ButtonMargins.Vertical) * count;
				}
				else
				{
					// In the horizontal layout the header occupies a left column and the remaining
					// width excludes options, grip and stack widths.
					r.X += metrics.PanelHeaderHeight;
					r.Width -= metrics.PanelHeaderHeight + this.OptionsMenuWidth + metrics.GripHeight;

					int count = _stackButtonCount;
					if (count < 0)
						count = MoreButtonState;

					if (_maxStackButtons >= 0 && count > _maxStackButtons)
						count = _maxStackButtons;

					count = Math.Min(count, this.VisibleButtonCount);

					int more = 0;
					if (this.ShowOptionsMenu == false)
					{
						more = this.OptionsMenuWidth;
					}

					if (count == 0)
						more = 0;

					if (this.RightToLeft == RightToLeft.Yes)
						r.Width -= r.Width - metrics.ButtonHeight * count + 2 * metrics.GripHeight / 3 + more;
					else
						r.Width -= metrics.ButtonHeight * count - more;
				}

				return r;
			}
		}

		internal bool IsOptionsMenuActive
		{
			// True while a mouse press on the options button is pending or while its context menu
			// is open.
			get { return (_pressedButtonIndex == MoreButtonState || _initFlagContextMenu); }
		}

		internal NavBarMetrics LayoutMetrics
		{
			// Assigned once in the constructor and never replaced afterward in this code.
			get { return _layoutMetrics; }
			private set { _layoutMetrics = value; }
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when user clicks a button on the stack.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1NavBar.ButtonClick", "Occurs when the user presses the button.")]
		public event EventHandler ButtonClick
		{
			// Events below store handlers in the private delegate fields; SelectedPanelChanging
			// alone is a field-like event.
			add { _buttonClick += value; }
			remove { _buttonClick -= value; }
		}

		/// <summary>
		/// Raised by RefreshLayout after each repaint request that is not blocked by the paint lock
		/// or initialization.
		/// </summary>
		internal event EventHandler LayoutChanged
		{
			add { _layoutChanged += value; }
			remove { _layoutChanged -= value; }
		}

		/// <summary>
		/// Occurs when user clicks the close button in the panel header.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1NavBar.CloseButtonClick", "Occurs when the close button on the panel header is clicked.")]
		public event CancelEventHandler CloseButtonClick
		{
			add { _closeButtonClick += value; }
			remove { _closeButtonClick -= value; }
		}

		/// <summary>
		/// Occurs when the user clicks the collapse button in the panel header.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1NavBar.CollapseButtonClick", "Occurs when the collapse button on the panel header is clicked. Allows to cancel collapsing.")]
		public event CancelEventHandler CollapseButtonClick
		{
			add { _collapseButtonClick += value; }
			remove { _collapseButtonClick -= value; }
		}

		/// <summary>
		/// Occurs when the user is about to close the selected panel.
		/// </summary>
		[C1Description("C1NavBar.PanelClosing", "Occurs when the currently selected panel is about to be closed by the user. Allows to cancel closing the panel.")]
		public event PanelCancelEventHandler PanelClosing
		{
			add { _panelClosing += value; }
			remove { _panelClosing -= value; }
		}

		/// <summary>
		/// Occurs when the panel header is clicked.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderClick", "Occurs when the panel header is clicked.")]
		public event EventHandler PanelHeaderClick
		{
			add { _panelHeaderClick += value; }
			remove { _panelHeaderClick -= value; }
		}

		/// <summary>
		/// Occurs when the panel header is double-clicked.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderDoubleClicked", "Occurs when the panel header is double clicked.")]
		public event EventHandler PanelHeaderDoubleClick
		{
			add { _panelHeaderDoubleClick += value; }
			remove { _panelHeaderDoubleClick -= value; }
		}

		/// <summary>
		/// Occurs when the image in the panel header is clicked.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderImageClick", "Occurs when the panel header image is clicked.")]
		public event EventHandler PanelHeaderImageClick
		{
			add { _panelHeaderImageClick += value; }
			remove { _panelHeaderImageClick -= value; }
		}

		/// <summary>
		/// Occurs when panel has been closed.
		/// </summary>
		[C1Description("C1NavBar.PanelClosed", "Occurs after a panel has closed.")]
		public event PanelEventHandler PanelClosed
		{
			add { _panelClosed += value; }
			remove { _panelClosed -= value; }
		}

		/// <summary>
		/// Occurs when the <see cref="C1NavBar.ShowOptionsMenu"/> property is changed. 
		/// </summary>
		/// <remarks>
		/// Raised by the OnShowOptionsMenuChanged method.
		/// </remarks>
		[C1Description("C1NavBar.ShowOptionsMenuChanged", "Occurs when the ShowOptionsMenu property is changed.")]
		public event EventHandler ShowOptionsMenuChanged
		{
			add { _showOptionsMenuChanged += value; }
			remove { _showOptionsMenuChanged -= value; }
		}

		/// <summary>
		/// Occurs when the <see cref="C1NavBar.AllowCollapse"/> property is changed. 
		/// </summary>
		/// <remarks>
		/// Raised by the OnAllowCollapseChanged method.
		/// </remarks>
		[C1Description("C1NavBar.AllowCollapseChanged", "Occurs when the AllowCollapse property is changed.")]
		public event EventHandler AllowCollapseChanged
		{
			add { _allowCollapseChanged += value; }
			remove { _allowCollapseChanged -= value; }
		}

		/// <summary>
		/// Occurs when the <see cref="C1NavBar.CollapseDirection"/> property is changed. 
		/// </summary>
		/// <remarks>
		/// Raised by the OnCollapseDirectionChanged method.
		/// </remarks>
		[C1Description("C1NavBar.CollapseDirectionChanged", "Occurs when the CollapseDirection property is changed.")]
		public event EventHandler CollapseDirectionChanged
		{
			add { _collapseDirectionChanged += value; }
			remove { _collapseDirectionChanged -= value; }
		}

		/// <summary>
		/// Occurs when the <see cref="C1NavBar.CloseButton"/> property is changed. 
		/// </summary>
		/// <remarks>
		/// Raised by the OnCloseButtonChanged method.
		/// </remarks>
		[C1Description("C1NavBar.CloseButtonChanged", "Occurs when the CloseButton property is changed.")]
		public event EventHandler CloseButtonChanged
		{
			add { _closeButtonChanged += value; }
			remove { _closeButtonChanged -= value; }
		}

		/// <summary>
		/// Occurs when the user is about to select a new panel. 
		/// </summary>
		[C1Description("C1NavBar.SelectedPanelChanging", "Occurs when the currently selected panel is about to be changed.")]
		public event NavBarCancelEventHandler SelectedPanelChanging;

		/// <summary>
		/// Occurs when selected panel is changed. 
		/// </summary>
		/// <remarks>
		/// Raised by the OnSelectedPanelChanged method.
		/// </remarks>
		[C1Description("C1NavBar.SelectedPanelChanged", "Occurs when the selected panel is changed.")]
		public event EventHandler SelectedPanelChanged
		{
			add { _selectedPanelChanged += value; }
			remove { _selectedPanelChanged -= value; }
		}

		/// <summary>
		/// Occurs when the <see cref="VisualStyle"/> property has changed.
		/// </summary>
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged
		{
			add { _visualStyleChanged += value; }
			remove { _visualStyleChanged -= value; }
		}

		#endregion

		#region Remplementations

		#region SaveDefaultArrangement()

		/// <summary>
		/// Remembers current arrangement of the buttons.
		/// </summary>
		/// <remarks>
		/// Use the <b>ButtonArrangement</b> property to store and retrieve buttons' arrangement.
		/// </remarks>
		public void SaveDefaultArrangement()
		{
			// Reads the arrangement through the public getter, so the stored string uses the same
			// format that the ButtonArrangement setter accepts.
			_defaultArrangement = ButtonArrangement;
		}

		#endregion

		#endregion

		#region Ambient Root Source

		/// <summary>
		/// Gets the component that provides the ambient value of the specified property.
		/// </summary>
		public System.ComponentModel.Component IC1GetAmbientRootSource(string propertyName)
		{
			// Only VisualStyle has an ambient source: the active command holder found for this
			// control.
			if (propertyName == "VisualStyle")
			{
				CalviNixHolder holder = MiscHelper.GetActiveCommandHolder(this);
				// A holder using Custom provides no ambient style, and null is returned just as
				// when no holder is found.
				if (holder != null && holder.VisualStyle != VisualStyle.Custom)
				{
					return holder;
				}
			}
			return null;
		}

		#endregion

		#region Overrides

		#region DefaultSize

		/// <summary>
		/// Gets the size of the control that will be used when it is first added to a form.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				// Size used when the control is first placed on a form.
				return new Size(200, 300);
			}
		}

		#endregion

		#region DisplayRectangle

		/// <summary>
		/// Gets the display rectangle.
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				// Empty while collapsed so child panels get no room; otherwise PanelsRectangle,
				// which WinForms uses to lay out docked children.
				if (this._collapsed)
					return Rectangle.Empty;

				return this.PanelsRectangle;
			}
		}
		#endregion

		#region CreateControlsInstance()

		/// <summary>
		/// Creates a new instance of the control collection for the control.
		/// </summary>
		/// <returns>A new instance of Control.ControlCollection assigned to the control.</returns>
		protected override ControlCollection CreateControlsInstance()
		{
			// The custom collection routes every Add and Remove through the Panels collection.
			return new PanelControlCollection(this);
		}

		#endregion

		#region OnParentChanged()

		/// <summary>
		/// Called when the parent of the control is changed.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// The handler is moved from the old parent to the new one, so a bar is hooked to at
			// most one parent.
			if (_panelConnector != null)
				try
				{
					_panelConnector.Resize -= new System.EventHandler(this.OnConnectorResize);
				}
				catch { }

			// Null when the control is removed from its parent, in which case nothing is hooked.
			_panelConnector = this.Parent;

			if (_panelConnector != null)
				_panelConnector.Resize += new System.EventHandler(this.OnConnectorResize);
		}

		#endregion

		#region OnRightToLeftChanged()

		/// <summary>
		/// Called when the RightToLeft of the control is changed.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// Repaints synchronously before the base raises RightToLeftChanged, so handlers see
			// the mirrored layout already drawn.
			this.Refresh();
			base.OnRightToLeftChanged (e);
		}
		#endregion

		#region Paint events

		/// <summary>
		/// Re-draws the control.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// While painting is suspended nothing is drawn at all, not even the background.
			if (_lockCount > 0)
			{
				return;
			}

			base.OnPaint(pe);

			Graphics gr = pe.Graphics;

			// Drawing order matters: border, header, collapsed caption, strip background, dragger,
			// buttons, then the options button, so later parts cover earlier ones.
			this.Renderer.DrawBorder(this, gr, this.ClientRectangle);

			this.PaintHeader(gr);

			if (this._collapsed == true)
			{
				this.PaintCollapsedHeader(gr);
			}

			this.PaintDraggerStripPanel(gr);
			this.PaintDragger(gr);

			// PaintButton works out each button's place and skips those without one.
			for (int count = 0; count < _buttons.Count; count++)
			{
				if (_buttons[count].Visible)
				{
					this.PaintButton(gr, count);
				}
			}

			if (ShowOptionsMenu)
			{
				this.PaintMore(gr);
			}
		}

		#endregion

		#region BackColor Changed

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);

			// An explicit color switches to the Custom style; clearing it resets the descriptor's
			// colors to the current visual style.
			if (ShouldSerializeBackColor())
			{
				this.VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
			}
			else
			{
				// The descriptor is null only after Dispose.
				if (_styleDescriptor != null)
				{
					_styleDescriptor.Reset();
				}
			}
		}

		#endregion

		#region ForeColor changed

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);

			// A non-default fore color marks the style as Custom, like an explicit back color
			// does.
			if (this.ForeColor != System.Windows.Forms.Control.DefaultForeColor)
			{
				this.VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
				return;
			}

			_styleDescriptor.Reset();
		}

		#endregion

		#region TextChanged

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Header text may change with Text, so a repaint is requested without relaying out
			// panels.
			this.RefreshLayout(false);
		}

		#endregion

		#region OnResize
		/// <summary>
		/// See <see cref="Control.OnResize"/>.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			// Panels are relaid out and the control repainted synchronously before the base raises
			// Resize.
			_panels.ForceUpdate();
			this.Refresh();

			base.OnResize(e);
		}
		#endregion

		#region OnMouseLeave
		/// <summary>
		/// See <see cref="Control.OnMouseLeave"/>
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// Leaving the control clears hot and pressed flags of both header buttons and the
			// dragger, repainting them if they change.
			this.UpdateCloseButtonHighlighting(false, false);
			this.UpdateCollapseButtonHighlighting(false, false);
			this.UpdateDraggerHighlighting(false, false);

			int prev = _highlightedButtonIndex;
			if (prev >= 0)
			{
				// In design mode a highlighted button stays lit while the cursor is still inside
				// the client area.
				if (!DesignMode || !ClientRectangle.Contains(PointToClient(MousePosition)))
				{
					HoverIndex = -1;
					HighlightButtonAt(prev);
				}
			}

			this.Cursor = System.Windows.Forms.Cursors.Arrow;

			// Hides the tooltip and clears its entries.
			this.CustomToolTip(false);
		}
		#endregion

		#region OnMouseMove
		/// <summary>
		/// See <see cref="Control.OnMouseMove"/>
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			int index;
			int prev;
			// With the left button held the move either drags the splitter or tracks a pending
			// button press; otherwise it is plain hover tracking.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// Turns the cursor position into a new stack size, measured in whole button
				// heights from the middle of the grip above the current stack.
				if (_dragging == true)
				{
					NavBarMetrics metrics = this.LayoutMetrics;
					Rectangle r = this.ClientRectangle;

					int buttonCount = this.VisibleButtonCount;
					int count = _stackButtonCount;

					if (count < 0)
						count = buttonCount;

					if (_maxStackButtons >= 0 && count > _maxStackButtons)
						count = _maxStackButtons;

					if (this.IsHorizontalLayout == false)
					{
						index = r.Bottom - metrics.BorderWidth - metrics.StripHeight - metrics.ButtonHeight * count - metrics.GripHeight / 2;
						// Example: bottom 300, BorderWidth 2, StripHeight 30, 3 stacked 32 pixel
						// buttons and GripHeight 9 put the grip middle at 168; at y 100 the count
						// grows by 68/32 = 2 to 5, at y 200 it shrinks by 1 to 2, and integer
						// division toward zero leaves moves under one button height unchanged.
						index = count + (index - e.Y) / metrics.ButtonHeight;
					}
					else if (this.RightToLeft == RightToLeft.Yes)
					{
						index = this.OptionsMenuWidth + metrics.BorderWidth + metrics.ButtonHeight * count + metrics.GripHeight / 2;
						index = count + (e.X - index) / metrics.ButtonHeight;
					}
					else
					{
						index = r.Right - metrics.BorderWidth - this.OptionsMenuWidth - metrics.ButtonHeight * count - metrics.GripHeight / 2;
						index = count + (index - e.X) / metrics.ButtonHeight;
					}

					// The new count is clamped to 0 at the low end and to the visible button
					// count, capped by MaxStackButtons, at the high end.
					if (index < 0)
					{
						index = 0;
					}
					else
					{
						// MaxStackButtons limits how far dragging can grow the stack.
						if (_maxStackButtons >= 0 && buttonCount > _maxStackButtons)
							buttonCount = _maxStackButtons;

						if (index > buttonCount)
							index = buttonCount;
					}

					// Only real changes are applied, and in design mode they go through the
					// designer.
					if (index != count)
						this.ChangeStackButtonCount(index);

					this.Cursor = this.IsHorizontalLayout ? System.Windows.Forms.Cursors.SizeWE : System.Windows.Forms.Cursors.SizeNS;
				}
				else if (_pressedButtonIndex >= 0)
				{
					// The pressed button stays lit only while the cursor is over it and goes back
					// to normal when the cursor leaves, like a standard push button.
					index = IndexAt(e.X, e.Y);
					prev = _highlightedButtonIndex;
					if (index == _pressedButtonIndex)
					{
						if (prev != _pressedButtonIndex)
						{
							HoverIndex = index;
							this.HighlightButtonAt(index);
						}
					}
					else
					{
						if (prev == _pressedButtonIndex)
						{
							HoverIndex = -1;
							this.HighlightButtonAt(prev);
						}
					}
				}
			}
			else
			{
				// Hover tracking without a held button: cursor, header-button flags and button
				// highlight follow IndexAt.
				index = IndexAt(e.X, e.Y);

				// Over the splitter the resize cursor matches the layout's direction.
				if (index == HitSplitter)
				{
					this.Cursor = this.IsHorizontalLayout ? System.Windows.Forms.Cursors.SizeWE : System.Windows.Forms.Cursors.SizeNS;
				}

				// A header button stays pressed only while the cursor remains over it.
				this.UpdateCloseButtonHighlighting(_closeButtonPressed && index == HitCloseButton, index == HitCloseButton);
				this.UpdateCollapseButtonHighlighting(_collapseButtonPressed && index == HitCollapseButton, index == HitCollapseButton);
				this.UpdateDraggerHighlighting(_draggerPressed && index == HitCollapsedHeader, index == HitCollapsedHeader);

				prev = _highlightedButtonIndex;
				// Repaints happen only when the hover target changes: the old button is unlit
				// first, then the new one is lit.
				if (prev != index)
				{
					if (prev >= 0)
					{
						HoverIndex = -1;
						this.HighlightButtonAt(prev);
					}

					HoverIndex = index;

					bool tipShown = false;
					if (index >= 0)
					{
						this.HighlightButtonAt(index);
						this.Cursor = System.Windows.Forms.Cursors.Hand;

						string toolTip = string.Empty;
						// The options button gets the customize tooltip.
						if (index == MoreButtonState)
						{
							toolTip = this.GetUIString(UIStringsEnum.NavBarCustomizeButtonsToolTipText);
						}
						else
						{
							int count = _stackButtonCount;

							if (_maxStackButtons >= 0)
							{
								if (count < 0 || count > _maxStackButtons)
									count = _maxStackButtons;
							}

							// Only small strip buttons, whose visible position is at or past the
							// stack size, get a tooltip with their text; when both
							// StackButtonCount and MaxStackButtons are -1, count stays -1 and no
							// button gets one, because all of them are in the stack.
							if (count >= 0 && this.CountVisiblePanelsBefore(index) >= count)
							{
								toolTip = _buttons[index].Text;
							}
						}

						if (toolTip.Length > 0)
						{
							// Existing tip entries are cleared only while no tip is shown, so
							// moving between strip buttons with a tip already up just changes its
							// text.
							if (_toolTipIsDisplayed == false)
								_toolTip.RemoveAll();

							_toolTip.SetToolTip(this, toolTip);
							tipShown = true;
						}
					}
					else if (index == HitNothing)
					{
						this.Cursor = System.Windows.Forms.Cursors.Arrow;
					}

					// Activates the tooltip when a tip was set for the new target and clears it
					// otherwise.
					this.CustomToolTip(tipShown);
				}
			}
		}
		#endregion

		#region OnDoubleClick
		/// <summary>
		/// See <see cref="Control.OnDoubleClick(EventArgs)"/>
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			// EventArgs carries no position, so the cursor position is read and hit tested again.
			Point cliPos = this.PointToClient(MousePosition);
			int index = this.IndexAt(cliPos.X, cliPos.Y);
			if (index == HitHeader)
			{
				OnPanelHeaderDoubleClick(new EventArgs());
			}
		}
		#endregion

		#region OnMouseClick
		/// <summary>
		/// See <see cref="Control.OnMouseClick"/>
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			// MouseClick is raised before MouseUp in WinForms, so the pressed flags set in
			// OnMouseDown are still in place here.
			if (e.Button == MouseButtons.Left)
			{
				if (_dragging == false)
				{
					int index = this.IndexAt(e.X, e.Y);

					// A press completes only if released over the same index; the pending press is
					// cleared either way and header actions are skipped.
					if (_pressedButtonIndex >= 0)
					{
						if (index == _pressedButtonIndex)
						{
							if (_pressedButtonIndex == MoreButtonState)
							{
								ShowOptionsCommandClick();
							}
							else
							{
								// ButtonClick is raised after the assignment whether or not the
								// selection actually changed or was canceled.
								SelectedButtonIndex = _pressedButtonIndex;
								this.OnButtonClick(EventArgs.Empty);
							}
						}

						_pressedButtonIndex = -1;

						return;
					}

					// Close and collapse act only when the press began on the same button.
					if ((index == HitCloseButton) && _closeButtonPressed)
					{
						this.OnCloseButtonPressed();
					}
					else if ((index == HitCollapseButton) && _collapseButtonPressed)
					{
						this.OnCollapseButtonPressed();
					}
					else if (index == HitHeaderImage)
					{
						OnPanelHeaderImageClick(EventArgs.Empty);
					}
					else if ((index == HitHeader) || (index == HitCollapsedHeader))
					{
						OnPanelHeaderPressed();
					}
				}
			}
		}
		#endregion

		#region OnMouseDown
		/// <summary>
		/// See <see cref="Control.OnMouseDown"/>.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button == MouseButtons.Left)
			{
				// A press on the splitter starts dragging; a press on a button or the options
				// button records it as pressed and lights it.
				int index = this.IndexAt(e.X, e.Y);

				if (index == HitSplitter)
				{
					_dragging = true;
				}
				else if (index >= 0)
				{
					this.PressButton(index);
				}

				// Pressing a header button or the dragger also clears any pending stack-button
				// press inside the Update methods.
				this.UpdateCloseButtonHighlighting(index == HitCloseButton, index == HitCloseButton);
				this.UpdateCollapseButtonHighlighting(index == HitCollapseButton, index == HitCollapseButton);
				this.UpdateDraggerHighlighting(index == HitCollapsedHeader, index == HitCollapsedHeader);
			}
		}

		internal void PressButton(int index)
		{
			// Records the press and lights the button at once; ReleaseButton or OnMouseClick
			// clears it.
			_pressedButtonIndex = index;
			this.HoverIndex = index;
			this.HighlightButtonAt(index);
		}
		#endregion

		#region OnMouseUp
		/// <summary>
		/// See <see cref="Control.OnMouseUp"/>.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// Handlers of the mouse-up event may have disposed the control, so nothing else runs
			// then.
			if (_disposed)
			{
				return;
			}

			if (e.Button == MouseButtons.Left)
			{
				// Any splitter drag ends on release.
				_dragging = false;

				int index = this.IndexAt(e.X, e.Y);

				// Header-button and dragger flags are recomputed for the release point and the
				// header is repainted when they change.
				this.UpdateCloseButtonHighlighting(index != HitCloseButton, index == HitCloseButton);
				this.UpdateCollapseButtonHighlighting(index != HitCollapseButton, index == HitCollapseButton);
				this.UpdateDraggerHighlighting(index != HitCollapsedHeader, index == HitCollapsedHeader);

				this.ReleaseButton(index);
			}
		}

		internal void ReleaseButton(int index)
		{
			// Clears the pending press first, then moves the highlight to whatever lies under the
			// release point.
			_pressedButtonIndex = -1;

			int prev = _highlightedButtonIndex;
			// With no hover target there is nothing to unlight, so cursor and tooltip are left as
			// they are.
			if (prev == HitNothing)
			{
				return;
			}

			// The previous button is unlit only when the release lands elsewhere.
			if (prev != index && prev >= 0)
			{
				_highlightedButtonIndex = -1;
				this.HighlightButtonAt(prev);
			}

			this.HoverIndex = index;

			if (index >= 0)
			{
				this.HighlightButtonAt(index);
				this.Cursor = System.Windows.Forms.Cursors.Hand;

				if (index != MoreButtonState)
				{
					int count = _stackButtonCount;
					if (_maxStackButtons >= 0)
					{
						if (count < 0 || count > _maxStackButtons)
							count = _maxStackButtons;
					}

					// Released over a strip button outside design mode, its tooltip is shown
					// again, since the press hid it.
					if (!this.DesignMode && count >= 0 && this.CountVisiblePanelsBefore(index) >= count)
					{
						this.CustomToolTip(false);
						_toolTip.SetToolTip(this, _buttons[index].Text);
						this.CustomToolTip(true);
					}
				}
			}
			else
			{
				if (index == HitNothing)
				{
					this.Cursor = System.Windows.Forms.Cursors.Arrow;
				}
				else if (index == HitSplitter)
				{
					this.Cursor = this.IsHorizontalLayout ? System.Windows.Forms.Cursors.SizeWE : System.Windows.Forms.Cursors.SizeNS;
				}
			}
		}
		#endregion

		#region OnVisibleChanged
		/// <summary>
		/// See <see cref="Control.OnVisibleChanged"/>.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			// On becoming visible only the selected panel is shown and every other panel is hidden
			// again.
			if (this.Visible)
			{
				this.ShowOnlyPanel(SelectedPanel, true);
			}

			base.OnVisibleChanged(e);
		}
		#endregion

		#region WndProc
		protected override void WndProc(ref Message m)
		{
			int id = m.Msg;

			// WM_THEMECHANGED and the message that follows it
			if (id == 0x031A || id == 0x031B)
			{
				// Drops the shared renderers and rebuilds the style descriptor so the next paint
				// uses the new system theme.
				VisualStyleRenderer.ResetNavBarRenderers();
				(this as IC1StyledControl).RecreateStyleDescriptor();
				base.WndProc(ref m);
				return;
			}

			base.WndProc(ref m);
		}
		#endregion

		#endregion

		#region Event Dispatchers

		/// <summary>
		/// Called when the user clicks a button in the stack.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> containing event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing when user clicks a button.</para>
		/// </remarks>
		protected virtual void OnButtonClick(EventArgs e)
		{
			// Each dispatcher invokes its delegate only when a handler is attached, so subclasses
			// can override these to add work before or after.
			if (_buttonClick != null)
				_buttonClick(this, e);
		}

		/// <summary>
		/// Called when the user clicks the close button in the panel header.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// Inherit this method to provide additional processing when the user clicks the close button.
		/// </remarks>
		protected internal virtual bool OnCloseButtonClick(CancelEventArgs e)
		{
			if (_closeButtonClick != null)
				_closeButtonClick(this, e);
			// Returns e.Cancel after the handlers ran, so OnCloseButtonPressed tests for a veto in
			// one expression.
			return e.Cancel;
		}

		/// <summary>
		/// Called when the user clicks the collapse button in a <see cref="C1NavBar"/> control header.
		/// </summary>
		/// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// Inherit this method to provide additional processing when the user clicks the collapse button.
		/// </remarks>
		protected internal virtual bool OnCollapseButtonClick(CancelEventArgs e)
		{
			if (_collapseButtonClick != null)
				_collapseButtonClick(this, e);
			// UpdateCollapsed uses the returned flag to undo its toggle.
			return e.Cancel;
		}

		/// <summary>
		/// Called when the user is about to close a panel. 
		/// </summary>
		/// <param name="e">A <see cref="PanelCancelEventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing when the user is about to close a panel.</para>
		/// </remarks>
		protected internal virtual bool OnPanelClosing(PanelCancelEventArgs e)
		{
			if (_panelClosing != null)
				_panelClosing(this, e);
			// A true result tells the caller to keep the panel open.
			return e.Cancel;
		}

		/// <summary>
		/// Called when a panel has been closed. 
		/// </summary>
		/// <param name="e">A <see cref="PanelEventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing after panel has been closed.</para>
		/// </remarks>
		protected internal virtual void OnPanelClosed(PanelEventArgs e)
		{
			if (_panelClosed != null)
				_panelClosed(this, e);
		}

		/// <summary>
		/// Called when the panel header is clicked.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing when the user clicks the panel header.</para>
		/// </remarks>
		protected internal virtual void OnPanelHeaderClick(EventArgs e)
		{
			if (_panelHeaderClick != null)
				_panelHeaderClick(this, e);
		}

		/// <summary>
		/// Called when the panel header is double clicked.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing when the user double-clicks the panel header.</para>
		/// </remarks>
		protected internal virtual void OnPanelHeaderDoubleClick(EventArgs e)
		{
			if (_panelHeaderDoubleClick != null)
				_panelHeaderDoubleClick(this, e);
		}

		/// <summary>
		/// Called when the header image is clicked.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing when the user clicks the panel 
		/// header image.</para>
		/// </remarks>
		protected internal virtual void OnPanelHeaderImageClick(EventArgs e)
		{
			if (_panelHeaderImageClick != null)
				_panelHeaderImageClick(this, e);
		}

		/// <summary>
		/// Called when the selected panel is changed.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing when the selected 
		/// panel changes.</para>
		/// </remarks>
		protected virtual void OnSelectedPanelChanged(EventArgs e)
		{
			if (_selectedPanelChanged != null)
				_selectedPanelChanged(this, e);
		}

		/// <summary>
		/// Called when the selected panel is about to change.
		/// </summary>
		/// <param name="e">A <see cref="NavBarCancelEventArgs"/> containing the event data.</param>
		protected virtual void OnSelectedPanelChanging(NavBarCancelEventArgs e)
		{
			// Raised by SelectPanelByIndex before any state changes; setting Cancel stops the
			// selection.
			if (SelectedPanelChanging != null)
				SelectedPanelChanging(this, e);
		}

		/// <summary>
		/// Occurs when the <see cref="C1NavBar.ShowOptionsMenu"/> property value changes. 
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing.</para>
		/// </remarks>
		protected virtual void OnShowOptionsMenuChanged(EventArgs e)
		{
			if (_showOptionsMenuChanged != null)
				_showOptionsMenuChanged(this, e);
		}

		/// <summary>
		/// Occurs when the <see cref="C1NavBar.AllowCollapse"/> property value changes. 
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing.</para>
		/// </remarks>
		protected virtual void OnAllowCollapseChanged(EventArgs e)
		{
			if (_allowCollapseChanged != null)
				_allowCollapseChanged(this, e);
		}

		/// <summary>
		/// Occurs when the <see cref="C1NavBar.CollapseDirection"/> property value changes. 
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing.</para>
		/// </remarks>
		protected virtual void OnCollapseDirectionChanged(EventArgs e)
		{
			if (_collapseDirectionChanged != null)
				_collapseDirectionChanged(this, e);
		}

		/// <summary>
		/// Occurs when value of the <see cref="C1NavBar.CloseButton"/> property changes
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
		/// <remarks>
		/// <para>Inherit this method to provide additional processing.</para>
		/// </remarks>
		protected virtual void OnCloseButtonChanged(EventArgs e)
		{
			if (_closeButtonChanged != null)
				_closeButtonChanged(this, e);
		}

		/// <summary>
		/// Occurs when value of the <see cref="C1NavBar.VisualStyle"/> property changes.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> containing the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			if (_visualStyleChanged != null)
				_visualStyleChanged(this, e);
		}

		/// <summary>
		/// Gets the UI String IDString depending on UIStringsEnum index.
		/// </summary>
		/// <param name="stringID">UIString id.</param>
		/// <returns>String, represents specific string.</returns>
		internal string GetUIString(UIStringsEnum stringID)
		{
			// A key with no user override yields its registered default, so a value equal to the
			// default is treated as not overridden.
			string userString = this.UIStrings[stringID];
			string defaultString = string.Empty;

			switch (stringID)
			{
				case UIStringsEnum.NavBarShowButtonsMenuText:
					defaultString = Strings.ShowButtonsMenuText;
					break;
				case UIStringsEnum.NavBarHideButtonsMenuText:
					defaultString = Strings.HideButtonsMenuText;
					break;
				case UIStringsEnum.NavBarOptionsMenuText:
					defaultString = Strings.OptionsMenuText;
					break;
				case UIStringsEnum.NavBarOptionsMenuLabelText:
					defaultString = Strings.OptionsFormLabelText;
					break;
				case UIStringsEnum.NavBarOptionsMenuMoveUpButtonText:
					defaultString = Strings.OptionsFormMoveUpButtonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuMoveDownButtonText:
					defaultString = Strings.OptionsFormMoveDownButtonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuResetButtonText:
					defaultString = Strings.OptionsFormResetButtonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuOkButtonText:
					defaultString = Strings.OptionsFormOkButonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuCancelButtonText:
					defaultString = Strings.OptionsFormCancelText;
					break;
				case UIStringsEnum.NavBarAddRemoveMenuText:
					defaultString = Strings.AddRemoveMenuText;
					break;
				case UIStringsEnum.NavBarCustomizeButtonsToolTipText:
					defaultString = Strings.CustomizeButtonsToolTipText;
					break;
				case UIStringsEnum.NavBarCollapsedBarText:
					defaultString = Strings.CollapsedBarText;
					break;
			}

			// Not overridden here: the holder-level value is used instead, which allows one
			// setting to cover several controls.
			if (userString == defaultString)
				userString = CalviNixHolder.GetUIString(stringID, this);

			// An empty string, whether set by the user or returned by the holder, falls back to
			// the localized default; for instance, a user value of "" ends up as the default text.
			if (userString == System.String.Empty)
				userString = defaultString;

			return userString;
		}

		#endregion

		#region Miscellaneous events

		private void OnConnectorResize(object sender, EventArgs e)
		{
			// Only docked bars repaint when the parent resizes.
			if (this.Dock != DockStyle.None)
				this.Invalidate();
		}

		private void SetButtonArrangement(string arrangement)
		{
			// In design mode the value goes through the property descriptor, so the designer
			// records the change and can undo it.
			if (!this.DesignMode)
			{
				this.ButtonArrangement = arrangement;
				return;
			}

			TypeDescriptor.GetProperties(this)["ButtonArrangement"].SetValue(this, arrangement);
		}

		private void UpdateCloseButtonHighlighting(bool pressed, bool highlighted)
		{
			// The header is repainted synchronously through CreateGraphics only when a flag
			// actually changes.
			if (_closeButtonPressed != pressed || _closeButtonHighlighted != highlighted)
			{
				_closeButtonPressed = pressed;
				_closeButtonHighlighted = highlighted;

				Graphics gr = this.CreateGraphics();
				this.PaintHeader(gr);
				gr.Dispose();

				// Pressing the header button cancels any pending stack-button press.
				if (pressed)
					_pressedButtonIndex = -1;
			}
		}

		private void UpdateCollapseButtonHighlighting(bool pressed, bool highlighted)
		{
			if (_collapseButtonPressed != pressed || _collapseButtonHighlighted != highlighted)
			{
				_collapseButtonPressed = pressed;
				_collapseButtonHighlighted = highlighted;

				Graphics gr = this.CreateGraphics();
				this.PaintHeader(gr);
				gr.Dispose();

				if (pressed)
					_pressedButtonIndex = -1;
			}
		}

		/// <summary>
		/// The dragger uses Invalidate, so its repaint comes with the next paint message.
		/// </summary>
		private void UpdateDraggerHighlighting(bool pressed, bool highlighted)
		{
			if (_draggerPressed != pressed || _draggerHighlighted != highlighted)
			{
				_draggerPressed = pressed;
				_draggerHighlighted = highlighted;

				this.Invalidate(this.CollapsedHeaderRectangle);

				if (pressed)
					_pressedButtonIndex = -1;
			}
		}

		/// <summary>
		/// Forces redraw of the control by calling <see cref="Control.Invalidate()"/>.
		/// </summary>
		/// <param name="forceLayout">If True panels layout will be recalculated.</param>
		internal void RefreshLayout(bool forceLayout)
		{
			// Does nothing while painting is locked or during initialization; forceLayout also
			// relays out the panels.
			if (_lockCount == 0 && !_inArrangement)
			{
				if (forceLayout)
					_panels.ForceUpdate();

				this.Invalidate(true);

				if (_layoutChanged != null)
					_layoutChanged(this, EventArgs.Empty);
			}
		}

		internal void RefreshButton(C1NavBarButton button)
		{
			if (_lockCount == 0 && !_inArrangement)
			{
				// Repaints one button in place instead of invalidating the whole control.
				int index = _buttons.IndexOf(button);

				// no need to redraw if button is invisible
				if (button.Visible)
				{
					Graphics gr = this.CreateGraphics();
					PaintButton(gr, index);
					gr.Dispose();
				}
			}
		}

		private void HighlightButtonAt(int index)
		{
			// Paints immediately; callers pass a real button index or MoreButtonState, which is
			// routed to PaintMore.
			Graphics gr = this.CreateGraphics();
			if (index == MoreButtonState)
				this.PaintMore(gr);
			else
			{
				if (_buttons[index].Visible)
					this.PaintButton(gr, index);
			}
			gr.Dispose();
		}
		#endregion

		#region Painting routines

		#region PaintButton()

		private void PaintButton(Graphics gr, int index)
		{
			// A button without a place in the stack or the strip gets an empty rectangle and is
			// skipped.
			bool isSmall = false;

			Rectangle r = this.GetButtonBounds(index, ref isSmall);
			if (r.Width == 0 || r.Height == 0)
				return;

			// The lock is checked after the bounds, so bounds are computed even while painting is
			// held back.
			if (_lockCount > 0)
			{
				return;
			}

			// Small buttons get only a background and their small image.
			this.Renderer.DrawButtonBackground(this, gr, r, index, isSmall);

			if (isSmall)
			{
				this.Renderer.DrawSmallButtonImage(this, gr, r, index);
				return;
			}

			NavBarMetrics metrics = this.LayoutMetrics;

			// The image is centered vertically: a 32 pixel button with a 24 pixel image puts it 4
			// pixels below the top.
			Rectangle imgRect = new Rectangle(r.X + metrics.ImageIndent, r.Y + (r.Height - metrics.ImageSize.Height) / 2,
											  metrics.ImageSize.Width, metrics.ImageSize.Height);
			if (this.RightToLeft == RightToLeft.Yes)
				imgRect = new Rectangle(r.Right - metrics.ImageIndent - metrics.ImageSize.Width,
										r.Y + (r.Height - metrics.ImageSize.Height) / 2,
										metrics.ImageSize.Width, metrics.ImageSize.Height);
			this.Renderer.DrawButtonImage(this, gr, imgRect, index);

			// Text starts after image indent, image width and gap, 6 + 24 + 3 = 33 pixels with the
			// defaults.
			int indent = metrics.ImageIndent + metrics.ImageSize.Width + metrics.TextImageGap;
			Rectangle txtRect = new Rectangle(r.X + indent, r.Y, r.Width - indent, r.Height);
			// Right-to-left keeps the same text width but anchors it at the left edge, with the
			// image on the right.
			if (this.RightToLeft == RightToLeft.Yes)
				txtRect = new Rectangle(r.X, r.Y, r.Width - indent, r.Height);

			this.Renderer.DrawButtonText(this, gr, txtRect, index);
		}

		#endregion

		#region PaintMoreButton()

		private void PaintMore(Graphics gr)
		{
			// Nothing is drawn when the options button is hidden.
			Rectangle r = this.OptionsMenuRectangle;
			if (r.Width == 0 || r.Height == 0)
				return;

			if (_lockCount > 0) return;

			this.Renderer.DrawMoreButtonBackground(this, gr, r);

			this.Renderer.DrawMoreButtonImage(this, gr, r);
		}

		#endregion

		private void RefreshHeader()
		{
			// Invalidates only the header and skips an empty header rectangle.
			Rectangle r = this.HeaderRectangle;
			if (r.Height == 0 || r.Width == 0)
				return;

			this.Invalidate(r);
		}

		#region PaintHeader()
		private void PaintHeader(Graphics gr)
		{
			Rectangle r = this.HeaderRectangle;
			if (r.Height == 0 || r.Width == 0)
				return;

			if (_lockCount > 0)
				return;

			this.Renderer.DrawHeaderBackground(this, gr, r);

			// The text area loses one header height for each header button shown.
			r.Width -= (this.CloseButton == C1NavBarCloseButtonEnum.None ? 0 : r.Height);
			r.Width -= (this.AllowCollapse ? r.Height : 0);

			// The header image is drawn only when expanded and pushes the text right by its width
			// plus ImageIndent.
			if ((this.Style.Panel.Header.Image != null) && (_collapsed == false))
			{
				Rectangle photoRect = this.HeaderImageRectangle;

				this.Renderer.DrawPanelHeaderImage(this, gr, this.Style.Panel.Header.Image, photoRect);
				int imageWidth = this.Style.Panel.Header.Image.Width + this.LayoutMetrics.ImageIndent;
				r.Width -= imageWidth;
				r.X += imageWidth;
			}

			// Text is drawn only when expanded and only if more than 10 pixels remain.
			if ((r.Width > 10) && (_collapsed == false))
				this.Renderer.DrawHeaderText(this, gr, r);

			// Close and collapse buttons come last, on top of the header background.
			r = this.CloseButtonRectangle;
			if (_collapsed == false && (this.CloseButton != C1NavBarCloseButtonEnum.None) && r.IsEmpty == false)
				this.Renderer.DrawCloseButton(this, gr, r);

			r = this.CollapseButtonRectangle;
			if (this.AllowCollapse && r.IsEmpty == false)
				this.Renderer.DrawCollapseButton(this, gr, r);
		}

		#endregion

		#region PaintCollapsedHeader()

		private void PaintCollapsedHeader(Graphics gr)
		{
			// Skips when collapsing leaves no room between header and dragger.
			Rectangle r = this.CollapsedHeaderRectangle;
			if (r.Height == 0 || r.Width == 0)
				return;

			if (_lockCount > 0)
				return;

			this.Renderer.DrawCollapsedHeader(this, gr, r);
		}

		#endregion

		#region PaintDragger

		private void PaintDragger(Graphics gr)
		{
			Rectangle r = this.DraggerRectangle;
			if (r.Height == 0 || r.Width == 0)
				return;

			if (_lockCount > 0)
				return;

			// Background first, then the grip image on top.
			this.Renderer.DrawDraggerBackground(this, gr, r);

			this.Renderer.DrawDraggerImage(this, gr, r);
		}

		#endregion

		#region PaintDraggerStripPanel

		private void PaintDraggerStripPanel(Graphics gr)
		{
			// The strip background is drawn before the buttons, which paint over it.
			Rectangle r = this.StripRectangle;
			if (r.Height == 0 || r.Width == 0)
				return;

			if (_lockCount > 0)
				return;

			this.Renderer.DrawStripPanelBackground(this, gr, r);
		}
		#endregion

		#endregion

		#region Other implementations

		// returns the number of visible panels up to the passed index. Used to calculate offset while drawing
		internal int CountVisiblePanelsBefore(int fullIndex)
		{
			// Example: with panel visibility true, false, true, true and fullIndex 3, one hidden
			// panel is subtracted and the result is 2.
			int result = fullIndex;
			for (int i = 0; i < fullIndex; i++)
			{
				if (!_panels[i].PanelVisible)
					result--;
			}
			return result;
		}

		// returns the nearest visible panel index for the specified one
		internal int FindVisiblePanel(int index)
		{
			// An index past the end is clamped to the last panel and a negative one to 0.
			if (index >= _panels.Count)
				index = _panels.Count - 1;

			if (index < 0)
				index = 0;

			// Searches backward first; example: visibility true, false, false and index 2 returns
			// 0.
			for (int i = index; i >= 0; i--)
			{
				if (_panels[i].PanelVisible)
					return i;
			}

			// Searches forward only when nothing visible lies at or before the index; -1 means
			// every panel is hidden or there are none.
			for (int i = index; i < _panels.Count; i++)
			{
				if (_panels[i].PanelVisible)
					return i;
			}

			return -1;
		}

		private void ChangeStackButtonCount(int count)
		{
			// In design mode the value goes through the property descriptor so the designer
			// records the change.
			if (!this.DesignMode)
				this.StackButtonCount = count;
			else
			{
				if (count != _stackButtonCount)
					TypeDescriptor.GetProperties(this)["StackButtonCount"].SetValue(this, count);
			}
		}

		// returns index of visible button
		private int GetVisibleButtonIndex(int visibleIndex)
		{
			// Maps the nth visible button to its collection index; example: visibility true,
			// false, true and visibleIndex 1 give 2, and an index past the visible count gives -1.
			int index = -1;
			for (int i = 0; i < _buttons.Count; i++)
			{
				if (_buttons[i].Visible)
				{
					if (visibleIndex == 0)
					{
						index = i;
						break;
					}

					visibleIndex--;
				}
			}
			return index;
		}

		// returns actual index of button in arrangement for specified coordinates
		private int IndexAt(int x, int y)
		{
			NavBarMetrics metrics = this.LayoutMetrics;
			bool r2l = (this.RightToLeft == RightToLeft.Yes);
			Rectangle r = this.ClientRectangle;
			int bottom = r.Bottom - metrics.BorderWidth;
			int right = r.Right - metrics.BorderWidth;

			// Points exactly on the left, right or bottom border line hit nothing.
			if ((x == r.X) || (x == right) || (y == bottom))
				return HitNothing;

			// Header parts are tested from the most specific to the header itself, since their
			// rectangles overlap.
			Rectangle area = this.CloseButtonRectangle;
			if (!area.IsEmpty && area.Contains(x, y))
				return HitCloseButton;

			area = this.CollapseButtonRectangle;
			if (!area.IsEmpty && area.Contains(x, y))
				return HitCollapseButton;

			area = this.HeaderImageRectangle;
			if (!area.IsEmpty && area.Contains(x, y))
				return HitHeaderImage;

			area = this.HeaderRectangle;
			if (!area.IsEmpty && area.Contains(x, y))
				return HitHeader;

			if (_collapsed == true)
			{
				area = this.CollapsedHeaderRectangle;
				if (!area.IsEmpty && area.Contains(x, y))
					return HitCollapsedHeader;
			}

			// Stack size rule as in GetButtonBounds: all visible buttons unless StackButtonCount
			// lies between 0 and that count, then capped by MaxStackButtons.
			int buttonCount = this.VisibleButtonCount;
			int count = (_stackButtonCount < 0 || _stackButtonCount > buttonCount ? buttonCount : _stackButtonCount);

			if (_maxStackButtons >= 0 && count > _maxStackButtons)
				count = _maxStackButtons;

			// Stack rows include vertical margins, and the grip band includes its margins.
			int buttonStep = metrics.ButtonHeight + metrics.ButtonMargins.Vertical;
			int gripStep = metrics.GripHeight + metrics.GripMargins.Vertical;

			if (this.IsHorizontalLayout == false)
			{
				if (r2l)
					right = r.Left;

				// Everything from here down is the strip: options button first, then small buttons
				// counted back from it.
				bottom -= metrics.StripHeight;
				if (y >= bottom)
				{
					if (this.ShowOptionsMenu)
					{
						if (r2l)
						{
							right += this.OptionsMenuWidth;

							if (x <= right)
								return MoreButtonState;
						}
						else
						{
							right -= this.OptionsMenuWidth;

							if (x >= right)
								return MoreButtonState;
						}
					}

					// Number of small buttons shown: the overflow from the stack, limited by how
					// many fit beside the options button.
					int max = Math.Min(buttonCount - count, (r.Width - this.OptionsMenuWidth - metrics.DoubleBorderWidth) / metrics.ItemHeight);

					if (r2l)
					{
						right += metrics.ItemHeight * max;
						if (x > right)
							return HitNothing;
					}
					else
					{
						right -= metrics.ItemHeight * max;
						if (x < right)
							return HitNothing;
					}

					// Example: width 200, right 198, options 20, ItemHeight 24 and
					// DoubleBorderWidth 4 give room for 7; with 6 visible and 3 stacked, 3 are
					// shown and start at 106, so x 150 maps to visible position 3 + 44/24 = 4.
					return GetVisibleButtonIndex(count + Math.Abs(x - right) / metrics.ItemHeight);
				}

				// Moves up past the stack, whose rows are buttonStep tall.
				bottom -= buttonStep * count;

				// Example: bottom 298, strip 30 and 3 rows of 32 put the stack top at 172; y 200
				// falls in row 0, the first visible button.
				if (y >= bottom)
					return GetVisibleButtonIndex((y - bottom) / buttonStep);
				// A band of grip height plus BorderWidth above the stack is the splitter; with
				// grip 9 it spans 161 to 171 in the same example.
				if (y >= bottom - gripStep - metrics.BorderWidth)
					return HitSplitter;
			}
			else if (r2l)
			{
				// Horizontal right-to-left: options button at the far left, then stack columns,
				// then the splitter band.
				int right1 = this.OptionsMenuWidth;
				if (this.ShowOptionsMenu && x <= right1)
					return MoreButtonState;

				right1 += metrics.ButtonHeight * count;

				if (x <= right1)
					return GetVisibleButtonIndex((right1 - x) / buttonStep);

				if (right1 == 0)
					right1 += this.OptionsMenuWidth;

				if (x <= right1 + gripStep + metrics.BorderWidth && x > this.OptionsMenuWidth)
					return HitSplitter;
			}
			else
			{
				// Horizontal left-to-right: options button at the far right, stack columns to its
				// left, then the splitter band.
				if (this.ShowOptionsMenu)
				{
					right -= this.OptionsMenuWidth;
					if (x > right)
						return MoreButtonState;
				}

				right -= metrics.ButtonHeight * count;

				if (x >= right)
					return GetVisibleButtonIndex((x - right) / buttonStep);

				if (right == r.Right - metrics.BorderWidth)
					right -= this.OptionsMenuWidth;

				if (x >= right - gripStep - metrics.BorderWidth && x < right)
					return HitSplitter;
			}

			return HitNothing;
		}

		private void CustomToolTip(bool isActive)
		{
			if (isActive)
			{
				// Activating only allows the tip set by SetToolTip to show; deactivating also
				// forgets every tip entry.
				_toolTip.Active = true;
			}
			else
			{
				_toolTip.Active = false;
				_toolTip.RemoveAll();
				_toolTipIsDisplayed = false;
			}
		}

		/// <summary>
		/// Walks at most Panels.Count steps from index to find a panel whose button is visible. It
		/// moves forward and, after the last slot, continues backward from the panel before the
		/// starting one. It returns -1 on an empty collection, for an index below zero, or when no
		/// button is visible within the step budget.
		/// </summary>
		private int GetClosestVisiblePanelIndex(int index)
		{
			// Example: 5 panels and index 3 with buttons 3 and 4 hidden: checks 3, then 4, reaches
			// the last slot, turns back to 2 and returns it if visible. This checks each panel's
			// Button.Visible, not PanelVisible.
			int start = Math.Min(index, _panels.Count - 1);
			bool back = false;
			for (int i = 0; i < _panels.Count; i++)
			{
				if (index < -1)
					index = -1;
				else if (index >= _panels.Count)
					index = _panels.Count - 1;

				if (index == -1)
					return index;

				if (_panels[index].Button.Visible)
					return index;

				if (!back && index + 1 < _panels.Count)
					index++;
				else if (!back)
				{
					back = true;
					index = start - 1;
				}
				else
					index--;
			}

			return -1;
		}

		private void SelectPanelByIndex(int index, bool suppressEvents, bool raise)
		{
			// Re-selecting the current index is ignored unless suppressEvents forces the full
			// pass.
			if (!suppressEvents && index == _selectedButtonIndex)
				return;

			index = GetClosestVisiblePanelIndex(index);
			// When the nearest visible panel is disabled, the whole call is ignored and the
			// selection stays.
			if (index >= 0 && !_panels[index].Enabled)
				return;

			int oldSelectedIndex = _selectedButtonIndex;
			int oldId = _selectedId;

			C1NavBarPanel oldSelected = null;
			bool cancel = false;

			this.SuspendLayout();
			try
			{
				// The changing and changed events are raised only when requested and when the
				// index really differs.
				bool doNotify = (raise && (index != _selectedButtonIndex));

				oldSelected = (_selectedButtonIndex != -1) ? _panels[_selectedButtonIndex] : null;

				C1NavBarPanel newSelected = (index != -1) ? _panels[index] : null;

				if (doNotify)
				{
					NavBarCancelEventArgs e = new NavBarCancelEventArgs(index, newSelected, false);
					OnSelectedPanelChanging(e);
					if (e.Cancel)
					{
						return;
					}
				}

				// Failing validation of the old panel keeps the current selection; nothing has
				// changed yet, so no rollback is needed.
				if ((null != oldSelected) && (false == oldSelected.ValidateChildren()))
				{
					return;
				}

				// Selection state is updated before the panels are switched, so code run by the
				// visibility change already sees the new selection.
				_selectedButtonIndex = index;
				if (null == newSelected)
					_selectedId = -1;
				else
					_selectedId = newSelected.ID;

				_initializeCount++;
				// cancel is set before the call so an exception thrown inside ShowOnlyPanel
				// triggers the rollback in finally.
				cancel = true;
				cancel = !ShowOnlyPanel(newSelected, true);
				_initializeCount--;

				if (cancel == false)
				{
					// Passing suppressEvents as forceLayout makes the EndInit path relay out all
					// panels.
					this.RefreshLayout(suppressEvents);
					if (doNotify)
					{
						this.OnSelectedPanelChanged(EventArgs.Empty);
					}
				}
			}
			finally
			{
				// Restores the old panel and both selection fields when focus could not leave the
				// old panel or an exception occurred.
				if (cancel)
				{
					this.ShowOnlyPanel(oldSelected, false);
					_selectedButtonIndex = oldSelectedIndex;
					_selectedId = oldId;
				}
				this.ResumeLayout();
			}
		}

		/// <summary>
		/// Shows the given panel, hides every other visible child, and returns false when focus
		/// could not be moved off a panel being hidden.
		/// </summary>
		internal bool ShowOnlyPanel(C1NavBarPanel pnl, bool fsync = true)
		{
			// Its child index is reapplied after making it visible so its place in the Controls
			// order stays the same.
			if (pnl != null && pnl.Visible == false && this.Controls.Contains(pnl))
			{
				int idx = this.Controls.GetChildIndex(pnl);
				pnl.Visible = true;
				this.Controls.SetChildIndex(pnl, idx);
			}

			bool res = true;
			// Every child of the collection is taken to be a C1NavBarPanel.
			foreach (C1NavBarPanel oldPnl in this.Controls)
			{
				if (oldPnl != pnl && oldPnl.Visible)
				{
					// A focused panel hands focus to the new one first; if focus stays, res
					// becomes false and that panel and all later ones remain visible.
					if (oldPnl.ContainsFocus && pnl != null)
					{
						pnl.Focus();
						res = !oldPnl.ContainsFocus;
					}

					if (res)
						oldPnl.Visible = false;
				}
			}

			return res;
		}

		#region support routines

		private void OnCloseButtonPressed()
		{
			// No action in design mode or when no close button is configured.
			if ((this.CloseButton == C1NavBarCloseButtonEnum.None) || this.DesignMode)
				return;

			// A handler can veto closing through Cancel.
			if (this.OnCloseButtonClick(new System.ComponentModel.CancelEventArgs()))
				return;

			// CloseWholeBar hides the whole control; otherwise only the selected button is hidden.
			if (this.CloseButton == C1NavBarCloseButtonEnum.CloseWholeBar)
			{
				this.Visible = false;
				return;
			}

			if (this.SelectedButtonIndex >= 0)
				this.SelectedButton.Visible = false;
		}

		private void UpdateCollapsed(bool fromClick)
		{
			// if control is not collapsible just exit
			if (this.AllowCollapse == false || this.DesignMode)
				return;

			// reverse collapsed state
			bool collapsed = _collapsed;
			// The state is flipped before the event so CalculateRegion and handlers see the target
			// state; a veto flips it back.
			_collapsed = !_collapsed;

			// inform about collapse
			if (fromClick && OnCollapseButtonClick(new System.ComponentModel.CancelEventArgs()))
			{
				// After a veto the region is recomputed for the restored state.
				_collapsed = collapsed;
				this.CalculateRegion();
				return;
			}

			// calculate region to collapse
			this.CalculateRegion();

			// collapse itself
			if (_collapsed)
			{
				// Remembers the full bounds so the next expand can restore them.
				_prevBounds = this.Bounds;

				this.Bounds = this.BoundsCollapsed;
			}
			else
			{
				if (_prevBounds.IsEmpty == false && _prevBounds != this.BoundsCollapsed)
				{
					this.Bounds = _prevBounds;
				}
				else
				{
					this.Bounds = this.BoundsExpanded;
				}
			}
		}

		private void OnCollapseButtonPressed()
		{
			this.UpdateCollapsed(true);
		}

		private void OnPanelHeaderPressed()
		{
			this.OnPanelHeaderClick(new System.EventArgs());
		}

		private Rectangle BoundsCollapsed
		{
			get
			{
				// Keeps the opposite edge in place: bounds (0, 0, 200, 300) collapsing to the
				// right with a bar size of 32 become (168, 0, 32, 300).
				CollapseDirectionEnum direction = this.GetIndicatedCollapseDirection();
				Rectangle newBounds = this.Bounds;

				switch (direction)
				{
					case CollapseDirectionEnum.ToLeft:
						newBounds.Width = this.CollapsedBarSize;
						break;

					case CollapseDirectionEnum.ToRight:
						newBounds.X = newBounds.Right - this.CollapsedBarSize;
						newBounds.Width = this.CollapsedBarSize;
						break;

					case CollapseDirectionEnum.ToTop:
						newBounds.Height = this.CollapsedBarSize;
						break;

					case CollapseDirectionEnum.ToBottom:
						newBounds.Y = newBounds.Bottom - this.CollapsedBarSize;
						newBounds.Height = this.CollapsedBarSize;
						break;
				}

				return newBounds;
			}
		}

		/// <summary>
		/// Gets collapsed size of the control
		/// </summary>
		/// <returns>An instance of Size structure that represents the size of the collapsed control.</returns>
		public Size GetCollapsedSize()
		{
			// Same sizing as BoundsCollapsed but only the size, without moving the location.
			CollapseDirectionEnum direction = this.GetIndicatedCollapseDirection();
			Size newSize = this.Size;

			switch (direction)
			{
				case CollapseDirectionEnum.ToLeft:
				case CollapseDirectionEnum.ToRight:
					newSize.Width = this.CollapsedBarSize;
					break;

				case CollapseDirectionEnum.ToTop:
				case CollapseDirectionEnum.ToBottom:
					newSize.Height = this.CollapsedBarSize;
					break;
			}

			return newSize;
		}

		private Rectangle BoundsExpanded
		{
			get
			{
				// Fallback when no saved bounds can be used: six bar sizes wide or ten tall, so a
				// bar size of 32 gives 192 wide or 320 tall, anchored to the edge the bar
				// collapsed toward.
				CollapseDirectionEnum direction = this.GetIndicatedCollapseDirection();
				Rectangle newBounds = this.Bounds;

				switch (direction)
				{
					case CollapseDirectionEnum.ToLeft:
						newBounds.Width = this.CollapsedBarSize * 6;
						break;

					case CollapseDirectionEnum.ToRight:
						newBounds.Width = this.CollapsedBarSize * 6;
						newBounds.X = newBounds.Right - newBounds.Width;
						break;

					case CollapseDirectionEnum.ToTop:
						newBounds.Height = this.CollapsedBarSize * 10;
						break;

					case CollapseDirectionEnum.ToBottom:
						newBounds.Height = this.CollapsedBarSize * 10;
						newBounds.Y = newBounds.Bottom - newBounds.Height;
						break;
				}

				return newBounds;
			}
		}

		private CollapseDirectionEnum GetIndicatedCollapseDirection()
		{
			// Auto follows the dock edge; Fill and None fall back to ToLeft.
			if (this.CollapseDirection == CollapseDirectionEnum.Auto)
			{
				switch (this.Dock)
				{
					case DockStyle.Left:
						return CollapseDirectionEnum.ToLeft;

					case DockStyle.Right:
						return CollapseDirectionEnum.ToRight;

					case DockStyle.Top:
						return CollapseDirectionEnum.ToTop;

					case DockStyle.Bottom:
						return CollapseDirectionEnum.ToBottom;

					default:
						return CollapseDirectionEnum.ToLeft;
				}
			}

			return this.CollapseDirection;
		}

		private void CalculateRegion()
		{
			// The arrow points toward the collapse edge while expanded and away from it while
			// collapsed: ToLeft gives Left when expanded and Right when collapsed.
			_region = CollapsePosition.None;

			if (this.AllowCollapse == false)
				return;

			switch (this.GetIndicatedCollapseDirection())
			{
				case CollapseDirectionEnum.ToLeft:
					_region = (_collapsed ? CollapsePosition.Right : CollapsePosition.Left);
					break;

				case CollapseDirectionEnum.ToRight:
					_region = (_collapsed ? CollapsePosition.Left : CollapsePosition.Right);
					break;

				case CollapseDirectionEnum.ToTop:
					_region = (_collapsed ? CollapsePosition.Bottom : CollapsePosition.Top);
					break;

				case CollapseDirectionEnum.ToBottom:
					_region = (_collapsed ? CollapsePosition.Top : CollapsePosition.Bottom);
					break;
			}
		}

		#region Show Buttons menu and command line event handlers

		private void ShowOptionsCommandClick()
		{
			// in design mode or if the options button is not visible just exit
			if (this.DesignMode || !this.ShowOptionsMenu)
				return;

			// Builds the context menu on each options-button click: enables the show and hide
			// commands, lists buttons that fit in neither stack nor strip, fills the add-or-remove
			// submenu with every button, refreshes texts, and opens the menu at the options button
			// halfway up the strip.
			NavBarMetrics metrics = this.LayoutMetrics;

			// get visible items and items to show from button arrangement
			int buttonCount = this.VisibleButtonCount;
			int count = _stackButtonCount;
			int itemCount = (count < 0 || count > buttonCount ? buttonCount : count);

			// recalculate the count of items to show if MaxStackButtons restricts it
			if (_maxStackButtons >= 0)
			{
				if (count < 0 || count > _maxStackButtons)
					count = _maxStackButtons;

				if (itemCount > _maxStackButtons)
					itemCount = _maxStackButtons;
			}

			// enable or disable commands
			this._showButtonsCommand.Enabled = count >= 0 && count < buttonCount && (_maxStackButtons < 0 || count < _maxStackButtons);
			// Show is enabled only for an explicit stack count below both the visible count and
			// MaxStackButtons; with -1 every button is already stacked, so only Hide can be
			// enabled.
			this._hideButtonsCommand.Enabled = buttonCount > 0 && count != 0;

			// count the items shown in the strip
			Rectangle clientRect = this.ClientRectangle;
			// Adds strip capacity so itemCount becomes the first visible position shown neither in
			// the stack nor in the strip.
			itemCount += (clientRect.Width - this.OptionsMenuWidth - metrics.DoubleBorderWidth) / metrics.ItemHeight;

			// add hidden items
			if (buttonCount > itemCount)
			{
				// Each overflow button becomes a menu command that checks the selected one and
				// carries the button index in UserData.
				_contextMenu.CommandLinks.Add(_showButtonsSeparatorLink);

				int i = this.GetVisibleButtonIndex(itemCount);
				for (; i < this._buttons.Count; i++)
				{
					C1NavBarButton btn = this._buttons[i];
					if (btn.Visible)
					{
						CalviNix cmd = this._commandHolder.CreateCommand();
						cmd.Text = btn.Text;
						cmd.Image = btn.SmallImage;

						if (_selectedButtonIndex == i)
						{
							cmd.Checked = true;
						}

						cmd.UserData = i;
						cmd.Click += new ClickEventHandler(this.SubCommandCheckSelButton);

						_contextMenu.CommandLinks.Add(new CalviNixLink(cmd));
					}
				}
			}

			// fill manage command
			for (int i = 0; i < this._buttons.Count; i++)
			{
				// Every button gets an entry, checked when visible, whose click toggles its
				// visibility.
				C1NavBarButton btn = this._buttons[i];

				CalviNix cmd = this._commandHolder.CreateCommand();
				cmd.Text = btn.Text;
				cmd.Image = btn.SmallImage;

				if (btn.Visible)
				{
					cmd.Checked = true;
				}

				cmd.UserData = i;
				cmd.Click += new ClickEventHandler(this.CheckCommandItemClick);

				_manageButtonsCommand.CommandLinks.Add(new CalviNixLink(cmd));
			}

			// update texts on commands
			_showButtonsCommand.Text = this.GetUIString(UIStringsEnum.NavBarShowButtonsMenuText);
			_hideButtonsCommand.Text = this.GetUIString(UIStringsEnum.NavBarHideButtonsMenuText);
			// Texts are read again on each open so UIStrings edits after construction show up.
			_optionsCommand.Text = this.GetUIString(UIStringsEnum.NavBarOptionsMenuText);
			_manageButtonsCommand.Text = this.GetUIString(UIStringsEnum.NavBarAddRemoveMenuText);

			// show context menu near the options button
			if (this.RightToLeft == RightToLeft.Yes)
				this._contextMenu.ShowContextMenu(this, new Point(clientRect.Left, clientRect.Bottom - metrics.BorderWidth - metrics.StripHeight / 2));
			else
				this._contextMenu.ShowContextMenu(this, new Point(clientRect.Right - metrics.BorderWidth, clientRect.Bottom - metrics.BorderWidth - metrics.StripHeight / 2));
		}

		private void SubCommandCheckSelButton(object sender, ClickEventArgs e)
		{
			// UserData holds the collection index stored when the menu was built.
			SelectedButtonIndex = (int)e.CallerLink.Command.UserData;
		}

		private void CheckCommandItemClick(object sender, ClickEventArgs e)
		{
			IComponentChangeService serv = null;
			PropertyDescriptor propDesc = null;
			// In design mode the toggle is wrapped in component change notifications so the
			// designer records and can undo it.
			if (_inArrangement == false && this.DesignMode)
			{
				propDesc = TypeDescriptor.GetProperties(this)["Buttons"];
				if (this.Site != null)
				{
					serv = (IComponentChangeService)this.Site.GetService(typeof(IComponentChangeService));
				}
			}
			if (sender is CalviNix)
			{
				if (serv != null)
				{
					serv.OnComponentChanging(this, propDesc);
				}
				C1NavBarButton btn = _buttons[(int)((CalviNix)sender).UserData];
				btn.Visible = !btn.Visible;
				if (serv != null)
				{
					serv.OnComponentChanged(this, propDesc, null, null);
				}
			}
		}

		#endregion

		private void OnToolTipPopup(object sender, PopupEventArgs e)
		{
			_toolTipIsDisplayed = true;
		}

		private void OnShowButtonsCommandClick(object sender, ClickEventArgs e)
		{
			// Grows the stack by one only when the count is explicit and below both
			// MaxStackButtons and the visible count.
			int bc1 = _stackButtonCount;
			if (bc1 >= 0 && (_maxStackButtons < 0 || bc1 < _maxStackButtons))
			{
				if (bc1 < VisibleButtonCount)
				{
					this.ChangeStackButtonCount(bc1 + 1);
				}
			}
		}

		private void OnHideButtonsCommandClick(object sender, ClickEventArgs e)
		{
			// Example: 5 visible buttons with StackButtonCount -1 become an explicit count of 4;
			// an explicit 3 becomes 2, and 0 stays 0.
			int bc1 = VisibleButtonCount;
			int bc2 = _stackButtonCount;
			if (_maxStackButtons >= 0)
			{
				if (bc1 > _maxStackButtons)
					bc1 = _maxStackButtons;

				if (bc2 > _maxStackButtons)
					bc2 = _maxStackButtons;
			}

			if (bc1 > 0)
			{
				if (bc2 < 0)
				{
					this.ChangeStackButtonCount(bc1 - 1);
				}
				else if (bc2 > 0)
				{
					this.ChangeStackButtonCount(bc2 - 1);
				}
			}
		}

		private void OnOptionsCommandClick(object sender, ClickEventArgs e)
		{
			// The arrangement is applied only when the dialog returns OK and the arrangement
			// actually differs.
			C1NavBarOptionsForm optionForm = new C1NavBarOptionsForm(this);
			if (optionForm.ShowDialog() == DialogResult.OK)
			{
				string curArrangement = ButtonArrangement;
				string newArrangement = optionForm.CurrentArrangement;
				if (curArrangement != newArrangement)
				{
					this.SetButtonArrangement(newArrangement);
				}
			}

			// The dialog is disposed on every path after it closes.
			optionForm.Dispose();
		}

		private void OnContextMenuClosed(object sender, EventArgs e)
		{
			// Clearing the flag lets IsOptionsMenuActive report false again.
			this._initFlagContextMenu = false;

			// remove sub command wrappers
			int count = _contextMenu.CommandLinks.Count;
			// Example: with the separator and three overflow commands the menu has 8 links, and
			// links 7 down to 4 are removed, leaving the four fixed ones.
			while (count > 4)
			{
				_contextMenu.CommandLinks.RemoveAt(--count);
			}

			_manageButtonsCommand.CommandLinks.Clear();

			// The options button is unlit once the menu closes.
			this.HoverIndex = -1;
			this.HighlightButtonAt(MoreButtonState);
		}

		#endregion

		#endregion

		#region IC1StyledControl members
		void IC1StyledControl.RecreateStyleDescriptor()
		{
			// The descriptor is replaced on each call and the old one disposed first.
			if (_styleDescriptor != null)
				_styleDescriptor.Dispose();
			_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			_styleDescriptor.Reset();

			// Outside Custom, the Style object is reset so the new visual style supplies its
			// values.
			if (this.VisualStyle != VisualStyle.Custom)
			{
				this.Style.ResetStyle();
			}
		}

		System.Drawing.Font IC1StyledControl.Font
		{
			get { return this.Font; }
		}

		System.Drawing.Color IC1StyledControl.ForeColor
		{
			get { return this.ForeColor; }
		}

		Color IC1StyledControl.BackColor
		{
			get { return this.BackColor; }
		}

		// returns the fore color for hot/pressed-effect
		Color IC1StyledControl.ForeHiColor
		{
			get { return this.ForeColor; }
		}

		// returns the back color for hot/pressed-effect
		Color IC1StyledControl.BackHiColor
		{
			get { return this.BackColor; }
		}

		// returns the associated visual style descriptor
		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get { return _styleDescriptor; }
		}

		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			// Lets the style system ask the monitor to look up its ambient source again.
			_styleMonitor.UpdateAmbientRoot();
		}

		void IC1StyledControl.StyleDescriptorChanged()
		{
			this.Invalidate();
		}

		bool IC1StyledControl.VisualStyleOwn
		{
			get { return this.ShouldSerializeVisualStyle(); }
		}

		Control IC1StyledControl.Control
		{
			get { return this; }
		}
		#endregion

		#region Scaling

		float IOpacityControl.Factor
		{
			get { return _scaleFactor; }
			set { _scaleFactor = value; }
		}

		/// <see cref="Control.ScaleControl"/>
		protected override void ScaleControl(SizeF factor, System.Windows.Forms.BoundsSpecified specified)
		{
			// Metrics are reloaded after the scale factor is applied and before the base rescales
			// bounds, so the new layout uses scaled values.
			DpiScaling.ApplyScaleFactor(this, factor);
			this.LayoutMetrics.LoadBaseMetrics();
			this.LayoutMetrics.LoadImageMetrics();
			this.LayoutMetrics.LoadStyleMetrics();
			base.ScaleControl(factor, specified);
		}

		#endregion

		#region themes support

		bool ILicenseInfo.IsValid
		{
			// Reports whether a Custom theme is applied; VisualStyleTypeConverter reads it to
			// label the Custom entry.
			get { return _ambientChanged; }
		}

		ThemeReader ILicenseInfo.Reader
		{
			get { return _stylerTheme; }
		}

		#endregion themes support

		private void ApplyTheme(ThemeReader stylerManager, C1NavBarTheme theme)
		{
			// Each color read uses the current value as fallback, so keys missing from the theme
			// keep earlier colors; each background read replaces the shared style object.
			theme.BorderColor = stylerManager.GetColor("CalviNix\\C1NavBar\\BorderColor", theme.BorderColor);
			theme.ButtonNormalForeColor = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Default\\ForeColor", theme.ButtonNormalForeColor);
			theme.SharedStyle1 = new NavBarElementStyle();
			theme.SharedStyle1.Background = stylerManager.GetBackground("CalviNix\\C1NavBar\\Button\\Default\\Background");
			theme.ButtonHighlightedForeColor = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\ForeColor", theme.ButtonHighlightedForeColor);
			theme.SharedStyle2 = new NavBarElementStyle();
			theme.SharedStyle2.Background = stylerManager.GetBackground("CalviNix\\C1NavBar\\Button\\Hot\\Background");
			theme.ButtonPressedForeColor = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\ForeColor", theme.ButtonPressedForeColor);
			theme.SharedStyle3 = new NavBarElementStyle();
			theme.SharedStyle3.Background = stylerManager.GetBackground("CalviNix\\C1NavBar\\Button\\Pressed\\Background");
			theme.ButtonCheckedForeColor = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Active\\ForeColor", theme.ButtonCheckedForeColor);
			theme.SharedStyle4 = new NavBarElementStyle();
			theme.SharedStyle4.Background = stylerManager.GetBackground("CalviNix\\C1NavBar\\Button\\Active\\Background");
			theme.GripGradientBegin = stylerManager.GetColor("CalviNix\\C1NavBar\\Grip\\BackColor", theme.GripGradientBegin);
			theme.ExtraColor5 = stylerManager.GetColor("CalviNix\\C1NavBar\\Grip\\BorderColor", theme.ExtraColor5);
			theme.SharedStyle5 = new NavBarElementStyle();
			theme.SharedStyle5.Background = stylerManager.GetBackground("CalviNix\\C1NavBar\\Grip\\Background");
			theme.PanelHeaderForeColor = stylerManager.GetColor("CalviNix\\C1NavBar\\PanelHeader\\ForeColor", theme.PanelHeaderForeColor);
			theme.SharedStyle6 = new NavBarElementStyle();
			theme.SharedStyle6.Background = stylerManager.GetBackground("CalviNix\\C1NavBar\\PanelHeader\\Background");
			theme.SectionHeaderForeColor = stylerManager.GetColor("CalviNix\\C1NavBar\\SectionHeader\\ForeColor", theme.SectionHeaderForeColor);
			theme.SharedStyle7 = new NavBarElementStyle();
			theme.SharedStyle7.Background = stylerManager.GetBackground("CalviNix\\C1NavBar\\SectionHeader\\Background");
			theme.SeparatorNormalColor = stylerManager.GetColor("CalviNix\\C1NavBar\\Separator\\Color", theme.SeparatorNormalColor);
			// Normal and light separator colors are read from the same key.
			theme.SeparatorLightColor = stylerManager.GetColor("CalviNix\\C1NavBar\\Separator\\Color", theme.SeparatorLightColor);
			theme.ExtraColor1 = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Default\\BorderColor", theme.ExtraColor1);
			theme.ExtraColor4 = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\BorderColor", theme.ExtraColor4);
			theme.ExtraColor3 = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\BorderColor", theme.ExtraColor3);
			theme.ExtraColor2 = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Active\\BorderColor", theme.ExtraColor2);
			// Arrow colors fall back to the fore color of the same button state, not to their own
			// previous value.
			theme.SharedColor1 = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Default\\MoreArrowColor", theme.ButtonNormalForeColor);
			theme.SharedColor4 = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Default\\CollapseArrowColor", theme.ButtonNormalForeColor);
			theme.SharedColor2 = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\MoreArrowColor", theme.ButtonHighlightedForeColor);
			theme.SharedColor5 = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\CollapseArrowColor", theme.ButtonHighlightedForeColor);
			theme.SharedColor3 = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\MoreArrowColor", theme.ButtonPressedForeColor);
			theme.SharedColor6 = stylerManager.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\CollapseArrowColor", theme.ButtonPressedForeColor);
		}

		#region IC1ThemeControl members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// applying to internal menus
			this._contextMenu.ThemeChanged(theme);
			// The two internal menus get the theme whatever the branch below does.
			this._manageButtonsCommand.ThemeChanged(theme);

			// A null theme removes any applied theme and restores Office2010Blue with default
			// colors.
			if (theme == null)
			{
				ResetTheme();
				this.Style.Button.ResetMoreButtonImage();

				ResetBackColor();
				ResetTheming();

				this.VisualStyle = VisualStyle.Office2010Blue;
			}
			else
			{
				// Assigning a non-Custom style first clears earlier theme state through the
				// VisualStyle setter, so the new theme is applied on a clean baseline.
				this.VisualStyle = VisualStyle.Office2010Blue;

				this._stylerTheme = new ThemeReader(theme);
				// A theme without this key is treated as asking for Custom.
				VisualStyle visStyle = _stylerTheme.GetEnum<VisualStyle>("CalviNix\\C1NavBar\\VisualStyle", VisualStyle.Custom);
				if (visStyle == VisualStyle.Custom)
				{
					// Set before switching to Custom so the getter, renderer and serialization
					// checks already see a theme applied.
					_ambientChanged = true;
					this.VisualStyle = VisualStyle.Custom;

					this.ApplyTheme(_stylerTheme, this.Theme);

					// color
					Color backColor = _stylerTheme.GetColor("CalviNix\\C1NavBar\\BackColor", this.BackColor);
					// An empty or transparent theme color is ignored and the current BackColor
					// stays.
					if (backColor != Color.Empty && backColor != Color.Transparent)
					{
						this.BackColor = backColor;
					}

					// button
					this.Style.Button.Font = _stylerTheme.GetFont("CalviNix\\C1NavBar\\Button\\Font", this.Font);
					// Missing keys keep the current values, because the current value is passed as
					// fallback.
					this.Style.Button.Height = _stylerTheme.GetInt("CalviNix\\C1NavBar\\Button\\Height", this.Style.Button.Height);

					// panel
					this.Style.Panel.Header.Font = _stylerTheme.GetFont("CalviNix\\C1NavBar\\PanelHeader\\Font", this.Font);
					this.Style.Panel.Header.Height = _stylerTheme.GetInt("CalviNix\\C1NavBar\\PanelHeader\\Height", this.Style.Panel.Header.Height);

					// section
					this.Style.Section.Header.Font = _stylerTheme.GetFont("CalviNix\\C1NavBar\\SectionHeader\\Font", this.Font);
					this.Style.Section.Header.Height = _stylerTheme.GetInt("CalviNix\\C1NavBar\\SectionHeader\\Height", this.Style.Section.Header.Height);
					this.Style.Section.Header.Indent = _stylerTheme.GetInt("CalviNix\\C1NavBar\\SectionHeader\\Indent", this.Style.Section.Header.Indent);

					// navbar
					this.StripHeight = _stylerTheme.GetInt("CalviNix\\C1NavBar\\StripHeight", this.StripHeight);

					// integers
					if (_stylerTheme.HasValue("CalviNix\\C1NavBar\\Button\\Margins"))
					{
						// A single integer becomes the same padding on all four sides.
						this.Style.Button.Margins = new Padding(_stylerTheme.GetInt("CalviNix\\C1NavBar\\Button\\Margins", 0));
					}

					if (_stylerTheme.HasValue("CalviNix\\C1NavBar\\Grip\\Margins"))
					{
						this.Style.Grip.Margins = new Padding(_stylerTheme.GetInt("CalviNix\\C1NavBar\\Grip\\Margins", 0));
					}

					if (_stylerTheme.HasValue("CalviNix\\C1NavBar\\Grip\\Height"))
					{
						this.Style.Grip.Height = _stylerTheme.GetInt("CalviNix\\C1NavBar\\Grip\\Height", this.Style.Grip.Height);
					}

					// images
					string moreBtnAttrName = "CalviNix\\C1NavBar\\Button\\MoreButtonImage";
					// Reset first so a theme without this key does not keep the previous theme's
					// image.
					this.Style.Button.ResetMoreButtonImage();
					if (_stylerTheme.HasValue(moreBtnAttrName))
					{
						this.Style.Button.MoreButtonImage = _stylerTheme.GetImage(moreBtnAttrName);
					}
				}
				else
				{
					// A theme naming a built-in style switches to it and drops custom colors.
					this.ResetTheme();
					this.VisualStyle = visStyle;
					this.ResetBackColor();
					this.Theme.ResetAllColors();
				}
			}
			this.Invalidate();
		}

		private void ResetTheme()
		{
			// Clears only the theme state; colors already copied into Style and Theme remain until
			// reset elsewhere.
			this._stylerTheme = null;
			this._ambientChanged = false;
		}

		#endregion IC1ThemeControl members

		#region PanelControlCollection

		/// <summary>
		/// Routes child changes through the Panels collection so panel pages stay in step with the
		/// control list.
		/// </summary>
		private class PanelControlCollection : ControlCollection
		{
			private C1NavBar _navBar;

			public PanelControlCollection(C1NavBar owner) : base(owner)
			{
				_navBar = owner;
			}

			public override void Add(Control value)
			{
				try
				{
					// The page is suspended around the base Add and resumed after it.
					_navBar.Panels.SuspendPage(value, false);
					base.Add(value);
					_navBar.Panels.ResumePage(value, false);
				}
				catch
				{
					// A failing Add, such as one the panel collection rejects, shows a message in
					// design mode and is rethrown at run time.
					if (_navBar.InDesignMode)
						MessageBox.Show(Strings.OnlyPanelsAllowedMessage);
					else
						throw;
				}
			}

			public override void Remove(Control value)
			{
				// The index is read before removal because it is gone afterward.
				int index = this.IndexOf(value);
				_navBar.Panels.HidePage(value, index, false);
				base.Remove(value);
				_navBar.Panels.ShowPage(value, index, false);
			}
		}

		#endregion

		#region VisualStyleTypeConverter

		/// <summary>
		/// Converts visual style values shown in the property grid.
		/// </summary>
		private class VisualStyleTypeConverter : EnumConverter
		{
			public VisualStyleTypeConverter(Type type) : base(type) { }

			/// <summary>
			/// In the property grid Custom is shown with the base style name in parentheses, or
			/// with the theme-applied text while a Custom theme is applied.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
			{
				if (context != null)
				{
					C1NavBar nb = context.Instance as C1NavBar;
					if (destType == typeof(string) && (C1.Win.CalviNix.VisualStyle)value == C1.Win.CalviNix.VisualStyle.Custom)
						return
							string.Format("{0} ({1})",
										  C1.Win.CalviNix.VisualStyle.Custom,
										  (((ILicenseInfo)nb).IsValid ? Strings.ThemeApplied : nb.VisualStyleBase.ToString()));
				}
				return base.ConvertTo(context, culture, value, destType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				// Any text starting with Custom followed by an opening parenthesis converts back
				// to Custom, so the labels produced above round-trip.
				if (value is string && ((string)value).StartsWith(string.Format("{0} (", C1.Win.CalviNix.VisualStyle.Custom)))
					return C1.Win.CalviNix.VisualStyle.Custom;
				return base.ConvertFrom(context, culture, value);
			}
		}

		#endregion
	}

	#endregion
}
