using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.Command.Localization;
using C1.Win.Command.Docking;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Themes;
using C1.Win.Themes.Shared;


namespace C1.Win.Command
{
    /// <summary>
    /// Represents a tab control that provides overlaying pages accessible via tabs.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1DockingTab), "C1DockingTab.png")]
    [C1Description("C1DockingTab")]
    [DesignerCategory("Form")]
    public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, IDockingTab, ITabScrollButtons, IFontOwner, IC1ThemeControl, IC1ThemeControlEx
    {
        /// <summary>
        /// Gets or sets the image list used to provide images to show on the control`s tabs.
        /// </summary>
        [DefaultValue(null)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.ImageList")]
        public ImageList ImageList
        {
            get { return _imageList; }
            set
            {
                if (_imageList == value)
                    return;

                // A fresh delegate still unsubscribes the one added earlier, because delegates
                // compare equal by target and method.
                EventHandler h = new EventHandler(DetachImageList);
                // The old list is unhooked before the field changes, so its later disposal no
                // longer calls back into this control.
                if (_imageList != null)
                    _imageList.Disposed -= h;
                _imageList = value;
                if (_imageList != null)
                    _imageList.Disposed += h;
                Refresh(false, false);
            }
        }

        /// <summary>
        /// Gets or sets the look of the tabs (whether to show text, image or both).
        /// </summary>
        [DefaultValue(ButtonLookFlags.Default)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.TabLook")]
        public ButtonLookFlags TabLook
        {
            get { return _tabLook; }
            set
            {
                if (_tabLook != value)
                {
                    _tabLook = value;
                    OnTabLookChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the layout of text and images on the tabs.
        /// </summary>
        [DefaultValue(ButtonLayoutEnum.TextOnRight)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.TabLayout")]
        public ButtonLayoutEnum TabLayout
        {
            get { return _tabLayout; }
            set
            {
                if (_tabLayout != value)
                {
                    _tabLayout = value;
                    OnTabLayoutChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the amount of space around images and text shown on the tabs.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.Padding")]
        public Point Padding
        {
            get { return _padding; }
            set
            {
                if (_padding != value)
                {
                    _padding = value;
                    OnPaddingChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Determines whether to persist <see cref="Padding"/> property.
        /// </summary>
        /// <returns>Value indicating whether to persist <see cref="Padding"/> property.</returns>
        protected bool ShouldSerializePadding()
        {
            // The values 6 and 3 must match ResetPadding, or a reset value would still be
            // serialized.
            return _padding.X != 6 || _padding.Y != 3;
        }

        /// <summary>
        /// Resets <see cref="Padding"/> property to its default value.
        /// </summary>
        protected void ResetPadding()
        {
            _padding = new Point(6, 3);
            OnPaddingChanged(EventArgs.Empty);
            Refresh(false, false);
        }

        /// <summary>
        /// Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.
        /// </summary>
        [DefaultValue(TabAlignment.Top)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.Alignment")]
        public TabAlignment Alignment
        {
            get { return _alignment; }
            set
            {
                if (_alignment != value)
                {
                    _alignment = value;
                    // _vert caches whether tabs run vertically, which is true only for Left and
                    // Right.
                    _vert = (_alignment == TabAlignment.Left || _alignment == TabAlignment.Right);
                    OnAlignmentChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the way in which the tabs are sized.
        /// </summary>
        [DefaultValue(TabSizeModeEnum.Default)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.TabSizeMode")]
        public TabSizeModeEnum TabSizeMode
        {
            get { return _sizeMode; }
            set
            {
                if (_sizeMode != value)
                {
                    _sizeMode = value;
                    // A new size mode changes tab widths, so scrolling restarts from the first
                    // tab.
                    _firstVisible = 0;
                    OnTabSizeModeChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at runtime.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.CanMoveTabs")]
        public bool CanMoveTabs
        {
            get { return _canMoveTabs; }
            set
            {
                if (_canMoveTabs != value)
                {
                    _canMoveTabs = value;
                    OnCanMoveTabsChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the end user can rename tabs by double clicking on the tab's text.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.CanRenameTabs")]
        public bool CanRenameTabs { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control's tabs change in appearance when the mouse passes over them.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.HotTrack")]
        public bool HotTrack
        {
            get { return _hotTrack; }
            set
            {
                if (_hotTrack != value)
                {
                    _hotTrack = value;
                    OnHotTrackChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating how tabs are aligned along the side of the page content area.
        /// </summary>
        [DefaultValue(StringAlignment.Near)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.AlignTabs")]
        public StringAlignment AlignTabs
        {
            get { return _alignTabs; }
            set
            {
                if (_alignTabs != value)
                {
                    _alignTabs = value;
                    OnAlignTabsChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use animation when showing or hiding the control.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.Animate")]
        public bool Animate { get; set; }

        private bool IsAnimate
        {
            get
            {
                Form f = FindForm();
                // A partly transparent form (Opacity below 1) disables animation regardless of the
                // Animate setting.
                if (f != null && f.Opacity < 1)
                    return false;
                return Animate;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether more than one row of tabs can be displayed.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.MultiLine")]
        public bool MultiLine
        {
            get { return _multiline; }
            set
            {
                if (_multiline != value)
                {
                    _multiline = value;
                    OnMultiLineChanged(EventArgs.Empty);
                    // Switching between single and multiple rows invalidates the scroll position,
                    // so it restarts at the first tab.
                    _firstVisible = 0;
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets the text of the currently selected tab (runtime-only).
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.Text")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            // Assignments are ignored, so Text always reports base.Text.
            set {/*intentionally left empty*/}
        }

        /// <summary>
        /// Gets the number of pages in the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1DockingTab.TabCount")]
        [Browsable(false)]
        public int TabCount
        {
            get { return _pages.Count; }
        }


        /// <summary>
        /// Gets the number of tab rows (runtime-only).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1DockingTab.RowCount")]
        [Browsable(false)]
        public int RowCount
        {
            get { return _rowCount; }
        }


        /// <summary>
        /// Gets or sets the indentation of the first tab from the side of the control.
        /// </summary>
        [DefaultValue(5)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.Indent")]
        public int Indent
        {
            get { return _indent; }
            set
            {
                if (_indent != value)
                {
                    // The allowed range depends on the current width, from 0 to Width / 4. For
                    // example, a width of 100 allows 0 to 25. The range is checked only when the
                    // value actually changes.
                    if (value < 0 || value > Width / 4)
                        throw new ArgumentOutOfRangeException(nameof(value));
                    _indent = value;
                    OnIndentChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the tabs (if empty, the size is calculated automatically based on content).
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.ItemSize")]
        public Size ItemSize
        {
            get { return _itemSize; }
            set
            {
                // During initialization the control's own size may not be applied yet, so the
                // range check against Height and Width is skipped there.
                if (!Initializing)
                {
                    // Outside initialization each dimension must lie between 0 and the control's
                    // current size. For example, with a height of 200, an item height of 250
                    // throws.
                    if (value.Height < 0 || value.Width < 0 || value.Height > Height || value.Width > Width)
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
                if (_itemSize.Height != value.Height || _itemSize.Width != value.Width)
                {
                    _itemSize = value;
                    OnItemSizeChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Determines whether to persist <see cref="ItemSize"/> property.
        /// </summary>
        /// <returns>Value indicating whether to persist <see cref="ItemSize"/> property.</returns>
        protected bool ShouldSerializeItemSize()
        {
            // An empty size means tabs are sized from their content, so only a non-empty size is
            // persisted.
            return !_itemSize.IsEmpty;
        }

        /// <summary>
        /// Resets <see cref="ItemSize"/> property to its default value.
        /// </summary>
        protected void ResetItemSize()
        {
            _itemSize = Size.Empty;
            OnItemSizeChanged(EventArgs.Empty);
            Refresh(false, false);
        }

        /// <summary>
        /// Gets the value indicating whether tabs scrolling arrows are currently shown (runtime-only).
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1DockingTab.ScrollActive")]
        public bool ScrollActive
        {
            get { return _scrollActive; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the pages of the tab control are in auto-hiding mode.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.AutoHiding")]
        public bool AutoHiding
        {
            // AutoHiding is the inverse of _locked: locked pages are not auto-hiding.
            get { return !_locked; }
            set
            {
                // While initializing, the requested value is only remembered in _initAutoHiding.
                // No page state is touched until initialization ends.
                if (_initializing)
                {
                    _initAutoHiding = value;
                    return;
                }

                // Because AutoHiding equals !_locked, value == _locked means the requested mode
                // differs from the current one. The mode is toggled through the pin button logic
                // only when docking, with at least one page, and with CanAutoHide on. Otherwise
                // the assignment has no effect.
                if (value == _locked && _docking && TabCount > 0 && _canAutoHide)
                    PinButtonClick();
            }
        }

        internal bool AllowFloat
        {
            // Floating is possible only inside a CalviNixDock that itself allows floating.
            get { return Parent != null && (Parent is CalviNixDock) && ((CalviNixDock)Parent).AllowFloat; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tool tip is shown when the mouse passes over the tab.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.ShowToolTips")]
        public bool ShowToolTips
        {
            get { return _showToolTips; }
            set
            {
                if (value != _showToolTips)
                {
                    _showToolTips = value;
                    OnShowToolTipsChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a tab will be shown when there is only one page in the control.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.ShowSingleTab")]
        public bool ShowSingleTab
        {
            get { return _showSingleTab; }
            set
            {
                if (_showSingleTab != value)
                {
                    _showSingleTab = value;
                    this.Refresh();
                    OnShowSingleTabChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether individual tab pages can be closed by the end user. If CanCloseTabs is true, a close icon appears either in the caption area (if ShowCaption is true), or in the tabs area otherwise.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.CanCloseTabs")]
        public bool CanCloseTabs
        {
            get { return _canCloseTabs; }
            set
            {
                if (_canCloseTabs != value)
                {
                    _canCloseTabs = value;
                    // Close buttons appear only when CanCloseTabs is on and either CloseBox is
                    // InfoBoxEnum.Never or the pages are locked.
                    _pages.CloseButton(_canCloseTabs && (CloseBox == InfoBoxEnum.Never || !_locked));
                    Refresh(false, false);
                    OnCanCloseTabsChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a tab page closed by the end user should be kept in an internal array (used when a previously saved tabs layout is restored). The default is true.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.KeepClosedPages")]
        public bool KeepClosedPages { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether caption is shown on the pages.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.ShowCaption")]
        public bool ShowCaption
        {
            get { return _showCaption; }
            set
            {
                if (_showCaption != value)
                {
                    _showCaption = value;
                    _pages.CaptionVisible(_showCaption);
                    Refresh(false, false);
                    OnShowCaptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the pages can auto-hide (if both CanAutoHide and ShowCaption are true, a pin icon appears in the caption area).
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.CanAutoHide")]
        public bool CanAutoHide
        {
            get { return _canAutoHide; }
            set
            {
                if (_canAutoHide != value)
                {
                    // Turning CanAutoHide off while pages are auto-hidden first hides any visible
                    // slide, then locks the pages. This means the control never ends up
                    // auto-hidden with auto-hide disabled.
                    if (!_locked && !value)
                    {
                        if (_slide.IsVisible)
                            SlideHide(false, true);
                        Lock();
                    }

                    _canAutoHide = value;
                    // Pin icons are shown only when auto-hide is allowed and docking. The icon
                    // reflects the current locked state. In every other case the pin is hidden.
                    if (_canAutoHide && _docking)
                        _pages.Pin(_locked ? C1DockingTabPage.PinEnum.Pin : C1DockingTabPage.PinEnum.Unpin);
                    else
                        _pages.Pin(C1DockingTabPage.PinEnum.Hide);
                    Refresh(false, false);
                    OnCanAutoHideChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of automatic splitters drawn between pages of the control when page docking is enabled.
        /// </summary>
        [DefaultValue(3)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.SplitterWidth")]
        public int SplitterWidth
        {
            get { return _splitterWidth; }
            set
            {
                // Unlike Indent, an out-of-range splitter width is silently ignored. The value
                // must be greater than 0 and less than Width / 4, so a width of 100 accepts 1 to
                // 24.
                if (_splitterWidth != value && value > 0 && value < Width / 4)
                {
                    _splitterWidth = value;
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the direction of the text drawn on the tabs.
        /// </summary>
        [DefaultValue(TabTextDirectionEnum.Default)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.TextDirection")]
        public TabTextDirectionEnum TextDirection
        {
            get { return _textDirection; }
            set
            {
                if (_textDirection != value)
                {
                    _textDirection = value;
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the docking of the control in the parent container. Can be specified only for controls not parented in a <see cref="CalviNixDock">CalviNixDock</see>.
        /// </summary>
        [C1Description("C1DockingTab.Dock")]
        [DefaultValue(DockStyle.None)]
        public new DockStyle Dock
        {
            get { return base.Dock; }
            set
            {
                if (base.Dock != value)
                {
                    // While _docking is set, only DockStyle.None is accepted. Any other style
                    // throws.
                    if (_docking && value != DockStyle.None)
                        throw new ArgumentException(Strings.DockingTabDock);
                    base.Dock = value;
                }
            }
        }

        /// <summary>
        /// Indicates the border style for the <see cref="C1DockingTab"/>.
        /// </summary>
        [C1Description("C1DockingTab.BorderStyle")]
        [C1Category("Appearance")]
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Indicates the tab style for the <see cref="C1DockingTab"/>.
        /// </summary>
        [C1Description("C1DockingTab.TabStyle")]
        [C1Category("Appearance")]
        [DefaultValue(TabStyleEnum.Office2010)]
        [RefreshProperties(RefreshProperties.All)]
        public TabStyleEnum TabStyle
        {
            get { return _tabStyle; }
            set
            {
                if (_tabStyle != value)
                {
                    _tabStyle = value;
                    CheckCorrectVsd();
                    OnTabStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether tabs can receive focus on mouse click.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.TabsCanFocus")]
        public bool TabsCanFocus
        {
            get { return _tabsCanFocus; }
            set
            {
                if (_tabsCanFocus != value)
                {
                    _tabsCanFocus = value;
                    // When tabs lose the ability to hold focus while the control is focused, focus
                    // is passed on through _focusOnSelectedTab.
                    if (!_tabsCanFocus && Focused)
                        _focusOnSelectedTab(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control handles Ctrl-Tab and Ctrl-Shift-Tab keys.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.AcceptsCtrlTab")]
        public bool AcceptsCtrlTab
        {
            get { return _acceptsCtrlTab; }
            set { _acceptsCtrlTab = value; }
        }

        /// <summary>
        /// Gets the C1DockingTab which automatically created this instance in response to user actions.
        /// </summary>
        [C1Description("C1DockingTab.CreatorDockingTab")]
        [Browsable(false)]
        public C1DockingTab CreatorDockingTab
        {
            get { return _creator; }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        public new Color BackColor
        {
            // BackColor falls back in three steps: an explicit color first, then the style
            // descriptor's default, then SystemColors.Control.
            get { return _backColor.IsEmpty && _styleDescriptor != null ? _styleDescriptor.DefaultBackColor : (_backColor.IsEmpty ? SystemColors.Control : _backColor); }
            set
            {
                _backColor = value;
                // The base value is kept in step so that base painting and events see the same
                // color as the field.
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Resets <see cref="Control.BackColor">BackColor</see> property to its default value.
        /// </summary>
        public new void ResetBackColor()
        {
            _backColor = Color.Empty;
            // Clearing the field lets the getter fall back to the style descriptor or system color
            // again.
            base.ResetBackColor();
        }

        /// <summary>
        /// Determines whether to persist <see cref="Control.BackColor">BackColor</see>  property.
        /// </summary>
        /// <returns>Value indicating whether to persist <see cref="Control.BackColor">BackColor</see> property.</returns>
        protected bool ShouldSerializeBackColor()
        {
            // Only an explicitly assigned color is persisted. The fallback colors from the getter
            // are never written out.
            return !_backColor.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the background color for the tab area.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.TabAreaBackColor")]
        public Color TabAreaBackColor
        {
            // An unset tab area color follows BackColor.
            get { return (_tabAreaBackColor.IsEmpty ? BackColor : _tabAreaBackColor); }
            set
            {
                // The comparison uses the effective color. Assigning the color already shown, such
                // as BackColor while unset, changes nothing and keeps the area following
                // BackColor.
                if (value != TabAreaBackColor)
                {
                    _tabAreaBackColor = value;
                    // Tab area color changes are announced through the BackColorChanged
                    // notification.
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resets <see cref="TabAreaBackColor"/>  property to its default value.
        /// </summary>
        public void ResetTabAreaBackColor()
        {
            _tabAreaBackColor = Color.Empty;
            OnBackColorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Determines whether to persist <see cref="TabAreaBackColor"/>  property.
        /// </summary>
        /// <returns>Value indicating whether to persist <see cref="TabAreaBackColor"/> property.</returns>
        protected internal bool ShouldSerializeTabAreaBackColor()
        {
            return !_tabAreaBackColor.IsEmpty;
        }

        /// <summary>
        /// Gets the value indicating whether the C1DockingTab is currently floating (runtime-only).
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1DockingTab.Floating")]
        public bool Floating
        {
            get { return _floating; }
        }

        /// <summary>
        /// Gets the array of user interface strings.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1DockingTab.UIStrings")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Localizable(true)]
        public UIStrings UIStrings
        {
            get { return _uistrings; }
        }

        /// <summary>
        /// Determines whether to persist <see cref="UIStrings"/>  property.
        /// </summary>
        /// <returns>Value indicating whether to persist <see cref="UIStrings"/> property.</returns>
        protected bool ShouldSerializeUIStrings()
        {
            return _uistrings.ShouldSerialize();
        }

        /// <summary>
        /// Resets <see cref="UIStrings"/>  property to its default value.
        /// </summary>
        protected void ResetUIStrings()
        {
            _uistrings.Reset();
        }

        /// <summary>
        /// Gets or sets the value indicating whether to draw border around the tab area.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.TabAreaBorder")]
        public bool TabAreaBorder
        {
            get { return _tabAreaBorder; }
            set
            {
                if (_tabAreaBorder != value)
                {
                    _tabAreaBorder = value;
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the distance between tabs (may be negative to overlap tabs). 
        /// </summary>
        [C1Description("C1DockingTab.TabsSpacing")]
        [C1Category("Appearance")]
        public int TabsSpacing
        {
            // A stored value of 1000 is a marker meaning "use DefaultTabsSpacing", so an unset
            // spacing follows the renderer's default for the current tab height rather than a
            // fixed number.
            get { return _tabsSpacing == 1000 ? DefaultTabsSpacing : _tabsSpacing; }
            set
            {
                if (_tabsSpacing != value)
                {
                    // Setting the spacing equal to the current default stores the marker instead
                    // of the number. For example, if the default is 2 and 2 is assigned, 1000 is
                    // stored, and a later change in tab height that makes the default 4 is
                    // reflected here.
                    _tabsSpacing = (value == DefaultTabsSpacing ? 1000 : value);
                    Refresh(false, false);
                }
            }
        }

        private bool ShouldSerializeTabsSpacing()
        {
            // Only an explicit spacing is persisted. The marker value 1000 means the default is in
            // use.
            return _tabsSpacing != 1000;
        }

        private void ResetTabsSpacing()
        {
            // Restores the marker so the spacing follows DefaultTabsSpacing again.
            _tabsSpacing = 1000;
            Refresh(false, false);
        }

        /// <summary>
        /// Gets the default spacing between tabs for the current tab height.
        /// </summary>
        private int DefaultTabsSpacing
        {
            get
            {
                return Renderer.GetTabSpace(_tabHeight);
            }
        }

        private void SaveLastMousePosition(Point point)
        {
            _lastMousePosition = point;
        }

        internal bool CanRenameCurrentTab
        {
            // Renaming needs an enabled selected tab that shows text. Image-only tabs cannot be
            // renamed.
            get { return CanRenameTabs && SelectedTab != null && SelectedTab.Enabled && TabLook != ButtonLookFlags.Image; }
        }

        internal bool IsBand1
        {
            get { return MasterDock != null && ((ILayoutable)MasterDock).Band1Controls.Contains(this); }
            set
            {
                // Without a master dock there is no band list, so the assignment does nothing.
                if (MasterDock == null)
                    return;

                // The control is added or removed only when its membership actually changes, so
                // the list never holds it twice.
                bool isB1 = ((ILayoutable)MasterDock).Band1Controls.Contains(this);
                if (value && !isB1)
                    ((ILayoutable)MasterDock).Band1Controls.Add(this);
                else if (!value && isB1)
                    ((ILayoutable)MasterDock).Band1Controls.Remove(this);
            }
        }

        internal CalviNixDock DockToRestoreTo
        {
            get; set;
        }

        private bool CurrentTabContainsMouse
        {
            get
            {
                // SelectedTab must not be null when this is read. A tab with empty text has no
                // text rectangle worth testing, so its whole bounds are used instead.
                if (SelectedTab.TxtRect.Contains(_lastMousePosition))
                    return true;
                else if (string.IsNullOrEmpty(SelectedTab.Text))
                    return SelectedTab.TabBounds.Contains(_lastMousePosition);
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the spacing between the edge of the tab area and the tabs.
        /// </summary>
        [DefaultValue(2)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.TabAreaSpacing")]
        public int TabAreaSpacing
        {
            get { return _tabAreaSpacing; }
            set
            {
                if (_tabAreaSpacing != value)
                {
                    _tabAreaSpacing = value;
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to draw selected tab text with bold font.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Appearance")]
        [C1Description("C1DockingTab.SelectedTabBold")]
        public bool SelectedTabBold
        {
            get { return _selectedTabBold; }
            set
            {
                if (_selectedTabBold != value)
                {
                    _selectedTabBold = value;
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to show a button with dropdown list of all tabs (ignored in multiline mode).
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.ShowTabList")]
        public bool ShowTabList
        {
            get { return _showTabList; }
            set
            {
                if (_showTabList != value)
                {
                    _showTabList = value;
                    _pages.ListButton(_showTabList);
                    Refresh(false, false);
                    OnShowTabListChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether tabs area is displayed.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1DockingTab.ShowTabs")]
        [DefaultValue(true)]
        public bool ShowTabs
        {
            get
            {
                return _showTabs;
            }
            set
            {
                if (_showTabs != value)
                {
                    _showTabs = value;
                    Refresh(false, false);
                    OnShowTabsChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether right-to-left mirror placement is turned on.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("C1DockingTab.RightToLeftLayout")]
        public bool RightToLeftLayout
        {
            get { return _rightToLeftLayout; }
            set
            {
                if (_rightToLeftLayout != value)
                {
                    _rightToLeftLayout = value;
                    this.Refresh(false, true);
                    OnRightToLeftLayoutChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum size of <see cref="C1DockingTab"/> control.
        /// </summary>
        public override Size MinimumSize
        {
            // In auto-hide mode the default minimum size is returned, and the stored minimum is
            // ignored until the pages are locked again.
            get { return !_locked ? DefaultMinimumSize : base.MinimumSize; }
            set { base.MinimumSize = value; }
        }

        /// <summary>
        /// Gets or sets the maximum size of <see cref="C1DockingTab"/> control.
        /// </summary>
        public override Size MaximumSize
        {
            // In auto-hide mode the default maximum size is returned, and the stored maximum is
            // ignored until the pages are locked again.
            get { return !_locked ? DefaultMaximumSize : base.MaximumSize; }
            set { base.MaximumSize = value; }
        }

        internal bool SlideParenting
        {
            get { return _slideParenting; }
        }
        internal bool IsDesignMode
        {
            get { return DesignMode; }
        }
        internal bool Initializing
        {
            get { return _initializing; }
        }
        internal bool IsDisposing
        {
            get { return _disposing; }
        }

        internal TabSlide Slide
        {
            get { return _slide; }
        }
        internal Font BoldFont
        {
            get { return _boldfont; }
        }
        internal bool DragAll
        {
            get { return _dragAll; }
            set { _dragAll = value; }
        }
        internal Rectangle ActiveSlideButton
        {
            get { return _activeSlideButton; }
        }
        internal Rectangle TabsArea
        {
            get { return _tabsArea; }
        }
        internal bool Docking
        {
            get { return _docking; }
        }
        internal bool Horizontal
        {
            get { return !_vert; }
        }
        internal int SlideSize
        {
            get { return _slideSize; }
            set { _slideSize = value; }
        }
        internal IDockingTabRenderer Renderer
        {
            get
            {
                // With themes in use, the theme renderer is always returned and the cached
                // renderer is left untouched.
                if (UseThemes)
                    return _themeRenderer;

                // The cached renderer is rebuilt whenever the tab style or the visual style
                // differs from the one it was created for. The old renderer is disposed before it
                // is replaced.
                if (_renderer == null || _rendererTabStyle != _tabStyle || _rendereVisualStyle != _visualStyleBase)
                {
                    if (_renderer != null) _renderer.Dispose();
                    _renderer = VisualStyleRenderer.GetDockingTabRenderer(_visualStyleBase, _tabStyle);
                    _rendererTabStyle = _tabStyle;
                    _rendereVisualStyle = _visualStyleBase;   
                }
                return _renderer;
            }
        }
        internal bool Locked
        {
            get { return _locked; }
        }
        internal bool Dummy
        {
            get { return _dummy; }
            set { _dummy = value; }
        }

        internal CalviNixDock MasterDock
        {
            get { return _masterDock; }
            set { _masterDock = value; }
        }

        internal bool RestoredXml
        {
            get
            {
                return _restoredXml;
            }
            set
            {
                _restoredXml = value;
                // Clearing the flag also clears it on every page. Setting it to true leaves the
                // pages unchanged.
                if (value == false)
                {
                    ClearRestoredFlagInPages();
                }
            }
        }

        private void ClearRestoredFlagInPages()
        {
            foreach (C1DockingTabPage page in _pages)
            {
                page.RestoredXML = false;
            }

        }

        internal C1DockingTab RootCreator
        {
            get
            {
                C1DockingTab t = this;
                // Follows the creator chain up to the tab that has no creator. Returns this tab
                // when it was not created by another.
                while (t.CreatorDockingTab != null)
                    t = t.CreatorDockingTab;
                return t;
            }
        }

        internal TabPageList TabPageList
        {
            get
            {
                return _tabPageList;
            }
        }

        internal bool UseRightToLeft
        {
            // Mirroring requires both RightToLeft.Yes and RightToLeftLayout. Either one alone is
            // not enough.
            get { return (RightToLeft == RightToLeft.Yes) && RightToLeftLayout; }
        }

        internal ButtonLayoutEnum TabLayoutInternal
        {
            get
            {
                // With mirrored right-to-left layout, text-on-left and text-on-right swap so the
                // text keeps the same side relative to the reading direction. Other layouts pass
                // through unchanged.
                if (TabLayout == ButtonLayoutEnum.TextOnLeft && UseRightToLeft)
                    return ButtonLayoutEnum.TextOnRight;
                else if (TabLayout == ButtonLayoutEnum.TextOnRight && UseRightToLeft)
                    return ButtonLayoutEnum.TextOnLeft;
                else
                    return TabLayout;
            }
        }

        internal bool IsHotPage(C1DockingTabPage page)
        {
            // In locked mode the hot page comes from _hotPageIdx. In auto-hide mode it comes from
            // the active slide button instead. A negative index means no page is hot.
            return (_locked && _hotPageIdx >= 0 && page == TabPages[_hotPageIdx]) ||
                   (!_locked && _activeSlideButtonIdx >= 0 && TabPages[_activeSlideButtonIdx] == page);
        }

        internal bool IsPressedPage(C1DockingTabPage page)
        {
            return IsHotPage(page) && _elementPressed;
        }
    }
}
