using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Framework.Html
{
    /// <summary>
    /// Defines a class that renders (layout and draw) HTML content.
    /// </summary>
    public class HtmlRenderer
    {
        private string _text;
        private Font _font;
        private Brush _brush;
        private bool _rtl;
        private float _width;
        private HtmlElement _element;

        /// <summary>
        /// Gets or sets the flag indicating the flow direction of the document is right to left.
        /// </summary>
        public bool Rtl
        {
            get { return _rtl; }
            set { _rtl = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether PDF tags are generated for the content.
        /// </summary>
        [DefaultValue(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool GeneratePdfTags 
        { get; set; }

        /// <summary>
        /// Layouts HTML content.
        /// </summary>
        /// <param name="text">The HTML content to layout.</param>
        /// <param name="font">The default font to layout the content.</param>
        /// <param name="brush">The default <see cref="Brush"/> to layout the content.</param>
        /// <param name="width">The width (Point) of the content.</param>
        /// <remarks>
        /// The <see cref="HtmlRenderer"/> keeps track of the parameters watching for changes 
        /// so calling this method will not re-layout the content unless any of the parameters changes. 
        /// </remarks>
        public void Layout(string text, Font font, Brush brush, float width)
        {
            // Converts points to 96-DPI pixels with rounding. For example, 72 pt gives 96 px. A
            // width of zero or less passes -1, meaning no limit.
            this.LayoutInPixels(text, font, brush, width > 0 ? (int)(width * 96f / 72f + 0.5f) : -1);
        }

        /// <summary>
        /// Layouts HTML content that specifies the maximum width in pixels.
        /// </summary>
        /// <param name="text">The HTML content to layout.</param>
        /// <param name="font">The default font to layout the content.</param>
        /// <param name="brush">The default <see cref="Brush"/> to layout the content.</param>
        /// <param name="width">The width (pixels) of the content.</param>
        /// <remarks>
        /// The <see cref="HtmlRenderer"/> keeps track of the parameters watching for changes 
        /// so calling this method will not re-layout the content unless any of the parameters changes. 
        /// </remarks>
        public void LayoutInPixels(string text, Font font, Brush brush, int width)
        {
            // Layout is rebuilt only when an input changes. The font is compared by reference, and
            // a null brush never forces a relayout.
            if (_element == null || text != _text || (object)font != (object)_font || width != _width || (brush != null && brush != _brush))
            {
                _text = text;
                _brush = brush;
                _font = font;
                _width = width;
                Style style = this.Create(font, brush);
                this._element = new HtmlElement(style, text, _rtl, width);
                this._element.GeneratePdfTags = GeneratePdfTags;
                // The 5×5 bitmap exists only to obtain a Graphics object for measuring.
                using (Bitmap extent = new Bitmap(5, 5))
                {
                    using (Graphics g = Graphics.FromImage(extent))
                    {
                        if (width > 0)
                            _element.Width = (int)(width * g.DpiX / 96f + 0.5f);
                        _element.Layout(g);
                    }
                }
            }
        }

        /// <summary>
        /// Layouts HTML content specifying the maximum width with unit of points.
        /// </summary>
        /// <param name="hdc">The HDC to be used for drawing. It is per layout.</param>
        /// <param name="text">The HTML content to layout.</param>
        /// <param name="font">The default <see cref="Font"/> to layout the content.</param>
        /// <param name="brush">The default <see cref="Brush"/> to layout the content.</param>
        /// <param name="width">The width (Point) of the content.</param>
        /// <param name="rtl">Whether to use RTL mode.</param>
        /// <remarks>
        /// The <see cref="HtmlRenderer"/> keeps track of the parameters watching for changes 
        /// so calling this method will not re-layout the content unless any of the parameters changes. 
        /// </remarks>
        public void Layout(nint hdc, string text, Font font, Brush brush, float width, bool rtl = false)
        {
            var intWidth = width > 0 ? (int)(width * 96f / 72f + 0.5f) : -1;
            // Unlike LayoutInPixels, a change of rtl here also forces a relayout.
            if (_element == null || text != _text || (object)font != (object)_font || intWidth != _width || rtl != _rtl || (brush != null && brush != _brush))
            {
                _text = text;
                _brush = brush;
                _font = font;
                _width = intWidth;
                _rtl = rtl;
                Style style = Create(font, brush);
                _element = new HtmlElement(style, text, _rtl, intWidth);
                _element.GeneratePdfTags = GeneratePdfTags;
                using (Graphics g = Graphics.FromHdc(hdc))
                {
                    _element.Layout(g);
                }
            }
        }

        /// <summary>
        /// Gets the width of the content after layout.
        /// </summary>
        public float Width
        {
            get { return _element.Width; }
        }

        /// <summary>
        /// Gets the height of the content after layout.
        /// </summary>
        public float Height
        {
            get { return _element.Height; }
        }

        /// <summary>
        /// Gets an image for part of the content.
        /// </summary>
        /// <returns>The image.</returns>
        public Image GetImage(RectangleF rc, int offset, out int frameBottom)
        {
            Metafile mf = null;
            using (Bitmap extent = new Bitmap(5, 5))
            {
                using (Graphics g = Graphics.FromImage(extent))
                {
                    float adj = g.DpiX / 96f;
                    Size reqSize = new Size((int)(rc.Width * adj + 0.5), (int)(rc.Height * adj + 0.5));
                    Rectangle rc2 = new Rectangle(0, 0, reqSize.Width, reqSize.Height);

                    frameBottom = offset + reqSize.Height;
                    int frameBottomNew = FindFrameBottom(_element, offset, offset + reqSize.Height);
                    // The slice is shortened to the earliest page break or line boundary found.
                    // When the result does not move forward past offset, the full height is kept
                    // so the slicing always progresses.
                    if (frameBottomNew > offset)
                    {
                        frameBottom = frameBottomNew;
                        reqSize.Height = frameBottom - offset;
                    }
                    rc2.Height = frameBottom - rc2.Top - offset;

                    mf = new Metafile(g.GetHdc(), rc2, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
                    using (Graphics g2 = Graphics.FromImage(mf))
                    {
                        g2.IntersectClip(rc2);
                        // The content is drawn shifted up by offset and clipped, so only this
                        // slice shows.
                        Rectangle data = new Rectangle(0, -offset, reqSize.Width, reqSize.Height + offset);
                        _element.Render(g2, data);                      
                    }
                    // The HDC obtained for the metafile must be released before the Graphics
                    // object is disposed.
                    g.ReleaseHdc();
                }
            }
            return mf;
        }
        
        /// <summary>
        /// Returns the lowest allowed cut at or above bottom. It honours page-break-before and
        /// page-break-after flags below top, and moves the cut up so no leaf element is split
        /// across it.
        /// </summary>
        private int FindFrameBottom(Element element, int top, int bottom)
        {
            if (element != null)
            {
                if ((element.Style != null) && (element.Style.Flags != StyleFlags.None))
                {
                    Rectangle bounds = element.GetBounds(null);
                    if (((element.Style.Flags & StyleFlags.PageBreakBefore) != StyleFlags.None)
                        && (bounds.Top > top))
                    {
                        bottom = Math.Min(bottom, bounds.Top);
                    }
                    if (((element.Style.Flags & StyleFlags.PageBreakAfter) != StyleFlags.None)
                        && (bounds.Bottom > top))
                    {
                        bottom = Math.Min(bottom, bounds.Bottom);
                    }
                }
                if (element.HasChildren)
                {
                    foreach (Element child in element.Children)
                    {
                        bottom = Math.Min(bottom, this.FindFrameBottom(child, top, bottom));
                    }
                    return bottom;
                }
                Rectangle childBounds = element.GetBounds(null);
                // A leaf that straddles the cut moves the cut to the leaf's top, so a line of text
                // is not split.
                if ((childBounds.Top < bottom) && (childBounds.Bottom > bottom))
                {
                    bottom = Math.Min(bottom, childBounds.Top);
                }
            }
            return bottom;
        }

        /// <summary>
        /// Create base <see cref="Style"/>.
        /// </summary>
        private Style Create(Font font, Brush brush)
        {
            return new Style { Font = font, ForeBrush = brush, Clip = false };
        }
    }
}
