/*
 * Draws and drives a horizontal or vertical scroll bar in one of three ways: from a
 * ScrollBarStyle, through the native uxtheme scroll bar theme, or with classic ControlPaint calls.
 * Setters and mouse handlers only mark the layout or back buffer dirty and invalidate; OnPaint
 * then renders through _paintBuffer into a private bitmap, relaying out first when needed. With
 * smooth transitions on, OnPaint cross-fades that bitmap from the previous frame, paced by a
 * thread-pool timer that posts invalidations to the UI thread. Arrow and track presses step the
 * value and auto-repeat on a timer, thumb drags map pixels to values, and both raise Scroll and
 * ValueChanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1ScrollBar.Style;
using C1.Win.Themes.Shared;

namespace C1.Win.C1ScrollBar
{
    /// <summary>
    /// A Control that keeps a value, range and step sizes like a standard scroll bar but paints and
    /// hit-tests every part itself; the orientation is fixed at construction and the control is
    /// hidden from the toolbox. It implements IC1ThemeControl so a theme object can restyle it
    /// through ThemeChanged.
    /// </summary>
    [ToolboxItem(false)]
    public class C1ScrollBar : Control, IC1ThemeControl
    {
        /// <summary>
        /// Fill for track segments that are not pressed, used only by _paintRegular when neither
        /// styled nor native theme drawing applies.
        /// </summary>
        private static readonly Color cPageForeground = Color.FromArgb(unchecked((int)0xFFE9E7E3));
        /// <summary>
        /// Fill for a pressed track segment in _paintRegular, so the page area held down by the
        /// mouse differs from the other segment.
        /// </summary>
        private static readonly Color cPageBackground = Color.FromArgb(unchecked((int)0xFF15171B));
        /// <summary>
        /// Distance in pixels, measured across the bar, that the cursor may stray from where a
        /// thumb drag started; beyond it _mouseMove sets the drag offset to zero, so the thumb and
        /// value return to their drag-start values until the cursor comes back within range.
        /// </summary>
        private const int cContrastThreshold = 150;
        /// <summary>
        /// Brush, color, glyph and size set used by styled painting and by _updateLayout; any
        /// StyleChanged event on it forces a new layout. Disposed with the control.
        /// </summary>
        private ScrollBarStyle _style;
        /// <summary>
        /// Inner margin strip filled with the margin brush in styled mode; set to Rectangle.Empty
        /// in system style so nothing is filled there.
        /// </summary>
        private Rectangle _marginBounds;
        /// <summary>
        /// Client area minus margins, covering both arrows and the track; mouse presses outside it
        /// are ignored and hover states only apply inside it.
        /// </summary>
        private Rectangle _barBounds;
        /// <summary>
        /// The left arrow for horizontal bars and the top arrow for vertical ones; the Left/Right
        /// naming of bounds, states and parts follows this in both orientations.
        /// </summary>
        private Rectangle _arrowLeftBounds;
        /// <summary>
        /// The right arrow for horizontal bars and the bottom arrow for vertical ones.
        /// </summary>
        private Rectangle _arrowRightBounds;
        /// <summary>
        /// Full thumb slot including padding, also used as the split point between the two track
        /// segments in hit tests and styled painting.
        /// </summary>
        private Rectangle _thumbBounds;
        /// <summary>
        /// Thumb slot shrunk by the style paddings; the visible thumb is painted here, and its
        /// offset from _thumbBounds is kept whenever the thumb moves.
        /// </summary>
        private Rectangle _thumbInnerBounds;
        /// <summary>
        /// Visual state of each part, recomputed by _updateStates from the mouse position and
        /// overridden to Pressed by the mouse handlers; the paint routines and _themeState read
        /// them.
        /// </summary>
        private _StyleState _arrowLeftState;
        private _StyleState _arrowRightState;
        private _StyleState _trackLeftState;
        private _StyleState _trackRightState;
        private _StyleState _trackState;
        private _StyleState _thumbState;
        /// <summary>
        /// Converts Stopwatch ticks to 100-nanosecond units so timestamps can be compared with
        /// _animationDuration; stays 1.0 when Stopwatch is not high-resolution.
        /// </summary>
        private static double _tickScale = 1.0;
        /// <summary>
        /// Created on the first animated transition and kept until disposal; it ticks every 25 ms
        /// and never stops itself, relying on _invalidateCallback to do nothing when no fade runs.
        /// </summary>
        private System.Threading.Timer _animationTimer;
        /// <summary>
        /// Timestamp in 100-ns units at which the current cross-fade started.
        /// </summary>
        private long _animationStart;
        /// <summary>
        /// Fade length in 100-ns units, taken from the AnimationDuration style constant times
        /// 10000, so that constant is read as milliseconds.
        /// </summary>
        private long _animationDuration;
        /// <summary>
        /// Blend weight of the last frame written to the back buffer, from 1 to 256 where 256 means
        /// fully the new image; set to 256 when a fade starts.
        /// </summary>
        private uint _alpha;
        /// <summary>
        /// Pixels of the image on screen when the current fade began, the starting side of the
        /// blend.
        /// </summary>
        private int[] _fromPixels;
        /// <summary>
        /// Pixels of the newly rendered image that a fade moves toward.
        /// </summary>
        private int[] _toPixels;
        /// <summary>
        /// Pixels currently on screen: the blend result during a fade, otherwise the last rendered
        /// image. The three arrays swap roles instead of copying.
        /// </summary>
        private int[] _shownPixels;
        /// <summary>
        /// Bitmap-sized rectangle at the origin used for painting and LockBits; fixed when the
        /// bitmap is allocated.
        /// </summary>
        private Rectangle _bufferBounds;
        /// <summary>
        /// Premultiplied 32-bit bitmap holding the rendered control; disposed on resize or when
        /// SmoothTransitions changes, and reallocated at the next dirty paint.
        /// </summary>
        private Bitmap _backBuffer;
        /// <summary>
        /// UI-thread timer that auto-repeats arrow and track scrolling while the mouse button is
        /// held.
        /// </summary>
        private System.Windows.Forms.Timer _scrollTimer;
        /// <summary>
        /// Part for which the repeat timer has switched to its repeat interval; Nowhere until the
        /// first tick after a press.
        /// </summary>
        private _ScrollPart _timerPart;
        /// <summary>
        /// Part that got the left-button press; Nowhere when no press is active, which makes mouse
        /// up and drag handling ignore the mouse.
        /// </summary>
        private _ScrollPart _pressedPart;
        /// <summary>
        /// Cursor location, thumb location and starting value captured on thumb press; drag offsets
        /// are always measured from these, not from the previous move.
        /// </summary>
        private Point _dragStartPoint;
        private Point _dragStartThumb;
        private int _dragStartValue;
        /// <summary>
        /// Current value; the setters keep it between _minimum and _maximum, while scrolling and
        /// dragging clamp it to _maximum - _largeChange + 1.
        /// </summary>
        private int _value;
        private int _minimum;
        private int _maximum = 100;
        private int _smallChange = 1;
        private int _largeChange = 10;
        private bool _animating;
        private bool _vertical;
        /// <summary>
        /// Set when part rectangles must be recomputed; consumed by _paintBuffer on the next buffer
        /// repaint.
        /// </summary>
        private bool _layoutDirty = true;
        /// <summary>
        /// When set, the next buffer repaint replaces the image at once instead of fading; set
        /// initially, on becoming visible and on immediate invalidations, cleared by OnPaint.
        /// </summary>
        private bool _noTransition = true;
        /// <summary>
        /// Set when the back buffer content must be rerendered; OnPaint clears it before rendering
        /// so invalidations raised during paint set it again.
        /// </summary>
        private bool _bufferDirty = true;
        private bool _smoothTransitions = true;
        private bool _useSystemStyle;
        /// <summary>
        /// True when the layout found room and range for a thumb; false hides the thumb and treats
        /// the track as one segment.
        /// </summary>
        private bool _hasThumb;
        /// <summary>
        /// Set by _updateStates when the control is disabled or the range is smaller than
        /// LargeChange; blocks mouse presses and hides the thumb in painting.
        /// </summary>
        private bool _disabled;
        /// <summary>
        /// Set by _updateLayout when the bar cannot fit two arrows or is under 3 pixels thick; the
        /// part rectangles are then not updated and painting shows only the background.
        /// </summary>
        private bool _tooSmall;
        /// <summary>
        /// Whether the operating system reports visual theme support, checked once in the static
        /// constructor.
        /// </summary>
        private static bool _themesSupported;
        /// <summary>
        /// Key prefixes for reading theme values; each key is a group path, optionally a state
        /// segment, then a value name, such as the track's hot horizontal background.
        /// </summary>
        private const string cKeyRoot = "C1ScrollBar\\";
        private const string cKeyCommon = "C1ScrollBar\\Common\\";
        private const string cKeyTrack = "C1ScrollBar\\Track\\";
        private const string cKeyButtons = "C1ScrollBar\\Buttons\\";
        private const string cKeyThumb = "C1ScrollBar\\Thumb\\";
        /// <summary>
        /// State segments inserted after the group prefix; the HotPressed segment feeds the Pressed
        /// style entries.
        /// </summary>
        private const string cKeyDefault = "Default\\";
        private const string cKeyDisabled = "Disabled\\";
        private const string cKeyHot = "Hot\\";
        private const string cKeyPressed = "HotPressed\\";
        private const string cKeyHover = "Hover\\";

        #region Static initialization

        /// <summary>
        /// Runs once per type: records theme support and prepares the tick scale used for animation
        /// timestamps.
        /// </summary>
        static C1ScrollBar()
        {
            try
            {
                // Any failure of the feature query is swallowed and leaves theme support off, so
                // native theme drawing is never chosen.
                _themesSupported = OSFeature.Feature.IsPresent(OSFeature.Themes);
            }
            catch
            {
            }
            // Frequency is ticks per second, so 1e7 / Frequency gives 100-ns units per tick; for
            // example a 3,000,000 Hz counter gives a scale of about 3.33.
            if (Stopwatch.IsHighResolution)
                _tickScale = 1.0E7 / Stopwatch.Frequency;
        }

        /// <summary>
        /// Recomputed on every read, so a change of visual styles is picked up at the next paint;
        /// failing native calls yield false and lead to classic drawing.
        /// </summary>
        private static bool _isAppThemingActive
        {
            get
            {
                bool result = false;
                try
                {
                    result = _themesSupported && UnsafeNativeMethods.IsAppThemed() && UnsafeNativeMethods.IsThemeActive();
                }
                catch
                {
                }
                return result;
            }
        }
        #endregion
        #region Class implementation

        /// <summary>
        /// The orientation cannot change afterwards; every layout, hit test and paint branch reads
        /// _vertical.
        /// </summary>
        public C1ScrollBar(bool vertical)
        {
            this._vertical = vertical;

            // Initialize control styles:
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Opaque with AllPaintingInWmPaint means no background erase: OnPaint must cover the
            // whole client area, which it does by drawing the full back buffer.
            SetStyle(ControlStyles.Opaque, true);
            // Framework double buffering is off because the control already draws a complete
            // bitmap in one DrawImage call.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            // StandardClick is off, so clicks are not raised from mouse up; the control's own
            // mouse handlers do all interaction.
            SetStyle(ControlStyles.StandardClick, false);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.UseTextForAccessibility, false);
            TabStop = false;

            // Initialize style set:
            _style = new ScrollBarStyle();
            // Any change in the style set, such as sizes or brushes from a theme, invalidates the
            // layout and repaints without a fade.
            _style.StyleChanged += (s, e) => _invalidateLayout();

            // Initialize scroll repeat timer:
            _scrollTimer = new System.Windows.Forms.Timer();
            // The tick only steps while a part is pressed; _mouseDown enables the timer after the
            // first step and _mouseUp stops it.
            _scrollTimer.Tick += _scrollTimer_Tick;
        }

        /// <summary>
        /// Releases the repeat timer, the back buffer with its pixel arrays, the animation timer
        /// and the style, nulling each field; _invalidateCallback checks _animationTimer and stops
        /// posting once it is null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_scrollTimer != null)
                {
                    _scrollTimer.Dispose();
                    _scrollTimer = null;
                }
                _disposeBackBuffer();
                if (_animationTimer != null)
                {
                    _animationTimer.Dispose();
                    _animationTimer = null;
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
        /// Style objects read by styled painting; hidden from the designer and property grid, and
        /// ThemeChanged only changes its contents, never the instance.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScrollBarStyle Style => _style;

        /// <summary>
        /// Orientation chosen in the constructor; read-only.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool VerticalScroll => _vertical;

        /// <summary>
        /// When true, painting uses the native theme if active and classic drawing otherwise, and
        /// layout takes arrow and thumb sizes from system metrics; changing it relayouts and
        /// repaints at once.
        /// </summary>
        [DefaultValue(false)]
        public bool UseSystemStyle
        {
            get => _useSystemStyle;
            set
            {
                if (_useSystemStyle == value)
                    return;
                _useSystemStyle = value;
                _invalidateLayout();
            }
        }

        /// <summary>
        /// The back buffer is dropped because the pixel arrays are only allocated with the bitmap
        /// when transitions are on; the next paint rebuilds both to match the new setting.
        /// </summary>
        [DefaultValue(true)]
        public bool SmoothTransitions
        {
            get => _smoothTransitions;
            set
            {
                if (_smoothTransitions == value)
                    return;
                _smoothTransitions = value;
                _disposeBackBuffer();
                _invalidateBackBuffer(true);
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside Minimum..Maximum. Setting it raises only
        /// ValueChanged, not Scroll, and moves the thumb only when the handle exists and the
        /// control is visible; otherwise the next layout places it.
        /// </summary>
        [Bindable(true)]
        [DefaultValue(0)]
        public int Value
        {
            get => _value;
            set
            {
                if (_value == value)
                    return;
                if (value < _minimum || value > _maximum)
                    throw new ArgumentOutOfRangeException("Value");
                _value = value;
                // The repaint is immediate, without fade, and only when the thumb rectangle
                // actually moved.
                if (IsHandleCreated && Visible && _updateThumbBounds())
                {
                    _updateStates(false);
                    _invalidateBackBuffer(true);
                }
                _onValueChanged();
            }
        }

        /// <summary>
        /// Raising Minimum above Maximum also raises Maximum, and a value below the new minimum is
        /// lifted first; for example min 0, max 20, value 5, then Minimum = 30 sets max 30 and
        /// value 30 before min becomes 30.
        /// </summary>
        [DefaultValue(0)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Minimum
        {
            get => _minimum;
            set
            {
                if (_minimum == value)
                    return;
                if (_maximum < value)
                    _maximum = value;
                // Value goes through its setter, which still checks against the old _minimum and
                // the already adjusted _maximum, so it passes and raises ValueChanged.
                if (_value < value)
                    Value = value;
                _minimum = value;
                // Forced state update, because a range change can enable or disable the bar even
                // while a mouse button is down.
                _updateStates(true);
                _invalidateLayout();
            }
        }

        /// <summary>
        /// Mirror of Minimum: lowering Maximum below Minimum also lowers Minimum, and a value above
        /// the new maximum is pulled down through the Value setter first.
        /// </summary>
        [DefaultValue(100)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Maximum
        {
            get => _maximum;
            set
            {
                if (_maximum == value)
                    return;
                if (_minimum > value)
                    _minimum = value;
                if (_value > value)
                    Value = value;
                _maximum = value;
                _updateStates(true);
                _invalidateLayout();
            }
        }

        /// <summary>
        /// The returned value never exceeds the stored large change; for example SmallChange 20
        /// with LargeChange 10 reads back 10. Negative input throws; zero is accepted and makes
        /// arrow presses do nothing, since _performScrolling returns on a zero offset.
        /// </summary>
        [DefaultValue(1)]
        public int SmallChange
        {
            get => Math.Min(_smallChange, _largeChange);
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("SmallChange");
                _smallChange = value;
            }
        }

        /// <summary>
        /// Read back capped at the range plus one: with Minimum 0, Maximum 5 and LargeChange 10 the
        /// property returns 6, which also makes _updateStates disable the bar since 5 &lt; 6.
        /// </summary>
        [DefaultValue(10)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int LargeChange
        {
            get => Math.Min(_largeChange, _maximum - _minimum + 1);
            set
            {
                // Negative input throws, zero becomes 1, and the stored value is kept even when
                // larger than the range.
                if (value <= 0)
                    if (value < 0)
                        throw new ArgumentOutOfRangeException("LargeChange");
                    else
                        value = 1;
                if (_largeChange == value)
                    return;
                _largeChange = value;
                _updateStates(true);
                _invalidateLayout();
            }
        }

        /// <summary>
        /// Raised for arrow and track steps, thumb tracking and release, and EndScroll; for arrow
        /// and track steps the handler may change NewValue and that value is applied.
        /// </summary>
        public event EventHandler<ScrollEventArgs> Scroll;

        protected virtual void OnScroll(ScrollEventArgs e)
        {
            if (Scroll != null)
                Scroll(this, e);
        }
        /// <summary>
        /// Entry point used by the mouse logic; drops events once the control is disposed.
        /// </summary>
        internal void _onScroll(ScrollEventArgs a)
        {
            if (IsDisposed)
                return;
            OnScroll(a);
        }

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
        /// <summary>
        /// Raises ValueChanged unless disposed; called by the Value setter, by arrow and track
        /// steps and by thumb drags.
        /// </summary>
        internal void _onValueChanged()
        {
            if (IsDisposed)
                return;
            OnValueChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Restores the thickness to the system scroll bar size: width for vertical bars, height
        /// for horizontal ones.
        /// </summary>
        public void ResetThickness()
        {
            if (_vertical)
                Width = SystemInformation.VerticalScrollBarWidth;
            else
                Height = SystemInformation.HorizontalScrollBarHeight;
        }

        #endregion
        #region Animation

        /// <summary>
        /// Monotonic time in 100-ns units, used only to measure fade progress.
        /// </summary>
        private static long _getTimestamp()
        {
            return (long)(Stopwatch.GetTimestamp() * _tickScale);
        }

        /// <summary>
        /// Drops the bitmap and the three pixel arrays together so OnPaint reallocates them with
        /// matching sizes; does nothing when no bitmap exists.
        /// </summary>
        private void _disposeBackBuffer()
        {
            // Dispose backBuffer images if allocated before
            if (_backBuffer != null)
            {
                _fromPixels = null;
                _toPixels = null;
                _shownPixels = null;
                _backBuffer.Dispose();
                _backBuffer = null;
            }
        }

        /// <summary>
        /// Blends each pixel of _fromPixels toward _toPixels with weight a out of 257 into
        /// _shownPixels, per color channel, and forces alpha to opaque. Weights u0 = 257 - a and a
        /// always add to 257, so a channel of 255 on both sides gives 255 * 257 = 65535, whose high
        /// byte is 255 again. Example: a = 129, a channel of 0 in the old frame and 255 in the new
        /// gives (0 * 128 + 255 * 129) &gt;&gt; 8 = 128. All three arrays must have the bitmap's
        /// length.
        /// </summary>
        private unsafe void _interpolateBackBuffer(uint a)
        {
            // Interpolate between _fromPixels and _toPixels
            int count = _shownPixels.Length;
            // Pinning keeps the three arrays from moving while raw pointers walk them.
            fixed(int * ptr0 = &_fromPixels[0],ptr1 = &_toPixels[0],ptr2 = &_shownPixels[0])
            {
                uint* p0 = (uint *)ptr0, p1 = (uint *)ptr1, p2 = (uint *)ptr2;
                uint u0 = 257 - a;
                for (int i = 0; i < count; i++)
                {
                    uint v0 = *p0;
                    uint v1 = *p1;
                    // Each channel is multiplied in place so its product lands one byte higher;
                    // the mask keeps that high byte, and the final shift right by 8 moves all
                    // three back. Red at bits 16..23 times at most 257 stays below 2^32, so no
                    // product overflows.
                    uint v2 = ((v0 & 0xFF0000) * u0 + (v1 & 0xFF0000) * a) & 0xFF000000;
                    v2 |= ((v0 & 0xFF00) * u0 + (v1 & 0xFF00) * a) & 0xFF0000;
                    v2 |= ((v0 & 0xFF) * u0 + (v1 & 0xFF) * a) & 0xFF00;
                    *p2 = (v2 >> 8) | 0xFF000000;
                    ++p0;
                    ++p1;
                    ++p2;
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every 25 ms and posts to the UI SynchronizationContext
        /// captured when the timer was created, since Invalidate must run on the control's thread.
        /// With no context captured, nothing is posted.
        /// </summary>
        private void _invalidateCallback(object state)
        {
            if (state != null && _animationTimer != null)
            {
                try
                {
                    ((SynchronizationContext)state).Post((obj) =>
                    {
                        // Checked on the UI thread when the post runs, because the fade may have
                        // ended or the control been disposed since posting.
                        if (_animating && !IsDisposed)
                            Invalidate(false);
                    }, null);
                }
                catch(Exception)
                {
                }
            }
        }

        #endregion
        #region Utilities

        /// <summary>
        /// Two phases: when the buffer is dirty, rerender into the bitmap and, if fading, capture
        /// the old frame; then, unless a fade just started, advance the fade and draw the bitmap.
        /// Each drawn frame covers the full client area, which the Opaque style requires.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            var clientBounds = ClientRectangle;
            var bufferLength = clientBounds.Width * clientBounds.Height;
            bool suppressBlend = false;

            // The flag is cleared before rendering so an invalidation raised during rendering
            // schedules another pass.
            if (_bufferDirty)
            {
                // Back buffer must be updated, check it and model rectangle allocated
                _bufferDirty = false;
                // The bitmap lives until a resize or a SmoothTransitions change disposes it; pixel
                // arrays exist only if transitions were on at allocation.
                if (_backBuffer == null)
                {
                    _bufferBounds = new Rectangle(0, 0, clientBounds.Width, clientBounds.Height);
                    _backBuffer = new Bitmap(clientBounds.Width, clientBounds.Height, PixelFormat.Format32bppPArgb);
                    if (_smoothTransitions)
                    {
                        _fromPixels = new int[bufferLength];
                        _toPixels = new int[bufferLength];
                        _shownPixels = new int[bufferLength];
                    }
                }

                // Snap case: layout changes, visibility, enable changes and value moves repaint
                // instantly, and any fade in progress is dropped.
                if (_noTransition || !_smoothTransitions)
                {
                    // The animation not needed actually, just clean up the flags
                    _noTransition = false;
                    _animating = false;
                }
                else if (!_animating || _alpha < 256)
                {
                    // A fade starts only when none is running or the running one has already shown
                    // a blended frame; a second change before the first blend just replaces the
                    // target image. The timer is created once and then keeps ticking.
                    if (_animationTimer == null)
                        _animationTimer = new System.Threading.Timer(_invalidateCallback,
                            SynchronizationContext.Current, 25, 25);

                    // The fade is timed from this paint.
                    _animationStart = _getTimestamp();

                    // Swap backbuffers
                    (_fromPixels, _shownPixels) = (_shownPixels, _fromPixels);

                    // The shown pixels just became the fade's starting image; drawing the bitmap,
                    // which still holds that frame, leaves the screen unchanged for this paint.
                    e.Graphics.DrawImage(_backBuffer, clientBounds.X, clientBounds.Y,
                        clientBounds.Width, clientBounds.Height);

                    // Start animation, reset the alpha level
                    _alpha = 256;
                    // From here on, rendered output goes to _toPixels instead of _shownPixels.
                    _animating = true;
                    // The old frame was drawn above, so this paint skips the blend step; the
                    // timer's next invalidation starts blending.
                    suppressBlend = true;
                }

                // Draw background to the back buffer
                using (var g = Graphics.FromImage(_backBuffer))
                    _paintBuffer(g, _bufferBounds);

                // Bitmap pixels are copied out so the blend can work on plain arrays; without
                // transitions the arrays are null and the bitmap is drawn as rendered.
                if (_smoothTransitions)
                {
                    // Save resulting image to the back buffer
                    var bits = _backBuffer.LockBits(_bufferBounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
                    // While fading, the new image is the target; otherwise it is what is shown.
                    Marshal.Copy(bits.Scan0, _animating ? _toPixels : _shownPixels, 0, bufferLength);
                    _backBuffer.UnlockBits(bits);
                }
            }

            // Step the animation
            if (!suppressBlend)
            {
                // Fade weight: alpha = round(elapsed * 255 / duration) + 1, from 1 at the start to
                // 256 at the end. Example: a 2,000,000-unit (200 ms) fade at 1,000,000 units
                // elapsed gives 127.5 + 0.5 = 128, plus 1 = 129, about half way.
                if (_animating)
                {
                    // Compute alpha level, in range [0, 256]
                    var alpha = (uint)(((_getTimestamp() - _animationStart) * 255 / (double)_animationDuration) + 0.5) + 1;
                    // Fade over: the target array becomes the shown one and the fade stops; the
                    // previous shown array is reused as the next target.
                    if (alpha >= 256)
                    {
                        // Animation complete, display the new image
                        (_toPixels, _shownPixels) = (_shownPixels, _toPixels);
                        _animating = false;
                    }
                    else if (_alpha != alpha)
                    {
                        // Interpolate, convert back to pixels length
                        _interpolateBackBuffer(alpha);
                    }
                    // The bitmap is only rewritten when the weight changed, so timer paints that
                    // land in the same step reuse it.
                    if (_alpha != alpha)
                    {
                        // Save interpolated image to the back buffer
                        _alpha = alpha;
                        var bits = _backBuffer.LockBits(_bufferBounds, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
                        Marshal.Copy(_shownPixels, 0, bits.Scan0, bufferLength);
                        _backBuffer.UnlockBits(bits);
                    }
                }
                // Guards paints that arrive before any bitmap was allocated.
                if (_backBuffer != null)
                    e.Graphics.DrawImage(_backBuffer, clientBounds.X, clientBounds.Y, clientBounds.Width, clientBounds.Height);
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Becoming visible forces relayout and an unfaded repaint, since the value may have
        /// changed while hidden without moving the thumb.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                _layoutDirty = true;
                _noTransition = true;
                _bufferDirty = true;
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// The bitmap and arrays depend on the client size, so they are dropped and recreated at
        /// the next paint.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            _disposeBackBuffer();
            _invalidateLayout();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// A forced state update turns every part Disabled or back; repaint without fade.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            _updateStates(true);
            _invalidateBackBuffer(true);
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Right-to-left swaps the vertical margin side and mirrors horizontal thumb placement, so
        /// layout is recomputed.
        /// </summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            _invalidateLayout();
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// DPI or font scaling leaves the thickness alone; only the length along the bar is scaled.
        /// </summary>
        protected override Rectangle GetScaledBounds(Rectangle bounds, SizeF factor, BoundsSpecified specified)
        {
            // Control thickness is fixed by definition: vertical or horizontal scrollbar,
            // preserve it from scaling:
            if (_vertical)
                specified &= ~BoundsSpecified.Width;
            else
                specified &= ~BoundsSpecified.Height;
            return base.GetScaledBounds(bounds, factor, specified);
        }

        /// <summary>
        /// Handles two window messages before the base class.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0014 /* erase background */:
                    // Reports the background as erased so Windows does not clear it; OnPaint
                    // covers the full area, avoiding flicker.
                    m.Result = new IntPtr(1);
                    return;

                case 0x031A /* theme changed */:
                    _invalidateLayout();
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// The base handler, and so MouseDown subscribers, only run when the press was not consumed
        /// as a scroll bar interaction.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!IsDisposed && !_mouseDown(e))
                base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!IsDisposed && !_mouseUp(e))
                base.OnMouseUp(e);
        }

        /// <summary>
        /// Entering or leaving updates hover states, skipped while a button is held, and fades the
        /// change in.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            if (!IsDisposed)
            {
                if (_updateStates(false))
                    _invalidateBackBuffer(false);
                base.OnMouseEnter(e);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (!IsDisposed)
            {
                if (_updateStates(false))
                    _invalidateBackBuffer(false);
                base.OnMouseLeave(e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!IsDisposed)
            {
                // Drives hover tracking and dragging before the base event is raised.
                _mouseMove(e);
                base.OnMouseMove(e);
            }
        }

        /// <summary>
        /// Marks both the layout and the buffer dirty and repaints without fade; used for any
        /// change that affects part sizes.
        /// </summary>
        private void _invalidateLayout()
        {
            _layoutDirty = true;
            _invalidateBackBuffer(true);
        }

        /// <summary>
        /// immediate = true repaints without fade; false lets OnPaint cross-fade, used for hover
        /// and pressed-look changes. Once set, _noTransition stays until the next dirty paint, so
        /// one immediate request among several makes the whole repaint snap.
        /// </summary>
        private void _invalidateBackBuffer(bool immediate)
        {
            _bufferDirty = true;
            _noTransition |= immediate;
            Invalidate(false);
        }

        /// <summary>
        /// Renders a full frame: relayout if dirty, then pick styled, native or classic drawing.
        /// Styled drawing is used whenever UseSystemStyle is false, regardless of OS theming.
        /// </summary>
        internal void _paintBuffer(Graphics g, Rectangle clientBounds)
        {
            // Update model, another set of boundaries
            if (_layoutDirty)
            {
                _layoutDirty = false;
                _updateLayout(g, clientBounds);
            }

            if (!_useSystemStyle)
            {
                // The ScrollBar is styled by internal ScrollBarStyle
                _paintStyled(g, clientBounds);
                return;
            }
            if (_isAppThemingActive)
            {
                // Render model by native Windows ScrollBar theme
                _paintNative(g, clientBounds);
                return;
            }
            // Render model by classic drawing functions
            _paintRegular(g, clientBounds);
        }

        /// <summary>
        /// Computes all part rectangles from the client area. Styled mode takes DPI-scaled sizes
        /// from the style and carves out margins; system mode uses system metrics with no margins
        /// or padding. It then checks the minimum size, places arrows at both ends and, when the
        /// range allows, sizes the thumb in proportion to LargeChange and positions it from the
        /// value.
        /// </summary>
        private void _updateLayout(Graphics g, Rectangle clientBounds)
        {
            var style = _style;
            int arrowSize;
            int minThumbSize;
            int paddingAlong = 0;
            int paddingAside = 0;

            // Margins: MarginAlong at both ends of the bar, MarginInner on the side facing the
            // content, MarginOuter on the other side. _marginBounds starts as the full client area
            // and is narrowed to the inner strip.
            if (!_useSystemStyle)
            {
                _marginBounds = clientBounds;
                // Compute margins & sizes, scaled by DPI:
                var ys = g.DpiY / 96.0f;
                // Sizes are style values at 96 DPI scaled by DpiY / 96; margins and padding round
                // down unless within 0.1 of the next integer, while button and thumb sizes round
                // to nearest. Example at 144 DPI: a margin of 3 gives 4.5 + 0.1 = 4, a button size
                // of 17 gives 25.5 + 0.5 = 26.
                var trackMargin = (int)(ys * style.ConstSet[StyleConst.MarginAlong] + 0.1f);
                var innerMargin = (int)(ys * style.ConstSet[StyleConst.MarginInner] + 0.1f);
                var outerMargin = (int)(ys * style.ConstSet[StyleConst.MarginOuter] + 0.1f);
                // Arrow and minimum thumb sizes never go below 3 pixels.
                arrowSize = Math.Max(3, (int)(ys * style.ConstSet[StyleConst.ButtonSize] + 0.5f));
                minThumbSize = Math.Max(3, (int)(ys * style.ConstSet[StyleConst.MinThumbSize] + 0.5f));
                paddingAlong = (int)(ys * style.ConstSet[StyleConst.ThumbPaddingAlong] + 0.1f);
                paddingAside = (int)(ys * style.ConstSet[StyleConst.ThumbPaddingAside] + 0.1f);
                // The minimum thumb size covers the visible thumb, so the along padding on both
                // sides is added to get the slot size.
                minThumbSize += paddingAlong * 2;
                // Reserve space for margins
                if (!_vertical)
                {
                    // Top:
                    _marginBounds.Height = innerMargin;
                    // Left and right:
                    clientBounds.X += trackMargin;
                    // Horizontal: the inner margin strip runs along the top; the bar is shortened
                    // by MarginAlong at each end and thinned by both side margins.
                    clientBounds.Width -= trackMargin + trackMargin;
                    // Top and bottom:
                    clientBounds.Y += innerMargin;
                    clientBounds.Height -= innerMargin + outerMargin;
                }
                else
                {
                    // Inner edge:
                    _marginBounds.Width = innerMargin;
                    // Vertical: the inner strip sits on the left in left-to-right layouts and on
                    // the right in right-to-left ones.
                    clientBounds.Width -= innerMargin + outerMargin;
                    // Top and bottom:
                    clientBounds.Y += trackMargin;
                    clientBounds.Height -= trackMargin + trackMargin;
                    // Left edge:
                    if (RightToLeft != RightToLeft.Yes)
                        clientBounds.X += innerMargin;
                    else
                    {
                        clientBounds.X += outerMargin;
                        // In right-to-left mode the margin strip starts where the bar ends.
                        _marginBounds.X = clientBounds.Right;
                    }
                }
            }
            else
            {
                // Get desired size from system metrics
                _marginBounds = Rectangle.Empty;
                // System metrics are used as returned, with no DPI factor applied here.
                if (!_vertical)
                {
                    arrowSize = SystemInformation.HorizontalScrollBarArrowWidth;
                    minThumbSize = SystemInformation.HorizontalScrollBarThumbWidth;
                }
                else
                {
                    arrowSize = SystemInformation.VerticalScrollBarArrowHeight;
                    minThumbSize = SystemInformation.VerticalScrollBarThumbHeight;
                }
            }

            // Ensure space is sufficient
            _tooSmall = false;
            // Needs room for two full arrows and at least 3 pixels of thickness; otherwise the
            // later rectangles keep their previous values and painting shows only the background.
            if (!_vertical)
            {
                // Horizontal
                if (clientBounds.Width < arrowSize * 2 || clientBounds.Height < 3)
                {
                    // ScrollBar is too small for painting
                    _tooSmall = true;
                    return;
                }
            }
            else if (clientBounds.Height < arrowSize * 2 || clientBounds.Width < 3)
            {
                // ScrollBar is too small for painting
                _tooSmall = true;
                return;
            }

            // Bar rectangle after margins; used for hit testing and as the base for thumb
            // positions.
            _barBounds = clientBounds;

            // Compute arrow buttons
            bool hasThumb = false;
            if (!_vertical)
            {
                // Horizontal
                _arrowLeftBounds = new Rectangle(clientBounds.X, clientBounds.Y, arrowSize, clientBounds.Height);
                _arrowRightBounds = new Rectangle(clientBounds.Right - arrowSize, clientBounds.Y, arrowSize, clientBounds.Height);
                var range = _maximum - _minimum;
                // No thumb when LargeChange exceeds the range, the same condition under which
                // _updateStates disables the bar.
                if (range >= _largeChange)
                {
                    var innerBounds = clientBounds;
                    innerBounds.X += arrowSize;
                    innerBounds.Width -= arrowSize * 2;
                    // The thumb slot must be strictly shorter than the track between the arrows
                    // and leave at least 3 pixels of thickness after the aside padding.
                    if (innerBounds.Width > minThumbSize && innerBounds.Height >= paddingAside * 2 + 3)
                    {
                        // Compute thumb
                        hasThumb = true;
                        // Thumb length is proportional to LargeChange over range + 1, floored at
                        // the minimum. Example: Minimum 0, Maximum 100, LargeChange 10, 200-pixel
                        // track: 10 * 200 / 101 = 19.8, rounded to 20.
                        innerBounds.Width = Math.Max(minThumbSize, (int)(((double)_largeChange * (double)innerBounds.Width) / (range + 1) + 0.5));
                        // The slot is placed at the track start here; _updateThumbBounds below
                        // moves it to the value's position, keeping the inner offset.
                        _thumbBounds = innerBounds;
                        innerBounds.X += paddingAlong;
                        innerBounds.Width -= paddingAlong * 2;
                        innerBounds.Y += paddingAside;
                        innerBounds.Height -= paddingAside * 2;
                        _thumbInnerBounds = innerBounds;
                        _updateThumbBounds();
                    }
                }
            }
            else
            {
                // Vertical
                _arrowLeftBounds = new Rectangle(clientBounds.X, clientBounds.Y, clientBounds.Width, arrowSize);
                _arrowRightBounds = new Rectangle(clientBounds.X, clientBounds.Bottom - arrowSize, clientBounds.Width, arrowSize);
                var range = _maximum - _minimum;
                if (range >= _largeChange)
                {
                    var innerBounds = clientBounds;
                    innerBounds.Y += arrowSize;
                    innerBounds.Height -= arrowSize * 2;
                    if (innerBounds.Height > minThumbSize && innerBounds.Width >= paddingAside * 2 + 3)
                    {
                        // Compute thumb
                        hasThumb = true;
                        innerBounds.Height = Math.Max(minThumbSize, (int)(((double)_largeChange * (double)innerBounds.Height) / (range + 1) + 0.5));
                        _thumbBounds = innerBounds;
                        innerBounds.Y += paddingAlong;
                        innerBounds.Height -= paddingAlong * 2;
                        innerBounds.X += paddingAside;
                        innerBounds.Width -= paddingAside * 2;
                        _thumbInnerBounds = innerBounds;
                        _updateThumbBounds();
                    }
                }
            }
            _hasThumb = hasThumb;
            // Read on every layout, so a new animation duration from the style takes effect with
            // the next layout.
            _animationDuration = _style.ConstSet[StyleConst.AnimationDuration] * 10000L;

            // Refreshes states against the new rectangles unless a mouse button is held.
            _updateStates(false);
        }

        /// <summary>
        /// Paint order matters: background, margin strip, arrows, then the track under the thumb
        /// slot, the thumb over it, and the two track segments beside it. The track brush behind
        /// the slot shows through the thumb padding.
        /// </summary>
        private void _paintStyled(Graphics g, Rectangle clientBounds)
        {
            var isVertical = _vertical;
            var ownBrush = false;

            // Fill background
            var brush = _style.BrushSet.GetBrush(
                isVertical ? StyleBrush.VBackground : StyleBrush.HBackground, clientBounds);
            // Without a style background the control's BackColor fills; only that locally created
            // brush is disposed, style brushes are not disposed here.
            if (brush == null)
            {
                ownBrush = true;
                brush = new SolidBrush(BackColor);
            }
            g.FillRectangle(brush, clientBounds);
            if (ownBrush)
                brush.Dispose();

            // Fill margins
            clientBounds = _marginBounds;
            // The margin strip is filled only when it has area and the style provides a brush.
            if (clientBounds.Width > 0 && clientBounds.Height > 0)
            {
                brush = _style.BrushSet.GetBrush(
                    isVertical ? StyleBrush.VMarginInner : StyleBrush.HMarginInner, clientBounds);
                if (brush != null)
                    g.FillRectangle(brush, clientBounds);
            }

            // Arrow and track rectangles are not valid when too small, so painting stops after the
            // background.
            if (_tooSmall)
                return;

            // Fill up/down buttons
            _paintButton(g, _arrowLeftState, isVertical, false);
            _paintButton(g, _arrowRightState, isVertical, true);

            var arrowLeft = _arrowLeftBounds;
            var arrowRight = _arrowRightBounds;

            // Paint track and thumb
            int corners = _style.ConstSet[StyleConst.TrackCorners];
            // A disabled bar is drawn as arrows plus one track with no thumb, even if the layout
            // made a thumb slot.
            if (_hasThumb && !_disabled)
            {
                // Have Thumb with position
                var thumb = _thumbBounds;
                _paintTrack(g, _trackState, isVertical, thumb, corners);
                _paintThumb(g, isVertical, _style.ConstSet[StyleConst.ThumbCorners]);

                // Track segments lie between the arrows and the thumb slot; zero or negative
                // lengths, when the thumb touches an arrow, are skipped.
                if (!isVertical)
                {
                    // Horizontal ScrollBar
                    clientBounds = new Rectangle(arrowLeft.Right, arrowLeft.Top, thumb.Left - arrowLeft.Right, arrowLeft.Height);
                    if (clientBounds.Width > 0)
                        _paintTrack(g, _trackLeftState, isVertical, clientBounds, corners);

                    clientBounds = new Rectangle(thumb.Right, arrowLeft.Top, arrowRight.Left - thumb.Right, arrowLeft.Height);
                    if (clientBounds.Width > 0)
                        _paintTrack(g, _trackRightState, isVertical, clientBounds, corners);
                }
                else
                {
                    // Vertical ScrollBar
                    clientBounds = new Rectangle(arrowLeft.Left, arrowLeft.Bottom, arrowLeft.Width, thumb.Top - arrowLeft.Bottom);
                    if (clientBounds.Height > 0)
                        _paintTrack(g, _trackLeftState, isVertical, clientBounds, corners);

                    clientBounds = new Rectangle(arrowLeft.Left, thumb.Bottom, arrowLeft.Width, arrowRight.Top - thumb.Bottom);
                    if (clientBounds.Height > 0)
                        _paintTrack(g, _trackRightState, isVertical, clientBounds, corners);
                }
            }
            else
            {
                // Show without Thumb
                if (!isVertical)
                {
                    // Horizontal ScrollBar
                    clientBounds = new Rectangle(arrowLeft.Right, arrowLeft.Top, arrowRight.Left - arrowLeft.Right, arrowLeft.Height);
                    if (clientBounds.Width > 0)
                        _paintTrack(g, _trackState, isVertical, clientBounds, corners);
                }
                else
                {
                    // Vertical mode
                    clientBounds = new Rectangle(arrowLeft.Left, arrowLeft.Bottom, arrowLeft.Width, arrowRight.Top - arrowLeft.Bottom);
                    if (clientBounds.Height > 0)
                        _paintTrack(g, _trackState, isVertical, clientBounds, corners);
                }
            }
        }

        /// <summary>
        /// Chooses the track brush for the state and orientation; the remaining state, Hover, takes
        /// the hover brush. Nothing is drawn when the style has no brush for it, and segments are
        /// always filled as plain rectangular paths.
        /// </summary>
        private void _paintTrack(Graphics g, _StyleState trackState, bool isVertical, Rectangle bounds, int corners)
        {
            // Get track background brush
            StyleBrush styleBrush;
            switch (trackState)
            {
                case _StyleState.Normal:
                    styleBrush = isVertical ? StyleBrush.VTrackNormal : StyleBrush.HTrackNormal;
                    break;
                case _StyleState.Hot:
                    styleBrush = isVertical ? StyleBrush.VTrackHot : StyleBrush.HTrackHot;
                    break;
                case _StyleState.Pressed:
                    styleBrush = isVertical ? StyleBrush.VTrackPressed : StyleBrush.HTrackPressed;
                    break;
                case _StyleState.Disabled:
                    styleBrush = isVertical ? StyleBrush.VTrackDisabled : StyleBrush.HTrackDisabled;
                    break;
                default:
                    styleBrush = isVertical ? StyleBrush.VTrackHover : StyleBrush.HTrackHover;
                    break;
            }
            var brush = _style.BrushSet.GetBrush(styleBrush, bounds);
            if (brush == null)
                return;

            // Paint background
            using (var path = DrawUtil.CreatePath((Corners)0, false, bounds))
                g.FillPath(brush, path);
        }

        /// <summary>
        /// Draws one arrow button: state-specific background, one-pixel border, corner pixels for
        /// square buttons, and a centered arrow glyph colored for the state. Any state outside the
        /// four named ones uses the disabled set.
        /// </summary>
        private void _paintButton(Graphics g, _StyleState state, bool isVertical, bool isRight)
        {
            StyleBrush styleBrush;
            StyleColor styleBorder;
            StyleColor styleCorner;
            StyleColor styleGlyph;

            // Determine brushes, colors
            switch(state)
            {
                case _StyleState.Normal:
                    styleBrush = isVertical ? StyleBrush.VButtonNormal : StyleBrush.HButtonNormal;
                    styleBorder = StyleColor.ButtonBorderNormal;
                    styleCorner = StyleColor.ButtonCornerNormal;
                    styleGlyph = StyleColor.ArrowGlyphNormal;
                    break;
                case _StyleState.Hover:
                    styleBrush = isVertical ? StyleBrush.VButtonHover : StyleBrush.HButtonHover;
                    styleBorder = StyleColor.ButtonBorderHover;
                    styleCorner = StyleColor.ButtonCornerHover;
                    styleGlyph = StyleColor.ArrowGlyphHover;
                    break;
                case _StyleState.Hot:
                    styleBrush = isVertical ? StyleBrush.VButtonHot : StyleBrush.HButtonHot;
                    styleBorder = StyleColor.ButtonBorderHot;
                    styleCorner = StyleColor.ButtonCornerHot;
                    styleGlyph = StyleColor.ArrowGlyphHot;
                    break;
                case _StyleState.Pressed:
                    styleBrush = isVertical ? StyleBrush.VButtonPressed : StyleBrush.HButtonPressed;
                    styleBorder = StyleColor.ButtonBorderPressed;
                    styleCorner = StyleColor.ButtonCornerPressed;
                    styleGlyph = StyleColor.ArrowGlyphPressed;
                    break;
                default:
                    styleBrush = isVertical ? StyleBrush.VButtonDisabled : StyleBrush.HButtonDisabled;
                    styleBorder = StyleColor.ButtonBorderDisabled;
                    styleCorner = StyleColor.ButtonCornerDisabled;
                    styleGlyph = StyleColor.ArrowGlyphDisabled;
                    break;
            }

            // Compute bounds, corners
            var bounds = isRight ? _arrowRightBounds : _arrowLeftBounds;
            // Corners facing the track are zeroed so the button meets the track flat; for example
            // the bottom button of a vertical bar keeps only its bottom corners.
            var corners = (Corners)_style.ConstSet[StyleConst.ButtonCorners];
            if (isRight)
            {
                // It's R or B button
                if (isVertical)
                {
                    // Vertical scrollbar
                    corners.LeftTop = 0;
                    corners.RightTop = 0;
                }
                else
                {
                    // Horizontal scrollbar
                    corners.LeftTop = 0;
                    corners.LeftBottom = 0;
                }
            }
            else
            {
                // It's L or T button
                if (isVertical)
                {
                    // Vertical scrollbar
                    corners.LeftBottom = 0;
                    corners.RightBottom = 0;
                }
                else
                {
                    // Horizontal scrollbar
                    corners.RightTop = 0;
                    corners.RightBottom = 0;
                }
            }

            // Paint background
            var brush = _style.BrushSet.GetBrush(styleBrush, bounds);
            Brush borderBrush;
            StyleGlyph glyph;
            if (brush != null) using (var path = DrawUtil.CreatePath(corners, false, bounds))
                g.FillPath(brush, path);

            // Paint border
            borderBrush = _style.ColorSet.GetBrush(styleBorder);
            if (borderBrush != null) using (var path = DrawUtil.CreateBorderPath(corners, false, bounds, (Thickness)1))
                g.FillPath(borderBrush, path);

            // Paint corners
            if (_style.ConstSet[StyleConst.ButtonCorners] == 0)
            {
                // Square buttons, ButtonCorners 0, get single pixels in the corner color at the
                // four corner coordinates.
                brush = _style.ColorSet.GetBrush(styleCorner);
                if (brush != null)
                {
                    g.FillRectangle(brush, bounds.Left, bounds.Top, 1, 1);
                    g.FillRectangle(brush, bounds.Right, bounds.Top, 1, 1);
                    g.FillRectangle(brush, bounds.Left, bounds.Bottom, 1, 1);
                    g.FillRectangle(brush, bounds.Right, bounds.Bottom, 1, 1);
                }
            }

            // Paint glyph
            if(!isVertical)
                glyph = isRight ? StyleGlyph.ArrowRight : StyleGlyph.ArrowLeft;
            else
                glyph = isRight ? StyleGlyph.ArrowDown : StyleGlyph.ArrowUp;
            // The glyph is looked up by direction and tinted with the state's color; a null result
            // from GetColored skips the glyph.
            var glyphColor = _style.ColorSet[styleGlyph];
            var glyphImage = _style.GlyphSet.GetColored(glyph, glyphColor);
            if (glyphImage != null)
            {
                var glyphSize = _style.GlyphSet.GetSize(glyph);
                // Centering rounds toward the right and bottom: a 17-pixel button and 7-pixel
                // glyph give (17 + 1 - 7) / 2 = 5, so the glyph starts 5 pixels in.
                var x = (bounds.Width + 1 - glyphSize.Width) / 2 + bounds.X;
                var y = (bounds.Height + 1 - glyphSize.Height) / 2 + bounds.Y;
                g.DrawImage(glyphImage, x, y, glyphSize.Width, glyphSize.Height);
            }
        }

        /// <summary>
        /// Draws the visible thumb into _thumbInnerBounds for the current thumb state; corners
        /// comes from the ThumbCorners constant.
        /// </summary>
        private void _paintThumb(Graphics g, bool isVertical, int corners)
        {
            StyleBrush brushStyle;
            StyleColor borderColor;
            StyleColor cornerColor;
            StyleColor gripColor;

            // Determine brushes, colors
            switch (_thumbState)
            {
                // Disabled and any unlisted state draw no thumb.
                default:
                    return;
                case _StyleState.Normal:
                    brushStyle = isVertical ? StyleBrush.VThumbNormal : StyleBrush.HThumbNormal;
                    borderColor = StyleColor.ThumbBorderNormal;
                    cornerColor = StyleColor.ThumbCornerNormal;
                    gripColor = StyleColor.ThumbGripNormal;
                    break;
                case _StyleState.Hover:
                    brushStyle = isVertical ? StyleBrush.VThumbHover : StyleBrush.HThumbHover;
                    borderColor = StyleColor.ThumbBorderHover;
                    cornerColor = StyleColor.ThumbCornerHover;
                    gripColor = StyleColor.ThumbGripHover;
                    break;
                case _StyleState.Hot:
                    brushStyle = isVertical ? StyleBrush.VThumbHot : StyleBrush.HThumbHot;
                    borderColor = StyleColor.ThumbBorderHot;
                    cornerColor = StyleColor.ThumbCornerHot;
                    gripColor = StyleColor.ThumbGripHot;
                    break;
                case _StyleState.Pressed:
                    brushStyle = isVertical ? StyleBrush.VThumbPressed : StyleBrush.HThumbPressed;
                    borderColor = StyleColor.ThumbBorderPressed;
                    cornerColor = StyleColor.ThumbCornerPressed;
                    gripColor = StyleColor.ThumbGripPressed;
                    break;
                case _StyleState.Disabled:
                    return;
            }

            // Paint background and border without smoothing
            var smoothing = g.SmoothingMode;
            // Antialiasing is off for the fill and border so their edges stay on whole pixels; the
            // caller's smoothing mode is restored afterwards.
            g.SmoothingMode = SmoothingMode.None;
            var bounds = _thumbInnerBounds;
            var brush = _style.BrushSet.GetBrush(brushStyle, bounds);
            Brush borderBrush;
            StyleGlyph glyph;
            if (brush != null) using (var path = DrawUtil.CreatePath((Corners)corners, false, bounds))
                g.FillPath(brush, path);

            borderBrush = _style.ColorSet.GetBrush(borderColor);
            if (borderBrush != null)
            {
                using (var path = DrawUtil.CreateBorderPath((Corners)corners, false, bounds, (Thickness)1))
                    g.FillPath(borderBrush, path);
            }
            g.SmoothingMode = smoothing;

            // Paint corners
            if (corners == 0)
            {
                brush = _style.ColorSet.GetBrush(cornerColor);
                if (brush != null)
                {
                    g.FillRectangle(brush, bounds.Left, bounds.Top, 1, 1);
                    g.FillRectangle(brush, bounds.Right, bounds.Top, 1, 1);
                    g.FillRectangle(brush, bounds.Left, bounds.Bottom, 1, 1);
                    g.FillRectangle(brush, bounds.Right, bounds.Bottom, 1, 1);
                }
            }

            // Paint glyph
            glyph = isVertical ? StyleGlyph.VThumbGrip : StyleGlyph.HThumbGrip;
            // The grip glyph is centered the same way as the arrow glyphs.
            var glyphColor = _style.ColorSet[gripColor];
            var glyphImage = _style.GlyphSet.GetColored(glyph, glyphColor);
            if (glyphImage != null)
            {
                var glyphSize = _style.GlyphSet.GetSize(glyph);
                var x = (bounds.Width + 1 - glyphSize.Width) / 2 + bounds.X;
                var y = (bounds.Height + 1 - glyphSize.Height) / 2 + bounds.Y;
                g.DrawImage(glyphImage, x, y, glyphSize.Width, glyphSize.Height);
            }
        }

        /// <summary>
        /// Draws arrows, track segments, thumb and gripper with the uxtheme SCROLLBAR class, using
        /// _themeState to turn part states into theme state ids.
        /// </summary>
        private void _paintNative(Graphics g, Rectangle clientBounds)
        {
            if (_tooSmall)
            {
                // Too small: only the BackColor fill.
                var brush = new SolidBrush(BackColor);
                g.FillRectangle(brush, clientBounds);
                brush.Dispose();
            }
            else
            {
                var arrowLeft = _arrowLeftBounds;
                var arrowRight = _arrowRightBounds;

                // While the HDC is held the Graphics object must not be used for drawing; the
                // finally block releases it even if a native call throws.
                var hdc = g.GetHdc();
                var htheme = IntPtr.Zero;
                try
                {
                    // The theme handle is opened with no window and closed after this paint; a
                    // zero handle is not closed.
                    htheme = UnsafeNativeMethods.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
                    ThemeConst.RECT rect;
                    if (!_vertical)
                    {
                        // Left button
                        rect = new ThemeConst.RECT(arrowLeft);
                        UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_ARROWBTN, _themeState(_ScrollPart.HorzArrowLeft), ref rect, IntPtr.Zero);

                        // Right button
                        rect = new ThemeConst.RECT(arrowRight);
                        UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_ARROWBTN, _themeState(_ScrollPart.HorzArrowRight), ref rect, IntPtr.Zero);

                        // Native mode splits the track at _thumbInnerBounds, which equals
                        // _thumbBounds here since the system layout has no padding.
                        if (_hasThumb && !_disabled)
                        {
                            // Have Thumb with position
                            var thumb = _thumbInnerBounds;

                            // Left track
                            var bounds = new Rectangle(arrowLeft.Right, arrowLeft.Top, thumb.Left - arrowLeft.Right, arrowLeft.Height);
                            if (bounds.Width > 0)
                            {
                                rect = new ThemeConst.RECT(bounds);
                                UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_LOWERTRACKHORZ, _themeState(_ScrollPart.TrackLeft), ref rect, IntPtr.Zero);
                            }

                            // Thumb itself
                            var stateThumb = _themeState(_ScrollPart.Thumb);
                            rect = new ThemeConst.RECT(thumb);
                            UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_THUMBBTNHORZ, stateThumb, ref rect, IntPtr.Zero);
                            // The gripper is drawn over the thumb button in the same rectangle and
                            // state.
                            UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_GRIPPERHORZ, stateThumb, ref rect, IntPtr.Zero);

                            // Right track
                            bounds = new Rectangle(thumb.Right, arrowLeft.Top, arrowRight.Left - thumb.Right, arrowLeft.Height);
                            if (bounds.Width > 0)
                            {
                                rect = new ThemeConst.RECT(bounds);
                                UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_UPPERTRACKHORZ, _themeState(_ScrollPart.TrackRight), ref rect, IntPtr.Zero);
                            }
                        }
                        else
                        {
                            // Show without Thumb
                            rect = new ThemeConst.RECT(new Rectangle(arrowLeft.Right, arrowLeft.Top, arrowRight.Left - arrowLeft.Right, arrowLeft.Height));
                            // RECT.Width is Right - Left, so a track squeezed to zero or negative
                            // length is skipped.
                            if (rect.Width > 0)
                                UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_LOWERTRACKHORZ, _themeState(_ScrollPart.Track), ref rect, IntPtr.Zero);
                        }
                    }
                    else
                    {
                        // Up button
                        rect = new ThemeConst.RECT(arrowLeft);
                        UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_ARROWBTN, _themeState(_ScrollPart.VertArrowUp), ref rect, IntPtr.Zero);

                        // Down button
                        rect = new ThemeConst.RECT(arrowRight);
                        UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_ARROWBTN, _themeState(_ScrollPart.VertArrowDown), ref rect, IntPtr.Zero);

                        if (_hasThumb && !_disabled)
                        {
                            // Have Thumb with position
                            var thumb = _thumbInnerBounds;

                            // Top track
                            var bounds = new Rectangle(arrowLeft.Left, arrowLeft.Bottom, arrowLeft.Width, thumb.Top - arrowLeft.Bottom);
                            if (bounds.Height > 0)
                            {
                                rect = new ThemeConst.RECT(bounds);
                                UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_LOWERTRACKVERT, _themeState(_ScrollPart.TrackLeft), ref rect, IntPtr.Zero);
                            }

                            // Thumb itself
                            var stateThumb = _themeState(_ScrollPart.Thumb);
                            rect = new ThemeConst.RECT(thumb);
                            UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_THUMBBTNVERT, stateThumb, ref rect, IntPtr.Zero);
                            UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_GRIPPERVERT, stateThumb, ref rect, IntPtr.Zero);

                            // Bottom track
                            bounds = new Rectangle(arrowLeft.Left, thumb.Bottom, arrowLeft.Width, arrowRight.Top - thumb.Bottom);
                            if (bounds.Height > 0)
                            {
                                rect = new ThemeConst.RECT(bounds);
                                UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_UPPERTRACKVERT, _themeState(_ScrollPart.TrackRight), ref rect, IntPtr.Zero);
                            }
                        }
                        else
                        {
                            // Show without Thumb
                            rect = new ThemeConst.RECT(new Rectangle(arrowLeft.Left, arrowLeft.Bottom, arrowLeft.Width, arrowRight.Top - arrowLeft.Bottom));
                            if (rect.Height > 0)
                                UnsafeNativeMethods.DrawThemeBackground(htheme, hdc, ThemeConst.SBP_LOWERTRACKVERT, _themeState(_ScrollPart.Track), ref rect, IntPtr.Zero);
                        }
                    }
                }
                finally
                {
                    if (htheme != IntPtr.Zero)
                        UnsafeNativeMethods.CloseThemeData(htheme);
                    g.ReleaseHdc();
                }
            }
        }

        /// <summary>
        /// Maps a part to the uxtheme state id for its current style state. Combinations not
        /// listed, such as a Pressed whole track or a Disabled thumb, fall through and return 0.
        /// </summary>
        private int _themeState(_ScrollPart part)
        {
            switch (part)
            {
                case _ScrollPart.Track:
                    switch (_trackState)
                    {
                        case _StyleState.Normal: return ThemeConst.SCRBS_NORMAL;
                        case _StyleState.Disabled: return ThemeConst.SCRBS_DISABLED;
                        case _StyleState.Hover: return ThemeConst.SCRBS_HOVER;
                    }
                    // The single track shown without a thumb has no Hot or Pressed mapping.
                    break;
                case _ScrollPart.TrackLeft:
                    switch (_trackLeftState)
                    {
                        case _StyleState.Normal: return ThemeConst.SCRBS_NORMAL;
                        case _StyleState.Hot: return ThemeConst.SCRBS_HOT;
                        case _StyleState.Pressed: return ThemeConst.SCRBS_PRESSED;
                        case _StyleState.Disabled: return ThemeConst.SCRBS_DISABLED;
                        case _StyleState.Hover: return ThemeConst.SCRBS_HOVER;
                    }
                    break;
                case _ScrollPart.TrackRight:
                    switch (_trackRightState)
                    {
                        case _StyleState.Normal: return ThemeConst.SCRBS_NORMAL;
                        case _StyleState.Hot: return ThemeConst.SCRBS_HOT;
                        case _StyleState.Pressed: return ThemeConst.SCRBS_PRESSED;
                        case _StyleState.Disabled: return ThemeConst.SCRBS_DISABLED;
                        case _StyleState.Hover: return ThemeConst.SCRBS_HOVER;
                    }
                    break;
                case _ScrollPart.Thumb:
                    switch (_thumbState)
                    {
                        case _StyleState.Normal: return ThemeConst.SCRBS_NORMAL;
                        case _StyleState.Hot: return ThemeConst.SCRBS_HOT;
                        case _StyleState.Pressed: return ThemeConst.SCRBS_PRESSED;
                        case _StyleState.Hover: return ThemeConst.SCRBS_HOVER;
                    }
                    break;
                case _ScrollPart.HorzArrowLeft:
                    switch (_arrowLeftState)
                    {
                        case _StyleState.Normal: return ThemeConst.ABS_LEFTNORMAL;
                        case _StyleState.Hot: return ThemeConst.ABS_LEFTHOT;
                        case _StyleState.Pressed: return ThemeConst.ABS_LEFTPRESSED;
                        case _StyleState.Disabled: return ThemeConst.ABS_LEFTDISABLED;
                        case _StyleState.Hover: return ThemeConst.ABS_LEFTHOVER;
                    }
                    break;
                case _ScrollPart.HorzArrowRight:
                    switch (_arrowRightState)
                    {
                        case _StyleState.Normal: return ThemeConst.ABS_RIGHTNORMAL;
                        case _StyleState.Hot: return ThemeConst.ABS_RIGHTHOT;
                        case _StyleState.Pressed: return ThemeConst.ABS_RIGHTPRESSED;
                        case _StyleState.Disabled: return ThemeConst.ABS_RIGHTDISABLED;
                        case _StyleState.Hover: return ThemeConst.ABS_RIGHTHOVER;
                    }
                    break;
                case _ScrollPart.VertArrowUp:
                    switch (_arrowLeftState)
                    {
                        case _StyleState.Normal: return ThemeConst.ABS_UPNORMAL;
                        case _StyleState.Hot: return ThemeConst.ABS_UPHOT;
                        case _StyleState.Pressed: return ThemeConst.ABS_UPPRESSED;
                        case _StyleState.Disabled: return ThemeConst.ABS_UPDISABLED;
                        case _StyleState.Hover: return ThemeConst.ABS_UPHOVER;
                    }
                    break;
                case _ScrollPart.VertArrowDown:
                    switch (_arrowRightState)
                    {
                        case _StyleState.Normal: return ThemeConst.ABS_DOWNNORMAL;
                        case _StyleState.Hot: return ThemeConst.ABS_DOWNHOT;
                        case _StyleState.Pressed: return ThemeConst.ABS_DOWNPRESSED;
                        case _StyleState.Disabled: return ThemeConst.ABS_DOWNDISABLED;
                        case _StyleState.Hover: return ThemeConst.ABS_DOWNHOVER;
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Used when UseSystemStyle is set but visual styles are off: flat track fills plus
        /// ControlPaint arrows and thumb.
        /// </summary>
        private void _paintRegular(Graphics g, Rectangle clientBounds)
        {
            if (_tooSmall)
            {
                // ScrollBar is too small for painting
                var brush = new SolidBrush(BackColor);
                g.FillRectangle(brush, clientBounds);
                brush.Dispose();
                return;
            }

            var arrowLeft = _arrowLeftBounds;
            var arrowRight = _arrowRightBounds;
            // The thumb shows only when the layout made one and the bar is enabled; otherwise one
            // track spans between the arrows and the second segment is empty.
            var haveThumb = _hasThumb && !_disabled;
            Rectangle trackL, trackR;
            if (!_vertical)
            {
                if (haveThumb)
                {
                    trackL = new Rectangle(arrowLeft.Right, arrowLeft.Top
                        , _thumbInnerBounds.Left - arrowLeft.Right, arrowLeft.Height);
                    trackR = new Rectangle(_thumbInnerBounds.Right, arrowLeft.Top
                        , arrowRight.Left - _thumbInnerBounds.Right, arrowLeft.Height);
                }
                else
                {
                    trackL = new Rectangle(arrowLeft.Right, arrowLeft.Top
                        , arrowRight.Left - arrowLeft.Right, arrowLeft.Height);
                    trackR = Rectangle.Empty;
                }
            }
            else
            {
                if (haveThumb)
                {
                    trackL = new Rectangle(arrowLeft.Left, arrowLeft.Bottom,
                        arrowLeft.Width, _thumbInnerBounds.Top - arrowLeft.Bottom);
                    trackR = new Rectangle(arrowLeft.Left, _thumbInnerBounds.Bottom,
                        arrowLeft.Width, arrowRight.Top - _thumbInnerBounds.Bottom);
                }
                else
                {
                    trackL = new Rectangle(arrowLeft.Left, arrowLeft.Bottom,
                        arrowLeft.Width, arrowRight.Top - arrowLeft.Bottom);
                    trackR = Rectangle.Empty;
                }
            }

            var pageBrush = new SolidBrush(cPageForeground);
            // The pressed segment gets cPageBackground while the other keeps cPageForeground.
            if (_trackLeftState == _StyleState.Pressed || _trackRightState == _StyleState.Pressed)
            {
                var brushPressed = new SolidBrush(cPageBackground);
                if (trackL.Width > 0 && trackL.Height > 0)
                    g.FillRectangle(_trackLeftState == _StyleState.Pressed ? brushPressed : pageBrush, trackL);
                if (trackR.Width > 0 && trackR.Height > 0)
                    g.FillRectangle(_trackRightState == _StyleState.Pressed ? brushPressed : pageBrush, trackR);
                brushPressed.Dispose();
            }
            else
            {
                if (trackL.Width > 0 && trackL.Height > 0)
                    g.FillRectangle(pageBrush, trackL);
                if (trackR.Width > 0 && trackR.Height > 0)
                    g.FillRectangle(pageBrush, trackR);
            }
            pageBrush.Dispose();
            if (!_vertical)
            {
                // Arrow states map Disabled to Inactive, Pressed to Flat and everything else to
                // Normal, so hot and hover have no classic look.
                ControlPaint.DrawScrollButton(g, arrowLeft, ScrollButton.Left
                    , _buttonStateFromStyleState(_arrowLeftState));
                ControlPaint.DrawScrollButton(g, arrowRight, ScrollButton.Right
                    , _buttonStateFromStyleState(_arrowRightState));
            }
            else
            {
                ControlPaint.DrawScrollButton(g, arrowLeft, ScrollButton.Up
                    , _buttonStateFromStyleState(_arrowLeftState));
                ControlPaint.DrawScrollButton(g, arrowRight, ScrollButton.Down
                    , _buttonStateFromStyleState(_arrowRightState));
            }
            // The classic thumb is drawn only as a raised 3D border on _thumbInnerBounds.
            if (haveThumb)
                ControlPaint.DrawBorder3D(g, _thumbInnerBounds
                    , Border3DStyle.Raised, Border3DSide.All);
        }

        private ButtonState _buttonStateFromStyleState(_StyleState s)
        {
            switch (s)
            {
                case _StyleState.Disabled:
                    return ButtonState.Inactive;
                case _StyleState.Pressed:
                    return ButtonState.Flat;
            }
            return ButtonState.Normal;
        }

        /// <summary>
        /// Skipped while any mouse button is down unless forced, so presses and drags keep their
        /// Pressed looks; reads the cursor position itself and returns whether any state changed.
        /// </summary>
        internal bool _updateStates(bool force = false)
        {
            return (force || MouseButtons == MouseButtons.None) && _updateStates(PointToClient(MousePosition));
        }

        /// <summary>
        /// Rebuilds every part state from a client point: all Disabled when the bar cannot scroll;
        /// otherwise Hover inside the bar and Hot on the part under the point. Writes the fields
        /// and returns true only on a change.
        /// </summary>
        internal bool _updateStates(Point mousePt)
        {
            _StyleState thumb = _StyleState.Normal;
            _StyleState track = _StyleState.Normal;
            _StyleState trackLeft = _StyleState.Normal;
            _StyleState trackRight = _StyleState.Normal;
            _StyleState arrowLt = _StyleState.Normal;
            _StyleState arrowRt = _StyleState.Normal;
            // Uses the capped LargeChange property; with Minimum 0, Maximum 9 and LargeChange 10
            // the range 9 is below 10 and the bar is disabled.
            if (!Enabled || _maximum - _minimum < LargeChange)
            {
                // ScrollBar disabled because range is too small for scrolling
                _disabled = true;
                thumb = _StyleState.Disabled;
                track = _StyleState.Disabled;
                trackLeft = _StyleState.Disabled;
                trackRight = _StyleState.Disabled;
                arrowLt = _StyleState.Disabled;
                arrowRt = _StyleState.Disabled;
            }
            else
            {
                _disabled = false;
                // Hover applies to every part as soon as the point is inside the bar, so all parts
                // change to their hover look together.
                if (_barBounds.Contains(mousePt))
                {
                    // Mouse inside overall bounds
                    thumb = _StyleState.Hover;
                    track = _StyleState.Hover;
                    trackLeft = _StyleState.Hover;
                    trackRight = _StyleState.Hover;
                    arrowLt = _StyleState.Hover;
                    arrowRt = _StyleState.Hover;
                }
                var area1 = _arrowLeftBounds;
                var area2 = _arrowRightBounds;
                // Arrows are tested before the thumb and track, and at most one part becomes Hot.
                if (area1.Contains(mousePt))
                {
                    // Mouse in Arrow Left
                    arrowLt = _StyleState.Hot;
                }
                else if (area2.Contains(mousePt))
                {
                    // Mouse in Arrow Right
                    arrowRt = _StyleState.Hot;
                }
                else if (_hasThumb)
                {
                    // Mouse in Thumb, left track, right track
                    var thumbR = _thumbBounds;
                    // Hit tests use the full thumb slot, padding included.
                    if (thumbR.Contains(mousePt))
                    {
                        // Inside Thumb
                        thumb = _StyleState.Hot;
                    }
                    else
                    {
                        Rectangle track1, track2;
                        if (!_vertical)
                        {
                            track1 = new Rectangle(area1.Right, area1.Top, thumbR.Left - area1.Right, area1.Height);
                            track2 = new Rectangle(thumbR.Right, area1.Top, area2.Left - thumbR.Right, area1.Height);
                        }
                        else
                        {
                            track1 = new Rectangle(area1.Left, area1.Bottom, area1.Width, thumbR.Top - area1.Bottom);
                            track2 = new Rectangle(area1.Left, thumbR.Bottom, area1.Width, area2.Top - thumbR.Bottom);
                        }

                        if (track1.Contains(mousePt))
                        {
                            // Inside left/top track
                            trackLeft = _StyleState.Hot;
                        }
                        else if (track2.Contains(mousePt))
                        {
                            // Inside right/bottom track
                            trackRight = _StyleState.Hot;
                        }
                    }
                }
            }

            // Thumb and track-side states are compared only when a thumb exists.
            if (arrowLt != _arrowLeftState || arrowRt != _arrowRightState || track != _trackState
                || (_hasThumb && (thumb != _thumbState || trackLeft != _trackLeftState || trackRight != _trackRightState)))
            {
                _thumbState = thumb;
                _trackState = track;
                _trackLeftState = trackLeft;
                _trackRightState = trackRight;
                _arrowLeftState = arrowLt;
                _arrowRightState = arrowRt;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the thumb slot and inner rectangle to the position of the current value, keeping
        /// their lengths; returns true if the slot moved. Vertical bars ignore right-to-left.
        /// </summary>
        internal bool _updateThumbBounds()
        {
            var clientBounds = _barBounds;
            // Fraction of the scrollable value range, capped at 1. Example: Minimum 0, Maximum
            // 100, LargeChange 10 gives a divisor of 91, so Value 45 yields 45 / 91 = 0.495.
            var position = Math.Min(1.0, (_value - _minimum) / (double)(_maximum - _minimum - _largeChange + 1));
            var changed = false;

            if (!_vertical)
            {
                // Horizontal
                var arrowWidth = _arrowLeftBounds.Width;
                var thumbLeft = _thumbBounds.X;
                var innerOffset = _thumbInnerBounds.X - thumbLeft;
                // The pixel shift is the free track length times that fraction: a 240-pixel bar
                // with 20-pixel arrows and a 20-pixel thumb leaves 180, and 180 * 0.495 + 0.5
                // gives 89.
                var thumbShift = (int)((clientBounds.Width - arrowWidth - arrowWidth - _thumbBounds.Width) * position + 0.5);

                int newLeft;
                // Right-to-left measures the shift from the right end, so the minimum value puts
                // the thumb next to the right arrow.
                if (RightToLeft == RightToLeft.Yes)
                    newLeft = clientBounds.Right - arrowWidth - thumbShift - _thumbBounds.Width;
                else
                    newLeft = clientBounds.X + arrowWidth + thumbShift;
                if (thumbLeft != newLeft)
                {
                    _thumbBounds.X = newLeft;
                    _thumbInnerBounds.X = newLeft + innerOffset;
                    changed = true;
                }
            }
            else
            {
                // Vertical
                var arrowSize = _arrowLeftBounds.Height;
                var thumbTop = _thumbBounds.Y;
                var innerOffset = _thumbInnerBounds.Y - thumbTop;
                var thumbShift = (int)((clientBounds.Height - arrowSize - arrowSize - _thumbBounds.Height) * position + 0.5);

                var newTop = clientBounds.Y + arrowSize + thumbShift;
                if (thumbTop != newTop)
                {
                    _thumbBounds.Y = newTop;
                    _thumbInnerBounds.Y = newTop + innerOffset;
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Handles a left press inside the bar: arrows and track segments step once and start the
        /// repeat timer, the thumb starts a drag. Returns true when the press was consumed.
        /// </summary>
        private bool _mouseDown(MouseEventArgs e)
        {
            var clientPoint = e.Location;
            // Disabled bars and presses on margins fall through to the base mouse handling.
            if (e.Button != MouseButtons.Left || _disabled || !_barBounds.Contains(clientPoint))
                return false;

            // Some interactive part
            _scrollTimer.Enabled = false;
            // Any repeat still running is stopped, and the timer will pick the repeat interval
            // again on its first tick.
            _timerPart = _ScrollPart.Nowhere;
            // Hover and hot states are refreshed for the pressed point before one part is
            // overridden to Pressed.
            bool statesChanged = _updateStates(clientPoint);
            var handled = false;

            var area1 = _arrowLeftBounds;
            var area2 = _arrowRightBounds;
            if (area1.Contains(clientPoint))
            {
                // Scroll Left/Up
                _pressedPart = _ScrollPart.Left;
                _arrowLeftState = _StyleState.Pressed;
                // The first step happens on the press itself; if it did not move the thumb, a
                // repaint is still needed to show the pressed arrow.
                if (!_performScrolling())
                    _invalidateBackBuffer(true);
                // The first tick waits FirstScrollDelay, at least 10 ms; _scrollTimer_Tick then
                // switches to the repeat interval.
                _scrollTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
                _scrollTimer.Enabled = true;
                return true;
            }

            if (area2.Contains(clientPoint))
            {
                // Scroll Right/Down
                _pressedPart = _ScrollPart.Right;
                _arrowRightState = _StyleState.Pressed;
                if (!_performScrolling())
                    _invalidateBackBuffer(true);
                _scrollTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
                _scrollTimer.Enabled = true;
                return true;
            }

            if (_hasThumb)
            {
                // Hit-test on Thumb, Left Track, Right Track
                var thumbBounds = _thumbBounds;
                if (thumbBounds.Contains(clientPoint))
                {
                    // Activate Thumb
                    _pressedPart = _ScrollPart.Thumb;
                    _thumbState = _StyleState.Pressed;
                    _dragStartPoint = clientPoint;
                    _dragStartThumb = _thumbBounds.Location;
                    _dragStartValue = _value;
                    // The start value is clamped to the highest reachable value, so drag offsets
                    // are measured from a value the thumb position can represent.
                    var max = _maximum - _largeChange + 1;
                    if (_dragStartValue > max)
                        _dragStartValue = max;
                    // Signals the drag start with ThumbTrack carrying the unchanged value.
                    var args = new ScrollEventArgs(ScrollEventType.ThumbTrack, _value, _value, _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
                    _onScroll(args);
                    _invalidateBackBuffer(true);
                    return true;
                }
                Rectangle areaL, areaR;
                if (!_vertical)
                {
                    // Horizontal
                    areaL = new Rectangle(area1.Right, area1.Top, thumbBounds.Left - area1.Right
                        , area1.Height);
                    areaR = new Rectangle(thumbBounds.Right, area1.Top, area2.Left - thumbBounds.Right
                        , area1.Height);
                }
                else
                {
                    // Vertical
                    areaL = new Rectangle(area1.Left, area1.Bottom, area1.Width
                        , thumbBounds.Top - area1.Bottom);
                    areaR = new Rectangle(area1.Left, thumbBounds.Bottom, area1.Width
                        , area2.Top - thumbBounds.Bottom);
                }
                // Track segments sit between the arrows and the thumb slot.
                if (areaL.Contains(clientPoint))
                {
                    // Paging left area
                    _pressedPart = _ScrollPart.TrackLeft;
                    _trackLeftState = _StyleState.Pressed;
                    if (!_performScrolling())
                        _invalidateBackBuffer(true);
                    _scrollTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
                    _scrollTimer.Enabled = true;
                    return true;
                }
                if (areaR.Contains(clientPoint))
                {
                    // Paging right area
                    _pressedPart = _ScrollPart.TrackRight;
                    _trackRightState = _StyleState.Pressed;
                    if (!_performScrolling())
                        _invalidateBackBuffer(true);
                    _scrollTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.FirstScrollDelay]);
                    _scrollTimer.Enabled = true;
                    return true;
                }
            }
            else
            {
                // No thumb
                _pressedPart = _ScrollPart.Thumb;
                // Without a thumb, a press in the track is recorded as a thumb press so mouse up
                // is consumed, but no drag or scroll follows.
                handled = true;
            }
            // Reached without a thumb or when no part contains the point; repaint only if hover
            // states changed.
            if (statesChanged)
                _invalidateBackBuffer(true);
            return handled;
        }

        /// <summary>
        /// Ends any press: stops repeating, finishes a drag with ThumbPosition and EndScroll,
        /// refreshes states and sends EndScroll for arrow and track presses. Returns true,
        /// suppressing the base handler, whenever a press was active.
        /// </summary>
        private bool _mouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || _pressedPart == _ScrollPart.Nowhere)
                return false;

            _scrollTimer.Enabled = false;
            _timerPart = _ScrollPart.Nowhere;
            var orientation = _vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll;
            if (_pressedPart == _ScrollPart.Thumb)
            {
                // Finished drag
                _pressedPart = _ScrollPart.Nowhere;
                if (_hasThumb)
                {
                    _onScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, _value, _value, orientation));
                    _onScroll(new ScrollEventArgs(ScrollEventType.EndScroll, _value, _value, orientation));
                    // The drag left the thumb wherever the cursor put it; it now snaps to the
                    // position computed from the final value.
                    if (_updateThumbBounds())
                    {
                        _invalidateBackBuffer(true);
                        // Update paints synchronously so the snap appears before further messages
                        // are handled.
                        Update();
                    }
                }
            }

            // States are computed from the release point without the button-held check, clearing
            // Pressed.
            var statesChanged = _updateStates(e.Location);
            switch (_pressedPart)
            {
                case _ScrollPart.Left:
                case _ScrollPart.Right:
                case _ScrollPart.TrackLeft:
                case _ScrollPart.TrackRight:
                    _pressedPart = _ScrollPart.Nowhere;
                    _onScroll(new ScrollEventArgs(ScrollEventType.EndScroll, _value, _value, orientation));
                    break;
            }
            if (statesChanged)
                _invalidateBackBuffer(false);
            return true;
        }

        /// <summary>
        /// Without buttons, tracks hover. With the left button on a pressed part, arrows and track
        /// segments switch between Pressed and Hot as the cursor enters or leaves them, and the
        /// thumb follows the drag.
        /// </summary>
        internal void _mouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                if (_updateStates(e.Location))
                    _invalidateBackBuffer(false);
                return;
            }
            if (e.Button != MouseButtons.Left || _pressedPart == _ScrollPart.Nowhere)
                return;

            switch (_pressedPart)
            {
                default:
                    return;

                case _ScrollPart.Left:
                    {
                        // The pressed look only shows while the cursor stays on the arrow, the
                        // same test the repeat timer uses to keep stepping.
                        var state = _arrowLeftBounds.Contains(e.Location)
                            ? _StyleState.Pressed : _StyleState.Hot;
                        if (state == _arrowLeftState)
                            break;
                        _arrowLeftState = state;
                        _invalidateBackBuffer(false);
                    }
                    break;

                case _ScrollPart.Right:
                    {
                        var state = _arrowRightBounds.Contains(e.Location)
                            ? _StyleState.Pressed : _StyleState.Hot;
                        if (state == _arrowRightState)
                            break;
                        _arrowRightState = state;
                        _invalidateBackBuffer(false);
                    }
                    break;

                case _ScrollPart.TrackLeft:
                    {
                        // Track segments are recomputed from the current thumb slot, which paging
                        // may have moved.
                        var state = _trackLeftBounds().Contains(e.Location)
                            ? _StyleState.Pressed : _StyleState.Hot;
                        if (state == _trackLeftState)
                            break;
                        _trackLeftState = state;
                        _invalidateBackBuffer(false);
                    }
                    break;

                case _ScrollPart.TrackRight:
                    {
                        var state = _trackRightBounds().Contains(e.Location)
                            ? _StyleState.Pressed : _StyleState.Hot;
                        if (state == _trackRightState)
                            break;
                        _trackRightState = state;
                        _invalidateBackBuffer(false);
                    }
                    break;

                case _ScrollPart.Thumb:
                    if (_hasThumb)
                    {
                        var thumbOffset = 0;
                        ScrollOrientation scrollOrientation;
                        // Highest value the thumb can reach, since the thumb spans LargeChange
                        // values at the end of the range.
                        var max = _maximum - _largeChange + 1;
                        var bounds = _barBounds;
                        int pos;
                        if (!_vertical)
                        {
                            // Horizontal, accept the offset while the mouse stays near the bar
                            scrollOrientation = ScrollOrientation.HorizontalScroll;
                            // The drag offset counts only while the cursor is within
                            // cContrastThreshold pixels across the bar; farther away the offset is
                            // zero and the thumb goes back to its start.
                            if (Math.Abs(e.Location.Y - _dragStartPoint.Y) <= cContrastThreshold)
                                thumbOffset = e.Location.X - _dragStartPoint.X;

                            var offset = _arrowLeftBounds.Width;
                            bounds.X += offset;
                            bounds.Width -= offset + offset;
                            // The thumb follows the cursor in pixels, clamped between the two
                            // arrows; during the drag its position is not derived from the value.
                            pos = _dragStartThumb.X + thumbOffset;
                            if (pos < bounds.X)
                                pos = bounds.X;
                            if (pos + _thumbBounds.Width > bounds.Right)
                                pos = bounds.Right - _thumbBounds.Width;
                            if (pos != _thumbBounds.X)
                            {
                                offset = _thumbInnerBounds.X - _thumbBounds.X;
                                _thumbBounds.X = pos;
                                _thumbInnerBounds.X = pos + offset;
                                _invalidateBackBuffer(true);
                                // A synchronous repaint keeps the thumb under the cursor during
                                // fast drags.
                                Update();
                            }

                            // Rescale pixel offset to value range
                            offset = bounds.Width - _thumbBounds.Width;

                            // The pixel offset scales to values over the free track length,
                            // rounded half away from zero. Example: free length 180, Minimum 0,
                            // reachable maximum 91, 18 pixels right: 18 * 91 / 180 = 9.1, so 9.
                            var shift = (double)thumbOffset * (max - _minimum) / offset;
                            thumbOffset = (int)(shift < 0 ? shift - 0.5 : shift + 0.5);
                            // Right-to-left bars grow to the left, so the value offset is negated
                            // while the pixel movement is not.
                            if (RightToLeft == RightToLeft.Yes)
                                thumbOffset = -thumbOffset;
                        }
                        else
                        {
                            // Vertical, accept the offset while the mouse stays near the bar
                            scrollOrientation = ScrollOrientation.VerticalScroll;
                            if (Math.Abs(e.Location.X - _dragStartPoint.X) <= cContrastThreshold)
                                thumbOffset = e.Location.Y - _dragStartPoint.Y;

                            var offset = _arrowLeftBounds.Height;
                            bounds.Y += offset;
                            bounds.Height -= offset + offset;
                            pos = _dragStartThumb.Y + thumbOffset;
                            if (pos < bounds.Y)
                                pos = bounds.Y;
                            if (pos + _thumbBounds.Height > bounds.Bottom)
                                pos = bounds.Bottom - _thumbBounds.Height;
                            if (pos != _thumbBounds.Y)
                            {
                                offset = _thumbInnerBounds.Y - _thumbBounds.Y;
                                _thumbBounds.Y = pos;
                                _thumbInnerBounds.Y = pos + offset;
                                _invalidateBackBuffer(true);
                                Update();
                            }

                            // Rescale pixel offset to value range
                            offset = bounds.Height - _thumbBounds.Height;

                            // Vertical bars use the same scaling; right-to-left does not affect
                            // them.
                            var shift = (double)thumbOffset * (max - _minimum) / offset;
                            thumbOffset = (int)(shift < 0 ? shift - 0.5 : shift + 0.5);
                        }

                        // The value is clamped to Minimum and the reachable maximum; Scroll
                        // reports ThumbTrack with the old and new values, then the computed value
                        // is stored directly.
                        var newValue = _dragStartValue + thumbOffset;
                        if (newValue < _minimum)
                            newValue = _minimum;
                        if (newValue > max)
                            newValue = max;
                        if (_value != newValue)
                        {
                            _onScroll(new ScrollEventArgs(ScrollEventType.ThumbTrack, _value, newValue, scrollOrientation));
                            _value = newValue;
                            _onValueChanged();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Repeat step for a held arrow or track segment. The first tick moves the timer from the
        /// initial delay to the repeat interval for that part; every tick then steps only while the
        /// cursor is over the part.
        /// </summary>
        private void _scrollTimer_Tick(object sender, EventArgs e)
        {
            var part = _pressedPart;
            if (_timerPart == _ScrollPart.Nowhere && part != _ScrollPart.Nowhere)
            {
                _timerPart = part;
                switch (part)
                {
                    case _ScrollPart.Left:
                    case _ScrollPart.Right:
                        _scrollTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.ArrowScrollInterval]);
                        break;

                    case _ScrollPart.TrackLeft:
                    case _ScrollPart.TrackRight:
                        _scrollTimer.Interval = Math.Max(10, _style.ConstSet[StyleConst.TrackScrollInterval]);
                        break;

                    // Any other part, such as a thumb press, stops the timer.
                    default:
                        _scrollTimer.Enabled = false;
                        break;
                }
            }
            // Holding the button outside the part pauses repeating without stopping the timer, so
            // moving back resumes it.
            if (!_timerPartBounds().Contains(PointToClient(MousePosition)))
                return;
            _performScrolling();
        }

        /// <summary>
        /// Applies one step for the pressed part: computes the target, clamps it, raises Scroll,
        /// then applies the possibly modified NewValue. Returns true only when the thumb rectangle
        /// moved and a repaint was requested.
        /// </summary>
        private bool _performScrolling()
        {
            int offset = 0;
            var type = ScrollEventType.EndScroll;
            // Right-to-left reverses horizontal bars only: the left arrow then increments and the
            // left track pages up.
            var reversed = !_vertical && RightToLeft == RightToLeft.Yes;

            switch (_pressedPart)
            { 
                case _ScrollPart.Left:
                    if (!reversed)
                    {
                        type = ScrollEventType.SmallDecrement;
                        offset = -SmallChange;
                    }
                    else
                    {
                        type = ScrollEventType.SmallIncrement;
                        offset = SmallChange;
                    }
                    break;
                case _ScrollPart.Right:
                    if (!reversed)
                    {
                        type = ScrollEventType.SmallIncrement;
                        offset = SmallChange;
                    }
                    else
                    {
                        type = ScrollEventType.SmallDecrement;
                        offset = -SmallChange;
                    }
                    break;
                case _ScrollPart.TrackLeft:
                    if (!reversed)
                    {
                        type = ScrollEventType.LargeDecrement;
                        offset = -LargeChange;
                    }
                    else
                    {
                        type = ScrollEventType.LargeIncrement;
                        offset = LargeChange;
                    }
                    break;
                case _ScrollPart.TrackRight:
                    if (!reversed)
                    {
                        type = ScrollEventType.LargeIncrement;
                        offset = LargeChange;
                    }
                    else
                    {
                        type = ScrollEventType.LargeDecrement;
                        offset = -LargeChange;
                    }
                    break;
            }
            // Covers the thumb, no part, and a SmallChange of zero.
            if (offset == 0)
                return false;

            var localValue = _value;
            var value1 = localValue + offset;
            if (value1 < _minimum)
                value1 = _minimum;

            // Values above Maximum - LargeChange + 1 cannot be shown by the thumb. Example: value
            // 85, Maximum 100, LargeChange 10, paging right gives 95, clamped to 91.
            var range = _maximum - _largeChange + 1;
            if (value1 > range)
                value1 = range;

            var args = new ScrollEventArgs(type, localValue, value1, _vertical
                ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
            _onScroll(args);
            // Handlers may change NewValue; the result is stored as is, without another clamp.
            value1 = args.NewValue;

            var resized = false;
            if (value1 != localValue)
            {
                _value = value1;
                // The repaint snaps without fade; ValueChanged follows even when the thumb did not
                // move a whole pixel.
                if (_updateThumbBounds())
                {
                    _invalidateBackBuffer(true);
                    resized = true;
                }
                _onValueChanged();
            }

            return resized;
        }

        // Defines auto-repeat areas, based on the part activated by the timer
        private Rectangle _timerPartBounds()
        {
            switch (_timerPart)
            {
                case _ScrollPart.Left:
                    return _arrowLeftBounds;
                case _ScrollPart.Right:
                    return _arrowRightBounds;
                case _ScrollPart.TrackLeft:
                    return _trackLeftBounds();
                case _ScrollPart.TrackRight:
                    return _trackRightBounds();
            }
            // Nowhere or the thumb give an empty rectangle, which contains no point, so the tick
            // never steps for them.
            return Rectangle.Empty;
        }

        /// <summary>
        /// Left or top track segment, from the first arrow to the thumb slot; its length can be
        /// zero or negative.
        /// </summary>
        private Rectangle _trackLeftBounds()
        {
            if(!_vertical)
                return new Rectangle(_arrowLeftBounds.Right, _arrowLeftBounds.Top, _thumbBounds.Left - _arrowLeftBounds.Right, _arrowLeftBounds.Height);
            return new Rectangle(_arrowLeftBounds.Left, _arrowLeftBounds.Bottom, _arrowLeftBounds.Width, _thumbBounds.Top - _arrowLeftBounds.Bottom);
        }

        /// <summary>
        /// Right or bottom track segment, from the thumb slot to the second arrow.
        /// </summary>
        private Rectangle _trackRightBounds()
        {
            if (!_vertical)
                return new Rectangle(_thumbBounds.Right, _arrowRightBounds.Top, _arrowRightBounds.Left - _thumbBounds.Right, _arrowRightBounds.Height);
            return new Rectangle(_arrowRightBounds.Left, _thumbBounds.Bottom, _arrowRightBounds.Width, _arrowRightBounds.Top - _thumbBounds.Bottom);
        }
        #endregion
        #region IC1ThemeControl members

        /// <summary>
        /// Applies a theme: null resets the style through Refresh; otherwise the theme's
        /// SmoothTransitions and UseSystemStyle are applied first, and style values are read only
        /// when the theme does not select system drawing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            ThemeReader themeReader = null;
            if (newTheme != null)
            {
                themeReader = new ThemeReader(newTheme);
                // Defaults used when the theme lacks the key: no smooth transitions, system style
                // on.
                SmoothTransitions = themeReader.GetBool(cKeyRoot + "SmoothTransitions", false);
                UseSystemStyle = themeReader.GetBool(cKeyRoot + "UseSystemStyle", true);
                // When the theme selects system drawing the style is left untouched.
                if (UseSystemStyle)
                    return;
            }

            var style = _style;
            if (themeReader != null)
                _readThemeToStyle(themeReader, style);
            else
                style.Refresh();
        }

        /// <summary>
        /// Loads every theme key into the style between BeginUpdate and EndUpdate, with EndUpdate
        /// in finally so the bracket closes even on failure. Refresh runs first and each helper
        /// writes only keys present in the theme, so missing keys keep what Refresh left.
        /// </summary>
        internal void _readThemeToStyle(ThemeReader reader, ScrollBarStyle style)
        {
            style.BeginUpdate();
            try
            {
                style.Refresh();

                // General
                _readThemeSizeItem(reader, style, StyleConst.AnimationDuration, cKeyCommon + "AnimationDuration");
                _readThemeSizeItem(reader, style, StyleConst.FirstScrollDelay, cKeyCommon + "FirstScrollDelay");
                _readThemeSizeItem(reader, style, StyleConst.ArrowScrollInterval, cKeyCommon + "ArrowScrollInterval");
                _readThemeSizeItem(reader, style, StyleConst.TrackScrollInterval, cKeyCommon + "TrackScrollInterval");
                _readThemeSizeItem(reader, style, StyleConst.MarginInner, cKeyCommon + "MarginInner");
                _readThemeSizeItem(reader, style, StyleConst.MarginOuter, cKeyCommon + "MarginOuter");
                _readThemeSizeItem(reader, style, StyleConst.MarginAlong, cKeyCommon + "MarginAlong");
                _readThemeBrushItem(reader, style, StyleBrush.HMarginInner, cKeyCommon + "MarginInnerBrushHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VMarginInner, cKeyCommon + "MarginInnerBrushVert");
                _readThemeBrushItem(reader, style, StyleBrush.HBackground, cKeyCommon + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VBackground, cKeyCommon + "BackgroundVert");

                // Track
                _readThemeBrushItem(reader, style, StyleBrush.HTrackNormal, cKeyTrack + cKeyDefault + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VTrackNormal, cKeyTrack + cKeyDefault + "BackgroundVert");
                _readThemeBrushItem(reader, style, StyleBrush.HTrackDisabled, cKeyTrack + cKeyDisabled + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VTrackDisabled, cKeyTrack + cKeyDisabled + "BackgroundVert");
                _readThemeBrushItem(reader, style, StyleBrush.HTrackHot, cKeyTrack + cKeyHot + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VTrackHot, cKeyTrack + cKeyHot + "BackgroundVert");
                _readThemeBrushItem(reader, style, StyleBrush.HTrackPressed, cKeyTrack + cKeyPressed + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VTrackPressed, cKeyTrack + cKeyPressed + "BackgroundVert");
                _readThemeBrushItem(reader, style, StyleBrush.HTrackHover, cKeyTrack + cKeyHover + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VTrackHover, cKeyTrack + cKeyHover + "BackgroundVert");

                // Buttons
                string key = cKeyButtons + "RoundedCorners";
                // Rounded buttons map to ButtonCorners 2 and square ones to 0; 0 also makes
                // _paintButton draw the corner pixels.
                if (reader.HasValue(key))
                    style.ConstSet[StyleConst.ButtonCorners] = reader.GetBool(key, false) ? 2 : 0;
                _readThemeSizeItem(reader, style, StyleConst.ButtonSize, cKeyButtons + "Size");
                _readThemeGlyphItem(reader, style, StyleGlyph.ArrowLeft, cKeyButtons + "ArrowLeftGlyph");
                _readThemeGlyphItem(reader, style, StyleGlyph.ArrowRight, cKeyButtons + "ArrowRightGlyph");
                _readThemeGlyphItem(reader, style, StyleGlyph.ArrowUp, cKeyButtons + "ArrowUpGlyph");
                _readThemeGlyphItem(reader, style, StyleGlyph.ArrowDown, cKeyButtons + "ArrowDownGlyph");

                _readThemeBrushItem(reader, style, StyleBrush.HButtonNormal, cKeyButtons + cKeyDefault + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VButtonNormal, cKeyButtons + cKeyDefault + "BackgroundVert");
                _readThemeColorItem(reader, style, StyleColor.ArrowGlyphNormal, cKeyButtons + cKeyDefault + "ArrowColor");
                _readThemeColorItem(reader, style, StyleColor.ButtonBorderNormal, cKeyButtons + cKeyDefault + "BorderColor");
                _readThemeColorItem(reader, style, StyleColor.ButtonCornerNormal, cKeyButtons + cKeyDefault + "CornerColor");

                _readThemeBrushItem(reader, style, StyleBrush.HButtonDisabled, cKeyButtons + cKeyDisabled + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VButtonDisabled, cKeyButtons + cKeyDisabled + "BackgroundVert");
                _readThemeColorItem(reader, style, StyleColor.ArrowGlyphDisabled, cKeyButtons + cKeyDisabled + "ArrowColor");
                _readThemeColorItem(reader, style, StyleColor.ButtonBorderDisabled, cKeyButtons + cKeyDisabled + "BorderColor");
                _readThemeColorItem(reader, style, StyleColor.ButtonCornerDisabled, cKeyButtons + cKeyDisabled + "CornerColor");

                _readThemeBrushItem(reader, style, StyleBrush.HButtonHot, cKeyButtons + cKeyHot + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VButtonHot, cKeyButtons + cKeyHot + "BackgroundVert");
                _readThemeColorItem(reader, style, StyleColor.ArrowGlyphHot, cKeyButtons + cKeyHot + "ArrowColor");
                _readThemeColorItem(reader, style, StyleColor.ButtonBorderHot, cKeyButtons + cKeyHot + "BorderColor");
                _readThemeColorItem(reader, style, StyleColor.ButtonCornerHot, cKeyButtons + cKeyHot + "CornerColor");

                _readThemeBrushItem(reader, style, StyleBrush.HButtonPressed, cKeyButtons + cKeyPressed + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VButtonPressed, cKeyButtons + cKeyPressed + "BackgroundVert");
                _readThemeColorItem(reader, style, StyleColor.ArrowGlyphPressed, cKeyButtons + cKeyPressed + "ArrowColor");
                _readThemeColorItem(reader, style, StyleColor.ButtonBorderPressed, cKeyButtons + cKeyPressed + "BorderColor");
                _readThemeColorItem(reader, style, StyleColor.ButtonCornerPressed, cKeyButtons + cKeyPressed + "CornerColor");

                _readThemeBrushItem(reader, style, StyleBrush.HButtonHover, cKeyButtons + cKeyHover + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VButtonHover, cKeyButtons + cKeyHover + "BackgroundVert");
                _readThemeColorItem(reader, style, StyleColor.ArrowGlyphHover, cKeyButtons + cKeyHover + "ArrowColor");
                _readThemeColorItem(reader, style, StyleColor.ButtonBorderHover, cKeyButtons + cKeyHover + "BorderColor");
                _readThemeColorItem(reader, style, StyleColor.ButtonCornerHover, cKeyButtons + cKeyHover + "CornerColor");

                // Thumbs
                key = cKeyThumb + "RoundedCorners";
                // Rounded thumbs map to ThumbCorners 1, square ones to 0.
                if (reader.HasValue(key))
                    style.ConstSet[StyleConst.ThumbCorners] = reader.GetBool(key, false) ? 1 : 0;
                _readThemeSizeItem(reader, style, StyleConst.MinThumbSize, cKeyThumb + "MinSize");
                _readThemeSizeItem(reader, style, StyleConst.ThumbPaddingAlong, cKeyThumb + "PaddingAlong");
                _readThemeSizeItem(reader, style, StyleConst.ThumbPaddingAside, cKeyThumb + "PaddingAside");
                _readThemeGlyphItem(reader, style, StyleGlyph.HThumbGrip, cKeyThumb + "HGripGlyph");
                _readThemeGlyphItem(reader, style, StyleGlyph.VThumbGrip, cKeyThumb + "VGripGlyph");

                _readThemeBrushItem(reader, style, StyleBrush.HThumbNormal, cKeyThumb + cKeyDefault + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VThumbNormal, cKeyThumb + cKeyDefault + "BackgroundVert");
                _readThemeColorItem(reader, style, StyleColor.ThumbGripNormal, cKeyThumb + cKeyDefault + "GripColor");
                _readThemeColorItem(reader, style, StyleColor.ThumbBorderNormal, cKeyThumb + cKeyDefault + "BorderColor");
                _readThemeColorItem(reader, style, StyleColor.ThumbCornerNormal, cKeyThumb + cKeyDefault + "CornerColor");

                _readThemeBrushItem(reader, style, StyleBrush.HThumbHot, cKeyThumb + cKeyHot + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VThumbHot, cKeyThumb + cKeyHot + "BackgroundVert");
                _readThemeColorItem(reader, style, StyleColor.ThumbGripHot, cKeyThumb + cKeyHot + "GripColor");
                _readThemeColorItem(reader, style, StyleColor.ThumbBorderHot, cKeyThumb + cKeyHot + "BorderColor");
                _readThemeColorItem(reader, style, StyleColor.ThumbCornerHot, cKeyThumb + cKeyHot + "CornerColor");

                _readThemeBrushItem(reader, style, StyleBrush.HThumbPressed, cKeyThumb + cKeyPressed + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VThumbPressed, cKeyThumb + cKeyPressed + "BackgroundVert");
                _readThemeColorItem(reader, style, StyleColor.ThumbGripPressed, cKeyThumb + cKeyPressed + "GripColor");
                _readThemeColorItem(reader, style, StyleColor.ThumbBorderPressed, cKeyThumb + cKeyPressed + "BorderColor");
                _readThemeColorItem(reader, style, StyleColor.ThumbCornerPressed, cKeyThumb + cKeyPressed + "CornerColor");

                _readThemeBrushItem(reader, style, StyleBrush.HThumbHover, cKeyThumb + cKeyHover + "BackgroundHorz");
                _readThemeBrushItem(reader, style, StyleBrush.VThumbHover, cKeyThumb + cKeyHover + "BackgroundVert");
                _readThemeColorItem(reader, style, StyleColor.ThumbGripHover, cKeyThumb + cKeyHover + "GripColor");
                _readThemeColorItem(reader, style, StyleColor.ThumbBorderHover, cKeyThumb + cKeyHover + "BorderColor");
                _readThemeColorItem(reader, style, StyleColor.ThumbCornerHover, cKeyThumb + cKeyHover + "CornerColor");
            }
            finally
            {
                style.EndUpdate();
            }
        }

        /// <summary>
        /// Integer sizes and timings are copied only when the key exists.
        /// </summary>
        private static void _readThemeSizeItem(ThemeReader reader, ScrollBarStyle style, StyleConst field, string key)
        {
            if (reader.HasValue(key))
                style.ConstSet[field] = reader.GetInt(key);
        }
        /// <summary>
        /// Plain color brushes go through SetColor, with a fully transparent color stored as
        /// Color.Empty; other brush items are stored as loaded, and a null load is ignored.
        /// </summary>
        private static void _readThemeBrushItem(ThemeReader reader, ScrollBarStyle style, StyleBrush field, string key)
        {
            if (reader.HasValue(key))
            {
                var themeBrush = ThemeUtil.LoadBrushItem(reader, key);
                if (themeBrush is ThemeColorBrushItem cbi)
                {
                    var color = cbi.Color;
                    style.BrushSet.SetColor(field, color.A == 0 ? Color.Empty : color);
                }
                else if (themeBrush != null)
                    style.BrushSet.SetBrushItem(field, themeBrush);
            }
        }

        /// <summary>
        /// Colors with zero alpha are stored as Color.Empty.
        /// </summary>
        private static void _readThemeColorItem(ThemeReader reader, ScrollBarStyle style, StyleColor field, string key)
        {
            if (reader.HasValue(key))
            {
                var color = reader.GetColor(key);
                style.ColorSet[field] = color.A == 0 ? Color.Empty : color;
            }
        }

        /// <summary>
        /// A glyph image replaces the style's image for that slot when the key exists.
        /// </summary>
        private static void _readThemeGlyphItem(ThemeReader reader, ScrollBarStyle style, StyleGlyph field, string key)
        {
            if (reader.HasValue(key))
                style.GlyphSet.Update(field, reader.GetImage(key), false);
        }
        #endregion
        #region Native theme support

        /// <summary>
        /// Part and state ids for the uxtheme SCROLLBAR class, passed to DrawThemeBackground.
        /// </summary>
        private static class ThemeConst
        {
            // Scroll bar parts
            internal const int SBP_ARROWBTN = 1;
            internal const int SBP_THUMBBTNHORZ = 2;
            internal const int SBP_THUMBBTNVERT = 3;
            internal const int SBP_LOWERTRACKHORZ = 4;
            internal const int SBP_UPPERTRACKHORZ = 5;
            internal const int SBP_LOWERTRACKVERT = 6;
            internal const int SBP_UPPERTRACKVERT = 7;
            internal const int SBP_GRIPPERHORZ = 8;
            internal const int SBP_GRIPPERVERT = 9;

            // Arrow button states
            internal const int ABS_UPNORMAL = 1;
            internal const int ABS_UPHOT = 2;
            internal const int ABS_UPPRESSED = 3;
            internal const int ABS_UPDISABLED = 4;
            internal const int ABS_DOWNNORMAL = 5;
            internal const int ABS_DOWNHOT = 6;
            internal const int ABS_DOWNPRESSED = 7;
            internal const int ABS_DOWNDISABLED = 8;
            internal const int ABS_LEFTNORMAL = 9;
            internal const int ABS_LEFTHOT = 10;
            internal const int ABS_LEFTPRESSED = 11;
            internal const int ABS_LEFTDISABLED = 12;
            internal const int ABS_RIGHTNORMAL = 13;
            internal const int ABS_RIGHTHOT = 14;
            internal const int ABS_RIGHTPRESSED = 15;
            internal const int ABS_RIGHTDISABLED = 16;
            internal const int ABS_UPHOVER = 17;
            internal const int ABS_DOWNHOVER = 18;
            internal const int ABS_LEFTHOVER = 19;
            internal const int ABS_RIGHTHOVER = 20;

            // Thumb and track states
            internal const int SCRBS_NORMAL = 1;
            internal const int SCRBS_HOT = 2;
            internal const int SCRBS_PRESSED = 3;
            internal const int SCRBS_DISABLED = 4;
            internal const int SCRBS_HOVER = 5;

            /// <summary>
            /// Field order matches the Win32 RECT, with exclusive right and bottom edges, so it can
            /// be passed by ref to DrawThemeBackground.
            /// </summary>
            internal struct RECT
            {
                public int Left;
                public int Top;
                public int Right;
                public int Bottom;

                public RECT(Rectangle r)
                {
                    Left = r.Left;
                    Top = r.Top;
                    Right = r.Right;
                    Bottom = r.Bottom;
                }

                /// <summary>
                /// Builds from origin and size, so right and bottom are exclusive.
                /// </summary>
                public RECT(int x, int y, int width, int height)
                {
                    Left = x;
                    Top = y;
                    Right = Left + width;
                    Bottom = Top + height;
                }

                public int Width => Right - Left;

                public int Height => Bottom - Top;
            }
        }

        /// <summary>
        /// Parts used for press and timer tracking (Left, Right, TrackLeft, TrackRight, Thumb,
        /// Nowhere) and for theme state lookup (arrow directions, Track and the thumb and track
        /// sides).
        /// </summary>
        private enum _ScrollPart
        {
            Nowhere = 0,
            HorzArrowLeft = 1,
            HorzArrowRight = 2,
            VertArrowUp = 3,
            VertArrowDown = 4,
            Thumb = 5,
            Left = 6,
            TrackLeft = 7,
            TrackRight = 8,
            Right = 9,
            Track = 10,
        }

        /// <summary>
        /// Visual state per part; Hot marks the part under the cursor, Hover any part while the
        /// cursor is elsewhere on the bar.
        /// </summary>
        private enum _StyleState
        {
            Normal = 0,
            Hot = 1,
            Pressed = 2,
            Disabled = 3,
            Hover = 4,
        }

        /// <summary>
        /// P/Invoke declarations for uxtheme; SuppressUnmanagedCodeSecurity skips the per-call
        /// security stack walk.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        private static class UnsafeNativeMethods
        {
            [DllImport("uxtheme.dll", EntryPoint = "DrawThemeBackground", ExactSpelling = true)]
            internal static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref ThemeConst.RECT rect, IntPtr clipRect);

            [DllImport("uxtheme.dll", EntryPoint = "IsAppThemed", ExactSpelling = true)]
            internal static extern bool IsAppThemed();

            [DllImport("uxtheme.dll", EntryPoint = "IsThemeActive", ExactSpelling = true)]
            internal static extern bool IsThemeActive();

            [DllImport("uxtheme.dll", EntryPoint = "OpenThemeData", ExactSpelling = true, CharSet = CharSet.Unicode)]
            internal static extern IntPtr OpenThemeData(IntPtr hwnd, string classList);

            [DllImport("uxtheme.dll", EntryPoint = "CloseThemeData", ExactSpelling = true)]
            internal static extern int CloseThemeData(IntPtr hTheme);
        }
        #endregion
    }
}
