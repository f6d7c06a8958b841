using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Define an element that display the content of a font based <see cref="C1FontIcon"/>. 
    /// </summary>
    public class FontIconElement : IconElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FontIconElement"/> class.
        /// </summary>
        public FontIconElement() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FontIconElement"/> class with given font icon.
        /// </summary>
        /// <param name="icon">The font based icon.</param>
        public FontIconElement(C1FontIcon icon) : base(icon) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FontIconElement"/> class with given font icon and style.
        /// </summary>
        /// <param name="icon">The font based Icon.</param>
        /// <param name="style">The style to be used.</param>
        public FontIconElement(C1FontIcon icon, Style style) : base(icon, style) { }

        /// <summary>
        /// Initializes ui for the <see cref="FontIconElement"/>.
        /// </summary>
        protected override void InitializeUI()
        {
            // Starts clean because the glyph is drawn directly from text and font, not from a
            // cached image.
            SetIconDirty(false);
        }

        private string _text;
        /// <summary>
        /// Gets or sets the text associated with this <see cref="FontIconElement"/>.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null is normalised to empty so the comparison and later text parsing never see
                // null.
                if (value == null)
                    value = string.Empty;
                if (_text != value)
                {
                    _text = value;
                    // Auto-sized elements need a new layout when the text changes; fixed-size ones
                    // only need repainting, and only when visible.
                    if (AutoSize)
                    {
                        SetDirty();
                    }
                    else
                    {
                        if (IsVisible)
                            Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the font of the text that appears in the icon.
        /// </summary>
        [DefaultValue(null)]
        public Font Font
        {
            get
            {
                return Style.Font;
            }
            set
            {
                // The font lives in the Style, so setting it here changes the style shared with
                // this element.
                if (Style.Font != value)
                {
                    Style.Font = value;
                    SetIconDirty(true);
                }
            }
        }

        /// <summary>
        /// Check if icon should be resized or processed before rendering.
        /// This method must be overriden for <see cref="GetImage(ref Image, int, int)"/> to be called.
        /// <returns>True if icon needs to be processed.</returns>
        /// </summary>
        protected override bool ShouldRasterize
        {
            get
            {
                // Glyphs are always drawn as text through RenderIcon, never as a cached bitmap.
                return false; // never rasterize
            }
        }

        /// <summary>
        /// Check if icon should be resized or processed before rendering.
        /// This method must be overriden for <see cref="GetImage(ref Image, int, int)"/> to be called.
        /// <returns>True if icon needs to be processed.</returns>
        /// </summary>
        protected override bool ShouldResize
        {
            get
            {
                return false; // never need to resize
            }
        }

        /// <summary>
        /// Raises the <see cref="Element.IconChanged"/> event.
        /// </summary>
        /// <param name="icon">The icon associated with element.</param>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected override void OnIconChanged(C1Icon icon, PropertyChangedEventArgs e)
        {
            base.OnIconChanged(icon, e);
            // Assumes a C1FontIcon; any other icon type gives null and throws.
            var icn = icon as C1FontIcon;
            // Text is assigned before Font; each setter raises its own invalidation.
            Text = icn.Text;
            Font = icn.Font;
        }

        /// <summary>
        /// Return a string that represents the current icon.
        /// </summary>
        /// <returns>Formatted string.</returns>
        public override string ToString()
        {
            return string.Format("{0}: [{1}]", this.GetType(), GetParsedText());
        }

        /// <summary>
        /// Rasterizes and renders icon using specified drawing surface.
        /// </summary>
        ///<remarks>
        /// This method is implemented using <see cref="System.Drawing.Graphics.DrawString(string, Font, Brush, Rectangle, StringFormat)"/> method.
        /// </remarks>
        /// <param name="s">The style to be used for rendering.</param>
        /// <param name="g">The graphics object to draw on surface.</param>
        /// <param name="r">The graphics object rectangle bounds to be used for rendering.</param>
        protected override void RenderIcon(Style s, Graphics g, Rectangle r)
        {
            string text = GetParsedText();
            if (text != null && text.Length > 0)
            {
                Font font = Element.GetFont(this);
                // http://superuser.com/questions/330021/difference-between-points-and-pixels-are-points-tied-to-a-specific-dpi
                int dpi = GetDeviceDPI();

                // The font is scaled by device DPI over surface DPI so the glyph keeps the same
                // physical size. For example, 12pt at a device DPI of 96 on a 192 DPI surface
                // draws at 6pt.
                if (g.DpiX != dpi)
                {
                    float size = (float)dpi / g.DpiX * font.Size;
                    // The temporary font is disposed right after drawing; the element's own font
                    // is left untouched.
                    using (Font ft2 = new Font(font.FontFamily, size,
                            font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont))
                    {
                        TextRenderer.DrawText(g, text, ft2, r, Element.GetForeColor(this, false), BackColor, s.TFormatFlags);
                    }
                }
                else
                {
                    TextRenderer.DrawText(g, text, font, r, Element.GetForeColor(this, false), BackColor, s.TFormatFlags);
                }
            }
        }

        private string GetParsedText()
        {
            return PathUtil.ParseActionString(Text);
        }
    }
}
