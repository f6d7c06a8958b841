/*
 * Draws overlay chunks on a canvas from its template for data objects that cover host elements,
 * and turns pointer gestures on those chunks into actions sent to a host. SetData and
 * UpdateObjectUI fill a keyed collection of CoverElement objects; RebuildUI then builds chunks,
 * assigns lanes, computes draw rectangles, splits or extends chunks that overflow their covered
 * elements, and places the chunks on the canvas. Host elements are found lazily by walking the
 * hosts' visual trees and giving each element to the first registered pane whose canvas contains
 * it. The pointer handlers share _lastPoint, _leftButtonDown and the action fields: an action
 * starts in OnPointerMoved, goes through ProcessMouseMoveInAction, and ends on release, cancel or
 * handover to another pane.
 */
namespace C1.Xaml.Schedule
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using Windows.Foundation;
    using Windows.UI;
    using Windows.UI.Core;
    using Windows.UI.Input;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;

    [TemplatePart(Name = "PART_ElementsCanvas", Type = typeof(Canvas))]
    public partial class CoverElementsPane : Control, ICoverElementsPane
    {
        /// <summary>
        /// Fallback lane size used by GetLaneSize when CoverElementsSize is NaN; also the default
        /// value of CoverElementsSizeProperty.
        /// </summary>
        private const double DEFAULT_COVER_ELEMENT_SIZE = 36d;
        /// <summary>
        /// Attached to a host element to restrict it to the pane whose Name matches;
        /// IsPaneElementInternal rejects the element for any other pane when the value is
        /// non-empty.
        /// </summary>
        public static readonly DependencyProperty PaneNameProperty = DependencyProperty.RegisterAttached("PaneName", typeof(string), typeof(CoverElementsPane), new PropertyMetadata(null));
        /// <summary>
        /// Typed as object so XAML can set it as a string; GetOrientation converts "Horizontal" and
        /// "Vertical". An element with this value set locally counts as a candidate pane element
        /// during host collection.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.RegisterAttached("Orientation", typeof(object), typeof(CoverElementsPane), new PropertyMetadata(null));
        public static readonly DependencyProperty CoverElementsSizeProperty = DependencyProperty.Register("CoverElementsSize", typeof(double), typeof(CoverElementsPane), new PropertyMetadata(DEFAULT_COVER_ELEMENT_SIZE));
        public static readonly DependencyProperty CoverElementsMarginProperty = DependencyProperty.Register("CoverElementsMargin", typeof(double), typeof(CoverElementsPane), new PropertyMetadata(5.0));
        /// <summary>
        /// Set to true on each host element whose chunk was split because it overflowed, and reset
        /// to false at the start of the next SetData.
        /// </summary>
        public static readonly DependencyProperty CoverElementsOverflowProperty = DependencyProperty.RegisterAttached("CoverElementsOverflow", typeof(bool), typeof(CoverElementsPane), new PropertyMetadata(false));
        public static readonly DependencyProperty IsDragDropDisabledProperty = DependencyProperty.Register("IsDragDropDisabled", typeof(bool), typeof(CoverElementsPane), new PropertyMetadata(false));
        public static readonly DependencyProperty OwnerProperty = DependencyProperty.Register("Owner", typeof(object), typeof(CoverElementsPane), new PropertyMetadata(null));
        /// <summary>
        /// Reference axes for GetVectorOrientation; a vector within ChunkBreakingAngle of one of
        /// them takes that orientation.
        /// </summary>
        private static readonly System.Windows.Vector HorzVector = new System.Windows.Vector(1, 0);
        private static readonly System.Windows.Vector VertVector = new System.Windows.Vector(0, 1);
        /// <summary>
        /// Pointer dead zone: a move of at most this much on both axes from _lastPoint is treated
        /// as no move, both to arm a drag and to decide between click and drag on release.
        /// </summary>
        private static readonly double VertDragLimit = 4;
        private static readonly double HorzDragLimit = 4;
        private Canvas _elementsCanvas;
        private ICoverPaneHostControl _hostControl;
        private ICoverPaneHost _host;
        private readonly CoverElementCollection _dataCoverElements;
        /// <summary>
        /// Always non-negative, because the setter stores the absolute value.
        /// </summary>
        private double _chunkBreakingAngle;
        private bool _extendOnOverflow;
        private object _contentKind;
        private SizingType _sizingType;
        /// <summary>
        /// Used as a set: keys are the host elements flagged as overflowing by the last
        /// CalculateDrawRects, so they can be unflagged before the next rebuild.
        /// </summary>
        private readonly Dictionary<FrameworkElement, FrameworkElement> _overflowElementsCache;
        private readonly CoveredElementsCollection _coveredElements;
        /// <summary>
        /// The action type and the CoverElement it acts on; a non-null _coverElementInAction is
        /// what InCoverElementAction tests, so both are set together and cleared together.
        /// </summary>
        private CoverPaneChunkActionEnum _activeCoverElementAction;
        private CoverElement _coverElementInAction;
        /// <summary>
        /// Guard against ProcessMouseMoveInAction running again while a host call from it is still
        /// in progress.
        /// </summary>
        private bool _isProcessMouseMoveInAction;
        /// <summary>
        /// Cursor in effect before the UniversalNo cursor was shown over an invalid drop point;
        /// non-null only while that cursor is showing, and restored once the pointer is back over a
        /// valid point.
        /// </summary>
        private CoreCursor _cachedCursor;
        /// <summary>
        /// Static, so one instance serves every pane during Move actions.
        /// </summary>
        private static CoreCursor _moveCursor = new CoreCursor(CoreCursorType.Arrow, 1);
        private bool _isDirty;
        /// <summary>
        /// Last pointer position in pane coordinates; shared by press, move and release for the
        /// dead-zone test and for double-press detection.
        /// </summary>
        private Point _lastPoint;

        /// <summary>
        /// True when a drag was armed inside the dead zone but no move has been forwarded yet; on
        /// release it separates a plain click, which cancels, from a real drag.
        /// </summary>
        private bool _tryStartDraging;

        [CLSCompliant(false)]
        protected List<FrameworkElement> _hostElementsList;
        [CLSCompliant(false)]
        protected bool _needSort;
        [CLSCompliant(false)]
        protected DateTime _lastStart;
        [CLSCompliant(false)]
        protected bool _isAboutToUnload;
        private bool _leftButtonDown;

        /// <summary>
        /// Time of the previous pointer press, used with _lastPoint to treat a quick second press
        /// at the same spot as a double press.
        /// </summary>
        private DateTime _lastTime = DateTime.Now;

        /// <summary>
        /// Point in a candidate element's own coordinates that must land inside the canvas for the
        /// element to belong to this pane; static, so changing it affects every pane.
        /// </summary>
        internal static Point probePoint = new Point(2, 2);

        public bool IsDragDropDisabled
        {
            get { return (bool)GetValue(IsDragDropDisabledProperty);}
            set { SetValue(IsDragDropDisabledProperty, value);}
        }

        [DefaultValue(null)]
        public object Owner
        {
            get { return GetValue(OwnerProperty); }
            set { SetValue(OwnerProperty, value); }
        }

        public virtual object ContentKind
        {
            get { return this._contentKind; }
            set { this._contentKind = value; }
        }

        [DefaultValue(SizingType.Fixed)]
        public SizingType SizingType
        {
            get { return _sizingType; }
            set { _sizingType = value; }
        }

        public CoverElementCollection DataCoverElements
        {
            get { return _dataCoverElements; }
        }

        [DefaultValue(10.0d)]
        public double ChunkBreakingAngle
        {
            get { return _chunkBreakingAngle; }
            set { _chunkBreakingAngle = Math.Abs(value); }
        }

        [DefaultValue(false)]
        public bool ExtendOnOverflow
        {
            get { return _extendOnOverflow; }
            set { _extendOnOverflow = value; }
        }

        public double CoverElementsMargin
        {
            get { return (double)GetValue(CoverElementsMarginProperty); }
            set { SetValue(CoverElementsMarginProperty, value); }
        }

        public double CoverElementsSize
        {
            get { return (double)GetValue(CoverElementsSizeProperty); }
            set { SetValue(CoverElementsSizeProperty, value); }
        }

        public static string GetPaneName(FrameworkElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return (string)element.GetValue(PaneNameProperty);
        }

        public static void SetPaneName(FrameworkElement element, string value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(PaneNameProperty, value);
        }

        /// <summary>
        /// Reads only the local value, so styled or inherited values are ignored. A string other
        /// than the two known names, or a value that is not an Orientation, yields null.
        /// </summary>
        public static object GetOrientation(FrameworkElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            object result = element.ReadLocalValue(OrientationProperty);
            if (result is string)
            {
                switch ((string)result)
                {
                    case "Horizontal":
                        result = Orientation.Horizontal;
                        break;
                    case "Vertical":
                        result = Orientation.Vertical;
                        break;
                }
            }
            return result as Orientation?;
        }

        public static void SetOrientation(FrameworkElement element, object value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(OrientationProperty, value);
        }

        public static bool GetCoverElementsOverflow(FrameworkElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return (bool)element.GetValue(CoverElementsOverflowProperty);
        }

        public static void SetCoverElementsOverflow(FrameworkElement element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            element.SetValue(CoverElementsOverflowProperty, value);
        }

        /// <summary>
        /// The pane connects to its host both here and on Loaded, so it can attach whether the
        /// template or the load happens last.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            AttachToHost();
        }

        internal Canvas ElementsCanvas
        {
            // Fetched from the template on first use and cached; before the template is applied
            // this returns null and the lookup is tried again on the next read.
            get { return _elementsCanvas ?? (_elementsCanvas = GetTemplateChild("PART_ElementsCanvas") as Canvas); }
        }

        internal CoreCursor Cursor
        {
            get { return CursorExtensions.GetCursor(this); }
            set
            {
                CursorExtensions.SetCursor(this, value);
            }
        }

        /// <summary>
        /// Every read revalidates the host through ValidateHost, which also refreshes _hostControl,
        /// so reading Host has side effects.
        /// </summary>
        internal ICoverPaneHost Host
        {
            get
            {
                ValidateHost();
                return _host;
            }
        }

        internal ICoverPaneHostControl HostControl
        {
            get
            {
                ValidateHost();
                return _hostControl;
            }
        }

        /// <summary>
        /// Finds the host control as the nearest ancestor implementing ICoverPaneHostControl, then
        /// takes the host from DataContext, falling back to the control's default host. It returns
        /// null when the pane has no Parent or any lookup throws.
        /// </summary>
        private ICoverPaneHost GetHost()
        {
            if (Parent == null)
            {
                return null;
            }
            try
            {
                _hostControl = VTreeHelper.GetParentOfType(this, typeof(ICoverPaneHostControl)) as ICoverPaneHostControl;
                var host = DataContext as ICoverPaneHost;
                if (host == null && _hostControl != null)
                {
                    host = _hostControl.GetDefaultHost();
                }
                return host;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Only acts if the pane was attached before (_host set). If the host has vanished, or a
        /// host that is not a Control no longer has a host control, the pane runs its unload
        /// handler. The cached _host is left as it is here.
        /// </summary>
        private void ValidateHost()
        {
            var host = GetHost();
            if (_host != null)
            {
                if (host == null || (!(host is Control) && _hostControl == null))
                {
                    CoverElementsPane_Unloaded(null, null);
                }
            }
        }

        private void ClearCoveredElementsCache()
        {
            // Unsubscribes every SizeChanged handler added in SetData before the collection is
            // emptied, so stale elements stop triggering refreshes.
            for (var i = _coveredElements.Count; i-- > 0;)
            {
                _coveredElements[i].Owner.SizeChanged -= this.el_SizeChanged;
            }
            _coveredElements.Clear();
        }

        /// <summary>
        /// Two modes: during an action, forwards moves to the host and manages the cursor;
        /// otherwise it hit-tests chunks for a possible action and either arms or starts one when
        /// the button is down.
        /// </summary>
        protected override void OnPointerMoved(PointerRoutedEventArgs e)
        {
            base.OnPointerMoved(e);
            if (IsDragDropDisabled || this.Host == null)
            {
                return;
            }
            var p = e.GetCurrentPoint(this).Position;
            if (InCoverElementAction)
            {
                // Moves within the dead zone are ignored, so jitter does not reach the host.
                if (Math.Abs(p.X - _lastPoint.X) <= HorzDragLimit && Math.Abs(p.Y - _lastPoint.Y) <= VertDragLimit)
                {
                    return;
                }
                _lastPoint = p;
                _tryStartDraging = false;
                var ph = e.GetCurrentPoint((UIElement)this.HostControl).Position;
                // Validity is tested in host-control coordinates, the same space
                // ProcessMouseMoveInAction uses.
                if (!Host.IsValidDragPoint(ph, this, _activeCoverElementAction))
                {
                    // A Move that leaves the valid area and that the host takes over as an
                    // external drag ends this pane's action at once.
                    if (_activeCoverElementAction == CoverPaneChunkActionEnum.Move && Host.CheckForExternalDragging(e, _coverElementInAction.DataObject))
                    {
                        ((ICoverElementsPane)this).CancelDataObjectAction();
                        return;
                    }
                    // Only the first invalid move caches the current cursor, so repeated invalid
                    // moves keep the original cursor to restore later.
                    if (_cachedCursor == null)
                    {
                        _cachedCursor = this.Cursor;
                        this.Cursor = new CoreCursor(CoreCursorType.UniversalNo, 5);
                    }
                }
                else if (_cachedCursor == null)
                {
                    if (_activeCoverElementAction == CoverPaneChunkActionEnum.Move)
                    {
                        this.Cursor = _moveCursor;
                    }
                }
                else
                {
                    this.Cursor = _cachedCursor;
                    _cachedCursor = null;
                }
                this.ProcessMouseMoveInAction(e, false);
            }
            else
            {
                var target = e.OriginalSource as DependencyObject;
                // Pointer moves over text boxes, or without a source object, leave the cursor and
                // action state untouched.
                if (target == null || target.GetType().IsAssignableFrom(typeof(TextBox)))
                {
                    return;
                }
                var chunk = VTreeHelper.GetParentOfType(target, typeof(CoverElementChunk), this) as CoverElementChunk;
                if (chunk != null)
                {
                    CoreCursor mouseCursor;
                    // The chunk reports which action applies at this point and which cursor goes
                    // with it; None means the point has no active area.
                    var cmpn = chunk.GetMouseAction(e.GetCurrentPoint(chunk).Position, out mouseCursor);
                    if (cmpn != CoverPaneChunkActionEnum.None)
                    {
                        // Touch only acts on an interval appointment chunk whose presenter is
                        // already selected, so a first touch does not start a move or resize.
                        if (e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Touch)
                        {
                            var intPresenter = VTreeHelper.GetChildOfType(chunk, typeof(IntervalAppointmentPresenter)) as IntervalAppointmentPresenter;
                            if (chunk.DataContext is IntervalAppointment && intPresenter != null && !intPresenter.IsSelected)
                            {
                                return;
                            }
                        }
                        this.Cursor = mouseCursor;
                        if (!_leftButtonDown)
                        {
                            return;
                        }
                        // Pressed but still within the dead zone: the action is armed and the
                        // pointer captured, but nothing is sent to the host until the pointer
                        // leaves the zone or is released.
                        if (Math.Abs(p.X - _lastPoint.X) <= HorzDragLimit && Math.Abs(p.Y - _lastPoint.Y) <= VertDragLimit)
                        {
                            _coverElementInAction = chunk.Owner;
                            _activeCoverElementAction = cmpn;
                            this.CancelDirectManipulations();
                            this.CapturePointer(e.Pointer);

                            _tryStartDraging = true;
                            return;
                        }
                        // Already past the dead zone: the action starts and the first move is sent
                        // right away.
                        _lastPoint = p;
                        _coverElementInAction = chunk.Owner;
                        _activeCoverElementAction = cmpn;
                        this.CancelDirectManipulations();
                        this.CapturePointer(e.Pointer);
                        this.ProcessMouseMoveInAction(e, false);
                        return;
                    }
                }
                // Reached when no chunk is under the pointer or the chunk reports no action.
                this.Cursor = null;
            }
        }

        /// <summary>
        /// A press within 400 ms and within 2 units (squared distance 4) of the previous press is
        /// passed on unhandled with _leftButtonDown left false, so a double press never starts a
        /// drag. Example: presses 300 ms apart at (10,10) and (11,11) give squared distance 2, so
        /// the second goes through. Any other press is handled, focuses the host control and
        /// captures the pointer.
        /// </summary>
        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            var now = DateTime.Now;
            var p = e.GetCurrentPoint(this).Position;
            _leftButtonDown = false;
            var d1 = _lastPoint.X - p.X;
            var d2 = _lastPoint.Y - p.Y;
            if (now.Subtract(_lastTime).TotalMilliseconds <= 400 && (d1 * d1 + d2 * d2) <= 4)
            {
                base.OnPointerPressed(e);
                _lastTime = now;
                _lastPoint = p;
                return;
            } 
            else
            {
                e.Handled = true;
                base.OnPointerPressed(e);

                if (this.HostControl != null && this.HostControl is Control && !((FrameworkElement)this.HostControl).HasFocus())
                {
                    ((Control)this.HostControl).Focus();
                }
                _leftButtonDown = true;
                this.CancelDirectManipulations();
                this.CapturePointer(e.Pointer);
                _lastTime = now;
                _lastPoint = p;
            }
        }

        /// <summary>
        /// Capture is released before deciding the outcome. An armed drag released inside the dead
        /// zone is a click and is cancelled; every other action is finished by sending the last
        /// position with finish set. The action fields are cleared even if the host throws.
        /// </summary>
        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            _leftButtonDown = false;
            this.ReleasePointerCaptures();
            base.OnPointerReleased(e);

            if (InCoverElementAction && !IsDragDropDisabled)
            {
                try
                {
                    var p = e.GetCurrentPoint(this).Position;
                    if (_tryStartDraging)
                    {
                        if (Math.Abs(p.X - _lastPoint.X) <= HorzDragLimit && Math.Abs(p.Y - _lastPoint.Y) <= VertDragLimit)
                        {
                            ((ICoverElementsPane)this).CancelDataObjectAction();
                        }
                        else
                        {
                            this.ProcessMouseMoveInAction(e, true);
                        }
                    }
                    else
                    {
                        this.ProcessMouseMoveInAction(e, true);
                    }
                }
                finally
                {
                    _coverElementInAction = null;
                    _activeCoverElementAction = CoverPaneChunkActionEnum.None;
                }
            }
        }

        /// <summary>
        /// Translates the pointer into host-control coordinates and hands the action to the host; a
        /// call with finish true ends the action on the host side. Without an element in action,
        /// any capture is released and nothing is sent.
        /// </summary>
        private void ProcessMouseMoveInAction(PointerRoutedEventArgs e, bool finish)
        {
            if (_isProcessMouseMoveInAction || IsDragDropDisabled)
            {
                return;
            }
            if (_coverElementInAction == null)
            {
                this.ReleasePointerCaptures();
                return;
            }
            _isProcessMouseMoveInAction = true;
            try
            {
                var p = e.GetCurrentPoint((UIElement)_hostControl).Position;
                // While the north-south resize cursor shows, X is shifted left by the first
                // chunk's resize thumb margin, so the host gets a point lined up with the chunk
                // rather than the thumb.
                if (this.Cursor != null && this.Cursor.Type == CoreCursorType.SizeNorthSouth)
                    p = new Point(p.X - _coverElementInAction.Chunks[0].ResizeThumbLeftMargin, p.Y);
                _host.ProcessDataObjectAction(this, _coverElementInAction.DataObject, _activeCoverElementAction, p, finish, e.Pointer);
            }
            finally
            {
                _isProcessMouseMoveInAction = false;
            }
        }

        private bool InCoverElementAction
        {
            get { return _coverElementInAction != null; }
        }

        /// <summary>
        /// Hands an active action from oldPane to newPane when a dragged object crosses panes. Both
        /// must be CoverElementsPane instances or the casts throw. The new pane takes the cursor,
        /// element and action type. The old pane is reset, loses the data object and is redrawn,
        /// and the new pane captures the pointer so later moves reach it.
        /// </summary>
        void ICoverElementsPane.ContinueDataObjectAction(object dataObject, ICoverElementsPane oldPane, ICoverElementsPane newPane, Pointer pointer)
        {
            var op = (CoverElementsPane)oldPane;
            var np = (CoverElementsPane)newPane;
            np.Cursor = op.Cursor;
            np._coverElementInAction = op._coverElementInAction;
            // The handover counts as a drag already in progress, so release on the new pane
            // finishes instead of cancelling.
            np._tryStartDraging = false;
            np._activeCoverElementAction = op._activeCoverElementAction;
            oldPane.FinishDataObjectAction();
            if (op.DataCoverElements.Contains(dataObject))
            {
                var ce = op.DataCoverElements[dataObject];
                op.DataCoverElements.Remove(dataObject);
                oldPane.CoveredElements.ClearLanes();
                ce.CoveredElements.Clear();
                op.RebuildUI();
            }
            np.CancelDirectManipulations();
            np.CapturePointer(pointer);
        }

        CoveredElementsCollection ICoverElementsPane.CoveredElements
        {
            get { return _coveredElements; }
        }

        string ICoverElementsPane.PaneName
        {
            get { return this.Name; }
        }

        object ICoverElementsPane.ContentKind
        {
            get { return this.ContentKind; }
        }

        object ICoverElementsPane.Owner
        {
            get
            {
                return Owner;
            }
            set
            {
                Owner = value;
            }
        }

        UIElement ICoverElementsPane.CoordinatesRoot
        {
            get { return this; }
        }

        bool ICoverElementsPane.IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>
        /// Rebuilds everything from scratch. If the canvas, parent, host or host element list is
        /// missing, or the canvas and host control share no visual ancestor, it only marks the pane
        /// dirty so a later call can retry. Records with a null key or an empty list are skipped,
        /// and so is any object that ends up covering nothing.
        /// </summary>
        void ICoverElementsPane.SetData(IList<KeyValuePair<object, IList<FrameworkElement>>> data)
        {
            if (ElementsCanvas == null || this.Parent == null || Host == null || _hostElementsList == null || _hostElementsList.Count == 0
                || _elementsCanvas.FindCommonVisualAncestor((FrameworkElement)this._hostControl) == null)
            {
                this._isDirty = true;
                return;
            }
            // Overflow flags and SizeChanged subscriptions from the previous data are removed
            // before the new data is built.
            ClearOverflowElementsCache();
            ClearCoveredElementsCache();
            _dataCoverElements.Clear();
            int count;
            if (data != null)
            {
                count = data.Count;
                for (var i = 0; i < count; i++)
                {
                    var rec = data[i];
                    if (rec.Key != null && rec.Value != null && rec.Value.Count > 0)
                    {
                        var ce = new CoverElement(rec.Key);
                        ce.AddCoveredElements(this, rec.Value);
                        if (ce.CoveredElements.Count == 0)
                        {
                            continue;
                        }
                        _dataCoverElements.Add(ce);
                    }
                }
            }
            RebuildUI();

            // Size subscriptions are added after RebuildUI, over the covered elements of the new
            // data; ClearCoveredElementsCache removes them next time.
            count = _coveredElements.Count;
            for (var i = 0; i < count; i++)
            {
                var fe = _coveredElements[i].Owner;
                fe.SizeChanged += this.el_SizeChanged;
            }
        }

        /// <summary>
        /// Updates a single data object without rebuilding from the data list. A null object is
        /// ignored, and an unchanged set of covered elements returns without a rebuild. A new
        /// object that covers nothing is not added.
        /// </summary>
        void ICoverElementsPane.UpdateObjectUI(object dataObject, IList<FrameworkElement> coveredElements)
        {
            if (dataObject == null)
            {
                return;
            }
            // Lanes are cleared before any change so RebuildUI assigns them again for all objects.
            _coveredElements.ClearLanes();
            var ce = default(CoverElement);
            if (_dataCoverElements.Contains(dataObject))
            {
                ce = _dataCoverElements[dataObject];
                if (ce.CoveredElements.IsEqualCollection(coveredElements))
                {
                    return;
                }
                ce.CoveredElements.Clear();
                ce.AddCoveredElements(this, coveredElements);
                // An object that no longer covers any element is dropped and the pane is rebuilt.
                if (ce.CoveredElements.Count == 0)
                {
                    _dataCoverElements.Remove(dataObject);
                }
            }
            else
            {
                ce = new CoverElement(dataObject);
                ce.AddCoveredElements(this, coveredElements);
                if (ce.CoveredElements.Count == 0)
                {
                    return;
                }
                _dataCoverElements.Add(ce);
            }
            RebuildUI();
        }

        /// <summary>
        /// Collects the non-null DataContext of every chunk of every cover element, in collection
        /// order.
        /// </summary>
        IList ICoverElementsPane.GetChunksDataContexts()
        {
            var result = new List<object>();
            var count = _dataCoverElements.Count;
            for (var i = 0; i < count; i++)
            {
                var chunks = _dataCoverElements[i].Chunks;
                var cc = chunks.Count;
                for (var j = 0; j < cc; j++)
                {
                    var ctx = chunks[j].DataContext;
                    if (ctx != null)
                    {
                        result.Add(ctx);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Resets all pointer and action state and marks the pane dirty, without telling the host;
        /// CancelDataObjectAction is the path that notifies the host.
        /// </summary>
        void ICoverElementsPane.FinishDataObjectAction()
        {
            this.ReleasePointerCaptures();
            _leftButtonDown = false;
            _cachedCursor = null;
            this.Cursor = null;
            _coverElementInAction = null;
            _activeCoverElementAction = CoverPaneChunkActionEnum.None;
            _tryStartDraging = false;
            _isDirty = true;
        }

        /// <summary>
        /// Tells the host to cancel only while an action is active; the drag flag and dirty flag
        /// are set in either case.
        /// </summary>
        void ICoverElementsPane.CancelDataObjectAction()
        {
            if (InCoverElementAction)
            {
                _host.CancelDataObjectAction(_coverElementInAction.DataObject);
                ((ICoverElementsPane)this).FinishDataObjectAction();
            }
            _tryStartDraging = false;
            _isDirty = true;
        }

        /// <summary>
        /// Only elements with a local Orientation value can be pane elements; the rest of the test
        /// is in IsPaneElementInternal.
        /// </summary>
        bool ICoverElementsPane.IsPaneElement(FrameworkElement element)
        {
            if (GetOrientation(element) == null)
            {
                return false;
            }
            return IsPaneElementInternal(element);
        }

        /// <summary>
        /// Empties the cached host element list so the next HostElementsList read collects it
        /// again.
        /// </summary>
        void ICoverElementsPane.UpdateHostElements()
        {
            _hostElementsList.Clear();
            _lastStart = DateTime.MinValue;
            _needSort = false;
        }

        /// <summary>
        /// Built lazily when empty: one walk over the hosts fills the lists of all registered
        /// CoverElementsPane instances at once, not just this pane's. Lists of panes with _needSort
        /// set are then sorted with ElementWithIntervalComparer.Default.
        /// </summary>
        List<FrameworkElement> ICoverElementsPane.HostElementsList
        {
            get
            {
                if (_hostElementsList.Count == 0 && Host != null)
                {
                    var hostControl = (FrameworkElement)_hostControl;
                    var panesList = _host.GetRegisteredPanes();
                    var cnt = panesList.Count;
                    var panes = new List<CoverElementsPane>();
                    for (var i = 0; i < cnt; i++)
                    {
                        var p = panesList[i] as CoverElementsPane;
                        if (p != null)
                        {
                            panes.Add(p);
                        }
                    }
                    CollectHostElementsForPanes(GetHosts(), panes);
                    cnt = panes.Count;
                    for (var i = 0; i < cnt; i++)
                    {
                        if (panes[i]._needSort)
                        {
                            panes[i]._hostElementsList.Sort(ElementWithIntervalComparer.Default);
                        }
                    }
                }
                return _hostElementsList;
            }
        }

        /// <summary>
        /// Subtrees that are null, not hit-test visible or not Visible are skipped whole. An
        /// element with a local Orientation is given to the first pane that accepts it and is not
        /// searched further; other elements are searched through their visual children.
        /// </summary>
        private static void CollectHostElementsForPanes(FrameworkElement element, List<CoverElementsPane> panes)
        {
            if (element == null || !element.IsHitTestVisible || element.Visibility != Visibility.Visible)
            {
                return;
            }
            if (GetOrientation(element) != null)
            {
                for (var i = 0; i < panes.Count; i++)
                {
                    var pane = panes[i];
                    if (pane.IsPaneElementInternal(element))
                    {
                        pane._hostElementsList.Add(element);
                        // The pane that accepted an element moves to the front, so it is asked
                        // first for the next element; nearby elements tend to belong to the same
                        // pane.
                        if (i > 0)
                        {
                            panes.RemoveAt(i);
                            panes.Insert(0, pane);
                        }
                        return;
                    }
                    else if (pane._isAboutToUnload)
                    {
                        panes.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                var cnt = VisualTreeHelper.GetChildrenCount(element);
                for (int i = 0; i < cnt; i++)
                {
                    CollectHostElementsForPanes(VisualTreeHelper.GetChild(element, i) as FrameworkElement, panes);
                }
            }
        }

        /// <summary>
        /// Only the first pane's IsHostElementInternal decides which hosts are walked, so panes
        /// must hold at least one pane whenever hostElements is not empty.
        /// </summary>
        private static void CollectHostElementsForPanes(IList<DependencyObject> hostElements, List<CoverElementsPane> panes)
        {
            var cnt = hostElements.Count;
            for (var j = 0; j < cnt; j++)
            {
                var el = hostElements[j] as FrameworkElement;
                if (el != null && el.IsHitTestVisible && panes[0].IsHostElementInternal(el))
                {
                    CollectHostElementsForPanes(el, panes);
                }
            }
        }

        /// <summary>
        /// Rejects an element tied by PaneName to another pane. Otherwise it maps probePoint from
        /// the element into the canvas and accepts the element only if that point falls within the
        /// canvas bounds, edges included. A failed transform flags the pane as about to unload and
        /// rejects the element.
        /// </summary>
        protected virtual bool IsPaneElementInternal(FrameworkElement element)
        {
            var ownerName = GetPaneName(element);
            if (!string.IsNullOrEmpty(ownerName) && !ownerName.Equals(this.Name))
            {
                return false;
            }
            var root = ElementsCanvas;
            try
            {
                GeneralTransform transform = element.TransformToVisual(root);
                var p = transform.Transform(probePoint);
                if (p.X < 0 || p.X > root.ActualWidth || p.Y < 0 || p.Y > root.ActualHeight)
                {
                    return false;
                }
            }
            catch
            {
                _isAboutToUnload = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The host control itself is the only host when it implements ICoverPaneHost; otherwise
        /// every descendant implementing it is collected.
        /// </summary>
        protected virtual IList<DependencyObject> GetHosts()
        {
            IList<DependencyObject> result = new List<DependencyObject>();
            if (_hostControl is ICoverPaneHost)
            {
                result.Add((DependencyObject)_hostControl);
            }
            else
            {
                VTreeHelper.GetChildrenOfType((DependencyObject)_hostControl, typeof(ICoverPaneHost), ref result);
            }
            return result;
        }

        protected virtual bool IsHostElementInternal(FrameworkElement element)
        {
            return true;
        }

        /// <summary>
        /// Proportional splits the available space evenly: 95 units over 2 lanes gives 47.5 each.
        /// ExtendedSingle gives the whole space to a single lane. All other cases, and
        /// ExtendedSingle with several lanes, use CoverElementsSize, or 36 when that is NaN.
        /// </summary>
        protected virtual double GetLaneSize(SizingType sizingType, object dataContext, double availableSpace, int totalLanes)
        {
            var laneSize = double.NaN;
            if (sizingType == SizingType.Proportional)
            {
                laneSize = availableSpace / totalLanes;
            }
            else
            {
                if (sizingType == SizingType.ExtendedSingle && totalLanes <= 1)
                {
                    laneSize = availableSpace;
                }
                if (double.IsNaN(laneSize))
                {
                    laneSize = double.IsNaN(this.CoverElementsSize) ? DEFAULT_COVER_ELEMENT_SIZE : this.CoverElementsSize;
                }
            }
            return laneSize;
        }

        /// <summary>
        /// Clears the overflow flag on every element flagged last time, then forgets them.
        /// </summary>
        private void ClearOverflowElementsCache()
        {
            foreach (var outElement in _overflowElementsCache.Keys)
            {
                SetCoverElementsOverflow(outElement, false);
            }
            _overflowElementsCache.Clear();
        }

        /// <summary>
        /// Each stage runs across all cover elements before the next starts, so a stage sees the
        /// previous stage's results for every element; the final lane adjustment runs in reverse
        /// order. An ArgumentException at any stage stops the rebuild and leaves _isDirty as it
        /// was.
        /// </summary>
        private void RebuildUI()
        {
            var count = _dataCoverElements.Count;
            try
            {
                for (var i = 0; i < count; i++)
                {
                    _dataCoverElements[i].BuildChunks(this);
                }
                for (var i = 0; i < count; i++)
                {
                    _dataCoverElements[i].AdjustLanes();
                }
                for (var i = 0; i < count; i++)
                {
                    _dataCoverElements[i].AssignLanes();
                }
                for (var i = count; i-- > 0;)
                {
                    _dataCoverElements[i].AdjustLanes();
                }
                CalculateDrawRects();
                DrawElements();
                _isDirty = false;
            }
            catch (ArgumentException)
            {
            }
        }

        /// <summary>
        /// Three passes. First, each chunk's rectangle is its tunnel rectangle narrowed to one lane
        /// across the chunk's flow. Next, chunks that overrun a covered element are either split
        /// around it or, with ExtendedOnOverflow, left whole while the needed element size is
        /// recorded. Last, covered elements are enlarged to that size and overflowing elements are
        /// flagged.
        /// </summary>
        private void CalculateDrawRects()
        {
            var margin = CoverElementsMargin;
            var count = _dataCoverElements.Count;

            //calculate draw-rectangles

            #region calc

            for (var i = 0; i < count; i++)
            {
                var chunks = _dataCoverElements[i].Chunks;
                var j = chunks.Count;
                for (var k = 0; k < j; k++)
                {
                    var ce = chunks[k];
                    // The margin is taken off the cross-axis size before the lanes share it;
                    // vertical chunks share width and horizontal chunks share height.
                    var laneSize = this.GetLaneSize(_sizingType, ce.DataContext, (ce.Orientation == Orientation.Vertical ? ce.TunnelBoundRect.Width : ce.TunnelBoundRect.Height) - margin, ce.CoveredElements.TotalLanes);

                    // Width is clamped at zero but the offset uses the raw lane size. Example:
                    // lane size 47.5 in lane 1 moves a vertical chunk right by 47.5 and makes it
                    // 47.5 wide.
                    var size = Math.Max(laneSize, 0d);
                    var offset = laneSize * ce.Lane;
                    var dr = ce.TunnelBoundRect;
                    if (ce.Orientation == Orientation.Vertical)
                    {
                        dr.X += offset;
                        dr.Width = size;
                    }
                    else
                    {
                        dr.Y += offset;
                        dr.Height = size;
                    }
                    ce.DrawRect = dr;
                }
            }

            #endregion

            var outHeight = 0d;
            var outWidth = 0d;
            //region normalize by breaking oversized chunks

            #region break

            for (var i = 0; i < count; i++)
            {
                var pane = _dataCoverElements[i];
                var chunks = pane.Chunks;
                // Chunks are walked backwards, so replacing one chunk with several does not shift
                // the indices of chunks not yet visited.
                for (var k = chunks.Count; k-- > 0;)
                {
                    var chunk = chunks[k];
                    // Each break is a run of covered-element indices that fit, from start to end;
                    // the chunk is rebuilt from these runs.
                    var breaks = new List<KeyValuePair<int, int>>();
                    var breakSpan = false;
                    var lastBreakIndex = -1;
                    var covered = chunk.CoveredElements;
                    var covCount = covered.Count;
                    for (var z = 0; z < covCount; z++)
                    {
                        var fe = covered[z].Owner;
                        var fer = new Rect(GetStartRefPoint(fe), GetEndRefPoint(fe));
                        // A vertical chunk overruns when its right edge passes the element's inner
                        // right edge. A horizontal chunk overruns when its bottom passes the
                        // element's inner bottom minus the margin.
                        var needBreakBefore = chunk.Orientation == Orientation.Vertical ? chunk.DrawRect.Right > fer.Right : chunk.DrawRect.Bottom > (fer.Bottom - margin);
                        if (needBreakBefore)
                        {
                            // In extend mode a run is never closed. The size an element would need
                            // to hold the chunk is tracked instead: bottom 50, element top 10 and
                            // margin 5 need a height of 45.
                            if (_extendOnOverflow)
                            {
                                if (lastBreakIndex < 0)
                                {
                                    lastBreakIndex = z;
                                }
                                if (chunk.Orientation == Orientation.Horizontal)
                                    outHeight = Math.Max(chunk.DrawRect.Bottom - fer.Top + margin, outHeight);
                                else
                                    outWidth = Math.Max(chunk.DrawRect.Right - fer.Left + margin, outWidth);
                            }
                            else
                            {
                                // An overrunning element closes the current run and is flagged as
                                // overflowing; an overrun at the very start closes nothing.
                                breakSpan = true;
                                if (lastBreakIndex >= 0)
                                {
                                    breaks.Add(new KeyValuePair<int, int>(lastBreakIndex, z - 1));
                                    lastBreakIndex = -1;
                                }
                                _overflowElementsCache[fe] = fe;
                            }
                        }
                        else
                        {
                            if (lastBreakIndex < 0)
                            {
                                lastBreakIndex = z;
                            }
                        }
                    }
                    if (breakSpan)
                    {
                        if (lastBreakIndex >= 0)
                        {
                            // The open run ends at covCount, which is clamped to the last index
                            // below. Example: with 5 elements and element 2 overrunning, the runs
                            // are 0-1 and 3-4, and the chunk becomes two chunks.
                            breaks.Add(new KeyValuePair<int, int>(lastBreakIndex, covCount));
                        }

                        var insertChunks = new List<CoverElementChunk>(breaks.Count);
                        foreach (var kvp in breaks)
                        {
                            var startIndex = kvp.Key;
                            if (startIndex >= covered.Count)
                                startIndex = covered.Count - 1;
                            var endIndex = kvp.Value;
                            if (endIndex >= covered.Count)
                                endIndex = covered.Count - 1;
                            var newChunk = new CoverElementChunk();
                            newChunk.Orientation = chunk.Orientation;
                            newChunk.Lane = chunk.Lane;
                            var toReplaceRect = new Rect(GetStartRefPoint(covered[startIndex].Owner), GetEndRefPoint(covered[endIndex].Owner));
                            // A new chunk keeps the old chunk's cross-axis extent and spans along
                            // its flow from the start of the first element in the run to the end
                            // of the last.
                            var rect = chunk.Orientation.Value == Orientation.Horizontal ? new Rect(new Point(toReplaceRect.X, chunk.DrawRect.Y), new Point(toReplaceRect.Right, chunk.DrawRect.Bottom)) : new Rect(new Point(chunk.DrawRect.X, toReplaceRect.Y), new Point(chunk.DrawRect.Right, toReplaceRect.Bottom));
                            newChunk.DrawRect = rect;
                            for (var j = startIndex; j <= endIndex; j++)
                            {
                                newChunk.CoveredElements.Add(covered[j]);
                                covered[j].AddLane();
                            }
                            insertChunks.Add(newChunk);
                        }

                        // The new chunks take the removed chunk's place in order and are
                        // initialised with the cover element's data object.
                        var insertIndex = k;
                        chunks.RemoveAt(insertIndex);
                        foreach (var newChunk in insertChunks)
                        {
                            chunks.Insert(insertIndex, newChunk);
                            newChunk.InitUIandData(pane.DataObject, this);
                            insertIndex++;
                        }
                    }
                }
            }

            #endregion

            #region normalize sizes

            // Only elements smaller than the recorded size get a larger MinHeight or MinWidth;
            // this changes the host layout, which can raise SizeChanged and request another
            // refresh.
            if (outHeight > 0)
            {
                for (var i = 0; i < count; i++)
                {
                    var covered = _dataCoverElements[i].CoveredElements;
                    for (int j = covered.Count - 1; j >= 0; j--)
                    {
                        var fe = covered[j].Owner;
                        if (fe.ActualHeight < outHeight)
                        {
                            fe.MinHeight = outHeight;
                        }
                    }
                }
            }
            if (outWidth > 0)
            {
                for (var i = 0; i < count; i++)
                {
                    var covered = _dataCoverElements[i].CoveredElements;
                    for (int j = covered.Count - 1; j >= 0; j--)
                    {
                        var fe = covered[j].Owner;
                        if (fe.ActualWidth < outWidth)
                        {
                            fe.MinWidth = outWidth;
                        }
                    }
                }
            }
            #endregion
            // Flags are set after all chunks are processed; the same elements are unflagged by
            // ClearOverflowElementsCache on the next SetData.
            foreach (var outElement in _overflowElementsCache.Keys)
            {
                SetCoverElementsOverflow(outElement, true);
            }
        }

        /// <summary>
        /// Replaces the canvas content with every chunk, sized and placed from its DrawRect, in
        /// cover-element order then chunk order. A NullReferenceException while clearing aborts
        /// drawing.
        /// </summary>
        private void DrawElements()
        {
            var children = ElementsCanvas.Children;
            lock (children)
            {
                try
                {
                    children.Clear();
                }
                catch (NullReferenceException)
                {
                    return;
                }
                var count = _dataCoverElements.Count;
                for (var i = 0; i < count; i++)
                {
                    var chunks = _dataCoverElements[i].Chunks;
                    var j = chunks.Count;
                    for (var k = 0; k < j; k++)
                    {
                        var chunk = chunks[k];
                        var rect = chunk.DrawRect;
                        chunk.Width = rect.Width;
                        chunk.Height = rect.Height;
                        Canvas.SetTop(chunk, rect.Top);
                        Canvas.SetLeft(chunk, rect.Left);
                        children.Add(chunk);
                    }
                }
            }
        }

        /// <summary>
        /// Top-left inner corner of an element in canvas coordinates, skipping a Border's left and
        /// top thickness.
        /// </summary>
        internal Point GetStartRefPoint(FrameworkElement element)
        {
            var transform = element.TransformToVisual(this.ElementsCanvas);
            double realTop = 0d;
            double realLeft = 0d;
            var border = element as Border;
            if (border != null)
            {
                realLeft += border.BorderThickness.Left;
                realTop += border.BorderThickness.Top;
            }
            return transform.Transform(new Point(realLeft, realTop));
        }

        /// <summary>
        /// Bottom-right inner corner in canvas coordinates, less a Border's right and bottom
        /// thickness; together with GetStartRefPoint it gives the content rectangle used for
        /// overflow tests.
        /// </summary>
        internal Point GetEndRefPoint(FrameworkElement element)
        {
            var transform = element.TransformToVisual(this.ElementsCanvas);
            double realRight = element.ActualWidth;
            double realBottom = element.ActualHeight;
            var border = element as Border;
            if (border != null)
            {
                realRight -= border.BorderThickness.Right;
                realBottom -= border.BorderThickness.Bottom;
            }
            return transform.Transform(new Point(realRight, realBottom));
        }

        /// <summary>
        /// Vertical is tested first, so a vector within ChunkBreakingAngle of both axes is
        /// vertical; a vector near neither axis returns null.
        /// </summary>
        internal Orientation? GetVectorOrientation(System.Windows.Vector vect)
        {
            if (Math.Abs(System.Windows.Vector.AngleBetween(vect, VertVector)) <= ChunkBreakingAngle)
            {
                return Orientation.Vertical;
            }
            else if (Math.Abs(System.Windows.Vector.AngleBetween(vect, HorzVector)) <= ChunkBreakingAngle)
            {
                return Orientation.Horizontal;
            }
            return null;
        }

        private void scheduler_TemplateChanged(object sender, EventArgs e)
        {
            ValidateHost();
        }

        /// <summary>
        /// A covered element changing size makes the current layout stale, so the pane marks itself
        /// dirty and asks the host to refresh it.
        /// </summary>
        private void el_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.Host != null)
            {
                _isDirty = true;
                _host.RequestRefresh(this);
            }
        }

        private void CoverElementsPane_Loaded(object sender, RoutedEventArgs e)
        {
            AttachToHost();
        }

        #region Nested types

        /// <summary>
        /// Pairs a host element with the chunks drawn over it; a null element is rejected.
        /// </summary>
        private class ElementChunks
        {
            private readonly FrameworkElement _element;
            private readonly Collection<CoverElementChunk> _chunks = new Collection<CoverElementChunk>();

            public ElementChunks(FrameworkElement element)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }
                this._element = element;
            }

            public FrameworkElement Element
            {
                get { return _element; }
            }

            public Collection<CoverElementChunk> Chunks
            {
                get { return _chunks; }
            }
        }

        /// <summary>
        /// Keyed by each item's element.
        /// </summary>
        private class ElementChunksCollection : KeyedCollection<FrameworkElement, ElementChunks>
        {
            public bool TryGetValue(FrameworkElement key, out ElementChunks value)
            {
                // KeyedCollection creates its lookup dictionary only once items are added; until
                // then this sets value to null and returns false.
                return Dictionary == null ? (value = null) != null : Dictionary.TryGetValue(key, out value);
            }

            protected override FrameworkElement GetKeyForItem(ElementChunks item)
            {
                return item.Element;
            }
        }
        #endregion
    }
}
