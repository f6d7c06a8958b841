/*
 * Places a shared command on a menu, toolbar or holder as a link with its own presentation
 * overrides: text, tooltip, delimiter, padding, button look and merge settings. The owning bar
 * calls Measure for a size, positions the link through SetBounds, SetSize or SetLocation, then
 * calls Layout to derive image, text, check, arrow and outer rectangles, and Draw or DrawMenu
 * paints from those rectangles. Property setters clear the cached measurement through
 * InvalidateLayout and ask the bar to refresh. When the command is a CalviNixControl, the link
 * parents that control to the bar's control or menu form and positions it. Click counters rank
 * links for hiding non-recent ones, and CheckLinkRecursion stops a menu from being linked inside
 * itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// This component can be added to a menu or toolbar as a 
	/// <b>command link</b>. 
	/// It is an alternative to <see cref="CalviNixControl"/>, which allows you to add a 
	/// separate <i>item control</i> to a menu or toolbar. By using command links and 
	/// <b>commands</b> (<see cref="CalviNixHolder"/>), you can declare and initialize application-specific 
	/// commands just once (in a <see cref="CalviNixHolder"/> object), and then add links to the 
	/// commands to one or more toolbars, menus, or context menus.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The command link contains different presentations (text, tooltip text, image)
	/// for the command represented by the <see cref="Command"/> property.
	/// </para>
	/// <para>
	/// As a result, you can have the same command displayed differently on different toolbars.
	/// All of the links to the command use its executable code (event handler) defined in the 
	/// command holder (<see cref="CalviNixHolder"/>); however, to simplify the distinction 
	/// between the links in the Visual Studio design environment (for example, when you are 
	/// assigning shortcut keys), you can provide different values in the <see cref="Text"/>
	/// and <see cref="ToolTipText"/> properties of links pointing to the same command.
	/// </para>
	/// </remarks>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    [DesignerCategory("Component")]
    [Designer(typeof(CalviNixLinkDesigner))]
	[Serializable()]
	public class CalviNixLink : Component
	{
		#region Fields (81)

		/// <summary>
		/// Position and size assigned by the owning bar; Layout derives every inner rectangle from
		/// it, and an empty value makes Layout clear them all.
		/// </summary>
		private Rectangle _bounds = Rectangle.Empty;
		/// <summary>
		/// Directly assigned bar, which takes precedence over the bar of _parentLinks in the Bar
		/// getter.
		/// </summary>
		private IBarInternal _bar;

		/// <summary>
		/// Collection holding this link; its Bar is the fallback owner, and its _suspended counter
		/// lets InvalidateLayout skip refreshing.
		/// </summary>
		[NonSerialized]
        CalviNixLinks _parentLinks;

		/// <summary>
		/// Defaults to true; pushed to menu commands as ShowVerticalSeparator when a command is
		/// assigned, and shared with sibling links by the VerticalSeparator setter.
		/// </summary>
		private bool _verticalSeparator = true;

        /// <summary>
        /// Linked command, or null for none; the Command getter substitutes CalviNix.Empty so
        /// callers of the property never get null.
        /// </summary>
        [NonSerialized]
		private CalviNix _command;
        
        /// <summary>
        /// Fallback command set by CloneForMerge when the command is a CalviNixControl; Text,
        /// NestedControl and CanShowImage consult it when the primary command gives nothing.
        /// Attaching a new non-empty command and Dispose both clear it.
        /// </summary>
        [NonSerialized]
        private CalviNix _clone;
        
        /// <summary>
        /// True on copies made by CloneForMerge unless the caller passes false.
        /// </summary>
        private bool _clonedForMerge = false;
        
        /// <summary>
        /// Link-level text override; empty input is stored as null so the getter falls back to the
        /// command text.
        /// </summary>
        private string _text;

		private string _tooltiptext;

        private bool _delimiter;
        /// <summary>
        /// Added to the measured size in Measure and removed from Bounds in Layout.
        /// </summary>
        private Padding _padding = Padding.Empty;

		/// <summary>
		/// Default means GetEffectiveButtonLook picks the look from the owner bar.
		/// </summary>
		private ButtonLookFlags _buttonLook;

		private MenuMerge _mergeType;
        
        private int _mergeOrder;

		/// <summary>
		/// Set at the start of Dispose so the InvalidateLayout caused by clearing Command does not
		/// refresh the bar.
		/// </summary>
		private bool _disposing;
        
        private bool _defaultItem;
        
		private bool _ownerDraw;

        private bool _newColumn;

        private bool _alwaysRecent;

        /// <summary>
        /// Together with _runCount and _clickOrder, updated only by RecordClick and combined by
        /// GetSortKey.
        /// </summary>
        private int _clickCount;

        private int _clickOrder;

        private int _runCount;

        private int _index;

		/// <summary>
		/// Starts at 100 and is set with _index by SetPlacement; IsRecentLink compares it with the
		/// holder's RecentLinksThreshold.
		/// </summary>
		private int _percent = 100;

        private int _sortOrder;

		#region temporary runtime variables

		/// <summary>
		/// Visual state written by SetState and exposed through State for the renderer.
		/// </summary>
		private ItemStateEnum _state;

		/// <summary>
		/// Inner rectangles computed by Layout from Bounds; Layout resets them all to empty when
		/// Bounds is empty.
		/// </summary>
		private Rectangle _imgRect = Rectangle.Empty;
		private Rectangle _textRect = Rectangle.Empty;
		private Rectangle _outRect = Rectangle.Empty;
		private Rectangle _arrowRect = Rectangle.Empty;
        /// <summary>
        /// Re-entrancy guard for AttachNestedControl and DetachNestedControl;
        /// DetachNestedControl(false) leaves it set until ResetSettingParent clears it.
        /// </summary>
        private bool _settingParent = false;
        private Rectangle _checkRect = Rectangle.Empty;

        /// <summary>
        /// Returns the same object as Bar, typed as ICalviNixBar; drawing reads its Horizontal flag
        /// to orient the insertion line.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ICalviNixBar CommandBar
        {
            get
            {
                return Bar;
            }
        }
        /// <summary>
        /// Space reserved for the nested control plus frame and padding, computed in Measure;
        /// Layout subtracts its width from the text area.
        /// </summary>
        private Rectangle _ctrlRect = Rectangle.Empty;

        /// <summary>
        /// Nested control bounds captured in Measure; a size mismatch with the control forces a
        /// remeasure, and Layout sets its Location for PositionNestedControl to apply.
        /// </summary>
        private Rectangle _ctrlBounds = Rectangle.Empty;

		/// <summary>
		/// Text width from the last Measure, reused by Layout for centering content and sizing
		/// caption text.
		/// </summary>
		private int _textWidth;

		/// <summary>
		/// '-' text for separator link.
		/// </summary>
		internal const string c_separatorText = "-";

        /// <summary>
        /// With _measuredSize, caches the Measure result until InvalidateLayout clears the flag.
        /// </summary>
        private bool _measured;

		private Size _measuredSize = Size.Empty;

		private bool _overArrow;

        /// <summary>
        /// Cached results of CanShowImage and CanShowText, refreshed by Measure, Layout, Draw and
        /// RefreshImageState.
        /// </summary>
        private bool _canShowImage;

        private bool _canShowText;

        // Accessibility
        [NonSerialized]
        private AccessibleObject _acc;

		#endregion


		#endregion // Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixLink"/> class.
		/// </summary>
		public CalviNixLink()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixLink"/> class with the specified command.
		/// </summary>
		/// <param name="command"><see cref="Command"/> Value.</param>
		public CalviNixLink(CalviNix command)
		{
			// Goes through the Command setter so the link is registered with the command and
			// checked for recursion.
			Command = command;
		}

		///<summary>Adding a link to visible items collection of specified bar (the constructor extensively used by runtime code)</summary>
		internal CalviNixLink(CalviNix com, C1VisibleLinks links)
		{
			// The bar is stored in the field before Command is assigned, so the setter's recursion
			// check runs against this bar; the Bar setter and its nested-control attach are
			// bypassed.
			if (links.Bar != null) _bar = links.Bar;
			Command = com;
		}

		/// <summary>
		/// Used by CloneForMerge: the copy subscribes to the source link's DelimiterChanged so it
		/// keeps following the source's Delimiter.
		/// </summary>
		internal CalviNixLink(CalviNix com, CalviNixLink cl)
		{
			Command = com;
			cl.DelimiterChanged += new EventHandler(cl_DelimiterChanged);
		}

		void cl_DelimiterChanged(object sender, EventArgs e)
		{
			// Copies the new Delimiter through the property, so the copy invalidates its layout
			// and raises its own DelimiterChanged.
			Delimiter = ((CalviNixLink)sender).Delimiter;
		}

		#endregion // Constructors

		#region Methods (48)

		// Public Methods (2) 

        /// <summary>
        /// Reclaims all system resources.
        /// </summary>
		protected override void Dispose(bool disposing)  
		{
			// Must be set before Command is cleared so InvalidateLayout returns without touching
			// the bar.
			_disposing = true;

			// The Command setter unregisters this link from its command and raises CommandChanged.
			Command = null;
			_clone = null;
            _parentLinks = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns an instance of the System.Windows.Forms.AccessibleObject class for the System.Windows.Forms.Control.
		/// </summary>
		/// <returns>The System.Windows.Forms.AccessibleObject for the System.Windows.Forms.Control.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual AccessibleObject CreateAccessibilityInstance()
		{
			return new CommandLinkAccessibleObject(this);
		}

		#endregion

        #region Accessibility

        ///<summary>Gets the AccessibleObject assigned to the link.</summary>
        public AccessibleObject AccessibilityObject
        {
            get
            {
                // Created lazily on first access and reused afterwards; SetState casts it to
                // CommandLinkAccessibleObject to report state changes.
                if (_acc == null)
                {
                    _acc = CreateAccessibilityInstance();
                }

                return _acc;
            }
        }

        #endregion

		#region Events (11)


		/// <summary>
		/// Occurs when the value of the <see cref="Command"/> property of the command
		/// link changes.
		/// </summary>
		[C1Description("CalviNixLink.CommandChanged", "Occurs when the value of the Command property of the command link changes.")]
		public event EventHandler CommandChanged
		{
			// Each event is backed by a private delegate field declared near the end of the class
			// and raised by the matching protected On... method.
			add { _commandChangedEvent += value; }
			remove { _commandChangedEvent -= value; }
		}

		[C1Description("CalviNixLink.ToolTipChanged", "Event fired when the ToolTip property of commandlink is changed.")]
		public event EventHandler ToolTipChanged
		{
			add { _toolTipChangedEvent += value; }
			remove { _toolTipChangedEvent -= value; }
		}
		
		[C1Description("CalviNixLink.TextChanged", "Event fired when the Text property of commandlink is changed.")]
		public event EventHandler TextChanged
        {
			add { _textChangedEvent += value; }
			remove { _textChangedEvent -= value; }
        }
		
		[C1Description("CalviNixLink.DelimiterChanged", "Event fired when the Delimiter property of commandlink is changed.")]
		public event EventHandler DelimiterChanged
        {
			add { _delimiterChangedEvent += value; }
			remove { _delimiterChangedEvent -= value; }
        }

		[C1Description("CalviNixLink.ButtonLookChanged", "Event fired when the ButtonLook property of commandlink is changed.")]
		public event EventHandler ButtonLookChanged
        {
			add { _buttonLookChangedEvent += value; }
			remove { _buttonLookChangedEvent -= value; }
        }

		[C1Description("CalviNixLink.AlwaysRecentChanged", "Event fired when the AlwaysRecent property of commandlink is changed.")]
		public event EventHandler AlwaysRecentChanged
        {
			add { _alwaysRecentChangedEvent += value; }
			remove { _alwaysRecentChangedEvent -= value; }
        }

		[C1Description("CalviNixLink.MergeTypeChanged", "Event fired when the MergeType property of commandlink is changed.")]
		public event EventHandler MergeTypeChanged
		{
			add { _mergeTypeChangedEvent += value; }
			remove { _mergeTypeChangedEvent -= value; }
        }

		[C1Description("CalviNixLink.MergeOrderChanged", "Event fired when the MergeOrder property of commandlink is changed.")]
		public event EventHandler MergeOrderChanged
		{
			add { _mergeOrderChangedEvent += value; }
			remove { _mergeOrderChangedEvent -= value; }
		}
		
		[C1Description("CalviNixLink.NewColumnChanged", "Event fired when the NewColumn property of commandlink is changed.")]
		public event EventHandler NewColumnChanged
		{
			add { _newColumnChangedEvent += value; }
			remove { _newColumnChangedEvent -= value; }
        }

        [C1Description("CalviNixLink.Invoke", "Fired before the link is invoked.")]
		internal event EventHandler BeforeInvoke;
		/// <summary>
		/// Raises the internal BeforeInvoke event with this link as sender.
		/// </summary>
		protected internal virtual void OnInvoke(EventArgs e)
		{
			if (BeforeInvoke != null) BeforeInvoke(this, e);
		}

		#endregion

		#region Properties (36)

		#region DesignerSerializationVisible.Hidden

		/// <summary>
		/// Gets the command link position and size.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Rectangle Bounds
		{
			get { return _bounds; }
		}

		/// <summary>
		/// Gets the parent bar (menu, toolbar, command holder) of the command link.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IBarInternal Bar
		{
			get
			{
				// A bar assigned directly wins; otherwise the bar of the containing collection is
				// used, and null when neither exists.
				if (_bar != null)
					return _bar;

				if (_parentLinks != null)
					return _parentLinks.Bar;

				return null;
			}
			set
			{
				// The recursion check runs only when the bar changes; if it fails, the old bar
				// stays and no attach or detach happens.
				if (_bar != value)
				{
					if (!CheckLinkRecursion(this, Command, value))
						return;
					_bar = value;					
				}

				// Runs even when the value is unchanged, re-parenting the nested control to the
				// current owner or removing it when the bar is null.
				if (_bar != null)
					AttachNestedControl();
				else
					DetachNestedControl();
			}
		}
        /// <summary>
        /// Gets the image rectangle (coordinates are relative to link off-set).
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle ImageRect
		{
			get { return _imgRect; }
		}

        /// <summary>
        /// Gets text rectangle.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle TextRect
		{
			get { return _textRect; }
		}

        /// <summary>
        /// Gets check rect of image link for calculation of inner glyph rect.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle CheckRect
        {
            get { return _checkRect; }
        }

        /// <summary>
        /// Gets the default text of a new command link.
        /// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public static string DefaultText
        {
            // Localized placeholder text; the Command setter compares _text with it in design
            // mode.
            get { return Strings.NewCommandText; }
        }

		#endregion

		#region DesignerSerializationVisibility.Visible

		/// <summary>
		/// Gets or sets the linked command.
		/// </summary>
		[C1Description("CalviNixLink.Command", "Gets or sets the linked command.")]
		[C1Category("Behavior")]
		public CalviNix Command
        {
			get 
			{
				// Never returns null: a missing command is reported as the CalviNix.Empty
				// sentinel.
				if (_command != null)
					return _command;
				else
					return CalviNix.Empty;
			}
            set
            {
				// Reassigning the same command does nothing, so no event is raised.
				if (_command == value) 
					return;

				// unlink existing command
				if (_command != null && _command != CalviNix.Empty)
					_command.RemoveCommandLink(this);
				
				// checking recursive links
				if (!CheckLinkRecursion(this, value, Bar))
					return;
				
				_command = value;

				// pass the VerticalSeparator value to the menu
				CalviNixMenu command = _command as CalviNixMenu;
				// Menu commands take the link's separator setting when attached.
				if (command != null)
					command.ShowVerticalSeparator = VerticalSeparator;

				// link new command
				if (_command != null && _command != CalviNix.Empty)
				{
					// A real command replaces any fallback clone before registering this link with
					// it.
					_clone = null;
					_command.AddCommandLink(this);
				}

				// set default text in designer mode if text is empty
				if (DesignMode && _text == DefaultText && _command != null && !MiscHelper.IsEmptyString(_command.Text) && _command.Owner != null && !_command.Owner.IsInitializing)
					_text = null;

				// Invalidation comes before the event, so handlers see a cleared measurement
				// cache.
				InvalidateLayout();
				OnCommandChanged(EventArgs.Empty);
            }
		}
		protected internal void ResetCommand()
		{
			// Clears the field directly, without unregistering from the command, invalidating
			// layout or raising CommandChanged.
			_command = null;
		}

		protected internal bool ShouldSerializeCommand()
		{
			// Only a real command is serialized; null and the Empty sentinel are not.
			return _command != null && !(_command == CalviNix.Empty);
		}

		internal void ResetSettingParent()
		{
			_settingParent = false;
		}

		/// <summary>
		/// Gets or sets whether the link is always recent (never hidden when non-recent links are hidden).
		/// </summary>
		[C1Description("CalviNixLink.AlwaysRecent", "Gets or sets the value indicating whether the item is always recent (is never hidden when hiding non-recent links is on)")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool AlwaysRecent
        {
			get { return _alwaysRecent; }
            set
            {
				// Recency affects which links are shown, so a change invalidates layout before
				// raising the event.
				if (_alwaysRecent != value)
                {
					_alwaysRecent = value;
					InvalidateLayout();
					OnAlwaysRecentChanged(EventArgs.Empty);
                }
            }
        }

		/// <summary>
		/// Gets or sets the text of the command link.
		/// </summary>
		[C1Description("CalviNixLink.Text", "If set, overrides the Command text.")]
		[C1Category("Appearance")]
		[Localizable(true)]
		public string Text
        {
            get
            {
				// Lookup order: override, then command text, then fallback clone text, then empty.
				// A null _command with a clone whose text is "Find" yields "Find".
				if (_text != null && _text.Length > 0)
					return _text;

				if (_command != null)
					return _command.Text;

				if (_clone != null)
					return _clone.Text;

				return string.Empty;
			}
			set
			{
				if (_text != value)
				{
					// Null and empty are both stored as null, which makes ShouldSerializeText
					// false and restores the fallback chain.
					if (value == null || value.Length == 0)
						_text = null;
					else
				        _text = value;

					InvalidateLayout();
					OnTextChanged(EventArgs.Empty);
				}
			}
		}

		public bool ShouldSerializeText()
		{
			// True only when a text override exists.
			return _text != null;
		}

		public void ResetText()
		{
			// Goes through the setter so layout is invalidated and TextChanged is raised.
			Text = null;
		}

		/// <summary>
		/// Gets or sets the tooltip text of the command link.
		/// </summary>
		[C1Description("CalviNixLink.ToolTipText", "If set, overrides the Command tooltip text.")]
		[C1Category("Appearance")]
		[Localizable(true)]
		public string ToolTipText
        {
            get
            {
				// Falls back to the command tooltip only; unlike Text, the fallback clone is not
				// consulted.
				if (_tooltiptext != null && _tooltiptext.Length > 0)
					return _tooltiptext;

				if (_command != null)
					return _command.ToolTipText;

				return string.Empty;
			}
			set
			{
				if (_tooltiptext != value)
				{
					if (value == null || value.Length == 0)
						_tooltiptext = null;
					else
						_tooltiptext = value;

					// A tooltip change raises ToolTipChanged without invalidating layout.
					OnToolTipChanged(EventArgs.Empty);
				}
			}
		}

		public bool ShouldSerializeToolTipText()
		{
			return _tooltiptext != null;
		}

		public void ResetToolTipText()
		{
			ToolTipText = null;
		}

        /// <summary>
        /// Gets or sets a value indicating whether this item is default in
        /// a dropdown or context menu.
        /// </summary>
        [C1Description("CalviNixLink.DefaultItem", "Gets or sets a value indicating whether this item is default in a dropdown or context menu.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool DefaultItem
        {
            get
            {
                return _defaultItem;
            }
            set
            {
                if (_defaultItem != value)
                {
                    _defaultItem = value;
                    // Only repaints the bar; the cached measurement is kept.
                    if (Bar != null) Bar.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is owner-drawn.
        /// </summary>
        [C1Description("CalviNixLink.OwnerDraw", "Gets or sets a value indicating whether this item is owner-drawn.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool OwnerDraw
        {
            get
            {
                return _ownerDraw;
            }
            set
            {
                if (_ownerDraw != value)
                {
                    _ownerDraw = value;
                    // Only repaints the bar; the cached measurement is kept even though Measure
                    // and Layout consult OwnerDraw.
                    if (Bar != null) Bar.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a delimiter should be drawn
        /// before this item.
        /// </summary>
		[C1Description("CalviNixLink.Delimiter", "Gets or sets a value indicating whether a delimiter should be drawn before this item.")]
		[C1Category("Appearance")]
		[DefaultValue(false)]
        public bool Delimiter
        {
            get
            {
				return _delimiter;
            }
            set
            {
				if (_delimiter != value)
				{
					_delimiter = value;

	                // Delimiter width enters Measure and Layout, so the cached size must be
	                // dropped.
	                InvalidateLayout();
				    OnDelimiterChanged(EventArgs.Empty);
				}
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges
        /// and its content.
        /// </summary>
		[C1Description("CalviNixLink.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
		[C1Category("Appearance")]
        public Padding Padding
        {
			get { return _padding; }
            set
            {
				// Padding is added in Measure and removed in Layout, so a change forces a
				// remeasure.
				if (_padding != value)
				{
					_padding = value;

	                InvalidateLayout();
				}
            }
        }
		protected internal void ResetPadding()
		{
			// Goes through the setter so the layout is invalidated.
			Padding = Padding.Empty;
		}
		protected internal bool ShouldSerializePadding()
		{
			return Padding != Padding.Empty;
		}

        /// <summary>
        /// Gets or sets the value indicating whether this link
        /// starts a new column in the menu
        /// </summary> 
		[C1Description("CalviNixLink.NewColumn", "Gets or sets the value indicating whether this link starts a new column in the menu")]
		[C1Category("Appearance")]
        [DefaultValue(false)]
        public bool NewColumn
        {
			get { return _newColumn; }
            set
            {
				// Only raises NewColumnChanged; layout is not invalidated here.
				if (_newColumn != value)
				{
					_newColumn = value;
					OnNewColumnChanged(EventArgs.Empty);
				}
            }
        }

        /// <summary>
        /// Gets or sets a value controlling how to show the item.
        /// </summary>
		[C1Description("CalviNixLink.ButtonLook", "Gets or sets a value controlling how to show the item.")]
		[C1Category("Appearance")]
        [DefaultValue(ButtonLookFlags.Default)]
        public ButtonLookFlags ButtonLook
        {
			get { return _buttonLook; }
			set 
			{ 
				// ButtonLook decides whether image and text are shown, which changes the measured
				// size.
				if (_buttonLook != value)
				{
					_buttonLook = value;
					InvalidateLayout();
					OnButtonLookChanged(EventArgs.Empty);
				}
			}
        }

		#region Merge options

		/// <summary>
        /// Gets or sets a value indicating the behavior of this menu item
        /// when its menu is merged with another.
        /// </summary>
		[C1Description("CalviNixLink.MergeType", "Gets or sets a value indicating the behavior of this menu item when its menu is merged with another.")]
		[C1Category("Behavior")]
		[DefaultValue(MenuMerge.Add)]
        public MenuMerge MergeType
        {
            get
            {
                return _mergeType;
            }
            set
            {
                if (_mergeType != value)
                {
                    // Stored and announced only; no layout invalidation.
                    _mergeType = value;

					OnMergeTypeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the relative position of the menu 
        /// item when it is merged with another. Menu items are collocated in
        /// ascending order.
        /// </summary>
		[C1Description("CalviNixLink.MergeOrder", "Gets or sets a value indicating the relative position of the menu item when it is merged with another.")]
		[C1Category("Appearance")]
        [DefaultValue(0)]
        public int MergeOrder
        {
            get
            {
                return _mergeOrder;
            }
            set
            {
                if (_mergeOrder != value)
                {
                    // Stored and announced only; no layout invalidation.
                    _mergeOrder = value;
					OnMergeOrderChanged(EventArgs.Empty);
                }
            }
        }

		#endregion

		/// <summary>
		/// Gets or sets a value determining the relative position of the item.
		/// </summary>
		[C1Description("CalviNixLink.SortOrder", "Gets or sets a value determining the relative position of the item.")]
		[C1Category("Appearance")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(0)]
		public int SortOrder
		{
			get { return _sortOrder; }
			set
			{
				// Set without change check, event or invalidation.
				_sortOrder = value;
			}
		}

		#endregion

		#region Temporary properties
		/// <summary>
		/// Gets linked command enabled value.
		/// </summary>
		[C1Description("CalviNixLink.Enabled", "Shortcut to linked command's Enabled property.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Enabled
        {
			get
			{
				// Reports enabled in customize mode even when the command is disabled; only the
				// directly assigned _bar is checked, not the collection's bar.
				return Command.Enabled || (_bar != null && _bar.CustomizeMode);
			}
        }

		/// <summary>
		/// Gets linked command visible value.
		/// </summary>
		[C1Description("CalviNixLink.Visible", "Shortcut to linked command's Visible property.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Visible
        {
			get { return Command.Visible; }
        }

		/// <summary>
		/// Gets linked command state.
		/// </summary>
		[C1Description("CalviNixLink.State", "Gets the current state of the command link (normal, hot, pressed, open).")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemStateEnum State
		{
			get { return _state; }
		}

		/// <summary>
		/// Gets linked command IsParent.
		/// </summary>
		[C1Description("CalviNixLink.IsEnabledParent", "Returns true if the linked command is enabled and contains a submenu.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEnabledParent
        {
			// True only for a command that both has a submenu and is enabled.
			get { return Command.IsParent && Command.Enabled; }
        }

		/// <summary>
		/// Gets the index of link in the holder's Collection.
		/// </summary>
		[C1Description("CalviNixLink.Index", "Gets the current index in CommandLinks collection for recent links.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get { return _index; }
		}

		/// <summary>
		/// Gets command link parent object (command bar or command holder).
		/// </summary>
		[C1Description("CalviNixLink.Owner", "Gets the object (menu, toolbar etc.) containing this command link.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner
        {
            get 
            {
				// Same object as Bar, exposed as object.
				return Bar;
			}
        }

		#region service link properties

		/// <summary>
		/// Gets a whether a command is a service link (More button).
		/// </summary>
		[C1Description("CalviNixLink.IsServiceLink", "Indicates whether this link is a service link (more, customize, scroll button).")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsServiceLink
        {
			// A service link is one whose command carries the Service role.
			get { return Command != null && Command.ServiceFlag == CommandRole.Service; }
        }

		/// <summary>
		/// Gets a whether a command is a More link.
		/// </summary>
		[C1Description("CalviNixLink.IsMoreLink", "Indicates whether this link is a More link.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsMoreLink
		{
			// A More link is a service link with a menu command that is not a toolbar customize
			// link.
			get { return IsServiceLink && !(this is ToolBarCustomizeLink) && Command is CalviNixMenu; }
		}
		#endregion

		#region Internal properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal CalviNixLinks ParentLinks
		{
			get { return _parentLinks; }
			set
			{
				// Compares the bars of the old and new collections, checks recursion against the
				// new bar, and raises OwnerBarChanged only when those bars differ.
				if (_parentLinks != value)
				{
					IBarInternal old = null;
					if (_parentLinks != null)
						old = _parentLinks.Bar;

					IBarInternal now = null;
					if (value != null)
						now = value.Bar;

					// On failure the link keeps its old collection and no event is raised.
					if (!CheckLinkRecursion(this, Command, now))
						return;
					_parentLinks = value;

					// notify command that owner menu has changed
					if (OwnerBarChanged != null && old != now)
						OwnerBarChanged(this, new OwnerChangedEventArgs(old, now));
				}
			}
		}
		
		#region delimiter  properties

		/// <summary>
		/// Determines if the link is a separator link.
		/// </summary>
		internal bool IsSeparator
		{
			// Compares the effective Text, so either the link override or the command text can
			// make a separator.
			get { return Text == "-"; }
		}

		/// <summary>
		/// Determines if command represents caption bar.
		/// </summary>
		internal bool IsCaptionOnly
		{
			get
			{
				// Only a link without its own command on a bar-like menu can be a caption. After
				// trimming, the text must be longer than two characters and start and end with
				// '-': " -Tools- " qualifies, "--" does not.
				if (_command == null)
				{
					ICalviNixBar command = Bar;
					if (command != null && command.BarLikeMenu)
					{
						string text = Text.Trim();
						if (text.Length > 2)
							return text[0] == '-' && text[text.Length - 1] == '-';
					}
				}
				return false;
			}
		}

		#endregion

        internal void SetState(ItemStateEnum itemStateEnum)
        {
			// The accessibility notification receives the requested state even when a
			// CalviNixControl with HotFrame None has Hot turned into Normal outside design mode.
			if (_state != itemStateEnum)
			{
				_state = itemStateEnum;
				var cc = Command as CalviNixControl;
				if (cc != null && cc.HotFrame == HotFrameEnum.None && !DesignMode && _state == ItemStateEnum.Hot)
					_state = ItemStateEnum.Normal;

				((CommandLinkAccessibleObject)AccessibilityObject).NotifyStateChanged(itemStateEnum);
			}
		}

        internal Rectangle OuterRect
		{
			get { return _outRect; }
		}

        internal Rectangle ArrowRect
		{
			get { return _arrowRect; }
		}

        internal bool IsSubmenuOpen
		{
			get 
			{
                // Open means the command has a submenu that is on the current popup stack; with a
                // bar in design mode this is always false.
                bool ret = Command.IsParent && CalviNixStack.CurrentStack.Contains(Command);
			    if (Bar != null) return (ret && !Bar.DesignMode);

			    return ret; 
			}
		}

        internal CalviNix FallbackCommand
        {
            get
            {
                return _clone;
            }
        }

        internal int Percent
        {
            get
            {
                return _percent;
            }
        }

		/// <summary>
		/// Indicates whether recent links logic required in this command link or not.
		/// </summary>
		internal bool IsRecentLink
        {
            get
            {
                // Recency logic is off (every link counts as recent) without a bar or holder, or
                // when the threshold is 100 or more. Otherwise a link is recent when its percent
                // exceeds the threshold, e.g. 45 over 30, or when the holder's RecentLinksRunCount
                // exceeds the static run count.
                return (Bar == null || Bar.CommandHolder == null || //
                        Bar.CommandHolder.RecentLinksThreshold >= 100 || _percent > Bar.CommandHolder.RecentLinksThreshold || //
                        Bar.CommandHolder.RecentLinksRunCount > CalviNixHolder.s_runCount);
            }
        }
        internal Control ParentControl
		{
			get
            {
                // Prefers the bar's control, then its menu form, and returns null without a bar or
                // when both are missing.
                Control c = null;
                if (Bar != null)
                {
                    if (Bar.Control != null)
                    {
                        c = Bar.Control;
                    }
                    else if (Bar.MenuForm != null)
                    {
                        c = Bar.MenuForm;
                    }
                }
                return c;
            }
		}
        internal bool IsMeasured
        {
            get
            {
                return _measured;
            }
            set
            {
                _measured = value;
            }
        }

        internal Size MeasuredSize
        {
            get
            {
                return _measuredSize;
            }
        }

        internal int ClickCount
        {
            get
            {
                return _clickCount;
            }
            set
            {
                _clickCount = value;
            }
        }

        internal int ClickOrder
        {
            get
            {
                return _clickOrder;
            }
            set
            {
                _clickOrder = value;
            }
        }

        internal int RunCount
        {
            get
            {
                return _runCount;
            }
            set
            {
                _runCount = value;
            }
        }

        internal bool IsClonedForMerge
        {
            get
            {
                return _clonedForMerge;
            }
        }
        internal bool IsInsertionPoint
        {
            get
            {
                // An active drag decides alone; otherwise the designer helper is asked only in
                // design mode.
                if (CommandLinkDragger.IsActive)
                    return CommandLinkDragger.IsHighlighting(this);

                if (_bar.DesignMode && CalviNix.BarDesignerHelper != null)
                {
                    IBarDesignerOptions helper = CalviNix.BarDesignerHelper.GetBarDesigner(_bar);
                    if (helper != null)
                    {
                        return helper.IsOverLink(this);
                    }
                }
                return false;
            }
        }

        internal bool IsOverArrow
        {
            get
            {
                return _overArrow;
            }
            set
            {
                _overArrow = value;
            }
        }
        internal bool CanDragDrop
        {
            get
            {
                // True only for the link being dragged on a bar that allows drag and drop.
                return (CommandLinkDragger.IsDraggedLink(this) && Bar.AllowDragDrop);
            }
        }

        internal ArrowLayout ArrowKind
        {
            get
            {
                // No arrow rect means a plain button; an arrow covering the whole outer rect
                // (Layout does this for service links) means Split; a separate arrow strip means
                // Dropdown.
                if (_arrowRect.IsEmpty)
                    return ArrowLayout.Button;

                if (_arrowRect == _outRect)
                    return ArrowLayout.Split;

                return ArrowLayout.Dropdown;
            }
        }

        internal bool VerticalSeparator
        {
            get
            {
                return _verticalSeparator;
            }
            set
            {
                // The early return also ends the recursion below, since every sibling, this link
                // included, already holds the new value when revisited.
                if (_verticalSeparator == value) 
                    return;

                _verticalSeparator = value;

                if (_parentLinks == null) 
                    return;

                // Pushes the value to every link in the same collection and to each menu command
                // they point to.
                foreach (CalviNixLink link in _parentLinks)
                {
                    link.VerticalSeparator = _verticalSeparator;
                    // pass the VerticalSeparator value to the menu
                    CalviNixMenu command = link.Command as CalviNixMenu;
                    if (command != null)
                        command.ShowVerticalSeparator = _verticalSeparator;
                }
            }
        }
		#endregion
		// internal events
        internal event OwnerChangedEventHandler OwnerBarChanged;
        #endregion
        #endregion

		#region Methods

		/// <summary>
		/// These setters change Bounds only; Layout must run again to update the inner rectangles.
		/// </summary>
		internal void SetBounds(Rectangle rect)
		{
			_bounds = rect;
		}
		internal void SetSize(int a_, int b_)
		{
			_bounds.Width = a_;
			_bounds.Height = b_;
		}
		internal void SetLocation(int a_, int b_)
		{
			_bounds.X = a_;
            _bounds.Y = b_;
		}

        internal CalviNixLink CloneForMerge(bool cloned = true)
        {
            // For a control command this link remembers it as fallback, so NestedControl and
            // CanShowImage still find the control if Command is later cleared.
            if (Command is CalviNixControl)
                _clone = Command;
            
            // The copy shares the command and copies presentation and merge fields; click
            // counters, AlwaysRecent, DefaultItem, OwnerDraw and NewColumn stay at their defaults.
            return new CalviNixLink(Command, this) { _clonedForMerge = cloned, _text = _text, _buttonLook = _buttonLook, 
                                    _delimiter = _delimiter, _padding = _padding, _mergeOrder = _mergeOrder, 
                                    _mergeType = _mergeType, _tooltiptext = _tooltiptext };
        }

        internal void RefreshImageState(IBarInternal bar)
        {
			// Refreshes the cached image flag for the given bar without a full Measure or Layout.
			_canShowImage = CanShowImage(bar);
        }

		/// <summary>
		/// Gets nested control if present.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Control NestedControl
		{
			get
			{
				// Prefers the control of the current command and falls back to the clone's
				// control.
				Control nested = null;
                if (_command is CalviNixControl)
                    nested = ((CalviNixControl)_command).Control;
                if (nested == null && _clone is CalviNixControl)
                    nested = ((CalviNixControl)_clone).Control;

                return nested;
			}
		}

        internal bool HasFallbackControl()
        {
            // True only when the fallback clone is a CalviNixControl that actually has a control.
            return _clone is CalviNixControl && ((CalviNixControl)_clone).Control != null;
        }

        internal bool HasNestedControl()
        {
            return NestedControl != null;
        }

		internal bool WouldCreateParentingCycle()
		{
			Control owner = ParentControl;
			Control ctrl = NestedControl;
			// Delegates the cycle test to MiscHelper with the owner control and the nested
			// control.
			return MiscHelper.CheckParentingCycle(owner, ctrl);
		}

		internal void AttachNestedControl()
		{
			// No-op without a nested control or while a reparenting is in progress; the finally
			// block clears the guard even if setting Parent throws.
			if (!HasNestedControl()) return;
			if (_settingParent) return;
			try
			{
				_settingParent = true;
				Control owner = ParentControl;
				Control ctrl = NestedControl;
				// When ParentControl is null this unparents the control.
				if (ctrl.Parent != owner)
					ctrl.Parent = owner;
			}
			finally
			{
				_settingParent = false;
			}
		}

		/// <summary>
		/// Removes the control only when it is currently parented to this link's own, undisposed
		/// owner; a control parented elsewhere is left alone.
		/// </summary>
		internal void DetachNestedControl(bool resetParenting = true)
		{
			if (!HasNestedControl()) return;
			if (_settingParent) return;
			try
			{
				_settingParent = true;
				Control ctrl = NestedControl;
				Control owner = ParentControl;
				if (ctrl.Parent != null && ctrl.Parent == owner && !ctrl.Parent.IsDisposed)
					owner.Controls.Remove(ctrl);
			}
			finally
			{
				// With resetParenting false the guard stays set, blocking later attach and detach
				// calls until ResetSettingParent.
				if (resetParenting) _settingParent = false;
			}
		}

        internal bool HasDropDownArrow(IBarInternal owner)
        {
			// Links inside popup menus never get a dropdown arrow; DrawMenu draws submenu arrows
			// separately.
			if (owner is CalviNixMenu)
				return false;

			// On a main menu only a service link with a menu command and no containing collection
			// gets the arrow.
			if (owner is C1MainMenu) // native
				return IsServiceLink && Command is CalviNixMenu && ParentLinks == null;
			
			return Command.DropDown || Command.IsParent || Command is CalviNixMenu;
        }

        internal void PositionNestedControl(Rectangle outRect)
        {
            Control child = NestedControl;
            // Needs both a nested control and a real command; a control reached only through the
            // clone is not positioned.
            if (child == null || _command == null) return;

            if (outRect == Rectangle.Empty)
            {
                 // An empty outer rect means no layout space, so the control is moved to the fixed
                 // point (2048, 2048) instead.
                 child.Location = new Point(2048, 2048);
                 return;
            }

            // Moves the control only when it differs from the location chosen by Layout; on a
            // toolbar with HotFrame Control, the outer rect then follows the control bounds
            // inflated by one pixel.
            if (Bar != null && child.Location != _ctrlBounds.Location)
            {
                child.Location = _ctrlBounds.Location;
                if (Bar is C1ToolBar && ((CalviNixControl)_command).HotFrame == HotFrameEnum.Control)
                {
                    _outRect = child.Bounds;
                    _outRect.Inflate(1, 1);
                }
            }
        }

        internal Size Measure(Graphics g, IBarInternal owner)
        {
            // Invisible links measure as zero.
            Size size = Size.Empty;
            if (!Visible) 
                return size;

            Control child = NestedControl;
            // True when the nested control has been resized since the last measure, which
            // overrides the cache.
            bool valid = (child != null && !child.Size.Equals(_ctrlBounds.Size));
            if (_measured && !_measuredSize.IsEmpty && !valid)
                return _measuredSize;

            CommandBarRenderer renderer = owner.Renderer;

            _textWidth = 0;
			
            if (!IsSeparator)
            {
                int itemSize = owner.BarAddIn.ItemSize;
                bool barLikeMenu = owner.BarLikeMenu;

                _canShowImage = CanShowImage(owner);
                // The image slot is a square of ItemSize; bar-like menus reserve it even without
                // an image.
                if (_canShowImage || barLikeMenu)
                    size = new Size(itemSize, itemSize);
                
                if (owner is CalviNixMenu)
                {
                    CalviNixMenu menu = owner as CalviNixMenu;
                    // A positive ImageBarWidth replaces the slot, and a separate check bar adds a
                    // second slot. ItemSize 22 with ImageBarWidth 0 gives 44x22; ImageBarWidth 24
                    // gives 48x24.
                    int imageBarWidth = menu.ImageBarWidth;
                    if (imageBarWidth > 0)
					    size = new Size(imageBarWidth, imageBarWidth);
                    
					if (menu.SeparateCheckBar)
					{
						if (imageBarWidth > 0)
						    size = new Size(size.Width + imageBarWidth, imageBarWidth);
						else
						    size = new Size(size.Width + itemSize, itemSize);
					}
                }

                _canShowText = CanShowText(owner);
				if (_canShowText)
				{
					Size TextSize = MeasureText(Text, g, owner);
					_textWidth = TextSize.Width;
					// Menus and bar-like layouts always measure text on the right; other toolbars
					// use their current layout.
					ButtonLayoutEnum np = ButtonLayoutEnum.TextOnRight;

					if (owner is C1ToolBar && !barLikeMenu)
						np = (owner as C1ToolBar).ButtonLayoutCurrent;

					switch (np)
					{
						// Stacked text: with a 22x22 slot, 40x13 text, PaddingH 4 and PaddingV 2,
						// width is max(22, 48) = 48 and height is 22 + 17 = 39.
						case ButtonLayoutEnum.TextBelow:
						case ButtonLayoutEnum.TextAbove:
							size.Width = Math.Max(size.Width, TextSize.Width + owner.BarAddIn.PaddingH*2);
							size.Height += TextSize.Height + owner.BarAddIn.PaddingV*2;
							break;
						// Side text: the same values give width 22 + 48 = 70 and height max(22,
						// 17) = 22; a caption uses only the text height, 17.
						case ButtonLayoutEnum.TextOnRight:
						case ButtonLayoutEnum.TextOnLeft:
							size.Width += TextSize.Width + owner.BarAddIn.PaddingH*2;
							if (IsCaptionOnly)
								size.Height = TextSize.Height + owner.BarAddIn.PaddingV*2;
							else
								size.Height = Math.Max(size.Height, TextSize.Height + owner.BarAddIn.PaddingV * 2);
							break;
					}
				}
				
                _ctrlRect = Rectangle.Empty;
                _ctrlBounds = Rectangle.Empty;
                if (child != null)
                {
                    Size ctrlSize = child.Size;
                    _ctrlBounds = child.Bounds;

                    Rectangle outRect = new Rectangle(0, 0, ctrlSize.Width, ctrlSize.Height);
                    // The renderer's outer rect for a control-sized rect reveals the frame size;
                    // that difference plus 2, plus PaddingH when image or text shows, is added
                    // around the control.
                    Rectangle outRectWithFrames = renderer.GetOutOffset(this, outRect);
                    // line + additional internal padding
                    int apad = (_canShowImage || _canShowText) ? owner.BarAddIn.PaddingH : 0;
                    ctrlSize.Width += (outRect.Width - outRectWithFrames.Width) + 2 + apad;
                    ctrlSize.Height += (outRect.Height - outRectWithFrames.Height) + 2;
                    
                    _ctrlRect = new Rectangle(0, 0, ctrlSize.Width, ctrlSize.Height);
                    size.Width += ctrlSize.Width;
                    size.Height = Math.Max(size.Height, ctrlSize.Height);
                }

                // Every non-separator link is at least ItemSize wide and, unless it is a caption,
                // at least ItemSize high.
                size.Width = Math.Max(size.Width, itemSize);
                if (!IsCaptionOnly)
                    size.Height = Math.Max(size.Height, itemSize);

                // Service links get the wider extension arrow; other links get the dropdown arrow
                // width only when HasDropDownArrow agrees.
                if (IsServiceLink)
                    size.Width += renderer.GetExtArrowWidth();
                else if (HasDropDownArrow(owner))
                    size.Width += renderer.GetArrowWidth();
			}
            
            // Separators skip the content sizing above and consist of this delimiter width along
            // the bar direction plus padding.
            int ew = renderer.GetDelimiterWidth(owner);
			if (Delimiter || IsSeparator)
			{
				if (owner.BarAddIn.Horizontal)
					size.Width += ew;
				else
					size.Height += ew;
			}

			size.Width = size.Width + Padding.Horizontal;
			size.Height = size.Height + Padding.Vertical;

			// The owner's MeasureLink handlers receive the computed size and may replace it.
			if (OwnerDraw)
			{
				int width = size.Width;
				int height = size.Height;
				
				// handling owner draw requests
                MeasureLinkEventArgs e = new MeasureLinkEventArgs(g, this, width, height);
				owner.OnMeasureLink(owner, e);
				size = new Size(e.Width, e.Height);
			}
			
			// Cached until InvalidateLayout clears _measured or the nested control changes size.
			_measured = true;
			_measuredSize = size;
            return size;
        }

        /// <summary>
        /// Splits Bounds into outer, image, check, text and arrow rectangles. It must follow
        /// Measure, which sets _textWidth and _ctrlRect, and a bar assignment of Bounds.
        /// </summary>
        internal void Layout(IBarInternal owner)
        {
			_canShowImage = CanShowImage(owner);

			if (Bounds.IsEmpty)
			{
				// cleanup rects
				_textRect = Rectangle.Empty;
				_imgRect = Rectangle.Empty;
				_arrowRect = Rectangle.Empty;
				_outRect = Rectangle.Empty;
				_checkRect = Rectangle.Empty;
				return;
			}

			CommandBarRenderer renderer = owner.Renderer;

            Rectangle rect = Bounds;
            int ew = renderer.GetDelimiterWidth(owner);
            // Mirrors Measure: the delimiter strip is cut from the leading side along the bar
            // direction.
            if (Delimiter || IsSeparator)
            {
                if (owner.BarAddIn.Horizontal)
                {
                    rect.X += ew;
                    rect.Width -= ew;
                }
                else
                {
                    rect.Y += ew;
                    rect.Height -= ew;
                }
            }
			
            // if padding is set then correct rect according to it
			rect.X = rect.X + Padding.Left;
			rect.Width = rect.Width - Padding.Horizontal;
			rect.Y = rect.Y + Padding.Top;
			rect.Height = rect.Height - Padding.Vertical;

            // The renderer decides how far the drawn frame is inset from the content rect.
            _outRect = renderer.GetOutOffset(this, rect);

            // A service link's whole outer area is its arrow, which ArrowKind reports as Split.
            if (IsServiceLink)
            {   
                _arrowRect = _outRect;

				_textRect = Rectangle.Empty;
				_imgRect = Rectangle.Empty;
				_checkRect = Rectangle.Empty;
                return;
            }

            _arrowRect = Rectangle.Empty;

            int itemPadding = owner.BarAddIn.PaddingH;

			bool barLikeMenu = owner.BarLikeMenu;

			int itemSize = owner.BarAddIn.ItemSize;

			// Bar-like menus start with image and text filling the outer rect and then carve slots
			// out of it.
			if (barLikeMenu)
			{
				_textRect = _outRect;
				_imgRect = _outRect;

				if (!IsSeparator)
				{
					if (owner is CalviNixMenu)
					{
						CalviNixMenu menu = owner as CalviNixMenu;
						int imageBarWidth = menu.ImageBarWidth;
						// A row taller than the image slot centers the square vertically: height
						// 30 with slot 22 moves it down 4. Otherwise the image is squared to the
						// row height.
						int imageSize = imageBarWidth > 0 ? imageBarWidth : itemSize;
						// Calculate image rect.
						if (_imgRect.Height > imageSize)
						{
                            _imgRect.Y += (_imgRect.Height - imageSize) / 2;
						    _imgRect.Size = new Size(imageSize, imageSize);
						}
						else
						    _imgRect.Width = _imgRect.Height;
                        
						// Calculate text rect.
						if (owner.RightToLeft == RightToLeft.No)
						{
							// Left to right with a check bar: the check slot comes first, the
							// image moves one slot right, and text starts after both slots plus
							// padding, losing both slots, one ItemSize, padding and the control
							// width.
							if (menu.SeparateCheckBar)
							{
								_checkRect = _imgRect;
								_checkRect.Inflate(-1, -1);
								_imgRect.X += imageSize;
								_imgRect.Inflate(-1, -1);
								_textRect.X = rect.X + imageSize * 2 + itemPadding;
								_textRect.Width -= imageSize * 2 + itemSize + itemPadding + _ctrlRect.Width;
							}
							else
							{
								_imgRect.Inflate(-1, -1);
								_checkRect = _imgRect;
								_textRect.X = rect.X + imageSize + itemPadding;
								_textRect.Width -= imageSize + itemSize + itemPadding + _ctrlRect.Width;
							}
						}
						else
						{
							// Right to left: the slots sit at the right edge and text starts after
							// the nested control area.
							if (menu.SeparateCheckBar)
							{
								_imgRect.X = _outRect.Right - imageSize * 2;
								_imgRect.Inflate(-1, -1);
								_checkRect = _imgRect;
								_checkRect.X += imageSize;
								_textRect.X = rect.X + _ctrlRect.Width + imageSize;
								_textRect.Width -= imageSize * 2 + itemSize + itemPadding + _ctrlRect.Width;
							}
							else
							{
								_imgRect.X = _outRect.Right - imageSize;
								_imgRect.Inflate(-1, -1);
								_checkRect = _imgRect;
								_textRect.X = rect.X + _ctrlRect.Width + imageSize;
								_textRect.Width -= imageSize + itemSize + itemPadding + _ctrlRect.Width;
							}
						}
					}
					else if (owner.RightToLeft == RightToLeft.No)
					{
						_imgRect.Width = _imgRect.Height;
						_imgRect.Inflate(-1, -1);
						_checkRect = _imgRect;
						_textRect.X = rect.X + itemSize + itemPadding;
						_textRect.Width -= (itemSize*2) + itemPadding + _ctrlRect.Width;
					}
					else
					{
						_imgRect.Width = _imgRect.Height;
						_imgRect.Inflate(-1, -1);
						_imgRect.X = _outRect.Right - _imgRect.Width;
						_checkRect = _imgRect;
						_textRect.X = rect.X + itemSize + itemPadding;
						_textRect.Width -= (itemSize * 2) + itemPadding + _ctrlRect.Width;
					}

					// A caption's text rect is exactly the measured text width.
					if (IsCaptionOnly)
					{
						_textRect.Width = _textWidth;
					}
				}

				// Popup menus finish here; the nested control is placed and owner-draw adjustments
				// are applied.
				if (owner is CalviNixMenu)
				{
					CorrectTextRectForNestedControl();
					OffsetTextRectBecauseOfOwnerDraw(owner);
					return;
				}

				if (IsCaptionOnly)
					return;
			}

			// Toolbar-style layout works in the outer rect minus the space reserved for a nested
			// control.
			rect = _outRect;
			rect.Width -= _ctrlRect.Width;

            // temporarily reduce place for drawing
            if (HasDropDownArrow(owner))
            {
                // The arrow strip is taken from the right edge left to right, or the left edge
                // right to left, shifting the content.
                int w = renderer.GetArrowWidth();
                if (owner.RightToLeft == RightToLeft.No)
                {
                    _arrowRect = new Rectangle(_outRect.Right - w, _outRect.Y, w, _outRect.Height);
                    rect.Width -= w;
                }
                else
                {
                    _arrowRect = new Rectangle(_outRect.Left, _outRect.Y, w, _outRect.Height);
                    rect.Width -= w;
                    rect.X += w;
                }
                // Bar-like layouts with an arrow keep the menu rectangles computed above.
                if (barLikeMenu)
                {
					OffsetTextRectBecauseOfOwnerDraw(owner);
					return;
                }
            }
            // Vertical toolbars align content by ButtonAlign; otherwise content is centered.
            ButtonLayoutEnum buttonlayout = ButtonLayoutEnum.TextOnRight;
            StringAlignment align = StringAlignment.Center;
            if (owner is C1ToolBar)
            {
                buttonlayout = (owner as C1ToolBar).ButtonLayoutCurrent;
                if (!(owner as C1ToolBar).Horizontal) align = (owner as C1ToolBar).ButtonAlign;
            }

            // regular image+/-..text layout
            int contentSize = _textWidth;
			// The image side is ItemSize minus 2, clamped so it never exceeds the outer rect in
			// either dimension.
			itemSize -= 2; // real picture x16
            itemSize = Math.Min(itemSize, _outRect.Width);
            itemSize = Math.Min(itemSize, _outRect.Height);
			if (_canShowImage)
			{
				if (buttonlayout == ButtonLayoutEnum.TextOnLeft || buttonlayout == ButtonLayoutEnum.TextOnRight)
					contentSize += itemSize + itemPadding;
				else
					contentSize = Math.Max(_textWidth, itemSize);
			}

			// Near alignment leaves content at the left; with rect width 80 and content 50, Center
			// shifts it by 15 and Far by 30.
			switch (align)
			{
				case StringAlignment.Center:
					rect.X += (rect.Width - contentSize)/2;
					break;
				case StringAlignment.Far:
					rect.X += rect.Width - contentSize;
					break;
			}
            rect.Width = contentSize;

			_imgRect = Rectangle.Empty;
			_textRect = Rectangle.Empty;

			if (_canShowImage)
			{
				_imgRect = rect;
				_imgRect.Size = new Size(itemSize, itemSize);

				int w = rect.Width;
				int dx = 0;
				int dy = 0;
				// Without text the image is centered in the content rect.
				if (!_canShowText)
				{
					dx = (w - itemSize)/2;
					dy = (rect.Height - itemSize)/2;
				}
				else
				{
					switch (buttonlayout)
					{
						case ButtonLayoutEnum.TextAbove:
							dx = (w - itemSize)/2;
							dy = (rect.Height - itemSize);
							break;
						case ButtonLayoutEnum.TextBelow:
							dx = (w - itemSize)/2;
							break;
						case ButtonLayoutEnum.TextOnLeft:
							if (owner.RightToLeft == RightToLeft.No)
							{
								// Text on the left: since the content width equals image plus
								// padding plus text, the first term is 0 and the image sits right
								// after text and padding.
								dx = (w - itemSize - _textWidth - itemPadding)/2 + _textWidth + itemPadding;
								dy = (rect.Height - itemSize)/2;
							}
							else
							{
								dx = (w - itemSize - _textWidth - itemPadding) / 2;
								dy = (rect.Height - itemSize) / 2;
							}
							break;
						case ButtonLayoutEnum.TextOnRight:
							if (owner.RightToLeft == RightToLeft.No)
							{
								dx = (w - itemSize - _textWidth - itemPadding) / 2;
								dy = (rect.Height - itemSize) / 2;
							}
                            else
							{
							    // In a drop-down-menu toolbar, right to left, the image is pinned
							    // against the right edge of the outer rect.
							    if (owner is C1ToolBar && (owner.TopBar as C1ToolBar).ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
                                {
                                    dx = _outRect.Right - _imgRect.Width - _imgRect.X;
                                }
                                else
                                {
                                    dx = (w - itemSize - _textWidth - itemPadding) / 2 + _textWidth + itemPadding;
                                }
							    dy = (rect.Height - itemSize) / 2;
                            }
							break;

					}				
				}
				_imgRect.Offset(dx, dy);
			
				// The text rect is the content rect minus the image side on the layout's side.
				if (_canShowText)
				{
					_textRect = rect;
					switch (buttonlayout)
					{
						case ButtonLayoutEnum.TextAbove:
							_textRect.Height -= itemSize;
							break;
						case ButtonLayoutEnum.TextBelow:
							_textRect.Y += itemSize;
							_textRect.Height -= itemSize;
							break;
						case ButtonLayoutEnum.TextOnLeft:
							if (owner.RightToLeft == RightToLeft.No)
							{
								_textRect.Width -= itemSize + itemPadding;
								_textRect.X += itemPadding;
							}
							else
							{
								_textRect.X += itemSize + itemPadding;
								_textRect.Width -= itemSize + itemPadding;
							}
							break;
						case ButtonLayoutEnum.TextOnRight:
							if (owner.RightToLeft == RightToLeft.No)
							{
								_textRect.X += itemSize + itemPadding;
								_textRect.Width -= itemSize + itemPadding;
							}
                            else
                            {
                                _textRect.Width -= itemSize + itemPadding;
                                if (owner is C1ToolBar && (owner.TopBar as C1ToolBar).ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
                                {
                                    _textRect.X += _outRect.Width - w;
                                }
                                else
                                {
                                    _textRect.X += itemPadding;
                                }
                            }
							break;

					}
				}
			}
			else if (_canShowText)
			{
				_textRect = rect;
			}

			// On toolbars the nested control is placed, and with HotFrame Control the outer frame
			// follows the control bounds inflated by one pixel.
			if (Bar is C1ToolBar && Command is CalviNixControl)
			{
				CalviNixControl commandControl = Command as CalviNixControl;
				CorrectTextRectForNestedControl();
				if (commandControl.HotFrame == HotFrameEnum.Control)
				{
					_outRect = commandControl.Control.Bounds;
					_outRect.Inflate(1, 1);
				}
			}
			// Outside popup menus the check mark shares the image rect.
			_checkRect = _imgRect;
			OffsetTextRectBecauseOfOwnerDraw(owner);
        }
        /// <summary>
        /// Owner-draw handlers may move the text rect, image rect and control location; each
        /// proposal is kept only if Bounds contains it.
        /// </summary>
        private void OffsetTextRectBecauseOfOwnerDraw(IBarInternal owner)
        {
            if (OwnerDraw)
            {
                Rectangle textRect = _textRect;
                Rectangle imageRect = _imgRect;
                Point control = _ctrlBounds.Location;
                if (HasNestedControl()) 
                    control = NestedControl.Location;

                LayoutLinkEventArgs e = new LayoutLinkEventArgs(this, Bounds, textRect, imageRect, control);
                owner.OnLayoutLink(owner, e);

                if (Bounds.Contains(e.TextRect))
                    _textRect = e.TextRect;
                if (Bounds.Contains(e.ImageRect))
                    _imgRect = e.ImageRect;
                if (Bounds.Contains(e.ControlLocation))
					_ctrlBounds.Location = e.ControlLocation;
			}
        }

        /// <summary>
        /// Despite the name, sets the nested control location in _ctrlBounds: right-aligned with
        /// one pixel spare (and DefaultItemSize in menus) when image or text shows, otherwise by
        /// alignment, always vertically centered.
        /// </summary>
        private void CorrectTextRectForNestedControl()
        {
            if (!HasNestedControl())
                return;

            Control nested = NestedControl;
            Point c = _outRect.Location;
            int w = ((Bar is CalviNixMenu) ? ((ICalviNixBar)Bar).DefaultItemSize : 0) ;
            if (_canShowImage || _canShowText)
                c.X = _outRect.Right - nested.Width - 1 - w;
            else
            {
                StringAlignment alignstr = StringAlignment.Center;
                if (Bar is C1ToolBar && !(Bar as C1ToolBar).Horizontal)
                    alignstr = (Bar as C1ToolBar).ButtonAlign;
                switch (alignstr)
                {
                    case StringAlignment.Center:
                        // Example: outer X 10 and width 100 with a 60-wide control gives X 30.
                        c.X += (_outRect.Width - nested.Width) / 2;
                        break;
                    case StringAlignment.Far:
                        c.X = _outRect.Right - nested.Width - 1;
                        break;
                }
            }

            c.Y += (_outRect.Height - nested.Height) / 2;
			_ctrlBounds.Location = c;
        }

        internal bool ShouldDrawDelimiter(IBarInternal b)
		{
			// Reads as (no delimiter and not a separator) or caption: captions never get one.
			if (!Delimiter && !IsSeparator || IsCaptionOnly)
				return false;
			// Bars that hide the first delimiter skip it for the first visible link.
			if (b.HideFirstDelimiter && b.VisibleLinks.IndexOf(this) == 0)
				return false;
			return true;
		}

        /// <summary>
        /// Paints toolbar-style and bar-like links from the rectangles set by Layout. When an
        /// owner-draw handler sets Done, the default body is skipped but arrows and the insertion
        /// line are still drawn.
        /// </summary>
        internal void Draw(System.Drawing.Graphics g, IBarInternal owner)
        {
            try
            {
				_canShowImage = CanShowImage(owner);

				CommandBarRenderer renderer = owner.Renderer;

                bool drawingDone = false;

                if (OwnerDraw)
                {
                    DrawLinkEventArgs e = new DrawLinkEventArgs(g, this, _outRect, drawingDone);
                    owner.OnDrawLink(owner, e);
                    drawingDone = e.Done;
                }

                if (!drawingDone && !IsServiceLink)
                {
                    if (ShouldDrawDelimiter(owner))
                        renderer.DrawCommandDelimiter(this, g);

                    if (owner.BarLikeMenu)
                    {
						int itemSize = owner.BarAddIn.ItemSize;

						if (owner is CalviNixMenu && (owner as CalviNixMenu).ImageBarWidth > 0)
							itemSize = (owner as CalviNixMenu).ImageBarWidth;

						renderer.DrawMenuItemRegion(this, g, _outRect, itemSize);

						// In bar-like layouts a checked command shows its check mark in place of
						// the picture.
						if (Command.Checked)
						{
							renderer.DrawCheckMark(this, g, _imgRect);
						}
						else if (_canShowImage && !IsSeparator && !IsCaptionOnly)
						{
							renderer.DrawCommandPicture(this, g, _imgRect);
						}
						
					}
					else
					{
						// The button region is skipped when ButtonLook includes the Control flag.
						if ((ButtonLook & ButtonLookFlags.Control) == 0)
						{
							renderer.DrawCommandRegion(this, g, _outRect, _arrowRect);
						}

						if (_canShowImage && !_imgRect.IsEmpty)
						{
							renderer.DrawCommandPicture(this, g, _imgRect);
						}
					}

					if (IsCaptionOnly)
					{
						renderer.DrawCaptionText(this, g, _textRect);
					}
					else if (_canShowText && !_textRect.IsEmpty)
					{
						renderer.DrawCommandText(this, g, _textRect);
					}
				}
                   
                // draw submenu arrow or extension arrow
				if (this is ToolBarCustomizeLink)
				{
                    renderer.DrawToolBarExtension(this, g, _arrowRect);
				}
				else if (IsServiceLink)
				{
					renderer.DrawToolBarExtension(this, g, _arrowRect);
				}
				else if (HasDropDownArrow(owner))
				{
					// The dropdown arrow is highlighted when the link is hot or its command is
					// checked.
					renderer.DrawCommandDropDownArrow(this, g, _arrowRect, State == ItemStateEnum.Hot || Command.Checked);
				}

                // drag-n-drop visualizations
				if (IsInsertionPoint)
				{
					renderer.DrawInsertLine(g, Bounds, CommandBar.Horizontal);
				}
			}
            catch (Exception) {}
        }

		/// <summary>
		/// Paints a popup menu row. The check mark uses _checkRect, and the picture is drawn unless
		/// the command is checked without a separate check bar.
		/// </summary>
		internal void DrawMenu(System.Drawing.Graphics g, IBarInternal owner, bool isHotMoreLink)
		{
			CommandBarRenderer renderer = owner.Renderer;
		    
            bool drawingDone = false;
            if (OwnerDraw)
			{
                DrawLinkEventArgs e = new DrawLinkEventArgs(g, this, _outRect, drawingDone);
				owner.OnDrawLink(owner, e);
                drawingDone = e.Done;
            }

            if (!drawingDone)
			{
				if (ShouldDrawDelimiter(owner))
					renderer.DrawCommandDelimiter(this, g);

				bool separateCheckMark = owner is CalviNixMenu  && (owner as CalviNixMenu).SeparateCheckBar;

				int itemSize = owner.BarAddIn.ItemSize;
				if (owner is CalviNixMenu && (owner as CalviNixMenu).ImageBarWidth > 0)
					itemSize = (owner as CalviNixMenu).ImageBarWidth;

				// With a separate check bar the item region reserves two image slots.
				if (separateCheckMark)
					renderer.DrawMenuItemRegion(this, g, _outRect, itemSize*2);
				else
					renderer.DrawMenuItemRegion(this, g, _outRect, itemSize);
			
                if (Command.Checked)
				{
					renderer.DrawCheckMark(this, g, _checkRect);
				}
				
				if (Command.HasImageOrIcon && !IsSeparator && !IsCaptionOnly && ButtonLook != ButtonLookFlags.Text)
				{
					if (separateCheckMark || !Command.Checked)
						renderer.DrawCommandPicture(this, g, _imgRect);
				}
				
                if (IsCaptionOnly)
				{
					renderer.DrawCaptionText(this, g, _textRect);
				}
                else if (_canShowText && !_textRect.IsEmpty)
				{
					renderer.DrawCommandText(this, g, _textRect);
				}
			}
            
			if (Command.IsParent)
			{
				// The submenu arrow is an ItemSize-wide strip at the right edge, or at the left
				// edge for right-to-left bars.
				Rectangle rect = new Rectangle(_outRect.Right - owner.BarAddIn.ItemSize, _outRect.Top, owner.BarAddIn.ItemSize, _outRect.Height);
				if (owner.RightToLeft != RightToLeft.No)
					rect = new Rectangle(_outRect.Left, _outRect.Top, owner.BarAddIn.ItemSize, _outRect.Height);
				renderer.DrawSubMenuArrow(this, g, rect);
			}
			else if (IsServiceLink)
			{
				renderer.DrawMenuUpDown(this, _outRect, g, isHotMoreLink);
			}

			if (IsInsertionPoint)
			{
				renderer.DrawInsertLine(g, Bounds, CommandBar.Horizontal);
			}
		}

        internal void RecordClick()
        {
            IBarInternal mb = Bar;
            // Clicks are counted only on bars that hide non-recent links.
            if (mb == null || !mb.HideNonRecentLinks) return;

            _clickCount++;
            _runCount = CalviNixHolder.s_runCount;
            _clickOrder = CalviNixHolder.s_clickOrder;
            // Click order is a static counter shared by all links, so later clicks get higher
            // orders.
            CalviNixHolder.s_clickOrder++;

            if (Command.Owner != null)
                Command.Owner.ShowNonRecentLinks = false;

            // Clicks propagate up to the link that opened this bar, then the collection
            // re-evaluates recency.
            if (mb.ParentLink != null)
                mb.ParentLink.RecordClick();
			
            if (ParentLinks != null)
                ParentLinks.UpdateRecency();
        }

        internal int GetSortKey()
        {
            // Weights the last run most: run 3, order 7, count 2 gives 300 + 70 + 2 = 372.
            return _runCount * 100 + _clickOrder * 10 + _clickCount;
        }

		internal bool IsArrowHit(int x_, int y_)
		{
			return _arrowRect.Contains(x_, y_);
		}

        internal void ResetCounters()
        {
            _clickCount = 0;
            _runCount = 0;
            _clickOrder = 0;
        }
		
        internal void SetPlacement(int fr, int id)
        {
            // Recency percent and collection index, assigned together by the collection.
            _percent = fr;
            _index = id;
        }

        internal static bool IsDisplayable(CalviNixLink cl)
        {
            if (cl == null)
                return false;

            // In design mode the designer helper alone decides visibility.
            if (cl.DesignMode && CalviNix.BarDesignerHelper != null)
                return CalviNix.BarDesignerHelper.GetCommandVisibility(cl);

            if (!cl.Visible)
                return false;
            if (cl.HasNestedControl())
            {
                Control child = cl.NestedControl;
                Control parent = cl.ParentControl;
                // A nested control already parented to some other control hides the link.
                if ((child.Parent != null) && (child.Parent != parent))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns buttonlook value according individual be buttonlook 
        /// in link and link's owner settings.
        /// </summary>
        internal ButtonLookFlags GetEffectiveButtonLook(IBarInternal owner)
        {
            // Default defers to the owner: the toolbar's current look, Text on a main menu,
            // TextAndImage elsewhere; an explicit value is still overridden when the toolbar
            // enforces its look.
            ButtonLookFlags buttonlook = ButtonLook;
            if (buttonlook == ButtonLookFlags.Default)
            {
                if (owner is C1ToolBar)
                    buttonlook = (owner as C1ToolBar).ButtonLookCurrent;
                else if (owner is C1MainMenu)
                    buttonlook = ButtonLookFlags.Text;
                else
                    buttonlook = ButtonLookFlags.TextAndImage;
            }
			else if (owner is C1ToolBar && (owner as C1ToolBar).ButtonLookEnforceCurrent)
			{
				buttonlook = (owner as C1ToolBar).ButtonLookCurrent;
			}

            return buttonlook;
        }

		#region Changing

        internal void InvalidateLayout()
		{
			if (_disposing)
				return;

			// The cache is always dropped, even when the refresh below is skipped.
			_measured = false;

			if (Bar != null && Bar.CommandHolder != null && !Bar.CommandHolder.IsInitializing)
			{
                // A suspended parent collection postpones the refresh; no refresh happens without
                // a bar, without a holder or while the holder initializes.
                if (_parentLinks != null && _parentLinks._suspended > 0)
					return;

				Bar.Refresh();
			}
		}
		#endregion

		#region Measuring

		Size MeasureText(string s, Graphics gr, IBarInternal owner)
		{
			if (owner == null)
				return Size.Empty;

			// Text is measured by the owner's BarAddIn; without an owner the size is empty.
			return owner.BarAddIn.MeasureText(s, gr);
		}
        private bool CanShowText(IBarInternal owner)
        {
            // A control link with no text shows only its control; separators never show text;
            // otherwise the effective look needs the Text flag.
            if (Text.Length == 0 && HasNestedControl())
                return false;

            if (IsSeparator)
                return false;

            if ((GetEffectiveButtonLook(owner) & ButtonLookFlags.Text) != 0)
                return true;

            return false;
        }

		private bool CanShowImage(IBarInternal owner)
		{
			// When the clone holds a control, its image wins; otherwise the command's image is
			// used, then the clone's.
			bool hasimage = Command.HasImageOrIcon;
			if (HasFallbackControl()) hasimage = _clone.HasImageOrIcon;
			else if (!hasimage && _clone != null) hasimage = _clone.HasImageOrIcon;

			// Control links without any image show no image, as do separators and captions.
			if (!hasimage && HasNestedControl())
				return false;

			if (IsSeparator || IsCaptionOnly)
				return false;

			if ((GetEffectiveButtonLook(owner) & ButtonLookFlags.Image) != 0)
			    return true;

			return false;
		}
		#endregion

		protected virtual void OnCommandChanged(EventArgs e)
		{
			if (_commandChangedEvent != null) _commandChangedEvent(this, e);
		}
		protected virtual void OnTextChanged(EventArgs e)
		{
			if (_textChangedEvent != null) _textChangedEvent(this, e);
		}
		protected virtual void OnDelimiterChanged(EventArgs e)
		{
			if (_delimiterChangedEvent != null) _delimiterChangedEvent(this, e);
		}
		protected virtual void OnButtonLookChanged(EventArgs e)
		{
			if (_buttonLookChangedEvent != null) _buttonLookChangedEvent(this, e);
		}
		protected virtual void OnAlwaysRecentChanged(EventArgs e)
		{
			if (_alwaysRecentChangedEvent != null) _alwaysRecentChangedEvent(this, e);
		}
		protected virtual void OnToolTipChanged(EventArgs e)
		{
			if (_toolTipChangedEvent != null) _toolTipChangedEvent(this, e);
		}
		protected virtual void OnMergeTypeChanged(EventArgs e)
		{
			if (_mergeTypeChangedEvent != null) _mergeTypeChangedEvent(this, e);
		}
		protected virtual void OnMergeOrderChanged(EventArgs e)
		{
			if (_mergeOrderChangedEvent != null) _mergeOrderChangedEvent(this, e);
		}
		protected virtual void OnNewColumnChanged(EventArgs e)
		{
			if (_newColumnChangedEvent != null) _newColumnChangedEvent(this, e);
		}
		private EventHandler _commandChangedEvent;
		private EventHandler _toolTipChangedEvent;
		private EventHandler _textChangedEvent;
		private EventHandler _delimiterChangedEvent;
		private EventHandler _buttonLookChangedEvent;
		private EventHandler _alwaysRecentChangedEvent;
		private EventHandler _mergeTypeChangedEvent;
		private EventHandler _mergeOrderChangedEvent;
		private EventHandler _newColumnChangedEvent;

        /// <summary>
        /// Returns false, after a message box, when placing command in owner would nest a menu in
        /// itself. It recurses through links elsewhere that point to the owner menu: adding menu A
        /// into menu B, where A already contains a link to B, reaches owner A with command A and is
        /// rejected.
        /// </summary>
        internal static bool CheckLinkRecursion(CalviNixLink link, CalviNix command, ICalviNixBar owner)
		{
			CalviNixMenu thisMenu = command as CalviNixMenu;
			CalviNixMenu ownerMenu = owner as CalviNixMenu;

			// Only menu-into-menu placements can form a cycle.
			if (thisMenu == null || ownerMenu == null)
				return true;

			if (ownerMenu == thisMenu)
			{
				MessageBox.Show(Strings.LinkRecursion);
				return false;
			}

			foreach (CalviNixLink cl in ownerMenu.LinkedCommandLinks)
			{
				if (!CheckLinkRecursion(cl, command, cl.Bar))
					return false;
			}

			return true;
		}
		#endregion

        /// <summary>
        /// Opens the submenu of this command link.
        /// </summary>
        public void OpenSubmenu(bool allTree = false)
        {
            // Acts only for menu commands on a bar. Inside a popup menu it proceeds only with
            // allTree and a link pointing to that menu, first opening that ancestor chain
            // recursively.
            if (Command is CalviNixMenu && Owner is IBarInternal)
            {
                if (Owner is CalviNixMenu)
                {
                    CalviNixMenu menu = Owner as CalviNixMenu;
                    if (allTree && menu.LinkedCommandLinks.Count > 0)
                    {
                        (menu.LinkedCommandLinks[0] as CalviNixLink).OpenSubmenu(allTree);
                    }
                    else return;
                }
                // Marks this link current and invokes it as a programmatic action, which opens its
                // submenu.
                Bar.BarAddIn.CurrentCL = this;
                Bar.BarAddIn.InvokeCommandLink(this, BarAddIn.InvokedBy.Programmatically);
            }
        }

        /// <summary>
        /// Closes the open submenu.
        /// </summary>
        public void CloseSubmenu()
        {
            // Pops down one level only when this link's own submenu is open.
            if (Command is CalviNixMenu && Owner is IBarInternal && IsSubmenuOpen)
                Bar.BarAddIn.PopDownOne(false);
        }
	}
}
