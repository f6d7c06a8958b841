using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.CalviNix.Localization;
using C1.Win.CalviNix.Design;

using System.Drawing.Design;

namespace C1.Win.CalviNix 
{
    /// <summary>
    /// Represents an executable command.
    /// </summary>
    [
    DefaultEvent("Click"),
    DesignerCategory("Component"),
    DesignTimeVisible(false),
    Designer(typeof(CalviNixDesigner)),
    C1Description("CalviNix", "Executable command without a submenu. Base class for all commands."),
    TypeConverterAttribute(typeof(CalviNix.TypeConverter)),
    ToolboxItem(false)
    ]
    public class CalviNix : Component
    {

        #region ** fields

        private bool				_virgin;
        private string				_text = string.Empty;
        private string				_name = string.Empty;
        private string				_toolTipText = string.Empty;
        private string				_category = string.Empty; 
        private bool				_visible = true;
        private bool				_enabled = true;
        private bool				_showShortcut = true;
        private bool				_showTextAsToolTip = true;
        private string				_shortcutText = string.Empty;
        private CalviNixHolder		_owner;
        private bool				_checked;
        private bool				_pressed;
        private bool				_dropDown;
        private bool				_checkAutoToggle;
        private Shortcut			_shortcut;
        private Icon				_icon;
        private Image				_image;
        private int					_imageIndex = -1;
        private Color               _imageTransparentColor = Color.Empty;
        private object				_userData;
        /// <summary>
        /// This holds every link that shows this command, one per place on a bar. Refresh, repaint
        /// and dispose all walk this collection.
        /// </summary>
        private C1Stack				_linkedCommandLinks = new C1Stack();
        private CommandRole			_serviceFlag;
        private C1ContextMenu		_contextMenu;
        private readonly CalviNix	_mergeCommand;

        /// <summary>
        /// Empty command can be used instead of null.
        /// </summary>
        public static readonly CalviNix Empty = new CalviNix();
        private static BarDesignHelper s_barDesignHelper = null;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CalviNix"/> class
        /// </summary>
        public CalviNix()
        {
        }

        internal CalviNix(CalviNix mergeCommand)
        {
            // Events raised by this command are forwarded to the merged command first. The
            // reference is fixed for the command's lifetime.
            _mergeCommand = mergeCommand;
        }

        static CalviNix()
        {
            // Empty is built by the parameterless constructor before this static constructor
            // assigns its state. Its fields are written directly because every public setter
            // rejects Empty through CheckNonEmpty.
            Empty._enabled = false;
            Empty._text = Strings.EmptyCommandText;
            Assembly assembly = Assembly.GetAssembly(typeof(CalviNix));
            Empty._icon = new Icon(assembly.GetManifestResourceStream("C1.Win.CalviNix.Resources.Empty.ico"));

            // The instance is discarded. It is created only for the work its constructor does,
            // once per AppDomain, before any command is used.
            new ShortcutHelper();
        }

        /// <summary>
        /// Releases the resources used by the component.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Links are popped one at a time until the stack is empty, and each one has its
                // command cleared. Clear afterwards leaves the collection empty even if a link was
                // re-added while it was being detached.
                while (_linkedCommandLinks.Count > 0)
                {
                    (_linkedCommandLinks.Pop() as CalviNixLink).Command = null;
                }
                _linkedCommandLinks.Clear();

