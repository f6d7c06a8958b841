/*
 * Implements a WinForms LayoutEngine that arranges a dock container's child controls into groups
 * of items called stacks, laid out along one axis. Each Layout pass first captures the bounds of
 * visible children into _relayoutedItems. BuildStacks then sorts those items into DockGroup stacks
 * by kind: undocked, container and bar. UpdateStackLayoutInfo chains the stacks end to end, each
 * stack is arranged, and the owner is resized when AutoSize is on. Every owner value is read and
 * written through the IDesignableContainer passed in, and _stacks is rebuilt on each pass, so
 * FindFreeRectangle and GetAnchorPoint reflect the last layout. InitLayout sets _asNewLayout, and
 * Layout clears it after one pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;



internal class DockingLayoutEngine : System.Windows.Forms.Layout.LayoutEngine {
  /// <summary>
  /// Source of every size, dock, drag and mode value the engine uses; the private properties below
  /// only forward to it.
  /// </summary>
  private readonly IDesignableContainer _owner;
  /// <summary>
  /// Built on the owner; Capture runs after each completed arrangement, and PlaceNewControl
  /// supplies the default pinned child.
  /// </summary>
  private readonly C1.Win.CalviNix.Layout.ControlLayoutTracker _container;
  /// <summary>
  /// Rebuilt by BuildStacks and kept sorted; each stack's Start and End are positions along the
  /// stacking axis.
  /// </summary>
  private readonly C1Stack _stacks = new C1Stack();
  /// <summary>
  /// Items captured from visible children by CaptureChildrenBounds, which clears the list at the
  /// start of every capture.
  /// </summary>
  private readonly List<DockLayoutItem> _relayoutedItems = new List<DockLayoutItem>();
  /// <summary>
  /// Set by InitLayout for a size-only change to a non-tab child and reset at the end of Layout, so
  /// it forces a full rearrangement for exactly one pass.
  /// </summary>
  private bool _asNewLayout = false;

  public DockingLayoutEngine(IDesignableContainer owner) {
    _owner = owner;
    _container = new C1.Win.CalviNix.Layout.ControlLayoutTracker(owner);
  }

  #region Private Properties

  private bool AutoSize {
    get {
      return _owner.AutoSize;
    }
  }

  private Rectangle CapturedBounds {
    get {
      return _owner.ClientBounds;
    }
  }

  /// <summary>
  /// Reads and writes the owner's MinimumSize; PerformDockLayout grows this value to enlarge the
  /// owner under AutoSize.
  /// </summary>
  private Size CapturedClientSize {
    get {
      return _owner.MinimumSize;
    }
    set {
      _owner.MinimumSize = value;
    }
  }

  private Control.ControlCollection Children {
    get {
      return _owner.ChildControls;
    }
  }

  private bool DesignMode {
    get {
      return _owner.DesignMode;
    }
  }

  private DockStyle Dock {
    get {
      return _owner.Dock;
    }
    set {
      _owner.Dock = value;
    }
  }

  private DockingStyle DockingStyle {
    get {
      return _owner.DockingBehavior;
    }
  }

  /// <summary>
  /// Height and Width come from MinimumSize, not from the client bounds, so IsHorizontal compares
  /// the captured minimum dimensions.
  /// </summary>
  private int Height {
    get {
      return this.CapturedClientSize.Height;
    }
  }

  private bool IsAutoSizingPerformed {
    get {
      return _owner.IsResizingOrDocking;
    }
  }

  /// <summary>
  /// True while the owner is resizing or docking, or for the one pass after a size-only InitLayout;
  /// it also makes CaptureChildrenBounds ignore the dragged child and re-measure toolbars.
  /// </summary>
  private bool IsLayoutRequired {
    get {
      return this.IsAutoSizingPerformed || _asNewLayout;
    }
  }

  private Size NewSize {
    get {
      return _owner.Extent;
    }
    set {
      _owner.Extent = value;
    }
  }

  private int Width {
    get {
      return this.CapturedClientSize.Width;
    }
  }

  #endregion Private Properties

  #region Internal Properties

  /// <summary>
  /// Top, Bottom and Fill count as horizontal and Left and Right as vertical. Any other dock value
  /// lets the minimum size decide: 300 by 40 is horizontal, 40 by 300 is not, and a square counts
  /// as horizontal.
  /// </summary>
  internal bool IsHorizontal {
    get {
      if (this.Dock == DockStyle.Top ||
          this.Dock == DockStyle.Bottom ||
          this.Dock == DockStyle.Fill) {
        return true;
      }
      if (this.Dock == DockStyle.Left ||
          this.Dock == DockStyle.Right) {
        return false;
      }

      return Width >= Height;
    }
  }

  #endregion Internal Properties

  #region Public Overrides

  /// <summary>
  /// Only a change that gives a size without a location, on a child that is not a C1DockingTab,
  /// marks the next layout as new; BoundsSpecified.Size sets the flag and BoundsSpecified.All does
  /// not.
  /// </summary>
  public override void InitLayout(object child, BoundsSpecified specified) {
    _asNewLayout = (specified & BoundsSpecified.Size) != 0 &&
                       (specified & BoundsSpecified.Location) == 0 &&
                       !(child is C1DockingTab);

    base.InitLayout(child, specified);
  }

  /// <summary>
  /// Returns the value from PerformDockLayout to WinForms as the Layout result; it is true when
  /// AutoSize had to grow the owner or collapse it to zero.
  /// </summary>
  public override bool Layout(object container, LayoutEventArgs layoutEvent) {
    //No layouting in the designer without a bar designer helper.
    if (DesignMode && CalviNix.BarDesignerHelper == null) {
      return false;
    }

    // The full group arrangement runs only when a layout is required and the client area has a
    // positive width and height.
    if (this.IsLayoutRequired) {
      if (this.CapturedBounds.Height > 0 & this.CapturedBounds.Width > 0) {
        this.ArrangeDockedGroups();
      }
    }

    //ZChild can be null!
    Control zChild = _owner.DragControl; 
    Point zPosition = _owner.DragPoint;

    // With no dragged control and no forced layout, the first child in z-order is pinned at its
    // current location; if there is no such child, the point is Point.Empty.
    if (zChild == null && !this.IsLayoutRequired) {
      zChild = this.GetAtZOrderFirstChild();
      zPosition = zChild == null ? Point.Empty : zChild.Location;
    }

    bool suspendedLayout = this.PerformDockLayout(zChild, zPosition);

    // The drag control is cleared here so the next pass does not treat it as still being dragged.
    _owner.DragControl = null;
    _owner.ScrollPosition = this.GetToolStackSize();

    base.Layout(container, layoutEvent);
    // Cleared after base.Layout so the one-pass flag cannot affect later layouts.
    _asNewLayout = false;
    return suspendedLayout;
  }

  #endregion

  #region public Methods

  /// <summary>
  /// Uses the bounds of the last item in the last non-bar stack whose last item is not hostEdit. It
  /// returns that item's right-top corner when horizontal and its left-bottom corner when vertical.
  /// For example, a last item at (0,0,120,30) in a horizontal layout gives (120,0); with no such
  /// item the result is (0,0).
  /// </summary>
  public Point GetAnchorPoint(Control hostEdit) {
    Rectangle progress = Rectangle.Empty;
    foreach (DockGroup stack in _stacks) {
      if (stack.Mode != DockKind.Bar && stack.Items.Count > 0) {
        DockLayoutItem lastItem = stack.Items[stack.Items.Count - 1];
        if (lastItem.Control != hostEdit) {
          progress = lastItem.Bounds;
        }
      }
    }

    if (progress.IsEmpty) {
      return new Point(0, 0);
    }

    if (this.IsHorizontal) {
      return new Point(progress.Right, progress.Top);
    }
    else {
      return new Point(progress.Left, progress.Bottom);
    }
  }

  /// <summary>
  /// Scans stacks in sorted order for the first spot that fits the size: before the first item, in
  /// a gap after an item, or after the last item if it still fits the captured client size. For
  /// example, in a horizontal layout a 50-wide request and a stack whose first item starts at x=60
  /// yield (0, stack.Start). Each stack is read at Items[0], so stacks are expected to hold at
  /// least one item here.
  /// </summary>
  public Rectangle FindFreeRectangle(Size size) {
    Nullable<Point> progress = null;

    Size containerSize = CapturedClientSize;

    if (this.IsHorizontal) {
      foreach (DockGroup stack in _stacks) {
        if (stack.Items[0].Bounds.Left >= size.Width) {
          progress = new Point(0, stack.Start);
          break;
        }
        // Try scanning items to find the place where we can place new item.
        for (int index = 0; index < stack.Items.Count - 1; index++) {
          Rectangle itemBounds = stack.Items[index].Bounds;
          Rectangle freeBounds = new Rectangle(
              itemBounds.Right, itemBounds.Top, size.Width, size.Height);
          // A gap counts as free when a rectangle placed at the item's right edge and top does not
          // intersect the following item.
          if (!stack.Items[index + 1].Bounds.IntersectsWith(freeBounds)) {
            progress = freeBounds.Location;
            break;
          }
        }
        if (progress != null) {
          break;
        }

        int itemRight = stack.Items[stack.Items.Count - 1].Bounds.Right;
        if (itemRight <= containerSize.Width - size.Width) {
          progress = new Point(itemRight, stack.Start);
          break;
        }
      }
    }
    else {   // Vertical
      foreach (DockGroup stack in _stacks) {
        if (stack.Items[0].Bounds.Top >= size.Height) {
          progress = new Point(stack.Start, 0);
          break;
        }
        // Try scanning items to find the place where we can place a new item.
        for (int index = 0; index < stack.Items.Count - 1; index++) {
          Rectangle itemBounds = stack.Items[index].Bounds;
          Rectangle freeBounds = new Rectangle(
              itemBounds.Left, itemBounds.Bottom, size.Width, size.Height);
          if (!stack.Items[index + 1].Bounds.IntersectsWith(freeBounds)) {
            progress = freeBounds.Location;
            break;
          }
        }
        if (progress != null) {
          break;
        }

        int itemBottom = stack.Items[stack.Items.Count - 1].Bounds.Bottom;
        if (itemBottom <= containerSize.Height - size.Height) {
          progress = new Point(stack.Start, itemBottom);
          break;
        }
      }
    }

    // With AutoSize the owner can grow, so the fallback point takes the last stack's End as x and
    // 0 as y; without it the result is Rectangle.Empty.
    if (progress == null && AutoSize && _stacks.Count > 0) {
      progress = new Point(((DockGroup)_stacks[_stacks.Count - 1]).End, 0);
    }

    if (progress != null) {
      return new Rectangle(progress.Value, size);
    }

    return Rectangle.Empty;
  }

  /// <summary>
  /// Does nothing while the owner form or its MDI parent is minimized. Otherwise it adds any
  /// non-auto-hiding docking tabs that are missing from the stacks to the bar stack and moves that
  /// stack to its edge. It then refreshes container tabs, re-sorts and re-chains all stacks, and
  /// captures the container state.
  /// </summary>
  internal void ArrangeDockedGroups() {
    //Nothing to arrange while the owner form is minimized.
    Form childForm = _owner.GetOwnerForm();
    if (childForm != null && childForm.WindowState == FormWindowState.Minimized) {
      return;
    }

    if (childForm != null && childForm.MdiParent != null &&
      childForm.MdiParent.WindowState == FormWindowState.Minimized) {
      return;
    }

    if (_stacks.Count > 0) {
      // The tools stack is the first stack, or the last one when docked Top, Left or Fill; it is
      // only rearranged when its mode is Bar.
      DockGroup toolsStack = _stacks[0] as DockGroup;
      if (_owner.Dock == DockStyle.Top ||
          _owner.Dock == DockStyle.Left ||
          _owner.Dock == DockStyle.Fill) {
        toolsStack = _stacks[_stacks.Count - 1] as DockGroup;
      }

      if (toolsStack != null && toolsStack.Mode == DockKind.Bar) {

        bool oldAutoSize = _owner.AutoSize;
        _owner.AutoSize = false;   // Avoid useless recursive calls.

        // Collects the non-auto-hiding docking tabs, then removes those already held by any stack,
        // which leaves only tabs new to the layout.
        List<Control> controlsOnStack = new List<Control>();
        foreach (Control child in _owner.ChildControls) {
          C1DockingTab dt_ctrl = (child as C1DockingTab);
          if (dt_ctrl != null && !dt_ctrl.AutoHiding) {
            controlsOnStack.Add(dt_ctrl);
          }
        }

        foreach (DockGroup stack in _stacks) {
          foreach (DockLayoutItem item in stack.Items) {
            if (controlsOnStack.Contains(item.Control)) {
              controlsOnStack.Remove(item.Control);
            }
          }
        }

        // When new tabs arrive, the existing bar items take their controls' current bounds and are
        // unpinned so the arrangement can move them.
        if (controlsOnStack.Count>0) {
          foreach (DockLayoutItem item in toolsStack.Items) {
            item.Bounds = item.Control.Bounds;
            item.Pinned = false;
          }
        }

        foreach (Control child in controlsOnStack) {
          DockLayoutItem newItem = new DockLayoutItem(child, child.Bounds, false);
          toolsStack.Items.Add(newItem);
        }

        toolsStack.SetSize(CapturedClientSize);

        // newRoot is the edge the tools stack should end at: the far client edge for Left, Top and
        // Fill, or that edge minus the span of the other stacks for Right and Bottom. For example,
        // a client bottom of 400 and other stacks spanning 120 give 280 for Bottom dock.
        int newRoot = toolsStack.Start;
        switch (_owner.Dock) {
        case DockStyle.Left: newRoot = CapturedBounds.Right; break;
        case DockStyle.Top: newRoot = CapturedBounds.Bottom; break;
        case DockStyle.Fill: newRoot = CapturedBounds.Bottom; break;
        case DockStyle.Right: newRoot = CapturedBounds.Right - this.GetOtherStackSize(); break;
        case DockStyle.Bottom: newRoot = CapturedBounds.Bottom - this.GetOtherStackSize(); break;
        }

        // In Fill dock the stack end is not moved, and the stack is only rearranged when the
        // client bottom lies beyond its start.
        if (Dock == DockStyle.Fill) {
          if (newRoot > toolsStack.Start) {
            toolsStack.ArrangeItems();
            toolsStack.ResetItems();
          }
        }
        else {
          toolsStack.End = newRoot;
          toolsStack.ArrangeItems();
          toolsStack.ResetItems();
        }

        // AutoSize is restored before RefreshLayout so the refresh runs with the owner's own
        // setting.
        _owner.AutoSize = oldAutoSize;
        _owner.RefreshLayout();
      }
    }

    // Container tabs that are slid out have their selection cleared, and the other container tabs
    // are laid out again.
    foreach (DockGroup stack in _stacks) {
      if (stack.Mode == DockKind.Container) {
        foreach (DockLayoutItem item in stack.Items) {
          C1DockingTab tab = item.Control as C1DockingTab;
          if (tab != null) {
            if (tab.SlideState.IsShown) {
              tab.ClearSelection(false, true);
            }
            else {
              tab.PerformLayout();
            }
          }
        }
      }
    }

    // Sorting first lets UpdateStackLayoutInfo chain the stacks end to end from 0 before every
    // stack resets its items.
    _stacks.Sort();
    this.UpdateStackLayoutInfo();

    foreach (DockGroup stack in _stacks) {
      stack.ResetItems();
    }

    _container.Capture();
  }

  #endregion

  #region Private and Internal Methods

  /// <summary>
  /// Rebuilds the owner's DockedControls from bar items that lie past the first captured item on
  /// the cross axis: below its top when horizontal, right of its left when vertical. Nothing
  /// changes while the owner is locked or when any container or undocked item exists, and the list
  /// stays empty with fewer than two items. For example, horizontal bars with tops 0, 0 and 28 put
  /// only the third bar into DockedControls.
  /// </summary>
  private void AdjustDynamicStack() {
    if (_owner.IsLocked) {
      return;
    }

    foreach (DockLayoutItem item in _relayoutedItems) {
      if (item.Kind == DockKind.Container || item.Kind == DockKind.Undocked) {
        return;
      }
    }
    _owner.DockedControls.Clear();

    if (_relayoutedItems.Count < 2) {
      return;
    }

    int itemNotStackedBreakThru = this.IsHorizontal ?
      _relayoutedItems[0].Bounds.Top : _relayoutedItems[0].Bounds.Left;
    foreach (DockLayoutItem item in _relayoutedItems) {
      if (item.Kind == DockKind.Bar) {
        if (this.IsHorizontal && item.Bounds.Top > itemNotStackedBreakThru ||
            !this.IsHorizontal && item.Bounds.Left > itemNotStackedBreakThru) {
          _owner.DockedControls.Add(item.Control);
        }
      }
    }
  }

  /// <summary>
  /// Captures the children, then either takes a fast path when they already tile the client area,
  /// or builds and lays out the stacks and resizes the owner for AutoSize. The result is true when
  /// AutoSize had to grow the minimum size or set the extent to zero. It is false on the fast path
  /// and on the early returns for an initializing owner or a minimized form.
  /// </summary>
  internal bool PerformDockLayout(Control zChild, Point zPosition) {
    this.CaptureChildrenBounds(zChild);

    if (!_owner.DesignMode) {
      // Fast path, used only outside design mode: the current bounds fill the area without
      // overlap, so stacks are rebuilt from them with no dragged item and only their weights are
      // applied.
      if (this.DarkenTheLayout()) {
        _container.Capture();
        this.CaptureChildrenBounds(null);
        AdjustDynamicStack();
        BuildStacks(null, Point.Empty);
        UpdateStackLayoutInfo();
        RelayoutStacks();
        return false;
      }
    }

    if (_owner.IsInitializing == true) {
      return false;
    }

    Form childForm = _owner.GetOwnerForm();
    if (childForm != null && childForm.WindowState == FormWindowState.Minimized) {
      return false;
    }

    if (childForm != null && childForm.MdiParent != null &&
      childForm.MdiParent.WindowState == FormWindowState.Minimized) {
      return false;
    }

    BuildStacks(zChild, zPosition);
    UpdateStackLayoutInfo();

    // maxRoot ends up as the largest stack End, which is the extent the stacks need along the
    // stacking axis.
    int maxRoot = 0;

    bool suspendLayout = false, isIncreasedLayout = false;

    if (this.Dock == DockStyle.Fill) {
      ApplyScaling();
    }

    foreach (DockGroup stack in _stacks) {
      LayoutStack(stack);

      maxRoot = Math.Max(maxRoot, stack.End);

      // A container stack that starts after 0 forces the size check below even while auto-sizing
      // is under way; Fill dock clears this.
      if (stack.Start > 0 && stack.Mode == DockKind.Container) {
        isIncreasedLayout = true;
      }
    }

    isIncreasedLayout = isIncreasedLayout && !(this.Dock == DockStyle.Fill);  // Optimization.

    if (!IsAutoSizingPerformed || !_owner.HasDockingTabs || isIncreasedLayout) {
      if (this.IsHorizontal) {
        if (maxRoot == 0 && DesignMode) {
          maxRoot = CapturedClientSize.Height;
        }

        if (AutoSize) {
          if (maxRoot != CapturedClientSize.Height) {
            // Outside design mode the baseline is 0, so any positive extent grows the minimum
            // size; in design mode only an extent above the current minimum height does. For
            // example, at runtime a minimum height of 40 and a maxRoot of 64 set the minimum to
            // width by 64 and make the result true.
            int originalHeight = DesignMode ? CapturedClientSize.Height : 0;
            suspendLayout |= maxRoot > originalHeight || maxRoot == 0;
            // A Fill-docked owner without docking tabs and with the default docking style is
            // switched to Top dock.
            if (_owner.HasDockingTabs == false &&
              Dock == DockStyle.Fill && DockingStyle == DockingStyle.Default) {
              Dock = DockStyle.Top;
            }

            if (Dock != DockStyle.Fill) {
              if (maxRoot > originalHeight) {
                CapturedClientSize = new Size(CapturedClientSize.Width, maxRoot);
              }
              else if (maxRoot == 0) {
                // An empty layout sets the owner's extent height to 0 and keeps its width.
                NewSize = new Size(NewSize.Width, maxRoot);
              }
            }
          }
        }
      }
      else {
        // The vertical case works the same way on widths, but it never switches the dock, and it
        // skips the zero-width shrink for Fill.
        if (maxRoot == 0 && DesignMode) {
          maxRoot = CapturedClientSize.Width;
        }

        if (AutoSize) {
          if (maxRoot != CapturedClientSize.Width) {
            int originalWidth = DesignMode ? CapturedClientSize.Width : 0;
            suspendLayout |= maxRoot > originalWidth || maxRoot == 0;
            if (maxRoot > originalWidth) {
              CapturedClientSize = new Size(maxRoot, CapturedClientSize.Height);
            }
            else if (maxRoot == 0 && Dock != DockStyle.Fill) {
              NewSize = new Size(maxRoot, NewSize.Height);
            }
          }
        }
      }
    }

    // Recaptures every visible child at its arranged bounds, with nothing pinned as dragged, so
    // the saved state and DockedControls reflect the result.
    this.CaptureChildrenBounds(null);
    _container.Capture();
    AdjustDynamicStack();
    return suspendLayout;
  }

  /// <summary>
  /// Returns the SplitterWidth of the first docking tab that heads a non-empty bar stack, or 0 when
  /// there is none.
  /// </summary>
  internal int GetSplitterWidth() {
    foreach (DockGroup stack in _stacks) {
      if (stack.Mode == DockKind.Bar && stack.Items.Count > 0) {
        C1DockingTab dockingTab = stack.Items[0].Control as C1DockingTab;
        if (dockingTab != null) {
          return dockingTab.SplitterWidth;
        }
      }
    }
    return 0;
  }

  /// <summary>
  /// Pins only the item belonging to mark. When mark is a docking tab and the docking style is
  /// Default, siblings that share an edge with it are shrunk by the tab's size. A sibling at the
  /// same location is also moved past the tab: with Top dock, a 300-wide child at (0,0) beside a
  /// 100-wide mark becomes 200 wide at (100,0).
  /// </summary>
  internal void AdjustAdjacentControls(Control mark) {
    // Mark the dragged control in each stack.
    foreach (DockLayoutItem item in _relayoutedItems) {
      item.Pinned = (item.Control == mark);
    }

    if (mark is C1DockingTab && DockingStyle == DockingStyle.Default) {
      foreach (Control child in Children) {
        if (child != mark) {
          Point edgePoint = child.Location;
          if (edgePoint.Equals(mark.Location)) {
            switch (Dock) {
            case DockStyle.Top:
            case DockStyle.Bottom:
              child.Location = new Point(child.Left + mark.Width, child.Top);
              child.Size = new Size(child.Width - mark.Width, child.Height);
              break;
            case DockStyle.Left:
            case DockStyle.Right:
              child.Location = new Point(child.Left, child.Top + mark.Height);
              child.Size = new Size(child.Width, child.Height - mark.Height);
              break;
            }
          }
          if (child.Bounds.Right.Equals(mark.Bounds.Right) &&
              child.Bounds.Top.Equals(mark.Bounds.Top)) {
            switch (Dock) {
            case DockStyle.Top:
            case DockStyle.Bottom:
              child.Size = new Size(child.Width - mark.Width, child.Height);
              break;
            }
          }
          // This compares the child's bottom edge with the mark's bottom edge.
          if (child.Bounds.Bottom.Equals(mark.Bounds.Bottom) &&
              child.Bounds.Left.Equals(mark.Bounds.Left)) {
            switch (Dock) {
            case DockStyle.Left:
            case DockStyle.Right:
              child.Size = new Size(child.Width, child.Height - mark.Height);
              break;
            }
          }
        }
      }
    }
  }

  #region ApplyScaling
  /// <summary>
  /// Scales every stack End by the ratio of the client extent across the stacking axis to the
  /// largest End, then re-chains and sorts the stacks. For example, ends of 100 and 300 in a
  /// 450-high horizontal area give a ratio of 1.5 and become 150 and 450; results are truncated to
  /// int.
  /// </summary>
  private void ApplyScaling() {
    int actualScreenSize;
    if (IsHorizontal) {
      actualScreenSize = this.CapturedBounds.Height;
    }
    else {
      actualScreenSize = this.CapturedBounds.Width;
    }

    int maxRoot = 0;
    foreach (DockGroup stack in _stacks) {
      maxRoot = Math.Max(maxRoot, stack.End);
    }

    if (maxRoot != actualScreenSize) {
      float ratio = (float)actualScreenSize / maxRoot;
      foreach (DockGroup stack in _stacks) {
        stack.End = (int)(stack.End * ratio);
      }

      this.UpdateStackLayoutInfo();
    }

    _stacks.Sort();
  }
  #endregion

  #region CaptureChildrenBounds
  //To check is it a control which will be layouted.
  protected virtual bool IsControlVisible(Control control) {
    // A hidden control still counts when it has a form that is itself not visible; a hidden
    // control with no form, or with a visible form, does not count, and a null control throws.
    if (control == null) {
      throw new ArgumentNullException("control");
    }
    if (control.Visible) {
      return true;
    }
    Form childForm = control.FindForm();
    if (childForm != null && childForm.Visible == false) {
      return true;
    }
    return control.Visible;
  }

  //Gets first control (in ZOrder terms).
  private Control GetAtZOrderFirstChild() {
    return _container.PlaceNewControl();
  }

  //To check whether the children fill the container without overlapping.
  private bool DarkenTheLayout() {
    // The target area comes from the minimum size, so 200 by 50 gives 10000, while containment is
    // tested against ClientBounds. Any visible child outside the client bounds returns false at
    // once, and the first overlap stops the scan.
    int minArea = this.CapturedClientSize.Height * CapturedClientSize.Width;
    bool isOverlaped = false;
    int actualChildArea = 0;

    for (int i = 0; i < Children.Count; ++i) {
      Control child = Children[i];
      if (this.IsControlVisible(child)) {
        // A control outside the container cancels the check.
        if (!CapturedBounds.Contains(child.Bounds)) {
          return false;
        }

        // Calculate an area taken by all controls.
        actualChildArea += child.Bounds.Width * child.Bounds.Height;

        // Now check whether two controls are overlapped each other.
        for (int j = i + 1; j < Children.Count; ++j) {
          if (this.IsControlVisible(Children[j])) {
            isOverlaped = isOverlaped || child.Bounds.IntersectsWith(Children[j].Bounds);
          }
        }

        if (isOverlaped) {
          break;
        }
      }
    }

    return !isOverlaped && actualChildArea == minArea;
  }

  //This method will only capturing all children layout info -- no layout will be performed here.
  private void CaptureChildrenBounds(Control zChild) {
    _relayoutedItems.Clear();
    // A required layout ignores the dragged child, so that child is captured like any other.
    if (IsLayoutRequired) {
      zChild = null;
    }

    bool hasAttachedTabs = this.HasAttachedTabs();
    for (int i = 0; i < Children.Count; i++) {
      Control child = Children[i];
      if (this.IsControlVisible(child) && child != zChild) {
        Rectangle item = child.Bounds;
        Size erasabelSize = Size.Empty;

        // When any manageable tab has SuppressTabFocus set, locked docking tabs get a size
        // recomputed from scale factors, and their original size is kept as PreferredSize.
        if (hasAttachedTabs && this.IsErasableTab(child)) {
          Size newItemSize = this.GetErasableTabSize(child);
          erasabelSize = item.Size;
          item.Size = newItemSize;
        }

        // At runtime during a forced layout, a toolbar is captured at its saved location with its
        // horizontal size, or with its current size when that is taller.
        if (child is C1ToolBar && IsLayoutRequired && !_owner.DesignMode) {
          C1ToolBar toolBar = child as C1ToolBar;
          Size toolBarSize = toolBar.GetHorizontalSize();
          if (toolBar.Size.Height > toolBarSize.Height) {
            toolBarSize = toolBar.Size;
          }
          item = new Rectangle(toolBar.SavedLocation, toolBarSize);
        }

        // An item is pinned when it is the dragged child, or when nothing is dragged and it is a
        // toolbar that is the last child in the collection.
        bool pinned = child == zChild || child is C1ToolBar && i == Children.Count - 1 && zChild == null;

        // Capture a control layout to recover it later.
        _relayoutedItems.Add(new DockLayoutItem(child, item, pinned) { PreferredSize = erasabelSize });
      }
    }
    // Sorted so AdjustDynamicStack's reference item and BuildStacks work in a fixed order.
    _relayoutedItems.Sort();
  }

  /// <summary>
  /// Counts locked docking tabs that are in DockedControls when isInExclude is true, or that are
  /// not in it when it is false.
  /// </summary>
  private int GetErasableTabCount(bool isInExclude) {
    int count = 0;

    foreach (Control child in Children) {
      C1DockingTab childTab = child as C1DockingTab;

      if (childTab != null && 
        childTab.IsLocked && isInExclude == _owner.DockedControls.Contains(childTab)) {
        count++;
      }
    }

    return count;
  }

  private bool HasAttachedTabs() {
    foreach (Control child in Children) {
      C1DockingTab childTab = child as C1DockingTab;

      if (childTab != null && childTab.SuppressTabFocus && this.IsManageable(childTab)) {
        return true;
      }
    }

    return false;
  }

  private bool IsErasableTab(Control child) {
    C1DockingTab childTab = child as C1DockingTab;
    if (childTab != null && childTab.IsLocked) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// A control is manageable when its parent is a CalviNixDock whose ScaleFactors has an entry for
  /// it.
  /// </summary>
  private bool IsManageable(Control control) {
    return control != null && (control.Parent is CalviNixDock &&
        ((CalviNixDock)control.Parent).ScaleFactors.ContainsKey(control));
  }

  /// <summary>
  /// Gives the control its share of the client extent: the ScaleFactors ratio times the client
  /// width, divided by the number of locked tabs in the same DockedControls group, minus 1 when
  /// horizontal. For example, a width of 600, a ratio of 0.5 and 3 tabs give 99. With fewer than
  /// two such tabs, or an unmanageable control, the current size is kept.
  /// </summary>
  private Size GetErasableTabSize(Control control) {
    bool isInExclude = _owner.DockedControls.Contains(control);
    int count = this.GetErasableTabCount(isInExclude);
    if (!this.IsManageable(control) || count < 2) {
      return control.Bounds.Size;
    }

    float ratio = ((CalviNixDock)control.Parent).ScaleFactors[control];
    if (IsHorizontal) {
      return new Size((int)(CapturedBounds.Width * ratio / count - 1), control.Bounds.Height);
    }

    return new Size(control.Bounds.Width, (int)(CapturedBounds.Height * ratio / count));
  }
  #endregion

  #region LayoutStack

  /// <summary>
  /// The last stack is stretched to the client bottom in Fill dock. Bar stacks are arranged, gaps
  /// are closed for bar and container stacks, bar weights are applied, and items are reset for
  /// every mode.
  /// </summary>
  private void LayoutStack(DockGroup stack) {
    if (ReferenceEquals(stack, _stacks[_stacks.Count - 1]) && _owner.Dock == DockStyle.Fill) {
      stack.End = CapturedBounds.Bottom;
    }

    if (stack.Mode == DockKind.Bar) {
      stack.ArrangeItems();
    }

    if (stack.Mode == DockKind.Bar || stack.Mode == DockKind.Container) {
      stack.CloseGaps();
    }

    if (stack.Mode == DockKind.Bar) {
      stack.ApplyWeights();
    }

    stack.ResetItems();
  }
  #endregion LayoutStack

  #region RelayoutStacks
  /// <summary>
  /// Only the fast path in PerformDockLayout calls this, where bounds are already final and only
  /// weights are applied.
  /// </summary>
  private void RelayoutStacks() {
    foreach (DockGroup stack in _stacks) {
      stack.ApplyWeights();
    }
  }
  #endregion

  #region BuildStacks

  /// <summary>
  /// Order matters: undocked items go first, then containers, then the dragged item if it is not a
  /// bar, then bar items through TryAppend. A dragged bar is added last so it joins the bar stacks
  /// that already exist. The stacks are sorted at the end.
  /// </summary>
  private void BuildStacks(Control zChild, Point zPosition) {
    _stacks.Clear();
    DockLayoutItem zItem;

    foreach (DockLayoutItem item in _relayoutedItems) {
      if (item.Kind == DockKind.Undocked) {
        this.AddUndockedToStack(item);
      }
    }

    foreach (DockLayoutItem item in _relayoutedItems) {
      if (item.Kind == DockKind.Container) {
        this.AddToStack(item);
      }
    }

    zItem = null;
    if (zChild != null && this.IsControlVisible(zChild)) {
      C1ToolBar toolBar = zChild as C1ToolBar;
      if (toolBar != null) {
        zItem = new DockLayoutItem(zChild, new Rectangle(zPosition, toolBar.GetHorizontalSize()), true);
      }
      else {
        zItem = new DockLayoutItem(zChild, new Rectangle(zPosition, zChild.Size), true);
      }

      if (zItem.Kind != DockKind.Bar) {
        // A main menu dragged to y 0 is moved up one pixel before it is placed.
        if (zChild is C1MainMenu && zItem.Bounds.Y == 0) {
          zItem.Bounds.Offset(0, -1);
        }
        if (zItem.Kind == DockKind.Container) {
          this.AddToStack(zItem);
        }
        if (zItem.Kind == DockKind.Undocked) {
          this.AddUndockedToStack(zItem);
        }
      }
    }

    foreach (DockLayoutItem item in _relayoutedItems) {
      if (item.Kind == DockKind.Bar) {
        this.InsertToStack(item);
      }
    }

    if (zItem != null && zItem.Kind == DockKind.Bar) {
      this.AddToStack(zItem, false);
    }

    _stacks.Sort();
  }

  #endregion

  #region AddToStack, InsertToStack

  /// <summary>
  /// Adds the item to the first stack of the same kind that accepts it, or else creates a new stack
  /// sized to the captured client size; AddUndockedToStack follows the same steps.
  /// </summary>
  private void AddToStack(DockLayoutItem newItem) {
    bool wasAdded = false;
    foreach (DockGroup stack in _stacks) {
      if (stack.Mode == newItem.Kind) {
        wasAdded = stack.TryAdd(newItem);
      }
      if (wasAdded) {
        break;
      }
    }

    if (!wasAdded) {
      DockGroup newStack = new DockGroup(Dock, this.CapturedClientSize);
      _stacks.Add(newStack);
      newStack.TryAdd(newItem);
    }
  }
    
  /// <summary>
  /// With create true the search is skipped and a new stack is always made; BuildStacks passes
  /// false.
  /// </summary>
  private void AddToStack(DockLayoutItem newItem, bool create) {
    bool wasAdded = false;
    if (!create) {
      foreach (DockGroup stack in _stacks) {
        if (stack.Mode == newItem.Kind) {
          wasAdded = stack.TryAdd(newItem);
        }
        if (wasAdded) {
          break;
        }
      }
    }

    if (!wasAdded) {
      DockGroup newStack = new DockGroup(Dock, this.CapturedClientSize);
      _stacks.Add(newStack);
      newStack.TryAdd(newItem);
    }
  }

  private void AddUndockedToStack(DockLayoutItem newItem) {
    bool wasAdded = false;
    foreach (DockGroup stack in _stacks) {
      if (stack.Mode == newItem.Kind) {
        wasAdded = stack.TryAdd(newItem);
      }
      if (wasAdded) {
        break;
      }
    }

    if (!wasAdded) {
      DockGroup newStack = new DockGroup(Dock, this.CapturedClientSize);
      _stacks.Add(newStack);
      newStack.TryAdd(newItem);
    }
  }

  /// <summary>
  /// Works like AddToStack but uses TryAppend, which is how bar items are placed.
  /// </summary>
  private void InsertToStack(DockLayoutItem item) {
    bool wasInserted = false;
    foreach (DockGroup stack in _stacks) {
      if (stack.Mode == item.Kind) {
        wasInserted = stack.TryAppend(item);
      }
      if (wasInserted) {
        break;
      }
    }

    if (!wasInserted) {
      DockGroup newStack = new DockGroup(Dock, this.CapturedClientSize);
      _stacks.Add(newStack);
      newStack.TryAppend(item);
    }
  }
  #endregion

  #region UpdateStackLayoutInfo
  /// <summary>
  /// Shifts each stack by the previous stack's End minus its own Start, starting from 0. For
  /// example, stacks at 0-40 and 100-130 leave the first unchanged and shift the second by -60.
  /// </summary>
  private void UpdateStackLayoutInfo() {
    // Update stack roots from the top to the bottom.
    int progress = 0;
    foreach (DockGroup stack in _stacks) {
      int stackRoot = progress - stack.Start;

      stack.Shift(stackRoot);

      progress = stack.End;
    }
  }
  #endregion UpdateStackLayoutInfo

  #endregion

  /// <summary>
  /// Span from the second stack's Start to the last stack's End; it is 0 when there is at most one
  /// stack.
  /// </summary>
  private int GetOtherStackSize() {
    int lengthAccumulator = 0;
    if (_stacks.Count > 1) {
      lengthAccumulator = ((DockGroup)_stacks[_stacks.Count - 1]).End - ((DockGroup)_stacks[1]).Start;
    }
    return lengthAccumulator;
  }

  /// <summary>
  /// For Left, Top and Fill dock, returns the End of the last non-bar stack before the first bar
  /// stack. For other docks, returns the span from the first non-bar stack's Start to the last
  /// stack's End. With no stacks the result is 0.
  /// </summary>
  private int GetToolStackSize() {
    int size = 0;
    foreach (DockGroup stack in _stacks) {
      if (Dock == DockStyle.Left || Dock == DockStyle.Top || Dock == DockStyle.Fill) {
        if (stack.Mode == DockKind.Bar) {
          break;
        }
        size = stack.End;
      }
      else if (stack.Mode != DockKind.Bar) {
        size = ((DockGroup)_stacks[_stacks.Count - 1]).End - stack.Start;
        break;
      }
    }
    return size;
  }
}
