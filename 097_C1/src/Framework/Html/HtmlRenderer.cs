/*
 * Lays out HTML-formatted text once for each distinct set of inputs, then gives out its measured
 * size or a clipped slice of its rendering as a metafile. Layout builds a styled HtmlElement from
 * the font, brush and direction, converts the point width to pixels, and measures it on a device
 * context. The result is kept in _e until an input changes. Width and Height read that cached
 * element. GetImage renders a vertical window of it starting at a pixel offset, using
 * GetFrameBottom to move the window's bottom up so a slice ends at an element boundary. Layout
 * must run before any of the other members.
 */
#region Using directives

using System;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

using C1.Framework;
using C1.Framework.Design;

using C1.Framework.Html;

#endregion

namespace C1.Framework.Html
{
    internal class HtmlRenderer
    {
        private string _text;
        private Font _font;
        private Brush _brush;
        private bool _rtl;
        private float _width;

        /// <summary>
        /// Laid-out element from the most recent Layout call; it is null until the first call, so
        /// Width, Height and GetImage need Layout to run first.
        /// </summary>
        private HtmlElement _e;

        public void Layout(IntPtr hdc, string text, Font font, Brush brush, float width, bool rtl)
        {
            // A missing element or any change of text, font, width or direction forces a new
            // layout; a null brush never does so on its own.
            bool changed = _e == null || text != _text || font != _font || width != _width || rtl != _rtl;
            changed |= brush != null && brush != _brush;
            if (changed)
            {
                _text = text;
                _brush = brush;
                _font = font;
                _width = width;
                _rtl = rtl;
                Style style = CreateStyle(font, brush, rtl);
                _e = new HtmlElement(style, text);
                // Width arrives in points and is turned into pixels at 96 per 72, rounded: 72
                // becomes 96, and 10 becomes 13 (13.33 + 0.5, truncated). A width of zero or less
                // leaves the element's own width.
                if (width > 0)
                {
                    _e.Width = (int)(width * 96 / 72 + 0.5f);
                }
                using (Graphics g = Graphics.FromHdc(hdc))
                {
                    _e.Layout(g);
                }
            }
        }

        public void Layout(IntPtr hdc, string text, Font font, Brush brush, float width)
        {
            this.Layout(hdc, text, font, brush, width, false);
        }

        public void Layout(string text, Font font, Brush brush, float width, bool rtl)
        {
            // With no device context from the caller, a 5x5 bitmap supplies one for measuring
            // only, and the handle is released before its Graphics is disposed.
            using (Bitmap bmp = new Bitmap(5, 5))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    IntPtr hdc = g.GetHdc();
                    this.Layout(hdc, text, font, brush, width, rtl);
                    g.ReleaseHdc(hdc);
                }
            }
        }

        public void Layout(string text, Font font, Brush brush, float width)
        {
            this.Layout(text, font, brush, width, false);
        }

        public float Width
        {
            get
            {
                return _e.Width;
            }
        }

        public float Height
        {
            get
            {
                return _e.Height;
            }
        }

        public Image GetImage(RectangleF rc, int offset, out int frameBottom)
        {
            // Scale is the DPI of a scratch bitmap's graphics over 96; at 96 DPI it is 1, and a
            // 100.4-wide rc gives 100 pixels.
            float scale = 1;
            using (Bitmap bmp = new Bitmap(5, 5))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    scale = g.DpiX / 96;
                }
            }
            
            Size size = new Size((int)(rc.Width * scale + 0.5), (int)(rc.Height * scale + 0.5));
            Metafile mf = null;
            Rectangle rect = new Rectangle(0, 0, size.Width, size.Height);
            using (Bitmap bmp = new Bitmap(5, 5))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // frameBottom starts at the full slice, offset plus height. It is pulled up
                    // only when GetFrameBottom finds a break below offset; otherwise, as when one
                    // element is taller than the frame, the full height stays.
                    frameBottom = offset + size.Height;
                    int fb = GetFrameBottom(_e, offset, offset + size.Height);
                    if (fb > offset)
                    {
                        frameBottom = fb;
                        size.Height = frameBottom - offset;
                    }
                    // rect.Top is 0, so this is frameBottom minus offset.
                    rect.Height = frameBottom - rect.Top - offset;

                    IntPtr hdc = g.GetHdc();
                    // The metafile is recorded against the scratch context in pixel units and is
                    // not disposed here, so the caller owns it.
                    mf = new Metafile(hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
                    using (Graphics gm = Graphics.FromImage(mf))
                    {
                        gm.IntersectClip(rect);
                        // Drawing at -offset shifts the element up, so its content from offset
                        // downward lands at the top of the clipped rect; offset 300 with a
                        // 200-pixel slice shows element rows 300 to 500.
                        Rectangle r = new Rectangle(0, -offset, size.Width, size.Height + offset);
                        _e.Render(gm, r);
                    }
                }
            }
            return mf;
        }

        /// <summary>
        /// Walks the element tree depth-first and returns a break no lower than frameBottom. An
        /// element flagged Top caps the break at its top, and one flagged Bottom at its bottom,
        /// each only when that edge lies below frameTop. A leaf that straddles the current break
        /// moves it up to the leaf's top: in a frame from 0 to 500, a leaf from 480 to 520 gives
        /// 480. A null element returns frameBottom unchanged.
        /// </summary>
        private int GetFrameBottom(Element e, int frameTop, int frameBottom)
        {
            if (e != null)
            {
                if (e.Style != null && e.Style.Flags != TopBottomFlags.None)
                {
                    var r = e.GetBounds(null);
                    if ((e.Style.Flags & TopBottomFlags.Top) != TopBottomFlags.None)
                    {
                        if (r.Top > frameTop)
                            frameBottom = Math.Min(frameBottom, r.Top);
                    }
                    if ((e.Style.Flags & TopBottomFlags.Bottom) != TopBottomFlags.None)
                    {
                        if (r.Bottom > frameTop)
                            frameBottom = Math.Min(frameBottom, r.Bottom);
                    }
                }
                if (e.HasChildren)
                {
                    foreach (Element ee in e.Children)
                    {
                        frameBottom = Math.Min(frameBottom, GetFrameBottom(ee, frameTop, frameBottom));
                    }
                }
                else
                {
                    Rectangle r = e.GetBounds(null);
                    if (r.Top < frameBottom && r.Bottom > frameBottom)
                    {
                        frameBottom = Math.Min(frameBottom, r.Top);
                    }
                }
            }
            return frameBottom;
        }

        /// <summary>
        /// Clip is turned off, and RightToLeft is set only when rtl is true; otherwise the style
        /// keeps its default direction.
        /// </summary>
        private Style CreateStyle(Font font, Brush brush, bool rtl)
        {
            Style style = new Style();
            style.Font = font;
            style.ForeBrush = brush;
            style.Clip = false;
            if (rtl)
            {
                style.RightToLeft = RightToLeft.Yes;
            }
            return style;
        }
    }
}
