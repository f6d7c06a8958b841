/*
 * Models one item placed on a menu, toolbar or other bar host. The item points at a shared
 * CalviNix command, which supplies text, tooltip, enabled, visible and image state, and the item
 * can override the text, tooltip and display look locally. The link reaches its host either
 * directly through _owner or through the CalviNixLinks collection it sits in, and OwnerBar prefers
 * the direct owner. Assigning Command, ParentLinks or OwnerBar runs CanAttachTo before storing the
 * value, and most setters then call RequestRefresh and raise a matching changed event. Layout
 * rectangles feed DrawLink for bars and DrawMenuLink for menus, while sort keys and rank drive
 * hiding of non-recent links.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Resources;
	using C1.Win.CalviNix.Design;
	using App.Util.Localization;

	///<summary>
	/// Represents a single item displayed in a menu or toolbar.
	///</summary>
	[Serializable]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]    
	[Designer(typeof(CalviNixLinkDesigner))]
	public class CalviNixLink : Component
	{
		/// <summary>
		/// A link whose resolved Text equals this single dash counts as a separator in IsSeparator,
		/// so ShowsText, ShowsImage and both draw paths leave out its text and image.
		/// </summary>
		internal const string SeparatorText = "-";

		/// <summary>
		/// Direct host of the link; OwnerBar returns it in preference to the host of the containing
		/// collection.
		/// </summary>
		private IBarHost _owner = null;
		private CalviNixLinks _links = null;
		/// <summary>
		/// _command is the attached command; _control is a second command reference that Text,
		/// ShowsImage and LinkedControl fall back to, is cleared whenever a real command is
		/// attached, and is exposed as DetachedCommand.
		/// </summary>
		private CalviNix _command = null;
		private CalviNix _control = null;
		private Rectangle _bounds = Rectangle.Empty;
		/// <summary>
		/// Set only on links produced by Clone and read through IsCloned.
		/// </summary>
		private bool _copyFlag = false;
		private string _text = null;
		private string _toolTipText = null;
		private bool _delimiter = false;
		private ButtonLookFlags _buttonLook = ButtonLookFlags.Default;
		private System.Windows.Forms.MenuMerge _mergeType = MenuMerge.Add;
		private int _mergeOrder = 0;
		private bool _disposing = false;
		private bool _defaultItem = false;
		private bool _ownerDraw = false;
		private bool _newColumn = false;
		private bool _alwaysRecent = false;
		/// <summary>
		/// Three counters that GetSortKey combines as hundreds * 100 + tens * 10 + units;
		/// HideAsNonRecent updates them and ResetRecentState zeroes them.
		/// </summary>
		private int _sortKeyUnits = 0;
		private int _sortKeyTens = 0;
		private int _sortKeyHundreds = 0;
		/// <summary>
		/// Starts at 100; IsHiddenAsRecent hides the link when this rank is above the holder's
		/// RecentLinksThreshold, and SetRecentRank replaces it together with _index.
		/// </summary>
		private int _recentRank = 100;
		private int _index = 0;
		private int _sortOrder = 0;
		/// <summary>
		/// Layout results: _currentRect is where highlight, check and text are drawn, _arrowRect is
		/// the drop-arrow area hit-tested by IsOverArrow, and _controlRect holds the point
		/// PositionControl moves a hosted control to.
		/// </summary>
		private Rectangle _imageRect = Rectangle.Empty;
		private Rectangle _textRect = Rectangle.Empty;
		private Rectangle _currentRect = Rectangle.Empty;
		private Rectangle _arrowRect = Rectangle.Empty;
		private Rectangle _checkRect = Rectangle.Empty;
		private Rectangle _spareRect = Rectangle.Empty;
		private Rectangle _controlRect = Rectangle.Empty;
		private ItemStateEnum _state = ItemStateEnum.Normal;
		/// <summary>
		/// Re-entrancy guard for AttachControl and DetachControl: a nested call made while a
		/// control's Parent is being changed returns at once.
		/// </summary>
		private bool _changingParent = false;
		private int _spareValue = 0;
		/// <summary>
		/// Cleared by RequestRefresh on each call that is not made while disposing.
		/// </summary>
		private bool _layoutDirty = false;
		private bool _showImage = false;
		private bool _showText = false;
		private Size _measuredSize = Size.Empty;

		/// <summary>
		/// Builds a new link for the same Command and copies only the user-set overrides (text,
		/// look, delimiter, merge settings, tooltip); owner, layout, state and sort keys stay at
		/// their defaults, and the copy is flagged through IsCloned. When the command is a
		/// CalviNixControl, this link's own _control is first set to it.
		/// </summary>
		internal CalviNixLink Clone()
		{
			if ( Command is CalviNixControl )
				_control = this.Command;
			
			CalviNixLink link;

			// Going through the Command setter registers the copy with the command, exactly as a
			// user assignment would.
			link = new CalviNixLink( this.Command);
			link._copyFlag = true;
			link._text					= _text;				
			link._buttonLook			= _buttonLook;
			link._delimiter				= _delimiter;			
			link._mergeOrder			= _mergeOrder;			
			link._mergeType				= _mergeType;			
			link._toolTipText			= _toolTipText;			
			return link;
		}

		public CalviNixLink()
		{
		}

		public CalviNixLink(CalviNix command)
		{
			this.Command = command;
		}

		/// <summary>
		/// The owner is stored before Command is assigned, so the CanAttachTo check inside the
		/// Command setter already sees that host through OwnerBar.
		/// </summary>
		internal CalviNixLink(CalviNix command, CommandLinkList VisibleLinks)
		{
			if ( VisibleLinks.Owner != null )
				_owner = VisibleLinks.Owner;

			this.Command = command;
		}

		/// <summary>
		/// _disposing is set first so that the Command = null assignment below, which calls
		/// RequestRefresh, does not repaint the host; that assignment also makes the old command
		/// drop this link and raises CommandChanged.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_disposing = true;
				this.Command = null;
				_control = null;
				_owner = null;
				_links = null;
			}

			base.Dispose(disposing);
		}
	
		#region Event properties

		[C1Description("CalviNixLink.CommandChanged", "Occurs when the value of the Command property of the command link changes.")] 
		public event EventHandler CommandChanged;

		[C1Description("CalviNixLink.ToolTipChanged", "Event fired when the ToolTip property of commandlink is changed.")] 
		public event System.EventHandler ToolTipChanged;

		[C1Description("CalviNixLink.TextChanged", "Event fired when the Text property of commandlink is changed.")] 
		public event System.EventHandler TextChanged;

		[C1Description("CalviNixLink.DelimiterChanged", "Event fired when the Delimiter property of commandlink is changed.")] 
		public event System.EventHandler DelimiterChanged;

		[C1Description("CalviNixLink.ButtonLookChanged", "Event fired when the ButtonLook property of commandlink is changed.")] 
		public event System.EventHandler ButtonLookChanged;

		[C1Description("CalviNixLink.AlwaysRecentChanged", "Event fired when the AlwaysRecent property of commandlink is changed.")] 
		public event System.EventHandler AlwaysRecentChanged;
		
		[C1Description("CalviNixLink.MergeTypeChanged", "Event fired when the MergeType property of commandlink is changed.")] 
		public event System.EventHandler MergeTypeChanged;

		[C1Description("CalviNixLink.MergeOrderChanged", "Event fired when the MergeOrder property of commandlink is changed.")] 
		public event System.EventHandler MergeOrderChanged;

		[C1Description("CalviNixLink.NewColumnChanged", "Event fired when the NewColumn property of commandlink is changed.")] 
		public event System.EventHandler NewColumnChanged;
		
		[C1Description("CalviNixLink.Invoke", "Fired before the link is invoked.")] 
		internal event System.EventHandler LinkInvoked;

		/// <summary>
		/// Raises the LinkInvoked event.
		/// </summary>
		/// <param name="e">A System.EventArgs object that contains the event data.</param>
		protected internal virtual void OnInvoke(EventArgs e)
		{
			if (LinkInvoked != null) 
			{
				LinkInvoked(this, e);
			}
		}


		#endregion

		#region Public properties

		/// <summary>
		/// Whole item rectangle; it has no setter, so layout code changes it through SetBounds,
		/// SetSize and SetLocation.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle Bounds
		{
			get {return _bounds;}
		}


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle ImageRect
		{
			get {return _imageRect;}
		}


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle TextRect
		{
			get {return _textRect;}
		}


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle CheckRect
		{
			get {return _checkRect;}
		}


		/// <summary>
		/// The same object as OwnerBar, typed as IBarStyle; the draw methods read its Horizontal
		/// flag for the design-time drop line.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal IBarStyle HostBar
		{
			get {return OwnerBar;}
		}


		[C1Description("CalviNixLink.Command", "Gets or sets the linked command.")]
		[C1Category("Behavior")]
		[DefaultValue(null)]  
		public CalviNix Command
		{
			// Never returns null: a link with no command reports CalviNix.Empty, so callers can
			// read Command.Enabled and similar without a null check.
			get 
			{
				if ( _command != null )
				{
					return _command;
				}
				return CalviNix.Empty;
			}
			set
			{
				// Returning on an unchanged value avoids a second registration with the command
				// and a spurious CommandChanged.
				if ( _command == value )
					return;

				// The old command drops this link before the new value is checked; the setter
				// neither registers nor unregisters CalviNix.Empty.
				if ( _command != null && _command != CalviNix.Empty )
					_command.RemoveCommandLink(this);

				// Refuses a menu command whose host chain leads back to that menu; CanAttachTo
				// shows the message and the value is ignored.
				if (!CanAttachTo(this, value, OwnerBar))
					return;

				_command = value;
				
				if ( _command != null && _command != CalviNix.Empty )
				{
					// A real command supersedes the fallback reference, so Text and LinkedControl
					// stop consulting it.
					_control = null;
					_command.AddCommandLink(this);
				}

				// At design time a link still carrying the default new-command caption drops it
				// once it gets a command with non-blank text of its own, so Text falls through to
				// that command's text; this is skipped while the command's owner is initializing.
				if ( 
					base.DesignMode
					&& _text == CalviNixLink.DefaultText
					&& _command != null
					&& !ControlUtils.IsNullOrBlank(_command.Text)
					&& _command.Owner != null
					&& !_command.Owner.IsInitializing
					)
				{
					_text = null;
				}
				
				RequestRefresh();
				OnCommandChanged(EventArgs.Empty);
			}
		}
		
		
		[Localizable(true)]
		[C1Description("CalviNixLink.Text", "If set, overrides the Command text.")]
		[C1Category("Appearance")]
		public string Text
		{
			// Resolution order is the local override, then the attached command's text, then the
			// fallback _control's text, else an empty string.
			get 
			{
				if ( _text != null && _text.Length > 0 )
					return _text;

				if ( _command != null )
					return _command.Text;
				if ( _control != null )					 
					return _control.Text;

				return string.Empty;
			}
			set
			{
				// An empty string is stored as null, so the override is cleared and the command's
				// text shows again; because "" differs from a stored null, setting "" with no
				// override still refreshes and raises TextChanged.
				if ( _text != value )
				{
					if ( value == null || value.Length == 0 )
						_text = null;  
					else
						_text = value;

					RequestRefresh();
					OnTextChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// The designer writes Text only when a local override exists, never when the value comes
		/// from the command.
		/// </summary>
		internal protected bool ShouldSerializeText()
		{
			return ( this._text != null );
		}
		/// <summary>
		/// Clears the override through the setter, so the host refresh and TextChanged happen as
		/// for any other change.
		/// </summary>
		internal protected void ResetText()
		{
			this.Text = null;
		}

		[C1Description("CalviNixLink.ToolTipText", "If set, overrides the Command tooltip text.")]
		[C1Category("Appearance")]
		[Localizable(true)]
		public string ToolTipText
		{
			// Same override-then-command order as Text, but without a fallback to _control.
			get 
			{
				if ( _toolTipText != null && _toolTipText.Length > 0 )
					return _toolTipText;
				if ( _command != null )
					return _command.ToolTipText;
				return string.Empty;
			}
			set
			{
				// Empty input clears the override as in Text; this setter raises ToolTipChanged
				// but requests no repaint.
				if ( _toolTipText != value )
				{
					if ( value == null || value.Length == 0 )
						_toolTipText = null;  
					else
						_toolTipText = value;

					OnToolTipChanged(EventArgs.Empty);
				}
			}
		}
		internal protected bool ShouldSerializeToolTipText()
		{
			return ( this._toolTipText != null );
		}
		internal protected void ResetToolTipText()
		{
			this.ToolTipText = null;
		}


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
				// Repaints the host directly, so the disposing, initializing and updateDepth
				// checks in RequestRefresh do not apply here.
				if ( _defaultItem != value)
				{
					_defaultItem = value;
					if ( OwnerBar != null )
						OwnerBar.Refresh();
				}
			}
		}

		[DefaultValue(false)]
		[C1Description("CalviNixLink.OwnerDraw", "Gets or sets a value indicating whether this item is owner-drawn.")]
		[C1Category("Appearance")]
		public bool OwnerDraw
		{
			get 
			{
				return _ownerDraw;
			}
			set
			{
				if ( _ownerDraw != value)
				{
					_ownerDraw = value;
					if ( OwnerBar != null )
						OwnerBar.Refresh();
				}
			}
		}


		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("CalviNixLink.Delimiter", "Gets or sets a value indicating whether a delimiter should be drawn before this item.")]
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
					RequestRefresh();					
					OnDelimiterChanged(EventArgs.Empty);
				}
			}
		}


		[C1Description("CalviNixLink.NewColumn", "Gets or sets the value indicating whether this link starts a new column in the menu")]
		[DefaultValue(false)]
		[C1Category("Appearance")]
		public bool NewColumn
		{
			get
			{
				return _newColumn;
			}
			set
			{
				// Only raises NewColumnChanged; no repaint is requested from here.
				if (_newColumn != value)
				{
					_newColumn = value;
					OnNewColumnChanged(EventArgs.Empty);
				}
			}
		}


		[C1Category("Appearance")]
		[C1Description("CalviNixLink.ButtonLook", "Gets or sets a value controlling how to show the item.")]
		[DefaultValue(ButtonLookFlags.Default)]
		public ButtonLookFlags ButtonLook
		{
			get 
			{
				return _buttonLook;
			}
			set 
			{
				if (_buttonLook != value)
				{
					_buttonLook = value;
					RequestRefresh();					
					OnButtonLookChanged(EventArgs.Empty);
				}
			}
		}


		[DefaultValue(MenuMerge.Add)]
		[C1Description("CalviNixLink.MergeType", "Gets or sets a value indicating the behavior of this menu item when its menu is merged with another.")]
		[C1Category("Behavior")]
		public System.Windows.Forms.MenuMerge MergeType 
		{
			get
			{  
				return this._mergeType;
			}
			// Raises MergeTypeChanged on every assignment, including an unchanged value, and
			// requests no repaint.
			set
			{
				this._mergeType = value;
				OnMergeTypeChanged(EventArgs.Empty);
			}
		}	


		[C1Category("Appearance")]
		[C1Description("CalviNixLink.MergeOrder", "Gets or sets a value indicating the relative position of the menu item when it is merged with another.")]
		[DefaultValue(0)]
		public int MergeOrder
		{
			get 
			{  
				return this._mergeOrder;
			}
			set
			{
				// Like MergeType, raises its event on every assignment without comparing values.
				this._mergeOrder = value;
				OnMergeOrderChanged(EventArgs.Empty);
			}
		} 


		[C1Description("CalviNixLink.SortOrder", "Gets or sets a value determining the relative position of the item.")]
		[Browsable(false)]
		[DefaultValue(0)]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int SortOrder
		{
			get
			{
				return _sortOrder;
			}
			set
			{
				// Plain storage: no refresh and no event.
				_sortOrder = value;
			}
		}


		[C1Description("CalviNixLink.AlwaysRecent", "Gets or sets the value indicating whether the item is always recent (is never hidden when hiding non-recent links is on)")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool AlwaysRecent
		{
			get 
			{
				return _alwaysRecent;
			}
			set
			{
				// Refreshes and raises AlwaysRecentChanged on every assignment, even when the
				// value is unchanged.
				_alwaysRecent = value;
				RequestRefresh();				
				OnAlwaysRecentChanged(EventArgs.Empty);
			}
		}


		[C1Description("CalviNixLink.Enabled", "Shortcut to linked command's Enabled property.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Enabled
		{				
			// Reports true while the direct owner is in customize mode, even when the command
			// itself is disabled.
			get {return this.Command.Enabled || (this._owner != null && this._owner.CustomizeMode == true);}
		}


		[C1Description("CalviNixLink.Visible", "Shortcut to linked command's Visible property.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Visible
		{
			get {return this.Command.Visible;}
		}

			
		[C1Description("CalviNixLink.IsEnabledParent", "Returns true if the linked command is enabled and contains a submenu.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEnabledParent
		{
			get {return this.Command.IsParent && this.Command.Enabled;}
		}


		[C1Description("CalviNixLink.Owner", "Gets the object (menu, toolbar etc.) containing this command link.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner
		{
			get {return this.OwnerBar;}
		}

		[C1Description("CalviNixLink.State", "Gets the current state of the command link (normal, hot, pressed, open).")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemStateEnum State
		{
			get {return this._state;}
		}

		[C1Description("CalviNixLink.Index", "Gets the current index in CommandLinks collection for recent links.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			get {return _index;}
		}

		[C1Description("CalviNixLink.IsServiceLink", "Indicates whether this link is a service link (more, customize, scroll button).")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsServiceLink
		{
			get {return (Command.Style == BarPart.Service);}
		}

		[C1Description("CalviNixLink.IsMoreLink", "Indicates whether this link is a More link.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsMoreLink
		{
			// A service link whose command is a CalviNixMenu, excluding the toolbar customize
			// link.
			get { return IsServiceLink && !(this is ToolBarCustomizeLink) && (Command is CalviNixMenu); }
		}

		#endregion

		#region Internal properties


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal CalviNixLinks ParentLinks
		{
			get {return this._links;}
			set
			{
				// A move is checked against the new collection's host; OwnerChanged fires only
				// when the host really differs, so moving between two collections of the same host
				// raises nothing.
				if ( _links != value )
				{
					IBarHost oldGroup = null;
					if ( _links != null )
						oldGroup = _links.Host;

					IBarHost newGroup = null;
					if ( value != null )
						newGroup = value.Host;

					if (!CanAttachTo(this, this.Command, newGroup))
						return;

					_links = value;
					if ( OwnerChanged != null && oldGroup != newGroup )
						OwnerChanged(this, new BarChangedEventArgs(oldGroup, newGroup));
				}
			}
		}
		

		internal IBarHost OwnerBar
		{
			// The direct owner takes precedence over the collection's host; the result is null
			// when neither is set.
			get 
			{
				if( _owner != null )
					return _owner;
				else if ( _links != null )
					return _links.Host;
		
				return null;
			}
			set
			{
				if ( _owner != value )
				{
					// On acceptance, a new owner pulls any hosted control into the host's control,
					// while clearing the owner takes it back out.
					if (!CanAttachTo(this, this.Command, value))
						return;

					_owner = value;
					if ( _owner != null )
						AttachControl();
					else
						DetachControl();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal static string DefaultText
		{
			get {return UiStrings.NewCommandText;}
		}

		internal bool IsSeparator
		{
			// Compares the resolved Text, so a command whose own text is "-" also makes the link a
			// separator.
			get {return (Text == CalviNixLink.SeparatorText);}
		}
		

		internal bool IsDashedSeparator
		{
			// Applies only to links with no attached command on a menu-like host: the trimmed text
			// must be longer than two characters and begin and end with a dash, so "-Recent-"
			// qualifies and "--" does not.
			get
			{
				if ( (_command == null) && (OwnerBar != null) )
				{
					bool barLikeMenu = OwnerBar.BarLikeMenu;
					if (barLikeMenu)
					{
						string str = Text.Trim();
						if (str.Length > 2)
							return (str[0] == '-' && str[str.Length-1]=='-');
					}
				}
				return false;
			}
		}

		internal void SetState(ItemStateEnum aState)
		{
			if ( _state != aState )
			{
				_state = aState;
				CalviNixControl commandControl = Command as CalviNixControl;
				// A CalviNixControl command whose HotFrame is None does not keep the Hot state
				// outside design mode; Normal is stored instead.
				if (commandControl != null && commandControl.HotFrame == HotFrameEnum.None && _state == ItemStateEnum.Hot && !base.DesignMode)
				{
					_state = ItemStateEnum.Normal;
				}
			}
		}

		internal Rectangle CurrentRect
		{
			get {return _currentRect;}
		}

		internal bool IsRecentParent
		{
			get 
			{
				// True when the command has a submenu that PopupStack reports through Contains2,
				// except on a host that is in design mode.
				bool hasPopup = (Command.IsParent && (PopupStack.Instance.Contains2(Command)));

				if (OwnerBar != null)
					return hasPopup && !OwnerBar.DesignMode;

				return hasPopup;
			}
		}

		internal CalviNix DetachedCommand
		{
			get 
			{ 
				return this._control; 
			}
		}

		internal int RecentRank
		{
			get 
			{ 
				return this._recentRank; 
			}
		}

		internal bool IsHiddenAsRecent
		{
			get 
			{
				// An unhosted link, or a threshold of 100 or more, counts as hidden.
				if ( OwnerBar == null || OwnerBar.CommandHolder == null )
					return true;

				if ( OwnerBar.CommandHolder.RecentLinksThreshold >= 100 )
					return true;

				// Otherwise the link is hidden when its rank exceeds the threshold (rank 5 with
				// threshold 3 is hidden, rank 2 is not) or when the holder's RecentLinksRunCount
				// is above CalviNixHolder.suspendCount.
				return (
					this._recentRank > OwnerBar.CommandHolder.RecentLinksThreshold 
					|| OwnerBar.CommandHolder.RecentLinksRunCount > CalviNixHolder.suspendCount);
			}
		}

		internal Control HostControl
		{
			get
			{
				// Prefers the host's own control and falls back to its MenuForm; null for an
				// unhosted link.
				Control headControl = null;
				if ( OwnerBar != null )
				{
					if ( OwnerBar.Control != null )
						headControl = OwnerBar.Control;
					else if ( OwnerBar.MenuForm != null )
						headControl = OwnerBar.MenuForm;
				}
				return headControl;
			}
		}

		internal bool LayoutDirty
		{
			get {return _layoutDirty;}
			set {_layoutDirty = value;}
		}

		internal System.Drawing.Size MeasuredSize
		{
			get {return _measuredSize;}
		}

		internal int SortKeyUnits
		{
			get {return _sortKeyUnits;}
			set {_sortKeyUnits = value;}
		}


		internal int SortKeyTens
		{
			get {return _sortKeyTens;}
			set {_sortKeyTens = value;}
		}
		
		internal int SortKeyHundreds
		{
			get {return _sortKeyHundreds;}
			set {_sortKeyHundreds = value;}
		}

		internal bool IsCloned
		{
			get {return _copyFlag;}
		}

		internal bool IsDesignOverLink
		{
			get
			{
				// While a link drag is active the drag controller decides; otherwise, in design
				// mode, the root bar designer's hover test does.
				if (LinkDragController.IsActive)
					return LinkDragController.IsDropTargetLink(this);

				if (_owner.DesignMode)
				{
					RootBarDesigner designer = BarDesignerUtil.GetRootBarDesigner(_owner);
					if (designer != null)
						return designer.IsOverLink(this);
				}
				return false;
			}
		}
		
		internal bool CanDragDrop
		{
			get
			{
				return LinkDragController.IsDraggedLink(this) && OwnerBar.AllowDragDrop;
			}
		}

		internal Control LinkedControl
		{
			// The attached command's control wins; the fallback _control is consulted only when
			// that yields none.
			get
			{
				Control control = null;
				if ( Command is CalviNixControl )
					control = ((CalviNixControl)Command).Control;
				if ( control == null && _control is CalviNixControl )
					control = ((CalviNixControl)_control).Control;
				return control;
			}
		}
		
		#endregion

		#region Internal methods

		internal void SetBounds(Rectangle aBounds)
		{
			_bounds = aBounds;
		}


		/// <summary>
		/// Changes only the size part of _bounds and keeps its location; SetLocation does the
		/// reverse.
		/// </summary>
		internal void SetSize(int iWidth, int iHeight)
		{
			_bounds.Width = iWidth;
			_bounds.Height = iHeight;
		}


		internal void SetLocation(int iX, int iY)
		{
			_bounds.X = iX;
			_bounds.Y = iY;
		}


		internal bool HasControl()
		{
			return LinkedControl != null;
		}

		
		/// <summary>
		/// Reparents the hosted control into HostControl only when it is not already there. The
		/// guard is reset in finally, so an exception from the Parent setter does not block later
		/// calls.
		/// </summary>
		internal void AttachControl()
		{
			if ( !HasControl() || _changingParent )
				return;

			_changingParent = true;
			try
			{
				Control headControl = HostControl;
				Control ctl = LinkedControl;

				if ( ctl.Parent != headControl )
				{
					ctl.Parent = headControl;
				}
			}
			finally
			{
				_changingParent = false;
			}
		}


		/// <summary>
		/// Unparents the control only when it currently sits in this link's host, so a control
		/// already moved elsewhere is left alone.
		/// </summary>
		internal void DetachControl()
		{
			if ( !HasControl() || _changingParent )
				return;

			_changingParent = true;
			try
			{
				Control ctl = LinkedControl;
				Control headControl = HostControl;

				if ( ctl.Parent != null && ctl.Parent == headControl )
				{
					ctl.Parent = null;
				}
			}
			finally
			{
				_changingParent = false;
			}
		}


		/// <summary>
		/// A CalviNixMenu host never draws an arrow; on a C1MainMenu only a top-level service link
		/// with a menu command does; on other hosts drop-down, parent and menu commands do.
		/// </summary>
		internal bool HasDropArrow(IBarHost bar)
		{
			if ( bar is CalviNixMenu )
				return false;

			if ( bar is C1MainMenu )
				return IsServiceLink && Command is CalviNixMenu && ParentLinks == null;

			return Command.DropDown || Command.IsParent || Command is CalviNixMenu;
		}


		internal void PositionControl(Rectangle rect)
		{
			Control ctl = LinkedControl;
			if ( ctl == null || _command == null )
				return;

			// An empty rectangle hides the control by moving it far outside the host; any other
			// rectangle only signals a show, because the target point comes from _controlRect.
			if ( rect == Rectangle.Empty )
			{
				// park the control out of sight
				ctl.Location = new Point(2048, 2048);
				return;
			}

			if ( OwnerBar != null && ctl.Location != _controlRect.Location )
			{
				ctl.Location = _controlRect.Location;
				if ( OwnerBar is C1ToolBar )
				{
					// On a toolbar with HotFrame Control the hot frame follows the control's
					// bounds grown by one pixel per side: a control at (10,4) sized 80x20 gives
					// _currentRect (9,3) sized 82x22.
					CalviNixControl commandControl = (CalviNixControl)Command;
					if ( commandControl.HotFrame == HotFrameEnum.Control )
					{
						_currentRect = ctl.Bounds;
						_currentRect.Inflate(1, 1);
					}
				}
			}
		}


		/// <summary>
		/// Lets the host's OnLayoutLink handler move text, image and control for owner-drawn links;
		/// each proposed value is kept only if it lies inside Bounds, otherwise the computed layout
		/// stays.
		/// </summary>
		private void ApplyOwnerDrawLayout(IBarHost bar)
		{
			if ( !OwnerDraw )
				return;

			Point controlLocation = _controlRect.Location;
			if ( HasControl() )
				controlLocation = LinkedControl.Location;

			LayoutLinkEventArgs e = new LayoutLinkEventArgs(this, Bounds, _textRect, _imageRect, controlLocation);
			bar.OnLayoutLink(bar, e);

			if ( Bounds.Contains(e.TextRect) )
				_textRect = e.TextRect;
			if ( Bounds.Contains(e.ImageRect) )
				_imageRect = e.ImageRect;
			if ( Bounds.Contains(e.ControlLocation) )
				_controlRect.Location = e.ControlLocation;
		}


		/// <summary>
		/// Beside text or an image, the control is right-aligned in _currentRect with a 1-pixel
		/// margin, minus an item-size column on menus. Alone, it is centered, or follows
		/// ButtonAlign on a vertical toolbar. E.g. a 60-wide control centered in a rect at X 0,
		/// width 100, lands at X 20.
		/// </summary>
		private void AlignControl()
		{
			if ( !HasControl() )
				return;

			Control ctl = LinkedControl;
			Point location = _currentRect.Location;
			int itemSize = (OwnerBar is CalviNixMenu) ? OwnerBar.DefaultItemSize : 0;

			if ( _showImage || _showText )
			{
				location.X = _currentRect.Right - ctl.Width - 1 - itemSize;
			}
			else
			{
				StringAlignment alignment = StringAlignment.Center;
				if ( OwnerBar is C1ToolBar && !((C1ToolBar)OwnerBar).Horizontal )
					alignment = ((C1ToolBar)OwnerBar).ButtonAlign;

				if ( alignment == StringAlignment.Center )
					location.X += (_currentRect.Width - ctl.Width) / 2;
				else if ( alignment == StringAlignment.Far )
					location.X = _currentRect.Right - ctl.Width - 1;
			}

			// Vertical centering applies in every case: a 20-high control in a 24-high rect moves
			// down 2 pixels.
			location.Y += (_currentRect.Height - ctl.Height) / 2;
			_controlRect.Location = location;
		}


		/// <summary>
		/// Bar painting path. An owner-draw handler that sets Done skips the standard delimiter,
		/// check, image and text passes, and service links skip them as well; the arrow or body and
		/// the design-time drop line are drawn either way.
		/// </summary>
		internal void DrawLink(Graphics g, IBarHost bar)
		{
			LinkRenderer renderer = CalviNixHolder.GetPainter(bar);
			bool done = false;

			if ( OwnerDraw )
			{
				DrawLinkEventArgs e = new DrawLinkEventArgs(g, this, _currentRect, done);
				bar.OnDrawLink(bar, e);
				done = e.Done;
			}

			if ( !done && !IsServiceLink )
			{
				renderer.DrawDelimiter(this, g);
				// Menu-like bars draw the check column; a checked command gets its image area
				// filled instead of its image.
				if ( bar.BarLikeMenu )
				{
					int imageBarWidth = bar.BarAddIn.ImageBarWidth;
					// A CalviNixMenu's own ImageBarWidth replaces the add-in's width when it is
					// positive.
					if ( bar is CalviNixMenu && ((CalviNixMenu)bar).ImageBarWidth > 0 )
						imageBarWidth = ((CalviNixMenu)bar).ImageBarWidth;

					renderer.DrawCheck(this, g, _currentRect, imageBarWidth);
					if ( Command.Checked )
						renderer.FillLinkBackground(this, g, _imageRect);
					else if ( _showImage && !IsSeparator && !IsDashedSeparator )
						renderer.DrawImage(this, g, _imageRect);
				}
				else
				{
					renderer.DrawHighlight(this, g, _currentRect, _arrowRect);
					if ( _showImage && !_imageRect.IsEmpty )
						renderer.DrawImage(this, g, _imageRect);
				}

				if ( IsDashedSeparator )
					renderer.DrawCaption(this, g, _textRect);
				else if ( _showText && !_textRect.IsEmpty )
					renderer.DrawText(this, g, _textRect);
			}

			if ( this is ToolBarCustomizeLink || IsServiceLink )
				renderer.DrawItemBody(this, g, _arrowRect);
			else if ( HasDropArrow(bar) )
				renderer.DrawLeftEdge(this, g, _arrowRect, State == ItemStateEnum.Hot || Command.Checked);

			if ( IsDesignOverLink )
				renderer.DrawSeparatorLine(g, Bounds, HostBar.Horizontal);
		}


		/// <summary>
		/// Menu painting path; unlike DrawLink it also runs the standard passes for service links
		/// and decides the image from Command.HasImage instead of _showImage.
		/// </summary>
		internal void DrawMenuLink(Graphics g, IBarHost bar, bool pressed)
		{
			LinkRenderer renderer = CalviNixHolder.GetPainter(bar);
			bool done = false;

			if ( OwnerDraw )
			{
				DrawLinkEventArgs e = new DrawLinkEventArgs(g, this, _currentRect, done);
				bar.OnDrawLink(bar, e);
				done = e.Done;
			}

			if ( !done )
			{
				renderer.DrawDelimiter(this, g);
				bool separateCheckBar = bar is CalviNixMenu && ((CalviNixMenu)bar).SeparateCheckBar;
				int imageBarWidth = bar.BarAddIn.ImageBarWidth;
				if ( bar is CalviNixMenu && ((CalviNixMenu)bar).ImageBarWidth > 0 )
					imageBarWidth = ((CalviNixMenu)bar).ImageBarWidth;

				// With a separate check bar the check column spans two image widths (16 becomes
				// 32) and the image is drawn even for a checked command; without one, a checked
				// command shows only the filled check area.
				renderer.DrawCheck(this, g, _currentRect, separateCheckBar ? imageBarWidth * 2 : imageBarWidth);

				if ( Command.Checked )
					renderer.FillLinkBackground(this, g, _checkRect);

				if ( Command.HasImage && !IsSeparator && !IsDashedSeparator && ButtonLook != ButtonLookFlags.Text
					&& (separateCheckBar || !Command.Checked) )
					renderer.DrawImage(this, g, _imageRect);

				if ( IsDashedSeparator )
					renderer.DrawCaption(this, g, _textRect);
				else if ( _showText && !_textRect.IsEmpty )
					renderer.DrawText(this, g, _textRect);
			}

			// The submenu column is the rightmost ImageBarWidth pixels of _currentRect: width 16
			// on a rect ending at x 200 covers x 184 to 200.
			if ( Command.IsParent )
			{
				int arrowWidth = bar.BarAddIn.ImageBarWidth;
				Rectangle arrowRect = new Rectangle(_currentRect.Right - arrowWidth, _currentRect.Top, arrowWidth, _currentRect.Height);
				renderer.DrawLinkFill(this, g, arrowRect);
			}
			else if ( IsServiceLink )
			{
				renderer.DrawDropArrow(this, _currentRect, g, pressed);
			}

			if ( IsDesignOverLink )
				renderer.DrawSeparatorLine(g, Bounds, HostBar.Horizontal);
		}


		/// <summary>
		/// Acts only when the host hides non-recent links. Each call bumps the units counter,
		/// stamps the hundreds and tens keys with the holder's suspend and active counters, then
		/// advances the active counter so later calls get larger tens values; it also disables the
		/// command owner's layout and asks the collection to recompute usage scores.
		/// </summary>
		internal void HideAsNonRecent()
		{
			IBarHost bar = OwnerBar;
			if ( bar == null || !bar.HideNonRecentLinks )
				return;

			_sortKeyUnits++;
			_sortKeyHundreds = CalviNixHolder.suspendCount;
			_sortKeyTens = CalviNixHolder.activeCount;
			CalviNixHolder.activeCount++;

			if ( Command.Owner != null )
				Command.Owner.LayoutEnabled = false;
			// The same update climbs through each parent menu's link and stops at a host without
			// ParentLink or one that does not hide non-recent links.
			if ( bar.ParentLink != null )
				bar.ParentLink.HideAsNonRecent();
			if ( ParentLinks != null )
				ParentLinks.UpdateUsageScores();
		}


		internal int GetSortKey()
		{
			// E.g. hundreds 2, tens 3, units 4 give 234; a counter above 9 spills into the next
			// place, so tens 12 with units 0 also gives 120, the same as hundreds 1 with tens 2.
			return SortKeyHundreds * 100 + SortKeyTens * 10 + SortKeyUnits;
		}


		internal bool IsOverArrow(int x, int y)
		{
			return _arrowRect.Contains(x, y);
		}


		/// <summary>
		/// Clears only the sort keys; rank and index keep their values until SetRecentRank.
		/// </summary>
		internal void ResetRecentState()
		{
			_sortKeyUnits = 0;
			_sortKeyHundreds = 0;
			_sortKeyTens = 0;
		}


		internal void SetRecentRank(int rank, int index)
		{
			_recentRank = rank;
			_index = index;
		}


		/// <summary>
		/// Null is not shown; in design mode the designer's visibility decides; at run time the
		/// command must be visible, and a hosted control parented somewhere other than this link's
		/// host hides the link.
		/// </summary>
		internal static bool IsLinkShown(CalviNixLink link)
		{
			if ( link == null )
				return false;

			if ( link.DesignMode )
				return CalviNixDesigner.GetVisibility(link);

			if ( !link.Visible )
				return false;

			if ( link.HasControl() )
			{
				Control ctl = link.LinkedControl;
				Control headControl = link.HostControl;
				if ( ctl.Parent != null && ctl.Parent != headControl )
					return false;
			}
			return true;
		}


		/// <summary>
		/// Default resolves per host: the toolbar's current look, Text on a C1MainMenu,
		/// TextAndImage elsewhere; a toolbar with ButtonLookEnforceCurrent also overrides any
		/// explicit value.
		/// </summary>
		internal ButtonLookFlags GetEffectiveButtonLook(IBarHost bar)
		{
			ButtonLookFlags look = ButtonLook;
			if ( look == ButtonLookFlags.Default )
			{
				if ( bar is C1ToolBar )
					look = ((C1ToolBar)bar).ButtonLookCurrent;
				else if ( bar is C1MainMenu )
					look = ButtonLookFlags.Text;
				else
					look = ButtonLookFlags.TextAndImage;
			}
			else if ( bar is C1ToolBar && ((C1ToolBar)bar).ButtonLookEnforceCurrent )
			{
				look = ((C1ToolBar)bar).ButtonLookCurrent;
			}
			return look;
		}


		/// <summary>
		/// Does nothing while disposing, with no host or holder, or while the holder initializes; a
		/// collection in an update (updateDepth above zero) also suppresses the repaint, although
		/// _layoutDirty has already been cleared.
		/// </summary>
		internal void RequestRefresh()
		{
			if ( _disposing )
				return;

			_layoutDirty = false;
			if ( OwnerBar != null && OwnerBar.CommandHolder != null && !OwnerBar.CommandHolder.IsInitializing )
			{
				if ( _links != null && _links.updateDepth > 0 )
					return;

				OwnerBar.Refresh();
			}
		}


		/// <summary>
		/// Returns an empty size for a null host; otherwise the host's add-in measures the string.
		/// </summary>
		private Size MeasureText(string text, Graphics g, IBarHost bar)
		{
			if ( bar == null )
				return Size.Empty;

			return bar.BarAddIn.MeasureString(text, g);
		}


		/// <summary>
		/// A control-hosting link without text shows no text, and neither does a separator;
		/// otherwise the Text bit of the effective look decides.
		/// </summary>
		private bool ShowsText(IBarHost bar)
		{
			if ( Text.Length == 0 && HasControl() )
				return false;
			if ( IsSeparator )
				return false;

			ButtonLookFlags look = GetEffectiveButtonLook(bar);
			return (look & ButtonLookFlags.Text) != 0;
		}


		/// <summary>
		/// The image may come from the attached command or the fallback _control; a control-hosting
		/// link with neither shows none, separators show none, and otherwise the Image bit of the
		/// effective look decides.
		/// </summary>
		private bool ShowsImage(IBarHost bar)
		{
			bool hasImage = Command.HasImage;
			if ( !hasImage && _control != null )
				hasImage = _control.HasImage;
			if ( !hasImage && HasControl() )
				return false;
			if ( IsSeparator || IsDashedSeparator )
				return false;

			ButtonLookFlags look = GetEffectiveButtonLook(bar);
			return (look & ButtonLookFlags.Image) != 0;
		}

		/// <summary>
		/// Each OnXxx helper raises its event only when handlers are attached; a subclass can
		/// override it to intercept the notification.
		/// </summary>
		protected virtual void OnCommandChanged(EventArgs e)
		{
			if ( CommandChanged != null )
				CommandChanged(this, e);
		}


		protected virtual void OnTextChanged(EventArgs e)
		{
			if ( TextChanged != null )
				TextChanged(this, e);
		}


		protected virtual void OnDelimiterChanged(EventArgs e)
		{
			if ( DelimiterChanged != null )
				DelimiterChanged(this, e);
		}


		protected virtual void OnButtonLookChanged(EventArgs e)
		{
			if ( ButtonLookChanged != null )
				ButtonLookChanged(this, e);
		}


		protected virtual void OnAlwaysRecentChanged(EventArgs e)
		{
			if ( AlwaysRecentChanged != null )
				AlwaysRecentChanged(this, e);
		}


		protected virtual void OnToolTipChanged(EventArgs e)
		{
			if ( ToolTipChanged != null )
				ToolTipChanged(this, e);
		}


		protected virtual void OnMergeTypeChanged(EventArgs e)
		{
			if ( MergeTypeChanged != null )
				MergeTypeChanged(this, e);
		}

		
		protected virtual void OnMergeOrderChanged(EventArgs e)
		{
			if ( MergeOrderChanged != null )
				MergeOrderChanged(this, e);
		}

		protected virtual void OnNewColumnChanged(EventArgs e)
		{
			if ( NewColumnChanged != null )
				NewColumnChanged(this, e);
		}


		/// <summary>
		/// Only a menu command on a menu host is checked; every other pairing is allowed. Placing a
		/// menu on itself is refused with a message; otherwise each link in the host menu's
		/// LinkStack is checked the same way against its own host, and one refusal refuses the
		/// whole attach.
		/// </summary>
		internal static bool CanAttachTo(CalviNixLink initiator, CalviNix c, IBarStyle owner)
		{
			CalviNixMenu cc = c as CalviNixMenu;
			CalviNixMenu oo = owner as CalviNixMenu;

			if (cc == null || oo == null) return true;

			if (oo == cc)
			{
				MessageBox.Show(UiStrings.MenuRecursionError);
				return false;
			}

			foreach (CalviNixLink tlink in (ArrayList)oo.LinkStack)
			{
				if ( !CanAttachTo(tlink, c, tlink.OwnerBar))
					return false;
			}

			return true;
		}


		/// <summary>
		/// Raised by the ParentLinks setter with the old and new hosts, only when a move changes
		/// hosts.
		/// </summary>
		internal event InternalLinkEventHandler OwnerChanged;


		#endregion
	}
}
