/*
 * Implements a scroll bar from five child elements stacked along one axis: line-up button, page-up
 * track, thumb, page-down track and line-down button. Layout turns Minimum, Maximum, Value and the
 * available length into part sizes, and caches the pixel-to-value ratio (_w and _scale) that thumb
 * dragging later uses. The child parts pass clicks and mouse drags up to the parent
 * ScrollBarElement, which changes Value through ScrollFromButton, ScrollTo or DragThumb. Each
 * Value change raises ValueChanged and refreshes the UI Automation children. Parts without a Style
 * are painted by the parent, with ScrollBarRenderer under visual styles or ControlPaint otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.Accessibility;
using C1.Win.Accessibility.Items;
using C1.Win.Accessibility.Items.BaseInterfaces;
using C1.Win.Util;
using System.Collections.Generic;


namespace C1.Framework
{
    /// <summary>
    /// Specifies rendering style for the ScrollBar element.
    /// </summary>
    /// <seealso cref="TabElement"/>
    [SkipLocalization]
    [Description("Specifies rendering style for the ScrollBar element.")]
    public class ScrollBarElement : StackPanel, IUiaRangeValueProvider, ISupportUiaContainer
    {
        /// <summary>
        /// Class represents a line up/down button on the ScrollBar element.
        /// </summary>
        public class ScrollBarLineButton : RepeatButtonElement
        {
            /// <summary>
            /// Class constructor.
            /// </summary>
            public ScrollBarLineButton()
            {
                // Line buttons set the inherited repeat Interval to 50, while page buttons keep
                // whatever default RepeatButtonElement uses.
                Interval = 50;
            }

            /// <summary>
            /// Performs rendering of this style.
            /// </summary>
            /// <param name="g">The Graphics object to draw the style with.</param>
            /// <param name="r">The boundaries of the object.</param>
            public override void Render(Graphics g, Rectangle r)
            {
                // A button with its own Style draws itself through the base class; otherwise the
                // parent draws it, so this button must sit directly inside a ScrollBarElement or
                // the cast throws.
                if (Style != null)
                    base.Render(g, r);
                else
                    ((ScrollBarElement)Parent).DrawLineButton(g, r, this);
            }

            /// <summary>
            /// Raises when the button state is changing.
            /// </summary>
            /// <param name="oldFlags">State flags of the button before changing.</param>
            protected override void OnStateChanged(Element.ElementFlags oldFlags)
            {
                // Repaints after every state change because the drawn look comes from the pressed,
                // hot and enabled flags read in GetVisualState.
                base.OnStateChanged(oldFlags);
                Invalidate();
            }

            /// <summary>
            /// Raises when the button got clicked.
            /// </summary>
            protected override void OnClick()
            {
                ((ScrollBarElement)Parent).ScrollFromButton(this);
                // Value is moved before the base click handling runs, so anything reacting to the
                // click already sees the new Value.
                base.OnClick();
            }
        }

        /// <summary>
        /// Class represents a page up/down button on the ScrollBar element.
        /// </summary>
        public class ScrollBarPageButton : RepeatButtonElement
        {
            /// <summary>
            /// Class constructor.
            /// </summary>
            public ScrollBarPageButton()
            { }

            /// <summary>
            /// Performs rendering of this style.
            /// </summary>
            /// <param name="g">The Graphics object to draw the style with.</param>
            /// <param name="r">The boundaries of the object.</param>
            public override void Render(Graphics g, Rectangle r)
            {
                if (Style != null)
                    base.Render(g, r);
                else
                    ((ScrollBarElement)Parent).DrawPageButton(g, r, this);
            }

            /// <summary>
            /// Raises when the button state is changing.
            /// </summary>
            /// <param name="oldFlags">State flags of the button before changing.</param>
            protected override void OnStateChanged(Element.ElementFlags oldFlags)
            {
                base.OnStateChanged(oldFlags);
                Invalidate();
            }

            /// <summary>
            /// Raises when the button got clicked.
            /// </summary>
            protected override void OnClick()
            {
                // Each click, including repeated ones while the button is held, scrolls only while
                // the thumb has not yet reached the mouse pointer, so holding a page track stops
                // once the thumb arrives under the cursor.
                ScrollBarElement sbe = (ScrollBarElement)Parent;
                bool isHorz = sbe.Orientation == Orientation.Horizontal;

                Control host = HostControl;
                IView view = host as IView;
                if (view != null)
                {
                    // The mouse position is turned into host-client coordinates so it can be
                    // compared with the thumb bounds the view reports. If the host is not an
                    // IView, the click does nothing at all, not even the base handling.
                    Point p = host.PointToClient(Control.MousePosition);
                    Rectangle r = view.GetBounds(sbe.Thumb);

                    // The part is found from the child index, which relies on the constructor's
                    // child order matching the ScrollPart values.
                    ScrollBarElement.ScrollPart part = (ScrollBarElement.ScrollPart)sbe.Children.IndexOf(this);
                    bool rtl = RightToLeft;
                    // PageUp stops when the pointer is at or past the thumb's leading edge: at or
                    // below Top vertically, at or right of Left horizontally, or left of Right in
                    // right-to-left layout, where page-up lies on the right.
                    if (part == ScrollBarElement.ScrollPart.PageUp)
                    {
                        if (!isHorz && p.Y >= r.Top ||
                            isHorz && (
                            (rtl && p.X < r.Right
                            || !rtl && p.X >= r.Left)))
                            return;
                    }
                    else if (part == ScrollBarElement.ScrollPart.PageDown)
                    {
                        // PageDown is the mirror case: it stops when the pointer is above the
                        // thumb's Bottom, or before its trailing edge horizontally, with the sides
                        // swapped for right-to-left.
                        if (!isHorz && p.Y < r.Bottom ||
                            isHorz && (
                            (!rtl && p.X < r.Right
                            || rtl && p.X >= r.Left)))
                            return;
                    }
                    // The pointer is still outside the thumb on this button's side, so one page
                    // step is applied.
                    sbe.ScrollFromButton(this);
                    base.OnClick();
                }
            }
        }

        /// <summary>
        /// Class represents a thumb part of the ScrollBar element.
        /// </summary>
        public class ScrollBarThumb : ImageElement, IUiaTransformProvider
        {
            #region Ctor.

            /// <summary>
            /// Class constructor.
            /// </summary>
            public ScrollBarThumb()
            {
                // Enables hit testing so the thumb receives the mouse events that drive dragging.
                HitTestable = true;
            }

            #endregion Ctor.

            /// <summary>
            /// Performs processing of the mouse down event.
            /// </summary>
            /// <param name="e">Event arguments.</param>
            public override void OnMouseDown(MouseEventArgs e)
            {
                // Only the left button starts a drag. BeginThumbDrag records the screen point and
                // the current Value that DragThumb measures from.
                if (e.Button == MouseButtons.Left)
                {
                    ((ScrollBarElement)Parent).BeginThumbDrag();
                }
                base.OnMouseDown(e);
            }

            /// <summary>
            /// Performs processing of the mouse up event.
            /// </summary>
            /// <param name="e">Event arguments.</param>
            public override void OnMouseUp(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    ((ScrollBarElement)Parent).EndThumbDrag();
                }
                base.OnMouseUp(e);
            }

            /// <summary>
            /// Performs processing of the mouse lost capture event.
            /// </summary>
            /// <param name="e">Event arguments.</param>
            public override void OnMouseLostCapture(MouseEventArgs e)
            {
                // Losing mouse capture is handled as a release, so a drag interrupted by another
                // window ends the same way a normal left-button up would.
                OnMouseUp(e);
            }

            /// <summary>
            /// Performs processing of the mouse move event.
            /// </summary>
            /// <param name="e">Event arguments.</param>
            public override void OnMouseMove(MouseEventArgs e)
            {
                // Tests the Left bit with a mask so the drag continues even when other mouse
                // buttons are held at the same time.
                if ((e.Button & MouseButtons.Left) != 0)
                {
                    ((ScrollBarElement)Parent).DragThumb();
                }
                base.OnMouseMove(e);
            }

            /// <summary>
            /// Performs rendering of this style.
            /// </summary>
            /// <param name="g">The Graphics object to draw the style with.</param>
            /// <param name="r">The boundaries of the object.</param>
            public override void Render(Graphics g, Rectangle r)
            {
                // Same drawing split as the buttons: the thumb's own Style if set, otherwise
                // parent-drawn by DrawThumb.
                if (Style != null)
                    base.Render(g, r);
                else
                    ((ScrollBarElement)Parent).DrawThumb(g, r, this);
            }

            /// <summary>
            /// Raises when the thumb state is changing.
            /// </summary>
            /// <param name="oldFlags">Thumb state flags before changing.</param>
            protected override void OnStateChanged(Element.ElementFlags oldFlags)
            {
                base.OnStateChanged(oldFlags);
                Invalidate();
            }

            #region IUiaTransformProvider

            /// <summary>
            /// Gets or sets whether the Thumb can be moved.
            /// </summary>
            public bool CanMove
            {
                get
                {
                    // The thumb only moves along its track, so UI Automation reports it as movable
                    // but never resizable or rotatable.
                    return true;
                }
            }

            /// <summary>
            /// Gets or sets whether the Thumb can be resized.
            /// </summary>
            public bool CanResize
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Gets or sets whether the Thumb can be rotated.
            /// </summary>
            public bool CanRotate
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Moves the Thumb.
            /// </summary>
            /// <param name="x">The absolute screen coordinates of the left side of the element.</param>
            /// <param name="y">The absolute screen coordinates of the top of the element.</param>
            public void Move(double x, double y)
            {
                // UI Automation passes the requested new top-left corner in screen coordinates.
                // The drag is anchored at the thumb's current screen location and then dragged to
                // that point, so the thumb shifts by the difference between them.
                ScrollBarElement sbe = (ScrollBarElement)Parent;
                Control host = HostControl;
                IView view = host as IView;
                if (view != null)
                {
                    // The view bounds are client coordinates, so they are converted to screen
                    // coordinates to match the screen-based point DragThumb compares against.
                    sbe.BeginThumbDrag(host.PointToScreen(view.GetBounds(this).Location));
                }
                // Coordinates are rounded to int. Only the axis matching Orientation affects
                // Value.
                sbe.DragThumb(Convert.ToInt32(x), Convert.ToInt32(y));
            }

            /// <summary>
            /// Resizes the Thumb.
            /// </summary>
            /// <param name="width">The new width of the window, in pixels.</param>
            /// <param name="height">The new height of the window, in pixels.</param>
            public void Resize(double width, double height)
            {
            }

            /// <summary>
            /// Rotates the Thumb.
            /// </summary>
            /// <param name="degrees">The number of degrees to rotate the window.</param>
            public void Rotate(double degrees)
            {
            }

            #endregion IUiaTransformProvider
        }

        #region Fields

        /// <summary>
        /// The values 0 to 4 match the order in which the constructor adds the children, so a child
        /// index can be cast straight to a part. None2 (-1) is also what IndexOf returns for an
        /// element that is not a child.
        /// </summary>
        internal enum ScrollPart
        {
            None2 = -1,
            LineUp,
            PageUp,
            Thumb2,
            PageDown,
            LineDown,
        }

        /// <summary>
        /// _min, _max and _value always satisfy _min &lt;= _value &lt;= _max, because each setter
        /// clamps against the other two.
        /// </summary>
        int _min;
        int _max = 100;
        int _value;
        int _width = -1;
        /// <summary>
        /// -1 in _small or _large means no explicit step was set, and ScrollFromButton derives one
        /// from the track length instead.
        /// </summary>
        int _small = -1;
        int _large = -1;
        /// <summary>
        /// Pixel distance the thumb can travel along the track, set in CalculatePartSizes. It is
        /// the denominator when DragThumb turns pixels into Value units.
        /// </summary>
        int _w;
        /// <summary>
        /// Number of Value units that correspond to _w pixels. The proportional mode adds the track
        /// length to the range, so thumb size and travel stay consistent.
        /// </summary>
        int _scale;
        /// <summary>
        /// Full length of the bar along its axis in pixels, buttons included, from the last layout.
        /// It also serves as the default LargeChange.
        /// </summary>
        int _track;

        /// <summary>
        /// Screen point and Value at the start of a thumb drag. DragThumb always measures from
        /// these, not from the previous mouse move, so rounding errors do not build up.
        /// </summary>
        Point _downThumb;
        int _downThumbValue;
        /// <summary>
        /// Records which part is driving the current Value change. It is None2 outside
        /// ScrollFromButton and DragThumb, and those methods reset it in finally blocks.
        /// </summary>
        ScrollPart _v = ScrollPart.None2;
        /// <summary>
        /// Multiplies the system scroll bar thickness during layout; 1.0 leaves it unchanged.
        /// </summary>
        float _zoomFactor = 1.0f;
        /// <summary>
        /// When true the thumb length reflects how much of the range the track represents; when
        /// false it is the thumb image size or the button size.
        /// </summary>
        bool _propThumb = true;
        bool _smoothScrolling = false;
        #endregion

        #region Ctor.

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ScrollBarElement(Style style, bool horizontal)
            : base(style)
        {
            // Orientation is fixed here, but horizontal layout and drawing still consult
            // RightToLeft each time.
            Orientation = horizontal ? Orientation.Horizontal : Orientation.Vertical;
            _max = 100;
            _small = _large = -1;
            _propThumb = true;
            // The order of these five additions is what the ScrollPart values and the part
            // accessors index into. Inserting or reordering children breaks both.
            Children.Add(new ScrollBarLineButton());
            Children.Add(new ScrollBarPageButton());
            Children.Add(new ScrollBarThumb());
            Children.Add(new ScrollBarPageButton());
            Children.Add(new ScrollBarLineButton());
            // Auto sizing is turned off for each part, because Layout assigns every child's bounds
            // explicitly.
            foreach (Element e in Children)
                e.SetFlags(ElementFlags.AutoWidth | ElementFlags.AutoHeight, false);
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ScrollBarElement(Style style)
            : this(style, false)
        {
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ScrollBarElement(bool horizontal)
            : this((Style)null, horizontal)
        {
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ScrollBarElement()
            : this(false)
        {
        }

        #endregion Ctor.

        #region Properties section

        /// <summary>
        /// Gets or sets a minimum value of the scrollbar.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(0), Description("The minimum value of the scrollbar.")]
        public int Minimum
        {
            get
            {
                return _min;
            }
            set
            {
                // Clamps the new minimum to at most Maximum. For example, with Maximum 100,
                // setting 150 stores 100.
                value = Math.Min(_max, value);
                if (value != _min)
                {
                    _min = value;
                    SetDirty();
                    Invalidate();
                    // Value is pushed up through its own setter, so ValueChanged is raised if the
                    // old Value fell below the new minimum.
                    Value = Math.Max(Value, Minimum);
                }
            }
        }

        /// <summary>
        /// Gets or sets a maximum value of the scrollbar.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(100), Description("The maximum value of the scrollbar.")]
        public int Maximum
        {
            get
            {
                return _max;
            }
            set
            {
                // Clamps the new maximum to at least Minimum, mirroring the Minimum setter.
                value = Math.Max(_min, value);
                if (value != _max)
                {
                    _max = value;
                    SetDirty();
                    Invalidate();
                    // Pulls Value down to the new maximum through the setter, so ValueChanged is
                    // raised when it had to move.
                    Value = Math.Min(Value, Maximum);
                }
            }
        }

        /// <summary>
        /// Gets or sets the current value range.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(0), Description("Current value range.")]
        [Category("Data")]
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Values outside the range are clamped rather than rejected. With range 0..100,
                // setting -5 gives 0 and setting 250 gives 100.
                value = Math.Min(_max, Math.Max(_min, value));
                if (value != _value)
                {
                    _value = value;
                    SetDirty();
                    Invalidate();
                    // Raised only when the clamped value actually differs, so repeated sets to the
                    // same or an out-of-range value raise no extra events.
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value to be added or subtracted to the Value property when the scroll box is moved a small distance.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(-1), Description("Value to be added or subtracted to the Value property when the scroll box is moved a small distance.")]
        public int SmallChange
        {
            get
            {
                return _small;
            }
            set
            {
                // Stored without validation. Any negative value makes ScrollFromButton derive the
                // step from LargeChange.
                _small = value;
            }
        }

        /// <summary>
        /// Gets or sets the value to be added or subtracted to the Value property when the scroll box is moved a large distance.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(-1), Description("Value to be added or subtracted to the Value property when the scroll box is moved a large distance.")]
        public int LargeChange
        {
            get
            {
                return _large;
            }
            set
            {
                _large = value;
            }
        }

        /// <summary>
        /// Gets or sets proportional thumb mode.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(true), Description("Proportional thumb mode.")]
        public bool ProportionalThumb
        {
            get
            {
                return _propThumb;
            }
            set
            {
                if (value != _propThumb)
                {
                    _propThumb = value;
                    SetDirty();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets zoom factor in percents.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(1.0f), Description("Zoom factor in perceents.")]
        public float ZoomFactor
        {
            get
            {
                return _zoomFactor;
            }
            set
            {
                if (value != _zoomFactor)
                {
                    _zoomFactor = value;
                    SetDirty();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Button at the line up position.
        /// </summary>
        [Browsable(false)]
        public ScrollBarLineButton LineUpButton
        {
            get
            {
                // Each part accessor uses an as-cast on a fixed child index, so it returns null if
                // that child was replaced with an element of another type.
                return Children[(int)ScrollPart.LineUp] as ScrollBarLineButton;
            }
        }

        /// <summary>
        /// Button at the page up position.
        /// </summary>
        [Browsable(false)]
        public ScrollBarPageButton PageUpButton
        {
            get
            {
                return Children[(int)ScrollPart.PageUp] as ScrollBarPageButton;
            }
        }

        /// <summary>
        /// Thumb.
        /// </summary>
        [Browsable(false)]
        public ScrollBarThumb Thumb
        {
            get
            {
                return Children[(int)ScrollPart.Thumb2] as ScrollBarThumb;
            }
        }

        /// <summary>
        /// Button at the page down position.
        /// </summary>
        [Browsable(false)]
        public ScrollBarPageButton PageDownButton
        {
            get
            {
                return Children[(int)ScrollPart.PageDown] as ScrollBarPageButton;
            }
        }

        /// <summary>
        /// Button at the line down position.
        /// </summary>
        [Browsable(false)]
        public ScrollBarLineButton LineDownButton
        {
            get
            {
                return Children[(int)ScrollPart.LineDown] as ScrollBarLineButton;
            }
        }

        /// <summary>
        /// Gets or sets the button size.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(-1), Description("The button size.")]
        public int ButtonSize
        {
            get
            {
                return _width;
            }
            set
            {
                // Any value of 0 or less makes CalculatePartSizes use the system scroll bar
                // thickness for the buttons.
                if (_width != value)
                {
                    _width = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the smooth scrolling must be used.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(0), Description("Indicates whether the smooth scrolling must be used.")]
        public bool SmoothScrolling
        {
            get
            {
                return _smoothScrolling;
            }
            set
            {
                // Only read by ScrollTo, so it affects button scrolling but not thumb dragging or
                // direct Value sets.
                _smoothScrolling = value;
            }
        }

        #endregion Properties section

        #region Events section

        /// <summary>
        /// Occurs when the value range changes.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Occurs when the value range changes.")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raises ValueChanged event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);

            // The UIA child list depends on the page tracks' sizes, which change with Value, so
            // the cached automation item is asked to rebuild it when one exists.
            var me = UiaItem.FindUiaItemInCache(this);
            me?.RefreshInnerItems();
        }

        /// <summary>
        /// Occurs when the element's Hot property changes.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Occurs when the element's Hot property changes.")]
        public event EventHandler HotChanged;

        /// <summary>
        /// Raises HotChanged event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected void OnHotChanged(EventArgs e)
        {
            if (HotChanged != null)
                HotChanged(this, e);
        }

        #endregion Events section

        /// <summary>
        /// Performs layout of the child items.
        /// </summary>
        /// <param name="g">The Graphics object to draw the style with.</param>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                bool isHorz = Orientation == Orientation.Horizontal;
                // The bar's thickness starts from the system scroll bar size for the device DPI.
                int sbSize = isHorz ? DpiHelper.GetHorizontalScrollBarHeight(GetDeviceDPI())
                    : DpiHelper.GetVerticalScrollBarWidth(GetDeviceDPI());
                // Zoom is rounded to the nearest pixel. For example 17 × 1.5 + 0.5 = 26.0, which
                // truncates to 26.
                if (_zoomFactor != 1.0f)
                    sbSize = (int)(sbSize * _zoomFactor + 0.5f);

                Rectangle r = new Rectangle(0, 0, sbSize, sbSize);
                // The square is grown by the render style's inflation, so the element's thickness
                // includes the style's extra space.
                r = RenderStyle.Inflate(r);

                if (isHorz)
                {
                    // Only the height taken from the inflated square matters across the axis. The
                    // parts are then laid out inside ContentBounds.
                    SetSize(100, r.Height);
                    r = ContentBounds;
                    int[] szs = CalculatePartSizes(r.Width, sbSize);
                    // Left-to-right places LineUp at the left edge and walks rightwards, each part
                    // starting where the previous one ended.
                    if (!RightToLeft)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            r.Width = szs[i];
                            Children[i].Bounds = r;
                            r.X = r.Right;
                        }
                    }
                    else
                    {
                        // Right-to-left starts at the right edge and walks leftwards, so LineUp
                        // ends up on the right and LineDown on the left.
                        r.X += r.Width;
                        for (int i = 0; i < 5; i++)
                        {
                            int w = szs[i];
                            r.X -= w;
                            r.Width = w;
                            Children[i].Bounds = r;
                        }
                    }
                }
                else
                {
                    SetSize(r.Width, 100);
                    r = ContentBounds;
                    int[] szs = CalculatePartSizes(r.Height, sbSize);
                    for (int i = 0; i < 5; i++)
                    {
                        r.Height = szs[i];
                        Children[i].Bounds = r;
                        r.Y = r.Bottom;
                    }
                }

                // Child bounds are assigned before the children lay themselves out, so each child
                // sees its final size.
                foreach (Element e in Children)
                {
                    if (e.IsDirty)
                        e.Layout(g);
                }

                // Layout work only happens while the element is dirty. Property setters call
                // SetDirty, and this line clears it until the next change.
                SetDirty(false);
            }
        }

        /// <summary>
        /// Raises when the ScrollBarElement state is changing.
        /// </summary>
        /// <param name="oldFlags">The element state flags before changing.</param>
        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // XOR compares the current hot state with the hot bit in the old flags, so HotChanged
            // fires only when hot actually flips, not on pressed or other flag changes.
            if (IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
                OnHotChanged(EventArgs.Empty);
        }

        internal void ScrollFromButton(Element button)
        {
            // LargeChange falls back to the full track length in pixels. With a 200-pixel bar and
            // no explicit steps, a page step is 200 and a line step is 200 / 10 = 20.
            int lrgc = LargeChange >= 0 ? LargeChange : _track;
            // Math.Max keeps the line step at least 1 even when the track is shorter than 10
            // pixels.
            int smlc = SmallChange >= 0 ? SmallChange : Math.Max(1, lrgc / 10);
            // The clicked child's index selects the direction. A thumb or a non-child element
            // matches no case and leaves Value unchanged.
            _v = (ScrollPart)Children.IndexOf(button);
            try
            {
                switch (_v)
                {
                    case ScrollPart.LineUp:
                        ScrollTo(Value - smlc);
                        break;
                    case ScrollPart.PageUp:
                        ScrollTo(Value - lrgc);
                        break;
                    case ScrollPart.PageDown:
                        ScrollTo(Value + lrgc);
                        break;
                    case ScrollPart.LineDown:
                        ScrollTo(Value + smlc);
                        break;
                }
            }
            finally
            {
                // Reset in finally so a ValueChanged handler that throws cannot leave a part
                // recorded as active.
                _v = ScrollPart.None2;
            }
        }

        internal void ScrollTo(int val)
        {
            if (SmoothScrolling)
            {
                int oldPos = Value;
                int newPos = val;

                // Steps t from 0.05 upward, giving about twenty intermediate positions between the
                // old and new value.
                var step = 0.05f;
                for (float t = step; t < 1.0f; t += step)
                {
                    // The easing is 3t² − 2t³, which starts and ends slowly. At t = 0.5 it gives
                    // 0.5, so halfway from 0 to 100 yields 50.
                    float s = 1.5f * (2 * t * t - 1.33333334f * t * t * t);
                    int v = (int)(oldPos + (newPos - oldPos) * s);
                    if (v != Value)
                    {
                        Value = v;
                        // Update forces the host to repaint synchronously, so each intermediate
                        // Value becomes visible during the loop. Each step also raises
                        // ValueChanged.
                        HostControl.Update();
                    }
                }
            }

            // The final assignment always lands on the requested value, clamped by the setter,
            // whether or not smoothing ran.
            Value = val;
        }

        internal void BeginThumbDrag(Point? downPoint = null)
        {
            // Without a point the current mouse position is used. Both that and the Move path give
            // screen coordinates, which DragThumb compares with Control.MousePosition.
            _downThumb = downPoint ?? Control.MousePosition;
            _downThumbValue = Value;
        }

        internal void DragThumb(int? x = null, int? y = null)
        {
            Point p;
            if (x == null || y == null)
            {
                p = Control.MousePosition;
            }
            else
            {
                p = new Point(x.Value, y.Value);
            }

            // Pixel shift along the axis since the drag began. In right-to-left horizontal layout
            // the sign is flipped, because Value grows towards the left there.
            int shift = (int)Orientation == (int)Orientation.Horizontal ? (RightToLeft ? _downThumb.X - p.X : p.X - _downThumb.X) : p.Y - _downThumb.Y;
            _v = ScrollPart.Thumb2;
            try
            {
                // Turns pixels into Value units using the ratio from the last layout. With _scale
                // 300 and _w 166, a 10-pixel drag adds 3000 / 166 ≈ 18 to the starting value, then
                // the setter clamps.
                Value = _downThumbValue + (int)((float)(shift * _scale) / (float)_w);
            }
            finally
            {
                _v = ScrollPart.None2;
            }
        }

        internal void EndThumbDrag()
        {
        }

        internal void DrawLineButton(Graphics g, Rectangle rc, ScrollBarLineButton button)
        {
            if (Application.RenderWithVisualStyles)
            {
                // GetVisualState returns ScrollBarState values 1 to 4 (Normal, Hot, Pressed,
                // Disabled). Subtracting 1 gives an offset within a four-state group of
                // ScrollBarArrowButtonState.
                int index = (int)GetVisualState(button) - 1;
                if ((int)Orientation == (int)Orientation.Horizontal)
                {
                    if (RightToLeft)
                        index += (button == LineUpButton ? 13 : 9);
                    else
                        index += (button == LineUpButton ? 9 : 13);
                }
                else
                {
                    // In ScrollBarArrowButtonState the up, down, left and right groups start at 1,
                    // 5, 9 and 13. Horizontal right-to-left swaps left and right so the arrows
                    // point outward from the mirrored layout.
                    index += (button == LineUpButton ? 1 : 5);
                }

                // The summed index is cast straight to the library enum. For example, a hot
                // vertical LineDown gives 1 + 5 = 6.
                ScrollBarRenderer.DrawArrowButton(g, rc, (ScrollBarArrowButtonState)index);
            }
            else
            {
                ScrollButton button2;
                if ((int)Orientation == (int)Orientation.Horizontal)
                {
                    if (RightToLeft)
                        button2 = button == LineUpButton ? ScrollButton.Right : ScrollButton.Left;
                    else
                        button2 = button == LineUpButton ? ScrollButton.Left : ScrollButton.Right;
                }
                else
                {
                    button2 = button == LineUpButton ? ScrollButton.Up : ScrollButton.Down;
                }

                // The classic path only shows enabled, pushed or inactive; hot tracking is not
                // drawn without visual styles.
                ControlPaint.DrawScrollButton(g, rc, button2, button.IsEnabled ?
                    (button.IsPressed ? ButtonState.Pushed : ButtonState.Normal)
                    : ButtonState.Inactive);
            }

        }

        internal void DrawPageButton(Graphics g, Rectangle rc, ScrollBarPageButton button)
        {
            if (Application.RenderWithVisualStyles)
            {
                ScrollBarState state = GetVisualState(button);
                if ((int)Orientation == (int)Orientation.Horizontal)
                {
                    // PageUp is always drawn as the left or upper track piece, whatever
                    // RightToLeft says.
                    if (button == PageUpButton)
                        ScrollBarRenderer.DrawLeftHorizontalTrack(g, rc, state);
                    else
                        ScrollBarRenderer.DrawRightHorizontalTrack(g, rc, state);
                }
                else
                {
                    if (button == PageUpButton)
                        ScrollBarRenderer.DrawUpperVerticalTrack(g, rc, state);
                    else
                        ScrollBarRenderer.DrawLowerVerticalTrack(g, rc, state);
                }
            }
            else
            {
                // Without visual styles the track is a flat fill, darker while pressed.
                g.FillRectangle(button.IsPressed ? SystemBrushes.ControlDark : SystemBrushes.Control, rc);
            }
        }

        internal void DrawThumb(Graphics g, Rectangle rc, ScrollBarThumb thumb)
        {
            if (Application.RenderWithVisualStyles)
            {
                ScrollBarState state = GetVisualState(thumb);
                if ((int)Orientation == (int)Orientation.Horizontal)
                {
                    // A thumb of 4 pixels or less is not drawn at all, and the grip appears only
                    // above 9 pixels so it never overflows a short thumb.
                    if (rc.Width > 4)
                    {
                        ScrollBarRenderer.DrawHorizontalThumb(g, rc, state);
                        if (rc.Width > 9)
                            ScrollBarRenderer.DrawHorizontalThumbGrip(g, rc, state);
                    }
                }
                else
                {
                    if (rc.Height > 4)
                    {
                        ScrollBarRenderer.DrawVerticalThumb(g, rc, state);
                        if (rc.Height > 9)
                            ScrollBarRenderer.DrawVerticalThumbGrip(g, rc, state);
                    }
                }

            }
            else
            {
                ControlPaint.DrawButton(g, rc, ButtonState.Normal);
            }
        }

        #region Helpers

        int[] CalculatePartSizes(int size, int width)
        {
            // A positive ButtonSize overrides the system thickness for the button length.
            if (ButtonSize > 0)
                width = ButtonSize;
            // If the bar cannot fit two full buttons, each takes half the length. For example,
            // size 30 with width 17 gives 15-pixel buttons and no room for tracks or thumb.
            if (size < 2 * width)
                width = size / 2;
            // Stored for ScrollFromButton's default page step.
            _track = size;
            int thumbWidth = width;
            // A disabled bar hides the thumb by giving it zero length. _scale and _w keep whatever
            // the last enabled layout set.
            if (!Enabled)
                thumbWidth = 0;
            else
                if (_propThumb)
            {
                // Example for a 200-pixel bar with 17-pixel buttons and range 0..100: _scale = 100
                // + 200 = 300 and _w = 166.
                _scale = _max - _min + _track;
                _w = size - 2 * width;
                // The thumb gets the share of travel that the track length takes in _scale: 166 ×
                // 200 / 300 = 110 with integer division.
                thumbWidth = _w * _track / _scale;
                int minThumbSize = (int)Orientation == (int)Orientation.Horizontal ?
                    SystemInformation.HorizontalScrollBarThumbWidth
                    : SystemInformation.VerticalScrollBarThumbHeight;
                // A thumb shorter than the system minimum is raised to it, but never beyond the
                // available travel. If that still leaves less than 4 pixels, the thumb is dropped.
                if (thumbWidth < minThumbSize)
                {
                    thumbWidth = Math.Min(minThumbSize, _w);
                    // Zero matches DrawThumb, which skips thumbs of 4 pixels or less anyway.
                    if (thumbWidth < 4)
                        thumbWidth = 0;
                }
            }
            else
            {
                // In fixed-thumb mode the range alone maps onto the travel. The thumb keeps the
                // button size unless its style supplies an image.
                _scale = _max - _min;
                // The style's background image sets the thumb length along the axis: width
                // horizontally, height vertically.
                if (Thumb.Style != null)
                {
                    Image thumbMark = Thumb.Style.BackImage;
                    if (thumbMark != null)
                        thumbWidth = (int)Orientation == (int)Orientation.Horizontal ? thumbMark.Width : thumbMark.Height;
                }
                // Travel here excludes the thumb, so dragging the full distance moves Value across
                // the whole range.
                _w = size - 2 * width - thumbWidth;
            }
            int[] widths = new int[5];
            widths[0] = widths[4] = width;
            widths[2] = thumbWidth;
            // The space left for both page tracks is split by the current value's position in the
            // range.
            int middleWidth = size - 2 * width - thumbWidth;
            // Continuing the example with Value 50: middleWidth = 200 − 34 − 110 = 56, so PageUp
            // gets 56 × 50 / 100 = 28. Math.Max(1, …) avoids division by zero when Minimum equals
            // Maximum.
            widths[1] = middleWidth * (_value - _min) / Math.Max(1, _max - _min);
            widths[3] = middleWidth - widths[1];
            int wd = 0;
            for (int i = 0; i < 5; i++)
                wd += widths[i];
            // Any rounding remainder goes to the page-down track, so the five lengths always add
            // up to exactly size. In the example 17 + 28 + 110 + 28 + 17 = 200, and nothing is
            // added.
            widths[3] += size - wd;
            return widths;
        }

        private ScrollBarState GetVisualState(Element element)
        {
            // Pressed takes priority over hot, and hot over disabled, so a pressed part never
            // shows as merely hot.
            if (element.IsPressed)
                return ScrollBarState.Pressed;
            if (element.IsHot)
                return ScrollBarState.Hot;
            if (!element.IsEnabled)
                return ScrollBarState.Disabled;
            return ScrollBarState.Normal;
        }

        #endregion

        #region IUiaRangeValueProvider implementation

        double IUiaRangeValueProvider.Value => Value;

        bool IUiaRangeValueProvider.IsReadOnly => false;

        double IUiaRangeValueProvider.Maximum => Maximum;

        double IUiaRangeValueProvider.Minimum => Minimum;

        double IUiaRangeValueProvider.LargeChange => LargeChange;

        double IUiaRangeValueProvider.SmallChange => SmallChange;

        void IUiaRangeValueProvider.SetValue(double val)
        {
            // The double is truncated toward zero and then clamped by the Value setter. For
            // example, 42.9 becomes 42 and raises ValueChanged if Value changes.
            Value = (int)val;
        }

        #endregion

        #region ISupportUiaContainer implementation
        IEnumerable<UiaItem> ISupportUiaContainer.GetInnerItems(UiaItem owner)
        {
            List<UiaItem> res = new List<UiaItem>();

            // Line buttons are exposed whenever they are visible.
            if (LineUpButton != null && LineUpButton.Visible)
            {
                res.Add(new UiaButton(LineUpButton, LineUpButton, owner, "LineUpButton"));
            }

            // Page tracks are also left out when they have zero width or height. This happens at
            // the ends of the range, for example PageUp when Value equals Minimum.
            if (PageUpButton != null && PageUpButton.Visible && PageUpButton.Width != 0 && PageUpButton.Height != 0)
            {
                res.Add(new UiaButton(PageUpButton, PageUpButton, owner, "PageUpButton"));
            }

            if (Thumb != null && Thumb.Visible)
            {
                res.Add(new UiaThumb(Thumb, Thumb, owner, uiaName: "Thumb"));

            }

            if (PageDownButton != null && PageDownButton.Visible && PageDownButton.Width != 0 && PageDownButton.Height != 0)
            {
                res.Add(new UiaButton(PageDownButton, PageDownButton, owner, "PageDownButton"));
            }

            if (LineDownButton != null && LineDownButton.Visible)
            {
                res.Add(new UiaButton(LineDownButton, LineDownButton, owner, "LineDownButton"));
            }

            return res;
        }
        #endregion
    }
}
