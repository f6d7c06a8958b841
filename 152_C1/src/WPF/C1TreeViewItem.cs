using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Collections;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace C1.WPF
{
  /// <summary>
  /// Represents tree view item control.
  /// </summary>
  [TemplatePart(Name = C1TreeViewItem.HeaderPanelElementName, Type = typeof(Grid))]
  [TemplatePart(Name = C1TreeViewItem.HeaderElementName, Type = typeof(ContentControl))]
  [TemplatePart(Name = C1TreeViewItem.ExpandButtonElementName, Type = typeof(ToggleButton))]
  [TemplatePart(Name = C1TreeViewItem.ChildrenPanelElementName, Type = typeof(ItemsPresenter))]
  [TemplatePart(Name = C1TreeViewItem.HeaderPanelContainerElementName, Type = typeof(Grid))]
  [TemplatePart(Name = C1TreeViewItem.HeaderEditorElementName, Type = typeof(ContentControl))]
  [TemplateVisualState(Name = "Expanded", GroupName = "ExpandedStatesStates")]
  [TemplateVisualState(Name = "Collapsed", GroupName = "ExpandedStatesStates")]
  [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
  [TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
  public class C1TreeViewItem : C1HierarchicalPresenter
  {

    #region constants

    internal const string HeaderPanelElementName = "HeaderPanel";
    internal const string HeaderElementName = "Header";
    internal const string ExpandButtonElementName = "ExpandButton";
    internal const string ChildrenPanelElementName = "ChildrenPanel";
    internal const string HeaderPanelContainerElementName = "HeaderPanelContainer";
    internal const string HeaderEditorElementName = "HeaderEditor";

    private AutomationPeer _peer;
    private bool _ensureVisible;
    /// <summary>
    /// True between StartEditing and FinishEditing. While set, taps do not change selection.
    /// </summary>
    private bool _isEditing;
    private C1TapHelper _tapHelper;
    private C1TreeViewPanel _panel;

    // templated parts
    internal bool _isLoaded;
    internal bool _templateLoadedProperly;
    internal Grid _elementHeaderPanel;
    internal ContentControl _elementHeader;
    internal ToggleButton _elementExpandButton;
    internal ItemsPresenter _elementChildrenPanel;
    internal Grid _elementHeaderPanelContainer;
    internal ContentControl _elementHeaderEditor;
    #endregion

    #region overrides

    /// <summary>
    /// Creates AutomationPeer (<see cref="UIElement.OnCreateAutomationPeer"/>)
    /// </summary>
    /// <returns>An automation peer for C1TreeViewItem</returns>
    protected override AutomationPeer OnCreateAutomationPeer()
    {
      if ((_peer == null))
      {
        _peer =
          AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TreeViewItem));
      }
      // The factory may return null, so fall back to the default WPF peer. The factory result is
      // cached in _peer; the fallback is not.
      return _peer ?? base.OnCreateAutomationPeer();
    }

    /// <skipOnCoverage/>
    private void OnIsSelectedChanged(bool oldValue)
    {
      HandleIsSelectedPropertyChanged();
    }

    /// <skipOnCoverage/>
    private void OnIsExpandedChanged(bool oldValue)
    {
      // The obsolete IsExpandedChanged event fires before the Expanding/Collapsing and
      // Expanded/Collapsed sequence.
      if (IsExpandedChanged != null)
      {
        IsExpandedChanged(this, new PropertyChangedEventArgs<bool> { OldValue = oldValue, NewValue = IsExpanded });
      }
      HandleIsExpandedPropertyChanged();
    }

    #endregion

    #region public

    /// <summary>
    /// Gets a reference to the control's container (<see cref="C1TreeView"/> object).
    /// </summary>
    public C1TreeView TreeView
    {
      get
      {
        // Throws for an item not yet attached to a presenter hierarchy, and for one whose root
        // presenter is not a C1TreeView. Callers reached from template or event code rely on these
        // throwing rather than returning null.
        if (RootPresenter != null)
        {
          if (RootPresenter is C1TreeView)
            return (C1TreeView)RootPresenter;
          throw new InvalidOperationException("C1TreeViewItem must be descendant of a C1TreeView control");
        }
        throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
      }
    }

    /// <summary>
    /// Returns a reference (or null, if this nodes has no parent) to the parent of this control.
    /// </summary>
    public C1TreeViewItem ParentItem
    {
      get
      {
        // A top-level item's parent presenter is the C1TreeView itself, so the 'as' cast yields
        // null there. Null means "no parent item", not "not initialized"; the uninitialized case
        // throws instead.
        if (ParentPresenter != null)
          return ParentPresenter as C1TreeViewItem;
        throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
      }
    }

    /// <summary>
    /// Returns a reference (or null, if this nodes has no parent) to the parent of this control.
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
    /// Checks the cached field only. Unlike the Panel getter, it never tries to resolve the items
    /// host.
    /// </summary>
    internal bool IsNullOfPanel()
    {
      return _panel == null;
    }
    /// <summary>
    /// Gets a reference to the layout controller of the control.
    /// </summary>
    protected internal C1TreeViewPanel Panel
    {
      get
      {
        // The items host is resolved lazily and cached. The first successful lookup also
        // invalidates its measure so the viewport is recomputed.
        if (_panel != null)
        {
          return _panel;
        }
        else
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
      }
    }


    /// <summary>
    /// Cleared by the parent in ClearContainerForItemOverride when this container is released.
    /// </summary>
    internal bool IsPrepared
    {
      get;
      set;
    }
    /// <summary>
    /// Occurs when the IsExpanded property has changed.
    /// </summary>
    [Obsolete("Use Expanding/Expanded and Collapsing/Collapsed events instead")]
    public event System.EventHandler<PropertyChangedEventArgs<bool>> IsExpandedChanged;


    /// <summary>
    /// Occurs before control is expanded.
    /// </summary>
    public event EventHandler<SourcedEventArgs> Expanding;

    /// <summary>
    /// Occurs after control is expanded.
    /// </summary>
    public event EventHandler<SourcedEventArgs> Expanded;

    /// <summary>
    /// Occurs before control is collapsed.
    /// </summary>
    public event EventHandler<SourcedEventArgs> Collapsing;

    /// <summary>
    /// Occurs after control is collapsed.
    /// </summary>
    public event EventHandler<SourcedEventArgs> Collapsed;
   
    /// <summary>
    /// Occurs after control is clicked.
    /// </summary>
    public event EventHandler<SourcedEventArgs> Click;

    #region event handling methods that can be overridden

    /// <summary>
    /// Raises the <see cref="Expanding"/> event. This method also raises the <see cref="C1TreeView.ItemExpanding"/> event.
    /// </summary>
    /// <param name="e">The <see cref="C1.WPF.SourcedEventArgs"/> instance containing the event data.</param>
    protected virtual void OnExpanding(SourcedEventArgs e)
    {
      if (Expanding != null)
      {
        Expanding(this, e);
      }
      TreeView.OnItemExpanding(e);
    }

    /// <summary>
    /// Raises the <see cref="Expanded"/> event.
    /// </summary>
    /// <param name="e">The <see cref="C1.WPF.SourcedEventArgs"/> instance containing the event data.</param>
    protected virtual void OnExpanded(SourcedEventArgs e)
    {
      if (Expanded != null)
      {
        Expanded(this, e);
      }
      TreeView.OnItemExpanded(e);
    }

    /// <summary>
    /// Raises the <see cref="Collapsing"/> event. This method also raises the <see cref="C1TreeView.ItemCollapsing"/> event.
    /// </summary>
    /// <param name="e">The <see cref="C1.WPF.SourcedEventArgs"/> instance containing the event data.</param>
    protected virtual void OnCollapsing(SourcedEventArgs e)
    {
      if (Collapsing != null)
      {
        Collapsing(this, e);
      }
      TreeView.OnItemCollapsing(e);
    }

    /// <summary>
    /// Raises the <see cref="Collapsed"/> event.
    /// </summary>
    /// <param name="e">The <see cref="C1.WPF.SourcedEventArgs"/> instance containing the event data.</param>
    protected virtual void OnCollapsed(SourcedEventArgs e)
    {
      if (Collapsed != null)
      {
        Collapsed(this, e);
      }
      TreeView.OnItemCollapsed(e);
    }

    /// <summary>
    /// Raises the <see cref="Click"/> event. This method also raises the <see cref="C1TreeView.ItemClick"/> event.
    /// </summary>
    /// <param name="e">The <see cref="C1.WPF.SourcedEventArgs"/> instance containing the event data.</param>
    protected virtual void OnClick(SourcedEventArgs e)
    {
      if (Click != null)
      {
        Click(this, e);
      }
      TreeView.OnItemClick(e);
    }
    #endregion

    /// <skipOnCoverage/>
    protected internal override void OnItemCleared(ItemPreparedEventArgs e)
    {
      base.OnItemCleared(e);
      TreeView.OnItemCleared(e);
    }

    /// <skipOnCoverage/>
    protected internal override void OnItemPrepared(ItemPreparedEventArgs e)
    {
      base.OnItemPrepared(e);
      TreeView.OnItemPrepared(e);
    }

    private void SetCustomDefaultValues()
    {
      KeyDown += new KeyEventHandler(OnKeyDown);
      SizeChanged += new SizeChangedEventHandler(TreeViewItem_SizeChanged);
      // Marks every bring-into-view request from this item as handled so WPF does not scroll on
      // its own. Scrolling is done only by EnsureVisible through ScrollIntoView, which respects
      // AutoScrollMode.
      RequestBringIntoView += new RequestBringIntoViewEventHandler(
           delegate(object s, RequestBringIntoViewEventArgs e)
           {
             e.Handled = true;
             return;
           }
        );

      // The item must be a tab stop to receive keyboard focus, and therefore the KeyDown events
      // forwarded to the tree.
      IsTabStop = true;
    }

    internal void BringIndexIntoView(int index)
    {
      // Out-of-range indexes and an unresolved panel are ignored silently.
      if (index > -1 && index < Items.Count && Panel != null)
      {
        Panel.BringIntoView(index);
      }
    }

    /// <summary>
    /// Adds the heights of expanded children to defaultItemHeight, recursing into each child.
    /// availableHeight is reduced by each child's own height. For example, with 100 available and
    /// each child returning 20: the first child leaves 80, the second 60, and so on; once it falls
    /// below 0, isOutofView is set and the loop stops.
    /// </summary>
    internal double MeasureItem(double availableHeight, double defaultItemHeight, ref bool isOutofView)
    {
      double height = defaultItemHeight;
      if (IsExpanded)
      {
        for (int i = Items.Count - 1; i >= 0; i--)
        {
          // Measuring with infinite size is meant to realize the items host so Panel can resolve.
          if (Panel == null)
            Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
          C1TreeViewItem container = Panel.ContainerFromIndex(i);
          double childHeight = container.MeasureItem(availableHeight, defaultItemHeight, ref isOutofView);
          height += childHeight;
          availableHeight = availableHeight - childHeight;
          if (availableHeight < 0)
          {
            isOutofView = true;
            break;
          }
        }
      }
      return height;
    }

    /// <summary>
    /// Only invalidates when the panel was already resolved. It does not trigger a lookup.
    /// </summary>
    internal void UpdateViewport()
    {
      if (_panel != null)
        Panel.InvalidateMeasure();
    }

    void TreeViewItem_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      LineAdjustment();
    }

    /// <summary>
    /// Picks the connector-line template part matching Position and redraws it to the header's
    /// height. The height is never less than 20. For example, a 30-high header gives a 30-high
    /// line.
    /// </summary>
    internal void LineAdjustment()
    {
      string errors = string.Empty;
      C1TreeViewLine tvLine = new C1TreeViewLine();
      Path line = new Path();
      const double defaultLineLenght = 20;
      switch (Position)
      {
        case ItemPosition.Exclusive:
          // Part errors collected here are discarded. A missing line part just skips the redraw.
          tvLine = GetTemplateChild<C1TreeViewLine>("ExclusiveItemLine", true, ref errors);
          if (tvLine == null)
            return;
          // Applying the line's template is what populates _elementLine before it is read.
          tvLine.ApplyTemplate();
          line = tvLine._elementLine as Path;
          if (line != null)
          {
            // With height h, Exclusive draws a zero-length vertical stroke plus the horizontal
            // stub at h/2. For h = 30, that is the stub at y = 15 only.
            var newHeight = _elementHeader.DesiredSize.Height > defaultLineLenght ? _elementHeader.DesiredSize.Height : defaultLineLenght;

            tvLine.Height = newHeight;
            line.Height = newHeight;
            line.Data = LineData(0, 0, line.Height / 2, line.Height / 2);
          }
          break;
        case ItemPosition.Root:
          tvLine = GetTemplateChild<C1TreeViewLine>("RootItemLine", true, ref errors);
          if (tvLine == null)
            return;
          tvLine.ApplyTemplate();
          line = tvLine._elementLine as Path;
          if (line != null)
          {
            var newHeight = _elementHeader.DesiredSize.Height > defaultLineLenght ? _elementHeader.DesiredSize.Height : defaultLineLenght;

            tvLine.Height = newHeight;
            line.Height = newHeight;
            // Root draws the vertical stroke over the lower half, from h down to h/2, so it joins
            // only the children below.
            line.Data = LineData(line.Height, line.Height / 2, line.Height / 2, line.Height / 2);
          }
          break;
        case ItemPosition.Last:
          tvLine = GetTemplateChild<C1TreeViewLine>("LastItemLine", true, ref errors);
          if (tvLine == null)
            return;
          tvLine.ApplyTemplate();
          line = tvLine._elementLine as Path;
          if (line != null)
          {
            var newHeight = _elementHeader.DesiredSize.Height > defaultLineLenght ? _elementHeader.DesiredSize.Height : defaultLineLenght;

            tvLine.Height = newHeight;
            line.Height = newHeight;
            // Last draws the vertical stroke over the upper half, from 0 to h/2, ending at the
            // elbow.
            line.Data = LineData(0, line.Height / 2, line.Height / 2, line.Height / 2);
          }
          break;
        default:
          tvLine = GetTemplateChild<C1TreeViewLine>("NormalItemLine", true, ref errors);
          if (tvLine == null)
            return;
          tvLine.ApplyTemplate();
          line = tvLine._elementLine as Path;
          if (line != null)
          {
            var newHeight = _elementHeader.DesiredSize.Height > defaultLineLenght ? _elementHeader.DesiredSize.Height : defaultLineLenght;

            tvLine.Height = newHeight;
            line.Height = newHeight;
            // Normal draws the vertical stroke over the full height, from 0 to h, so the line
            // continues to the next sibling.
            line.Data = LineData(0, line.Height, line.Height / 2, line.Height / 2);
          }
          break;
      }
    }

    /// <summary>
    /// Builds two strokes. The first is vertical at x = 6.5, from y = m1 to y = p1. The second is
    /// horizontal, from (6.5, m2) to (15, p2).
    /// </summary>
    PathGeometry LineData(double m1, double p1, double m2, double p2)
    {
      double Line1StartX = 6.5;
      // Despite its name, this value is the x coordinate where the horizontal stroke ends.
      double Line1StartY = 15;
      return new PathGeometry()
      {
        Figures = new PathFigureCollection()
        {
          new PathFigure()
          {
            StartPoint = new Point(Line1StartX, m1),
            Segments = new PathSegmentCollection()
            {
              new PolyLineSegment()
              {
                Points = new PointCollection(){ new Point(Line1StartX, p1)}
              }
            }
          },
          new PathFigure()
          {
            StartPoint = new Point(Line1StartX, m2),
            Segments = new PathSegmentCollection()
            {
              new PolyLineSegment()
              {
                Points = new PointCollection(){ new Point(Line1StartY, p2)}
              }
            }
          }
        }
      };
    }

    void OnBeforeApplyTemplate()
    {
      // Detaches the header from the old ContentControl before the template is replaced, so it can
      // be parented into the new one.
      if (_elementHeaderPresenter == null && _elementHeader != null)
      {
        _elementHeader.Content = null;
      }
    }

    #region Header

    /// <skipOnCoverage/>
    protected override void OnHeaderChanged(object oldValue)
    {
      base.OnHeaderChanged(oldValue);

      // The header is copied into the ContentControl only when no header presenter exists.
      // Otherwise the presenter displays it.
      if (_elementHeaderPresenter == null && _elementHeader != null)
      {
        _elementHeader.Content = Header;
      }
    }

    private void InitializeHeaderPart()
    {
      _elementHeader.IsTabStop = false;
      if (_elementHeaderPresenter == null)
      {
        // if header is already held by different parent
        // need to remove it from there and parent to ContentControl
        try
        {
          _elementHeader.Content = Header;
        }
        catch (Exception)
        {
          // Assigning Content throws when the header element already has another parent. It is
          // removed from that parent and the assignment is retried. Headers that are not
          // FrameworkElements are not retried.
          FrameworkElement header = Header as FrameworkElement;
          if (header != null)
          {
            header.RemoveFromParent();
            _elementHeader.Content = Header;
          }
        }
      }
    }

    #endregion Header

    #region Expander

    private void InitializeExpandButtonPart()
    {
      // Both Checked and Unchecked call the same handler, which reads IsChecked to decide whether
      // to expand or collapse.
      _elementExpandButton.Checked += new RoutedEventHandler(
        delegate(object s, RoutedEventArgs e) { OnExpandButtonClick(); }
      );

      _elementExpandButton.Unchecked += new RoutedEventHandler(
        delegate(object s, RoutedEventArgs e) { OnExpandButtonClick(); }
      );
    }

    #endregion

    /// <skipOnCoverage/>
    protected override Size MeasureOverride(Size constraint)
    {
      // bug 19011: example: change FontSize in VS designer for TreeView, nothing happens.
      //   workaround: measure all containers
      //   seems like VS 11 shares a child element for multiple containers, 
      //   so the containers don't get OnBeginInit, OnEndInit while design-time FontSize 
      //   changes
      if (PlatformIndependent.IsInDesignMode(this))
      {
        // In design mode, deferred IsExpanded/IsSelected handling is replayed on every measure
        // instead of once after the template is applied.
        InvokeDeferredProperties();
      }

      // Every measure of the item also invalidates its child panel, so changes to the item, such
      // as font size, reach the children.
      if (Panel != null)
        Panel.InvalidateMeasure();
      return base.MeasureOverride(constraint);
    }

    void OnAfterApplyTemplate()
    {
      // The steps below run only when all required parts were found, because they dereference
      // those parts.
      if (_templateLoadedProperly == true)
      {
        if (!PlatformIndependent.IsInDesignMode(this))
        {
          // IsExpanded/IsSelected changes made before _isLoaded was true were ignored by their
          // handlers. They are replayed here so the tree view registers them.
          InvokeDeferredProperties();
        }
        ResetExpandButton();

        // Carries out an EnsureVisible that was requested before the template was applied.
        if (_ensureVisible == true)
        {
          EnsureVisible();
          _ensureVisible = false;
        }

        // Hover and tap handling attach to the container when the template provides one, and fall
        // back to the header panel otherwise.
        var mouseTarget = (_elementHeaderPanelContainer != null) ? _elementHeaderPanelContainer : _elementHeaderPanel;

        //Process tap gesture
        _tapHelper = new C1TapHelper(mouseTarget, true/* forceHitTestingMouseHoverVisual*/);
        _tapHelper.Tapped += OnTapped;
        _tapHelper.DoubleTapped += OnDoubleTapped;
        
        mouseTarget.MouseEnter +=
          delegate(object s, MouseEventArgs e) { ForceMouseOver = true; };

        mouseTarget.MouseLeave +=
          delegate(object s, MouseEventArgs e) { ForceMouseOver = false; };

        // Touch input has no mouse-leave, so the hover state is cleared on TouchLeave as well.
        mouseTarget.TouchLeave +=
          delegate(object s, TouchEventArgs e) { ForceMouseOver = false; };
      }

      // The initial line states are applied without transitions so items do not animate when first
      // shown.
      ChangeVisualStateShowLines(false);
      ChangeVisualStateItemLine(false);

      if (_elementExpandButton != null && _elementExpandButton is C1TreeViewExpandButton)
      {
        var _ExpandButton = _elementExpandButton as C1TreeViewExpandButton;
        // Keeps the expand button's line drawing in sync with this item's ShowLines.
        _ExpandButton.SetBinding(C1TreeViewExpandButton.ShowLinesProperty, this, x => x.ShowLines);
      }
    }

    private void InvokeDeferredProperties()
    {
      if (IsExpanded)
      {
        HandleIsExpandedPropertyChanged();
      }
      if (IsSelected)
      {
        HandleIsSelectedPropertyChanged();
      }
    }


    /// <skipOnCoverage/>
    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      return item is C1TreeViewItem;
    }

    /// <skipOnCoverage/>
    protected override DependencyObject GetContainerForItemOverride()
    {
      return new C1TreeViewItem();
    }

    /// <skipOnCoverage/>
    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
      base.ClearContainerForItemOverride(element, item);

      // support for global C1TreeView settings
      TreeView.UnregisterDragSource(element as C1TreeViewItem);
      if (element is C1TreeViewItem)
        (element as C1TreeViewItem).IsPrepared = false;
      TreeView.ClearSelection(element);
    }

    /// <skipOnCoverage/>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      base.PrepareContainerForItemOverride(element, item);

      C1TreeViewItem newItem = element as C1TreeViewItem;
      TreeView.RegisterDragSource(newItem);
      // Under virtualization, a fresh child has no items host yet. One is created and the child is
      // measured so that its Panel can resolve.
      if (TreeView.IsVirtualizing && newItem.IsNullOfPanel())
      {
        TreeView.CreateItemsPanelTemplate(newItem);
        newItem.Measure(DesiredSize);
      }

      FrameworkElement fe = element as FrameworkElement;
      if (fe != null)
      {
        // Font, brush and edit-template settings flow down from parent to child through bindings.
        // The tree's settings therefore reach every level.
        fe.SetBinding(FontFamilyProperty, this, tvi => tvi.FontFamily);
        fe.SetBinding(FontSizeProperty, this, tvi => tvi.FontSize);
        fe.SetBinding(FontStretchProperty, this, tvi => tvi.FontStretch);
        fe.SetBinding(FontStyleProperty, this, tvi => tvi.FontStyle);
        fe.SetBinding(FontWeightProperty, this, tvi => tvi.FontWeight);
        fe.SetBinding(ForegroundProperty, this, tvi => tvi.Foreground);
        fe.SetBinding(SelectedBackgroundProperty, this, tvi => tvi.SelectedBackground);
        fe.SetBinding(MouseOverBrushProperty, this, tvi => tvi.MouseOverBrush);
        fe.SetBinding(EditTemplateProperty, this, tv => tv.EditTemplate);
        var childItem = fe as C1TreeViewItem;
        if (childItem != null)
        {
          childItem.SetBinding(ShowLinesProperty, this, x => x.ShowLines);
          childItem.SetBinding(LineStrokeProperty, this, x => x.LineStroke);
          childItem.SetBinding(LineThicknessProperty, this, x => x.LineThickness);
          childItem.SetBinding(LineDashArrayProperty, this, x => x.LineDashArray);
          // Only the final child carries Last. When a new last child is prepared, the previous
          // last is demoted to Normal so its line continues downward.
          childItem.Position = (Items[Items.Count - 1] == item) ? ItemPosition.Last : ItemPosition.Normal;
          if (childItem.Position == ItemPosition.Last)
          {
            if (Items.Count > 1 && this.TreeViewItemFromIndex(Items.Count - 2) != null)
              this.TreeViewItemFromIndex(Items.Count - 2).Position = ItemPosition.Normal;
          }
        }
      }
    }

    #endregion

    #region methods that can be overridden

    /// <skipOnCoverage/>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      // Marked handled so the press does not bubble up to ancestor items, which would otherwise
      // also react to it.
      e.Handled = true;
    }

    /// <skipOnCoverage/>
    protected virtual void OnExpandButtonClick()
    {
      // A null IsChecked (three-state) is treated as unchecked and collapses the item.
      if (_elementExpandButton.IsChecked == true && _elementExpandButton.IsChecked.HasValue)
      {
        Expand();
      }
      else
      {
        Collapse();
      }
    }

    /// <summary>
    /// Called when <see cref="C1TreeViewItem"/> is tapped.
    /// </summary>
    /// <param name="sender">
    /// The object where the event handler is attached.
    /// </param>
    /// <param name="e">
    /// The event data. This object contains the information about tap gesture. 
    /// If internal code is raising <see cref="C1TreeViewItem.Tapped"/> event, 
    /// then this object will contain information of <see cref="C1TreeViewItem.MouseLeftButtonDown"/> event. 
    /// If WM_POINTERDOWN event raised, will contain information of WM_POINTERDOWN event.
    /// If TouchDown event raised then this will contain information of TouchDown event.
    /// </param>
    protected internal virtual void OnTapped(object sender, C1TappedEventArgs e)
    {
      // Mouse capture is taken before any early return, so it happens even for expand-button hits.
      this.TryCaptureMouse();

      // Taps on the expand button only toggle expansion. They do not change the selection.
      bool hitExpandButton = e.OriginalSource == _elementExpandButton;

      // don't select when clicking expand button
      if (hitExpandButton)
      {
        return;
      }

      // While editing, taps are left to the editor so selection cannot change mid-edit.
      if (_isEditing)
        return;

      // Order is selection first, then Click, then the optional toggle. Click handlers therefore
      // already see the new selection.
      TreeView.HandleSelectionChanging(this);

      var clickArgs = new SourcedEventArgs();
      clickArgs.Source = this;
      OnClick(clickArgs);

      if (TreeView.ExpandOnClick)
      {
        IsExpanded = !IsExpanded;
      }
    }

    /// <summary>
    /// Called when <see cref="C1TreeViewItem"/> is double tapped. 
    /// </summary>
    /// <param name="sender">
    /// The object where the event handler is attached.
    /// </param>
    /// <param name="e">The event data. This object contains the information about tap gesture.</param>
    private void OnDoubleTapped(object sender, C1TappedEventArgs e)
    {
      // A double tap toggles only when single taps do not. With ExpandOnClick, each tap has
      // already toggled.
      if (!TreeView.ExpandOnClick)
      {
        IsExpanded = !IsExpanded;
      }
    }

    /// <summary>
    /// Called on key down event.
    /// </summary>
    /// <param name="sender">
    /// The object where the event handler is attached.
    /// </param>
    /// <param name="e">Raw key event data.</param>
    protected virtual void OnKeyDown(object sender, KeyEventArgs e)
    {
      TreeView.OnKeyDown(new C1KeyEventArgs(e));

      // If a keydown handler has not set Handled, use the keydown for searching
      if (!e.Handled)
      {
        TreeView.SetSearchTextBoxFocus();
      }
    }

    /// <summary>
    /// Commits the edit when focus moves outside this item, its descendants and its popups. Focus
    /// is looked up through the active window; with no active window nothing is committed.
    /// </summary>
    private void C1TreeViewItem_LostFocus(object sender, RoutedEventArgs e)
    {
      // check for lost focus caused by losing keyboard focus on the owning window
      // we don't want to cancel the edit if we lost focus because other window became active
      // need to check after lost focus (not when it happens) because upon losing keyboard focus
      // focused element list is reset before LostFocus is raised
      Window activeWindow = Application.Current.Windows.OfType<Window>()
          .SingleOrDefault(x => x.IsActive);
      FrameworkElement feNewFocus = activeWindow != null
          ? FocusManager.GetFocusedElement(activeWindow) as FrameworkElement
          : null;
      // make sure focus is not inside editor
      if (feNewFocus != null &&
           feNewFocus != this &&
           !feNewFocus.GetAllParents().Contains(this) &&
           !feNewFocus.GetParentsPopup().Contains(this))
      {
        FinishEditing(false);
      }
    }

    #region event handling methods

    /// <skipOnCoverage/>
    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
      // After a removal the last child may have changed, so every realized child's Position is
      // recomputed. Only index Count - 1 gets Last.
      if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        for (int i = 0; i < Items.Count; i++)
        {
          C1TreeViewItem item = TreeViewItemFromIndex(i);
          if (item != null)
            item.Position = (i == Items.Count - 1) ? ItemPosition.Last : ItemPosition.Normal;
        }
      }
      base.OnItemsChanged(e);

      // Selection is revalidated only after the template is applied, and never in the designer.
      if (!PlatformIndependent.IsInDesignMode(this) &&
          _isLoaded == true)
      {
        TreeView.ResetSelection();
      }

      // The expand button appears only while there are children. An item that becomes empty loses
      // its button.
      ResetExpandButton();
      if (e.NewItems != null)
      {
        foreach (var item in e.NewItems)
        {
          // Newly added presenters are attached with this item as their parent, so ParentItem and
          // TreeView resolve for them.
          var hp = item as C1HierarchicalPresenter;
          if (hp != null)
            hp.InitializePresenter(null, this);
        }
      }
      // After a Reset the old selection may refer to removed items, so it is cleared.
      if (e.Action == NotifyCollectionChangedAction.Reset)
      {
        if (_isLoaded == true)
        {
          TreeView.ClearSelection();
        }
      }
    }

    /// <summary>
    /// Scrolls the header into view and focuses it. Before the template is applied, it only records
    /// the request.
    /// </summary>
    public void EnsureVisible()
    {
      if (_isLoaded == true)
      {
        ScrollIntoView(TreeView.ScrollViewer, Bounds);
        // Focus is set after the current dispatcher work, once scrolling and layout have run. The
        // first focusable element in the header is tried, then the item itself.
        PlatformIndependent.BeginInvoke(this.Dispatcher, () =>
          {
            if (_elementHeader.Focus() == true)
            {
              _elementHeader.MoveFocus(
                new TraversalRequest(FocusNavigationDirection.First));
            }
            else
            {
              Focus();
            }
          });
      }
      else
      {
        _ensureVisible = true;
      }
    }

    /// <summary>
    /// Scrolls the least distance that reveals r. Horizontal scrolling happens only in Both mode.
    /// For example, with offset 0, viewport width 200 and r from 150 to 250, the offset becomes 50.
    /// Right-alignment is skipped when r is wider than the viewport.
    /// </summary>
    private void ScrollIntoView(ScrollViewer sv, Rect r)
    {
      if (this.TreeView.AutoScrollMode == AutoScrollMode.Both)
      {
        if (sv.HorizontalOffset > r.Left)
        {
          sv.ScrollToHorizontalOffset(r.Left);
        }
        else if (sv.HorizontalOffset < r.Right - sv.ViewportWidth && sv.ViewportWidth > r.Width)
        {
          sv.ScrollToHorizontalOffset(r.Right - sv.ViewportWidth);
        }
      }

      if (this.TreeView.AutoScrollMode == AutoScrollMode.Both || this.TreeView.AutoScrollMode == AutoScrollMode.Vertical)
      {
        // Vertical scrolling follows the same rule. For example, with offset 0, viewport height
        // 300 and r.Bottom 420, the offset becomes 120.
        if (sv.VerticalOffset > r.Top)
        {
          sv.ScrollToVerticalOffset(r.Top);
        }
        else if (sv.VerticalOffset < r.Bottom - sv.ViewportHeight)
        {
          sv.ScrollToVerticalOffset(r.Bottom - sv.ViewportHeight);
        }
      }
    }

    #endregion

    #endregion

    #region public interface

    /// <summary>
    /// Collapses the control's hierarchy.
    /// </summary>
    public void Collapse()
    {
      IsExpanded = false;
    }

    /// <summary>
    /// Expands the control's hierarchy.
    /// </summary>
    public void Expand()
    {
      IsExpanded = true;
    }

    #region support for dependency properties

    private void HandleIsExpandedPropertyChanged()
    {
      // Expansion changes before the template is applied are deferred. OnAfterApplyTemplate
      // replays them.
      if (_isLoaded == true)
      {
        // Order is Expanding or Collapsing, then button sync, then the selection move, then
        // registration, then Expanded or Collapsed. Handlers of the "-ing" events see the new
        // IsExpanded value.
        var args = new SourcedEventArgs();
        args.Source = this;
        if (IsExpanded)
        {
          OnExpanding(args);
        }
        else
        {
          OnCollapsing(args);
        }

        C1TreeView tv = TreeView;

        _elementExpandButton.IsChecked = IsExpanded;
        // Collapsing hides a selected descendant, so the selection moves to this item.
        if (!IsExpanded && tv.SelectedItem != null && IsAncestorOf(tv.SelectedItem))
        {
          IsSelected = true;
        }

        if (IsExpanded)
        {
          tv.RegisterExpandedItem(this);
          OnExpanded(args);
        }
        else
        {
          tv.UnRegisterExpandedItem(this);
          OnCollapsed(args);
        }
        // Under virtualization, the panel's scroll table must reflect the change in visible
        // descendants.
        if (TreeView != null && TreeView.IsVirtualizing && Panel != null && Items.Count != 0)
        {
          Panel.UpdateScrollTable(this);
        }
      }
    }

    private void HandleIsSelectedPropertyChanged()
    {
      // Selection changes before the template is applied are replayed later by
      // InvokeDeferredProperties.
      if (_isLoaded == true)
      {
        TreeView.HandleSelectionChange(this, IsSelected);
      }
    }

    #endregion

    #region internal

    #region Bounds for ensure visible functionality

    /// <summary>
    /// Header rectangle in scroll coordinates. Under virtualization it is relative to the tree's
    /// panel; otherwise it is relative to the first root container plus that container's offset.
    /// Before the template is applied it is an empty Rect.
    /// </summary>
    internal Rect Bounds
    {
      get
      {
        if (_isLoaded == true)
        {
          FrameworkElement container = TreeView.GetContainer(TreeView.Items[0]);
          Point location = new Point();
          if (TreeView.IsVirtualizing)
          {
            location = _elementHeaderPanel.C1TransformToVisual(TreeView.Panel).Transform(new Point(0, 0));
          }
          else
          {
            location = _elementHeaderPanel.C1TransformToVisual(container).Transform(new Point(0, 0));
            if (container != null)
            {
              Vector offset = VisualTreeHelper.GetOffset(container);
              location.X += offset.X;
              location.Y += offset.Y;
            }
          }

          Rect bounds = new Rect(location.X, location.Y, _elementHeaderPanel.ActualWidth, _elementHeaderPanel.ActualHeight);
          return bounds;
        }
        return new Rect();
      }
    }

    #endregion

    /// <skipOnCoverage/>
    private void ResetExpandButton()
    {
      if (_elementExpandButton != null)
      {
        // A null Items collection counts as having no children.
        bool hasChildren = Items != null && Items.Count > 0;
        if (hasChildren)
          _elementExpandButton.Visibility = Visibility.Visible;
        else
          _elementExpandButton.Visibility = Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Shows the editor with Header as its content and hides the normal header. The edit is started
    /// on the parent's editable collection view when there is one; otherwise
    /// IEditableObject.BeginEdit is called. Nothing happens without a HeaderEditor part.
    /// </summary>
    internal void StartEditing()
    {
      if (_elementHeaderEditor != null)
      {
        object item = Header;
        _elementHeaderEditor.Content = item;
        _elementHeaderEditor.Visibility = Visibility.Visible;
        _elementHeader.Visibility = Visibility.Collapsed;

        // if TreeView is bound to editable collection view then need to start edit operation with the collection
        var cv = ParentPresenter.ItemsSource as System.ComponentModel.IEditableCollectionView;
        var me = item as System.ComponentModel.IEditableObject;
        // EditItem is called only if the item is not already the view's current edit item.
        if (cv != null && cv.CurrentEditItem != item)
        {
          cv.EditItem(item);
        }
        // otherwise start an edit operation for a data item if the item is IEditableObject
        else if (me != null)
        {
          me.BeginEdit();
        }
        // Focus leaving the item commits the edit through C1TreeViewItem_LostFocus.
        LostFocus += new RoutedEventHandler(C1TreeViewItem_LostFocus);

        // The editor's controls exist only after its content is templated, so focusing is deferred
        // to the dispatcher.
        PlatformIndependent.BeginInvoke(Dispatcher, new Action(ActivateEditor));
        _isEditing = true;
      }
    }

    internal void FinishEditing(bool cancel)
    {
      // The LostFocus hook is removed unconditionally, even when no edit is active.
      LostFocus -= new RoutedEventHandler(C1TreeViewItem_LostFocus);
      if (_elementHeaderEditor != null && _isEditing == true)
      {
        object item = Header;
        var cv = ParentPresenter.ItemsSource as System.ComponentModel.IEditableCollectionView;
        var me = item as System.ComponentModel.IEditableObject;
        // Cancel goes through the collection view only when the item is its current edit item and
        // the view allows cancelling. Otherwise IEditableObject.CancelEdit is used.
        if (cancel == true)
        {
          if (cv != null && cv.CurrentEditItem == item && cv.CanCancelEdit )
          {
            cv.CancelEdit();
          }
          else if (me != null)
          {
            me.CancelEdit();
          }
        }
        else
        {
          // Commit goes through the collection view when the item is its current edit item.
          // Otherwise IEditableObject.EndEdit is used.
          if (cv != null && cv.CurrentEditItem == item)
          {
            cv.CommitEdit();
          }
          else if (me != null)
          {
            me.EndEdit();
          }
        }
        _elementHeader.Visibility = Visibility.Visible;
        _elementHeaderEditor.Visibility = Visibility.Collapsed;
        _isEditing = false;
      }
    }

    private void ActivateEditor()
    {
      if (_elementHeaderEditor != null)
      {
        // focus first edit control in the row
        var ctl = GetChildrenOfType<Control>(_elementHeaderEditor).FirstOrDefault();
        // Focuses the first Control found in the editor. If there is one, the text of the first
        // TextBox is also selected so typing replaces it.
        if (ctl != null)
        {
          ctl.Focus();

          // select all text in the first TextBox
          var txt = GetChildrenOfType<TextBox>(_elementHeaderEditor).FirstOrDefault();
          if (txt != null)
          {
            txt.SelectAll();
          }
        }
      }
    }

    /// <summary>
    /// Lazy depth-first, pre-order walk of the visual tree. Matches are yielded before their own
    /// descendants. A null root yields nothing.
    /// </summary>
    private IEnumerable<T> GetChildrenOfType<T>(DependencyObject e) where T : DependencyObject
    {
      if (e == null)
        yield break;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(e, i);
        if (child != null && child is T)
        {
          yield return (T)child;
        }
        foreach (T tChild in GetChildrenOfType<T>(child))
          yield return tChild;
      }
    }
    #endregion

    #region C1TreeViewItems navigation helper properites to use a C1TreeViewItem as a Node in a Tree

    /// <summary>
    /// Gets the index of this item among the containers of its parent.
    /// </summary>
    public int Index
    {
      get
      {
        // Position among the parent's realized containers, or -1 when not found there.
        return this.GetParentContainers<C1TreeViewItem>().IndexOf(this);
      }
    }

    /// <summary>
    /// Pre-order successor. With visible = true, the walk descends only into expanded items and
    /// skips disabled or non-Visible items. With visible = false, it descends into all items and
    /// skips only disabled ones.
    /// </summary>
    private C1TreeViewItem GetNextNode(bool visible)
    {
      C1TreeViewItem next = null;
      if (!visible || IsExpanded == true)
      {
        if (Items.Count > 0)
        {
          next = (C1TreeViewItem)GetContainer(Items[0]);
          if (next != null && ((!next.IsEnabled || next.Visibility != Visibility.Visible) && (!next.IsEnabled || visible)))
            return next.GetNextNode(visible);
          else
            return next;
        }
      }

      // Without a child to descend into, the next sibling is used; failing that, the nearest
      // ancestor's next sibling.
      IList siblings = ParentCollection;
      int nextIndex = Index + 1;
      if (nextIndex < siblings.Count)
      {
        next = (C1TreeViewItem)ParentPresenter.GetContainer(siblings[nextIndex]);
        if (next != null && ((!next.IsEnabled || next.Visibility != Visibility.Visible) && (!next.IsEnabled || visible)))
          return next.GetNextNode(visible);
        else
          return next;
      }

      for (C1TreeViewItem item = ParentItem; item != null; item = item.ParentItem)
      {
        siblings = item.ParentCollection;
        nextIndex = item.Index + 1;
        if (nextIndex < siblings.Count)
        {
          next = (C1TreeViewItem)item.ParentPresenter.GetContainer(siblings[nextIndex]);
          if (next != null && ((!next.IsEnabled || next.Visibility != Visibility.Visible) && (!next.IsEnabled || visible)))
            return next.GetNextNode(visible);
          else
            return next;
        }
      }

      // Null means this is the last node in order.
      return null;
    }

    /// <summary>
    /// Pre-order predecessor. The first child returns its parent. Otherwise the previous sibling is
    /// used, or, when it is entered, its deepest last descendant. The skip rules are the same as in
    /// GetNextNode.
    /// </summary>
    private C1TreeViewItem GetPrevNode(bool visible)
    {
      C1TreeViewItem prev = null;

      int index = Index;

      if (index <= 0)
      {
        prev = ParentItem;
        if (prev != null && ((!prev.IsEnabled || prev.Visibility != Visibility.Visible) && (!prev.IsEnabled || visible)))
          return prev.GetPrevNode(visible);
        else
          return prev;
      }

      prev = (C1TreeViewItem)ParentPresenter.GetContainer(ParentCollection[index - 1]);
      if (prev != null && (!visible || prev.IsExpanded == true))
      {
        if (prev.Items.Count > 0)
        {
          C1TreeViewItem descendant = (C1TreeViewItem)prev.GetContainer(prev.Items[0]);
          // Walks forward from the sibling's first child until reaching this item. The last node
          // passed before this one is the predecessor.
          for (; descendant != (C1TreeViewItem)this; descendant = descendant.GetNextNode(visible))
          {
            prev = descendant;
            if (prev == null)
              break;
          }
        }
      }
      if (prev != null && ((!prev.IsEnabled || prev.Visibility != Visibility.Visible) && (!prev.IsEnabled || visible)))
        return prev.GetPrevNode(visible);
      else
        return prev;
    }

    /// <summary>
    /// Gets a reference to the next C1TreeViewItem following this
    /// node in a C1TreeView.
    /// </summary>
    public C1TreeViewItem NextNode
    {
      get
      {
        return GetNextNode(false);
      }
    }

    /// <summary>
    /// Gets a reference to the next C1TreeViewItem following this
    /// visible node in a C1TreeView.
    /// </summary>
    public C1TreeViewItem NextVisibleNode
    {
      get
      {
        return GetNextNode(true);
      }
    }

    /// <summary>
    /// Gets a reference to the previous C1TreeViewItem preceding this
    /// node in a C1TreeView.
    /// </summary>
    public C1TreeViewItem PrevNode
    {
      get
      {
        return GetPrevNode(false);
      }
    }

    /// <summary>
    /// Gets a reference to the previous C1TreeViewItem preceding this
    /// visible node in a C1TreeView.
    /// </summary>
    public C1TreeViewItem PrevVisibleNode
    {
      get
      {
        return GetPrevNode(true);
      }
    }

    /// <summary>
    /// Gets a reference to the first child C1TreeViewItem of this node.
    /// </summary>
    public C1TreeViewItem FirstNode
    {
      get
      {
        // Returns null when there are no children.
        if (Items.Count <= 0)
          return null;
        return (C1TreeViewItem)GetContainer(Items[0]);
      }
    }

    /// <summary>
    /// Gets a reference to the last child C1TreeViewItem of this node.
    /// </summary>
    public C1TreeViewItem LastNode
    {
      get
      {
        if (Items.Count <= 0)
          return null;
        return (C1TreeViewItem)GetContainer(Items[Items.Count - 1]);
      }
    }
    #endregion C1TreeViewItems navigation helper properites to use a C1TreeViewItem as a Node in a Tree

    /// <summary>
    /// Gets a reference to the C1TreeViewItem for the specified item.
    /// </summary>
    /// <param name="item">Item from which to retrieve C1TreeViewItem.</param>
    /// <returns>C1TreeViewItem corresponding to the item specified.</returns>
    private C1TreeViewItem TreeViewItemFromItem(object item)
    {
      // Items that are their own containers are returned directly, without the generator.
      C1TreeViewItem container = item as C1TreeViewItem;
      if (container != null)
      {
        return container;
      }
      return (C1TreeViewItem)ItemContainerGenerator.ContainerFromItem(item);
    }

    /// <summary>
    /// Gets a reference to the C1TreeViewItem with the specified index.
    /// </summary>
    /// <param name="index">Index from which to retrieve C1TreeViewItem.</param>
    /// <returns>C1TreeViewItem corresponding to the index specified.</returns>
    private C1TreeViewItem TreeViewItemFromIndex(int index)
    {
      if (index >= Items.Count || index < 0) { return null; }
      return TreeViewItemFromItem(Items[index]);
    }

    /// <summary>
    /// Gets the index of the specified C1TreeViewItem.
    /// </summary>
    /// <param name="item">C1TreeViewItem for which to retrieve an index.</param>
    /// <returns>Index of the specified C1TreeViewItem.</returns>
    private int IndexFromTreeViewItem(C1TreeViewItem item)
    {
      if (item == null) { return -1; }
      // An item can be its own container, so its position in Items is checked before asking the
      // generator.
      int index = Items.IndexOf(item);
      if (index != -1)
      {
        return index;
      }
      return ItemContainerGenerator.IndexFromContainer(item);
    }

    #endregion

    /// <summary>
    /// When this property is set to True, the indication of lines between items and items and their parents 
    /// present in the tree view will be displayed.
    /// </summary>
    internal bool ShowLines
    {
      get { return (bool)GetValue(ShowLinesProperty); }
      set { SetValue(ShowLinesProperty, value); }
    }

    internal static readonly DependencyProperty ShowLinesProperty =
        DependencyProperty.Register("ShowLines", typeof(bool), typeof(C1TreeViewItem), new PropertyMetadata(false, ShowLinesChanged));

    /// <summary>
    /// Switches between the ShowLines and HideLines visual states with transitions.
    /// </summary>
    private static void ShowLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      var c1tvi = d as C1TreeViewItem;
      c1tvi.ChangeVisualStateShowLines(true);
    }

    /// <summary>
    /// This property is intended to set the tree view item position in relation to other tree view
    /// items. Defines if the item is the last of a parent item or not.
    /// </summary>
    internal ItemPosition Position
    {
      get { return (ItemPosition)GetValue(PositionProperty); }
      set { SetValue(PositionProperty, value); }
    }


    internal static readonly DependencyProperty PositionProperty =
      DependencyProperty.Register("Position", typeof(ItemPosition), typeof(C1TreeViewItem), new PropertyMetadata(
        ItemPosition.Normal, IsLastItemChanged)
      );

    /// <summary>
    /// A Position change switches the connector-line visual state to match, with transitions.
    /// </summary>
    private static void IsLastItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      var c1tvi = d as C1TreeViewItem;
      c1tvi.ChangeVisualStateItemLine(true);
    }

    #region visual states

    protected void ChangeVisualStateShowLines(bool useTransitions)
    {
      if (ShowLines)
        VisualStateHelper.GoToState(this, "ShowLines", useTransitions);
      else
        VisualStateHelper.GoToState(this, "HideLines", useTransitions);
    }

    protected void ChangeVisualStateItemLine(bool useTransitions)
    {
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
        default:
          VisualStateHelper.GoToState(this, "ShowNormalItemLine", useTransitions);
          break;
      }
    }

    protected void ChangeVisualStateExpandedStates(bool useTransitions)
    {
      //Change visual state depending on IsExpanded
      if (IsExpanded)
      {
        VisualStateHelper.GoToState(this, "Expanded", useTransitions);
      }

      if (!IsExpanded)
      {
        VisualStateHelper.GoToState(this, "Collapsed", useTransitions);
      }
    }

    protected void ChangeVisualStateSelection(bool useTransitions)
    {
      //Change visual state depending on IsSelected
      if (IsSelected)
      {
        VisualStateHelper.GoToState(this, "Selected", useTransitions);
      }

      if (!IsSelected)
      {
        VisualStateHelper.GoToState(this, "Unselected", useTransitions);
      }
    }

    #endregion

    #region dependency properties



    /// <summary>
    /// Identifies the <see cref="C1TreeViewItem.TextAlignment"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty TextAlignmentProperty =
    DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets or sets the TextAlignment property which alignment the tree view item header.
    /// </summary>
    /// <value>
    /// Text's alignment in the tree view item. The default value is <b>Left</b>.
    /// </value>
    public TextAlignment TextAlignment
    {
      get { return (TextAlignment)GetValue(TextAlignmentProperty); }
      set { SetValue(TextAlignmentProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="C1TreeViewItem.TextDecorations"/>dependency property.
    /// </summary>
    public static readonly DependencyProperty TextDecorationsProperty =
    DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets or sets the TextDecorations property which defines the text decoration of the tree view item header.
    /// </summary>
    public TextDecorationCollection TextDecorations
    {
      get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
      set { SetValue(TextDecorationsProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="C1TreeViewItem.TextWrapping"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty TextWrappingProperty =
    DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets or sets the TextWrapping property which defines the text wrapping of the tree view item header.
    /// </summary>
    /// <value>Text wrapping in the tree view item. The default value is <b>NoWrap</b>.</value>
    public TextWrapping TextWrapping
    {
      get { return (TextWrapping)GetValue(TextWrappingProperty); }
      set { SetValue(TextWrappingProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="C1TreeViewItem.IsSelected"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty =
      DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1TreeViewItem),
        new PropertyMetadata(OnIsSelectedPropertyChanged));

    /// <summary>
    /// Gets or sets the IsSelected property which shows when the item is selected
    /// (item will be highlighted).
    /// </summary>
    public bool IsSelected
    {
      get { return (bool)GetValue(IsSelectedProperty); }
      set { SetValue(IsSelectedProperty, value); }
    }

    private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var item = d as C1TreeViewItem;
      var oldValue = (bool)e.OldValue;
      item.OnIsSelectedChanged(oldValue);
      item.ChangeVisualStateSelection(true);
    }

    /// <summary>
    /// Identifies the <see cref="C1TreeViewItem.IsExpanded"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsExpandedProperty =
      DependencyProperty.Register("IsExpanded", typeof(bool), typeof(C1TreeViewItem),
        new PropertyMetadata(OnIsExpandedPropertyChanged));

    /// <summary>
    /// Gets or sets the IsExpanded property which shows when the item has been extended (item will display its
    /// child items).
    /// </summary>
    public bool IsExpanded
    {
      get { return (bool)GetValue(IsExpandedProperty); }
      set { SetValue(IsExpandedProperty, value); }
    }

    private static void OnIsExpandedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var item = d as C1TreeViewItem;
      var oldValue = (bool)e.OldValue;

      item.OnIsExpandedChanged(oldValue);
      item.ChangeVisualStateExpandedStates(true);
    }

    /// <summary>
    /// Identifier for the EditTemplate dependency property.
    /// </summary>
    public static readonly DependencyProperty EditTemplateProperty =
      DependencyProperty.Register(
      "EditTemplate", typeof(DataTemplate), typeof(C1TreeViewItem), null);


    /// <summary>
    /// Gets or sets the EditTemplate property, which specifies the DataTemplate
    /// to apply for the tree view item when it is in edit mode.
    /// </summary>
    public DataTemplate EditTemplate
    {
      get { return (DataTemplate)GetValue(EditTemplateProperty); }
      set { SetValue(EditTemplateProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="C1TreeViewItem.LineThickness"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty LineThicknessProperty =
        DependencyProperty.Register("LineThickness", typeof(double), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets the LineThickness property which determines whether the item lines is little
    /// or big. 
    /// </summary>
    /// <value>
    /// The default value is <b>1.0</b>
    /// </value>
    public double LineThickness
    {
      get { return (double)GetValue(LineThicknessProperty); }
      set { SetValue(LineThicknessProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="C1TreeViewItem.LineStroke"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty LineStrokeProperty =
        DependencyProperty.Register("LineStroke", typeof(Brush), typeof(C1TreeViewItem), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

    /// <summary>
    /// Gets the LineStroke property which determines the line style to appear in item's lines.
    /// </summary>
    /// <value>
    /// The default value is <b>Black</b>.
    /// </value>
    public Brush LineStroke
    {
      get { return (Brush)GetValue(LineStrokeProperty); }
      set { SetValue(LineStrokeProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="C1TreeViewItem.LineDashArray"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty LineDashArrayProperty =
        DependencyProperty.Register("LineDashArray", typeof(DoubleCollection), typeof(C1TreeViewItem), new PropertyMetadata(null));

    /// <summary>
    /// Gets the LineDashArray property fill the dash pattern of the item lines.
    /// </summary>
    /// <value>
    /// The default value in Null.
    /// </value>
    public DoubleCollection LineDashArray
    {
      get { return (DoubleCollection)GetValue(LineDashArrayProperty); }
      set { SetValue(LineDashArrayProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="C1TreeViewItem.MouseOverBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MouseOverBrushProperty =
        DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TreeViewItem), null);


    /// <summary>
    /// Gets or sets the property MouseOverBrush which determines the mouse over brush of
    /// the tree view item (Used for highlighting).
    /// </summary>
    /// <value>
    /// The default value is null.
    /// </value>
    public Brush MouseOverBrush
    {
      get { return (Brush)GetValue(MouseOverBrushProperty); }
      set { SetValue(MouseOverBrushProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="C1TreeViewItem.SelectedBackground"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedBackgroundProperty =
        DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1TreeViewItem), null);

    /// <summary>
    /// Gets or sets the property SelectedBackground which determines the background brush
    /// when the node is selected.
    /// </summary>
    /// <value>
    /// The default value is null.
    /// </value>
    public Brush SelectedBackground
    {
      get { return (Brush)GetValue(SelectedBackgroundProperty); }
      set { SetValue(SelectedBackgroundProperty, value); }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="C1TreeViewItem"/> class.
    /// </summary>
    public C1TreeViewItem()
    {
      this.DefaultStyleKey = typeof(C1TreeViewItem);
      // Each Loaded reapplies the expanded and selected states without transitions.
      Loaded += delegate (object s, RoutedEventArgs e)
      {
        ChangeVisualStateExpandedStates(false);
        ChangeVisualStateSelection(false);
      }
      ;
      SetCustomDefaultValues();
    }

    /// <summary>
    /// When overridden in a derived class, is invoked whenever application 
    /// code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means
    /// the method is called just before a UI element displays in an application.
    /// </summary>
    public override void OnApplyTemplate()
    {
      // Must run before the base call replaces the template, so the header is freed from the old
      // ContentControl.
      OnBeforeApplyTemplate();

      string errors = string.Empty;

      base.OnApplyTemplate();
      // Set before the parts are looked up and reset to false if any required part is missing.
      _isLoaded = true;
      _elementHeaderPanel = GetTemplateChild<Grid>("HeaderPanel", true, ref errors);
      _elementHeader = GetTemplateChild<ContentControl>("Header", true, ref errors);
      if (_elementHeader != null)
        this.InitializeHeaderPart();

      _elementExpandButton = GetTemplateChild<ToggleButton>("ExpandButton", true, ref errors);

      if (_elementExpandButton != null)
        this.InitializeExpandButtonPart();

      _elementChildrenPanel = GetTemplateChild<ItemsPresenter>("ChildrenPanel", true, ref errors);
      // HeaderPanelContainer and HeaderEditor are optional. Without HeaderEditor, editing never
      // starts.
      _elementHeaderPanelContainer = GetTemplateChild<Grid>("HeaderPanelContainer", false, ref errors);
      _elementHeaderEditor = GetTemplateChild<ContentControl>("HeaderEditor", false, ref errors);

      if (!string.IsNullOrEmpty(errors))
      {
        _templateLoadedProperly = false;
        _isLoaded = false;

        //avoids an exception that was being thrown 
        //when the ListSelection was awaking the TemplateParts.
        if (Template == null)
          return;

        // Missing required parts throw at run time but are tolerated in the designer.
        if (!PlatformIndependent.IsInDesignMode(this))
        {
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
            "Template cannot be applied to C1TreeViewItem.\nDetails: {0}", errors));
        }
      }
      else
      {
        _templateLoadedProperly = true;

        ChangeVisualStateExpandedStates(false);
        ChangeVisualStateSelection(false);

        OnAfterApplyTemplate();
      }
    }

    /// <summary>
    /// Looks up a named part. A missing required part, or one of the wrong type, is appended to
    /// errors; the result is null in those cases.
    /// </summary>
    private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
    {
      var child = base.GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(
        typeof(T), "template part",
        childName, child, required, ref errors);
      return child as T;
    }

    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
    {
      object resource = root.Resources[resourceName];
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource",
        resourceName, resource, required, ref errors);

      return resource as T;
    }

    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }
  }
}
