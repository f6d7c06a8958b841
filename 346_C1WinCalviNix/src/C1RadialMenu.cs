/*
 * C1RadialMenu is a designer-visible component that holds a radial menu's settings and item
 * collection and creates a RadialMenuWindow to put them on screen. ShowMenu builds a fresh window,
 * passes Radius and AutoHide to its constructor, copies the other geometry, style, tooltip,
 * animation and cursor settings into it, and subscribes to its Closed event. HideMenu shuts the
 * window down and drops it; Visible and Expanded report a null window as hidden. While a window
 * exists, the geometry, tooltip, animation and auto-hide setters push new values straight into it,
 * and all but UseAnimation also redraw. Without a window the setters only store the value, and
 * setters raise PropertyChanged when a value changes. ThemeChanged builds a new XStyle from theme
 * paths, and item clicks reported through IRootMenu come back out as the ItemClick event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

using System.Collections.Specialized;
using System.ComponentModel.Design;
 
using C1.Win.CalviNix.Theming;
using C1.Win.CalviNix.RadialMenu;
using C1.Win.CalviNix.Design;
using C1.Win.Win32;

using C1.Win.Localization;
using C1.Win.C1Themes.Shared;



namespace C1.Win.CalviNix
{
    /// <summary>
    /// Defines a radial menu that can be displayed anywhere on the screen.
    /// </summary>
    [DesignTimeVisible(true)]
    [ToolboxItem(true)]
    [DefaultEvent("ItemClick")]
    [Designer("C1.Win.CalviNix.Design.C1RadialMenuDesigner, C1.Win.CalviNix.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=e808566f358766d8")]
    [DesignerCategory("Component")]
    [ToolboxBitmap(typeof(C1RadialMenu), "C1RadialMenu.png")]
    [C1Description(typeof(CommandStrings), "C1RadialMenu", "Creates menu with a circular appearance.")]
    [LicenseProvider()]
    public class C1RadialMenu : Component, INotifyPropertyChanged, IRootMenu, IC1ThemeControl
    {
        /// <summary>
        /// Gives code in the assembly the window currently on screen. It is null whenever the menu
        /// is not shown, so callers must check before using it.
        /// </summary>
        internal RadialMenuWindow Window
        {
            get { return _window; }
        }

        #region Event Handling

        #region PropertyChanged Events

        /// <summary>
        /// Backing delegate for PropertyChanged. The explicit add and remove accessors only combine
        /// handlers into this field and remove them from it, and it stays null until the first
        /// handler is added.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Occurs when a public property on the <see cref="C1RadialMenu"/> has changed.
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1RadialMenu.PropertyChanged", "Occurs when a public property on the C1RadialMenu has changed.")]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name. Each setter calls it only after storing the
        /// new value, so a handler that reads the property back sees the updated value. With no
        /// subscribers nothing is allocated.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        #region MenuClosed Event

        /// <summary>
        /// Backing delegate for MenuClosed. It is raised only from MenuClosedHandler, which listens
        /// to the shown window's Closed event.
        /// </summary>
        private EventHandler _menuClosed;
        /// <summary>
        /// Occurs when the menu is closed.
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1RadialMenu.MenuClosed", "Occurs when the menu is closed.")]
        public event EventHandler MenuClosed
        {
            add { _menuClosed += value; }
            remove { _menuClosed -= value; }
        }

        /// <summary>
        /// Invokes the MenuClosed subscribers and returns true when at least one was attached. It
        /// returns false when the delegate is null.
        /// </summary>
        private bool OnMenuClosed(EventArgs e)
        {
            if (_menuClosed != null)
            {
                _menuClosed(this, e);
                return true;
            }
            return false;
        }

        #endregion

        #region ItemClick Event

        /// <summary>
        /// Backing delegate for ItemClick, null until a handler is added.
        /// </summary>
        RadialMenuItemClickEventHandler _itemClick;

        /// <summary>
        /// Occurs when a menu item is clicked.
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1RadialMenu.ItemClick", "Occurs when a menu item is clicked.")]
        public event RadialMenuItemClickEventHandler ItemClick
        {
            add { _itemClick += value; }
            remove { _itemClick -= value; }
        }

        /// <summary>
        /// Wraps the clicked item in RadialMenuItemClickEventArgs and raises ItemClick. When nobody
        /// is subscribed, the click is dropped without building the arguments.
        /// </summary>
        private void OnItemClick(object item)
        {
            if (_itemClick != null)
            {
                _itemClick(this, new RadialMenuItemClickEventArgs(item));
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Any change to the item collection triggers a full redraw of the shown window, passing
        /// null to Redraw as every other caller in this class does. When the menu is hidden the
        /// handler does nothing.
        /// </summary>
        private void _items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_window != null)
            {
                _window.Redraw(null);
            }
        }

        #endregion

        #endregion

        #region Object Model

        #region Fields

        /// <summary>
        /// The on-screen window, or null while the menu is hidden. ShowMenu replaces it and
        /// HideMenu clears it. Visible, Expanded, CenterOnScreen and Move all depend on whether it
        /// is null.
        /// </summary>
        private RadialMenuWindow _window;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="C1RadialMenu"/> instance.
        /// </summary>
        public C1RadialMenu()
        {
            // Runs ProviderInfo validation for this type before anything else. It then hooks the
            // collection created in the field initializer, so item edits redraw an open menu.
            // Dispose removes that hook again.
            ProviderInfo.Validate(typeof(C1RadialMenu), this);
            _items.CollectionChanged += new NotifyCollectionChangedEventHandler(_items_CollectionChanged);
        }
        #endregion

        #region Public Properties

        #region Radius

        /// <summary>
        /// The DefaultValue attribute and the field initializer share this constant. A menu left at
        /// 160 therefore counts as default and the designer does not write it out.
        /// </summary>
        private const int c_DefRadius = 160;

        private int _radius = c_DefRadius;
        /// <summary>
        /// Specifies the menu radius in the expanded state.
        /// </summary>
        [DefaultValue(c_DefRadius)]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.Radius", "Specifies the menu radius in the expanded state.")]
        public int Radius
        {
            get { return _radius; }
            set
            {
                // Assigning the current value is a no-op: no window update, no redraw and no
                // PropertyChanged.
                if (value != _radius)
                {
                    // The range check runs only at design time; at run time any value is accepted,
                    // including zero or one not above ButtonRadius. Example: with ButtonRadius 28,
                    // entering 28 in the designer throws, while 29 is accepted.
                    if (DesignMode)
                    {
                        if (value <= 0 || value <= ButtonRadius)
                        {
                            throw new ArgumentOutOfRangeException("Radius", "C1RadialMenu: Radius must be greater than ButtonRadius.");
                        }
                    }

                    // An open window receives the new radius and is redrawn before the field
                    // changes. The window is therefore already up to date when PropertyChanged
                    // fires.
                    if (_window != null)
                    {
                        _window.Radius = value;
                        _window.Redraw(null);
                    }

                    _radius = value;
                    OnPropertyChanged("Radius");
                }
            }
        }

        #endregion

        #region ButtonRadius

        private const int c_DefButtonRadius = 28;

        /// <summary>
        /// Current button radius. ShowMenu copies it into each new window after the window is
        /// constructed.
        /// </summary>
        private int _buttonRadius = c_DefButtonRadius;
        /// <summary>
        /// The value a theme last left in ButtonRadius, with -1 meaning no theme has set one.
        /// ThemeChanged compares it with ButtonRadius to tell whether the radius was changed after
        /// the theme applied it.
        /// </summary>
        private int _themedButtonRadius = -1;

        /// <summary>
        /// Specifies the radius of the central button.
        /// </summary>
        [DefaultValue(c_DefButtonRadius)]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.ButtonRadius", "Specifies the radius of the central button.")]
        public int ButtonRadius
        {
            get { return _buttonRadius; }
            set
            {
                if (value != _buttonRadius)
                {
                    if (DesignMode)
                    {
                        // At design time the range is exclusive at both ends: with Radius 160,
                        // values 1 through 159 pass, while 0 and 160 throw. ThemeChanged assigns
                        // through this setter, so in the designer a themed value outside this
                        // range throws as well.
                        if (value <= 0 || value >= Radius)
                        {
                            throw new ArgumentOutOfRangeException("ButtonRadius", "C1RadialMenu: ButtonRadius must be greater than 0 and less than Radius.");
                        }
                    }
                    // Same order as Radius: the window first, then the field, then
                    // PropertyChanged.
                    if (_window != null)
                    {
                        _window.ButtonRadius = value;
                        _window.Redraw(null);
                    }

                    _buttonRadius = value;
                    OnPropertyChanged("ButtonRadius");
                }
            }
        }

        #endregion

        #region InnerRadius

        private const int c_DefInnerRadius = 70;

        private int _innerRadius = c_DefInnerRadius;
        /// <summary>
        /// The inner radius a theme last left in place, -1 until a theme supplies one. ThemeChanged
        /// uses it the same way it uses _themedButtonRadius.
        /// </summary>
        private int _themedInnerRadius = -1;
        /// <summary>
        /// Specifies the radius separating the area filled with items' background 
        /// color on the outside from the inner area filled with radial menu's own background.
        /// </summary>
        [DefaultValue(c_DefInnerRadius)]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.InnerRadius", "Specifies the radius separating the area filled with items' background color on the outside from the inner area filled with radial menu's own background.")]
        public int InnerRadius
        {
            get { return _innerRadius; }
            set
            {
                if (value != _innerRadius)
                {
                    // Unlike Radius and ButtonRadius, this setter has no range check at any time,
                    // and the value goes to an open window as given.
                    if (_window != null)
                    {
                        _window.InnerRadius = value;
                        _window.Redraw(null);
                    }

                    _innerRadius = value;
                    OnPropertyChanged("InnerRadius");
                }
            }
        }

        #endregion

        #region BorderWidth

        private const int c_DefBorderWidth = 24;

        private int _borderWidth = c_DefBorderWidth;
        /// <summary>
        /// The border width a theme last left in place, -1 until a theme supplies one.
        /// </summary>
        private int _themedBorderWidth = -1;
        /// <summary>
        /// Specifies the width of the radial menu's outer border.
        /// </summary>
        [DefaultValue(c_DefBorderWidth)]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.BorderWidth", "Specifies the width of the radial menu's outer border.")]
        public int BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                // Negative widths are clamped to zero before the comparison. So -5 is stored as 0,
                // and if the width is already 0, assigning -5 changes nothing and raises no event.
                int newWidth = (value < 0) ? 0 : value;

                if (newWidth != _borderWidth)
                {
                    if (_window != null)
                    {
                        _window.BorderWidth = newWidth;
                        _window.Redraw(null);
                    }

                    _borderWidth = newWidth;
                    OnPropertyChanged("BorderWidth");
                }
            }
        }

        #endregion

        #region Tooltip Position
        /// <summary>
        /// The DefaultValue attribute and the initializer share this constant. ThemeChanged also
        /// uses Left as the fallback result when it reads a theme's tooltip position.
        /// </summary>
        private const TooltipPosition c_DefTooltipPosition = TooltipPosition.Left;
        private TooltipPosition _tooltipPosition = c_DefTooltipPosition;

        /// <summary>
        /// Specifies the position of the tooltip relative to the radial menu.
        /// </summary>        
        [DefaultValue(c_DefTooltipPosition)]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.TooltipPosition", "Specifies the position of the tooltip relative to the radial menu.")]
        public TooltipPosition TooltipPosition
        {
            get
            {
                return _tooltipPosition;
            }
            set
            {
                if (value != _tooltipPosition)
                {
                    // The open window gets the new placement and is redrawn at once, before the
                    // field changes.
                    if (_window != null)
                    {
                        _window.TooltipPosition = value;
                        _window.Redraw(null);
                    }
                    _tooltipPosition = value;

                    OnPropertyChanged("TooltipPosition");
                }
            }
        }
        #endregion

        #region UseAnimation

        private bool _useAnimation = true;

        /// <summary>
        /// Specifies whether the menu should use animation effects.
        /// </summary>
        [DefaultValue(true)]
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.UseAnimation", "Specifies whether the menu should use animation effects.")]
        public bool UseAnimation
        {
            get { return _useAnimation; }
            set
            {
                if (value != _useAnimation)
                {
                    // Pushed to an open window without calling Redraw, unlike the appearance
                    // setters.
                    if (_window != null)
                    {
                        _window.UseAnimation = value;
                    }

                    _useAnimation = value;
                    OnPropertyChanged("UseAnimation");
                }
            }
        }

        #endregion

        #region Items

        /// <summary>
        /// Item collection created once for each menu instance. The constructor subscribes to its
        /// CollectionChanged event.
        /// </summary>
        private RadialMenuItemCollection _items = new RadialMenuItemCollection();

        /// <summary>
        /// The collection of items contained in this menu.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.Items", "The collection of items contained in this menu.")]
        public RadialMenuItemCollection Items
        {
            get { return _items; }
            set
            {
                // Null is rejected, so the getter never returns null.
                if (value == null)
                {
                    throw new ArgumentNullException("RadialMenuItems cannot be null.");
                }
                _items = value;
                OnPropertyChanged("Items");
            }
        }
        #endregion

        #region Image
        private Image _image;

        /// <summary>
        /// The image shown in the radial menu's center button.
        /// </summary>
        [DefaultValue(null)]
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.Image", "The image shown in the radial menu's center button.")]
        public Image Image
        {
            get { return _image; }
            set
            {
                // There is no equality check, so PropertyChanged fires even when the same image is
                // assigned again. This setter neither updates nor redraws an open window.
                _image = value;
                OnPropertyChanged("Image");
            }
        }
        #endregion

        #region Cursor

        /// <summary>
        /// Hand cursor by default. A Cursor instance cannot appear in a DefaultValue attribute, so
        /// ShouldSerializeCursor and ResetCursor below tell the designer what the default is.
        /// </summary>
        Cursor _cursor = Cursors.Hand;

        /// <summary>
        /// The cursor used by the radial menu.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.Cursor", "The cursor used by the radial menu.")]
        public Cursor Cursor
        {
            get
            {
                return _cursor;
            }
            set
            {
                // Only stores the cursor and raises PropertyChanged. The cursor reaches a window
                // through ShowMenu, which copies it into each new window.
                if (value != _cursor)
                {
                    _cursor = value;
                    OnPropertyChanged("Cursor");
                }
            }
        }

        #region ShouldSerialize

        /// <summary>
        /// Determines whether the <see cref="Cursor"/> property should be persisted.
        /// </summary>
        /// <returns><c>true</c> if the <see cref="Cursor"/> property should be persisted;
        /// otherwise, <c>false</c>.</returns>
        protected bool ShouldSerializeCursor()
        {
            // The Windows Forms designer and property grid find this method by its name. The
            // cursor is written to designer code only when it differs from Cursors.Hand.
            return Cursor != Cursors.Hand;
        }
        #endregion

        #region Reset

        /// <summary>
        /// Causes the <see cref="Cursor"/> property to be reset to its default value.
        /// </summary>
        protected void ResetCursor()
        {
            // Goes through the setter, so resetting a changed cursor raises PropertyChanged.
            this.Cursor = Cursors.Hand;
        }
        #endregion

        #endregion

        #region AutoHide

        private bool _autoHide = true;

        /// <summary>
        /// Indicates whether the radial menu should automatically hide on certain events.
        /// </summary>
        [DefaultValue(true)]
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.AutoHide", "Indicates whether the radial menu should automatically hide on certain events.")]
        public bool AutoHide
        {
            get { return _autoHide; }
            set
            {
                if (value != _autoHide)
                {
                    // AutoHide is also passed to the RadialMenuWindow constructor in ShowMenu.
                    // This path updates a window already on screen and redraws it.
                    if (_window != null)
                    {
                        _window.AutoHide = value;
                        _window.Redraw(null);
                    }
                    _autoHide = value;
                    OnPropertyChanged("AutoHide");
                }
            }
        }

        #endregion

        #region Enabled

        private bool _enabled = true;

        /// <summary>
        /// Indicates whether the radial menu is enabled.
        /// </summary>
        [DefaultValue(true)]
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.Enabled", "Indicates whether the radial menu is enabled.")]
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                // Only stored and announced. Nothing in this class forwards Enabled to the window.
                if (value != _enabled)
                {
                    _enabled = value;
                    OnPropertyChanged("Enabled");
                }
            }
        }
        #endregion

        #region Visible Property

        /// <summary>
        /// Indicates whether the radial menu is currently visible.
        /// </summary>        
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.Visible", "Indicates whether the radial menu is currently visible.")]
        public bool Visible
        {
            // Derived only from whether a window object exists: false before the first ShowMenu
            // and after HideMenu, true after ShowMenu. It is read-only and hidden from the
            // property grid and from serialization.
            get { return _window != null; }
        }
        #endregion

        #region Expanded
        /// <summary>
        /// Indicates whether the radial menu is currently expanded.
        /// </summary>        
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.Expanded", "Indicates whether the radial menu is currently expanded.")]
        public bool Expanded
        {
            // Short-circuits to false when there is no window, so reading it while the menu is
            // hidden is allowed.
            get { return (_window != null) && _window.Expanded; }
        }
        #endregion

        #region CenterOnScreen

        /// <summary>
        /// Specifies the screen coordinates of the menu's center.
        /// </summary>        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1RadialMenu.CenterOnScreen", "Specifies the screen coordinates of the menu's center.")]
        public Point CenterOnScreen
        {
            get
            {
                // Reading while hidden returns Point.Empty and does not throw.
                return (_window == null) ? Point.Empty : _window.CenterOnScreen;
            }
            set
            {
                // Setting requires an open window and throws otherwise; to place a hidden menu,
                // pass the point to ShowMenu. The window is updated and PropertyChanged raised
                // only when the point actually differs.
                if (_window == null)
                {
                    throw new ArgumentNullException("Cannot set menu position when it is not shown.");
                }

                if (value != _window.CenterOnScreen)
                {
                    _window.CenterOnScreen = value;
                    OnPropertyChanged("CenterOnScreen");
                }
            }
        }
        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the menu over form at pt, optionally already expanded. Calling it while a menu is
        /// shown tears the old window down first, so this component owns at most one window at a
        /// time.
        /// </summary>
        public void ShowMenu(Form form, Point pt, bool expand = false)
        {
            if (_window != null)
            {
                // Closed is unhooked before Shutdown, so a Closed event the old window raises
                // while shutting down does not reach MenuClosed.
                _window.Closed -= MenuClosedHandler;
                _window.Shutdown();
                _window = null;
            }

            // Each show builds a new proxy around this menu and a new window. Radius and AutoHide
            // go in through the constructor, and the remaining settings are copied right after.
            RootMenuProxy rootItem = new RootMenuProxy(this);
            _window = new RadialMenuWindow(this, rootItem, form, AutoHide, pt, Radius);
            _window.ButtonRadius = ButtonRadius;
            _window.BorderWidth = BorderWidth;
            _window.InnerRadius = InnerRadius;

            // XStyle stays null until ThemeChanged runs. Until a theme has been applied, the
            // window is left with whatever style it starts with.
            if (XStyle != null)
            {
                _window.XStyle = XStyle;
            }

            // From this point on, a Closed event from this window is reported to subscribers as
            // MenuClosed.
            _window.Closed += MenuClosedHandler;

            _window.TooltipPosition = TooltipPosition;
            _window.UseAnimation = UseAnimation;
            _window.Cursor = Cursor;

            // To expand, the code sets Expanded on the new window. Otherwise it calls Redraw(null)
            // explicitly to paint the window.
            if (expand)
            {
                _window.Expanded = true;
            }
            else
            {
                _window.Redraw(null);
            }
        }

        /// <summary>
        /// Shuts down and drops the shown window. Does nothing when the menu is hidden.
        /// </summary>
        public void HideMenu()
        {
            if (_window != null)
            {
                // Shutdown runs while Closed is still hooked, the reverse of ShowMenu's order. So
                // if the window raises Closed during shutdown, MenuClosed fires for an explicit
                // hide.
                _window.Shutdown();
                _window.Closed -= MenuClosedHandler;
                _window = null;
            }
        }

        /// <summary>
        /// Shifts the shown window by the relative offset dx, dy and is ignored when the menu is
        /// hidden. Unlike the CenterOnScreen setter, it raises no PropertyChanged.
        /// </summary>
        public void Move(int dx, int dy)
        {
            if (_window != null)
            {
                _window.Move(dx, dy);
            }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// An explicit IRootMenu implementation, reachable only through that interface. It unwraps
        /// the provider and raises ItemClick with item.UserItem, so subscribers receive that object
        /// and not the IMenuProvider itself.
        /// </summary>
        void IRootMenu.HandleItemClick(IMenuProvider item)
        {
            OnItemClick(item.UserItem);
        }
        #endregion

        #region Private Event Handlers

        /// <summary>
        /// Turns the window's Closed event into MenuClosed, with this component as sender and
        /// EventArgs.Empty as arguments, whatever arguments the window passed.
        /// </summary>
        private void MenuClosedHandler(object sender, EventArgs e)
        {
            OnMenuClosed(EventArgs.Empty);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// On an explicit dispose, removes the collection handler the constructor added. A freshly
        /// created delegate removes the original one, because delegates compare equal by target and
        /// method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_items != null))
            {
                _items.CollectionChanged -= new NotifyCollectionChangedEventHandler(_items_CollectionChanged);
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion

        #region Themes

        #region IC1ThemeControl Implementation
        /// <summary>
        /// Applies or removes a theme. A null theme resets styling to a new default XStyle and
        /// returns at once, leaving ButtonRadius, InnerRadius, BorderWidth, TooltipPosition and the
        /// recorded themed values as they are.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            if (newTheme == null)
            {
                XStyle = new XStyle();
                return;
            }

            // Every lookup below reads the theme by path through this proxy. Each helper returns
            // the value passed in when the theme has no entry at that path.
            var tp = new C1ThemeProxy(newTheme);
            // For each path the theme defines, builds a new SolidBrush from the themed color.
            // Otherwise it returns the given brush unchanged.
            Func<string, Brush, Brush> getBrushHelperValue = (propPath, defaultBrush) =>
            {
                if (tp.HasValue(propPath))
                {
                    return new SolidBrush(tp.GetColor(propPath));
                }
                return defaultBrush;
            };

            // Uses the themed font when present and keeps the passed font otherwise.
            Func<string, Font, Font> getFont = (propPath, defaultFont) =>
            {
                return tp.HasValue(propPath) ? tp.GetFont(propPath) : defaultFont;
            };

            // Takes the theme path, the property's current value and the value the previous theme
            // left in place, which is -1 if none did.
            Func<string, int, int, int> getIntValue = (propPath, currentValue, oldThemedValue) =>
            {
                if (tp.HasValue(propPath))
                {
                    int newThemedValue = tp.GetInt(propPath);
                    // A theme value replaces the current one if no theme has applied one yet, or if
                    // the current one still equals the value the previous theme applied; a differing
                    // value was set by the user and is kept. Example: ButtonRadius 28, previous
                    // themed value -1, theme gives 32: 32 is applied. Once a theme has set 32 and
                    // recorded it, a later theme giving 36 replaces it, but a user change to 40 survives.
                    return (oldThemedValue != -1 && currentValue != oldThemedValue) ? currentValue : newThemedValue;
                }

                return currentValue;
            };

            // The nullable helpers pass the existing XStyle value through unchanged, null
            // included, when the path is absent.
            Func<string, int?, int?> getNullableIntValue = (propPath, defaultValue) =>
            {
                return tp.HasValue(propPath) ? (int?)tp.GetInt(propPath) : defaultValue;
            };

            Func<string, Color?, Color?> getNullableColorValue = (propPath, defaultValue) =>
            {
                return tp.HasValue(propPath) ? (Color?)tp.GetColor(propPath) : defaultValue;
            };

            // The theme stores these values as doubles, and the helper narrows them to float for
            // XStyle.
            Func<string, float?, float?> getNullableFloatValue = (propPath, defaultValue) =>
            {
                return tp.HasValue(propPath) ? (float?)tp.GetDouble(propPath) : defaultValue;
            };

            // A fresh XStyle is built on every call, so any entry the new theme lacks falls back
            // to the XStyle default, not to the previous theme's value.
            var xStyle = new XStyle();
            // Geometry is set through the public setters, so an open window is updated and
            // redrawn, and PropertyChanged fires whenever the value changes.
            ButtonRadius = getIntValue("CalviNix\\C1RadialMenu\\Geometry\\ButtonRadius", ButtonRadius, _themedButtonRadius);
            // Whatever value ends up in ButtonRadius, themed or kept, is recorded as the themed
            // value. Trace: themed 32, user sets 40, next theme gives 36; 40 is kept and recorded.
            // A further theme giving 44 then compares 40 with 40 and applies 44.
            _themedButtonRadius = ButtonRadius;

            // InnerRadius and BorderWidth follow the same read, decide and record pattern, each
            // with its own recorded value.
            InnerRadius = getIntValue("CalviNix\\C1RadialMenu\\Geometry\\InnerRadius", InnerRadius, _themedInnerRadius);
            _themedInnerRadius = InnerRadius;

            BorderWidth = getIntValue("CalviNix\\C1RadialMenu\\Geometry\\BorderWidth", BorderWidth, _themedBorderWidth);
            _themedBorderWidth = BorderWidth;

            // Negative outer padding is clamped to zero. A null result compares false against 0
            // under lifted comparison, so it stays null.
            xStyle.Window.OuterPadding = getNullableIntValue("CalviNix\\C1RadialMenu\\Geometry\\OuterPadding", xStyle.Window.OuterPadding);
            if (xStyle.Window.OuterPadding < 0)
            {
                xStyle.Window.OuterPadding = 0;
            }

            // The remaining geometry values are copied without range checks.
            xStyle.Window.InnerPadding = getNullableIntValue("CalviNix\\C1RadialMenu\\Geometry\\InnerPadding", xStyle.Window.InnerPadding);
            xStyle.Window.ButtonBorderWidth = getNullableIntValue("CalviNix\\C1RadialMenu\\Geometry\\ButtonBorderWidth", xStyle.Window.ButtonBorderWidth);
            xStyle.Window.StartAngle = getNullableFloatValue("CalviNix\\C1RadialMenu\\Geometry\\StartAngle", xStyle.Window.StartAngle);
            xStyle.Window.BorderGapAngle = getNullableFloatValue("CalviNix\\C1RadialMenu\\Geometry\\BorderGapAngle", xStyle.Window.BorderGapAngle);

            // button
            // collapsed
            xStyle.Button.Collapsed.Normal.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Normal\\Background");

            // The Collapsed, Top and Nested button groups each get a background, a border color
            // and an image for the Normal, Hot, Pressed and Disabled states. Each Set helper call
            // takes the target property name as a string, the proxy and the theme path.
            xStyle.Button.Collapsed.Normal.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Normal\\BorderColor");

            xStyle.Button.Collapsed.Normal.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Normal\\Image");

            xStyle.Button.Collapsed.Hot.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Hot\\Background");

            xStyle.Button.Collapsed.Hot.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Hot\\BorderColor");

            xStyle.Button.Collapsed.Hot.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Hot\\Image");

            xStyle.Button.Collapsed.Pressed.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Pressed\\Background");

            xStyle.Button.Collapsed.Pressed.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Pressed\\BorderColor");

            xStyle.Button.Collapsed.Pressed.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Pressed\\Image");

            xStyle.Button.Collapsed.Disabled.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Disabled\\Background");

            xStyle.Button.Collapsed.Disabled.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Disabled\\BorderColor");

            xStyle.Button.Collapsed.Disabled.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Disabled\\Image");
            // collapsed

            // top
            xStyle.Button.Top.Normal.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Normal\\Background");

            // The Top group repeats the Collapsed assignments with its own paths.
            xStyle.Button.Top.Normal.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Normal\\BorderColor");

            xStyle.Button.Top.Normal.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Normal\\Image");

            xStyle.Button.Top.Hot.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Hot\\Background");

            xStyle.Button.Top.Hot.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Hot\\BorderColor");

            xStyle.Button.Top.Hot.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Hot\\Image");

            xStyle.Button.Top.Pressed.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Pressed\\Background");

            xStyle.Button.Top.Pressed.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Pressed\\BorderColor");

            xStyle.Button.Top.Pressed.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Pressed\\Image");

            xStyle.Button.Top.Disabled.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Disabled\\Background");

            xStyle.Button.Top.Disabled.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Disabled\\BorderColor");

            xStyle.Button.Top.Disabled.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Disabled\\Image");
            // top

            // nested
            xStyle.Button.Nested.Normal.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Normal\\Background");

            // The Nested group repeats the same twelve assignments again.
            xStyle.Button.Nested.Normal.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Normal\\BorderColor");

            xStyle.Button.Nested.Normal.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Normal\\Image");

            xStyle.Button.Nested.Hot.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Hot\\Background");

            xStyle.Button.Nested.Hot.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Hot\\BorderColor");

            xStyle.Button.Nested.Hot.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Hot\\Image");

            xStyle.Button.Nested.Pressed.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Pressed\\Background");

            xStyle.Button.Nested.Pressed.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Pressed\\BorderColor");

            xStyle.Button.Nested.Pressed.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Pressed\\Image");

            xStyle.Button.Nested.Disabled.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Disabled\\Background");

            xStyle.Button.Nested.Disabled.SetSolidBrushProp(
                "Border",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Disabled\\BorderColor");

            xStyle.Button.Nested.Disabled.SetImageProp(
                "Image",
                tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Disabled\\Image");
            // nested
            // window
            xStyle.Window.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Window\\Background");

            // The window's background and its border are both set as theme brush helpers, not as
            // solid brushes.
            xStyle.Window.SetThemeBrushHelperProp(
                "TbhBorder",
                tp, "CalviNix\\C1RadialMenu\\Window\\Border");
            // window

            // tooltip
            var tt = tp.GetEnum<TooltipPosition>("CalviNix\\C1RadialMenu\\Tooltips\\TooltipPosition", TooltipPosition.Left);
            // GetEnum returns Left for a missing entry, so Left and missing look the same here.
            // Only a non-Left themed position is applied, through the public setter, and a theme
            // that specifies Left leaves the current position untouched.
            if (tt != TooltipPosition.Left)
            {
                this.TooltipPosition = tt;
            }

            // Tooltip font, text color and background come next. A font absent from the theme
            // keeps the XStyle default.
            xStyle.Tooltip.Font = getFont("CalviNix\\C1RadialMenu\\Tooltips\\Font", xStyle.Tooltip.Font);
            xStyle.Tooltip.SetSolidBrushProp(
                "TextBrush",
                tp, "CalviNix\\C1RadialMenu\\Tooltips\\TextColor");

            xStyle.Tooltip.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Tooltips\\Background");

            // Tooltip border width, border color and paddings are nullable and keep the XStyle
            // defaults when the theme lacks them.
            xStyle.Tooltip.BorderWidth = getNullableIntValue("CalviNix\\C1RadialMenu\\Tooltips\\BorderWidth", xStyle.Tooltip.BorderWidth);
            xStyle.Tooltip.BorderColor = getNullableColorValue("CalviNix\\C1RadialMenu\\Tooltips\\BorderColor", xStyle.Tooltip.BorderColor);
            xStyle.Tooltip.PaddingHorizontal = getNullableIntValue("CalviNix\\C1RadialMenu\\Tooltips\\PaddingHorizontal", xStyle.Tooltip.PaddingHorizontal);
            xStyle.Tooltip.PaddingVertical = getNullableIntValue("CalviNix\\C1RadialMenu\\Tooltips\\PaddingVertical", xStyle.Tooltip.PaddingVertical);

            // items normal
            xStyle.Items.Normal.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Items\\Normal\\Background");

            // Normal items read background, border and expandable border as theme brush helpers.
            // Their arrow, text and check-mark colors become new SolidBrushes through
            // getBrushHelperValue.
            xStyle.Items.Normal.SetThemeBrushHelperProp(
                "TbhBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Normal\\Border");

            xStyle.Items.Normal.SetThemeBrushHelperProp(
                "TbhExpandableBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Normal\\ExpandableBorder");

            xStyle.Items.Normal.SubmenuArrowBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Normal\\SubmenuArrowColor", xStyle.Items.Normal.SubmenuArrowBrush);

            xStyle.Items.Normal.Font = getFont("CalviNix\\C1RadialMenu\\Items\\Normal\\Font", xStyle.Items.Normal.Font);

            xStyle.Items.Normal.TextBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Normal\\TextColor", xStyle.Items.Normal.TextBrush);

            xStyle.Items.Normal.TextImagePadding = getNullableIntValue(
                "CalviNix\\C1RadialMenu\\Items\\Normal\\TextImagePadding", xStyle.Items.Normal.TextImagePadding);

            xStyle.Items.Normal.CheckMarkBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Normal\\CheckMarkColor", xStyle.Items.Normal.CheckMarkBrush);

            xStyle.Items.Normal.CheckMarkWidth = getNullableIntValue(
                "CalviNix\\C1RadialMenu\\Items\\Normal\\CheckMarkWidth", xStyle.Items.Normal.CheckMarkWidth);
            // items normal

            // items hot
            xStyle.Items.Hot.Highlight = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Hot\\HighlightColor", xStyle.Items.Hot.Highlight);

            // Beyond what Normal reads, the Hot state also takes a highlight brush and width, a
            // hot expandable border and a separate arrow color for hot submenus.
            xStyle.Items.Hot.HighlightWidth = getNullableIntValue(
                "CalviNix\\C1RadialMenu\\Items\\Hot\\HighlightWidth", xStyle.Items.Hot.HighlightWidth);

            xStyle.Items.Hot.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Items\\Hot\\Background");

            xStyle.Items.Hot.SetThemeBrushHelperProp(
                "TbhBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Hot\\Border");

            xStyle.Items.Hot.SetThemeBrushHelperProp(
                "TbhExpandableBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Hot\\ExpandableBorder");

            xStyle.Items.Hot.SetThemeBrushHelperProp(
                "TbhHotExpandableBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Hot\\HotExpandableBorder");

            xStyle.Items.Hot.SubmenuArrowBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Hot\\SubmenuArrowColor", xStyle.Items.Hot.SubmenuArrowBrush);

            xStyle.Items.Hot.HotSubmenuArrowBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Hot\\HotSubmenuArrowColor", xStyle.Items.Hot.HotSubmenuArrowBrush);

            xStyle.Items.Hot.Font = getFont("CalviNix\\C1RadialMenu\\Items\\Hot\\Font", xStyle.Items.Hot.Font);

            xStyle.Items.Hot.SetSolidBrushProp(
                "TextBrush",
                tp, "CalviNix\\C1RadialMenu\\Items\\Hot\\TextColor");

            xStyle.Items.Hot.TextImagePadding = getNullableIntValue(
                "CalviNix\\C1RadialMenu\\Items\\Hot\\TextImagePadding", xStyle.Items.Hot.TextImagePadding);
                        
            xStyle.Items.Hot.CheckMarkBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Hot\\CheckMarkColor", xStyle.Items.Hot.CheckMarkBrush);

            xStyle.Items.Hot.CheckMarkWidth = getNullableIntValue(
                "CalviNix\\C1RadialMenu\\Items\\Hot\\CheckMarkWidth", xStyle.Items.Hot.CheckMarkWidth);
            // items hot

            // items pressed
            xStyle.Items.Pressed.Highlight = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Pressed\\HighlightColor", xStyle.Items.Pressed.Highlight);

            // Pressed reads the same set of entries as Hot, each from its own Pressed path.
            xStyle.Items.Pressed.HighlightWidth = getNullableIntValue(
                "CalviNix\\C1RadialMenu\\Items\\Pressed\\HighlightWidth", xStyle.Items.Pressed.HighlightWidth);

            xStyle.Items.Pressed.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Items\\Pressed\\Background");

            xStyle.Items.Pressed.SetThemeBrushHelperProp(
                "TbhBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Pressed\\Border");

            xStyle.Items.Pressed.SetThemeBrushHelperProp(
                "TbhExpandableBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Pressed\\ExpandableBorder");

            xStyle.Items.Pressed.SetThemeBrushHelperProp(
                "TbhHotExpandableBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Pressed\\HotExpandableBorder");

            xStyle.Items.Pressed.SubmenuArrowBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Pressed\\SubmenuArrowColor", xStyle.Items.Pressed.SubmenuArrowBrush);

            xStyle.Items.Pressed.HotSubmenuArrowBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Pressed\\HotSubmenuArrowColor", xStyle.Items.Pressed.HotSubmenuArrowBrush);

            xStyle.Items.Pressed.Font = getFont("CalviNix\\C1RadialMenu\\Items\\Pressed\\Font", xStyle.Items.Pressed.Font);

            xStyle.Items.Pressed.TextBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Pressed\\TextColor", xStyle.Items.Pressed.TextBrush);

            xStyle.Items.Pressed.TextImagePadding = getNullableIntValue(
                "CalviNix\\C1RadialMenu\\Items\\Pressed\\TextImagePadding", xStyle.Items.Pressed.TextImagePadding);
            
            xStyle.Items.Pressed.CheckMarkBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Pressed\\CheckMarkColor", xStyle.Items.Pressed.CheckMarkBrush);

            xStyle.Items.Pressed.CheckMarkWidth = getNullableIntValue(
                "CalviNix\\C1RadialMenu\\Items\\Pressed\\CheckMarkWidth", xStyle.Items.Pressed.CheckMarkWidth);
            // items pressed

            // items disabled
            xStyle.Items.Disabled.SetThemeBrushHelperProp(
                "TbhBackground",
                tp, "CalviNix\\C1RadialMenu\\Items\\Disabled\\Background");

            // Disabled reads no highlight entries. Otherwise it matches Pressed: brush helpers for
            // the borders and background, and solid brushes for arrows, text and check marks.
            xStyle.Items.Disabled.SetThemeBrushHelperProp(
                "TbhBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Disabled\\Border");

            xStyle.Items.Disabled.SetThemeBrushHelperProp(
                "TbhExpandableBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Disabled\\ExpandableBorder");

            xStyle.Items.Disabled.SetThemeBrushHelperProp(
                "TbhHotExpandableBorder",
                tp, "CalviNix\\C1RadialMenu\\Items\\Disabled\\HotExpandableBorder");

            xStyle.Items.Disabled.SubmenuArrowBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Disabled\\SubmenuArrowColor", xStyle.Items.Disabled.SubmenuArrowBrush);

            xStyle.Items.Disabled.HotSubmenuArrowBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Disabled\\HotSubmenuArrowColor", xStyle.Items.Disabled.HotSubmenuArrowBrush);

            xStyle.Items.Disabled.Font = getFont("CalviNix\\C1RadialMenu\\Items\\Disabled\\Font", xStyle.Items.Disabled.Font);

            xStyle.Items.Disabled.TextBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Disabled\\TextColor", xStyle.Items.Disabled.TextBrush);

            xStyle.Items.Disabled.TextImagePadding = getNullableIntValue(
                "CalviNix\\C1RadialMenu\\Items\\Disabled\\TextImagePadding", xStyle.Items.Disabled.TextImagePadding);

            xStyle.Items.Disabled.CheckMarkBrush = getBrushHelperValue(
                "CalviNix\\C1RadialMenu\\Items\\Disabled\\CheckMarkColor", xStyle.Items.Disabled.CheckMarkBrush);

            // After this last lookup, the finished style is assigned through the XStyle property,
            // which pushes it to an open window and redraws it.
            xStyle.Items.Disabled.CheckMarkWidth = getNullableIntValue(
                "CalviNix\\C1RadialMenu\\Items\\Disabled\\CheckMarkWidth", xStyle.Items.Disabled.CheckMarkWidth);
            // items disabled
            
            this.XStyle = xStyle;
        }

        #region Fields

        /// <summary>
        /// Style built by the most recent ThemeChanged call, null until the first one.
        /// </summary>
        private XStyle _xStyle;

        #endregion

        #region Properties

        /// <summary>
        /// Private, so only ThemeChanged replaces the style. Assigning it while the menu is shown
        /// pushes the style to the window and redraws; ShowMenu copies it into later windows
        /// whenever it is not null.
        /// </summary>
        private XStyle XStyle
        {
            get { return _xStyle; }
            set
            {
                _xStyle = value;
                if (_window != null)
                {
                    _window.XStyle = _xStyle;
                    _window.Redraw(null);
                }
            }
        }
        #endregion
        #endregion

        #endregion

    }
}
