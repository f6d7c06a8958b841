/*
 * Implements a Windows Forms scroll bar that lays out arrows, a track and a thumb, paints them in
 * one of three ways and turns mouse input into Scroll and ValueChanged events. Setters and mouse
 * handlers update the value or part states, then call SetDirty or Redraw. OnPaint renders through
 * Render into a private bitmap, running UpdateLayout first when the layout is dirty. Non-immediate
 * redraws cross-fade from the previous frame over the style's animation duration, driven by a
 * thread-pool timer posting invalidations to the UI thread. Holding an arrow or the track repeats
 * PerformClick on a WinForms timer, and dragging the thumb maps pixels to values.
 */
namespace C1.Win.C1ScrollBar
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Security;

    /// <summary>
    /// Scroll bar whose orientation is fixed at construction. Mouse scrolling moves the value from
    /// Minimum up to Maximum - LargeChange + 1, while the Value setter accepts anything from
    /// Minimum to Maximum.
    /// </summary>
    public class C1ScrollBar : Control
    {
        /// <summary>
        /// Fill colours for the track in DrawClassicSB: this one for unpressed track pieces,
        /// PressedTrackColor for a piece held down with the mouse.
        /// </summary>
        static readonly Color NormalTrackColor = Color.FromArgb(0xFF, 0xE9, 0xE7, 0xE3);
        static readonly Color PressedTrackColor = Color.FromArgb(0xFF, 0x15, 0x17, 0x1B);
        /// <summary>
        /// Multiplier that turns Stopwatch ticks into 100-nanosecond units. It stays 1.0 when the
        /// Stopwatch is not high resolution, because its ticks are then already in those units.
        /// </summary>
        private static double _timestampCoef = 1.0;

        ScrollBarStyle _style;
        /// <summary>
        /// Band filled with the margin brush in styled mode: a strip marginInner thick along one
        /// side of the client area. It is empty in system style.
        /// </summary>
        Rectangle _marginBounds;
        /// <summary>
        /// Area inside the margins that holds both arrows and the track; presses outside it are not
        /// handled.
        /// </summary>
        Rectangle _activeBounds;
        Rectangle _lowerArrBounds;
        Rectangle _upperArrBounds;
        /// <summary>
        /// _thumbActiveBounds is the thumb including its padding and is used for hit testing and
        /// for splitting the track. _thumbBounds is inset by the padding and is what gets drawn.
        /// Both move together and keep the same offset.
        /// </summary>
        Rectangle _thumbActiveBounds;
        Rectangle _thumbBounds;
        PartState _lowerArrState;
        PartState _upperArrState;
        PartState _lowerTrackState;
        PartState _upperTrackState;
        PartState _trackState;
        PartState _thumbState;
        /// <summary>
        /// _dirtyLayout asks Render to run UpdateLayout. _immediateRedraw makes the next render
        /// skip the cross-fade. _invalidated makes OnPaint re-render the bitmap instead of only
        /// advancing a fade. All three start true, so the first paint lays out and draws without
        /// animating.
        /// </summary>
        bool _dirtyLayout = true;
        bool _immediateRedraw = true;
        bool _invalidated = true;

        /// <summary>
        /// _anitimer fires every 25 ms once created. _aniStartTick and _aniDuration are in 100 ns
        /// units. _lastAniK is the last blend weight written to the bitmap and is set to 256 when a
        /// fade starts.
        /// </summary>
        System.Threading.Timer _anitimer;
        long _aniStartTick;
        long _aniDuration;
        uint _lastAniK;
        /// <summary>
        /// Pixel buffers the size of the bitmap. Prev holds the frame a fade starts from, Next the
        /// newly rendered target frame and Last the frame currently copied into _bmp. The arrays
        /// are swapped between these roles rather than copied.
        /// </summary>
        int[] _bmpPixelsPrev;
        int[] _bmpPixelsNext;
        int[] _bmpPixelsLast;
        /// <summary>
        /// _bmp is rendered into and drawn to the screen. ClearBitmaps drops it together with the
        /// three buffers when the size changes, and the next invalidated paint recreates them.
        /// </summary>
        Rectangle _bmpRect;
        Bitmap _bmp;

        /// <summary>
        /// _timer repeats clicks while an arrow or a track piece is held. _autoScrollPart stays
        /// None until the timer's first tick. _pressedPart is the part the current left-button
        /// press started on.
        /// </summary>
        System.Windows.Forms.Timer _timer;
        SBPart _autoScrollPart;
        SBPart _pressedPart;
        /// <summary>
        /// Pointer position at the thumb press, the thumb's active-bounds location at that moment
        /// and the value then, capped to the highest reachable value. ProcessMouseMove measures the
        /// drag against these three.
        /// </summary>
        Point _thumbClickXY;
        Point _thumbClickAB;
        int _thumbValue;

        /// <summary>
        /// Value range state. _largeChange is the raw setting, while the LargeChange property
        /// clamps it to the number of values in the range.
        /// </summary>
        int _value;
        int _minimum;
        int _maximum = 100;
        int _smallChange = 1;
        int _largeChange = 10;
        /// <summary>
        /// _animating is true from the start of a fade until its final frame is written.
        /// </summary>
        bool _animating;
        bool _vertical;
        bool _useSystemStyle;
        /// <summary>
        /// _thumbVisible is set by UpdateLayout when there is room for a thumb. _disabledScroll is
        /// set by UpdatePartStates when the control is disabled or the range is smaller than
        /// LargeChange. _empty is set when the area is too small for two arrow buttons.
        /// </summary>
        bool _thumbVisible;
        bool _disabledScroll;
        bool _empty;

        private static bool _osSupportsThemes;
        /// <summary>
        /// Distance in pixels the pointer may move across the bar during a thumb drag before the
        /// drag offset is ignored and the thumb returns to where it was pressed.
        /// </summary>
        private const int MaxDistanceToThumb = 150;
        private const int WM_ERASEBKGND = 0x0014;
        private const int WM_THEMECHANGED = 0x031A;

        /// <summary>
        /// Reads once whether the OS supports visual themes, treating any exception as no support,
        /// and sets the timestamp multiplier.
        /// </summary>
        static C1ScrollBar()
        {
            try
            {
                _osSupportsThemes = OSFeature.Feature.IsPresent(OSFeature.Themes);
            }
            catch {}

            if (Stopwatch.IsHighResolution)
            {
                // With a 10 MHz Stopwatch frequency the multiplier is 1.0; with 3 MHz it is about
                // 3.33, so GetTimestamp counts in 100 ns units either way.
                _timestampCoef = 1e7 / Stopwatch.Frequency;
            }
        }

        /// <summary>
        /// Makes the control paint every pixel itself during WM_PAINT, without the framework's
        /// double buffer, because OnPaint draws from its own bitmap. The control is kept out of the
        /// tab order and raises no clicks through the standard click handling. Any style change
        /// re-lays out the control and redraws it at once.
        /// </summary>
        public C1ScrollBar(bool vertical)
        {
            _vertical = vertical;
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            SetStyle(ControlStyles.StandardClick, false);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.UseTextForAccessibility, false);
            TabStop = false;
            _style = new ScrollBarStyle();
            _style.StyleChanged += (s, e) =>
            {
                SetDirty();
            };
            // The repeat timer is created disabled; ProcessMouseDown sets its interval and starts
            // it.
            _timer = new System.Windows.Forms.Timer();
            _timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// Releases the repeat timer, the bitmap buffers, the fade timer and the style object. Each
        /// field is nulled, so a second call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
                ClearBitmaps();
                if (_anitimer != null)
                {
                    _anitimer.Dispose();
                    _anitimer = null;
                }
                if (_style != null)
                {
                    _style.Dispose();
                    _style = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Style object whose constants, brushes, colours and glyphs drive styled painting and
        /// timing. Its StyleChanged event re-lays out the control.
        /// </summary>
        public ScrollBarStyle Style
        {
            get
            {
                return _style;
            }
        }


        /// <summary>
        /// Orientation chosen in the constructor; read-only and hidden from the designer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool VerticalScroll
        {
            get
            {
                return _vertical;
            }
        }

        /// <summary>
        /// When true, the bar uses system arrow and thumb sizes instead of the style's constants.
        /// It draws with the visual theme if themes are active and with classic ControlPaint
        /// drawing otherwise.
        /// </summary>
        [DefaultValue(false)]
        public bool UseSystemStyle
        {
            get
            {
                return _useSystemStyle;
            }
            set
            {
                if (_useSystemStyle != value)
                {
                    _useSystemStyle = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Throws outside Minimum..Maximum, even though mouse scrolling stops at Maximum -
        /// LargeChange + 1. The thumb moves only when the handle exists and the control is visible;
        /// otherwise the next layout places it. ValueChanged is raised for every real change, but
        /// no Scroll event is raised.
        /// </summary>
        [DefaultValue(0)]
        [Bindable(true)]
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    // The check uses the current Minimum and Maximum. The Minimum and Maximum
                    // setters adjust the other bound before assigning through here, so their
                    // clamped value passes.
                    if (value < _minimum || value > _maximum)
                    {
                        throw new ArgumentOutOfRangeException("Value");
                    }
                    _value = value;
                    if (IsHandleCreated && Visible)
                    {
                        // Redraws at once, without fading, only when the thumb's pixel position
                        // changed; a small value change may not move it.
                        if (UpdateThumbPosition())
                        {
                            UpdatePartStates(false);
                            Redraw(true);
                        }
                    }
                    RaiseValueChanged();
                }
            }
        }

        /// <summary>
        /// Raising Minimum above Maximum also raises Maximum, and a Value below the new Minimum is
        /// pulled up. Maximum is raised before Value is set because the Value setter still checks
        /// against the old Minimum. For example, with range 0..100, value 5 and a new Minimum of
        /// 150, Maximum becomes 150 and Value 150, and both pass the check.
        /// </summary>
        [DefaultValue(0)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                if (_minimum != value)
                {
                    if (_maximum < value)
                    {
                        _maximum = value;
                    }
                    if (_value < value)
                    {
                        Value = value;
                    }
                    _minimum = value;
                    // States are forced even while a button is held, because whether the bar is
                    // disabled depends on the range.
                    UpdatePartStates(true);
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Works like Minimum in reverse: lowering Maximum below Minimum lowers Minimum first, so
        /// the Value setter's check against the old Maximum and the new Minimum accepts the clamped
        /// value.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(100)]
        public int Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                if (_maximum != value)
                {
                    if (_minimum > value)
                    {
                        _minimum = value;
                    }
                    if (_value > value)
                    {
                        Value = value;
                    }
                    _maximum = value;
                    UpdatePartStates(true);
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// The getter never returns more than the raw large change; a setting of 20 with
        /// LargeChange 10 reads back as 10. Zero is accepted and makes PerformClick do nothing for
        /// arrows.
        /// </summary>
        [DefaultValue(1)]
        public int SmallChange
        {
            get
            {
                return Math.Min(_smallChange, _largeChange);
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("SmallChange");
                }
                _smallChange = value;
            }
        }

        /// <summary>
        /// Reads back clamped to the number of values in the range: with Minimum 0 and Maximum 4, a
        /// setting of 10 returns 5. Zero is stored as 1, and negative values throw.
        /// </summary>
        [DefaultValue(10)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int LargeChange
        {
            get
            {
                return Math.Min(_largeChange, _maximum - _minimum + 1);
            }
            set
            {
                if (value <= 0)
                { 
                    if (value < 0)
                    {
                        throw new ArgumentOutOfRangeException("LargeChange");
                    }
                    value = 1;
                }
                if (_largeChange != value)
                {
                    _largeChange = value;
                    UpdatePartStates(true);
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Raised for arrow and track clicks, for each thumb movement and at the end of a press. It
        /// carries the old value, the new value and the orientation.
        /// </summary>
        public event EventHandler<ScrollEventArgs> Scroll;

        protected virtual void OnScroll(ScrollEventArgs e)
        {
            if (Scroll != null)
            {
                Scroll(this, e);
            }
        }

        /// <summary>
        /// Scroll and ValueChanged are not raised once the control is disposed.
        /// </summary>
        internal void RaiseScroll(ScrollEventArgs e)
        {
            if (!IsDisposed)
            {
                OnScroll(e);
            }
        }

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        internal void RaiseValueChanged()
        {
            if (!IsDisposed)
            {
                OnValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets only the cross-axis size to the system scroll bar thickness; the length is left
        /// unchanged.
        /// </summary>
        public void ResetThickness()
        {
            if (_vertical)
            {
                this.Width = SystemInformation.VerticalScrollBarWidth;
            }
            else
            {
                this.Height = SystemInformation.HorizontalScrollBarHeight;
            }
        }

        /// <summary>
        /// Current time in 100 ns units, using the multiplier from the static constructor. Only
        /// differences between two readings are used.
        /// </summary>
        private static long GetTimestamp()
        {
            return (long)(Stopwatch.GetTimestamp() * _timestampCoef);
        }

        /// <summary>
        /// Drops the bitmap and the pixel buffers together. The buffers are cleared only when a
        /// bitmap exists, and OnPaint recreates all four on the next invalidated paint.
        /// </summary>
        private void ClearBitmaps()
        {
            if (_bmp != null)
            {
                _bmpPixelsPrev = null;
                _bmpPixelsNext = null;
                _bmpPixelsLast = null;
                _bmp.Dispose();
                _bmp = null;
            }
        }

        /// <summary>
        /// Blends each pixel of Prev and Next into Last with weights 257 - k and k out of 256, per
        /// colour channel, and forces alpha to opaque. k runs from 1 (almost all Prev) to 255
        /// (almost all Next). Each channel is multiplied while still in its place in the 32-bit
        /// word; the mask keeps the product's high byte, and the final shift by 8 moves it back
        /// into the channel's place.
        /// </summary>
        unsafe private void CombineBitmaps(uint k)
        {
            var count = _bmpPixelsLast.Length;
            fixed(int* pp = &_bmpPixelsPrev[0], pn = &_bmpPixelsNext[0], pl = &_bmpPixelsLast[0])
            {
                var dp = (uint*)pp;
                var dn = (uint*)pn;
                var dl = (uint*)pl;
                var x = 257u - k;
                for (int i = 0; i < count; i++)
                {
                    var cp = *dp;
                    var cn = *dn;
                    // With red 200 in Prev, 100 in Next and k = 129: 200 * 128 + 100 * 129 =
                    // 38500, whose high byte is 150, the blended red. The weights sum to 257, so
                    // even 255 * 257 shifted into the red position fits in 32 bits.
                    var cl = (cp & 0xFF0000u) * x + (cn & 0xFF0000u) * k & 0xFF000000u;
                    cl |= (cp & 0x00FF00u) * x + (cn & 0x00FF00u) * k & 0x00FF0000u;
                    cl |= (cp & 0x0000FFu) * x + (cn & 0x0000FFu) * k & 0x0000FF00u;
                    *dl = (cl >> 8) | 0xFF000000u;
                    dp++;
                    dn++;
                    dl++;
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every 25 ms and posts to the UI synchronization context
        /// captured when the timer was created. It invalidates only while a fade is running and the
        /// control is not disposed. Because it calls Invalidate directly rather than Redraw,
        /// _invalidated stays clear and OnPaint only advances the blend.
        /// </summary>
        private void AniTimerElapsed(object state)
        {
            ((SynchronizationContext)state).Post(obj =>
            {
                if (_animating && !IsDisposed)
                {
                    Invalidate(false);
                }
            }, null);
        }

        /// <summary>
        /// Paints in two modes. After Redraw it renders a fresh frame into _bmp: an immediate
        /// redraw stops any fade, while an animated one starts a fade from the last shown frame.
        /// Otherwise it advances a running fade by elapsed time and draws _bmp. The paint that
        /// starts a fade shows the old bitmap and skips the second step, so the first frame on
        /// screen is the old one.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            var rc = ClientRectangle;
            var size = rc.Width * rc.Height;
            var animating = false;

            if (_invalidated)
            {
                _invalidated = false;

                // The bitmap and buffers are created lazily at the client size and discarded by
                // OnSizeChanged, so their length always matches size here.
                if (_bmp == null)
                {
                    _bmpRect = new Rectangle(0, 0, rc.Width, rc.Height);
					_bmp = new Bitmap(rc.Width, rc.Height, PixelFormat.Format32bppPArgb);
                    _bmpPixelsPrev = new int[size];
                    _bmpPixelsNext = new int[size];
                    _bmpPixelsLast = new int[size];
                }

                // An immediate redraw cancels a running fade, and the new frame goes straight into
                // Last and is drawn below.
                if (_immediateRedraw)
                {
                    _immediateRedraw = false;
                    _animating = false;
                }
                else if (!_animating || _lastAniK < 256)
                {
                    // A fade starts unless one has started and not yet produced a blended frame;
                    // in that case the newer rendering only replaces the target. The timer is
                    // created on the first fade and keeps running, and AniTimerElapsed ignores its
                    // ticks when no fade is active.
                    if (_anitimer == null)
                    {
                        _anitimer = new System.Threading.Timer(AniTimerElapsed, SynchronizationContext.Current, 25, 25);
                    }
                    _aniStartTick = GetTimestamp();
                    // The swap makes the frame on screen, held in Last and possibly a partial
                    // blend, the starting frame Prev. The old Prev array becomes scratch space for
                    // the blends.
                    var arr = _bmpPixelsPrev;
                    _bmpPixelsPrev = _bmpPixelsLast;
                    _bmpPixelsLast = arr;
                    // Draws the unchanged bitmap now, before Render overwrites it, so this paint
                    // still shows the starting frame.
                    e.Graphics.DrawImage(_bmp, rc.X, rc.Y, rc.Width, rc.Height);
                    _lastAniK = 256;
                    _animating = true;
                    animating = true;
                }

                // Render draws the new state into the bitmap. Its pixels go to Next when fading,
                // or to Last when shown directly.
                using (var g = Graphics.FromImage(_bmp))
                {
                    Render(g, new Rectangle(0, 0, rc.Width, rc.Height));
                }
                var lock1 = _bmp.LockBits(_bmpRect, ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
                Marshal.Copy(lock1.Scan0, _animating ? _bmpPixelsNext : _bmpPixelsLast, 0, size);
                _bmp.UnlockBits(lock1);
            }

            // On paints that did not start a fade, compute the blend weight from elapsed time and
            // draw the bitmap.
            if (!animating)
            {
                if  (_animating)
                {
                    // k is elapsed * 255 / duration, rounded, plus 1. With a 2,000,000-tick
                    // duration (200 ms) and 1,000,000 ticks elapsed, k = 128 + 1 = 129.
                    var k = (uint)((double)((GetTimestamp() - _aniStartTick) * 255) / _aniDuration + 0.5) + 1;
                    // At 256 or more the fade is over: Next, the target frame, becomes Last and is
                    // written to the bitmap below.
                    if (k >= 256)
                    {
                        var arr1 = _bmpPixelsNext;
                        _bmpPixelsNext = _bmpPixelsLast;
                        _bmpPixelsLast = arr1;
                        _animating = false;
                    }
                    else if (_lastAniK != k)
                    {
                        CombineBitmaps(k);
                    }
                    // The bitmap is rewritten only when the weight changed, so repeated paints
                    // within one step only draw it again.
                    if (_lastAniK != k)
                    {
                        _lastAniK = k;
                        var lock4 = _bmp.LockBits(_bmpRect, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
                        Marshal.Copy(_bmpPixelsLast, 0, lock4.Scan0, size);
                        _bmp.UnlockBits(lock4);
                    }
                }

                if (_bmp != null)
                {
                    e.Graphics.DrawImage(_bmp, rc.X, rc.Y, rc.Width, rc.Height);
                }
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Becoming visible forces a new layout and a render without fading, because the Value
        /// setter does not move the thumb while the control is hidden.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                _dirtyLayout = true;
                _immediateRedraw = true;
                _invalidated = true;
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// The bitmaps are sized to the client area, so they are dropped and recreated, and the
        /// layout is recomputed.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            ClearBitmaps();
            SetDirty();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Enabled affects the look of every part, so states are forced even if a mouse button is
        /// held.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            UpdatePartStates(true);
            Redraw(true);
            base.OnEnabledChanged(e);
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            SetDirty();
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Removes the thickness from automatic scaling, so a vertical bar keeps its width and a
        /// horizontal bar its height; only the remaining bounds are scaled.
        /// </summary>
        protected override Rectangle GetScaledBounds(Rectangle bounds, SizeF factor, BoundsSpecified specified)
        {
            if (_vertical)
            {
                specified &= ~BoundsSpecified.Width;
            }
            else
            {
                specified &= ~BoundsSpecified.Height;
            }
            return base.GetScaledBounds(bounds, factor, specified);
        }

        /// <summary>
        /// Background erase is reported as handled without painting, because OnPaint covers the
        /// whole client area with the bitmap. A theme change re-lays out and redraws the control
        /// before the default handling runs.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_ERASEBKGND:
                    m.Result = new IntPtr(1);
                    break;
                case WM_THEMECHANGED:
                    SetDirty();
                    base.WndProc(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// When the press lands on a part the control handles, the base handler is skipped, so no
        /// MouseDown event is raised for it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!IsDisposed && !ProcessMouseDown(e))
            {
                base.OnMouseDown(e);
            }
        }

        /// <summary>
        /// A release that ends a handled press skips the base handler, so no MouseUp event is
        /// raised for it.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!IsDisposed && !ProcessMouseUp(e))
            {
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// Hover states are refreshed as the pointer enters or leaves, unless a button is held, and
        /// repainted with a fade.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            if (!IsDisposed)
            {
                if (UpdatePartStates())
                {
                    Redraw(false);
                }
                base.OnMouseEnter(e);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (!IsDisposed)
            {
                if (UpdatePartStates())
                {
                    Redraw(false);
                }
                base.OnMouseLeave(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!IsDisposed)
            {
                ProcessMouseMove(e);
                base.OnMouseMove(e);
            }
        }

        /// <summary>
        /// Marks the layout stale and requests an immediate redraw without fading; the layout is
        /// rebuilt inside the next Render.
        /// </summary>
        private void SetDirty()
        {
            _dirtyLayout = true;
            Redraw(true);
        }

        /// <summary>
        /// Requests a re-render on the next paint. _immediateRedraw is OR-ed, so an animated
        /// request cannot cancel an immediate one that is still pending. Invalidate(false) leaves
        /// child controls alone.
        /// </summary>
        private void Redraw(bool immediateRedraw)
        {
            _invalidated = true;
            _immediateRedraw |= immediateRedraw;
            Invalidate(false);
        }

        /// <summary>
        /// True only when the OS supports themes and uxtheme reports the application as themed and
        /// a theme as active. Any exception yields false. It is evaluated on every Render, so a
        /// theme switch takes effect on the next paint.
        /// </summary>
        private static bool ThemesAvailable
        {
            get
            {
                bool ret = false;
                try
                {
                    ret = _osSupportsThemes && NativeMethods.IsAppThemed() && NativeMethods.IsThemeActive();
                }
                catch {}
                return ret;
            }
        }

        /// <summary>
        /// Lays out first when the layout is dirty, because all drawing reads the bounds fields. It
        /// then uses styled drawing unless UseSystemStyle is set, themed drawing when themes are
        /// on, and classic drawing otherwise.
        /// </summary>
        internal void Render(Graphics g, Rectangle rc)
        {
            if (_dirtyLayout)
            {
                _dirtyLayout = false;
                UpdateLayout(g, rc);
            }
            if (!_useSystemStyle)
            {
                DrawStyledSB(g, rc);
            }
            else if (ThemesAvailable)
            {
                DrawSystemSB(g, rc);
            }
            else
            {
                DrawClassicSB(g, rc);
            }
        }

        /// <summary>
        /// Computes margins, the active area, arrow rectangles and thumb size, either from style
        /// constants scaled by vertical DPI or from system metrics. It then positions the thumb
        /// from the value and refreshes part states. When the area cannot hold two buttons, it sets
        /// _empty and returns early, skipping the rest.
        /// </summary>
        private void UpdateLayout(Graphics g, Rectangle rc)
        {
            var style = _style;
            int buttonSize;
            int minThumbSize;
            int marginAlong = 0;
            int marginInner = 0;
            int marginOuter = 0;
            int thumbPaddingAlong = 0;
            int thumbPaddingSide = 0;
            // DPI scale: 1.0 at 96 DPI and 1.5 at 144 DPI.
            var scale = g.DpiY / 96;
            if (_useSystemStyle)
            {
                _marginBounds = Rectangle.Empty;
                if (!_vertical)
                {
                    buttonSize = SystemInformation.HorizontalScrollBarArrowWidth;
                    minThumbSize = SystemInformation.HorizontalScrollBarThumbWidth;
                }
                else
                {
                    buttonSize = SystemInformation.VerticalScrollBarArrowHeight;
                    minThumbSize = SystemInformation.VerticalScrollBarThumbHeight;
                }
            }
            else
            {
                _marginBounds = rc;
                // Margins and paddings are truncated after a small bias, while button and thumb
                // sizes are rounded. At scale 1.5 a margin of 1 becomes 1 (1.6 truncated) and a
                // button of 17 becomes 26 (25.5 + 0.5).
                marginAlong = (int)(scale * style.ConstSet[StyleConst.MarginAlong] + 0.1f);
                marginInner = (int)(scale * style.ConstSet[StyleConst.MarginInner] + 0.1f);
                marginOuter = (int)(scale * style.ConstSet[StyleConst.MarginOuter] + 0.1f);
                buttonSize = (int)(scale * style.ConstSet[StyleConst.ButtonSize] + 0.5f);
                minThumbSize = (int)(scale * style.ConstSet[StyleConst.MinThumbSize] + 0.5f);
                thumbPaddingAlong = (int)(scale * style.ConstSet[StyleConst.ThumbPaddingAlong] + 0.1f);
                thumbPaddingSide = (int)(scale * style.ConstSet[StyleConst.ThumbPaddingSide] + 0.1f);
                // Buttons are at least 3 pixels. The minimum thumb length includes padding at both
                // ends, so the drawn part of a minimum-size thumb is at least 3 pixels.
                buttonSize = Math.Max(3, buttonSize);
                minThumbSize = Math.Max(3, minThumbSize) + thumbPaddingAlong * 2;

                // In a vertical bar the inner margin is a strip along the left edge, or along the
                // right edge when RightToLeft is Yes. The outer margin is taken from the opposite
                // side, and marginAlong is removed from both ends.
                if (_vertical)
                {
                    _marginBounds.Width = marginInner;
                    rc.Width -= marginInner + marginOuter;
                    rc.Y += marginAlong;
                    rc.Height -= marginAlong + marginAlong;
                    if (RightToLeft != RightToLeft.Yes)
                    {
                        rc.X += marginInner;
                    }
                    else
                    {
                        rc.X += marginOuter;
                        _marginBounds.X = rc.Right;
                    }
                }
                else
                {
                    // In a horizontal bar the inner margin is a strip along the top and the outer
                    // margin lies below the track; RightToLeft does not change this.
                    _marginBounds.Height = marginInner;
                    rc.X += marginAlong;
                    rc.Width -= marginAlong + marginAlong;
                    rc.Y += marginInner;
                    rc.Height -= marginInner + marginOuter;
                }
            }

            // The bar is empty when its length cannot hold both buttons or its thickness is under
            // 3 pixels. Drawing then shows only the background and margin, and the remaining
            // bounds are not updated.
            _empty = false;
            if (!_vertical)
            {
                if (rc.Width < buttonSize * 2 || rc.Height < 3)
                {
                    _empty = true;
                    return;
                }
            }
            else
            {
                if (rc.Height < buttonSize * 2 || rc.Width < 3)
                {
                    _empty = true;
                    return;
                }
            }

            _activeBounds = rc;

            bool thumbVisible = false;
            if (!_vertical)
            {
                // The arrow buttons are buttonSize long, sit at both ends of the active area and
                // take its full thickness.
                _lowerArrBounds = new Rectangle(rc.X, rc.Y, buttonSize, rc.Height);
                _upperArrBounds = new Rectangle(rc.Right - buttonSize, rc.Y, buttonSize, rc.Height);
                // A thumb exists only when the range is at least LargeChange, the track between
                // the buttons is longer than the minimum thumb, and the track is thick enough for
                // the side padding.
                if (_maximum - _minimum >= _largeChange)
                {
                    rc.X += buttonSize;
                    rc.Width -= buttonSize * 2;
                    if (rc.Width > minThumbSize && rc.Height >= thumbPaddingSide * 2 + 3)
                    {
                        thumbVisible = true;
                        // Thumb length is proportional to LargeChange over the number of values,
                        // but never below the minimum. A 200-pixel track with range 0..99 and
                        // LargeChange 10 gives 10 * 200 / 100 = 20 pixels.
                        rc.Width = Math.Max(minThumbSize, (int)(_largeChange * (double)rc.Width / (double)(_maximum - _minimum + 1) + 0.5));
                        _thumbActiveBounds = rc;
                        // The active thumb keeps the padding, and the drawn thumb is inset by it
                        // on every side.
                        rc.X += thumbPaddingAlong;
                        rc.Width -= thumbPaddingAlong * 2;
                        rc.Y += thumbPaddingSide;
                        rc.Height -= thumbPaddingSide * 2;
                        _thumbBounds = rc;
                        // Only length and thickness are fixed here; UpdateThumbPosition then sets
                        // the position along the track from the value.
                        UpdateThumbPosition();
                    }
                }
            }
            else
            {
                _lowerArrBounds = new Rectangle(rc.X, rc.Y, rc.Width, buttonSize);
                _upperArrBounds = new Rectangle(rc.X, rc.Bottom - buttonSize, rc.Width, buttonSize);
                if (_maximum - _minimum >= _largeChange)
                {
                    rc.Y += buttonSize;
                    rc.Height -= buttonSize * 2;
                    if (rc.Height > minThumbSize && rc.Width >= thumbPaddingSide * 2 + 3)
                    {
                        thumbVisible = true;
                        // Same sizing as the horizontal case, applied along the height.
                        rc.Height = Math.Max(minThumbSize, (int)(_largeChange * (double)rc.Height / (double)(_maximum - _minimum + 1) + 0.5));
                        _thumbActiveBounds = rc;
                        rc.Y += thumbPaddingAlong;
                        rc.Height -= thumbPaddingAlong * 2;
                        rc.X += thumbPaddingSide;
                        rc.Width -= thumbPaddingSide * 2;
                        _thumbBounds = rc;
                        UpdateThumbPosition();
                    }
                }
            }
            _thumbVisible = thumbVisible;

            // Multiplying by 10,000 converts the constant to GetTimestamp's 100 ns units, which
            // makes it a count of milliseconds.
            _aniDuration = _style.ConstSet[StyleConst.AnimationDuration] * 10000L;

            // States are refreshed with the new bounds unless a mouse button is held.
            UpdatePartStates();
        }

        /// <summary>
        /// Paints the styled bar from back to front: the whole area with the track background (or
        /// BackColor when the style has no brush), the margin strip, the arrows, then the track and
        /// thumb. With a visible thumb and scrolling enabled, the track is split into a lower
        /// piece, the thumb area and an upper piece, each with its own state. Otherwise one track
        /// piece fills the gap between the arrows.
        /// </summary>
        private void DrawStyledSB(Graphics g, Rectangle rc)
        {
            var vertical = _vertical;
            // Track
            var brush = _style.BrushSet.GetBrush(vertical ? StyleBrush.TrackVertical : StyleBrush.TrackHorizontal, rc);
            if (brush != null)
            {
                g.FillRectangle(brush, rc);
            }
            else
            {
                // The fallback brush is created here and disposed here; brushes taken from the
                // style's BrushSet are not disposed by this method.
                brush = new SolidBrush(BackColor);
                g.FillRectangle(brush, rc);
                brush.Dispose();
            }

            rc = _marginBounds;
            if (rc.Width > 0 && rc.Height > 0)
            {
                brush = _style.BrushSet.GetBrush(vertical ? StyleBrush.MarginVertical : StyleBrush.MarginHorizontal, rc);
                if (brush != null)
                {
                    g.FillRectangle(brush, rc);
                }
            }

            // An empty bar shows only the background and margin.
            if (_empty)
            {
                return;
            }

            // Buttons
            DrawArrow(g, _lowerArrState, vertical, false);
            DrawArrow(g, _upperArrState, vertical, true);

            var lower = _lowerArrBounds;
            var upper = _upperArrBounds;

            // Thumb & Tracks
            if (_thumbVisible && !_disabledScroll)
            {
                var thumb = _thumbActiveBounds;
                // The track brush for the whole-track state is painted under the thumb first, so
                // the thumb padding shows track rather than background.
                DrawTrack(g, _trackState, vertical, thumb);
                DrawThumb(g, vertical);
                if (!vertical)
                {
                    // Track pieces run from the lower arrow to the thumb's active bounds and from
                    // there to the upper arrow. A piece of zero length, when the thumb touches an
                    // arrow, is skipped.
                    rc = new Rectangle(lower.Right, lower.Top, thumb.Left - lower.Right, lower.Height);
                    if (rc.Width > 0)
                    {
                        DrawTrack(g, _lowerTrackState, vertical, rc);
                    }
                    rc = new Rectangle(thumb.Right, lower.Top, upper.Left - thumb.Right, lower.Height);
                    if (rc.Width > 0)
                    {
                        DrawTrack(g, _upperTrackState, vertical, rc);
                    }
                }
                else
                {
                    rc = new Rectangle(lower.Left, lower.Bottom, lower.Width, thumb.Top - lower.Bottom);
                    if (rc.Height > 0)
                    {
                        DrawTrack(g, _lowerTrackState, vertical, rc);
                    }
                    rc = new Rectangle(lower.Left, thumb.Bottom, lower.Width, upper.Top - thumb.Bottom);
                    if (rc.Height > 0)
                    {
                        DrawTrack(g, _upperTrackState, vertical, rc);
                    }
                }
            }
            else
            {
                if (!vertical)
                {
                    rc = new Rectangle(lower.Right, lower.Top, upper.Left - lower.Right, lower.Height);
                    if (rc.Width > 0)
                    {
                        DrawTrack(g, _trackState, vertical, rc);
                    }
                }
                else
                {
                    rc = new Rectangle(lower.Left, lower.Bottom, lower.Width, upper.Top - lower.Bottom);
                    if (rc.Height > 0)
                    {
                        DrawTrack(g, _trackState, vertical, rc);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the track brush for the state and orientation; any state not listed, Hover among
        /// them, uses the hover brush. Nothing is drawn when the style has no brush for that state.
        /// </summary>
        private void DrawTrack(Graphics g, PartState state, bool vertical, Rectangle rc)
        {
            StyleBrush sBrush;
            switch (state)
            {
                case PartState.Normal:
                    sBrush = vertical ? StyleBrush.TrackNormalVertical : StyleBrush.TrackNormalHorizontal;
                    break;
                case PartState.Hot:
                    sBrush = vertical ? StyleBrush.TrackHotVertical : StyleBrush.TrackHotHorizontal;
                    break;
                case PartState.Pressed:
                    sBrush = vertical ? StyleBrush.TrackPressedVertical : StyleBrush.TrackPressedHorizontal;
                    break;
                case PartState.Disabled:
                    sBrush = vertical ? StyleBrush.TrackDisabledVertical : StyleBrush.TrackDisabledHorizontal;
                    break;
                default:
                    sBrush = vertical ? StyleBrush.TrackHoverVertical : StyleBrush.TrackHoverHorizontal;
                    break;
            }
            var brush = _style.BrushSet.GetBrush(sBrush, rc);
            if (brush != null)
            {
                g.FillRectangle(brush, rc);
            }
        }

        /// <summary>
        /// Draws an arrow button from four style entries chosen by state: background brush, border
        /// pen, corner colour and glyph colour. Disabled, and any state not listed, uses the
        /// disabled entries.
        /// </summary>
        private void DrawArrow(Graphics g, PartState arrState, bool vertical, bool upper)
        {
            StyleBrush sBrush;
            StyleColor sBorderColor;
            StyleColor sCornerColor;
            StyleColor sGlyphColor;
            switch (arrState)
            {
                case PartState.Normal:
                    sBrush = vertical ? StyleBrush.ArrowNormalVertical : StyleBrush.ArrowNormalHorizontal;
                    sBorderColor = StyleColor.ButtonBorderNormal;
                    sCornerColor = StyleColor.ButtonCornerNormal;
                    sGlyphColor = StyleColor.ArrowGlyphNormal;
                    break;
                case PartState.Hover:
                    sBrush = vertical ? StyleBrush.ArrowHoverVertical : StyleBrush.ArrowHoverHorizontal;
                    sBorderColor = StyleColor.ButtonBorderHover;
                    sCornerColor = StyleColor.ButtonCornerHover;
                    sGlyphColor = StyleColor.ArrowGlyphHover;
                    break;
                case PartState.Hot:
                    sBrush = vertical ? StyleBrush.ArrowHotVertical : StyleBrush.ArrowHotHorizontal;
                    sBorderColor = StyleColor.ButtonBorderHot;
                    sCornerColor = StyleColor.ButtonCornerHot;
                    sGlyphColor = StyleColor.ArrowGlyphHot;
                    break;
                case PartState.Pressed:
                    sBrush = vertical ? StyleBrush.ArrowPressedVertical : StyleBrush.ArrowPressedHorizontal;
                    sBorderColor = StyleColor.ButtonBorderPressed;
                    sCornerColor = StyleColor.ButtonCornerPressed;
                    sGlyphColor = StyleColor.ArrowGlyphPressed;
                    break;
                default:
                    sBrush = vertical ? StyleBrush.ArrowDisabledVertical : StyleBrush.ArrowDisabledHorizontal;
                    sBorderColor = StyleColor.ButtonBorderDisabled;
                    sCornerColor = StyleColor.ButtonCornerDisabled;
                    sGlyphColor = StyleColor.ArrowGlyphDisabled;
                    break;
            }
            // A false upper selects the left or top button; a true one selects the right or bottom
            // button.
            var rc = upper ? _upperArrBounds : _lowerArrBounds;
            var brush = _style.BrushSet.GetBrush(sBrush, rc);
            if (brush != null)
            {
                g.FillRectangle(brush, rc);
            }
            // DrawRectangle covers Width + 1 by Height + 1 pixels, so the rectangle is shrunk by
            // one to keep the border inside the button. The four corner pixels are then painted
            // over the border's corners.
            rc.Width -= 1;
            rc.Height -= 1;
            var pen = _style.ColorSet.GetPen(sBorderColor);
            if (pen != null)
            {
                g.DrawRectangle(pen, rc);
            }

            brush = _style.ColorSet.GetBrush(sCornerColor);
            if (brush != null)
            {
                g.FillRectangle(brush, rc.Left, rc.Top, 1, 1);
                g.FillRectangle(brush, rc.Right, rc.Top, 1, 1);
                g.FillRectangle(brush, rc.Left, rc.Bottom, 1, 1);
                g.FillRectangle(brush, rc.Right, rc.Bottom, 1, 1);
            }

            // Horizontal buttons show left and right glyphs; vertical ones show up and down
            // glyphs.
            StyleGlyph sGlyph;
            if (!vertical)
            {
                sGlyph = upper ? StyleGlyph.ArrowRight : StyleGlyph.ArrowLeft;
            }
            else
            {
                sGlyph = upper ? StyleGlyph.ArrowDown : StyleGlyph.ArrowUp;
            }
            var clr = _style.ColorSet[sGlyphColor];
            var img = _style.GlyphSet.GetColored(sGlyph, clr);
            if (img != null)
            {
                var size = _style.GlyphSet.GetSize(sGlyph);
                // The glyph is centred in the button. A 17-pixel button (16 after shrinking) with
                // a 7-pixel glyph gives (17 - 7) / 2 = 5 pixels from the left edge.
                var x = (rc.Width + 1 - size.Width) / 2 + rc.X;
                var y = (rc.Height + 1 - size.Height) / 2 + rc.Y;
                g.DrawImage(img, x, y, size.Width, size.Height);
            }
        }

        /// <summary>
        /// Draws the thumb the same way DrawArrow draws a button, using the inset thumb bounds and
        /// a grip glyph. The Disabled state draws nothing.
        /// </summary>
        private void DrawThumb(Graphics g, bool vertical)
        {
            StyleBrush sBrush;
            StyleColor sBorderColor;
            StyleColor sCornerColor;
            StyleColor sGlyphColor;
            switch (_thumbState)
            {
                case PartState.Normal:
                    sBrush = vertical ? StyleBrush.ThumbNormalVertical : StyleBrush.ThumbNormalHorizontal;
                    sBorderColor = StyleColor.ThumbBorderNormal;
                    sCornerColor = StyleColor.ThumbCornerNormal;
                    sGlyphColor = StyleColor.ThumbGripNormal;
                    break;
                case PartState.Hover:
                    sBrush = vertical ? StyleBrush.ThumbHoverVertical : StyleBrush.ThumbHoverHorizontal;
                    sBorderColor = StyleColor.ThumbBorderHover;
                    sCornerColor = StyleColor.ThumbCornerHover;
                    sGlyphColor = StyleColor.ThumbGripHover;
                    break;
                case PartState.Hot:
                    sBrush = vertical ? StyleBrush.ThumbHotVertical : StyleBrush.ThumbHotHorizontal;
                    sBorderColor = StyleColor.ThumbBorderHot;
                    sCornerColor = StyleColor.ThumbCornerHot;
                    sGlyphColor = StyleColor.ThumbGripHot;
                    break;
                case PartState.Pressed:
                    sBrush = vertical ? StyleBrush.ThumbPressedVertical : StyleBrush.ThumbPressedHorizontal;
                    sBorderColor = StyleColor.ThumbBorderPressed;
                    sCornerColor = StyleColor.ThumbCornerPressed;
                    sGlyphColor = StyleColor.ThumbGripPressed;
                    break;
                default:
                    return;
            }
            var rc = _thumbBounds;
            var brush = _style.BrushSet.GetBrush(sBrush, rc);
            if (brush != null)
            {
                g.FillRectangle(brush, rc);
            }
            rc.Width -= 1;
            rc.Height -= 1;
            var pen = _style.ColorSet.GetPen(sBorderColor);
            if (pen != null)
            {
                g.DrawRectangle(pen, rc);
            }
            brush = _style.ColorSet.GetBrush(sCornerColor);
            if (brush != null)
            {
                g.FillRectangle(brush, rc.Left, rc.Top, 1, 1);
                g.FillRectangle(brush, rc.Right, rc.Top, 1, 1);
                g.FillRectangle(brush, rc.Left, rc.Bottom, 1, 1);
                g.FillRectangle(brush, rc.Right, rc.Bottom, 1, 1);
            }

            StyleGlyph sGlyph = vertical ? StyleGlyph.ThumbGripVertical : StyleGlyph.ThumbGripHorizontal;
            var clr = _style.ColorSet[sGlyphColor];
            var img = _style.GlyphSet.GetColored(sGlyph, clr);
            if (img != null)
            {
                var size = _style.GlyphSet.GetSize(sGlyph);
                var x = (rc.Width + 1 - size.Width) / 2 + rc.X;
                var y = (rc.Height + 1 - size.Height) / 2 + rc.Y;
                g.DrawImage(img, x, y, size.Width, size.Height);
            }
        }

        /// <summary>
        /// Part and state numbers passed to DrawThemeBackground for the SCROLLBAR theme class, plus
        /// the RECT layout that call expects.
        /// </summary>
        private static class Win32
        {
            internal const Int32 SBP_ARROWBTN = 1;
            internal const Int32 SBP_THUMBBTNHORZ = 2;
            internal const Int32 SBP_THUMBBTNVERT = 3;
            internal const Int32 SBP_LOWERTRACKHORZ = 4;
            internal const Int32 SBP_UPPERTRACKHORZ = 5;
            internal const Int32 SBP_LOWERTRACKVERT = 6;
            internal const Int32 SBP_UPPERTRACKVERT = 7;
            internal const Int32 SBP_GRIPPERHORZ = 8;
            internal const Int32 SBP_GRIPPERVERT = 9;

            internal const Int32 ABS_UPNORMAL = 1;
            internal const Int32 ABS_UPHOT = 2;
            internal const Int32 ABS_UPPRESSED = 3;
            internal const Int32 ABS_UPDISABLED = 4;
            internal const Int32 ABS_DOWNNORMAL = 5;
            internal const Int32 ABS_DOWNHOT = 6;
            internal const Int32 ABS_DOWNPRESSED = 7;
            internal const Int32 ABS_DOWNDISABLED = 8;
            internal const Int32 ABS_LEFTNORMAL = 9;
            internal const Int32 ABS_LEFTHOT = 10;
            internal const Int32 ABS_LEFTPRESSED = 11;
            internal const Int32 ABS_LEFTDISABLED = 12;
            internal const Int32 ABS_RIGHTNORMAL = 13;
            internal const Int32 ABS_RIGHTHOT = 14;
            internal const Int32 ABS_RIGHTPRESSED = 15;
            internal const Int32 ABS_RIGHTDISABLED = 16;
            internal const Int32 ABS_UPHOVER = 17;
            internal const Int32 ABS_DOWNHOVER = 18;
            internal const Int32 ABS_LEFTHOVER = 19;
            internal const Int32 ABS_RIGHTHOVER = 20;

            internal const int SCRBS_NORMAL = 1;
            internal const int SCRBS_HOT = 2;
            internal const int SCRBS_PRESSED = 3;
            internal const int SCRBS_DISABLED = 4;
            internal const int SCRBS_HOVER = 5;

            /// <summary>
            /// Native rectangle given by its edges rather than by its size. Its fields are laid out
            /// in the order left, top, right, bottom.
            /// </summary>
            internal struct RECT
            {
                /// <summary>
                /// Copies the edges of a Rectangle; Width and Height are then right - left and
                /// bottom - top.
                /// </summary>
                public RECT(Rectangle source)
                {
                    this.left = source.Left;
                    this.top = source.Top;
                    this.right = source.Right;
                    this.bottom = source.Bottom;
                }

                public RECT(int x, int y, int width, int height)
                {
                    this.left = x;
                    this.top = y;
                    this.right = left + width;
                    this.bottom = top + height;
                }

                public Int32 Width { get { return this.right - this.left; } }
                public Int32 Height { get { return this.bottom - this.top; } }

				public Int32 left;
				public Int32 top;
				public Int32 right;
				public Int32 bottom;
			}
        }

        /// <summary>
        /// uxtheme entry points for checking whether themes are active and for drawing scroll bar
        /// parts with the current theme.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class NativeMethods
        {
            [DllImport("uxtheme.dll", ExactSpelling = true)]
            internal static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref Win32.RECT pRect, IntPtr pClipRect);

            [DllImport("uxtheme.dll", ExactSpelling = true)]
            internal static extern bool IsAppThemed();

            [DllImport("uxtheme.dll", ExactSpelling = true)]
            internal static extern bool IsThemeActive();

            [DllImport("uxtheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
            internal static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

            [DllImport("uxtheme.dll", ExactSpelling = true)]
            internal static extern int CloseThemeData(IntPtr hTheme);
        }

        /// <summary>
        /// Draws the bar with the current visual theme: the arrows, then either the lower track,
        /// the thumb with its gripper and the upper track, or one track spanning the gap. The theme
        /// is opened for each paint. The finally block closes it and releases the device context,
        /// because the Graphics cannot be used while its HDC is held.
        /// </summary>
        private void DrawSystemSB(Graphics g, Rectangle rc)
        {
            if (_empty)
            {
                var br = new SolidBrush(BackColor);
                g.FillRectangle(br, rc);
                br.Dispose();
                return;
            }

            var lower = _lowerArrBounds;
            var upper = _upperArrBounds;

            var hdc = g.GetHdc();
            var hTheme = IntPtr.Zero;
            try
            {
                // The theme is opened without a window handle; a zero handle is not passed to
                // CloseThemeData in the finally block.
                hTheme = NativeMethods.OpenThemeData(IntPtr.Zero, "SCROLLBAR");

                Win32.RECT br;

                if (!_vertical)
                {
                    br = new Win32.RECT(lower);
                    NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_ARROWBTN, GetPartState(SBPart.Left), ref br, IntPtr.Zero);
                    br = new Win32.RECT(upper);
                    NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_ARROWBTN, GetPartState(SBPart.Right), ref br, IntPtr.Zero);
                    if (_thumbVisible && !_disabledScroll)
                    {
                        // In system style the thumb padding is zero, so the drawn and active thumb
                        // bounds are the same.
                        var thumb = _thumbBounds;
                        rc = new Rectangle(lower.Right, lower.Top, thumb.Left - lower.Right, lower.Height);
                        if (rc.Width > 0)
                        {
                            br = new Win32.RECT(rc);
                            NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_LOWERTRACKHORZ, GetPartState(SBPart.LowerTrack), ref br, IntPtr.Zero);
                        }
                        var partState = GetPartState(SBPart.Thumb);
                        br = new Win32.RECT(thumb);
                        NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_THUMBBTNHORZ, partState, ref br, IntPtr.Zero);
                        // The gripper is drawn over the thumb button in the same rectangle and
                        // state.
                        NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_GRIPPERHORZ, partState, ref br, IntPtr.Zero);
                        rc = new Rectangle(thumb.Right, lower.Top, upper.Left - thumb.Right, lower.Height);
                        if (rc.Width > 0)
                        {
                            br = new Win32.RECT(rc);
                            NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_UPPERTRACKHORZ, GetPartState(SBPart.UpperTrack), ref br, IntPtr.Zero);
                        }
                    }
                    else
                    {
                        // Without a thumb, the whole gap between the arrows is drawn as the lower
                        // track part in the whole-track state.
                        br = new Win32.RECT(new Rectangle(lower.Right, lower.Top, upper.Left - lower.Right, lower.Height));
                        if (br.Width > 0)
                        {
                            NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_LOWERTRACKHORZ, GetPartState(SBPart.Track), ref br, IntPtr.Zero);
                        }
                    }
                }
                else
                {
                    br = new Win32.RECT(lower);
                    NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_ARROWBTN, GetPartState(SBPart.Up), ref br, IntPtr.Zero);
                    br = new Win32.RECT(upper);
                    NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_ARROWBTN, GetPartState(SBPart.Down), ref br, IntPtr.Zero);
                    if (_thumbVisible && !_disabledScroll)
                    {
                        var thumb = _thumbBounds;
                        rc = new Rectangle(lower.Left, lower.Bottom, lower.Width, thumb.Top - lower.Bottom);
                        if (rc.Height > 0)
                        {
                            br = new Win32.RECT(rc);
                            NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_LOWERTRACKVERT, GetPartState(SBPart.LowerTrack), ref br, IntPtr.Zero);
                        }
                        var partState = GetPartState(SBPart.Thumb);
                        br = new Win32.RECT(thumb);
                        NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_THUMBBTNVERT, partState, ref br, IntPtr.Zero);
                        NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_GRIPPERVERT, partState, ref br, IntPtr.Zero);
                        rc = new Rectangle(lower.Left, thumb.Bottom, lower.Width, upper.Top - thumb.Bottom);
                        if (rc.Height > 0)
                        {
                            br = new Win32.RECT(rc);
                            NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_UPPERTRACKVERT, GetPartState(SBPart.UpperTrack), ref br, IntPtr.Zero);
                        }
                    }
                    else
                    {
                        br = new Win32.RECT(new Rectangle(lower.Left, lower.Bottom, lower.Width, upper.Top - lower.Bottom));
                        if (br.Height > 0)
                        {
                            NativeMethods.DrawThemeBackground(hTheme, hdc, Win32.SBP_LOWERTRACKVERT, GetPartState(SBPart.Track), ref br, IntPtr.Zero);
                        }
                    }
                }
            }
            finally
            {
                if (hTheme != IntPtr.Zero)
                {
                    NativeMethods.CloseThemeData(hTheme);
                }
                g.ReleaseHdc();
            }
        }

        /// <summary>
        /// Maps a part's PartState to the theme state number for that part. Arrows are addressed by
        /// direction (Left and Right for horizontal bars, Up and Down for vertical ones), but each
        /// reads the lower or upper arrow state. Combinations not listed, such as a Hot whole track
        /// or a Disabled thumb, return 0.
        /// </summary>
        private int GetPartState(SBPart part)
        {
            switch (part)
            {
                case SBPart.Track:
                    switch (_trackState)
                    {
                        case PartState.Normal:
                            return Win32.SCRBS_NORMAL;
                        case PartState.Disabled:
                            return Win32.SCRBS_DISABLED;
                        case PartState.Hover:
                            return Win32.SCRBS_HOVER;
                    }
                    break;
                // Lower and upper track states not listed, Hover among them, map to the hover
                // state.
                case SBPart.LowerTrack:
                    switch (_lowerTrackState)
                    {
                        case PartState.Normal:
                            return Win32.SCRBS_NORMAL;
                        case PartState.Hot:
                            return Win32.SCRBS_HOT;
                        case PartState.Pressed:
                            return Win32.SCRBS_PRESSED;
                        case PartState.Disabled:
                            return Win32.SCRBS_DISABLED;
                        default:
                            return Win32.SCRBS_HOVER;
                    }
                case SBPart.UpperTrack:
                    switch (_upperTrackState)
                    {
                        case PartState.Normal:
                            return Win32.SCRBS_NORMAL;
                        case PartState.Hot:
                            return Win32.SCRBS_HOT;
                        case PartState.Pressed:
                            return Win32.SCRBS_PRESSED;
                        case PartState.Disabled:
                            return Win32.SCRBS_DISABLED;
                        default:
                            return Win32.SCRBS_HOVER;
                    }
                case SBPart.Thumb:
                    switch (_thumbState)
                    {
                        case PartState.Normal:
                            return Win32.SCRBS_NORMAL;
                        case PartState.Hot:
                            return Win32.SCRBS_HOT;
                        case PartState.Pressed:
                            return Win32.SCRBS_PRESSED;
                        case PartState.Hover:
                            return Win32.SCRBS_HOVER;
                    }
                    break;
                case SBPart.Left:
                    switch (_lowerArrState)
                    {
                        case PartState.Normal:
                            return Win32.ABS_LEFTNORMAL;
                        case PartState.Hot:
                            return Win32.ABS_LEFTHOT;
                        case PartState.Pressed:
                            return Win32.ABS_LEFTPRESSED;
                        case PartState.Disabled:
                            return Win32.ABS_LEFTDISABLED;
                        case PartState.Hover:
                            return Win32.ABS_LEFTHOVER;
                    }
                    break;
                case SBPart.Right:
                    switch (_upperArrState)
                    {
                        case PartState.Normal:
                            return Win32.ABS_RIGHTNORMAL;
                        case PartState.Hot:
                            return Win32.ABS_RIGHTHOT;
                        case PartState.Pressed:
                            return Win32.ABS_RIGHTPRESSED;
                        case PartState.Disabled:
                            return Win32.ABS_RIGHTDISABLED;
                        case PartState.Hover:
                            return Win32.ABS_RIGHTHOVER;
                    }
                    break;
                case SBPart.Up:
                    switch (_lowerArrState)
                    {
                        case PartState.Normal:
                            return Win32.ABS_UPNORMAL;
                        case PartState.Hot:
                            return Win32.ABS_UPHOT;
                        case PartState.Pressed:
                            return Win32.ABS_UPPRESSED;
                        case PartState.Disabled:
                            return Win32.ABS_UPDISABLED;
                        case PartState.Hover:
                            return Win32.ABS_UPHOVER;
                    }
                    break;
                case SBPart.Down:
                    switch (_upperArrState)
                    {
                        case PartState.Normal:
                            return Win32.ABS_DOWNNORMAL;
                        case PartState.Hot:
                            return Win32.ABS_DOWNHOT;
                        case PartState.Pressed:
                            return Win32.ABS_DOWNPRESSED;
                        case PartState.Disabled:
                            return Win32.ABS_DOWNDISABLED;
                        case PartState.Hover:
                            return Win32.ABS_DOWNHOVER;
                    }
                    break;
             }
            return 0;
        }

        /// <summary>
        /// Draws the bar without themes: track pieces in fixed colours, with the held piece in the
        /// pressed colour, ControlPaint scroll buttons, and a raised 3D border at the thumb.
        /// Without a visible thumb, the lower piece spans the whole gap and the upper one is empty.
        /// </summary>
        private void DrawClassicSB(Graphics g, Rectangle rc)
        {
            if (_empty)
            {
                var br = new SolidBrush(BackColor);
                g.FillRectangle(br, rc);
                br.Dispose();
                return;
            }

            var lower = _lowerArrBounds;
            var upper = _upperArrBounds;

            // The thumb is shown only when it was laid out and scrolling is enabled.
            var thumbVisible = (_thumbVisible && !_disabledScroll);

            Rectangle lowerTrack, upperTrack;
            if (!_vertical)
            {
                if (thumbVisible)
                {
                    lowerTrack = new Rectangle(lower.Right, lower.Top, _thumbBounds.Left - lower.Right, lower.Height);
                    upperTrack = new Rectangle(_thumbBounds.Right, lower.Top, upper.Left - _thumbBounds.Right, lower.Height);
                }
                else
                {
                    lowerTrack = new Rectangle(lower.Right, lower.Top, upper.Left - lower.Right, lower.Height);
                    upperTrack = Rectangle.Empty;
                }
            }
            else
            {
                if (thumbVisible)
                {
                    lowerTrack = new Rectangle(lower.Left, lower.Bottom, lower.Width, _thumbBounds.Top - lower.Bottom);
                    upperTrack = new Rectangle(lower.Left, _thumbBounds.Bottom, lower.Width, upper.Top - _thumbBounds.Bottom);
                }
                else
                {
                    lowerTrack = new Rectangle(lower.Left, lower.Bottom, lower.Width, upper.Top - lower.Bottom);
                    upperTrack = Rectangle.Empty;
                }
            }

            var normal = new SolidBrush(NormalTrackColor);
            // The pressed colour is needed only while a track piece is held, so its brush is
            // created only then.
            if (_lowerTrackState == PartState.Pressed || _upperTrackState == PartState.Pressed)
            {
                var pressed = new SolidBrush(PressedTrackColor);
                if (lowerTrack.Width > 0 && lowerTrack.Height > 0)
                {
                    g.FillRectangle(_lowerTrackState == PartState.Pressed ? pressed : normal, lowerTrack);
                }
                if (upperTrack.Width > 0 && upperTrack.Height > 0)
                {
                    g.FillRectangle(_upperTrackState == PartState.Pressed ? pressed : normal, upperTrack);
                }
                pressed.Dispose();
            }
            else
            {
                if (lowerTrack.Width > 0 && lowerTrack.Height > 0)
                {
                    g.FillRectangle(normal, lowerTrack);
                }
                if (upperTrack.Width > 0 && upperTrack.Height > 0)
                {
                    g.FillRectangle(normal, upperTrack);
                }
            }
            normal.Dispose();

            if (!_vertical)
            {
                ControlPaint.DrawScrollButton(g, lower, ScrollButton.Left, GetButtonState(_lowerArrState));
                ControlPaint.DrawScrollButton(g, upper, ScrollButton.Right, GetButtonState(_upperArrState));
            }
            else
            {
                ControlPaint.DrawScrollButton(g, lower, ScrollButton.Up, GetButtonState(_lowerArrState));
                ControlPaint.DrawScrollButton(g, upper, ScrollButton.Down, GetButtonState(_upperArrState));
            }

            if (thumbVisible)
            {
                // Only the thumb's 3D border is drawn, in the space between the two track pieces.
                ControlPaint.DrawBorder3D(g, _thumbBounds, Border3DStyle.Raised, Border3DSide.All);
            }
        }

        /// <summary>
        /// Classic buttons distinguish only Disabled (Inactive), Pressed (Flat) and every other
        /// state (Normal), so Hot and Hover look the same.
        /// </summary>
        private ButtonState GetButtonState(PartState arrState)
        {
            switch (arrState)
            {
                case PartState.Disabled:
                    return ButtonState.Inactive;
                case PartState.Pressed:
                    return ButtonState.Flat;
                default:
                    return ButtonState.Normal;
            }
        }

        /// <summary>
        /// Recomputes hover states from the current pointer position. While any mouse button is
        /// down it does nothing unless forced, so the pressed states set by ProcessMouseDown are
        /// kept. Returns true when a state changed and a repaint is needed.
        /// </summary>
        internal bool UpdatePartStates(bool forced = false)
        {
            if (!forced && MouseButtons != MouseButtons.None)
            {
                return false;
            }
            return UpdatePartStates(PointToClient(MousePosition));
        }

        /// <summary>
        /// Derives every part state for a point. All states are Disabled when the control is
        /// disabled or the range is smaller than LargeChange. Otherwise they are Hover when the
        /// point is in the active area and Normal outside it, and the one part under the point
        /// becomes Hot. Arrows are tested before the thumb, and the thumb before the track pieces.
        /// Also sets _disabledScroll.
        /// </summary>
        internal bool UpdatePartStates(Point pt)
        {
            var active = PartState.Normal;
            var track = PartState.Normal;
            var lowerTrack = PartState.Normal;
            var upperTrack = PartState.Normal;
            var lower = PartState.Normal;
            var upper = PartState.Normal;

            // Uses the clamped LargeChange. With range 0..9 and a setting of 10, LargeChange reads
            // 10 and 9 < 10 disables scrolling, matching UpdateLayout's rule for laying out no
            // thumb.
            if (!Enabled || _maximum - _minimum < LargeChange)
            {
                _disabledScroll = true;
                active = PartState.Disabled;
                track = PartState.Disabled;
                lowerTrack = PartState.Disabled;
                upperTrack = PartState.Disabled;
                lower = PartState.Disabled;
                upper = PartState.Disabled;
            }
            else
            {
                _disabledScroll = false;
                if (_activeBounds.Contains(pt))
                {
                    active = PartState.Hover;
                    track = PartState.Hover;
                    lowerTrack = PartState.Hover;
                    upperTrack = PartState.Hover;
                    lower = PartState.Hover;
                    upper = PartState.Hover;
                }
                var lowerBounds = _lowerArrBounds;
                var upperBounds = _upperArrBounds;
                if (lowerBounds.Contains(pt))
                {
                    lower = PartState.Hot;
                }
                else if (upperBounds.Contains(pt))
                {
                    upper = PartState.Hot;
                }
                else if (_thumbVisible)
                {
                    var thumbActive = _thumbActiveBounds;
                    if (thumbActive.Contains(pt))
                    {
                        active = PartState.Hot;
                    }
                    else
                    {
                        Rectangle lowerTrackRect, upperTrackRect;
                        if (!_vertical)
                        {
                            lowerTrackRect = new Rectangle(lowerBounds.Right, lowerBounds.Top, thumbActive.Left - lowerBounds.Right, lowerBounds.Height);
                            upperTrackRect = new Rectangle(thumbActive.Right, lowerBounds.Top, upperBounds.Left - thumbActive.Right, lowerBounds.Height);
                        }
                        else
                        {
                            lowerTrackRect = new Rectangle(lowerBounds.Left, lowerBounds.Bottom, lowerBounds.Width, thumbActive.Top - lowerBounds.Bottom);
                            upperTrackRect = new Rectangle(lowerBounds.Left, thumbActive.Bottom, lowerBounds.Width, upperBounds.Top - thumbActive.Bottom);
                        }
                        if (lowerTrackRect.Contains(pt))
                        {
                            lowerTrack = PartState.Hot;
                        }
                        else if (upperTrackRect.Contains(pt))
                        {
                            upperTrack = PartState.Hot;
                        }
                    }
                }
            }

            // Thumb and track-piece states are compared only while a thumb is visible. When
            // anything changed, all six states are stored.
            if (lower != _lowerArrState || upper != _upperArrState || track != _trackState ||
                _thumbVisible && (active != _thumbState || lowerTrack != _lowerTrackState || upperTrack != _upperTrackState))
            {
                _thumbState = active;
                _trackState = track;
                _lowerTrackState = lowerTrack;
                _upperTrackState = upperTrack;
                _lowerArrState = lower;
                _upperArrState = upper;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places the thumb along the track in proportion to the value and returns true if it
        /// moved. p is the value's share of the reachable range, capped at 1 because Value may
        /// exceed Maximum - LargeChange + 1. For range 0..99, LargeChange 10 and value 45, p = 45 /
        /// 90 = 0.5. With a 234-pixel bar, 17-pixel arrows and a 20-pixel thumb, (234 - 34 - 20) *
        /// 0.5 = 90, so the thumb starts 107 pixels from the left.
        /// </summary>
        internal bool UpdateThumbPosition()
        {
            var bounds = _activeBounds;

            double p = Math.Min(1, (_value - _minimum) / (double)(_maximum - _minimum - _largeChange + 1));
            bool changed = false;

            if (!_vertical)
            {
                var arrowWidth = _lowerArrBounds.Width;
                var x = _thumbActiveBounds.X;
                // offs keeps the drawn thumb's padding offset, so both thumb rectangles move
                // together.
                var offs = _thumbBounds.X - x;
                var range = (int)((bounds.Width - arrowWidth - arrowWidth - _thumbActiveBounds.Width) * p + 0.5);
                int xp;
                // A right-to-left horizontal bar measures the same offset from the right end, so
                // the minimum value puts the thumb at the right.
                if (RightToLeft != RightToLeft.Yes)
                {
                    xp = bounds.X + arrowWidth + range;
                }
                else
                {
                    xp = bounds.Right - arrowWidth - range - _thumbActiveBounds.Width;
                }
                if (x != xp)
                {
                    _thumbActiveBounds.X = xp;
                    _thumbBounds.X = xp + offs;
                    changed = true;
                }
            }
            else
            {
                var arrowHeight = _lowerArrBounds.Height;
                var y = _thumbActiveBounds.Y;
                var offs = _thumbBounds.Y - y;
                var range = (int)((bounds.Height - arrowHeight - arrowHeight - _thumbActiveBounds.Height) * p + 0.5);
                // Vertical bars measure from the top regardless of RightToLeft.
                var yp = bounds.Y + arrowHeight + range;
                if (y != yp)
                {
                    _thumbActiveBounds.Y = yp;
                    _thumbBounds.Y = yp + offs;
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Handles a left press inside the active area of an enabled bar and returns whether it was
        /// taken. Arrow and track presses scroll one step right away and start the repeat timer
        /// with FirstScrollDelay. A thumb press records the drag origin and raises ThumbTrack.
        /// </summary>
        private bool ProcessMouseDown(MouseEventArgs e)
        {
            var p = e.Location;

            if (e.Button != System.Windows.Forms.MouseButtons.Left || _disabledScroll || !_activeBounds.Contains(p))
            {
                return false;
            }

            // Stops repeating from any earlier press before the new part is chosen.
            _timer.Enabled = false;
            _autoScrollPart = SBPart.None;

            // Hover states are first taken from the press point; the pressed part's state is then
            // overwritten to Pressed.
            var changed = UpdatePartStates(p);

            var processed = false;
            var lower = _lowerArrBounds;
            var upper = _upperArrBounds;

            if (lower.Contains(p))
            {
                _pressedPart = SBPart.LowerArrow;
                _lowerArrState = PartState.Pressed;
                // PerformClick redraws by itself when the thumb moved; otherwise this redraw shows
                // the pressed button.
                if (!PerformClick())
                {
                    Redraw(true);
                }
                // Intervals from the style are raised to at least 10 ms.
                _timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
                _timer.Enabled = true;
                processed = true;
            }
            else if (upper.Contains(p))
            {
                _pressedPart = SBPart.UpperArrow;
                _upperArrState = PartState.Pressed;
                if (!PerformClick())
                {
                    Redraw(true);
                }
                _timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
                _timer.Enabled = true;
                processed = true;
            }
            else if (_thumbVisible)
            {
                var thumb = _thumbActiveBounds;
                if (thumb.Contains(p))
                {
                    _pressedPart = SBPart.Thumb;
                    _thumbState = PartState.Pressed;
                    _thumbClickXY = p;
                    _thumbClickAB = _thumbActiveBounds.Location;
                    // The starting value is capped at the highest reachable value, so a Value set
                    // beyond it does not shift the drag.
                    _thumbValue = _value;
                    var max = _maximum - _largeChange + 1;
                    if (_thumbValue > max)
                    {
                        _thumbValue = max;
                    }
                    // ThumbTrack is raised with an unchanged value to mark the start of the drag.
                    var se = new ScrollEventArgs(ScrollEventType.ThumbTrack, _value, _value, _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
                    RaiseScroll(se);
                    Redraw(true);

                    processed = true;
                }
                else
                {
                    Rectangle lowerTrack, upperTrack;
                    if (!_vertical)
                    {
                        lowerTrack = new Rectangle(lower.Right, lower.Top, thumb.Left - lower.Right, lower.Height);
                        upperTrack = new Rectangle(thumb.Right, lower.Top, upper.Left - thumb.Right, lower.Height);
                    }
                    else
                    {
                        lowerTrack = new Rectangle(lower.Left, lower.Bottom, lower.Width, thumb.Top - lower.Bottom);
                        upperTrack = new Rectangle(lower.Left, thumb.Bottom, lower.Width, upper.Top - thumb.Bottom);
                    }
                    if (lowerTrack.Contains(p))
                    {
                        _pressedPart = SBPart.LowerTrack;
                        _lowerTrackState = PartState.Pressed;
                        if (!PerformClick())
                        {
                            Redraw(true);
                        }
                        _timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
                        _timer.Enabled = true;
                        processed = true;
                    }
                    else if (upperTrack.Contains(p))
                    {
                        _pressedPart = SBPart.UpperTrack;
                        _upperTrackState = PartState.Pressed;
                        if (!PerformClick())
                        {
                            Redraw(true);
                        }
                        _timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
                        _timer.Enabled = true;
                        processed = true;
                    }
                }
            }
            else
            {
                // With no thumb but scrolling enabled, a press between the arrows counts as a
                // thumb press that does nothing, so ProcessMouseUp still takes the release.
                _pressedPart = SBPart.Thumb;
                processed = true;
            }

            // Redraws when the press changed hover states, even if no part was hit.
            if (changed)
            {
                Redraw(true);
            }

            return processed;
        }

        /// <summary>
        /// Ends a left-button press that ProcessMouseDown took and stops the repeat timer. A thumb
        /// drag ends with ThumbPosition and EndScroll, and the thumb then snaps to the position
        /// given by the final value. Arrow and track presses end with EndScroll. Returns true for
        /// every handled release, so MouseUp is not raised for it.
        /// </summary>
        private bool ProcessMouseUp(MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left || _pressedPart == SBPart.None)
            {
                return false;
            }

            _timer.Enabled = false;
            _autoScrollPart = SBPart.None;

            var scrollOrientation = _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll;

            if (_pressedPart == SBPart.Thumb)
            {
                _pressedPart = SBPart.None;
                if (_thumbVisible)
                {
                    RaiseScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, _value, _value, scrollOrientation));
                    RaiseScroll(new ScrollEventArgs(ScrollEventType.EndScroll, _value, _value, scrollOrientation));
                    // During the drag the thumb follows the pointer pixel by pixel, so the rounded
                    // value may map to a slightly different position. Update paints that position
                    // before this method returns.
                    if (UpdateThumbPosition())
                    {
                        Redraw(true);
                        Update();
                    }
                }
            }

            // States are recomputed from the release point, which clears Pressed.
            var changed = UpdatePartStates(e.Location);

            switch (_pressedPart)
            {
                case SBPart.LowerArrow:
                case SBPart.LowerTrack:
                case SBPart.UpperTrack:
                case SBPart.UpperArrow:
                    _pressedPart = SBPart.None;
                    RaiseScroll(new ScrollEventArgs(ScrollEventType.EndScroll, _value, _value, scrollOrientation));
                    break;
            }

            if (changed)
            {
                Redraw(false);
            }

            return true;
        }

        /// <summary>
        /// Without buttons it only tracks hover. With the left button held on an arrow or track
        /// piece, the part shows Pressed while the pointer is over it and Hot after the pointer
        /// leaves. With the thumb held, the thumb moves by the drag distance, and that distance is
        /// converted into a value change.
        /// </summary>
        internal void ProcessMouseMove(MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.None)
            {
                if (UpdatePartStates(e.Location))
                {
                    Redraw(false);
                }
                return;
            }

            if (e.Button != System.Windows.Forms.MouseButtons.Left || _pressedPart == SBPart.None)
            {
                return;
            }

            var p = e.Location;

            switch (_pressedPart)
            {
                case SBPart.LowerArrow:
                {
                    var newState = _lowerArrBounds.Contains(p) ? PartState.Pressed : PartState.Hot;
                    if (newState != _lowerArrState)
                    {
                        _lowerArrState = newState;
                        Redraw(false);
                    }
                    break;
                }
                case SBPart.UpperArrow:
                {
                    var newState = _upperArrBounds.Contains(p) ? PartState.Pressed : PartState.Hot;
                    if (newState != _upperArrState)
                    {
                        _upperArrState = newState;
                        Redraw(false);
                    }
                    break;
                }
                case SBPart.LowerTrack:
                {
                    // The track bounds are recomputed from the current thumb position, which moves
                    // as paging proceeds.
                    var newState = GetLowerTrackBounds().Contains(p) ? PartState.Pressed : PartState.Hot;
                    if (newState != _lowerTrackState)
                    {
                        _lowerTrackState = newState;
                        Redraw(false);
                    }
                    break;
                }
                case SBPart.UpperTrack:
                {
                    var newState = GetUpperTrackBounds().Contains(p) ? PartState.Pressed : PartState.Hot;
                    if (newState != _upperTrackState)
                    {
                        _upperTrackState = newState;
                        Redraw(false);
                    }
                    break;
                }
                case SBPart.Thumb:
                {
                    if (_thumbVisible)
                    {
                        int rdelta = 0;
                        // max is the highest reachable value, Maximum - LargeChange + 1.
                        int max = _maximum - _largeChange + 1;

                        var bounds = _activeBounds;
                        ScrollOrientation se;
                        if (!_vertical)
                        {
                            se = ScrollOrientation.HorizontalScroll;
                            // Moving more than MaxDistanceToThumb pixels across the bar drops the
                            // drag offset, so the thumb and value return to where the press
                            // started.
                            if (Math.Abs(e.Location.Y - _thumbClickXY.Y) <= MaxDistanceToThumb)
                            {
                                rdelta = e.Location.X - _thumbClickXY.X;
                            }
                            int arrowWidth = _lowerArrBounds.Width;
                            bounds.X += arrowWidth;
                            bounds.Width -= arrowWidth + arrowWidth;

                            // The new thumb position is the press-time position plus the drag
                            // distance, kept between the two arrows.
                            var pos = _thumbClickAB.X + rdelta;
                            if (pos < bounds.X)
                            {
                                pos = bounds.X;
                            }
                            if (pos + _thumbActiveBounds.Width > bounds.Right)
                            {
                                pos = bounds.Right - _thumbActiveBounds.Width;
                            }
                            if (pos != _thumbActiveBounds.X)
                            {
                                int offs = _thumbBounds.X - _thumbActiveBounds.X;
                                _thumbActiveBounds.X = pos;
                                _thumbBounds.X = pos + offs;
                                // The thumb is repainted at once without fading, and Update paints
                                // it before the value events are raised.
                                Redraw(true);
                                Update();
                            }
                            int range = bounds.Width - _thumbActiveBounds.Width;
                            // Pixels convert to values by the ratio of reachable values to free
                            // track pixels, rounded half away from zero. With range 0..99 and
                            // LargeChange 10 (max 90) and 180 free pixels, a 45-pixel drag gives
                            // 45 * 90 / 180 = 22.5, rounded to 23. The drag distance is used
                            // before any clamping, and the value is clamped afterwards.
                            var d = rdelta * (double)(max - _minimum) / range;
                            rdelta = (int)(d < 0 ? d - 0.5 : d + 0.5);
                            // In a right-to-left horizontal bar the value runs the other way, so
                            // the change is negated.
                            if (RightToLeft == RightToLeft.Yes)
                            {
                                rdelta = -rdelta;
                            }
                        }
                        else
                        {
                            se = ScrollOrientation.VerticalScroll;
                            if (Math.Abs(e.Location.X - _thumbClickXY.X) <= MaxDistanceToThumb)
                            {
                                rdelta = e.Location.Y - _thumbClickXY.Y;
                            }
                            int arrowHeight = _lowerArrBounds.Height;
                            bounds.Y += arrowHeight;
                            bounds.Height -= arrowHeight + arrowHeight;

                            var pos = _thumbClickAB.Y + rdelta;
                            if (pos < bounds.Y)
                            {
                                pos = bounds.Y;
                            }
                            if (pos + _thumbActiveBounds.Height > bounds.Bottom)
                            {
                                pos = bounds.Bottom - _thumbActiveBounds.Height;
                            }
                            if (pos != _thumbActiveBounds.Y)
                            {
                                int offs = _thumbBounds.Y - _thumbActiveBounds.Y;
                                _thumbActiveBounds.Y = pos;
                                _thumbBounds.Y = pos + offs;
                                Redraw(true);
                                Update();
                            }
                            int range = bounds.Height - _thumbActiveBounds.Height;
                            var d = rdelta * (double)(max - _minimum) / range;
                            rdelta = (int)(d < 0 ? d - 0.5 : d + 0.5);
                        }

                        // The field is set directly rather than through Value, so the thumb is not
                        // snapped to the value during the drag.
                        int v = _thumbValue + rdelta;
                        if (v < _minimum)
                        {
                            v = _minimum;
                        }
                        if (v > max)
                        {
                            v = max;
                        }

                        if (_value != v)
                        {
                            // ThumbTrack carries the old and new values and is raised before the
                            // field changes, so handlers that read Value see the old one.
                            RaiseScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, _value, v, se));
                            _value = v;
                            RaiseValueChanged();
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The first tick after a press ends the initial delay and switches to the repeat interval:
        /// SmallScrollInterval for arrows and LargeScrollInterval for track pieces; for any other
        /// part it stops the timer. Each tick clicks only while the pointer is inside the pressed
        /// part, so paging stops once the thumb reaches the pointer.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            var part = _pressedPart;
            if (_autoScrollPart == SBPart.None && part != SBPart.None)
            {
                _autoScrollPart = part;

                if (part == SBPart.LowerArrow || part == SBPart.UpperArrow)
                {
                    _timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.SmallScrollInterval]);
                }
                else if (part == SBPart.LowerTrack || part == SBPart.UpperTrack)
                {
                    _timer.Interval = Math.Max(10, _style.ConstSet[StyleConst.LargeScrollInterval]);
                }
                else
                {
                    _timer.Enabled = false;
                }
            }

            // The pointer position is read afresh on each tick, so holding the mouse still keeps
            // scrolling.
            var bounds = GetAutoScrollBounds();
            var pt = PointToClient(MousePosition);
            if (bounds.Contains(pt))
            {
                PerformClick();
            }
        }

        /// <summary>
        /// Applies one scroll step for the pressed part. Arrows move by SmallChange and track
        /// pieces by LargeChange, and the lower part moves toward Minimum except in a right-to-left
        /// horizontal bar, where the directions swap. Returns false and raises no event when the
        /// step is zero. Otherwise Scroll is raised even when the value is already at a limit.
        /// </summary>
        private bool PerformClick()
        {
            var offset = 0;
            var scrollEventType = ScrollEventType.EndScroll;
            // Right-to-left mirrors only horizontal bars.
            bool rtl = !_vertical && RightToLeft == RightToLeft.Yes;

            switch (_pressedPart)
            {
                case SBPart.LowerArrow:
                    if (!rtl)
                    {
                        scrollEventType = ScrollEventType.SmallDecrement;
                        offset = -SmallChange;
                    }
                    else
                    {
                        scrollEventType = ScrollEventType.SmallIncrement;
                        offset = SmallChange;
                    }
                    break;
                case SBPart.UpperArrow:
                    if (!rtl)
                    {
                        scrollEventType = ScrollEventType.SmallIncrement;
                        offset = SmallChange;
                    }
                    else
                    {
                        scrollEventType = ScrollEventType.SmallDecrement;
                        offset = -SmallChange;
                    }
                    break;
                case SBPart.LowerTrack:
                    if (!rtl)
                    {
                        scrollEventType = ScrollEventType.LargeDecrement;
                        offset = -LargeChange;
                    }
                    else
                    {
                        scrollEventType = ScrollEventType.LargeIncrement;
                        offset = LargeChange;
                    }
                    break;
                case SBPart.UpperTrack:
                    if (!rtl)
                    {
                        scrollEventType = ScrollEventType.LargeIncrement;
                        offset = LargeChange;
                    }
                    else
                    {
                        scrollEventType = ScrollEventType.LargeDecrement;
                        offset = -LargeChange;
                    }
                    break;
            }

            if (offset == 0)
            {
                return false;
            }

            // The result is clamped to Minimum..Maximum - LargeChange + 1 using the raw large
            // change. Value 85 with range 0..99 and LargeChange 10, plus a page of 10, gives 95,
            // which is clamped to 90.
            var val = _value + offset;
            if (val < _minimum)
            {
                val = _minimum;
            }
            var v = _maximum - _largeChange + 1;
            if (val > v)
            {
                val = v;
            }
            // NewValue is the clamped value; at a limit it equals OldValue.
            var args = new ScrollEventArgs(scrollEventType, _value, val, _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
            RaiseScroll(args);

            // Returns true only when the thumb moved and an immediate redraw was requested, so
            // callers know whether they still need to redraw.
            var redraw = false;
            if (val != _value)
            {
                _value = val;
                if (UpdateThumbPosition())
                {
                    Redraw(true);
                    redraw = true;
                }
                RaiseValueChanged();
            }

            return redraw;
        }

        /// <summary>
        /// Bounds of the part being auto-repeated. Any other part gets Rectangle.Empty, which
        /// contains no point, so Timer_Tick then never clicks.
        /// </summary>
        private Rectangle GetAutoScrollBounds()
        {
            switch (_autoScrollPart)
            {
                case SBPart.LowerArrow:
                    return _lowerArrBounds;
                case SBPart.UpperArrow:
                    return _upperArrBounds;
                case SBPart.LowerTrack:
                    return GetLowerTrackBounds();
                case SBPart.UpperTrack:
                    return GetUpperTrackBounds();
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Gap between the lower arrow and the thumb's active bounds along the bar. Its length is
        /// zero or less when the thumb touches the arrow, and it then contains no point.
        /// </summary>
        private Rectangle GetLowerTrackBounds()
        {
            var lower = _lowerArrBounds;
            if (!_vertical)
            {
                return new Rectangle(lower.Right, lower.Top, _thumbActiveBounds.Left - lower.Right, lower.Height);
            }
            else
            {
                return new Rectangle(lower.Left, lower.Bottom, lower.Width, _thumbActiveBounds.Top - lower.Bottom);
            }
        }

        /// <summary>
        /// Gap between the thumb's active bounds and the upper arrow, built the same way as the
        /// lower gap.
        /// </summary>
        private Rectangle GetUpperTrackBounds()
        {
            if (!_vertical)
            {
                return new Rectangle(_thumbActiveBounds.Right, _upperArrBounds.Top, _upperArrBounds.Left - _thumbActiveBounds.Right, _upperArrBounds.Height);
            }
            else
            {
                return new Rectangle(_upperArrBounds.Left, _thumbActiveBounds.Bottom, _upperArrBounds.Width, _upperArrBounds.Top - _thumbActiveBounds.Bottom);
            }
        }

        /// <summary>
        /// Hot marks the part under the pointer, Hover every other part while the pointer is in the
        /// active area, and Pressed the part held with the mouse.
        /// </summary>
        private enum PartState
        {
			Normal = 0,
            Hot = 1,
            Pressed = 2,
            Disabled = 3,
            Hover = 4,
        };

        /// <summary>
        /// Left, Right, Up and Down only select arrow theme states in GetPartState. LowerArrow
        /// through UpperArrow identify the pressed or auto-repeating part. Track is the undivided
        /// track shown without a thumb.
        /// </summary>
        private enum SBPart
        {
            None = 0,
            Left = 1,
            Right = 2,
            Up = 3,
            Down = 4,
            Thumb = 5,
            LowerArrow = 6,
            LowerTrack = 7,
            UpperTrack = 8,
            UpperArrow = 9,
            Track = 10,
        }
    }
}
