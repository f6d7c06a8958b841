namespace C1.Win.C1SuperTooltip
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Drawing.Drawing2D;
    using C1.Framework;
    using C1.Framework.Html;
    using System.Runtime.InteropServices;
    using System.Collections;


    #region PopupEventArgs

    public class PopupEventArgs : System.ComponentModel.CancelEventArgs
    {
        private Form _form;
        private Control _control;
        private Point _location;
        private Point _mousePosition;
        private string _text;

        public PopupEventArgs(Form form, Control control, System.Drawing.Point location, string text)
        {
            _form = form;
            _control = control;
            _location = location;
            // The pointer is sampled at construction so that Location reports where the mouse was
            // when the popup event was raised, even if it moves while handlers run.
            _mousePosition = Control.MousePosition;
            _text = text;
        }

        /// <summary>
        /// Gets the <see cref="System.Windows.Forms.Form"/> that is supplied the ToolTip information.
        /// </summary>
        public Form Form { get { return _form; } }

        /// <summary>
        /// Gets the <see cref="System.Windows.Forms.Control"/> to which the ToolTip is associated.
        /// </summary>
        public Control Control { get { return _control; } }
                
        /// <summary>
        /// Resolved on every read from the associated control rather than stored.
        /// </summary>
        public ToolStripItem ToolStripItem { get { return C1SuperTooltipBase.GetToolStripItem(_control); } }

        /// <summary>
        /// Gets or sets the location coordinates of the ToolTip window.
        /// </summary>
        public System.Drawing.Point Location
        {
            get
            {
                // When the location is the auto-location sentinel, callers see the pointer
                // position captured when these arguments were built, not the sentinel itself.
                return _location == C1SuperTooltipBase.POINT_AUTOLOCATION
                    ? _mousePosition : _location;
            }
            set
            {
                _location = value;
            }
        }

        /// <summary>
        /// Returns the raw stored value, which may still be the auto-location sentinel, so internal
        /// code can tell an automatic position from a position that was set explicitly.
        /// </summary>
        internal Point GetLocation()
        {
            return _location;
        }

        /// <summary>
        /// Gets or sets the ToolTip text for this event.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
    #endregion

    /// <summary>
    /// A custom control used in C1SuperToolTip, supports different tip styles,
    /// animated images and transparent (alpha) windows.
    /// </summary>
    internal class ToolTipWindow : Control
    {
        // owner
        private C1SuperTooltipBase _owner;

        // styling
        private Pen _borderPen = SystemPens.InfoText;
        private C1.Framework.Html.HtmlElement _htmlElement;
        private Image _bkImage;
        private BackgroundImageLayout _bkImageLayout;
        private BackgroundGradient _bkGradient;

        // style properties
        private bool _shadow = true,
                     _border = true;
        private int _maxWidth;

        // animated images support
        private Timer _animationTimer;
        private int _animationFrameIndex;

        // balloons support
        private bool _isBalloon;
        private Point _tipLocation = C1SuperTooltipBase.POINT_AUTOLOCATION;
        private GraphicsPath _path;
        private const int _cornerRadius = 3;
        private const int _balloonRadius = 8;
        private const int _stemSize = 16;
        private const int _minBalloonWidth = 48;
        private bool _stemBelow = true, _stemLeft = true;

        // strip ampersands from tip text
        private bool _stripAmpersands;

        // draw rounded corners
        private bool _roundedCorners;

        // show/hide animations
        private Timer _opacityTimer;

        // opacity support
        private double _opacity = 1d, _defaultOpacity = 1d;
        private bool _useFading = true;
        private const double _opacityIncrement = 0.10d;
        private const int _opacityInterval = 15;

        // allow mouse-passthrough (Win2K/XP only)
        private bool _hitTestVisible;

        #region Win32 interop stuff
        /* Style and Extended styles for a standard popup window.
		   * Used to change the appearance of the tip window at creation time.
		   */
        private const int WS_BORDER = 0x00800000;
        private const int WS_DISABLED = 0x08000000;
        private const int WS_EX_NOPARENTNOTIFY = 0x00000004;
        private const int WS_EX_TOPMOST = 0x00000008;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_LAYERED = 0x00080000;
        private const int WS_EX_TRANSPARENT = 0x20;

        private const uint WS_POPUP = 0x80000000;
        private const int CS_DROPSHADOW = 0x00020000;

        // Messages and codes for Win32 interop.
        private const int WM_NCHITTEST = 0x0084;
        private const int WM_CREATE = 0x1;
        private const int LWA_ALPHA = 0x2;
        private const int LWA_COLORKEY = 0x1;
        private const int HTTRANSPARENT = -1;

        private const int GWL_EXSTYLE = -20;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool SetLayeredWindowAttributes(
            IntPtr hwnd, int crKey, byte bAlpha, int dwFlags);

        int HWND_TOPMOST = -1;
        int SWP_NOSIZE = 0x0001;
        int SWP_NOMOVE = 0x0002;
        int SWP_NOACTIVATE = 0x0010;
        int SWP_NOOWNERZORDER = 0x0200;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int wFlags);
        #endregion

        public ToolTipWindow(C1SuperTooltipBase owner)
        {
            _owner = owner;

            // allow DoubleBuffering and painting in WM_PAINT
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // The control is opaque because the HTML element paints the whole client area,
            // including the background.
            SetStyle(ControlStyles.Opaque, true);

            // guarantee defaults
            Font = new Font("Tahoma", 8f);
            BackColor = SystemColors.Info;
            ForeColor = SystemColors.InfoText;

            // tip must be created invisible
            base.Visible = false;
        }

        /// <summary>
        /// The timers are stopped and released after the base class has disposed, so no tick can
        /// fire on a disposed window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // dispose of opacity timer
            if (_opacityTimer != null)
            {
                _opacityTimer.Stop();
                _opacityTimer.Dispose();
                _opacityTimer = null;
            }

            // dispose of animation timer
            if (_animationTimer != null)
            {
                _animationTimer.Stop();
                _animationTimer.Dispose();
                _animationTimer = null;
            }
        }

        /// <summary>
        /// Gets or sets whether the tip should have a drop shadow (Windows XP only).
        /// </summary>
        public bool Shadow
        {
            get
            {
                return _shadow;
            }
            set
            {
                if (_shadow != value)
                {
                    _shadow = value;
                    // The handle is recreated so that CreateParams is read again with the new
                    // shadow setting.
                    this.RecreateHandle();
                    UpdateTipStyle(StyledProp.None);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the tip should have a border.
        /// </summary>
        public bool Border
        {
            get
            {
                return _border;
            }
            set
            {
                if (_border != value)
                {
                    _border = value;
                    UpdateTipStyle(StyledProp.Border);
                }
            }
        }

        /// <summary>
        /// Gets or sets the border color on a tip.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return _borderPen.Color;
            }
            set
            {
                if (_borderPen == null || _borderPen.Color != value)
                {
                    _borderPen = new Pen(value);
                    UpdateTipStyle(StyledProp.Border);
                }
            }
        }

        /// <summary>
        /// Gets or sets the background image for this ToolTip.
        /// </summary>
        public System.Drawing.Image BackgroundImage
        {
            get { return _bkImage; }
            set
            {
                // recreate border style
                if (value != _bkImage)
                {
                    _bkImage = value;
                    UpdateTipStyle(StyledProp.BackgroundImage | StyledProp.BackgroundImageLayout);
                    OnBackgroundImageChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Determines how the background image is layed out.
        /// </summary>
        public BackgroundImageLayout BackgroundImageLayout
        {
            get { return _bkImageLayout; }
            set
            {
                if (value != _bkImageLayout)
                {
                    _bkImageLayout = value;
                    UpdateTipStyle(StyledProp.BackgroundImageLayout);
                }
            }
        }

        /// <summary>
        /// Gets or sets the background gradient for this ToolTip.
        /// </summary>
        public BackgroundGradient BackgroundGradient
        {
            get
            {
                return _bkGradient;
            }
            set
            {
                if (value != _bkGradient)
                {
                    _bkGradient = value;
                    UpdateTipStyle(StyledProp.BackColor | StyledProp.BackgroundGradient);
                }
            }
        }

        /// <summary>
        /// Determines whether the tip window looks like a balloon window.
        /// </summary>
        public bool IsBalloon
        {
            get { return _isBalloon; }
            set
            {
                if (value != _isBalloon)
                {
                    _isBalloon = value;
                    UpdateTipStyle(StyledProp.Padding);
                    if (_isBalloon)
                        UpdateTipStyle(StyledProp.Border);
                }
            }
        }

        /// <summary>
        /// Determines whether the tip window has rounded corners.
        /// </summary>
        public bool RoundedCorners
        {
            get
            {
                return _roundedCorners;
            }
            set
            {
                if (value != _roundedCorners)
                {
                    _roundedCorners = value;
                    UpdateTipStyle(StyledProp.Padding);
                    if (_roundedCorners)
                        UpdateTipStyle(StyledProp.Border);
                }
            }
        }

        /// <summary>
        /// Determines whether ampersands should be stripped from the text (true) 
        /// or rendered as underscored characters (false).
        /// </summary>
        public bool StripAmpersands
        {
            get { return _stripAmpersands; }
            set
            {
                if (value != _stripAmpersands)
                {
                    _stripAmpersands = value;
                    UpdateTipStyle(StyledProp.None);
                }
            }
        }

        /// <summary>
        /// Determines the location of the tip window manually.
        /// </summary>
        public Point TipLocation
        {
            get
            {
                return _tipLocation;
            }
            set
            {
                _tipLocation = value;
            }
        }

        /// <summary>
        /// Whether we should use fading in/out to animate visibility (Win2K/XP only)
        /// </summary>
        public bool UseFading
        {
            get { return _useFading; }
            set { _useFading = value; }
        }

        /// <summary>
        /// The default opacity of the window.
        /// </summary>
        public double DefaultOpacity
        {
            get { return _defaultOpacity; }
            set
            {
                // The value is clamped to the range 0 to 1 before use.
                value = Math.Max(0, Math.Min(value, 1));
                if (value != _opacity)
                {
                    _defaultOpacity = value;
                    Opacity = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the window opacity, if supported (Win2K/XP only).
        /// The window must be visible to change the Opacity.
        /// </summary>
        /// <remarks>Use the DefaultOpacity property if you want to change the tips appearance, which will be restored for each tip.</remarks>
        public double Opacity
        {
            get { return _opacity; }
            set
            {
                value = Math.Max(0, Math.Min(value, 1));
                if (value != _opacity)
                {
                    _opacity = value;
                    // Opacity is mapped to a byte alpha. For example, 0.5 gives 127 and 1.0 gives
                    // 255.
                    byte alpha = (byte)(_opacity * 255d);
                    if (OsIs2000OrBetter())
                    {
                        int extendedStyle = GetWindowLong(Handle, GWL_EXSTYLE);
                        int extendedStyleNew = alpha == 1
                            ? extendedStyle & ~WS_EX_LAYERED : extendedStyle | WS_EX_LAYERED;
                        if (extendedStyleNew != extendedStyle)
                            SetWindowLong(Handle, GWL_EXSTYLE, extendedStyleNew);
                        // Alpha takes effect only while the window has the layered extended style
                        // set just above.
                        SetLayeredWindowAttributes(Handle, 0, alpha, LWA_ALPHA);
                    }
                }
            }
        }

        /// <summary>
        /// The maximum width of this tip.
        /// </summary>
        public int MaxWidth
        {
            get { return _maxWidth; }
            set 
            {
                _maxWidth = value;
            }
        }

        /// <summary>
        /// Allows the tip window to be click-through (Win2K/XP only).
        /// </summary>
        public bool HitTestVisible
        {
            get { return _hitTestVisible; }
            set { _hitTestVisible = value; }
        }

        /// <summary>
        /// Gets the required creation parameters when the control handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams cp = base.CreateParams;
                if (!DesignMode)
                {
                    // The window is a plain popup, with no caption or border from the system. It
                    // is a tool window, so it stays off the taskbar, and it is topmost.
                    cp.Style = unchecked((int)WS_POPUP);
                    cp.ExStyle = WS_EX_TOPMOST | WS_EX_TOOLWINDOW;
                    // The drop shadow is a window class style, so it is applied only when the
                    // handle is created. That is why the Shadow setter recreates the handle.
                    if (_shadow && OsIsXpOrBetter())
                        cp.ClassStyle |= CS_DROPSHADOW;
                }
                return cp;
            }
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // WM_CREATE is answered here without passing it to the base class.
                case WM_CREATE:  // prevent Visible = true at creation time
                    m.Result = System.IntPtr.Zero;
                    break;
                case WM_NCHITTEST:
                    // allow mouse-passthrough for Win2K/XP
                    if (!HitTestVisible)
                    {
                        // HTTRANSPARENT sends mouse input to the window underneath. While
                        // HitTestVisible is false, this window never receives mouse events, so
                        // links and cursors react only when it is true.
                        m.Result = new IntPtr(HTTRANSPARENT);
                        break;
                    }
                    base.WndProc(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            UpdateTipContent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // initial render
            _htmlElement.Render(e.Graphics, ClientRectangle);

            // render border if necessary
            if (Border && _path != null && _borderPen != null)
                e.Graphics.DrawPath(_borderPen, _path);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            UpdateTipStyle(StyledProp.BackColor);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            UpdateTipStyle(StyledProp.ForeColor);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            UpdateTipStyle(StyledProp.Font);
        }

        /// <summary>
        /// Gets or sets whether the tip window is visible. Supports transparency when
        /// running on Windows 2000/XP.
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            set
            {
                // The position is recalculated on every show request, even if the tip is already
                // visible.
                if (value)
                    UpdateTipLocation();
                // This block is also entered when the requested state has not changed but a fade
                // is still running, so a show during a fade-out (or the reverse) stops the old
                // fade and starts the new one.
                if (value != this.Visible || (_opacityTimer != null && _opacityTimer.Enabled))
                {
                    if (_opacityTimer != null)
                        _opacityTimer.Enabled = false;
                    bool useFading = _useFading && OsIs2000OrBetter();
                    if (value)
                    {
                        // make sure that the tooltip window is set to TopMost position zorder.
                        SetWindowPos(Handle, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE | SWP_NOOWNERZORDER);
                        if (useFading)
                        {
                            // Opacity is set to zero before the window becomes visible, so the
                            // fade starts from a transparent frame.
                            Opacity = 0d;
                            base.Visible = true;
                            if (_opacityTimer == null)
                                CreateTimer();
                            _opacityTimer.Tag = _opacityIncrement;
                            _opacityTimer.Enabled = true;
                        }
                        else
                        {
                            Opacity = DefaultOpacity;
                            base.Visible = true;
                        }
                    }
                    else
                    {
                        if (useFading)
                        {
                            if (_opacityTimer == null)
                                CreateTimer();
                            // A negative step makes the tick handler fade the window out. The tick
                            // handler, not this setter, finally hides the window.
                            _opacityTimer.Tag = -_opacityIncrement;
                            _opacityTimer.Enabled = true;
                        }
                        else
                        {
                            // Opacity is restored to the default so the next show starts from the
                            // configured value.
                            Opacity = DefaultOpacity;
                            base.Visible = false;
                        }
                    }
                }
            }
        }

        #region Dispatching mouse events
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Enabled)
            {
                var element = _htmlElement.HitTest(new System.Drawing.Point(e.X, e.Y));
                if (element != null && element.Parent != null)
                {
                    C1.Framework.ElementList sibs = element.Parent.Children;
                    // The search walks backwards from the clicked element to the nearest preceding
                    // hyperlink marker among its siblings. If that marker is a link end, the click
                    // fell outside any link and is ignored.
                    for (int i = sibs.IndexOf(element); i >= 0; i--)
                    {
                        if (sibs[i] is HyperlinkElement hyperlink)
                        {
                            if (!hyperlink.Start)
                                return;
                            C1SuperLabelLinkClickedEventArgs ea = new C1SuperLabelLinkClickedEventArgs(e.Button, hyperlink.HRef, hyperlink.Target);
                            _owner.OnLinkClicked(ea);
                            return;
                        }
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor cursor = null;
            if (Enabled && HitTestVisible)
            {
                var element = _htmlElement.HitTest(new System.Drawing.Point(e.X, e.Y));
                // The cursor is inherited up the parent chain. If no element declares one, the
                // cursor is reset to the default.
                while (element != null)
                {
                    var c = element.RenderStyle.Cursor;
                    if (c != null)
                    {
                        cursor = c;
                        break;
                    }

                    element = element.Parent;
                }
                Cursor = cursor;
            }
        }
        #endregion

        private void CreateTimer()
        {
            _opacityTimer = new Timer();
            _opacityTimer.Enabled = false;
            _opacityTimer.Interval = _opacityInterval;
            _opacityTimer.Tick += new EventHandler(_timer_Tick);
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Tag holds the signed step. At 0.10 per 15 ms tick, a full fade takes about ten
            // ticks, roughly 150 ms.
            double inc = (double)_opacityTimer.Tag;
            Opacity += inc;
            // The fade-in stops once the configured default is reached, so a default of 0.8 stops
            // after about eight ticks.
            if (inc > 0 && Opacity >= DefaultOpacity)
                _opacityTimer.Enabled = false;
            // Opacity is clamped at 0, so repeated negative steps eventually equal 0 exactly, and
            // the fade-out ends by hiding the window.
            if (inc < 0 && Opacity == 0)
            {
                _opacityTimer.Enabled = false;
                base.Visible = false;
            }
        }

        private void UpdateTipContent()
        {
            // avoid COM+ exceptions during app shutdown
            if (!this.IsDisposed)
            {
                using (Graphics g = CreateGraphics())
                {
                    var element = _htmlElement;
                    // Width and height are reset to -1 so that the next layout measures the
                    // natural size of the new content instead of keeping the old size.
                    element.Width = element.Height = -1;
                    // The image dictionary is rebuilt from the owner's images on every content
                    // update, so image changes appear the next time the text is set or restyled.
                    element.ImageDictionary = _owner.Images.BuildDictionary();
                    // When stripping is on, encoded ampersands are removed from the markup.
                    // Otherwise the text is passed through unchanged.
                    element.Html = StripAmpersands ? Text.Replace("&amp;", string.Empty).Replace("&#38;", string.Empty) : Text;

                    // init animation timer
                    if (_htmlElement.HasAnimatedImages)
                    {
                        if (_animationTimer == null)
                        {
                            _animationTimer = new Timer();
                            _animationTimer.Interval = 80;
                            _animationTimer.Tick += new EventHandler(_animationTimer_Tick);
                            _animationTimer.Start();
                        }
                    }
                    else if (_animationTimer != null)
                    {
                        _animationTimer.Dispose();
                        _animationTimer.Stop();
                        _animationTimer = null;
                    }

                    // Layout is done in two passes. The content is first measured at its natural
                    // width, then laid out again at MaxWidth when it is wider, so the text wraps.
                    // For example, a natural width of 400 with a MaxWidth of 250 gives a second
                    // layout at 250. A MaxWidth of 0 or less means no limit.
                    element.Layout(g);
                    if (_maxWidth > 0 && element.Width > _maxWidth)
                    {
                        element.Width = _maxWidth;
                        element.Layout(g);
                    }
                    // Balloons are kept at least 48 px wide. This leaves room for the stem, which
                    // spans from 16 to 32 px from one edge, plus the corner arcs.
                    if (_isBalloon && element.Width < _minBalloonWidth)
                        element.Width = _minBalloonWidth;

                    // resize to fit render content
                    ClientSize = element.Size;

                    // update region and path, if not a standard tip
                    _path?.Dispose();
                    _path = null;
                    if (_isBalloon)
                    {
                        _path = CreateBalloonPath();
                        // The region is the path together with its widened outline, so the
                        // one-pixel border drawn along the path is not clipped off by the window
                        // region.
                        using (GraphicsPath path = (GraphicsPath)_path.Clone())
                        {
                            path.Widen(Pens.Black);
                            path.AddPath(_path, false);
                            Region = new Region(path);
                        }
                    }
                    else if (_roundedCorners)
                    {
                        _path = CreateRoundedPath();
                        using (GraphicsPath path = (GraphicsPath)_path.Clone())
                        {
                            path.Widen(Pens.Black);
                            path.AddPath(_path, false);
                            Region = new Region(path);
                        }
                    }
                    else
                        Region = null;
                }

                Invalidate();
            }
        }

        private void _animationTimer_Tick(object sender, EventArgs e)
        {
            // The frame index only ever increases. Wrapping it to the actual frame count is left
            // to AnimateImages.
            _htmlElement.AnimateImages(_animationFrameIndex++);
            Invalidate();
        }

        /// <summary>
        /// Reapplies style.
        /// </summary>
        internal void UpdateTipStyle()
        {
            UpdateTipStyle(StyledProp.None);
        }

        /// <summary>
        /// Updates the tip style, selectively applying the indicated properties.
        /// </summary>
        /// <param name="styledProp">Flags indicating what properties to update.</param>
        private void UpdateTipStyle(StyledProp styledProp)
        {
            // hide first
            bool visible = CanFocus;
            if (visible)
                Hide();

            // create and configure a default style
            Style style = GetOrCreateStyle(out bool createdNew);
            // A newly created style has none of the window's settings yet, so every property is
            // applied to it.
            if (createdNew)
                styledProp = StyledProp.All;
            if ((styledProp & StyledProp.BackColor) != 0)
            {
                style.BackColor = BackColor;
            }
            if ((styledProp & StyledProp.ForeColor) != 0)
                style.ForeColor = ForeColor;
            // A background image takes precedence over a gradient. The gradient is applied only
            // when there is no image.
            if (BackgroundImage != null)
            {
                if ((styledProp & StyledProp.BackgroundImage) != 0)
                    style.BackImage = BackgroundImage;
                // Image alignment is reset to top-left on every pass, and only the Center and Zoom
                // layouts override it.
                style.BackImageAlignment = ImageAlignment.LeftTop;
                if ((styledProp & StyledProp.BackgroundImageLayout) != 0)
                {
                    switch (BackgroundImageLayout)
                    {
                        case BackgroundImageLayout.None:
                            style.BackImageScaling = ImageScaling.Clip;
                            break;
                        case BackgroundImageLayout.Tile:
                            style.BackImageScaling = ImageScaling.Tile;
                            break;
                        case BackgroundImageLayout.Center:
                            style.BackImageAlignment = ImageAlignment.CenterCenter;
                            style.BackImageScaling = ImageScaling.Clip;
                            break;
                        case BackgroundImageLayout.Stretch:
                            style.BackImageScaling = ImageScaling.Stretch;
                            break;
                        case BackgroundImageLayout.Zoom:
                            style.BackImageAlignment = ImageAlignment.CenterCenter;
                            style.BackImageScaling = ImageScaling.Scale;
                            break;
                        case BackgroundImageLayout.TileStretch:
                            style.BackImageScaling = ImageScaling.TileStretch;
                            break;
                    }
                }
            }
            else if ((styledProp & (StyledProp.BackgroundGradient | StyledProp.BackgroundImage)) != 0)
            {
                // A gradient that yields no image clears the background image, so an old gradient
                // does not linger.
                Image bkGradient = C1SuperTooltipBase.GetGradientImage(BackgroundGradient);
                if (bkGradient != null)
                {
                    style.BackImage = bkGradient;
                    style.BackImageAlignment = ImageAlignment.LeftTop;
                    style.BackImageScaling = ImageScaling.TileStretch;
                }
                else
                    style.BackImage = null;
            }

            if ((styledProp & StyledProp.Font) != 0)
                style.Font = Font;
            if ((styledProp & StyledProp.Padding) != 0)
                style.Padding = GetPadding();
            if ((styledProp & StyledProp.Border) != 0)
            {
                // Balloons never get the style border. Their outline is drawn from the path in
                // OnPaint.
                if (_border && !_isBalloon)
                {
                    style.Border = new Thickness(1);
                    style.BorderBrush = new System.Drawing.SolidBrush(BorderColor);
                }
                else
                {
                    style.Border = new Thickness();
                    style.BorderBrush = null;
                }
            }

            // configure tip appearance
            ApplyStyle(style);

            // show back again
            if (visible) Visible = true;
        }

        /// <summary>
        /// Gets an existing, or creates a new Style instance.
        /// </summary>
        internal Style GetOrCreateStyle()
        {
            Style style;
            if (_htmlElement == null || _htmlElement.Style == null)
                style = new Style();
            else
            {
                style = _htmlElement.Style;
                style.EnforceRtl = false;
            }
            return style;
        }

        private Style GetOrCreateStyle(out bool createdNew)
        {
            Style style;
            if (_htmlElement == null || _htmlElement.Style == null)
            {
                style = new Style();
                createdNew = true;
            }
            else
            {
                style = _htmlElement.Style;
                style.EnforceRtl = false;
                createdNew = false;
            }
            return style;
        }

        /// <summary>
        /// Applies a custom Style.
        /// </summary>
        /// <param name="style">The style instance.</param>
        internal void ApplyStyle(C1.Framework.Style style)
        {
            // A fresh element is built each time, taking its right-to-left setting from the owner,
            // so the content must be reloaded by UpdateTipContent.
            _htmlElement = new C1.Framework.Html.HtmlElement(style, _owner.Rtl);
            UpdateTipContent();
        }


        private Thickness GetPadding()
        {
            if (!_isBalloon)
            {
                if (!RoundedCorners)
                    return new Thickness(3);
                return new Thickness(3);
            }

            // The balloon has 8 px of padding on every side, plus 16 px on the stem side to leave
            // room for the stem.
            Thickness padding = new Thickness(8);
            if (_stemBelow)
                padding.Bottom += _stemSize;
            else
                padding.Top += _stemSize;

            return padding;
        }

        private GraphicsPath CreateBalloonPath()
        {
            Rectangle orientationRect = new Rectangle(
                Point.Empty, ClientSize);
            // Width and height are reduced by one because the right and bottom pixels are at Size
            // − 1. Without this, the right and bottom edges of the outline would fall outside the
            // client area.
            orientationRect.Width--;
            orientationRect.Height--;

            // The stem height is taken out of the body rectangle. When the stem is on top, the
            // body is also moved down by the same amount.
            orientationRect.Height -= _stemSize;

            if (!_stemBelow)
                orientationRect.Y += _stemSize;

            // The corner arcs use a 16 px bounding box, which gives an 8 px radius.
            int doubleRadius = _stemSize;
            Rectangle ellipseRect = new Rectangle(
                orientationRect.X, orientationRect.Y, doubleRadius, doubleRadius);
            Point[] stemPoints = new Point[3];

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddArc(ellipseRect, 180, 90);

            if (!_stemBelow)
            {
                if (_stemLeft)
                {
                    // The stem on top rises 16 px. It starts 16 px in from the left edge and ends
                    // 32 px in, with its apex above the starting point.
                    stemPoints[0] = new Point(orientationRect.X + _stemSize,
                        orientationRect.Y);
                    stemPoints[1] = new Point(orientationRect.X + _stemSize,
                        orientationRect.Y - _stemSize);
                    stemPoints[2] = new Point(orientationRect.X + 32,
                        orientationRect.Y);
                    path.AddLines(stemPoints);
                }
                else
                {
                    // This is the mirror of the left stem, measured from the right edge, so the
                    // apex sits 16 px in from the right.
                    stemPoints[0] = new Point(orientationRect.Right - 32,
                        orientationRect.Y);
                    stemPoints[1] = new Point(orientationRect.Right - _stemSize,
                        orientationRect.Y - _stemSize);
                    stemPoints[2] = new Point(orientationRect.Right - _stemSize,
                        orientationRect.Y);
                    path.AddLines(stemPoints);
                }
            }

            ellipseRect.X = orientationRect.Right - doubleRadius;
            path.AddArc(ellipseRect, 270, 90);

            ellipseRect.Y = orientationRect.Bottom - doubleRadius;
            path.AddArc(ellipseRect, 0, 90);


            // The stem below is added between the bottom-right and bottom-left arcs, so the figure
            // is traced clockwise without crossing itself.
            if (_stemBelow)
            {
                if (_stemLeft)
                {
                    stemPoints[0] = new Point(orientationRect.X + 32,
                        orientationRect.Bottom);
                    stemPoints[1] = new Point(orientationRect.X + _stemSize,
                        orientationRect.Bottom + _stemSize);
                    stemPoints[2] = new Point(orientationRect.X + _stemSize,
                        orientationRect.Bottom);
                    path.AddLines(stemPoints);
                }
                else
                {
                    stemPoints[0] = new Point(orientationRect.Right - _stemSize,
                        orientationRect.Bottom);
                    stemPoints[1] = new Point(orientationRect.Right - _stemSize,
                        orientationRect.Bottom + _stemSize);
                    stemPoints[2] = new Point(orientationRect.Right - 32,
                        orientationRect.Bottom);
                    path.AddLines(stemPoints);

                }
            }

            ellipseRect.X = orientationRect.X;
            path.AddArc(ellipseRect, 90, 90);
            path.CloseFigure();

            return path;
        }

        private GraphicsPath CreateRoundedPath()
        {
            Rectangle orientationRect = new Rectangle(
                Point.Empty, ClientSize);
            orientationRect.Width--;
            orientationRect.Height--;
            // The rounded corners use a 6 px bounding box, which gives a 3 px radius.
            int doubleRadius = 6;
            Rectangle ellipseRect = new Rectangle(
                orientationRect.X, orientationRect.Y, doubleRadius, doubleRadius);

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddArc(ellipseRect, 180, 90);

            ellipseRect.X = orientationRect.Right - doubleRadius;
            path.AddArc(ellipseRect, 270, 90);

            ellipseRect.Y = orientationRect.Bottom - doubleRadius;
            path.AddArc(ellipseRect, 0, 90);

            ellipseRect.X = orientationRect.X;
            path.AddArc(ellipseRect, 90, 90);
            path.CloseFigure();

            return path;
        }

        private void UpdateTipLocation()
        {
            bool autoPositioned = false;
            Point position = _tipLocation;
            if (position == C1SuperTooltipBase.POINT_AUTOLOCATION)
            {
                position = Control.MousePosition;
                autoPositioned = true;
            }

            // determine desktop bounds
            Rectangle desktopBounds = Screen.FromPoint(position).Bounds;
            if (_isBalloon)
            {
                // tip is positioned above, center aligned, and stem below if
                // tip must be positioned below and/or swaps alignment, recreate
                // the path and borders
                bool stemBelow = position.Y > Height;
                // With the stem below, the stem stays on the left while the balloon fits to the
                // right of the point, or when the balloon is as wide as the screen. With the stem
                // above, it goes on the left only when the point is closer to the left edge than
                // one tip width.
                bool stemLeft = stemBelow
                    ? position.X < desktopBounds.Right - Width ||
                    !(Width < desktopBounds.Width)
                    : position.X < Width;
                // Changing the stem side changes both the padding and the outline, and so the
                // Height. Restyling and relaying out must happen before the final position is
                // computed below.
                if (stemBelow != _stemBelow || stemLeft != _stemLeft)
                {
                    _stemBelow = stemBelow;
                    _stemLeft = stemLeft;
                    UpdateTipStyle(StyledProp.Padding | StyledProp.Border);
                    UpdateTipContent();
                }

                // position balloon so that the stem exactly points to the original location.
                position.Y -= stemBelow ? Height : 0;
                position.X -= stemLeft ? _stemSize : Width - _stemSize;
                // Clamping horizontally keeps the balloon on the screen that contains the point.
                // After clamping, the stem may no longer line up exactly with the point.
                if (position.X + Width > desktopBounds.Right)
                    position.X = desktopBounds.Right - Width;
                if (position.X < desktopBounds.X)
                    position.X = desktopBounds.X;
            }
            else
            {
                // if tip was auto-located, make sure it appears
                // at a reasonable distance from the cursor
                if (autoPositioned)
                {
                    // Auto-placed tips start 20 px below the cursor. If that overflows the bottom
                    // of the screen, the tip flips to sit 20 px above the cursor, and it never
                    // goes above y=0.
                    position.Offset(0, 20);
                    if (position.Y + Height > desktopBounds.Bottom)
                        position.Y = Math.Max(0, position.Y - 20 - Height);
                }
                else if (position.Y + Height > desktopBounds.Bottom)
                    position.Y = Math.Max(0, desktopBounds.Bottom - Height);
                if (position.X + Width > desktopBounds.Right)
                    position.X = Math.Max(0, desktopBounds.Right - Width);
            }

            this.Location = position;
        }

        #region important
        private bool OsIsXpOrBetter()
        {
            OperatingSystem os = Environment.OSVersion;
            // Windows XP is NT version 5.1, so version 5.0 passes only the 2000 check.
            return os.Platform == PlatformID.Win32NT && (os.Version.Major > 5 ||
                (os.Version.Major == 5 && os.Version.Minor >= 1));
        }

        private bool OsIs2000OrBetter()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version.Major >= 5;
        }
        #endregion

        [Flags]
        enum StyledProp
        {
            None = 0,
            BackColor = 0x01,
            ForeColor = 0x02,
            Font = 0x04,
            BackgroundImage = 0x08,
            BackgroundImageLayout = 0x10,
            RightToLeft = 0x20,
            UseMnemonic = 0x40,
            Padding = 0x80,
            BackgroundGradient = 0x100,
            Border = 0x200,
            /// <summary>
            /// All is -1, so every flag bit is set, including bits for flags added later.
            /// </summary>
            All = -1
        }
    }

    /// <summary>
    /// A collection of Images, which are identified by a key
    /// and can be animated and grayed out.
    /// </summary>
    [System.ComponentModel.EditorAttribute("C1.Win.C1SuperTooltip.Design.ImageCollectionEditor, C1.Win.4.Design, Version=4.0.20212.513", typeof(System.Drawing.Design.UITypeEditor))]
    public class ImageCollection : System.Collections.CollectionBase
    {
        private System.ComponentModel.Component _owner;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const String IMAGE_FILTER = "All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib|Icons & Cursors (*.ico;*.cur)|*.ico;*.cur|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|Metafiles (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*";

        public event System.ComponentModel.ListChangedEventHandler ListChanged;

        public ImageCollection(System.ComponentModel.Component owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Adds the specified <see cref="C1SuperTooltip.ImageEntry"/> to the <see cref="C1SuperTooltip.ImageCollection"/>.
        /// </summary>
        /// <param name="entry">The <see cref="C1SuperTooltip.ImageEntry"/> to add.</param>
        /// <returns>The index in the collection at which the new image was added.</returns>
        public int Add(ImageEntry entry)
        {
            return List.Add(entry);
        }


        /// <summary>
        /// Adds the specified <see cref="T:System.Drawing.Image"/> to the <see cref="T:C1.Win.C1SuperTooltip.ImageCollection"/>
        /// and associates it with the specified key.
        /// </summary>
        /// <param name="key">The key of the image.</param>
        /// <param name="image">The image to be added.</param>
        /// <returns>The index in the collection at which the new image was added.</returns>
        public int Add(String key, Image image)
        {
            return Add(new ImageEntry(key, image));
        }

        /// <summary>
        /// Adds a range of images to the image list using each image's key in the list as its key
        /// </summary>
        /// <param name="list">The list of images to add to the collection.</param>
        public void Add(ImageList list)
        {
            // Each image is added under its key from the ImageList. Keys that match existing
            // entries are not replaced.
            for (int i = 0; i < list.Images.Count; i++)
            {
                Add(list.Images.Keys[i], list.Images[i]);
            }
        }

        /// <summary>
        /// Inserts an image into the collection at the specified index.
        /// </summary>
        /// <param name="index">The location in the <see cref="C1SuperTooltip.ImageCollection"/> to insert the item.</param>
        /// <param name="entry">The image to insert.</param>
        public void Insert(Int32 index, ImageEntry entry)
        {
            List.Insert(index, entry);
        }

        /// <summary>
        /// Removes a specified image from the collection.
        /// </summary>
        /// <param name="entry">The image to remove.</param>
        public void Remove(ImageEntry entry)
        {
            List.Remove(entry);
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        public ImageEntry this[Int32 index]
        {
            get
            {
                return (ImageEntry)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the index of the specified <see cref="C1SuperTooltip.ImageEntry"/>
        /// </summary>
        /// <param name="entry">The image entry to locate in the collection.</param>
        /// <returns>The index of the entry if found; otherwise -1.</returns>
        public int IndexOf(ImageEntry entry)
        {
            return List.IndexOf(entry);
        }

        /// <summary>
        /// Determines whether the <see cref="C1SuperTooltip.ImageCollection"/> contains the specified <see cref="C1SuperTooltip.ImageEntry"/>
        /// </summary>
        /// <param name="entry">The image to find in the <see cref="C1SuperTooltip.ImageCollection"/></param>
        /// <returns>true if found; otherwise false.</returns>
        public bool Contains(ImageEntry entry)
        {
            return List.Contains(entry);
        }

        /// <summary>
        ///  Gets the image with the specified key.
        /// </summary>
        /// <param name="key">The name of key of the image entry to locate in the collection.</param>
        public ImageEntry this[String key]
        {
            get
            {
                Int32 index = IndexOf(key);
                if (index >= 0)
                {
                    return (ImageEntry)List[index];
                }
                return null;
            }
        }

        /// <summary>
        /// Determines whether the specified key exists within the collection.
        /// </summary>
        /// <param name="key">The key to search for in the collection.</param>
        /// <returns>true if found; otherwise false.</returns>
        public bool Contains(String key)
        {
            return IndexOf(key) > -1;
        }

        /// <summary>
        /// Returns the index of image entry with the specified key.
        /// </summary>
        /// <param name="key">The name of key of the image entry to locate in the collection.</param>
        /// <returns>The index of the entry if found; otherwise -1.</returns>
        public int IndexOf(String key)
        {
            for (int i = 0; i < List.Count; i++)
            {
                var le = this[i];
                // Keys are compared without regard to case, and the first matching entry wins.
                if (string.Compare(le.Key, key, true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }


        #region implementation


        internal IDictionary BuildDictionary()
        {
            // The dictionary also ignores case, so when keys collide the last entry wins, and
            // entries without an image are left out.
            Hashtable td = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            foreach (ImageEntry entry in this)
            {
                var image = entry.Image;

                if (image != null)
                    td[entry.Key] = image;
            }
            return td;
        }

        protected virtual void OnListChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            if (this.ListChanged != null)
            {
                this.ListChanged(this, e);
            }
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // A Clear is reported as a Reset with index -1, because no single item index applies.
            OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1));
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, index));
        }
        #endregion
    }
}
