using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Theming;
using C1.Win.Localization;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;



namespace C1.Win.CalviNix
{
    /// <summary>
    /// <para>The C1DockingTab is the container class for the <see cref="C1.Win.CalviNix.C1DockingTabPage"/> class. 
    /// Places tabs along its edge that allow the user to select
    /// a page from the C1DockingTab's <see cref="TabPages"/> collection.  
    /// An image can be set for each page by using the corresponding
    /// image in the C1DockingTab's <see cref="ImageList"/> property.</para>
    /// <para>The alignment of the tab can be set using the <see cref="Alignment"/>
    /// property.  The size of the tabs can be set individually,
    /// or the C1DockingTab can size them automatically.  The padding
    /// around the text and image in each tab can be adjusted by
    /// using the <see cref="TabsSpacing"/> and <see cref="TabAreaSpacing"/> properties.
    /// More than one line of tabs can be displayed by setting <see cref="MultiLine"/> 
    /// property. To disable drawing tabs, set <see cref="ShowTabs"/> to False.</para> 
    /// </summary>
    public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, IDockingTab, ITabScrollButtons, IFontOwner
        #if !(NETCOREAPP || NETSTANDARD || ASPNET)
        , IC1ThemeControl, IC1ThemeControlEx
        #endif
    {
        #region ** public properties

        /// <summary>
        /// Gets the collection of tab pages in this control.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets the collection of tab pages in this control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1DockingTabPages TabPages
        {
            get { return _pages; }
        }

        /// <summary>
        /// Gets or sets the currently selected page.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the currently selected page."),
        Browsable(false)]
        public C1DockingTabPage SelectedTab
        {
            get
            {
                if (_selectedIndex < 0 || _selectedIndex >= _pages.Count)
                {
                    return null;
                }
                else
                {
                    return _pages[_selectedIndex];
                }
            }
            set
            {
                this.SelectedIndex = _pages.IndexOf(value);
            }
        }

