/*
 * Builds the column-picker list: a bordered view whose root vertical panel stacks an optional
 * search box above a scrolling grid, four cells wide, holding one check box per grid column. The
 * presenter created in the constructor does the column logic. The view forwards check and search
 * events to it and reads its HiddenColumns to show or hide check boxes. Visibility changes only
 * mark the grid dirty, and the next paint rebuilds it with the visible items packed row by row.
 * Tab order cycles between the search box and the grid rows. The UIA provider is created on demand
 * when the window is asked for its root object.
 */
namespace C1.Win.BrateTra.ColumnPicker
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Automation.Provider;
  using System.Windows.Forms;
  using C1.Framework;
  using C1.Win.BrateTra.Theming;
  using C1.Win.C1Themes.Shared;

  /// <summary>
  /// Implements the ColumnPicker List view.
  /// </summary>
  internal class ColumnPickerListView : XView, IColumnPickerListView
  {
    /// <summary>
    /// Receives item checks and search text, and supplies ColumnItems and HiddenColumns; it is
    /// created with this view and the grid.
    /// </summary>
    private ColumnPickerListPresenter _presenter;
    /// <summary>
    /// The grid cell (X = cell index in the row, Y = row) where AddColumnItemToGrid puts the next
    /// check box; it is reset to the origin whenever the grid is rebuilt.
    /// </summary>
    private Point _nextItemPos;
    /// <summary>
    /// Root element, also referenced by its own Layout to size the scroll panel under the search
    /// panel.
    /// </summary>
    private ColumnPanelWithAutoHeight _commonPanel;
    private BrateTraBase _flexGrid;
    /// <summary>
    /// Set after the first paint has placed focus; ReleaseResources clears it so the next paint
    /// focuses again.
    /// </summary>
    private bool _viewShown;
    /// <summary>
    /// Set by UpdateItemsVisible so OnPaint rebuilds the grid even when no item is now hidden, e.g.
    /// after every hidden item was shown again.
    /// </summary>
    private bool _gridRebuildPending;

    #region ** properties
    internal bool Initialized
    {
      get;
      private set;
    }

    internal UiaColumnPickerListView UiaColumnPickerListView
    {
      get;
      private set;
    }

    internal ListScrollBarPanel ScrollPanel
    {
      get;
      private set;
    }

    internal ColumnPickerSearch SearchPanel
    {
      get;
      private set;
    }

    internal GridPanel GridColumns
    {
      get;
      private set;
    }
    
    /// <summary>
    /// Maps each grid column to its check box; the enumeration order of this map decides the order
    /// items take when the grid is rebuilt.
    /// </summary>
    internal Dictionary<Column, CheckBoxButtonWithEvents> GridColumnItems
    {
      get;
      private set;
    }

    internal Point NextItemPos
    {
      get
      {
        return _nextItemPos;
      }
    }

    #endregion

    #region ** events
    internal event EventHandler ScrollChanged;
    internal event BoundsChangedHandler BoundsChanged;
    /// <summary>
    /// Raised with the check box as sender when it is created by AddItem or shown again by
    /// UpdateItemsVisible; ColumnItemRemoved is raised when one is hidden.
    /// </summary>
    internal event EventHandler ColumnItemAdded;
    internal event EventHandler ColumnItemRemoved;
    #endregion

    #region ** ctor

    /// <summary>
    /// Instantiates a new instance of the <see cref="ColumnPickerListView" />
    /// class.
    /// </summary>
    /// <param name="flexGrid">Related flexgrid</param>
    internal ColumnPickerListView(BrateTraBase flexGrid)
    {
      _flexGrid = flexGrid;
      _presenter = new ColumnPickerListPresenter(this, _flexGrid);
    }

    #endregion

    #region ** IXView implementation

    /// <summary>
    /// Gets the default size of the view
    /// </summary>
    public Size ViewDefaultSize
    {
      get
      {
        // 446 x 214 logical pixels scaled to the device DPI; the root panel keeps this size to fix
        // the scroll panel height.
        return LogicalToDeviceUnits(new Size(446, 214));
      }
    }
    #endregion

    #region ** IColumnPickerListView implementation

    /// <summary>
    /// Gets the column items of the view.
    /// </summary>
    public IList<ColumnPickerItemBase> ColumnItems
    {
      get
      {
        return _presenter.ColumnItems;
      }
    }

    /// <summary>
    /// Must run before members that use GridColumnItems, ScrollPanel or the grid. Initialized is
    /// set last, so UpdateItemsVisible ignores calls made while this is still running.
    /// </summary>
    public void Initialize(object theme = null)
    {
      GridColumnItems = new Dictionary<Column, CheckBoxButtonWithEvents>();

      // Start placing items at row 0, cell 0.
      _nextItemPos = new Point();

      BorderStyle = BorderStyle.FixedSingle;
      // Only the width auto-sizes; the height follows from ViewDefaultSize in
      // ColumnPanelWithAutoHeight.
      AutoSizeElement = AutoSizeElement.Width;
      ScrollBars = ScrollBars.None;
      Dock = DockStyle.Fill;
      this.HandleElementFocus = true;

      // The DPI-based border width lets the panel subtract both borders from the default height
      // when it lays out the scroll panel.
      _commonPanel = new ColumnPanelWithAutoHeight 
      { 
        Style = new C1.Framework.Style { HorizontalAlignment = C1.Framework.Alignment.Near },
        Orientation = Orientation.Vertical,
        ViewBorderWidth = C1.Win.Util.DpiHelper.GetBorderSize(this.GetDeviceDpi()).Width,
        ViewDefaultSize = this.ViewDefaultSize
      };
      
      Element = _commonPanel;

      ScrollPanel = new ListScrollBarPanel()
      {
        Style = new C1.Framework.Style { HorizontalAlignment = Alignment.Near }
      };
      // Vertical scrolling is re-raised as ScrollChanged.
      ScrollPanel.ScrollBarVertical.ValueChanged += new EventHandler(ScrollBarVertical_ValueChanged);
      _commonPanel.Children.Add(ScrollPanel);
      // The root panel needs this reference to set the scroll panel's height and width in its
      // Layout.
      _commonPanel.ScrollPanel = ScrollPanel;

      _presenter.Initialize();
      // A null theme leaves the default styles in place, because ApplyTheme returns at once.
      this.ApplyTheme(theme);

      // Init UIA
      if (UiaColumnPickerListView != null)
      {
        // A provider created by WM_GETOBJECT before initialization is initialized here, since
        // CreateUiaColumnPickerListView only initializes it once Initialized is true.
        UiaColumnPickerListView.Initialize();
      }

      Initialized = true;
    }

    private void ScrollBarVertical_ValueChanged(object sender, EventArgs e)
    {
      ScrollChanged?.Invoke(this, EventArgs.Empty);
    }

    private void TextBoxSearch_TextChanged(object sender, EventArgs e)
    {
      SearchColumns(SearchPanel.TextBoxSearch.Text);
    }

    /// <summary>
    /// When keyboard focus reaches a check box that is not fully inside the scroll viewport, the
    /// viewport is scrolled to it.
    /// </summary>
    private void ColumnItem_GotFocus(object sender, EventArgs e)
    {
      var item = (CheckBoxButtonElement)sender;
      
      if (!IsElementOnScreen(item))
      {
        ScrollToElement(item);
      }
    }

    private void ColumnItem_CheckedChanged(object sender, EventArgs e)
    {
      var columnItem = (CheckBoxButtonElement)sender;
      // Reverse lookup by value through a linear scan; a sender that is not in the map yields the
      // default key.
      Column column = GridColumnItems.FirstOrDefault(x => x.Value == columnItem).Key;

      _presenter.OnItemChecked(column);
    }

    private void SearchColumns(string value)
    {
      _presenter.OnSearchColumns(value);
    }

    /// <summary>
    /// When the grid is dirty and a rebuild is needed, the grid is rebuilt before base painting. On
    /// the first paint after initialization, focus goes to the search box, or to the first check
    /// box if there is no search panel.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      // Fix for the rendering bug of controls in GridPanel
      if (GridColumns.IsDirty)
      {
        // If every item is visible and no change is pending, the existing grid layout is kept.
        var hiddenItemsCount = GridColumnItems.Values.Count(x => !x.Visible);
        if (hiddenItemsCount > 0 || _gridRebuildPending)
        {
          RecreateGridColumns();
          _gridRebuildPending = false;
        }
      }

      base.OnPaint(e);

      if (!_viewShown)
      {
        if (SearchPanel != null)
        {
          SearchPanel.TextBoxSearch.Focus();
        }
        else if (GridColumnItems.Count > 0)
        {
          GridColumnItems.First().Value.Focus();
        }
        _viewShown = true;
      }
    }

    protected override void OnRightToLeftChanged(EventArgs e)
    {
      base.OnRightToLeftChanged(e);
      // Mirrors the control's right-to-left setting into the element tree.
      this.Element.RightToLeft = RightToLeft == RightToLeft.Yes;
    }

    /// <summary>
    /// Answers the UIA root-object request with this view's provider and creates the provider first
    /// if needed; in design mode the message goes to the base handler.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      // Process generating UIA provider (lParam == AutomationInteropProvider.RootObjectId)
      if (m.Msg == NativeMethods.WM.GETOBJECT && m.LParam == (IntPtr)(int)NativeMethods.UiaObjId.UiaRootObjectId && !this.DesignMode)
      {
        CreateUiaColumnPickerListView();

        m.Result = AutomationInteropProvider.ReturnRawElementProvider(
          this.Handle, m.WParam, m.LParam, this.UiaColumnPickerListView);
        return;
      }

      base.WndProc(ref m);
    }

    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      // The bounds are captured before the change so handlers get both old and new bounds; the
      // event fires on every call, even when nothing moved.
      var oldBounds = Bounds;
      base.SetBoundsCore(x, y, width, height, specified);
      BoundsChanged?.Invoke(this, new BoundsChangedEventArgs(oldBounds, this.Bounds));
    }

    /// <summary>
    /// Gets the next element in the specified direction which is eligible
    /// to receive focus.
    /// </summary>
    /// <remarks>The implementation only goes one level deep into elements
    /// to look for focusable elements.</remarks>
    /// <param name="e">The current element</param>
    /// <param name="forward">Set to true to specify <b>Tab</b> order,
    /// <b>Shift+Tab</b> order otherwise.</param>
    /// <param name="tabStopOnly">Set to only take into account focusable
    /// elements that are marked as their <see cref="Element"/> can be
    /// focused using the <b>TAB</b> key.</param>
    /// <param name="nested">Set to scan for element inside child elements.
    /// </param>
    /// <param name="wrap">Set to wrap around if no indices are left
    /// in the specified direction.</param>
    protected override Element GetNextElement(Element e, bool forward, bool tabStopOnly,
      bool nested, bool wrap)
    {
      Element next = null;

      // The children of GridColumns are rows of check boxes. Tab from the search box goes to the
      // first item of the first row, and Shift+Tab goes to the last item of the last row.
      if (SearchPanel != null && e == SearchPanel.TextBoxSearch)
      {
        if (forward)
        {
          next = GridColumns.Children[0].Children[0];
        }
        else
        {
          var column = GridColumns.Children[GridColumns.Children.Count - 1];
          next = column.Children[column.Children.Count - 1];
        }
      }
      else if (e != null && e.Parent != null)
      {
        var item = e.Parent as GridRow;

        if (item != null)
        {
          if (forward)
          {
            // Tab from the last item in a row goes to the first item of the next row; e.g. in a
            // four-cell grid, from row 0 cell 3 to row 1 cell 0.
            if (item.Children.IndexOf(e) == item.Children.Count - 1)
            {
              Element column = null;

              // After the last row, Tab goes to the search box if there is one; otherwise it wraps
              // to the first row.
              if (item.Parent.Children.IndexOf(item) == item.Parent.Children.Count - 1)
              {
                if (SearchPanel != null)
                {
                  return SearchPanel.TextBoxSearch;
                }
                column = item.Parent.Children[0];
              }
              else
              {
                column = item.Parent.Children[item.Parent.Children.IndexOf(item) + 1];
              }

              next = column.Children[0];
            }
            else
            {
              // Within a row, the base order decides the next element.
              next = base.GetNextElement(e, forward, tabStopOnly, nested, wrap);
            }
          }
          else
          {
            // Shift+Tab mirrors Tab: from a row's first item it goes to the previous row's last
            // item, and from the first row it goes to the search box, or wraps to the last row.
            if (item.Children.IndexOf(e) == 0)
            {
              Element column = null;

              if (item.Parent.Children.IndexOf(item) == 0)
              {
                if (SearchPanel != null)
                {
                  return SearchPanel.TextBoxSearch;
                }
                column = item.Parent.Children[item.Parent.Children.Count - 1];
              }
              else
              {
                column = item.Parent.Children[item.Parent.Children.IndexOf(item) - 1];
              }

              next = column.Children[column.Children.Count - 1];
            }
            else
            {
              next = base.GetNextElement(e, forward, tabStopOnly, nested, wrap);
            }
          }
        }
        else
        { 
          next = base.GetNextElement(e, forward, tabStopOnly, nested, wrap);
        }
      }
      else
      {
        next = base.GetNextElement(e, forward, tabStopOnly, nested, wrap);
      }

      return next;
    }
    #endregion

    #region ** public members

    /// <summary>
    /// The provider is created once and reused; it is initialized only when the view is already
    /// initialized.
    /// </summary>
    internal void CreateUiaColumnPickerListView()
    {
      if (UiaColumnPickerListView == null)
      {
        UiaColumnPickerListView = new UiaColumnPickerListView(this, _flexGrid.GridUiaElement);
      }

      if (this.Initialized)
      {
        UiaColumnPickerListView.Initialize();
      }
    }

    /// <summary>
    /// Item bounds are relative to their row, so the grid top and the row top are added to get
    /// scroll-content coordinates. For example, an item at Y=10 in a row whose Top is 60, in a grid
    /// whose Top is 0, is tested at Y=70. The item must be fully contained, unless partOfElement is
    /// set; then any overlap counts.
    /// </summary>
    public bool IsElementOnScreen(Element element, bool partOfElement = false)
    {
      var itemBounds = element.Bounds;
      itemBounds.Offset(0, GridColumns.Top);
      itemBounds.Offset(0, element.Parent.Top);

      bool elementVisible = ScrollPanel.ContentBounds.Contains(itemBounds);

      if (partOfElement)
      {
        bool partOfElementVisible = ScrollPanel.ContentBounds.IntersectsWith(itemBounds);
        return elementVisible || partOfElementVisible;
      }

      return elementVisible;
    }

    public void ScrollToElement(CheckBoxButtonElement gridItem)
    {
      ScrollPanel.ScrollablePanel.ScrollIntoView(gridItem);
    }

    public void ScrollToElement(Column column)
    {
      // The dictionary indexer throws KeyNotFoundException for a column that has no item.
      var gridItem = GridColumnItems[column];
      ScrollToElement(gridItem);
    }

    /// <summary>
    /// Values outside 0-100 are ignored. The scroll value is truncated, e.g. Maximum 250 at 33.3
    /// gives 83.
    /// </summary>
    public void SetScrollPercent(double percent /*range 0-100*/)
    {
      if (percent < 0 || percent > 100)
      {
        return;
      }
          
      ScrollPanel.ScrollBarVertical.Value = (int)(ScrollPanel.ScrollBarVertical.Maximum * percent / 100);
    }

    /// <summary>
    /// Inserted at index 0 so it sits above the scroll panel; the root panel also gets a reference
    /// so it can subtract its height. Every text change runs a search through the presenter.
    /// </summary>
    public void CreateSearchPanel()
    {
      SearchPanel = new ColumnPickerSearch();
      SearchPanel.Initialize();
      _commonPanel.Children.Insert(0, SearchPanel);
      _commonPanel.SearchPanel = SearchPanel;
      
      SearchPanel.TextBoxSearch.TextChanged += new EventHandler(TextBoxSearch_TextChanged);
    }

    /// <summary>
    /// Four cells per row and ceil(count / 4) rows: 9 items give 3 rows, and 0 give 0 rows. The new
    /// grid replaces the old one as the scroll content.
    /// </summary>
    public void CreateGrid(int columnsCount)
    {
      int rowCount = (int)(Math.Ceiling(columnsCount/4d));

      GridColumns = new GridPanel(rowCount, 4);
      GridColumns.HitTestable = true;
      ScrollPanel.ContentElement = GridColumns;
    }

    /// <summary>
    /// The initial check state comes from column.Visible and the label from column.Caption.
    /// Dictionary.Add throws on a duplicate column. The grid must still have a free cell at
    /// _nextItemPos.
    /// </summary>
    public void AddItem(Column column)
    {
      var gridItem = new CheckBoxButtonWithEvents()
      {
        Style = new C1.Framework.Style
        {
          HorizontalAlignment = C1.Framework.Alignment.Spread, // the framework names stretching Spread
          VerticalAlignment = C1.Framework.Alignment.Center,
          Margins = LogicalToDeviceUnits(5)
        },
        Checked = column.Visible,
        Text = column.Caption,
        Focusable = true
      };
      gridItem.GotFocus += new EventHandler(ColumnItem_GotFocus);
      
      var gridItemText = gridItem.GetTextElement();
      // SetItemSelected, ApplyTheme and ResetStyles cast this style to SelectionStyle, so every
      // item's text element must carry one.
      gridItemText.Style = new SelectionStyle()
      {
        Margins = LogicalToDeviceUnits(2)
      };
      
      gridItem.CheckedChanged += new EventHandler(ColumnItem_CheckedChanged);
      GridColumnItems.Add(column, gridItem);

      AddColumnItemToGrid(gridItem);

      ColumnItemAdded?.Invoke(gridItem, EventArgs.Empty);
    }

    /// <summary>
    /// Compares each check box with the presenter's hidden columns and raises an event only when an
    /// item's visibility changes. The grid itself is rebuilt later, in OnPaint.
    /// </summary>
    public void UpdateItemsVisible()
    {
      if (!Initialized)
      {
        return;
      }

      // The hidden columns are copied to a list once, before the loop.
      var source = _presenter.HiddenColumns.ToList();
      bool needUpdate = false;

      foreach (var gridItemKvp in GridColumnItems)
      {
        bool visible = !source.Contains(gridItemKvp.Key);

        if(!visible && gridItemKvp.Value.Visible)
        {
          // hide
          gridItemKvp.Value.Visible = false;
          ColumnItemRemoved?.Invoke(gridItemKvp.Value, EventArgs.Empty);
          needUpdate = true;
        }
        else if(visible && !gridItemKvp.Value.Visible)
        {
          // show
          gridItemKvp.Value.Visible = true;
          ColumnItemAdded?.Invoke(gridItemKvp.Value, EventArgs.Empty);
          needUpdate = true;
        }
      }

      if (needUpdate)
      {
        _gridRebuildPending = true;
        GridColumns.SetDirty();
      }
    }

    #endregion

    #region ** private members

    /// <summary>
    /// Detaches every item from the old rows, then builds a grid sized for the visible items only
    /// and places them again in map order. Base finalization is off for all items while they are
    /// detached.
    /// </summary>
    private void RecreateGridColumns()
    {
      var columnItemList = GridColumnItems.Values.ToList();
      columnItemList.ForEach(x => x.FinalizeEnabled = false);

      foreach (Element gridRow in GridColumns.Children)
      {
        gridRow.Children.Clear();
      }

      // Finalization is turned back on only after the rows have been emptied.
      columnItemList.ForEach(x => x.FinalizeEnabled = true);

      // The lazy query is evaluated twice, for the count and for the loop; both passes see the
      // same Visible flags.
      var visibleItems = GridColumnItems.Values.Where(x => x.Visible);
      CreateGrid(visibleItems.Count());
      _nextItemPos = new Point();
      
      foreach (var gridItem in visibleItems)
      {
        AddColumnItemToGrid(gridItem);
      }
    }

    /// <summary>
    /// Fills the grid row by row. For example, in a four-cell grid, (X=3, Y=0) is followed by (X=0,
    /// Y=1).
    /// </summary>
    private void AddColumnItemToGrid(CheckBoxButtonWithEvents columnItem)
    {
      GridColumns[_nextItemPos.Y, _nextItemPos.X].Element = columnItem;

      if (_nextItemPos.X == GridColumns.Columns.Count - 1)
      {
        _nextItemPos.X = 0;
        _nextItemPos.Y++;
      }
      else
      {
        _nextItemPos.X++;
      }
    }

    #endregion

    /// <summary>
    /// Marks or unmarks a column's caption through its SelectionStyle, then invalidates it to
    /// repaint.
    /// </summary>
    public void SetItemSelected(Column column, bool value)
    {
      var element = GridColumnItems[column].GetTextElement();
      var style = (SelectionStyle)element.Style;
      style.SetSelected(value);
      element.Invalidate();
    }

    /// <summary>
    /// Disposes the styles created by this view, unhooks the focus handlers and drops the UIA
    /// provider. It then resets the flags, so UpdateItemsVisible does nothing until the next
    /// Initialize, and the next paint places focus again.
    /// </summary>
    public void ReleaseResources()
    {
      Element.Style?.Dispose();
      Element = null;

      ScrollPanel.Style?.Dispose();
      SearchPanel?.Style?.Dispose();
      SearchPanel?.TextBoxSearch.Style?.Dispose();
      SearchPanel?.Children.Clear();

      foreach (var gridColumnItem in GridColumnItems.Values)
      {
        gridColumnItem.GotFocus -= new EventHandler(ColumnItem_GotFocus);

        TextElement gridItemText = gridColumnItem.GetTextElement();
        gridItemText.Style?.Dispose();
        gridColumnItem.Style?.Dispose();
      }

      var children = ScrollPanel.ScrollBarVertical.Children.Cast<Element>().ToList();
      children.ForEach(x => x.Style?.Dispose());

      this.UiaColumnPickerListView?.ReleaseResources();
      this.UiaColumnPickerListView = null;

      this.Initialized = false;
      _viewShown = false;
    }

    /// <summary>
    /// Reads colors and the font from the theme, with system values as fallbacks. A null theme or a
    /// missing root element leaves every style unchanged.
    /// </summary>
    public void ApplyTheme(object theme)
    {
      if (theme == null)
      {
        return;
      }

      var themeProxy =  new C1ThemeProxy(theme);
        
      if (themeProxy == null)
      {
        return;
      }

      if (this.Element == null)
      {
        return;
      }

      this.BorderColor = themeProxy.GetColor(@"BaseThemeProperties\Styles\Content\BorderColor", SystemColors.ActiveBorder);
      this.Element.Style.BackColor = themeProxy.GetColor(@"WinForms\Containers\BackColor", SystemColors.Control);
      this.Element.Style.ForeColor = themeProxy.GetColor(@"WinForms\Containers\ForeColor", SystemColors.ControlText);

      _commonPanel.Style.Font = themeProxy.GetFont(@"WinForms\Containers\Font", Control.DefaultFont);

      // The search panel takes the root colors and the view's border color.
      if (SearchPanel != null)
      {
        SearchPanel.Style.BackColor = this.Element.Style.BackColor;
        SearchPanel.Style.ForeColor = this.Element.Style.ForeColor;
        SearchPanel.Style.BorderColor = this.BorderColor;
      }

      // Old scroll bar element styles are disposed before the theme's styles are applied.
      var children = ScrollPanel.ScrollBarVertical.Children.Cast<Element>().ToList();
      children.ForEach(x => x.Style?.Dispose());
      var scrollBarStyles = new Win.Shared.Themes.ScrollBarElementStyles();
      scrollBarStyles.StoreScrollBarElementStyles(theme, @"BaseThemeProperties\ScrollBars");
      scrollBarStyles.ApplyScrollBarElementStyles(ScrollPanel.ScrollBarVertical);

      // Each caption gets the theme's selection colors, used by SetItemSelected.
      foreach (var gridItem in GridColumnItems.Values)
      {
        var gridItemText = gridItem.GetTextElement();
        var gridItemStyle = (SelectionStyle)gridItemText.Style;
        gridItemStyle.SetSelectionColors(
          themeProxy.GetColor(@"BrateTra\ColumnContextMenu\MenuItem\SelectedBackColor", SystemColors.Highlight),
          themeProxy.GetColor(@"BaseThemeProperties\Styles\Highlight\ForeColor", SystemColors.HighlightText));
      }
    }

    /// <summary>
    /// Restores system colors and default fonts; the border color is reset even when there is no
    /// root element.
    /// </summary>
    public void ResetStyles()
    {
      this.BorderColor = SystemColors.ActiveBorder;
      
      if (this.Element == null)
      {
        return;
      }

      this.Element.Style.BackColor = SystemColors.Control;
      this.Element.Style.ForeColor = SystemColors.ControlText;

      if (SearchPanel != null)
      {
        SearchPanel.Style.BackColor = this.Element.Style.BackColor;
        SearchPanel.Style.ForeColor = this.Element.Style.ForeColor;
        SearchPanel.Style.Font = Control.DefaultFont;
      }


      var children = ScrollPanel.ScrollBarVertical.Children.Cast<Element>().ToList();
      children.ForEach(x => x.Style?.Dispose());
      var scrollBarStyles = new Win.Shared.Themes.ScrollBarElementStyles();
      scrollBarStyles.ApplyScrollBarElementStyles(ScrollPanel.ScrollBarVertical);

      // Each caption returns to the default font and the system highlight colors.
      foreach (var gridItem in GridColumnItems.Values)
      {
        var gridItemText = gridItem.GetTextElement();
        var gridItemStyle = (SelectionStyle)gridItemText.Style;
        gridItemStyle.Font = Control.DefaultFont;
        gridItemStyle.SetSelectionColors(SystemColors.Highlight, SystemColors.HighlightText);
      }
    }

    /// <summary>
    /// Handler type for BoundsChanged, carrying the old and new bounds.
    /// </summary>
    internal delegate void BoundsChangedHandler(object sender, BoundsChangedEventArgs e);
  }

  /// <summary>
  /// Gives the scroll panel a fixed height: the default view height minus both borders and the
  /// search panel height. For example, 214 - 2 x 1 - 30 = 182 with a border of 1 and a search panel
  /// 30 high. Its width matches the panel content width.
  /// </summary>
  internal class ColumnPanelWithAutoHeight : ColumnPanel
  {
    internal ScrollBarPanel ScrollPanel;
    internal ColumnPickerSearch SearchPanel;
    internal Size ViewDefaultSize;
    internal int ViewBorderWidth;

    public override void Layout(Graphics g)
    {
      if (this.IsDirty)
      {
        if (SearchPanel != null)
        {
          // The search panel is laid out first so that its Height is current before it is
          // subtracted.
          SearchPanel.Layout(g);
        }

        // Change height
        this.ScrollPanel.Height = this.ViewDefaultSize.Height - this.ViewBorderWidth * 2 - (this.SearchPanel != null ? SearchPanel.Height : 0);
        // and width: this framework's column panel leaves a child at its own width, and the scroll panel fits its content
        // to its width
        this.ScrollPanel.Width = this.ContentBounds.Width;
      }

      base.Layout(g);
    }
  }

  /// <summary>
  /// Sets the scroll steps from the scroll range and fits the content width to the space left
  /// beside the vertical scroll bar.
  /// </summary>
  internal class ListScrollBarPanel : ScrollBarPanel
  {
    public override void Layout(Graphics g)
    {
      if (this.IsDirty && this.ContentElement != null)
      {
        // Change small change and large change
        if (this.ContentElement.Height > 0)
        {
          // Integer division: Maximum 400 gives steps of 20 and 40, and a Maximum below 20 gives a
          // SmallChange of 0.
          this.ScrollBarVertical.SmallChange = this.ScrollBarVertical.Maximum / 20;
          this.ScrollBarVertical.LargeChange = this.ScrollBarVertical.Maximum / 10;
        }

        // Fit the content width to the panel
        this.ContentElement.Width = this.Width - this.Children[1].Width - this.ContentElement.RenderStyle.Padding.Width;
      }

      base.Layout(g);
    }
  }

  /// <summary>
  /// Check box that reports focus and enabled-state changes as events, and whose base finalization
  /// runs only when FinalizeEnabled is true (false by default).
  /// </summary>
  internal class CheckBoxButtonWithEvents : CheckBoxButtonElement
  {
    internal event EventHandler FocusChanged;
    internal event EventHandler GotFocus;
    internal event EventHandler EnabledChanged;

    internal bool FinalizeEnabled
    {
      get;
      set;
    }

    public override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);

      // FocusChanged is raised before GotFocus.
      FocusChanged?.Invoke(this, EventArgs.Empty);
      GotFocus?.Invoke(this, EventArgs.Empty);
    }

    public override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      FocusChanged?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnStateChanged(Element.ElementFlags oldFlags)
    {
      base.OnStateChanged(oldFlags);

      var elementEnablFlag = ElementFlags.Enabled;
      // The enabled state before the change, compared with the current flag so the event fires
      // only on a real change.
      bool oldValue = (oldFlags & elementEnablFlag) == elementEnablFlag;
      bool newValue = GetFlags(elementEnablFlag);
      if(oldValue != newValue)
      {
        EnabledChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    protected override void FinalizeUI()
    {
      if (FinalizeEnabled)
      {
        base.FinalizeUI();
      }
    }
  }
}
