using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Localization;
using C1.Win.CalviNix.Styles.RadialMenu;
using C1.Win.C1SuperTooltip;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Creates menu with a circular appearance.
    /// </summary>
    [Designer(typeof(C1RadialMenuDesigner))]
    [DefaultEvent("ItemClick")]
    [DesignerCategory("Component")]
    [DesignTimeVisible(true)]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1RadialMenu), "C1RadialMenu.png")]
    [LicenseProvider()]
	[C1Description("C1RadialMenu", "Creates menu with a circular appearance.")]
    public partial class C1RadialMenu : Component, INotifyPropertyChanged, ITooltipHandler, C1.Win.C1SuperTooltip.ISupportSuperTooltip, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        #region class members

        #region Private

        private RadialMenuThemeProvider _themeImage;
        // the window of the menu shown, null while no menu is shown
        private RadialMenuControl _form;

        private RadialMenuItemCollection _menuItems;
        private PropertyChangedEventHandler _propertyChanged;

        const int defaultRadius = 160;
        int _radius = defaultRadius;
        const int defaultButtonRadius = 28;
        int _buttonRadius = defaultButtonRadius;
        /// <summary>
        /// The DefaultValue attribute on InnerRadius repeats 70 as a literal, so the two must be
        /// changed together.
        /// </summary>
        const int defaultInnerRadius = 70;
        int _innerRadius = defaultInnerRadius;
        const int defaultBorderWidth = 24;
        int _borderWidth = defaultBorderWidth;

        TooltipPosition _tooltipPos = DefaultTooltipPosition;

        const TooltipPosition DefaultTooltipPosition = TooltipPosition.Left;

        bool _useAnimation = true;
        /// <summary>
        /// -1 is the default sector count and the only value below 1 that the SectorCount setter
        /// allows.
        /// </summary>
        int _sectorCount = -1;

        System.Drawing.Image _image;
        Cursor _cursor = Cursors.Hand;
        bool _autoHide = true;
        bool _enabled = true;
        private PlacementType _placementType = PlacementType.UsePlacementPoint;
        private Control _placementTarget;
        private RadialMenuStyle _style;
        private bool _showToolTips = true;
        private C1SuperTooltipBase _superTooltip;
        private RadialMenu.TooltipPlacementMode _tooltipPlacement = RadialMenu.TooltipPlacementMode.Default;
        private Framework.Element _tooltipPlacementTarget;
        private int _horizontalOffset;
        private int _verticalOffset;
        #endregion

        /// <summary>
        /// Null whenever no menu is shown.
        /// </summary>
        internal RadialMenuControl Presenter
        {
            get { return _form; }
        }
        #endregion

        #region Initialization
		/// <summary>
		/// Initializes a new instance of the <see cref="C1RadialMenu"/> class.
		/// </summary>
        public C1RadialMenu()
		{
            this._tooltipPos = DefaultTooltipPosition;
            _menuItems = new RadialMenuItemCollection();
            LicenseGuard.ValidateLicense(typeof(C1RadialMenu), this);

			_themeImage = new RadialMenuThemeProvider();
			// The initial theme is applied before the provider's PropertyChanged is subscribed, so
			// later theme changes reach Style through _themeImage_PropertyChanged.
			hookupThemes();
            _menuItems.CollectionChanged += new NotifyCollectionChangedEventHandler(_menuItems_CollectionChanged);
            _themeImage.PropertyChanged += new PropertyChangedEventHandler(_themeImage_PropertyChanged);
		}
        #endregion

        #region Events

        /// <summary>
        /// Occurs when a public property on the C1RadialMenu has changed.
        /// </summary>
		[C1Description("C1RadialMenu.PropertyChanged","Occurs when a public property on the C1RadialMenu has changed.")]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied first, so a handler removed on another thread between the
            // null check and the call cannot cause a null invocation.
            var propertyHandler = _propertyChanged;
            if (propertyHandler != null)
                propertyHandler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Occurs when the menu is expanding.
        /// </summary>
        [C1Description("C1RadialMenu.MenuExpanding", "Occurs when the menu is expanding.")]
        public event System.ComponentModel.CancelEventHandler MenuExpanding;
        /// <summary>
        /// Occurs when the menu is expanding.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMenuExpanding(CancelEventArgs e)
        {
            if (MenuExpanding != null) MenuExpanding(this, e);
        }

        /// <summary>
        /// Occurs when the menu is collapsing.
        /// </summary>
        [C1Description("C1RadialMenu.MenuCollapsing", "Occurs when the menu is collapsing.")]
        public event System.ComponentModel.CancelEventHandler MenuCollapsing;
        /// <summary>
        /// Occurs when the menu is collapsing.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMenuCollapsing(CancelEventArgs e)
        {
            if (MenuCollapsing != null) MenuCollapsing(this, e);
        }

        /// <summary>
        /// Occurs when the menu is opening.
        /// </summary>
        [C1Description("C1RadialMenu.MenuOpening", "Occurs when the menu is opening.")]
        public event System.ComponentModel.CancelEventHandler MenuOpening;
        /// <summary>
        /// Occurs when the menu is opening.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMenuOpening(CancelEventArgs e)
        {
            if (MenuOpening != null) MenuOpening(this, e);
        }

        /// <summary>
        /// Occurs when the menu is closing.
        /// </summary>
        [C1Description("C1RadialMenu.MenuClosing", "Occurs when the menu is closing.")]
        public event System.ComponentModel.CancelEventHandler MenuClosing;
        /// <summary>
        /// Occurs when the menu is closing.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMenuClosing(CancelEventArgs e)
        {
            if (MenuClosing != null) MenuClosing(this, e);
        }

        /// <summary>
        /// Occurs when the menu is expanded.
        /// </summary>
        [C1Description("C1RadialMenu.MenuExpanded", "Occurs when the menu is expanded.")]
        public event System.EventHandler MenuExpanded;
        /// <summary>
        /// Occurs when the menu is expanded.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMenuExpanded(EventArgs e)
        {
            if (MenuExpanded != null) MenuExpanded(this, e);
        }

        /// <summary>
        /// Occurs when the menu is collapsed.
        /// </summary>
        [C1Description("C1RadialMenu.MenuCollapsed", "Occurs when the menu is collapsed.")]
        public event System.EventHandler MenuCollapsed;
        /// <summary>
        /// Occurs when the menu is collapsed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMenuCollapsed(EventArgs e)
        {
            if (MenuCollapsed != null) MenuCollapsed(this, e);
        }

        /// <summary>
        /// Occurs when the menu is opened.
        /// </summary>
        [C1Description("C1RadialMenu.MenuOpened", "Occurs when the menu is opened.")]
        public event System.EventHandler MenuOpened;
        /// <summary>
        /// Occurs when the menu is opened.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMenuOpened(EventArgs e)
        {
            if (MenuOpened != null) MenuOpened(this, e);
        }

        /// <summary>
        /// Occurs when the menu is closed.
        /// </summary>
        [C1Description("C1RadialMenu.MenuClosed", "Occurs when the menu is closed.")]
        public event System.EventHandler MenuClosed;
        /// <summary>
        /// Occurs when the menu is closed.
        /// </summary>
        /// <param name="e"></param>
        private bool OnMenuClosed(EventArgs e)
        {
            // Returns true only when at least one MenuClosed handler was attached and called.
            if (MenuClosed != null)
            {
                MenuClosed(this, e);
                return true;
            }
            return false;
        }

        /// <summary>
		/// Occurs when a menu item is clicked.
		/// </summary>
        [C1Description("C1RadialMenu.ItemClick", "Occurs when a menu item is clicked.")]
        public event RadialMenuItemClickEventHandler ItemClick;

        /// <summary>
        /// Raises the ItemClick event.
        /// </summary>
        /// <param name="item"></param>
        private void OnItemClick(object item)
        {
            ItemClick?.Invoke(this, new RadialMenuItemClickEventArgs(item));
        }

        /// <summary>
		/// Occurs when a menu item is checked.
		/// </summary>
        [C1Description("C1RadialMenu.ItemCheck", "Occurs when a menu item is checked.")]
		public event EventHandler<RadialMenuItemCheckEventArgs> ItemCheck;
        /// <summary>
        /// Occurs when a menu item is checked.
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnItemCheck(RadialMenuItemCheckEventArgs e)
        {
            // Handlers see the item before the rest of its group is cleared. An item with a null
            // or empty GroupName is not exclusive. A null argument leaves the group null, so
            // nothing is cleared.
            ItemCheck?.Invoke(this, e);
            // uncheck other bagdes from the same group
            var group = e?.BaseItem?.GroupName;
            if (!string.IsNullOrEmpty(group))
                Items
                    .Where(x => (object)x != e.Item && x.GroupName == group && x.Checked)
                    .ToList()
                    .ForEach(x => x.Checked = false);
        }

        /// <summary>
        /// Occurs when a menu item is unchecked.
        /// </summary>
        [C1Description("C1RadialMenu.ItemUncheck", "Occurs when a menu item is unchecked.")]
        public event EventHandler<RadialMenuItemUncheckEventArgs> ItemUncheck;
        /// <summary>
        /// Occurs when a menu item is unchecked.
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnItemUncheck(RadialMenuItemUncheckEventArgs e)
        {
            ItemUncheck?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when a menu item is opened.
        /// </summary>
        [C1Description("C1RadialMenu.ItemOpened", "Occurs when a menu item is opened.")]
        public event System.EventHandler ItemOpened;
        /// <summary>
        /// Occurs when a menu item is opened.
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnItemOpened(EventArgs e)
        {
            ItemOpened?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when a menu item is closed.
        /// </summary>
        [C1Description("C1RadialMenu.ItemClosed", "Occurs when a menu item is closed.")]
        public event System.EventHandler ItemClosed;
        /// <summary>
        /// Occurs when a menu item is closed.
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnItemClosed(EventArgs e)
        {
            ItemClosed?.Invoke(this, e);
        }

         /// <summary>
         /// Occurs when a menu item is opening.
         /// </summary>
         [C1Description("C1RadialMenu.ItemOpening", "Occurs when a menu item is opening.")]
         public event System.ComponentModel.CancelEventHandler ItemOpening;
         /// <summary>
         /// Occurs when a menu item is opening.
         /// </summary>
         /// <param name="e"></param>
         protected internal virtual void OnItemOpening(CancelEventArgs e)
         {
             ItemOpening?.Invoke(this, e);
         }

         /// <summary>
         /// Occurs when a menu item is closing.
         /// </summary>
         [C1Description("C1RadialMenu.ItemClosing", "Occurs when a menu item is closing.")]
         public event System.ComponentModel.CancelEventHandler ItemClosing;
         /// <summary>
         /// Occurs when a menu item is closing.
         /// </summary>
         /// <param name="e"></param>
         protected internal virtual void OnItemClosing(CancelEventArgs e)
         {
             ItemClosing?.Invoke(this, e);
         }

        /// <summary>
        /// Occurs when the tooltip is displaying if the TooltipPlacement is set to TooltipPlacementMode.Custom
        /// </summary>
        [C1Description("C1RadialMenu.CustomTooltipDisplaying", "Occurs when the tooltip is displaying if the TooltipPlacement is set to TooltipPlacementMode.Custom")]
        public event EventHandler<CustomTooltipDisplayingEventArgs> CustomTooltipDisplaying;
        /// <summary>
        /// Occurs when the tooltip is displaying.
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnCustomTooltipDisplaying(CustomTooltipDisplayingEventArgs e)
        {
            CustomTooltipDisplaying?.Invoke(this, e);
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// The same CancelEventArgs object is passed through, so a Cancel set by a MenuOpening
        /// handler reaches the caller.
        /// </summary>
        void OnCancel_ShowingMenu(object sender, CancelEventArgs e)
        {
            OnMenuOpening(e);
        }

        /// <summary>
        /// A Cancel set by a MenuClosing handler is seen by the presenter that raised Closing.
        /// </summary>
        void OnCancel_CloseMenu(object sender, CancelEventArgs e)
        {
            OnMenuClosing(e);
        }

        void OnCancel_ExpandedStateChanging(object sender, CancelEventArgs e)
        {
            // The state is read while the change is pending. A collapsed menu can only be
            // expanding and an expanded one only collapsing. Cancelling e here cancels the change
            // in the presenter.
            if (Expanded == false)
            {
                OnMenuExpanding(e);
            }
            else
            {
                OnMenuCollapsing(e);
            }
        }

        void OnComplete_ShowingMenuCollapsed(object sender, EventArgs e)
        {
            OnMenuOpened(e);
        }

        void OnComplete_OnExpandedStateChanged(object sender, EventArgs e)
        {
            // The state is read after the change, so false means the menu has just collapsed.
            if (Expanded == false)
            {
                OnMenuCollapsed(e);
            }
            else
            {
                OnMenuExpanded(e);
            }
        }

        void _menuItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Item changes are redrawn only while a menu is shown. Otherwise they are picked up by
            // the next ShowMenu.
            if (_form != null)
                _form.Redraw(null);
        }

        void _themeImage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            hookupThemes();
        }

        void hookupThemes()
        {
            // Only a theme that is a RadialMenuStyle is taken over. Any other theme, or no
            // provider, leaves the current Style untouched.
            RadialMenuStyle style = _themeImage?.CurrentTheme as RadialMenuStyle;
            if (style == null)
                return;
            Style = style;
        }
        #endregion

        #region Properties

        /// <summary>
        /// These strings are sent through PropertyChanged, so each must match the public property
        /// name exactly for bindings to pick up the change.
        /// </summary>
        private const string
            #region Property Names

 PropertyName_Radius = "Radius", PropertyName_ButtonRadius = "ButtonRadius", PropertyName_InnerRadius = "InnerRadius", PropertyName_BorderWidth = "BorderWidth", PropertyName_TooltipPosition = "TooltipPosition", PropertyName_UseAnimation = "UseAnimation", PropertyName_SectorCount = "SectorCount", PropertyName_Items = "Items", PropertyName_Image = "Image", PropertyName_Cursor = "Cursor", PropertyName_AutoHide = "AutoHide", PropertyName_Enabled = "Enabled", PropertyName_Expanded = "Expanded", PropertyName_PlacementType = "PlacementType", PropertyName_PlacementTarget = "PlacementTarget", PropertyName_CenterOnScreen = "CenterOnScreen", PropertyName_Style = "Style", PropertyName_ShowToolTips = "ShowToolTips", PropertyName_SuperTooltip = "SuperTooltip", PropertyName_TooltipPlacement = "TooltipPlacement", PropertyName_TooltipPlacementTarget = "TooltipPlacementTarget", PropertyName_HorizontalOffset = "HorizontalOffset", PropertyName_VerticalOffset = "VerticalOffset";
            #endregion

        /// <summary>
        /// Specifies the menu radius in the expanded state. 
        /// </summary>
        [DefaultValue(defaultRadius)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.Radius", "Specifies the menu radius in the expanded state.")]
        public int Radius
        {
            get { return _radius; }
            set
            {
                if (value != _radius)
                {
                    // Checked only at design time, where Radius must be positive and larger than
                    // ButtonRadius. At run time any value is accepted. The defaults of 160 and 28
                    // satisfy the rule.
                    if (DesignMode && (value <= 0 || value <= ButtonRadius))
                    {
                        throw new System.ArgumentOutOfRangeException("Radius", "C1RadialMenu: Radius must be greater than ButtonRadius.");
                    }

                    if (_form != null)
                    {
                        _form.Radius = value;
                        _form.Redraw(null);
                    }

                    _radius = value;
                    OnPropertyChanged(PropertyName_Radius);
                }
            }
        }

        /// <summary>
        /// Specifies the radius of the central button.
        /// </summary>
        [DefaultValue(defaultButtonRadius)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.ButtonRadius", "Specifies the radius of the central button.")]
        public int ButtonRadius
        {
            get { return _buttonRadius; }
            set
            {
                if (value != _buttonRadius)
                {
                    // The design-time rule mirrors Radius: ButtonRadius must be at least 1 and
                    // below Radius. With the default Radius of 160, the range is 1 to 159.
                    if (DesignMode && (value <= 0 || value >= Radius))
                    {
                        throw new System.ArgumentOutOfRangeException("ButtonRadius", "C1RadialMenu: ButtonRadius must be greater than 0 and less than Radius.");
                    }

                    if (_form != null)
                    {
                        _form.ButtonRadius = value;
                        _form.Redraw(null);
                    }

                    _buttonRadius = value;
                    OnPropertyChanged(PropertyName_ButtonRadius);
                }
            }
        }

        /// <summary>
        /// Specifies the radius separating the area filled with items' background color on the outside from the inner area filled with radial menu's own background.
        /// </summary>
        [System.ComponentModel.DefaultValue(70)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.InnerRadius", "Specifies the radius separating the area filled with items' background color on the outside from the inner area filled with radial menu's own background.")]
        public int InnerRadius
        {
            get { return _innerRadius; }
            set
            {
                if (value != _innerRadius)
                {
                    if (_form != null)
                    {
                        _form.InnerRadius = value;
                        _form.Redraw(null);
                    }

                    _innerRadius = value;
                    OnPropertyChanged(PropertyName_InnerRadius);
                }
            }
        }

        /// <summary>
        /// Specifies the width of the radial menu's outer border.
        /// </summary>
        [System.ComponentModel.DefaultValue(defaultBorderWidth)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.BorderWidth", "Specifies the width of the radial menu's outer border.")]
        public int BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                // Negative widths are clamped to 0. For example, -5 is stored as 0, and if the
                // width is already 0 the setter raises no notification. The presenter gets the
                // width as ItemWidth.
                int bw = (value < 0) ? 0 : value;
                if (bw != _borderWidth)
                {
                    if (_form != null)
                    {
                        _form.ItemWidth = bw;
                        _form.Redraw(null);
                    }

                    _borderWidth = bw;
                    OnPropertyChanged(PropertyName_BorderWidth);
                }
            }
        }

        /// <summary>
        /// Specifies the position of the tooltip relative to the radial menu.
        /// </summary>
        [DefaultValue(DefaultTooltipPosition)]
        [C1Category("Appearance")]
        [Obsolete("This property is obsolete, please use TooltipPlacement instead")]
        [C1Description("C1RadialMenu.TooltipPosition", "Specifies the position of the tooltip relative to the radial menu.")]
        public TooltipPosition TooltipPosition
        {
            get
            {
                return _tooltipPos;
            }
            set
            {
                if (value != _tooltipPos)
                {
                    if (_form != null)
                    {
                        _form.TooltipLocation = value;
                        _form.Redraw(null);
                    }

                    _tooltipPos = value;
                    OnPropertyChanged(PropertyName_TooltipPosition);
                }
            }
        }

        /// <summary>
        /// Specifies whether the menu should use animation effects.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.UseAnimation", "Specifies whether the menu should use animation effects.")]
        public bool UseAnimation
        {
            get
            {
                return _useAnimation;
            }
            set
            {
                if (value != _useAnimation)
                {
                    // No redraw is requested, so only transitions that start after this change are
                    // affected.
                    if (_form != null)
                        _form.AnimateTransitions = value;
                    _useAnimation = value;
                    OnPropertyChanged(PropertyName_UseAnimation);
                }
            }
        }

        /// <summary>
        /// Specifies a value indicating the number of sectors in the control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.SectorCount", "Specifies a value indicating the number of sectors in the control.")]
        [DefaultValue(-1)]
        public int SectorCount
        {
            get
            {
                return _sectorCount;
            }
            set
            {
                // Validation runs before the equality check. Any value below 1 other than -1
                // throws, even if it equals the current value. -1 is the default and the only
                // value below 1 that is accepted.
                if (value < 1 && value != -1)
                    throw new ArgumentOutOfRangeException(Strings.Errors.SectorCountIsOutOfRange);
                if (value != _sectorCount)
                {
                    // No sector count is passed to the presenter, so the field is stored before
                    // Redraw is requested.
                    _sectorCount = value;
                    if (_form != null)
                        _form.Redraw(null);
                    OnPropertyChanged(PropertyName_SectorCount);
                }
            }
        }

        /// <summary>
        /// The collection of items contained in this menu.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.Items", "The collection of items contained in this menu.")]
        public RadialMenuItemCollection Items
        {
            get
            {
                return _menuItems;
            }
            set
            {
                // A null collection is rejected, so Items is never null after construction.
                if (value == null)
                    throw new ArgumentNullException("RadialMenuItems cannot be null.");
                _menuItems = value;
                OnPropertyChanged(PropertyName_Items);
            }
        }

        /// <summary>
        /// The image shown in the radial menu's center button.
        /// </summary>
        [DefaultValue(null)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.Image", "The image shown in the radial menu's center button.")]
        public System.Drawing.Image Image
        {
            get { return _image; }
            set
            {
                // There is no equality check here, so assigning the same image still raises
                // PropertyChanged.
                _image = value;
                OnPropertyChanged(PropertyName_Image);
            }
        }

        /// <summary>
        /// The cursor used by the radial menu.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.Cursor", "The cursor used by the radial menu.")]
        public Cursor Cursor
        {
            get { return _cursor; }
            set
            {
                if (value != _cursor)
                {
                    _cursor = value;
                    OnPropertyChanged(PropertyName_Cursor);
                }
            }
        }

        /// <summary>
        /// Indicates whether the Cursor property should be serialized.
        /// </summary>
        protected bool ShouldSerializeCursor()
        {
            // Cursor has no DefaultValue attribute because a Cursors member is not a constant
            // expression. The designer uses this method and ResetCursor instead, with Hand as the
            // default.
            return Cursor != Cursors.Hand;
        }

        /// <summary>
        /// Resets the Cursor property to its default value.
        /// </summary>
        protected void ResetCursor()
        {
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Indicates whether the radial menu should automatically hide on certain events. 
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.AutoHide", "Indicates whether the radial menu should automatically hide on certain events.")]
        public bool AutoHide
        {
            get { return _autoHide; }
            set
            {
                if (value != _autoHide)
                {
                    if (_form != null)
                    {
                        // AutoHide is passed to the presenter as CloseOnOutsideClick. ShowMenu
                        // also passes it to the presenter's constructor.
                        _form.CloseOnOutsideClick = value;
                        _form.Redraw(null);
                    }
                    _autoHide = value;
                    OnPropertyChanged(PropertyName_AutoHide);
                }
            }
        }

        /// <summary>
        /// Indicates whether the radial menu is enabled.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.Enabled", "Indicates whether the radial menu is enabled.")]
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (value != _enabled)
                {
                    _enabled = value;
                    if (_form != null)
                        _form.Redraw(null);
                    OnPropertyChanged(PropertyName_Enabled);
                }
            }
        }

        /// <summary>
        /// Indicates whether the radial menu is currently visible.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.Visible", "Indicates whether the radial menu is currently visible.")]
        public bool Visible
        {
            // Reports whether a presenter instance is currently held. It is not a check of
            // on-screen visibility.
            get { return _form != null;  }
        }

        /// <summary>
        /// Indicates whether the radial menu is currently expanded.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.Expanded", "Indicates whether the radial menu is currently expanded.")]
        public bool Expanded
        {
            get { return _form != null && _form.IsOpen; }
            set
            {
                // Expanding or collapsing needs a shown menu, so the setter throws instead of
                // storing the value for later. The getter simply reports false in that case.
                if (_form == null)
                    throw new ArgumentNullException(Strings.Errors.CannotSetExpandedWhenMenuNotShown);
                // Nothing happens, and no PropertyChanged is raised, when the menu is already in
                // the requested state.
                if (value != _form.IsOpen)
                {
                    _form.IsOpen = value;
                    // Expanded is read again after IsOpen is assigned, so the reshow is skipped
                    // when the menu did not end up expanded. The reshow goes through ShowMenu and
                    // rebuilds the presenter. Expanding through this property therefore raises
                    // MenuOpening and MenuOpened again, and a cancel in MenuOpening keeps the
                    // current presenter.
                    if (Expanded)
                    {
                        System.Drawing.Point pt = _form.Center;
                        // With an anchor control, the screen center is converted to that control's
                        // client coordinates before it is passed back to ShowMenu.
                        if (_form.AnchorControl != null)
                            pt = _form.AnchorControl.PointToClient(_form.Center);
                        // keep CenterOnScreen:
                        ShowMenu(_form.Owner, pt, true);
                    }
                    OnPropertyChanged(PropertyName_Expanded);
                }
            }
        }

        /// <summary>
        /// Indicates the method for displaying the radial menu.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(PlacementType.UsePlacementPoint)]
        [C1Description("C1RadialMenu.PlacementType", "Indicates the method for displaying the radial menu.")]
        public PlacementType PlacementType
        {
            get { return _placementType; }
            set
            {
                if (_placementType != value)
                {
                    _placementType = value;
                    OnPropertyChanged(PropertyName_PlacementType);
                }
            }
        }

        /// <summary>
        /// Specifies the target element relative to which the radial menu is positioned when it opens.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(null)]
        [C1Description("C1RadialMenu.PlacementTarget", "Specifies the target element relative to which the radial menu is positioned when it opens.")]
        public Control PlacementTarget
        {
            get { return _placementTarget; }
            set
            {
                if ((_placementTarget != value))
                {
                    _placementTarget = value;
                    OnPropertyChanged(PropertyName_PlacementTarget);
                }
            }
        }

        /// <summary>
        /// Specifies the screen coordinates of the menu's center.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.CenterOnScreen", "Specifies the screen coordinates of the menu's center.")]
        public System.Drawing.Point CenterOnScreen
        {
            get
            {
                // Point.Empty is returned while no menu is shown. The setter throws in that case
                // instead.
                if (_form == null) return System.Drawing.Point.Empty;
                return _form.Center;
            }
            set
            {
                if (_form == null)
                    throw new ArgumentNullException(Strings.Errors.CannotSetPosWhenMenuNotShown);

                if (value != _form.Center)
                {
                    _form.Center = value;
                    OnPropertyChanged(PropertyName_CenterOnScreen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the styles of the radial menu.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.Style", "Gets or sets the styles of the radial menu.")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RadialMenuStyle Style
        {
            get { return this._style; }
            set
            {
                this._style = value;
                // The style is applied at once only while a menu is shown.
                _form?.ApplyStyle(this._style);
                OnPropertyChanged(PropertyName_Style);
            }
        }

        /// <summary>
        /// Specifies whether the control should display tooltips. 
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.ShowToolTips", "Specifies whether the control should display tooltips.")]
        [DefaultValue(true)]
        public bool ShowToolTips
        {
            get
            {
                return this._showToolTips;
            }

            set
            {
                if (value != this._showToolTips)
                {
                    this._showToolTips = value;
                    if (_form != null)
                    {
                        _form.ShowToolTips = this._showToolTips;
                        _form.Redraw(null);
                    }
                    OnPropertyChanged(PropertyName_ShowToolTips);
                }
            }
        }

        /// <summary>
        /// Specifies the external instance of C1SuperTooltip class used to display tooltips.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.SuperTooltip", "Specifies the external instance of C1SuperTooltip class used to display tooltips.")]
        [DefaultValue(null)]
        public C1SuperTooltipBase SuperTooltip
        {
            get { return this._superTooltip; }
            set
            {
                if (value != this._superTooltip)
                {
                    this._superTooltip = value;
                    if (_form != null)
                    {
                        _form.SuperTooltip = this._superTooltip;
                        _form.Redraw(null);
                    }
                    OnPropertyChanged(PropertyName_SuperTooltip);
                }
            }
        }
        /// <summary>
        /// Specifies the placement of where a tooltip appears on the screen.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.TooltipPlacementMode", "Specifies the placement of where a tooltip appears on the screen.")]
        [DefaultValue(RadialMenu.TooltipPlacementMode.Default)]
        public RadialMenu.TooltipPlacementMode TooltipPlacement
        {
            get { return this._tooltipPlacement; }
            set
            {
                if (value != this._tooltipPlacement)
                {
                    this._tooltipPlacement = value;
                    if (_form != null)
                    {
                        _form.TooltipPlacement = this._tooltipPlacement;
                        _form.Redraw(null);
                    }
                    OnPropertyChanged(PropertyName_TooltipPlacement);
                }
            }
        }
        /// <summary>
        /// Specifies the element relative to which the tooltip is positioned when it opens.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.TooltipPlacementTarget", "Specifies the element relative to which the tooltip is positioned when it opens.")]
        [DefaultValue(null)]

        public Framework.Element TooltipPlacementTarget
        {
            get { return this._tooltipPlacementTarget; }
            set
            {
                if (value != this._tooltipPlacementTarget)
                {
                    this._tooltipPlacementTarget = value;
                    if (_form != null)
                    {
                        _form.TooltipElement = this._tooltipPlacementTarget;
                        _form.Redraw(null);
                    }
                    OnPropertyChanged(PropertyName_TooltipPlacementTarget);
                }
            }
        }
        /// <summary>
        /// Specifies the horizontal offset which is used for the tooltip displaying.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.HorizontalOffset", "Specifies the horizontal offset which is used for the tooltip displaying.")]
        [DefaultValue(0)]
        public int HorizontalOffset
        {
            get { return this._horizontalOffset; }
            set
            {
                if (value != this._horizontalOffset)
                {
                    this._horizontalOffset = value;
                    if (_form != null)
                    {
                        _form.TooltipOffsetX = this._horizontalOffset;
                        _form.Redraw(null);
                    }
                    OnPropertyChanged(PropertyName_HorizontalOffset);
                }
            }
        }
        /// <summary>
        /// Specifies the vertical offset which is used for the tooltip displaying.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.VerticalOffset", "Specifies the vertical offset which is used for the tooltip displaying.")]
        [DefaultValue(0)]
        public int VerticalOffset
        {
            get { return this._verticalOffset; }
            set
            {
                if (value != this._verticalOffset)
                {
                    this._verticalOffset = value;
                    if (_form != null)
                    {
                        _form.TooltipOffsetY = this._verticalOffset;
                        _form.Redraw(null);
                    }
                    OnPropertyChanged(PropertyName_VerticalOffset);
                }
            }
        }
        #endregion properties

        #region methods

        /// <summary>
        /// Opens the radial menu.
        /// </summary>
        /// <param name="form">The form to contain the radial menu.</param>
        /// <param name="pt">Specifies the point of the menu's center on the screen.</param>
        /// <param name="expand">Specifies whether the menu should be in an expanded state.</param>
        public void ShowMenu(System.Windows.Forms.Form form, System.Drawing.Point pt, bool expand = false)
        {
            // MenuOpening is raised before the current presenter is touched. If a handler cancels,
            // an already shown menu stays exactly as it was.
            CancelEventArgs e = new CancelEventArgs(false);
            OnCancel_ShowingMenu(this, e);
            if (e.Cancel == true)
                return;

            // Handlers are detached before the previous presenter is closed, so replacing a menu
            // that is already shown raises no MenuClosing or MenuClosed for the menu being
            // replaced.
            if (_form != null)
            {
                _form.ExpandedStateChanging -= OnCancel_ExpandedStateChanging;
                _form.Closing -= OnCancel_CloseMenu;
                _form.ExpandedStateChanged -= OnComplete_OnExpandedStateChanged;
                _form.Closed -= OnComplete_RadialMenu_Closing;
                _form.Close();
                _form = null;
            }

            RadialMenuRootItem rootItem = new RadialMenuRootItem(this);
            // A new presenter is built on every show from the values stored on this component. A
            // property set while no menu is shown therefore takes effect at the next ShowMenu.
            _form = new RadialMenuControl(this, rootItem, this._themeImage, form, AutoHide, pt, Radius);
            _form.ButtonRadius = ButtonRadius;
            _form.ItemWidth = BorderWidth;
            _form.InnerRadius = InnerRadius;
            // These handlers must be attached before IsOpen is set below. Otherwise MenuExpanding
            // and MenuExpanded would not be raised for a menu shown already expanded.
            _form.ExpandedStateChanging += OnCancel_ExpandedStateChanging;
            _form.Closing += OnCancel_CloseMenu;
            _form.ExpandedStateChanged += OnComplete_OnExpandedStateChanged;
            _form.Closed += OnComplete_RadialMenu_Closing;
            _form.AnimateTransitions = UseAnimation;
            _form.HoverCursor = Cursor;
            _form.Placement = this.PlacementType;
            _form.AnchorControl = PlacementTarget;
            _form.SuperTooltip = SuperTooltip;
            _form.ShowToolTips = ShowToolTips;
            _form.TooltipPlacement = TooltipPlacement;
            _form.TooltipElement = TooltipPlacementTarget;
            _form.TooltipOffsetX = HorizontalOffset;
            _form.TooltipOffsetY = VerticalOffset;

            if (expand)
                _form.IsOpen = true;
            else
                _form.Redraw(null);

            // MenuOpened is raised after the presenter is built, whether it was shown collapsed or
            // expanded.
            OnComplete_ShowingMenuCollapsed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Closes the radial menu.
        /// </summary>
        public void HideMenu()
        {
            if (_form != null)
            {
                // HideMenu closes before detaching, the reverse of the order in ShowMenu. That way
                // MenuClosing and MenuClosed are still raised for an explicit hide. The presenter
                // reference is cleared afterwards in every case.
                _form.Close();
                _form.ExpandedStateChanging -= OnCancel_ExpandedStateChanging;
                _form.Closing -= OnCancel_CloseMenu;
                _form.ExpandedStateChanged -= OnComplete_OnExpandedStateChanged;
                _form.Closed -= OnComplete_RadialMenu_Closing;
                _form = null;
            }
        }

        /// <summary>
        /// Moves the opened radial menu by the specified offsets.
        /// </summary>
        /// <param name="dx">The horizontal offset.</param>
        /// <param name="dy">The vertical offset.</param>
        public void Move(int dx, int dy)
        {
            // Does nothing when no menu is shown.
            this._form?.MoveBy(dx, dy);
        }

        #region ITooltipHandler

        void ITooltipHandler.OnItemClick(IRadialMenuItem item)
        {
            // Handlers receive the item's Tag rather than the presenter item.
            // RadialMenuItemClickEventArgs exposes the Tag as a RadialMenuItem or a CalviNixLink.
            this.OnItemClick(item.Tag);
        }

        void ITooltipHandler.OnCustomTooltipDisplaying(CustomTooltipDisplayingEventArgs e)
        {
            this.OnCustomTooltipDisplaying(e);
        }

        #endregion
        /// <summary>
        /// This handler is attached to the presenter's Closed event, not to Closing. It ignores the
        /// incoming arguments and raises MenuClosed with EventArgs.Empty.
        /// </summary>
        void OnComplete_RadialMenu_Closing(object sender, EventArgs e)
        {
            OnMenuClosed(EventArgs.Empty);
        }

        /// <summary>
        /// Releases the resources used by the component.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_menuItems != null)
                {
                    // The component detaches from the item collection because Items accepts an
                    // external collection that can outlive this component.
                    _menuItems.CollectionChanged -= new NotifyCollectionChangedEventHandler(_menuItems_CollectionChanged);
                }
                _themeImage?.Dispose();
            }
            base.Dispose (disposing);
        }
        #endregion

        #region Theming

        #region Design

        /// <summary>   
        /// This method is called when the theme changes during the design-time.   
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // The theme goes to the provider. Style follows only through the provider's
            // PropertyChanged notification, which is handled by hookupThemes.
            this._themeImage.ApplyTheme(newTheme);
        }
        #endregion

        #endregion theming
    }

    /// <summary></summary>
    public class CustomTooltipDisplayingEventArgs : EventArgs
    {
        /// <summary>
        /// Specifies the screen coordinates of the tooltip's center.
        /// </summary>
        public Point ScreenPoint { get; set; }
    }
    /// <summary>
    /// Holds information about the radial menu item being clicked.
    /// </summary>
    public class RadialMenuItemClickEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the clicked item.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets the clicked item as a RadialMenuItem object (may return null).
        /// </summary>
        public RadialMenuItem RadialMenuItem { get { return Item as RadialMenuItem; } }

        /// <summary>
        /// Gets the clicked item as a CalviNixLink object (may return null).
        /// </summary>
        public CalviNixLink CommandLink { get { return Item as CalviNixLink; } }

        /// <summary>
        /// Creates a new instance of a C1.Win.CalviNix.RadialMenuItemClickEventArgs class.
        /// </summary>
        /// <param name="item"></param>
        public RadialMenuItemClickEventArgs(object item)
        {
            // Item can be any object. The typed accessors return null when Item is not of that
            // type.
            Item = item;
        }
    }

    /// <summary>
    /// Holds information about the radial menu item being checked.
    /// </summary>
    public class RadialMenuItemCheckEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the item being checked.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets the item being checked as a RadialMenuItemBase object (may return null).
        /// </summary>
        public RadialMenuItemBase BaseItem { get { return Item as RadialMenuItemBase; } }

        /// <summary>
        /// Gets the item being checked as a RadialMenuItem object (may return null).
        /// </summary>
        public RadialMenuItem RadialMenuItem { get { return Item as RadialMenuItem; } }

        /// <summary>
        /// Gets the item being checked as a CalviNixLink object (may return null).
        /// </summary>
        public CalviNixLink CommandLink { get { return Item as CalviNixLink; } }

        /// <summary>
        /// Creates a new instance of a C1.Win.CalviNix.RadialMenuItemCheckEventArgs class.
        /// </summary>
        /// <param name="item"></param>
        public RadialMenuItemCheckEventArgs(object item)
        {
            Item = item;
        }
    }

    /// <summary>
    /// Holds information about the radial menu item being unchecked.
    /// </summary>
    public class RadialMenuItemUncheckEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the item being unchecked.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets the item being unchecked as a RadialMenuItem object (may return null).
        /// </summary>
        public RadialMenuItem RadialMenuItem { get { return Item as RadialMenuItem; } }

        /// <summary>
        /// Gets the item being unchecked as a CalviNixLink object (may return null).
        /// </summary>
        public CalviNixLink CommandLink { get { return Item as CalviNixLink; } }

        /// <summary>
        /// Creates a new instance of a C1.Win.CalviNix.RadialMenuItemUncheckEventArgs class.
        /// </summary>
        /// <param name="item"></param>
        public RadialMenuItemUncheckEventArgs(object item)
        {
            Item = item;
        }
    }
}
