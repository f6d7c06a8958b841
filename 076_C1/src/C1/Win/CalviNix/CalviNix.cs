using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Globalization;
using System.Collections;
using App.Util;
using App.Util.Localization;
using System.Drawing.Printing;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Executable command without a submenu. Base class for all commands.
	/// </summary>
	[ToolboxItem(false)]
	[C1Description("CalviNix", "Executable command without a submenu. Base class for all commands.")]
	[DefaultEvent("Click"),
	 DesignerAttribute(typeof(C1.Win.CalviNix.Design.CalviNixDesigner)),
	 TypeConverter(typeof(Win.CalviNix.CalviNix.TypeConverter)),
	 DesignTimeVisible(false)]
	public class CalviNix : System.ComponentModel.Component
	{
		/// <summary>
		/// A special invalid command that can be used to remove commands.
		/// </summary>
		public static readonly CalviNix Empty;

		/// <summary>
		/// Empty's fields are written directly because every public setter calls CheckNonEmpty,
		/// which would throw once this instance is Empty.
		/// </summary>
		static CalviNix()
		{
			// Create empty command
			Empty = new CalviNix();
			Empty.enabled = false;
			Empty.text = UiStrings.EmptyCommandText;
			// Assign default icon
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(CalviNix));
			Empty.icon = new System.Drawing.Icon(assembly.GetManifestResourceStream("C1.Win.CalviNix.Resources.Empty.ico"));

			new ShortcutHelper();
		}

		private bool fixConsistency = false;

		// Commmand holder that this command belongs to
		private CalviNixHolder owner = null;

		// Command links
		private App.Util.C1Stack links = new App.Util.C1Stack();

		#region Fields

		// Command text
		private string text = string.Empty;
		// Command name
		private string name = string.Empty;
		// Tool tip text
		private string toolTipText = string.Empty;
		// Command category
		private string category = string.Empty;
		// Is command visible?
		private bool visible = true;
		// Is command enabled?
		private bool enabled = true;
		// Is command checked?
		private bool check = false;
		// Is command pressed?
		private bool pressed = false;
		// DropDown menu or command invoke
		private bool dropDown = false;
		// Should the command be checked when clicked?
		private bool checkAutoToggle = false;
		// Show shortcut next to command text
		private  bool showShortcut = true;
		// Show text as tool tip for icon buttons
		private  bool showTextAsToolTip = true;
		// Shortcut to execute command
		private Shortcut shortcut = Shortcut.None;
		// Command icon
		private System.Drawing.Icon icon = null;
		// Command icon index in the image list
		private int iconIndex = -1;
		// Command image
		private System.Drawing.Image image = null;
		// Data associated with the command
		private object userData = null;
		// Bar part style of the command
		private BarPart style;

		// This command's context menu
		private C1ContextMenu contextMenu = null;

		#endregion Fields

		#region Constructors
		public CalviNix()
		{
		}
		#endregion Constructors

		#region Protected overrides
		//---------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// Each link is popped before its Command is set to null, so the stack shrinks on every
			// pass and the loop ends once it is empty.
			if ( disposing )
			{
				// Remove personal link
				while ( links.Count > 0 )
				{
					CalviNixLink cl = links.Pop() as CalviNixLink;
					cl.Command = null;
				}

				links.Clear();
			}

			base.Dispose(disposing);
		}
		#endregion Protected overrides

		#region Internal
		//---------------------------------------------------------------------
		/// <summary>
		/// Sets command holder owner.
		/// </summary>
		/// <param name="holder"></param>
		internal void AttachHolder( CalviNixHolder holder )
		{
			// A command that has no name gets one from the holder's current command count only at
			// run time. With 3 commands already held, the name becomes "runcmd_3".
			this.owner = holder;

			// Name command
			if (!this.DesignMode && this.name == string.Empty && owner != null)
				this.name = "runcmd_" + owner.Commands.Count.ToString();
		}

		/// <summary>
		/// Adds a command link to this command.
		/// </summary>
		/// <param name="cl">A command link to associate this command with.</param>
		protected internal virtual void AddCommandLink( CalviNixLink cl )
		{
			// A link already on the stack is ignored, so CommandLinkAdded fires only once for each
			// distinct link.
			if( !links.Contains( cl ) )
			{
				links.Push( cl );
				OnCommandLinkAdded( new CommandLinkEventArgs(cl) );
			}
		}

		/// <summary>
		/// Removes the command link from this command.
		/// </summary>
		/// <param name="cl">A command link to disassociate from this command.</param>
		protected internal virtual void RemoveCommandLink( CalviNixLink cl )
		{
			// CommandLinkRemoved fires only for a link that was actually on the stack.
			if( links.Contains( cl ) )
			{
				links.Remove( cl );
				OnCommandLinkRemoved( new CommandLinkEventArgs(cl) );
			}
		}

		internal bool HasImage
		{
			get
			{
				return Image != null || Icon != null;
			}
		}

		/// <summary>
		/// Color.Empty marks the cached transparent color as not yet computed. OnImageChanged
		/// resets it, so a new image is sampled again.
		/// </summary>
		Color imageTransparent = Color.Empty;
		internal Color EffectiveTransparentColor
		{
			get 
			{
				// The first computed value is reused until the image changes.
				if (imageTransparent != Color.Empty)
					return imageTransparent;   // already computed
				if ( image is Bitmap )
				{
					Bitmap bitmap = (Bitmap)Image;
					// The lower-left pixel is taken as the transparent color. For a 16-pixel-high
					// bitmap that is pixel (0, 15).
					return imageTransparent = bitmap.GetPixel( 0, image.Height-1 ); // get tranparent based on lower left pixel
				}

				// if we are looking at an icon index, get transparent color from the holder
				if (iconIndex >= 0 && owner != null)
					return owner.ImageTransparentColor;

				return Color.Transparent;
			}
		}

		/// <summary>
		/// This is backed by fixConsistency, which every state-changing setter and SetBoolean clear
		/// back to false.
		/// </summary>
		internal bool IsCustomized
		{
			get
			{
				return fixConsistency;
			}
			set
			{
				fixConsistency = value;
			}
		}

		// Gets command link collection
		internal App.Util.C1Stack LinkStack
		{
			get
			{
				return links;
			}
		}

		internal BarPart Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
			}
		}
		#endregion Internal

		#region Behavior
		/// <summary>
		/// Holder in which this command is stored.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue((string)null),
		C1Description("CalviNix.Owner", "CalviNixHolder containing this command.")]
		public CalviNixHolder Owner
		{
			get
			{
				return owner;
			}
		}
		#endregion Behavior

		#region Appearance
		/// <summary>
		/// Default text for new items of this type.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("CalviNix.DefaultText", "Default text for new items of this type.")]
		public virtual string DefaultText
		{
			get
			{
				return UiStrings.NewCommandText;
			}
		}

		/// <summary>
		/// Gets or sets the text of the command.
		/// </summary>
		[DefaultValue(""),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Appearance"),
		C1Description("CalviNix.Text", "Gets or sets the text of the command."),
		Localizable(true)]
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				// Every setter calls CheckNonEmpty first, which keeps Empty read-only. A null text
				// is stored as an empty string.
				CheckNonEmpty();

				fixConsistency = false;
				if ( this.text != value )
				{
					this.text = value == null ? string.Empty : value;
					// The bars are re-measured before TextChanged fires, so handlers see the
					// updated layout request.
					RefreshBars( true );
					OnTextChanged( EventArgs.Empty );
				}
			}
		}


		/// <summary>
		/// Gets or sets the name of the command.
		/// </summary>
		[DefaultValue(""),
		Browsable(false),
		C1Description("CalviNix.Name", "Gets or sets the name of the command.")]
		public string Name
		{
			get
			{
				// When the component is sited, the site's name wins over the stored name.
				if( Site != null )
					this.name = Site.Name;

				if( this.name == null )
					this.name = string.Empty;

				return name;
			}
			set
			{
				CheckNonEmpty();

				if( this.name != value )
				{
					this.name = value == null ? string.Empty : value;
					// Spaces become underscores, so "Open File" is stored as "Open_File". The same
					// value is pushed to the site.
					this.name = this.name.Replace(" ", "_");

					if( Site != null )
						Site.Name = this.name;
				}
			}
		}

		/// <summary>
		/// Gets or sets the tool tip text.
		/// </summary>
		[DefaultValue(""),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Appearance"),
		C1Description("CalviNix.ToolTipText", "Gets or sets the tool tip text."),
		Localizable(true)]
		public string ToolTipText
		{
			get
			{
				return this.toolTipText;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				if ( this.toolTipText != value )
				{
					this.toolTipText = value == null ? string.Empty : value;
					OnToolTipChanged( EventArgs.Empty );
				}
			}
		}
		#endregion Appearance

		#region Behavior
		//################################################################

		/// <summary>
		/// Gets or sets the command category.
		/// </summary>
		[DefaultValue(""),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.Category", "Gets or sets the command category."),
		Localizable(true),
		EditorAttribute(typeof(C1.Win.CalviNix.Design.CategoryEditor), typeof(UITypeEditor))]
		public string Category
		{
			get
			{
				// The setter may store null, and the getter reports it as an empty string.
				if (category != null)
					return category;
				return string.Empty;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				if (category != value)
				{
					category = value;
					OnCategoryChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Gets or sets the command visibility.
		/// </summary>
		[DefaultValue(true),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.Visible", "Gets or sets the command visibility.")]
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				if (visible != value)
				{
					// SetBoolean performs the read-only check and the bar refresh. VisibleChanged
					// fires on any real change, even while the holder is initializing.
					SetBoolean(ref visible, value);
					OnVisibleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the command is enabled.
		/// </summary>
		[DefaultValue(true),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.Enabled", "Gets or sets whether the command is enabled.")]
		public virtual bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				if ( this.enabled != value )
				{
					this.enabled = value;
					// EnabledChanged fires before the owning bars repaint this command's area.
					OnEnabledChanged( EventArgs.Empty );
					InvalidateBars();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the command is checked.
		/// </summary>
		[DefaultValue(false),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.Checked", "Gets or sets whether the command is checked.")]
		public bool Checked
		{
			get
			{
				return check;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				if ( this.check != value )
				{
					this.check = value;
					OnCheckedChanged( new CheckedChangedEventArgs(this.check) );
					InvalidateBars();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the command is pressed.
		/// </summary>
		[DefaultValue(false),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.Pressed", "Gets or sets whether the command is pressed.")]
		public bool Pressed
		{
			get
			{
				return pressed;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				if (this.pressed != value)
				{
					this.pressed = value;
					OnPressedChanged( EventArgs.Empty );
					InvalidateBars();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the command has a drop down arrow when it is in a toolbar.
		/// </summary>
		[DefaultValue(false),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.DropDown", "Gets or sets whether the command has a drop down arrow when it is in a toolbar.")]
		public bool DropDown
		{
			get
			{
				return dropDown;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				SetBoolean(ref dropDown, value);

				RefreshBars( true );
			}
		}

		/// <summary>
		/// If true, the Checked property value is toggled automatically when this command is invoked.
		/// </summary>
		[DefaultValue(false),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.CheckAutoToggle", "If true, the Checked property value is toggled automatically when this command is invoked.")]
		public bool CheckAutoToggle
		{
			get
			{
				return checkAutoToggle;
			}
			set
			{
				CheckNonEmpty();
				fixConsistency = false;
				checkAutoToggle = value;
			}
		}

		/// <summary>
		/// Gets or sets the keyboard shortcut associated with the command.
		/// </summary>
		[DefaultValue(Shortcut.None),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.Shortcut", "Gets or sets the keyboard shortcut associated with the command."),
		Localizable(true),
		TypeConverter(typeof( System.ComponentModel.EnumConverter ))]
		public Shortcut Shortcut
		{
			get
			{
				return shortcut;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				if ( this.shortcut != value )
				{
					// The previous shortcut is handed to the holder so that it can re-key this
					// command from the old shortcut to the new one.
					Shortcut old = this.shortcut;

					this.shortcut = value;
					RefreshBars( true );

					if ( this.owner != null )
						this.owner.ChangeShortcut( this, old );
				}
			}
		}

		/// <summary>
		/// Indicates whether the shortcut for this command will be shown.
		/// </summary>
		[DefaultValue(true),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.ShowShortcut", "Indicates whether the shortcut for this command will be shown.")]
		public bool ShowShortcut
		{
			get
			{
				return showShortcut;
			}
			set
			{
				CheckNonEmpty();
				fixConsistency = false;

				if (showShortcut != value)
				{
					SetBoolean(ref showShortcut, value);
					OnShowShortcutChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Indicates whether this command's text will be shown as tooltip.
		/// </summary>
		[DefaultValue(true),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.ShowTextAsToolTip", "Indicates whether this command's text will be shown as tooltip.")]
		public bool ShowTextAsToolTip
		{
			get
			{
				return showTextAsToolTip;
			}
			set
			{
				CheckNonEmpty();
				fixConsistency = false;
				if (showTextAsToolTip != value)
				{
					SetBoolean(ref showTextAsToolTip, value);
					OnShowTextAsToolTipChanged(EventArgs.Empty);
				}
			}
		}
		#endregion Behavior

		#region Appearance
		/// <summary>
		/// Gets or sets the command icon.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always),
		RefreshProperties(RefreshProperties.All),
		C1Category("Appearance"),
		C1Description("CalviNix.Icon", "Gets or sets the command icon.")]
		public System.Drawing.Icon Icon
		{
			get
			{
				return icon;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				if ( !Object.ReferenceEquals( this.icon, value ) )
				{
					this.icon = value;
					// Icon, Image and ImageIndex exclude one another. Assigning a non-null icon
					// clears the other two, while assigning null clears nothing.
					if ( this.icon != null )
					{
						image = null;
						iconIndex = -1;
					}
					RefreshBars( true );
					OnImageChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Used at design time only.
		/// </summary>
		protected bool ShouldSerializeIcon()
		{
			return (icon != null);
		}
		/// <summary>
		/// Used at design time only.
		/// </summary>
		protected void ResetIcon()
		{
			Icon = null;
		}
		
		/// <summary>
		/// Gets or sets the index of the command image (in CalviNixHolder.ImageList).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Appearance"),
		C1Description("CalviNix.ImageIndex", "Gets or sets the index of the command image (in CalviNixHolder.ImageList)."),
		DefaultValue(-1),
		Editor(typeof(C1.Win.CalviNix.Design.ImageIndexEditor), typeof(UITypeEditor)),
		RefreshProperties(RefreshProperties.All)]
		public int ImageIndex
		{
			get
			{
				return iconIndex;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				if (iconIndex != value)
				{
					iconIndex = value;
					// -1 means no image-list entry. Any other index clears the icon and the image.
					if (iconIndex != -1)
					{
						icon = null;
						image = null;
					}
					RefreshBars( true );
					OnImageChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Gets or sets the command image.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Appearance"),
		RefreshProperties(RefreshProperties.All),
		C1Description("CalviNix.Image", "Gets or sets the command image.")]
		public System.Drawing.Image Image
		{
			get
			{
				// An explicit image takes precedence. Otherwise the holder's image list is used
				// only when the index is in range, so index 5 with 3 images yields null.
				if (image != null)
					return image;
				if (Owner != null && Owner.ImageList != null && iconIndex >= 0 && iconIndex < Owner.ImageList.Images.Count)
					return Owner.ImageList.Images[iconIndex];
				return null;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				if ( this.image != value )
				{
					this.image = value;
					// A non-null image clears the icon and the image index. Null leaves them as
					// they are.
					if ( this.image != null )
					{
						icon = null;
						iconIndex = -1;
					}
					RefreshBars( true );
					OnImageChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Used in design time only.
		/// </summary>
		protected bool ShouldSerializeImage()
		{
			return ( image != null );
		}
		/// <summary>
		/// Used in design time only.
		/// </summary>
		protected void ResetImage()
		{
			Image = null;
		}
		#endregion Appearance

		#region Behavior
		/// <summary>
		/// Arbitrary data that can be associated with the command.
		/// </summary>
		[DefaultValue((string)null),
		EditorBrowsable(EditorBrowsableState.Always),
		C1Category("Behavior"),
		C1Description("CalviNix.UserData", "Arbitrary data that can be associated with the command."),
		TypeConverter(typeof(StringConverter))]
		public object UserData
		{
			get
			{
				return userData;
			}
			set
			{
				CheckNonEmpty();

				fixConsistency = false;
				userData = value;
			}
		}
		#endregion Behavior

		#region virtual Properties

		/// <summary>
		/// Indicates whether this command node has any subitems.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsParent
		{
			get
			{
				return false;
			}
		}
		#endregion virtual Properties

		#region Intercepted Properties
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Char Mnemonic
		{
			get
			{
				// Only the first '&' counts. "&File" gives 'F', "File&" gives '\0', and "&&Save"
				// gives '&'.
				int idx = Text.IndexOf('&');
				if ( idx >= 0 && idx+1 < Text.Length )
					return Text[idx+1];

				return '\0';
			}
		}

        /// <summary>
        /// This command's context menu
        /// </summary>
        [C1Category("Behavior"), C1Description("CalviNix.C1ContextMenu", "Gets or sets the C1ContextMenu component associated with this command.")]
		public C1ContextMenu C1ContextMenu
		{
			get 
			{
				return contextMenu;
			}
			set
			{
				if (contextMenu == value)
					return;

				// Every existing link must accept the new menu. If any refuses, the assignment
				// returns without any change.
				if (value != null)
				{
					foreach ( CalviNixLink cl in links )
					{
						if ( !CalviNixLink.CanAttachTo(cl, value, cl.OwnerBar) )
							return;
					}
				}
				contextMenu = value;
			}
		}

        /// <summary>
        /// used at design time serialization
        /// </summary>
        protected bool ShouldSerializeC1ContextMenu()
        {
            return (contextMenu != null);
        }
        /// <summary>
        /// used at design time serialization
        /// </summary>
        protected void ResetC1ContextMenu()
        {
            contextMenu = null;
        }
		#endregion Intercepted Properties

		#region Public Methods
		//----------------------------------------------------------------
		/// <summary>
		/// Invoke the command manually.
		/// </summary>
		public virtual void Invoke( ClickEventArgs e )
		{
			// A disabled command does nothing, so no Click and no holder event are raised.
			if ( !Enabled )
				return;

			// The check state is toggled before Click, so handlers already see the new Checked
			// value.
			if ( checkAutoToggle )
				Checked = !Checked;

			// The command's own Click runs before the holder's CommandClick.
			OnClick( e );
			if ( owner != null )
				owner.RaiseCommandClick(new CommandClickEventArgs(this, e));
		}
		/// <summary>
		/// Manually performs the command click
		/// </summary>
		public void PerformClick()
		{
			this.Invoke(ClickEventArgs.Empty);
		}

		public void PerformSelect()
		{
			this.OnSelect(EventArgs.Empty);
		}

		/// <summary>
		/// Query command state if state chanages since last query.
		/// </summary>
		public void StateQuery()
		{
			// Without any handler, the query does nothing and no state is touched.
			if ( CommandStateQuery != null )
			{
				CommandStateQueryEventArgs e = new CommandStateQueryEventArgs();

				// The event args are seeded with the current state, so a handler changes only what
				// it needs to.
				bool oldVisble = e.Visible = Visible;
				bool oldEnable = e.Enabled = Enabled;
				bool oldChecked = e.Checked = Checked;
				bool oldPressed = e.Pressed = Pressed;

				OnCommandStateQuery( e );

				// A value is taken from the args only if the property itself was not changed
				// during the handler. A property set directly by a handler keeps that value.
				if ( this.Visible == oldVisble )
					this.Visible = e.Visible;
				if ( this.Enabled == oldEnable )
					this.Enabled = e.Enabled;
				if ( this.Checked == oldChecked )
					this.Checked = e.Checked;
				if ( this.Pressed == oldPressed )
					this.Pressed = e.Pressed;
			}
		}
		#endregion Public Methods

		#region Event Handling
		/// <summary>
		/// Event fired when the command is invoked by the user.
		/// </summary>
		[C1Description("CalviNix.Click", "Event fired when the command is invoked by the user.")]
		public event ClickEventHandler Click;

		/// <summary>
		/// Event fired when the command is selected by the user.
		/// </summary>
		[C1Description("CalviNix.Select", "Event fired when the command is selected by the user.")]
		public event System.EventHandler Select;

		/// <summary>
		/// Event fired when the Checked property has changed.
		/// </summary>
		[C1Description("CalviNix.CheckedChanged", "Event fired when the Checked property has changed.")]
		public event CheckedChangedEventHandler CheckedChanged;

		/// <summary>
		/// Event fired when the Pressed property has changed.
		/// </summary>
		[C1Description("CalviNix.PressedChanged", "Event fired when the Pressed property has changed.")]
		public event System.EventHandler PressedChanged;

		/// <summary>
		/// Event fired when the command state has to be verified.
		/// </summary>
		[C1Description("CalviNix.CommandStateQuery", "Event fired when the command state has to be verified.")]
		public event CommandStateQueryEventHandler CommandStateQuery;

		/// <summary>
		/// Event fired after a command link was linked to this command.
		/// </summary>
		[C1Description("CalviNix.CommandLinkAdded", "Event fired after a command link was linked to this command.")]
		public event CommandLinkEventHandler CommandLinkAdded;

		/// <summary>
		/// Event fired after a command link was unlinked from this command.
		/// </summary>
		[C1Description("CalviNix.CommandLinkRemoved", "Event fired after a command link was unlinked from this command.")]
		public event CommandLinkEventHandler CommandLinkRemoved;

		/// <summary>
		/// Event fired when the Text property of command is changed.
		/// </summary>
		[C1Description("CalviNix.TextChanged", "Event fired when the Text property of command is changed.")]
		public event System.EventHandler TextChanged;

		/// <summary>
		/// Event fired when the Image or ImageIndex or Icon property of command is changed.
		/// </summary>
		[C1Description("CalviNix.ImageChanged", "Event fired when the Image or ImageIndex or Icon property of command is changed.")]
		public event System.EventHandler ImageChanged;

		/// <summary>
		/// Event fired when the Enabled property of command is changed.
		/// </summary>
		[C1Description("CalviNix.EnabledChanged", "Event fired when the Enabled property of command is changed.")]
		public event System.EventHandler EnabledChanged;

		/// <summary>
		/// Event fired when the Visible property of command is changed.
		/// </summary>
		[C1Description("CalviNix.VisibleChanged", "Event fired when the Visible property of command is changed.")]
		public event System.EventHandler VisibleChanged;

		/// <summary>
		/// Event fired when the Category property of command is changed.
		/// </summary>
		[C1Description("CalviNix.CategoryChanged", "Event fired when the Category property of command is changed.")]
		public event System.EventHandler CategoryChanged;

		/// <summary>
		/// Event fired when the ToolTip property of command is changed.
		/// </summary>
		[C1Description("CalviNix.ToolTipChanged", "Event fired when the ToolTip property of command is changed.")]
		public event System.EventHandler ToolTipChanged;

		/// <summary>
		/// Event fired when the ShowShortcut property of command is changed.
		/// </summary>
		[C1Description("CalviNix.ShowShortcutChanged", "Event fired when the ShowShortcut property of command is changed.")]
		public event System.EventHandler ShowShortcutChanged;

		/// <summary>
		/// Event fired when the ShowTextAsToolTip property of command is changed.
		/// </summary>
		[C1Description("CalviNix.ShowTextAsToolTipChanged", "Event fired when the ShowTextAsToolTip property of command is changed.")]
		public event System.EventHandler ShowTextAsToolTipChanged;

		/// <summary>
		/// Event fired when the drop down arrow is clicked on the toolbar button.
		/// </summary>
		[C1Description("CalviNix.DropDownClicked", "Event fired when the drop down arrow is clicked on the toolbar button.")]
		public event DropDownEventHandler DropDownClicked;


		//----------------------------------------------------------------
		protected virtual void OnClick( ClickEventArgs e )
		{
			if ( Click != null )
				Click( this, e );
		}

		protected virtual void OnSelect( EventArgs e )
		{
			if ( Select != null )
				Select( this, e );
		}

		protected virtual void OnTextChanged( EventArgs e )
		{
			if ( TextChanged != null )
				TextChanged( this, e );
		}

		protected virtual void OnImageChanged( EventArgs e )
		{
			// This clears the cached transparent color so the new image is sampled again.
			imageTransparent = Color.Empty;
			if( ImageChanged != null )
				ImageChanged( this, e );
		}

		protected virtual void OnEnabledChanged( EventArgs e )
		{
			if ( EnabledChanged != null )
				EnabledChanged( this, e );
		}

		protected virtual void OnVisibleChanged( EventArgs e )
		{
			if ( VisibleChanged != null )
				VisibleChanged( this, e );
		}

		protected virtual void OnCategoryChanged( EventArgs e )
		{
			if ( CategoryChanged != null )
				CategoryChanged( this, e );
		}

		protected virtual void OnToolTipChanged( EventArgs e )
		{
			if ( ToolTipChanged != null )
				ToolTipChanged( this, e );
		}

		protected virtual void OnShowShortcutChanged( EventArgs e )
		{
			if ( ShowShortcutChanged != null )
				ShowShortcutChanged( this, e );
		}

		protected virtual void OnShowTextAsToolTipChanged( EventArgs e )
		{
			if ( ShowTextAsToolTipChanged != null )
				ShowTextAsToolTipChanged( this, e );
		}

		protected virtual void OnCheckedChanged( CheckedChangedEventArgs e )
		{
			if ( CheckedChanged != null )
				CheckedChanged( this, e );
		}

		protected virtual void OnPressedChanged( EventArgs e )
		{
			if (PressedChanged != null)
				PressedChanged( this, e );
		}

		protected virtual void OnCommandStateQuery( CommandStateQueryEventArgs e )
		{
			if ( CommandStateQuery != null )
				CommandStateQuery( this, e );
		}

		protected virtual void OnCommandLinkAdded( CommandLinkEventArgs e )
		{
			if( CommandLinkAdded != null )
				CommandLinkAdded( this, e );
		}

		protected virtual void OnCommandLinkRemoved( CommandLinkEventArgs e )
		{
			if( CommandLinkRemoved != null )
				CommandLinkRemoved( this, e );
		}

		internal protected virtual void OnDropDown( DropDownEventArgs e )
		{
			if ( DropDownClicked != null )
				DropDownClicked( this, e );
		}

		#endregion Event Handling

		#region links & Bars Management

		protected internal virtual bool HasInputFocus
		{
			get
			{
				return false;
			}
		}

		protected internal virtual void OnBarPopDown()
		{
			// do nothing
		}

		internal protected virtual void LinkReceiveFocus( CalviNixLink cl)
		{
		}

		protected internal void RefreshBars( bool measure )
		{
			// At design time, refreshes that don't need a re-measure are skipped.
			if ( measure || !DesignMode )
			{
				// ignore this if the command holder is suspending updates
				if (owner == null || !owner.IsInitializing)
				{
					for ( int i = 0; i < links.Count; i++ )
					{
						CalviNixLink link = links[i] as CalviNixLink;

						// For measuring refreshes, LayoutDirty is cleared on links whose bar is
						// not a CalviNixMenu.
						if ( measure && !(link.OwnerBar is CalviNixMenu) )
							link.LayoutDirty = false;
						link.RequestRefresh();
					}
				}
			}
		}

		protected internal void InvalidateBars()
		{
			// ignore this if the command holder is suspending updates
			if (owner == null || !owner.IsInitializing)
			{
				// Only each link's own bounds are repainted, and links without a bar are skipped.
				foreach ( CalviNixLink cl in links )
				{
					if ( cl.OwnerBar != null )
						cl.OwnerBar.Invalidate( cl.Bounds );
				}
			}
		}

		#endregion links & Bars Updates

		#region Internal Utility Methods

		/// <summary>
		/// Throws if this command is the read-only empty command.
		/// </summary>
		protected void CheckNonEmpty()
		{
			if ( this == Empty )
				throw new CalviNixException( UiStrings.EmptyCommandReadonlyError );
		}

		protected internal virtual void AssignFrom( CalviNix cmd )
		{
			Text = cmd.Text;
			
			// The image properties are copied in this order, and each non-null one clears the
			// others, so the last non-null source wins. The source's Image getter can return an
			// image-list entry, and copying it stores that image directly with ImageIndex reset to
			// -1.
			ImageIndex = cmd.ImageIndex;
			Image = cmd.Image;
			Icon = cmd.Icon;

			Category = cmd.Category;
			Checked = cmd.Checked;
			CheckAutoToggle = cmd.CheckAutoToggle;
			// The context menu assignment can be refused silently by this command's links, leaving
			// the old menu in place.
			C1ContextMenu = cmd.C1ContextMenu;
			DropDown = cmd.DropDown;
			Enabled = cmd.Enabled;
			Pressed = cmd.Pressed;
			Shortcut = cmd.Shortcut;
			ShowShortcut = cmd.ShowShortcut;
			ShowTextAsToolTip = cmd.ShowTextAsToolTip;
			ToolTipText = cmd.ToolTipText;
			UserData = cmd.UserData;
			Visible = cmd.Visible;
		}

        /// <summary>
        /// The return is true only when the value actually changed and the holder is not
        /// initializing. The refresh is a non-measuring one.
        /// </summary>
        protected bool SetBoolean(ref bool oldValue, bool newValue)
		{
			CheckNonEmpty();

			fixConsistency = false;
			if ( oldValue != newValue )
			{
				oldValue = newValue;
				RefreshBars( false );
                return (owner == null || !owner.IsInitializing);
			}

			return false;
		}

		#endregion Internal Utility Methods

		#region TypeConverter
		/// <summary>
		/// Overrides  ComponentConverter to provide custom properties support.
		/// </summary>
		public class TypeConverter : System.ComponentModel.ComponentConverter
		{
			/// <summary>
			/// Creates a new Calvinix object converter.
			/// </summary>
			public TypeConverter(System.Type type) : base(type)
			{
			}

			public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				CalviNixLink link = context.Instance as CalviNixLink;
				// For a link bound to Empty, no properties are exposed for editing.
				if ( link != null && link.Command == CalviNix.Empty )
					return false;

				return base.GetPropertiesSupported(context);
			}

			public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo cinfo, object o, System.Type type)
			{
				// Empty is displayed as the "none" label rather than by its component name.
				if ( type == typeof(string) && o == CalviNix.Empty )
					return UiStrings.NoneLabel;

				return base.ConvertTo (context, cinfo, o, type);
			}
		}
		#endregion TypeConverter
	}

	[ListBindable(false), Editor(typeof(C1.Win.CalviNix.Design.CalviNixsEditor), typeof(UITypeEditor))]
	public class CalviNixs : ArrayList
	{
		private CalviNixHolder owner;

		public CalviNixs( CalviNixHolder owner )
		{
			this.owner = owner;
		}

		//---------------------------------------------------------------------
		private bool _ValidateAdd( object o )
		{
			// Anything that isn't a CalviNix throws.
			CalviNix cmd = o as CalviNix;
			if (cmd == null)
				throw new CalviNixException(UiStrings.CommandHolderTypeError);

			// A command that belongs to another holder is first unregistered and removed from that
			// holder, then attached here and its shortcut registered.
			if ( cmd.Owner != owner )
			{
				if ( cmd.Owner != null )
				{
					cmd.Owner.UnregisterShortcut( cmd );
					cmd.Owner.Commands.Remove( cmd );
				}

				cmd.AttachHolder( owner );

				if( owner != null )
					owner.RegisterShortcut( cmd );
			}

			// The return is false when the command is already in this holder's list, so callers
			// skip adding a duplicate.
			return !owner.Commands.Contains( cmd );
		}

		//---------------------------------------------------------------------
		private void _ValidateRemove( object o )
		{
			CalviNix cmd = o as CalviNix;
			if (cmd == null)
				throw new CalviNixException(UiStrings.CommandHolderTypeError);

			// The shortcut is unregistered before detaching, while the command still points at
			// this holder.
			if( owner != null )
				owner.UnregisterShortcut(cmd);
			cmd.AttachHolder( null );
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the command element at the specified index.
		/// </summary>
		public new CalviNix this[int idx]
		{
			get
			{
				return base[idx] as CalviNix;
			}
			set
			{
				// Assigning a command already in the list leaves the slot unchanged. The replaced
				// command is detached first, so a shared shortcut stays registered for the new one.
				if( value != null && !Contains(value) )
					_ValidateRemove( base[idx] );
				if( _ValidateAdd(value) )
					base[idx] = value;
			}
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// Removes all commands in the collection.
		/// </summary>
		public override void Clear()
		{
			// Every command is detached before the list is emptied.
			foreach ( object o in this )
				_ValidateRemove( o );
			base.Clear();
		}

		/// <summary>
		/// Adds the specified command element to the collection.
		/// </summary>
		/// <param name="o">The command to add.</param>
		public override int Add( object o )
		{
			// For a duplicate, the existing index is returned and nothing is added.
			if( _ValidateAdd(o) )
				return base.Add( o );

			return base.IndexOf( o );
		}

		public override void AddRange( ICollection c )
		{
			// An insert at the end, with InsertRange's checks.
			InsertRange( Count, c );
		}

		/// <summary>
		/// Inserts the specified command element into the collection at the specified location.
		/// </summary>
		/// <param name="index">The index of the point in the collection at which to insert the command.</param>
		/// <param name="o">A command to insert</param>
		public override void Insert( int index, object o )
		{
			if( _ValidateAdd(o) )
				base.Insert(index, o);
		}

		public override void InsertRange( int index, ICollection c )
		{
			// A command already present is skipped; the others are inserted.
			ArrayList added = new ArrayList();
			foreach ( object o in c )
				if ( _ValidateAdd(o) )
					added.Add( o );
			base.InsertRange( index, added );
		}

		/// <summary>
		/// Removes the command element located at the specified index.
		/// </summary>
		/// <param name="index">The index of the command element to remove.</param>
		public override void RemoveAt( int index )
		{
			// The command is detached before it leaves the list.
			_ValidateRemove( this[index] );
			base.RemoveAt( index );
		}

		public override void RemoveRange( int index, int count )
		{
			// Each command in the range is detached before the range is removed.
			for ( int i = index; i < index + count; i++ )
				_ValidateRemove( this[i] );
			base.RemoveRange( index, count );
		}

		public override void SetRange( int index, ICollection c )
		{
			// The replaced commands are detached first, then every new command is attached.
			foreach ( object o in GetRange( index, c.Count ) )
				_ValidateRemove( o );
			foreach ( object o in c )
				_ValidateAdd( o );
			base.SetRange( index, c );
		}
	}

}
