using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.Command.Localization;
using C1.Util.Win;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using C1.Win.Design;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace C1.Win.Command {
	[ToolboxItem(false)]
	[DefaultProperty("Buttons")]
	[DefaultEvent("ButtonClick")]
	[C1Description("C1NavBar", "Outlook-style navigation bar control.")]
	public class C1NavBar : ContainerControl, ISupportInitialize, IC1StyledControl, C1.Win.Themes.Shared.IC1ThemeControl, C1.Win.Themes.Shared.IC1ThemeControlEx
	{
		// --------------------------------------
		#region ** Constructor and initialization

		#region ** Static constructor
		static StringFormat s_defaultStringFormat;
		static StringFormat s_defaultStringFormatR;

		/// <summary>
		/// Builds the two shared string formats once for the type. Both draw single-line,
		/// vertically centered text trimmed with an ellipsis, and DefaultStringFormat hands out the
		/// right-aligned one when RightToLeft is Yes.
		/// </summary>
		static
		C1NavBar()
		{
			s_defaultStringFormat = new StringFormat();
			s_defaultStringFormat.Alignment = StringAlignment.Near;
			s_defaultStringFormat.Trimming = StringTrimming.EllipsisCharacter;
			s_defaultStringFormat.LineAlignment = StringAlignment.Center;
			s_defaultStringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			// The copy is cloned after the first format is fully set up, so it carries over
			// trimming, line alignment and NoWrap, and only its horizontal alignment needs to
			// change.
			s_defaultStringFormatR = (StringFormat)s_defaultStringFormat.Clone();
			s_defaultStringFormatR.Alignment = StringAlignment.Far;
		}
		#endregion

		// image size
		const int _smallImageWidth = 16;
		const int _smallImageHeight = 16;
		/// <summary>
		/// Width of each small button slot in the bottom strip. ButtonRect, HitTestButton and
		/// FireMoreButtonClick divide the space left of the more button by this to find how many
		/// small buttons fit.
		/// </summary>
		const int _smallButtonWidth = 22;
		/// <summary>
		/// Width of the more button when Style.Button.MoreButtonImage is null; see MoreButtonWidth
		/// for the other cases.
		/// </summary>
		const int _moreButtonWidth = 18;
		const int _moreImageWidth = 12;
		/// <summary>
		/// Sentinel that stands for the more button in the pressed and highlighted index fields and
		/// in HitTestButton results. Its large value keeps it apart from any real button index, and
		/// WorkingArea also uses it as an effectively unlimited stack count when StackButtonCount
		/// is -1.
		/// </summary>
		const int _moreButtonIndex = 1000000;
		// default sizes
		internal const int DefaultSectionHeaderHeight = 17;
		internal const int DefaultHorizontalRuleHeight = 2;
		// window messages
		const int WM_THEMECHANGED = 0x031A;
		/// <summary>
		/// On either of these two messages, WndProc drops the cached renderers and rebuilds the
		/// style descriptor before passing the message on.
		/// </summary>
		const int WM_DWMCOMPOSITIONCHANGED = 0x031B;
		// private: system
		int _updatingLayout;
		LookAndFeelEnum _lookAndFeel;
		AmbientPropertyMonitor _ambientVisualStyleMonitor;
		VisualStyleDescriptor _styleDescriptor;
		C1NavBarButton.ButtonCollection _buttons;
		C1NavBarPanel.PanelCollection _panels;
		/// <summary>
		/// Index that EndInit selects if it lies within Buttons; otherwise EndInit selects index 0.
		/// </summary>
		int _defaultButtonIndex;
		/// <summary>
		/// Set by the tooltip's Popup handler and cleared by UpdateToolTip(false). While it is set,
		/// OnMouseMove skips RemoveAll, so a tip already on screen gets its new text in place
		/// instead of being hidden first.
		/// </summary>
		bool _toolTipVisible;
		/// <summary>
		/// True from a left mouse-down on the grip until the next left mouse-up. While it is set,
		/// mouse moves resize the stack instead of tracking buttons, and OnMouseClick ignores the
		/// click.
		/// </summary>
		bool _gripCapture;
		/// <summary>
		/// While above zero, OnPaint and every Draw helper return without drawing, and
		/// RedrawControl and RedrawButton do nothing. Setting PaintingSuspended back to 0
		/// recomputes panel bounds and invalidates.
		/// </summary>
		int _paintingSuspended = 0;
		/// <summary>
		/// Set between ISupportInitialize.BeginInit and EndInit. RedrawControl and RedrawButton
		/// skip their work while it is set, and the VisualStyle setter does not reset theme and
		/// style properties.
		/// </summary>
		bool _initializing;
		bool _disposing;
		bool _disposed;

		#region ** Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.Command.C1NavBar"/> class.
		/// </summary>
		public C1NavBar()
		{
			ProviderInfo.Validate(typeof(C1NavBar), this);

			// for faster painting
			SetStyle(ControlStyles.ContainerControl, true);
			// The bar paints everything itself in OnPaint, double-buffered and only during
			// WM_PAINT. Selectable false and TabStop false keep the bar out of keyboard focus
			// while its child panels can still take focus.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			TabStop = false;
			
			// Owns the tooltip, so disposing _components in Dispose also releases the tooltip.
			_components = new System.ComponentModel.Container();

			// UI strings
			_initUIStrings();

			// on-demand panel
			_holder = new CalviNixHolder(true);
			// The holder creates every command in the context menu. The menu gets exactly four
			// fixed links here (show, hide, options, add/remove), and _contextMenu_Closed relies
			// on that count of four when it strips the links added for each popup.
			_holder.Owner = this;
			_contextMenu = _holder.CreateCommand(typeof(C1ContextMenu)) as C1ContextMenu;
			_showButtonsMenuItem = _holder.CreateCommand();
			_hideButtonsMenuItem = _holder.CreateCommand();
			_optionsMenuItem = _holder.CreateCommand();
			_addRemoveMenuItem = _holder.CreateCommand(typeof(CalviNixMenu)) as CalviNixMenu;
			_addRemoveMenuItem.SeparateCheckBar = true;
			// Kept as a field so FireMoreButtonClick can add the same separator instance in front
			// of the hidden-button items each time the menu opens.
			_separatorLink = new CalviNixLink();
			_separatorLink.Text = "-";
			// add more button as a link in the command holder
			_contextMenu.CommandLinks.BeginUpdate();
			_contextMenu.CommandLinks.Add(new CalviNixLink(_showButtonsMenuItem));
			_contextMenu.CommandLinks.Add(new CalviNixLink(_hideButtonsMenuItem));
			_contextMenu.CommandLinks.Add(new CalviNixLink(_optionsMenuItem));
			_contextMenu.CommandLinks.Add(new CalviNixLink(_addRemoveMenuItem));
			_contextMenu.Popup += new EventHandler(_contextMenu_Popup);
			_contextMenu.Closed += new EventHandler(_contextMenu_Closed);

			_showButtonsMenuItem.Image = ImageStore.ArrowUp;
			_showButtonsMenuItem.Text = GetUIString(UIStringsEnum.NavBarShowButtonsMenuText);
			_showButtonsMenuItem.Click += new ClickEventHandler(showButtonsMenuItem_Click);

			_hideButtonsMenuItem.Image = ImageStore.ArrowDown;
			_hideButtonsMenuItem.Text = GetUIString(UIStringsEnum.NavBarHideButtonsMenuText);
			_hideButtonsMenuItem.Click += new ClickEventHandler(hideButtonsMenuItem_Click);

			_optionsMenuItem.Text = GetUIString(UIStringsEnum.NavBarOptionsMenuText);
			_optionsMenuItem.Click += new ClickEventHandler(optionsMenuItem_Click);
			
			_addRemoveMenuItem.Text = GetUIString(UIStringsEnum.NavBarAddRemoveMenuText);
			_contextMenu.CommandLinks.EndUpdate();

			// default tooltip
			_toolTip = new ToolTip(_components);
			// The tooltip starts inactive. UpdateToolTip turns it on only when the pointer rests
			// on the more button or on a button whose text is not shown in the stack.
			_toolTip.InitialDelay = 700;
			_toolTip.Active = false;
			_toolTip.Popup += new PopupEventHandler(toolTip_Popup);

			// controls and buttons
			_panels = new C1NavBarPanel.PanelCollection(this);
			_buttons = new C1NavBarButton.ButtonCollection(this);

			// Tracks whether VisualStyle comes from an ambient source. ShouldSerializeVisualStyle
			// and ResetVisualStyle check it, so an inherited style is neither serialized nor reset
			// here.
			_ambientVisualStyleMonitor = new AmbientPropertyMonitor(this, "VisualStyle");

			((IC1StyledControl)this).RecreateStyleDescriptor();

			// default theme instance
			_theme = new C1NavBarTheme(this);
		}
		#endregion

		#region ** Button components
		private CalviNixHolder _holder;
		private C1ContextMenu _contextMenu;
		private CalviNix _showButtonsMenuItem;
		private CalviNix _hideButtonsMenuItem;
		private CalviNix _optionsMenuItem;
		private CalviNixMenu _addRemoveMenuItem;
		private CalviNixLink _separatorLink;
		private System.ComponentModel.IContainer _components;
		private ToolTip _toolTip;
		/// <summary>
		/// Parent whose Resize event is hooked. It is kept so the handler can be removed from the
		/// right object when the parent changes or the control is disposed.
		/// </summary>
		private Control _parent;

		/// <summary>
		/// Makes MoreButtonPressed report true, so the more button stays drawn pressed while its
		/// menu is open. _contextMenu_Closed clears the flag.
		/// </summary>
		private void _contextMenu_Popup(object sender, EventArgs e)
		{
			_contextOpened = true;
		}
		#endregion

		private UIStrings _uistrings = new UIStrings();
		/// <summary>
		/// Registers each customizable UI string with its built-in text. GetUIString later compares
		/// stored values with these same defaults to tell whether a string was customized.
		/// </summary>
		private void _initUIStrings()
		{
			_uistrings.AddInOrder(UIStringsEnum.NavBarShowButtonsMenuText, Strings.ShowButtonsMenuText, Strings.ShowButtonsMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarHideButtonsMenuText, Strings.HideButtonsMenuText, Strings.HideButtonsMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuText, Strings.OptionsMenuText, Strings.OptionsMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuLabelText, Strings.OptionsFormLabelText, Strings.OptionsFormLabelText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuMoveUpButtonText, Strings.OptionsFormMoveUpButtonText, Strings.OptionsFormMoveUpButtonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuMoveDownButtonText, Strings.OptionsFormMoveDownButtonText, Strings.OptionsFormMoveDownButtonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuResetButtonText, Strings.OptionsFormResetButtonText, Strings.OptionsFormResetButtonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuOkButtonText, Strings.OptionsFormOkButonText, Strings.OptionsFormOkButonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuCancelButtonText, Strings.OptionsFormCancelText, Strings.OptionsFormCancelText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarAddRemoveMenuText, Strings.AddRemoveMenuText, Strings.AddRemoveMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarCustomizeButtonsToolTipText, Strings.CustomizeButtonsToolTipText, Strings.CustomizeButtonsToolTipText);
			// collapsed text
			_uistrings.AddInOrder(UIStringsEnum.NavBarCollapsedBarText, Strings.CollapsedBarText, Strings.CollapsedBarText);
		}

		/// <summary>
		/// Resolves a UI string in up to three steps. A stored value equal to the built-in default
		/// counts as not customized and is replaced by whatever CalviNixHolder.GetUIString returns
		/// for the same key. An empty result then falls back to the built-in default, and a
		/// customized non-empty value is returned as it is.
		/// </summary>
		internal string GetUIString(UIStringsEnum ui)
		{
			string text = _uistrings[ui];
			string defaultText = string.Empty;
			// Rebuilds the built-in default only for the keys registered in _initUIStrings; any
			// other key keeps an empty default.
			switch (ui)
			{
				case UIStringsEnum.NavBarShowButtonsMenuText:
					defaultText = Strings.ShowButtonsMenuText;
					break;
				case UIStringsEnum.NavBarHideButtonsMenuText:
					defaultText = Strings.HideButtonsMenuText;
					break;
				case UIStringsEnum.NavBarOptionsMenuText:
					defaultText = Strings.OptionsMenuText;
					break;
				case UIStringsEnum.NavBarOptionsMenuLabelText:
					defaultText = Strings.OptionsFormLabelText;
					break;
				case UIStringsEnum.NavBarOptionsMenuMoveUpButtonText:
					defaultText = Strings.OptionsFormMoveUpButtonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuMoveDownButtonText:
					defaultText = Strings.OptionsFormMoveDownButtonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuResetButtonText:
					defaultText = Strings.OptionsFormResetButtonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuOkButtonText:
					defaultText = Strings.OptionsFormOkButonText;
					break;
				case UIStringsEnum.NavBarOptionsMenuCancelButtonText:
					defaultText = Strings.OptionsFormCancelText;
					break;
				case UIStringsEnum.NavBarAddRemoveMenuText:
					defaultText = Strings.AddRemoveMenuText;
					break;
				case UIStringsEnum.NavBarCustomizeButtonsToolTipText:
					defaultText = Strings.CustomizeButtonsToolTipText;
					break;
				case UIStringsEnum.NavBarCollapsedBarText:
					defaultText = Strings.CollapsedBarText;
					break;
			}
			// not customized: take the string of the command holder
			if (text == defaultText)
				text = CalviNixHolder.GetUIString(ui, this);
			// Also covers a string customized to empty: it differs from the default, skips the
			// holder lookup, and falls back to the default here.
			if (text == string.Empty)
				text = defaultText;
			return text;
		}

		/// <summary>
		/// Clean up after ourselves
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Managed teardown releases the command holder and its menu commands, Style, the
			// ambient monitor, the components container with the tooltip, the style descriptor and
			// the license, setting most of the fields to null.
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

				// IsDisposing turns true before the components are disposed, so code that checks
				// it during that teardown already sees it.
				_disposing = true;
				_components.Dispose();

				if (_styleDescriptor != null)
					_styleDescriptor.Dispose();
				_styleDescriptor = null;

				if (_license != null)
				{
					_license.Dispose();
					_license = null;
				}
			}

			// The parent's Resize handler is removed whether or not disposing is true, and any
			// exception from the removal is swallowed.
			if (_parent != null)
			{
				try
				{
					_parent.Resize -= new EventHandler(this.FormResizedHandler);
				}
				catch
				{
				}
			}
			// Lets OnMouseUp return at once if the control was disposed while the preceding click
			// was being handled.
			_disposed = true;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Pairs with EndInit: sets _initializing, which suppresses redraws and style resets, and
		/// raises the layout counter that EndInit lowers.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
			_updatingLayout++;
		}

		/// <summary>
		/// Runs when designer initialization ends. With buttons present, it saves the current
		/// arrangement as the default, recomputes panel bounds and picks DefaultButtonIndex if that
		/// is within range, else 0; for example, 3 buttons with DefaultButtonIndex 5 select button
		/// 0. With no buttons, 0 is passed and _validatePanelIndex turns it into -1.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			int buttonIndex = 0;
			if (_buttons.Count != 0)
			{
				SaveDefaultArrangement();
				_panels.UpdateBounds();

				if (_defaultButtonIndex >= 0 && _defaultButtonIndex < _buttons.Count)
					buttonIndex = _defaultButtonIndex;
				else
					buttonIndex = 0;
			}

			// _initializing has to be cleared before the selection call. Otherwise the
			// RedrawControl inside _setSelectedIndex would be skipped and nothing would be
			// painted.
			_initializing = false;
			_updatingLayout--;
			// force painting
			_setSelectedIndex(buttonIndex, true, false);
		}
		/// <summary>
		/// Gets or sets the image that is displayed on the header of the active panel.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderImage", "Gets or sets the image that is displayed on the header of the active panel.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Image PanelHeaderImage
		{
			get
			{
				// Like the other obsolete pass-through properties below, this keeps older code
				// compiling. The value lives in Style, so reading or writing either name changes
				// the same setting.
				return Style.Panel.Header.Image;
			}
			set
			{
				Style.Panel.Header.Image = value;
			}
		}
		/// <summary>
		/// Gets or sets the color to treat as transparent in PanelHeaderImage images.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderImageTransparentColor", "Gets or sets the color to treat as transparent in PanelHeaderImage images.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Color PanelHeaderImageTransparentColor
		{
			get
			{
				return Style.Panel.Header.ImageTransparentColor;
			}
			set
			{
				Style.Panel.Header.ImageTransparentColor = value;
			}
		}

		[Obsolete]
		protected bool ShouldSerializePanelHeaderImageTransparentColor()
		{
			return Style.Panel.Header.ShouldSerializeImageTransparentColor();
		}

		[Obsolete]
		protected void ResetPanelHeaderImageTransparentColor()
		{
			Style.Panel.Header.ImageTransparentColor = Color.Empty;
		}

		/// <summary>
		/// Invalidates only the header rectangle, so a header change repaints without touching the
		/// buttons or panels.
		/// </summary>
		internal void RedrawPanelHeader()
		{
			this.Invalidate(this.HeaderRect);
		}

		#endregion

		#region ** Properties: common
		// background color
		Color _backColor = Color.Empty;

		/// <summary>
		/// _backColor holds only an explicitly assigned color; Color.Empty means DefaultBackColor
		/// is used, which follows the style descriptor. Assigning the current default resets
		/// instead of storing it, so ShouldSerializeBackColor returns false and the designer writes
		/// no code for it.
		/// </summary>
		public new Color BackColor
		{
			get
			{
				if (!_backColor.IsEmpty)
					return _backColor;
				return DefaultBackColor;
			}
			set
			{
				// if assigned value is the default color then we need to do nothing, this will result in automatic serialization code being removed in the designer
				if (value == DefaultBackColor)
				{
					ResetBackColor();
				} 
				else
				{
					_backColor = value;
					// The field is set before base.BackColor, so the OnBackColorChanged raised by
					// the base setter already sees an explicit color and switches VisualStyle to
					// Custom.
					base.BackColor = value;
				}
			}
		}

		/// <summary>
		/// The field is cleared first, so any BackColorChanged raised by base.ResetBackColor finds
		/// no explicit color and resets the style descriptor instead of switching to Custom.
		/// </summary>
		public new void ResetBackColor()
		{
			_backColor = Color.Empty;
			base.ResetBackColor();
		}

		protected bool ShouldSerializeBackColor()
		{
			return !_backColor.IsEmpty;
		}

		/// <summary>
		/// Falls back to the system control color whenever no style descriptor exists, for example
		/// after Dispose has cleared it.
		/// </summary>
		Color DefaultBackColor
		{
			get
			{
				if (_styleDescriptor != null)
					return _styleDescriptor.NavBackColor;
				return SystemColors.Control;
			}
		}
		
		/// <summary>
		/// Gets the collection of buttons in this navigation bar.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1NavBar.Buttons", "Gets the collection of buttons in this navigation bar.")]
		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1NavBarButton.ButtonCollection Buttons
		{
			get
			{
				return _buttons;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1NavBarPanel.PanelCollection Panels
		{
			get
			{
				return _panels;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1NavBarPanel SelectedPanel
		{
			// Uses the selected button index directly as the panel index.
			get
			{
				if (_selectedButtonIndex >= 0)
					return _panels[_selectedButtonIndex];
				return null;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ButtonArrangement
		{
			// Turns panel order and visibility into "ID|flag" pairs joined by bars. For example,
			// panels with ID 3 (visible) and ID 7 (hidden) append "3|1|7|0|", and the final bar is
			// cut to give "3|1|7|0". An empty panel collection gives an empty string.
			get
			{
				StringBuilder arrangement = new StringBuilder();
				for (int i = 0; i < _panels.Count; i++)
				{
					C1NavBarPanel panel = _panels[i];
					arrangement.Append(panel.ID.ToString());
					arrangement.Append((panel.PanelVisible) ? "|1|" : "|0|");
				}
				if (arrangement.Length > 0)
					arrangement.Length--;
				// return result
				return arrangement.ToString();
			}
			set
			{
				// Reordering can move indexes, so afterwards the selection is found again through
				// the remembered panel ID (only when that ID is positive). Pressed and highlighted
				// indexes are cleared because they may now refer to other buttons.
				_buttons.RearrangeButtons(value);
				// update selected panel
				if (_selectedPanelID > 0)
					this.SelectedButtonIndex = _panels.IndexOfID(_selectedPanelID);
				// reset pressed and highlighted buttons
				_highlightedButtonIndex = -1;
				_pressedButtonIndex = -1;
				RedrawControl(true);
			}
		}

		/// <summary>
		/// Snapshot of ButtonArrangement taken by SaveDefaultArrangement, which EndInit calls when
		/// there are buttons.
		/// </summary>
		string _defaultArrangement = string.Empty;
		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DefaultArrangement
		{
			get
			{
				return _defaultArrangement;
			}
		}

		/// <summary>
		/// -1 means every visible button goes into the stack. Layout code clamps this value against
		/// VisibleButtonCount and MaxStackButtons when it reads it, instead of storing a clamped
		/// value: 10 with 4 visible buttons stays 10 but lays out 4 rows.
		/// </summary>
		int _stackButtonCount = -1;
		[C1Category("Behavior")]
		[C1Description("C1NavBar.StackButtonCount", "Gets or sets the number of buttons displayed in the stack (-1 shows all buttons).")]
		[DefaultValue(-1)]
		public int StackButtonCount
		{
			get
			{
				return _stackButtonCount;
			}
			set
			{
				// Values below -1 and unchanged values are ignored. A real change relayouts the
				// panels, because the working area shrinks or grows by one row per button.
				if (_stackButtonCount != value && value >= -1)
				{
					_stackButtonCount = value;
					RedrawControl(true);
				}
			}
		}

		/// <summary>
		/// -1 means no cap. Otherwise layout, hit testing, the grip drag and the menu items all
		/// limit the effective stack count to this value.
		/// </summary>
		int _maxStackButtons = -1;
		[C1Category("Behavior")]
		[C1Description("C1NavBar.MaxStackButtons", "Gets or sets the maximum number of buttons in the stack (unlimited if -1).")]
		[DefaultValue(-1)]
		public int MaxStackButtons
		{
			get
			{
				return _maxStackButtons;
			}
			set
			{
				if (_maxStackButtons != value && value >= -1)
				{
					_maxStackButtons = value;
					RedrawControl(true);
				}
			}
		}

		int _highlightedButtonIndex = -1;
		/// <summary>
		/// -1 when no panel is selected. It is changed only by _setSelectedIndex, which restores
		/// the old value if showing the new panel fails.
		/// </summary>
		int _selectedButtonIndex = -1;
		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedButtonIndex
		{
			get
			{
				return _selectedButtonIndex;
			}
			set
			{
				// Goes through _setSelectedIndex without forcing and with events, so assigning the
				// current index does nothing and a change can be cancelled by
				// SelectedPanelChanging.
				_setSelectedIndex(value, false, true);
			}
		}

		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1NavBarButton SelectedButton
		{
			get
			{
				if (_selectedButtonIndex >= 0)
					if (_selectedButtonIndex < _buttons.Count)
						return _buttons[_selectedButtonIndex];
				// return null if not found or not applicable
				return null;
			}
			// Finds the button by reference. A value not in Buttons throws ApplicationException
			// instead of clearing the selection.
			set
			{
				// try find
				for (int i = 0; i < _buttons.Count; i++)
				{
					if (_buttons[i] == value)
					{
						this.SelectedButtonIndex = i;
						return;
					}
				}
				// exception: not found
				throw (new ApplicationException(Strings.ButtonNotFoundMessage));
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1NavBar.DefaultButtonIndex", "Gets or sets the index of the button to be selected when the form opens.")]
		[DefaultValue(0)]
		public int DefaultButtonIndex
		{
			get
			{
				return _defaultButtonIndex;
			}
			set
			{
				// Stored without a range check; EndInit checks it against the button count when it
				// uses it.
				_defaultButtonIndex = value;
			}
		}

		/// <summary>
		/// Index of the button under the last left mouse-down, the more-button sentinel, or -1. A
		/// click acts only if the mouse-up hit test returns this same index, and pressing a header
		/// element clears it.
		/// </summary>
		int _pressedButtonIndex = -1;
		internal int MoreButtonIndex
		{
			get
			{
				return _moreButtonIndex;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VisibleButtonCount
		{
			get
			{
				int c = 0;
				for (int i = 0; i < _buttons.Count; i++)
				{
					if (_buttons[i].Visible)
						c++;
				}
				return c;
			}
		}

		/// <summary>
		/// ID of the selected panel, kept next to the index so the ButtonArrangement setter can
		/// find the same panel after reordering; -1 when nothing is selected.
		/// </summary>
		int _selectedPanelID = -1;
		internal int SelectedPanelID
		{
			get
			{
				return _selectedPanelID;
			}
		}

		#endregion

		#region ** Properties: miscellaneous
		C1NavBarCloseButtonEnum _closeButton = C1NavBarCloseButtonEnum.None;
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
				// The close button only changes painting, not layout, so the redraw skips
				// recomputing panel bounds.
				if (_closeButton != value)
				{
					_closeButton = value;
					RedrawControl(false);
					OnCloseButtonChanged(EventArgs.Empty);
				}
			}
		}

		private bool _showOptionsMenu = true;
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
				if (_showOptionsMenu != value)
				{
					_showOptionsMenu = value;
					RedrawControl(false);
					OnShowOptionsMenuChanged(EventArgs.Empty);
				}
			}
		}

		bool _showVerticalTextOnCollapse = false;
		[C1Description("C1NavBar.ShowVerticalTextOnCollapse", "Gets or sets a value indicating whether the vertical text is displayed in collapsed C1NavBar control.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool ShowVerticalTextOnCollapse
		{
			get
			{
				return _showVerticalTextOnCollapse;
			}
			set
			{
				if (_showVerticalTextOnCollapse != value)
				{
					_showVerticalTextOnCollapse = value;
					RedrawControl(false);
				}
			}
		}

		bool _allowCollapse = false;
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
				// Turning collapsing off while collapsed first restores the size, then clears the
				// collapse button state. Turning it on works out which arrow the collapse button
				// shows and relayouts. Either way the header is invalidated and
				// AllowCollapseChanged is raised.
				if (_allowCollapse != value)
				{
					_allowCollapse = value;
					if (!_allowCollapse)
					{
						if (_collapsed)
						{
							_collapsed = false;
							// If the saved bounds are empty or equal to the collapsed bounds,
							// restoring them would change nothing, so GetExpandedBounds supplies a
							// size instead.
							if (!_beforeCollapse.IsEmpty && _beforeCollapse != GetCollapsedBounds())
							{
								this.Bounds = _beforeCollapse;
							}
							else
							{
								this.Bounds = GetExpandedBounds();
							}
						}
						_collapseButtonState = CollapseButtonState.None;
					}
					else
					{
						DefineCollapseButtonState();
						RedrawControl(true);
					}
					InvalidateHeader();
					OnAllowCollapseChanged(EventArgs.Empty);
				}
			}
		}

		CollapseDirectionEnum _collapseDirection = CollapseDirectionEnum.Auto;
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
					_collapseDirection = value;
					DefineCollapseButtonState();
					RedrawControl(true);
					OnCollapseDirectionChanged(EventArgs.Empty);
				}
			}
		}

		bool _collapsed = false;
		[System.ComponentModel.Browsable(false)]
		public bool Collapsed
		{
			get
			{
				return _collapsed;
			}
			// Toggles through CollapseExpand without raising CollapseButtonClick. Because
			// CollapseExpand does nothing when AllowCollapse is false or in design mode, the value
			// can stay unchanged after an assignment.
			set
			{
				if (value != _collapsed)
					CollapseExpand(false);
			}
		}

		/// <summary>
		/// Hot and pressed flags for the header's collapse and close buttons and for the collapsed
		/// header. The Redraw* helpers change them and repaint, and the renderers read them through
		/// the internal properties.
		/// </summary>
		bool _collapseButtonHot = false;
		bool _collapseButtonPressed = false;
		bool _closeButtonHot = false;
		bool _closeButtonPressed = false;
		bool _collapsedHeaderHot = false;
		bool _collapsedHeaderPressed = false;

		CollapseButtonState _collapseButtonState;

		#endregion

		#region ** Properties: look and feel
		[C1Description("C1NavBar.LookAndFeel", "Gets or sets the look and feel of this navigation bar.")]
		[C1Category("Appearance")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use VisualStyle instead.")]
		[System.ComponentModel.Browsable(false)]
		public LookAndFeelEnum LookAndFeel
		{
			get
			{
				return _lookAndFeel;
			}
			set
			{
				if (_lookAndFeel == value)
					return;
				_lookAndFeel = value;
			}
		}

		private System.ComponentModel.License _license = null;

		/// <summary>
		/// _visualStyle is the value that was assigned. _visualStyleBase is the concrete style that
		/// picks the renderer and style descriptor. A concrete assignment copies into the base,
		/// while Custom leaves the base as it was, so the previous look keeps being drawn under
		/// custom overrides.
		/// </summary>
		VisualStyle _visualStyle = VisualStyle.System;
		VisualStyle _visualStyleBase = VisualStyle.System;

		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(VisualStyleConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public VisualStyle VisualStyle
		{
			// Reports Custom while a theme is applied, whatever value is stored.
			get { return _useThemes ? VisualStyle.Custom : _visualStyle; }
			set
			{
				// The change test is taken before the field is overwritten, so VisualStyleChanged
				// and the full invalidate run only for a real change. The style descriptor is
				// rebuilt on every assignment.
				bool valueChanged = _visualStyle != value;
				_visualStyle = value;
				// Outside initialization, a concrete style drops any theme, clears explicit colors
				// and style overrides, and becomes the new base. During initialization this is
				// skipped, so values set during initialization are not reset by it.
				if (value != VisualStyle.Custom && !_initializing)
				{
					this.ResetTheme();
					this.ResetStyleProperties();

					this.VisualStyleBase = value;
				}
				((IC1StyledControl)this).RecreateStyleDescriptor();
				if (valueChanged)
				{
					OnVisualStyleChanged(EventArgs.Empty);
					Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Clears back and fore colors, panel and section style and the background image, and takes
		/// the look and feel from the base style at the moment of the call.
		/// </summary>
		private void ResetStyleProperties()
		{
			ResetBackColor();
			ResetForeColor();
			Style.Panel.ResetStyle();
			Style.Section.ResetStyle();
			this.BackgroundImage = null;
			_lookAndFeel = VisualStyleRenderer.GetLookAndFeel(_visualStyleBase);
		}

		protected bool ShouldSerializeVisualStyle()
		{
			// VisualStyle is not serialized while a theme controls the look, when the value comes
			// from the ambient source, or when it is the default System.
			return !_useThemes && !_ambientVisualStyleMonitor.IsValueAmbient && this.VisualStyle != VisualStyle.System;
		}

		protected bool ShouldSerializeVisualStyleBase()
		{
			return !_useThemes && VisualStyleBase != VisualStyle.System;
		}

		/// <summary>
		/// Always drops the theme. If the style is ambient it stops there; otherwise it clears
		/// overrides, returns to System and resets the ambient monitor's value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			ResetTheme();
			if (_ambientVisualStyleMonitor.IsValueAmbient)
			{
				return;
			}
			ResetStyleProperties();
			this.VisualStyle = VisualStyle.System;
			_ambientVisualStyleMonitor.ResetValue();
		}


		/// <summary>
		/// Gets or sets the height of the navigation bar panels' header.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderHeight", "Gets or sets the height of the navigation bar panels' header.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int PanelHeaderHeight
		{
			get
			{
				return Style.Panel.Header.Height;
			}
			set
			{
				Style.Panel.Header.Height = value;
			}
		}

		[DefaultValue(typeof(Padding), "0")]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Padding ButtonMargins
		{
			get
			{
				return Style.Button.Margins;
			}
			set
			{
				Style.Button.Margins = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(typeof(Padding), "0")]
		public Padding GripMargins
		{
			get
			{
				return Style.Grip.Margins;
			}
			set
			{
				Style.Grip.Margins = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(9)]
		public int GripHeight
		{
			get
			{
				return Style.Grip.Height;
			}
			set
			{
				Style.Grip.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the font used in panel headers.
		/// </summary>
		[C1Description("C1NavBar.PanelHeaderFont", "Gets or sets the font used in panel headers.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Font PanelHeaderFont
		{
			get
			{
				return Style.Panel.Header.Font;
			}
			set
			{
				Style.Panel.Header.Font = value;
			}
		}

		[Obsolete]
		protected bool ShouldSerializePanelHeaderFont()
		{
			return Style.Panel.Header.ShouldSerializeFont();
		}

		[Obsolete]
		protected void ResetPanelHeaderFont()
		{
			Style.Panel.Header.ResetFont();
		}

		/// <summary>
		/// Gets or sets the height of the section header within the navigation bar.
		/// </summary>
		[C1Description("C1NavBar.SectionHeaderHeight", "Gets or sets the height of the section header within the navigation bar.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int SectionHeaderHeight
		{
			get
			{
				return Style.Section.Header.Height;
			}
			set
			{
				Style.Section.Header.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the font used in section headers.
		/// </summary>
		[C1Description("C1NavBar.SectionHeaderFont", "Gets or sets the font used in section headers.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Font SectionHeaderFont
		{
			get
			{
				return Style.Section.Header.Font;
			}
			set
			{
				Style.Section.Header.Font = value;
			}
		}

		[Obsolete]
		protected bool ShouldSerializeSectionHeaderFont()
		{
			return Style.Section.Header.ShouldSerializeFont();
		}

		[Obsolete]
		protected void ResetSectionHeaderFont()
		{
			Style.Section.Header.ResetFont();
		}

		/// <summary>
		/// Gets or sets the space before text caption in a section header.
		/// </summary>
		[C1Description("C1NavBar.SectionHeaderIndent", "Gets or sets the space before text caption in a section header.")]
		[C1Category("Appearance")]
		[DefaultValue(5)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int SectionHeaderIndent
		{
			get
			{
				return Style.Section.Header.Indent;
			}
			set
			{
				Style.Section.Header.Indent = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of a stack button.
		/// </summary>
		[C1Description("C1NavBar.ButtonHeight", "Gets or sets the height of a stack button.")]
		[C1Category("Appearance")]
		[DefaultValue(32)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ButtonHeight
		{
			get
			{
				return Style.Button.Height;
			}
			set
			{
				Style.Button.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the font used to render text on a stack button.
		/// </summary>
		[C1Description("C1NavBar.ButtonFont", "Gets or sets the font used to render text on a stack button.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Font ButtonFont
		{
			get
			{
				return Style.Button.Font;
			}
			set
			{
				Style.Button.Font = value;
			}
		}

		[Obsolete]
		protected bool ShouldSerializeButtonFont()
		{
			return Style.Button.ShouldSerializeFont();
		}

		[Obsolete]
		protected void ResetButtonFont()
		{
			Style.Button.ResetFont();
		}

		/// <summary>
		/// Gets or sets the size of images displayed on stack buttons (24 x 24 pixels by default).
		/// </summary>
		[C1Description("C1NavBar.ImageScalingSize", "Gets or sets the size of images displayed on stack buttons (24 x 24 pixels by default).")]
		[C1Category("Appearance")]
		[DefaultValue(typeof(Size), "24, 24")]
		public Size ImageScalingSize
		{
			// Size of the large button's image box. DrawButton centers it vertically, and its
			// width is part of the offset at which the text starts.
			get
			{
				return _imageScalingSize;
			}
			set
			{
				if (_imageScalingSize != value)
				{
					_imageScalingSize = value;
					RedrawControl(false);
				}
			}
		}

		Size _imageScalingSize = new Size(24, 24);
		int _imageIndent = 6;

		/// <summary>
		/// Gets or sets the space before the image on a stack button.
		/// </summary>
		[C1Description("C1NavBar.ImageIndent", "Gets or sets the space before the image on a stack button.")]
		[C1Category("Appearance")]
		[DefaultValue(6)]
		public int ImageIndent
		{
			get
			{
				return _imageIndent;
			}
			set
			{
				// Values below 0 or not below the current width are ignored. TextImageGap uses the
				// same rule, and StripHeight applies it to the height: on a bar 300 pixels tall,
				// 300 is rejected and 299 accepted.
				if (_imageIndent != value && value >= 0 && value < base.Width)
				{
					_imageIndent = value;
					RedrawControl(false);
				}
			}
		}

		int _textImageGap = 3;
		/// <summary>
		/// Gets or sets the space between the image and the text on a stack button.
		/// </summary>
		[C1Description("C1NavBar.TextImageGap", "Gets or sets the space between the image and the text on a stack button.")]
		[C1Category("Appearance")]
		[DefaultValue(3)]
		public int TextImageGap
		{
			get
			{
				return _textImageGap;
			}
			set
			{
				if (_textImageGap != value && value >= 0 && value < base.Width)
				{
					_textImageGap = value;
					RedrawControl(false);
				}
			}
		}

		private C1NavBarTheme _theme;
		/// <summary>
		/// Represents a set of color properties to customize appearance of C1NavBar.
		/// </summary>
		[C1Description("C1NavBar.Theme", "Represents a set of color properties to customize appearance of C1NavBar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use Style instead.")]
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1NavBarTheme Theme
		{
			get
			{
				return _theme;
			}
		}

		int _stripHeight = 30;
		/// <summary>
		/// Gets or sets the height of the button strip at the bottom of the navigation bar.
		/// </summary>
		[C1Description("C1NavBar.StripHeight", "Gets or sets the height of the button strip at the bottom of the navigation bar.")]
		[C1Category("Appearance")]
		[DefaultValue(30)]
		public int StripHeight
		{
			get
			{
				return _stripHeight;
			}
			set
			{
				if (_stripHeight != value && value >= 0 && value < base.Height)
				{
					_stripHeight = value;
					RedrawControl(true); // might need to be resized, if expanded
				}
			}
		}

		[C1Description("C1NavBar.UIStrings", "Gets the array of user interface strings.")]
		[C1Category("Appearance")]
		[System.ComponentModel.Browsable(true)]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIStrings UIStrings
		{
			get
			{
				return _uistrings;
			}
		}
		protected bool ShouldSerializeUIStrings()
		{
			return _uistrings.ShouldSerialize();
		}
		protected void ResetUIStrings()
		{
			_uistrings.Reset();
		}


		NavBarStyle _style;
		/// <summary>
		/// Gets the style of C1NavBar.
		/// </summary>
		[C1Description("C1NavBar.Style", "Gets the style of C1NavBar.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarStyle Style
		{
			// Created on first access, so any read of Style creates it, including the null check
			// in Dispose.
			get
			{
				if (_style == null)
					_style = new NavBarStyle(this);
				return _style;
			}
		}

		protected bool ShouldSerializeStyle()
		{
			return Style.ShouldSerialize();
		}

		public void ResetStyle()
		{
			Style.ResetStyle();
		}

		/// <summary>
		/// Any style change that leaves something to serialize switches VisualStyle to Custom.
		/// Editing Style properties therefore marks the control as customized.
		/// </summary>
		protected override void OnStyleChanged(EventArgs e)
		{
			base.OnStyleChanged(e);
			if (this.ShouldSerializeStyle())
			{
				this.VisualStyle = VisualStyle.Custom;
			}
			this.Invalidate();
		}

		/// <summary>
		/// Lets other classes run the OnStyleChanged logic above without going through base
		/// control-style changes.
		/// </summary>
		internal void RaiseStyleChanged()
		{
			OnStyleChanged(EventArgs.Empty);
		}

		#endregion

		#region ** hidden base properties
		/// <summary>
		/// The members in this region only forward to their base members. Their attributes hide
		/// them from the property grid, from code editors and from designer serialization.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(BindableSupport.No)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			set
			{
				base.AllowDrop = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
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
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size AutoScrollMargin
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
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size AutoScrollMinSize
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
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor
		{
			get
			{
				return base.UseWaitCursor;
			}
			set
			{
				base.UseWaitCursor = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ImeModeChanged
		{
			add
			{
				base.ImeModeChanged += value;
			}
			remove
			{
				base.ImeModeChanged -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler CursorChanged
		{
			add
			{
				base.CursorChanged += value;
			}
			remove
			{
				base.CursorChanged -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyDown
		{
			add
			{
				base.KeyDown += value;
			}
			remove
			{
				base.KeyDown -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyPressEventHandler KeyPress
		{
			add
			{
				base.KeyPress += value;
			}
			remove
			{
				base.KeyPress -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyUp
		{
			add
			{
				base.KeyUp += value;
			}
			remove
			{
				base.KeyUp -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event PreviewKeyDownEventHandler PreviewKeyDown
		{
			add
			{
				base.PreviewKeyDown += value;
			}
			remove
			{
				base.PreviewKeyDown -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseCaptureChanged
		{
			add
			{
				base.MouseCaptureChanged += value;
			}
			remove
			{
				base.MouseCaptureChanged -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				base.Margin = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{
			add
			{
				base.TextChanged += value;
			}
			remove
			{
				base.TextChanged -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabStopChanged
		{
			add
			{
				base.TabStopChanged += value;
			}
			remove
			{
				base.TabStopChanged -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TabIndexChanged
		{
			add
			{
				base.TabIndexChanged += value;
			}
			remove
			{
				base.TabIndexChanged -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MarginChanged
		{
			add
			{
				base.MarginChanged += value;
			}
			remove
			{
				base.MarginChanged -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler PaddingChanged
		{
			add
			{
				base.PaddingChanged += value;
			}
			remove
			{
				base.PaddingChanged -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler CausesValidationChanged
		{
			add
			{
				base.CausesValidationChanged += value;
			}
			remove
			{
				base.CausesValidationChanged -= value;
			}
		}
		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event ScrollEventHandler Scroll
		{
			add
			{
				base.Scroll += value;
			}
			remove
			{
				base.Scroll -= value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragEnter
		{
			add
			{
				base.DragEnter += value;
			}
			remove
			{
				base.DragEnter -= value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DragLeave
		{
			add
			{
				base.DragLeave += value;
			}
			remove
			{
				base.DragLeave -= value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragDrop
		{
			add
			{
				base.DragDrop += value;
			}
			remove
			{
				base.DragDrop -= value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragOver
		{
			add
			{
				base.DragOver += value;
			}
			remove
			{
				base.DragOver -= value;
			}
		}
		#endregion

		#region ** internal properties

		/// <summary>
		/// Exposes the protected DesignMode value to nested classes such as
		/// C1NavBarControlCollection.
		/// </summary>
		internal bool IsDesignMode
		{
			get
			{
				return this.DesignMode;
			}
		}

		internal bool Initializing
		{
			get
			{
				return _initializing;
			}
		}

		internal bool IsDisposing
		{
			get
			{
				return _disposing;
			}
		}

		NavBarRendererThemed _themedRenderer;
		/// <summary>
		/// With a theme applied, one themed renderer is created from the current base style and
		/// kept in _themedRenderer for later calls. Otherwise the shared renderer for the base
		/// style is fetched on each access, so a base-style change takes effect on the next paint.
		/// </summary>
		internal NavBarRenderer Renderer
		{
			get
			{
				if (_useThemes)
				{
					if (_themedRenderer == null)
					{
						_themedRenderer = new NavBarRendererThemed(_visualStyleBase);
					}
					return _themedRenderer;
				}
				return VisualStyleRenderer.GetNavBarRenderer(_visualStyleBase);
			}
		}

		internal System.Drawing.StringFormat DefaultStringFormat
		{
			get
			{
				return RightToLeft == System.Windows.Forms.RightToLeft.Yes ? s_defaultStringFormatR : s_defaultStringFormat;
			}
		}

		internal int PaintingSuspended
		{
			get { return _paintingSuspended; }
			// Only a return to 0 recomputes panel bounds and invalidates, so layout changes made
			// while painting was suspended show up once it resumes. Other values are stored as
			// they are.
			set
			{
				if (value == 0)
				{
					_panels.UpdateBounds();
					_paintingSuspended = value;
					this.Invalidate();
				}
				else
				{
					_paintingSuspended = value;
				}
			}
		}

		internal int HighlightedButtonIndex
		{
			get
			{
				return _highlightedButtonIndex;
			}
			set
			{
				// Assigning the same value does nothing; otherwise OnHighlightedButtonIndexChanged
				// runs after the field changes.
				if (_highlightedButtonIndex == value)
					return;
				_highlightedButtonIndex = value;
				OnHighlightedButtonIndexChanged();
			}
		}

		internal int PressedButtonIndex
		{
			get
			{
				return _pressedButtonIndex;
			}
		}
		/// <summary>
		/// 0 when the options menu is hidden, so every layout formula that subtracts it gives that
		/// space to small buttons. A custom more-button image makes it DefaultCollapsedWidth - 2;
		/// otherwise it is 18 pixels.
		/// </summary>
		internal int MoreButtonWidth
		{
			get
			{
				if (!_showOptionsMenu)
					return 0;
				if (Style.Button.MoreButtonImage != null)
					return DefaultCollapsedWidth - 2;
				return _moreButtonWidth;
			}
		}

		internal int MoreImageWidth
		{
			get
			{
				return _moreImageWidth;
			}
		}
		internal int SmallImageHeight
		{
			get
			{
				return _smallImageHeight;
			}
		}
		internal int SmallImageWidth
		{
			get
			{
				return _smallImageWidth;
			}
		}

		internal int SmallButtonWidth
		{
			get
			{
				return _smallButtonWidth;
			}
		}

		internal CollapseButtonState CollapseButtonState
		{
			get
			{
				return _collapseButtonState;
			}
		}

		/// <summary>
		/// Sits at the right end of the strip, or the left end in right-to-left. Example: a 200x300
		/// client area with strip 30 and width 18 gives (181, 269, 18, 30). When collapsed to top
		/// or bottom in left-to-right, it spans the full height at the right edge.
		/// </summary>
		internal Rectangle MoreButtonRect
		{
			get
			{
				if (!_showOptionsMenu)
					return Rectangle.Empty;

				Rectangle r = this.ClientRectangle;
				if (CollapsedHorizontal)
				{
					if (this.RightToLeft == RightToLeft.Yes)
					{
						return new Rectangle(r.Left + 1, r.Bottom - 1 - _stripHeight, MoreButtonWidth, _stripHeight);
					}
					else
					{
						return new Rectangle(r.Right - 1 - MoreButtonWidth, r.Top - 1, MoreButtonWidth, r.Height);
					}
				}
				if (this.RightToLeft == RightToLeft.Yes)
				{
					return new Rectangle(r.Left + 1, r.Bottom - 1 - _stripHeight, MoreButtonWidth, _stripHeight);
				}
				return new Rectangle(r.Right - 1 - MoreButtonWidth, r.Bottom - 1 - _stripHeight, MoreButtonWidth, _stripHeight);
			}
		}

		/// <summary>
		/// Returns a button's rectangle and reports through small whether it sits in the bottom
		/// strip. The effective stack count n is StackButtonCount clamped to the visible count and
		/// MaxStackButtons. A visible position below n gives a stack row; a later position goes
		/// into the strip if a slot is free, else the button gets Rectangle.Empty and is neither
		/// drawn nor placed.
		/// </summary>
		internal Rectangle ButtonRect(int index, ref bool small)
		{
			Rectangle r = this.ClientRectangle;
			r.Inflate(-1, -1);

			int n2 = VisibleButtonCount;
			// Example: 6 visible buttons with StackButtonCount 4 and MaxStackButtons 3 give n = 3,
			// so positions 0 to 2 are stack rows.
			int n = _stackButtonCount < 0 || _stackButtonCount > n2 ? n2 : _stackButtonCount;
			if (_maxStackButtons >= 0)
			{
				if (n > _maxStackButtons)
				{
					n = _maxStackButtons;
				}
			}
			int visibleIndex = GetVisibleButtonIndex(index);
			small = false;
			if (!CollapsedHorizontal)
			{
				if (visibleIndex >= n)
				{
					// Adds the strip slots to n. Example: a 200-wide client area is 198 inside the
					// border, and (198 - 18 - 2) / 22 = 8 slots, so with n = 3 positions 3 to 10
					// can go into the strip and later positions get an empty rectangle.
					n += (r.Width - MoreButtonWidth - 2) / SmallButtonWidth;
					if (visibleIndex >= n)
						return Rectangle.Empty;
					// show/hide small buttons, depending on the actual number of buttons
					if (n2 < n)
						n = n2;
					// the requested button is a "small" one
					small = true;
				}

				// adjust the index for this routine (0 is highlighted button, 1 is just above, etc.)
				n -= visibleIndex;

				// calculate return value
				if (!small)
				{
					// Rows build upward from the strip: position v of n takes row n - v from the
					// bottom, each row Height plus vertical margins tall. Example: inner bottom
					// 299, StripHeight 30, Height 32, no margins, n = 3: position 0 starts at y =
					// 299 - 30 - 96 = 173 and position 2 at y = 237. Margins are ignored while
					// collapsed.
					r = new Rectangle(
						r.X + (Collapsed ? 0 : Style.Button.Margins.Left),
						r.Bottom - StripHeight - n * (Style.Button.Height + Style.Button.Margins.Vertical),
						r.Width - (Collapsed ? 0 : Style.Button.Margins.Horizontal),
						Style.Button.Height
					);
				}
				else
				{
					// After n is clamped to the visible count, n - visibleIndex counts slots back
					// from the more button, so the last visible button sits right next to it.
					// Example: 6 visible and a stack of 3 give n = 6; position 5 lands one slot
					// left of the more button and position 3 three slots left (mirrored in
					// right-to-left).
					if (this.RightToLeft == RightToLeft.Yes)
					{
						r = new Rectangle(
						r.Left + MoreButtonWidth + (n - 1) * SmallButtonWidth,
						r.Bottom - StripHeight,
						SmallButtonWidth,
						StripHeight
						);
					}
					else
					{
						r = new Rectangle(
										r.Right - MoreButtonWidth - n * SmallButtonWidth,
										r.Bottom - StripHeight,
										SmallButtonWidth,
										StripHeight
										);
					}
				}
			}
			else
			{
				// Collapsed to top or bottom, only stack buttons are shown. They become columns
				// Height wide running left from the more button (right from it in right-to-left),
				// and strip buttons get no rectangle.
				if (visibleIndex >= n)
					return Rectangle.Empty;

				// adjust the index for this routine (0 is highlighted button, 1 is just above, etc.)
				n -= visibleIndex;

				if (this.RightToLeft == RightToLeft.Yes)
				{
					r = new Rectangle(
						r.Left + MoreButtonWidth + (n - 1) * Style.Button.Height,
						r.Top,
						Style.Button.Height,
						r.Height
					);
				}
				else
				{
					r = new Rectangle(
						r.Right - MoreButtonWidth - n * Style.Button.Height,
						r.Top,
						Style.Button.Height,
						r.Height
					);
				}
			}

			// adjust stack button size
			if (!small)
			{
				// Stack buttons are shrunk by the horizontal and vertical margins and moved by the
				// left and top margins inside the space worked out above. Small buttons keep their
				// full strip slot.
				if (!Style.Button.Margins.Size.IsEmpty)
				{
					r.Width -= Style.Button.Margins.Horizontal;
					r.Height -= Style.Button.Margins.Vertical;
					r.Offset(Style.Button.Margins.Left, Style.Button.Margins.Top);
				}
			}
			return r;
		}

		/// <summary>
		/// Area between the header and the grip, used while collapsed as the clickable caption (hit
		/// code -7).
		/// </summary>
		internal Rectangle CollapsedHeaderRect
		{
			get
			{
				return new Rectangle(HeaderRect.Left, HeaderRect.Bottom + 1, HeaderRect.Width, DraggerRect.Top - HeaderRect.Bottom - 1);
			}
		}

		/// <summary>
		/// Normally a full-width band at the top, one pixel shorter than the header height. When
		/// collapsed to top or bottom it becomes a column at the left (at the right in
		/// right-to-left), one pixel wider than the header height.
		/// </summary>
		internal Rectangle HeaderRect
		{
			get
			{
				Rectangle rect = this.ClientRectangle;
				rect.Inflate(-1, -1);
				if (CollapsedHorizontal)
				{
					if (this.RightToLeft == RightToLeft.Yes)
					{
						return new Rectangle(rect.X + rect.Width - Style.Panel.Header.Height - 1, rect.Y, Style.Panel.Header.Height + 1, rect.Height);
					}
					return new Rectangle(rect.X, rect.Y, Style.Panel.Header.Height + 1, rect.Height);
				}
				return new Rectangle(rect.X, rect.Y, rect.Width, Style.Panel.Header.Height - 1);
			}
		}

		/// <summary>
		/// A square at the right end of the header, as tall as the header and shrunk by 2 pixels on
		/// each side. It is empty when there is no close button, while collapsed, when the header
		/// has no area, or when on a very narrow bar it would start left of x = 1.
		/// </summary>
		internal Rectangle CloseRect
		{
			get
			{
				Rectangle rect = this.HeaderRect;
				if (rect.Width == 0 || rect.Height == 0 || CloseButton == C1NavBarCloseButtonEnum.None || _collapsed)
					return Rectangle.Empty;

				rect = new Rectangle(rect.Right - rect.Height - 1, rect.Top, rect.Height, rect.Height);
				rect.Inflate(-2, -2);
				if (rect.Left < 1)
					return Rectangle.Empty;
				return rect;
			}
		}

		/// <summary>
		/// Starts at the header's left edge, with the image width but no more than the header width
		/// minus ImageIndent, so hit code -5 covers exactly that strip.
		/// </summary>
		internal Rectangle PanelHeaderImageRect
		{
			get
			{
				if (Style.Panel.Header.Image == null || Style.Panel.Header.Image.Size.IsEmpty)
					return Rectangle.Empty;
				Rectangle r = this.HeaderRect;
				r.Width = Math.Min(Style.Panel.Header.Image.Width, r.Width - ImageIndent);
				r.Height = r.Height;
				return r;
			}
		}

		internal Rectangle CollapseRect
		{
			get
			{
				Rectangle rect = this.HeaderRect;
				if (rect.Width == 0 || rect.Height == 0 || !AllowCollapse)
					return Rectangle.Empty;

				// The collapse square takes the far right when the close button is absent or
				// hidden (while collapsed). Otherwise it sits one square further left, next to the
				// close button.
				if (CloseButton == C1NavBarCloseButtonEnum.None || _collapsed)
				{
					if (CollapsedHorizontal)
					{
						if (this.RightToLeft == RightToLeft.Yes)
						{
							rect = new Rectangle(rect.Right - Style.Panel.Header.Height, rect.Top, Style.Panel.Header.Height, rect.Height);
						}
						else
						{
							rect = new Rectangle(rect.Right - Style.Panel.Header.Height - 1, rect.Top, Style.Panel.Header.Height, rect.Height);
						}
					}
					else
					{
						rect = new Rectangle(rect.Right - rect.Height - 1, rect.Top, rect.Height, rect.Height);
					}
				}
				else
				{
					rect = new Rectangle(rect.Right - rect.Height * 2 - 1, rect.Top, rect.Height, rect.Height);
				}
				rect.Inflate(-2, -2);
				if (rect.Left < 1)
					return Rectangle.Empty;
				return rect;
			}
		}

		/// <summary>
		/// Background band of the more button and small buttons; when collapsed to top or bottom it
		/// becomes a column at the right, or the left in right-to-left.
		/// </summary>
		internal Rectangle StripRect
		{
			get
			{
				Rectangle r = this.ClientRectangle;
				r.Inflate(-1, -1);
				if (CollapsedHorizontal)
				{
					if (this.RightToLeft == RightToLeft.Yes)
					{
						return new Rectangle(r.Left, r.Top, _stripHeight - Style.Grip.Height, r.Height);
					}
					return new Rectangle(r.Right - MoreButtonWidth, r.Top, _stripHeight, r.Height);
				}
				return new Rectangle(r.X, r.Bottom - _stripHeight, r.Width, _stripHeight);
			}
		}

		/// <summary>
		/// The grip sits just below the working area, or just right of it when collapsed to top or
		/// bottom, so it moves whenever the stack count changes. Grip margins are ignored while
		/// collapsed.
		/// </summary>
		internal Rectangle DraggerRect
		{
			get
			{
				Rectangle rect = this.WorkingArea;
				if (CollapsedHorizontal)
				{
					return new Rectangle(rect.Right, rect.Top, Style.Grip.Height, rect.Height);
				}
				return new Rectangle(rect.Left + (Collapsed ? 0 : Style.Grip.Margins.Left), rect.Bottom, rect.Width - (Collapsed ? 0 : Style.Grip.Margins.Horizontal), Style.Grip.Height);
			}
		}

		internal bool CollapseButtonHot
		{
			get
			{
				return _collapseButtonHot;
			}
		}
		internal bool CollapseButtonPressed
		{
			get
			{
				return _collapseButtonPressed;
			}
		}
		internal bool CloseButtonHot
		{
			get
			{
				return _closeButtonHot;
			}
		}
		internal bool CloseButtonPressed
		{
			get
			{
				return _closeButtonPressed;
			}
		}
		internal bool CollapsedHeaderHot
		{
			get
			{
				return _collapsedHeaderHot;
			}
		}
		internal bool CollapsedHeaderPressed
		{
			get
			{
				return _collapsedHeaderPressed;
			}
		}

		/// <summary>
		/// Thickness of a collapsed bar: the largest of the button height plus twice the horizontal
		/// margins, the header height and the strip height. Example: button 32 with no margins,
		/// header 20 and strip 30 give 32.
		/// </summary>
		internal int DefaultCollapsedWidth
		{
			get
			{
				return Math.Max(
					Math.Max(Style.Button.Height + Style.Button.Margins.Horizontal * 2, Style.Panel.Header.Height),
					_stripHeight
				);
			}
		}

		internal bool CollapsedHorizontal
		{
			get
			{
				CollapseDirectionEnum direction = GetCollapseDirection();
				return (_collapsed && (direction == CollapseDirectionEnum.ToTop || direction == CollapseDirectionEnum.ToBottom));
			}
		}

		/// <summary>
		/// Area left for panels. Normally this is the inner client area minus header, strip, grip
		/// with its margins, one separator pixel and one row per stack button, with
		/// StackButtonCount (-1 meaning unlimited) clamped by MaxStackButtons and the visible
		/// count. Example: height 300, header 20, strip 30, grip 9, no margins, 3 rows of 32 give y
		/// = 21 and height 298 - 60 - 96 = 142.
		/// </summary>
		internal Rectangle WorkingArea
		{
			get
			{
				CollapseDirectionEnum direction = GetCollapseDirection();
				Rectangle rWork = this.ClientRectangle;
				rWork.Inflate(-1, -1);

				//count stack buttons
				if (!this.CollapsedHorizontal)
				{
					rWork.Y += Style.Panel.Header.Height;
					rWork.Height -= (Style.Panel.Header.Height) + _stripHeight + Style.Grip.Height + Style.Grip.Margins.Vertical + 1;
					int buttonCount = _stackButtonCount;
					if (buttonCount < 0)
						buttonCount = _moreButtonIndex;
					if (_maxStackButtons >= 0)
					{
						if (buttonCount > _maxStackButtons)
							buttonCount = _maxStackButtons;
					}
					// calculate with respect to hidden buttons
					buttonCount = Math.Min(buttonCount, this.VisibleButtonCount);
					rWork.Height -= (Style.Button.Height + Style.Button.Margins.Vertical) * buttonCount;
				}
				else
				{
					// Collapsed to top or bottom, the header becomes a left column and the buttons
					// become columns at the right, so the width shrinks instead of the height.
					rWork.X += Style.Panel.Header.Height;
					rWork.Width -= Style.Panel.Header.Height + MoreButtonWidth + Style.Grip.Height;
					int buttonCount = _stackButtonCount;
					if (buttonCount < 0)
						buttonCount = _moreButtonIndex;
					if (_maxStackButtons >= 0)
					{
						if (buttonCount > _maxStackButtons)
							buttonCount = _maxStackButtons;
					}
					// calculate with respect to hidden buttons
					buttonCount = Math.Min(buttonCount, this.VisibleButtonCount);
					// adjust the more button size
					int audj = 0;
					if (!_showOptionsMenu)
						audj = MoreButtonWidth;
					// there are no buttons at all, don't adjust bocause of add/remove button (more button)
					if (buttonCount == 0)
						audj = 0;
					// set the necessary width
					if (this.RightToLeft == RightToLeft.Yes)
					{
						rWork.Width = rWork.Width - (rWork.Width - (Style.Button.Height * buttonCount) + (2 * Style.Grip.Height / 3)) - audj;
					}
					else
					{
						rWork.Width -= Style.Button.Height * buttonCount - audj;
					}
				}

				// return result
				return rWork;
			}
		}
		#endregion

		// --------------------------------------
		#region ** events

		[C1Description("C1NavBar.ButtonClick", "Occurs when the user presses the button.")]
		[C1Category("Action")]
		public event EventHandler ButtonClick
		{
			// ButtonClick is raised only from OnMouseClick, after a mouse click has selected a
			// stack or strip button, not when code changes the selection.
			add
			{
				_buttonClickEvent += value;
			}
			remove
			{
				_buttonClickEvent -= value;
			}
		}

		internal event EventHandler Refreshed
		{
			add
			{
				_refreshed += value;
			}
			remove
			{
				_refreshed -= value;
			}
		}

		[C1Description("C1NavBar.CloseButtonClick", "Occurs when the close button on the panel header is clicked.")]
		[C1Category("Action")]
		public event System.ComponentModel.CancelEventHandler CloseButtonClick
		{
			add
			{
				_closeButtonClickEvent += value;
			}
			remove
			{
				_closeButtonClickEvent -= value;
			}
		}

		[C1Description("C1NavBar.CollapseButtonClick", "Occurs when the collapse button on the panel header is clicked. Allows to cancel collapsing.")]
		[C1Category("Action")]
		public event System.ComponentModel.CancelEventHandler CollapseButtonClick
		{
			add
			{
				_collapseButtonClickEvent += value;
			}
			remove
			{
				_collapseButtonClickEvent -= value;
			}
		}

		[C1Description("C1NavBar.PanelClosing", "Occurs when the currently selected panel is about to be closed by the user. Allows to cancel closing the panel.")]
		public event PanelCancelEventHandler PanelClosing
		{
			add
			{
				_panelClosingEvent += value;
			}
			remove
			{
				_panelClosingEvent -= value;
			}
		}

		[C1Description("C1NavBar.PanelHeaderClick", "Occurs when the panel header is clicked.")]
		public event EventHandler PanelHeaderClick
		{
			add
			{
				_panelHeaderClick += value;
			}
			remove
			{
				_panelHeaderClick -= value;
			}
		}

		[C1Description("C1NavBar.PanelHeaderDoubleClicked", "Occurs when the panel header is double clicked.")]
		public event EventHandler PanelHeaderDoubleClick
		{
			add
			{
				_panelHeaderDoubleClick += value;
			}
			remove
			{
				_panelHeaderDoubleClick -= value;
			}
		}

		[C1Description("C1NavBar.PanelHeaderImageClick", "Occurs when the panel header image is clicked.")]
		public event EventHandler PanelHeaderImageClick
		{
			add
			{
				_panelHeaderImageClick += value;
			}
			remove
			{
				_panelHeaderImageClick -= value;
			}
		}

		[C1Description("C1NavBar.PanelClosed", "Occurs after a panel has closed.")]
		public event PanelEventHandler PanelClosed
		{
			add
			{
				_panelClosedEvent += value;
			}
			remove
			{
				_panelClosedEvent -= value;
			}
		}

		[C1Description("C1NavBar.ShowOptionsMenuChanged", "Occurs when the ShowOptionsMenu property is changed.")]
		public event EventHandler ShowOptionsMenuChanged
		{
			add
			{
				_showOptionsMenuChangedEvent += value;
			}
			remove
			{
				_showOptionsMenuChangedEvent -= value;
			}
		}

		[C1Description("C1NavBar.AllowCollapseChanged", "Occurs when the AllowCollapse property is changed.")]
		public event EventHandler AllowCollapseChanged
		{
			add
			{
				_allowCollapseChangedEvent += value;
			}
			remove
			{
				_allowCollapseChangedEvent -= value;
			}
		}

		[C1Description("C1NavBar.CollapseDirectionChanged", "Occurs when the CollapseDirection property is changed.")]
		public event EventHandler CollapseDirectionChanged
		{
			add
			{
				_collapseDirectionChangedEvent += value;
			}
			remove
			{
				_collapseDirectionChangedEvent -= value;
			}
		}

		[C1Description("C1NavBar.CloseButtonChanged", "Occurs when the CloseButton property is changed.")]
		public event EventHandler CloseButtonChanged
		{
			add
			{
				_closeButtonChangedEvent += value;
			}
			remove
			{
				_closeButtonChangedEvent -= value;
			}
		}

		[C1Description("C1NavBar.SelectedPanelChanging", "Occurs when the currently selected panel is about to be changed.")]
		public event NavBarCancelEventHandler SelectedPanelChanging;

		[C1Description("C1NavBar.SelectedPanelChanged", "Occurs when the selected panel is changed.")]
		public event EventHandler SelectedPanelChanged
		{
			add
			{
				_selectedPanelChangedEvent += value;
			}
			remove
			{
				_selectedPanelChangedEvent -= value;
			}
		}

		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged
		{
			add {	_visualStyleChangedEvent += value; }
			remove { _visualStyleChangedEvent -= value; }
		}

		// --------------------------------------
		#region ** event firers
		protected virtual void OnButtonClick(EventArgs e)
		{
			if (_buttonClickEvent != null)
				_buttonClickEvent(this, e);
		}
		/// <summary>
		/// Returns Cancel as the handlers left it, so the caller can skip the default close action
		/// in one test. The collapse and panel-closing raisers below follow the same pattern.
		/// </summary>
		internal protected virtual bool OnCloseButtonClick(System.ComponentModel.CancelEventArgs e)
		{
			if (_closeButtonClickEvent != null)
				_closeButtonClickEvent(this, e);
			return e.Cancel;
		}
		internal protected virtual bool OnCollapseButtonClick(System.ComponentModel.CancelEventArgs e)
		{
			if (_collapseButtonClickEvent != null)
				_collapseButtonClickEvent(this, e);
			return e.Cancel;
		}

		internal protected virtual bool OnPanelClosing(PanelCancelEventArgs e)
		{
			if (_panelClosingEvent != null)
				_panelClosingEvent(this, e);
			return e.Cancel;
		}

		internal protected virtual void OnPanelClosed(PanelEventArgs e)
		{
			if (_panelClosedEvent != null)
				_panelClosedEvent(this, e);
		}

		internal protected virtual void OnPanelHeaderClick(EventArgs e)
		{
			if (_panelHeaderClick != null)
				_panelHeaderClick(this, e);
		}
		internal protected virtual void OnPanelHeaderDoubleClick(EventArgs e)
		{
			if (_panelHeaderDoubleClick != null)
				_panelHeaderDoubleClick(this, e);
		}
		internal protected virtual void OnPanelHeaderImageClick(EventArgs e)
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
		#endregion // event firers

		#region ** event data
		/// <summary>
		/// Backing delegates for the custom event accessors above; each raiser checks its delegate
		/// for null before calling it.
		/// </summary>
		EventHandler _buttonClickEvent;
		EventHandler _refreshed;
		System.ComponentModel.CancelEventHandler _closeButtonClickEvent;
		System.ComponentModel.CancelEventHandler _collapseButtonClickEvent;
		PanelCancelEventHandler _panelClosingEvent;
		EventHandler _panelHeaderClick;
		EventHandler _panelHeaderDoubleClick;
		EventHandler _panelHeaderImageClick;
		PanelEventHandler _panelClosedEvent;
		EventHandler _showOptionsMenuChangedEvent;
		EventHandler _allowCollapseChangedEvent;
		EventHandler _collapseDirectionChangedEvent;
		EventHandler _closeButtonChangedEvent;
		EventHandler _selectedPanelChangedEvent;
		EventHandler _visualStyleChangedEvent;
		#endregion
		#endregion

		// ------------------------------------------------------------
		#region ** public methods

		public void SaveDefaultArrangement()
		{
			// Stores the current arrangement string; EndInit calls this, so the default reflects
			// the order that initialization produced.
			_defaultArrangement = this.ButtonArrangement;
		}
		#endregion

		#region ** Theme

		/// <summary>
		/// Supplies the ambient source for VisualStyle: the active command holder found by
		/// MiscHelper, but only when its style is not Custom. Any other property name, or no such
		/// holder, gives null.
		/// </summary>
		public System.ComponentModel.Component IC1GetAmbientRootSource(string propertyName)
		{
			if (propertyName == "VisualStyle")
			{
				var ch = MiscHelper.GetActiveCommandHolder(this);
				if (ch != null && ch.VisualStyle != VisualStyle.Custom)
					return ch;
			}
			return null;
		}

		/// <summary>
		/// Size of this navbar.
		/// </summary>
		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				return new Size(200, 300);
			}
		}

		/// <summary>
		/// Get collpased client area.
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			// WinForms lays out docked and anchored child controls within DisplayRectangle.
			// Returning the working area keeps panels clear of header, stack, strip and grip, and
			// the area is empty while collapsed.
			get
			{
				if (_collapsed)
					return Rectangle.Empty;
				return WorkingArea;
			}
		}

		/// <summary>
		/// Creates the collection of child controls.
		/// </summary>
		/// <returns>Collection of child controls.</returns>
		protected override ControlCollection CreateControlsInstance()
		{
			// Replaces the standard collection so adding or removing child controls also notifies
			// the panel collection.
			return new C1NavBarControlCollection(this);
		}

		/// <summary>
		/// Listen for parent changes.
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnParentChanged(EventArgs e)
		{
			// Moves the Resize subscription from the old parent to the new one, so at most one
			// handler stays attached.
			base.OnParentChanged(e);
			if (_parent != null)
			{
				try
				{
					_parent.Resize -= new EventHandler(this.FormResizedHandler);
				}
				catch
				{
				}
			}
			_parent = this.Parent;
			if (_parent != null)
			{
				_parent.Resize += new EventHandler(this.FormResizedHandler);
			}
		}

		/// <summary>
		/// Process RTL change.
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// Repaints at once, since every rectangle mirrors in right-to-left, before base
			// handling raises RightToLeftChanged.
			Refresh();
			base.OnRightToLeftChanged(e);
		}

		/// <summary>
		/// Paints the control.
		/// </summary>
		/// <param name="pe">event args</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Drawing order matters: border, header, collapsed caption, strip background and grip
			// come first, then each visible button, then the more button on top of the strip.
			if (_paintingSuspended > 0)
				return;

			base.OnPaint(pe);
			Graphics g = pe.Graphics;
			this.Renderer.DrawBorder(this, g, ClientRectangle);
			this.DrawHeader(g);
			if (_collapsed)
				this.DrawCollapsedHeader(g);
			this.DrawStripPanel(g);
			this.DrawDragger(g);
			for (int i = 0; i < _buttons.Count; i++)
				if (_buttons[i].Visible)
					this.DrawButton(g, i);
			if (ShowOptionsMenu)
				this.DrawMoreButton(g);
		}


		/// <summary>
		/// Listen for a BackColor changes
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			
			// An explicit color switches the style to Custom; clearing it resets the style
			// descriptor, so the visual style's default color returns.
			if (this.ShouldSerializeBackColor())
			{
				this.VisualStyle = VisualStyle.Custom;
			}
			else if (_styleDescriptor != null)
			{
				_styleDescriptor.Reset();
			}
		}

		/// <summary>
		/// Listen for a ForeColor changes
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			// Any fore color other than the WinForms default switches to Custom; the default
			// resets the style descriptor.
			if (this.ForeColor != System.Windows.Forms.Control.DefaultForeColor)
			{
				this.VisualStyle = VisualStyle.Custom;
			}
			else
			{
				_styleDescriptor.Reset();
			}
		}

		/// <summary>
		/// Listen for a Text event
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			RedrawControl(false);
		}

		/// <summary>
		/// Listen for the resize event and change the layout accordingly.
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnResize(EventArgs e)
		{
			// Panel bounds depend on WorkingArea and so on the client size, so they are recomputed
			// before the synchronous Refresh.
			_panels.UpdateBounds();
			this.Refresh();
			base.OnResize(e);
		}

		/// <summary>
		/// Listen for mouse-leave event, clear buttons' highlights.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			// Call base method.
			base.OnMouseLeave(e);

			// No buttons are highlighted now.
			RedrawCloseButton(false, false);
			// Clears the hot and pressed states of the header elements and the collapsed caption,
			// each repainting only if its state changed.
			RedrawCollapseButton(false, false);
			RedrawCollapsedHeader(false, false);
			int button = _highlightedButtonIndex;

			// There were some.
			if (button >= 0)
			{
				// In design mode we should check, if the mouse is still inside the control.
				if ((!base.DesignMode) || (!this.ClientRectangle.Contains(PointToClient(Control.MousePosition))))
				{
					// Zero out the variable and redraw this button.
					HighlightedButtonIndex = -1;
					IntRedrawButton(button);
				}
			}

			// Restores the arrow cursor, since OnMouseMove may have left a hand or resize cursor.
			this.Cursor = System.Windows.Forms.Cursors.Arrow;

			// Hide the tooltip.
			UpdateToolTip(false);
		}

		/// <summary>
		/// Listen for mouse move, highlight buttons.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Call base method.
			base.OnMouseMove(e);
			int n;

			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// While dragging the grip, the pointer's distance from the grip's middle line is
				// turned into whole rows. Integer division truncates toward zero, so the count
				// changes only after a full row of movement in either direction.
				if (_gripCapture)
				{
					Rectangle r = this.ClientRectangle;
					int n2 = VisibleButtonCount;
					int count = _stackButtonCount;
					if (count < 0)
						count = n2;
					if (_maxStackButtons >= 0)
					{
						if (count > _maxStackButtons)
							count = _maxStackButtons;
					}
					if (!CollapsedHorizontal)
					{
						// Example for a vertical bar: bottom 300, strip 30, row 32, count 3 and
						// grip 9 put the line at 300 - 1 - 30 - 96 - 4 = 169; a pointer at y = 100
						// gives 3 + 69 / 32 = 5 rows.
						n = r.Bottom - 1 - _stripHeight - Style.Button.Height * count - (Style.Grip.Height / 2);
						n = count + (n - e.Y) / Style.Button.Height;
					}
					else
					{
						if (this.RightToLeft == RightToLeft.Yes)
						{
							n = (1 + MoreButtonWidth) + (Style.Button.Height * count) + (Style.Grip.Height / 2);
							n = count + (e.X - n) / Style.Button.Height;
						}
						else
						{
							n = r.Right - 1 - MoreButtonWidth - Style.Button.Height * count - (Style.Grip.Height / 2);
							n = count + (n - e.X) / Style.Button.Height;
						}
					}

					// validate range
					if (n < 0)
					{
						n = 0;
					}
					else
					{
						// The result is clamped to 0 up to the visible count, which is itself
						// capped by MaxStackButtons. Only a real change is assigned, through the
						// property descriptor in design mode.
						if (_maxStackButtons >= 0)
						{
							if (n2 > _maxStackButtons)
								n2 = _maxStackButtons;
						}
						if (n > n2)
							n = n2;
					}

					if (n != count)
					{
						AssignStackButtonCount(n);
					}
					this.Cursor = CollapsedHorizontal ? System.Windows.Forms.Cursors.SizeWE : System.Windows.Forms.Cursors.SizeNS;
				}
				else if (_pressedButtonIndex >= 0)
				{
					// While a button is held, moving off it paints it unpressed and moving back
					// paints it pressed, by toggling the highlighted index. The pressed index is
					// kept, so the mouse-up still decides whether a click happens.
					n = HitTestButton(e.X, e.Y);
					int idxh = _highlightedButtonIndex;
					if (n == _pressedButtonIndex)
					{
						// pressed within pressed button
						if (idxh != _pressedButtonIndex)
						{
							// paint button as pressed
							HighlightedButtonIndex = n;
							IntRedrawButton(n);
						}
					}
					else
					{
						// moved to other button
						if (idxh == _pressedButtonIndex)
						{
							// paint button as unpressed
							HighlightedButtonIndex = -1;
							IntRedrawButton(idxh);
						}
					}
				}
			}
			else
			{
				// With no left button held, hit testing drives hot tracking of the close button
				// (-3), the collapse button (-4), the collapsed caption (-7) and the buttons; the
				// grip (-2) gets a resize cursor.
				n = HitTestButton(e.X, e.Y);
				if (n == -2)
				{
					this.Cursor = CollapsedHorizontal ? System.Windows.Forms.Cursors.SizeWE : System.Windows.Forms.Cursors.SizeNS;
				}
				RedrawCloseButton(_closeButtonPressed && (n == -3), n == -3);
				RedrawCollapseButton(_collapseButtonPressed && (n == -4), n == -4);
				RedrawCollapsedHeader(_collapsedHeaderPressed && (n == -7), n == -7);
				// Check, if we need to change the highlighted button.
				int h = _highlightedButtonIndex;
				if (h != n)
				{
					if (h >= 0)
					{
						HighlightedButtonIndex = -1;
						IntRedrawButton(h);
					}
					HighlightedButtonIndex = n;

					//indicates if should show the tooltip 
					bool tip = false;

					if (n >= 0)
					{
						IntRedrawButton(n);
						this.Cursor = System.Windows.Forms.Cursors.Hand;
						string text = string.Empty;
						if (n == _moreButtonIndex)
						{
							text = this.GetUIString(UIStringsEnum.NavBarCustomizeButtonsToolTipText);
						}
						else
						{
							// A button's text becomes a tooltip only when the button is not in the
							// stack, that is, its visible position is at or past the effective
							// stack count. With StackButtonCount -1 and no cap the count stays -1
							// and no button gets a tip; the more button always gets the customize
							// tip.
							int num2 = _stackButtonCount;
							if (_maxStackButtons >= 0)
							{
								if (num2 < 0 || num2 > _maxStackButtons)
									num2 = _maxStackButtons;
							}
							if (num2 >= 0 && this.GetVisibleButtonIndex(n) >= num2)
								text = _buttons[n].Text;
						}
						if (text.Length > 0)
						{
							// RemoveAll is skipped while a tip is on screen, so the new text
							// replaces it without hiding it first.
							if (!_toolTipVisible)
							{
								_toolTip.RemoveAll();
							}
							_toolTip.SetToolTip(this, text);
							tip = true;
						}
					}
					else if (n == -1)
					{
						this.Cursor = System.Windows.Forms.Cursors.Arrow;
					}

					// Show or hide the tool tip.
					UpdateToolTip(tip);
				}
			}
		}

		/// <summary>
		/// EventArgs carries no coordinates, so the current cursor position is hit-tested. Only a
		/// double click on the header text area (-6) is reported, not one on the header image or
		/// its buttons.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			Point pt = this.PointToClient(System.Windows.Forms.Control.MousePosition);
			int n = this.HitTestButton(pt.X, pt.Y);
			if (n == -6)
				OnPanelHeaderDoubleClick(new EventArgs());
		}

		/// <summary>
		/// Listen for mouse click event to process the click.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			// Call base method.
			base.OnMouseClick(e);

			// Clicked with left button?
			if ((e.Button == MouseButtons.Left) && (!_gripCapture))
			{
				// Any pressed buttons?
				int signedButton = HitTestButton(e.X, e.Y);
				// WinForms raises MouseClick before MouseUp, so _pressedButtonIndex still holds
				// the button from the mouse-down. The click counts only if the pointer is still
				// over that same button; the index is cleared either way.
				if (_pressedButtonIndex >= 0)
				{
					// Clicked the pressed button?
					if (signedButton == _pressedButtonIndex)
					{
						// The more button opens the options menu instead of selecting anything.
						if (_pressedButtonIndex == _moreButtonIndex)
						{
							FireMoreButtonClick();
						}
						else
						{
							// Make the button selected.
							this.SelectedButtonIndex = _pressedButtonIndex;
							OnButtonClick(EventArgs.Empty);
						}
					}
					// Zero out the variable.
					_pressedButtonIndex = -1;
				}
				else if (signedButton == -3 && _closeButtonPressed)
				{
					// Header buttons act only if they were pressed. Pressing them cleared
					// _pressedButtonIndex in RedrawCloseButton or RedrawCollapseButton, which is
					// why these branches are reached.
					FireCloseButtonClick();
				}
				else if (signedButton == -4 && _collapseButtonPressed)
				{
					FireCollapseButtonClick();
				}
				else if (signedButton == -5)
				{
					OnPanelHeaderImageClick(EventArgs.Empty);
				}
				else if (signedButton == -6 || signedButton == -7)
				{
					// A click on either the header text area or the collapsed caption raises
					// PanelHeaderClick.
					FirePanelHeaderClick();
				}
			}
		}

		/// <summary>
		/// Listen for mouse down, highlight buttons.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Call base method.
			base.OnMouseDown(e);

			// React on left button only.
			if (e.Button == MouseButtons.Left)
			{
				// The grip (-2) starts a stack drag, and a button index records the press and
				// paints the button pressed. The header elements below become pressed and hot only
				// when under the pointer, and pressing one clears any pressed button.
				int n = HitTestButton(e.X, e.Y);
				switch (n)
				{
					case -2:
						_gripCapture = true;
						break;
					default:
						if (n >= 0)
							ButtonMouseDown(n);
						break;
				}
				RedrawCloseButton(n == -3, n == -3);
				RedrawCollapseButton(n == -4, n == -4);
				RedrawCollapsedHeader(n == -7, n == -7);
			}
		}

		/// <summary>
		/// Records the press and shows it right away by moving the highlight to the same index and
		/// repainting it.
		/// </summary>
		internal void ButtonMouseDown(int index)
		{
			_pressedButtonIndex = index;

			HighlightedButtonIndex = index;
			IntRedrawButton(index);
		}

		/// <summary>
		/// Listen for mouse up, to select new button.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Call base method.
			base.OnMouseUp(e);
			// Returns at once if the control was disposed during the click handling that WinForms
			// runs before mouse-up.
			if (_disposed)
			{
				return;
			}

			// React on left button only.
			if (e.Button == MouseButtons.Left)
			{
				_gripCapture = false;
				int n = HitTestButton(e.X, e.Y);
				// On release, the pressed state is cleared for all header elements, and hot
				// tracking is kept for the one under the pointer.
				RedrawCloseButton(false, n == -3);
				RedrawCollapseButton(false, n == -4);
				RedrawCollapsedHeader(false, n == -7);
				// Ends the press: releasing the pointer over another button selects nothing, but
				// moves the highlight there.
				ButtonMouseUp(n);
			}
		}

		/// <summary>
		/// Clears the press, moves the highlight to the element under the pointer (repainting the
		/// previous one), and sets the matching cursor. If nothing was highlighted it returns right
		/// after clearing the press.
		/// </summary>
		internal void ButtonMouseUp(int n)
		{
			_pressedButtonIndex = -1;
			int h = _highlightedButtonIndex;
			if (h == -1)
				return;
			// Highlighted button must be redrawn.
			if ((h != n) && (h >= 0))
			{
				// The field is cleared directly to repaint the old button unhighlighted; the
				// property then takes the new index.
				_highlightedButtonIndex = -1;
				IntRedrawButton(h);
			}

			HighlightedButtonIndex = n;
			if (n >= 0)
			{
				IntRedrawButton(n);
				this.Cursor = System.Windows.Forms.Cursors.Hand;

				// Show the tool tip, if any buttons are hidden.
				if (n != _moreButtonIndex)
				{
					int m = _stackButtonCount;
					if (_maxStackButtons >= 0)
					{
						if (m < 0 || m > _maxStackButtons)
							m = _maxStackButtons;
					}
					// Outside design mode, a strip button that was just released shows its text as
					// a tooltip, reset first so the new text is taken.
					if (!base.DesignMode && m >= 0 && this.GetVisibleButtonIndex(n) >= m)
					{
						UpdateToolTip(false);
						_toolTip.SetToolTip(this, _buttons[n].Text);
						UpdateToolTip(true);
					}
				}
			}
			else if (n == -1)
			{
				this.Cursor = System.Windows.Forms.Cursors.Arrow;
			}
			else if (n == -2)
			{
				this.Cursor = CollapsedHorizontal ? System.Windows.Forms.Cursors.SizeWE : System.Windows.Forms.Cursors.SizeNS;
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// Applies the selected panel's visibility again whenever the bar becomes visible, and
			// hides the other panels.
			if (this.Visible)
			{
				MakePanelVisible(this.SelectedPanel);
			}
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Listen til window procedure to process visual style changes.
		/// </summary>
		/// <param name="m">Message.</param>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_THEMECHANGED:
				case WM_DWMCOMPOSITIONCHANGED:
					// Cached renderers and the style descriptor depend on the system theme and
					// composition state, so they are rebuilt before the message reaches the base
					// handler.
					VisualStyleRenderer.ResetNavBarRenderers();
					((IC1StyledControl)this).RecreateStyleDescriptor();
					base.WndProc(ref m);
					break;

				default:
					base.WndProc(ref m);
					break;
			}
		}
		#endregion

		#region ** private methods
		void IC1StyledControl.RecreateStyleDescriptor()
		{
			if (_styleDescriptor != null)
				_styleDescriptor.Dispose();
			// The old descriptor is disposed before the replacement is created; unless the style
			// is Custom, Style is reset afterward.
			_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			_styleDescriptor.Reset();

			if (this.VisualStyle != VisualStyle.Custom)
				Style.ResetStyle();
		}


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
				if (_visualStyleBase != value)
				{
					_visualStyleBase = value;
					((IC1StyledControl)this).RecreateStyleDescriptor();
				}
				// The descriptor is rebuilt only when the base actually changes, but the theme
				// object is told the style on every assignment.
				_theme.SetVisualStyle(value);
			}
		}

		void OnHighlightedButtonIndexChanged()
		{
		}

		void FormResizedHandler(object sender, EventArgs e)
		{
			// Docked bars are repainted whenever the parent resizes.
			if (this.Dock != DockStyle.None)
				base.Invalidate();
		}
		/// <summary>
		/// In design mode the value goes through the property descriptor, so the designer is
		/// notified of the change; at run time the property is set directly.
		/// </summary>
		private void AssignButtonArrangement(string newValue)
		{
			if (!base.DesignMode)
			{
				this.ButtonArrangement = newValue;
			}
			else
			{
				TypeDescriptor.GetProperties(this)["ButtonArrangement"].SetValue(this, newValue);
			}
		}

		/// <summary>
		/// Repaints the whole header synchronously through CreateGraphics, but only when the
		/// pressed or hot flag actually changes.
		/// </summary>
		void RedrawCloseButton(bool pressed, bool hot)
		{
			if (_closeButtonPressed != pressed || _closeButtonHot != hot)
			{
				_closeButtonPressed = pressed;
				_closeButtonHot = hot;
				Graphics g = this.CreateGraphics();
				DrawHeader(g);
				// Pressing a header button clears the pressed stack button, so one press cannot
				// also end as a button click.
				if (pressed)
					_pressedButtonIndex = -1; // avoid click by removing the pressed button
			}
		}
		void RedrawCollapseButton(bool pressed, bool hot)
		{
			if (_collapseButtonPressed != pressed || _collapseButtonHot != hot)
			{
				_collapseButtonPressed = pressed;
				_collapseButtonHot = hot;
				Graphics g = this.CreateGraphics();
				DrawHeader(g);
				if (pressed)
					_pressedButtonIndex = -1; // avoid click by removing the pressed button
			}
		}
		void RedrawCollapsedHeader(bool pressed, bool hot)
		{
			if (_collapsedHeaderPressed != pressed || _collapsedHeaderHot != hot)
			{
				_collapsedHeaderPressed = pressed;
				_collapsedHeaderHot = hot;
				Rectangle r = this.CollapsedHeaderRect;
				// Unlike the header buttons, the collapsed caption is repainted by invalidating
				// its rectangle.
				this.Invalidate(r);
				if (pressed)
					_pressedButtonIndex = -1; // avoid click by removing the pressed button
			}
		}

		/// <summary>
		/// Main redraw path, skipped while painting is suspended or during initialization. With
		/// boundsChanged the panels are first resized to the new working area; Invalidate(true)
		/// covers child panels too, and then Refreshed is raised.
		/// </summary>
		internal void RedrawControl(bool boundsChanged)
		{
			if (_paintingSuspended == 0 && !_initializing)
			{
				if (boundsChanged)
				{
					_panels.UpdateBounds();
				}

				Invalidate(true);
				if (_refreshed != null)
				{
					_refreshed(this, EventArgs.Empty);
				}
			}
		}

		internal void RedrawButton(C1NavBarButton button)
		{
			if (_paintingSuspended == 0 && !_initializing)
			{
				//update button index if buttons are created/removed without Add/Remove methods
				int buttonIndex = _buttons.IndexOf(button);
				if (button.Visible)
				{
					// no Invalidate - for live-dragging of buttons in the designer
					Graphics g = this.CreateGraphics();
					// Draws straight onto the control rather than invalidating, so the button
					// updates at once.
					DrawButton(g, buttonIndex);
					g.Dispose();
				}
			}
		}

		/// <summary>
		/// Expects n to be a real button index or the more-button sentinel; callers guard against
		/// the negative codes before calling it.
		/// </summary>
		void IntRedrawButton(int n)
		{
			// no Invalidate - for hot-tracking
			Graphics g = this.CreateGraphics();
			if (n == _moreButtonIndex)
				DrawMoreButton(g);
			else if (_buttons[n].Visible)
				DrawButton(g, n);
			g.Dispose();
		}

		/// <summary>
		/// Large buttons draw background, image and text. The image box sits ImageIndent from the
		/// left edge (right edge in right-to-left) and is vertically centered, and the text starts
		/// after indent + image width + gap: indent 6, image 24 and gap 3 put it 33 pixels in.
		/// </summary>
		private void DrawButton(Graphics g, int n)
		{
			// get button rectangle
			bool small = false;
			Rectangle r = ButtonRect(n, ref small);
			// ButtonRect gives an empty rectangle to buttons that fit in neither the stack nor the
			// strip, so they are skipped here.
			if (r.Width == 0 || r.Height == 0)
				return; // don't draw empty rectangles
			if (_paintingSuspended > 0)
				return;

			// draw button background
			this.Renderer.DrawButtonBackground(this, g, r, n, small);

			// draw button
			if (small)
			{
				this.Renderer.DrawSmallButtonImage(this, g, r, n);
			}
			else
			{
				Rectangle ir = new Rectangle(
					r.X + ImageIndent,
					r.Y + (r.Height - ImageScalingSize.Height) / 2,
					ImageScalingSize.Width,
					ImageScalingSize.Height
					);
				if (this.RightToLeft == RightToLeft.Yes)
				{
					ir = new Rectangle(
						r.Right - ImageIndent - ImageScalingSize.Width,
						r.Y + (r.Height - ImageScalingSize.Height) / 2,
						ImageScalingSize.Width,
						ImageScalingSize.Height
						);
				}
				this.Renderer.DrawButtonImage(this, g, ir, n);

				// draw button text
				int indent = ImageIndent + ImageScalingSize.Width + TextImageGap;
				// In right-to-left the text box keeps the left edge and loses the indent on the
				// right, where the image now is.
				Rectangle tr = new Rectangle(r.X + indent, r.Y, r.Width - indent, r.Height);
				if (this.RightToLeft == RightToLeft.Yes)
				{
					tr = new Rectangle(r.X, r.Y, r.Width - indent, r.Height);
				}
				this.Renderer.DrawButtonText(this, g, tr, n);
			}
		}

		private void DrawMoreButton(Graphics g)
		{
			// get button rectangle
			Rectangle r = this.MoreButtonRect;
			if (r.Width == 0 || r.Height == 0)
				return; // don't draw empty rectangles

			if (_paintingSuspended > 0)
				return;

			// draw button
			this.Renderer.DrawMoreButtonBackground(this, g, r);
			this.Renderer.DrawMoreButtonImage(this, g, r);
		}

		/// <summary>
		/// Requests a repaint of the header region through the message loop, unlike DrawHeader,
		/// which paints at once.
		/// </summary>
		private void InvalidateHeader()
		{
			var r = HeaderRect;
			if (r.Height == 0 || r.Width == 0)
			{
				return; // don't draw empty rectangles
			}
			this.Invalidate(r);
		}

		/// <summary>
		/// The text area loses one header-height square for each of the close and collapse buttons
		/// and, with a header image, the image width plus ImageIndent. Text is drawn only with more
		/// than 10 pixels left and never while collapsed.
		/// </summary>
		private void DrawHeader(Graphics g)
		{
			// get header rectangle
			Rectangle r = this.HeaderRect;
			if (r.Height == 0 || r.Width == 0)
				return; // don't draw empty rectangles
			if (_paintingSuspended > 0)
				return;

			// draw header
			this.Renderer.DrawHeaderBackground(this, g, r);

			// adjust rectangle, if the close button is displayed
			r.Width -= (CloseButton != C1NavBarCloseButtonEnum.None) ? r.Height : 0;
			r.Width -= (AllowCollapse) ? r.Height : 0;

			// draw image first
			if (Style.Panel.Header.Image != null && !_collapsed)
			{
				// get image rectangle
				Rectangle ir = this.PanelHeaderImageRect;
				// draw image
				this.Renderer.DrawPanelHeaderImage(this, g, Style.Panel.Header.Image, ir);
				// The text is moved right by the image width plus ImageIndent, so it starts after
				// the image.
				int indent = Style.Panel.Header.Image.Width + ImageIndent;
				r.Width -= indent;
				r.X += indent;
			}

			// draw header
			if (r.Width > 10 && !_collapsed)
				this.Renderer.DrawHeaderText(this, g, r);

			// close button
			r = this.CloseRect;
			if (!_collapsed && CloseButton != C1NavBarCloseButtonEnum.None && !r.IsEmpty)
				this.Renderer.DrawCloseButton(this, g, r);

			// collapse button
			r = this.CollapseRect;
			if (AllowCollapse && !r.IsEmpty)
				this.Renderer.DrawCollapseButton(this, g, r);
		}

		private void DrawCollapsedHeader(Graphics g)
		{
			// get header rectangle
			Rectangle r = CollapsedHeaderRect;
			if (r.Height == 0 || r.Width == 0)
				return; // don't draw empty rectangles
			if (_paintingSuspended > 0)
				return;
			// draw collapsed header
			this.Renderer.DrawCollapsedHeader(this, g, r);
		}

		private void DrawDragger(Graphics g)
		{
			// get dragger rectangle
			Rectangle r = this.DraggerRect;
			if (r.Height == 0 || r.Width == 0)
				return; // don't draw empty rectangles
			if (_paintingSuspended > 0)
				return;
			// draw dragger background
			this.Renderer.DrawDraggerBackground(this, g, r);
			// draw dragger image
			this.Renderer.DrawDraggerImage(this, g, r);
		}

		private void DrawStripPanel(Graphics g)
		{
			// get button rectangle
			Rectangle r = this.StripRect;
			if (r.Height == 0 || r.Width == 0)
				return; // don't draw empty rectangles
			if (_paintingSuspended > 0)
				return;

			// draw the strip background
			this.Renderer.DrawStripPanelBackground(this, g, r);
		}

		/// <summary>
		/// Turns a collection index into a position among visible panels by subtracting the hidden
		/// panels before it. Example: index 4 with panels 1 and 2 hidden gives 2; a hidden panel
		/// gets the position it would take.
		/// </summary>
		internal int GetVisibleButtonIndex(int n)
		{
			int index = n;
			for (int i = 0; i < n; i++)
			{
				if (!(_panels[i].PanelVisible))
					index--;
			}
			return index;
		}

		/// <summary>
		/// Clamps n into the collection, then searches back for the nearest visible panel and,
		/// failing that, forward from n; -1 when no panel is visible.
		/// </summary>
		internal int GetNearButtonIndex(int n)
		{
			if (n >= _panels.Count)
				n = _panels.Count - 1;
			if (n < 0)
				n = 0;

			for (int i = n; i >= 0; i--)
			{
				if (_panels[i].PanelVisible)
					return i;
			}
			for (int i = n; i < _panels.Count; i++)
			{
				if (_panels[i].PanelVisible)
					return i;
			}
			return -1;
		}

		private void AssignStackButtonCount(int newValue)
		{
			if (!base.DesignMode)
			{
				this.StackButtonCount = newValue;
			}
			else if (newValue != _stackButtonCount)
			{
				// In design mode an unchanged value is not written, so no change notification goes
				// out for it.
				TypeDescriptor.GetProperties(this)["StackButtonCount"].SetValue(this, newValue);
			}
		}

		/// <summary>
		/// Maps the n-th visible button back to its collection index, or -1 when fewer buttons are
		/// visible. Example: position 2 with buttons 1 and 2 hidden gives index 4.
		/// </summary>
		int GetInternalButtonIndex(int n)
		{
			int index = -1;
			for (int i = 0; i < _buttons.Count; i++)
			{
				if (_buttons[i].Visible)
				{
					if (n == 0)
					{
						index = i;
						break;
					}
					n--;
				}
			}
			return index;
		}

		private int HitTestButton(int x, int y)
		{
			bool rightToLeft = this.RightToLeft == RightToLeft.Yes;

			// Firstly, check, if the mouse is out of the client rectange.
			System.Drawing.Rectangle r = this.ClientRectangle;
			int h = r.Bottom - 1;
			int w = r.Right - 1;
			// The left and right border columns and the bottom row count as outside.
			if ((x == r.X) || (x == w) || (y == h))
				return -1;

			// Header elements are tested first, in order: close, collapse, header image, header.
			// Because the image lies inside the header, a point on it returns -5, not -6.
			if (!this.CloseRect.IsEmpty)
			{
				if (this.CloseRect.Contains(x, y))
					return -3;
			}

			if (!this.CollapseRect.IsEmpty)
			{
				if (this.CollapseRect.Contains(x, y))
					return -4;
			}

			if (!this.PanelHeaderImageRect.IsEmpty)
			{
				if (this.PanelHeaderImageRect.Contains(x, y))
					return -5;
			}

			if (!this.HeaderRect.IsEmpty)
			{
				if (this.HeaderRect.Contains(x, y))
					return -6;
			}

			if (_collapsed)
			{
				if (!this.CollapsedHeaderRect.IsEmpty)
				{
					if (this.CollapsedHeaderRect.Contains(x, y))
						return -7;
				}
			}

			//count stack buttons
			int n2 = VisibleButtonCount;
			// Effective stack count, clamped the same way as in ButtonRect, so hit testing matches
			// the drawn layout.
			int n = _stackButtonCount < 0 || _stackButtonCount > n2 ? n2 : _stackButtonCount;
			if (_maxStackButtons >= 0)
			{
				if (n > _maxStackButtons)
				{
					n = _maxStackButtons;
				}
			}

			if (!CollapsedHorizontal)
			{
				if (rightToLeft)
				{
					w = r.Left;
				}
				// See, if we are operating with "more" button or stack button.
				h -= _stripHeight;
				// The bottom StripHeight pixels hold the more button at the outer end, then k
				// small buttons, k being the buttons left out of the stack, limited by how many
				// slots fit.
				if (y >= h)
				{
					#region Processing "more" button
					if (ShowOptionsMenu)
					{
						if (rightToLeft)
						{
							w += MoreButtonWidth;
							if (x <= w)
								return _moreButtonIndex;
						}
						else
						{
							w -= MoreButtonWidth;
							if (x >= w)
								return _moreButtonIndex;
						}
					}
					// Example: width 200, more button 18, 3 stacked of 6 visible: w = 199 - 18 =
					// 181, k = min(3, 180 / 22) = 3, so small buttons cover 115 to 181; x = 170
					// gives position 3 + 55 / 22 = 5, the slot next to the more button.
					int k = Math.Min(n2 - n, (r.Width - MoreButtonWidth - 2) / _smallButtonWidth);
					if (rightToLeft)
					{
						w += _smallButtonWidth * k;
						if (x > w) return -1;
					}
					else
					{
						w -= _smallButtonWidth * k;
						if (x < w) return -1;
					}
					return GetInternalButtonIndex(n + Math.Abs(x - w) / _smallButtonWidth);
					#endregion
				}
				// Above the strip, rows of Height plus vertical margins hold the n stack buttons,
				// counted from the top of the stack; with h = 173 and rows of 32, y = 200 is
				// position 0.
				h -= (Style.Button.Height + Style.Button.Margins.Vertical) * n;
				if (y >= h)
				{
					return GetInternalButtonIndex((y - h) / (Style.Button.Height + Style.Button.Margins.Vertical));
				}
				// A band just above the stack, as tall as the grip plus its margins plus one
				// pixel, is the grip.
				if (y >= h - (Style.Grip.Height + Style.Grip.Margins.Vertical) - 1)
					return -2; // grip!
			}
			else
			{
				// Collapsed to top or bottom, stack buttons are columns next to the more button,
				// and the grip is a band just beyond the last column.
				if (this.RightToLeft == RightToLeft.Yes)
				{
					int x0 = MoreButtonWidth;
					if (ShowOptionsMenu && x <= x0)
						return _moreButtonIndex;
					x0 += Style.Button.Height * n;
					if (x <= x0)
					{
						return GetInternalButtonIndex((x0 - x) / (Style.Button.Height + Style.Button.Margins.Vertical));
					}
					if (x0 == 0)
						x0 += MoreButtonWidth;
					if ((x <= x0 + (Style.Grip.Height + Style.Grip.Margins.Vertical) + 1) && (x > MoreButtonWidth))
						return -2; // grip!
				}
				else
				{
					if (ShowOptionsMenu)
					{
						w -= MoreButtonWidth;
						if (x > w)
							return _moreButtonIndex;
					}
					w -= Style.Button.Height * n;
					if (x >= w)
					{
						return GetInternalButtonIndex((x - w) / (Style.Button.Height + Style.Button.Margins.Vertical));
					}
					if (w == r.Right - 1)
						w -= MoreButtonWidth;
					if ((x >= w - (Style.Grip.Height + Style.Grip.Margins.Vertical) - 1) && (x < w))
						return -2; // grip!
				}
			}

			// Outside buttons.
			return -1;
		}

		/// <summary>
		/// Switching off also removes every tooltip text and clears the visible flag, so the next
		/// activation needs SetToolTip again.
		/// </summary>
		void UpdateToolTip(bool active)
		{
			if (active)
			{
				// Instruct tooltip to show the text.
				_toolTip.Active = true;
			}
			else
			{
				// Instruct tooltip to hide the text.
				_toolTip.Active = false;
				_toolTip.RemoveAll();
				_toolTipVisible = false;
			}
		}
		#endregion

		// --------------------------------------
		#region ** panel mamagement
		private int _validatePanelIndex(int idx)
		{

			// find the panel
			int cnt = _panels.Count;
			// Finds a panel whose button is visible, starting at idx: it scans forward to the end,
			// then from start - 1 backward. Example: 5 panels, idx 2, buttons 2 to 4 hidden tries
			// 2, 3, 4 and returns 1. Values below -1 become -1, values past the end are clamped,
			// and -1, or no hit after Count probes, returns -1.
			int start = Math.Min(idx, cnt - 1);
			bool back = false;
			for (int i = 0; i < cnt; i++)
			{
				if (idx < -1)
				{
					idx = -1;
				}
				else if (idx >= cnt)
				{
					idx = cnt - 1;
				}
				if (idx == -1)
					return idx;
				if (_panels[idx].Button.Visible)
					return idx;
				if (!back && idx + 1 < cnt)
					idx++;
				else if (!back)
				{
					back = true;
					idx = start - 1;
				}
				else
					idx--;
			}
			return -1;
		}

		/// <summary>
		/// Moves focus to the next control inside fromPanel, counting all controls rather than only
		/// tab stops and wrapping around, with layout suspended meanwhile; returns whether a
		/// control was selected.
		/// </summary>
		private bool TryToMoveFocus(Control fromPanel)
		{
			base.SuspendLayout();
			try
			{
				return fromPanel.SelectNextControl(fromPanel, true, false, false, true);
			}
			finally
			{
				base.ResumeLayout();
			}
		}

		private void _setSelectedIndex(int value, bool force, bool events)
		{
			if (!force && value == _selectedButtonIndex)
				return;
			// Steps: return if unchanged unless forced, validate to a visible panel, refuse
			// disabled panels, raise the cancelable changing event, let the old panel validate,
			// commit, and show the new panel. If showing fails, the finally block rolls back.
			value = _validatePanelIndex(value);
			if (value >= 0)
			{
				// A disabled target leaves the selection unchanged and raises no events.
				if (!_panels[value].Enabled)
					return;
			}
			int selectedIndex = _selectedButtonIndex;
			int selectedPanelID = _selectedPanelID;
			C1NavBarPanel prevPanel = null;
			bool reset = false;
			base.SuspendLayout();
			try
			{
				// Events fire only when asked for and when the index really changes, so a forced
				// selection of the same index stays silent.
				bool firing = events && value != _selectedButtonIndex;
				prevPanel = _selectedButtonIndex != -1 ? _panels[_selectedButtonIndex] : null;
				C1NavBarPanel newPanel = value != -1 ? _panels[value] : null;
				if (firing)
				{
					var e2 = new NavBarCancelEventArgs(value, newPanel, false);
					OnSelectedPanelChanging(e2);
					if (e2.Cancel)
						return;
				}

				// A false result from the old panel's Validate keeps the current selection.
				if (prevPanel != null && !prevPanel.Validate())
					return;

				// Index and ID are committed before the panel is shown; the copies saved above let
				// the finally block restore both.
				_selectedButtonIndex = value;
				if (newPanel == null)
				{
					_selectedPanelID = -1;
				}
				else
				{
					_selectedPanelID = newPanel.ID;					
				}

				_updatingLayout++;
				reset = true;
				// reset is set to true before the call, so an exception thrown by MakePanelVisible
				// also triggers the rollback in finally.
				reset = !(MakePanelVisible(newPanel));
				_updatingLayout--;
				if (!reset)
				{
					// The bounds are recomputed only for forced selections such as the one in
					// EndInit; a normal change just invalidates.
					RedrawControl(force);
					if (firing)
						OnSelectedPanelChanged(EventArgs.Empty);
				}

			}
			finally
			{
				if (reset)
				{
					// Shows the previous panel again without moving focus, then restores the saved
					// index and ID.
					MakePanelVisible(prevPanel, false);
					_selectedButtonIndex = selectedIndex;
					_selectedPanelID = selectedPanelID;
				}
				base.ResumeLayout();
			}
		}

		/// <summary>
		/// Makes visible the specified panel and hides other panels if visible.
		/// </summary>
		/// <param name="panel"> Panel to be shown. Set the parameter to null to hide all panels. </param>
		internal bool MakePanelVisible(C1NavBarPanel panel, bool setFocus = true)
		{
			// Makes the panel visible (that allows the focused child to become focused).
			if (panel != null && !panel.Visible)
			{
				if (this.Controls.Contains(panel))
				{
					// The panel is put back at its earlier child index after being shown, so its
					// place in the controls collection stays the same. Panels not in Controls are
					// left as they are.
					int i = this.Controls.GetChildIndex(panel);
					panel.Visible = true;
					this.Controls.SetChildIndex(panel, i);
				}
			}

			bool ok = true;
			// Hides other pages.
			foreach (C1NavBarPanel p in this.Controls)
			{
				// If a visible panel being hidden holds focus, focus is moved to the new panel.
				// When focus cannot leave it, ok turns false, that panel and every later one stay
				// visible, and the false result tells _setSelectedIndex to roll back.
				if (p != panel &&
					p.Visible
					)
				{
					// The page was visible and has focus.
					// We shall transfer the focus to the new page or cancel the operation.
					if (p.ContainsFocus && panel != null
						)
					{
						// try to set focus to the selected panel
						panel.Focus();
						// if we managed to change focus, then hide the specified panel
						ok = !p.ContainsFocus;
					}
					if (ok)
						p.Visible = false;
				}
			}
			return ok;
		}
		#endregion

		// --------------------------------------
		#region ** helpers

		private void FireCloseButtonClick()
		{
			// Does nothing in design mode or without a close button. After a CloseButtonClick that
			// is not cancelled, it hides either the whole bar or only the selected button,
			// depending on CloseButton.
			if ((CloseButton == C1NavBarCloseButtonEnum.None) || base.DesignMode)
				return;
			// cancel?
			if (OnCloseButtonClick(new System.ComponentModel.CancelEventArgs()))
				return;

			// close action?
			if (CloseButton == C1NavBarCloseButtonEnum.CloseWholeBar)
				this.Visible = false;
			else if (this.SelectedButtonIndex >= 0)
				this.SelectedButton.Visible = false;
		}

		private void CollapseExpand(bool fireEvent)
		{
			if (!AllowCollapse || base.DesignMode)
				return;

			// The state is flipped before the event, so CollapseButtonClick handlers already see
			// the new Collapsed value; a cancel flips it back.
			bool prevState = _collapsed;
			_collapsed = !_collapsed;

			if (fireEvent && OnCollapseButtonClick(new System.ComponentModel.CancelEventArgs()))
			{
				_collapsed = prevState;
				DefineCollapseButtonState();
				return;
			}

			// Let WinForms know.
			DefineCollapseButtonState();

			if (_collapsed)
			{
				// The bounds are saved before shrinking, so expanding can return to the exact
				// earlier size.
				_beforeCollapse = this.Bounds;
				this.Bounds = GetCollapsedBounds();
			}
			else
			{
				// Restores the saved bounds unless they are empty or equal to the collapsed
				// bounds, in which case GetExpandedBounds supplies a size.
				if (!_beforeCollapse.IsEmpty && _beforeCollapse != GetCollapsedBounds())
				{
					this.Bounds = _beforeCollapse;
				}
				else
				{
					this.Bounds = GetExpandedBounds();
				}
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

		Rectangle _beforeCollapse = Rectangle.Empty;
		private Rectangle GetCollapsedBounds()
		{
			CollapseDirectionEnum direction = GetCollapseDirection();
			Rectangle r = this.Bounds;
			switch (direction)
			{
				case CollapseDirectionEnum.ToLeft:
					r.Width = DefaultCollapsedWidth;
					break;
				case CollapseDirectionEnum.ToRight:
					// Keeps the edge that the bar collapses toward: ToRight moves X so the right
					// edge stays put. Example: X 0, width 200 and collapsed width 32 give X 168,
					// width 32; ToBottom does the same vertically.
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

		/// <summary>
		/// Gets the size of the control in the collapsed state.
		/// </summary>
		public Size GetCollapsedSize()
		{
			// Same sizes as GetCollapsedBounds, without a position.
			CollapseDirectionEnum direction = GetCollapseDirection();
			Size r = this.Size;
			switch (direction)
			{
				case CollapseDirectionEnum.ToLeft:
				case CollapseDirectionEnum.ToRight:
					r.Width = DefaultCollapsedWidth;
					break;
				case CollapseDirectionEnum.ToTop:
				case CollapseDirectionEnum.ToBottom:
					r.Height = DefaultCollapsedWidth;
					break;
			}
			return r;
		}


		private Rectangle GetExpandedBounds()
		{
			CollapseDirectionEnum direction = GetCollapseDirection();
			Rectangle r = this.Bounds;
			switch (direction)
			{
				case CollapseDirectionEnum.ToLeft:
					// Used when no saved size is available: six times the collapsed width for side
					// directions and ten times for top and bottom. A collapsed width of 32 gives
					// 192 wide or 320 tall.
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
			if (CollapseDirection == CollapseDirectionEnum.Auto)
			{
				switch (Dock)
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
						// Auto follows Dock: Left, Right, Top and Bottom map to the matching
						// direction, and any other dock (None, Fill) collapses to the left.
						return CollapseDirectionEnum.ToLeft;
				}
			}
			return CollapseDirection;
		}

		// expand to right, we should show the right arrow at the collapse button (and vise versa).
		private void DefineCollapseButtonState()
		{
			_collapseButtonState = CollapseButtonState.None;
			if (!AllowCollapse)
				return;

			switch (GetCollapseDirection())
			{
				case CollapseDirectionEnum.ToLeft:
					// Example: ToLeft gives state Left while expanded and Right while collapsed;
					// the other directions pair up the same way.
					_collapseButtonState = _collapsed ? CollapseButtonState.Right : CollapseButtonState.Left;
					break;
				case CollapseDirectionEnum.ToRight:
					_collapseButtonState = _collapsed ? CollapseButtonState.Left : CollapseButtonState.Right;
					break;
				case CollapseDirectionEnum.ToTop:
					_collapseButtonState = _collapsed ? CollapseButtonState.Down : CollapseButtonState.Up;
					break;
				case CollapseDirectionEnum.ToBottom:
					_collapseButtonState = _collapsed ? CollapseButtonState.Up : CollapseButtonState.Down;
					break;
			}
		}

		/// <summary>
		/// Builds the menu fresh each time it opens. It enables the show and hide items, appends
		/// one item for each visible button that fits in neither stack nor strip, fills the
		/// add/remove submenu with every button, refreshes the texts, then shows the menu at the
		/// more button. _contextMenu_Closed removes the additions.
		/// </summary>
		private void FireMoreButtonClick()
		{
			if (base.DesignMode || !_showOptionsMenu)
				return;
			// use actual values (i.e., apply ranges)
			//calculate the visible count
			int n2 = VisibleButtonCount;
			int count = _stackButtonCount;
			// count keeps the raw StackButtonCount (possibly -1) for the show and hide tests,
			// while n is the number of buttons actually in the stack.
			int n = count < 0 || count > n2 ? n2 : count;
			if (_maxStackButtons >= 0)
			{
				if (count < 0 || count > _maxStackButtons)
					count = _maxStackButtons;
				if (n > _maxStackButtons)
					n = _maxStackButtons;
			}

			// enable/disable: show/hide buttons
			_showButtonsMenuItem.Enabled = (count >= 0 && count < n2) && (_maxStackButtons < 0 || count < _maxStackButtons);
			// Show is enabled only when a non-negative count is below the visible count and the
			// cap, so with -1 and no cap it stays disabled. Hide is enabled when any button is
			// visible and the count is not 0.
			_hideButtonsMenuItem.Enabled = n2 > 0 && count != 0;

			// enable/disable: hidden buttons in context menu
			Rectangle r = base.ClientRectangle;
			// n becomes stack plus strip slots: 3 stacked and 8 slots on a 200-wide bar give 11,
			// so only visible positions 11 and beyond go into the menu.
			n += (r.Width - MoreButtonWidth - 2) / _smallButtonWidth;
			if (n2 > n)
			{
				_contextMenu.CommandLinks.Add(_separatorLink);
				// adjust start index
				n = GetInternalButtonIndex(n);
				// add links
				for (; n < _buttons.Count; n++)
				{
					C1NavBarButton b = _buttons[n];
					if (b.Visible)
					{
						CalviNix li = _holder.CreateCommand();
						_contextMenu.CommandLinks.Add(new CalviNixLink(li));
						li.Text = b.Text;
						li.Image = b.SmallImage;
						// The current selection is checked, and UserData holds the collection
						// index that mainMenuItem_Click reads back.
						if (_selectedButtonIndex == n)
							li.Checked = true;
						li.UserData = n;
						li.Click += new ClickEventHandler(mainMenuItem_Click);
					}
				}
			}

			// enable/disable: add/remove in context menu
			for (int i = 0; i < _buttons.Count; i++)
			{
				C1NavBarButton b = _buttons[i];
				// Every button is listed, hidden ones too; visible ones are checked, and UserData
				// holds the index that addRemoveItem_Click toggles.
				CalviNix li = _holder.CreateCommand();
				_addRemoveMenuItem.CommandLinks.Add(new CalviNixLink(li));
				li.Text = b.Text;
				li.Image = b.SmallImage;
				if (b.Visible)
					li.Checked = true;
				li.UserData = i;
				li.Click += new ClickEventHandler(addRemoveItem_Click);
			}

			// localize
			_showButtonsMenuItem.Text = this.GetUIString(UIStringsEnum.NavBarShowButtonsMenuText);
			_hideButtonsMenuItem.Text = this.GetUIString(UIStringsEnum.NavBarHideButtonsMenuText);
			_optionsMenuItem.Text = this.GetUIString(UIStringsEnum.NavBarOptionsMenuText);
			_addRemoveMenuItem.Text = this.GetUIString(UIStringsEnum.NavBarAddRemoveMenuText);

			// The menu opens at the more button's side of the strip, halfway up the strip.
			if (this.RightToLeft == RightToLeft.Yes)
			{
				_contextMenu.ShowContextMenu(this, new System.Drawing.Point(r.Left, r.Bottom - 1 - (_stripHeight / 2)));
			}
			else
			{
				_contextMenu.ShowContextMenu(this, new System.Drawing.Point(r.Right - 1, r.Bottom - 1 - (_stripHeight / 2)));
			}
		}

		private void mainMenuItem_Click(object sender, C1.Win.Command.ClickEventArgs e)
		{
			// Selects through SelectedButtonIndex, so the changing event can still cancel it.
			this.SelectedButtonIndex = (int)e.CallerLink.Command.UserData;
		}

		/// <summary>
		/// Toggles the chosen button's visibility. In design mode, outside initialization, the
		/// toggle is wrapped in OnComponentChanging and OnComponentChanged for the Buttons
		/// property, so the designer records the change.
		/// </summary>
		private void addRemoveItem_Click(object sender, C1.Win.Command.ClickEventArgs e)
		{
			System.ComponentModel.Design.IComponentChangeService changeService = null;
			System.ComponentModel.PropertyDescriptor prop = null;
			if ((!_initializing) && base.DesignMode)
			{
				prop = TypeDescriptor.GetProperties(this)["Buttons"];
				if (this.Site != null)
				{
					changeService = (IComponentChangeService)this.Site.GetService(typeof(IComponentChangeService));
				}
			}

			if (sender is CalviNix)
			{
				if (changeService != null)
				{
					changeService.OnComponentChanging(this, prop);
				}
				C1NavBarButton b = _buttons[(int)((CalviNix)sender).UserData];
				b.Visible = !b.Visible;
				if (changeService != null)
				{
					changeService.OnComponentChanged(this, prop, null, null);
				}
			}
		}

		private void toolTip_Popup(object sender, System.Windows.Forms.PopupEventArgs e)
		{
			// remember that we are showing regular text tooltip
			_toolTipVisible = true;
		}

		private void showButtonsMenuItem_Click(object sender, C1.Win.Command.ClickEventArgs e)
		{
			// show more buttons
			int num = _stackButtonCount;
			// Adds one row only when the count is non-negative, below the cap and below the
			// visible count; -1 is left as it is.
			if (num >= 0)
			{
				if (_maxStackButtons < 0 || num < _maxStackButtons)
				{
					if (num < this.VisibleButtonCount)
						AssignStackButtonCount(num + 1);
				}
			}
		}

		private void hideButtonsMenuItem_Click(object sender, C1.Win.Command.ClickEventArgs e)
		{
			// hide buttons
			int n2 = VisibleButtonCount;
			int n = _stackButtonCount;
			if (_maxStackButtons >= 0)
			{
				if (n2 > _maxStackButtons)
					n2 = _maxStackButtons;
				if (n > _maxStackButtons)
					n = _maxStackButtons;
			}
			if (n2 > 0)
			{
				// With -1, the new count is the visible count (capped) minus one: 5 visible
				// buttons give 4. Otherwise it drops by one and stops at 0.
				if (n < 0)
				{
					AssignStackButtonCount(n2 - 1);
				}
				else if (n > 0)
				{
					AssignStackButtonCount(n - 1);
				}
			}
		}

		private void optionsMenuItem_Click(object sender, C1.Win.Command.ClickEventArgs e)
		{
			C1NavBarOptionsForm form = new C1NavBarOptionsForm(this);
			// The arrangement from the options dialog is applied only on OK, and only when it
			// differs from the current one.
			if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string s1 = this.ButtonArrangement;
				string s2 = form.CurrentArrangement;
				if (s1 != s2)
				{
					this.AssignButtonArrangement(s2);
				}
			}
			form.Dispose();
		}

		private void _contextMenu_Closed(object sender, EventArgs e)
		{
			// remove additional links
			_contextOpened = false;
			// Removes every link after the four fixed ones, starting from the end, and empties the
			// add/remove submenu, so the next FireMoreButtonClick starts from the base menu.
			for (int i = _contextMenu.CommandLinks.Count; i > 4; )
			{
				_contextMenu.CommandLinks.RemoveAt(--i);
			}
			_addRemoveMenuItem.CommandLinks.Clear();
			// remove highlight from "more" button
			HighlightedButtonIndex = -1;
			IntRedrawButton(_moreButtonIndex);
		}
		/// <summary>
		/// The more button looks pressed while held and while its menu is open.
		/// </summary>
		internal bool MoreButtonPressed
		{
			get
			{
				return ((_pressedButtonIndex == _moreButtonIndex)) || _contextOpened;
			}
		}

		bool _contextOpened;
		#endregion

		Font IC1StyledControl.Font
		{
			get
			{
				return this.Font;
			}
		}

		Color IC1StyledControl.ForeColor
		{
			get
			{
				return this.ForeColor;
			}
		}

		Color IC1StyledControl.BackColor
		{
			get
			{
				return BackColor;
			}
		}

		/// <summary>
		/// The styled-control interface reports the same colors for normal and highlighted states.
		/// </summary>
		Color IC1StyledControl.ForeHiColor
		{
			get
			{
				return this.ForeColor;
			}
		}

		Color IC1StyledControl.BackHiColor
		{
			get
			{
				return BackColor;
			}
		}

		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get
			{
				return _styleDescriptor;
			}
		}

		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			_ambientVisualStyleMonitor.UpdateRootSource();
		}

		void IC1StyledControl.StyleDescriptorChanged()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Counts the style as the control's own exactly when it would be serialized.
		/// </summary>
		bool IC1StyledControl.VisualStyleOwn
		{
			get
			{
				return ShouldSerializeVisualStyle();
			}
		}

		Control IC1StyledControl.Control
		{
			get
			{
				return this;
			}
		}

		#region Properties of C1.Win.Themes.Shared.IC1ThemeControlEx

		/// <summary>
		/// True while a theme supplies a custom look. VisualStyle then reports Custom, Renderer
		/// uses the themed renderer, and VisualStyle is not serialized.
		/// </summary>
		private bool _useThemes = false;
		bool Themes.Shared.IC1ThemeControlEx.UseTheme { get { return _useThemes; } }
		private CalviNixThemeProxy _themeProxy;
		CalviNixThemeProxy C1.Win.Themes.Shared.IC1ThemeControlEx.ThemeProxy { get { return _themeProxy; } }

		/// <summary>
		/// Resets all theme controlled properties to current C1ThemeController theme.
		/// </summary>
		private void ApplyTheme(CalviNixThemeProxy themeProxy, C1NavBarTheme navTheme)
		{
			// Each color is read with the current value as fallback, so a key the theme lacks
			// leaves that color as it was. The brush helpers are always replaced with new ones
			// holding whatever CreateThemeBrush returns.
			navTheme.BorderColor = themeProxy.GetColor("CalviNix\\C1NavBar\\BorderColor", navTheme.BorderColor);

			navTheme.ButtonNormalForeColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Default\\ForeColor", navTheme.ButtonNormalForeColor);
			navTheme.ButtonNormalBackground = new Themes.Shared.ThemeBrushHelper();
			navTheme.ButtonNormalBackground.ThemeBrush = themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\Button\\Default\\Background");
			navTheme.ButtonHighlightedForeColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\ForeColor", navTheme.ButtonHighlightedForeColor);
			navTheme.ButtonHighlightedBackground = new Themes.Shared.ThemeBrushHelper();
			navTheme.ButtonHighlightedBackground.ThemeBrush = themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\Button\\Hot\\Background");
			navTheme.ButtonPressedForeColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\ForeColor", navTheme.ButtonPressedForeColor);
			navTheme.ButtonPressedBackground = new Themes.Shared.ThemeBrushHelper();
			navTheme.ButtonPressedBackground.ThemeBrush = themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\Button\\Pressed\\Background");
			navTheme.ButtonCheckedForeColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Active\\ForeColor", navTheme.ButtonCheckedForeColor);
			navTheme.ButtonCheckedBackground = new Themes.Shared.ThemeBrushHelper();
			navTheme.ButtonCheckedBackground.ThemeBrush = themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\Button\\Active\\Background");

			navTheme.GripGradientBegin = themeProxy.GetColor("CalviNix\\C1NavBar\\Grip\\BackColor", navTheme.GripGradientBegin);
			navTheme.GripBorderColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Grip\\BorderColor", navTheme.GripBorderColor);
			navTheme.GripBackground = new Themes.Shared.ThemeBrushHelper();
			navTheme.GripBackground.ThemeBrush = themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\Grip\\Background");

			navTheme.PanelHeaderForeColor = themeProxy.GetColor("CalviNix\\C1NavBar\\PanelHeader\\ForeColor", navTheme.PanelHeaderForeColor);
			navTheme.PanelHeaderBackground = new Themes.Shared.ThemeBrushHelper();
			navTheme.PanelHeaderBackground.ThemeBrush = themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\PanelHeader\\Background");

			navTheme.SectionHeaderForeColor = themeProxy.GetColor("CalviNix\\C1NavBar\\SectionHeader\\ForeColor", navTheme.SectionHeaderForeColor);
			navTheme.SectionHeaderBackground = new Themes.Shared.ThemeBrushHelper();
			navTheme.SectionHeaderBackground.ThemeBrush = themeProxy.CreateThemeBrush("CalviNix\\C1NavBar\\SectionHeader\\Background");

			navTheme.SeparatorNormalColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Separator\\Color", navTheme.SeparatorNormalColor);
			// Both separator colors are read from the same key.
			navTheme.SeparatorLightColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Separator\\Color", navTheme.SeparatorLightColor);

			navTheme.ButtonNormalBorderColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Default\\BorderColor", navTheme.ButtonNormalBorderColor);
			navTheme.ButtonHighlightedBorderColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\BorderColor", navTheme.ButtonHighlightedBorderColor);
			navTheme.ButtonPressedBorderColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\BorderColor", navTheme.ButtonPressedBorderColor);
			navTheme.ButtonCheckedBorderColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Active\\BorderColor", navTheme.ButtonCheckedBorderColor);

			navTheme.MoreIconDefaultColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Default\\MoreArrowColor", navTheme.MoreIconDefaultColor);
			navTheme.CollapseIconDefaultColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Default\\CollapseArrowColor", navTheme.CollapseIconDefaultColor);
			navTheme.MoreIconHotColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\MoreArrowColor", navTheme.MoreIconHotColor);
			navTheme.CollapseIconHotColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Hot\\CollapseArrowColor", navTheme.CollapseIconHotColor);
			navTheme.MoreIconPressedColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\MoreArrowColor", navTheme.MoreIconPressedColor);
			navTheme.CollapseIconPressedColor = themeProxy.GetColor("CalviNix\\C1NavBar\\Button\\Pressed\\CollapseArrowColor", navTheme.CollapseIconPressedColor);
		}

		private const string sRoot = "CalviNix\\C1NavBar\\";

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			_contextMenu.ThemeChanged(theme);
			_addRemoveMenuItem.ThemeChanged(theme);
			// Passes the theme to the menus first, then resets. A null theme clears the theme
			// state, the more-button image, the back color and the style overrides, and sets a
			// fixed built-in style.
			if (theme == null)
			{
				this.ResetTheme();
				this.Style.Button.ResetMoreButtonImage();
				this.ResetBackColor();
				ResetStyleProperties();
				VisualStyle = VisualStyle.Office2010Blue;
			}
			else
			{
				// Setting a concrete style first also makes it the base and clears earlier theme
				// state and overrides before the new theme is read.
				VisualStyle = VisualStyle.Office2010Blue;
				_themeProxy = new CalviNixThemeProxy(theme);
				var visualStyle = _themeProxy.GetEnum(sRoot + "VisualStyle", VisualStyle.Custom);
				// A missing VisualStyle entry falls back to Custom, which applies colors, fonts,
				// sizes and margins from the theme; any other value just selects that built-in
				// style and resets the theme colors.
				if (visualStyle == VisualStyle.Custom)
				{
					_useThemes = true;
					VisualStyle = VisualStyle.Custom;
					ApplyTheme(_themeProxy, this.Theme);
					Color c = _themeProxy.GetColor(sRoot + "BackColor", this.BackColor);
					// Empty or transparent back colors from the theme are ignored.
					if (c != Color.Empty && c != Color.Transparent)
					{
						this.BackColor = c;
					}
					Style.Button.Font = _themeProxy.GetMergedFont(sRoot + "Button\\Font", this.Font);
					Style.Button.Height = _themeProxy.GetInt(sRoot + "Button\\Height", Style.Button.Height);
					Style.Panel.Header.Font = _themeProxy.GetMergedFont(sRoot + "PanelHeader\\Font", this.Font);
					Style.Panel.Header.Height = _themeProxy.GetInt(sRoot + "PanelHeader\\Height", Style.Panel.Header.Height);
					Style.Section.Header.Font = _themeProxy.GetMergedFont(sRoot + "SectionHeader\\Font", this.Font);
					Style.Section.Header.Height = _themeProxy.GetInt(sRoot + "SectionHeader\\Height", Style.Section.Header.Height);

					Style.Section.Header.Indent = _themeProxy.GetInt(sRoot + "SectionHeader\\Indent", Style.Section.Header.Indent);
					this.StripHeight = _themeProxy.GetInt(sRoot + "StripHeight", this.StripHeight);

					if (_themeProxy.HasValue(sRoot + "Button\\Margins"))
					{
						// A single integer from the theme becomes equal padding on all four sides.
						Style.Button.Margins = new Padding(_themeProxy.GetInt(sRoot + "Button\\Margins", 0));
					}
					if (_themeProxy.HasValue(sRoot + "Grip\\Margins"))
					{
						Style.Grip.Margins = new Padding(_themeProxy.GetInt(sRoot + "Grip\\Margins", 0));
					}
					if (_themeProxy.HasValue(sRoot + "Grip\\Height"))
					{
						Style.Grip.Height = _themeProxy.GetInt(sRoot + "Grip\\Height", Style.Grip.Height);
					}

					string key = sRoot + "Button\\MoreButtonImage";
					if (_themeProxy.HasValue(key))
					{
						Style.Button.MoreButtonImage = _themeProxy.GetImage(key);
					}
					else
					{
						// Without an image key any earlier custom image is removed, which also
						// narrows MoreButtonWidth back to 18.
						Style.Button.MoreButtonImage = null;
					}
				}
				else
				{
					this.ResetTheme();
					VisualStyle = visualStyle;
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
		#endregion


		#region class C1NavBarControlCollection and VisualStyleConverter
		/// <summary>
		/// Represents a collection of navigation bar pages.
		/// </summary>
		private class C1NavBarControlCollection : Control.ControlCollection
		{
			/// <summary>
			/// Initializes an instance of the <see cref="C1NavBarControlCollection"/> class.
			/// </summary>
			public C1NavBarControlCollection(C1NavBar owner)
				: base(owner)
			{
				_owner = owner;
			}

			/// <summary>
			/// Adds a navbar page to this navbar.
			/// </summary>
			public override void Add(Control value)
			{
				// The panel collection is notified before and after the base add. Any exception
				// from these steps is shown as a message in the designer and rethrown at run time.
				try
				{
					_owner.Panels.ControlsPageAdding(value, false);
					base.Add(value);
					_owner.Panels.ControlsPageAdded(value, false);
				}
				catch
				{
					if (_owner.IsDesignMode)
						MessageBox.Show(Strings.OnlyPanelsAllowedMessage);
					else
						throw;
				}
			}

			public override void Remove(Control value)
			{
				// The index is read before removal, so both notifications get the position the
				// control had.
				int index = base.IndexOf(value);
				_owner.Panels.ControlsPageRemoving(value, index, false);
				base.Remove(value);
				_owner.Panels.ControlsPageRemoved(value, index, false);
			}

			#region ** fields
			private C1NavBar _owner;
			#endregion
		}

		/// <summary>
		/// Provides a type converter to convert <see cref="VisualStyle"/> values to and from other representations."/> 
		/// </summary>
		private class VisualStyleConverter : EnumConverter
		{
			public VisualStyleConverter(Type type)
				: base(type)
			{
			}

			public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
			{
				// In the property grid, Custom is shown with a suffix: the theme-applied text when
				// a theme is active, else the base style's name.
				if (context != null)
				{
					C1NavBar nb = context.Instance as C1NavBar;
					if (destinationType == typeof(System.String) && (VisualStyle)value == VisualStyle.Custom)
					{
						return string.Format("{0} ({1})", VisualStyle.Custom, ((C1.Win.Themes.Shared.IC1ThemeControlEx)nb).UseTheme ? C1.Win.Command.Localization.Strings.ThemeApplied : nb.VisualStyleBase.ToString());
					}
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}

			public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				// Any string starting with "Custom (" converts back to Custom, so the suffixed
				// display text can be read back.
				if ((value is string) && ((string)value).StartsWith(String.Format("{0} (", VisualStyle.Custom)))
				{
					return VisualStyle.Custom;
				}
				return base.ConvertFrom(context, culture, value);
			}
		}

		#endregion
	}
}