                _owner = null;
            }
            base.Dispose(disposing);
        }

        internal void SetOwner(CalviNixHolder owner)
        {
            _owner = owner;
            // Only at run time and only for an unnamed command, a name is generated from the
            // holder's current command count. With 3 commands it becomes "runcmd_3". A name that
            // is already set is never replaced.
            if (!DesignMode && _name == string.Empty && _owner != null)
            {
                _name = "runcmd_" + _owner.Commands.Count.ToString();
            }
        }

        internal static BarDesignHelper BarDesignerHelper
        {
            get
            {
                return s_barDesignHelper;
            }
            set
            {
                s_barDesignHelper = value;
            }
        }

        /// <summary>
        /// This method is used internally by the library. When overridden in a derived class, adds a new command link to
        /// the links array.
        /// </summary>
        /// <param name="cl">The CalviNixLink to add.</param>
        protected internal virtual void AddCommandLink(CalviNixLink cl)
        {
            // A link that is already listed is ignored, so CommandLinkAdded fires at most once per
            // link.
            if (!_linkedCommandLinks.Contains(cl))
            {
                _linkedCommandLinks.Push(cl);
                OnCommandLinkAdded(new CommandLinkEventArgs(cl));
            }
        }

        /// <summary>
        /// This method is used internally by the library. When overridden in a derived class, removes a command link from
        /// the links array.
        /// </summary>
        /// <param name="cl">The CalviNixLink to remove.</param>
        protected internal virtual void RemoveCommandLink(CalviNixLink cl)
        {
            // Removing a link that is not listed is a no-op and raises no event.
            if (_linkedCommandLinks.Contains(cl))
            {
                _linkedCommandLinks.Remove(cl);
                OnCommandLinkRemoved(new CommandLinkEventArgs(cl));
            }
        }


        internal bool HasImageOrIcon { get { return Image != null || Icon != null; } }

        /// <summary>
        /// This is a visual studio helper property and is not used by the library.
        /// Specifies whether the command is new.
        /// </summary>
        [
         EditorBrowsable(EditorBrowsableState.Never)
        ]
        public bool Virgin
        {
            get
            {
                return _virgin;
            }
            set
            {
                _virgin = value;
            }
        }

        /// <summary>
        /// This method is used internally by the library to find the bars the command is added to.
        /// </summary>
        /// <value>A C1Stack of links to the bars this command is added to.</value>
        [
         EditorBrowsable(EditorBrowsableState.Never)
        ]
        public C1Stack LinkedCommandLinks
        {
            get
            {
                return _linkedCommandLinks;
            }
        }

        internal CommandRole ServiceFlag
        {
            get { return _serviceFlag; }
            set { _serviceFlag = value; }
        }

        /// <summary>
        /// Returns true if this command is Empty.
        /// </summary>
        [
         EditorBrowsable(EditorBrowsableState.Never)
        ]
        public bool IsCommandEmpty
        {
            get
            {
                // True for the shared Empty instance, and also for any command that is disabled
                // and carries the Empty text, such as one copied from Empty with AssignFrom.
                return this == Empty || !_enabled && _text == Strings.EmptyCommandText;
            }
        }

        /// <summary>
        /// Gets or sets the color to treat as transparent in a image.
        /// </summary>
        [
        C1Description("CalviNix.ImageTransparentColor", "Gets or sets the color to treat as transparent in a image."),
        C1Category("Appearance")
        ]
        public Color ImageTransparentColor
        {
            get
            {
                return this._imageTransparentColor;
            }
            set
            {
                if (value != this._imageTransparentColor)
                {
                    this._imageTransparentColor = value;
                    // A new transparent color changes how the image is drawn, so the bars are
                    // re-measured and re-laid out.
                    this.RefreshBars(true);
                }
            }
        }

        internal Color GetEffectiveTransparentColor()
        {
            if (this._imageTransparentColor != Color.Empty)
            {
                return this._imageTransparentColor;
            }
            if (this._image is Bitmap)
            {
                // With no explicit color, a Bitmap image uses its bottom-left pixel as the
                // transparent color. For a 16x16 image that is GetPixel(0, 15).
                return ((Bitmap)this._image).GetPixel(0, (this._image.Height - 1));
            }
            // An image taken from the owner's ImageList uses the holder's transparent color
            // instead.
            if ((this._imageIndex >= 0) && (this._owner != null))
            {
                return this._owner.ImageTransparentColor;
            }
            // Color.Transparent is the fallback for icons and for commands without an image.
            return Color.Transparent;
        }

        /// <summary>
        /// This is a visual studio helper method. It returns true if the serialization
        /// routines should persists this property.
        /// </summary>
        protected bool ShouldSerializeImageTransparentColor()
        {
            // Color.Empty means no explicit color was chosen, so it is not persisted.
            return _imageTransparentColor != Color.Empty;
        }
        /// <summary>
        /// This is a visual studio helper method. It restores the property to its default.
        /// </summary>
        protected void ResetImageTransparentColor()
        {
            ImageTransparentColor = Color.Empty;
        }

        /// <summary>
        /// Gets CalviNixHolder containing this command.
        /// </summary>
        [
        Browsable(false),
        C1Description("CalviNix.Owner", "CalviNixHolder containing this command."),
        EditorBrowsable(EditorBrowsableState.Advanced),
        DefaultValue(null),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public CalviNixHolder Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets default text for new items of this type.
        /// </summary>
        [
        C1Description("CalviNix.DefaultText", "Default text for new items of this type."),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual string DefaultText
        {
            get { return Strings.NewCommandText; }
        }

        /// <summary>
        /// Gets or sets the text of the command.
        /// </summary>
        [
        C1Description("CalviNix.Text", "Gets or sets the text of the command."),
        C1Category("Appearance"),
        System.ComponentModel.Localizable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue("")
        ]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                CheckNonEmpty();
                // Virgin is cleared on every assignment, even when the text does not change.
                Virgin = false;
                if (_text != value)
                {
                    // Null is stored as an empty string, so the getter never returns null.
                    _text = value == null ? string.Empty : value;
                    RefreshBars(true);
                    OnTextChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the command. Note that changing the command name doesn't affect the
        /// serializable property of the component.
        /// </summary>
        [
        C1Description("CalviNix.Name", "Gets or sets the name of the command."),
        DefaultValue(""),
        Browsable(false)
        ]
        public string Name
        {
            get
            {
                // A sited component always reports its site name, and the cached field is
                // overwritten with it on every read.
                if (this.Site != null)
                {
                    _name = this.Site.Name;
                }
                if (_name == null)
                {
                    _name = string.Empty;
                }
                return _name;
            }
            set
            {
                CheckNonEmpty();
                if (_name != value)
                {
                    _name = value == null ? string.Empty : value;
                    // Spaces become underscores, so "Open File" is stored as "Open_File". The same
                    // value is pushed to the site so both names stay in step.
                    _name = _name.Replace(" ", "_");
                    if (this.Site != null)
                    {
                        this.Site.Name = _name;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the tool tip text.
        /// </summary>
        [
        C1Description("CalviNix.ToolTipText", "Gets or sets the tool tip text."),
        C1Category("Appearance"),
        System.ComponentModel.Localizable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue("")
        ]
        public string ToolTipText
        {
            get
            {
                return _toolTipText;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_toolTipText != value)
                {
                    _toolTipText = value == null ? string.Empty : value;
                    OnToolTipChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the command category.
        /// </summary>
        [
        C1Description("CalviNix.Category", "Gets or sets the command category."),
        C1Category("Behavior"),
        System.ComponentModel.Localizable(true),
        EditorBrowsable(EditorBrowsableState.Always),
        Editor(typeof(CategoryEditor), typeof(UITypeEditor)),
        DefaultValue("")
        ]
        public string Category
        {
            get
            {
                if (_category != null)
                {
                    return _category;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_category != value)
                {
                    // Null is stored here as it is, but the getter turns it into an empty string.
                    _category = value;
                    OnCategoryChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the command visibility.
        /// </summary>
        [
        C1Description("CalviNix.Visible", "Gets or sets the command visibility."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(true)
        ]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // The inequality check stays here because SetBoolean's result is ignored, and
                // VisibleChanged must fire only on a real change.
                if (_visible != value)
                {
                    SetBoolean(ref _visible, value);
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Defaults to true. Gets or sets whether the command is enabled.
        /// </summary>
        [
        C1Description("CalviNix.Enabled", "Gets or sets whether the command is enabled."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(true)
        ]
        public virtual bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_enabled != value)
                {
                    _enabled = value;
                    // The event fires before the repaint, so handlers run while the old state is
                    // still on screen.
                    OnEnabledChanged(EventArgs.Empty);
                    InvalidateBars();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the command is checked.
        /// </summary>
        [
        C1Description("CalviNix.Checked", "Gets or sets whether the command is checked."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(false)
        ]
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_checked != value)
                {
                    _checked = value;
                    OnCheckedChanged(new CheckedChangedEventArgs(_checked));
                    InvalidateBars();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the command is pressed.
        /// </summary>
        [
        C1Description("CalviNix.Pressed", "Gets or sets whether the command is pressed."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(false)
        ]
        public bool Pressed
        {
            get
            {
                return _pressed;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_pressed != value)
                {
                    _pressed = value;
                    OnPressedChanged(EventArgs.Empty);
                    InvalidateBars();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the command has a drop down arrow when it is in a toolbar.
        /// </summary>
        [
        C1Description("CalviNix.DropDown", "Gets or sets whether the command has a drop down arrow when it is in a toolbar."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(false)
        ]
        public bool DropDown
        {
            get { return _dropDown; }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                // A full refresh with re-measuring follows even when the value did not change,
                // because the arrow alters the button width.
                SetBoolean(ref _dropDown, value);
                RefreshBars(true);
            }
        }

        /// <summary>
        /// If true, the Checked property value is toggled automatically when this command is invoked.
        /// </summary>
        [
        C1Description("CalviNix.CheckAutoToggle", "If true, the Checked property value is toggled automatically when this command is invoked."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(false)
        ]
        public bool CheckAutoToggle
        {
            get
            {
                return _checkAutoToggle;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                _checkAutoToggle = value;
            }

        }

        /// <summary>
        /// Gets or sets the keyboard shortcut associated with the command.
        /// </summary>
        [
        C1Description("CalviNix.Shortcut", "Gets or sets the keyboard shortcut associated with the command."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(Shortcut.None),
        TypeConverter(typeof(EnumConverter)),
        System.ComponentModel.Localizable(true)
        ]
        public Shortcut Shortcut
        {
            get
            {
                return _shortcut;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_shortcut != value)
                {
                    Shortcut old = _shortcut;
                    // The holder gets the previous shortcut so it can drop the old key mapping and
                    // register the new one. Bars are refreshed first, because the shortcut text
                    // changes their size.
                    _shortcut = value;
                    RefreshBars(true);

                    if (_owner != null)
                    {
                        _owner.ReplaceShortcut(this, old);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the shortcut text associated with the command.
        /// </summary>
        [
        C1Description("CalviNix.ShortcutText", "Gets or sets the shortcut text associated with the command."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        System.ComponentModel.Localizable(true)
        ]
        public string ShortcutText
        {
            get
            {
                return _shortcutText;
            }
            set
            {
                Virgin = false;
                if (_shortcutText != value)
                {
                    // The value is stored as given, so null is possible here, unlike Text.
                    _shortcutText = value;
                    RefreshBars(true);
                }
            }
        }

        /// <summary>
        /// Indicates whether the shortcut for this command will be shown.
        /// </summary>
        [
        C1Description("CalviNix.ShowShortcut", "Indicates whether the shortcut for this command will be shown."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(true)
        ]
        public bool ShowShortcut
        {
            get
            {
                return _showShortcut;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_showShortcut != value)
                {
                    SetBoolean(ref _showShortcut, value);
                    OnShowShortcutChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates whether this command's text will be shown as tooltip.
        /// </summary>
        [
        C1Description("CalviNix.ShowTextAsToolTip", "Indicates whether this command's text will be shown as tooltip."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(true)
        ]
        public bool ShowTextAsToolTip
        {
            get
            {
                return _showTextAsToolTip;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_showTextAsToolTip != value)
                {
                    SetBoolean(ref _showTextAsToolTip, value);
                    OnShowTextAsToolTipChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the command icon.
        /// </summary>
        [
        C1Description("CalviNix.Icon", "Gets or sets the command icon."),
        C1Category("Appearance"),        
        EditorBrowsable(EditorBrowsableState.Always),
        RefreshProperties(RefreshProperties.All),
        ]
        public Icon Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_icon != value)
                {
                    _icon = value;
                    // Icon, Image and ImageIndex exclude each other. A non-null icon clears the
                    // other two. Setting null clears only the icon.
                    if (_icon != null)
                    {
                        _image = null;
                        _imageIndex = -1;
                    }
                    RefreshBars(true);
                    OnImageChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// This is a visual studio helper method. It returns true if the serialization
        /// routines should persists this property.
        /// </summary>
        protected bool ShouldSerializeIcon()
        {
            return _icon != null;
        }
        /// <summary>
        /// This is a visual studio helper method. It restores the property to its default.
        /// </summary>
        protected void ResetIcon()
        {
            Icon = null;
        }

        /// <summary>
        /// Gets or sets the index of the command image (in CalviNixHolder.ImageList).
        /// </summary>
        [
        C1Description("CalviNix.ImageIndex", "Gets or sets the index of the command image (in CalviNixHolder.ImageList)."),
        C1Category("Appearance"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(-1),
        Editor(typeof(ImageIndexEditor), typeof(UITypeEditor)),
        RefreshProperties(RefreshProperties.All),
        ]
        public int ImageIndex
        {
            get
            {
                return _imageIndex;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    // Any index other than -1 drops an explicit icon and image. Setting -1 keeps
                    // them.
                    if (_imageIndex != -1)
                    {
                        _icon = null;
                        _image = null;
                    }
                    RefreshBars(true);
                    OnImageChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the command image.
        /// </summary>
        [
        C1Description("CalviNix.Image", "Gets or sets the command image."),
        C1Category("Appearance"),        
        EditorBrowsable(EditorBrowsableState.Always),
        RefreshProperties(RefreshProperties.All),
        ]
        public Image Image
        {
            get
            {
                if (_image != null)
                {
                    return _image;
                }
                else if (Owner != null 
                    && Owner.ImageList != null 
                    && _imageIndex >= 0 
                    && _imageIndex < Owner.ImageList.Images.Count)
                {
                    return Owner.ImageList.Images[_imageIndex];
                }
                return null;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                if (_image != value)
                {
                    _image = value;
                    // A non-null image clears the icon and the index. Setting null clears only the
                    // image.
                    if (_image != null)
                    {
                        _icon = null;
                        _imageIndex = -1;
                    }
                    RefreshBars(true);
                    OnImageChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// This is a visual studio helper method. It returns true if the serialization
        /// routines should persists this property.
        /// </summary>
        protected bool ShouldSerializeImage()
        {
            return _image != null;
        }
        /// <summary>
        /// This is a visual studio helper method. It restores the property to its default.
        /// </summary>
        protected void ResetImage()
        {
            Image = null;
        }

        /// <summary>
        /// Gets or sets arbitrary data that can be associated with the command.
        /// </summary>
        [
        C1Description("CalviNix.UserData", "Arbitrary data that can be associated with the command."),
        C1Category("Behavior"),        
        EditorBrowsable(EditorBrowsableState.Always),
        DefaultValue(null),
        TypeConverter(typeof(StringConverter))
        ]
        public object UserData
        {
            get
            {
                return _userData;
            }
            set
            {
                CheckNonEmpty();
                Virgin = false;
                _userData = value;
            }

        }

        /// <summary>
        /// This method is used internally by the library.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool IsParent
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the command's mnemonic
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public char Mnemonic
        {
            get
            {
                // Only the first '&' is examined. "&File" gives 'F'. "A&&B" gives '\0', because
                // "&&" stands for a literal ampersand. A trailing '&' also gives '\0'.
                int kp = Text.IndexOf('&');
                if (kp >= 0 && kp + 1 < Text.Length && Text[kp + 1] != '&')
                {
                    return Text[kp + 1];
                }
                return '\0';
            }
        }

        /// <summary>
        /// Gets or sets the C1ContextMenu component associated with this command. This
        /// is used to determine whether a specific context menu is shown by right-clicking
        /// on the command.
        /// </summary>
        [
        C1Description("CalviNix.C1ContextMenu", "Gets or sets the C1ContextMenu component associated with this command."),
        C1Category("Behavior"),
        ]
        public C1ContextMenu C1ContextMenu
        {
            get
            {
                return _contextMenu;
            }
            set
            {
                if (_contextMenu == value)
                {
                    return;
                }
                // If attaching the menu would create a recursive link on any bar that shows this
                // command, the assignment is dropped without notice and the old menu stays.
                if (value != null)
                {
                    foreach (CalviNixLink cl in _linkedCommandLinks)
                    {
                        if (!CalviNixLink.CheckLinkRecursion(cl, value, cl.Bar))
                        {
                            return;
                        }
                    }
                }
                _contextMenu = value;
            }
        }

        /// <summary>
        /// This is a visual studio helper method. It returns true if the serialization
        /// routines should persists this property.
        /// </summary>
        protected bool ShouldSerializeC1ContextMenu()
        {
            return _contextMenu != null;
        }
        /// <summary>
        /// This is a visual studio helper method. It restores the property to its default.
        /// </summary>
        protected void ResetC1ContextMenu()
        {
            // This writes the field directly, so no recursion check is run when resetting to null.
            _contextMenu = null;
        }
        #region ** Command Functions

        /// <summary>
        /// This method simulates a user click for this command.
        /// </summary>
        /// <param name="e">The click event arguments.</param>
        public virtual void Invoke(ClickEventArgs e)
        {
            // A disabled command ignores both user invocation and PerformClick, so no click event
            // reaches the holder.
            if (!Enabled)
            {
                return;
            }
            // Checked is toggled before Click is raised, so Click handlers already see the new
            // state. This also raises CheckedChanged first.
            if (_checkAutoToggle)
            {
                Checked = !Checked;
            }
            OnClick(e);
            // The holder-level CommandClick event fires after the command's own Click handlers.
            if (_owner != null)
                _owner.RaiseCommandClick(new CommandClickEventArgs(this, e));
        }

        /// <summary>
        /// This method simulates a user click for this command.
        /// </summary>
        public void PerformClick()
        {
            Invoke(ClickEventArgs.Empty);
        }

        /// <summary>
        /// This method simulates a user select for this command.
        /// </summary>
        public void PerformSelect()
        {
            OnSelect(EventArgs.Empty);
        }

        /// <summary>
        /// Raises the CommandStateQuery event, allowing handlers to determine the command
        /// state right before it is rendered, for example whether it should be enabled or not.
        /// </summary>
        public void StateQuery()
        {
            // With no subscribers the state is left as it is, and no event args are allocated.
            if (_commandStateQueryEvent != null)
            {
                CommandStateQueryEventArgs e = new CommandStateQueryEventArgs();

                // Each local records the value that the args started with. Later comparisons use
                // it to detect changes made by handlers.
                bool isVisible = e.Visible = Visible;
                bool isEnabled = e.Enabled = Enabled;
                bool isChecked = e.Checked = Checked;
                bool isPressed = e.Pressed = Pressed;

                // The state is captured before the handlers run, and a handler's answer is applied
                // only to a property the handlers did not set directly. If a handler sets Enabled
                // itself, that value is kept and e.Enabled is ignored.
                OnCommandStateQuery(e);

                // Each assignment goes through the normal setter, so a changed value raises its
                // change event and repaints the bars. An unchanged value does nothing.
                if (Visible == isVisible) Visible = e.Visible;
                if (Enabled == isEnabled) Enabled = e.Enabled;
                if (Checked == isChecked) Checked = e.Checked;
                if (Pressed == isPressed) Pressed = e.Pressed;
            }
        }

        #endregion

        #region ** events

        /// <summary>
        /// Event fired when the command is invoked by the user.
        /// </summary>
        [
        C1Description("CalviNix.Click", "Event fired when the command is invoked by the user.")
        ]
        public event ClickEventHandler Click
        {
            add { _clickEvent += value; }
            remove { _clickEvent -= value; }
        }

        /// <summary>
        /// Event fired when the command is selected by the user.
        /// </summary>
        [
        C1Description("CalviNix.Select", "Event fired when the command is selected by the user.")
        ]
        public event EventHandler Select
        {
            add { _selectEvent += value; }
            remove { _selectEvent -= value; }
        }

        /// <summary>
        /// Event fired when the Checked property has changed.
        /// </summary>
        [
        C1Description("CalviNix.CheckedChanged", "Event fired when the Checked property has changed.")
        ]
        public event CheckedChangedEventHandler CheckedChanged
        {
            add { _checkedChangedEvent += value; }
            remove { _checkedChangedEvent -= value; }
        }

        /// <summary>
        /// Event fired when the Pressed property has changed.
        /// </summary>
        [
        C1Description("CalviNix.PressedChanged", "Event fired when the Pressed property has changed.")
        ]
        public event EventHandler PressedChanged
        {
            add { _pressedChangedEvent += value; }
            remove { _pressedChangedEvent -= value; }
        }

        /// <summary>
        /// Event fired when the command state has to be verified.
        /// </summary>
        [
        C1Description("CalviNix.CommandStateQuery", "Event fired when the command state has to be verified.")
        ]
        public event CommandStateQueryEventHandler CommandStateQuery
        {
            add { _commandStateQueryEvent += value; }
            remove { _commandStateQueryEvent -= value; }
        }

        /// <summary>
        /// Event fired after a command link was linked to <b>this</b> command.
        /// </summary>
        [
        C1Description("CalviNix.CommandLinkAdded", "Event fired after a command link was linked to this command.")
        ]
        public event CommandLinkEventHandler CommandLinkAdded
        {
            add { _commandLinkAddedEvent += value; }
            remove { _commandLinkAddedEvent -= value; }
        }

        /// <summary>
        /// Event fired after a command link was unlinked from <b>this</b> command.
        /// </summary>
        [
        C1Description("CalviNix.CommandLinkRemoved", "Event fired after a command link was unlinked from this command.")
        ]
        public event CommandLinkEventHandler CommandLinkRemoved
        {
            add { _commandLinkRemovedEvent += value; }
            remove { _commandLinkRemovedEvent -= value; }
        }

        /// <summary>
        /// Event fired when the Text Property of command
        /// is changed.
        /// </summary>
        [
        C1Description("CalviNix.TextChanged", "Event fired when the Text property of command is changed.")
        ]
        public event EventHandler TextChanged
        {
            add { _textChangedEvent += value; }
            remove { _textChangedEvent -= value; }
        }

        /// <summary>
        /// Event fired when the Image or ImageIndex or Icon Property of command
        /// is changed.
        /// </summary>
        [
        C1Description("CalviNix.ImageChanged", "Event fired when the Image or ImageIndex or Icon property of command is changed.")
        ]
        public event EventHandler ImageChanged
        {
            add { _imageChangedEvent += value; }
            remove { _imageChangedEvent -= value; }
        }

        /// <summary>
        /// Event fired when the Enabled Property of command
        /// is changed.
        /// </summary>
        [
        C1Description("CalviNix.EnabledChanged", "Event fired when the Enabled property of command is changed.")
        ]
        public event EventHandler EnabledChanged
        {
            add { _enabledChangedEvent += value; }
            remove { _enabledChangedEvent -= value; }
        }

        /// <summary>
        /// Event fired when the Visible Property of command
        /// is changed.
        /// </summary>
        [
        C1Description("CalviNix.VisibleChanged", "Event fired when the Visible property of command is changed.")
        ]
        public event EventHandler VisibleChanged
        {
            add { _visibleChangedEvent += value; }
            remove { _visibleChangedEvent -= value; }
        }

        /// <summary>
        /// Event fired when the Category Property of command
        /// is changed.
        /// </summary>
        [
        C1Description("CalviNix.CategoryChanged", "Event fired when the Category property of command is changed.")
        ]
        public event EventHandler CategoryChanged
        {
            add { _categoryChangedEvent += value; }
            remove { _categoryChangedEvent -= value; }
        }

        /// <summary>
        /// Event fired when the ToolTip Property of command
        /// is changed.
        /// </summary>
        [
        C1Description("CalviNix.ToolTipChanged", "Event fired when the ToolTip property of command is changed.")
        ]
        public event EventHandler ToolTipChanged
        {
            add { _toolTipChangedEvent += value; }
            remove { _toolTipChangedEvent -= value; }
        }

        /// <summary>
        /// Event fired when the ShowShortcut Property of command
        /// is changed.
        /// </summary>
        [
        C1Description("CalviNix.ShowShortcutChanged", "Event fired when the ShowShortcut property of command is changed.")
        ]
        public event EventHandler ShowShortcutChanged
        {
            add { _showShortcutChangedEvent += value; }
            remove { _showShortcutChangedEvent -= value; }
        }

        /// <summary>
        /// Event fired when the ShowTextAsToolTip Property of command
        /// is changed.
        /// </summary>
        [
        C1Description("CalviNix.ShowTextAsToolTipChanged", "Event fired when the ShowTextAsToolTip property of command is changed.")
        ]
        public event EventHandler ShowTextAsToolTipChanged
        {
            add { _showTextAsToolTipChangedEvent += value; }
            remove { _showTextAsToolTipChangedEvent -= value; }
        }

        /// <summary>
        /// Event fired when drop down arrow is clicked on toolbar button.
        /// </summary>
        [
        C1Description("CalviNix.DropDownClicked", "Event fired when the drop down arrow is clicked on the toolbar button.")
        ]
        public event DropDownEventHandler DropDownClicked
        {
            add { _dropDownClickedEvent += value; }
            remove { _dropDownClickedEvent -= value; }
        }

        private ClickEventHandler _clickEvent;
        private EventHandler _selectEvent;
        private CheckedChangedEventHandler _checkedChangedEvent;
        private EventHandler _pressedChangedEvent;
        private CommandStateQueryEventHandler _commandStateQueryEvent;
        private CommandLinkEventHandler _commandLinkAddedEvent;
        private CommandLinkEventHandler _commandLinkRemovedEvent;
        private EventHandler _textChangedEvent;
        private EventHandler _imageChangedEvent;
        private EventHandler _enabledChangedEvent;
        private EventHandler _visibleChangedEvent;
        private EventHandler _categoryChangedEvent;
        private EventHandler _toolTipChangedEvent;
        private EventHandler _showShortcutChangedEvent;
        private EventHandler _showTextAsToolTipChangedEvent;
        private DropDownEventHandler _dropDownClickedEvent;
        #endregion

        #region ** protected event methods

        /// <summary>
        /// Fires the Click event.
        /// </summary>
        /// <param name="e">The <see cref="ClickEventArgs"/> instance containing the event data.</param>
        protected virtual void OnClick(ClickEventArgs e)
        {
            // This is the pattern for every On* method: the merged command raises its event first,
            // with the same args object, and only then this command's own handlers run.
            if (_mergeCommand != null)
            {
                _mergeCommand.OnClick(e);
            }
            // Own handlers are skipped once the holder or its owner is disposed. The merged
            // command above is still notified.
            if (!IsOwnerDisposed && _clickEvent != null)
                _clickEvent(this, e);
        }

        /// <summary>
        /// Fires the Select event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnSelect(EventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnSelect(e);
            }
            if (!IsOwnerDisposed && _selectEvent != null)
                _selectEvent(this, e);
        }

        /// <summary>
        /// Fires the TextChanged event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnTextChanged(EventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnTextChanged(e);
            }
            if (!IsOwnerDisposed && _textChangedEvent != null)
                _textChangedEvent(this, e);
        }

        /// <summary>
        /// Fires the ImageChanged event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnImageChanged(EventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnImageChanged(e);
            }
            if (!IsOwnerDisposed && _imageChangedEvent != null)
                _imageChangedEvent(this, e);
        }

        /// <summary>
        /// Fires the EnabledChanged event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnEnabledChanged(EventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnEnabledChanged(e);
            }
            if (!IsOwnerDisposed && _enabledChangedEvent != null)
                _enabledChangedEvent(this, e);
        }

        /// <summary>
        /// Fires the VisibleChanged event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnVisibleChanged(e);
            }
            if (!IsOwnerDisposed && _visibleChangedEvent != null)
                _visibleChangedEvent(this, e);
        }

        /// <summary>
        /// Fires the CategoryChanged event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnCategoryChanged(EventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnCategoryChanged(e);
            }
            if (!IsOwnerDisposed && _categoryChangedEvent != null)
                _categoryChangedEvent(this, e);
        }

        /// <summary>
        /// Fires the ToolTipChanged event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnToolTipChanged(EventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnToolTipChanged(e);
            }
            if (!IsOwnerDisposed && _toolTipChangedEvent != null)
                _toolTipChangedEvent(this, e);
        }

        /// <summary>
        /// Fires the ShowShortcutChanged event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnShowShortcutChanged(EventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnShowShortcutChanged(e);
            }
            if (!IsOwnerDisposed && _showShortcutChangedEvent != null)
                _showShortcutChangedEvent(this, e);
        }

        /// <summary>
        /// Fires the ShowTextAsToolTipChanged event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnShowTextAsToolTipChanged(EventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnShowTextAsToolTipChanged(e);
            }
            if (!IsOwnerDisposed && _showTextAsToolTipChangedEvent != null)
                _showTextAsToolTipChangedEvent(this, e);
        }

        /// <summary>
        /// Fires the CheckedChanged event.
        /// </summary>
        /// <param name="e">The <see cref="CheckedChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCheckedChanged(CheckedChangedEventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnCheckedChanged(e);
            }
            if (!IsOwnerDisposed && _checkedChangedEvent != null)
                _checkedChangedEvent(this, e);
        }

        /// <summary>
        /// Fires the PressedChanged event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnPressedChanged(EventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnPressedChanged(e);
            }
            if (!IsOwnerDisposed && _pressedChangedEvent != null)
                _pressedChangedEvent(this, e);
        }

        /// <summary>
        /// Fires the CommandStateQuery event.
        /// </summary>
        /// <param name="e">The <see cref="CommandStateQueryEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCommandStateQuery(CommandStateQueryEventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnCommandStateQuery(e);
            }
            if (!IsOwnerDisposed && _commandStateQueryEvent != null)
                _commandStateQueryEvent(this, e);
        }

        /// <summary>
        /// Fires the CommandLinkAdded event.
        /// </summary>
        /// <param name="e">The <see cref="CommandLinkEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCommandLinkAdded(CommandLinkEventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnCommandLinkAdded(e);
            }
            if (!IsOwnerDisposed && _commandLinkAddedEvent != null)
                _commandLinkAddedEvent(this, e);
        }

        /// <summary>
        /// Fires the CommandLinkRemoved event.
        /// </summary>
        /// <param name="e">The <see cref="CommandLinkEventArgs"/> instance containing the event data.</param>
        protected virtual void OnCommandLinkRemoved(CommandLinkEventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnCommandLinkRemoved(e);
            }
            if (!IsOwnerDisposed && _commandLinkRemovedEvent != null)
                _commandLinkRemovedEvent(this, e);
        }

        /// <summary>
        /// Fires the DropDown event.
        /// </summary>
        /// <param name="e">The <see cref="DropDownEventArgs"/> instance containing the event data.</param>
        protected internal virtual void OnDropDown(DropDownEventArgs e)
        {
            if (_mergeCommand != null)
            {
                _mergeCommand.OnDropDown(e);
            }
            if (!IsOwnerDisposed && _dropDownClickedEvent != null)
                _dropDownClickedEvent(this, e);
        }

        #endregion

        #region ** protected methods

        /// <summary>
        /// This is an internal library method and should not be overridden unless absolutely necessary. It returns true
        /// if any of the bars containing the command in a link has an input focus (currently used for the TextBox only).
        /// </summary>
        protected internal virtual bool HasInputFocus
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This is an internal library method and should not be overridden unless absolutely necessary. It is called when
        /// a bar containing the command in a link is popped down.
        /// </summary>
        protected internal virtual void OnBarPopDown()
        {
        }

        /// <summary>
        /// This is an internal library method and should not be overridden unless absolutely necessary. It is called when
        /// a bar containing the command in a link receives focus (currently used by TextBox command only).
        /// </summary>
        /// <param name="cl">The command link that received focus</param>
        protected internal virtual void LinkReceiveFocus(CalviNixLink cl)
        {
        }

        /// <summary>
        /// This is an internal library method and should not be overridden unless absolutely necessary. It is used to refresh all
        /// of the bars containing this command in a link.
        /// </summary>
        /// <param name="measure">Indicates whether a new size should be calculated for the bars.</param>
        protected internal void RefreshBars(bool measure)
        {
            // In design mode, a refresh that does not need a new measurement is skipped entirely.
            if (measure || !DesignMode)
            {
                // While the holder is initializing no bar is touched; the bars are laid out once
                // initialization finishes.
                if (_owner == null || !_owner.IsInitializing)
                {
                    for (int i = 0; i < _linkedCommandLinks.Count; i++)
                    {
                        CalviNixLink link = _linkedCommandLinks[i] as CalviNixLink;
                        // Links on menus keep their measured flag. Every other bar is marked for
                        // re-measuring before its layout is invalidated.
                        if (measure && !(link.Bar is CalviNixMenu))
                        {
                            link.IsMeasured = false;
                        }
                        link.InvalidateLayout();
                    }
                }
            }
        }

        protected internal void InvalidateBars()
        {
            // Unlike RefreshBars, this only repaints each link's bounds and never triggers a
            // re-layout. It is used for state changes that do not alter size.
            if (_owner == null || !_owner.IsInitializing)
            {
                foreach (CalviNixLink cl in _linkedCommandLinks)
                {
                    // A link that is not placed on a bar has no surface to repaint and is skipped.
                    if (cl.Bar != null)
                    {
                        cl.Bar.Invalidate(cl.Bounds);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if this command is not Empty. (Empty commands can't be changed.)
        /// </summary>
        protected void CheckNonEmpty()
        {
            // Every mutator calls this first, so a write to the shared Empty instance throws
            // before any state or Virgin changes.
            if (this == Empty)
            {
                throw new CalviNixException(Strings.EmptyIsReadOnly);
            }
        }

        /// <summary>
        /// Copies command properties
        /// </summary>
        protected internal virtual void AssignFrom(CalviNix cmd)
        {
            Text = cmd.Text;
            // The order matters because image sources exclude each other. Image is read through
            // its getter, which also returns an ImageList image, so a source that uses ImageIndex
            // ends up holding that image as an explicit Image with the index reset to -1.
            ImageIndex = cmd.ImageIndex;
            Image = cmd.Image;
            Icon = cmd.Icon;
            Category = cmd.Category;
            Checked = cmd.Checked;
            CheckAutoToggle = cmd.CheckAutoToggle;
            // This goes through the C1ContextMenu setter, so a menu rejected by the recursion
            // check is not copied.
            C1ContextMenu = cmd.C1ContextMenu;
            DropDown = cmd.DropDown;
            Enabled = cmd.Enabled;
            Pressed = cmd.Pressed;
            Shortcut = cmd.Shortcut;
            ShowShortcut = cmd.ShowShortcut;
            ShortcutText = cmd.ShortcutText;
            ShowTextAsToolTip = cmd.ShowTextAsToolTip;
            ToolTipText = cmd.ToolTipText;
            UserData = cmd.UserData;
            Visible = cmd.Visible;
        }

        /// <summary>
        /// Helper method used by boolean properties like "Visible".
        /// </summary>
        protected bool SetBoolean(ref bool oldValue, bool newValue)
        {
            CheckNonEmpty();
            Virgin = false;
            // The setter callers already compare values, so this branch always runs for them. The
            // return value tells whether the change happened outside holder initialization.
            if (oldValue != newValue)
            {
                oldValue = newValue;
                // A boolean change repaints without re-measuring, so a change that affects size
                // must call RefreshBars(true) as well.
                RefreshBars(false);
                return _owner == null || !_owner.IsInitializing;
            }
            // This is also reached when the value is unchanged. CheckNonEmpty has already run, so
            // Empty still throws here.
            return false;
        }
        #endregion

        private bool IsOwnerDisposed
        {
            // This is false while the holder is initializing, and false when there is no holder at
            // all. A missing owner counts as not disposed.
            get { return _owner != null && !_owner.IsInitializing && (_owner.IsDisposed || (_owner.Owner != null && _owner.Owner.IsDisposed)); }
        }

        /// <summary>
        /// Provides a type convertor to convert <see cref="CalviNix"/> objects to strings
        /// </summary>
        public class TypeConverter : ComponentConverter
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TypeConverter"/> class.
            /// </summary>
            /// <param name="type">A Type that represents the type you want to convert from</param>
            public TypeConverter(Type type)
                    : base(type)
            {
            }

            /// <summary>
            /// Gets a value indicating whether changing a value on this object requires a call to
            /// the CreateInstance(IDictionary) method to create a new value.
            /// </summary>
            /// <param name="context">Provides a format context.</param>
            /// <returns>
            /// true if changing a property on this object requires a call to CreateInstance(IDictionary)
            /// to create a new value; otherwise, false.
            /// </returns>
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                CalviNixLink cl = context != null ? context.Instance as CalviNixLink : null;
                // A link to Empty shows no expandable properties in the property grid.
                if (cl != null && cl.Command == CalviNix.Empty)
                {
                    return false;
                }
                return base.GetPropertiesSupported(context);
            }

            /// <summary>
            /// Converts the given object to another type. The most common types to convert
            /// are to and from a string object. The default implementation will make a call
            /// to ToString on the object if the object is valid and if the destination
            /// type is string. If this cannot convert to the desitnation type, this will
            /// throw a NotSupportedException.
            /// </summary>
            /// <param name="context">A formatter context.</param>
            /// <param name="cinfo">The CultureInfo to use as the current culture.</param>
            /// <param name="o">The value to convert.</param>
            /// <param name="type">The type to convert the value to.</param>
            /// <returns>
            /// The converted value.
            /// </returns>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo cinfo, object o, Type type)
            {
                // Empty is displayed with the localized "none" text instead of its component name.
                if (type == typeof(string) && o == Empty)
                {
                    return Strings.NoneInParen;
                }

                return base.ConvertTo(context, cinfo, o, type);
            }

        }

    }
}
