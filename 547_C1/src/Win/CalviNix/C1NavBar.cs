/*
 * Hosts a set of panels and shows one at a time above a stack of large buttons and a bottom strip
 * of small buttons, with a header, a grip, optional close and collapse buttons and a pop-up menu
 * opened from a "more" button. OnPaint calls the Draw helpers, which compute rectangles from
 * Scaler sizes and hand them to Renderer. The mouse handlers classify each point with
 * HitTestButton and use the result to drive hot and pressed state and to run actions. Selection
 * goes through _setSelectedIndex, which validates the target, raises SelectedPanelChanging, swaps
 * panel visibility through MakePanelVisible and rolls back if focus cannot leave the old panel.
 * Between BeginInit and EndInit, redraws are suppressed, and EndInit selects the default button.
 * Editing Style, BackColor or ForeColor switches VisualStyle to Custom, and ThemeChanged can
 * replace colors and sizes with values read from a theme.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.Resources;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Globalization;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Text;
	using System.Windows.Forms;
	using System.Security.Permissions;
	using System.Reflection;

	using C1.Util.Win;
	using C1.Win.CalviNix.Design;
	using C1.Win.CalviNix.Localization;

	/// <summary>
	/// Outlook-style navigation bar control.
	/// </summary>
	[Designer(typeof(C1NavBarDesigner))]
	[ToolboxBitmap(typeof(C1NavBar), "C1NavBar.png")]
	[LicenseProvider]
	[DefaultProperty("Buttons")]
	[DefaultEvent("ButtonClick")]
	[C1Description("C1NavBar", "Outlook-style navigation bar control.")]
	public class C1NavBar : ContainerControl, ISupportInitialize, IC1StyledControl, IScalableControl, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IC1ThemeControlEx
	{
		#region Private section

		#region Private fields

		/// <summary>
		/// Container for components owned by the bar; Dispose disposes it after setting _disposing,
		/// so IsDisposing is already true while they are torn down.
		/// </summary>
		private IContainer		_components;
		/// <summary>
		/// Creates the command objects for the items the more-button menu adds on each opening; it
		/// is disposed and set to null in Dispose.
		/// </summary>
		private CalviNixHolder	_holder;
		/// <summary>
		/// Pop-up menu shown by FireMoreButtonClick; its first four links are permanent, and
		/// _contextMenu_Closed removes everything added after them.
		/// </summary>
		private C1ContextMenu	_contextMenu;
		/// <summary>
		/// Menu items whose Text is refreshed from GetUIString each time the menu opens; the show
		/// and hide items also get Enabled recomputed then.
		/// </summary>
		private CalviNix		_showButtonsMenuItem;
		private CalviNix		_hideButtonsMenuItem;
		private CalviNix		_optionsMenuItem;
		private CalviNixMenu	_addRemoveMenuItem;
		/// <summary>
		/// Separator inserted before the per-button items when some visible buttons fit neither in
		/// the stack nor in the strip.
		/// </summary>
		private CalviNixLink	_separatorLink;
		private ToolTip			_toolTip;
		/// <summary>
		/// Parent whose Resize event is hooked; it is remembered so the handler can be detached
		/// when the parent changes or the control is disposed.
		/// </summary>
		private Control			_parent;
		/// <summary>
		/// Hit-test and highlight code for the more button, chosen far above any real button index;
		/// WorkingArea also uses it as an effectively unlimited count before clamping.
		/// </summary>
		private const int		_moreButtonIndex = 1000000;
		/// <summary>
		/// Default height for section headers.
		/// </summary>
		internal const int		DefaultSectionHeaderHeight = 17;
		internal const int		DefaultHorizontalRuleHeight = 2;
		private C1NavBarButton.ButtonCollection _buttons;
		private C1NavBarPanel.PanelCollection _panels;
		/// <summary>
		/// Index selected at the end of initialization; EndInit falls back to 0 when it is outside
		/// the button range, so no validation happens in the setter.
		/// </summary>
		private int				_defaultButtonIndex;
		/// <summary>
		/// Set by toolTip_Popup and cleared by UpdateToolTip(false); while it is false, OnMouseMove
		/// removes all old tips before assigning a new one.
		/// </summary>
		private bool			_toolTipVisible;
		/// <summary>
		/// True from a left press on the grip (hit code -2) until mouse up; while it is set, mouse
		/// moves resize the stack and OnMouseClick takes no action.
		/// </summary>
		private bool			_gripCapture;
		/// <summary>
		/// Painting is skipped while this is above zero; every Draw helper and OnPaint return early
		/// in that case.
		/// </summary>
		private int				_paintingSuspended;
		/// <summary>
		/// True between BeginInit and EndInit; RedrawControl and RedrawButton do nothing then, and
		/// the VisualStyle setter leaves theme and style properties alone.
		/// </summary>
		private bool			_initializing;
		private bool			_disposing;
		private C1NavBarCloseButtonEnum _closeButton;
		private bool			_allowCollapse;
		private bool			_collapsed;
		/// <summary>
		/// Hot and pressed flags for the header buttons and the collapsed header; the Redraw
		/// helpers repaint only when one of them actually changes.
		/// </summary>
		private bool			_collapseButtonHot;
		private bool			_collapseButtonPressed;
		private bool			_closeButtonHot;
		private bool			_closeButtonPressed;
		private bool			_collapsedHeaderHot;
		private bool			_collapsedHeaderPressed;
		/// <summary>
		/// Auto resolves through Dock in GetCollapseDirection, so the effective direction can
		/// change when the control is re-docked.
		/// </summary>
		private CollapseDirectionEnum _collapseDirection;
		/// <summary>
		/// Arrow shown on the collapse button; DefineCollapseButtonState recomputes it from the
		/// effective direction and the collapsed state.
		/// </summary>
		private CollapseButtonState _collapseButtonState;
		private License			_license;
		private NavBarRendererThemed _themedRenderer;
		/// <summary>
		/// True while the more-button menu is open, so MoreButtonPressed keeps the button drawn
		/// pressed after the mouse is released.
		/// </summary>
		private bool			_contextOpened;
		/// <summary>
		/// Checked in OnMouseUp, because a MouseUp handler raised by the base call may have
		/// disposed the control.
		/// </summary>
		private bool			_disposed;
		private bool			_showVerticalTextOnCollapse;
		private const string	sRoot = "CalviNix\\C1NavBar\\";

		#region Ordered (in serialization process)
		/// <summary>
		/// UI strings registered by _initUIStrings; GetUIString compares entries against the
		/// resource defaults to detect user edits.
		/// </summary>
		UIStrings		_uistrings;
		Size			_imageScalingSize;
		int				_imageIndent = 6;
		int				_textImageGap = 3;
		/// <summary>
		/// The setter accepts only values in the range from 0 up to, but not including, the current
		/// Height.
		/// </summary>
		int				_stripHeight;		// Height of strip panel (Bottom area)
		VisualStyle		_visualStyle;
		VisualStyle		_visualStyleBase;
		Color			_backColor;
		/// <summary>
		/// -1 means show every visible button in the stack; any other value is a requested number
		/// of stack buttons that layout clamps to the visible count and to MaxStackButtons.
		/// </summary>
		int				_stackButtonCount = -1;
		/// <summary>
		/// -1 means no limit; otherwise this caps the stack and the grip drag, and the show and
		/// hide menu commands respect it.
		/// </summary>
		int				_maxStackButtons = -1;
		/// <summary>
		/// Collection index of the hot button, MoreButtonIndex for the more button, or -1 for none.
		/// </summary>
		int				_highlightedButtonIndex = -1;
		/// <summary>
		/// Button held under a left press; it is cleared when the mouse is released, and also when
		/// a header button is pressed, so the two never act together.
		/// </summary>
		int				_pressedButtonIndex = -1;
		/// <summary>
		/// Index into both _buttons and _panels, which are addressed in parallel; -1 means nothing
		/// is selected.
		/// </summary>
		int				_selectedButtonIndex = -1;
		/// <summary>
		/// ID of the selected panel, kept alongside the index so the ButtonArrangement setter can
		/// find the same panel again after positions move.
		/// </summary>
		int				_selectedPanelID = -1;
		/// <summary>
		/// Filled by SaveDefaultArrangement, which EndInit calls whenever there are buttons.
		/// </summary>
		string			_defaultArrangement;	// "Default" value, used when user clicks on the "Reset" (in Options dialog) button
		bool            _showOptionsMenu = true;
		/// <summary>
		/// On expand, these bounds are restored when they are non-empty and differ from the
		/// collapsed bounds; otherwise GetExpandedBounds supplies a size.
		/// </summary>
		Rectangle		_beforeCollapse;	// gets assigned a value when the control collapses.

		#endregion Ordered (in serialization process)

		#region Event Handlers
		/// <summary>
		/// Marks the menu as open so the more button keeps its pressed look until
		/// _contextMenu_Closed clears the flag.
		/// </summary>
		private void _contextMenu_Popup(object sender, EventArgs e)
		{
			_contextOpened = true;
		}
		#endregion Event Handlers

		#region UI Strings Management
		/// <summary>
		/// Registers twelve UI strings, each given its localized resource text for both arguments;
		/// GetUIString later compares the stored value with the same resource text to tell an
		/// untouched string from one the user edited.
		/// </summary>
		void _initUIStrings()
		{
			_uistrings.AddInOrder(UIStringsEnum.NavBarShowButtonsMenuText,
				Strings.ShowButtonsMenuText,
				Strings.ShowButtonsMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarHideButtonsMenuText,
				Strings.HideButtonsMenuText,
				Strings.HideButtonsMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuText,
				Strings.OptionsMenuText,
				Strings.OptionsMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuLabelText,
				Strings.OptionsFormLabelText,
				Strings.OptionsFormLabelText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuMoveUpButtonText,
				Strings.OptionsFormMoveUpButtonText,
				Strings.OptionsFormMoveUpButtonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuMoveDownButtonText,
				Strings.OptionsFormMoveDownButtonText,
				Strings.OptionsFormMoveDownButtonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuResetButtonText,
				Strings.OptionsFormResetButtonText,
				Strings.OptionsFormResetButtonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuOkButtonText,
				Strings.OptionsFormOkButonText,
				Strings.OptionsFormOkButonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuCancelButtonText,
				Strings.OptionsFormCancelText,
				Strings.OptionsFormCancelText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarAddRemoveMenuText,
				Strings.AddRemoveMenuText,
				Strings.AddRemoveMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarCustomizeButtonsToolTipText,
				Strings.CustomizeButtonsToolTipText,
				Strings.CustomizeButtonsToolTipText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarCollapsedBarText,
				Strings.CollapsedBarText,
				Strings.CollapsedBarText);
		}
		#endregion UI Strings Management

		#endregion Private fields
		#endregion Private section

		#region Event raising

		#region Event Arguments objects
		/// <summary>
		/// Backing delegates for the custom event accessors below; each raiser checks its delegate
		/// for null before invoking it.
		/// </summary>
		private EventHandler _buttonClickEvent;
		private EventHandler _refreshed;							// Notifies the navbuttons that it should refresh itself; internal
		private CancelEventHandler _closeButtonClickEvent;
		private CancelEventHandler _collapseButtonClickEvent;
		private PanelCancelEventHandler _panelClosingEvent;
		private EventHandler _panelHeaderClick;
		private EventHandler _panelHeaderDoubleClick;
		private EventHandler _panelHeaderImageClick;
		private PanelEventHandler _panelClosedEvent;
		private EventHandler _showOptionsMenuChangedEvent;
		private EventHandler _allowCollapseChangedEvent;
		private EventHandler _collapseDirectionChangedEvent;
		private EventHandler _closeButtonChangedEvent;
		private EventHandler _selectedPanelChangedEvent;
		private EventHandler _visualStyleChangedEvent;
		#endregion Event Handlers for ...Changing/...Changed pairs

		#region Events Management

		/// <summary>
		/// Occurs when the user presses the button.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1NavBar.ButtonClick", "Occurs when the user presses the button.")]
		public event EventHandler ButtonClick
		{
			add { _buttonClickEvent += value; }
			remove { _buttonClickEvent -= value; }
		}
		/// <summary>
		/// Raised by RedrawControl after every invalidation that is not suppressed.
		/// </summary>
		internal event EventHandler Refreshed
		{
			add { _refreshed += value; }
			remove { _refreshed -= value; }
		}
		/// <summary>
		/// Occurs when the close button on the panel header is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1NavBar.CloseButtonClick", "Occurs when the close button on the panel header is clicked.")]
		public event CancelEventHandler CloseButtonClick
		{
			add { _closeButtonClickEvent += value; }
			remove	{ _closeButtonClickEvent -= value; }
		}
		/// <summary>
		/// Occurs when the collapse button on the panel header is clicked. Allows to cancel collapsing.
		/// </summary>
		[C1Category("Action")]
		[C1Description("C1NavBar.CollapseButtonClick", "Occurs when the collapse button on the panel header is clicked. Allows to cancel collapsing.")]
		public event CancelEventHandler CollapseButtonClick
		{
			add { _collapseButtonClickEvent += value; }
			remove	{ _collapseButtonClickEvent -= value; }
		}
		/// <summary>
		/// Occurs when the currently selected panel is about to be closed by the user. Allows to cancel closing the panel.
		/// </summary>
		[C1Description("C1NavBar.PanelClosing", "Occurs when the currently selected panel is about to be closed by the user. Allows to cancel closing the panel.")]
		public event PanelCancelEventHandler PanelClosing
		{
			add { _panelClosingEvent += value; }
			remove	{ _panelClosingEvent -= value; }
		}
		/// <summary>
		/// Occurs when the panel header is clicked.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderClick", "Occurs when the panel header is clicked.")]
		public event EventHandler PanelHeaderClick
		{
			add { _panelHeaderClick += value; }
			remove	{ _panelHeaderClick -= value; }
		}
		/// <summary>
		/// Occurs when the panel header is double clicked.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderDoubleClicked", "Occurs when the panel header is double clicked.")]
		public event EventHandler PanelHeaderDoubleClick
		{
			add { _panelHeaderDoubleClick += value; }
			remove { _panelHeaderDoubleClick -= value; }
		}
		/// <summary>
		/// Occurs when the panel header image is clicked.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderImageClick", "Occurs when the panel header image is clicked.")]
		public event EventHandler PanelHeaderImageClick
		{
			add { _panelHeaderImageClick += value; }
			remove { _panelHeaderImageClick -= value; }
		}
		/// <summary>
		/// Occurs after a panel has closed.
		/// </summary>
		[C1Description("C1NavBar.PanelClosed", "Occurs after a panel has closed.")]
		public event PanelEventHandler PanelClosed
		{
			add { _panelClosedEvent += value; }
			remove	{ _panelClosedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the ShowOptionsMenu property is changed.
		/// </summary>
		[C1Description("C1NavBar.ShowOptionsMenuChanged", "Occurs when the ShowOptionsMenu property is changed.")]
		public event EventHandler ShowOptionsMenuChanged
		{
			add { _showOptionsMenuChangedEvent += value; }
			remove { _showOptionsMenuChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the AllowCollapse property is changed.
		/// </summary>
		[C1Description("C1NavBar.AllowCollapseChanged", "Occurs when the AllowCollapse property is changed.")]
		public event EventHandler AllowCollapseChanged
		{
			add { _allowCollapseChangedEvent += value; }
			remove { _allowCollapseChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the CollapseDirection property is changed.
		/// </summary>
		[C1Description("C1NavBar.CollapseDirectionChanged", "Occurs when the CollapseDirection property is changed.")]
		public event EventHandler CollapseDirectionChanged
		{
			add { _collapseDirectionChangedEvent += value; }
			remove { _collapseDirectionChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the CloseButton property is changed.
		/// </summary>
		[C1Description("C1NavBar.CloseButtonChanged", "Occurs when the CloseButton property is changed.")]
		public event EventHandler CloseButtonChanged
		{
			add { _closeButtonChangedEvent += value; }
			remove { _closeButtonChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the currently selected panel is about to be changed.
		/// </summary>
		[C1Description("C1NavBar.SelectedPanelChanging", "Occurs when the currently selected panel is about to be changed.")]
		public event NavBarCancelEventHandler SelectedPanelChanging;
		/// <summary>
		/// Occurs when the selected panel is changed.
		/// </summary>
		[C1Description("C1NavBar.SelectedPanelChanged", "Occurs when the selected panel is changed.")]
		public event EventHandler SelectedPanelChanged
		{
			add { _selectedPanelChangedEvent += value; }
			remove { _selectedPanelChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged
		{
			add { _visualStyleChangedEvent += value; }
			remove { _visualStyleChangedEvent -= value; }
		}
		#endregion Events Management
		#endregion Event Raising

		#region Public section

		#region Public methods

		/// <summary>
		/// Stores current button arrangement in DefaultArrangement.
		/// </summary>
		public void SaveDefaultArrangement()
		{
			// Captures the current ID and visibility string so the options dialog's Reset can
			// return to it.
			_defaultArrangement = ButtonArrangement;
		}

		/// <summary>
		/// Interface implementation. Called by designer.
		/// </summary>
		public Component IC1GetAmbientRootSource(string propertyName)
		{
			// Offers the active command holder as the ambient source for VisualStyle only when
			// that holder has a non-Custom style; every other property name, and a Custom holder,
			// yields null.
			if (propertyName == "VisualStyle")
			{
				CalviNixHolder h = MiscHelper.GetActiveCommandHolder(this);
				if (h != null && h.VisualStyle != VisualStyle.Custom)
					return h;
			}
			return null;
		}
		#endregion Public methods

		#region Public Overridable properties

		#region C1Bar Properties
		#region BackColor Properties

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		public new Color BackColor
		{
			get
			{
				// An empty field means no explicit color, so the value follows DefaultBackColor
				// and therefore the visual style.
				if (!_backColor.IsEmpty)
				{
					return _backColor;
				}

				return DefaultBackColor;
			}
			set
			{
				// Assigning the default value resets instead, so the field stays empty,
				// ShouldSerializeBackColor stays false, and the color keeps following the style.
				if (value == DefaultBackColor)
				{
					ResetBackColor();
					return;
				}

				// The field is set before base.BackColor so that OnBackColorChanged, raised by the
				// base setter, sees a serializable color and switches VisualStyle to Custom.
				_backColor = value;
				base.BackColor = value;
			}
		}
		/// <summary>
		/// Resets the BackColor property to its default value.
		/// </summary>
		public new void ResetBackColor()
		{
			// The field is cleared first, so that if the base reset raises BackColorChanged, the
			// handler resets the style descriptor instead of switching to Custom.
			_backColor = Color.Empty;
			base.ResetBackColor();
		}
		/// <summary>
		/// Gets a value indicating whether the BackColor property should be serialized.
		/// </summary>
		protected bool ShouldSerializeBackColor()
		{
			return !_backColor.IsEmpty;
		}
		private Color DefaultBackColor
		{
			get
			{
				// The style descriptor supplies the color once it exists; before that, the system
				// control color is used.
				if (_styleDescriptor != null)
					return _styleDescriptor.NavBackColor;
				return SystemColors.Control;
			}
		}
		#endregion BackColor Properties

		#endregion C1Bar Properties

		#region Buttons Management

		#region Buttons Properties
		[
		C1Category("Behavior"),
		C1Description("C1NavBar.Buttons", "Gets the collection of buttons in this navigation bar."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public C1NavBarButton.ButtonCollection Buttons
		{
			get { return _buttons; }
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public C1NavBarPanel.PanelCollection Panels
		{
			get { return _panels; }
		}

		/// <summary>
		/// Get the currently selected C1NavBarPanel, or null.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1NavBarPanel SelectedPanel
		{
			// Panels are indexed by the selected button index, because buttons and panels share
			// positions.
			get
			{
				if (_selectedButtonIndex >= 0)
					return _panels[_selectedButtonIndex];
				return null;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ButtonArrangement
		{
			// Builds "ID|flag|" for each panel, where flag is 1 if the panel is visible and 0 if
			// not, then drops the trailing bar. For example, panel 3 visible and panel 5 hidden
			// give "3|1|5|0". No panels give an empty string.
			get
			{
				StringBuilder arrangement = new StringBuilder();

				for (int i = 0; i < _panels.Count; i++)
				{
					C1NavBarPanel panel = _panels[i];

					arrangement.Append(panel.ID.ToString());
					arrangement.Append(panel.PanelVisible ? "|1|" : "|0|");
				}

				if (arrangement.Length > 0)
				{
					arrangement.Length--;
				}

				return arrangement.ToString();
			}
			set
			{
				// RearrangeButtons parses the string and reorders the buttons; the selection is
				// then looked up again by the stored panel ID, because its index may have moved.
				_buttons.RearrangeButtons(value);

				if (_selectedPanelID > 0)
					SelectedButtonIndex = _panels.IndexOfID(_selectedPanelID);

				// Hot and pressed indices refer to old positions, so both are cleared before the
				// full redraw.
				_highlightedButtonIndex = -1;
				_pressedButtonIndex = -1;

				RedrawControl(true);
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DefaultArrangement
		{
			get { return _defaultArrangement; }
		}
		[
		C1Category("Behavior"),
		C1Description("C1NavBar.StackButtonCount", "Gets or sets the number of buttons displayed in the stack (-1 shows all buttons)."),
		DefaultValue(-1)
		]
		public int StackButtonCount
		{
			get { return _stackButtonCount; }
			set
			{
				// Values below -1 are ignored without an error; there is no upper check here,
				// because ButtonRect, WorkingArea and HitTestButton clamp the count to the visible
				// buttons and to MaxStackButtons.
				if (_stackButtonCount != value && value >= -1)
				{
					_stackButtonCount = value;
					RedrawControl(true);
				}
			}
		}
		[
		C1Category("Behavior"),
		C1Description("C1NavBar.MaxStackButtons", "Gets or sets the maximum number of buttons in the stack (unlimited if -1)."),
		DefaultValue(-1)
		]
		public int MaxStackButtons
		{
			get { return _maxStackButtons; }
			set
			{
				// Values below -1 are ignored; lowering the limit does not change
				// StackButtonCount, because layout applies the cap at use time.
				if (_maxStackButtons != value && value >= -1)
				{
					_maxStackButtons = value;
					RedrawControl(true);
				}
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedButtonIndex
		{
			get { return _selectedButtonIndex; }
			set
			{
				// Goes through the non-forced path with events on, so assigning the current index
				// does nothing, and a disabled target, a cancelled Changing event or a failed
				// validation leaves the selection unchanged.
				_setSelectedIndex(value, false, true);
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1NavBarButton SelectedButton
		{
			get
			{
				if (_selectedButtonIndex >= 0 && _selectedButtonIndex < _buttons.Count)
				{
					return _buttons[_selectedButtonIndex];
				}

				return null;
			}
			set
			{
				// Finds the button by reference and selects its index; a button that is not in the
				// collection, including null, throws.
				for (int i = 0; i < _buttons.Count; i++)
				{
					if (_buttons[i] == value)
					{
						SelectedButtonIndex = i;
						return;
					}
				}

				throw new ApplicationException(Strings.ButtonNotFoundMessage);
			}
		}
		[
		C1Category("Behavior"),
		C1Description("C1NavBar.DefaultButtonIndex", "Gets or sets the index of the button to be selected when the form opens."),
		DefaultValue(0)
		]
		public int DefaultButtonIndex
		{
			get { return _defaultButtonIndex; }
			set { _defaultButtonIndex = value; }
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VisibleButtonCount
		{
			get
			{
				// Counts buttons whose Visible is true; layout uses this count, never
				// Buttons.Count.
				int cnt = 0;

				for (int i = 0; i < _buttons.Count; i++)
				{
					if (_buttons[i].Visible)
					{
						cnt++;
					}
				}

				return cnt;
			}
		}
		[
		C1Category("Behavior"),
		C1Description("C1NavBar.CloseButton", "Gets or sets a value indicating whether the close button is shown in panel caption, and what is closed when it is clicked."),
		DefaultValue(C1NavBarCloseButtonEnum.None)
		]
		public C1NavBarCloseButtonEnum CloseButton
		{
			get { return _closeButton; }
			set
			{
				if (_closeButton != value)
				{
					// Only a real change redraws and raises CloseButtonChanged; the header layout
					// depends on this value, since it reserves one header-height square for the
					// button.
					_closeButton = value;
					RedrawControl(false);
					OnCloseButtonChanged(EventArgs.Empty);
				}
			}
		}
		[
		C1Category("Behavior"),
		C1Description("C1NavBar.ShowOptionsMenu", "Gets or sets a value indicating whether the runtime options menu is visible."),
		DefaultValue(true)
		]
		public bool ShowOptionsMenu
		{
			get { return _showOptionsMenu; }
			set
			{
				// Turning the menu off also makes MoreButtonWidth zero, which widens the strip
				// space available to small buttons.
				if (_showOptionsMenu != value)
				{
					_showOptionsMenu = value;
					RedrawControl(false);
					OnShowOptionsMenuChanged(EventArgs.Empty);
				}
			}
		}
		[
		C1Category("Behavior"),
		C1Description("C1NavBar.ShowVerticalTextOnCollapse", "Gets or sets a value indicating whether the vertical text is displayed in collapsed C1NavBar control."),
		DefaultValue(false)
		]

		public bool ShowVerticalTextOnCollapse
		{
			get { return _showVerticalTextOnCollapse; }
			set
			{
				// Only repaints; the collapsed rectangles do not depend on this flag.
				if (_showVerticalTextOnCollapse != value) 
				{
					_showVerticalTextOnCollapse = value;
					RedrawControl(false);
				}
			}
		}
		[
		C1Category("Behavior"),
		C1Description("C1NavBar.AllowCollapse", "Gets or sets a value indicating whether the collapse button is visible."),
		DefaultValue(false)
		]
		public bool AllowCollapse
		{
			get { return _allowCollapse; }
			set
			{
				// Turning collapsing off while collapsed first expands: it restores the remembered
				// bounds when they are non-empty and differ from the collapsed bounds, otherwise
				// it uses GetExpandedBounds, and then it clears the arrow state.
				if (_allowCollapse != value)
				{
					_allowCollapse = value;
					if (!_allowCollapse)
					{
						if (_collapsed)
						{
							_collapsed = false;
							if (!_beforeCollapse.IsEmpty &&
								_beforeCollapse != GetCollapsedBounds())
								this.Bounds = _beforeCollapse;
							else
								this.Bounds = GetExpandedBounds();
						}
						_collapseButtonState = CollapseButtonState.None;
					}
					else
					{
						// Turning it on computes the arrow for the current direction and state
						// before repainting.
						DefineCollapseButtonState();
						RedrawControl(true);
					}
					InvalidateHeader();
					OnAllowCollapseChanged(EventArgs.Empty);
				}
			}
		}
		[
		C1Category("Behavior"),
		C1Description("C1NavBar.CollapseDirection", "Gets or sets a value indicating the direction in which to collapse the control."),
		DefaultValue(CollapseDirectionEnum.Auto)
		]
		public CollapseDirectionEnum CollapseDirection
		{
			get { return _collapseDirection; }
			set
			{
				// The arrow is recomputed because it depends on the direction; bounds that are
				// already collapsed are not moved to the new side.
				if (_collapseDirection != value)
				{
					_collapseDirection = value;
					DefineCollapseButtonState();
					RedrawControl(true);
					OnCollapseDirectionChanged(EventArgs.Empty);
				}
			}
		}
		[
		Browsable(false)
		]
		public bool Collapsed
		{
			get { return _collapsed; }
			set
			{
				// Toggles without raising CollapseButtonClick; CollapseExpand does nothing when
				// AllowCollapse is false or in design mode, so the assignment is then ignored
				// without an error.
				if (value != _collapsed)
					CollapseExpand(false);
			}
		}
		#endregion Buttons Properties
		#endregion Buttons and Panels Management

		#region Main Properties
		[
		C1Category("Appearance"),
		C1Description("Common.VisualStyle", "Gets or sets the visual style of the control."),
		RefreshProperties(RefreshProperties.All),
		TypeConverter(typeof(VisualStyleConverter)),
		EditorBrowsable(EditorBrowsableState.Always)
		]
		public VisualStyle VisualStyle
		{
			get
			{
				// While a theme is applied, the getter reports Custom regardless of the stored
				// field.
				if (_useThemes)
					return C1.Win.CalviNix.VisualStyle.Custom;
				return _visualStyle;
			}
			set
			{
				// A non-Custom style set outside initialization drops any theme, resets style
				// properties and copies itself to VisualStyleBase. The descriptor is rebuilt on
				// every assignment, but the event and the repaint happen only when the value
				// changed.
				bool changed = !(_visualStyle == value);
				_visualStyle = value;
				if (value != VisualStyle.Custom && !_initializing)
				{
					ResetTheme();
					ResetStyleProperties();
					VisualStyleBase = value;
				}
				((IC1StyledControl)this).RecreateStyleDescriptor();
				if (changed)
				{
					OnVisualStyleChanged(EventArgs.Empty);
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the VisualStyle property should be serialized.
		/// </summary>
		protected bool ShouldSerializeVisualStyle()
		{
			// Not serialized while themed, while the value comes from the ambient source, or when
			// it equals the System default.
			if (_useThemes)
				return false;
			return !_ambientVisualStyleMonitor.IsValueAmbient && (this.VisualStyle != VisualStyle.System);
		}

		protected bool ShouldSerializeVisualStyleBase()
		{
			if (_useThemes)
				return false;
			return VisualStyleBase != VisualStyle.System;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			// The theme is dropped first; if the value is ambient, nothing else is reset.
			ResetTheme();
			if (_ambientVisualStyleMonitor.IsValueAmbient)
				return;
			ResetStyleProperties();
			this.VisualStyle = VisualStyle.System;
			_ambientVisualStyleMonitor.ResetValue();
		}
		private void ResetStyleProperties()
		{
			// Clears colors, both style groups and the background image, returning them to values
			// derived from the visual style.
			ResetBackColor();
			base.ResetForeColor();
			Style.Panel.ResetStyle();
			Style.Section.ResetStyle();

			BackgroundImage = null;
		}
		#endregion Main Properties

		#region Header Properties
		/// <summary>
		/// The obsolete properties that follow are hidden from the designer and are not serialized;
		/// they only read and write the matching members of Style, which holds the state.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.PanelHeaderHeight", "Gets or sets the height of the navigation bar panels' header."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public int PanelHeaderHeight
		{
			get {return Style.Panel.Header.Height;}
			set {Style.Panel.Header.Height = value; }
		}
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.PanelHeaderImage", "Gets or sets the image that is displayed on the header of the active panel."),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Image PanelHeaderImage
		{
			get { return this.Style.Panel.Header.Image; }
			set { this.Style.Panel.Header.Image = value; }
		}
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.PanelHeaderImageTransparentColor", "Gets or sets the color to treat as transparent in PanelHeaderImage images."),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Color PanelHeaderImageTransparentColor
		{
			get { return this.Style.Panel.Header.ImageTransparentColor; }
			set { this.Style.Panel.Header.ImageTransparentColor = value; }
		}
		[
		Obsolete
		]
		protected bool ShouldSerializePanelHeaderImageTransparentColor()
		{
			return this.Style.Panel.Header.ShouldSerializeImageTransparentColor();
		}
		[
		Obsolete
		]
		protected void ResetPanelHeaderImageTransparentColor()
		{
			this.Style.Panel.Header.ImageTransparentColor = Color.Empty;
		}
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.PanelHeaderFont", "Gets or sets the font used in panel headers."),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Font PanelHeaderFont
		{
			get { return this.Style.Panel.Header.Font; }
			set { this.Style.Panel.Header.Font = value; }
		}
		[
		Obsolete
		]
		protected bool ShouldSerializePanelHeaderFont()
		{
			return this.Style.Panel.Header.ShouldSerializeFont();
		}
		[
		Obsolete
		]
		protected void ResetPanelHeaderFont()
		{
			this.Style.Panel.Header.ResetFont();
		}
		#endregion Header Properties

		#region Section Header Properties
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.SectionHeaderHeight", "Gets or sets the height of the section header within the navigation bar."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public int SectionHeaderHeight
		{
			get { return Style.Section.Header.Height; }
			set { Style.Section.Header.Height = value; }
		}
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.SectionHeaderFont", "Gets or sets the font used in section headers."),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Font SectionHeaderFont
		{
			get { return Style.Section.Header.Font; }
			set { Style.Section.Header.Font = value; }
		}
		[
		Obsolete
		]
		protected bool ShouldSerializeSectionHeaderFont()
		{
			return Style.Section.Header.ShouldSerializeFont();
		}
		[
		Obsolete
		]
		protected void ResetSectionHeaderFont()
		{
			Style.Section.Header.ResetFont();
		}
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.SectionHeaderIndent", "Gets or sets the space before text caption in a section header."),
		DefaultValue(5),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public int SectionHeaderIndent
		{
			get { return Style.Section.Header.Indent; }
			set { Style.Section.Header.Indent = value; }
		}
		#endregion SectionHeader Properties

		#region Button Properties
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.ButtonHeight", "Gets or sets the height of a stack button."),
		DefaultValue(32),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public int ButtonHeight
		{
			get {return Style.Button.Height;}
			set {Style.Button.Height = value; }
		}
		[
		DefaultValue(typeof(Padding), "0"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Padding ButtonMargins
		{
			get { return Style.Button.Margins; }
			set { Style.Button.Margins = value; }
		}
		[
		DefaultValue(typeof(Padding), "0"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Padding GripMargins
		{
			get { return Style.Grip.Margins; }
			set { Style.Grip.Margins = value; }
		}
		[
		DefaultValue(9),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public int GripHeight
		{
			get { return Style.Grip.Height; }
			set { Style.Grip.Height = value; }
		}
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.ButtonFont", "Gets or sets the font used to render text on a stack button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Font ButtonFont
		{
			get { return Style.Button.Font; }
			set { Style.Button.Font = value; }
		}
		[
		Obsolete
		]
		protected bool ShouldSerializeButtonFont()
		{
			return Style.Button.ShouldSerializeFont();
		}
		[
		Obsolete
		]
		protected void ResetButtonFont()
		{
			Style.Button.ResetFont();
		}
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.ImageScalingSize", "Gets or sets the size of images displayed on stack buttons (24 x 24 pixels by default)."),
		DefaultValue(typeof(Size), "24, 24")
		]
		public Size ImageScalingSize
		{
			// Scaler.ScaleProperties refreshes the DPI-scaled copies that layout and drawing read,
			// so the new size takes effect on the next paint.
			get {return _imageScalingSize;}
			set
			{
				if (_imageScalingSize != value)
				{
					_imageScalingSize = value;
					Scaler.ScaleProperties();
					RedrawControl(false);
				}
			}
		}
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.ImageIndent", "Gets or sets the space before the image on a stack button."),
		DefaultValue(6)
		]
		public int ImageIndent
		{
			get {return _imageIndent;}
			set
			{
				// Accepts only values from 0 up to, but not including, the control width; for
				// example, 250 is ignored on a 200-pixel-wide bar.
				if (_imageIndent != value && value >= 0 && value < this.Width)
				{
					_imageIndent = value;
					Scaler.ScaleProperties();
					RedrawControl(false);
				}
			}
		}
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.TextImageGap", "Gets or sets the space between the image and the text on a stack button."),
		DefaultValue(3)
		]
		public int TextImageGap
		{
			get {return _textImageGap;}
			set
			{
				// Same range rule as ImageIndent; the gap is added to the indent and the image
				// width to place the text.
				if (_textImageGap != value && value >= 0 && value < this.Width)
				{
					_textImageGap = value;
					Scaler.ScaleProperties();
					RedrawControl(false);
				}
			}
		}
		#endregion Button Properties
		#region Theme Properties
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.Theme", "Represents a set of color properties to customize appearance of C1NavBar."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use Style instead."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public C1NavBarTheme Theme
		{
			// Color set that ApplyTheme fills from a theme and VisualStyleBase resets through
			// SetVisualStyle.
			get {return _theme;}
		}
		#endregion Theme Properties
		#region Bounds Management Properties
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.StripHeight", "Gets or sets the height of the button strip at the bottom of the navigation bar."),
		DefaultValue(30)
		]
		public int StripHeight
		{
			get { return _stripHeight; }
			set
			{
				// Range 0 up to, but not including, Height; because the strip changes the panel
				// area, the panels' bounds are updated.
				if (_stripHeight != value && value >= 0 && value < this.Height)
				{
					_stripHeight = value;
					Scaler.ScaleProperties();
					RedrawControl(true);
				}
			}
		}
		#endregion Bounds Management Properties

		#region UIStrings properties
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.UIStrings", "Gets the array of user interface strings."),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Localizable(true)
		]
		public UIStrings UIStrings
		{
			get {return _uistrings;}
		}
		/// <summary>
		/// Gets a value indicating whether the UIStrings property should be serialized.
		/// </summary>
		protected bool ShouldSerializeUIStrings()
		{
			return _uistrings.ShouldSerialize();
		}

		/// <summary>
		/// Resets the <see cref="UIStrings"/> property to its default value.
		/// </summary>
		protected void ResetUIStrings()
		{
			_uistrings.Reset();
		}
		#endregion UIStrings properties
		#region Style property
		[
		C1Category("Appearance"),
		C1Description("C1NavBar.Style", "Gets the style of C1NavBar."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public NavBarStyle Style
		{
			get
			{
				// Created on first access, so every caller, Dispose included, always gets an
				// instance.
				if (_style == null)
				{
					_style = new NavBarStyle(this);
				}
				return _style;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Style property should be serialized.
		/// </summary>
		protected bool ShouldSerializeStyle()
		{
			return this.Style.ShouldSerialize();
		}

		/// <summary>
		/// Clears the <see cref="Style"/> property back to its default value.
		/// </summary>
		public void ResetStyle()
		{
			this.Style.ResetStyle();
		}

		/// <summary>
		/// Rescales style properties and switches to the custom visual style when the style has been changed.
		/// </summary>
		protected override void OnStyleChanged(EventArgs e)
		{
			// Scaled style values are refreshed first; any non-default style then forces
			// VisualStyle to Custom, so user edits are not overwritten by the named style.
			base.OnStyleChanged (e);

			Scaler.ScaleStyleProperties();

			if (this.ShouldSerializeStyle())
			{
				VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
			}

			this.Invalidate();
		}

		/// <summary>
		/// Internal entry to the same path as a base StyleChanged notification.
		/// </summary>
		internal void RaiseStyleChanged()
		{
			this.OnStyleChanged(EventArgs.Empty);
		}
		#endregion Style Property

		#region Functionality disabling

		#region Text, AllowDrop, Cursor, AutoScroll, BackgroundImage, BackgroundImageLayout, AutoScrollMargin, AutoScrollMinSize, UseWaitCursor, CausesValidation

		#region Text
		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Bindable(false)
		]
		public override string Text
		{
			// This and the following re-declared base properties and events behave exactly like
			// the base members; they exist only to hide them from the property grid, IntelliSense
			// and serialization.
			get { return base.Text; }
			set { base.Text = value; }
		}
		#endregion Text
		#region AllowDrop
		/// <summary>
		/// Gets or sets a value indicating whether the user can drag an object onto the control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override bool AllowDrop
		{
			get { return base.AllowDrop; }
			set { base.AllowDrop = value; }
		}
		#endregion AllowDrop
		#region Cursor
		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set { base.Cursor = value; }
		}
		#endregion Cursor
		#region AutoScroll
		/// <summary>
		/// Gets or sets a value indicating whether the container enables the user to scroll to any controls placed outside of its visible boundaries.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override bool AutoScroll
		{
			get { return base.AutoScroll; }
			set { base.AutoScroll = value; }
		}
		#endregion AutoScroll
		#region BackgroundImage
		/// <summary>
		/// Gets or sets the background image of the control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}
		#endregion BackgroundImage
		#region BackgroundImageLayout
		/// <summary>
		/// Gets or sets the background image layout as defined in the System.Windows.Forms.ImageLayout enumeration.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new ImageLayout BackgroundImageLayout
		{
			get { return base.BackgroundImageLayout; }
			set { base.BackgroundImageLayout = value; }
		}
		#endregion BackgroundImageLayout
		#region AutoScrollMargin
		/// <summary>
		/// Gets or sets the size of the auto-scroll margin.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Size AutoScrollMargin
		{
			get { return base.AutoScrollMargin; }
			set { base.AutoScrollMargin = value; }
		}
		#endregion AutoScrollMargin
		#region AutoScrollMinSize
		/// <summary>
		/// Gets or sets the minimum size of the auto-scroll.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Size AutoScrollMinSize
		{
			get { return base.AutoScrollMinSize; }
			set { base.AutoScrollMinSize = value; }
		}
		#endregion AutoScrollMinSize
		#region UseWaitCursor
		/// <summary>
		/// Gets or sets a value indicating whether to use the wait cursor for the current control and all child controls.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new bool UseWaitCursor
		{
			get { return base.UseWaitCursor; }
			set { base.UseWaitCursor = value; }
		}
		#endregion UseWaitCursor
		#region CausesValidation Property
		/// <summary>
		/// Gets or sets a value indicating whether entering the control causes validation on the controls requiring validation.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new bool CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}
		#endregion CausesValidation Property

		#endregion Text, AllowDrop, Cursor, AutoScroll, BackgroundImage, BackgroundImageLayout, AutoScrollMargin, AutoScrollMinSize, UseWaitCursor, CausesValidation

		#region Events

		#region ImeModeChanged
		/// <summary>
		/// Occurs when the <see cref="ImeMode"/> property has changed.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler ImeModeChanged
		{
			add { base.ImeModeChanged += value; }
			remove { base.ImeModeChanged -= value; }
		}
		#endregion ImeModeChanged

		#region CursorChanged
		/// <summary>
		/// Occurs when the <see cref="Cursor"/> property has changed.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler CursorChanged
		{
			add { base.CursorChanged += value; }
			remove { base.CursorChanged -= value; }
		}
		#endregion CursorChanged
		#region KeyDown
		/// <summary>
		/// Occurs when a key is pressed while the control has focus.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event KeyEventHandler KeyDown
		{
			add { base.KeyDown += value; }
			remove { base.KeyDown -= value; }
		}
		#endregion KeyDown
		#region KeyPress
		/// <summary>
		/// Occurs when the control has focus and the user presses and releases a key.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event KeyPressEventHandler KeyPress
		{
			add { base.KeyPress += value; }
			remove { base.KeyPress -= value; }
		}
		#endregion KeyPress
		#region KeyUp
		/// <summary>
		/// Occurs when the control has focus and the user releases a key.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event KeyEventHandler KeyUp
		{
			add { base.KeyUp += value; }
			remove { base.KeyUp -= value; }
		}
		#endregion KeyUp
		#region PreviewKeyDown
		/// <summary>
		/// Occurs when a key is pressed while focus is on this control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event PreviewKeyDownEventHandler PreviewKeyDown
		{
			add { base.PreviewKeyDown += value; }
			remove { base.PreviewKeyDown -= value; }
		}
		#endregion PreviewKeyDown
		#region MouseCaptureChanged
		/// <summary>
		/// Occurs when the <see cref="Control.Capture"/> property value changes.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseCaptureChanged
		{
			add { base.MouseCaptureChanged += value; }
			remove { base.MouseCaptureChanged -= value; }
		}
		#endregion MouseCaptureChanged
		#region TabStop, TabIndex, Margin, Padding, TextChanged, TabStopChanged, TabIndexChanged, MarginChanged, PaddingChanged, CausesValidationChanged, Scroll, DragEnter, DragLeave, DragDrop, DragOver

		#region TabStop Property
		/// <summary>
		/// Gets or sets a value indicating whether the user can give the focus to this control using the TAB key.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new bool TabStop
		{
			get { return base.TabStop; }
			set { base.TabStop = value; }
		}
		#endregion TabStop Property
		#region TabIndex Property
		/// <summary>
		/// Gets or sets the tab order of the control within its container.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new int TabIndex
		{
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}
		#endregion TabIndex Property
		#region Margin Property
		/// <summary>
		/// Gets or sets the space between controls.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Padding Margin
		{
			get { return base.Margin; }
			set { base.Margin = value; }
		}
		#endregion Margin Property
		#region Padding Property
		/// <summary>
		/// Gets or sets the padding within the control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}
		#endregion Padding Property
		#region TextChanged
		/// <summary>
		/// Occurs when the <see cref="Control.Text"/> property value changes.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler TextChanged
		{
			add { base.TextChanged += value; }
			remove { base.TextChanged -= value; }
		}
		#endregion TextChanged
		#region TabStopChanged
		/// <summary>
		/// Occurs when the <see cref="TabStop"/> property value changes.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler TabStopChanged
		{
			add { base.TabStopChanged += value; }
			remove { base.TabStopChanged -= value; }
		}
		#endregion TabStopChanged
		#region TabIndexChanged
		/// <summary>
		/// Occurs when the <see cref="TabIndex"/> property value changes.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler TabIndexChanged
		{
			add { base.TabIndexChanged += value; }
			remove { base.TabIndexChanged -= value; }
		}
		#endregion TabIndexChanged
		#region MarginChanged
		/// <summary>
		/// Occurs when the control's margins have changed.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler MarginChanged
		{
			add { base.MarginChanged += value; }
			remove { base.MarginChanged -= value; }
		}
		#endregion MarginChanged
		#region PaddingChanged
		/// <summary>
		/// Occurs when the control's padding has changed.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler PaddingChanged
		{
			add { base.PaddingChanged += value; }
			remove { base.PaddingChanged -= value; }
		}
		#endregion PaddingChanged
		#region CausesValidationChanged Event
		/// <summary>
		/// Occurs when the <see cref="Control.CausesValidation"/> property value changes.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler CausesValidationChanged
		{
			add { base.CausesValidationChanged += value; }
			remove { base.CausesValidationChanged -= value; }
		}
		#endregion CausesValidationChanged Event
		#region Scroll
		/// <summary>
		/// Occurs when the control is scrolled.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event ScrollEventHandler Scroll
		{
			add { base.Scroll += value; }
			remove { base.Scroll -= value; }
		}
		#endregion Scroll
		#region DragEnter
		/// <summary>
		/// Occurs when an object is dragged into the control's bounds.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event DragEventHandler DragEnter
		{
			add { base.DragEnter += value; }
			remove { base.DragEnter -= value; }
		}
		#endregion DragEnter
		#region DragLeave
		/// <summary>
		/// Occurs when an item is dragged out of the control's bounds.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler DragLeave
		{
			add { base.DragLeave += value; }
			remove { base.DragLeave -= value; }
		}
		#endregion DragLeave
		#region DragDrop
		/// <summary>
		/// Occurs when the drag-and-drop operation is completed.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event DragEventHandler DragDrop
		{
			add { base.DragDrop += value; }
			remove { base.DragDrop -= value; }
		}
		#endregion DragDrop
		#region DragOver
		/// <summary>
		/// Occurs when an object is dragged over the control's bounds.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event DragEventHandler DragOver
		{
			add { base.DragOver += value; }
			remove { base.DragOver -= value; }
		}
		#endregion DragOver

		#endregion TabStop, TabIndex, Margin, Padding, TextChanged, TabStopChanged, TabIndexChanged, MarginChanged, PaddingChanged, CausesValidationChanged, Scroll, DragEnter, DragLeave, DragDrop, DragOver

		#endregion Events

		#endregion Functionality disabling
		#endregion Public Overridable properties

		#endregion Public section

		#region Private section

		#region Internal fields and properties
		#region Control design and initialization states
		internal bool IsDesignMode
		{
			// Exposes the protected DesignMode to the nested control collection.
			get { return DesignMode; }
		}
		/// <summary>
		/// Indicates that control's constructor has not ended or end tag of control has not been met.
		/// </summary>
		internal bool Initializing
		{
			get { return _initializing; }
		}
		/// <summary>
		/// Indicates that the object is disposing.
		/// </summary>
		internal bool IsDisposing
		{
			get { return _disposing; }
		}
		#endregion Control design and initialization states

		#region Renderers, focus cues, layout and visual styles

		// NavBarRenderer class.
		internal NavBarRenderer Renderer
		{
			get
			{
				// The themed renderer is built once, with the base style current at first use, and
				// then reused; without a theme, a renderer is fetched for each call from the base
				// style.
				if (_useThemes)
				{
					if (_themedRenderer == null)
						_themedRenderer =  new NavBarRendererThemed(_visualStyleBase);
					return _themedRenderer;
				}
				return VisualStyleRenderer.GetNavBarRenderer(_visualStyleBase);
			}
		}
		static StringFormat s_defaultStringFormat;
		static StringFormat s_defaultStringFormatR;
		internal StringFormat DefaultStringFormat
		{
			get
			{
				// Right-to-left layout uses the copy aligned to the far edge.
				if (RightToLeft == RightToLeft.Yes)
					return s_defaultStringFormatR;
				return s_defaultStringFormat;
			}
		}

		/// <summary>
		/// Both formats are shared static instances: they trim with an ellipsis, center vertically
		/// and never wrap, and the right-to-left copy differs only in its far alignment. Callers
		/// must not modify them.
		/// </summary>
		static C1NavBar()
		{
			s_defaultStringFormat = new StringFormat();
			s_defaultStringFormat.Alignment = StringAlignment.Near;
			s_defaultStringFormat.Trimming = StringTrimming.EllipsisCharacter;
			s_defaultStringFormat.LineAlignment = StringAlignment.Center;
			s_defaultStringFormat.FormatFlags |= StringFormatFlags.NoWrap;

			s_defaultStringFormatR = s_defaultStringFormat.Clone() as StringFormat;
			s_defaultStringFormatR.Alignment = StringAlignment.Far;
		}
		internal int SelectedPanelID
		{
			get { return _selectedPanelID; }
		}
		// Painting is disabled while this counter is greater than zero.
		internal int PaintingSuspended
		{
			get { return _paintingSuspended; }
			set
			{
				// Setting zero updates the panel bounds before clearing the counter and
				// repainting; any other value is stored as given.
				if (value == 0)
				{
					_panels.UpdateBounds();
					_paintingSuspended = value;
					this.Invalidate();
				}
				else
					_paintingSuspended = value;
			}
		}
		// HighlightedButtonIndex.
		internal int HighlightedButtonIndex
		{
			get { return _highlightedButtonIndex; }
			set
			{
				// The hook is called only on a real change.
				if (_highlightedButtonIndex != value)
				{
					_highlightedButtonIndex = value;
					OnHighlightedButtonIndexChanged();
				}
			}
		}

		internal int MoreButtonIndex
		{
			get { return _moreButtonIndex; }
		}
		// PressedButtonIndex.
		internal int PressedButtonIndex
		{
			get { return _pressedButtonIndex; }
		}
		// MoreButtonWidth.
		internal int MoreButtonWidth
		{
			get
			{
				// Zero when the menu is hidden; with a custom image, the width is the collapsed
				// width minus both borders, otherwise the scaled default.
				if (!ShowOptionsMenu)
				{
					return 0;
				}
				return Style.Button.MoreButtonImage != null ? DefaultCollapsedWidth - Scaler.DoubleBorder : Scaler.MoreButtonWidth;
			}
		}
		// MoreImageWidth.
		internal int MoreImageWidth
		{
			get { return Scaler.MoreImageWidth; }
		}
		// SmallImageHeight.
		internal int SmallImageHeight
		{
			get { return Scaler.SmallImageHeight; }
		}
		// SmallImageWidth.
		internal int SmallImageWidth
		{
			get { return Scaler.SmallImageWidth; }
		}
		// SmallButtonWidth.
		internal int SmallButtonWidth
		{
			get { return Scaler.SmallButtonWidth; }
		}

		//Arrow button state.
		internal CollapseButtonState CollapseButtonState
		{
			get { return _collapseButtonState; }
		}


		#region Filled Rectangles
		internal Rectangle MoreButtonRect
		{
			get
			{
				// Empty when the menu is hidden; otherwise it sits at the right end of the strip,
				// or the left end for right-to-left, one strip high.
				if (!ShowOptionsMenu)
					return Rectangle.Empty;

				Rectangle r = this.ClientRectangle;

				if (CollapsedHorizontal)
				{
					if (RightToLeft == RightToLeft.Yes)
						return new Rectangle(r.Left + Scaler.Border, r.Bottom - Scaler.Border - Scaler.StripHeight,
							MoreButtonWidth, Scaler.StripHeight);

					return new Rectangle(r.Right - Scaler.Border - MoreButtonWidth, r.Top - Scaler.Border,
						MoreButtonWidth, r.Height);
				}

				if (RightToLeft == RightToLeft.Yes)
					return new Rectangle(r.Left + Scaler.Border, r.Bottom - Scaler.Border - Scaler.StripHeight,
						MoreButtonWidth, Scaler.StripHeight);

				return new Rectangle(r.Right - Scaler.Border - MoreButtonWidth, r.Bottom - Scaler.Border - Scaler.StripHeight,
					MoreButtonWidth, Scaler.StripHeight);
			}
		}
		/// <summary>
		/// Computes where button index sits and reports through small whether it is drawn as a
		/// strip button; an empty rectangle means it has no room and is not drawn.
		/// </summary>
		internal Rectangle ButtonRect(int index, ref bool small)
		{
			Rectangle r = this.ClientRectangle;
			r.Inflate(-Scaler.Border, -Scaler.Border);

			int visCnt = VisibleButtonCount;
			// Number of large stack buttons: the visible count unless StackButtonCount is set and
			// smaller, then capped by MaxStackButtons. For example, stack -1, 5 visible and max 3
			// give 5, then 3.
			int cnt = (_stackButtonCount < 0 || _stackButtonCount > visCnt) ? visCnt : _stackButtonCount;
			if (MaxStackButtons >= 0 && cnt > _maxStackButtons) cnt = _maxStackButtons;
			// Converts a collection index to a position among the visible buttons, which is what
			// the layout counts in.
			int visIndex = GetVisibleButtonIndex(index);
			
			small = false;
			if (!CollapsedHorizontal) // horizontaly
			{
				if (visIndex >= cnt)
				{
					// Positions past the stack move to the strip, which holds (width - more width
					// - 2 borders) / small width buttons. For example, (198 - 20 - 2) / 24 = 7, so
					// a stack of 3 gives slots up to position 10.
					cnt += (r.Width - MoreButtonWidth - Scaler.DoubleBorder) / SmallButtonWidth;

					if (visIndex >= cnt)
					{
						return Rectangle.Empty;
					}

					// Strip slots are limited to buttons that exist, so the last visible button
					// lands next to the more button.
					if (visCnt < cnt)
					{
						cnt = visCnt;
					}

					small = true;
				}

				// cnt now counts slots from this position to the end. Large rows rise from the
				// strip by (count - position) row heights; small buttons sit at (count - position)
				// widths left of the more button. For example, 8 visible and position 5 give 3 ×
				// 24 = 72 pixels.
				cnt -= visIndex;

				if (!small)
				{
                    r = new Rectangle(
                        r.X + (Collapsed ? 0 : Scaler.StyleButtonMargins.Left),
                        r.Bottom - Scaler.StripHeight - cnt * (Scaler.StyleButtonHeight + Scaler.StyleButtonMargins.Vertical),
                        r.Width - (Collapsed ? 0 : Scaler.StyleButtonMargins.Horizontal),
                        Scaler.StyleButtonHeight);
				}
				else if (RightToLeft == RightToLeft.Yes)
				{
					r = new Rectangle(r.Left + MoreButtonWidth + (cnt - 1) * SmallButtonWidth,
						r.Bottom - Scaler.StripHeight, SmallButtonWidth, Scaler.StripHeight);
				}
				else
				{
					r = new Rectangle(r.Right - MoreButtonWidth - cnt * SmallButtonWidth,
						r.Bottom - Scaler.StripHeight, SmallButtonWidth, Scaler.StripHeight);
				}
			}
			else // vertical
			{
				// In the sideways collapsed layout there is no strip: only stack buttons get a
				// column, each one button-height wide, placed leftwards from the more button.
				if (visIndex >= cnt)
					return Rectangle.Empty;

				cnt -= visIndex;
				if (RightToLeft == RightToLeft.Yes)
					r = new Rectangle(r.Left + MoreButtonWidth + (cnt - 1) * Scaler.StyleButtonHeight,
						r.Top, Scaler.StyleButtonHeight, r.Height);
				else
					r = new Rectangle(r.Right - MoreButtonWidth - cnt * Scaler.StyleButtonHeight,
						r.Top, Scaler.StyleButtonHeight, r.Height);
			}

			// Large buttons are then shrunk by the button margins and shifted by the left and top
			// margins.
			if (!small)
			{
				if (!Scaler.StyleButtonMargins.Size.IsEmpty)
				{
					r.Width = r.Width - Scaler.StyleButtonMargins.Horizontal;
					r.Height = r.Height - Scaler.StyleButtonMargins.Vertical;
					r.Offset(Scaler.StyleButtonMargins.Left, Scaler.StyleButtonMargins.Top);
				}
			}

			return r;
		}
		/// <summary>
		/// Area between the header and the grip, painted by DrawCollapsedHeader and hit-tested as
		/// -7 while collapsed.
		/// </summary>
		internal Rectangle CollapsedHeaderRect
		{
			get
			{
				Rectangle r = this.HeaderRect;
				return new Rectangle(r.Left, r.Bottom + Scaler.Border, 
					r.Width, DraggerRect.Top - r.Bottom - Scaler.Border);
			}
		}
		/// <summary>
		/// Normally a full-width band one header-height tall at the top; in the sideways collapsed
		/// layout, a full-height column on the left, or on the right for right-to-left.
		/// </summary>
		internal Rectangle HeaderRect
		{
			get
			{
				Rectangle r = this.ClientRectangle;
				r.Inflate(-Scaler.Border, -Scaler.Border);

				if (CollapsedHorizontal)
				{
					if (RightToLeft == RightToLeft.Yes)
						return new Rectangle(r.X + r.Width - Scaler.StylePanelHeaderHeight - Scaler.Border, r.Y,
							Scaler.StylePanelHeaderHeight + Scaler.Border, r.Height);

					return new Rectangle(r.X, r.Y,
						Scaler.StylePanelHeaderHeight + Scaler.Border, r.Height);
				}
				return new Rectangle(r.X, r.Y, r.Width, Scaler.StylePanelHeaderHeight - Scaler.Border);
			}
		}
		// Close button rect.
		internal Rectangle CloseRect
		{
			// A square as wide as the header is tall, at the header's right end, inset by a double
			// border. For example, a 24-pixel header with a border of 1 gives a 20×20 box. It is
			// empty when the bar is collapsed, has no close button, or is too narrow.
			get
			{
				Rectangle hdr = HeaderRect;
				if (hdr.Width == 0 || hdr.Height == 0 || _collapsed || CloseButton == C1NavBarCloseButtonEnum.None)
					return Rectangle.Empty;
				hdr = new Rectangle(hdr.Right - hdr.Height - Scaler.Border, hdr.Top, hdr.Height, hdr.Height);
				hdr.Inflate(-Scaler.DoubleBorder, -Scaler.DoubleBorder);
				if (hdr.Left < Scaler.Border)	// control's too narrow; let user have access to panel it conceives.
					return Rectangle.Empty;

				return hdr;
			}
		}
		// PanelHeaderImage Rect.
		internal Rectangle PanelHeaderImageRect
		{
			get
			{
				// Left-aligned in the header and as wide as the image, but never wider than the
				// header minus the image indent; empty when there is no image.
				if (Style.Panel.Header.Image == null || Style.Panel.Header.Image.Size.IsEmpty)
					return Rectangle.Empty;

				Rectangle hdr = HeaderRect;

				hdr.Width = Math.Min(Style.Panel.Header.Image.Width, hdr.Width - Scaler.ImageIndent);
				hdr.Height = hdr.Height;
				return hdr;
			}
		}

		// Collapse button rect.
		internal Rectangle CollapseRect
		{
			get
			{
				// Takes the rightmost header square when there is no close button or the bar is
				// collapsed; otherwise it sits one square further left, beside the close button.
				Rectangle hdr = HeaderRect;
				if (hdr.Width == 0 || hdr.Height == 0 || !AllowCollapse) return Rectangle.Empty;
				if (CloseButton == C1NavBarCloseButtonEnum.None || _collapsed)
				{
					if (CollapsedHorizontal)
					{
						if (RightToLeft == RightToLeft.Yes)
							hdr = new Rectangle(hdr.Right - Scaler.StylePanelHeaderHeight, hdr.Top,
								Scaler.StylePanelHeaderHeight, hdr.Height);
						else
							hdr = new Rectangle(hdr.Right - Scaler.StylePanelHeaderHeight - Scaler.Border, hdr.Top,
								Scaler.StylePanelHeaderHeight, hdr.Height);
					}
					else
						hdr = new Rectangle(hdr.Right - hdr.Height - Scaler.Border, hdr.Top, hdr.Height, hdr.Height);
				}
				else
					hdr = new Rectangle(hdr.Right - hdr.Height * 2 - Scaler.Border, hdr.Top, hdr.Height, hdr.Height);
				hdr.Inflate(-Scaler.DoubleBorder, -Scaler.DoubleBorder);
				if (hdr.Left < Scaler.Border)	// control's too narrow; let user have access to panel it conceives.
					return Rectangle.Empty;

				return hdr;
			}
		}
		// Strip panel rect.
		internal Rectangle StripRect
		{
			get
			{
				// The bottom strip across the full width, or a column in the sideways collapsed
				// layout.
				Rectangle r = this.ClientRectangle;
				r.Inflate(-Scaler.Border, -Scaler.Border);
				if (CollapsedHorizontal) // vertical
				{
					if (RightToLeft == RightToLeft.Yes)
						return new Rectangle(r.Left, r.Top, Scaler.StripHeight - Scaler.StyleGripHeight, r.Height);
					// else
                    return new Rectangle(r.Right - MoreButtonWidth, r.Top, Scaler.StripHeight, r.Height);
				}
				return new Rectangle(r.X, r.Bottom - Scaler.StripHeight, r.Width, Scaler.StripHeight);
			}
		}
		internal Rectangle DraggerRect
		{
			get
			{
				// The grip lies directly after the working area: below it normally, or to its
				// right in the sideways layout; grip margins are ignored while collapsed.
				Rectangle r = this.WorkingArea;
				if (CollapsedHorizontal)
				{
					return new Rectangle(r.Right, r.Top, Scaler.StyleGripHeight, r.Height);
				}
                return new Rectangle(
                    r.Left + (Collapsed ? 0 : Scaler.StyleGripMargins.Left),
                    r.Bottom, 
                    r.Width - (Collapsed ? 0 : Scaler.StyleGripMargins.Horizontal), 
                    Scaler.StyleGripHeight);
            }
		}
		#endregion Filled Rectangles

		#region Is state pressed/hot							
		internal bool CollapseButtonHot
		{
			get { return _collapseButtonHot; }
		}
		internal bool CollapseButtonPressed
		{
			get { return _collapseButtonPressed; }
		}
		internal bool CloseButtonHot
		{
			get { return _closeButtonHot; }
		}
		internal bool CloseButtonPressed
		{
			get { return _closeButtonPressed; }
		}
		internal bool CollapsedHeaderHot
		{
			get { return _collapsedHeaderHot; }
		}
		internal bool CollapsedHeaderPressed
		{
			get { return _collapsedHeaderPressed; }
		}
		internal bool MoreButtonPressed
		{
			// Pressed while the mouse holds it or while its menu is open.
			get { return _pressedButtonIndex == _moreButtonIndex || _contextOpened; }
		}
		#endregion Is state pressed/hot

		internal int DefaultCollapsedWidth
		{
			get
			{
                // Largest of the button height plus twice its horizontal margins, the header
                // height and the strip height. For example, 32 + 0, 24 and 30 give 32;
                // GetExpandedBounds multiplies this value.
                return Math.Max(Math.Max(Scaler.StyleButtonHeight + Scaler.StyleButtonMargins.Horizontal * 2, Scaler.StylePanelHeaderHeight), Scaler.StripHeight);
			}
		}

		internal bool CollapsedHorizontal
		{
			get
			{
				// True only when collapsed toward the top or bottom; that is the state in which
				// header, buttons and grip are laid out sideways.
				CollapseDirectionEnum cd = GetCollapseDirection();
				return _collapsed && 
					   (cd == CollapseDirectionEnum.ToTop ||
					    cd == CollapseDirectionEnum.ToBottom);
			}
		}
		/// <summary>
		/// Work area of navbar.
		/// </summary>
		internal Rectangle WorkingArea
		{
			get
			{
				// Panel area, also returned by DisplayRectangle. Normally the header, strip, grip
				// with its margins, a border and the large button rows are taken off the height.
				// For example, 298 - 24 - 30 - 9 - 0 - 1 = 234, and 3 rows of 32 leave 138.
				Rectangle r = this.ClientRectangle;
				r.Inflate(-Scaler.Border, -Scaler.Border);

				if (!CollapsedHorizontal) // not vertical
				{
					r.Y += Scaler.StylePanelHeaderHeight;
					r.Height -= (Scaler.StylePanelHeaderHeight + Scaler.StripHeight + 
						Scaler.StyleGripHeight + Scaler.StyleGripMargins.Vertical + Scaler.Border);

					int cnt = _stackButtonCount;
					// An unset stack count starts as the huge sentinel value and is then clamped
					// to the maximum and to the visible count, so -1 reserves a row for every
					// visible button.
					if (cnt < 0) cnt = _moreButtonIndex;
					if (_maxStackButtons >= 0 && cnt > _maxStackButtons)
						cnt = _maxStackButtons;

					cnt = Math.Min(cnt, VisibleButtonCount);

					r.Height -= (Scaler.StyleButtonHeight + Scaler.StyleButtonMargins.Vertical) * cnt;
				}
				else // vertical
				{
					// In the sideways layout the header is taken from the left, and the more
					// button, grip and button columns from the width.
					r.X += Scaler.StylePanelHeaderHeight;
					r.Width -= Scaler.StylePanelHeaderHeight + MoreButtonWidth + Scaler.StyleGripHeight;

					int cnt = _stackButtonCount;
					if (cnt < 0) cnt = _moreButtonIndex;
					if (_maxStackButtons >= 0 && cnt > _maxStackButtons)
						cnt = _maxStackButtons;

					cnt = Math.Min(cnt, VisibleButtonCount);

					int moreButtonWidth = 0;
					if (!ShowOptionsMenu)
						moreButtonWidth = MoreButtonWidth;
					if (cnt == 0)
						moreButtonWidth = 0;

					if (RightToLeft == RightToLeft.Yes)
					{
						r.Width -= r.Width - Scaler.StyleButtonHeight * cnt
							+ 2 * Scaler.StyleGripHeight / 3
							+ moreButtonWidth;
					}
					else
					{
						r.Width -= Scaler.StyleButtonHeight * cnt - moreButtonWidth;
					}
				}

				return r;
			}
		}
		#endregion Renderers, focus cues, layout and visual styles
		#endregion Internal fields and properties

		#region Button layout management
		#region BeginInit/EndInit methods implementation
		void ISupportInitialize.BeginInit()
		{
			// Also raises _updatingLayout; EndInit lowers it again.
			_initializing = true;
			_updatingLayout++;
		}
		void ISupportInitialize.EndInit()
		{
			// With buttons, EndInit records the default arrangement, sizes the panels and picks
			// DefaultButtonIndex, or 0 if it is out of range. Initialization is cleared before the
			// forced selection so its redraw is not suppressed, and events are off, so no Changing
			// or Changed event fires at load. With no panels, the selection ends at -1.
			int selectedButtonIndex = 0;
			if (_buttons.Count > 0)
			{
				SaveDefaultArrangement();
				_panels.UpdateBounds();
				if (_defaultButtonIndex >= 0 && _defaultButtonIndex < _buttons.Count)
				{
					selectedButtonIndex = _defaultButtonIndex;
				}
				else
				{
					selectedButtonIndex = 0;
				}
			}
			_initializing = false;
			_updatingLayout--;
			_setSelectedIndex(selectedButtonIndex, true, false);
		}
		#endregion BeginInit/EndInit methods implementation
		#endregion Button layout management

		#region Control overrides
		protected override void Dispose(bool disposing)
		{
			// The managed branch releases the holder, style, monitor, components, descriptor and
			// license; the parent Resize handler is detached on both paths.
			if (disposing)
			{
				if (_holder != null)
				{
					_holder.Dispose();
					_holder = null;
				}
				if (Style != null)
				{
					Style.Dispose();
				}
				if (_ambientVisualStyleMonitor != null)
				{
					_ambientVisualStyleMonitor.Dispose();
					_ambientVisualStyleMonitor = null;
				}
				_disposing = true;
				_components.Dispose();
				if (_styleDescriptor != null)
				{
					_styleDescriptor.Dispose();
				}
				_styleDescriptor = null;
				if (_license != null)
				{
					_license.Dispose();
					_license = null;
				}
			}
			if (_parent != null)
			{
				try
				{
					_parent.Resize -= new EventHandler(FormResizedHandler);
				}
				catch
				{
				}
			}
			// Set before the base call; OnMouseUp checks it after its own base call.
			_disposed = true;
			base.Dispose(disposing);
		}
		protected override Size DefaultSize
		{
			get { return new Size(200, 300); }
		}
		public override Rectangle DisplayRectangle
		{
			get
			{
				// Empty while collapsed, so child panels laid out against the display rectangle
				// get no area.
				if (_collapsed)
					return Rectangle.Empty;
				return WorkingArea;
			}
		}
		/// <summary>
		/// The custom collection routes every add and remove of a child through the Panels
		/// collection's hooks.
		/// </summary>
		protected override Control.ControlCollection CreateControlsInstance()
		{
			return new C1NavBarControlCollection(this);
		}
		protected override void OnParentChanged(EventArgs e)
		{
			// Moves the Resize subscription from the old parent to the new one, so
			// FormResizedHandler only ever listens to the current parent.
			base.OnParentChanged(e);
			if (_parent != null)
			{
				try
				{
					_parent.Resize -= new EventHandler(FormResizedHandler);
				}
				catch
				{
				}
			}
			_parent = this.Parent;
			if (_parent != null)
			{
				_parent.Resize += new EventHandler(FormResizedHandler);
			}
		}
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// Repaints synchronously before the base raises RightToLeftChanged, because every
			// rectangle mirrors on this setting.
			this.Refresh();
			base.OnRightToLeftChanged(e);
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Paints in a fixed order: border, header, collapsed header, strip, grip, each visible
			// button, then the more button, so buttons drawn on the strip cover its background.
			if (_paintingSuspended > 0)
			{
				return;
			}
			base.OnPaint(pe);
			Graphics g = pe.Graphics;
			Renderer.DrawBorder(this, g, this.ClientRectangle);
			DrawHeader(g);
			if (_collapsed)
				DrawCollapsedHeader(g);
			DrawStripPanel(g);
			DrawDragger(g);
			for (int i = 0; i < _buttons.Count; i++)
			{
				if (_buttons[i].Visible)
				{
					DrawButton(g, i);
				}
			}
			if (ShowOptionsMenu)
				DrawMoreButton(g);
		}
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// An explicit color switches to Custom; a reset color makes the descriptor recompute
			// its colors.
			if (ShouldSerializeBackColor())
			{
				this.VisualStyle = VisualStyle.Custom;
				return;
			}
			if (_styleDescriptor != null)
				_styleDescriptor.Reset();
		}
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			// Any non-default foreground color switches to Custom; the default makes the
			// descriptor recompute its colors.
			if (this.ForeColor != Control.DefaultForeColor)
			{
				this.VisualStyle = VisualStyle.Custom;
				return;
			}
			_styleDescriptor.Reset();
		}
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			RedrawControl(false);
		}
		protected override void OnResize(EventArgs e)
		{
			// Panel bounds are updated before a synchronous repaint, so panels and chrome match
			// the new size.
			_panels.UpdateBounds();
			this.Refresh();
			base.OnResize(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			// Clears all hot header states and the highlight; in design mode the highlight is kept
			// while the pointer is still inside the client area. The tooltip is always turned off.
			base.OnMouseLeave(e);
			RedrawCloseButton(false, false);
			RedrawCollapseButton(false, false);
			RedrawCollapsedHeader(false, false);
			int highlighted = _highlightedButtonIndex;
			if (highlighted >= 0)
			{
				if (!DesignMode || !this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
				{
					HighlightedButtonIndex = -1;
					IntRedrawButton(highlighted);
				}
			}
			base.Cursor = Cursors.Arrow;
			UpdateToolTip(false);
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				if (_gripCapture)
				{
					// Dragging the grip changes the number of stack buttons.
					Rectangle r = this.ClientRectangle;
					int visbut = VisibleButtonCount;
					int cnt = _stackButtonCount;
					if (cnt < 0)
						cnt = visbut;
					if (_maxStackButtons >= 0 && cnt > _maxStackButtons)
						cnt = _maxStackButtons;

					int newCount;
					if (!CollapsedHorizontal)
					{
						newCount = r.Bottom - Scaler.Border - Scaler.StripHeight - Scaler.StyleButtonHeight * cnt - Scaler.StyleGripHeight / 2;
						newCount = cnt + (newCount - e.Y) / Scaler.StyleButtonHeight;
					}
					else if (RightToLeft == RightToLeft.Yes)
					{
						newCount = MoreButtonWidth + Scaler.Border + Scaler.StyleButtonHeight * cnt + Scaler.StyleGripHeight / 2;
						newCount = cnt + (e.X - newCount) / Scaler.StyleButtonHeight;
					}
					else
					{
						newCount = r.Right - Scaler.Border - MoreButtonWidth - Scaler.StyleButtonHeight * cnt - Scaler.StyleGripHeight / 2;
						newCount = cnt + (newCount - e.X) / Scaler.StyleButtonHeight;
					}

					// The new count is clamped between 0 and the visible count capped by the
					// maximum, and it is stored only when it changed.
					if (newCount < 0)
					{
						newCount = 0;
					}
					else
					{
						if (_maxStackButtons >= 0 && visbut > _maxStackButtons)
							visbut = _maxStackButtons;
						if (newCount > visbut)
							newCount = visbut;
					}
					if (newCount != cnt)
						AssignStackButtonCount(newCount);
					base.Cursor = CollapsedHorizontal ? Cursors.SizeWE : Cursors.SizeNS;
					return;
				}
				// While a button is held, the highlight follows whether the pointer is still over
				// that button, so releasing elsewhere shows that no click will happen.
				if (_pressedButtonIndex >= 0)
				{
					int hit = HitTestButton(e.X, e.Y);
					int highlighted = _highlightedButtonIndex;
					if (hit == _pressedButtonIndex)
					{
						if (highlighted != _pressedButtonIndex)
						{
							HighlightedButtonIndex = hit;
							IntRedrawButton(hit);
						}
					}
					else if (highlighted == _pressedButtonIndex)
					{
						HighlightedButtonIndex = -1;
						IntRedrawButton(highlighted);
					}
				}
			}
			else
			{
				// Without a held button, the hit code drives the cursor, the header button hot
				// states and the highlight; pressed header states survive only while the pointer
				// stays on them.
				int hit = HitTestButton(e.X, e.Y);
				if (hit == -2)
					base.Cursor = CollapsedHorizontal ? Cursors.SizeWE : Cursors.SizeNS;
				RedrawCloseButton(_closeButtonPressed && hit == -3, hit == -3);
				RedrawCollapseButton(_collapseButtonPressed && hit == -4, hit == -4);
				RedrawCollapsedHeader(_collapsedHeaderPressed && hit == -7, hit == -7);
				int highlighted = _highlightedButtonIndex;
				if (highlighted != hit)
				{
					if (highlighted >= 0)
					{
						HighlightedButtonIndex = -1;
						IntRedrawButton(highlighted);
					}
					HighlightedButtonIndex = hit;
					bool showToolTip = false;
					if (hit >= 0)
					{
						IntRedrawButton(hit);
						base.Cursor = Cursors.Hand;
						string tip = string.Empty;
						if (hit == _moreButtonIndex)
						{
							tip = GetUIString(UIStringsEnum.NavBarCustomizeButtonsToolTipText);
						}
						else
						{
							// A tooltip is shown only for buttons drawn in the strip, meaning
							// visible positions at or past the stack count. With an unset count
							// and no maximum, cnt stays -1, so no button tooltip appears.
							int cnt = _stackButtonCount;
							if (_maxStackButtons >= 0)
							{
								if (cnt < 0 || cnt > _maxStackButtons)
									cnt = _maxStackButtons;
							}
							if (cnt >= 0 && GetVisibleButtonIndex(hit) >= cnt)
								tip = _buttons[hit].Text;
						}
						if (tip.Length > 0)
						{
							if (!_toolTipVisible)
								_toolTip.RemoveAll();
							_toolTip.SetToolTip(this, tip);
							showToolTip = true;
						}
					}
					else if (hit == -1)
					{
						base.Cursor = Cursors.Arrow;
					}
					UpdateToolTip(showToolTip);
				}
			}
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			// DoubleClick carries no coordinates, so the current mouse position is hit-tested;
			// only the plain header area (-6) raises PanelHeaderDoubleClick.
			Point pt = this.PointToClient(Control.MousePosition);
			if (HitTestButton(pt.X, pt.Y) == -6)
				OnPanelHeaderDoubleClick(new EventArgs());
		}
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			// No action follows a grip drag. A held button acts only if it is released over
			// itself: the more button opens the menu, and any other button is selected and raises
			// ButtonClick. WinForms raises MouseClick before MouseUp, so the pressed index and the
			// header pressed flags are still set at this point.
			if (e.Button == MouseButtons.Left && !_gripCapture)
			{
				int hit = HitTestButton(e.X, e.Y);
				if (_pressedButtonIndex >= 0)
				{
					if (hit == _pressedButtonIndex)
					{
						if (_pressedButtonIndex == _moreButtonIndex)
						{
							FireMoreButtonClick();
						}
						else
						{
							SelectedButtonIndex = _pressedButtonIndex;
							OnButtonClick(EventArgs.Empty);
						}
					}
					_pressedButtonIndex = -1;
				}
				else if (hit == -3 && _closeButtonPressed)
					FireCloseButtonClick();
				else if (hit == -4 && _collapseButtonPressed)
					FireCollapseButtonClick();
				else if (hit == -5)
					OnPanelHeaderImageClick(EventArgs.Empty);
				else if (hit == -6 || hit == -7)
					FirePanelHeaderClick();
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				// A press on the grip starts a drag and a press on a button holds it; the header
				// button redraws then record the pressed state.
				int hit = HitTestButton(e.X, e.Y);
				if (hit == -2)
					_gripCapture = true;
				else if (hit >= 0)
					ButtonMouseDown(hit);
				RedrawCloseButton(hit == -3, hit == -3);
				RedrawCollapseButton(hit == -4, hit == -4);
				RedrawCollapsedHeader(hit == -7, hit == -7);
			}
		}
		internal void ButtonMouseDown(int index)
		{
			// Holds and highlights the button, then repaints it at once.
			_pressedButtonIndex = index;
			HighlightedButtonIndex = index;
			IntRedrawButton(index);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_disposed)
				return;
			if (e.Button == MouseButtons.Left)
			{
				// Ends any grip drag and refreshes the header buttons before ButtonMouseUp updates
				// the highlight.
				_gripCapture = false;
				int hit = HitTestButton(e.X, e.Y);
				RedrawCloseButton(hit != -3, hit == -3);
				RedrawCollapseButton(hit != -4, hit == -4);
				RedrawCollapsedHeader(hit != -7, hit == -7);
				ButtonMouseUp(hit);
			}
		}
		internal void ButtonMouseUp(int index)
		{
			// Clears the held button. If nothing is highlighted, it stops; otherwise the highlight
			// moves to the item under the pointer, with a tooltip for strip buttons outside design
			// mode and a cursor chosen from the hit code.
			_pressedButtonIndex = -1;
			int highlighted = _highlightedButtonIndex;
			if (highlighted == -1)
				return;
			if (highlighted != index && highlighted >= 0)
			{
				_highlightedButtonIndex = -1;
				IntRedrawButton(highlighted);
			}
			HighlightedButtonIndex = index;
			if (index >= 0)
			{
				IntRedrawButton(index);
				base.Cursor = Cursors.Hand;
				if (index != _moreButtonIndex)
				{
					int cnt = _stackButtonCount;
					if (_maxStackButtons >= 0)
					{
						if (cnt < 0 || cnt > _maxStackButtons)
							cnt = _maxStackButtons;
					}
					if (!DesignMode && cnt >= 0 && GetVisibleButtonIndex(index) >= cnt)
					{
						UpdateToolTip(false);
						_toolTip.SetToolTip(this, _buttons[index].Text);
						UpdateToolTip(true);
					}
				}
			}
			else if (index == -1)
			{
				base.Cursor = Cursors.Arrow;
			}
			else if (index == -2)
			{
				base.Cursor = CollapsedHorizontal ? Cursors.SizeWE : Cursors.SizeNS;
			}
		}
		protected override void OnVisibleChanged(EventArgs e)
		{
			// When the bar is shown, the selected panel is made the only visible panel again.
			if (this.Visible)
				MakePanelVisible(SelectedPanel, true);
			base.OnVisibleChanged(e);
		}
		protected override void WndProc(ref Message m)
		{
			// For both handled messages, the shared renderers are reset and the style descriptor
			// rebuilt before normal processing.
			switch (m.Msg)
			{
				case 0x031A:	// WM_THEMECHANGED
				case 0x031B:
					VisualStyleRenderer.ResetNavBarRenderers();
					((IC1StyledControl)this).RecreateStyleDescriptor();
					base.WndProc(ref m);
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}
		#endregion Control overrides

		#region Private methods
		#region Events
		#region Event Raisers
		protected virtual void OnButtonClick(EventArgs e)
		{
			if (_buttonClickEvent != null)
				_buttonClickEvent(this, e);
		}
		/// <summary>
		/// The cancelable raisers return e.Cancel after the handlers run, so callers abort when any
		/// handler set it.
		/// </summary>
		protected internal virtual bool OnCloseButtonClick(CancelEventArgs e)
		{
			if (_closeButtonClickEvent != null)
				_closeButtonClickEvent(this, e);
			return e.Cancel;
		}
		protected internal virtual bool OnCollapseButtonClick(CancelEventArgs e)
		{
			if (_collapseButtonClickEvent != null)
				_collapseButtonClickEvent(this, e);
			return e.Cancel;
		}
		protected internal virtual bool OnPanelClosing(PanelCancelEventArgs e)
		{
			if (_panelClosingEvent != null)
				_panelClosingEvent(this, e);
			return e.Cancel;
		}
		protected internal virtual void OnPanelClosed(PanelEventArgs e)
		{
			if (_panelClosedEvent != null)
				_panelClosedEvent(this, e);
		}
		protected internal virtual void OnPanelHeaderClick(EventArgs e)
		{
			if (_panelHeaderClick != null)
				_panelHeaderClick(this, e);
		}
		protected internal virtual void OnPanelHeaderDoubleClick(EventArgs e)
		{
			if (_panelHeaderDoubleClick != null)
				_panelHeaderDoubleClick(this, e);
		}
		protected internal virtual void OnPanelHeaderImageClick(EventArgs e)
		{
			if (_panelHeaderImageClick != null)
				_panelHeaderImageClick(this, e);
		}
		protected virtual void OnSelectedPanelChanged(EventArgs e)
		{
			if (_selectedPanelChangedEvent != null)
				_selectedPanelChangedEvent(this, e);
		}
		protected virtual void OnSelectedPanelChanging(NavBarCancelEventArgs e)
		{
			if (SelectedPanelChanging != null)
				SelectedPanelChanging(this, e);
		}
		protected virtual void OnShowOptionsMenuChanged(EventArgs e)
		{
			if (_showOptionsMenuChangedEvent != null)
				_showOptionsMenuChangedEvent(this, e);
		}
		protected virtual void OnAllowCollapseChanged(EventArgs e)
		{
			if (_allowCollapseChangedEvent != null)
				_allowCollapseChangedEvent(this, e);
		}
		protected virtual void OnCollapseDirectionChanged(EventArgs e)
		{
			if (_collapseDirectionChangedEvent != null)
				_collapseDirectionChangedEvent(this, e);
		}
		protected virtual void OnCloseButtonChanged(EventArgs e)
		{
			if (_closeButtonChangedEvent != null)
				_closeButtonChangedEvent(this, e);
		}
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			if (_visualStyleChangedEvent != null)
				_visualStyleChangedEvent(this, e);
		}
		#endregion Event Raisers

		#endregion Events
		#region Get strings
		internal string GetUIString(UIStringsEnum ui)
		{
			// A stored value equal to the resource default is replaced by the holder's string for
			// that key; an empty result falls back to the resource default. A string the user
			// edited is returned unchanged.
			string str = UIStrings[ui];
			string sysString = string.Empty;
			switch (ui)
			{
				case UIStringsEnum.NavBarShowButtonsMenuText:
					sysString = Strings.ShowButtonsMenuText;
					break;
				case UIStringsEnum.NavBarHideButtonsMenuText:
					sysString = Strings.HideButtonsMenuText;
					break;
				case UIStringsEnum.NavBarOptionsMenuText:
					sysString = Strings.OptionsMenuText;
					break;
				case UIStringsEnum.NavBarOptionsMenuLabelText:
					sysString = Strings.OptionsFormLabelText;
					break;
				case UIStringsEnum.NavBarOptionsMenuMoveUpButtonText:
					sysString = Strings.OptionsFormMoveUpButtonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuMoveDownButtonText:
					sysString = Strings.OptionsFormMoveDownButtonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuResetButtonText:
					sysString = Strings.OptionsFormResetButtonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuOkButtonText:
					sysString = Strings.OptionsFormOkButonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuCancelButtonText:
					sysString = Strings.OptionsFormCancelText;
					break;
				case UIStringsEnum.NavBarAddRemoveMenuText:
					sysString = Strings.AddRemoveMenuText;
					break;
				case UIStringsEnum.NavBarCustomizeButtonsToolTipText:
					sysString = Strings.CustomizeButtonsToolTipText;
					break;
				case UIStringsEnum.NavBarCollapsedBarText:
					sysString = Strings.CollapsedBarText;
					break;
			}
			if (str == sysString)
				str = CalviNixHolder.GetUIString(ui, this);
			if (str == string.Empty)
				str = sysString;
			return str;
		}
		#endregion Get strings
		#region Event Handlers
		private void OnHighlightedButtonIndexChanged()
		{
		}
		// Event handler.
		private void FormResizedHandler(object sender, EventArgs e)
		{
			// Repaints only when docked, because only then does the parent's size affect the bar.
			if (Dock != DockStyle.None)
			{
				this.Invalidate();
			}
		}
		#endregion Event Handlers
		#region Change properties through the we "UI" (using child form, mouseclicks etc...)
		// Button arrangement
		private void AssignButtonArrangement(string newValue)
		{
			// At run time the property is set directly; in design mode it goes through the
			// property descriptor, so the designer receives change notifications for undo and
			// serialization.
			if (!DesignMode)
			{
				ButtonArrangement = newValue;
			}
			else
			{
				PropertyDescriptorCollection propcol = TypeDescriptor.GetProperties(this);
				PropertyDescriptor prop = propcol["ButtonArrangement"];
				prop.SetValue(this, newValue);
			}
		}
		private void RedrawCloseButton(bool pressed, bool hot)
		{
			// Repaints the whole header through a temporary Graphics right away instead of
			// invalidating it; pressing a header button also releases any held stack button.
			if (_closeButtonPressed != pressed || _closeButtonHot != hot)
			{
				_closeButtonPressed = pressed;
				_closeButtonHot = hot;
				Graphics g = this.CreateGraphics();

				DrawHeader(g);
				g.Dispose();
				if (pressed)
					_pressedButtonIndex = -1;
			}
		}
		private void RedrawCollapseButton(bool pressed, bool hot)
		{
			if (_collapseButtonPressed != pressed || _collapseButtonHot != hot)
			{
				_collapseButtonPressed = pressed;
				_collapseButtonHot = hot;
				Graphics g = this.CreateGraphics();

				DrawHeader(g);
				g.Dispose();
				if (pressed)
					_pressedButtonIndex = -1;
			}
		}
		private void RedrawCollapsedHeader(bool pressed, bool hot)
		{
			if (_collapsedHeaderPressed != pressed || _collapsedHeaderHot != hot)
			{
				_collapsedHeaderPressed = pressed;
				_collapsedHeaderHot = hot;
				// Unlike the header buttons, the collapsed header is invalidated and repainted
				// later.
				this.Invalidate(CollapsedHeaderRect);
				if (pressed)
					_pressedButtonIndex = -1;
			}
		}
		internal void RedrawControl(bool boundsChanged)
		{
			// Does nothing while painting is suspended or during initialization; boundsChanged
			// also resizes the panels, children are invalidated too, and Refreshed is raised.
			if (_paintingSuspended == 0 && !_initializing)
			{
				if (boundsChanged)
				{
					_panels.UpdateBounds();
				}
				this.Invalidate(true);

				if (_refreshed != null)
					_refreshed(this, EventArgs.Empty);
			}
		}
		internal void RedrawButton(C1NavBarButton button)
		{
			if (_paintingSuspended == 0 && !_initializing)
			{
				// Draws only visible buttons, immediately through a temporary Graphics.
				int butFromIndex = _buttons.IndexOf(button);
				if (button.Visible)
				{
					Graphics g = this.CreateGraphics();

					DrawButton(g, butFromIndex);

					g.Dispose();
				}
			}
		}
		internal void RedrawPanelHeader()
		{
			this.Invalidate(HeaderRect);
		}
		private void IntRedrawButton(int buttonIndex)
		{
			// Handles the more-button sentinel separately; any other index must be a valid
			// position in _buttons.
			Graphics g = this.CreateGraphics();

			if (buttonIndex == _moreButtonIndex)
			{
				DrawMoreButton(g);
			}
			else
			{
				if (_buttons[buttonIndex].Visible)
				{
					DrawButton(g, buttonIndex);
				}
			}

			g.Dispose();
		}
		#endregion Change properties through the we "UI" (using child form, mouseclicks etc...)

		#region DRAW methods
		// DrawButton.
		private void DrawButton(Graphics g, int n)
		{
			// A button without room is skipped. A small button gets only a background and a small
			// image.
			bool small = false;
			Rectangle butRect = ButtonRect(n, ref small);

			if (butRect.Width == 0 || butRect.Height == 0)
			{
				return;
			}

			if (_paintingSuspended > 0)
			{
				return;
			}

			Renderer.DrawButtonBackground(this, g, butRect, n, small);

			if (small)
			{
				Renderer.DrawSmallButtonImage(this, g, butRect, n);
				return;
			}

			// The image is centered vertically at ImageIndent from the left, or from the right for
			// right-to-left layout.
			Rectangle imgRect = new Rectangle(butRect.X + Scaler.ImageIndent, butRect.Y + (butRect.Height - Scaler.ImageScalingSize.Height) / 2,
									  Scaler.ImageScalingSize.Width, Scaler.ImageScalingSize.Height);

			if (RightToLeft == RightToLeft.Yes)
				imgRect = new Rectangle(butRect.Right - Scaler.ImageIndent - Scaler.ImageScalingSize.Width, butRect.Y + (butRect.Height - Scaler.ImageScalingSize.Height) / 2,
									  Scaler.ImageScalingSize.Width, Scaler.ImageScalingSize.Height);

			Renderer.DrawButtonImage(this, g, imgRect, n);

			// draw button text
			int relativeTextStart = Scaler.ImageIndent + Scaler.ImageScalingSize.Width + Scaler.TextImageGap;

			Rectangle txtRect = new Rectangle(butRect.X + relativeTextStart, butRect.Y,
									  butRect.Width - relativeTextStart, butRect.Height);

			if (RightToLeft == RightToLeft.Yes)
				txtRect = new Rectangle(butRect.X, butRect.Y, butRect.Width - relativeTextStart, butRect.Height);

			Renderer.DrawButtonText(this, g, txtRect, n);
		}
		// DrawMoreButton.
		private void DrawMoreButton(Graphics g)
		{
			// Skipped when the rectangle is empty, which is the case whenever the menu is hidden.
			Rectangle moreRect = MoreButtonRect;
			if (moreRect.Width == 0 || moreRect.Height == 0)
			{
				return;
			}

			if (_paintingSuspended > 0)
			{
				return;
			}

			Renderer.DrawMoreButtonBackground(this, g, moreRect);
			Renderer.DrawMoreButtonImage(this, g, moreRect);
		}
		private void InvalidateHeader()
		{
			Rectangle r = HeaderRect;
			if (r.Height == 0 || r.Width == 0) return;
			this.Invalidate(r);
		}
		private void DrawHeader(Graphics g)
		{
			Rectangle r = HeaderRect;
			if (r.Height == 0 || r.Width == 0)
			{
				return;
			}

			if (_paintingSuspended > 0)
			{
				return;
			}
			Renderer.DrawHeaderBackground(this, g, r);

			// The text area loses one header-height square for each header button, and the image
			// width plus the indent when an image is shown; text is drawn only when more than 10
			// pixels remain and the bar is not collapsed.
			r.Width -= CloseButton != C1NavBarCloseButtonEnum.None ? r.Height : 0;
			r.Width -= AllowCollapse ? r.Height : 0;

			if (Style.Panel.Header.Image != null && !_collapsed)
			{
				Rectangle hdrImgRect = PanelHeaderImageRect;
				Renderer.DrawPanelHeaderImage(this, g, Style.Panel.Header.Image, hdrImgRect);
				int imgOne = Style.Panel.Header.Image.Width + Scaler.ImageIndent;
				r.Width -= imgOne;
				r.X += imgOne;
			}

			if (r.Width > 10 && !_collapsed)
			{
				Renderer.DrawHeaderText(this, g, r);
			}

			r = CloseRect;

			if (!_collapsed && CloseButton != C1NavBarCloseButtonEnum.None && !r.IsEmpty)
			{
				Renderer.DrawCloseButton(this, g, r);
			}

			r = CollapseRect;
			if (AllowCollapse && !r.IsEmpty)
			{
				Renderer.DrawCollapseButton(this, g, r);
			}
		}
		private void DrawCollapsedHeader(Graphics g)
		{
			Rectangle r = CollapsedHeaderRect;
			if (r.Height == 0 || r.Width == 0)
			{
				return;
			}

			if (_paintingSuspended > 0)
			{
				return;
			}
			Renderer.DrawCollapsedHeader(this, g, r); 
		}
		// Draw dragger.
		private void DrawDragger(Graphics g)
		{
			Rectangle r = DraggerRect;
			if (r.Height == 0 || r.Width == 0)
			{
				return;
			}

			if (_paintingSuspended > 0)
			{
				return;
			}
			Renderer.DrawDraggerBackground(this, g, r);
			Renderer.DrawDraggerImage(this, g, r);
		}
		// Draw strip panel.
		private void DrawStripPanel(Graphics g)
		{
			Rectangle r = StripRect;
			if (r.Height == 0 || r.Width == 0)
			{
				return;
			}

			if (_paintingSuspended > 0)
			{
				return;
			}
			Renderer.DrawStripPanelBackground(this, g, r);
		}
		#endregion DRAW methods

		#region Private properties and methods

		#region Setting StackButtonCount programmaticaly
		// by arguments
		private void AssignStackButtonCount(int newValue)
		{
			// Same design-mode routing as AssignButtonArrangement, but in design mode it writes
			// only when the value differs.
			if (!DesignMode)
			{
				StackButtonCount = newValue;
			}
			else
			{
				if (newValue != _stackButtonCount)
				{
					PropertyDescriptorCollection propcol = TypeDescriptor.GetProperties(this);
					PropertyDescriptor prop = propcol["StackButtonCount"];
					prop.SetValue(this, newValue);
				}
			}
		}
		#endregion Setting StackButtonCount programmaticaly
		#region GetButtonIndex

		/// <summary>
		/// Subtracts the hidden panels before n. For example, visibility [yes, no, yes, yes] and n
		/// = 3 give 2.
		/// </summary>
		internal int GetVisibleButtonIndex(int n)
		{
			int visbutind = n;
			for (int i = 0; i < n; i++)
			{
				if (!_panels[i].PanelVisible)
					visbutind--;
			}
			return visbutind;
		}
		/// <summary>
		/// Clamps n into range, searches backward for a visible panel, then forward; it returns -1
		/// when none is visible.
		/// </summary>
		internal int GetNearButtonIndex(int n)
		{
			if (n >= _panels.Count)
				n = _panels.Count - 1;
			if (n < 0)
				n = 0;
			for(int i = n; i >= 0; i--)
				if (_panels[i].PanelVisible)
					return i;
			for(int i = n; i < _panels.Count; i++)
				if (_panels[i].PanelVisible)
					return i;
			return -1;
		}
		/// <summary>
		/// Reverse of GetVisibleButtonIndex: the nth visible button's collection index, or -1 if
		/// fewer are visible. For example, [yes, no, yes, yes] and n = 2 give 3.
		/// </summary>
		private int GetInternalButtonIndex(int n)
		{
			int realButIndex = -1;
			for (int i = 0; i < _buttons.Count; i++)
				if (_buttons[i].Visible)
				{
					if (n == 0)
					{
						realButIndex = i;
						break;
					}
					n--;
				}
			return realButIndex;
		}

		// hit testing.
		private int HitTestButton(int x, int y)
		{
            bool rtl = RightToLeft == RightToLeft.Yes;
			Rectangle crt = this.ClientRectangle;
			int y2 = crt.Bottom - Scaler.Border;
			int x3 = crt.Right - Scaler.Border;

			if ((x == crt.X || x == x3 || y == y2))
				return -1;
			Rectangle tstRect = CloseRect;
			if (!tstRect.IsEmpty && tstRect.Contains(x, y))
				return -3;
			tstRect = CollapseRect;
			if (!tstRect.IsEmpty && tstRect.Contains(x, y))
				return -4;
			tstRect = PanelHeaderImageRect;
			if (!tstRect.IsEmpty && tstRect.Contains(x, y))
				return -5;
			tstRect = HeaderRect;
			if (!tstRect.IsEmpty && tstRect.Contains(x, y))
				return -6;
			if (_collapsed)
			{
				tstRect = CollapsedHeaderRect;
				if (!tstRect.IsEmpty && tstRect.Contains(x, y))
					return -7;
			}

			int visbut = VisibleButtonCount;
			int cnt = (_stackButtonCount < 0 || _stackButtonCount > visbut) ? visbut : _stackButtonCount;
			if (_maxStackButtons >= 0 && cnt > _maxStackButtons)
				cnt = _maxStackButtons;

			if (!CollapsedHorizontal)
			{
				if (rtl) x3 = crt.Left;
				y2 -= Scaler.StripHeight;
				// In the strip, the more button is checked first; small buttons are counted from
				// the left edge of their run. For example, width 200, more button 20, 5 buttons
				// left and capacity 7: x3 = 179 - 120 = 59, so x = 100 maps to position 3 + 41 /
				// 24 = 4.
				if (y >= y2)
				{
					if (ShowOptionsMenu)
					{
						if (rtl)
						{
							x3 += MoreButtonWidth;
							if (x <= x3)
								return MoreButtonIndex;
						}
						else
						{
							x3 -= MoreButtonWidth;
							if (x >= x3)
								return MoreButtonIndex;
						}
					}

					int cnt2 = Math.Min(visbut - cnt, (crt.Width - MoreButtonWidth - Scaler.DoubleBorder) / Scaler.SmallButtonWidth);
					if (rtl)
					{
						x3 += Scaler.SmallButtonWidth * cnt2;
						if (x > x3) return -1;
					}
					else
					{
						x3 -= Scaler.SmallButtonWidth * cnt2;
						if (x < x3) return -1;
					}
					return GetInternalButtonIndex(cnt + Math.Abs(x - x3) / Scaler.SmallButtonWidth);
				}
				// Above the strip, rows map by (y - top of stack) / row height; the band just
				// above them is the grip.
				y2 -= (Scaler.StyleButtonHeight + Scaler.StyleButtonMargins.Vertical) * cnt;
				if (y >= y2)
				{
					return GetInternalButtonIndex((y - y2) / (Scaler.StyleButtonHeight + Scaler.StyleButtonMargins.Vertical));
				}
				if (y >= y2 - (Scaler.StyleGripHeight + Scaler.StyleGripMargins.Vertical) - Scaler.Border)
				{
					return -2;
				}
			}
			else if (rtl)
			{
				// Right-to-left sideways layout: the more button is at the left, button columns
				// follow, then the grip.
				int x2 = MoreButtonWidth;
				if (ShowOptionsMenu && x <= x2)
					return MoreButtonIndex;
				x2 += Scaler.StyleButtonHeight * cnt;
				if (x <= x2)
				{
					return GetInternalButtonIndex((x2 - x) / (Scaler.StyleButtonHeight + Scaler.StyleButtonMargins.Vertical));
				}
				if (x2 == 0) x2 += MoreButtonWidth;
				if (x <= x2 + (Scaler.StyleGripHeight + Scaler.StyleGripMargins.Vertical) + Scaler.Border && x > MoreButtonWidth)
				{
					return -2;
				}
			}
			else
			{
				// Left-to-right sideways layout: the more button is at the right edge, button
				// columns to its left, then the grip.
				int x2 = x3;
				if (ShowOptionsMenu)
				{
					x2 -= MoreButtonWidth;
					if (x > x2)
					{
						return MoreButtonIndex;
					}
				}
				x2 -= Scaler.StyleButtonHeight * cnt;
				if (x >= x2)
				{
					return GetInternalButtonIndex((x - x2) / (Scaler.StyleButtonHeight + Scaler.StyleButtonMargins.Vertical));
				}
                if (x2 == x3) x2 -= MoreButtonWidth;
                if (x >= x2 - (Scaler.StyleGripHeight + Scaler.StyleGripMargins.Vertical) - Scaler.Border && x < x2)
				{
					return -2;
				}
			}

			return -1;
		}
		#endregion Hit testing
		#region Update Tooltip

		private void UpdateToolTip(bool active)
		{
			// Turning off also removes all tips and clears the visible flag, so the next hover
			// starts from a clean tooltip.
			if (active)
			{
				_toolTip.Active = true;
			}
			else
			{
				_toolTip.Active = false;
				_toolTip.RemoveAll();
				_toolTipVisible = false;
			}
		}
		#endregion Update Tooltip
		#region Visibility

		/// <summary>
		/// Clamps idx into [-1, Count-1]. If that button is hidden, it walks forward to a visible
		/// one and, after the last button, backward from the one before the start. It returns -1
		/// for an idx of -1 or less and when there are no panels. The loop runs at most Count times,
		/// so it ends even when everything is hidden, returning -1.
		/// </summary>
		private int _validatePanelIndex(int idx)
		{
			// Select the appropriate button if none is selected or the selected button is invisible.
			int start = Math.Min(idx, _panels.Count - 1);
			bool back = false;
			// For example, with 4 panels, idx 2 and only panel 0 visible: 2 and 3 are hidden, the
			// walk turns back at start - 1 = 1, which is hidden, and returns 0.
			for (int i = 0; i < _panels.Count; i++)
			{
				if (idx < -1) idx = -1;
				else if (idx >= _panels.Count) idx = _panels.Count - 1;
				if (idx == -1)
					return idx;
				if (_panels[idx].Button.Visible)
					return idx;
				if (!back && idx + 1 < _panels.Count) idx++;
				else if (!back) { back = true; idx = start - 1; }
				else idx--;
			}
			return -1;
		}
		private bool TryToMoveFocus(Control fromPanel)
		{
			// Asks the panel to move focus to the next control within it, wrapping around, with
			// layout suspended during the move.
			SuspendLayout();
			try
			{
				return fromPanel.SelectNextControl(fromPanel, true, false, false, true);
			}
			finally
			{
				ResumeLayout();
			}
		}
		private void _setSelectedIndex(int value, bool force, bool events)
		{
			// A non-forced call for the current index does nothing; a disabled target leaves the
			// selection unchanged without an error.
			if (!force)
			{
				if(value == _selectedButtonIndex)
					return;
			}
			value = _validatePanelIndex(value);
			if (value >= 0 && !_panels[value].Enabled)
				return;

			int oldSelectedButtonIndex = _selectedButtonIndex;
			int oldSelectedPanelID = _selectedPanelID;
			C1NavBarPanel oldpanel = null;
			bool returnValue = false;
			this.SuspendLayout();
			try
			{
				// Check the validity of new value
				bool bValueChanged = (events && (value != _selectedButtonIndex));
				oldpanel = _selectedButtonIndex != -1 ? _panels[_selectedButtonIndex] : null;
				C1NavBarPanel newpanel = value != -1 ? _panels[value] : null;

				if (bValueChanged)
				{
					// Fire events (Call handlers)
					NavBarCancelEventArgs navCancelE =
						new NavBarCancelEventArgs(value, newpanel, false);
					OnSelectedPanelChanging(navCancelE);
					if (navCancelE.Cancel)
						return;
				}
				if (oldpanel != null)
				{
					if (!oldpanel.Validate())
						return;
				}

				// Assign new value
				_selectedButtonIndex = value;
				if (newpanel == null)
					_selectedPanelID = -1;
				else
					_selectedPanelID = newpanel.ID;

				// Change panels so that the new one is visible and the rest are invisible.
				_updatingLayout++;
				// returnValue means a rollback is needed; MakePanelVisible returns false when
				// focus could not leave the old panel.
				returnValue = true;
				returnValue = !MakePanelVisible(newpanel, true);
				_updatingLayout--;

				if (!returnValue)
				{
					// The bounds are updated only on the forced path, and SelectedPanelChanged
					// follows only a successful switch.
					RedrawControl(force);
					if (bValueChanged)
						OnSelectedPanelChanged(EventArgs.Empty);
				}
			}
			finally
			{
				// On failure, the old panel is shown again and the previous index and ID are
				// restored.
				if (returnValue)
				{
					// Return current panel to visible mode and return options back
					MakePanelVisible(oldpanel, false);
					_selectedButtonIndex = oldSelectedButtonIndex;
					_selectedPanelID = oldSelectedPanelID;
				}
				this.ResumeLayout();
			}
		}
		internal bool MakePanelVisible(C1NavBarPanel panel, bool setFocus = true)
		{
			// assign "Visible" property ONLY if panel is really hosted in C1NavBar.
			if (panel != null && !panel.Visible && this.Controls.Contains(panel))
			{
				// Fix index-based z-order
				int oldChildIndex = this.Controls.GetChildIndex(panel);
				// The panel is shown only if it is one of this control's children, and its child
				// index is restored afterward, keeping its z-order.
				panel.Visible = true;
				this.Controls.SetChildIndex(panel, oldChildIndex);
			}
			bool setValueSuccessfull = true;
			// Hides every other visible child. If one holds focus, focus moves to the new panel
			// first; if focus stays, the flag turns false and no later panel is hidden. A null
			// panel hides all panels.
			foreach (C1NavBarPanel p in Controls)
			{
				if (p != panel && p.Visible)
				{
					if (p.ContainsFocus && panel != null)
					{
						panel.Focus();
						setValueSuccessfull = !p.ContainsFocus;
					}
					if (setValueSuccessfull)
						p.Visible = false;
				}
			}
			return setValueSuccessfull;
		}
		private void FireCloseButtonClick()
		{
			// Cancellation by a CloseButtonClick handler stops the close. CloseWholeBar hides the
			// control; the other mode hides the selected button.
			if (CloseButton == C1NavBarCloseButtonEnum.None || DesignMode)
				return;
			if (OnCloseButtonClick(new CancelEventArgs())) return;

			if (CloseButton == C1NavBarCloseButtonEnum.CloseWholeBar)
			{
				this.Visible = false;
			}
			else
			{
				if (SelectedButtonIndex >= 0)
					SelectedButton.Visible = false;
			}
		}

		private void CollapseExpand(bool fireEvent)
		{
			// The flag is toggled before the event, so handlers already see the new Collapsed
			// value; cancelling restores it and the arrow.
			if (!AllowCollapse ||
				this.DesignMode)
				return;
			bool b = _collapsed;
			_collapsed = !_collapsed;
			if (fireEvent && OnCollapseButtonClick(new CancelEventArgs()))
			{
				_collapsed = b;
				DefineCollapseButtonState();
				return;
			}

			DefineCollapseButtonState();
			// Collapsing records the current bounds, then shrinks to GetCollapsedBounds.
			if (_collapsed)
			{
				_beforeCollapse = this.Bounds;
				this.Bounds = GetCollapsedBounds();
			}
			else
			{
				if (!_beforeCollapse.IsEmpty &&
					_beforeCollapse != GetCollapsedBounds())
					this.Bounds = _beforeCollapse;
				else
					this.Bounds = GetExpandedBounds();
			}
		}
		private void FireCollapseButtonClick()
		{
			CollapseExpand(true);
		}
		private void FirePanelHeaderClick()
		{
			OnPanelHeaderClick(new EventArgs());
		}
		private Rectangle GetCollapsedBounds()
		{
			// Shrinks along the effective direction to DefaultCollapsedWidth, keeping the far edge
			// for ToRight and ToBottom. For example, (0, 0, 200, 300) ToRight with width 32 gives
			// X = 168, W = 32.
			CollapseDirectionEnum cd = GetCollapseDirection();
			Rectangle r = this.Bounds;
			switch (cd)
			{
				case CollapseDirectionEnum.ToLeft:
					r.Width = DefaultCollapsedWidth;
					break;
				case CollapseDirectionEnum.ToRight:
					r.X = r.Right - DefaultCollapsedWidth;
					r.Width = DefaultCollapsedWidth;
					break;
				case CollapseDirectionEnum.ToTop:
					r.Height = DefaultCollapsedWidth;
					break;
				case CollapseDirectionEnum.ToBottom:
					r.Y = r.Bottom - DefaultCollapsedWidth;
					r.Height = DefaultCollapsedWidth;
					break;
			}
			return r;
		}

		public Size GetCollapsedSize()
		{
			// Returns only the size the bar would have when collapsed, whatever its current state.
			CollapseDirectionEnum cd = GetCollapseDirection();
			Size s = this.Size;
			switch(cd)
			{
				case CollapseDirectionEnum.ToLeft:
				case CollapseDirectionEnum.ToRight:
					s.Width = DefaultCollapsedWidth;
					break;
				case CollapseDirectionEnum.ToTop:
				case CollapseDirectionEnum.ToBottom:
					s.Height = DefaultCollapsedWidth;
					break;
			}
			return s;
		}

		private Rectangle GetExpandedBounds()
		{
			// Fallback size when no earlier bounds are usable: 6 or 10 times the collapsed width,
			// for example 192 wide or 320 tall for 32, keeping the right or bottom edge when
			// collapsing toward it.
			CollapseDirectionEnum cd = GetCollapseDirection();
			Rectangle r = this.Bounds;
			switch (cd)
			{
				case CollapseDirectionEnum.ToLeft:
					r.Width = DefaultCollapsedWidth * 6;
					break;
				case CollapseDirectionEnum.ToRight:
					r.Width = DefaultCollapsedWidth * 6;
					r.X = r.Right - r.Width;
					break;
				case CollapseDirectionEnum.ToTop:
					r.Height = DefaultCollapsedWidth * 10;
					break;
				case CollapseDirectionEnum.ToBottom:
					r.Height = DefaultCollapsedWidth * 10;
					r.Y = r.Bottom - r.Height;
					break;
			}
			return r;
		}
		private CollapseDirectionEnum GetCollapseDirection()
		{
			// Auto follows Dock; an undocked or fill-docked bar collapses to the left.
			if (CollapseDirection == CollapseDirectionEnum.Auto)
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
			return CollapseDirection;
		}
		private void DefineCollapseButtonState()
		{
			// The arrow points the way the next click will move the edge: toward the collapse side
			// while expanded, away from it while collapsed.
			_collapseButtonState = CollapseButtonState.None;
			if (!AllowCollapse) 
				return;
			CollapseDirectionEnum cd = GetCollapseDirection();
			switch (cd)
			{
				case CollapseDirectionEnum.ToLeft:
					_collapseButtonState = 
						_collapsed ? CollapseButtonState.ArrowToRight : 
									 CollapseButtonState.ArrowToLeft;
					break;
				case CollapseDirectionEnum.ToRight:
					_collapseButtonState = 
						_collapsed ? CollapseButtonState.ArrowToLeft : 
									 CollapseButtonState.ArrowToRight;
					break;
				case CollapseDirectionEnum.ToTop:
					_collapseButtonState = 
						_collapsed ? CollapseButtonState.ArrowToBottom : 
									 CollapseButtonState.ArrowToTop;
					break;
				case CollapseDirectionEnum.ToBottom:
					_collapseButtonState = 
						_collapsed ? CollapseButtonState.ArrowToTop : 
									 CollapseButtonState.ArrowToBottom;
					break;
			}
		}
		private void FireMoreButtonClick()
		{
			if (DesignMode || !ShowOptionsMenu)
				return;

			// The show item is enabled only for an explicit count below both the visible count and
			// the maximum; the hide item is enabled when buttons are visible and the stack is not
			// already empty.
			int visbut = VisibleButtonCount;
			int cnt = _stackButtonCount;
			int cnt2 = (cnt < 0 || cnt > visbut) ? visbut : cnt;
			if (_maxStackButtons >= 0)
			{
				if (cnt < 0 || cnt > _maxStackButtons)
					cnt = _maxStackButtons;
				if (cnt2 > _maxStackButtons)
					cnt2 = _maxStackButtons;
			}
			_showButtonsMenuItem.Enabled = (cnt >= 0) && cnt < visbut && (_maxStackButtons < 0 || cnt < _maxStackButtons);
            _hideButtonsMenuItem.Enabled = (visbut > 0) && (cnt != 0);

			Rectangle r = this.ClientRectangle;

			// Adds the strip capacity to the stack count. Visible buttons beyond both get menu
			// items after the separator, each carrying its index in UserData. For example, 12
			// visible and 3 + 7 slots give items for positions 10 and 11.
			cnt2 += (r.Width - MoreButtonWidth - Scaler.DoubleBorder) / Scaler.SmallButtonWidth;

			if (visbut > cnt2)
			{
				_contextMenu.CommandLinks.Add(_separatorLink);

				// create + Adding menuitems for "More" button.

				cnt = GetInternalButtonIndex(cnt2);
				for (; cnt < _buttons.Count; cnt++)
				{
					C1NavBarButton btn = _buttons[cnt];
					if (btn.Visible)
					{
						CalviNix itm = _holder.CreateCommand();
						itm.Text = btn.Text;
						itm.Image = btn.SmallImage;
						if (_selectedButtonIndex == cnt)
							itm.Checked = true;
						itm.UserData = cnt;
						itm.Click += new ClickEventHandler(mainMenuItem_Click);
						_contextMenu.CommandLinks.Add(new CalviNixLink(itm));
					}
				}
			}

			// Each button gets an Add/Remove entry, checked when the button is visible, so hidden
			// buttons can be shown again.
			for (int i = 0; i < _buttons.Count; i++)
			{
				C1NavBarButton btn = _buttons[i];
				CalviNix itm = _holder.CreateCommand();
				itm.Text = btn.Text;
				itm.Image = btn.SmallImage;
				if (btn.Visible)
					itm.Checked = true;
				itm.UserData = i;
				itm.Click += new ClickEventHandler(addRemoveItem_Click);
				_addRemoveMenuItem.CommandLinks.Add(new CalviNixLink(itm));
			}

			_showButtonsMenuItem.Text = GetUIString(UIStringsEnum.NavBarShowButtonsMenuText);
			_hideButtonsMenuItem.Text = GetUIString(UIStringsEnum.NavBarHideButtonsMenuText);
			_optionsMenuItem.Text = GetUIString(UIStringsEnum.NavBarOptionsMenuText);
			_addRemoveMenuItem.Text = GetUIString(UIStringsEnum.NavBarAddRemoveMenuText);


			// The menu opens at the middle of the strip's height, at its right end, or at its left
			// end for right-to-left.
			if (RightToLeft == RightToLeft.Yes)
				_contextMenu.ShowContextMenu(this, new Point(r.Left, r.Bottom - Scaler.Border - Scaler.StripHeight / 2));
			else
				_contextMenu.ShowContextMenu(this, new Point(r.Right - Scaler.Border, r.Bottom - Scaler.Border - Scaler.StripHeight / 2));
		}
		private void mainMenuItem_Click(object sender, ClickEventArgs e)
		{
			// UserData holds the collection index stored when the menu was built.
			SelectedButtonIndex = (int)e.CallerLink.Command.UserData;
		}
		private void addRemoveItem_Click(object sender, ClickEventArgs e)
		{
			// In design mode, the visibility toggle is wrapped in component change notifications
			// for Buttons, so the designer records it.
			IComponentChangeService ch = null;
			PropertyDescriptor pr = null;
			if (!_initializing && DesignMode)
			{
				pr = TypeDescriptor.GetProperties(this)["Buttons"];
				if (Site != null)
				{
					ch = (IComponentChangeService)Site.GetService(typeof(IComponentChangeService));
				}
			}
			if(sender is CalviNix)
			{
				if (ch != null)
					ch.OnComponentChanging(this, pr);
				C1NavBarButton btn = _buttons[ (int)((CalviNix)sender).UserData ];
				btn.Visible = !btn.Visible;
				if (ch != null)
					ch.OnComponentChanged(this, pr, null, null);
			}
		}
		private void toolTip_Popup(object sender, PopupEventArgs e)
		{
			_toolTipVisible = true;
		}
		private void showButtonsMenuItem_Click(object sender, ClickEventArgs e)
		{
			// Only an explicit count below the maximum and the visible count grows by one; -1
			// already shows every button.
			int cnt = _stackButtonCount;
			if (cnt >= 0)
			{
				if (_maxStackButtons < 0 || cnt < _maxStackButtons)
				{
					if (cnt < VisibleButtonCount)
					{
						AssignStackButtonCount(cnt + 1);
					}
				}
			}
		}
		private void hideButtonsMenuItem_Click(object sender, ClickEventArgs e)
		{
			// Both counts are capped by the maximum; an unset count becomes visible - 1, so 5
			// visible buttons shrink to 4, and an explicit count drops by one but never below
			// zero.
			int visbut = VisibleButtonCount;
			int cnt = _stackButtonCount;
			if (_maxStackButtons >= 0)
			{
				if (visbut > _maxStackButtons)
					visbut = _maxStackButtons;
				if (cnt > _maxStackButtons)
					cnt = _maxStackButtons;
			}
			if (visbut > 0)
			{
				// Not visible count
				if (cnt < 0)
				{
					AssignStackButtonCount(visbut - 1);
				}
				else if (cnt > 0)
				{
					AssignStackButtonCount(cnt - 1);
				}
			}
		}
		private void optionsMenuItem_Click(object sender, ClickEventArgs e)
		{
			// The new arrangement is applied only on OK and only if it differs; the dialog is
			// disposed on either result.
			C1NavBarOptionsForm dlg = new C1NavBarOptionsForm(this);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				string oldArrangement = ButtonArrangement;
				string newArrangement = dlg.CurrentArrangement;

				if (oldArrangement != newArrangement)
				{
					AssignButtonArrangement(newArrangement);
				}
			}

			dlg.Dispose();
		}
		private void _contextMenu_Closed(object sender, EventArgs e)
		{
			// Removes every link after the four permanent ones, empties the submenu and repaints
			// the more button without its pressed look.
			_contextOpened = false;
			int i = _contextMenu.CommandLinks.Count;
			while (i > 4)	// keeps the four static items of the pop-up menu
				_contextMenu.CommandLinks.RemoveAt(--i);
			_addRemoveMenuItem.CommandLinks.Clear();
			HighlightedButtonIndex = -1;
			IntRedrawButton(_moreButtonIndex);
		}
		#endregion Visibility
		#endregion Private properties and methods
		#endregion Private methods

		#region UI Properties management
		#region NavBarStyle-related properties
		/// <summary>
		/// Colors derived from the visual style; VisualStyle, VisualStyleBase and the theme-change
		/// messages rebuild it.
		/// </summary>
		private VisualStyleDescriptor _styleDescriptor;

		#region Member variables
		/// <summary>
		/// Raised during initialization and around the panel swap in _setSelectedIndex.
		/// </summary>
		private int _updatingLayout;
		private AmbientPropertyMonitor _ambientVisualStyleMonitor;
		private NavBarStyle _style;
		#endregion Member variables

		void IC1StyledControl.RecreateStyleDescriptor()
		{
			// The old descriptor is disposed before a new one is built; when the style is not
			// Custom, Style is reset so it follows the new colors.
			if (_styleDescriptor != null)
				_styleDescriptor.Dispose();

			_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			_styleDescriptor.Reset();

			if (VisualStyle != VisualStyle.Custom)
				Style.ResetStyle();
		}

		private C1NavBarTheme _theme = new C1NavBarTheme();

		/// <summary>
		/// Gets or sets a visual style of the control. Serves for the backward compatibility.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public VisualStyle VisualStyleBase
		{
			// The descriptor is rebuilt only on a real change, but the theme colors are reset on
			// every assignment.
			get {return _visualStyleBase;}
			set
			{
				if (_visualStyleBase != value)
				{
					_visualStyleBase = value;

					((IC1StyledControl)this).RecreateStyleDescriptor();
				}
				_theme.SetVisualStyle(value);
			}
		}
		#endregion NavBarStyle-related properties

		#region IC1StyledControl members
		// Font
		Font IC1StyledControl.Font
		{
			get
			{
				return Font;
			}
		}
		// ForeColor
		Color IC1StyledControl.ForeColor
		{
			get
			{
				return ForeColor;
			}
		}
		// BackColor
		Color IC1StyledControl.BackColor
		{
			get
			{
				return this.BackColor;
			}
		}
		// ForeHiColor
		Color IC1StyledControl.ForeHiColor
		{
			// The highlight colors report the same values as the normal foreground and background
			// colors.
			get
			{
				return this.ForeColor;
			}
		}
		// BackHiColor
		Color IC1StyledControl.BackHiColor
		{
			get
			{
				return this.BackColor;
			}
		}
		// StyleDescriptor
		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get { return _styleDescriptor; }
		}

		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			_ambientVisualStyleMonitor.UpdateRootSource();
		}

		void IC1StyledControl.StyleDescriptorChanged()
		{
			Invalidate();
		}

		bool IC1StyledControl.VisualStyleOwn
		{
			// The control counts as owning its style exactly when VisualStyle would be serialized.
			get { return ShouldSerializeVisualStyle(); }
		}

		Control IC1StyledControl.Control
		{
			get { return this; }
		}

		#endregion IC1StyledControl members

		#region IScalableControl members

		/// <summary>
		/// Supplies the DPI-scaled sizes read by layout, hit testing and drawing.
		/// </summary>
		internal NavBarScaleHelper Scaler { get; private set; }

		float IScalableControl.ScaleFactor { get; set; }

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// The factor is recorded, and constants, properties and style values are rescaled
			// before the base scales bounds and children.
			DpiService.SetScaleFactor(this, factor);
			Scaler.ScaleConstants();
			Scaler.ScaleProperties();
			Scaler.ScaleStyleProperties();

			base.ScaleControl(factor, specified);
		}

		#endregion IScalableControl members

		#endregion UI Properties Management Overrides

		#region C1Themes
		/// <summary>
		/// When true, VisualStyle reports Custom, Renderer uses the themed renderer and VisualStyle
		/// is not serialized.
		/// </summary>
		private bool _useThemes;
		private CalviNixThemeProxy _themeProxy;

		bool C1.Win.C1Themes.Shared.IC1ThemeControlEx.UseTheme
		{
			get
			{
				return _useThemes;
			}
		}

		CalviNixThemeProxy C1.Win.C1Themes.Shared.IC1ThemeControlEx.ThemeProxy
		{
			get
			{
				return _themeProxy;
			}
		}

		private void ApplyTheme(CalviNixThemeProxy themeProxy, C1NavBarTheme navTheme)
		{
			// C1NavBarTheme
			navTheme.BorderColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\BorderColor",
					navTheme.BorderColor);
			navTheme.ButtonNormalForeColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Default\\ForeColor",
					navTheme.ButtonNormalForeColor);
			navTheme.ButtonNormalBackground = new C1.Win.C1Themes.Shared.ThemeBrushHelper();
			navTheme.ButtonNormalBackground.ThemeBrush =
				themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\Button\\Default\\Background");
			navTheme.ButtonHighlightedForeColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\ForeColor",
					navTheme.ButtonHighlightedForeColor);
			navTheme.ButtonHighlightedBackground =new C1.Win.C1Themes.Shared.ThemeBrushHelper();
			navTheme.ButtonHighlightedBackground.ThemeBrush =
				themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\Button\\Hot\\Background");
			navTheme.ButtonPressedForeColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\ForeColor",
					navTheme.ButtonPressedForeColor);
			navTheme.ButtonPressedBackground =new C1.Win.C1Themes.Shared.ThemeBrushHelper();
			navTheme.ButtonPressedBackground.ThemeBrush =
				themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\Button\\Pressed\\Background");
			navTheme.ButtonCheckedForeColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Active\\ForeColor",
					navTheme.ButtonCheckedForeColor);
			navTheme.ButtonCheckedBackground = new C1.Win.C1Themes.Shared.ThemeBrushHelper();
			navTheme.ButtonCheckedBackground.ThemeBrush =
				themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\Button\\Active\\Background");
			navTheme.GripGradientBegin =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Grip\\BackColor",
					navTheme.GripGradientBegin);
			navTheme.GripBorderColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Grip\\BorderColor",
					navTheme.GripBorderColor);
			navTheme.GripBackground = new C1.Win.C1Themes.Shared.ThemeBrushHelper();
			navTheme.GripBackground.ThemeBrush =
				themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\Grip\\Background");
			navTheme.PanelHeaderForeColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\PanelHeader\\ForeColor",
					navTheme.PanelHeaderForeColor);
			navTheme.PanelHeaderBackground = new C1.Win.C1Themes.Shared.ThemeBrushHelper();
			navTheme.PanelHeaderBackground.ThemeBrush =
				themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\PanelHeader\\Background");
			navTheme.SectionHeaderForeColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\SectionHeader\\ForeColor",
					navTheme.SectionHeaderForeColor);
			navTheme.SectionHeaderBackground =new C1.Win.C1Themes.Shared.ThemeBrushHelper();
			navTheme.SectionHeaderBackground.ThemeBrush =
				themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\SectionHeader\\Background");
			navTheme.SeparatorNormalColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Separator\\Color",
					navTheme.SeparatorNormalColor);
			navTheme.SeparatorLightColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Separator\\Color",
					navTheme.SeparatorLightColor);
			navTheme.ButtonNormalBorderColor = 
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Default\\BorderColor",
				navTheme.ButtonNormalBorderColor);
			navTheme.ButtonHighlightedBorderColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\BorderColor",
				navTheme.ButtonHighlightedBorderColor);
			navTheme.ButtonPressedBorderColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\BorderColor",
				navTheme.ButtonPressedBorderColor);
			navTheme.ButtonCheckedBorderColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Active\\BorderColor",
				navTheme.ButtonCheckedBorderColor);
			navTheme.MoreIconDefaultColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Default\\MoreArrowColor",
				navTheme.MoreIconDefaultColor);
			navTheme.CollapseIconDefaultColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Default\\CollapseArrowColor",
				navTheme.CollapseIconDefaultColor);
			navTheme.MoreIconHotColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\MoreArrowColor",
				navTheme.MoreIconHotColor);
			navTheme.CollapseIconHotColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\CollapseArrowColor",
				navTheme.CollapseIconHotColor);
			navTheme.MoreIconPressedColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\MoreArrowColor",
				navTheme.MoreIconPressedColor);
			navTheme.CollapseIconPressedColor =
				themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\CollapseArrowColor",
				navTheme.CollapseIconPressedColor);
		}

		/// <summary>
		/// Notifies about changing theme.
		/// </summary>
		/// <param name="theme">C1 Theme (can be null).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// The menus are updated first. A null theme clears the theme, the more-button image
			// and all style properties, then uses Office2010Blue.
			_contextMenu.ThemeChanged(theme);
			_addRemoveMenuItem.ThemeChanged(theme);
			if (theme == null)
			{
				ResetTheme();
				Style.Button.ResetMoreButtonImage();
				ResetBackColor();
				ResetStyleProperties();
				this.VisualStyle = VisualStyle.Office2010Blue;
			}
			else
			{
				// The style must be set before the proxy is created, because the VisualStyle
				// setter calls ResetTheme, which would clear the proxy.
				this.VisualStyle = VisualStyle.Office2010Blue;
				_themeProxy = new CalviNixThemeProxy(theme);
				VisualStyle vs = _themeProxy.GetEnum("CalviNix\\C1NavBar\\VisualStyle",
					VisualStyle.Custom);
				if (vs == VisualStyle.Custom)
				{
					// With a Custom theme style, flags and colors are applied first. The back
					// color is used only if it is neither empty nor transparent, and StripHeight
					// keeps its range check, so an oversized theme value is ignored.
					_useThemes = true;
					this.VisualStyle = VisualStyle.Custom;
					// C1NavBar
					ApplyTheme(_themeProxy, Theme);
					Color backColor = _themeProxy.GetColor("CalviNix\\C1NavBar\\BackColor",
						BackColor);
					if (backColor != Color.Empty && backColor != Color.Transparent)
						BackColor = backColor;
					Style.Button.Font = _themeProxy.GetMergedFont("CalviNix\\C1NavBar\\Button\\Font",
						Font);
					Style.Button.Height = _themeProxy.GetInt("CalviNix\\C1NavBar\\Button\\Height",
						Style.Button.Height);
					Style.Panel.Header.Font = _themeProxy.GetMergedFont("CalviNix\\C1NavBar\\PanelHeader\\Font",
						Font);
					Style.Panel.Header.Height = _themeProxy.GetInt("CalviNix\\C1NavBar\\PanelHeader\\Height",
						Style.Panel.Header.Height);
					Style.Section.Header.Font = _themeProxy.GetMergedFont("CalviNix\\C1NavBar\\SectionHeader\\Font",
						Font);
					Style.Section.Header.Height = _themeProxy.GetInt("CalviNix\\C1NavBar\\SectionHeader\\Height",
						Style.Section.Header.Height);
					Style.Section.Header.Indent = _themeProxy.GetInt("CalviNix\\C1NavBar\\SectionHeader\\Indent",
						Style.Section.Header.Indent);
					StripHeight = _themeProxy.GetInt("CalviNix\\C1NavBar\\StripHeight",
						StripHeight);
					// Margins are applied only when present, as the same value on all four sides;
					// the more-button image is cleared when the theme has none.
					if (_themeProxy.HasValue("CalviNix\\C1NavBar\\Button\\Margins"))
						Style.Button.Margins = new Padding(_themeProxy.GetInt("CalviNix\\C1NavBar\\Button\\Margins",
							0));
					if (_themeProxy.HasValue("CalviNix\\C1NavBar\\Grip\\Margins"))
						Style.Grip.Margins = new Padding(_themeProxy.GetInt("CalviNix\\C1NavBar\\Grip\\Margins",
							0));
					if (_themeProxy.HasValue("CalviNix\\C1NavBar\\Grip\\Height"))
						Style.Grip.Height = _themeProxy.GetInt("CalviNix\\C1NavBar\\Grip\\Height", Style.Grip.Height);
					var moreButtonImagePropertyKey = "CalviNix\\C1NavBar\\Button\\MoreButtonImage";
					if (_themeProxy.HasValue(moreButtonImagePropertyKey))
						Style.Button.MoreButtonImage = (Image)_themeProxy.GetImage(moreButtonImagePropertyKey);
					else
						Style.Button.MoreButtonImage = null;
				}
				else
				{
					// A named theme style just selects that style and clears the theme, back color
					// and colors.
					ResetTheme();
					this.VisualStyle = vs;
					ResetBackColor();
					Theme.Reset();
				}
			}
			this.Invalidate();
		}

		private void ResetTheme()
		{
			_themeProxy = null;
			_useThemes = false;
		}
		#endregion C1Themes
		#endregion Private section

		#region Inner Classes
		#region C1NavBarControlCollection class
		/// <summary>
		/// Routes child changes through the Panels hooks around the base operation; in design mode,
		/// any failure while adding shows a message and is swallowed, and at run time it is
		/// rethrown.
		/// </summary>
		private class C1NavBarControlCollection : ControlCollection
		{
			private C1NavBar _owner;
			public C1NavBarControlCollection(C1NavBar owner) : base(owner)
			{
				_owner = owner;
			}
			public override void Add(Control value)
			{
				// Check type.
				try
				{
					_owner.Panels.ControlsPageAdding(value, false);
					base.Add(value);
					_owner.Panels.ControlsPageAdded(value, false);
				}
				catch
				{
					if(_owner.IsDesignMode)
						MessageBox.Show(Strings.OnlyPanelsAllowedMessage);
					else
						throw;
				}
			}
			public override void Remove(Control value)
			{
				// The index is taken before removal, because the base Remove shifts later indices.
				int panelIndex = IndexOf(value);
				_owner.Panels.ControlsPageRemoving(value, panelIndex, false);
				base.Remove(value);
				_owner.Panels.ControlsPageRemoved(value, panelIndex, false);
			}
		}
		#endregion C1NavBarControlCollection class
		#region VisualStyleConverter class
		private class VisualStyleConverter : EnumConverter
		{
			public VisualStyleConverter(Type type) : base(type)
			{
			}

			/// <summary>
			/// Shows Custom as "Custom (X)", where X is the base style or the theme-applied text,
			/// for example "Custom (Office2010Blue)"; ConvertFrom maps any string starting with
			/// "Custom (" back to Custom.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context,
												CultureInfo culture,
												object value,
												Type destinationType)
			{
				if (context != null)
				{
					C1NavBar bar = context.Instance as C1NavBar;
					if (destinationType == typeof(string))
					{
						if ((VisualStyle)value == VisualStyle.Custom)
						{
							return string.Format("{0} ({1})",
								VisualStyle.Custom,
								(bar as C1.Win.C1Themes.Shared.IC1ThemeControlEx).UseTheme ?
									Strings.ThemeApplied :
									bar.VisualStyleBase.ToString());
						}
					}
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context,
												CultureInfo culture,
												object value)
			{
				if (value is string &&
					((string)value).StartsWith(string.Format("{0} (", VisualStyle.Custom)))
				{
					return VisualStyle.Custom;
				}
				return base.ConvertFrom(context, culture, value);
			}
		}
		#endregion VisualStyleConverter class
		#endregion Inner Classes
	}
}
