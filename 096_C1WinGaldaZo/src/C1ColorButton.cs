/*
 * Paints a Button as a color swatch: the client area inside one or two one-pixel frames is filled
 * with Color, or, when Color is Empty or Transparent, shows a mark drawn by DrawUtil and a caption
 * instead. Frame colors come from the State flags. OnMouseEnter and OnMouseLeave toggle the Hot
 * flag, and the Selected property toggles the Selected flag. Changes to Color or State go through
 * setters that call Invalidate, so OnPaint always redraws from the current values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
    class C1ColorButton : Button
    {
        /// <summary>
        /// Outer frame color for a filled swatch with no highlight; Empty or Transparent swatches
        /// get a black outer frame instead.
        /// </summary>
        private static readonly Color enabledColor = Color.FromArgb(197, 197, 197);
        private static readonly Color selectedColor = Color.FromArgb(239, 72, 16);
        private static readonly Color selectedInnerBorderColor = Color.FromArgb(255, 226, 148);
        private static readonly Color hotColor = Color.FromArgb(242, 148, 54);
        private static readonly Color hotInnerBorderColor = Color.FromArgb(255, 226, 148);
        private static readonly Color disabledColor = SystemColors.ControlDark;
        private static readonly Color disabledInnerBorderColor = SystemColors.ControlLight;
        /// <summary>
        /// Side in pixels of the square mark shown for Empty or Transparent; ItemPadding is the gap
        /// before the mark and between the mark and the text.
        /// </summary>
        private const int MarkSize = 14;
        private const int ItemPadding = 4;

        private ColorButtonState _state;
        private Color _color;

        internal Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                // Returning early on an equal value avoids a needless repaint.
                if(_color == value)
                {
                    return;
                }

                _color = value;

                Invalidate();
            }
        }

        internal ColorButtonState State
        {
            get
            {
                return _state;
            }
            set
            {
                if(_state == value)
                {
                    return;
                }

                _state = value;

                Invalidate();             
            }
        }

        /// <summary>
        /// Only the Selected bit is read or written, and writes go through State so the Hot bit is
        /// kept and a repaint is triggered.
        /// </summary>
        internal bool Selected
        {
            get
            {
                return (_state & ColorButtonState.Selected) != 0;
            }
            set
            {
                if(value)
                {
                    State |= ColorButtonState.Selected;
                }
                else
                {
                    State &= ~ColorButtonState.Selected;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            Color mainBorderColor = Color == Color.Empty || Color == Color.Transparent ? Color.Black : enabledColor;
            Color innerBorderColor = Color.Empty;

            Color borderColor = ForeColor;

            // Disabled wins over Hot, and Hot wins over Selected; only these three cases set an
            // inner frame color, so a plain enabled button gets a single frame.
            if(!Enabled)
            {
                mainBorderColor = disabledColor;
                innerBorderColor = disabledInnerBorderColor;
                borderColor = SystemColors.GrayText;
            }
            else if((State & ColorButtonState.Hot) != 0)
            {
                mainBorderColor = hotColor;
                innerBorderColor = hotInnerBorderColor;
            }
            else if((State & ColorButtonState.Selected) != 0)
            {
                mainBorderColor = selectedColor;
                innerBorderColor = selectedInnerBorderColor;
            }

            var rc = this.ClientRectangle;
            var frectTemp = rc;

            using(var pen = new Pen(mainBorderColor))
            {
                // Width and height are reduced by one because DrawRectangle covers one extra pixel
                // on the right and bottom edges.
                pevent.Graphics.DrawRectangle(pen, frectTemp.X, frectTemp.Y, frectTemp.Width - 1, frectTemp.Height - 1);
            }

            // Each frame shrinks the fill area by one pixel per side; a 40x20 client area gives
            // 38x18 after the outer frame and 36x16 after an inner one.
            frectTemp.Inflate(-1, -1);

            if(innerBorderColor != Color.Empty)
            {
                using(var pen = new Pen(innerBorderColor))
                {
                    pevent.Graphics.DrawRectangle(pen, frectTemp.X, frectTemp.Y, frectTemp.Width - 1, frectTemp.Height - 1);
                }
                frectTemp.Inflate(-1, -1);
            }

            if(Color == Color.Transparent || Color == Color.Empty)
            {
                // The mark is centered vertically on the whole client area; with a height of 24, Y
                // = (24 - 14) / 2 = 5, and X sits 4 pixels in from the left.
                var rcMark = new Rectangle
                {
                    Y = rc.Top + (rc.Height - MarkSize) / 2,
                    Height = MarkSize,
                    X = rc.Left + ItemPadding,
                    Width = MarkSize
                };

                // Text starts 4 pixels past the mark and runs to the inner area's right edge,
                // using the inner area's vertical extent.
                var rcText = new Rectangle
                {
                    X = rcMark.Right + ItemPadding,
                    Y = frectTemp.Y,
                    Width = frectTemp.Right - rcMark.Right - ItemPadding,
                    Height = frectTemp.Height
                };

                // With no usable own BackColor, the parent's background fills the area so the
                // swatch blends with its surroundings.
                if (this.BackColor == Color.Transparent || this.BackColor.IsEmpty)
                {
                    using (var brush = new SolidBrush(this.Parent.BackColor))
                    {
                        pevent.Graphics.FillRectangle(brush, frectTemp);
                    }
                }
                else 
                {
                    using (var brush = new SolidBrush(this.BackColor))
                    {
                        pevent.Graphics.FillRectangle(brush, frectTemp);
                    }
                }
                DrawUtil.DrawColorMark(pevent.Graphics, Color, true, rcMark);

                var text = this.Text;

                // A fallback caption is used only when Text is null or empty, chosen by which of
                // the two special colors is set.
                if (string.IsNullOrEmpty(text))
                {
                    if (Color == Color.Transparent)
                    {
                        text = Util.TransparentColorCaption;
                    }
                    else if (Color.IsEmpty)
                    {
                        text = Util.EmptyColorCaption;
                    }
                }

                // The text uses ForeColor, or GrayText when the button is disabled.
                TextRenderer.DrawText(pevent.Graphics, text, this.Font, rcText, borderColor, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
            }
            else
            {
                // A real color fills the whole area inside the frames, and no text is drawn.
                using (var brush = new SolidBrush(_color))
                {
                   pevent.Graphics.FillRectangle(brush, frectTemp);
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Setting Hot through State invalidates, so the frame repaints in the hot colors until
            // OnMouseLeave clears the bit.
            State |= ColorButtonState.Hot;

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            State &= ~ColorButtonState.Hot;
            base.OnMouseLeave(e);
        }
    }
}
