namespace C1.WPF
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using System.Windows.Automation.Peers;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.Windows.Media.Animation;
  using System.Windows.Shapes;

  /// <summary>
  /// Represents an item in the C1TreeView control
  /// </summary>
  [TemplatePart(Name = HeaderPanelElementName, Type = typeof(Grid))]
  [TemplatePart(Name = HeaderElementName, Type = typeof(ContentControl))]
  [TemplatePart(Name = ExpandButtonElementName, Type = typeof(ToggleButton))]
  [TemplatePart(Name = ChildrenPanelElementName, Type = typeof(ItemsPresenter))]
  [TemplatePart(Name = HeaderPanelContainerElementName, Type = typeof(Grid))]
  [TemplateVisualState(Name = "Expanded", GroupName = "ExpandedStatesStates")]
  [TemplateVisualState(Name = "Collapsed", GroupName = "ExpandedStatesStates")]
  [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
  [TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
  public class C1TreeViewItem : C1HierarchicalPresenter
  {
    //To validate if need to ensure visible
    private bool _ensureVisible, _isEditing;
    //To control taphelper that manages tapping events of the items
    private C1TapHelper _tapHelper;
    private C1TreeViewPanel _panel;

    internal static readonly DependencyProperty ShowLinesProperty = DependencyProperty.Register("ShowLines", typeof(bool), typeof(C1TreeViewItem), new PropertyMetadata(false, new PropertyChangedCallback(ShowLinesChanged)));
    internal static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(ItemPosition), typeof(C1TreeViewItem), new PropertyMetadata(ItemPosition.Normal, new PropertyChangedCallback(IsLastItemChanged)));

    #region PROTECTED
    /// <summary>
    /// Returns class-specific AutomationPeer subclass to customize UIAutomation support for C1TreeViewItem.
    /// If one is already present, returns the existing one.
    /// </summary>
    /// <returns>The class-specific AutomationPeer subclass AutomationPeer.</returns>
    protected override AutomationPeer OnCreateAutomationPeer()
    {
      if (_peer == null)
      {
        _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TreeViewItem), TreeView);
      }
      return _peer != null ? _peer : base.OnCreateAutomationPeer();
    }
    private AutomationPeer _peer;

    /// <summary>
    /// Moves the item to its Expanded or Collapsed state.
    /// </summary>
    /// <param name="useTransitions"></param>
    protected void ChangeVisualStateExpandedStates(bool useTransitions)
    {
      if (IsExpanded)
      {
        VisualStateHelper.GoToState(this, "Expanded", useTransitions);
      }
      else
      {
        VisualStateHelper.GoToState(this, "Collapsed", useTransitions);
      }
    }

    /// <summary>
    /// Moves the item to its Selected or Unselected state.
    /// </summary>
    /// <param name="useTransitions"></param>
    protected void ChangeVisualStateSelection(bool useTransitions)
    {
      if (IsSelected)
      {
        VisualStateHelper.GoToState(this, "Selected", useTransitions);
      }
      else
      {
        VisualStateHelper.GoToState(this, "Unselected", useTransitions);
      }
    }

    private void OnIsSelectedChanged(bool oldValue)
    {
      HandleIsSelectedPropertyChanged();
    }

    private void OnIsExpandedChanged(bool oldValue)
    {
      if (IsExpandedChanged != null)
        IsExpandedChanged(this, new PropertyChangedEventArgs<bool> { OldValue = oldValue, NewValue = IsExpanded });
      HandleIsExpandedPropertyChanged();
    }

    /// <summary>
    /// Gets the C1TreeView that the item is a part of
    /// </summary>
    public C1TreeView TreeView
    {
      get
      {
        if (RootPresenter != null)
        {
          if (RootPresenter is C1TreeView)
            return (C1TreeView)RootPresenter;
          else
            throw new InvalidOperationException("C1TreeViewItem must be descendant of a C1TreeView control");
        }
        else
          throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
      }
    }

    /// <summary>
    /// Gets the parent C1TreeViewItem if any, null otherwise
    /// </summary>
    public C1TreeViewItem ParentItem
    {
      get
      {
        if (ParentPresenter != null)
          return ParentPresenter as C1TreeViewItem;
        else
          throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
      }
    }

    /// <summary>
    /// Obsolete
    /// </summary>
    [Obsolete("The Parent property overload is obsolete, use the ParentItem property instead.")]
    public C1TreeViewItem Parent
    {
      get
      {
        return ParentItem;
      }
    }

    /// <summary>
    /// Returns true if the C1TreeViewPanel of the given item is null.
    /// </summary>
    /// <returns>Returns bool if the C1TreeViewPanel of the given item is null.</returns>
    internal bool IsNullOfPanel()
    {
      return _panel == null ? true : false;
    }

    /// <summary>
    /// Gets the C1TreeViewPanel associated with the item
    /// </summary>
    /// <returns>The items panel</returns>
    protected internal C1TreeViewPanel Panel
    {
      get
      {
        if (_panel == null)
        {
          try
          {
            _panel = this.GetItemsHost(true) as C1TreeViewPanel;
            if (_panel != null)
            {
              UpdateViewport();
            }
            return _panel;
          }
          catch (Exception)
          {
            return null;
          }
        }
        else
          return _panel;
      }
    }

    /// <summary>
    /// Specifies if the item has already been prepared by the ItemGenerator
    /// </summary>
    internal bool IsPrepared { get; set; }

    /// <summary>
    /// Gets the edit template of the item, or the one of the tree view if none is set
    /// </summary>
    internal DataTemplate ActualEditTemplate
    {
      get
      {
        return EditTemplate ?? TreeView.EditTemplate;
      }
    }
    #endregion PROTECTED

    #region PUBLIC

    /// <summary>
    /// Raised when the value of <see cref="IsExpanded"/> is changed
    /// </summary>
    [Obsolete("Use Expanding/Expanded and Collapsing/Collapsed events instead")]
    public event EventHandler<PropertyChangedEventArgs<bool>> IsExpandedChanged;

    /// <summary>
    /// Raised when the item is Expanding
    /// </summary>
    public event EventHandler<SourcedEventArgs> Expanding;

    /// <summary>
    /// Raised when the item is Expanded
    /// </summary>
    public event EventHandler<SourcedEventArgs> Expanded;

    /// <summary>
    /// Raised when the item is Collapsing
    /// </summary>
    public event EventHandler<SourcedEventArgs> Collapsing;

    /// <summary>
    /// Raised when the item is Collapsed
    /// </summary>
    public event EventHandler<SourcedEventArgs> Collapsed;

    /// <summary>
    /// Raised when the item is Clicked
    /// </summary>
    public event EventHandler<SourcedEventArgs> Click;

    /// <summary>
    /// Raises the <see cref="Expanding"/> event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnExpanding(SourcedEventArgs e)
    {
      if (Expanding != null) Expanding(this, e);
      TreeView.OnItemExpanding(e);
    }

    /// <summary>
    /// Raises the <see cref="Expanded"/> event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnExpanded(SourcedEventArgs e)
    {
      if (Expanded != null) Expanded(this, e);
      TreeView.OnItemExpanded(e);
    }

    /// <summary>
    /// Raises the <see cref="Collapsing"/> event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnCollapsing(SourcedEventArgs e)
    {
      if (Collapsing != null) Collapsing(this, e);
      TreeView.OnItemCollapsing(e);
    }

    /// <summary>
    /// Raises the <see cref="Collapsed"/> event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnCollapsed(SourcedEventArgs e)
    {
      if (Collapsed != null) Collapsed(this, e);
      TreeView.OnItemCollapsed(e);
    }

    /// <summary>
    /// Raises the <see cref="Click"/> event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnClick(SourcedEventArgs e)
    {
      if (Click != null) Click(this, e);
      TreeView.OnItemClick(e);
    }

    /// <summary>
    /// Callback invoked by TreeViewPanel when the item is cleared for virtualization.
    /// </summary>
    protected internal override void OnItemCleared(ItemPreparedEventArgs e)
    {
      base.OnItemCleared(e);

      TreeView.OnItemCleared(e);
    }

    /// <summary>
    /// Callback invoked by TreeViewPanel when the item is prepared for virtualization.
    /// </summary>
    protected internal override void OnItemPrepared(ItemPreparedEventArgs e)
    {
      base.OnItemPrepared(e);

      TreeView.OnItemPrepared(e);
    }
    #endregion

    #region Constructor

    static C1TreeViewItem()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TreeViewItem), new FrameworkPropertyMetadata(typeof(C1TreeViewItem)));
      Control.IsTabStopProperty.OverrideMetadata(typeof(C1TreeViewItem), new FrameworkPropertyMetadata(true));
    }

    private void SetCustomDefaultValues()
    {
      KeyDown += OnKeyDown;
      // Marking RequestBringIntoView handled stops WPF scrolling an ancestor ScrollViewer whenever
      // this item or a descendant takes focus. Scrolling is done instead by EnsureVisible and
      // BringIndexIntoView, which go through the tree's own panel.
      RequestBringIntoView += (s, e) => e.Handled = true; //disable default scrolling, it creates lags when using virtualization due to measuring and arranging too many items.
    }

    #region Virtualization

    internal void BringIndexIntoView(int index)
    {
      if (index > -1 && index < Items.Count)
      {
        if (Panel != null)
        {
          Panel.BringIntoView(index);
        }
      }
    }

    internal double MeasureItem(double availableHeight, double defaultItemHeight, ref bool isOutofView)
    {
      double height = defaultItemHeight;
      if (IsExpanded)
      {
        // The returned height covers the default height plus every child.
        for (int i = Items.Count - 1; i >= 0; i--)
        {
          //if children items are not measured then measure them
          if (Panel == null)
          {
            //PATCH: fix Panel null exception on measure pass before applytemplate
            Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
          }
          C1TreeViewItem container = Panel.ContainerFromIndex(i);
          double childHeight = container.MeasureItem(availableHeight, defaultItemHeight, ref isOutofView);
          height += childHeight;
          // availableHeight drops by the single child's height. Example: with available 100 and
          // children of 20 each, the first leaves 80 and the second 60.
          availableHeight -= childHeight;
          if (availableHeight < 0)
          {
            isOutofView = true;
            break;
          }
        }
      }
      return height;
    }

    internal void UpdateViewport()
    {
      if (_panel != null)
      {
        Panel.InvalidateMeasure();
      }
    }

    #endregion

    #region lineadjustment

    internal void LineAdjustment()
    {
      if (ShowLines == false)
        return;
      C1TreeViewLine treeViewItemLineControl = GetTemplateChild("ItemLine") as C1TreeViewLine;
      if (treeViewItemLineControl == null)
        return;
      treeViewItemLineControl.ApplyTemplate();
      var lineTreeViewItem = treeViewItemLineControl._elementLine as System.Windows.Shapes.Path;
      if (lineTreeViewItem != null)
      {
        double distance;
        // Every line shape is at least 20 units tall, even when the header measures shorter.
        // Example: a header 14 high gives distance 20 and a horizontal branch at y = 10.
        double minimumheight = 20;
        // Each case draws a vertical segment at x = 6.5 from m1 to p1, then a horizontal branch at
        // half height from x = 6.5 to x = 15. Exclusive draws only the upper half of the vertical,
        // Root draws from the bottom up to the middle, Last draws from the top down to the middle,
        // and Normal draws the full height.
        switch (Position)
        {
          case ItemPosition.Exclusive:
            distance = Math.Max(_elementHeader.DesiredSize.Height, minimumheight);
            lineTreeViewItem.Height = treeViewItemLineControl.Height = distance;
            lineTreeViewItem.Data = LineData(0, 0, distance * .5, distance * .5);
            break;
          case ItemPosition.Root:
            distance = Math.Max(_elementHeader.DesiredSize.Height, minimumheight);
            lineTreeViewItem.Height = treeViewItemLineControl.Height = Math.Max(_elementHeader.DesiredSize.Height, minimumheight);
            lineTreeViewItem.Data = LineData(distance, distance * .5, distance * .5, distance * .5);
            break;
          case ItemPosition.Last:
            distance = Math.Max(_elementHeader.DesiredSize.Height, minimumheight);
            lineTreeViewItem.Height = treeViewItemLineControl.Height = distance;
            lineTreeViewItem.Data = LineData(0, distance * .5, distance * .5, distance * .5);
            break;
          default:
            distance = Math.Max(_elementHeader.DesiredSize.Height, minimumheight);
            lineTreeViewItem.Height = treeViewItemLineControl.Height = distance;
            lineTreeViewItem.Data = LineData(0, distance, distance * .5, distance * .5);
            break;
        }
      }
    }

    /// <summary>
    /// Builds two figures: a vertical stroke at leftMargin from y = m1 to y = p1, and a stroke from
    /// (leftMargin, m2) to (gap, p2). The x positions 6.5 and 15 are fixed, so they have to match
    /// the expand button column in the template.
    /// </summary>
    private PathGeometry LineData(double m1, double p1, double m2, double p2)
    {
      double leftMargin = 6.5;
      double gap = 15;
      return new PathGeometry()
      {
        Figures = new PathFigureCollection() 
            {
                new PathFigure()
                {
                  StartPoint = new Point(leftMargin, m1),
                  Segments = new PathSegmentCollection() 
                    {
                        new PolyLineSegment()
                        {
                          Points = new PointCollection() 
                            {
                                new Point(leftMargin, p1)
                            }
                        }
                    }
                },
                new PathFigure()
                {
                  StartPoint = new Point(leftMargin, m2),
                  Segments = new PathSegmentCollection() 
                    {
                        new PolyLineSegment()
                        {
                          Points = new PointCollection() 
                            {
                                new Point(gap, p2)
                            }
                        }
                    }
                }
            }
      };
    }
    #endregion

    /// <summary>
    /// Invoked when <see cref="Header" /> is changing
    /// </summary>
    /// <param name="oldValue">The old value</param>
    /// <exclude/>
    protected override void OnHeaderChanged(object oldValue)
    {
      base.OnHeaderChanged(oldValue);

      if (_elementHeaderPresenter == null && _elementHeader != null)
      {
        _elementHeader.Content = Header;
      }
    }

    private void InitializeHeaderPart()
    {
      _elementHeader.IsTabStop = false;
      // ContentControl.Content does not inherit data context when explicitly sets a logical parent.
      // Force the correct behavior by explicitly removing associated header (from logical parent) and
      // assigning it back to the content property.
      if (_elementHeaderPresenter == null)
      {
        try
        {
          _elementHeader.Content = Header;
        }
        catch (Exception)
        {
          var element = Header as FrameworkElement;
          if (element != null)
          {
            element.RemoveFromParent();
            _elementHeader.Content = Header;
          }
        }
      }
    }

    protected override Size MeasureOverride(Size constraint)
    {
      if (PlatformIndependent.IsInDesignMode(this))
      {
        InvokeDeferredProperties();
      }
      // Child panels are invalidated on every measure so that virtualized children re-measure
      // along with this item.
      if (Panel != null) Panel.InvalidateMeasure();

      LineAdjustment();

      return base.MeasureOverride(constraint);
    }

    private void OnAfterApplyTemplate()
    {
      if (_templateLoadedProperly)
      {
        if (!PlatformIndependent.IsInDesignMode(this))
        {
          InvokeDeferredProperties();
        }
        ResetExpandButton();

        #region Click Events
        // EnsureVisible may have been called before the template was applied. It only set the flag
        // then, and the scroll and focus happen here.
        if (_ensureVisible)
        {
          EnsureVisible();
          _ensureVisible = false;
        }

        // Tap and hover handlers attach to HeaderPanelContainer when the template supplies it, and
        // fall back to HeaderPanel otherwise.
        var headerContainer = _elementHeaderPanelContainer ?? _elementHeaderPanel;
        Action initEvents = () =>
        {
          _tapHelper = new C1TapHelper(headerContainer, true);
          _tapHelper.Tapped += OnTapped;
          _tapHelper.DoubleTapped += OnDoubleTapped;
          headerContainer.MouseEnter += HeaderContainer_MouseEnter;
          headerContainer.MouseLeave += HeaderContainer_MouseLeave;
          headerContainer.TouchLeave += HeaderContainer_TouchLeave;
        };

        // Events are wired right away if the item is already loaded, and again on every Loaded.
        // Unloaded removes the mouse handlers and finalizes the tap helper, so a reload does not
        // stack handlers.
        if (IsLoaded)
          initEvents();

        // This lambda is added on every template application and is never removed. Each
        // re-template adds one more Loaded handler.
        Loaded += (a, b) => initEvents();

        Unloaded += (a, b) =>
        {
          headerContainer.MouseEnter -= HeaderContainer_MouseEnter;
          headerContainer.MouseLeave -= HeaderContainer_MouseLeave;
          headerContainer.TouchLeave -= HeaderContainer_TouchLeave;
          if (_tapHelper != null)
          {
            _tapHelper.FinalizeHelper();
          }
          _tapHelper = null;
        };
        #endregion
      }

      // The lines state is applied after dispatch, once the template's visual states are available
      // to GoToState.
      PlatformIndependent.C1BeginInvoke(this, () =>
      {
        ChangeVisualStateShowLines(false);
      });
    }

    private void HeaderContainer_TouchLeave(object sender, TouchEventArgs e)
    {
      ForceMouseOver = false;
    }

    void HeaderContainer_MouseLeave(object sender, MouseEventArgs e)
    {
      ForceMouseOver = false;
    }

    void HeaderContainer_MouseEnter(object sender, MouseEventArgs e)
    {
      ForceMouseOver = true;
    }

    private void InvokeDeferredProperties()
    {
      if (IsExpanded) { HandleIsExpandedPropertyChanged(); }
      if (IsSelected) { HandleIsSelectedPropertyChanged(); }
    }

    /// <summary>
    /// Check if the object passed for item is the his own container object
    /// </summary>
    /// <param name="item">An object to validate</param>
    /// <returns>True if the object is its own container</returns>
    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      return item is C1TreeViewItem;
    }

    /// <summary>
    /// Instantiate the container object
    /// </summary>
    /// <returns>A new instance of the container object</returns>
    protected override DependencyObject GetContainerForItemOverride()
    {
      return new C1TreeViewItem();
    }

    /// <summary>
    /// Called when a item being represented by a container is being cleared
    /// </summary>
    /// <param name="element">An instance of the item container</param>
    /// <param name="item">The item represented by the container</param>
    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
      base.ClearContainerForItemOverride(element, item);

      TreeView.UnregisterDragSource(element as C1TreeViewItem);
      if (element is C1TreeViewItem)
        (element as C1TreeViewItem).IsPrepared = false;
      TreeView.ClearSelection(element);
    }

    /// <summary>
    /// Called when TreeViewItemContainerGenerator has verified that an item contain its own container.
    /// </summary>
    /// <param name="element">An instance of the item container</param>
    /// <param name="item">The item represented by the container</param>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      base.PrepareContainerForItemOverride(element, item);
      var treeItem = element as C1TreeViewItem;
      TreeView.RegisterDragSource(treeItem);

      // In virtualizing mode a child with no panel yet gets an items panel template and an
      // immediate measure, so its Panel exists before MeasureItem or scrolling uses it.
      if (this.TreeView.IsVirtualizing && treeItem.IsNullOfPanel())
      {
        this.TreeView.CreateItemsPanelTemplate(treeItem);
        treeItem.Measure(this.DesiredSize);
      }

      var fElement = element as FrameworkElement;
      if (fElement != null)
      {
        fElement.SetBinding(Control.ForegroundProperty, this, tvi => tvi.Foreground);
        fElement.SetBinding(SelectedBackgroundProperty, this, tvi => tvi.SelectedBackground);
        fElement.SetBinding(MouseOverBrushProperty, this, tvi => tvi.MouseOverBrush);

        var child = fElement as C1TreeViewItem;
        if (child != null)
        {
          child.SetBinding(ShowLinesProperty, this, x => x.ShowLines);
          child.SetBinding(LineStrokeProperty, this, x => x.LineStroke);
          child.SetBinding(LineThicknessProperty, this, x => x.LineThickness);
          child.SetBinding(LineDashArrayProperty, this, x => x.LineDashArray);
          // The child becomes Last only when it is the final item in Items. When a new last child
          // arrives, the previous last child is set back to Normal so only one item draws the
          // closing line.
          child.Position = Items[Items.Count - 1] == item ? ItemPosition.Last : ItemPosition.Normal;
          if (child.Position == ItemPosition.Last && Items.Count > 1)
          {
            // reset position style for last element
            if (TreeViewItemFromIndex(Items.Count - 2) != null)
              TreeViewItemFromIndex(Items.Count - 2).Position = ItemPosition.Normal;
          }
        }
      }

    }

    /// <summary>
    /// Provides class handling for the MouseLeftButtonDown routed event that occurs when the left mouse button is pressed while the mouse pointer is over this control.
    /// </summary>
    /// <param name="e">The event data for the event.</param>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      // Marking the press handled stops it bubbling to parent items, so one press affects only the
      // innermost item.
      e.Handled = true;
    }

    /// <summary>
    /// Shows or hides the nodes of the treeviewitem
    /// </summary>
    protected virtual void OnExpandButtonClick()
    {
      if (_elementExpandButton.IsChecked == true)
      {
        Expand();
      }
      else
      {
        Collapse();
      }
    }

    /// <summary>
    /// This is a deep copy of Header and IsExpanded only; other properties are not copied. Every
    /// entry in item.Items must be a C1TreeViewItem, or the cast throws.
    /// </summary>
    internal C1TreeViewItem Clone(C1TreeViewItem item)
    {
      if (item != null)
      {
        C1TreeViewItem clone = new C1TreeViewItem() { Header = item.Header, IsExpanded = item.IsExpanded };

        for (int i = 0; i < item.Items.Count; i++)
        {
          var c = Clone((C1TreeViewItem)item.Items[i]);
          clone.Items.Add(c);
        }
        return clone;
      }

      return null;
    }

    #region Tap Events
    /// <summary>
    /// If the item is not in edit mode, updates the selection and raises the Click event
    /// </summary>
    /// <param name="e">Mouse or touch details</param>
    protected internal virtual void OnTapped(object sender, C1TappedEventArgs e)
    {
      // A press that started on the expand button is left to the toggle. It neither selects nor
      // raises Click.
      UIElementEx.TryCaptureMouse(this);
      bool originalSourceIsExpandButton = e.OriginalSource == _elementExpandButton;

      if (originalSourceIsExpandButton)
        return;

      if (_isEditing)
      {
        return;
      }

      TreeView.HandleSelectionChanging(this);

      var eargs = new SourcedEventArgs() { Source = this };
      OnClick(eargs);

      // Depending on ExpandOnClick, a single tap toggles expansion here, or a double tap toggles
      // it in OnDoubleTapped; never both.
      if (TreeView.ExpandOnClick && HasItems)
      {
        IsExpanded = !IsExpanded;
      }
    }

    private void OnDoubleTapped(object sender, C1TappedEventArgs e)
    {
      if (!TreeView.ExpandOnClick && HasItems)
      {
        IsExpanded = !IsExpanded;
      }
    }

    protected virtual void OnKeyDown(object sender, KeyEventArgs e)
    {
      // Keys go to the tree first. An unhandled key moves focus to the search text box.
      TreeView.OnKeyDown(new C1KeyEventArgs(e));
      if (!e.Handled)
      {
        TreeView.SetSearchTextBoxFocus();
      }
    }
    #endregion
    #endregion

    #region PRIVATE

    private void C1TreeViewItem_LostFocus(object sender, RoutedEventArgs e)
    {
      //Bug #66144: If the focused element is not within the current C1TreeViewItem or any of it children
      //finish editing.
      var f = FocusManager.GetFocusedElement(Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive)) as FrameworkElement;
      bool inChildren = f != null && (f.GetAllParents().Contains(this) || f.GetParentsPopup().Contains(this));
      // When no focused element is found, f is null and the edit stays open. Losing focus ends the
      // edit with a commit, not a cancel.
      if (f != null && f != this && !inChildren)
      {
        FinishEditing(false);
      }
    }

    /// <summary>
    /// Performs necessary updates when the collection of items changes.
    /// </summary>
    /// <param name="e">Contains information about the modifications to the collection.</param>
    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
      // After a removal every remaining child's Position is recomputed, so the new last child
      // draws the closing line.
      if (e.Action == NotifyCollectionChangedAction.Remove)
        for (int i = 0; i < Items.Count; i++)
        {
          C1TreeViewItem item = TreeViewItemFromIndex(i);
          if (item != null)
          {
            item.Position = i == Items.Count - 1 ? ItemPosition.Last : ItemPosition.Normal;
          }
        }
      base.OnItemsChanged(e);
      // Selection is reset only after the template has loaded; before that, TreeView may not be
      // resolvable.
      if (!PlatformIndependent.IsInDesignMode(this) && _isLoaded)
      {
        TreeView.ResetSelection();
      }
      ResetExpandButton();

      if (e.NewItems != null)
      {
        // Newly added presenters are given this item as their parent presenter, so ParentItem and
        // TreeView resolve for them.
        foreach (var item in e.NewItems)
        {
          var presenter = item as C1HierarchicalPresenter;
          if (presenter != null) presenter.InitializePresenter(null, this);
        }
      }

      if ((e.Action == NotifyCollectionChangedAction.Reset) && _isLoaded)
      {
        TreeView.ClearSelection();
      }
    }

    /// <summary>
    /// Ensures that the item is visible when the item actually changes to loaded, or to apply template.
    /// </summary>
    public void EnsureVisible()
    {
      if (_isLoaded)
      {
        // The scroll runs at once, but focusing is deferred to the dispatcher so the header can
        // take focus after layout. If the header accepts focus, focus moves to its first focusable
        // child; otherwise the item itself takes focus.
        ScrollIntoView(TreeView.ScrollViewer, Bounds);
        PlatformIndependent.BeginInvoke(Dispatcher, () =>
        {
          if (_elementHeader.Focus())
          {
            _elementHeader.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
          }
          else
            this.Focus();
        });
      }
      else
      {
        _ensureVisible = true;
      }
    }

    private void ScrollIntoView(ScrollViewer sv, Rect r)
    {
      // Horizontal scrolling to the right edge is skipped when the item is wider than the
      // viewport, so the left edge stays in view.
      if (TreeView.AutoScrollMode == AutoScrollMode.Both)
      {
        if (sv.HorizontalOffset > r.Left)
        {
          sv.ScrollToHorizontalOffset(r.Left);
        }
        else if (sv.HorizontalOffset < r.Right - sv.ViewportWidth) // hor.bar
        {
          if (sv.ViewportWidth > r.Width)
          {
            sv.ScrollToHorizontalOffset(r.Right - sv.ViewportWidth);
          }
        }
      }

      if (TreeView.AutoScrollMode == AutoScrollMode.Both || TreeView.AutoScrollMode == AutoScrollMode.Vertical)
      {
        if (sv.VerticalOffset > r.Top)
        {
          sv.ScrollToVerticalOffset(r.Top);
        }
        else if (sv.VerticalOffset < r.Bottom - sv.ViewportHeight) // ver.bar
        {
          sv.ScrollToVerticalOffset(r.Bottom - sv.ViewportHeight);
        }
      }
    }

    /// <summary>
    /// Collapse the nodes of the item
    /// </summary>
    public void Collapse()
    {
      IsExpanded = false;
    }

    /// <summary>
    /// Expands the nodes of the item
    /// </summary>
    public void Expand()
    {
      IsExpanded = true;
    }

    private void HandleIsExpandedPropertyChanged()
    {
      // Before the template loads, nothing is raised. InvokeDeferredProperties replays expanded
      // and selected state after loading.
      if (_isLoaded)
      {
        SourcedEventArgs e = new SourcedEventArgs { Source = this };
        if (IsExpanded)
        {
          // The order is fixed: the Expanding or Collapsing event, then the button is synced, then
          // registration with the tree, then the Expanded or Collapsed event.
          OnExpanding(e);
        }
        else
        {
          OnCollapsing(e);
        }

        C1TreeView treeView = TreeView;
        _elementExpandButton.IsChecked = IsExpanded;

        // When a collapse hides the selected item, selection moves to this item so the selected
        // node stays visible.
        if (!IsExpanded && treeView.SelectedItem != null && IsAncestorOf(treeView.SelectedItem))
        {
          IsSelected = true;
        }

        if (IsExpanded)
        {
          treeView.RegisterExpandedItem(this);
          OnExpanded(e);
        }
        else
        {
          treeView.UnRegisterExpandedItem(this);
          OnCollapsed(e);
        }

        // For virtualized trees the panel's scroll table is rebuilt after the change in children's
        // visibility.
        if (TreeView != null && TreeView.IsVirtualizing == true && Panel != null && Items.Count != 0)
          Panel.UpdateScrollTable(this);
      }
    }

    private void HandleIsSelectedPropertyChanged()
    {
      if (_isLoaded)
      {
        TreeView.HandleSelectionChange(this, IsSelected);
      }
    }

    /// <summary>
    /// Returns the absolute boundaries of the items
    /// </summary>
    internal Rect Bounds
    {
      get
      {
        if (_isLoaded)
        {
          // TreeView.Items[0] throws when the tree has no items. With virtualization, the position
          // is taken relative to the tree's panel. Otherwise it is taken relative to the first
          // root container, plus that container's visual offset.
          var root = (FrameworkElement)TreeView.GetContainer(TreeView.Items[0]);
          Point point = new Point();
          if (TreeView.IsVirtualizing)
          {
            point = _elementHeaderPanel.C1TransformToVisual(TreeView.Panel).Transform(new Point(0, 0));
          }
          else
          {
            point = _elementHeaderPanel.C1TransformToVisual(root).Transform(new Point(0, 0));
            if (root != null)
            {
              Vector vector = VisualTreeHelper.GetOffset(root);
              point.X += vector.X;
              point.Y += vector.Y;
            }
          }
          var rect = new Rect(point.X, point.Y, _elementHeaderPanel.ActualWidth, _elementHeaderPanel.ActualHeight);
          return rect;
        }
        else
          return new Rect();
      }
    }

    private void ResetExpandButton()
    {
      if (_elementExpandButton != null)
      {
        // Handlers are removed before they are added, so repeated calls never subscribe twice. An
        // item with no children gets a collapsed button and no handlers.
        _elementExpandButton.Checked -= ExpandButton_CheckedChanged;
        _elementExpandButton.Unchecked -= ExpandButton_CheckedChanged;
        if (Items != null && Items.Count > 0)
        {
          _elementExpandButton.Checked += ExpandButton_CheckedChanged;
          _elementExpandButton.Unchecked += ExpandButton_CheckedChanged;
          var cbutt = _elementExpandButton as C1TreeViewExpandButton;
          if (cbutt != null)
          {
            cbutt.SetBinding(C1TreeViewExpandButton.ShowLinesProperty, this, x => x.ShowLines);
          }
          _elementExpandButton.Visibility = Visibility.Visible;
        }
        else
        {
          _elementExpandButton.Visibility = Visibility.Collapsed;
        }
      }
    }

    private void ExpandButton_CheckedChanged(object sender, RoutedEventArgs e)
    {
      OnExpandButtonClick();
    }
    #endregion

    #region edition
    internal void StartEditing()
    {
      var template = ActualEditTemplate;
      if (template != null)
      {
        var item = Header;
        _elementHeader.ContentTemplate = template;

        // The edit goes through the parent's IEditableCollectionView when the ItemsSource provides
        // one. Otherwise IEditableObject is used on the header. Only one of the two is invoked.
        var cv = ParentPresenter.ItemsSource as IEditableCollectionView;
        var obj = item as IEditableObject;
        if (cv != null && cv.CurrentEditItem != item)
        {
          cv.EditItem(item);
        }
        else if (obj != null)
        {
          obj.BeginEdit();
        }

        // This LostFocus subscription is removed in FinishEditing, which also runs when _isEditing
        // is false, so a repeated start or finish does not leak handlers.
        LostFocus += C1TreeViewItem_LostFocus;
        // The editor is focused after dispatch, once the edit template has produced its visual
        // children.
        PlatformIndependent.BeginInvoke(Dispatcher, ActivateEditor);
        _isEditing = true;
      }
    }

    internal void FinishEditing(bool cancel)
    {
      LostFocus -= C1TreeViewItem_LostFocus;
      if (_isEditing)
      {
        // Focus is pulled back to the item before the template is swapped, so the editor being
        // removed does not leave keyboard focus nowhere.
        if (_elementHeader.IsKeyboardFocusWithin)
        {
          Focus();
        }

        var item = Header;
        var cv = ParentPresenter.ItemsSource as IEditableCollectionView;
        var obj = item as IEditableObject;

        if (cancel)
        {
          // A cancel uses the collection view only when it is editing this item and allows cancel.
          // Otherwise it falls back to IEditableObject.
          if (cv != null && cv.CurrentEditItem == item && cv.CanCancelEdit)
          {
            cv.CancelEdit();
          }
          else if (obj != null)
          {
            obj.CancelEdit();
          }
        }
        else
        {
          if (cv != null && cv.CurrentEditItem == item)
          {
            cv.CommitEdit();
          }
          else if (obj != null)
          {
            obj.EndEdit();
          }
        }

        _elementHeader.ContentTemplate = HeaderTemplate;
        _isEditing = false;
      }
    }

    private void ActivateEditor()
    {
      if (ActualEditTemplate != null)
      {
        // The first Control found depth-first in the header receives focus. Text is selected only
        // when a TextBox is found as well.
        var control = GetChildrenOfType<Control>(_elementHeader).FirstOrDefault();
        if (control != null)
        {
          control.Focus();

          var textBox = GetChildrenOfType<TextBox>(_elementHeader).FirstOrDefault();
          if (textBox != null)
          {
            textBox.SelectAll();
          }
        }
      }
    }

    /// <summary>
    /// Yields matching descendants depth-first in pre-order, with each child before its own
    /// subtree. A null root yields nothing.
    /// </summary>
    private IEnumerable<T> GetChildrenOfType<T>(DependencyObject e) where T : DependencyObject
    {
      if (e != null)
      {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
        {
          DependencyObject child = VisualTreeHelper.GetChild(e, i);
          if (child != null && child is T)
          {
            yield return (T)child;
          }
          foreach (var childOfChild in GetChildrenOfType<T>(child))
          {
            yield return childOfChild;
          }
        }
      }
    }
    #endregion

    #region NAVIGATION

    ///// <summary>
    ///// Gets the zero-based index of the item in its parent/
    ///// </summary>
    public int Index
    {
      // The index comes from GetParentContainers, so it is -1 when this item is not among them.
      get { return this.GetParentContainers<C1TreeViewItem>().IndexOf(this); }
    }

    private C1TreeViewItem GetNextNode(bool visible)
    {
      C1TreeViewItem next = null;

      // In visible mode the item descends only when expanded. Without visible mode, the walk
      // always goes into children first.
      if (!visible || IsExpanded)
      {
        // get first child
        if (Items.Count > 0)
        {
          next = (C1TreeViewItem)GetContainer(Items[0]);
          // A disabled target is always skipped. A collapsed or hidden target is skipped only in
          // visible mode, and skipping recurses from that node.
          if (next != null && ((!next.IsEnabled || next.Visibility != Visibility.Visible) //bug #102879 - continue if disabled
            && (!next.IsEnabled || visible)))
            next = next.GetNextNode(visible);
          return next;
        }
      }

      // next sibling
      var coll = ParentCollection;
      // ParentCollection must be non-null here. For a root item, ParentItem is null, so the
      // ancestor loop ends and null is returned at the end of the tree.
      int index = Index + 1;
      if (index < coll.Count)
      {
        next = (C1TreeViewItem)ParentPresenter.GetContainer(coll[index]);
        if (next != null && ((!next.IsEnabled || next.Visibility != Visibility.Visible) //bug #102879 - continue if disabled
          && (!next.IsEnabled || visible)))
          next = next.GetNextNode(visible);
        return next;
      }

      // ancestors siblings
      for (var parent = ParentItem; parent != null; parent = parent.ParentItem)
      {
        coll = parent.ParentCollection;
        index = parent.Index + 1;
        if (index < coll.Count)
        {
          next = (C1TreeViewItem)parent.ParentPresenter.GetContainer(coll[index]);
          if (next != null && ((!next.IsEnabled || next.Visibility != Visibility.Visible) //bug #102879 - continue if disabled
            && (!next.IsEnabled || visible)))
            next = next.GetNextNode(visible);
          return next;
        }
      }

      return null;
    }

    private C1TreeViewItem GetPrevNode(bool visible)
    {
      C1TreeViewItem prev = null;

      int index = Index;
      // The first child steps up to its parent. A root item at index 0 returns null, since
      // ParentItem is null.
      if (index <= 0)
      {
        prev = ParentItem;
        if (prev != null && ((!prev.IsEnabled || prev.Visibility != Visibility.Visible) //bug #102879 - continue if disabled
          && (!prev.IsEnabled || visible)))
          prev = prev.GetPrevNode(visible);
        return prev;
      }

      // previous sibling
      prev = (C1TreeViewItem)ParentPresenter.GetContainer(ParentCollection[index - 1]);
      if (prev != null && (!visible || prev.IsExpanded))
      {
        // last descendant
        if (prev.Items.Count > 0)
        {
          // The last descendant is reached by walking forward from the sibling's first child until
          // this item comes up again. prev ends at the node just before this one.
          for (var child = (C1TreeViewItem)prev.GetContainer(prev.Items[0]); child != this; child = child.GetNextNode(visible))
          {
            prev = child;
            if (prev == null) break;
          }
        }
      }
      if (prev != null && ((!prev.IsEnabled || prev.Visibility != Visibility.Visible) //bug #102879 - continue if disabled
        && (!prev.IsEnabled || visible)))
        prev = prev.GetPrevNode(visible);
      return prev;
    }

    /// <summary>
    /// Next node in the tree.
    /// </summary>
    public C1TreeViewItem NextNode
    {
      get { return GetNextNode(false); }
    }

    /// <summary>
    /// Next visible node in the tree.
    /// </summary>
    public C1TreeViewItem NextVisibleNode
    {
      get { return GetNextNode(true); }
    }

    /// <summary>
    /// Previous node in the tree.
    /// </summary>
    public C1TreeViewItem PrevNode
    {
      get { return GetPrevNode(false); }
    }

    /// <summary>
    /// Previous visible node in the tree.
    /// </summary>
    public C1TreeViewItem PrevVisibleNode
    {
      get { return GetPrevNode(true); }
    }

    /// <summary>
    /// First child in the tree.
    /// </summary>
    public C1TreeViewItem FirstNode
    {
      get { return Items.Count > 0 ? (C1TreeViewItem)GetContainer(Items[0]) : null; }
    }

    /// <summary>
    /// Last child in the tree.
    /// </summary>
    public C1TreeViewItem LastNode
    {
      get { return Items.Count > 0 ? (C1TreeViewItem)GetContainer(Items[Items.Count - 1]) : null; }
    }

    private C1TreeViewItem TreeViewItemFromItem(object item)
    {
      C1TreeViewItem c1TreeView = item as C1TreeViewItem;
      if (c1TreeView != null)
        return c1TreeView;
      else
        return (C1TreeViewItem)ItemContainerGenerator.ContainerFromItem(item);
    }

    private C1TreeViewItem TreeViewItemFromIndex(int index)
    {
      if (index >= Items.Count || index < 0)
        return null;
      else
        return TreeViewItemFromItem(Items[index]);
    }

    private int IndexFromTreeViewItem(C1TreeViewItem item)
    {
      //asumming core collection and ItemContainerGenerator are synchronized
      if (item == null) return -1;
      // A child may be its own container or a data item, so the direct index is tried first, then
      // the generator's container index.
      int index = Items.IndexOf(item);
      if (index != -1) return index;
      return ItemContainerGenerator.IndexFromContainer(item);
    }

    #endregion

    #region PROPERTIES

    #region ShowLines
    internal bool ShowLines
    {
      get { return (bool)GetValue(ShowLinesProperty); }
      set { SetValue(ShowLinesProperty, value); }
    }

    private static void ShowLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      C1TreeViewItem item = d as C1TreeViewItem;
      // The cast is unchecked. The callback only fires for C1TreeViewItem, because the property is
      // registered on that type.
      item.ChangeVisualStateShowLines(true);
    }
    #endregion

    #region IsLastItem
    internal ItemPosition Position
    {
      get { return (ItemPosition)GetValue(PositionProperty); }
      set { SetValue(PositionProperty, value); }
    }

    private static void IsLastItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      C1TreeViewItem item = d as C1TreeViewItem;
      item.ChangeVisualStateItemLine(true, item.ShowLines);
    }
    #endregion

    #region VisualStates

    /// <summary>
    /// Moves the item to its ShowLines or HideLines state.
    /// </summary>
    /// <param name="useTransitions"></param>
    protected void ChangeVisualStateShowLines(bool useTransitions)
    {
      if (ShowLines)
      {
        VisualStateHelper.GoToState(this, "ShowLines", useTransitions);
        ChangeVisualStateItemLine(false, true);
      }
      else
      {
        VisualStateHelper.GoToState(this, "HideLines", useTransitions);
      }
    }

    /// <summary>
    /// Moves the item to the current Item Line state.
    /// </summary>
    /// <param name="useTransitions"></param>
    protected void ChangeVisualStateItemLine(bool useTransitions, bool showLines)
    {
      if (showLines)
      {
        if (_isLoaded)
        {
          // ShowNormalItemLine is always entered first, then the position-specific state; Normal
          // adds nothing. Nothing happens before the template loads.
          VisualStateHelper.GoToState(this, "ShowNormalItemLine", useTransitions);
          switch (Position)
          {
            case ItemPosition.Exclusive:
              VisualStateHelper.GoToState(this, "ShowExclusiveItemLine", useTransitions);
              break;
            case ItemPosition.Root:
              VisualStateHelper.GoToState(this, "ShowRootItemLine", useTransitions);
              break;
            case ItemPosition.Last:
              VisualStateHelper.GoToState(this, "ShowLastItemLine", useTransitions);
              break;
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Gets or sets the text alignment applied on node's header.
    /// </summary>
    public TextAlignment TextAlignment
    {
      get
      {
        return (TextAlignment)GetValue(TextAlignmentProperty);
      }
      set
      {
        SetValue(TextAlignmentProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="TextAlignment" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets or sets the text decorations applied on node's header.
    /// </summary> 
    public TextDecorationCollection TextDecorations
    {
      get
      {
        return (TextDecorationCollection)GetValue(TextDecorationsProperty);
      }
      set
      {
        SetValue(TextDecorationsProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="TextDecorations" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty TextDecorationsProperty = DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets or sets a value that specifies how to wrap text for node's header.
    /// </summary>
    public TextWrapping TextWrapping
    {
      get
      {
        return (TextWrapping)GetValue(TextWrappingProperty);
      }
      set
      {
        SetValue(TextWrappingProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="TextWrapping" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets or sets a value that indicates whether node is selected.
    /// </summary>
    public bool IsSelected
    {
      get
      {
        return (bool)GetValue(IsSelectedProperty);
      }
      set
      {
        SetValue(IsSelectedProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="IsSelected" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1TreeViewItem), new PropertyMetadata(new PropertyChangedCallback(OnIsSelectedPropertyChanged)));

    private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var o = d as C1TreeViewItem;
      Debug.Assert(o != null);
      bool oldValue = (bool)e.OldValue;
      o.OnIsSelectedChanged(oldValue);
      o.ChangeVisualStateSelection(true);
    }

    /// <summary>
    /// Gets or sets a value indicating whether the node's children are visible.
    /// </summary>
    public bool IsExpanded
    {
      get
      {
        return (bool)GetValue(IsExpandedProperty);
      }
      set
      {
        SetValue(IsExpandedProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="IsExpanded" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(C1TreeViewItem), new PropertyMetadata(new PropertyChangedCallback(OnIsExpandedPropertyChanged)));

    private static void OnIsExpandedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var o = d as C1TreeViewItem;
      Debug.Assert(o != null);
      bool oldValue = (bool)e.OldValue;
      o.OnIsExpandedChanged(oldValue);
      o.ChangeVisualStateExpandedStates(true);
    }

    /// <summary>
    /// Gets or sets the <see cref="DataTemplate" /> used by the C1TreeViewItem for editing operations.
    /// </summary>
    public DataTemplate EditTemplate
    {
      get
      {
        return (DataTemplate)GetValue(EditTemplateProperty);
      }
      set
      {
        SetValue(EditTemplateProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="EditTemplate" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty EditTemplateProperty = DependencyProperty.Register("EditTemplate", typeof(DataTemplate), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets or sets the stroke thickness of the lines connecting nodes.
    /// </summary>
    public double LineThickness
    {
      get
      {
        return (double)GetValue(LineThicknessProperty);
      }
      set
      {
        SetValue(LineThicknessProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="LineThickness" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty LineThicknessProperty = DependencyProperty.Register("LineThickness", typeof(double), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets or sets the <see cref="System.Windows.Media.Brush" /> of the lines connecting nodes.
    /// </summary>
    public Brush LineStroke
    {
      get
      {
        return (Brush)GetValue(LineStrokeProperty);
      }
      set
      {
        SetValue(LineStrokeProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="LineStroke" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty LineStrokeProperty = DependencyProperty.Register("LineStroke", typeof(Brush), typeof(C1TreeViewItem), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

    /// <summary>
    /// Gets or sets a collection of <see cref="T:System.Double"/> with 1st value in this 
    /// array specifying the length of dash segment (the portion that is drawn), 
    /// and with the 2nd value in this array specifying the distance between segments.
    /// </summary>
    public DoubleCollection LineDashArray
    {
      get
      {
        return (DoubleCollection)GetValue(LineDashArrayProperty);
      }
      set
      {
        SetValue(LineDashArrayProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="LineDashArray" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty LineDashArrayProperty = DependencyProperty.Register("LineDashArray", typeof(DoubleCollection), typeof(C1TreeViewItem), new PropertyMetadata(null));

    /// <summary>
    /// Gets or sets the <see cref="System.Windows.Media.Brush" /> that is used for mouse over effects.
    /// </summary>
    public Brush MouseOverBrush
    {
      get
      {
        return (Brush)GetValue(MouseOverBrushProperty);
      }
      set
      {
        SetValue(MouseOverBrushProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="MouseOverBrush" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets or sets the <see cref="System.Windows.Media.Brush" /> that is used for painting the header's background when it is selected
    /// </summary>
    public Brush SelectedBackground
    {
      get
      {
        return (Brush)GetValue(SelectedBackgroundProperty);
      }
      set
      {
        SetValue(SelectedBackgroundProperty, value);
      }
    }

    /// <summary>
    /// Identifies the <see cref="SelectedBackground" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1TreeViewItem), null);
    #endregion

    internal bool _templateLoadedProperly = false;
    #region PART_Declarations
    /// <summary>
    /// _isLoaded is set when the template applies, not on the Loaded event. It gates event raising,
    /// selection handling and Bounds.
    /// </summary>
    internal bool _isLoaded;

    internal Grid _elementHeaderPanel;
    internal const string HeaderPanelElementName = "HeaderPanel";
    internal ContentControl _elementHeader;
    internal const string HeaderElementName = "Header";
    internal ToggleButton _elementExpandButton;
    internal const string ExpandButtonElementName = "ExpandButton";
    internal ItemsPresenter _elementChildrenPanel;
    internal const string ChildrenPanelElementName = "ChildrenPanel";
    internal Grid _elementHeaderPanelContainer;
    internal const string HeaderPanelContainerElementName = "HeaderPanelContainer";
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="C1TreeViewItem"/> class.
    /// </summary>
    public C1TreeViewItem()
    {
      Loaded += (a, b) =>
        {
          ChangeVisualStateExpandedStates(false);
          ChangeVisualStateSelection(false);
        };
      SetCustomDefaultValues();
    }

    private void OnBeforeApplyTemplate()
    {
      // Clearing Content before re-templating detaches the header element from the old
      // ContentControl, so the new template can take it as content.
      if (_elementHeaderPresenter == null && _elementHeader != null)
      {
        _elementHeader.Content = null;
      }
    }

    /// <summary>
    /// Builds the visual tree of the item when its template is applied.
    /// </summary>
    public override void OnApplyTemplate()
    {
      OnBeforeApplyTemplate();
      string errors = string.Empty;

      base.OnApplyTemplate();

      // _isLoaded is set before parts are looked up and reset when any required part is missing. A
      // missing part throws at run time, while a missing template or design mode fails quietly.
      _isLoaded = true;

      _elementHeaderPanel = this.GetTemplateChild<Grid>(HeaderPanelElementName, true, ref errors);
      _elementHeader = this.GetTemplateChild<ContentControl>(HeaderElementName, true, ref errors);
      if (_elementHeader != null)
        InitializeHeaderPart();
      _elementExpandButton = this.GetTemplateChild<ToggleButton>(ExpandButtonElementName, true, ref errors);
      _elementChildrenPanel = this.GetTemplateChild<ItemsPresenter>(ChildrenPanelElementName, true, ref errors);
      // HeaderPanelContainer is optional. The other four parts are required.
      _elementHeaderPanelContainer = this.GetTemplateChild<Grid>(HeaderPanelContainerElementName, false, ref errors);

      if (!string.IsNullOrEmpty(errors))
      {
        _templateLoadedProperly = false;
        _isLoaded = false;
        if (Template == null) return;
        if (!PlatformIndependent.IsInDesignMode(this))
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TreeViewItem.\nDetails: {0}", errors));
      }
      else
      {
        _templateLoadedProperly = true;
        ChangeVisualStateExpandedStates(false);
        ChangeVisualStateSelection(false);
        OnAfterApplyTemplate();
      }
    }

    #region Helpers
    private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
    {
      var child = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);

      return child as T;
    }

    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
      where T : class
    {
      var template = root.Resources[resourceName];
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, template, required, ref errors);

      return template as T;
    }

    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }
    #endregion
  }
}
