using GrapeCity.Manipulation.Container;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Linq;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Implements the manipulation, manipulation-mode, pointer and tap callback interfaces so
    /// TouchEventsProcessor can route gestures on the scroll panel here; Dispose releases the
    /// animation helper and detaches from the owner control.
    /// </summary>
    internal class PinchZoomProcessor : IManipulationEvents, IManipulationModeVolatile, IPointerEvents, ITapEvents, IDisposable
    {
        #region Fields
        /// <summary>
        /// Panel that holds the owner control's content and is scaled and moved; its Location acts
        /// as the scroll offset, and wheel scrolling keeps it between (viewport size minus panel
        /// size) and 0.
        /// </summary>
        private ZoomPanel _zoomPanel;
        /// <summary>
        /// Present only in Bitmap or AlternativeContent mode while attached; during a gesture it
        /// shows the snapshot image in place of the real controls.
        /// </summary>
        private PreviewPanel _previewPanel;
        private ZoomPreviewMode _zoomPreviewMode;
        /// <summary>
        /// Recreated on demand by the AlternativeContentSettings getter, so callers never receive
        /// null.
        /// </summary>
        private AlternativeContentSettings _alternativeContentSettings = new AlternativeContentSettings();
        /// <summary>
        /// Upper bound for pinch, wheel and double-tap zoom; lowering it below the current zoom
        /// pulls the zoom down too.
        /// </summary>
        private float _maxZoomFactor = 4f;
        /// <summary>
        /// Zoom factor remembered while no control is attached; the ZoomFactor getter returns it
        /// only in that state, and AttachToControl reapplies it to the new panel.
        /// </summary>
        private float _zoomFactor = 1f;
        private bool _allowDoubleTapZoom;
        private bool _allowMouseWheelZoom;
        /// <summary>
        /// By default the plain wheel scrolls vertically and Shift+wheel scrolls horizontally.
        /// </summary>
        private MouseWheelScrollMode _allowMouseWheelScroll = MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel;
        private AnimationHelper _animationHelper = new AnimationHelper();
        private Control _ownerControl;
        /// <summary>
        /// Control whose MouseWheel and ClientSizeChanged events are handled here;
        /// ScrollBarProcessor.AttachToControl supplies it through an out parameter.
        /// </summary>
        private Control _containerControl;
        /// <summary>
        /// Viewport returned by ScrollBarProcessor; its ClientSize is the area every position clamp
        /// is measured against.
        /// </summary>
        private Control _scrollPanel;
        /// <summary>
        /// True when the attached control had AutoSize on, so detaching can restore it; null when
        /// there is nothing to restore.
        /// </summary>
        private bool? _autoSizeControl;
        /// <summary>
        /// Set when a two-pointer manipulation starts and cleared on completion; while it is set,
        /// GetManipulationModeWhileManipulatting grants translation even if the content fits the
        /// viewport.
        /// </summary>
        private bool _pinchZooming;
        private InnerPanelLayoutMode _innerPanelLayoutMode;
        private ScrollBarProcessor _scrollBarProcessor = new ScrollBarProcessor();
        /// <summary>
        /// Set only around the form resize in SetZoomFactor so the container's size-changed handler
        /// ignores the resulting size change.
        /// </summary>
        private bool _inZoom;
        private IZoomCustimzeEvents _zoomCustimzeEvents;
        private ShowControlProcessor _showControlProcessor = new ShowControlProcessor();
        private SizerToZoomProcessor _sizerToZoomProcessor = new SizerToZoomProcessor();
        private bool _allowPinchZoom;
        private bool _allowPanScroll;
        private BoundaryFeedbackMode _boundaryFeedback;
        private List<float> _zoomSnapPoints;
        private float _zoomSnapDistance;
        private bool _isHorizontalRailEnabled;
        private bool _isVerticalRailEnabled;
        /// <summary>
        /// Backing list for ZoomTargets: a manipulation that starts on one of these controls, or
        /// inside one, gets no scale mode.
        /// </summary>
        private List<Control> _manipulationTarget;
        internal readonly DefaultZoomPolicyStorege DefaultStorege = new DefaultZoomPolicyStorege();
        private FullScreenMode _fullScreenMode;
        /// <summary>
        /// 300 ms timer that commits a wheel-driven preview after the wheel stops; it is created
        /// once per wheel session and disposed by StopPanTimer.
        /// </summary>
        private Timer _panTimer;
        /// <summary>
        /// Unclamped running location of the zoom panel during a manipulation; translations
        /// accumulate here, while the panel itself is placed at the clamped or rubber-banded
        /// position.
        /// </summary>
        private Point _fposition;
        /// <summary>
        /// Running pinch factor for bitmap previews, not clamped, so zooming past 1 or
        /// MaxZoomFactor can be rendered with boundary resistance.
        /// </summary>
        private float _fzoomFactor;
        /// <summary>
        /// Screenshot overlay shown between BeginAddControls and EndAddControls; non-null means an
        /// add-controls session is open.
        /// </summary>
        private PictureBox _addcontrolsPic;
        /// <summary>
        /// Set on every wheel preview step and cleared on every timer tick, so a tick that finds it
        /// already clear knows no wheel input arrived for a whole interval.
        /// </summary>
        private bool _containInMouseWheel;
        /// <summary>
        /// Anchor in zoom panel client coordinates used by ZoomControls in EndBitmapPreview and by
        /// UpdatePanWindow; it is recorded for alternative-content previews and reset to empty when
        /// a wheel session ends.
        /// </summary>
        private Point _startPosition;
        /// <summary>
        /// Last pinch center in preview panel coordinates; OnManipulationCompleted uses it to keep
        /// that point steady while snapping the factor.
        /// </summary>
        private Point _zoomCenterPosition;
        /// <summary>
        /// Environment.TickCount at which inertia first pushed the panel against a boundary; null
        /// until then, and reset at each manipulation start.
        /// </summary>
        private int? _boundarinertiaStartTime;
        /// <summary>
        /// Scroll location and zoom factor saved by BeginAddControls and restored by
        /// EndAddControls.
        /// </summary>
        private Point _addControlsLocation;
        private float _addControlsZoomFactor;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Sets the default interaction options, wraps DefaultStorege in the policy storage handed
        /// to each new ZoomPanel, and forwards the animation helper's events to this object's
        /// AnimationStarting and AnimationCompleted events.
        /// </summary>
        public PinchZoomProcessor()
        {
            AllowPinchZoom = true;
            AllowPanScroll = true;
            BoundaryFeedbackMode = TouchToolKit.BoundaryFeedbackMode.Split;
            ZoomSnapPoints = new List<float>();
            ZoomSnapDistance = 0.05f;
            IsHorizontalRailEnabled = true;
            IsVerticalRailEnabled = true;
            _zoomPolicyStorege = new ZoomPolicyStorege(DefaultStorege);
            _animationHelper.AnimationCompleted +=_animationHelper_AnimationCompleted;
            _animationHelper.AnimationStarting +=_animationHelper_AnimationStarting;
        }

        #endregion Constructors

        #region Public

        #region Properties

        /// <summary>
        /// Delegates to the sizer processor, which is attached to the owner control by
        /// AttachToControl.
        /// </summary>
        public bool AllowZoomByResize
        {
            get { return _sizerToZoomProcessor.AllowZoomByResize; }
            set { _sizerToZoomProcessor.AllowZoomByResize = value; }
        }

        /// <summary>
        /// When true together with MiddleCenter layout, SetZoomFactor resizes the form to fit the
        /// zoomed panel and the double-tap and animated paths use different placement.
        /// </summary>
        public bool AllowResizeByZoom
        {
            get { return _sizerToZoomProcessor.AllowResizeByZoom; }
            set { _sizerToZoomProcessor.AllowResizeByZoom = value; }
        }

        /// <summary>
        /// Handed to each ZoomPanel when AttachToControl creates it, so setting it later does not
        /// reach an already attached panel.
        /// </summary>
        public IZoomCustimzeEvents ZoomCustimzeEvents
        {
            get { return _zoomCustimzeEvents; }
            set { _zoomCustimzeEvents = value; }
        }

        /// <summary>
        /// Changing the mode calls ResetPreviewPanel, which creates or removes the preview panel to
        /// match and shares the result with the helpers.
        /// </summary>
        public ZoomPreviewMode ZoomPreviewMode
        {
            get { return _zoomPreviewMode; }
            set
            {
                if (_zoomPreviewMode != value)
                {
                    _zoomPreviewMode = value;
                    ResetPreviewPanel();
                }
            }
        }

        public bool AutoShowControl
        {
            get { return _showControlProcessor.AutoShowControl; }
            set { _showControlProcessor.AutoShowControl = value; }
        }

        /// <summary>
        /// Supplies the font, fore color and format that StartPreview copies into the preview panel
        /// for every alternative-content preview.
        /// </summary>
        public AlternativeContentSettings AlternativeContentSettings
        {
            get
            {
                if (_alternativeContentSettings == null)
                {
                    _alternativeContentSettings = new AlternativeContentSettings();
                }

                return _alternativeContentSettings;
            }
        }

        public bool AllowPinchZoom
        {
            get { return _allowPinchZoom; }
            set { _allowPinchZoom = value; }
        }

        public bool AllowPanScroll
        {
            get { return _allowPanScroll; }
            set { _allowPanScroll = value; }
        }

        /// <summary>
        /// If the new maximum is below the current zoom, the zoom is lowered through the ZoomFactor
        /// setter; for example with zoom 3 and a new maximum of 2, ZoomFactor becomes 2 and
        /// ZoomFactorChanged is raised. The value itself is stored without range checks.
        /// </summary>
        public float MaxZoomFactor
        {
            get { return _maxZoomFactor; }
            set
            {
                _maxZoomFactor = value;
                if (_maxZoomFactor < ZoomFactor)
                {
                    ZoomFactor = _maxZoomFactor;
                }
            }
        }

        /// <summary>
        /// While attached this reports the zoom panel's live factor rather than the stored
        /// _zoomFactor; the setter goes through SetZoomFactor without animation.
        /// </summary>
        public float ZoomFactor
        {
            get
            {
                if (_scrollPanel != null && _zoomPanel != null)
                {
                    return _zoomPanel.CurrentZoomFactor;
                }
                else
                {
                    return _zoomFactor;
                }
            }
            set
            {
                SetZoomFactor(value);
            }
        }

        /// <summary>
        /// Reads the zoom panel location, or Point.Empty when detached; the setter clamps the point
        /// into the viewport through SetScrollLocation without animation.
        /// </summary>
        public Point ScrollLocation
        {
            get
            {
                if (_zoomPanel != null)
                {
                    return _zoomPanel.Location;
                }
                else
                {
                    return Point.Empty;
                }
            }
            set
            {
                SetScrollLocation(value);
            }
        }

        public BoundaryFeedbackMode BoundaryFeedbackMode
        {
            get { return _boundaryFeedback; }
            set { _boundaryFeedback = value; }
        }

        /// <summary>
        /// The setter is private, so callers add or remove snap factors in place on the list
        /// created by the constructor.
        /// </summary>
        public List<float> ZoomSnapPoints
        {
            get { return _zoomSnapPoints; }
            private set { _zoomSnapPoints = value; }
        }

        /// <summary>
        /// Distance within which GetAdjustedFactor may pull a factor onto a snap point; 0.05 by
        /// default.
        /// </summary>
        public float ZoomSnapDistance
        {
            get { return _zoomSnapDistance; }
            set { _zoomSnapDistance = value; }
        }

        /// <summary>
        /// Returns the zoom panel's child collection when it exists, so controls added through it
        /// take part in zooming; null when nothing is attached.
        /// </summary>
        public Control.ControlCollection Controls
        {
            get
            {
                if (_zoomPanel != null)
                {
                    return _zoomPanel.Controls;
                }
                else if (_scrollPanel != null)
                {
                    return _scrollPanel.Controls;
                }
                return null;
            }
        }

        /// <summary>
        /// Adds TranslateRailsX to translation modes so horizontal pans can be held to one axis.
        /// </summary>
        public bool IsHorizontalRailEnabled
        {
            get { return _isHorizontalRailEnabled; }
            set { _isHorizontalRailEnabled = value; }
        }

        public bool IsVerticalRailEnabled
        {
            get { return _isVerticalRailEnabled; }
            set { _isVerticalRailEnabled = value; }
        }

        /// <summary>
        /// Controls listed here block pinch scaling for gestures that start on them or on any of
        /// their descendants.
        /// </summary>
        public List<Control> ZoomTargets
        {
            get { return _manipulationTarget; }
            set { _manipulationTarget = value; }
        }

        #endregion Properties

        #region Methods

        #region Public 

        /// <summary>
        /// Tears down every existing hookup, then builds a new one for the given control; passing
        /// the control already attached does nothing and passing null only detaches. With disposed
        /// set to true the old zoom panel is disposed as well as detached. The new zoom panel must
        /// be parented before ScrollBarProcessor wraps it, because the scroll panel and container
        /// come back from that call.
        /// </summary>
        public void AttachToControl(Control control, bool disposed = false)
        {

            if (control == _ownerControl)
            {
                return;
            }
            // Ends any wheel preview session so its timer cannot fire against panels that are
            // being torn down.
            StopPanTimer();

            // The pan window is closed only when detaching completely, not when switching to
            // another control.
            if (control == null && _scrollPanel != null)
            {
                ClosePanWindow();
            }
            if (_animationHelper != null)
            {
                _animationHelper.Stop();
            }
            if (_scrollPanel != null)
            {
                // Touch callbacks are unregistered while _scrollPanel still refers to the panel
                // they were registered on.
                TouchEventsProcessor.DettachEventsProcessor(_scrollPanel, this);
            }
            _showControlProcessor.ControlAutoShowing -= _showControlProcessor_ControlAutoShowing;
            _showControlProcessor.Detach();
            _sizerToZoomProcessor.Detach();
            if (_scrollPanel != null)
            {
                // Restores AutoSize only when it was on at attach time and was switched off then.
                if (_autoSizeControl.HasValue)
                {
                    _scrollPanel.AutoSize = _autoSizeControl.Value;
                }
                _scrollPanel = null;
            }
            if (_containerControl != null)
            {
                _containerControl.MouseWheel -= _containerControl_MouseWheel;
                _containerControl.ClientSizeChanged -= _containerControl_SizeChanged;
                _containerControl = null;
            }
            _ownerControl = null;
            if (_zoomPanel != null)
            {
                ZoomFactor = _zoomFactor;
                _zoomPanel.DetachParent(disposed);
                if (disposed)
                {
                    _zoomPanel.Dispose();
                }
                _zoomPanel = null;
            }
            if (_previewPanel != null)
            {
                _previewPanel.DetachParent();
                _previewPanel.Dispose();
                _previewPanel = null;
            }
            _scrollBarProcessor.DetachToControl();
            if (control != null)
            {
                // AutoSize is switched off while attached, and a previous true value is remembered
                // so a later detach can turn it back on.
                if (control.AutoSize)
                {
                    _autoSizeControl = true;
                    control.AutoSize = false;
                }
                else
                {
                    _autoSizeControl = null;
                }

                // The zoom panel receives the customize events and the shared policy storage
                // before AttachParent moves it into the owner control.
                _zoomPanel = new ZoomPanel();
                _zoomPanel.ZoomCustimzeEvents = ZoomCustimzeEvents;
                _zoomPanel.AttachParent(control, ZoomPolicyStorege);
                _ownerControl = control;
                // Builds the scroll panel around the zoom panel and returns the container control
                // that gets the wheel and resize handlers below.
                _scrollPanel = _scrollBarProcessor.AttachToControl(_ownerControl, _zoomPanel, out _containerControl);

                _containerControl.MouseWheel += _containerControl_MouseWheel;
                _containerControl.ClientSizeChanged += _containerControl_SizeChanged;

                _showControlProcessor.Attach(_scrollPanel, _zoomPanel, _animationHelper);
                _sizerToZoomProcessor.Attach(_ownerControl, this);
                _showControlProcessor.ControlAutoShowing += _showControlProcessor_ControlAutoShowing;

                // Registered last, so gesture callbacks can only arrive once the panels and
                // helpers they use are in place.
                TouchEventsProcessor.AttachEventsProcessor(_scrollPanel, this);

            }
            // Runs for both attach and detach: it creates the preview panel for the new scroll
            // panel in preview modes, or disposes the old one when nothing is attached.
            ResetPreviewPanel();
            if (control != null)
            {
                // Applies the stored zoom to the new panel; since the getter now reads the panel,
                // this goes through the attached branch of SetZoomFactor.
                ZoomFactor = _zoomFactor;
            }
        }

        /// <summary>
        /// The animation helper is unsubscribed, disposed and nulled first; AttachToControl checks
        /// it for null before stopping it, so the detach that follows still runs.
        /// </summary>
        public void Dispose()
        {
            if (_animationHelper != null)
            {
                _animationHelper.AnimationCompleted -= _animationHelper_AnimationCompleted;
                _animationHelper.AnimationStarting -= _animationHelper_AnimationStarting;
                _animationHelper.Dispose();
                _animationHelper = null;
            }
            AttachToControl(null);
        }

        #endregion Public

        #region Internal

        /// <summary>
        /// Forwarded only while a control is attached, since the sizer processor is attached only
        /// then.
        /// </summary>
        internal void OnFullScreenModeChanging()
        {
            if (_sizerToZoomProcessor != null && _ownerControl != null)
            {
                _sizerToZoomProcessor.FullScreenModeChanging();
            }
        }

        internal void OnFullScreenModeChanged()
        {
            if (_sizerToZoomProcessor != null && _ownerControl != null)
            {
                _sizerToZoomProcessor.FullScreenModeChanged();
            }
        }

        #endregion Internal

        #region Private

        /// <summary>
        /// Gets the preview panel showing a bitmap of the zoom panel before an animated zoom. It
        /// returns false for MDI forms, when the mode has no preview panel, or when the snapshot
        /// fails; callers then change the real controls without animation. A reused image counts as
        /// success, and success hides drop-downs and grippers until ResetPreviewPanelAndPanel
        /// restores them.
        /// </summary>
        private bool EndImageProcess()
        {
            if (_zoomPanel.IsMdiForm)
            {
                return false;
            }

            ResetPreviewPanel();

            if (_previewPanel == null)
            {
                return false;
            }

            bool success = true;
            // An image left from an earlier step is reused rather than taken again.
            if (_previewPanel.PreviewImage == null)
            {
                success = GetSnapShotToPreViewPanel();
            }
            if (success)
            {
                DropDownAndGripperHelper.HideDropDownAndGripper();
            }
            return success;
        }

        /// <summary>
        /// Undoes EndImageProcess after the real controls have been updated: the image bounds are
        /// synced to the zoom panel, the image is disposed, the panel hidden and drop-downs
        /// restored. It does nothing when there is no preview image.
        /// </summary>
        private void ResetPreviewPanelAndPanel()
        {
            if (_previewPanel != null && _previewPanel.PreviewImage != null)
            {
                _previewPanel.ImageBounds = _zoomPanel.Bounds;
                _previewPanel.PreviewImage.Dispose();
                _previewPanel.PreviewImage = null;
                _previewPanel.Visible = false;
                ResetPreviewPanel();
                DropDownAndGripperHelper.RestoreDropDownAndGripper();
            }
        }

        #endregion Private

        #region Animate

        /// <summary>
        /// Forwards the helper's event so subscribers see this processor as the sender.
        /// </summary>
        private void _animationHelper_AnimationStarting(object sender, AnimationStartingEventArgs e)
        {
            OnAnimationStarting(e);
        }

        private void _animationHelper_AnimationCompleted(object sender, EventArgs e)
        {
            OnAnimationCompleted(e);
        }

        #endregion Animate

        #region DoubleTap

        /// <summary>
        /// Double tap toggles between the unzoomed view and a target of 2, or MaxZoomFactor when
        /// that is lower: below the target it zooms in around the tapped point, otherwise it
        /// returns to 1. The event is marked handled even when AllowDoubleTapZoom is off.
        /// </summary>
        public void OnDoubleTapped(DoubleTappedEventArgs e)
        {
            if (AllowDoubleTapZoom)
            {
                float dstZoomFactor;
                if (MaxZoomFactor > 2f)
                    dstZoomFactor = 2f;
                else
                    dstZoomFactor = MaxZoomFactor;
                bool success = true;
                Point orgLocation = ScrollLocation;
                Point pgPosition = e.Position;
                float divZoomFactor = ZoomFactor;

                // Lets a preview animation zoom around the tapped point.
                if (_previewPanel != null)
                {
                    _previewPanel.ZoomCenter = pgPosition;
                }
                if (ZoomFactor < dstZoomFactor)
                {
                    // Keeps the tapped content under the finger: its offset from the panel origin
                    // is scaled by target over current factor. For example with location X 0, tap
                    // X 100, factor 1 and target 2, X becomes 100 - 200 = -100.
                    Point loc = new Point(pgPosition.X - (int)((-orgLocation.X + pgPosition.X) / divZoomFactor * dstZoomFactor), pgPosition.Y - (int)((-orgLocation.Y + pgPosition.Y) / divZoomFactor * dstZoomFactor));
                    // Size of the zoom panel at the target factor, used to clamp the new location
                    // into the viewport.
                    Size sz = new Size(ZoomSizeHelper.Zoom(_zoomPanel.Width, ZoomFactor, dstZoomFactor), ZoomSizeHelper.Zoom(_zoomPanel.Height, ZoomFactor, dstZoomFactor));
                    loc = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(loc, sz), _scrollPanel.ClientSize, _innerPanelLayoutMode);
                    // When a preview is ready, the bitmap is animated first, with its offset given
                    // relative to the current panel location; the real controls are changed only
                    // if ZoomAnimation returns true or no animation was tried.
                    if (EndImageProcess())
                    {
                        success = _animationHelper.ZoomAnimation(_previewPanel, new Point(loc.X - _zoomPanel.Location.X, loc.Y - _zoomPanel.Location.Y), dstZoomFactor, null, this);
                    }
                    if (success)
                    {
                        // Rezooms with an empty anchor; the position is then set through
                        // ScrollLocation, which clamps it again.
                        _zoomPanel.ZoomControls(dstZoomFactor, Point.Empty);

                        ScrollLocation = loc;
                        ResetPreviewPanelAndPanel();
                    }
                }
                else
                {
                    // Size the zoom panel will have at factor 1.
                    Size sz = GetPaintSize();
                    Point loc;
                    if (EndImageProcess())
                    {
                        // With resize-by-zoom in MiddleCenter layout, the location is mapped back
                        // from the tapped point by dividing by the current factor, since the
                        // target factor is 1.
                        if (AllowResizeByZoom && _innerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
                        {
                            loc = new Point(pgPosition.X - (int)((-orgLocation.X + pgPosition.X) / divZoomFactor), pgPosition.Y - (int)((-orgLocation.Y + pgPosition.Y) / divZoomFactor));
                        }
                        else
                        {
                            loc = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(_previewPanel.ImageBounds.Location, sz), _scrollPanel.ClientSize, _innerPanelLayoutMode);
                        }
                        success = _animationHelper.ZoomAnimation(_previewPanel, new Point(loc.X - _zoomPanel.Location.X, loc.Y - _zoomPanel.Location.Y), 1f, null, this);
                    }
                    else
                    {
                        // Without a preview, only the current location clamped for the unzoomed
                        // size is used.
                        loc = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(_zoomPanel.Location, sz), _scrollPanel.ClientSize, _innerPanelLayoutMode);
                    }
                    if (success)
                    {
                        _zoomPanel.ZoomControls(1f, Point.Empty);
                        // Assigned directly rather than through ScrollLocation, so this location
                        // is not clamped again.
                        ZoomPanel.Location = loc;
                        ResetPreviewPanelAndPanel();
                    }
                }
            }

            e.Handled = true;
        }

        #endregion DoubleTap

        #region MouseWheel

        /// <summary>
        /// Routes the wheel by exact modifier state: Ctrl zooms when AllowMouseWheelZoom is on,
        /// Shift scrolls horizontally and no modifier scrolls vertically, each only when its mode
        /// flag allows it; other combinations do nothing. The event is marked handled whenever its
        /// args support that, even if nothing moved.
        /// </summary>
        private void _containerControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (_zoomPanel == null)
            {
                return;
            }
            if (Control.ModifierKeys == Keys.Control && AllowMouseWheelZoom)
            {
                // Zooming in stops at MaxZoomFactor and zooming out stops at 1, by exact
                // comparison with the current factor.
                if (e.Delta > 0 && ZoomFactor != MaxZoomFactor)
                {
                    MouseWheelZoom(true);
                }
                else if (e.Delta < 0 && ZoomFactor != 1f)
                {
                    MouseWheelZoom(false);
                }
            }
            else if (Control.ModifierKeys == Keys.Shift)
            {
                if ((AllowMouseWheelScroll & MouseWheelScrollMode.HorizontalScrollByShiftWheel) != 0)
                {
                    MouseWheelScroll(e.Delta, false);
                }
            }
            else if (Control.ModifierKeys == Keys.None)
            {
                if ((AllowMouseWheelScroll & MouseWheelScrollMode.VerticalScrollByWheel) != 0)
                {
                    MouseWheelScroll(e.Delta, true);
                }
            }
            if (e is HandledMouseEventArgs)
            {
                (e as HandledMouseEventArgs).Handled = true;
            }
        }

        /// <summary>
        /// Each wheel event changes the zoom by 0.05, whatever the delta's size. Without a preview,
        /// or for an MDI form, the new value is clamped into [1, MaxZoomFactor] and applied at
        /// once; for example 1.02 zooming out gives 0.97, which is clamped to 1. In preview modes
        /// the snapshot is scaled instead, and the timer commits it later.
        /// </summary>
        private void MouseWheelZoom(bool isZoomin)
        {

            if (_zoomPreviewMode == ZoomPreviewMode.NoPreview || _zoomPanel.IsMdiForm)
            {
                var newZoomFactor = isZoomin ? ZoomFactor + 0.05f : ZoomFactor - 0.05f;
                if (newZoomFactor < 1f)
                {
                    newZoomFactor = 1f;
                }
                if (newZoomFactor > MaxZoomFactor)
                {
                    newZoomFactor = MaxZoomFactor;
                }
                if (ZoomFactor != newZoomFactor)
                {
                    ZoomFactor = newZoomFactor;
                }
            }
            else if (_zoomPreviewMode == ZoomPreviewMode.Bitmap || _zoomPreviewMode == ZoomPreviewMode.AlternativeContent)
            {
                // Cursor position in container coordinates, used as the zoom center for the
                // preview.
                Point position = _containerControl.PointToClient(Control.MousePosition);
                // Forced so wheel zoom previews even when AllowPinchZoom is off; StartPreview
                // takes a snapshot only when none exists, so every wheel event of a session scales
                // the same image.
                StartPreview(_zoomPanel, Point.Empty, true);
                if (_previewPanel.PreviewImage != null)
                {
                    // Steps from the preview's own factor, which can differ from the committed
                    // ZoomFactor during a session.
                    var newFactor = _previewPanel.CurrentFactor + (isZoomin ? 0.05f : -0.05f);
                    var adjustedFactor = VisualFeedBackAlgorithm.GetAdjustedFactor(newFactor, MaxZoomFactor, ZoomSnapPoints,
                        ZoomSnapDistance);
                    _previewPanel.Zoom(adjustedFactor, position, Point.Empty, MaxZoomFactor, true);
                    if (_panWindow != null && _zoomPreviewMode == ZoomPreviewMode.AlternativeContent)
                    {
                        // The pan window is given the unsnapped factor; UpdatePanWindow applies
                        // the snapping itself.
                        UpdatePanWindow(newFactor);
                    }
                    // Marks this interval as active so the next timer tick does not commit yet.
                    _containInMouseWheel = true;
                    if (_panTimer == null)
                    {
                        _panTimer = new Timer();
                        _panTimer.Interval = 300;
                        _panTimer.Tick += _panTimer_Tick;
                        _panTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Commits only when a whole interval passed without wheel input, so the preview ends
        /// between 300 and 600 ms after the last wheel event. The anchor is cleared first, so
        /// ZoomControls rezooms from the panel origin and the forced adjustment then clamps the
        /// location into view without animation.
        /// </summary>
        void _panTimer_Tick(object sender, EventArgs e)
        {
            if (!_containInMouseWheel)
            {
                StopPanTimer();
                _startPosition = Point.Empty;
                EndBitmapPreview(_previewPanel.CurrentFactor, _previewPanel.ImageBounds, true, false);

            }
            _containInMouseWheel = false;
        }

        /// <summary>
        /// Safe to call repeatedly; the timer is stopped, disposed and forgotten so the next wheel
        /// session creates a fresh one.
        /// </summary>
        void StopPanTimer()
        {
            if (_panTimer != null)
            {
                _panTimer.Stop();
                _panTimer.Dispose();
                _panTimer = null;
            }
        }

        /// <summary>
        /// Adds the raw wheel delta to one coordinate of the scroll location and clamps it between
        /// (viewport minus panel size) and 0. For example with panel height 1000, viewport 400, Y
        /// -550 and delta -120, -670 is clamped to -600. The location is set only when it actually
        /// changes.
        /// </summary>
        private void MouseWheelScroll(int delta, bool isVerticalMove)
        {
            if (isVerticalMove)
            {
                int newLocationY = ScrollLocation.Y + delta;

                if (newLocationY > 0)
                {
                    newLocationY = 0;
                }
                else if (newLocationY < _scrollPanel.Height - ZoomPanel.Height)
                {
                    newLocationY = _scrollPanel.Height - ZoomPanel.Height;
                }
                if (newLocationY != ScrollLocation.Y)
                {
                    ScrollLocation = new Point(ScrollLocation.X, newLocationY);
                }
            }
            else
            {
                int newLocationX = ScrollLocation.X + delta;
                if (newLocationX > 0)
                {
                    newLocationX = 0;
                }
                else if (newLocationX < _scrollPanel.Width - ZoomPanel.Width)
                {
                    newLocationX = _scrollPanel.Width - ZoomPanel.Width;
                }
                if (newLocationX != ScrollLocation.X)
                {
                    ScrollLocation = new Point(newLocationX, ScrollLocation.Y);
                }
            }
        }

        #endregion MouseWheel

        #region Manipulation

        /// <summary>
        /// Mode offered when a manipulation begins, before any pinch is under way.
        /// </summary>
        public ManipulationModes GetManipulationMode(Control originalSource)
        {
            return GetManipulationModeCore(originalSource, false);
        }

        /// <summary>
        /// Re-evaluated during a gesture; orgMode is the mode the gesture started with, or null
        /// when there is none.
        /// </summary>
        public ManipulationModes GetManipulationModeWhileManipulatting(Control originalSource, ManipulationModes? orgMode)
        {
            var newMode = GetManipulationModeCore(originalSource, true);
            if (orgMode.HasValue)
            {
                // The rotate and scale bits of the freshly computed mode are cleared before
                // the merge. Every other bit of the fresh mode, such as translation turned on once
                // pinching began, is ORed into the mode the gesture started with. Bits already
                // granted at the start are therefore never removed mid-gesture.
                newMode &= ~(ManipulationModes.Rotate | ManipulationModes.Scale | ManipulationModes.RotateInertia | ManipulationModes.ScaleInertia);
                return orgMode.Value | newMode;
            }
            else
            {
                return newMode;
            }
        }

        /// <summary>
        /// Grants Scale and ScaleInertia when pinch zoom is allowed and the source is not inside a
        /// ZoomTargets control. Translation with inertia is granted when pan scrolling is allowed
        /// and either the visible content is wider or taller than the scroll panel, or a pinch is
        /// already running during a manipulation; rail bits follow the two rail flags.
        /// </summary>
        private ManipulationModes GetManipulationModeCore(Control originalSource, bool manipulatting)
        {
            ManipulationModes mode = ManipulationModes.None;
            if (AllowPinchZoom)
            {

                bool allowscale = true;
                if (ZoomTargets != null && ZoomTargets.Count > 0)
                {
                    // Walks from the source control up through its parents, so a target blocks
                    // scaling for itself and everything inside it.
                    var control = originalSource;
                    while (control != null)
                    {
                        if (ZoomTargets.Contains(control))
                        {
                            allowscale = false;
                            break;
                        }
                        control = control.Parent;
                    }
                }

                if (allowscale)
                {
                    mode |= ManipulationModes.Scale | ManipulationModes.ScaleInertia;
                }
            }
            bool needPan = false;
            // A visible preview panel is measured instead of the zoom panel, since during a
            // preview its size is the one on screen.
            if (_previewPanel != null && _previewPanel.Visible)
            {
                if (_scrollPanel.Width < _previewPanel.Width || _scrollPanel.Height < _previewPanel.Height)
                {
                    needPan = true;
                }
            }
            else if (_zoomPanel != null && _zoomPanel.Visible)
            {
                if (_scrollPanel.Width < _zoomPanel.Width || _scrollPanel.Height < _zoomPanel.Height)
                {
                    needPan = true;
                }
            }
            if (AllowPanScroll)
            {
                if (needPan || (manipulatting && _pinchZooming))
                {
                    mode |= ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.TranslateInertia;
                    if (IsHorizontalRailEnabled)
                    {
                        mode |= ManipulationModes.TranslateRailsX;
                    }
                    if (IsVerticalRailEnabled)
                    {
                        mode |= ManipulationModes.TranslateRailsY;
                    }
                }
            }

            return mode;
        }

        /// <summary>
        /// Subscribers to ManipulationStarting see a simplified Pan/Zoom view of the proposed mode
        /// and may change it; the translate and scale bits are rebuilt from their answer while the
        /// other bits are kept. If the result differs from the original mode it is applied and the
        /// method returns, skipping the pen, splitter and sizer checks. Otherwise those sources get
        /// no manipulation at all.
        /// </summary>
        public void OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            e.Handled = true;
            var orgMode = e.Mode;
            if (ManipulationStarting != null)
            {
                // Converts the start point from scroll panel coordinates to the original source's
                // client coordinates through screen coordinates.
                Point centerPoint = e.OriginalSource.PointToClient(_scrollPanel.PointToScreen(e.Position));
                ZoomManipulationModes zMode = ZoomManipulationModes.None;
                if ((e.Mode & ManipulationModes.TranslateX) != 0 || (e.Mode & ManipulationModes.TranslateY) != 0)
                {
                    zMode |= ZoomManipulationModes.Pan;
                }
                if ((e.Mode & ManipulationModes.Scale) != 0)
                {
                    zMode |= ZoomManipulationModes.Zoom;
                }
                var coreMode = e.Mode & ~(ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.Scale);

                var args = new ZoomManipulationStartingEventArgs(e.OriginalSource, zMode, centerPoint);
                ManipulationStarting(this, args);
                if ((args.Mode & ZoomManipulationModes.Pan) != 0)
                {
                    coreMode |= ManipulationModes.TranslateX | ManipulationModes.TranslateY;
                }
                if ((args.Mode & ZoomManipulationModes.Zoom) != 0)
                {
                    coreMode |= ManipulationModes.Scale;
                }
                else
                {
                    // When the subscriber turns zoom off, scale inertia is dropped too;
                    // translation inertia is left as it was.
                    coreMode &= ~ManipulationModes.ScaleInertia;
                }
                if (coreMode != orgMode)
                {
                    e.Mode = coreMode;
                    return;
                }
            }
            // Pen input never starts a manipulation here.
            if (e.PointerDeviceType == PointerDeviceType.Pen)
            {
                e.Mode = ManipulationModes.None;
                return;
            }
            var uiElement = e.OriginalSource as Control;
            if (uiElement is Splitter || uiElement is SplitContainer)
            {
                e.Mode = ManipulationModes.None;
                return;
            }

            // Matched by the runtime type's full name, so no reference to that control's assembly
            // is needed.
            if (e.OriginalSource.GetType().FullName.Equals("C1.Win.C1Sizer.C1Sizer"))
            {
                e.Mode = ManipulationModes.None;
            }
        }

        /// <summary>
        /// Records the panel's starting location and factor as the running values that later deltas
        /// accumulate into, and clears the boundary-inertia timestamp. A two-pointer start marks a
        /// pinch and takes the preview snapshot at once.
        /// </summary>
        public void OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            DropDownAndGripperHelper.HideDropDownAndGripper();
            e.Handled = true;
            _fposition = _zoomPanel.Location;
            _fzoomFactor = _zoomPanel.CurrentZoomFactor;
            _boundarinertiaStartTime = null;
            if (e.PointerCount == 2)
            {
                _pinchZooming = true;
                StartPreview(e.TargetControl, e.Position);
            }
        }

        /// <summary>
        /// Without a preview, or for an MDI form, the real zoom panel is scaled and moved on every
        /// delta. In preview modes the snapshot is scaled and moved instead, and when no snapshot
        /// exists the delta only pans the zoom panel. The event is always marked handled.
        /// </summary>
        public void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            e.Handled = true;
            if (ZoomPreviewMode == ZoomPreviewMode.NoPreview || _zoomPanel.IsMdiForm)
            {
                _scrollBarProcessor.CanScrollIndicatorShow = true;
                var orgZoomFactor = _zoomPanel.CurrentZoomFactor;
                // Scales around the pinch center in zoom panel coordinates, capped at
                // MaxZoomFactor only; for example factor 3.5 with a delta of 1.5 gives 5.25, which
                // becomes 4 when the maximum is 4.
                if (e.Delta.Scale != 1f)
                {
                    Point center = e.TargetControl.PointToScreen(e.Position);
                    center = _zoomPanel.PointToClient(center);
                    float newScale = (float)(_zoomPanel.CurrentZoomFactor * e.Delta.Scale);
                    newScale = Math.Min(MaxZoomFactor, newScale);
                    _zoomPanel.ZoomControls(newScale, center);
                }
                // Resynced after ZoomControls, which may move the panel, so the translation below
                // starts from the panel's new location.
                _fposition = _zoomPanel.Location;
                UpdateManipulationDelta(e);
                // The event is raised only when this delta actually changed the factor.
                if (orgZoomFactor != _zoomPanel.CurrentZoomFactor)
                {
                    OnZoomFactorChanged(EventArgs.Empty);
                }
            }
            else if (_zoomPreviewMode == ZoomPreviewMode.AlternativeContent || _zoomPreviewMode == ZoomPreviewMode.Bitmap)
            {

                // The snapshot is taken lazily on the first delta that scales; a pure pan with no
                // image falls to the else branch below.
                if (e.Delta.Scale != 1f)
                {
                    StartPreview(e.TargetControl, e.Position);
                }
                if (_previewPanel.PreviewImage != null)
                {
                    Point center = e.TargetControl.PointToScreen(e.Position);
                    center = _previewPanel.PointToClient(center);
                    _zoomCenterPosition = center;
                    if (_previewPanel != null)
                    {
                        _previewPanel.ZoomCenter = center;
                    }
                    float scale;
                    if (!_previewPanel.UseAlternativeContent)
                    {
                        // The running factor multiplies freely, and past either limit
                        // GetBoundaryFactor damps the excess, giving resistance instead of a hard
                        // stop; for example with maximum 4 and running factor 4.5 the display
                        // scale is 4 plus GetBoundaryFactor(0.5, 4).
                        _fzoomFactor *= (float)e.Delta.Scale;


                        if (_fzoomFactor > MaxZoomFactor)
                        {
                            scale = MaxZoomFactor + (float)ManipulationAlgorithm.GetBoundaryFactor(_fzoomFactor - MaxZoomFactor, MaxZoomFactor);
                        }
                        else if (_fzoomFactor < 1f)
                        {
                            scale = 1f - (float)ManipulationAlgorithm.GetBoundaryFactor(1f - _fzoomFactor, 1d);
                        }
                        else
                        {
                            scale = _fzoomFactor;
                        }
                    }
                    else
                    {
                        // Alternative content scales from the preview's own factor with no
                        // boundary resistance, and the pan window follows it.
                        scale = (float)(_previewPanel.CurrentFactor * e.Delta.Scale);
                        if (_panWindow != null && e.Delta.Scale != 1f)
                        {
                            UpdatePanWindow(scale);
                        }
                    }
                    _previewPanel.Zoom(scale, center, e.Delta.Translation, MaxZoomFactor, false);
                    // Inertia is cut short once the preview factor falls below 0.6, exceeds 1.5
                    // times MaxZoomFactor, or the image leaves the viewport completely on either
                    // axis.
                    if (e.IsInertia)
                    {
                        if (_previewPanel.CurrentFactor < 0.6f || _previewPanel.CurrentFactor > MaxZoomFactor * 1.5 ||
                            _previewPanel.ImageBounds.X < -_previewPanel.ImageBounds.Width || _previewPanel.ImageBounds.X > _scrollPanel.ClientSize.Width ||
                            _previewPanel.ImageBounds.Y < -_previewPanel.ImageBounds.Height || _previewPanel.ImageBounds.Y > _scrollPanel.ClientSize.Height)
                        {
                            e.Complete();
                        }

                    }

                }
                else
                {
                    _scrollBarProcessor.CanScrollIndicatorShow = true;
                    UpdateManipulationDelta(e);
                }
            }
        }

        /// <summary>
        /// Renders the zoom panel into a bitmap of its current size and returns false if that
        /// throws, so callers can fall back to alternative content. The bitmap is then shrunk to
        /// the unzoomed size, for example an 800×600 panel at factor 2 gives 400×300; it is
        /// replaced only when both sides are larger. The preview is placed over the panel's bounds
        /// with the panel's current factor.
        /// </summary>
        private bool GetSnapShotToPreViewPanel()
        {
            Bitmap bitmap = null;
            try
            {
                bitmap = new Bitmap(_zoomPanel.Width, _zoomPanel.Height);
                // The drawing runs inside the CustomizeDrawToBitmap scope, which is disposed right
                // after the draw.
                using (new CustomizeDrawToBitmap(_zoomPanel))
                {
                    DrawToBitmapHelper.DrawToBitmap(_zoomPanel, bitmap, _zoomPanel.ClientRectangle);
                }
            }
            catch
            {
                return false;
            }
            Bitmap newimage=null;
            int width = (int)Math.Ceiling((double)(_zoomPanel.Width / ZoomFactor));
            int height = (int)Math.Ceiling((double)(_zoomPanel.Height / ZoomFactor));

            if (bitmap.Width > width && bitmap.Height > height )
            {
                // The full-size render is disposed once the scaled copy exists; otherwise the
                // render itself becomes the preview image.
                newimage = new Bitmap(bitmap, new Size(width,height));
                bitmap.Dispose();
            }
            else
            {
                newimage=bitmap;
            }
           
            _previewPanel.PreviewImage = newimage;
            _previewPanel.ImageBounds = _zoomPanel.Bounds;
            _previewPanel.UseAlternativeContent = false;
            _previewPanel.CurrentFactor = _zoomPanel.CurrentZoomFactor;
            _previewPanel.Visible = true;
            _previewPanel.BringToFront();
            return true;
        }

        /// <summary>
        /// Does nothing when a preview image already exists, in NoPreview mode, for MDI forms, or
        /// when pinch zoom is off and the call is not forced. Bitmap mode tries a real snapshot;
        /// AlternativeContent mode, or a failed snapshot, shows a lightened image of the whole
        /// container and records the gesture point as the zoom anchor.
        /// </summary>
        internal void StartPreview(Control targetControl, Point position, bool forcePrevew=false)
        {
            if (_zoomPreviewMode != ZoomPreviewMode.NoPreview && !_zoomPanel.IsMdiForm && (_allowPinchZoom || forcePrevew) && _previewPanel.PreviewImage == null)
            {
                bool isSuccess = true;
                if (_zoomPreviewMode == ZoomPreviewMode.Bitmap)
                {
                    isSuccess = GetSnapShotToPreViewPanel();
                }

                if (_zoomPreviewMode == ZoomPreviewMode.AlternativeContent || !isSuccess)
                {
                    Image bmp = ImageHelper.GetSnapShort(_containerControl);
                    _previewPanel.PreviewImage = ImageHelper.LightImage(bmp);
                    bmp.Dispose();
                    _previewPanel.ImageBounds = _containerControl.ClientRectangle;
                    _previewPanel.UseAlternativeContent = true;
                    // The gesture point is converted to zoom panel coordinates through the screen,
                    // so EndBitmapPreview and UpdatePanWindow can zoom around it.
                    Point movesation = targetControl.PointToScreen(position);
                    movesation = _zoomPanel.PointToClient(movesation);
                    _startPosition = movesation;

                    // Settings are copied on each preview, so changes made between gestures take
                    // effect on the next one.
                    _previewPanel.AlternativeContentSettings.Font = AlternativeContentSettings.Font;
                    _previewPanel.AlternativeContentSettings.ForeColor = AlternativeContentSettings.ForeColor;
                    _previewPanel.AlternativeContentSettings.Format = AlternativeContentSettings.Format;
                    _previewPanel.CurrentFactor = _zoomPanel.CurrentZoomFactor;
                    _previewPanel.Visible = true;
                    _previewPanel.BringToFront();
                }
            }
        }

        /// <summary>
        /// Inertia parameters are left at their defaults; the event is only marked handled.
        /// </summary>
        public void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Ends a gesture. With a preview image, the factor is snapped; a bitmap preview whose
        /// factor moved is animated to the snapped factor and offset, then committed if
        /// ZoomAnimation returns true, and every other case is committed at once. Without a preview
        /// the panel is animated back inside the viewport. The pinch flag and scroll indicator are
        /// cleared in every case.
        /// </summary>
        public void OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            e.Handled = true;
            _pinchZooming = false;
            if (_previewPanel != null && _previewPanel.PreviewImage != null)
            {
                var adjustedZoomFactor = VisualFeedBackAlgorithm.GetAdjustedFactor(_previewPanel.CurrentFactor, MaxZoomFactor, ZoomSnapPoints, ZoomSnapDistance);

                if (adjustedZoomFactor != _previewPanel.CurrentFactor && !_previewPanel.UseAlternativeContent)
                {
                    var paintsize = GetPaintSize();
                    Point? zoomCenter = null;
                    // The pinch center is used as zoom center only when the image covers the
                    // container on both axes; otherwise the zoom has no fixed center.
                    if (_containerControl.Width <= _previewPanel.ImageBounds.Width && _containerControl.Height <= _previewPanel.ImageBounds.Height)
                    {
                        zoomCenter = _zoomCenterPosition;
                    }
                    // Offset that keeps the snap step visually anchored and the result inside the
                    // viewport for the current layout mode.
                    var offsetterLocation = VisualFeedBackAlgorithm.GetAdjustedOffsetForZoom(_previewPanel.CurrentFactor, adjustedZoomFactor, _zoomCenterPosition, _previewPanel.ImageBounds, _scrollPanel.ClientSize, paintsize, InnerPanelLayoutMode);
                    if (_animationHelper.ZoomAnimation(_previewPanel, offsetterLocation, adjustedZoomFactor, zoomCenter, this))
                    {
                        _previewPanel.Zoom(adjustedZoomFactor, zoomCenter, offsetterLocation, MaxZoomFactor, false);
                        EndBitmapPreview(adjustedZoomFactor, _previewPanel.ImageBounds, false);
                    }
                }
                else
                {
                    EndBitmapPreview(adjustedZoomFactor, _previewPanel.ImageBounds, false);
                }
            }
            else
            {
                ResetPosition(true);
            }
            _scrollBarProcessor.CanScrollIndicatorShow = false;
        }

        /// <summary>
        /// Size of the zoom panel converted through ZoomSizeHelper.Zoom from its current factor to
        /// factor 1, used to clamp locations for an unzoomed result.
        /// </summary>
        private Size GetPaintSize()
        {
            int width = ZoomSizeHelper.Zoom(_zoomPanel.Width, _zoomPanel.CurrentZoomFactor, 1);
            int height = ZoomSizeHelper.Zoom(_zoomPanel.Height, _zoomPanel.CurrentZoomFactor, 1);
            Size paintsize = new Size(width, height);
            return paintsize;
        }

        #endregion Manipulation

        /// <summary>
        /// These pointer callbacks are required by IPointerEvents and do nothing here.
        /// </summary>
        public void OnPointerCanceled(PointerEventArgs e)
        {
        }

        public void OnPointerCaptureLost(PointerEventArgs e)
        {
        }

        public void OnPointerEntered(PointerEventArgs e)
        {
        }

        public void OnPointerExited(PointerEventArgs e)
        {
        }

        public void OnPointerMoved(PointerEventArgs e)
        {
        }

        /// <summary>
        /// A new touch stops any running scroll or zoom animation so the finger takes over from it.
        /// </summary>
        public void OnPointerPressed(PointerEventArgs e)
        {
            _animationHelper.Stop();
        }

        public void OnPointerReleased(PointerEventArgs e)
        {
        }

        public void OnHolding(HoldingEventArgs e)
        {
        }

        /// <summary>
        /// Single and right taps are ignored; double taps go to OnDoubleTapped.
        /// </summary>
        public void OnTapped(TappedEventArgs e)
        {
        }

        public void OnRightTapped(RightTappedEventArgs e)
        {
        }

        /// <summary>
        /// Adds the translation to the unclamped _fposition and asks VisualFeedBackAlgorithm where
        /// the panel may appear. When the two differ the panel is past a boundary: under inertia a
        /// timestamp is taken once the moving axis is held there (both axes for diagonal motion)
        /// and inertia completes after more than 150 ms, and Standard mode reports the overshoot to
        /// the window. MDI forms are never panned.
        /// </summary>
        void UpdateManipulationDelta(ManipulationDeltaEventArgs e)
        {
            var delta = e.Delta;
            if (!delta.Translation.IsEmpty)
            {
                if (_zoomPanel.IsMdiForm)
                {
                    return;
                }
                Point newposition = _fposition;
                newposition.Offset(e.Delta.Translation);

                // Stored unclamped, so pulling back from an overshoot responds from the true
                // finger position instead of the clamped one.
                _fposition = newposition;
                Point displayPosition = VisualFeedBackAlgorithm.GetVisualFeedBackLocation(new Rectangle(newposition, _zoomPanel.Size), _scrollPanel.ClientSize, BoundaryFeedbackMode, _innerPanelLayoutMode);
                if (newposition != displayPosition)
                {
                    if (e.IsInertia)
                    {
                        if (_boundarinertiaStartTime == null)
                        {
                            if ((delta.Translation.X != 0 && delta.Translation.Y != 0))
                            {
                                if (displayPosition.X != newposition.X && displayPosition.Y != newposition.Y)
                                {
                                    _boundarinertiaStartTime = Environment.TickCount;
                                }                                
                            }
                            else if (delta.Translation.X != 0)
                            {
                                if (displayPosition.X != newposition.X)
                                {
                                    _boundarinertiaStartTime = Environment.TickCount;
                                }
                            }
                            else if (delta.Translation.Y != 0)
                            {
                                if (displayPosition.Y != newposition.Y)
                                {
                                    _boundarinertiaStartTime = Environment.TickCount;
                                }
                            }
                        }
                        else
                        {

                            int now = Environment.TickCount;
                            int delay = now - _boundarinertiaStartTime ?? 0;
                            if (delay > 150)
                            {
                                e.Complete();
                            }

                        }
                    }

                    if (BoundaryFeedbackMode == BoundaryFeedbackMode.Standard)
                    {

                        // Overshoot reported to the window; for example position X 30 shown at 0
                        // gives dx 30.
                        int dx = newposition.X - displayPosition.X;
                        int dy = newposition.Y - displayPosition.Y;
                        e.ReportBoundaryFeedback(new Point(dx, dy));
                    }
                    newposition = displayPosition;
                }
                _zoomPanel.Location = newposition;
            }
        }

        /// <summary>
        /// Commits a preview to the real controls: the zoom panel is rezoomed around
        /// _startPosition, a bitmap preview puts it at the image's location, and an alternative
        /// preview is clamped here only when forced. The image is then disposed, the preview
        /// hidden, ResetPosition brings the panel into view (animated unless startAnimation is
        /// false), and ZoomFactorChanged is raised if the factor changed.
        /// </summary>
        internal void EndBitmapPreview(float zoomFactor, Rectangle bounds, bool forseAdjustToVisual = false, bool startAnimation = true)
        {
            var orgZoomFactor = _zoomPanel.CurrentZoomFactor;
            _zoomPanel.ZoomControls(zoomFactor, _startPosition);
            if (!_previewPanel.UseAlternativeContent)
            {
                _zoomPanel.Location = bounds.Location;
            }
            else if (forseAdjustToVisual)
            {
                var position = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _scrollPanel.ClientSize, _innerPanelLayoutMode);
                _zoomPanel.Location = position;
            }
            if (_previewPanel.PreviewImage != null)
            {
                _previewPanel.PreviewImage.Dispose();
                _previewPanel.PreviewImage = null;
            }
            _previewPanel.Visible = false;
            ResetPosition(startAnimation);
            if (orgZoomFactor != _zoomPanel.CurrentZoomFactor)
            {
                OnZoomFactorChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clamps the zoom panel into the viewport for the current layout mode, animated when
        /// asked. If ZoomAnimation or ScrollAnimation returns false, the location is not set here
        /// and drop-downs are not restored; when no move is needed they are restored at once.
        /// </summary>
        private void ResetPosition(bool startAnimation)
        {
            Point newlocation = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _scrollPanel.ClientSize, _innerPanelLayoutMode);
            if (_zoomPanel.Location != newlocation)
            {
                if (!startAnimation || _animationHelper.ScrollAnimation(_zoomPanel, newlocation))
                {
                    _zoomPanel.Location = newlocation;
                    DropDownAndGripperHelper.RestoreDropDownAndGripper();
                }
            }
            else
            {
                DropDownAndGripperHelper.RestoreDropDownAndGripper();
            }
        }

        /// <summary>
        /// Detached, it only stores the value and raises ZoomFactorChanged if it changed. Attached,
        /// it pauses animations, optionally animates the preview, then rezooms the real controls,
        /// resizes the form for resize-by-zoom in MiddleCenter layout, reclamps the location and
        /// clears the preview. The value is not clamped to [1, MaxZoomFactor] here.
        /// </summary>
        public void SetZoomFactor(float zoomFactor, bool useAnimation = false)
        {
            if (_scrollPanel == null || _zoomPanel == null)
            {
                if (_zoomFactor != zoomFactor)
                {
                    _zoomFactor = zoomFactor;
                    OnZoomFactorChanged(EventArgs.Empty);
                }
            }
            else
            {
                // Paused rather than stopped, and the preview's zoom center is cleared so this
                // zoom is not centered on an earlier pinch point.
                _animationHelper.Pause();
                if (_previewPanel != null)
                {
                    _previewPanel.ZoomCenter = null;
                }
                var orgZoomFactor = _zoomPanel.CurrentZoomFactor;
                bool success = true;
                if (useAnimation && EndImageProcess())
                {
                    // Preview image size at the requested factor, scaled from its current factor.
                    Size sz = new Size(ZoomSizeHelper.Zoom(_previewPanel.ImageBounds.Width, _previewPanel.CurrentFactor, zoomFactor), ZoomSizeHelper.Zoom(_previewPanel.ImageBounds.Height, _previewPanel.CurrentFactor, zoomFactor));
                    Point position;
                    if (AllowResizeByZoom && _innerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
                    {
                        // In this case the target position is computed with layout None, so no
                        // MiddleCenter placement is applied to the animation target.
                        position = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(_previewPanel.ImageBounds.Location, sz), _scrollPanel.ClientSize, InnerPanelLayoutMode.None);
                    }
                    else
                    {
                        position = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(_previewPanel.ImageBounds.Location, sz), _scrollPanel.ClientSize, _innerPanelLayoutMode);
                    }

                    // The animation offset is given relative to the preview image's current
                    // position.
                    success = _animationHelper.ZoomAnimation(_previewPanel, new Point(position.X - _previewPanel.ImageBounds.X, position.Y - _previewPanel.ImageBounds.Y), zoomFactor, null, this);
                }
                if (success)
                {
                    _zoomPanel.ZoomControls(zoomFactor, Point.Empty);
                    if (AllowResizeByZoom && _innerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
                    {
                        // _inZoom makes the container size-changed handler ignore the resize
                        // caused here, so it does not resize the zoom panel back to the container.
                        _inZoom = true;
                        _sizerToZoomProcessor.ChangeFormSizeByZoom(new Rectangle(_containerControl.PointToScreen(Point.Empty), _zoomPanel.Size));
                        _inZoom = false;
                    }
                    // The preview is visible only when EndImageProcess succeeded above, so only an
                    // animated resize-by-zoom places the panel with layout None.
                    if (AllowResizeByZoom && _innerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter && _previewPanel != null && _previewPanel.Visible)
                    {
                        _zoomPanel.Location = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _scrollPanel.ClientSize, InnerPanelLayoutMode.None);
                    }
                    else
                    {
                        _zoomPanel.Location = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _scrollPanel.ClientSize, _innerPanelLayoutMode);
                    }
                    // Hides and clears any preview left by the animated path; it does nothing when
                    // no image exists.
                    ResetPreviewPanelAndPanel();
                }
                if (orgZoomFactor != _zoomPanel.CurrentZoomFactor)
                {
                    OnZoomFactorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Moves the zoom panel to the given location clamped into the viewport; Standard feedback
        /// is passed so the result is always in bounds, whatever BoundaryFeedbackMode is. A running
        /// zoom bounce-back is stopped, other animations are paused, and nothing happens while
        /// detached.
        /// </summary>
        public void SetScrollLocation(Point scrollLocation, bool useAnimation = false)
        {

            if (_zoomPanel != null && _scrollPanel != null)
            {
                if (_animationHelper.HasAnimation && _animationHelper.BoundBackMode == BoundBackMode.ZoomBoundBack)
                {
                    _animationHelper.Stop();
                }
                else
                {
                    _animationHelper.Pause();
                }
                var newLocation = VisualFeedBackAlgorithm.GetVisualFeedBackLocation(new Rectangle(scrollLocation, _zoomPanel.Size), _scrollPanel.ClientSize, TouchToolKit.BoundaryFeedbackMode.Standard, _innerPanelLayoutMode);

                if (_zoomPanel.Location != newLocation)
                {
                    if (!useAnimation || _animationHelper.ScrollAnimation(_zoomPanel, newLocation))
                    {
                        _zoomPanel.Location = newLocation;
                    }
                }
            }
        }

        #region Ownerform

        /// <summary>
        /// ShowWindow command that shows the window without activating it.
        /// </summary>
        private const int SW_SHOWNOACTIVATE = 4;

        /// <summary>
        /// Created lazily by ShowPanWindow and cleared by its Disposed handler, so null means no
        /// pan window exists.
        /// </summary>
        private PanWindow _panWindow;

        public bool IsPanWindowShown
        {
            get { return _panWindow != null && _panWindow.Visible; }
        }

        public PanWindow PanWindow
        {
            get { return _panWindow; }
        }

        /// <summary>
        /// The first call creates the pan window and throws for an MDI-form panel. With no
        /// arguments it gets a third of the container's size, is placed beside the owner (or its
        /// MDI parent) and moves with the owner; otherwise the given size, location or start
        /// position are used, with CenterParent computed by hand. Later calls only show the
        /// existing window again and ignore the arguments; null is returned while detached.
        /// </summary>
        public Form ShowPanWindow(FormStartPosition? formStartPosition, Size? size, Point? location)
        {
            if (_ownerControl != null && _zoomPanel != null)
            {
                if (_panWindow == null)
                {
                    if (_zoomPanel.IsMdiForm)
                    {
                        throw new InvalidOperationException(SR<Resources.Resource>.GetString("ioe:mdiform"));
                    }
                    _panWindow = new PanWindow();
                    if (formStartPosition == null && size == null && location == null)
                    {
                        _panWindow.StartPosition = FormStartPosition.Manual;
                        // For example a 900×600 container gives a 300×200 client area.
                        _panWindow.ClientSize = new Size(_containerControl.Width / 3, _containerControl.Height / 3);
                        if ((_ownerControl as Form).IsMdiChild)
                        {

                            _panWindow.Location = GetFormLocation(_panWindow.Size, (_ownerControl as Form).MdiParent);
                        }
                        else
                        {
                            _panWindow.Location = GetFormLocation(_panWindow.Size, _ownerControl as Form);
                        }
                        _panWindow.IsMoveWithOwnerForm = true;
                    }
                    else
                    {
                        _panWindow.IsMoveWithOwnerForm = false;
                        if (size != null)
                        {
                            _panWindow.Size = size.Value;
                        }
                        if (location != null)
                        {
                            _panWindow.StartPosition = FormStartPosition.Manual;
                            _panWindow.Location = location.Value;
                        }
                        else
                        {
                            if (formStartPosition == FormStartPosition.CenterParent)
                            {
                                _panWindow.StartPosition = FormStartPosition.Manual;
                                if ((_ownerControl as Form).IsMdiChild)
                                {

                                    _panWindow.Location = GetFormLocation(_panWindow.Size, (_ownerControl as Form).MdiParent, true);
                                }
                                else
                                {
                                    _panWindow.Location = GetFormLocation(_panWindow.Size, _ownerControl as Form, true);
                                }
                            }
                            else
                            {
                                _panWindow.StartPosition = formStartPosition.Value;
                            }

                        }
                    }
                    // The pan window gets the panels and this processor so it can follow and drive
                    // scrolling; it is owned by the host form.
                    _panWindow.AttachToControl(_ownerControl as Form, _zoomPanel, _previewPanel, this, _scrollPanel);
                    _panWindow.Disposed += _panWindow_Disposed;
                    _panWindow.Owner = _ownerControl as Form;
                }
                // Shown without activation so focus stays with the owner form.
                User32.ShowWindow(_panWindow.Handle, SW_SHOWNOACTIVATE);
            }
            return _panWindow;
        }
        private void _panWindow_Disposed(object sender, EventArgs e)
        {
            // Clearing the field lets the next ShowPanWindow create a new window.
            _panWindow.Disposed -= _panWindow_Disposed;
            _panWindow = null;
        }

        public void ClosePanWindow()
        {
            if (_panWindow != null)
            {
                // The field is cleared later by the Disposed handler, not here.
                _panWindow.Close();
            }
        }

        /// <summary>
        /// Predicts where and how large the zoom panel will be at the given factor and passes that
        /// to the pan window. The factor is snapped and ignored outside [1, MaxZoomFactor]; the
        /// location is shifted so _startPosition stays in place, then clamped into the viewport.
        /// </summary>
        private void UpdatePanWindow(float zoomFactor)
        {
            float adjustedZoomFactor = VisualFeedBackAlgorithm.GetAdjustedFactor(zoomFactor, MaxZoomFactor, ZoomSnapPoints, ZoomSnapDistance);

            if (adjustedZoomFactor <= MaxZoomFactor && adjustedZoomFactor >= 1f)
            {
                var paintsize = new Size();
                paintsize.Width = ZoomSizeHelper.Zoom(_zoomPanel.Width, _zoomPanel.CurrentZoomFactor, adjustedZoomFactor);
                paintsize.Height = ZoomSizeHelper.Zoom(_zoomPanel.Height, _zoomPanel.CurrentZoomFactor, adjustedZoomFactor);
                var location = _zoomPanel.Location;
                location.Offset(_startPosition.X - ZoomSizeHelper.Zoom(_startPosition.X, _zoomPanel.CurrentZoomFactor, adjustedZoomFactor), _startPosition.Y - ZoomSizeHelper.Zoom(_startPosition.Y, _zoomPanel.CurrentZoomFactor, adjustedZoomFactor));
                location = VisualFeedBackAlgorithm.GetAdjustedLocation(new Rectangle(location, paintsize), _scrollPanel.ClientSize, _innerPanelLayoutMode);
                _panWindow.UpdatePanWindow(paintsize, location);
            }
        }

        /// <summary>
        /// Places a form of the given size centered on the owner, or else beside it: to the left
        /// when the work area has room, otherwise over the owner's bottom-right corner; for example
        /// an owner at work-area X 100 with a 300-wide form uses the corner. A borderless owner
        /// covering its whole screen puts the form in the screen's bottom-right corner. A null
        /// owner gives Point.Empty.
        /// </summary>
        private Point GetFormLocation(Size formsize, Form owner, bool isCenterparent = false)
        {
            if (owner == null)
            {
                return Point.Empty;
            }
            Rectangle workArea = Screen.FromControl(owner).WorkingArea;
            Rectangle bounds = Screen.FromControl(owner).Bounds;
            int x;
            int y;
            if (isCenterparent)
            {
                x = owner.Location.X + (owner.Size.Width - formsize.Width) / 2;
                y = owner.Location.Y + (owner.Size.Height - formsize.Height) / 2;
            }
            else
            {
                if (owner.FormBorderStyle == FormBorderStyle.None)
                {
                    // True only when the owner's bounds cover the entire screen bounds.
                    if (owner.Width + owner.Location.X >= bounds.Width + bounds.Location.X &&
                        owner.Height + owner.Location.Y >= bounds.Height + bounds.Location.Y &&
                        owner.Location.X <= bounds.Location.X && owner.Location.Y <= bounds.Location.Y)
                    {
                        return new Point(bounds.X + bounds.Width - formsize.Width, bounds.Y + bounds.Height - formsize.Height);
                    }
                }
                if (formsize.Width > owner.Location.X - workArea.X)
                {
                    x = owner.Location.X + owner.Size.Width - formsize.Width;
                    y = owner.Location.Y + owner.Size.Height - formsize.Height;
                }
                else
                {
                    x = owner.Location.X - formsize.Width;
                    y = owner.Location.Y;
                }
            }

            // Clamps into the work area; right and bottom are checked last, so a form larger than
            // the work area ends up aligned to the right or bottom edge.
            if (x < workArea.X)
            {
                x = workArea.X;
            }
            if (y < workArea.Y)
            {
                y = workArea.Y;
            }
            if (x + formsize.Width > workArea.X + workArea.Width)
            {
                x = x - (x + formsize.Width - (workArea.X + workArea.Width));
            }
            if (y + formsize.Height > workArea.Y + workArea.Height)
            {
                y = y - (y + formsize.Height - (workArea.Y + workArea.Height));
            }
            return new Point(x, y);
        }

        #endregion Ownerform

        #region  add control

        /// <summary>
        /// When zoomed, covers the viewport with a screenshot, saves scroll location and zoom, and
        /// drops the zoom to 1 so controls can be added at unzoomed coordinates. It does nothing at
        /// zoom 1 or while a session is already open, so calls do not nest.
        /// </summary>
        public void BeginAddControls()
        {
            if (ZoomFactor != 1 && _addcontrolsPic == null)
            {
                _addControlsLocation = this.ScrollLocation;
                _addControlsZoomFactor = ZoomFactor;
                _addcontrolsPic = GetCaptureImage();
                ZoomFactor = 1;
            }
        }
        /// <summary>
        /// Restores the saved zoom first and then the location, since the location is clamped
        /// against the zoomed panel size, and only then removes the overlay.
        /// </summary>
        public void EndAddControls()
        {
            if (_addcontrolsPic != null)
            {
                ZoomFactor = _addControlsZoomFactor;
                ScrollLocation = _addControlsLocation;
                RemoveCaptureImage(_addcontrolsPic);
                _addcontrolsPic = null;
            }
        }

        /// <summary>
        /// The overlay is sized to the container and brought to the front of the scroll panel so it
        /// hides the zoom change underneath.
        /// </summary>
        private PictureBox GetCaptureImage()
        {
            PictureBox pic = new PictureBox();
            var image = ImageHelper.GetSnapShort(_scrollPanel);
            pic.Image = image;
            pic.Size = _containerControl.Size;
            _scrollPanel.Controls.Add(pic);
            pic.Visible = true;
            pic.BringToFront();
            return pic;
        }

        private void RemoveCaptureImage(PictureBox pic)
        {
            if (pic != null)
            {
                _scrollPanel.Controls.Remove(pic);
                pic.Dispose();
            }
        }

        #endregion  add control

        #region Veritical scroll indicator

        /// <summary>
        /// Delegated to the show-control processor, which tracks the layout mode and animation.
        /// </summary>
        public Rectangle GetDisplayRectangle(Control control)
        {
            return _showControlProcessor.GetDisplayRectangle(control);
        }

        private void _showControlProcessor_ControlAutoShowing(object sender, ControlAutoShowingEventArgs e)
        {
            OnControlAutoShowing(e);
        }

        #endregion Veritical scroll indicator

        #region PinchZoomProcessor

        /// <summary>
        /// Ignored while SetZoomFactor resizes the form. In MiddleCenter layout the zoom panel is
        /// resized to the container size at the current factor and shifted right or down to close
        /// any gap; for example with container width 500 and right edge 300 at X -700, it moves to
        /// X -500. Coordinates are then capped at 0. Other modes only reclamp the location.
        /// </summary>
        private void _containerControl_SizeChanged(object sender, EventArgs e)
        {
            if (_zoomPanel == null)
            {
                return;
            }
            if (!_inZoom)
            {
                if (_innerPanelLayoutMode == InnerPanelLayoutMode.MiddleCenter)
                {
                    var paintzoomFactor = 1;
                    var actualzoomFactor = _zoomPanel.CurrentZoomFactor;
                    int width = ZoomSizeHelper.Zoom(_containerControl.Width, paintzoomFactor, actualzoomFactor);
                    int height = ZoomSizeHelper.Zoom(_containerControl.Height, paintzoomFactor, actualzoomFactor);
                    Size paintsize = new Size(width, height);
                    _zoomPanel.Size = paintsize;
                    int hoffset = 0, voffset = 0;
                    if (_containerControl.Width > _zoomPanel.Right)
                    {
                        hoffset = _containerControl.Width - _zoomPanel.Right;
                    }
                    if (_containerControl.Height > _zoomPanel.Bottom)
                    {
                        voffset = _containerControl.Height - _zoomPanel.Bottom;
                    }
                    Point location = _zoomPanel.Location;
                    location.Offset(hoffset, voffset);
                    location = new Point(Math.Min(0, location.X), Math.Min(0, location.Y));
                    _zoomPanel.Bounds = new Rectangle(location, paintsize);
                }
                else
                {
                    _zoomPanel.Location = VisualFeedBackAlgorithm.GetAdjustedLocation(_zoomPanel.Bounds, _containerControl.Size, _innerPanelLayoutMode);
                }
            }
        }

        /// <summary>
        /// Creates or removes the preview panel to match the mode and the scroll panel. When
        /// detached it disposes the preview panel whatever the mode. The current instance, possibly
        /// null, is then shared with the pan window, the sizer and the scroll bar processor.
        /// </summary>
        private void ResetPreviewPanel()
        {
            if (_scrollPanel != null)
            {
                if (_zoomPreviewMode == ZoomPreviewMode.Bitmap || _zoomPreviewMode == ZoomPreviewMode.AlternativeContent)
                {
                    // A new panel is also created when the old one was disposed or belongs to
                    // another scroll panel after reattaching.
                    if (_previewPanel == null || _previewPanel.IsDisposed || _previewPanel.Parent != _scrollPanel)
                    {
                        _previewPanel = new PreviewPanel();
                        _scrollPanel.Controls.Add(_previewPanel);
                    }
                }
                else
                {
                    if (_previewPanel != null && _scrollPanel.Controls.Contains(_previewPanel))
                    {
                        _scrollPanel.Controls.Remove(_previewPanel);
                        _previewPanel.Dispose();
                        _previewPanel = null;
                    }
                }
            }
            else
            {
                if (_previewPanel != null)
                {
                    _previewPanel.Parent = null;
                    _previewPanel.Dispose();
                    _previewPanel = null;
                }
            }
            if (_panWindow != null)
            {
                _panWindow.PreviewPanel = _previewPanel;
            }
            if (_sizerToZoomProcessor != null)
            {
                _sizerToZoomProcessor.PreviewPanel = _previewPanel;
            }
            _scrollBarProcessor.PreviewPanel = _previewPanel;
        }

        #endregion PinchZoomProcessor

        #endregion Methods

        #region Events

        #region PropertyChange

        public event EventHandler ZoomFactorChanged;

        /// <summary>
        /// Raised by SetZoomFactor, OnManipulationDelta and EndBitmapPreview when the zoom panel's
        /// factor actually changed.
        /// </summary>
        protected virtual void OnZoomFactorChanged(EventArgs e)
        {
            if (ZoomFactorChanged != null)
            {
                ZoomFactorChanged(this, e);
            }
        }

        #endregion PropertyChange

        /// <summary>
        /// Handlers receive the proposed Pan and Zoom modes and may change them;
        /// OnManipulationStarting applies a changed answer to the manipulation.
        /// </summary>
        public event EventHandler<ZoomManipulationStartingEventArgs> ManipulationStarting;

        public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;
        /// <summary>
        /// Relays the show-control processor's auto-show notification with this processor as
        /// sender.
        /// </summary>
        protected virtual void OnControlAutoShowing(ControlAutoShowingEventArgs e)
        {
            if (ControlAutoShowing != null)
            {
                ControlAutoShowing(this, e);
            }
        }

        #region Animation

        /// <summary>
        /// Forwarded from the animation helper's AnimationStarting event.
        /// </summary>
        public event EventHandler<AnimationStartingEventArgs> AnimationStarting;

        protected virtual void OnAnimationStarting(AnimationStartingEventArgs e)
        {
            if (AnimationStarting != null)
            {
                AnimationStarting(this, e);
            }
        }

        /// <summary>
        /// Forwarded from the animation helper when an animation finishes.
        /// </summary>
        public event EventHandler AnimationCompleted;

        protected virtual void OnAnimationCompleted(EventArgs e)
        {
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this, e);
            }
        }
        #endregion Animation

        #endregion Events

        #endregion Public

        /// <summary>
        /// Stored only; full-screen changes reach the sizer through OnFullScreenModeChanging and
        /// OnFullScreenModeChanged.
        /// </summary>
        public FullScreenMode FullScreenMode
        {
            get { return _fullScreenMode; }
            set { _fullScreenMode = value; }
        }

        /// <summary>
        /// Delegated to the scroll bar processor, which also decides when the indicator may show.
        /// </summary>
        public ScrollIndicatorMode ScrollIndicatorMode
        {
            get { return _scrollBarProcessor.ScrollIndicatorMode; }
            set { _scrollBarProcessor.ScrollIndicatorMode = value; }
        }

        internal Panel ZoomPanel
        {
            get { return _zoomPanel; }
        }

        internal Control ScrollPanel
        {
            get { return _scrollPanel; }
        }

        internal Control OwnerControl
        {
            get { return _ownerControl; }
        }

        /// <summary>
        /// Owner location plus the container's offset inside the owner, in the coordinates of the
        /// owner's parent; it expects a control to be attached.
        /// </summary>
        internal Point ContainerLocation
        {
            get
            {
                Point p = _ownerControl.Location;
                p.X += _containerControl.Left;
                p.Y += _containerControl.Top;
                return p;
            }
        }

        #region BackGround

        /// <summary>
        /// These background settings are delegated to the scroll bar processor that builds the
        /// viewport.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return _scrollBarProcessor.BackColor;
            }
            set
            {
                _scrollBarProcessor.BackColor = value;
            }
        }

        public Image BackgroundImage
        {
            get
            {
                return _scrollBarProcessor.BackgroundImage;
            }
            set
            {
                _scrollBarProcessor.BackgroundImage = value;
            }
        }

        public ImageLayout BackgroundImageLayout
        {
            get
            {
                return _scrollBarProcessor.BackgroundImageLayout;
            }
            set
            {
                _scrollBarProcessor.BackgroundImageLayout = value;
            }
        }

        #endregion BackGround

        public bool AllowDoubleTapZoom
        {
            get { return _allowDoubleTapZoom; }
            set { _allowDoubleTapZoom = value; }
        }

        public bool AllowMouseWheelZoom
        {
            get { return _allowMouseWheelZoom; }
            set { _allowMouseWheelZoom = value; }
        }

        public MouseWheelScrollMode AllowMouseWheelScroll
        {
            get { return _allowMouseWheelScroll; }
            set { _allowMouseWheelScroll = value; }
        }

        /// <summary>
        /// Press-and-hold stays enabled whatever the other settings are.
        /// </summary>
        public bool EnablePressAndHold
        {
            get { return true; }
        }

        bool IPointerEvents.EnablePenFlicks
        {
            get { return true; }
        }

        /// <summary>
        /// Forwarded to the show-control processor when changed; the zoom panel is not repositioned
        /// until the next layout step.
        /// </summary>
        public InnerPanelLayoutMode InnerPanelLayoutMode
        {
            get { return _innerPanelLayoutMode; }
            set
            {
                if (_innerPanelLayoutMode != value)
                {
                    _innerPanelLayoutMode = value;
                    if (_showControlProcessor != null)
                    {
                        _showControlProcessor.InnerPanelLayoutMode = _innerPanelLayoutMode;
                    }
                }
            }
        }

        /// <summary>
        /// Built once in the constructor over DefaultStorege and passed to each ZoomPanel that
        /// AttachToControl creates.
        /// </summary>
        private readonly ZoomPolicyStorege _zoomPolicyStorege;

        public ZoomPolicyStorege ZoomPolicyStorege
        {
            get
            {
                return _zoomPolicyStorege;
            }
        }
    }
}
