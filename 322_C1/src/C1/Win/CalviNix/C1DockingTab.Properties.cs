using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
  #region Properties

  public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDockSlideHost, IRefreshable, C1.Win.CalviNix.Docking.Drawing.IDockingTab, C1.Win.CalviNix.Docking.Drawing.ITabScrollButtons, C1.Win.CalviNix.Docking.Drawing.IFontOwner, IOpacityControl, C1.Win.C1SuperTooltip.ISupportSuperTooltip, C1.Win.C1Themes.Shared.IC1ThemeControl, ILicenseInfo
  {
    #region ** Appearance

    /// +<summary>
    /// Gets or sets the look of the tabs (whether to show text, image or both).
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(ButtonLookFlags.Default)]
    [C1Description("C1DockingTab.TabLook", "Gets or sets the look of the tabs (whether to show text, image or both).")]
    public ButtonLookFlags TabLook
    {
      get { return _tabLook; }
      set
      {
        if (_tabLook != value)
        {
          _tabLook = value;
          OnTabLookChanged(EventArgs.Empty);
          this.RefreshLayout(false, false);
        }
      }
    }

    /// +<summary>
    /// Gets or sets the layout of text and images on the tabs.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(ButtonLayoutEnum.TextOnRight)]
    [C1Description("C1DockingTab.TabLayout", "Gets or sets the layout of text and images on the tabs.")]
    public ButtonLayoutEnum TabLayout
    {
      get { return _tabLayout; }
      set
      {
        if (_tabLayout != value)
        {
          _tabLayout = value;
          OnTabLayoutChanged(EventArgs.Empty);
          this.RefreshLayout(false, false);
        }
      }
    }

    /// +<summary>
    /// Gets or sets the amount of space around images and text shown on the tabs.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("C1DockingTab.Padding", "Gets or sets the amount of space around images and text shown on the tabs.")]
    public Point Padding
    {
      get { return _padding; }
      set
      {
        if (_padding != value)
        {
          _padding = value;
          OnPaddingChanged(EventArgs.Empty);
          this.RefreshLayout(false, false);
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="Padding"/> property includes its default value.
    /// </summary>
    /// <returns>True if the <see cref="Padding"/> property should be persisted; otherwise false.</returns>
    protected bool ShouldSerializePadding()
    {
      // The default padding is (6, 3); ResetPadding writes the same pair, so the two must change
      // together or a reset value would be persisted as non-default.
      return _padding.X != 6 || _padding.Y != 3;
    }

    /// <summary>
    /// Resets the <see cref="Padding"/> property to its default value.
    /// </summary>
    protected void ResetPadding()
    {
      _padding = new Point(6, 3);
      OnPaddingChanged(EventArgs.Empty);
      this.RefreshLayout(false, false);
    }

    /// +<summary>
    /// Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(TabAlignment.Top)]
    [C1Description("C1DockingTab.Alignment", "Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.")]
    public TabAlignment Alignment
    {
      get { return _alignment; }
      set
      {
        if (_alignment != value)
        {
          _alignment = value;
          // The vertical flag is cached here rather than computed on read; IsHorizontal and the
          // layout code rely on it matching Alignment, so Alignment must only be changed through
          // this setter.
          _vert = _alignment == TabAlignment.Left || _alignment == TabAlignment.Right;
          OnAlignmentChanged(EventArgs.Empty);
          this.RefreshLayout(false, false);
        }
      }
    }

    /// +<summary>
    /// Gets or sets the way in which the tabs are sized.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(TabSizeModeEnum.Default)]
    [C1Description("C1DockingTab.TabSizeMode", "Gets or sets the way in which the tabs are sized.")]
    public TabSizeModeEnum TabSizeMode
    {
      get { return _sizeMode; }
      set
      {
        if (_sizeMode != value)
        {
          _sizeMode = value;
          // A new size mode changes every tab width, so the old first visible index could point
          // past the scrolled range; scrolling restarts from the first tab.
          _firstVisible = 0;
          OnTabSizeModeChanged(EventArgs.Empty);
          this.RefreshLayout(false, false);
        }
      }
    }
    #endregion

    #region ** Behavior

    /// +<summary>
    /// Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at runtime.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.CanMoveTabs", "Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at runtime.")]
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
    [C1Category("Behavior")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.CanRenameTabs", "Gets or sets a value indicating whether the end user can rename tabs by double clicking on the tab's text.")]
    public bool CanRenameTabs
    {
      get;
      set;
    }

    internal bool CanRenameSelectedTab
    {
      get
      {
        // Renaming edits the tab text, so it is refused when tabs show images only, when no tab is
        // selected, or when the selected tab is disabled.
        return CanRenameTabs && SelectedTab != null && SelectedTab.Enabled && TabLook != ButtonLookFlags.Image;
      }
    }

    /// +<summary>
    /// Gets or sets a value indicating whether the control's tabs change in appearance when the mouse passes over them.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.HotTrack", "Gets or sets a value indicating whether the control's tabs change in appearance when the mouse passes over them.")]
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

    /// +<summary>
    /// Gets or sets the value indicating how tabs are aligned along the side of the page content area.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(StringAlignment.Near)]
    [C1Description("C1DockingTab.AlignTabs", "Gets or sets the value indicating how tabs are aligned along the side of the page content area.")]
    public StringAlignment AlignTabs
    {
      get { return _alignTabs; }

      set
      {
        if (_alignTabs != value)
        {
          _alignTabs = value;

          OnAlignTabsChanged(EventArgs.Empty);
          this.RefreshLayout(false, false);
        }
      }
    }

    /// +<summary>
    /// Gets or sets a value indicating whether to use animation when showing or hiding the control.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(true)]
    [C1Description("C1DockingTab.Animate", "Gets or sets a value indicating whether to use animation when showing or hiding the control.")]
    public bool Animate
    {
      get;
      set;
    }

    bool IsAnimationAllowed
    {
      get
      {
        // no animation on forms with opacity
        var form = FindForm();
        // A form with Opacity below 1 never animates, whatever Animate says.
        if (form != null && form.Opacity < 1)
          return false;

        return Animate;
      }
    }

    /// +<summary>
    /// Gets or sets a value indicating whether more than one row of tabs can be displayed.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.MultiLine", "Gets or sets a value indicating whether more than one row of tabs can be displayed.")]
    public bool MultiLine
    {
      get { return _multiLine; }
      set
      {
        if (_multiLine != value)
        {
          _multiLine = value;
          OnMultiLineChanged(EventArgs.Empty);
          _firstVisible = 0;
          this.RefreshLayout(false, false);
        }
      }
    }

    internal bool IsMultiRowEnabled
    {
      // MaxRowCount of 1 forces a single row even when MultiLine is on; the default 0 is not
      // treated as 1.
      get { return MultiLine && MaxRowCount != 1; }
    }

    /// <summary>
    /// The maximum number of tab rows for multi-line docking tab control.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(0)]
    [C1Description("C1DockingTab.MaxTabRows", "The maximum number of tab rows for multi-line docking tab control.")]
    public int MaxRowCount
    {
      get { return _maxRowCount; }
      set
      {
        if (_maxRowCount != value)
        {
          _maxRowCount = value;
          // Changing the row limit can reflow tabs, so the first visible index is reset to avoid
          // pointing at a scrolled-out tab.
          _firstVisible = 0;
          this.RefreshLayout(false, false);
        }
      }
    }
    #endregion

    #region ** To Hide

    /// +<summary>
    /// Gets the text of the currently selected tab (runtime-only).
    /// </summary>
    [C1Category("Appearance")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Description("C1DockingTab.Text", "Gets the text of the currently selected tab (runtime-only).")]
    #endregion
    public override string Text
    {
      get
      {
        return base.Text;
      }
      // The setter discards the value, so Text always comes from the base control and cannot be
      // set through this property.
      set
      {
      }
    }

    /// +<summary>
    /// Gets the number of pages in the control.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Description("C1DockingTab.TabCount", "Gets the number of pages in the control.")]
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
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Description("C1DockingTab.RowCount", "Gets the number of tab rows (runtime-only).")]
    public int RowCount
    {
      get { return _rowCount; }
    }

    /// +<summary>
    /// Gets or sets the indentation of the first tab from the side of the control.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(5)]
    [C1Description("C1DockingTab.Indent", "Gets or sets the indentation of the first tab from the side of the control.")]
    public int Indent
    {
      get { return _indent; }
      set
      {
        if (_indent != value)
        {
          // Indent must lie between 0 and a quarter of the current width, using integer division;
          // for example, a width of 200 allows 0 to 50. A width below 4 allows only 0.
          if (value < 0 || value > Width / 4)
            throw new ArgumentOutOfRangeException("value");
          _indent = value;
          OnIndentChanged(EventArgs.Empty);
          this.RefreshLayout(false, false);
        }
      }
    }

    /// +<summary>
    /// Gets or sets the size of the tabs (if empty, the size is calculated automatically based on content).
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("C1DockingTab.ItemSize", "Gets or sets the size of the tabs (if empty, the size is calculated automatically based on content).")]
    public Size ItemSize
    {
      get { return _itemSize; }
      set
      {
        // Range checks are skipped during initialization because Width and Height may not have
        // their final values yet. Once initialized, neither dimension may exceed the control's own
        // size.
        if (!IsInitializing)
          if (value.Height < 0 || value.Width < 0 || value.Height > Height || value.Width > Width)
            throw new ArgumentOutOfRangeException("value");

        // Size.Empty (0 x 0) means the tab size is computed from content, which is why
        // ShouldSerializeItemSize persists only a non-empty size.
        if (_itemSize.Height != value.Height || _itemSize.Width != value.Width)
        {
          _itemSize = value;
          OnItemSizeChanged(EventArgs.Empty);
          this.RefreshLayout(false, false);
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="ItemSize"/> property includes its default value.
    /// </summary>
    /// <returns>True if the <see cref="ItemSize"/> property should be persisted; otherwise false.</returns>
    protected bool ShouldSerializeItemSize()
    {
      return !_itemSize.IsEmpty;
    }

    /// <summary>
    /// Resets the <see cref="ItemSize"/> property to its default value.
    /// </summary>
    protected void ResetItemSize()
    {
      _itemSize = Size.Empty;
      OnItemSizeChanged(EventArgs.Empty);
      this.RefreshLayout(false, false);
    }

    /// +<summary>
    /// Gets the value indicating whether tabs scrolling arrows are currently shown (runtime-only).
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Description("C1DockingTab.ScrollActive", "Gets the value indicating whether tabs scrolling arrows are currently shown (runtime-only).")]
    public bool ScrollActive
    {
      get
      {
        return _scrollActive;
      }
    }

    #region ** C1DockingTab

    /// +<summary>
    /// Gets or sets the value indicating whether the pages of the tab control are in auto-hiding mode.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.AutoHiding", "Gets or sets the value indicating whether the pages of the tab control are in auto-hiding mode.")]
    public bool AutoHiding
    {
      // AutoHiding is the inverse of the pinned (_locked) state.
      get { return !_locked; }
      set
      {
        // During initialization the requested value is only remembered, because toggling needs
        // pages and docking state that may not exist yet.
        if (_initializing)
        {
          _initAutoHiding = value;
          return;
        }

        // value == _locked means the requested state differs from the current one. The toggle
        // happens only when page docking is on, there is at least one page and CanAutoHide is
        // true; otherwise the request is silently ignored.
        if (value == _locked && _docking && TabCount > 0 && _canAutoHide)
          ToggleAutoHide();
      }
    }

    internal bool ParentAllowsFloat
    {
      get { return Parent != null && Parent is CalviNixDock && (Parent as CalviNixDock).AllowFloat; }
    }

    /// +<summary>
    /// Gets or sets a value indicating whether a tab will be shown when
    /// there is only one page in the control.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(true)]
    [C1Description("C1DockingTab.ShowSingleTab", "Gets or sets a value indicating whether a tab will be shown when there is only one page in the control.")]
    public bool ShowSingleTab
    {
      get { return _showSingleTab; }
      set
      {
        if (_showSingleTab != value)
        {
          _showSingleTab = value;
          // This uses Refresh rather than RefreshLayout, unlike most setters here.
          Refresh();
          OnShowSingleTabChanged(EventArgs.Empty);
        }
      }
    }

    /// +<summary>
    /// Gets or sets a value indicating whether individual tab pages can be closed by the end user.
    /// If CanCloseTabs is true, a close icon appears either in the caption area (if ShowCaption is true), or in the tabs area otherwise.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.CanCloseTabs", "Gets or sets a value indicating whether individual tab pages can be closed by the end user. If CanCloseTabs is true, a close icon appears either in the caption area (if ShowCaption is true), or in the tabs area otherwise.")]
    public bool CanCloseTabs
    {
      get { return _canCloseTabs; }
      set
      {
        if (_canCloseTabs != value)
        {
          _canCloseTabs = value;
          // Pages show a close button only when CanCloseTabs is on and either CloseBox is 0 or the
          // pages are pinned.
          _pages.SetPageClosable(_canCloseTabs && (CloseBox == 0 || !_locked));
          this.RefreshLayout(false, false);

          OnCanCloseTabsChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether a tab page closed by the end user should be kept in an internal array
    /// (used when a previously saved tabs layout is restored). The default is true.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(true)]
    [C1Description("C1DockingTab.KeepClosedPages", "Gets or sets a value indicating whether a tab page closed by the end user should be kept in an internal array (used when a previously saved tabs layout is restored). The default is true.")]
    public bool KeepClosedPages
    {
      get;
      set;
    }

    /// +<summary>
    /// Gets or sets a value indicating whether caption is shown on the pages.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.ShowCaption", "Gets or sets a value indicating whether caption is shown on the pages.")]
    public bool ShowCaption
    {
      get { return _showCaption; }
      set
      {
        if (_showCaption != value)
        {
          _showCaption = value;
          _pages.SetCaptionVisible(_showCaption);
          this.RefreshLayout(false, false);
          OnShowCaptionChanged(EventArgs.Empty);
        }
      }
    }

    /// +<summary>
    /// Gets or sets a value indicating whether the pages can auto-hide (if both CanAutoHide and ShowCaption are true, a pin icon appears in the caption area).
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.CanAutoHide", "Gets or sets a value indicating whether the pages can auto-hide (if both CanAutoHide and ShowCaption are true, a pin icon appears in the caption area).")]
    public bool CanAutoHide
    {
      get { return _canAutoHide; }
      set
      {
        if (_canAutoHide != value)
        {
          // When auto-hide is switched off while pages are auto-hidden, any open slide panel is
          // closed and the pinned layout is applied before the flag changes, so the control is not
          // left collapsed with no way to reopen it.
          if (!_locked && !value)
          {
            if (_slide.IsShown)
              ClearSelection(false, true);
            ApplyLockedLayout();
          }
          _canAutoHide = value;
          // The pin button appears only when auto-hide is allowed and page docking is active; its
          // position reflects whether the pages are pinned.
          if (_canAutoHide && _docking)
            _pages.SetPageStyle(_locked ? C1DockingTabPage.PinButtonPosition.Pinned : C1DockingTabPage.PinButtonPosition.AutoHide);
          else
            _pages.SetPageStyle(C1DockingTabPage.PinButtonPosition.None);
          this.RefreshLayout(false, false);
          OnCanAutoHideChanged(EventArgs.Empty);
        }
      }
    }

    /// +<summary>
    /// Gets or sets the width of automatic splitters drawn between pages of the control when page docking is enabled.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(3)]
    [C1Description("C1DockingTab.SplitterWidth", "Gets or sets the width of automatic splitters drawn between pages of the control when page docking is enabled.")]
    public int SplitterWidth
    {
      get { return _splitterWidth; }
      set
      {
        // Values outside 1 to Width/4 - 1 are ignored silently rather than rejected; for example,
        // a width of 100 accepts 1 to 24.
        if (_splitterWidth != value && value > 0 && value < Width / 4)
        {
          _splitterWidth = value;
          this.RefreshLayout(false, false);
        }
      }
    }

    /// +<summary>
    /// Gets or sets the direction of the text drawn on the tabs.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(TabTextDirectionEnum.Default)]
    [C1Description("C1DockingTab.TextDirection", "Gets or sets the direction of the text drawn on the tabs.")]
    public TabTextDirectionEnum TextDirection
    {
      get { return _textDirection; }
      set
      {
        if (_textDirection != value)
        {
          _textDirection = value;
          this.RefreshLayout(false, false);
        }
      }
    }

    #endregion C1DockingTab

    #region ** new
    /// +<summary>
    /// Gets or sets the docking of the control in the parent container.
    /// Can be specified only for controls not parented in a CalviNixDock.
    /// </summary>
    [DefaultValue(DockStyle.None)]
    [C1Description("C1DockingTab.Dock", "Gets or sets the docking of the control in the parent container. Can be specified only for controls not parented in a CalviNixDock.")]
    public new DockStyle Dock
    {
      get { return base.Dock; }
      set
      {
        if (base.Dock != value)
        {
          // When page docking is active, only DockStyle.None may be set; any other value throws.
          if (_docking && value != DockStyle.None)
            throw new ArgumentException(Strings.DockingTabDock);
          base.Dock = value;
        }
      }
    }

    /// +<summary>
    /// Indicates the border style for the DockingTab.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(BorderStyle.Fixed3D)]
    [C1Description("C1DockingTab.BorderStyle", "Indicates the border style for the DockingTab.")]
    public new BorderStyle BorderStyle
    {
      get { return _borderStyle; }
      set
      {
        if (_borderStyle != value)
        {
          _borderStyle = value;
          this.RefreshLayout(false, false);
        }
      }
    }

    /// +<summary>
    /// Indicates the tab style for the DockingTab.
    /// </summary>
    [C1Category("Appearance")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(TabStyleEnum.Office2010)]
    [C1Description("C1DockingTab.TabStyle", "Indicates the tab style for the DockingTab.")]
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
          ApplyVisualStyle();
          OnTabStyleChanged(EventArgs.Empty);
        }
      }
    }

    internal bool ShouldSerializeTabStyle()
    {
      return (_tabStyle != TabStyleEnum.Office2010);
    }

    internal void ResetTabStyle()
    {
      if (_tabStyle != TabStyleEnum.Office2010)
      {
        _tabStyle = TabStyleEnum.Office2010;
        this.RefreshLayout(false, false);
      }
    }

    /// +<summary>
    /// Gets or sets a value indicating whether tabs can receive focus on mouse click.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(true)]
    [C1Description("C1DockingTab.TabsCanFocus", "Gets or sets a value indicating whether tabs can receive focus on mouse click.")]
    public bool TabsCanFocus
    {
      get { return _tabsCanFocus; }
      set
      {
        if (_tabsCanFocus != value)
        {
          _tabsCanFocus = value;
          // If the control itself holds focus when focusing is turned off, focus moves to the
          // selected tab.
          if (!_tabsCanFocus && (Focused))
            FocusSelectedTab(true);
        }
      }
    }

    /// +<summary>
    /// Gets or sets a value indicating whether the control handles Ctrl-Tab and Ctrl-Shift-Tab keys.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(true)]
    [C1Description("C1DockingTab.AcceptsCtrlTab", "Gets or sets a value indicating whether the control handles Ctrl-Tab and Ctrl-Shift-Tab keys.")]
    public bool AcceptsCtrlTab
    {
      get { return _acceptsCtrlTab; }
      set
      {
        _acceptsCtrlTab = value;
      }
    }
    #endregion new

    #region ** new Hide

    /// +<summary>
    /// Gets the C1DockingTab which automatically created this instance in response to user actions.
    /// </summary>
    [Browsable(false)]
    [C1Description("C1DockingTab.CreatorDockingTab", "Gets the C1DockingTab which automatically created this instance in response to user actions.")]
    public C1DockingTab CreatorDockingTab
    {
      get { return _creator; }
    }

    /// +<summary>
    /// Gets or sets the background color for the control.
    /// </summary>
    public override Color BackColor
    {
      get
      {
        // The colour is resolved in this order: the explicit colour, then the style descriptor's
        // default, then the base control's colour.
        if (!_backColor.IsEmpty)
          return _backColor;
        if (_styleDescriptor != null)
          return _styleDescriptor.DefaultBackColor;
        return base.BackColor;
      }

      set
      {
        // Assigning Color.Empty clears the explicit colour, so the fallback chain in the getter
        // applies again.
        if (value.IsEmpty)
        {
          ResetBackColor();
          return;
        }

        if (_backColor != value)
        {
          _backColor = value;
          base.BackColor = value;
          OnBackColorChanged(EventArgs.Empty);
        }
      }
    }

    internal Color GetDefaultBackColor()
    {
      if (_styleDescriptor != null)
        return _styleDescriptor.DefaultBackColor;
      return Control.DefaultBackColor;
    }

    /// <summary>
    /// Resets the <see cref="BackColor"/> property to its default value.
    /// </summary>
    public override void ResetBackColor()
    {
      // Only an explicit colour is cleared; the base reset runs only in that case.
      if (!_backColor.IsEmpty)
      {
        _backColor = Color.Empty;
        base.ResetBackColor();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="BackColor"/> property includes its default value.
    /// </summary>
    /// <returns>True if the <see cref="BackColor"/> property should be persisted; otherwise false.</returns>
    protected bool ShouldSerializeBackColor()
    {
      return !_backColor.IsEmpty;
    }

    /// +<summary>
    /// Gets or sets the background color for the tab area.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("C1DockingTab.TabAreaBackColor", "Gets or sets the background color for the tab area.")]
    public Color TabAreaBackColor
    {
      get
      {
        if (!_tabAreaBackColor.IsEmpty)
          return _tabAreaBackColor;
        return this.BackColor;
      }

      set
      {
        // The comparison is against the effective colour, so assigning the colour already
        // inherited from BackColor stores nothing and the tab area keeps following BackColor.
        if (value != TabAreaBackColor)
        {
          _tabAreaBackColor = value;
          // Tab area changes raise BackColorChanged, since no separate event exists for this
          // colour.
          OnBackColorChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Resets tab area color.
    /// </summary>
    public void ResetTabAreaBackColor()
    {
      _tabAreaBackColor = Color.Empty;
      OnBackColorChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Gets a value indicating whether the  <see cref="TabAreaBackColor"/> property includes its default value.
    /// </summary>
    /// <returns>True if the  <see cref="TabAreaBackColor"/> property should be persisted; otherwise false.</returns>
    protected internal bool ShouldSerializeTabAreaBackColor()
    {
      return !_tabAreaBackColor.IsEmpty;
    }

    /// +<summary>
    /// Gets the value indicating whether the C1DockingTab is currently floating (runtime-only).
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Description("C1DockingTab.Floating", "Gets the value indicating whether the C1DockingTab is currently floating (runtime-only).")]
    public bool Floating
    {
      get { return _floating; }
    }
    #endregion new Hide

    #region ** Localizable

    /// +<summary>
    /// Gets the array of user interface strings.
    /// </summary>
    [C1Category("Appearance")]
    [Localizable(true)]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [C1Description("C1DockingTab.UIStrings", "Gets the array of user interface strings.")]
    public UIStrings UIStrings
    {
      get { return _uistrings; }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="UIStrings"/> property includes its default value.
    /// </summary>
    /// <returns>True if the <see cref="UIStrings"/> property should be persisted; otherwise false.</returns>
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
    #endregion

    #region ** Tab area

    /// +<summary>
    /// Gets or sets the value indicating whether to draw border around the tab area.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.TabAreaBorder", "Gets or sets the value indicating whether to draw border around the tab area.")]
    public bool TabAreaBorder
    {
      get { return _tabAreaBorder; }
      set
      {
        if (_tabAreaBorder != value)
        {
          _tabAreaBorder = value;
          this.RefreshLayout(false, false);
        }
      }
    }

    /// +<summary>
    /// Gets or sets the distance between tabs (may be negative to overlap tabs).
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("C1DockingTab.TabsSpacing", "Gets or sets the distance between tabs (may be negative to overlap tabs).")]
    public int TabsSpacing
    {
      // c_emptyTabSpacing is a sentinel meaning "use the renderer's default", so the default
      // tracks changes to the renderer and tab height.
      get { return _tabsSpacing != c_emptyTabSpacing ? _tabsSpacing : DefaultTabsSpacing; }
      set
      {
        if (_tabsSpacing != value)
        {
          // Assigning the current default stores the sentinel instead of the number, so the value
          // is not persisted and keeps following the renderer.
          _tabsSpacing = (value == DefaultTabsSpacing ? c_emptyTabSpacing : value);
          this.RefreshLayout(false, false);
        }
      }
    }

    bool ShouldSerializeTabsSpacing()
    {
      return _tabsSpacing != c_emptyTabSpacing;
    }

    void ResetTabsSpacing()
    {
      _tabsSpacing = c_emptyTabSpacing;
      this.RefreshLayout(false, false);
    }
    #endregion

    #region ** new

    private int DefaultTabsSpacing
    {
      // The default spacing depends on the active renderer and the current tab height, so it can
      // change when the style, theme or font changes.
      get { return TabRenderer.GetTabSpace(_tabHeight); }
    }

    void SetLastMousePosition(Point position)
    {
      _lastMousePosition = position;
    }

    internal bool IsInMasterDock
    {
      get
      {
        // Membership is read from the master dock's docked-controls list rather than stored here,
        // so the two cannot disagree.
        return MasterDock != null && ((IDesignableContainer)MasterDock).DockedControls.Contains(this);
      }
      set
      {
        if (MasterDock != null)
        {
          bool contains = ((IDesignableContainer)MasterDock).DockedControls.Contains(this);
          // The list is changed only when membership actually differs, which avoids adding the
          // control twice.
          if (value && !contains)
            ((IDesignableContainer)MasterDock).DockedControls.Add(this);
          else if (!value && contains)
            ((IDesignableContainer)MasterDock).DockedControls.Remove(this);
        }
      }
    }

    internal CalviNixDock OwnerDock
    {
      get { return parentDock; }
      set { parentDock = value; }
    }

    bool IsMouseOverTab
    {
      get
      {
        // SelectedTab must be non-null here. A tab without text counts its whole bounds as the
        // text area.
        if (SelectedTab.TextRectangle.Contains(_lastMousePosition))
          return true;
        return string.IsNullOrEmpty(SelectedTab.Text) && SelectedTab.TabBounds.Contains(_lastMousePosition);
      }
    }

    /// <summary>
    /// Gets or sets the spacing between the edge of the
    /// tab area and the tabs.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(2)]
    [C1Description("C1DockingTab.TabAreaSpacing", "Gets or sets the spacing between the edge of the tab area and the tabs.")]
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
          this.RefreshLayout(false, false);
        }
      }
    }

    /// +<summary>
    /// Gets or sets the value indicating whether to draw selected tab text with bold font.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.SelectedTabBold", "Gets or sets the value indicating whether to draw selected tab text with bold font.")]
    public bool SelectedTabBold
    {
      get { return _selectedTabBold; }
      set
      {
        if (_selectedTabBold != value)
        {
          _selectedTabBold = value;
          this.RefreshLayout(false, false);
        }
      }
    }

    /// +<summary>
    /// Gets or sets the value indicating whether to show a button with dropdown list of all tabs (ignored in multiline mode).
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.ShowTabList", "Gets or sets the value indicating whether to show a button with dropdown list of all tabs (ignored in multiline mode).")]
    public bool ShowTabList
    {
      get
      {
        return _showTabList;
      }
      set
      {
        if (_showTabList == value)
          return;
        _showTabList = value;
        _pages.SetPageFloatable(_showTabList);
        this.RefreshLayout(false, false);
        OnShowTabListChanged(EventArgs.Empty);
      }
    }

    /// +<summary>
    /// Gets or sets whether tabs area is displayed.
    /// </summary>
    [C1Category("Appearance")]
    [DefaultValue(true)]
    [C1Description("C1DockingTab.ShowTabs", " Gets or sets whether tabs area is displayed.")]
    public bool ShowTabs
    {
      get { return _showTabs; }
      set
      {
        if (_showTabs == value)
          return;
        _showTabs = value;
        this.RefreshLayout(false, false);
        OnShowTabsChanged(EventArgs.Empty);
      }
    }

    /// +<summary>
    /// Gets or sets a value indicating whether right-to-left mirror
    /// placement is turned on.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue(false)]
    [C1Description("C1DockingTab.RightToLeftLayout", "Gets or sets a value indicating whether right-to-left mirror placement is turned on.")]
    public bool RightToLeftLayout
    {
      get { return _rightToLeftLayout; }
      set
      {
        if (_rightToLeftLayout == value)
          return;
        _rightToLeftLayout = value;
        this.RefreshLayout(false, true);
        OnRightToLeftLayoutChanged(EventArgs.Empty);
      }
    }

    /// +<summary>
    /// Gets the minimum size to be used when docking pages is allowed and this control is not yet docked.
    /// </summary>
    public override Size MinimumSize
    {
      get
      {
        // While pages are auto-hidden, the size limits fall back to the defaults so that the
        // collapsed control is not forced to the user's limits.
        if (!_locked)
          return DefaultMinimumSize; // prevents adjusting to min size when autohide is true

        return base.MinimumSize;
      }
      set
      {
        base.MinimumSize = value;
      }
    }

    /// +<summary>
    /// Gets the maximum size to be used when docking pages is allowed and this control is not yet docked.
    /// </summary>
    public override Size MaximumSize
    {
      get
      {
        // This mirrors MinimumSize: a user maximum would otherwise clamp the collapsed auto-hide
        // strip.
        if (!_locked)
          return DefaultMaximumSize; // prevents adjusting to max size when autohide is true

        return base.MaximumSize;
      }
      set
      {
        base.MaximumSize = value;
      }
    }
    #endregion

    #region ** internal properties

    internal static bool GlobalFlag
    {
      get { return sharedFlag; }
      set { sharedFlag = value; }
    }

    internal bool IsSlideParenting
    {
      get { return _slideParenting; }
    }

    internal bool IsInDesignMode
    {
      get { return DesignMode; }
    }

    internal bool IsInitializing
    {
      get { return _initializing; }
    }

    internal bool IsDisposing
    {
      get { return _disposing; }
    }

    internal TabSlidePanel SlideState
    {
      get { return _slide; }
    }

    internal Font BoldFont
    {
      get { return _boldfont; }
    }

    internal bool DragAllTabs
    {
      get { return _dragAll; }
      set { _dragAll = value; }
    }

    internal Rectangle ActiveSlideButtonBounds
    {
      get { return _activeSlideButton; }
    }

    internal Rectangle TabsAreaBounds
    {
      get { return _tabsArea; }
    }

    internal bool IsDocking
    {
      get { return _docking; }
    }

    internal bool IsHorizontal
    {
      get { return !_vert; }
    }

    internal int SlideSize
    {
      get { return _slideSize; }
      set { _slideSize = value; }
    }

    internal IDockingTabRenderer TabRenderer
    {
      get
      {
        // With themes on, the theme renderer is always used and the cached style renderer is left
        // untouched.
        if (UseThemes)
          return _themeRenderer;
        // An explicitly set non-default TabStyle wins; otherwise the tab style comes from the
        // current Style.
        var lTabStyle = ShouldSerializeTabStyle() ? _tabStyle : Style.Tab.TabStyle;
        // The cached renderer is rebuilt only when the tab style or visual style has changed; the
        // old one is disposed first so replaced renderers do not accumulate.
        if (_renderer == null || _rendererTabStyle != lTabStyle ||
          _rendereVisualStyle != this._visualStyleBase)
        {
          if (_renderer != null)
            _renderer.Dispose();
          _renderer = VisualStyleRenderer.GetDockingTabRenderer(_visualStyleBase, lTabStyle);
          _rendererTabStyle = lTabStyle;
          _rendereVisualStyle = _visualStyleBase;
        }
        return _renderer;
      }
    }

    internal bool IsLocked
    {
      get { return _locked; }
    }

    internal bool DummyFlag
    {
      get { return _dummy; }
      set { _dummy = value; }
    }

    internal CalviNixDock MasterDock
    {
      get { return _masterDock; }
      set { _masterDock = value; }
    }

    internal bool IsRestoredFromXml
    {
      get { return _restoredXml; }
      set
      {
        _restoredXml = value;
        // Clearing the flag also clears every page's pending-layout flag, so no page keeps waiting
        // for a restore that has finished.
        if (!value)
          ResetPageFlags();
      }
    }

    void ResetPageFlags()
    {
      foreach (C1DockingTabPage page in _pages)
        page.IsLayoutPendingFlag = false;
    }

    internal C1DockingTab RootTab
    {
      get
      {
        var result = this;
        // Tabs created by user actions chain back through CreatorDockingTab; the root is the first
        // tab that has no creator.
        while (result.CreatorDockingTab != null)
          result = result.CreatorDockingTab;
        return result;
      }
    }

    internal global::TabPageCollection TabPageList
    {
      get { return _tabPageList; }
    }

    internal bool IsRightToLeftLayout
    {
      // Mirroring needs both RightToLeft = Yes and RightToLeftLayout; either one alone leaves the
      // layout unmirrored.
      get { return RightToLeft == RightToLeft.Yes && RightToLeftLayout; }
    }

    internal ButtonLayoutEnum EffectiveTabLayout
    {
      get
      {
        // In a mirrored layout, text-left and text-right are swapped so that text stays on the
        // same visual side relative to the image; other layouts pass through unchanged.
        if (TabLayout == ButtonLayoutEnum.TextOnLeft && IsRightToLeftLayout)
          return ButtonLayoutEnum.TextOnRight;
        if (TabLayout == ButtonLayoutEnum.TextOnRight && IsRightToLeftLayout)
          return ButtonLayoutEnum.TextOnLeft;
        return TabLayout;
      }
    }
    #endregion
  }
  #endregion
}
