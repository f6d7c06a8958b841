/*
 * Shows a delayed tooltip drawn directly on the adorner window's graphics near the mouse. SetText
 * erases any tip on screen and restarts a 300 ms timer. On the next tick, the text is measured,
 * placed below the cursor, kept inside the visible area and painted, and the timer switches to
 * 3000 ms. The tick after that erases the tip and stops the timer. A non-empty _tipBounds marks
 * the tip as shown, and Dispose stops and releases the timer.
 */
namespace C1.Win.CalviNix.Design
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel.Design;

    internal class HoverTooltip : IDisposable
    {
        private Timer _timer = null;

        private const int TimerShortInterval = 300;
        private const int TimerLongInterval = 3000;

        private Rectangle _tipBounds = Rectangle.Empty;

        private string _tipText = string.Empty;

        GlyphContext _context = null;

        public HoverTooltip(GlyphContext context)
        {
            this._context = context;
            this._timer = new Timer();
            this._timer.Interval = HoverTooltip.TimerShortInterval;
            this._timer.Tick += new EventHandler(this.OnTimer_Tick);
        }

        public void Dispose()
        {
            if (this._timer != null)
            {
                this._timer.Stop();
                this._timer.Dispose();
                this._timer = null;
            }
        }

        public string GetText()
        {
            return this._tipText;
        }

        /// <summary>
        /// The same text is ignored, so repeated calls with an unchanged label do not restart the
        /// delay.
        /// </summary>
        public void SetText(string value)
        {
            if (this._tipText == value)
            {
                return;
            }
            this._timer.Stop();
            this._tipText = value;
            if (!_tipBounds.IsEmpty)
            {
                this._context.BehaviorService.Invalidate(_tipBounds);
                this._tipBounds = Rectangle.Empty;
            }
            this._timer.Interval = HoverTooltip.TimerShortInterval;
            this._timer.Start();
        }

        private void OnTimer_Tick(object sender, EventArgs e)
        {
            Graphics gr;
            Font font;
            Point location;
            Size textSize;
            RectangleF region;
            StringFormat sf;

            // A shown tip means this is the long tick, so the tip is erased and the timer waits
            // for SetText. With no tip and empty text, the tick does nothing and the timer keeps
            // running.
            if (!this._tipBounds.IsEmpty)
            {
                this._context.BehaviorService.Invalidate(_tipBounds);
                _tipBounds = Rectangle.Empty;
                this._timer.Stop();
            }
            else if (!string.IsNullOrEmpty(this._tipText))
            {
                try
                {
                    gr = _context.BehaviorService.AdornerWindowGraphics;
                    font = Form.DefaultFont;
                    location = Cursor.Position;
                    textSize = Size.Round(gr.MeasureString(_tipText, font));

                    // Placed three quarters of a cursor height below the cursor position, then
                    // grown by 2 pixels on each side, in screen coordinates before conversion.
                    _tipBounds = new Rectangle(location.X,
                        location.Y + (int)(3.0 / 4.0 * Cursor.Current.Size.Height),
                        textSize.Width, textSize.Height);
                    _tipBounds.Inflate(2, 2);
                    location = _tipBounds.Location;

                    region = gr.VisibleClipBounds;

                    location = this._context.BehaviorService.ScreenToAdornerWindow(location);
                    _tipBounds.Location = location;
                    // Clamps horizontally, then vertically, to the visible bounds. For example, a
                    // 60-wide tip at X 990 against a right edge of 1000 moves to X 940.
                    if (_tipBounds.Right > region.Right)
                    {
                        location.X = (int)region.Right - _tipBounds.Width;
                    }
                    else if (_tipBounds.Left < region.Left)
                    {
                        location.X = (int)region.Left;
                    }
                    if (_tipBounds.Bottom > region.Bottom)
                    {
                        location.Y = (int)region.Bottom - _tipBounds.Height;
                    }
                    else if (_tipBounds.Top < region.Top)
                    {
                        location.Y = (int)region.Top;
                    }
                    _tipBounds.Location = location;

                    GlyphPainter.DrawRoundRect(gr, SystemBrushes.Info, SystemPens.InfoText, _tipBounds, 3);

                    sf = new StringFormat();
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    gr.DrawString(_tipText, font, SystemBrushes.InfoText, _tipBounds, sf);

                    // Grown by one pixel after drawing, so the area later invalidated is one pixel
                    // wider and taller than the painted one.
                    _tipBounds.Width += 1;
                    _tipBounds.Height += 1;

                    sf.Dispose();
                }
                catch
                {
                }
                // Switches to the long interval whether or not drawing threw; the next tick erases
                // the tip.
                this._timer.Interval = HoverTooltip.TimerLongInterval;
                this._timer.Start();
            }
        }
    }

}