        /// <summary>
        /// Gets or sets the index of the currently selected page.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the index of the currently selected page.")]
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                if (_selectedIndex != value)
                {
                    _setSelectedIndex(value, false, true, true, false);
                }
            }
        }

        /// <summary>
        /// Sets the <see cref="SelectedIndex"/> property value to 0.
        /// </summary>
        protected void ResetSelectedIndex()
        {
            SelectedIndex = 0;
        }

        /// <summary>
        /// Returns value indicating whether the <see cref="SelectedIndex"/> property should be serialized at run time.
        /// </summary>
        protected bool ShouldSerializeSelectedIndex()
        {
            return SelectedIndex > 0;
        }

        /// <summary>
        /// Gets or sets the image list used to provide images to show on the control’s tabs.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the image list used to provide images to show on the control’s tabs."),
        DefaultValue(null)]
        public ImageList ImageList
        {
            get
            {
                return _imageList;
            }
            set
            {
                if (_imageList == value)
                {
                    return;
                }
                EventHandler detach = new EventHandler(DetachImageList);
                if (_imageList != null)
                {
                    _imageList.Disposed -= detach;
                }
                _imageList = value;
                if (_imageList != null)
                {
                    _imageList.Disposed += detach;
                }
                Refresh(false, false);
            }
        }

        /// <summary>
        /// Gets or sets the look of the tabs (whether to show text, image or both).
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(ButtonLookFlags.Default),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the look of the tabs (whether to show text, image or both).")]
        public ButtonLookFlags TabLook
        {
            get 
            {
                return _tabLook;
            }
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
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(ButtonLayoutEnum.TextOnRight),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the layout of text and images on the tabs.")]
        public ButtonLayoutEnum TabLayout
        {
            get 
            {
                return _tabLayout;
            }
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
        [C1Category(typeof(CommandStrings), "Appearance"),
		C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the amount of space around images and text shown on the tabs.")]
        public Point Padding
        {
            get 
            {
                return _padding;
            }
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
        /// Gets a value indicating whether the <see cref="Padding"/> property should be serialized at run time.
        /// </summary>
        protected bool ShouldSerializePadding()
        {
            return _padding.X != 6 || _padding.Y != 3;
        }
        /// <summary>
        /// Resets the Padding property to its Default value.
        /// </summary>
        protected void ResetPadding()
        {
            _padding = new Point(6, 3);
            OnPaddingChanged(EventArgs.Empty);
            this.Refresh(false, false);
        }

        /// <summary>
        /// Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(TabAlignment.Top),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.")]
        public TabAlignment Alignment
        {
            get 
            {
                return _alignment;
            }
            set 
            {
                if (_alignment != value) 
                {
                    _alignment = value;
                    _vert = _alignment == TabAlignment.Left || _alignment == TabAlignment.Right;
                    OnAlignmentChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the way in which the tabs are sized.
        /// By default, tabs are sized <see cref="TabSizeModeEnum.Default"/>.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(TabSizeModeEnum.Default),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", 
        "Gets or sets the way in which the tabs are sized.")]
        public TabSizeModeEnum TabSizeMode
        {
            get 
            {
                return _sizeMode;
            }
            set 
            {
                if (_sizeMode != value) 
                {
                    _sizeMode = value;
                    _firstVisible = 0;
                    OnTabSizeModeChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at runtime.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at runtime.")]
        public bool CanMoveTabs
        {
            get
            {
                return _canMoveTabs;
            }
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
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether the end user can rename tabs by double clicking on the tab's text.")]
        public bool CanRenameTabs
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control's tabs change in appearance when the mouse passes over them.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether the control's tabs change in appearance when the mouse passes over them.")]
        public bool HotTrack
        {
            get 
            {
                return _hotTrack;
            }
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
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(StringAlignment.Near),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the value indicating how tabs are aligned along the side of the page content area.")]
        public StringAlignment AlignTabs
        {
            get
            {
                return _alignTabs;
            }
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
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(true),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether to use animation when showing or hiding the control.")]
        public bool Animate
        {
            get; set; 
        }

        private bool IsAnimate
        {
            get
            {
                Form f = this.FindForm();
                if (f != null)
                {
                    if (f.Opacity < 1)
                    {
                        return false;
                    }
                }
                return Animate; 
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether more than one row of tabs can be displayed.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether more than one row of tabs can be displayed.")]
        public bool MultiLine
        {
            get 
            {
                return _multiline;
            }
            set 
            {
                if (_multiline != value) 
                {
                    _multiline = value;
                    OnMultiLineChanged(EventArgs.Empty);
                    _firstVisible = 0;
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Gets the text of the currently selected tab (runtime-only).
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets the text of the currently selected tab (runtime-only)."),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string Text
        {
            get 
            {
                return base.Text;
            }
            set
            {
                //Ignore this property
            }
        }

		/// <summary>
		/// Gets the number of pages in the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets the number of pages in the control."),
		Browsable(false)]
		public int TabCount
        {
            get 
            {
                return _pages.Count;
            }
        }

        /// <summary>
        /// Gets the number of tab rows (runtime-only).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets the number of tab rows (runtime-only)."),
        Browsable(false)]
        public int RowCount
        {
            get 
            {
                return _rowCount;
            }
        }

        /// <summary>
        /// Gets or sets the indentation of the first tab from the side of the control.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(5),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the indentation of the first tab from the side of the control.")]
        public int Indent
        {
            get 
            {
                return _indent;
            }
            set 
            {
                if (_indent != value) 
                {
                    if (value >= 0 && value <= (Width / 4)) 
                    {
                        _indent = value;
                        OnIndentChanged(EventArgs.Empty);
                        Refresh(false, false);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the tabs (if empty, the size is calculated automatically based on content).
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the size of the tabs (if empty, the size is calculated automatically based on content).")]
        public Size ItemSize
        {
            get 
            {
                return _itemSize;
            }
            set 
            {
                if (!Initializing && (value.Height < 0 || value.Width < 0 || value.Height > Height || value.Width > Width))
                {
                    throw new ArgumentOutOfRangeException("value");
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
        /// Gets a value indicating whether the <see cref="ItemSize"/> property should be serialized at run time. 
        /// </summary>
        protected bool ShouldSerializeItemSize()
        {
            return !_itemSize.IsEmpty;
        }
        /// <summary>
        /// Resets the ItemSize property to its Default value.
        /// </summary>
        protected void ResetItemSize()
        {
            _itemSize = Size.Empty;
            OnItemSizeChanged(EventArgs.Empty);
            this.Refresh(false, false);
        }

        /// <summary>
        /// Gets the value indicating whether tabs scrolling arrows are currently shown (runtime-only).
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets the value indicating whether tabs scrolling arrows are currently shown (runtime-only)."),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ScrollActive
        {
            get 
            {
                return _scrollActive;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the pages of the tab control are in auto-hiding mode.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the value indicating whether the pages of the tab control are in auto-hiding mode.")]
        public bool AutoHiding
        {
            get
            {
                return !_locked;
            }
            set
            {
                if (_initializing)
                {
                    _initAutoHiding = value;
                    return;
                }

                if (value == _locked && _docking && TabCount > 0)
                {
                    if (_canAutoHide)
                    {
                        PinButtonClick();
                    }
                }
            }
        }

        internal bool AllowFloat
        {
            get
            {
                if (Parent != null && Parent is CalviNixDock)
                {
                    return ((CalviNixDock)Parent).AllowFloat;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tool tip is shown when the mouse passes over the tab.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether the tool tip is shown when the mouse passes over the tab.")]
        public bool ShowToolTips
        {
            get
            {
                return _showToolTips;
            }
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
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(true),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether a tab will be shown when there is only one page in the control.")]
        public bool ShowSingleTab
        {
            get
            {
                return _showSingleTab;
            }
            set
            {
                if (_showSingleTab != value)
                {
                    _showSingleTab = value;
                    Refresh();
                    OnShowSingleTabChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether individual tab pages can be closed by the end user. If <b>CanCloseTabs</b> is true, a close icon appears either in the caption area (if <see cref="ShowCaption"/> is true), or in the tabs area otherwise.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether individual tab pages can be closed by the end user. If CanCloseTabs is true, a close icon appears either in the caption area (if ShowCaption is true), or in the tabs area otherwise.")]
        public bool CanCloseTabs
        {
            get
            {
                return _canCloseTabs;
            }
            set
            {
                if (_canCloseTabs != value) 
                {
                    _canCloseTabs = value;
                    _pages.CloseButton(_canCloseTabs && (CloseBox == CloseBoxEnum.Always || !_locked));
                    Refresh(false, false);
                    OnCanCloseTabsChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a tab page closed by the end user should be kept in an internal array (used when a previously saved tabs layout is restored). The default is true.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(true),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether a tab page closed by the end user should be kept in an internal array (used when a previously saved tabs layout is restored). The default is true.")]
        public bool KeepClosedPages
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether caption is shown on the pages.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether caption is shown on the pages.")]
        public bool ShowCaption
        {
            get
            {
                return _showCaption;
            }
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
        /// Gets or sets a value indicating whether the pages can auto-hide (if both <see cref="CanAutoHide"/> and <see cref="ShowCaption"/> are true, a pin icon appears in the caption area).
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether the pages can auto-hide (if both CanAutoHide and ShowCaption are true, a pin icon appears in the caption area).")]
        public bool CanAutoHide 
        {
            get 
            {
                return _canAutoHide;
            }
            set 
            {
                if (_canAutoHide != value) 
                {
                    if (!_locked && !value)
                    {
                        if (_slide.IsVisible)
                        {
                            SlideHide(false, true);
                        }
                        Lock(); 
                    }
                    _canAutoHide = value;
                    if (_canAutoHide && _docking)
                    {
                        _pages.Pin(_locked ? C1DockingTabPage.PinEnum.On : C1DockingTabPage.PinEnum.Off);
                    }
                    else
                    {
                        _pages.Pin(C1DockingTabPage.PinEnum.Hide);
                    }
                    Refresh(false, false);
                    OnCanAutoHideChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of automatic splitters drawn between pages of the control when page docking is enabled.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(3),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the width of automatic splitters drawn between pages of the control when page docking is enabled.")]
        public int SplitterWidth
        {
            get
            {
                return _splitterWidth;
            }
            set
            {
                if (_splitterWidth != value && value > 0 && value < (Width / 4))
                {
                    _splitterWidth = value;
                    Refresh(false, false);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the direction of the text drawn on the tabs.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(TabTextDirectionEnum.Default),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the direction of the text drawn on the tabs.")]
        public TabTextDirectionEnum TextDirection
        {
            get
            {
                return _textDirection;
            }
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
        /// Gets or sets the docking of the control in the parent container. Can be specified only for controls not parented in a CalviNixDock.
        /// </summary>
        [DefaultValue(DockStyle.None),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the docking of the control in the parent container. Can be specified only for controls not parented in a CalviNixDock.")]
        public new DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                if (base.Dock != value)
                {
                    if (_docking && value != DockStyle.None)
                    {
                        throw new ArgumentException(CommandStrings.Strings.DockingTabDock);
                    }
                    base.Dock = value;
                }
            }
        }

        /// <summary>
        /// Indicates the border style for the DockingTab.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(BorderStyle.Fixed3D),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Indicates the border style for the DockingTab.")]
        public BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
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
        /// Indicates the tab style for the DockingTab.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(TabStyleEnum.Office2010),
        RefreshProperties(RefreshProperties.All),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Indicates the tab style for the DockingTab.")]
        public TabStyleEnum TabStyle
        {
            get
            {
                return _tabStyle;
            }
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
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(true),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether tabs can receive focus on mouse click.")]
        public bool TabsCanFocus
        {
            get
            {
                return _tabsCanFocus;
            }
            set
            {
                if (_tabsCanFocus != value)
                {
                    _tabsCanFocus = value;
                    if (!_tabsCanFocus && this.Focused)
                    {
                        _focusOnSelectedTab(true);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control handles Ctrl-Tab and Ctrl-Shift-Tab keys. 
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        DefaultValue(true),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether the control handles Ctrl-Tab and Ctrl-Shift-Tab keys.")]
        public bool AcceptsCtrlTab
        {
            get { return _acceptsCtrlTab; }
            set { _acceptsCtrlTab = value; }
        }

        /// <summary>
        /// Gets the C1DockingTab which automatically created this instance
        /// in response to user actions.
        /// </summary>
        [Browsable(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets the C1DockingTab which automatically created this instance in response to user actions.")]
        public C1DockingTab CreatorDockingTab
        {
            get { return _creator; }
        }

        /// <summary>
        /// Gets or sets the background color for this control.
        /// </summary>
        public new Color BackColor
        {
            get
            {
                if (!_backColor.IsEmpty)
                {
                    return _backColor;
                }
                if (_styleDescriptor != null)
                {
                    return _styleDescriptor.DefaultBackColor;
                }
                return SystemColors.Control;
            }
            set
            {
                _backColor = value;
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Resets the BackColor to its default value. 
        /// </summary>
        public new void ResetBackColor()
        {
            _backColor = Color.Empty;
            base.ResetBackColor();
        }

        /// <summary>
        /// Returns value indicating whether the <see cref="BackColor"/> property should be serialized at run time.
        /// </summary>
        protected bool ShouldSerializeBackColor()
        {
            return !_backColor.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the background color for the tab area.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the background color for the tab area.")]
        public Color TabAreaBackColor
        {
            get
            {
                if (!_tabAreaBackColor.IsEmpty)
                {
                    return _tabAreaBackColor;
                }
                return BackColor;
            }
            set
            {
                if (value != TabAreaBackColor)
                {
                    _tabAreaBackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resets the TabAreaBackColor to its default value.
        /// </summary>
        public void ResetTabAreaBackColor()
        {
            _tabAreaBackColor = Color.Empty;
            OnBackColorChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Returns value indicating whether the TabAreaBackColor property should be serialized at run time.
        /// </summary>
        protected internal bool ShouldSerializeTabAreaBackColor()
        {
            return !_tabAreaBackColor.IsEmpty;
        }

        /// <summary>
        /// Gets the value indicating whether the C1DockingTab is currently floating (runtime-only).
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets the value indicating whether the C1DockingTab is currently floating (runtime-only).")]
        public bool Floating
        {
            get
            {
                return _floating;
            }
        }

        /// <summary>
        /// Gets the array of user interface strings.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets the array of user interface strings.")]
        [Localizable(true)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIStrings UIStrings
        {
            get { return _uistrings; }
        }

        /// <summary>
        /// Returns value indicating whether the <see cref="UIStrings"/> property should be serialized at run time.
        /// </summary>
        protected bool ShouldSerializeUIStrings()
        {
            return _uistrings.ShouldSerialize(); 
        }

        /// <summary>
        /// Resets the UIStrings property to its Default value.
        /// </summary>
        protected void ResetUIStrings()
        {
            _uistrings.Reset();
        }

        /// <summary>
        /// Gets or sets the value indicating whether to draw border around the tab area.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        DefaultValue(false),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the value indicating whether to draw border around the tab area.")]
        public bool TabAreaBorder
        {
            get
            {
                return _tabAreaBorder;
            }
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
        [C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the distance between tabs (may be negative to overlap tabs).")]
        public int TabsSpacing
        {
            get
            {
                if (_tabsSpacing != 1000)
                {
                    return _tabsSpacing;
                }
                return DefaultTabsSpacing;
            }
            set
            {
                if (_tabsSpacing != value)
                {
                    _tabsSpacing = value == DefaultTabsSpacing ? 1000 : value;
                    Refresh(false, false);
                }
            }
        }

        private bool ShouldSerializeTabsSpacing()
        {
            return _tabsSpacing != 1000;
        }

        private void ResetTabsSpacing()
        {
            _tabsSpacing = 1000;
            Refresh(false, false);
        }

        private int DefaultTabsSpacing
        {
            get
            {
                return this.Renderer.GetTabSpace(_tabHeight);
            }
        }

        private void SaveLastMousePosition(Point point)
        {
            _lastMousePosition = point;
        }

        internal bool CanRenameCurrentTab 
        {
            get
            {
                return CanRenameTabs && SelectedTab != null && SelectedTab.Enabled && TabLook != ButtonLookFlags.Image;
            }
        }

        internal bool IsBand1
        {
            get
            {
                return MasterDock != null && ((ILayoutable)MasterDock).Band1Controls.Contains(this);
            }

            set
            {
                if (MasterDock != null)
                {
                    bool currentlyIsBand1 = ((ILayoutable)MasterDock).Band1Controls.Contains(this);
                    if (value && !currentlyIsBand1)
                    {
                        ((ILayoutable)MasterDock).Band1Controls.Add(this);
                    }
                    else if (!value && currentlyIsBand1)
                    {
                        ((ILayoutable)MasterDock).Band1Controls.Remove(this);
                    }
                }
            }
        }

        internal CalviNixDock DockToRestoreTo { get; set; }

        private bool CurrentTabContainsMouse
        {
            get
            {
                return SelectedTab.TxtRect.Contains(_lastMousePosition) || (string.IsNullOrEmpty(SelectedTab.Text) && SelectedTab.TabBounds.Contains(_lastMousePosition));
            }
        }

        /// <summary>
        /// Gets or sets the spacing between the edge of the tab area and the tabs.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the spacing between the edge of the tab area and the tabs."),
        DefaultValue(2)]
        public int TabAreaSpacing
        {
            get 
            {
                return _tabAreaSpacing;
            }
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
        [C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the value indicating whether to draw selected tab text with bold font."),
        DefaultValue(false)]
        public bool SelectedTabBold
        {
            get
            {
                return _selectedTabBold;
            }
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
        [C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the value indicating whether to show a button with dropdown list of all tabs (ignored in multiline mode)."),
        DefaultValue(false)]
        public bool ShowTabList
        {
            get
            {
                return _showTabList;
            }
            set
            {
                if (_showTabList == value)
                {
                    return;
                }
                _showTabList = value;
                _pages.ListButton(_showTabList);
                Refresh(false, false);
                OnShowTabListChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets whether tabs area is displayed.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", " Gets or sets whether tabs area is displayed."),
        DefaultValue(true)]
        public bool ShowTabs
        {
            get
            {
                return _showTabs;
            }
            set
            {
                if (_showTabs == value)
                {
                    return;
                }
                _showTabs = value;
                Refresh(false, false);
                OnShowTabsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether right-to-left mirror placement is turned on.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior"),
        C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether right-to-left mirror placement is turned on."),
        DefaultValue(false)]
        public bool RightToLeftLayout
        {
            get
            {
                return _rightToLeftLayout;
            }
            set
            {
                if (_rightToLeftLayout == value)
                {
                    return;
                }
                _rightToLeftLayout = value;
                Refresh(false, true);
                OnRightToLeftLayoutChanged(EventArgs.Empty);
            }
        }

        ///<summary>
        ///Gets the minimum height and width of a C1DockingTab control.
        ///</summary>
        public override Size MinimumSize
        {
            get
            {
                if (!_locked)
                {
                    return DefaultMinimumSize;
                }
                return base.MinimumSize;
            }
            set
            {
                base.MinimumSize = value;
            }
        }

        ///<summary>
        ///Gets the maximum height and width of a C1DockingTab control.
        ///</summary>
        public override Size MaximumSize
        {
            get
            {
                if (!_locked)
                {
                    return DefaultMaximumSize;
                }
                return base.MaximumSize;
            }
            set
            {
                base.MaximumSize = value;
            }
        }

        internal bool SlideParenting
        {
            get
            {
                return _slideParenting;
            }
        }

        #endregion
    }
}
