/*
 * Implements a scroll bar as a stack panel of five children in a fixed order: line-up button,
 * page-up track, thumb, page-down track and line-down button. Their indices double as
 * ScrollCommand values. Minimum, Maximum and Value clamp one another and mark the element dirty.
 * Layout then calls GetElementSizes to split the bar length among the children, sizing the page-up
 * track in proportion to the value's offset from Minimum. Clicks and thumb drags on the children
 * call back into the parent to change Value, which raises ValueChanged. Children without a Style
 * are painted by the parent's Draw methods, through ScrollBarRenderer when visual styles are on
 * and through ControlPaint otherwise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
    /// <summary>
    /// <see cref="ScrollBarElement"/> represents a scroll bar in X1.
    /// This has been designed to closely emulate the System.Windows.Forms.ScrollBar class.
    /// </summary>
    public class ScrollBarElement : StackPanel
    {
        /// <summary>
        /// The setters keep Value within [_min, _max]. The two change fields use a negative value
        /// to mean unset, so click handling falls back to a step derived from _pageSize.
        /// </summary>
        private int _min, _max, _value, _smallChange, _largeChange;
        /// <summary>
        /// Bar length along its axis in pixels, recorded by GetElementSizes on each layout.
        /// </summary>
        private int _pageSize;
        /// <summary>
        /// Set by GetElementSizes and read by OnThumbDrag, which scales a mouse offset in pixels by
        /// _docSize / _trackSize to get a value offset. Neither is written by a layout that runs
        /// while the bar is disabled.
        /// </summary>
        private int _trackSize;
        private int _docSize;
        private bool _proportionalThumb;

        /// <summary>
        /// The values equal the child indices set up in the constructor, so Children.IndexOf(child)
        /// casts straight to a command. IndexOf returning -1 for a foreign element maps to None.
        /// </summary>
        internal enum ScrollCommand { None = -1, LineUp, PageUp, Thumb, PageDown, LineDown }
        /// <summary>
        /// Holds a command only while a click or drag handler runs; a finally block resets it.
        /// </summary>
        private ScrollCommand _currentCommand = ScrollCommand.None;

        /// <summary>
        /// Screen mouse position and Value captured when a drag starts. Each move is measured from
        /// these, not from the previous move, so rounding does not build up.
        /// </summary>
        private Point _ptDragStart;
        private int _valueDragStart;

        /// <summary>
        /// -1 means no override; GetElementSizes then uses the system scroll bar size scaled by
        /// _zoomFactor.
        /// </summary>
        private int _buttonSize = -1;
        private float _zoomFactor = 1.0f;

        /// <summary>
        /// When set, SetValue passes Value through intermediate positions and repaints the host
        /// between them.
        /// </summary>
        private bool _smoothScrolling;

        public ScrollBarElement(Style style, bool horizontal)
            : base(style)
        {
            // Defaults are a 0 to 100 range, a value of 0 and a proportional thumb.
            Orientation = horizontal ? Orientation.Horizontal : Orientation.Vertical;
            _max = 100;
            _smallChange = _largeChange = -1; //use default
            _proportionalThumb = true;

            // The order of these five children must not change, because the button properties and
            // ScrollCommand depend on indices 0 to 4.
            Children.Add(new ScrollBarLineButton());
            Children.Add(new ScrollBarPageButton());
            Children.Add(new ScrollBarThumb());
            Children.Add(new ScrollBarPageButton());
            Children.Add(new ScrollBarLineButton());

            // Auto sizing is turned off because Layout assigns every child's bounds explicitly.
            foreach (Element child in Children)
                child.SetFlags(ElementFlags.AutoWidth | ElementFlags.AutoHeight, false);
        }

        public ScrollBarElement(Style style)
            : this(style, false)
        { }

        public ScrollBarElement(bool horizontal)
            : this(null, horizontal)
        { }

        public ScrollBarElement() : this(null, false)
        { }

        public int Minimum
        {
            get { return _min; }
            set
            {
                // A minimum above Maximum is lowered to Maximum, so the range can never invert.
                value = Math.Min(_max, value);
                if (value != _min)
                {
                    _min = value;
                    SetDirty();
                    Invalidate();

                    // Pulls Value up into the new range; the Value setter raises ValueChanged only
                    // if this moves it.
                    Value = Math.Max(Value, Minimum);
                }
            }
        }

        public int Maximum
        {
            get { return _max; }
            set
            {
                // A maximum below Minimum is raised to Minimum, and Value is then pulled down into
                // the range.
                value = Math.Max(_min, value);
                if (value != _max)
                {
                    _max = value;
                    SetDirty();
                    Invalidate();
                    Value = Math.Min(Value, Maximum);
                }
            }
        }

        public int Value
        {
            get { return _value; }
            set
            {
                // Clamps to [_min, _max]. For example, with a range of 0 to 100, setting 150
                // stores 100. Dirtying, invalidation and ValueChanged happen only on a real
                // change.
                value = Math.Min(_max, Math.Max(_min, value));
                if (value != _value)
                {
                    _value = value;
                    SetDirty();
                    Invalidate();
                    OnValueChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Not validated; a negative value means the click handler derives the step from the bar
        /// length instead.
        /// </summary>
        public int SmallChange
        {
            get { return _smallChange; }
            set { _smallChange = value; }
        }

        public int LargeChange
        {
            get { return _largeChange; }
            set { _largeChange = value; }
        }

        public bool ProportionalThumb
        {
            get { return _proportionalThumb; }
            set
            {
                if (value != _proportionalThumb)
                {
                    _proportionalThumb = value;
                    SetDirty();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Scales the system scroll bar thickness in Layout, rounding to the nearest pixel; a
        /// change forces a new layout.
        /// </summary>
        public float ZoomFactor
        {
            get { return _zoomFactor; }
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
        /// These index into Children and return null if a slot holds an element of another type.
        /// </summary>
        public ScrollBarLineButton LineUpButton { get { return Children[0] as ScrollBarLineButton; } }
        public ScrollBarPageButton PageUpButton { get { return Children[1] as ScrollBarPageButton; } }
        public ScrollBarThumb Thumb { get { return Children[2] as ScrollBarThumb; } }
        public ScrollBarPageButton PageDownButton { get { return Children[3] as ScrollBarPageButton; } }
        public ScrollBarLineButton LineDownButton { get { return Children[4] as ScrollBarLineButton; } }

        /// <summary>
        /// A positive value overrides the line-button length, though GetElementSizes still halves
        /// it when the bar is too short for two buttons. Setting it marks the element dirty but
        /// does not invalidate it.
        /// </summary>
        public int ButtonSize
        {
            get { return _buttonSize; }
            set
            {
                if (_buttonSize != value)
                {
                    _buttonSize = value;
                    SetDirty();
                }
            }
        }

        public bool SmoothScrolling
        {
            get { return _smoothScrolling; }
            set { _smoothScrolling = value; }
        }

        public event EventHandler ValueChanged;
        protected void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        public event EventHandler HotChanged;
        protected void OnHotChanged(EventArgs e)
        {
            if (HotChanged != null)
                HotChanged(this, e);
        }

        /// <summary>
        /// Runs only when the element is dirty. Thickness is the system scroll bar size rounded
        /// after zoom (17 at zoom 1.5 gives (int)(25.5 + 0.5) = 26), inflated by the render style.
        /// Length is split by GetElementSizes, and the children get consecutive rectangles.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                // vert is true for Horizontal orientation, and that branch lays the children out
                // along X.
                bool vert = Orientation == Orientation.Horizontal;
                int nbw = vert ? SystemInformation.HorizontalScrollBarHeight : SystemInformation.VerticalScrollBarWidth;
                if(_zoomFactor != 1.0f)
                    nbw = (int)(nbw * _zoomFactor + 0.5f);

                Rectangle buttonRect = new Rectangle(0, 0, nbw, nbw);
                buttonRect = RenderStyle.Inflate(buttonRect);
                if (vert)
                {
                    // Fixes the thickness from the inflated button rectangle before ContentBounds
                    // is read; its width gives the length that is split among the children.
                    SetSize(100, buttonRect.Height);
                    Rectangle clientRect = ContentBounds;
                    int[] ss = GetElementSizes(clientRect.Width, nbw);
                    if (!RightToLeft)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            clientRect.Width = ss[i];
                            Children[i].Bounds = clientRect;
                            clientRect.X = clientRect.Right;
                        }
                    }
                    else
                    {
                        // For right-to-left layout, placement starts at the right edge and moves
                        // leftwards, so child 0 (the line-up button) ends up at the right end.
                        clientRect.X += clientRect.Width;
                        for (int i = 0; i < 5; i++)
                        {
                            int sw = ss[i];
                            clientRect.X -= sw;
                            clientRect.Width = sw;
                            Children[i].Bounds = clientRect;
                        }
                    }
                }
                else
                {
                    SetSize(buttonRect.Width, 100);
                    Rectangle clientRect = ContentBounds;
                    int[] ss = GetElementSizes(clientRect.Height, nbw);
                    for (int i = 0; i < 5; i++)
                    {
                        clientRect.Height = ss[i];
                        Children[i].Bounds = clientRect;
                        clientRect.Y = clientRect.Bottom;
                    }
                }
                // Children are re-laid out only if dirty, and only after they have received their
                // new bounds.
                foreach (Element e in Children)
                {
                    if (e.IsDirty)
                        e.Layout(g);
                }
                SetDirty(false);
            }
        }

        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // XOR of the current and previous hot flags, so HotChanged fires only when the hot
            // state actually flips.
            if (IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
                OnHotChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Maps the clicked child to a command by its index and moves Value by a line or page step
        /// through SetValue. A click on the thumb (index 2) or on an element that is not a child
        /// matches no case and changes nothing.
        /// </summary>
        internal void OnScrollElementClick(Element e)
        {
            int smallChange = _largeChange >= 0 ? _largeChange : _pageSize;
            int largeChange = _smallChange >= 0 ? _smallChange : Math.Max(1, smallChange / 10);
            _currentCommand = (ScrollCommand)Children.IndexOf(e);
            // The finally block resets _currentCommand even if a ValueChanged handler throws.
            try
            {
                switch (_currentCommand)
                {
                    case ScrollCommand.LineUp:
                        SetValue(Value - largeChange);
                        break;
                    case ScrollCommand.PageUp:
                        SetValue(Value - smallChange);
                        break;
                    case ScrollCommand.PageDown:
                        SetValue(Value + smallChange);
                        break;
                    case ScrollCommand.LineDown:
                        SetValue(Value + largeChange);
                        break;
                }
            }
            finally { _currentCommand = ScrollCommand.None; }
        }

        internal void SetValue(int newValue)
        {
            // Steps f = 0.05, 0.10 and so on up to below 1, along 1.5 * (2f² − 4/3 f³) = 3f² −
            // 2f³, a curve that eases from 0 to 1. At f = 0.5 the fraction is 0.5, so scrolling
            // from 0 to 100 passes through 50. The host control is updated after each change so
            // every step is painted.
            if (SmoothScrolling)
            {
                int oldValue = Value;
                int delta = newValue - oldValue;
                for (float f = 0.05f; f < 1.0f; f += 0.05f)
                {
                    float fv = 1.5f * (2.0f * f * f - 4.0f / 3 * f * f * f);
                    int nvalue = (int)(oldValue + delta * fv);
                    // Steps that truncate to the current value are skipped to avoid redundant
                    // repaints.
                    if (nvalue != Value)
                    {
                        Value = nvalue;
                        this.HostControl.Update();
                    }
                }
            }
            // Always ends on the exact target, because the loop stops short of f = 1 and truncates
            // intermediate values.
            Value = newValue;
        }

        internal void OnThumbDragBegin()
        {
            _ptDragStart = Control.MousePosition;
            _valueDragStart = Value;
        }

        /// <summary>
        /// Converts the pixel distance from the drag start into a value offset. A 20-pixel drag
        /// with _docSize 300 and _trackSize 150 adds 40 to the starting value. For horizontal
        /// right-to-left layout the sign is flipped, so dragging left increases the value. The
        /// Value setter clamps the result.
        /// </summary>
        internal void OnThumbDrag()
        {
            Point ptDrag = Control.MousePosition;
            int delta = Orientation == Orientation.Horizontal ? (RightToLeft ? _ptDragStart.X - ptDrag.X : ptDrag.X - _ptDragStart.X) : ptDrag.Y - _ptDragStart.Y;
            _currentCommand = ScrollCommand.Thumb;
            try
            {
                Value = _valueDragStart + (int)((float)(delta * _docSize) / (float)_trackSize);
            }
            finally { _currentCommand = ScrollCommand.None; }
        }

        /// <summary>
        /// Nothing to clean up here, because each drag starts again from OnThumbDragBegin.
        /// </summary>
        internal void OnThumbDragEnd()
        {
        }

        /// <summary>
        /// Visual-style path: GetScrollBarState minus 1 gives a state index of 0 to 3. Adding a
        /// base of 1, 5, 9 or 13 picks the up, down, left or right ScrollBarArrowButtonState, so a
        /// pressed left arrow is 9 + 2 = 11. Right-to-left layout swaps the left and right arrows.
        /// </summary>
        internal void DrawArrowButton(Graphics g, Rectangle r, ScrollBarLineButton e)
        {
            if (Application.RenderWithVisualStyles)
            {
                int buttonState = (int)GetScrollBarState(e) - 1;
                if (Orientation == Orientation.Horizontal)
                {
                    if (RightToLeft)
                        buttonState += e == LineUpButton ? 13 : 9;
                    else
                        buttonState += e == LineUpButton ? 9 : 13;
                }
                else
                {
                    buttonState += e == LineUpButton ? 1 : 5;
                }
                ScrollBarRenderer.DrawArrowButton(g, r, (System.Windows.Forms.VisualStyles.ScrollBarArrowButtonState)buttonState);
            }
            else
            {
                // Classic path: the arrow direction follows the same rules, and the button draws
                // as inactive when disabled or pushed when pressed.
                ScrollButton scrType;
                if (Orientation == Orientation.Horizontal)
                {
                    if (RightToLeft)
                        scrType = e == LineUpButton ? ScrollButton.Right : ScrollButton.Left;
                    else
                        scrType = e == LineUpButton ? ScrollButton.Left : ScrollButton.Right;
                }
                else
                {
                    scrType = e == LineUpButton ? ScrollButton.Up : ScrollButton.Down;
                }
                ControlPaint.DrawScrollButton(g, r, scrType, 
                    e.IsEnabled ? e.IsPressed ? ButtonState.Pushed : ButtonState.Normal : ButtonState.Inactive);
            }
        }


        /// <summary>
        /// The page-up track draws as the left or upper track piece and page-down as the right or
        /// lower piece, with no right-to-left swap. The classic path fills darker while pressed.
        /// </summary>
        internal void DrawPageButton(Graphics g, Rectangle r, ScrollBarPageButton e)
        {
            if (Application.RenderWithVisualStyles)
            {
                System.Windows.Forms.VisualStyles.ScrollBarState state = GetScrollBarState(e);
                if (Orientation == Orientation.Horizontal)
                {
                    if (e == PageUpButton)
                        ScrollBarRenderer.DrawLeftHorizontalTrack(g, r, state);
                    else
                        ScrollBarRenderer.DrawRightHorizontalTrack(g, r, state);
                }
                else
                {
                    if (e == PageUpButton)
                        ScrollBarRenderer.DrawUpperVerticalTrack(g, r, state);
                    else
                        ScrollBarRenderer.DrawLowerVerticalTrack(g, r, state);
                }
            }
            else
            {
                g.FillRectangle(e.IsPressed ? SystemBrushes.ControlDark : SystemBrushes.Control, r);
            }
        }

        /// <summary>
        /// With visual styles, thumbs of 4 pixels or fewer along the axis are not drawn, and the
        /// grip is drawn only when r.Width exceeds 9.
        /// </summary>
        internal void DrawThumb(Graphics g, Rectangle r, ScrollBarThumb e)
        {
            if (Application.RenderWithVisualStyles)
            {
                System.Windows.Forms.VisualStyles.ScrollBarState state = GetScrollBarState(e);
                if (Orientation == Orientation.Horizontal)
                {
                    if (r.Width > 4)
                    {
                        ScrollBarRenderer.DrawHorizontalThumb(g, r, state);
                        if (r.Width > 9)
                            ScrollBarRenderer.DrawHorizontalThumbGrip(g, r, state);
                    }
                }
                else
                {
                    if (r.Height > 4)
                    {
                        ScrollBarRenderer.DrawVerticalThumb(g, r, state);
                        if (r.Width > 9) //ignoring small thumbs.
                            ScrollBarRenderer.DrawVerticalThumbGrip(g, r, state);
                    }
                }
            }
            else
                ControlPaint.DrawButton(g, r, ButtonState.Normal);
        }

        //compute size of each of 5 elements
        private int[] GetElementSizes(int scrollBarSize, int buttonSize)
        {
            // Returns lengths for the five children in order. Buttons shrink to half the bar when
            // two full ones do not fit: a 30-pixel bar with 17-pixel buttons gives 15 each.
            if (ButtonSize > 0)
                buttonSize = ButtonSize;
            if (scrollBarSize < 2 * buttonSize)
                buttonSize = scrollBarSize / 2;
            // The whole bar length in pixels is treated as one page of the document.
            _pageSize = scrollBarSize;
            int thumbSize = buttonSize;
            // A disabled bar has no thumb, so the two track pieces take all the space between the
            // buttons.
            if (!Enabled)
            {
                thumbSize = 0;
            }
            else if (_proportionalThumb)
            {
                // Proportional thumb: the document is the value range plus one page, and thumb /
                // track = page / document. For a range of 0 to 100 on a 200-pixel bar with
                // 17-pixel buttons: doc 300, track 166, thumb 166 * 200 / 300 = 110.
                _docSize = _max - _min + _pageSize;
                _trackSize = scrollBarSize - 2 * buttonSize;
                thumbSize = _trackSize * _pageSize / _docSize; //thumb size proportional to thumb visible area
                // A thumb that is too small grows to the system minimum thumb length, but never
                // beyond the track, and disappears if that is still under 4 pixels.
                int min = Orientation == Orientation.Horizontal ? SystemInformation.HorizontalScrollBarThumbWidth : SystemInformation.VerticalScrollBarThumbHeight;
                if (thumbSize < min)
                {
                    thumbSize = Math.Min(min, _trackSize);
                    if (thumbSize < 4)
                        thumbSize = 0;

                }
            }
            else
            {
                // Fixed thumb: its length comes from the thumb style's back image if there is one,
                // otherwise from buttonSize. The track excludes the thumb, so drag scaling maps
                // the thumb's travel onto the value range.
                _docSize = _max - _min;
                if (Thumb.Style != null)
                {
                    Image image = Thumb.Style.BackImage;
                    if (image != null)
                        thumbSize = Orientation == Orientation.Horizontal ? image.Width : image.Height;
                }
                _trackSize = scrollBarSize - 2 * buttonSize - thumbSize;
            }
            int[] sizes = new int[5];
            //size of thumb+track uniformly distributed except near the 0 and maximum positions:
            //near the 0 position: the thumb stays at the 0 position (unless it's a small scrollbar size),
            //near the maximum position: the thumb stays at the maximum position.
            //s0 - size of element to left of thumb
            int totalTrackSize = scrollBarSize - 2 * buttonSize - thumbSize;
            // The page-up track grows in proportion to (value − min) / (max − min); Math.Max(1, …)
            // avoids dividing by zero on an empty range. A total track of 56 with a value of 25 in
            // 0 to 100 gives 14.
            sizes[1] = totalTrackSize * (_value - _min) / Math.Max(1, _max - _min); //keep rounded values to zero when value == 0
            sizes[3] = totalTrackSize - sizes[1];
            sizes[0] = sizes[4] = buttonSize;
            sizes[2] = thumbSize;
            int sum = 0;
            for (int i = 0; i < 5; i++)
                sum += sizes[i];
            sizes[3] += scrollBarSize - sum; //fill in small round-off errors
            return sizes;
        }

        /// <summary>
        /// Pressed outranks hot, which outranks disabled. DrawArrowButton depends on these enum
        /// values starting at 1.
        /// </summary>
        private System.Windows.Forms.VisualStyles.ScrollBarState GetScrollBarState(Element e)
        {
            if (e.IsPressed)
                return System.Windows.Forms.VisualStyles.ScrollBarState.Pressed;
            if (e.IsHot)
                return System.Windows.Forms.VisualStyles.ScrollBarState.Hot;
            if (!e.IsEnabled)
                return System.Windows.Forms.VisualStyles.ScrollBarState.Disabled;
            return System.Windows.Forms.VisualStyles.ScrollBarState.Normal;
        }

        /// <summary>
        /// Represents a single-line scroll button element.
        /// </summary>
        public class ScrollBarLineButton : RepeatButtonElement
        {
            public ScrollBarLineButton()
            {
                Interval = 50;
            }

            /// <summary>
            /// A styled button uses normal element rendering. Otherwise the parent paints it, so
            /// this child must sit directly inside a ScrollBarElement.
            /// </summary>
            public override void Render(Graphics g, Rectangle r)
            {
                if (Style != null)
                    base.Render(g, r);
                else
                    (Parent as ScrollBarElement).DrawArrowButton(g, r, this);
            }

            /// <summary>
            /// Repaints on every state change so the pressed and hot looks update.
            /// </summary>
            protected override void OnStateChanged(ElementFlags oldFlags)
            {
                base.OnStateChanged(oldFlags);
                Invalidate();
            }

            /// <summary>
            /// Scrolls first, then lets the base class raise its click.
            /// </summary>
            protected override void OnClick()
            {
                (Parent as ScrollBarElement).OnScrollElementClick(this);
                base.OnClick();
            }
        }

        /// <summary>
        /// Represents a page scroll button element.
        /// </summary>
        public class ScrollBarPageButton : RepeatButtonElement
        {
            public ScrollBarPageButton()
            {
            }

            public override void Render(Graphics g, Rectangle r)
            {
                if (Style != null)
                    base.Render(g, r);
                else
                    (Parent as ScrollBarElement).DrawPageButton(g, r, this);
            }

            protected override void OnStateChanged(ElementFlags oldFlags)
            {
                base.OnStateChanged(oldFlags);
                Invalidate();
            }

            /// <summary>
            /// Held clicks repeat. Once the thumb has moved past the pointer, further clicks are
            /// ignored, so scrolling stops under the pointer instead of overshooting. The mouse
            /// position and thumb bounds are compared in host client coordinates.
            /// </summary>
            protected override void OnClick()
            {
                ScrollBarElement sba = Parent as ScrollBarElement;
                bool horiz = sba.Orientation == Orientation.Horizontal;
                Control ctlHost = HostControl;
                // Acts only inside an XView, which can report the thumb's bounds; anywhere else
                // the click does nothing.
                if (ctlHost is XView)
                {
                    Point mp = ctlHost.PointToClient(Control.MousePosition);
                    Rectangle rThumb = ((XView)ctlHost).GetBounds(sba.Thumb);
                    ScrollCommand sc = (ScrollCommand)sba.Children.IndexOf(this);
                    bool rtl = RightToLeft;
                    if (sc == ScrollCommand.PageUp)
                    {
                        if ((!horiz && mp.Y >= rThumb.Top)                  //vertical and pointer is below thumb -> do nothing
                            || (horiz && (rtl && mp.X < rThumb.Right        //right-to-left layout and pointer right of thumb
                                  || !rtl && mp.X >= rThumb.Left)))         //left-to-right layout and pointer left of thumb 
                            return;                                         //in these cases the repeated click should do nothing
                    }
                    else if (sc == ScrollCommand.PageDown)
                    {
                        if ((!horiz && mp.Y < rThumb.Bottom)                //vertical and pointer is above thumb -> do nothing
                            || (horiz && (!rtl && mp.X < rThumb.Right       //left-to-right layout and pointer left of thumb
                                   || rtl && mp.X >= rThumb.Left)))         //right-to-left layout and pointer right of thumb
                            return;                                         //in these cases, the repeated click should do nothing
                    }
                    sba.OnScrollElementClick(this);
                    base.OnClick();
                }
            }
        }

        /// <summary>
        /// Represents a thumb scroll button element.
        /// </summary>
        public class ScrollBarThumb : ImageElement
        {
            public ScrollBarThumb()
            {
                // Must be hit-testable to receive the mouse events that drive dragging.
                HitTestable = true;
            }

            public override void OnMouseDown(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                    (Parent as ScrollBarElement).OnThumbDragBegin();
                base.OnMouseDown(e);
            }

            public override void OnMouseUp(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                    (Parent as ScrollBarElement).OnThumbDragEnd();
                base.OnMouseUp(e);
            }

            /// <summary>
            /// Losing capture ends a drag the same way a left-button release does.
            /// </summary>
            public override void OnMouseLostCapture(MouseEventArgs e)
            {
                OnMouseUp(e);
            }

            public override void OnMouseMove(MouseEventArgs e)
            {
                // A bit test is used because other buttons may be held at the same time as the
                // left one.
                if ((e.Button & MouseButtons.Left) != 0)
                    (Parent as ScrollBarElement).OnThumbDrag();
                base.OnMouseMove(e);
            }

            public override void  Render(Graphics g, Rectangle r)
            {
                if (Style != null)
                    base.Render(g, r);
                else
                    (Parent as ScrollBarElement).DrawThumb(g, r, this);
            }

            protected override void OnStateChanged(ElementFlags oldFlags)
            {
                base.OnStateChanged(oldFlags);
                Invalidate();
            }
        }

    }
}
