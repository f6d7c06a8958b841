/*
 * Builds the custom controls used inside the filter view. Two text box subclasses pass their key,
 * mouse and focus events to the TextBoxElement held in Tag. When their parent XView handles
 * element focus, they let that XView decide how Tab, Enter and Escape are treated. A range slider
 * uses two thumb elements and converts between a double value range and pixel positions: the value
 * setters clamp and call UpdateThumbPosition, while clicks and drags set a position that
 * UpdateThumbValue turns back into a value. Thumbs raise ValueChanging while pressed and
 * ValueChanged otherwise or on mouse up, and the slider re-raises these as lower and upper events.
 * A typed text box editor and a check box element bound to a BoolFilter keep their shown state in
 * step with the control or filter through change events.
 */
using C1.Framework;
using C1.Win.GaldaZo;
using C1.Win.DataFilter.Styles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View
{
    /// <summary>
    /// Single-line, borderless C1TextBox hosted by an element; TabStop is false, so the form's tab
    /// order skips it.
    /// </summary>
    internal class InnerC1TextBox : C1.Win.GaldaZo.C1TextBox
    {
        public InnerC1TextBox() : base("LICENSE_KEY_PLACEHOLDER")
        {
            // IsInputKey and OnKeyDown read AcceptsTab, AcceptsReturn and Multiline, so changing
            // these defaults changes how keys are routed.
            Multiline = false;
            AcceptsReturn = false;
            AcceptsTab = false;
            TabStop = false;
            BorderStyle = BorderStyle.None;
            ShowFocusRectangle = false;
        }

        #region Override events and propertys
        /// <summary>
        /// Rerouting happens only when the parent is an XView with HandleElementFocus set. Tab and
        /// Shift+Tab (when AcceptsTab is false), Enter (when AcceptsReturn is false) and Escape are
        /// decided by the XView's IsInputKey for this control. Every other key, or any key without
        /// such a parent, falls through to the base.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // if this element doesn't process certain keys, redirect to parent element
            var xView = Parent as XView;
            if (xView != null && xView.HandleElementFocus)
            {
                switch (keyData)
                {
                    case Keys.Tab:
                    case Keys.Tab | Keys.Shift:
                        if (!AcceptsTab)
                        {
                            return xView.IsInputKey(this, keyData);
                        }
                        break;
                    case Keys.Enter:
                        if (!AcceptsReturn)
                        {
                            return xView.IsInputKey(this, keyData);
                        }
                        break;
                    case Keys.Up:
                    case Keys.Down:
                        if (Multiline)
                        {
                            // With several lines, Up and Down are claimed as input so they stay in
                            // the text box.
                            return true;
                        }
                        break;
                    case Keys.Escape:
                        return xView.IsInputKey(this, keyData);
                }
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// The element sees the key before base processing. A Tab is then marked SuppressKeyPress
        /// when AcceptsTab is false, so no KeyPress for it follows.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Tag holds the owning TextBoxElement; when Tag is null or another type, the event
            // goes straight to the base.
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnKeyDown(e);
            }

            if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Tab | Keys.Shift))
            {
                if (!AcceptsTab)
                {
                    e.SuppressKeyPress = true;
                }
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Same order as OnKeyDown: the element's handler first, then the base; the mouse and focus
        /// overrides below follow it too.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnKeyPress(e);
            }

            base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnKeyUp(e);
            }

            base.OnKeyUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnMouseDown(e);
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnMouseUp(e);
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnMouseEnter(e);
            }

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnMouseLeave(e);
            }

            base.OnMouseLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnLostFocus(e);
            }

            base.OnLostFocus(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnGotFocus(e);
            }

            base.OnGotFocus(e);
        }
        #endregion

        public override void ThemeChanged(object theme)
        {
            // this prevents changing of C1TextBox's theme.
        }
    }

    /// <summary>
    /// Text box control.
    /// </summary>
    internal class InnerTextBox : TextBox
    {
        /// <summary>
        /// Plain WinForms counterpart of InnerC1TextBox with the same key routing and event
        /// forwarding; border style and focus rectangle are left at their defaults.
        /// </summary>
        public InnerTextBox()
        {
            Multiline = false;
            AcceptsReturn = false;
            AcceptsTab = false;
            TabStop = false;
        }

        #region Override events and propertys
        /// <summary>
        /// Mirrors InnerC1TextBox.IsInputKey case for case, so a change to one usually belongs in
        /// the other too.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // if this element doesn't process certain keys, redirect to parent element
            var xView = Parent as XView;
            if (xView != null && xView.HandleElementFocus)
            {
                switch (keyData)
                {
                    case Keys.Tab:
                    case Keys.Tab | Keys.Shift:
                        if (!AcceptsTab)
                        {
                            return xView.IsInputKey(this, keyData);
                        }
                        break;
                    case Keys.Enter:
                        if (!AcceptsReturn)
                        {
                            return xView.IsInputKey(this, keyData);
                        }
                        break;
                    case Keys.Up:
                    case Keys.Down:
                        if (Multiline)
                        {
                            return true;
                        }
                        break;
                    case Keys.Escape:
                        return xView.IsInputKey(this, keyData);
                }
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// After the element handles the key, a Tab without AcceptsTab is suppressed before base
        /// processing, as in InnerC1TextBox.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnKeyDown(e);
            }

            if (e.KeyData == Keys.Tab || e.KeyData == (Keys.Tab | Keys.Shift))
            {
                if (!AcceptsTab)
                {
                    e.SuppressKeyPress = true;
                }
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnKeyPress(e);
            }

            base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnKeyUp(e);
            }

            base.OnKeyUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnMouseDown(e);
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnMouseUp(e);
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnMouseEnter(e);
            }

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnMouseLeave(e);
            }

            base.OnMouseLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnLostFocus(e);
            }

            base.OnLostFocus(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            var element = Tag as TextBoxElement;
            if (element != null)
            {
                element.OnGotFocus(e);
            }

            base.OnGotFocus(e);
        }
        #endregion
    }

    /// <summary>
    /// RangeSlider element.
    /// </summary>
    internal class RangeSliderElement : BasePanel
    {
        private ThumbElement _thumbLower;
        private ThumbElement _thumbUpper;

        /// <summary>
        /// Both thumbs must be assigned before ThumbWidth is set, because its setter writes to
        /// both. Their events are hooked first, so the initial value assignments already pass
        /// through the relay handlers.
        /// </summary>
        public RangeSliderElement(ThumbElement lowerThumb, ThumbElement upperThumb)
        {
            _thumbLower = lowerThumb;
            _thumbLower.ValueChanged += ThumbLower_ValueChanged;
            _thumbLower.ValueChanging += ThumbLower_ValueChanging;
            Children.Add(_thumbLower);

            _thumbUpper = upperThumb;
            _thumbUpper.ValueChanged += ThumbUpper_ValueChanged;
            _thumbUpper.ValueChanging += ThumbUpper_ValueChanging;
            Children.Add(_thumbUpper);
            HitTestable = true;

            // MaxValue and MinValue are set before LowerValue and UpperValue because those setters
            // clamp against them and against each other. With Min 0 and Max 100, LowerValue
            // becomes 0 and then UpperValue becomes 100.
            LineWidth = 2;
            MaxValue = 100;
            MinValue = 0;
            ThumbHeight = 10;
            ThumbWidth = 3;
            LowerValue = MinValue;
            UpperValue = MaxValue;
            LineColor = Color.Gray;
        }

        #region event handlers

        /// <summary>
        /// The four handlers only relay thumb events as the slider's own lower and upper events.
        /// </summary>
        private void ThumbUpper_ValueChanging(object sender, EventArgs e)
        {
            OnUpperValueChanging();
        }

        private void ThumbLower_ValueChanging(object sender, EventArgs e)
        {
            OnLowerValueChanging();
        }

        private void ThumbUpper_ValueChanged(object sender, EventArgs e)
        {
            OnUpperValueChanged();
        }

        private void ThumbLower_ValueChanged(object sender, EventArgs e)
        {
            OnLowerValueChanged();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Needs a DataFilterView ancestor: with none, the cast yields null and reading Theme
        /// throws.
        /// </summary>
        protected DataFilterTheme Theme
        {
            get
            {
                return ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme;
            }
        }

        /// <summary>
        /// Span of values mapped onto RangeWidth; when it is zero, UpdateThumbPosition uses a scale
        /// of 0.
        /// </summary>
        private double RangeValue
        {
            get
            {
                return MaxValue - MinValue;
            }
        }

        /// <summary>
        /// Pixels available for thumb positions: the width less two thumb widths and the style's
        /// horizontal padding and margins. Example: Width 200, ThumbWidth 6 and padding 4 give 200
        /// - 12 - 4 = 184.
        /// </summary>
        private int RangeWidth
        {
            get
            {
                Style s = RenderStyle;
                return Width - ThumbWidth * 2 - s.Padding.Width - s.Margins.Width;
            }
        }

        /// <summary>
        /// Kept on the lower thumb; the setter writes both thumbs so their widths stay equal.
        /// </summary>
        public int ThumbWidth
        {
            get { return _thumbLower.Width; }
            set { _thumbLower.Width = value; _thumbUpper.Width = value; }
        }

        public int ThumbHeight { get; set; }
        public int LineWidth { get; set; }

        /// <summary>
        /// Setting these does not reclamp the current values; thumb positions are only recomputed
        /// by the value setters or by LayoutChildren.
        /// </summary>
        public double MaxValue { get; set; }
        public double MinValue { get; set; }

        public double LowerValue
        {
            get
            {
                return _thumbLower.Value;
            }
            set
            {
                // Clamps into [MinValue, UpperValue], testing the upper bound first. With
                // UpperValue 60, setting 75 stores 60 and setting -5 with MinValue 0 stores 0. A
                // changed thumb value raises ValueChanged, or ValueChanging while the thumb is
                // pressed.
                if (value > UpperValue)
                {
                    _thumbLower.Value = UpperValue;
                }
                else if (value < MinValue)
                {
                    _thumbLower.Value = MinValue;
                }
                else _thumbLower.Value = value;

                UpdateThumbPosition(_thumbLower);
            }
        }

        public double UpperValue
        {
            get
            {
                return _thumbUpper.Value;
            }
            set
            {
                // Clamps into [LowerValue, MaxValue], mirroring LowerValue, then moves the thumb
                // to match.
                if (value < LowerValue)
                {
                    _thumbUpper.Value = LowerValue;
                }
                else if (value > MaxValue)
                {
                    _thumbUpper.Value = MaxValue;
                }
                else _thumbUpper.Value = value;

                UpdateThumbPosition(_thumbUpper);
            }
        }

        public Color LineColor { get; set; }


        #endregion

        #region events

        /// <summary>
        /// The Changing events fire while a thumb is dragged; the Changed events fire on release or
        /// on a value set in code.
        /// </summary>
        public event EventHandler UpperValueChanging;

        protected void OnUpperValueChanging()
        {
            if (UpperValueChanging != null)
                UpperValueChanging(this, EventArgs.Empty);
        }

        public event EventHandler UpperValueChanged;

        protected void OnUpperValueChanged()
        {
            if (UpperValueChanged != null)
                UpperValueChanged(this, EventArgs.Empty);
        }

        public event EventHandler LowerValueChanging;

        protected void OnLowerValueChanging()
        {
            if (LowerValueChanging != null)
                LowerValueChanging(this, EventArgs.Empty);
        }

        public event EventHandler LowerValueChanged;

        protected void OnLowerValueChanged()
        {
            if (LowerValueChanged != null)
                LowerValueChanged(this, EventArgs.Empty);
        }

        #endregion

        #region methods

        /// <summary>
        /// A click within the line band, grown by 2 px above and below, moves the nearer thumb
        /// there, and ties go to the lower thumb. p removes the left padding, left margin and one
        /// thumb width to reach position units. Example: padding 2, margin 0, ThumbWidth 6, X 50
        /// gives p 42. With the lower thumb at 10 and the upper at 80, dl is 32 and du is 38, so
        /// the lower thumb is chosen.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // it's a line event
            var r = GetLineBounds();
            r.Y -= 2; r.Height += 4;
            if (r.Contains(e.Location))
            {
                // determine nearest thumb
                var s = RenderStyle;
                var p = e.X - s.Padding.Left - s.Margins.Left - ThumbWidth;
                var dl = Math.Abs(p - _thumbLower.Position);
                var du = Math.Abs(p - _thumbUpper.Position);
                if (dl <= du)
                {
                    ActivateThumb(p, _thumbLower);
                }
                else
                {
                    ActivateThumb(p, _thumbUpper);
                }
            }
        }

        /// <summary>
        /// Runs only while dirty. With AutoSize, the height becomes ThumbHeight inflated by the
        /// style, and the width comes from ContentBounds. The dirty flag is cleared at the end, so
        /// a later change must call SetDirty(true) to relayout.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                if (AutoSize)
                {
                    Style s = RenderStyle;
                    Rectangle r = ContentBounds;
                    r.Height = ThumbHeight;
                    r = s.Inflate(r);
                    SetSize(r.Size);
                }

                // layout children
                LayoutChildren(g);

                SetDirty(false);
            }
        }

        /// <summary>
        /// Centers both thumbs vertically: Height 20 and ThumbHeight 16 give y = 10 - 8 = 2. Each
        /// thumb's position is recomputed from its value and offset by left padding, margin and
        /// half its width. Example: position 40, padding 2, margin 0, width 6 give x = 45. Location
        /// is assigned only when it differs.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            Style s = RenderStyle;
            int y = Height / 2 - ThumbHeight / 2;

            // thumb lower
            _thumbLower.Height = ThumbHeight;
            _thumbLower.Layout(g);

            UpdateThumbPosition(_thumbLower);
            int x = _thumbLower.Position + s.Padding.Left + s.Margins.Left + _thumbLower.Width / 2;
            var p = new Point(x, y);
            if (_thumbLower.Location != p)
            {
                _thumbLower.Location = p;
            }
            _thumbLower.SetDirty(false);

            // thumb upper
            _thumbUpper.Height = ThumbHeight;
            _thumbUpper.Layout(g);

            UpdateThumbPosition(_thumbUpper);
            x = _thumbUpper.Position + s.Padding.Left + s.Margins.Left + _thumbUpper.Width / 2;
            p = new Point(x, y);
            if (_thumbUpper.Location != p)
            {
                _thumbUpper.Location = p;
            }
            _thumbUpper.SetDirty(false);
        }

        /// <summary>
        /// The base content is drawn first, then the line rectangle is filled with LineColor on
        /// top.
        /// </summary>
        public override void RenderContent(Graphics g, Rectangle r)
        {
            // draw horiznotal line
            base.RenderContent(g, r);
            var lnBounds = GetLineBounds();
            using (SolidBrush sb = new SolidBrush(LineColor))
            {
                g.FillRectangle(sb, lnBounds);
            }
        }

        /// <summary>
        /// Fixes the thumbs at 16 by 6 px and takes the line color from the theme's button border.
        /// Both thumbs are styled, and the slider is marked dirty so the next Layout reapplies
        /// sizes.
        /// </summary>
        public void ApplyStyle(DataFilterTheme theme)
        {
            LineColor = theme.Button.BorderColor;
            ThumbHeight = 16;
            ThumbWidth = 6;
            _thumbLower.ApplyStyle(theme);
            _thumbUpper.ApplyStyle(theme);
            SetDirty(true);
        }

        #endregion

        /// <summary>
        /// The thumb is marked pressed before its position is set, so the value change from
        /// UpdateThumbValue raises ValueChanging. ValueChanged then comes from the thumb's
        /// OnMouseUp. The host control must be an XView, which stores the thumb as its
        /// CapturedElement.
        /// </summary>
        private void ActivateThumb(int position, ThumbElement thumb)
        {
            var xView = (XView)HostControl;
            thumb.IsHot = true;
            thumb.IsPressed = true;
            thumb.Position = position;
            UpdateThumbValue(thumb);
            thumb.SetDirty(true);
            xView.CapturedElement = thumb;
        }

        /// <summary>
        /// Clamps the position into [0, RangeWidth] and stops the thumbs crossing; in right-to-left
        /// mode the order flips, so the lower thumb stays at or right of the upper thumb. The value
        /// is position / (RangeWidth / RangeValue) + MinValue, measured from the right end in
        /// right-to-left mode. Example: RangeWidth 184 and range 0 to 100 give a scale of 1.84.
        /// Position 46 gives 25 left-to-right and (184 - 46) / 1.84 = 75 right-to-left.
        /// </summary>
        public void UpdateThumbValue(ThumbElement thumb)
        {
            bool rightToLeft = RightToLeft;

            // fix position
            if (thumb.Position < 0) thumb.Position = 0;
            if (thumb.Position > RangeWidth) thumb.Position = RangeWidth;
            if (thumb == _thumbLower)
            {
                // fix lower position
                if (_thumbLower.Position >= _thumbUpper.Position && !rightToLeft)
                    _thumbLower.Position = _thumbUpper.Position;
                if (_thumbLower.Position <= _thumbUpper.Position && rightToLeft)
                    _thumbLower.Position = _thumbUpper.Position;
            }
            else
            {
                // fix upper position
                if (_thumbUpper.Position <= _thumbLower.Position && !rightToLeft)
                    _thumbUpper.Position = _thumbLower.Position;
                if (_thumbUpper.Position >= _thumbLower.Position && rightToLeft)
                    _thumbUpper.Position = _thumbLower.Position;
            }

            // update value
            var delta = RangeWidth / RangeValue;
            if (rightToLeft)
            {
                thumb.Value = (RangeWidth - thumb.Position) / delta + MinValue;
            }
            else
            {
                thumb.Value = thumb.Position / delta + MinValue;
            }
        }

        /// <summary>
        /// Value to position: (Value - MinValue) times the scale, truncated to int and measured
        /// from the right end in right-to-left mode. The result is then shifted half a thumb width
        /// outward: the lower thumb moves left and the upper right, reversed in right-to-left mode.
        /// Example: scale 1.84, value 50 and width 6 give 92, then 89 for the lower thumb or 95 for
        /// the upper.
        /// </summary>
        private void UpdateThumbPosition(ThumbElement thumb)
        {
            bool rightToLeft = RightToLeft;

            var delta = RangeValue == 0 ? 0 : RangeWidth / RangeValue;
            var factor = 0;
            if (rightToLeft)
            {
                thumb.Position = RangeWidth - (int)((thumb.Value - MinValue) * delta);
                factor = thumb == _thumbUpper ? -1 : 1;
            }
            else
            {
                thumb.Position = (int)((thumb.Value - MinValue) * delta);
                factor = thumb == _thumbLower ? -1 : 1;
            }
            thumb.Position += thumb.Width / 2 * factor;
            thumb.SetDirty(true);
        }

        /// <summary>
        /// Built from the slider's bounds in the host XView, so the rectangle is in host
        /// coordinates. It is inset by left padding and margin, narrowed by horizontal padding and
        /// margins, and centered vertically. Example: Height 20 and LineWidth 2 put its top 9 px
        /// down.
        /// </summary>
        private Rectangle GetLineBounds()
        {
            var rc = ((XView)HostControl).GetBounds(this);
            Style s = RenderStyle;
            int x = rc.X + s.Padding.Left + s.Margins.Left;
            int y = rc.Y + Height / 2 - LineWidth / 2;
            int w = Width - s.Padding.Width - s.Margins.Width;
            int h = LineWidth;

            return new Rectangle(x, y, w, h);
        }


    }

    /// <summary>
    /// Draggable slider handle. _isUpper selects the drag offset, and the Value setter picks which
    /// event to raise from IsPressed.
    /// </summary>
    internal class ThumbElement : Element, IToolTipElement
    {
        private RangeSliderElement _owner;
        private double _value;
        private bool _isValueChanged;
        private bool _isUpper;


        public ThumbElement(bool upper = false)
        {
            _isUpper = upper;
            HitTestable = true;
            Style = new Style();
            Style.BackColor = Color.Black;
        }

        /// <summary>
        /// Acts only while pressed with the left button. The position is the mouse X less the
        /// owner's left padding and margin, minus 1.5 or 2.5 thumb widths depending on upper or
        /// lower and on direction. Example: width 6, left-to-right, upper thumb: factor 15, so X
        /// 100 with padding 2 gives 83. The owner then clamps and converts it to a value.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            var s = Owner.RenderStyle;
            var rightToLeft = RightToLeft;
            if (IsPressed && e.Button == MouseButtons.Left)
            {
                Position = e.X - s.Padding.Left - s.Margins.Left;
                int factor = 0;
                if (!rightToLeft)
                { 
                    factor = _isUpper ? (int)(Width * 2.5) : (int)(Width * 1.5);
                }
                else
                {
                    factor = _isUpper ? (int)(Width * 1.5) : (int)(Width * 2.5);
                }
                Position -= factor;
                Owner.UpdateThumbValue(this);
                SetDirty(true);
            }
        }

        /// <summary>
        /// Empty, so the base hover-leave handling does not run for thumbs.
        /// </summary>
        public override void OnMouseLeaveHover(EventArgs e)
        {
        }

        /// <summary>
        /// After the base handling, raises ValueChanged once if the value changed since the flag
        /// was last reset, then clears the flag.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_isValueChanged) OnValueChanged();
            _isValueChanged = false;
        }

        #region properties

        /// <summary>
        /// Looked up on first use and cached once found; while no RangeSliderElement ancestor
        /// exists, every read searches again.
        /// </summary>
        private RangeSliderElement Owner
        {
            get
            {
                if (_owner == null)
                {
                    _owner = GetParentOfType(typeof(RangeSliderElement)) as RangeSliderElement;
                }
                return _owner;
            }
        }
        /// <summary>
        /// Offset in pixels across the slider's range area, before padding and margins are added;
        /// set by the owner or by dragging.
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        /// An exact-equal assignment does nothing. Any other value is stored and flagged, then
        /// raises ValueChanging while pressed or ValueChanged otherwise.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                if (value != _value)
                {
                    _value = value;
                    _isValueChanged = true;
                    if (IsPressed)
                    {
                        OnValueChanging();
                    }
                    else
                    {
                        OnValueChanged();
                    }
                }
            }
        }

        #endregion

        #region events

        public event EventHandler ValueChanging;

        protected void OnValueChanging()
        {
            if (ValueChanging != null)
                ValueChanging(this, EventArgs.Empty);
        }

        public event EventHandler ValueChanged;

        protected void OnValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// The normal, hot and pressed styles each start from the theme's base button style, then
        /// get the hot or pressed overlay; missing state styles are created first.
        /// </summary>
        public void ApplyStyle(DataFilterTheme theme)
        {
            theme.Button.ApplyToStyle(Style);
            if (Style.Hot == null) Style.Hot = new Style();
            theme.Button.ApplyToStyle(Style.Hot);
            theme.Button.Hot.ApplyToStyle(Style.Hot);
            if (Style.Pressed == null) Style.Pressed = new Style();
            theme.Button.ApplyToStyle(Style.Pressed);
            theme.Button.Pressed.ApplyToStyle(Style.Pressed);
            SetDirty(true);
        }

        /// <summary>
        /// The base returns null, so the tooltip event receives a null value unless a subclass
        /// overrides this.
        /// </summary>
        public virtual object GetThumbValue()
        {
            return null;
        }

        /// <summary>
        /// Each read raises BeforeTooltipShow on the DataFilterView ancestor, passing the filter of
        /// the enclosing AccordionElement, which must exist. A cancelled event or a missing view
        /// yields an empty string; otherwise the handler's ToolTip is returned.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                var xView = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                if (xView != null)
                {
                    var eventArgs = new C1.DataFilter.BeforeTooltipShowEventArgs(
                        ((AccordionElement)GetParentOfType(typeof(AccordionElement))).Filter, GetThumbValue());

                    xView.RaiseBeforeTooltipShow(eventArgs);
                    if (eventArgs.Cancel)
                        return string.Empty;
                    else
                        return eventArgs.ToolTip;
                }

                return string.Empty;
            }
        }
    }

    /// <summary>
    /// The inner control comes from CreateTextBoxControl with BeginInit already called, and the
    /// constructor calls EndInit after configuring it. _textBox relies on TextBox being that
    /// InnerC1TextBox.
    /// </summary>
    internal class TextBoxEditor : TextBoxElement, IValueEditor
    {
        private readonly C1.Win.GaldaZo.C1TextBox _textBox;

        public TextBoxEditor(Type type)
        {
            Focusable = true;
            AutoWidth = true;
            _textBox = TextBox as C1TextBox;
            _textBox.TextDetached = false;
            _textBox.ErrorInfo.ErrorAction = ErrorActionEnum.SetValueOnError;
            _textBox.Multiline = false;
            _textBox.WordWrap = false;
            _textBox.DataType = type;
            _textBox.EmptyAsNull = true;
            // Changes of the control's value are relayed as this editor's ValueChanged; Dispose
            // removes the subscription.
            _textBox.ValueChanged += TextBox_ValueChanged;
            Style = new Style();
            _textBox.EndInit();
        }

        public event EventHandler ValueChanged;

        protected void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reads and writes the inner C1TextBox's Value, whose type follows the DataType given to
        /// the constructor.
        /// </summary>
        public object Value
        {
            get { return ((C1.Win.GaldaZo.C1TextBox)_textBox).Value; }
            set
            {
                _textBox.Value = value;
            }
        }

        /// <summary>
        /// The IsDisposed check makes a second call do nothing; the handler is removed before the
        /// control is disposed.
        /// </summary>
        public void Dispose()
        {
            if (!_textBox.IsDisposed)
            {
                _textBox.ValueChanged -= TextBox_ValueChanged;
                _textBox.Dispose();
            }
        }


        /// <summary>
        /// Creates the normal, hot, pressed, hot-pressed and disabled styles with WordWrap off if
        /// they are missing. Each gets the base Editor style and then an overlay: Hot for hot,
        /// Selected for pressed, HotSelected for hot-pressed and Disabled for disabled.
        /// </summary>
        public virtual void ApplyStyle(FilterEditorTheme baseTheme)
        {
            var theme = baseTheme;
            if (Style == null) Style = new Style() { WordWrap = false };
            theme.Editor.ApplyToStyle(Style);
            if (Style.Hot == null) Style.Hot = new Style() { WordWrap = false };
            theme.Editor.ApplyToStyle(Style.Hot);
            theme.Editor.Hot.ApplyToStyle(Style.Hot);
            if (Style.Pressed == null) Style.Pressed = new Style() { WordWrap = false };
            theme.Editor.ApplyToStyle(Style.Pressed);
            theme.Editor.Selected.ApplyToStyle(Style.Pressed);
            if (Style.HotPressed == null) Style.HotPressed = new Style() { WordWrap = false };
            theme.Editor.ApplyToStyle(Style.HotPressed);
            theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);
            if (Style.Disabled == null) Style.Disabled = new Style() { WordWrap = false };
            theme.Editor.ApplyToStyle(Style.Disabled);
            theme.Editor.Disabled.ApplyToStyle(Style.Disabled);
        }

        private void TextBox_ValueChanged(object sender, EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Only alignment is updated, and only once the text box exists; colors come from the
        /// element styles set in ApplyStyle.
        /// </summary>
        protected override void ApplyTextBoxStyle()
        {
            if (TextBox != null)
            {
                UpdateAlignment();
            }
        }

        /// <summary>
        /// Leaves the control in initialization mode; the constructor's EndInit closes it after the
        /// data type and options are set.
        /// </summary>
        protected override TextBox CreateTextBoxControl()
        {
            var textBox = new InnerC1TextBox();
            textBox.BeginInit();
            return textBox;
        }

        /// <summary>
        /// Focus moves on into the hosted control, and IsHot then shows whether that control
        /// actually holds focus.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Control.Focus();
            IsHot = Control == null || Control.ContainsFocus;
        }

        /// <summary>
        /// Update <see cref="TextBox"/> position in host control.
        /// </summary>
        public override void UpdateControlBounds()
        {
            // Focus is given only when this call first attaches the control to a parent, so a
            // newly shown editor receives the keyboard at once.
            var hadParent = Control.Parent != null;
            base.UpdateControlBounds();
            if (!hadParent && Control.Parent != null)
            {
                Control.Focus();
            }
        }

        /// <summary>
        /// Explicit implementation mapping the interface's Enabled onto the element's own Enabled.
        /// </summary>
        bool IValueEditor.Enabled
        {
            get => base.Enabled;
            set => base.Enabled = value;
        }
    }

    /// <summary>
    /// Check box bound both ways to a BoolFilter: filter changes update Text and Checked, and user
    /// toggles are written back through SetValue.
    /// </summary>
    internal class BoolFilterElement : CheckBoxElement, IElementWithStyle, IFocusContainer
    {
        private BoolFilter _filter;

        public BoolFilterElement(BoolFilter filter)
        {
            // Text and Checked are copied before subscribing to PropertyChanged, so this initial
            // copy raises no filter notification here.
            _filter = filter;
            Text = filter.Text;
            Checked = filter.Value;
            filter.PropertyChanged += Filter_PropertyChanged;
            HitTestable = true;
            Focusable = true;
        }

        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Text and Value are mirrored; other property changes are ignored.
            switch (e.PropertyName)
            {
                case nameof(BoolFilter.Text):
                    Text = _filter.Text;
                    break;
                case nameof(BoolFilter.Value):
                    Checked = _filter.Value;
                    break;
            }
        }

        /// <summary>
        /// Same BeforeTooltipShow flow as the thumb, passing this element's filter and its current
        /// Value.
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                var xView = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                if (xView != null)
                {
                    var eventArgs = new C1.DataFilter.BeforeTooltipShowEventArgs(
                        _filter, _filter.Value);

                    xView.RaiseBeforeTooltipShow(eventArgs);

                    if (eventArgs.Cancel)
                        return string.Empty;
                    else
                        return eventArgs.ToolTip;
                }

                return string.Empty;
            }
        }

        protected override void OnCheckedChanged()
        {
            // The base handling runs first, then the new Checked state is pushed to the filter.
            base.OnCheckedChanged();
            _filter.SetValue(Checked, true);
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // update scrolling position
            ((XView)HostControl).ScrollIntoView(this);
        }

        /// <summary>
        /// A new list holding only this element is returned on each call.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            return new List<Element>(new Element[] { this });
        }
    }
}
