/*
 * Draws overlay chunks for data objects on a canvas that lies over host elements, and turns mouse
 * drags on those chunks into actions that a host carries out. On Loaded or OnApplyTemplate the
 * pane finds its host, through its DataContext or an ancestor host control, and registers with it.
 * The host then pushes data through SetData or UpdateObjectUI, which build CoverElement entries.
 * RebuildUI splits each entry into chunks, assigns lanes, computes draw rectangles and places the
 * chunks on the canvas. Size changes of covered elements and template changes of the ancestor
 * arrive as weak events; they mark the pane dirty or re-check its host.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Controls;
using System.ComponentModel.Design;

namespace C1.WPF.Schedule {
  /// <summary>
  /// A pane for displaying Gantt view cover elements. The cover elements are shown on top of the control.
  /// </summary>
  [TemplatePart(Name = "PART_ElementsCanvas", Type = typeof(Canvas))]
  public class CoverElementsPane : Control, ICoverElementsPane, IWeakEventListener {
    /// <summary>
    /// Default lane thickness. It is the default of CoverElementsSize and also the fallback in
    /// GetLaneSize when CoverElementsSize is NaN.
    /// </summary>
    private const double DEFAULT_COVER_ELEMENT_SIZE = 19;

    /// <summary>
    /// Identifies the PaneName attached property.
    /// </summary>
    /// <returns>The identifier for the PaneName attached property.</returns>
    public static readonly DependencyProperty PaneNameProperty = DependencyProperty.RegisterAttached("PaneName",
      typeof(string), typeof(CoverElementsPane), new PropertyMetadata(null));

    /// <summary>
    /// An element whose Orientation is non-null is a candidate host element for a pane. When the
    /// value is null, CollectHostElementsForPanes walks into the element's children instead.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty = DependencyProperty.RegisterAttached("Orientation",
      typeof(Orientation?), typeof(CoverElementsPane), new PropertyMetadata(null));

    /// <summary>
    /// Identifies the <see cref="CoverElementsSize"/> dependency property.
    /// </summary>
    /// <returns>The identifier for the <see cref="CoverElementsSize"/> dependency property.</returns>
    public static readonly DependencyProperty CoverElementsSizeProperty = DependencyProperty.Register("CoverElementsSize",
      typeof(double), typeof(CoverElementsPane), new PropertyMetadata(DEFAULT_COVER_ELEMENT_SIZE));

    /// <summary>
    /// Identifies the <see cref="CoverElementsMargin"/> dependency property.
    /// </summary>
    /// <returns>The identifier for the <see cref="CoverElementsMargin"/> dependency property.</returns>
    public static readonly DependencyProperty CoverElementsMarginProperty = DependencyProperty.Register("CoverElementsMargin",
      typeof(double), typeof(CoverElementsPane), new PropertyMetadata(5d));

    /// <summary>
    /// Set to true on covered elements whose chunk had to be cut because it did not fit.
    /// ClearOverflowElementsCache resets the flag at the start of the next SetData.
    /// </summary>
    public static readonly DependencyProperty CoverElementsOverflowProperty = DependencyProperty.RegisterAttached(
      "CoverElementsOverflow", typeof(Boolean), typeof(CoverElementsPane), new PropertyMetadata(false));

    /// <summary>
    /// Identifies the <see cref="IsDragDropDisabled"/> dependency property.
    /// </summary>
    /// <returns>The identifier for the <see cref="IsDragDropDisabled"/> dependency property.</returns>
    public static readonly DependencyProperty IsDragDropDisabledProperty = DependencyProperty.Register("IsDragDropDisabled",
      typeof(bool), typeof(CoverElementsPane), new PropertyMetadata(false));

    /// <summary>
    /// Identifies the <see cref="Owner"/> dependency property.
    /// </summary>
    /// <returns>The identifier for the <see cref="Owner"/> dependency property.</returns>
    public static readonly DependencyProperty OwnerProperty =
        DependencyProperty.Register("Owner", typeof(object), typeof(CoverElementsPane), new PropertyMetadata(null));

    /// <summary>
    /// Unit reference vectors that GetVectorOrientation measures angles against.
    /// </summary>
    private static Vector HorzVector = new Vector(1, 0);
    private static Vector VertVector = new Vector(0, 1);
    /// <summary>
    /// System drag thresholds. A pointer move that stays within both limits counts as a click, not
    /// a drag.
    /// </summary>
    private static double VertDragLimit = SystemParameters.MinimumVerticalDragDistance;
    private static double HorzDragLimit = SystemParameters.MinimumHorizontalDragDistance;

    /// <summary>
    /// Resolved lazily by ElementsCanvas. The unload handler clears the canvas's children but keeps
    /// this reference.
    /// </summary>
    private Canvas _elementsCanvas;
    /// <summary>
    /// Refreshed as a side effect of every GetHost call. It supplies the coordinate space for drag
    /// points.
    /// </summary>
    private ICoverPaneHostControl _hostControl;
    /// <summary>
    /// The registered host. It is non-null only between a successful AttachToHost and the unload
    /// handler, which also drops the scheduler subscriptions.
    /// </summary>
    private ICoverPaneHost _host;
    /// <summary>
    /// Cover elements looked up by their data object, through Contains and the data-object indexer.
    /// </summary>
    private readonly CoverElementCollection _dataCoverElements;
    /// <summary>
    /// Tolerance in degrees used by GetVectorOrientation.
    /// </summary>
    private double _chunkBreakingAngle;
    private bool _extendOnOverflow;
    private object _contentKind;
    private SizingType _sizingType;

    /// <summary>
    /// Used as a set, with key and value the same, of covered elements flagged as overflowing.
    /// Repeated flags on one element collapse into a single entry.
    /// </summary>
    private readonly Dictionary<FrameworkElement, FrameworkElement> _overflowElementsCache
    = new Dictionary<FrameworkElement, FrameworkElement>();
    /// <summary>
    /// Exposed as ICoverElementsPane.CoveredElements. After SetData each entry's Owner receives a
    /// SizeChanged weak listener, which ClearCoveredElementsCache removes again.
    /// </summary>
    private readonly CoveredElementsCollection _coveredElements = new CoveredElementsCollection();

    // domain logic data
    private CoverPaneChunkActionEnum _activeCoverElementAction;
    /// <summary>
    /// A non-null value is what InCoverElementAction tests. Together with _activeCoverElementAction
    /// it describes the drag in progress.
    /// </summary>
    private CoverElement _coverElementInAction;
    // to avoid recursive calls from Mouse.Capture
    private bool _isProcessMouseMoveInAction;
    /// <summary>
    /// Holds the cursor that was in place before the No cursor was shown over an invalid drop
    /// point, so it can be restored once the point is valid again.
    /// </summary>
    private Cursor _cachedCursor;
    /// <summary>
    /// Arrow unless the static constructor manages to load the embedded drag cursor.
    /// </summary>
    private static Cursor _moveCursor = Cursors.Arrow;

    /// <summary>
    /// Starts as true so the first refresh rebuilds. Only a RebuildUI that completes sets it back
    /// to false.
    /// </summary>
    private bool _isDirty = true;

    /// <summary>
    /// Reference position, in pane coordinates, for the drag threshold checks. It is set on left
    /// button down and after each move that exceeds the threshold.
    /// </summary>
    private Point _lastPoint = new Point(0, 0);
    /// <summary>
    /// True while the button is down on a chunk but the pointer has not yet moved past the drag
    /// limits. Releasing in this state cancels the action instead of finishing it.
    /// </summary>
    private bool _tryStartDraging = false;

    /// <summary>
    /// Elements in the host's visual tree that belong to this pane. The HostElementsList getter
    /// fills it lazily; UpdateHostElements and unload empty it.
    /// </summary>
    [System.CLSCompliant(false)]
    protected List<FrameworkElement> _hostElementsList = new List<FrameworkElement>();
    /// <summary>
    /// The HostElementsList getter sorts this pane's list only when this flag is true.
    /// UpdateHostElements resets it.
    /// </summary>
    [System.CLSCompliant(false)]
    protected bool _needSort;

    /// <summary>
    /// Reset to DateTime.MinValue whenever UpdateHostElements drops the host element list.
    /// </summary>
    [System.CLSCompliant(false)]
    protected DateTime _lastStart = DateTime.MinValue;

    /// <summary>
    /// Set when an element cannot be transformed to this pane's canvas. CollectHostElementsForPanes
    /// then drops the pane from the candidates it is matching.
    /// </summary>
    [System.CLSCompliant(false)]
    protected bool _isAboutToUnload;

    // temp. variables
    private IntervalAppointment _selectIntervalAppointmentHitTest;

    /// <summary>
    /// Point in an element's own coordinates that IsPaneElementInternal maps to the canvas to
    /// decide whether the element lies under this pane.
    /// </summary>
    internal static Point probePoint = new Point(2, 2);

    /// <summary>
    /// Applies the default style key. The drag cursor is loaded only outside browser hosting and
    /// design mode; a missing stream or a SecurityException leaves the Arrow cursor in place.
    /// </summary>
    static CoverElementsPane() {
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CoverElementsPane),
        new FrameworkPropertyMetadata(typeof(CoverElementsPane)));

      // Set cursor.
      if (!BrowserInteropHelper.IsBrowserHosted && !DesignerProperties.GetIsInDesignMode(new DependencyObject())) {
        Stream stream = ResourceLoader.GetStream("C1.WPF.MisaVia.Images.drag.cur");
        if (stream != null) {
          try {
            _moveCursor = new Cursor(stream);
          } catch (SecurityException) {
          }
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of the CoverElementsPane class.
    /// </summary>
    public CoverElementsPane() {
      // Default tolerance of 10 degrees, matching the DefaultValue attribute on
      // ChunkBreakingAngle.
      _chunkBreakingAngle = 10;

      _dataCoverElements = new CoverElementCollection(this);
      // Both Loaded and OnApplyTemplate call AttachToHost. A second call that finds the same host
      // does nothing.
      Loaded += (s, e) => AttachToHost();
      Unloaded += CoverElementsPane_Unloaded;
    }

    /// <summary>
    /// Gets or sets a value indicating whether dragging of cover elements is disabled.
    /// </summary>
    public bool IsDragDropDisabled {
      get { return (bool)GetValue(IsDragDropDisabledProperty); }
      set { SetValue(IsDragDropDisabledProperty, value); }
    }

    /// <summary>
    /// Gets or sets the owner of the pane.
    /// </summary>
    [DefaultValue(null)]
    public object Owner {
      get { return GetValue(OwnerProperty); }
      set { SetValue(OwnerProperty, value); }
    }

    /// <summary>
    /// Gets or sets an arbitrary object that provides additional information about the kind of content displayed in the cover elements pane.
    /// </summary>
    public virtual object ContentKind {
      get { return _contentKind; }
      set { _contentKind = value; }
    }

    /// <summary>
    /// Specifies the sizing type of cover elements pane.
    /// </summary>
    /// <remarks>
    /// SizingTypes.
    /// <list type="table">
    /// <listheader>
    /// <term>Value</term>
    /// <description>Description</description>
    /// </listheader>
    /// <item>
    /// <term>Fixed</term>
    /// <description>
    /// A fixed size puts each lane into a space with the set <see cref="CoverElementsSize"/>,
    /// which remains constant for all lanes. Default value.
    /// </description>
    /// </item>
    /// <item>
    /// <term>Proportional</term>
    /// <description>Fills up all available space with all lanes.</description>
    /// </item>
    /// <item>
    /// <term>ExtendedSingle</term>
    /// <description>
    /// Puts only one lane proportionally to the size of the visible part of covered elements.
    /// The size for any other lanes than the main one is equal to the set <see cref="CoverElementsSize"/>.
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    [DefaultValue(SizingType.Fixed)]
    public SizingType SizingType {
      get { return _sizingType; }
      set { _sizingType = value; }
    }

    /// <summary>
    /// Gets a value containing the covered elements.
    /// </summary>
    public CoverElementCollection DataCoverElements {
      get { return _dataCoverElements; }
    }

    /// <summary>
    /// Gets or sets a value indicating when a chunk of a day is possibly detached.
    /// </summary>
    [DefaultValue(10.0d)]
    public double ChunkBreakingAngle {
      get { return _chunkBreakingAngle; }
      // Stored as an absolute value because it is compared with Math.Abs of an angle; a value of
      // -15 is kept as 15.
      set { _chunkBreakingAngle = Math.Abs(value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to extend the cover elements pane size to fit the covered
    /// elements when they exceed it.
    /// </summary>
    [DefaultValue(false)]
    public bool ExtendOnOverflow {
      get { return _extendOnOverflow; }
      set { _extendOnOverflow = value; }
    }

    /// <summary>
    /// Gets or sets the distance between adjacent cover elements.
    /// </summary>
    public double CoverElementsMargin {
      get { return (double)GetValue(CoverElementsMarginProperty); }
      set { SetValue(CoverElementsMarginProperty, value); }
    }

    /// <summary>
    /// Gets or sets the size of a lane on the covered element.
    /// </summary>
    public double CoverElementsSize {
      get { return (double)GetValue(CoverElementsSizeProperty); }
      set { SetValue(CoverElementsSizeProperty, value); }
    }

    /// <summary>
    /// Reads the value of the PaneName property of the specified <see cref="P:System.Windows.FrameworkElement"/> object.
    /// </summary>
    /// <param name="element">Specified FrameworkElement object that is owner of the attached property.</param>
    /// <returns>The value of the PaneName property.</returns>
    public static string GetPaneName(FrameworkElement element) {
      if (element == null)
        throw new ArgumentNullException("element");
      return (string)element.GetValue(PaneNameProperty);
    }

    /// <summary>
    /// Specifies the value of the PaneName attached property on the specified object.
    /// </summary>
    /// <param name="element">Specified FrameworkElement object that is owner of the attached property.</param>
    /// <param name="value">Required PaneName value.</param>
    public static void SetPaneName(FrameworkElement element, string value) {
      if (element == null)
        throw new ArgumentNullException("element");
      element.SetValue(PaneNameProperty, value);
    }

    /// <summary>
    /// A null result means the element is not a pane element; both IsPaneElement and the host
    /// element walk rely on this.
    /// </summary>
    public static Orientation? GetOrientation(FrameworkElement element) {
      if (element == null) {
        throw new ArgumentNullException("element");
      }
      return (Orientation?)element.GetValue(OrientationProperty);
    }

    public static void SetOrientation(FrameworkElement element, Orientation? value) {
      if (element == null) {
        throw new ArgumentNullException("element");
      }
      element.SetValue(OrientationProperty, value);
    }

    public static bool GetCoverElementsOverflow(FrameworkElement element) {
      if (element == null) {
        throw new ArgumentNullException("element");
      }
      return (bool)element.GetValue(CoverElementsOverflowProperty);
    }

    public static void SetCoverElementsOverflow(FrameworkElement element, bool value) {
      if (element == null) {
        throw new ArgumentNullException("element");
      }
      element.SetValue(CoverElementsOverflowProperty, value);
    }

    #region ** template parts

    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call 
    /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a 
    /// UI element displays in an application. For more information, see Remarks.
    /// </summary>
    public override void OnApplyTemplate() {
      base.OnApplyTemplate();
      AttachToHost();
    }

    internal Canvas ElementsCanvas {
      get {
        // If the template has no PART_ElementsCanvas, the field stays null and the lookup is
        // repeated on the next access.
        return _elementsCanvas ?? (_elementsCanvas = GetTemplateChild("PART_ElementsCanvas") as Canvas);
      }
    }

    #endregion ** template parts

    #region ** host

    internal ICoverPaneHost Host {
      get {
        // Every access re-validates the host. That check can detach the pane, in which case this
        // returns null.
        ValidateHost();
        return _host;
      }
    }

    internal ICoverPaneHostControl HostControl {
      get {
        ValidateHost();
        return _hostControl;
      }
    }

    /// <summary>
    /// Returns null when the pane has no logical parent. A host in DataContext wins over the host
    /// control's default host, and any exception during the lookup is treated as having no host.
    /// </summary>
    private ICoverPaneHost GetHost() {
      if (Parent == null) {
        return null;
      }
      try {
        _hostControl = VTreeHelper.GetParentOfType(this, typeof(ICoverPaneHostControl)) as ICoverPaneHostControl;
        ICoverPaneHost host = DataContext as ICoverPaneHost;
        if (host == null && _hostControl != null) host = _hostControl.GetDefaultHost();
        return host;
      } catch {
        return null;
      }
    }

    private void ValidateHost() {
      var host = GetHost();
      // Detaches a registered pane when no host is found any more, or when the new host is not a
      // Control and no host control ancestor exists.
      if (_host != null && (host == null || !(host is Control) && _hostControl == null)) {
        CoverElementsPane_Unloaded(null, null);
      }
    }

    /// <summary>
    /// Acts only when the resolved host differs from the current one. The old host is unregistered,
    /// then the new one is registered, marked dirty and asked for a refresh, which is expected to
    /// come back through SetData. Scheduler group and template events are subscribed so the host
    /// can be re-checked later.
    /// </summary>
    private void AttachToHost() {
      var oldHost = _host;
      _host = GetHost();

      if (_host != oldHost) {
        if (oldHost != null) {
          oldHost.Unregister(this);
        }

        if (_host != null) {
          _host.Register(this);
          _isDirty = true;
          _host.RequestRefresh(this);

          var scheduler = VTreeHelper.GetParentOfType(this, typeof(MisaViar)) as MisaViar;
          if (scheduler != null) {
            scheduler.VisibleGroupItems.CollectionChanged += VisibleGroupItems_CollectionChanged;
            TemplateChangedEventManager.AddListener(scheduler, this);
          }
        }
      }
    }

    /// <summary>
    /// A change in visible groups can move the pane out of its host, so the host is validated
    /// again.
    /// </summary>
    private void VisibleGroupItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
      ValidateHost();
    }

    /// <summary>
    /// Runs both on Unloaded and from ValidateHost with null arguments, and does nothing unless the
    /// pane is registered. It clears every cache and the canvas so no stale chunks or listeners
    /// stay behind, and nulls _host last.
    /// </summary>
    private void CoverElementsPane_Unloaded(object sender, RoutedEventArgs e) {
      if (_host != null) {
        _host.Unregister(this);
        _hostElementsList.Clear();

        _overflowElementsCache.Clear();
        ClearCoveredElementsCache();
        _dataCoverElements.Clear();

        if (_elementsCanvas != null) {
          _elementsCanvas.Children.Clear();
        }

        var scheduler = _hostControl as MisaViar;
        if (scheduler != null) {
          scheduler.VisibleGroupItems.CollectionChanged -= VisibleGroupItems_CollectionChanged;
          TemplateChangedEventManager.RemoveListener(scheduler, this);
        }

        _host = null;
      }
    }

    /// <summary>
    /// Removes the SizeChanged weak listener from each covered element before the collection is
    /// emptied.
    /// </summary>
    private void ClearCoveredElementsCache() {
      for (int i = _coveredElements.Count - 1; i >= 0; i--) {
        SizeChangedEventManager.RemoveListener(_coveredElements[i].Owner, this);
      }
      _coveredElements.Clear();
    }

    #endregion ** host

    #region ** mouse managing

    /// <summary>
    /// Works in two modes. During an action, moves within the drag limits are ignored; larger moves
    /// update the cursor according to whether the host accepts the drop point, and are then
    /// forwarded to the host. Otherwise, hovering over a chunk sets the cursor the chunk reports,
    /// and a held left button starts the action.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e) {
      base.OnMouseMove(e);

      if (IsDragDropDisabled || Host == null)
        return;

      var curPoint = e.GetPosition(this);

      if (InCoverElementAction) {
        // Example: with both limits at 4, a move from (10,10) to (13,12) is ignored, while a move
        // to (15,10) is processed.
        if (Math.Abs(curPoint.X - _lastPoint.X) <= HorzDragLimit
         && Math.Abs(curPoint.Y - _lastPoint.Y) <= VertDragLimit
         )
          return;
        _lastPoint = curPoint;
        _tryStartDraging = false;

        var dataPoint = e.GetPosition((UIElement)HostControl);
        if (!Host.IsValidDragPoint(dataPoint, this, _activeCoverElementAction)) {
          if (_activeCoverElementAction == CoverPaneChunkActionEnum.Move) {
            // For a Move over an invalid point the host may take the object over as an external
            // drag. The pane's own action is then cancelled.
            if (Host.CheckForExternalDragging(e, _coverElementInAction.DataObject)) {
              (this as ICoverElementsPane).CancelDataObjectAction();
              return;
            }
          }

          // The original cursor is saved only once, so repeated invalid points do not overwrite it
          // with the No cursor.
          if (_cachedCursor == null) {
            _cachedCursor = Cursor;
            Cursor = Cursors.No;
          }
        }
        else {
          // With no saved cursor, only a Move changes the cursor, to the drag cursor. A saved
          // cursor means the previous point was invalid, so the saved cursor is restored and
          // forgotten.
          if (_cachedCursor == null) {
            if (_activeCoverElementAction == CoverPaneChunkActionEnum.Move) {
              Cursor = _moveCursor;
            }
          }
          else {
            Cursor = _cachedCursor;
            _cachedCursor = null;
          }
        }
        ProcessMouseMoveInAction(e, false);
      }
      else {
        // This is the element that was hit, not a data context, despite the variable's name.
        object dataContext = e.OriginalSource;
        if (dataContext == null || dataContext.GetType().IsAssignableFrom(typeof(TextBox)))
          return;
        // Looks for a CoverElementChunk ancestor of the hit element; the search stops at this
        // pane.
        var chunk = VTreeHelper.GetParentOfType(dataContext as DependencyObject,
          typeof(CoverElementChunk), this) as CoverElementChunk;
        if (chunk != null) {
          Cursor cursor = null;
          var elementPoint = e.GetPosition(chunk);
          var action = chunk.GetMouseAction(elementPoint, out cursor);
          if (action != CoverPaneChunkActionEnum.None) {
            Cursor = cursor;
            // Without the left button held, hovering only updates the cursor.
            if (Mouse.LeftButton != MouseButtonState.Pressed)
              return;
            // The press is still within the drag limits, so the action is only armed: capture
            // keeps mouse moves coming, and _tryStartDraging marks that no real drag has happened
            // yet.
            if (Math.Abs(curPoint.X - _lastPoint.X) <= HorzDragLimit
             && Math.Abs(curPoint.Y - _lastPoint.Y) <= VertDragLimit
             ) {
              _coverElementInAction = chunk.Owner;
              _activeCoverElementAction = action;
              CaptureMouse();
              _tryStartDraging = true;
              return;
            }
            // Movement already exceeds the limits, so the action starts and is forwarded to the
            // host at once.
            _lastPoint = curPoint;
            _coverElementInAction = chunk.Owner;
            _activeCoverElementAction = action;
            CaptureMouse();
            ProcessMouseMoveInAction(e, false);
            return;
          }
        }
        // Not over an actionable chunk; the local cursor is cleared so the inherited cursor
        // applies.
        Cursor = null;
      }
    }

    /// <summary>
    /// Records the press position as the drag origin. The event is marked handled before the base
    /// call.
    /// </summary>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
      _lastPoint = e.GetPosition(this);
      e.Handled = true;

      base.OnMouseLeftButtonDown(e);
    }

    /// <summary>
    /// Finds the scheduler, either as the host itself or through the host view model's Scheduler.
    /// It then hit-tests the click point and selects the topmost IntervalAppointment found,
    /// focusing the scheduler, but only if that appointment differs from the current selection.
    /// </summary>
    protected override void OnMouseDown(MouseButtonEventArgs e) {
      base.OnMouseDown(e);

      var ctrl = Host as MisaViar;
      if (ctrl == null) {
        var svm = Host as MisaViarViewModel;
        if (svm != null) {
          ctrl = svm.Scheduler;
        }
      }
      if (ctrl != null) {
        _selectIntervalAppointmentHitTest = null;

        VisualTreeHelper.HitTest(this,
          null,
          SelectIntervalAppointmentHitTestResultCallback, new PointHitTestParameters(e.GetPosition(this)));

        if ((ctrl.SelectedIntervalAppointment != _selectIntervalAppointmentHitTest) &&
          _selectIntervalAppointmentHitTest != null) {
          ctrl.Focus();
          ctrl.SelectedIntervalAppointment = _selectIntervalAppointmentHitTest;
        }
      }
    }

    /// <summary>
    /// The hit test visits visuals from top to bottom. The first one whose DataContext is an
    /// IntervalAppointment is kept and the walk stops.
    /// </summary>
    private HitTestResultBehavior SelectIntervalAppointmentHitTestResultCallback(HitTestResult result) {
      var fe = result.VisualHit as FrameworkElement;
      if (fe != null) {
        var ia = fe.DataContext as IntervalAppointment;
        if (ia != null) {
          _selectIntervalAppointmentHitTest = ia;
          return HitTestResultBehavior.Stop;
        }
      }
      return HitTestResultBehavior.Continue;
    }

    /// <summary>
    /// Capture is released before anything else. A release that is still within the drag limits
    /// while the action is only armed is a click, so the action is cancelled; otherwise the host
    /// receives a final move with finish set. The finally block clears the action state either way.
    /// </summary>
    protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
      ReleaseMouseCapture();
      base.OnMouseLeftButtonUp(e);

      if (InCoverElementAction) {
        if (IsDragDropDisabled) return;
        try {
          Point curPoint = e.GetPosition(this);
          if (_tryStartDraging == true
           && Math.Abs(curPoint.X - _lastPoint.X) <= HorzDragLimit
           && Math.Abs(curPoint.Y - _lastPoint.Y) <= VertDragLimit
           ) {
            (this as ICoverElementsPane).CancelDataObjectAction();
          }
          else {
            ProcessMouseMoveInAction(e, true);
          }
        }
        finally {
          _coverElementInAction = null;
          _activeCoverElementAction = CoverPaneChunkActionEnum.None;
        }
      }
    }

    /// <summary>
    /// Called when the <see cref="E:System.Windows.UIElement.MouseLeave"/> event
    /// occurs.
    /// </summary>
    /// <param name="e">The data for the event.</param>
    protected override void OnMouseLeave(MouseEventArgs e) {
      // Leaving the pane with the button already released is handled like a button release, with
      // the same choice between cancel and finish.
      if (InCoverElementAction && e.LeftButton != MouseButtonState.Pressed) {
        try {
          Point curPoint = e.GetPosition(this);
          if (_tryStartDraging == true
           && Math.Abs(curPoint.X - _lastPoint.X) <= HorzDragLimit
           && Math.Abs(curPoint.Y - _lastPoint.Y) <= VertDragLimit
           ) {
            (this as ICoverElementsPane).CancelDataObjectAction();
          }
          else {
            ProcessMouseMoveInAction(e, true);
          }
        }
        finally {
          _coverElementInAction = null;
          _activeCoverElementAction = CoverPaneChunkActionEnum.None;
        }
      }
      base.OnMouseLeave(e);
    }

    /// <summary>
    /// The guard stops re-entry, because host processing can capture the mouse and raise further
    /// mouse events. With no element in action, capture is simply released. The point is passed in
    /// host control coordinates, and finish tells the host whether this is the final step.
    /// </summary>
    private void ProcessMouseMoveInAction(MouseEventArgs e, bool finish) {
      if (_isProcessMouseMoveInAction) return;
      if (IsDragDropDisabled) return;

      if (_coverElementInAction == null) {
        ReleaseMouseCapture();
        return;
      }

      _isProcessMouseMoveInAction = true;
      try {
        Point dataPoint = e.GetPosition((UIElement)_hostControl);
        _host.ProcessDataObjectAction(this, _coverElementInAction.DataObject, _activeCoverElementAction, dataPoint, finish);
      }
      finally {
        _isProcessMouseMoveInAction = false;
      }
    }

    private bool InCoverElementAction {
      get { return _coverElementInAction != null; }
    }

    #endregion ** mouse managing

    #region ** ICoverElementsPane Members

    /// <summary>
    /// Moves a running action to another pane when the dragged object crosses into it. Cursor,
    /// element and action type are copied, and _tryStartDraging is cleared so the new pane treats
    /// this as a real drag. The old pane then ends its action, drops the object and rebuilds. The
    /// new pane captures the mouse last, after the old pane has released it, so later moves reach
    /// the new pane. Both arguments must be CoverElementsPane instances.
    /// </summary>
    void ICoverElementsPane.ContinueDataObjectAction(object dataObject, ICoverElementsPane oldPane, ICoverElementsPane newPane) {
      var oldFadePane = (CoverElementsPane)oldPane;
      var newFadePane = (CoverElementsPane)newPane;

      newFadePane.Cursor = oldFadePane.Cursor;
      newFadePane._coverElementInAction = oldFadePane._coverElementInAction;
      newFadePane._tryStartDraging = false;
      newFadePane._activeCoverElementAction = oldFadePane._activeCoverElementAction;

      // clear data
      oldPane.FinishDataObjectAction();
      if (oldFadePane.DataCoverElements.Contains(dataObject)) {
        CoverElement element = oldFadePane.DataCoverElements[dataObject];
        oldFadePane.DataCoverElements.Remove(dataObject);
        oldPane.CoveredElements.ClearLanes();
        element.CoveredElements.Clear();
        // update ui
        oldFadePane.RebuildUI();
      }

      newFadePane.CaptureMouse();
    }

    CoveredElementsCollection ICoverElementsPane.CoveredElements {
      get { return _coveredElements; }
    }

    /// <summary>
    /// This is the value that the PaneName attached property of an element is compared with in
    /// IsPaneElementInternal.
    /// </summary>
    string ICoverElementsPane.PaneName {
      get { return Name; }
    }

    object ICoverElementsPane.ContentKind {
      get { return ContentKind; }
    }

    object ICoverElementsPane.Owner {
      get { return Owner; }
      set { Owner = value; }
    }

    UIElement ICoverElementsPane.CoordinatesRoot {
      get { return this; }
    }

    bool ICoverElementsPane.IsDirty {
      get { return _isDirty; }
      set { _isDirty = value; }
    }

    /// <summary>
    /// If the pane is not ready yet (no canvas, parent, host or host elements, or a canvas with no
    /// common visual ancestor with the host control), it only marks itself dirty so a later refresh
    /// can retry. Otherwise it resets overflow flags, size listeners and all data, then rebuilds
    /// from the pairs. Pairs with a null key, a null list or an empty list are skipped.
    /// </summary>
    void ICoverElementsPane.SetData(IList<KeyValuePair<object, IList<FrameworkElement>>> data) {
      if (ElementsCanvas == null || Parent == null || Host == null || _hostElementsList == null || _hostElementsList.Count == 0
        || _elementsCanvas.FindCommonVisualAncestor((DependencyObject)_hostControl) == null
        ) {
        _isDirty = true;
        return;
      }

      ClearOverflowElementsCache();
      ClearCoveredElementsCache();

      _dataCoverElements.Clear();

      if (data != null) {
        int count = data.Count;
        for (int i = 0; i < count; i++) {
          var kvp = data[i];
          if (kvp.Key != null && kvp.Value != null && kvp.Value.Count > 0) {
            var element = new CoverElement(kvp.Key);
            element.AddCoveredElements(this, kvp.Value);

            // An entry whose covered elements all get rejected is skipped here. Later entries are
            // still loaded.
            if (element.CoveredElements.Count == 0)
              continue;

            // store the data
            _dataCoverElements.Add(element);
          }
        }
      }

      RebuildUI();

      // Listening starts after the rebuild. A later size change goes through ReceiveWeakEvent and
      // makes the host refresh the pane.
      int c2 = _coveredElements.Count;
      for (int i = 0; i < c2; i++) {
        SizeChangedEventManager.AddListener(_coveredElements[i].Owner, this);
      }
    }

    /// <summary>
    /// Incremental version of SetData for one data object; a null object is ignored. An existing
    /// entry is rebuilt only when its covered set changed, and it is removed if nothing remains. A
    /// new object is added only if at least one of its covered elements is accepted.
    /// </summary>
    void ICoverElementsPane.UpdateObjectUI(object dataObject, IList<FrameworkElement> coveredElements) {
      if (dataObject == null) {
        return;
      }

      _coveredElements.ClearLanes();

      CoverElement element = null;

      if (_dataCoverElements.Contains(dataObject)) {
        element = _dataCoverElements[dataObject];
        // Same covered elements as before, so nothing is rebuilt.
        if (element.CoveredElements.IsEqualCollection(coveredElements))
          return;
        element.CoveredElements.Clear();

        element.AddCoveredElements(this, coveredElements);
        // An object that no longer covers anything is removed and the pane is rebuilt, so its old
        // chunks leave the canvas.
        if (element.CoveredElements.Count == 0) {
          _dataCoverElements.Remove(dataObject);
        }
      }
      else {
        element = new CoverElement(dataObject);
        element.AddCoveredElements(this, coveredElements);

        // Nothing accepted for a new object: it is not stored and the UI is left as it is.
        if (element.CoveredElements.Count == 0)
          return;

        _dataCoverElements.Add(element);
      }

      RebuildUI();
    }

    /// <summary>
    /// Gathers the non-null DataContext of every chunk, in cover element order and then chunk
    /// order.
    /// </summary>
    IList ICoverElementsPane.GetChunksDataContexts() {
      var result = new List<object>();
      for (int j = _dataCoverElements.Count, i = 0; i < j; i++) {
        var element = _dataCoverElements[i];
        var chunks = element.Chunks;
        for (int l = chunks.Count, k = 0; k < l; k++) {
          var chunk = chunks[k];
          object context = chunk.DataContext;
          if (context != null) {
            result.Add(context);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Resets the whole action state and the cursor and releases capture, without telling the host.
    /// Marking the pane dirty makes the next refresh rebuild it.
    /// </summary>
    void ICoverElementsPane.FinishDataObjectAction() {
      ReleaseMouseCapture();
      _cachedCursor = null;
      this.Cursor = null;
      _coverElementInAction = null;
      _activeCoverElementAction = CoverPaneChunkActionEnum.None;
      _tryStartDraging = false;
      _isDirty = true;
    }

    /// <summary>
    /// The host is asked to cancel only when an action is active. _tryStartDraging and the dirty
    /// flag are reset in every case.
    /// </summary>
    void ICoverElementsPane.CancelDataObjectAction() {
      if (InCoverElementAction) {
        _host.CancelDataObjectAction(_coverElementInAction.DataObject);
        (this as ICoverElementsPane).FinishDataObjectAction();
      }
      _tryStartDraging = false;
      _isDirty = true;
    }

    /// <summary>
    /// An element without the Orientation attached property is never a pane element; otherwise the
    /// name and position check decides.
    /// </summary>
    bool ICoverElementsPane.IsPaneElement(FrameworkElement element) {
      if (GetOrientation(element) == null)
        return false;
      return IsPaneElementInternal(element);
    }

    /// <summary>
    /// Drops the cached host elements so the next HostElementsList access walks the host tree
    /// again.
    /// </summary>
    void ICoverElementsPane.UpdateHostElements() {
      _hostElementsList.Clear();
      _lastStart = DateTime.MinValue;
      _needSort = false;
    }

    /// <summary>
    /// When the list is empty and a host exists, one tree walk fills the lists of all
    /// CoverElementsPane instances registered with the same host, not only this one. Each list that
    /// is flagged is then sorted. If the walk finds nothing, it is repeated on the next access.
    /// </summary>
    List<FrameworkElement> ICoverElementsPane.HostElementsList {
      get {
        if (_hostElementsList.Count == 0 && Host != null) {
          var parentElement = (FrameworkElement)_hostControl;
          var panes = _host.GetRegisteredPanes();
          int count = panes.Count;
          var myHosts = new List<CoverElementsPane>();
          for (int i = 0; i < count; i++) {
            var p = panes[i] as CoverElementsPane;
            if (p != null)
              myHosts.Add(p);
          }
          CollectHostElementsForPanes(GetHosts(), myHosts);
          count = myHosts.Count;
          for (int i = 0; i < count; i++) {
            if (myHosts[i]._needSort) {
              myHosts[i]._hostElementsList.Sort(ElementWithIntervalComparer.Default);
            }
          }
        }

        return _hostElementsList;
      }
    }

    /// <summary>
    /// Recursive walk that skips subtrees which are not hit-test visible or not Visible. An element
    /// without Orientation is descended into. An element with Orientation is a leaf that goes to
    /// the first pane that accepts it, and that pane moves to the front so its neighbouring
    /// elements match quickly. Panes flagged as about to unload are removed as they are met.
    /// </summary>
    private static void CollectHostElementsForPanes(FrameworkElement element, IList<CoverElementsPane> panes) {
      if (element == null)
        return;
      if (!element.IsHitTestVisible || element.Visibility != Visibility.Visible)
        return;

      Orientation? orientation = GetOrientation(element);
      if (orientation == null) {
        int count = VisualTreeHelper.GetChildrenCount(element);
        for (int i = 0; i < count; i++) {
          var childElement = VisualTreeHelper.GetChild(element, i) as FrameworkElement;
          CollectHostElementsForPanes(childElement, panes);
        }
        return;
      }

      for (int i = 0; i < panes.Count; i++) {
        var p = panes[i];
        if (p.IsPaneElementInternal(element)) {
          p._hostElementsList.Add(element);
          if (i > 0) {
            panes.RemoveAt(i);
            panes.Insert(0, p);
          }
          return;
        }
        else if (p._isAboutToUnload) {
          // The index is stepped back so the pane that moved into this slot is not skipped.
          panes.RemoveAt(i--);
        }
      }
    }

    /// <summary>
    /// Starts a walk from each host element that is a hit-test-visible FrameworkElement. The
    /// IsHostElementInternal filter is asked of whichever pane is first in the list at that moment.
    /// </summary>
    private static void CollectHostElementsForPanes(IList<DependencyObject> hostElements, IList<CoverElementsPane> panes) {
      int count = hostElements.Count;
      for (int i = 0; i < count; i++) {
        var element = hostElements[i] as FrameworkElement;
        if (element != null && element.IsHitTestVisible && panes[0].IsHostElementInternal(element)) {
          CollectHostElementsForPanes(element, panes);
        }
      }
    }

    /// <summary>
    /// A null or empty PaneName matches any pane; otherwise it must equal this pane's Name. Then
    /// the probe point has to land inside the canvas bounds. Example: an element whose origin maps
    /// to (100,40) on the canvas probes (102,42), which a 300x200 canvas accepts. If the transform
    /// throws, the pane is flagged as about to unload and the element is rejected.
    /// </summary>
    protected virtual bool IsPaneElementInternal(FrameworkElement element) {
      var paneName = GetPaneName(element);
      if (!string.IsNullOrEmpty(paneName) && !paneName.Equals(this.Name))
        return false;
      var canvas = this.ElementsCanvas;
      try {
        var xform = element.TransformToVisual(canvas);
        Point p = xform.Transform(probePoint);
        if (p.X < 0 || p.X > canvas.ActualWidth
         || p.Y < 0 || p.Y > canvas.ActualHeight)
          return false;
      }
      catch {
        _isAboutToUnload = true;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Uses the host control itself when it implements ICoverPaneHost; otherwise it collects
    /// descendants of that type.
    /// </summary>
    protected virtual IList<DependencyObject> GetHosts() {
      IList<DependencyObject> hostElements = new List<DependencyObject>();
      if (_hostControl is ICoverPaneHost)
        hostElements.Add((DependencyObject)_hostControl);
      else
        VTreeHelper.GetChildrenOfType((DependencyObject)_hostControl, typeof(ICoverPaneHost), ref hostElements);
      return hostElements;
    }

    /// <summary>
    /// Hook for derived panes; by default every host element is accepted.
    /// </summary>
    protected virtual bool IsHostElementInternal(FrameworkElement element) {
      return true;
    }

    /// <summary>
    /// Proportional splits the space evenly, so 40 over 4 lanes gives 10. ExtendedSingle with at
    /// most one lane takes the whole space. Every other case uses CoverElementsSize, or 19 if that
    /// is NaN. dataContext is not used here but is available to overrides.
    /// </summary>
    protected virtual double GetLaneSize(SizingType sizingType, object dataContext,
      double availableSpace, int totalLanes) {
      double result = double.NaN;
      if (sizingType == SizingType.Proportional) {
        result = availableSpace / totalLanes;
      }
      else {
        if (sizingType == SizingType.ExtendedSingle && totalLanes <= 1) {
          result = availableSpace;
        }
        if (double.IsNaN(result)) {
          result = double.IsNaN(CoverElementsSize) ? DEFAULT_COVER_ELEMENT_SIZE : CoverElementsSize;
        }
      }
      return result;
    }

    #endregion

    #region helper methods

    /// <summary>
    /// Clears the overflow flag on every element flagged by the previous layout before forgetting
    /// them.
    /// </summary>
    private void ClearOverflowElementsCache() {
      foreach (var element in _overflowElementsCache.Keys) {
        SetCoverElementsOverflow(element, false);
      }
      _overflowElementsCache.Clear();
    }

    /// <summary>
    /// Four passes run over every cover element, and each pass finishes for all elements before the
    /// next one starts: build chunks, adjust lanes, assign lanes, then adjust lanes again in
    /// reverse order. After that, rectangles are computed and the chunks are drawn. An
    /// ArgumentException abandons the rebuild, so the dirty flag keeps its previous value.
    /// </summary>
    private void RebuildUI() {
      int clc = _dataCoverElements.Count;
      try {
        // builds chunks
        for (int i = 0; i < clc; i++) {
          _dataCoverElements[i].BuildChunks(this);
        }
        for (int i = 0; i < clc; i++) {
          _dataCoverElements[i].AdjustLanes();
        }
        for (int i = 0; i < clc; i++) {
          _dataCoverElements[i].AssignLanes();
        }
        for (int i = clc - 1; i >= 0; i--) {
          _dataCoverElements[i].AdjustLanes();
        }

        CalculateDrawRects();
        DrawElements();

        _isDirty = false;
      }
      catch (ArgumentException) {
      }
    }

    // draw methods

    private void CalculateDrawRects() {
      // First pass: each chunk's thickness comes from its tunnel rectangle's cross extent minus
      // the margin, and the chunk is offset by lane times that thickness. Example: a horizontal
      // tunnel 25 high with margin 5 and Fixed size 19 puts lane 1 at Y+19 with height 19;
      // Proportional with 2 lanes gives (25-5)/2=10 each.
      double margin = CoverElementsMargin;
      int clc = _dataCoverElements.Count;

      for (int i = 0; i < clc; i++) {
        var chunks = _dataCoverElements[i].Chunks;
        for (int j = 0, chCount = chunks.Count; j < chCount; j++) {
          var chunk = chunks[j];
          double containerSize = GetLaneSize(_sizingType, chunk.DataContext,
            ((chunk.Orientation == Orientation.Vertical) ? chunk.TunnelBoundRect.Width : chunk.TunnelBoundRect.Height) - margin,
            chunk.CoveredElements.TotalLanes);
          // A negative size is clamped to 0 for the width or height, but the offset still uses the
          // unclamped value.
          double actualSize = Math.Max(containerSize, 0);

          double offset = containerSize * chunk.Lane;

          Rect rect = chunk.TunnelBoundRect;
          if (chunk.Orientation == Orientation.Vertical) {
            rect.X += offset;
            rect.Width = actualSize;
          }
          else {
            rect.Y += offset;
            rect.Height = actualSize;
          }

          chunk.DrawRect = rect;
        }
      }

      // Second pass: each covered element is tested against its chunk's rectangle. With
      // ExtendOnOverflow, the largest size needed is recorded. Without it, the chunk is split into
      // pieces that span only the runs of elements that fit, and the elements that do not fit are
      // flagged as overflowing.
      double hMinus = 0.0; double wMinus = 0.0;
      for (int i = 0; i < clc; i++) {
        var coverElement = _dataCoverElements[i];
        var chunks = coverElement.Chunks;
        for (int z = chunks.Count - 1; z >= 0; z--) {
          var chunk = chunks[z];
          var overflowOffsets = new List<KeyValuePair<int, int>>();
          bool chunkIsCuttedForce = false;
          int curr = -1;
          var elements = chunk.CoveredElements;
          int coveredCount = elements.Count;

          for (int j = 0; j < coveredCount; j++) {
            var owner = elements[j].Owner;
            Rect lra = new Rect(GetStartRefPoint(owner), GetEndRefPoint(owner));

            // A vertical chunk overflows if it reaches past the element's right edge; a horizontal
            // one if it reaches past the element's bottom minus the margin. Example: element
            // bottom 30 and margin 5 with a chunk bottom of 26 counts as overflow.
            var chunkIsCovered = chunk.Orientation == Orientation.Vertical ?
              chunk.DrawRect.Right > lra.Right : chunk.DrawRect.Bottom > (lra.Bottom - margin);
            if (chunkIsCovered) {

              if (_extendOnOverflow) {
                if (curr < 0) {
                  curr = j;
                }

                if (chunk.Orientation == Orientation.Horizontal) {
                  // Height needed is the chunk's bottom minus the element's top plus the margin.
                  // For a chunk bottom of 40, element top 10 and margin 5, that is 35; the maximum
                  // over all chunks is kept.
                  hMinus = Math.Max((chunk.DrawRect.Bottom - lra.Top + margin), hMinus);
                }
                else {
                  wMinus = Math.Max((chunk.DrawRect.Right - lra.Left + margin), wMinus);
                }
              }
              else {
                // Closes the current run of fitting elements just before this one and records this
                // owner for flagging.
                chunkIsCuttedForce = true;

                if (curr >= 0) {
                  overflowOffsets.Add(new KeyValuePair<int, int>(curr, j - 1));
                  curr = -1;
                }
                _overflowElementsCache[owner] = owner;
              }
            }
            else {
              // A fitting element opens a new run unless one is already open.
              if (curr < 0) {
                curr = j;
              }
            }
          }

          if (chunkIsCuttedForce) {
            if (curr >= 0) {
              // The trailing run is closed with coveredCount as its end; the clamping below turns
              // that into the last index.
              overflowOffsets.Add(new KeyValuePair<int, int>(curr, coveredCount));
            }
            var newChunks = new List<CoverElementChunk>(overflowOffsets.Count);
            foreach (var kvp in overflowOffsets) {
              var firstCovered = kvp.Key;
              // Both ends are clamped to the last valid index before elements are read.
              if (firstCovered >= elements.Count) {
                firstCovered = elements.Count - 1;
              }
              var lastCovered = kvp.Value;
              if (lastCovered >= elements.Count) {
                lastCovered = elements.Count - 1;
              }
              var newChunk = new CoverElementChunk();
              newChunk.Orientation = chunk.Orientation;
              newChunk.Lane = chunk.Lane;

              // Along the chunk direction the piece runs from the start of its first element to
              // the end of its last one. Across it, the piece keeps the original chunk's band.
              Rect newRect = new Rect(GetStartRefPoint(elements[firstCovered].Owner),
                GetEndRefPoint(elements[lastCovered].Owner));
              newChunk.DrawRect = chunk.Orientation == Orientation.Horizontal
                                    ? new Rect(new Point(newRect.X, chunk.DrawRect.Y),
                                    new Point(newRect.Right, chunk.DrawRect.Bottom))
                                    : new Rect(new Point(chunk.DrawRect.X, newRect.Y),
                                    new Point(chunk.DrawRect.Right, newRect.Bottom));

              // Each element moved into a piece also has AddLane called on it.
              for (int e = firstCovered; e <= lastCovered; e++) {
                newChunk.CoveredElements.Add(elements[e]);
                elements[e].AddLane();
              }

              newChunks.Add(newChunk);
            }
            // The original chunk at index z is replaced by its pieces in their order. Because z
            // runs backwards, these inserts do not shift chunks that are still to be visited.
            int z2 = z;
            chunks.RemoveAt(z2);
            foreach (var ch in newChunks) {
              chunks.Insert(z2, ch);
              ch.InitUIandData(coverElement.DataObject, this);
              z2++;
            }
          }
        }
      }

      // here - recalc for MinWidth and MinHeight

      if (hMinus > 0) {
        // One maximum value is applied to every covered element of every cover element that is
        // currently shorter than it, not only to the elements that overflowed.
        for (int i = 0; i < clc; i++) {
          var elements = _dataCoverElements[i].CoveredElements;
          for (int e = elements.Count - 1; e >= 0; e--) {
            var element = elements[e].Owner;
            if (element.ActualHeight < hMinus) {
              element.MinHeight = hMinus;
            }
          }
        }
      }

      if (wMinus > 0) {
        for (int i = 0; i < clc; i++) {
          var elements = _dataCoverElements[i].CoveredElements;
          for (int e = elements.Count - 1; e >= 0; e--) {
            var element = elements[e].Owner;
            if (element.ActualWidth < wMinus) {
              element.MinWidth = wMinus;
            }
          }
        }
      }

      // Flags every element recorded as overflowing during this pass.
      foreach (var element in _overflowElementsCache.Keys) {
        SetCoverElementsOverflow(element, true);
      }
    }

    /// <summary>
    /// Empties the canvas and adds every chunk, sized and positioned from its DrawRect. If clearing
    /// throws a NullReferenceException, nothing is drawn.
    /// </summary>
    private void DrawElements() {
      var uiElements = ElementsCanvas.Children;
      lock (uiElements) {
        try {
          uiElements.Clear();
        }
        catch (NullReferenceException) {
          return;
        }

        int clc = _dataCoverElements.Count;
        for (int i = 0; i < clc; i++) {
          var chunks = _dataCoverElements[i].Chunks;
          for (int j = 0, chCount = chunks.Count; j < chCount; j++) {
            var chunk = chunks[j];
            Rect rect = chunk.DrawRect;
            chunk.Width = rect.Width;
            chunk.Height = rect.Height;
            Canvas.SetTop(chunk, rect.Top);
            Canvas.SetLeft(chunk, rect.Left);
            uiElements.Add(chunk);
          }
        }
      }
    }

    /// <summary>
    /// Top-left corner inside any Border thickness, in canvas coordinates. Example: a Border with
    /// thickness 1 at canvas (50,20) gives (51,21).
    /// </summary>
    internal Point GetStartRefPoint(FrameworkElement element) {
      var xform = element.TransformToVisual(ElementsCanvas);
      double offsetX = 0, offsetY = 0;
      var border = element as Border;
      if (border != null) {
        offsetX = offsetX + border.BorderThickness.Left;
        offsetY = offsetY + border.BorderThickness.Top;
      }

      return xform.Transform(new Point(offsetX, offsetY));
    }

    /// <summary>
    /// Bottom-right corner inside any Border thickness. Example: a 100x30 Border with thickness 1
    /// at canvas (50,20) gives (149,49).
    /// </summary>
    internal Point GetEndRefPoint(FrameworkElement element) {
      var xform = element.TransformToVisual(ElementsCanvas);
      double eleWidth = element.ActualWidth;
      double eleHeight = element.ActualHeight;
      var border = element as Border;
      if (border != null) {
        eleWidth = eleWidth - border.BorderThickness.Right;
        eleHeight = eleHeight - border.BorderThickness.Bottom;
      }

      return xform.Transform(new Point(eleWidth, eleHeight));
    }

    /// <summary>
    /// Vector.AngleBetween returns signed degrees, and vertical is tested first. With the default
    /// 10: (1,0.1) is about 5.7 degrees from horizontal, so Horizontal; (1,1) at 45 degrees gives
    /// null; (-1,0) is 180 degrees from horizontal, so also null.
    /// </summary>
    internal Orientation? GetVectorOrientation(Vector vect) {
      if (Math.Abs(Vector.AngleBetween(vect, VertVector)) <= ChunkBreakingAngle)
        return Orientation.Vertical;

      if (Math.Abs(Vector.AngleBetween(vect, HorzVector)) <= ChunkBreakingAngle)
        return Orientation.Horizontal;

      return null;
    }

    #endregion helper methods

    #region ** IWeakEventListener

    /// <summary>
    /// A size change of a covered element marks the pane dirty and asks the host to refresh, but
    /// only if the host getter, which re-validates, still finds one. A template change of the
    /// scheduler re-validates the host. Returns true for these two manager types and false for any
    /// other.
    /// </summary>
    public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
      if (managerType == typeof(SizeChangedEventManager)) {
        if (Host != null) {
          _isDirty = true;
          _host.RequestRefresh(this);
        }
        return true;
      }
      if (managerType == typeof(TemplateChangedEventManager)) {
        ValidateHost();
        return true;
      }
      return false;
    }

    #endregion ** IWeakEventListener
  }
}
