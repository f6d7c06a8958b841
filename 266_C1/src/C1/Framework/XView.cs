using C1.Win;
using C1.Win.Accessibility;
using C1.Win.SuperTooltip;
using C1.Win.Touch;
using C1.Win.Util;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Base view class that renders an <see cref="Element"/>.
    /// </summary>
    /// <remarks>
    /// This class acts as a host for <see cref="C1.Framework.Element"/> objects, allowing them to be rendered and to
    /// process user input.
    /// </remarks>
    [ToolboxItem(false)]
    public class XView : ScrollableControl, IView, ISupportSuperTooltip, ISupportUia
    {
        #region Fields

        private readonly FocusNavigator _focusManager;
        private HostedElement _hostedElement;
        private Element _focused;
        private Element _captured;
        private Element _hovered;
        private Element _lastHovered;
        private bool _mouseInside;
        private AutoSizeElement _autoSizeElement;
        private bool _newResize;
        private bool _handleElementFocus;
        private bool _handleElementFocusCancel;
        private C1SuperTooltipBase _innerToolTip;
        private C1SuperTooltipBase _superToolTip;
        private bool _showToolTips;
        private bool _dpiChanging;
        private bool _isLayingOut;
        private SmoothingMode _smoothingMode;
        private TextRenderingHint _textRenderingHint;
        private long _focusDelayTicks;
        private int _updatesSuspended;
        private UiaItem _uiaItem;

        #endregion Fields

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="XView"/> class.
        /// </summary>
        public XView()
        {
            // The hosted element is created first, because the Element getter and the setters
            // below depend on it.
            _hostedElement = new HostedElement(this);
            
            // _focused is still null here, so this setter does not invalidate anything.
            EffectiveCursor = true;

            _focusManager = new FocusNavigator(this);
        }

        #endregion Ctor

        #region Public

        /// <summary>
        /// Gets or sets the rendered <see cref="C1.Framework.Element"/>.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Element Element
        {
            get
            {
                return _hostedElement?.Element;
            }
            set
            {
                // References into the old tree are all cleared, and a hot element is reset.
                // Bounds, cursor, scroll position and repaint are refreshed only for a non-null
                // element.
                if (_hostedElement.Element != value)
                {
                    _hostedElement.Width = -1;
                    _hostedElement.Element = value;
                    if (_hovered != null && _hovered.IsHot)
                        _hovered.IsHot = false;
                    _captured = null;
                    _lastHovered = null;
                    _hovered = null;
                    _focused = null;

                    if (value != null)
                    {
                        UpdateElementBounds();
                        UpdateCursor();
                        ScrollPosition = Point.Empty;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to update <see cref="C1.Framework.Element"/> bounds when this control size changes.
        /// </summary>
        [DefaultValue(AutoSizeElement.None)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AutoSizeElement AutoSizeElement
        {
            get
            {
                return _autoSizeElement;
            }
            set
            {
                if (_autoSizeElement != value)
                {
                    _autoSizeElement = value;
                    UpdateElementBounds();
                }
            }
        }

        [DefaultValue(true)]
        internal new bool EffectiveCursor
        {
            get
            {
                return _newResize;
            }
            set
            {
                if (_newResize != value)
                {
                    _newResize = value;
                    // This flag gates the focus rectangle, so the focused element is repainted
                    // when it changes.
                    if (_focused != null)
                        Invalidate(_focused);
                }
            }
        }

        /// <summary>
        /// Gets or sets the rendering quality for GDI+ windows forms.
        /// </summary>
        [DefaultValue(SmoothingMode.Default)]
        protected SmoothingMode SmoothingMode
        {
            get
            {
                return _smoothingMode;
            }
            set
            {
                _smoothingMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the text rendering hint to use when rendering text.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual TextRenderingHint TextRenderingHint
        {
            get
            {
                return _textRenderingHint;
            }
            set
            {
                _textRenderingHint = value;
            }
        }

        /// <summary>
        /// Gets a drawing surface for this control.
        /// </summary>
        /// <returns>
        /// The current <see cref="T:System.Drawing.Graphics"/> that can be used
        /// to draw on this control.
        /// </returns>
        public new Graphics CreateGraphics()
        {
            // The view's rendering settings are applied so that measuring matches painting. The
            // caller disposes the returned Graphics.
            Graphics g = base.CreateGraphics();
            g.SmoothingMode = this.SmoothingMode;
            g.TextRenderingHint = this.TextRenderingHint;
            return g;
        }

        /// <summary>
        /// Invalidates the specified XView element.
        /// </summary>
        /// <param name="e">The instance of <see cref="C1.Framework.Element"/> that should be invalidated.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Invalidate(Element e)
        {
            // Element invalidation is ignored while updates are suspended. EndUpdate repaints
            // everything once the count returns to zero.
            if (e != null && Element != null && _updatesSuspended <= 0)
            {
                // A dirty element may move other elements during layout, so the whole control is
                // invalidated.
                if (e.IsDirty)
                {
                    Invalidate();
                }
                else
                {
                    Rectangle r = GetBounds(e);
                    // An element with a shadow is invalidated 4 pixels wider and taller to cover
                    // the shadow. For example, bounds (10,10,100,20) become (10,10,104,24).
                    if (e.RenderStyle.HasShadow())
                    {
                        r.Width += 4;
                        r.Height += 4;
                    }
                    Invalidate(r);
                }
            }
        }

        /// <summary>
        /// Suspends paint operations for current <see cref="XView"/>.
        /// </summary>
        protected void BeginUpdate()
        {
            // BeginUpdate and EndUpdate are counted and must be paired; the repaint happens only
            // when the count goes from 1 to 0.
            _updatesSuspended++;
        }

        /// <summary>
        /// Resumes painting operations that were suspended by a call to <see cref="BeginUpdate"/>.
        /// </summary>
        protected void EndUpdate()
        {
            _updatesSuspended--;
            if (_updatesSuspended == 0)
                Invalidate();
        }

        /// <summary>
        /// Returns the bounding rectangle of the specified <see cref="C1.Framework.Element"/>, relative to whole view.
        /// </summary>
        /// <param name="e">The <see cref="C1.Framework.Element"/> for which to retrieve the bounding box.</param>
        /// <returns>A <see cref="Rectangle"/> that represents the bounding box of the element.</returns>
        public Rectangle GetBounds(Element e)
        {
            return GetBounds(e, false, false);
        }

        /// <summary>
        /// Returns the bounding rectangle of the specified <see cref="C1.Framework.Element"/>, relative to whole view.
        /// </summary>
        /// <param name="e">The <see cref="C1.Framework.Element"/> for which to retrieve the bounding box.</param>
        /// <param name="contentArea">A boolean value that indicates whether content area rectangle should be returned.</param>
        /// <param name="clip">A boolean value that indicates whether bounds should be clipped by parent bounds.</param>
        /// <returns>A <see cref="Rectangle"/> that represents the bounding box of the element.</returns>
        public Rectangle GetBounds(Element e, bool contentArea, bool clip)
        {
            Rectangle r = e.GetBounds(null, contentArea, clip);
            Point scrollPos = ScrollPosition;
            if (IsRtlScroll)
            {
                // With right-to-left scrolling, the horizontal offset is measured from the right
                // edge. For example, ScrollPosition.X = 0 with a client width of 300 and an
                // element width of 500 gives -200, which places the element's right edge at the
                // client's right edge.
                scrollPos = new Point(-ScrollPosition.X + (ClientSize.Width - Element.Width), ScrollPosition.Y);
            }

            if (scrollPos != Point.Empty)
            {
                Point originPos = GetScrollOrigin();

                // Only elements that reach past the scroll origin in an axis are shifted by the
                // scroll offset in that axis. Parts lying wholly before the origin stay fixed.
                if (r.Right > originPos.X)
                    r.X += scrollPos.X;
                if (r.Bottom > originPos.Y)
                    r.Y += scrollPos.Y;

                // An element lying entirely in the scrolled quadrant is clipped to the scrolled
                // area, so it never reports bounds over the fixed bands.
                if (IsBeyondScrollOrigin(e))
                {
                    Rectangle rc = new Rectangle(originPos, ScrollSize);
                    rc.Height -= originPos.Y;
                    rc.Width -= originPos.X;
                    rc.Offset(scrollPos);

                    r.Intersect(rc);
                }
            }
            return r;
        }

        internal bool IsBeyondScrollOrigin(Element a)
        {
            bool isBeyond = false;
            Element el = Element;
            if (el != null)
            {
                Point originPos = el.GetScrollOrigin();
                if (originPos != Point.Empty)
                {
                    Rectangle r = a.GetBounds(el);
                    // True only when the element starts at or past the origin in both X and Y.
                    isBeyond = r.X >= originPos.X && !(r.Y < originPos.Y);
                }
            }
            return isBeyond;
        }

        /// <summary>
        /// Transfer focus to specified element.
        /// </summary>
        /// <param name="e">A <see cref="C1.Framework.Element"/> that will receive focus.</param>
        /// <returns></returns>
        public bool Focus(Element e)
        {
            // Disabled or hidden elements are rejected as they stand. Any other element hands
            // focus up to its nearest focusable ancestor, and the call returns false if it has
            // none. A null argument clears focus after validating the old element.
            if (e != null)
            {
                if (!e.IsEnabled || !e.IsVisible)
                    return false;
                while (e != null && !e.Focusable)
                    e = e.Parent;
                if (e == null)
                    return false;
            }
            if (e != _focused)
            {
                Element old = _focused;
                if (old != null)
                {
                    // A focus change is refused in two cases: while a Validating or Validated
                    // handler of the old element is running, or within 100 ms after its validation
                    // was cancelled and before it has validated again. For example, a cancel
                    // stamped at tick T blocks calls up to T + 1,000,000 ticks (100 ms at 10,000
                    // ticks per millisecond). Focus then goes back to the old element's hosted
                    // control, if it can take it.
                    if (_handleElementFocusCancel || (!old.Validated &&
                        System.DateTime.UtcNow.Ticks - _focusDelayTicks < TimeSpan.FromMilliseconds(100).Ticks))
                    {
                        // focus change is blocked: keep the focus on the hosted control of the current element
                        Control ctl = old.HostedControl;
                        if (ctl != null && ctl.Parent != null && ctl.CanFocus)
                        {
                            ctl.Focus();
                        }
                        return false;
                    }

                    // raise Validation first and cancel if needed 
                    old.Validated = true;
                    // Validated is set before OnValidating runs, so a cancel can reset it to
                    // false. TabElementIteration and OnValidating read that flag to tell whether
                    // the move was vetoed.
                    CancelEventArgs ce = new CancelEventArgs();
                    // This flag stays raised while the handler runs, so any Focus(Element) call
                    // made from inside the handler is rejected instead of re-entering this method.
                    _handleElementFocusCancel = true;
                    try
                    {
                        old.OnValidating(ce);
                    }
                    finally
                    {
                        _handleElementFocusCancel = false;
                    }
                    if (ce.Cancel)
                    {
                        old.Validated = false;
                        // The cancel time is stamped so that focus requests arriving in quick
                        // succession after a veto are refused for the next 100 ms.
                        _focusDelayTicks = System.DateTime.UtcNow.Ticks;
                        return false;
                    }
                    else
                    {
                        _handleElementFocusCancel = true;
                        try
                        {
                            old.OnValidated(EventArgs.Empty);
                        }
                        finally
                        {
                            _handleElementFocusCancel = false;
                        }
                    }

                    // call lost focus if still focused element
                    if (old == _focused)
                    {
                        old.OnLostFocus(EventArgs.Empty);
                        Invalidate(old);
                    }
                }
                // update focused element
                if (old == _focused)
                {
                    // The new element is recorded before the control itself is focused, so
                    // OnGotFocus sees a non-null focused element and does not pick a default one.
                    _focused = e;
                    if (e != null)
                    {
                        // HandleElementFocus is cleared around this.Focus() so that OnGotFocus
                        // does not run its own element selection during the call. The caller's
                        // value is restored afterwards.
                        bool oldHandleFocus = HandleElementFocus;
                        HandleElementFocus = false;
                        this.Focus();
                        HandleElementFocus = oldHandleFocus;
                        // Handlers run during this.Focus() can change or clear the focused
                        // element, so it is read again before raising got-focus.
                        if (_focused != null)
                        {
                            _focused.OnGotFocus(EventArgs.Empty);
                            Invalidate(_focused);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the element currently having the input focus.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Element FocusedElement
        {
            get
            {
                return _focused;
            }
        }

        /// <summary>
        /// Returns element whose bounds contain the specified point.
        /// </summary>
        /// <returns>Element at given point or null if hit test fails.</returns>
        public Element HitTest()
        {
            Point pt = PointToClient(Control.MousePosition);
            return HitTest(pt);
        }

        /// <summary>
        /// Returns element whose bounds contain the specified point.
        /// </summary>
        /// <param name="pt">A point in client coordinates.</param>
        /// <returns>Element at given point or null if hit test fails.</returns>
        public Element HitTest(Point pt)
        {
            if (Element == null) return null;
            Point scrollPos = ScrollPosition;
            if (IsRtlScroll)
            {
                scrollPos = new Point(-ScrollPosition.X + (ClientSize.Width - Element.Width), ScrollPosition.Y);
            }

            Point originPos = GetScrollOrigin();
            if (originPos != Point.Empty)
            {
                // A point is unscrolled only in the axes where it lies past the origin, using a
                // strict comparison. A point exactly on the origin line is treated as fixed.
                if (pt.X > originPos.X)
                    pt.Offset(-scrollPos.X, 0);
                if (pt.Y > originPos.Y)
                    pt.Offset(0, -scrollPos.Y);
            }
            else
                pt.Offset(-scrollPos.X, -scrollPos.Y);

            return Element.HitTest(pt);
        }

        /// <summary>
        /// Ensures that the element is visible, scrolling the contents of the control if necessary.
        /// </summary>
        /// <param name="e">The element to scroll into view.</param>
        public void ScrollIntoView(Element e)
        {
            if (e != null)
            {
                Rectangle rc = GetBounds(e);
                ScrollIntoView(rc);
            }
        }

        /// <summary>
        /// Ensures that the point is visible, scrolling the contents of the control if necessary.
        /// </summary>
        /// <param name="pt">The point to scroll into view.</param>
        public void ScrollIntoView(Point pt)
        {
            Rectangle r = new Rectangle(pt, Size.Empty);
            ScrollIntoView(r);
        }

        /// <summary>
        /// Ensures that the rectangle is visible, scrolling the contents of the control if necessary.
        /// </summary>
        /// <param name="r">The rectangle to scroll into view.</param>
        public void ScrollIntoView(Rectangle r)
        {
            if (Element == null)
                return;

            Rectangle client = ClientRectangle;
            bool adjustY = true;
            bool adjustX = true;
            Point originPos = GetScrollOrigin();
            // With a scroll origin, the visible area in each axis is narrowed to the part past the
            // origin, so the target is not scrolled under a fixed band.
            if (originPos != Point.Empty && r != Rectangle.Empty)
            {
                if (r.Bottom > originPos.Y || r.Top < originPos.Y)
                {
                    client.Y = originPos.Y;
                    client.Height -= originPos.Y;
                }
                else
                    adjustY = false;

                if (r.Right > originPos.X || r.Left < originPos.X)
                {
                    client.X = originPos.X;
                    client.Width -= originPos.X;
                }
                else
                    adjustX = false;
            }

            Point newScrollPos = Point.Empty;
            if (adjustY)
            {
                // Scroll so the bottom fits first. If the rectangle is taller than the visible
                // area, the top then wins. For example, with a client range of 0..100, a target of
                // 80..130 gives -30, while a target of 50..250 first gives -150 and then -50 to
                // align its top.
                if (r.Bottom > client.Bottom)
                    newScrollPos.Y = client.Bottom - r.Bottom;

                if (r.Top + newScrollPos.Y < client.Top)
                    newScrollPos.Y = client.Top - r.Top;
            }

            if (adjustX)
            {
                // In right-to-left mode the horizontal delta is tested and applied with the
                // opposite sign.
                if (IsRtlScroll)
                {
                    if (r.Left < client.Left)
                        newScrollPos.X = r.Left - client.Left;
                    if (r.Right - newScrollPos.X > client.Right)
                        newScrollPos.X = r.Right - client.Right;
                }
                else
                {
                    if (r.Right > client.Right)
                        newScrollPos.X = client.Right - r.Right;
                    if (r.Left + newScrollPos.X < client.Left)
                        newScrollPos.X = client.Left - r.Left;
                }
            }

            // The computed value is a delta, which is added to the current position before it is
            // assigned.
            if (newScrollPos != Point.Empty)
            {
                newScrollPos.Offset(ScrollPosition);
                ScrollPosition = newScrollPos;
            }
        }

        /// <summary>
        /// Gets the DPI value for the display device where this <see cref="XView"/> is currently displayed.
        /// </summary>
        int IView.DeviceDpi { get { return GetDeviceDpi(); } }

        /// <summary>
        /// Gets the DPI value for the display device where this <see cref="XView"/> is currently displayed.
        /// </summary>
        /// <returns>An integer representing the DPI for the display device.</returns>
        protected virtual int GetDeviceDpi()
        {
            // Mono's Windows Forms has no Control.DeviceDpi: there the view is at the screen's resolution
            return HasDeviceDpi ? ControlDeviceDpi() : DpiHelper.SystemDpi;
        }

        private static readonly bool HasDeviceDpi = typeof(Control).GetProperty("DeviceDpi") != null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ControlDeviceDpi()
        {
            return DeviceDpi;
        }

        /// <summary>
        /// Converts a logical value (pixels at 96 DPI) to the view's device pixels.
        /// </summary>
        public new int LogicalToDeviceUnits(int value)
        {
            // nor has it Control.LogicalToDeviceUnits: there the value is scaled to the view's DPI, rounded as .NET does
            return HasDeviceDpi ? ControlLogicalToDeviceUnits(value) : (int)Math.Round(value * GetDeviceDpi() / 96.0);
        }

        /// <summary>
        /// Converts a logical size (pixels at 96 DPI) to the view's device pixels.
        /// </summary>
        public new Size LogicalToDeviceUnits(Size value)
        {
            return new Size(LogicalToDeviceUnits(value.Width), LogicalToDeviceUnits(value.Height));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ControlLogicalToDeviceUnits(int value)
        {
            return base.LogicalToDeviceUnits(value);
        }

        /// <summary>
        /// Converts the integer value of pixels to the proper DPI-Dependent number of pixels.
        /// </summary>
        /// <param name="left">The left padding in pixel.</param>
        /// <param name="top">The top padding in pixel.</param>
        /// <param name="right">The right padding in pixel.</param>
        /// <param name="bottom">The bottom padding in pixel.</param>
        /// <returns>A <see cref="Thickness"/> object describing converted padding in pixels.</returns>
        public Thickness LogicalToDeviceUnits(int left, int top, int right, int bottom)
        {
            // Each side is scaled separately. For example, at 144 DPI a value of 2 becomes 3.
            return new Thickness(LogicalToDeviceUnits(left), LogicalToDeviceUnits(top), LogicalToDeviceUnits(right), LogicalToDeviceUnits(bottom));
        }

        /// <summary>
        /// Converts the padding value in pixels to the proper DPI-Dependent number of pixels.
        /// </summary>
        /// <param name="value">The padding value in pixels.</param>
        /// <returns>A <see cref="Thickness"/> object describing converted padding in pixels.</returns>
        public Thickness LogicalToDeviceThickness(Thickness value)
        {
            return LogicalToDeviceUnits(value.Left, value.Top, value.Right, value.Bottom);
        }

        #endregion Public

        #region ToolTip

        /// <summary>
        /// Gets or sets the ToolTip that is displayed when mouse hovers the item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("XView.SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips for inner elements.")]
        [TypeConverter(typeof(SuperTooltipBaseConverter))]
        [DefaultValue(null)]
        public C1SuperTooltipBase SuperTooltip
        {
            get { return _superToolTip; }
            set
            {
                if (_superToolTip != value)
                {
                    // When no external tooltip is set, the inner one stands in on both sides,
                    // which can create it.
                    var oldTooltip = _superToolTip != null ? _superToolTip : InnerTooltip;
                    _superToolTip = value;
                    var newTooltip = _superToolTip != null ? _superToolTip : InnerTooltip;
                    // Existing tips move to the new tooltip only while tooltips are shown. The
                    // subscription hook runs on every change.
                    if (ShowToolTips)
                    {
                        oldTooltip.TransferToolTips(this, newTooltip);
                    }

                    ResubscribeTooltip(oldTooltip, newTooltip);
                }
            }
        }

        /// <summary>
        /// Takes care about correct tooltip event handlers subscription.
        /// </summary>
        /// <param name="oldTooltip">The tooltip which was used before property has changed.</param>
        /// <param name="newTooltip">The tooltip which is going to be used by the view.</param>
        protected virtual void ResubscribeTooltip(C1SuperTooltipBase oldTooltip, C1SuperTooltipBase newTooltip)
        {
        }

        /// <summary>
        /// Gets a reference to inner <see cref="SuperTooltip"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected C1SuperTooltipBase InnerTooltip
        {
            get
            {
                if (_innerToolTip == null)
                {
                    _innerToolTip = new C1SuperTooltipBase();
                    _innerToolTip.RoundedCorners = true;
                    _innerToolTip.BackgroundGradient = BackgroundGradient.Automatic;
                }
                return _innerToolTip;
            }
        }

        /// <summary>
        /// Gets a reference to <see cref="SuperTooltip"/> instance to use.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1SuperTooltipBase EffectiveTooltip
        {
            get { return _superToolTip == null ? InnerTooltip : _superToolTip; }
        }

        /// <summary>
        /// Gets or sets whether to show tool tips.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool ShowToolTips
        {
            get
            {
                return _showToolTips;
            }
            set
            {
                if (_showToolTips != value)
                {
                    _showToolTips = value;
                    // Turning tooltips off removes this view's entries from whichever tooltip is
                    // in use, without creating the inner one.
                    if (!value)
                    {
                        if (_superToolTip != null)
                            _superToolTip.RemoveToolTipsForView(this);
                        else if (_innerToolTip != null)
                            _innerToolTip.RemoveToolTipsForView(this);
                    }
                }
            }
        }

        // this class refers to the control (self) as tooltip parent by design.
#pragma warning disable CA1062
        /// <summary>
        /// Associates <paramref name="text"/> to show as a tool tip for <paramref name="control"/>.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="text"></param>
        public virtual void SetToolTip(Control control, string text)
        {
            InnerTooltip.SetToolTipInt(control, text);
        }

        /// <summary>
        /// Returns the tooltip text associated with this <paramref name="control"/>.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public virtual string GetToolTip(Control control)
        {
            return InnerTooltip.GetToolTipInt(control);
        }
#pragma warning restore 

        /// <summary>
        /// Looks up for hovered element that has tool tip text specified and
        /// updates super tool tip text accordingly.
        /// </summary>
        public void UpdateToolTip()
        {
            var superToolTip = _superToolTip != null ? _superToolTip : _innerToolTip;
            if (ShowToolTips)
            {
                // No update happens while the tooltip is in tracking mode.
                if (!(superToolTip != null && superToolTip.TrackingMode))
                {
                    string tip = string.Empty;
                    Element e = _hovered;
                    // The text comes from the nearest hovered ancestor with non-empty tooltip
                    // text. If there is none, the text is empty.
                    while (e != null)
                    {
                        IToolTipElement tipEl = e as IToolTipElement;
                        if (tipEl != null)
                        {
                            tip = tipEl.ToolTipText;
                            if (tip != null && tip.Length > 0)
                                break;
                        }
                        e = e.Parent;
                    }

                    if (tip == null)
                    {
                        tip = string.Empty;
                    }

                    var currentTip = superToolTip != null ? superToolTip.GetToolTipInt(this) : string.Empty;
                    if (tip != currentTip)
                    {
                        // The inner tooltip is created only when text actually has to be set. An
                        // empty tip with no tooltip leaves it uncreated.
                        if (superToolTip == null)
                            superToolTip = InnerTooltip;
                        superToolTip.SetToolTipInt(this, tip);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the tooltip window for this view (if displayed).
        /// </summary>
        public void HideToolTip()
        {
            var superToolTip = _superToolTip != null ? _superToolTip : _innerToolTip;
            if (superToolTip != null)
                superToolTip.Hide();
        }


        private void DisposeToolTips()
        {
            // Only the inner tooltip is owned here. An external SuperTooltip is not disposed.
            if (_innerToolTip != null)
            {
                _innerToolTip.RemoveAll();
                _innerToolTip.Dispose();
                _innerToolTip = null;
            }
        }
        #endregion ToolTip

        internal new virtual ICollection Initialized { get { return null; } }

        private Point GetScrollOrigin()
        {
            if (Element != null)
            {
                return Element.GetScrollOrigin();
            }
            return Point.Empty;
        }

        internal void RemoveStaleControlHosts()
        {
            // remove hosted controls if necessary
            Control.ControlCollection innerControls = Controls;

            for (int i = 0; i < innerControls.Count; i++)
            {
                ControlHostElement innerElement = innerControls[i].Tag as ControlHostElement;
                // Controls whose host element is in the middle of a font change are left alone.
                if (innerElement != null && !innerElement.SettingFont)
                {
                    Control innerControl = innerElement.Control;

                    // A control is removed when the element has no control, is hidden, or now
                    // belongs to another view.
                    if (innerControl == null || !innerElement.IsVisible || innerElement.HostControl != this)
                    {
                        // After RemoveAt the index is stepped back, so the next control, now
                        // shifted into slot i, is not skipped.
                        innerControls.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        // remove invisible 
                        if (innerControl.Visible)
                        {
                            Rectangle r = GetBounds(innerElement, true, true);
                            Control host = this;
                            // The visible part is found by walking up the parent chain. At each
                            // level the rectangle is shifted into the parent's coordinates and
                            // intersected with the host's bounds. The walk is skipped while DPI is
                            // changing.
                            while (host.Parent != null && !_dpiChanging)
                            {
                                Rectangle rc = host.Bounds;
                                if ((host is Form && (host as Form).IsMdiChild))
                                {
                                    // For an MDI child form, the height difference between Bounds
                                    // and ClientRectangle is cut from the top before intersecting.
                                    int delta = host.Bounds.Height - host.ClientRectangle.Height;
                                    rc.Y += delta;
                                    rc.Height -= delta;
                                }

                                r.Offset(rc.X, rc.Y);
                                r.Intersect(rc);
                                host = host.Parent;
                            }


                            // A control whose visible part is under 2 pixels in either dimension
                            // counts as hidden. It is removed unless it holds keyboard focus.
                            if (r.Width < 2 || r.Height < 2)
                            {
                                if (!innerControl.ContainsFocus)
                                {
                                    innerControls.RemoveAt(i);
                                    i--;
                                }
                                else if (!innerElement.EdgeMode)
                                {
                                    // A focused control is kept in Controls so it does not lose
                                    // focus, but gets zero-size bounds far outside the view.
                                    // EdgeMode prevents this from being repeated.
                                    innerControl.Bounds = new Rectangle(-32000, -32000, 0, 0);
                                    innerElement.EdgeMode = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void RemoveNotVisibleElements()
        {
            // remove hosted controls whose elements are hidden or hosted by another view
            for (int i = 0; i < Controls.Count; i++)
            {
                Element hostedElement = Controls[i].Tag as Element;
                if (hostedElement != null)
                {
                    if (!hostedElement.Visible || hostedElement.HostControl != this)
                    {
                        Controls.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        internal double ComputeScrollPercent(IntPtr H, int BarType)
        {
            return ScrollableControl.GetScrollPercent(H, BarType);
        }

        #region Disposable support
        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="Control"/> and its child controls and, optionally, releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                DisposeToolTips();
                _uiaItem?.Uninitialize();
                _focusManager.Dispose();
            }
        }
        #endregion

        #region Focus support

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="FocusedElement"/> should be replaced by new one after <see cref="Element"/> changed.
        /// </summary>
        /// <value><c>true</c> if should be replaced; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HandleElementFocus 
        {
            get { return _handleElementFocus; }
            set { _handleElementFocus = value; }
        }

        /// <summary>
        /// Gets or sets the value which indicates if element focus handling (try Tab key navigation)
        /// or just control default behavior should be performed.
        /// </summary>
        protected bool WrapElementFocus { get; set; }

        /// <summary>
        /// Determines whether the specified key is a regular input key or a special key that requires preprocessing.
        /// </summary>
        /// <param name="keyData">One of the <see cref="Keys"/> values.</param>
        /// <returns>True if the specified key is a regular input key; otherwise, false.</returns>
        protected override bool IsInputKey(Keys keyData)
        {
            // check if parent XViewHost is present and if it needs the key press anyway
            var host = Parent as XViewHost;
            // A parent XViewHost is asked first and can claim any key.
            if (host != null && host.CanHandleInputKey(keyData))
                return true;

            // Without element focus handling, Tab and Shift+Tab are left to the form for normal
            // control navigation.
            if (!HandleElementFocus)
                return keyData != Keys.Tab && keyData != (Keys.Tab | Keys.Shift);

            if (FocusedElement != null && (FocusedElement.IsInputKey(keyData)))
                return true;

            // Tab and Down move forward, Up and Shift+Tab move backward. Focus is moved here,
            // during the input-key query, and the key counts as input only if focus actually
            // moved.
            switch (keyData)
            {
                case Keys.Tab:
                case Keys.Down:
                    return TabElementIteration(true, WrapElementFocus);

                case Keys.Up:
                case Keys.Tab | Keys.Shift:
                    return TabElementIteration(false, WrapElementFocus);

                default:
                    return base.IsInputKey(keyData);
            }
        }

        /// <summary>
        /// Returns sibling <see cref="C1.Framework.Element"/> of specified element for keyboard navigation.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="forward"></param>
        /// <param name="tabStopOnly"></param>
        /// <param name="nested"></param>
        /// <param name="wrap"></param>
        /// <returns></returns>
        protected internal virtual Element GetNextElement(Element e, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return _focusManager.GetNextFocusable(e, forward, tabStopOnly, wrap);
        }

        private bool TabElementIteration(bool forward, bool wrap = false)
        {
            Element focused = FocusedElement;
            if (focused != null)
            {
                Element next = GetNextElement(focused, forward, true, false, wrap);
                if (next != null)
                {
                    next.Focus();
                    return true;
                }
                else
                {
                    Control parent = Parent;
                    Control child = this;

                    if (parent != null)
                    {
                        // Validated is set first so that a veto raised during SelectNextControl
                        // can be detected afterwards.
                        focused.Validated = true;
                        // If no next element exists inside the view, focus moves on through
                        // SelectNextControl, climbing the parent chain up to the first Form. A
                        // step counts as done when focus left this view or when validation vetoed
                        // the move (Validated reset to false).
                        while (!(parent is Form) && parent.Parent != null)
                        {
                            if (parent.SelectNextControl(child, forward, true, true, wrap))
                            {
                                if (!child.ContainsFocus || !focused.Validated)
                                    return true;
                            }

                            child = parent;
                            parent = parent.Parent;
                        }

                        // The topmost container always wraps, whatever the wrap argument is.
                        if (parent.SelectNextControl(child, forward, true, true, true))
                        {
                            if (!child.ContainsFocus || !focused.Validated)
                                return true;
                        }


                        Form form = parent as Form;
                        // A top-level or MDI child form gets one more pass that starts from its
                        // first control.
                        if (form != null && (form.IsMdiChild || form.ParentForm == null))
                        {
                            if (form.SelectNextControl(null, forward, true, true, wrap))
                            {
                                if (!ContainsFocus || !focused.Validated)
                                    return true;
                            }
                        }
                    }
                }

                // If focus could not leave the view, navigation wraps around inside it.
                next = GetNextElement(focused, forward, true, false, true);
                if (next != null)
                {
                    next.Focus();
                    return true;
                }
            }
            return false;
        }

        #endregion focus


        #region  IsInputKey
        /// <summary>
        /// Determines whether the specified key is a regular input key.
        /// </summary>
        /// <param name="ctl">The owner of the focued element.</param>
        /// <param name="keyData">One of the <see cref="Keys"/> values.</param>
        /// <returns>true if the specified key is a regular input key; otherwise, false.</returns>
        // we cannot change "ctl" parameter on "_" by design.
#pragma warning disable CA1801
        public virtual bool IsInputKey(Control ctl, Keys keyData)
        {
            return IsInputKey(keyData);
        }
#pragma warning restore

        #endregion IsInputKey


        #region mouse handling
        /// <summary>
        /// Defines the wrapper for the <see cref="Control.OnGotFocus"/> method.
        /// </summary>
        /// <param name="e">Special <see cref="EventArgs"/>.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            if (IsDisposed)
                return;

            if (HandleElementFocus)
            {
                // When the control gets focus without a focused element, the first focusable
                // descendant is chosen, or the last one when Shift is held.
                if (_focused == null && this.Element != null && this.Element.HasChildren)
                {
                    bool forward = (ModifierKeys & Keys.Shift) == 0;
                    Element next = GetNextElement(Element, forward, true, true, false);
                    if (next != null)
                    {
                        this.Focus(next);
                    }
                }
                else if (_focused != null)
                {
                    // A focused element that was hidden or detached while the control lacked focus
                    // is dropped, and focus is cleared.
                    if (!_focused.IsVisible || _focused.HostControl == null)
                    {
                        _focused = null;
                        this.Focus(null);
                    }
                    else
                    {
                        _focused.OnGotFocus(e);
                        if (_focused != null)
                            Invalidate(_focused);
                    }
                }
            }
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Defines the wrapper for the <see cref="Control.OnLeave"/> method.
        /// </summary>
        /// <param name="e">Special <see cref="EventArgs"/>.</param>
        protected override void OnLeave(EventArgs e)
        {
            // Leaving the control clears the element focus, which runs the focused element's
            // validation.
            this.Focus(null);
            base.OnLeave(e);
        }

        /// <summary>
        /// Defines the wrapper for the <see cref="Control.OnValidating"/> method.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> that contains the data for this event. </param>
        protected override void OnValidating(CancelEventArgs e)
        {
            Element focused = FocusedElement;
            if (focused != null)
            {
                // An element that failed validation keeps the whole control from losing focus.
                if (!focused.Validated)
                {
                    e.Cancel = true;
                }
                else
                {
                    // The previous flag is saved and restored, because this can run inside
                    // Focus(Element), which raises the same flag.
                    bool bOldCancel = _handleElementFocusCancel;
                    _handleElementFocusCancel = true;
                    try
                    {
                        focused.OnValidating(e);
                    }
                    finally
                    {
                        _handleElementFocusCancel = bOldCancel;
                    }
                }
            }
            base.OnValidating(e);
        }

        /// <summary>
        /// Defines the wrapper for the <see cref="Control.OnValidated"/> method.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the data for this event. </param>
        protected override void OnValidated(EventArgs e)
        {
            Element focused = FocusedElement;
            if (focused != null)
            {
                bool bOldCancel = _handleElementFocusCancel;
                _handleElementFocusCancel = true;
                try
                {
                    focused.OnValidated(e);
                }
                finally
                {
                    _handleElementFocusCancel = bOldCancel;
                }
            }
            base.OnValidated(e);
        }

        /// <summary>
        /// Defines the wrapper for the <see cref="Control.OnKeyDown"/> method.
        /// </summary>
        /// <param name="e">Special <see cref="KeyEventArgs"/>.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (_focused != null)
            {
                _focused.OnKeyDown(e);
                // Key handlers may dispose the view, so nothing else is touched after that.
                if (IsDisposed)
                    return;
                // A dirty tree after a handler means layout may change, so the whole control is
                // repainted.
                if (Element.IsDirty)
                    Invalidate();
            }

            if (e.Handled == false)
                base.OnKeyDown(e);
        }

        /// <summary>
        /// Defines the wrapper for the Control.OnKeyUp method.
        /// </summary>
        /// <param name="e">Special <see cref="KeyEventArgs"/>.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (_focused != null)
            {
                _focused.OnKeyUp(e);
                if (IsDisposed)
                    return;
                if (Element.IsDirty)
                    Invalidate();
            }

            if (e.Handled == false)
                base.OnKeyUp(e);
        }

        /// <summary>
        /// Defines the wrapper for the Control.OnKeyPress method.
        /// </summary>
        /// <param name="e">Special <see cref="KeyPressEventArgs"/>.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (_focused != null)
            {
                _focused.OnKeyPress(e);
                if (IsDisposed)
                    return;
                if (Element.IsDirty)
                    Invalidate();
            }

            if (e.Handled == false)
                base.OnKeyPress(e);
        }

        /// <summary>
        /// Defines the wrapper for the Control.OnMouseWheel method.
        /// </summary>
        /// <param name="e">Special <see cref="MouseEventArgs"/>.</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            var he = HitTest(e.Location);
            if (he != null && he.IsEnabled)
            {
                // The wheel event bubbles from the hit element up through enabled ancestors. The
                // first one that handles it marks HandledMouseEventArgs as handled and stops base
                // scrolling.
                for (Element el = he; el != null; el = el.Parent)
                {
                    if (el.Enabled && el.OnMouseWheel(e))
                    {
                        HandledMouseEventArgs hme = e as HandledMouseEventArgs;
                        if (hme != null)
                            hme.Handled = true;

                        return;
                    }
                }
            }

            base.OnMouseWheel(e);
        }


        /// <summary>
        /// Defines the wrapper for the Control.OnMouseMove method.
        /// </summary>
        /// <param name="e">Special <see cref="MouseEventArgs"/>.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (IsDisposed)
                return;

            // A captured element receives every move, even outside its bounds, until the mouse-up.
            Element el = _captured != null ? _captured : HitTest(e.Location);
            if (el != null && el.IsEnabled)
            {
                el.OnMouseMove(e);
                if (Element.IsDirty)
                    Invalidate();
            }
            CheckHover();
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Defines the wrapper for the Control.OnClick method.
        /// </summary>
        /// <param name="e">Special <see cref="EventArgs"/>.</param>
        protected override void OnClick(EventArgs e)
        {
            if (_captured != null)
            {
                Element el = HitTest();
                // Click is raised only when the release happens over the same element that took
                // the press.
                if (el == _captured && el.IsEnabled)
                {
                    el.OnClick(e);
                    if (IsDisposed)
                        return;
                    if (Element.IsDirty)
                        Invalidate();
                }
            }
            base.OnClick(e);
        }

        /// <summary>
        /// Defines the wrapper for the Control.OnDoubleClick method.
        /// </summary>
        /// <param name="e">Special <see cref="EventArgs"/>.</param>
        protected override void OnDoubleClick(EventArgs e)
        {
            Element el = HitTest();
            if (el != null && el.IsEnabled)
            {
                el.OnDoubleClick(e);
                if (IsDisposed)
                    return;
                if (Element.IsDirty)
                    Invalidate();
            }
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Defines the wrapper for the Control.OnMouseDown method.
        /// </summary>
        /// <param name="e">Special <see cref="MouseEventArgs"/>.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            bool notTouch = !TouchProcessor.IsCursorVisible();
            if (notTouch)
            {
                // OnMouseEnter is guarded by _mouseInside, so this synthetic enter has no effect
                // when the mouse already entered. OnMouseUp makes the matching leave call.
                OnMouseEnter(null);
            }
            Element target = HitTest(e.Location);
            if (target != null && _captured == null)
            {
                if (target.IsEnabled)
                {
                    bool selectable = GetStyle(ControlStyles.Selectable);
                    if (selectable && !ContainsFocus && !DesignMode)
                    {
                        bool invokeOnly = false;
                        // invokeOnly records whether the pressed button was still held when the
                        // press was processed.
                        if ((e.Button == MouseButtons.Left && (Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                            || (e.Button == MouseButtons.Right && (Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right))
                        {
                            invokeOnly = true;
                        }

                        // The control is focused first, with element selection suppressed, so
                        // OnGotFocus does not pick a default element before the clicked one is
                        // focused.
                        bool oldHandleFocus = HandleElementFocus;
                        HandleElementFocus = false;
                        this.Focus();
                        HandleElementFocus = oldHandleFocus;

                        // stop if the button was released while the focus was changing
                        if (invokeOnly)
                        {
                            if ((e.Button == MouseButtons.Left && (Control.MouseButtons & MouseButtons.Left) != MouseButtons.Left)
                                || (e.Button == MouseButtons.Right && (Control.MouseButtons & MouseButtons.Right) != MouseButtons.Right))
                            {
                                return;
                            }
                        }
                    }

                    _captured = target;
                    // The target is focused only when the control is selectable; otherwise the
                    // element focus is cleared.
                    this.Focus(selectable ? _captured : null);
                    // Focus handlers may clear the capture through CapturedElement, so it is read
                    // again.
                    if (_captured != null)
                    {
                        if (notTouch)
                        {
                            _captured.OnMouseEnter(null);
                        }
                        _captured.OnMouseDown(e);
                        if (IsDisposed)
                            return;
                        if (Element.IsDirty)
                            Invalidate();
                    }
                }
                else
                {
                    // A disabled target is still captured, so the matching mouse-up goes to it.
                    // Only the right button is delivered to it on press.
                    _captured = target;
                    if (e.Button == MouseButtons.Right)
                    {
                        if (notTouch)
                        {
                            target.OnMouseEnter(null);
                        }
                        target.OnMouseDown(e);
                    }
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Defines the wrapper for the Control.OnMouseUp method.
        /// </summary>
        /// <param name="e">Special <see cref="MouseEventArgs"/>.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool notTouch = !TouchProcessor.IsCursorVisible();
            Element target = _captured != null ? _captured : HitTest(e.Location);
            if (target != null)
            {
                if (target.IsEnabled)
                {
                    target.OnMouseUp(e);
                    if (notTouch)
                    {
                        target.OnMouseLeave(null);
                    }
                    if (IsDisposed)
                        return;
                    if (Element.IsDirty)
                        Invalidate();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    target.OnMouseUp(e);
                    if (notTouch)
                    {
                        target.OnMouseLeave(null);
                    }
                }
                else if (e.Button == MouseButtons.Left)
                {
                    // A left release on a disabled target is reported as lost capture instead of
                    // mouse-up.
                    target.OnMouseLostCapture(e);
                    if (notTouch)
                    {
                        target.OnMouseLeave(null);
                    }
                    if (IsDisposed)
                        return;
                    if (Element.IsDirty)
                        Invalidate();
                }
            }
            // Capture always ends with the mouse-up, whatever the target did.
            _captured = null;

            CheckHover();
            base.OnMouseUp(e);
            if (notTouch)
            {
                OnMouseLeave(null);
            }
        }

        /// <summary>
        /// Defines the wrapper for the Control.OnMouseEnter method.
        /// </summary>
        /// <param name="e">Special <see cref="EventArgs"/>.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            // This guard makes repeated enter calls harmless, including the synthetic one from
            // OnMouseDown.
            if (!_mouseInside)
            {
                _mouseInside = true;
                CheckHover();
                base.OnMouseEnter(e);
            }
        }

        /// <summary>
        /// Defines the wrapper for the Control.OnMouseLeave method.
        /// </summary>
        /// <param name="e">Special <see cref="EventArgs"/>.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Leave is honoured only when IsMouseInsideXView reports false, and only once per
            // enter. It also ends the capture.
            if (_mouseInside && !IsMouseInsideXView())
            {
                _mouseInside = false;
                _captured = null;
                CheckHover();
                base.OnMouseLeave(e);
            }
        }

        /// <summary>
        /// Virtual function that helps performs additional check before clearing captured element
        /// and hovered element in <see cref="OnMouseLeave"/>.
        /// </summary>
        /// <returns>True to keep <see cref="CapturedElement"/> and the hover state unchanged.</returns>
        protected virtual bool IsMouseInsideXView()
        {
            // Returning true keeps the capture and the hover state when the mouse leaves.
            return false;
        }

        #endregion mouse

        #region public properties
        /// <summary>
        /// Gets or sets the <see cref="C1.Framework.Element"/> currently captured by mouse.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Element CapturedElement
        {
            get
            {
                return _captured;
            }
            set
            {
                _captured = value;
            }
        }

        /// <summary>
        /// Gets <see cref="C1.Framework.Element"/> currently under mouse pointer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Element HoveredElement
        {
            get
            {
                return _hovered;
            }
        }


        /// <summary>
        /// Gets instance of <see cref="HostedElement"/> that is rendered by this <see cref="XView"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public HostedElement HostedElement
        {
            get
            {
                return _hostedElement;
            }
        }

        #endregion public properties

        #region private methods

        /// <summary>
        /// Clear mouse hover/down state if corresponding element is disabled. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetDisabledElement()
        {
            // These are cleared without raising leave events.
            if (_hovered != null && !_hovered.IsEnabled)
                _hovered = null;
            if (_lastHovered != null && !_lastHovered.IsEnabled)
                _lastHovered = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CheckHover()
        {
            // Hover is not recomputed while the hosted element is dirty, because hit testing would
            // use stale bounds.
            if (IsDisposed || HostedElement.IsDirty || DesignMode)
                return;

            Element newHovered = null;
            Element newLastHovered = null;
            if (_mouseInside)
            {
                newHovered = HitTest();
            }

            // _hovered is the exact element under the mouse, and it receives the hover events.
            // _lastHovered is the captured element, or else the nearest enabled ancestor of
            // _hovered; it receives enter and leave and decides the cursor.
            newLastHovered = _captured;
            if (newLastHovered == null)
            {
                Element el = newHovered;
                while (el != null)
                {
                    if (el.IsEnabled)
                    {
                        newLastHovered = el;
                        break;
                    }
                    el = el.Parent;
                }
            }

            // Disabled elements keep their place in _hovered but get no hover events.
            if (newHovered != _hovered)
            {
                if (_hovered != null && _hovered.IsEnabled)
                    _hovered.OnMouseLeaveHover(EventArgs.Empty);
                _hovered = newHovered;
                if (_hovered != null && _hovered.IsEnabled)
                    _hovered.OnMouseEnterHover(EventArgs.Empty);

                UpdateToolTip();
            }

            if (newLastHovered != _lastHovered)
            {
                if (_lastHovered != null && _lastHovered.IsEnabled)
                    _lastHovered.OnMouseLeave(EventArgs.Empty);
                _lastHovered = newLastHovered;
                if (_lastHovered != null && _lastHovered.IsEnabled)
                    _lastHovered.OnMouseEnter(EventArgs.Empty);
                UpdateCursor();
            }
        }

        private void UpdateCursor()
        {
            // The cursor comes from the nearest ancestor of _lastHovered that defines one, or is
            // null if none does.
            Cursor c = null;
            Element el = _lastHovered;
            while (el != null)
            {
                if (el.RenderStyle.Cursor != null)
                {
                    c = el.RenderStyle.Cursor;
                    break;
                }
                el = el.Parent;
            }

            if (base.EffectiveCursor != c)
                base.EffectiveCursor = c;
        }

        /// <summary>
        /// Updates the bounds of Element after size or AutoSizeElement value change.
        /// </summary>
        protected virtual void UpdateElementBounds()
        {
            if (Element != null)
            {
                // With None, the element keeps its own size.
                switch (AutoSizeElement)
                {
                    case AutoSizeElement.Width:
                        Element.Width = ClientSize.Width;
                        break;

                    case AutoSizeElement.Height:
                        Element.Height = ClientSize.Height;
                        break;

                    case AutoSizeElement.Both:
                        Element.Size = ClientSize;
                        break;
                }
            }
        }

        private void PerformLayout(Graphics g)
        {
            _isLayingOut = true;
            _hostedElement.Layout(g);
            _isLayingOut = false;
        }

        #endregion private methods

        #region overridden methods

        /// <summary>
        /// Defines the wrapper for the Control.OnPaint method.
        /// </summary>
        /// <param name="e">Special <see cref="PaintEventArgs"/>.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (IsDisposed)
            {
                base.OnPaint(e);
                return;
            }

            // A paint arriving while Layout runs is skipped, so rendering never sees a
            // half-laid-out tree.
            if (_isLayingOut)
                return;

            UpdateElementBounds();

            e.Graphics.SmoothingMode = this.SmoothingMode;
            e.Graphics.TextRenderingHint = this.TextRenderingHint;

            if (_focused != null)
            {
                // A focused element that became hidden or lost its host is dropped here. When
                // HandleElementFocus is set, focus moves to the first focusable element, wrapping
                // around; otherwise focus is cleared.
                if (!_focused.IsVisible || _focused.HostControl == null)
                {
                    Element next = HandleElementFocus ? GetNextElement(Element, true, true, false, true) : null;
                    _focused = null;
                    this.Focus(next);
                }
            }

            if (Element != null)
            {
                // Focus navigation data is marked dirty on each paint, because layout below may
                // change the element tree.
                _focusManager.MarkDirty();

                PerformLayout(e.Graphics);

                CheckHover();
                Rectangle r = Element.Bounds;
                r.Location = Point.Empty;

                // UpdateElementBounds reads ClientSize. After ScrollSize changes, bounds are
                // recomputed and laid out again, so this frame is drawn with the final size.
                if (ScrollSize != r.Size)
                {
                    ScrollSize = r.Size;
                    UpdateElementBounds();
                    PerformLayout(e.Graphics);
                }

                Point scrollPos = ScrollPosition;
                if (IsRtlScroll)
                {
                    scrollPos = new Point(-ScrollPosition.X + (ClientSize.Width - Element.Width), ScrollPosition.Y);
                }

                Graphics g = e.Graphics;
                Point originPos = GetScrollOrigin();
                // The view is drawn in up to four passes split at the scroll origin. The corner
                // does not scroll, the top band scrolls only horizontally, the left band scrolls
                // only vertically, and the main area scrolls in both directions. For example, with
                // origin (50,20) the corner is 50x20 at (0,0), the top band starts at x=50 with
                // height 20, the left band starts at y=20 with width 50, and the main area starts
                // at (50,20). The saved clip is restored after each pass.
                using (Region clip = g.Clip)
                {
                    // corner rectangle
                    if (originPos.X > 0 && originPos.Y > 0)
                    {
                        // Every pass renders the whole element, clipped to its own region. This
                        // makes the passes independent of the order they are drawn in.
                        Rectangle rn = r;
                        rn.Size = new Size(originPos.X, originPos.Y);
                        DrawElement(r, g, rn, Point.Empty, originPos, clip);
                    }

                    // top rectangle
                    if (originPos.Y > 0)
                    {
                        // The top band keeps its vertical position and takes only the horizontal
                        // scroll offset.
                        Rectangle rn = r;
                        rn.X = originPos.X;
                        rn.Height = originPos.Y;
                        DrawElement(r, g, rn, new Point(scrollPos.X, 0), originPos, clip);
                    }

                    // left rectangle
                    if (originPos.X > 0)
                    {
                        // The left band keeps its horizontal position and takes only the vertical
                        // scroll offset.
                        Rectangle rn = r;
                        rn.Y = originPos.Y;
                        rn.Width = originPos.X;
                        DrawElement(r, g, rn, new Point(0, scrollPos.Y), originPos, clip);
                    }

                    // main rectangle
                    Rectangle rm = r;
                    // The main area passes an empty clip offset, so the focus rectangle check in
                    // DrawFocusRect does not filter by origin here.
                    rm.Location = originPos;
                    DrawElement(r, g, rm, scrollPos, Point.Empty, clip);
                }

                if (Element != null)
                    _ = Element.IsDirty;
            }

            RemoveStaleControlHosts();

            base.OnPaint(e);
        }

        private void DrawElement(Rectangle eltBounds, Graphics g, Rectangle rn, Point renderOffset, Point clipOffset, Region clip)
        {
            Rectangle protectedRn = rn;

            if (IsRtlScroll)
            {
                // When the element is narrower than the client in right-to-left mode, the clip
                // region is moved right by the gap. For example, a client width of 400 with an
                // element width of 300 moves it 100 pixels right.
                if (ClientSize.Width > Element.Width)
                {
                    protectedRn.Location = new Point(protectedRn.X + (ClientSize.Width - Element.Width), protectedRn.Y);
                }
            }

            g.IntersectClip(protectedRn);

            Rectangle er = eltBounds;
            er.Offset(renderOffset);
            Element.Render(g, er);

            DrawFocusRect(er, g, clipOffset);

            g.Clip = clip;
        }

        private void DrawFocusRect(Rectangle eltBounds, Graphics g, Point clipOffset)
        {
            // The focus rectangle is drawn only while this control has focus, EffectiveCursor is
            // true, and the focused element asks for it.
            if (EffectiveCursor && Focused && _focused != null && _focused.ShowFocusRectangle)
            {
                eltBounds = GetBounds(_focused, false, true);
                Rectangle eltVisibleBounds = _focused.GetBounds(Element);
                // In a fixed region, the rectangle is drawn only if the element starts before the
                // origin in that region's fixed axis.
                if (g.IsVisible(eltBounds) &&
                    (clipOffset.X == 0 || clipOffset.X > eltVisibleBounds.X) &&
                    (clipOffset.Y == 0 || clipOffset.Y > eltVisibleBounds.Y))
                {
                    using (Region oldClip = g.Clip)
                    {
                        g.IntersectClip(eltBounds);
                        // The rectangle is clipped to the element's clipped bounds but traced
                        // around its content area.
                        DrawFocusRectangle(g, GetBounds(_focused, true, false));
                        g.Clip = oldClip;
                    }
                }
            }
        }

        /// <summary>
        /// Draw focus rectangle for focused inner element.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> where the rectangle must be drawn.</param>
        /// <param name="bounds">The bounds of the <see cref="FocusedElement"/>.</param>
        protected virtual void DrawFocusRectangle(Graphics g, Rectangle bounds)
        {
            ControlPaint.DrawFocusRectangle(g, bounds);
        }


        /// <summary>
        /// Overriden to remove hosted controls when no longer needed.
        /// </summary>
        /// <param name="e"><see cref="System.Windows.Forms.InvalidateEventArgs"/> passed along to the method.</param>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // Hosted controls of hidden or moved elements are dropped on every invalidation,
            // except while DPI is changing.
            if (!_dpiChanging)
                RemoveNotVisibleElements();
            base.OnInvalidated(e);
        }

        /// <summary>
        /// Overriden to remove hosted controls when no longer needed.
        /// </summary>
        /// <param name="e"><see cref="System.EventArgs"/> passed along to the method.</param>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            RemoveNotVisibleElements();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Returns the rectangle whose contents are scrolled when the scroll position changes.
        /// </summary>
        /// <param name="dx">The amount of horizontal scrolling, in pixels.</param>
        /// <param name="dy">The amount of vertical scrolling, in pixels.</param>
        /// <returns>The rectangle whose contents are scrolled.</returns>
        protected override Rectangle BuildScrollableRectangle(int dx, int dy)
        {
            Rectangle rc = ClientRectangle;
            if (Element != null)
            {
                Point origin = GetScrollOrigin();
                // Scrolling moves only the part past the origin in the scrolled axis. For example,
                // with origin (50,20) and dy != 0, the scrolled rectangle starts at y = 20.
                if (dx != 0)
                {
                    rc.X += origin.X;
                    rc.Width -= origin.X;
                }
                if (dy != 0)
                {
                    rc.Y += origin.Y;
                    rc.Height -= origin.Y;
                }
            }
            return rc;
        }

        protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
            // The element tree is rescaled along with the control.
            _hostedElement?.RescaleForDpi(deviceDpiOld, deviceDpiNew);
        }
        #endregion overridden methods

        #region internal methods
        private const int WM_GETOBJECT = 0x003D;
        private const int WM_DPICHANGED_BEFOREPARENT = 0x02E2;
        private const int WM_DPICHANGED_AFTERPARENT = 0x02E3;
        private const int UiaRootObjectId = -25;

        /// <summary>
        /// Overriden to track DPI changes and to provide the UI Automation root element.
        /// </summary>
        /// <param name="m">A Windows <see cref="Message"/>.</param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_DPICHANGED_BEFOREPARENT:
                    // While DPI is changing, hosted controls are not removed, because their bounds
                    // are in flux.
                    _dpiChanging = true;
                    break;

                case WM_DPICHANGED_AFTERPARENT:
                    _dpiChanging = false;
                    break;
            }

            // The root UI Automation provider is created on first request, and never in design
            // mode. With no provider, the message takes the default handling.
            if(m.Msg == WM_GETOBJECT && m.LParam == (IntPtr)UiaRootObjectId && !DesignMode && GetUiaItem(create: true) != null)
            {
                m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, GetUiaItem());
                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Performs the work of setting the specified bounds of this control.
        /// </summary>
        /// <param name="x">The new <see cref="Control.Left"/> property value of the control.</param>
        /// <param name="y">The new <see cref="Control.Top"/> property value of the control.</param>
        /// <param name="width">The new <see cref="Control.Width"/> property value of the control.</param>
        /// <param name="height">The new <see cref="Control.Height"/> property value of the control.</param>
        /// <param name="specified">A bitwise combination of the <see cref="BoundsSpecified"/> values.</param>
        protected override void SetBoundsCore(int x, int y, int width, int height,
            BoundsSpecified specified)
        {
            Rectangle oldBounds = Bounds;

            // The old bounds are captured before the base call. The event is raised on every call,
            // even when the bounds did not change.
            base.SetBoundsCore(x, y, width, height, specified);

            InternalBoundsChanged?.Invoke(this, new Win.Util.BoundsChangedEventArgs(oldBounds, Bounds));
        }

        /// <summary>
        /// Event is raised when Bounds property of the control is changed.
        /// </summary>
        internal event EventHandler<BoundsChangedEventArgs> InternalBoundsChanged;
        #endregion internal methods

        #region ISupportUia
        /// <summary>
        /// The view reports itself as an on-screen root with no UI Automation parent.
        /// </summary>
        bool ISupportUia.IsOffscreen => false;

        ISupportUia ISupportUia.Parent => null;

        string ISupportUia.UiaName => Name;

        event EventHandler<BoundsChangedEventArgs> ISupportUia.BoundsChanged
        {
            add { InternalBoundsChanged += value; }
            remove { InternalBoundsChanged -= value; }
        }

        void ISupportUia.SetFocus()
        {
            if (CanFocus)
                Focus();
        }

        /// <summary>
        /// Virtual function that can return the <see cref="UiaItem"/>.
        /// </summary>
        /// <param name="create"></param>
        /// <param name="uiaParent"></param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual UiaItem GetUiaItem(bool create = false, UiaItem uiaParent = null)
        {
            if (_uiaItem == null && create)
            {
                _uiaItem = CreateUiaItem(uiaParent);
                _uiaItem?.Initialize();
            }

            return _uiaItem;
        }

        /// <summary>
        /// Override to create a <see cref="UiaItem"/>.
        /// </summary>
        /// <param name="uiaParent"></param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual UiaItem CreateUiaItem(UiaItem uiaParent = null)
        {
            return null;
        }

        /// <summary>
        /// Refreshes the inner uia items according to the specific cached object.
        /// </summary>
        /// <param name="cachedObject">An object that was used as a cache key in calling <see cref="UiaItem.GetUiaItem"/>.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RefreshInnerUiaItems(object cachedObject = null)
        {
            // Without a cache key the root item is refreshed, and it is not created if it does not
            // exist.
            if (cachedObject == null)
            {
                GetUiaItem()?.RefreshInnerItems();
            }
            else
            {
                UiaItem uiaItem = UiaItem.FindUiaItemInCache(cachedObject);
                uiaItem?.RefreshInnerItems();
            }
        }

        void IView.Update()
        {
            Update();
        }

        int IView.LogicalToDeviceUnits(int a) => LogicalToDeviceUnits(a);

        bool ISupportUia.Visible 
        {
            get { return Visible; }
        }

        bool ISupportUia.Enabled
        {
            get { return Enabled; }
        }

        Point ISupportUia.Location
        {
            get { return Location; }
        }

        Size ISupportUia.Size
        {
            get { return Size; }
        }

        event EventHandler ISupportUia.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }

        event EventHandler ISupportUia.EnabledChanged
        {
            add { EnabledChanged += value; }
            remove { EnabledChanged -= value; }
        }

        event EventHandler ISupportUia.GotFocus
        {
            add { GotFocus += value; }
            remove { GotFocus -= value; }
        }

        event EventHandler ISupportUia.LostFocus
        {
            add { LostFocus += value; }
            remove { LostFocus -= value; }
        }
        #endregion
    }
}
